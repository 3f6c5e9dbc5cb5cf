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
        /// Does not load anything; ID is ignored and every field stays at its default.
        /// </summary>
        public AccompagnateurModel(long ID)
        {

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
