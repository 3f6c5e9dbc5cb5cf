/*
 * Holds one patient allergy entry, keyed by EMR_ID, with lazy links to its reference allergy and
 * its visite. Reading, listing and saving go through GlogalConfig.ConnectionCentral, while
 * PatientEMR asks GlogalConfig.Connection. Both related objects are cached in fields but tracked
 * by the plain id fields. Setting RefAllergie or Visite only changes the id, and the next get
 * rebuilds the cached object once its ID no longer matches. Save runs Validation first, so an
 * unset start date stops the write with an exception.
 */
using System;
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class AllergieModel
    {
        private long _id;
        private string _EMR_ID;
        private long _allergie_id;
        private RefAllergieModel _refAllergie;
        private DateTime _dateDebutAllergie;
        private long _visiteID;
        private VisiteModel _Visite;
     

        public AllergieModel()
        {

        }

        /// <summary>
        /// Loads from the store; if no row matches ID, every field stays at its default.
        /// </summary>
        public AllergieModel(long ID)
        {
            Read(ID);
        }

      


        public long ID
        {

            get { return _id; }
            set { _id = value; }
        }
        public long Allergie_ID
        {

            get { return _allergie_id; }
            set { _allergie_id = value; }
        }

        /// <summary>
        /// Returns the cached reference when its ID equals _allergie_id, else loads a new
        /// RefAllergieModel; with _allergie_id 0 and nothing cached it returns null. Example: with
        /// a cached ID 5 and the setter given ID 7, the next get loads id 7.
        /// </summary>
        public RefAllergieModel RefAllergie
        {
            get
            {
                if (_refAllergie != null)
                {
                    if (_refAllergie.ID == 0 || _refAllergie.ID != _allergie_id)
                    { _refAllergie = new RefAllergieModel(_allergie_id); }

                }
                else
                {
                    if (_allergie_id != 0)
                    {
                        _refAllergie = new RefAllergieModel(_allergie_id);
                    }
                }
                return _refAllergie;

            }
            // A null value only zeroes the id; the cached object stays in place and is replaced on
            // the next get.
            set
            {
                if (value == null)
                {
                    _allergie_id = 0;
                }
                else
                {
                    if (_allergie_id != value.ID)
                        _allergie_id = value.ID;
                }

            }

        }

        public string EMR_ID
        {

            get { return _EMR_ID; }
            set { _EMR_ID = value; }
        }


        /// <summary>
        /// Queried anew on each access, through Connection rather than ConnectionCentral.
        /// </summary>
        public PatientEMRModel PatientEMR
        {
            get
            {
                return GlogalConfig.Connection.SearchPatientEMRByEMR_ID(EMR_ID);
            }
        }


        public DateTime DateDebutAllergie
        {

            get { return _dateDebutAllergie; }
            set { _dateDebutAllergie = value; ; }
        }

        /// <summary>
        /// Gives the date as day/month/year, then " - " and the reference allergy name when
        /// _allergie_id is not 0; the "/" in the format becomes the current culture's date
        /// separator.
        /// </summary>
        public string ConcatDateAllergieWithAllergie
        {
            get
            {
                string libelle = _allergie_id == 0 ?"": " - " + RefAllergie.Allergie;
                return DateDebutAllergie.ToString("dd/MM/yyyy") +  libelle;
            }
        }

        public long VisiteID
        {

            get { return _visiteID; }
            set { _visiteID = value; }
        }

        public VisiteModel Visite
        {
            get
            {
                if (_Visite != null)
                {
                    if (_Visite.ID == 0 || _Visite.ID != _visiteID)
                    { _Visite = new VisiteModel(_visiteID); }

                }
                else if (_visiteID != 0 )
                {
                    _Visite = new VisiteModel(_visiteID);
                  
                }
                return _Visite;

            }
            set
            {
                if (value == null)
                {
                    _visiteID = 0;
                }
                else
                {
                    if (_visiteID != value.ID)
                        _visiteID = value.ID;
                }

            }

        }
        /// <summary>
        /// Copies only the persisted fields; the cached RefAllergie and Visite are not touched and
        /// reload lazily.
        /// </summary>
        public void Read(long ID)
        {

            AllergieModel allergie = GlogalConfig.ConnectionCentral.SearchAllergieById(ID);
            if (allergie != null)
            {
                _id = allergie.ID;
                _allergie_id = allergie.Allergie_ID;
                _EMR_ID = allergie.EMR_ID;
                _dateDebutAllergie = allergie.DateDebutAllergie;
                _visiteID = allergie.VisiteID;

            }


        }

        public static List<AllergieModel> ListAllergieByEMR_ID(string EMR_ID)
        {
            return GlogalConfig.ConnectionCentral.SearchAllergieByEMR_ID(EMR_ID);
        }

        /// <summary>
        /// An unset DateTime equals DateTime.MinValue, so this catches a start date that was never
        /// assigned.
        /// </summary>
        void Validation()
        {
            if (_dateDebutAllergie == DateTime.MinValue)
            {
                throw new Exception("La date début doit être renseignée pour toutes les lignes selectionnées.");
            }
        }
        /// <summary>
        /// Validates, then hands this instance and CreatedBy to SaveAllergie; a validation
        /// exception means nothing is written.
        /// </summary>
        public void Save(AllergieModel allergie, string CreatedBy)
        {
            Validation();
            GlogalConfig.ConnectionCentral.SaveAllergie(this, CreatedBy);
        }

    }
}
