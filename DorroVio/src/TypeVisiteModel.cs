/*
 * Visit type identified by Code, either built from values or loaded by code; single reads go
 * through GlogalConfig.Connection, while the full list comes from GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio
{
   public class TypeVisiteModel
    {
        private int _Code;
        private string _Description;
       
       
        public TypeVisiteModel()
        {
           
        }

        /// <summary>
        /// With no match, Code stays 0 and Description stays null.
        /// </summary>
        public TypeVisiteModel(int Code)
        {
            Read(Code);
        }

        public TypeVisiteModel(int Code, string Description)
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


        /// <summary>
        /// Uses Connection, not ConnectionCentral, and overwrites the fields only when a type is
        /// found.
        /// </summary>
        public void Read(int ID)
        {
            TypeVisiteModel td = GlogalConfig.Connection.SearchTypeVisiteById(ID);
            if (td != null)
            {
                _Code = td.Code;
                _Description = td.Description;
                
            }
        }


        /// <summary>
        /// Static, so it needs no instance; the store is queried on every call.
        /// </summary>
        public static List<TypeVisiteModel> SearchAllTypeVisite()
        {

            return GlogalConfig.ConnectionCentral.SearchAllTypeVisite();
        }

    }
}
