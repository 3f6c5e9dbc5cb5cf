/*
 * Holds a town with its departement id, loaded by id, listed in full or listed by departement, all
 * through GlogalConfig.ConnectionCentral. The departement itself is not stored: Departement
 * queries it from _departement_ID each time it is read.
 */
using DorroVio.Model;
using System.Collections.Generic;

namespace DorroVio
{
   public class VilleModel
    {
        private int _id;
        private int _departement_ID;
        private string _description;
       
       
       
        /// <summary>
        /// Calls the private Read; an unknown ID leaves ID at 0, Departement_ID at 0 and
        /// Description null.
        /// </summary>
        public VilleModel(int ID)
        {
            Read(ID);
        }

        public VilleModel(int ID, int Departement_ID, string description)
        {
            _id = ID;
            _departement_ID = Departement_ID;
            _description = description;
           
        }

        public VilleModel()
        {
        }


       


        public int ID
        {

            get { return _id; }
            set { _id = value; }
        }

        public int Departement_ID
        {

            get { return _departement_ID; }
            set { _departement_ID = value; }
        }

        public string Description
        {

            get { return _description; }
            set { _description = value; }
        }


        /// <summary>
        /// Private, so loading only happens through the ID constructor; the fields change only when
        /// Ville_SearchByID finds a town.
        /// </summary>
        private void Read(int ID)
        {
            VilleModel td = GlogalConfig.ConnectionCentral.Ville_SearchByID(ID);
              if (td != null)
            {
                _id = td.ID;
                _departement_ID = td.Departement_ID;
                _description = td.Description;

            }
        }

        public static List<VilleModel> SearchALLVille()
        {
            return GlogalConfig.ConnectionCentral.Ville_SearchALL();
        }


        /// <summary>
        /// Takes a long while Departement_ID is an int, so any int id can be passed.
        /// </summary>
        public static List<VilleModel> SearchALLVilleByDepartement(long Departement_Id)
        {
            return GlogalConfig.ConnectionCentral.Ville_SearchALLByDepartement(Departement_Id);
        }

        /// <summary>
        /// Not cached: each read runs Departement_SearchByID with the current _departement_ID, so a
        /// changed id takes effect at once.
        /// </summary>
        public DepartementModel Departement
        {
            get
            {
                return GlogalConfig.ConnectionCentral.Departement_SearchByID(_departement_ID);
            }
        }
    }
}
