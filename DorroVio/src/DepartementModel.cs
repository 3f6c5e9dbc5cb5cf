/*
 * Department with an ID and a description, built from arguments or loaded by ID through
 * GlogalConfig.ConnectionCentral, which must be initialized first.
 */
using System.Collections.Generic;

namespace DorroVio
{
    public class DepartementModel
    {
        private int _id;
        private string _description;

        public DepartementModel(int ID)
        {
            Read(ID);
        }
        public DepartementModel(int ID, string description)
        {
            _id = ID;
            _description = description;
        }

        public DepartementModel() { }

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }



        /// <summary>
        /// If no department matches, both fields stay at their defaults, so ID reads 0 and
        /// Description is null.
        /// </summary>
        private void Read(int ID)
        {
            DepartementModel dept = GlogalConfig.ConnectionCentral.Departement_SearchByID(ID);
            if (dept != null)
            {
                _id = dept.ID;
                _description = dept.Description;
            }

        }

        /// <summary>
        /// Returns the central connector's list as is, with no filtering or copying here.
        /// </summary>
        public static List<DepartementModel> Departement_SearchALL()
        {
            return GlogalConfig.ConnectionCentral.Departement_SearchALL();
        }
    }
}
