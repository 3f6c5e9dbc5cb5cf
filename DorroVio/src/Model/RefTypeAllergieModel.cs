/*
 * Reference allergy type, loaded by id through GlogalConfig.ConnectionCentral, with a list of the
 * reference allergies of that type.
 */
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class RefTypeAllergieModel
    {
        private int _id;
        private string _typeAllergie;

        public RefTypeAllergieModel()
        {

        }

        /// <summary>
        /// An unknown ID leaves ID at 0 and TypeAllergie null.
        /// </summary>
        public RefTypeAllergieModel(int ID)
        {
            Read(ID);
        }


        public int ID
        {

            get { return _id; }
            set { _id = value; }
        }

        public string TypeAllergie
        {

            get { return _typeAllergie; }
            set { _typeAllergie = value; }
        }
       
        public void Read(int ID)
        {

            RefTypeAllergieModel typeAllergie = GlogalConfig.ConnectionCentral.SearchTypeAllergieById(ID);
            if (typeAllergie != null)
            {
                _id = typeAllergie.ID;
                _typeAllergie = typeAllergie.TypeAllergie;
                


            }

        }

        /// <summary>
        /// Not cached: each access runs a new query by the current ID, so reading it in a loop hits
        /// the store every time.
        /// </summary>
        public List<RefAllergieModel> RefAllergies
        {
            get
            {
                return GlogalConfig.ConnectionCentral.SearchRefAllergieByTypeAllergie(ID);
            }
        }


    }
}
