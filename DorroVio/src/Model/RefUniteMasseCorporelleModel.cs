/*
 * Reference body mass unit, either built from values, loaded by Id, or listed in full through
 * GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
   public class RefUniteMasseCorporelleModel
    {
        private int _Id ;
        private string _Unite ;
       
        public RefUniteMasseCorporelleModel()
        {
           
        }

        /// <summary>
        /// Looks up by Id; with no match, Id stays 0 and Unite stays null.
        /// </summary>
        public RefUniteMasseCorporelleModel(int Id)
        {
            Read(Id);
        }

        public RefUniteMasseCorporelleModel(int Id, string Unite)
        {
            _Id = Id;
            _Unite = Unite;
        }


        public int Id
        {

            get { return _Id; }
            set { _Id = value; }
        }

        public string Unite
        {

            get { return _Unite; }
            set { _Unite = value; }
        }


        /// <summary>
        /// Overwrites both fields only when the lookup returns a unit.
        /// </summary>
        public void Read(int ID)
        {
            RefUniteMasseCorporelleModel unite = GlogalConfig.ConnectionCentral.SearchRefUniteMasseCorporelleById(ID);
            if (unite != null)
            {
                _Id = unite.Id;
                _Unite = unite.Unite;

            }
        }
        /// <summary>
        /// Returns the full list of body mass units from ListALLRefUniteMasseCorporelle, queried on
        /// each call.
        /// </summary>
        public static List<RefUniteMasseCorporelleModel> ListSpecimen()
        {

            return GlogalConfig.ConnectionCentral.ListALLRefUniteMasseCorporelle();
        }

    }
}
