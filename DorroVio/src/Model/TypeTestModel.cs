/*
 * Holds a test type as a Code and Description pair. It is fetched by code from
 * GlogalConfig.Connection, and the full list comes from GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class TypeTestModel
    {
        private int _Code;

        private string _Description;

        public TypeTestModel() { }
        /// <summary>
        /// Loads through Read; an unknown code leaves Code at 0 and Description null, and
        /// TestModel.RefTypeTest treats a Code of 0 as a cache to reload.
        /// </summary>
        public TypeTestModel(int Code)
        {
            Read(Code);
        }
        public TypeTestModel(int Code, string Description)
        {
            _Code = Code;
            _Description = Description;
        }

        public int Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public void Read(int ID)
        {
            TypeTestModel s = GlogalConfig.Connection.SearchTypeTestById(ID);

            if (s != null)
            {
                _Code = s.Code;
                _Description = s.Description;
            }
        }

        public static List<TypeTestModel> ListTypeTest()
        {
            return GlogalConfig.ConnectionCentral.SearchAllTypeTest();
        }
    }
}
