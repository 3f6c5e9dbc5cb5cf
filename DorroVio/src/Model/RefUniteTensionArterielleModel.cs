/*
 * Reference blood pressure unit, either built from values, loaded by Id, or listed in full through
 * GlogalConfig.ConnectionCentral.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class RefUniteTensionArterielleModel
    {
        private int _Id ;
        private string _Unite ;
       
        public RefUniteTensionArterielleModel()
        {
           
        }

        /// <summary>
        /// Reads from the store; an unknown Id leaves Id at 0 and Unite null.
        /// </summary>
        public RefUniteTensionArterielleModel(int Id)
        {
            Read(Id);
        }

        public RefUniteTensionArterielleModel(int Id, string Unite)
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
        /// Fields are replaced only on a match, so a failed lookup keeps whatever the instance
        /// held.
        /// </summary>
        public void Read(int ID)
        {
            RefUniteTensionArterielleModel unite = GlogalConfig.ConnectionCentral.SearchRefUniteTensionArterielleById(ID);
            if (unite != null)
            {
                _Id = unite.Id;
                _Unite = unite.Unite;

            }
        }
        /// <summary>
        /// Each call queries the store again; the result is not cached.
        /// </summary>
        public static List<RefUniteTensionArterielleModel> ListRefUniteTensionArterielle()
        {

            return GlogalConfig.ConnectionCentral.ListALLRefUniteTensionArterielle();
        }
    }
}
