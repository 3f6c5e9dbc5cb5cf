/*
 * A visit record keyed by EMR_ID that keeps plain IDs for its type, status, sites and working
 * state, and builds the matching reference objects lazily from those IDs when their properties are
 * read. Single records are loaded through GlogalConfig.Connection, while saving, updating, listing
 * with filters and deleting go through GlogalConfig.ConnectionCentral. Save and Update run
 * Validation first, so an incomplete visit throws before anything reaches the store. Display
 * helpers format the visit as one line of text and show the sync flag as Oui or Non.
 */
using DorroVio.Model.Security;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorroVio.Model
{
    public class VisiteModel
    {
        #region field private
        private long _id;
        private string _EMR_ID;
        private int _typeVisite_ID;
        /// <summary>
        /// The reference-object fields are caches only; the matching ID fields are what gets read,
        /// saved and compared.
        /// </summary>
        private TypeVisiteModel _RefTypeVisite;
        private DateTime _dateVisite;
        private DateTime _prochainRendezVous;
        private DateTime _dateImportation;
        private int _statutVisiteID;
        private StatutVisiteModel _statutVisite;
        private string _realiserPar;
        private int _Site_Id_VisiteEffectuee;
        private SiteModel _SiteVisiteEffectuee;
        private int _Site_Id_ProchainRendezVous;
        private SiteModel _SiteProchainRendezVous;
        private string _remarque;
        private string _creerPar;
        /// <summary>
        /// Sync flag: 0 means not synchronised, and any other value counts as synchronised.
        /// </summary>
        private int _isSynchroniser;
        private int _etatFonctionnementID;
        private Ref_EtatFonctionnementModel _etatFonctionnement;
        #endregion

        #region Constructor
        public VisiteModel()
        {

        }

        /// <summary>
        /// Fills the instance through Read; when no visit matches, every field keeps its default.
        /// </summary>
        public VisiteModel(long id)
        {
            Read(id);
        }

        /// <summary>
        /// Leaves both site IDs, remark, creator and sync flag at their defaults.
        /// </summary>
        public VisiteModel(long id, string EMR_ID, int typeVisite, DateTime dateVisite, DateTime prochainRendezVous, DateTime dateImportation, int statutVisite, string RealiserPar, int EtatFonctionnementID)
        {
            this._id = id;
            this._EMR_ID = EMR_ID;
            this._typeVisite_ID = typeVisite;
            this._dateVisite = dateVisite;
            this._prochainRendezVous = prochainRendezVous;
            this._dateImportation = dateImportation;
            this._statutVisiteID = statutVisite;
            this._realiserPar = RealiserPar;
            this._etatFonctionnementID = EtatFonctionnementID;
        }

        /// <summary>
        /// The next-appointment site ID stays 0 here, so Validation rejects visits other than
        /// laboratory samples until SiteIdProchainRendezVous is set.
        /// </summary>
        public VisiteModel(long ID, string EMR_ID, int TypeVisite, DateTime DateVisite, DateTime ProchainRendezVous, DateTime DateImportation, int StatutVisiteID, string RealiserPar, int SiteIDVisiteEffectuer, int IsSynchroniser, int EtatFonctionnementID)
        {
            this._id = ID;
            this._EMR_ID = EMR_ID;
            this._typeVisite_ID = TypeVisite;
            this._dateVisite = DateVisite;
            this._prochainRendezVous = ProchainRendezVous;
            this._dateImportation = DateImportation;
            this._statutVisiteID = StatutVisiteID;
            this._realiserPar = RealiserPar;
            this._Site_Id_VisiteEffectuee = SiteIDVisiteEffectuer;
            this._isSynchroniser = IsSynchroniser;
            this._etatFonctionnementID = EtatFonctionnementID;
        }
        #endregion

        #region Properties
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long ID
        {
            get { return _id; }
            set { _id = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EMR_ID
        {
            get { return _EMR_ID; }
            set { _EMR_ID = value; }
        }
        public int TypeVisiteID
        {
            get { return _typeVisite_ID; }
            set { _typeVisite_ID = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TypeVisiteModel RefTypeVisite
        {
            // Rebuilds the cached model when its Code is 0 or differs from TypeVisiteID; for
            // example, a cached Code 2 after TypeVisiteID is set to 5 yields new
            // TypeVisiteModel(5). With nothing cached, an ID of 0 returns null, but once a model
            // is cached an ID of 0 produces TypeVisiteModel(0).
            get
            {
                if (_RefTypeVisite != null)
                {
                    if (_RefTypeVisite.Code == 0 || _RefTypeVisite.Code != _typeVisite_ID)
                    {
                        _RefTypeVisite = new TypeVisiteModel(_typeVisite_ID);
                    }
                }
                else if (_typeVisite_ID != 0)
                {
                    _RefTypeVisite = new TypeVisiteModel(_typeVisite_ID);
                }
                return _RefTypeVisite;
            }
            set
            {
                // Stores only the Code and leaves the old cached object in place; the next get
                // sees the changed ID and rebuilds.
                if (value == null)
                    _typeVisite_ID = 0;
                else if (_typeVisite_ID != value.Code)
                    _typeVisite_ID = value.Code;
            }
        }
        public PatientEMRModel PatientEMR
        {
            // Runs a lookup on every read, keyed by EMR_ID; the result is not cached.
            get { return GlogalConfig.Connection.SearchPatientEMRByEMR_ID(this.EMR_ID); }
        }
        public DateTime DateVisite
        {
            get { return _dateVisite; }
            set { _dateVisite = value; }
        }
        public DateTime ProchainRendezVous
        {
            get { return _prochainRendezVous; }
            set { _prochainRendezVous = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateImportation
        {
            get { return _dateImportation; }
            set { _dateImportation = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int StatutVisiteID
        {
            get { return _statutVisiteID; }
            set { _statutVisiteID = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public StatutVisiteModel StatutVisite
        {
            // Same caching rule as RefTypeVisite, driven by StatutVisiteID.
            get
            {
                if (_statutVisite != null)
                {
                    if (_statutVisite.Code == 0 || _statutVisite.Code != _statutVisiteID)
                    {
                        _statutVisite = new StatutVisiteModel(_statutVisiteID);
                    }
                }
                else if (_statutVisiteID != 0)
                {
                    _statutVisite = new StatutVisiteModel(_statutVisiteID);
                }
                return _statutVisite;
            }
            set
            {
                if (value == null)
                    _statutVisiteID = 0;
                else if (_statutVisiteID != value.Code)
                    _statutVisiteID = value.Code;
            }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string RealiserPar
        {
            get { return _realiserPar; }
            set { _realiserPar = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CreerPar
        {
            get { return _creerPar; }
            set { _creerPar = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Remarque
        {
            get { return _remarque; }
            set { _remarque = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int SiteIdVisiteEffectuer
        {
            get { return _Site_Id_VisiteEffectuee; }
            set { _Site_Id_VisiteEffectuee = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SiteModel SiteVisiteEffectuer
        {
            // Same rebuild-on-mismatch rule, compared on the site's ID rather than a Code.
            get
            {
                if (_SiteVisiteEffectuee != null)
                {
                    if (_SiteVisiteEffectuee.ID == 0 | _SiteVisiteEffectuee.ID != _Site_Id_VisiteEffectuee)
                    {
                        _SiteVisiteEffectuee = new SiteModel(_Site_Id_VisiteEffectuee);
                    }
                }
                else if (_Site_Id_VisiteEffectuee != 0)
                {
                    _SiteVisiteEffectuee = new SiteModel(_Site_Id_VisiteEffectuee);
                }
                return _SiteVisiteEffectuee;
            }
            set
            {
                // Setting null resets the site ID to 0, which Validation treats as missing for the
                // next-appointment site.
                if (value == null)
                    _Site_Id_VisiteEffectuee = 0;
                else if (_Site_Id_VisiteEffectuee != value.ID)
                    _Site_Id_VisiteEffectuee = value.ID;
            }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int SiteIdProchainRendezVous
        {
            get { return _Site_Id_ProchainRendezVous; }
            set { _Site_Id_ProchainRendezVous = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SiteModel SiteProchainRendezVous
        {
            // Keyed on SiteIdProchainRendezVous, the field that Validation requires for visits
            // other than laboratory samples.
            get
            {
                if (_SiteProchainRendezVous != null)
                {
                    if (_SiteProchainRendezVous.ID == 0 | _SiteProchainRendezVous.ID != _Site_Id_ProchainRendezVous)
                    {
                        _SiteProchainRendezVous = new SiteModel(_Site_Id_ProchainRendezVous);
                    }
                }
                else if (_Site_Id_ProchainRendezVous != 0)
                {
                    _SiteProchainRendezVous = new SiteModel(_Site_Id_ProchainRendezVous);
                }
                return _SiteProchainRendezVous;
            }
            set
            {
                if (value == null)
                    _Site_Id_ProchainRendezVous = 0;
                else if (_Site_Id_ProchainRendezVous != value.ID)
                    _Site_Id_ProchainRendezVous = value.ID;
            }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int EtatFonctionnementID
        {
            get { return _etatFonctionnementID; }
            set { _etatFonctionnementID = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Ref_EtatFonctionnementModel EtatFonctionnement
        {
            // Same caching rule, keyed by EtatFonctionnementID and compared on the model's ID.
            get
            {
                if (_etatFonctionnement != null)
                {
                    if (_etatFonctionnement.ID == 0 || _etatFonctionnement.ID != _etatFonctionnementID)
                    {
                        _etatFonctionnement = new Ref_EtatFonctionnementModel(_etatFonctionnementID);
                    }
                }
                else if (_etatFonctionnementID != 0)
                {
                    _etatFonctionnement = new Ref_EtatFonctionnementModel(_etatFonctionnementID);
                }
                return _etatFonctionnement;
            }
            set
            {
                if (value == null)
                    _etatFonctionnementID = 0;
                else if (_etatFonctionnementID != value.ID)
                    _etatFonctionnementID = value.ID;
            }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ConcatDateVisiteWithTypeVisite
        {
            // Expects a nonzero TypeVisiteID, because RefTypeVisite is null otherwise and its
            // Description is read directly. Dates use the dd/MM/yyyy pattern, where / becomes the
            // current culture's date separator, and "N/A" stands in when no next-appointment site
            // is set.
            get 
            {
                string sitepr = SiteProchainRendezVous != null?"Site Prochaine visite : " + SiteProchainRendezVous.Nom : "N/A";
                return this.DateVisite.ToString("dd/MM/yyyy") + " - " + this.RealiserPar + " - " +this.RefTypeVisite.Description + " -  Prochaine visite : " + this.ProchainRendezVous.ToString("dd/MM/yyyy") + " - "+ sitepr; 
            }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int IsSynchroniser
        {
            get { return _isSynchroniser; }
            set { _isSynchroniser = value; }
        }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EstSynchroniser
        {
            get 
            {
                // Maps 0 to "Non" and any other value to "Oui".
                return (_isSynchroniser == 0) ? "Non" : "Oui"; 
            }
        }
        public int GetNombreVisiteByEMRID
        {
            get
            {
                // Queries the count through Connection on every read, keyed by this visit's
                // EMR_ID.
                return GlogalConfig.Connection.Visite_CountByEMRID(EMR_ID);
            }
        }
        #endregion

        /// <summary>
        /// Copies stored fields from the fetched record but not its cached reference objects, which
        /// rebuild lazily from the copied IDs; a null result leaves this instance unchanged.
        /// </summary>
        public void Read(long ID)
        {
            VisiteModel visite = GlogalConfig.Connection.SearchVisiteById(ID);
            if (visite != null)
            {
                _id = visite.ID;
                _EMR_ID = visite.EMR_ID;
                _typeVisite_ID = visite.TypeVisiteID;
                _dateVisite = visite.DateVisite;
                _prochainRendezVous = visite.ProchainRendezVous;
                _dateImportation = visite.DateImportation;
                _statutVisiteID = visite.StatutVisiteID;
                _realiserPar = visite.RealiserPar;
                _Site_Id_ProchainRendezVous = visite.SiteIdProchainRendezVous;
                _Site_Id_VisiteEffectuee = visite.SiteIdVisiteEffectuer;
                _remarque = visite.Remarque;
                _creerPar = visite.CreerPar;
                _isSynchroniser = visite.IsSynchroniser;
                _etatFonctionnementID = visite.EtatFonctionnementID;
            }
        }
        public static List<VisiteModel> ListVisiteByEMR_ID(string EMR_ID)
        {
            // Reads from Connection, unlike the filtered ListVisite, which goes through
            // ConnectionCentral.
            return GlogalConfig.Connection.SearchVisiteByEMR_ID(EMR_ID);
        }

        public void Save(VisiteModel visite, string CreatedBy)
        {
            // Validation runs before the store call, so a failed check throws and nothing is
            // saved; the current instance is what gets sent.
            Validation();
            GlogalConfig.ConnectionCentral.SaveVisite(this, CreatedBy);
        }
        public void Update(VisiteModel visite, string ModifierPar)
        {
            // Same order as Save: validate first, then send this instance with the modifier's
            // name.
            Validation();
            GlogalConfig.ConnectionCentral.UpdateVisite(this, ModifierPar);
        }

        public static List<VisiteModel> ListVisite(DateTime?DateDebut,DateTime? DateFin, string CodeST,long SiteID,int TypeVisiteID,int Id_Reseau)
        {
            // Passes the filters through unchanged to ConnectionCentral, with both date bounds
            // allowed to be null.
            return GlogalConfig.ConnectionCentral.SearchAllVisite(DateDebut,DateFin,CodeST,SiteID,TypeVisiteID, Id_Reseau);
        }
        public static void DeleteById(long idVisite)
        {
            // Static delete by ID that skips Validation and needs no loaded instance.
            GlogalConfig.ConnectionCentral.DeleteVisiteById(idVisite);
        }

        private void Validation()
        {
            // DateTime.MinValue is the default for an unset DateTime, so it serves as the "not
            // entered" marker.
            if(this._dateVisite == DateTime.MinValue)
            {
                throw new Exception("La date visite n'est pas renseignée.");
            }
            if(string.IsNullOrEmpty(this._realiserPar))
            {
                throw new Exception("Le champ << Réaliser par >> n'est pas renseigné.");
            }
            // Visits of type PrélèvementLaboratoire are exempt from the next-appointment date and
            // site checks; every other type must have both.
            if(this.TypeVisiteID != Convert.ToInt64(Enum_TypeVisite.PrélèvementLaboratoire))
            {
                if (this._prochainRendezVous == DateTime.MinValue)
                {
                    throw new Exception("La date du prochanin rendez-vous n'est pas renseignée.");
                }
                if(this._Site_Id_ProchainRendezVous == 0)
                {
                    throw new Exception("Le site de la prochaine visite n'est pas rensigné.");
                }
            }
            // This type check runs last, so a missing type is reported only after all the earlier
            // checks pass.
            if(this._typeVisite_ID == 0)
            {
                throw new Exception("Le type visite n'est pas rensigné.");
            }
        }
    }
}
