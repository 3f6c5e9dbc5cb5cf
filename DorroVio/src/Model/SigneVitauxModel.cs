/*
 * Holds one set of vital-sign readings tied to a visit and moves it to and from
 * GlogalConfig.ConnectionCentral. The long constructor fills the instance through Read, which
 * copies each stored value from what SearchSigneVitauxById returns. Save and Update run Validation
 * first and then pass this instance to the connection, so nothing is sent when a check throws.
 * Visite treats the stored visit id as the source of truth and rebuilds its cached VisiteModel
 * whenever the two differ.
 */
using System;

namespace DorroVio.Model
{
    public class SigneVitauxModel
    {
        private long _id;
        private long _visite_id;
        /// <summary>
        /// Cached visit object. The Visite setter changes only _visite_id, and the getter rebuilds
        /// this cache from that id.
        /// </summary>
        private VisiteModel _Visite;
        private decimal _temperature;
        private int _uniteTemperature;
        private int _TA1;
        private int _TA2;
        private int _uniteTensionArterielle;
        private decimal _poids;
        private int _uniteMasseCorporelle;
        private string _fr;
        private decimal _tailleEnM;
        private decimal _tailleEnCM;

        public SigneVitauxModel() { }
        /// <summary>
        /// Loads by id. When nothing is found, every field keeps its default, including ID 0.
        /// </summary>
        public SigneVitauxModel(long ID)
        {

            Read(ID);


        }
        public long ID { get => _id; set => _id = value; }
        public long VisiteID
        {
            get { return _visite_id; }
            set { _visite_id = value; }
        }

        /// <summary>
        /// The getter builds a new VisiteModel from the stored id in two cases: a cached visit
        /// whose ID is 0 or differs from that id, or no cache and a non-zero id. With no cache and
        /// id 0 it returns null. For example, a cached visit 5 with the id later set to 8 gives a
        /// new VisiteModel(8) on the next read.
        /// </summary>
        public VisiteModel Visite {
            get
            {
                if (_Visite != null)
                {
                    if (_Visite.ID == 0 | _Visite.ID != _visite_id)
                    {
                        _Visite = new VisiteModel(_visite_id);
                    }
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
                    return;
                }
                // Only the id is taken from the given visit. The object itself is not cached, so
                // the next get builds its own object from that id.
                if (_visite_id != value.ID)
                {
                    _visite_id = value.ID;
                }
            }
        }

        public decimal Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        public int UniteTemperature_ID
        {
            get { return _uniteTemperature; }
            set { _uniteTemperature = value; }
        }

        public int TA1
        {
            get { return _TA1; }
            set { _TA1 = value; }
        }

        public int TA2
        {
            get { return _TA2; }
            set { _TA2 = value; }
        }

        public int UniteTensionArterielle_ID
        {
            get { return _uniteTensionArterielle; }
            set { _uniteTensionArterielle = value; }
        }

        public string FR
        {
            get { return _fr; }
            set { _fr = value; }
        }

        public decimal Poids
        {
            get { return _poids; }
            set { _poids = value; }
        }

        public int UniteMasseCorporelle_ID
        {
            get { return _uniteMasseCorporelle; }
            set { _uniteMasseCorporelle = value; }
        }

        public decimal TailleEnCM
        {
            get { return _tailleEnCM; }
            set { _tailleEnCM = value; }
        }

        public decimal TailleEnM
        {
            get { return _tailleEnM; }
            set { _tailleEnM = value; }
        }

        
        #region Method
        /// <summary>
        /// Writes the backing fields directly from the record found. A null result leaves the
        /// instance exactly as it was.
        /// </summary>
        public void Read(long ID)
        {
            SigneVitauxModel signeVitaux = GlogalConfig.ConnectionCentral.SearchSigneVitauxById(ID);

            if (signeVitaux != null)
            {
                this._id = signeVitaux.ID;
                this._visite_id = signeVitaux.VisiteID;
                this._temperature = signeVitaux.Temperature;
                this._uniteTemperature = signeVitaux.UniteTemperature_ID;
                this._TA1 = signeVitaux.TA1;
                this._TA2 = signeVitaux.TA2;
                this._uniteTensionArterielle = signeVitaux.UniteTensionArterielle_ID;
                this._fr = signeVitaux.FR;
                this._poids = signeVitaux.Poids;
                this._uniteMasseCorporelle = signeVitaux.UniteMasseCorporelle_ID;
                this._tailleEnCM = signeVitaux.TailleEnCM;
                this._tailleEnM = signeVitaux.TailleEnM;
            }


        }


        /// <summary>
        /// Validation and the save both use this instance. The signe argument is not used.
        /// </summary>
        public void Save(SigneVitauxModel signe, string CreatedBy)
        {
            // A failing check throws here, so SaveSigneVitaux is never reached with a temperature
            // or weight of zero or less.
            Validation();
            GlogalConfig.ConnectionCentral.SaveSigneVitaux(this, CreatedBy);
        }

        public void Update(SigneVitauxModel signe, string ModifierPar)
        {
            // As in Save, a failed check stops the call before UpdateSigneVitaux.
            Validation();
            GlogalConfig.ConnectionCentral.UpdateSigneVitaux(this, ModifierPar);
        }

        public void DeleteByIdVisite(long idVisite)
        {

            // Deletes by the given visit id, not this instance's VisiteID, and runs no validation.
            GlogalConfig.ConnectionCentral.DeleteSigneVitauxByIdVisite(idVisite);
        
    }


        #endregion

        /// <summary>
        /// Throws on a temperature or weight that is zero or less. The empty-string checks can never trigger,
        /// because a decimal never formats to an empty string. Height is not checked for zero.
        /// </summary>
        private void Validation()
        {
            if (_temperature.ToString() == "") throw new Exception("La température pas renseignée.");
            // Temperature is checked before weight, so when both are zero only the temperature
            // message is thrown.
            if (_temperature <= 0) throw new Exception("La température doit être supérieur à zéro.");
            if (_poids.ToString() == "") throw new Exception("Le poids n'est pas renseigné.");
            if (_poids <= 0) throw new Exception("Le poids doit être supérieur à zéro.");           
            if (_tailleEnM.ToString() == "" || _tailleEnCM.ToString() == "") throw new Exception("La taille n'est pas renseigné.");          } }
}
