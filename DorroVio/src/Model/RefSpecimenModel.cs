/*
 * Reference specimen identified by Code, either built from values, loaded by code, or listed in
 * full through GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
   public class RefSpecimenModel
    {
        private int _Code ;
        private string _Description ;
       
        public RefSpecimenModel()
        {
           
        }

        /// <summary>
        /// Looks up by Code; if nothing matches, Code stays 0 and Description stays null.
        /// </summary>
        public RefSpecimenModel(int Code)
        {
            Read(Code);
        }

        public RefSpecimenModel(int Code, string Description)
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
        /// Both fields are overwritten only on a match, so calling this on a filled instance with
        /// an unknown id keeps the old values.
        /// </summary>
        public void Read(int ID)
        {
            RefSpecimenModel speci = GlogalConfig.ConnectionCentral.SearchRefSpecimenById(ID);
            if (speci != null)
            {
                _Code = speci.Code;
                _Description = speci.Description;

            }
        }
        public static List<RefSpecimenModel> ListSpecimen()
        {

            return GlogalConfig.ConnectionCentral.ListALLSpecimen();
        }

    }
}
