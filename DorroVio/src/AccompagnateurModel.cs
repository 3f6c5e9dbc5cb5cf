using DorroVio.Model;

namespace DorroVio
{
    /// <summary>
    /// Companion of a patient, tied to one PatientDORVEFEN record.
    /// </summary>
    public class AccompagnateurModel : PersonneModel
    {

        private long _PatientDORVEFEN_Id;
        public AccompagnateurModel(long ID, string Nom, string Prenom,
            string Telephone, string Sexe, long PatientDORVEFEN_ID) : base(ID, Nom, Prenom, Telephone, Sexe)
        {
            _PatientDORVEFEN_Id = PatientDORVEFEN_ID;
        }


        /// <summary>
        /// Loads the companion from the central database; if none has this ID, every field keeps
        /// its default.
        /// </summary>
        public AccompagnateurModel(long ID)
        {
            AccompagnateurModel item = (AccompagnateurModel)GlogalConfig.ConnectionCentral.Accompagnateur_SearchByID(ID);
            if (item != null)
            {
                this.ID = item.ID;
                Nom = item.Nom;
                Prenom = item.Prenom;
                Telephone = item.Telephone;
                Sexe = item.Sexe;
                _PatientDORVEFEN_Id = item.PatientDORVEFEN_Id;
            }
        }

        public AccompagnateurModel()
        {

        }

        public long PatientDORVEFEN_Id
        {
            get
            {
                return _PatientDORVEFEN_Id;
            }
            set
            {
                _PatientDORVEFEN_Id = value;
            }
        }


    }
}
