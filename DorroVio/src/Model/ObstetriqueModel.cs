/*
 * Holds the obstetric details of one visite, which are loaded, saved, updated and deleted through
 * GlogalConfig.ConnectionCentral. The dates are non-nullable, so an unset date is
 * DateTime.MinValue, and Validation treats that value as missing. Save and Update both run
 * Validation before the write. The linked VisiteModel is cached and reloaded whenever its ID stops
 * matching VisiteID.
 */
using System;

namespace DorroVio.Model
{
    public class ObstetriqueModel
    {
        private long _id;
        private int _grossesse;
        private   DateTime _datePremiereRegle;
        private   DateTime _dateDerniereRegle;
        private   DateTime _dateDerniereVisite;
        private   bool _suiviPrenatal;
        private long _visite_id;
        private VisiteModel _Visite;

        public ObstetriqueModel()
        {

        }

        /// <summary>
        /// Loads through Read; with no match, all fields keep their defaults, such as ID 0 and
        /// dates at DateTime.MinValue.
        /// </summary>
        public ObstetriqueModel(long ID)
        {
            Read(ID);
        }


        public long ID
        {

            get { return _id; }
            set { _id = value; }
        }
        public int Grossesse
        {

            get { return _grossesse; }
            set { _grossesse = value; }
        }


        public DateTime DatePremiereRegle
        {

            get { return _datePremiereRegle; }
            set { _datePremiereRegle = value; }
        }


        public DateTime DateDerniereRegle
        {

            get { return _dateDerniereRegle; }
            set { _dateDerniereRegle = value; }
        }


        public DateTime DateDerniereVisite
        {

            get { return _dateDerniereVisite; }
            set { _dateDerniereVisite = value; }
        }

        public bool SuiviPrenatal
        {

            get { return _suiviPrenatal; }
            set { _suiviPrenatal = value; }
        }

        public long VisiteID
        {

            get { return _visite_id; }
            set { _visite_id = value; }
        }
        /// <summary>
        /// Returns the cached visit when its ID matches _visite_id; otherwise it builds a new
        /// VisiteModel, or returns null when the id is 0 and nothing is cached. The setter only
        /// moves the id, so after a visit with ID 9 is set over one with ID 4, the next get loads
        /// visit 9.
        /// </summary>
        public VisiteModel Visite
        {
            get
            {
                if (_Visite != null)
                {
                    if (_Visite.ID == 0 || _Visite.ID != _visite_id)
                    { _Visite = new VisiteModel(_visite_id); }

                }
                else if (_visite_id != 0)
                {
                    _Visite = new VisiteModel(_visite_id);

                }
                return _Visite;

            }
            set
            {
                if (value == null)
                {
                    _visite_id = 0;
                }
                else
                {
                    if (_visite_id != value.ID)
                        _visite_id = value.ID;
                }

            }

        }

        /// <summary>
        /// Copies every persisted field but leaves the cached Visite alone; the getter checks it
        /// against the new id.
        /// </summary>
        public void Read(long ID)
        {
            ObstetriqueModel obstetrique = GlogalConfig.ConnectionCentral.SearchObstetriqueById(ID);
            if (obstetrique != null)
            {
                _id = obstetrique.ID;
                _grossesse = obstetrique.Grossesse;
                _datePremiereRegle = obstetrique.DatePremiereRegle;
                _dateDerniereRegle = obstetrique.DateDerniereRegle;
                _dateDerniereVisite = obstetrique.DateDerniereVisite;
                _suiviPrenatal = obstetrique.SuiviPrenatal;
                _visite_id = obstetrique.VisiteID;
               
            }
        }

        /// <summary>
        /// Validates, then saves this instance with CreatedBy; an exception from Validation skips
        /// the save.
        /// </summary>
        public void Save(ObstetriqueModel obstetrique, string CreatedBy)
        {

            Validation();
            GlogalConfig.ConnectionCentral.SaveObstetrique(this, CreatedBy);

        }

        /// <summary>
        /// Follows the same order as Save: validation first, then UpdateObstetrique with this
        /// instance and ModifierPar.
        /// </summary>
        public void Update(ObstetriqueModel obstetrique, string ModifierPar)
        {
            Validation();
            GlogalConfig.ConnectionCentral.UpdateObstetrique(this, ModifierPar);

        }

        /// <summary>
        /// Works only from idVisite and does not use this instance's fields.
        /// </summary>
        public void DeleteByIdVisite(long idVisite)
        {

            GlogalConfig.ConnectionCentral.DeleteObstetriqueByIdVisite(idVisite);

        }


        /// <summary>
        /// The checks apply only when _grossesse is 1, and any other value passes. The first
        /// missing date throws, checked in this order: last visit, last period, first period.
        /// </summary>
        void Validation()
        {


            if(_grossesse == 1)
            {

                if (_dateDerniereVisite == DateTime.MinValue)
                {
                    throw new Exception("La date de la dernière visite n'est pas renseignée.");
                }
                if (_dateDerniereRegle == DateTime.MinValue)
                {
                    throw new Exception("La date de la dernière règle n'est pas renseignée.");
                }
                if (_datePremiereRegle == DateTime.MinValue)
                {
                    throw new Exception("La date de la première règle n'est pas renseignée.");
                }
            }

            
        }
    }
}
