/*
 * Represents one prescription record (an ordonnance). It holds plain IDs for its patient, status,
 * regime, prescription type and visit. Each related object is exposed through a getter that loads
 * it from its ID on first use and keeps it until the ID changes. Most setters for those related
 * objects change only the stored ID, so the next get decides whether to reload. Lookups go through
 * GlogalConfig.Connection, while Save, Update and DeleteById write through
 * GlogalConfig.ConnectionCentral. The ID-only constructor fills the fields from a stored record
 * via Read, and the other constructors copy their arguments.
 */
using DorroVio.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorroVio
{
    public class OrdonnanceModel
    {
        private long _ID;
        private int _DORVEFEN_ID;
        private long _Patient_ID;
        private string _EMR_ID;
        private PatientEMRModel _patientEMR;
        private int _duree;
        private DateTime _date_issued;
        private int _Statut_Id;
        private StatutOrdonnanceModel _Statut;
        private int _StatutPaquet;
        private int _regime_Id;
        private RegimeModel _Regime;
        private int _typeOrdonnance_id;
        private TypeOrdonnanceModel _typeOrdonnance;
        private long _visiteID;
        private VisiteModel _Visite;
        /// <summary>
        /// Starts as an empty list, so ListeDetails is non-null after the constructors that do not
        /// set it. The constructor that takes a list, and Read, replace it with the given or loaded
        /// list.
        /// </summary>
        private List<DetailOrdonnanceModel> _ListeDetails=new List<DetailOrdonnanceModel>();

        /// <summary>
        /// Copies the given values only. Regime, type and visit IDs stay 0, EMR_ID stays null, and
        /// no lookup is made.
        /// </summary>
        public OrdonnanceModel(long ID, int DORVEFEN_ID, long Patient_ID, int Duree, DateTime DateIssued, int Statut_ID)
        {
            _ID = ID;
            _DORVEFEN_ID = DORVEFEN_ID;
            _Patient_ID = Patient_ID;
            _duree = Duree;
            _date_issued = DateIssued;
            _Statut_Id = Statut_ID;
        }

        public OrdonnanceModel(long ID, int DORVEFEN_ID, long Patient_ID, int Duree, DateTime DateIssued, int Statut_ID, List<DetailOrdonnanceModel> ListeDetails)
        {
            _ID = ID;
            _DORVEFEN_ID = DORVEFEN_ID;
            _Patient_ID = Patient_ID;
            _duree = Duree;
            _date_issued = DateIssued;
            _Statut_Id = Statut_ID;
            _ListeDetails = ListeDetails;
        }

        /// <summary>
        /// In this shorter form, DORVEFEN, patient and duration stay 0 and the details list stays
        /// empty.
        /// </summary>
        public OrdonnanceModel(long ID, int Regime_ID, int Statut_ID, DateTime DateIssued)
        {
            _ID = ID;
            _regime_Id = Regime_ID;
            _Statut_Id = Statut_ID;
            _date_issued = DateIssued;
        }

        /// <summary>
        /// Loads through Read. If the search finds nothing, every field keeps its default, so ID
        /// reads 0.
        /// </summary>
        public OrdonnanceModel(long ID)
        {
            Read(ID);
        }

        public OrdonnanceModel() { }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EMR_ID
        {
            get { return _EMR_ID; }
            set { _EMR_ID = value; }
        }
       
        public string Createdby { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PatientEMRModel PatientEMR
        {
            // Reloads by EMR ID when the cached model's EMR_ID is empty or differs from _EMR_ID.
            // With no cache, it loads only when _EMR_ID is non-empty, and otherwise returns null.
            get
            {
                if (_patientEMR != null)
                {
                    if (_patientEMR.EMR_ID == "" | _patientEMR.EMR_ID != _EMR_ID)
                    {
                        _patientEMR = new PatientEMRModel();
                        _patientEMR.SearchByEMRID(_EMR_ID);
                    }
                }
                else if (!string.IsNullOrEmpty(_EMR_ID))
                {
                    _patientEMR = new PatientEMRModel();
                    _patientEMR.SearchByEMRID(_EMR_ID);
                }
                return _patientEMR;
            }
            // Only the ID is stored, never the model passed in, so a different EMR_ID makes the
            // next get fetch a fresh PatientEMRModel. Null sets _EMR_ID to the empty string but
            // keeps any cached model.
            set
            {
                if (value == null)
                {
                    _EMR_ID = "";
                    return;
                }
                if (_EMR_ID != value.EMR_ID) { _EMR_ID = value.EMR_ID; }
            }
        }

        /// <summary>
        /// Serialized as PatientId rather than under the property name. Regime_ID below is likewise
        /// written as RegimeId.
        /// </summary>
        [JsonProperty("PatientId", NullValueHandling = NullValueHandling.Ignore)]
        public long Patient_ID
        {
            get { return _Patient_ID; }
            set { _Patient_ID = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int DORVEFEN_ID
        {
            get { return _DORVEFEN_ID; }
            set { _DORVEFEN_ID = value; }
        }

        [JsonProperty("RegimeId",NullValueHandling = NullValueHandling.Ignore)]
        public int Regime_ID
        {
            get { return _regime_Id; }
            set { _regime_Id = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public RegimeModel Regime
        {
            // Lazy cache keyed on _regime_Id. For example, with a cached regime of ID 4 and
            // _regime_Id set to 7, the next get replaces it with new RegimeModel(7). With no cache
            // and _regime_Id 0, it returns null.
            get
            {
                if (_Regime != null)
                {
                    if (_Regime.ID == 0 | _Regime.ID != _regime_Id)
                    {
                        _Regime = new RegimeModel(_regime_Id);
                    }
                }
                else if (_regime_Id != 0)
                {
                    _Regime = new RegimeModel(_regime_Id);
                }
                return _Regime;
            }
            // Null clears both the ID and the cache, so the next get returns null. Otherwise only
            // the ID changes, and the object passed in is not kept.
            set
            {
                if (value == null)
                {
                    _regime_Id = 0;
                    _Regime = null;
                    return;
                }
                if (_regime_Id != value.ID) { _regime_Id = value.ID; }
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int TypeOrdonnance_ID
        {
            get { return _typeOrdonnance_id; }
            set { _typeOrdonnance_id = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TypeOrdonnanceModel TypeOrdonnance
        {
            // A cached model whose ID is 0 is rebuilt on every get, even when _typeOrdonnance_id
            // is also 0.
            get
            {
                if (_typeOrdonnance != null)
                {
                    if (_typeOrdonnance.ID == 0 | _typeOrdonnance.ID != _typeOrdonnance_id)
                    {
                        _typeOrdonnance = new TypeOrdonnanceModel(_typeOrdonnance_id);
                    }
                }
                else if (_typeOrdonnance_id != 0)
                {
                    _typeOrdonnance = new TypeOrdonnanceModel(_typeOrdonnance_id);
                }
                return _typeOrdonnance;
            }
            // Null clears only the ID and keeps the cache. The next get then always builds new
            // TypeOrdonnanceModel(0) rather than returning null, because either side of the check
            // is true once the ID is 0.
            set
            {
                if (value == null)
                {
                    _typeOrdonnance_id = 0;
                    return;
                }
                if (_typeOrdonnance_id != value.ID) { _typeOrdonnance_id = value.ID; }
            }
        }

        /// <summary>
        /// Written to JSON as DetailOrdonnances. Having no NullValueHandling setting, it is written
        /// even when null.
        /// </summary>
        [JsonProperty("DetailOrdonnances")]
        public List<DetailOrdonnanceModel> ListeDetails
        {
            get { return _ListeDetails; }
            set { _ListeDetails = value; }
        }


        /// <summary>
        /// Not cached: each get runs a fresh search by Patient_ID, and ProchaineVisite calls it
        /// too.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PatientDORVEFENModel PatientDORVEFEN
        {
            get { return GlogalConfig.Connection.SearchPatientDORVEFENById(Patient_ID); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DORVEFENModel DORVEFENObj
        {
            // Also searched anew on every get, by DORVEFEN_ID.
            get { return GlogalConfig.Connection.SearchDORVEFENById(DORVEFEN_ID); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int Statut_ID
        {
            get { return _Statut_Id; }
            set { _Statut_Id = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public StatutOrdonnanceModel StatutOrdonnance
        {
            get
            {
                if (_Statut != null)
                {
                    if (_Statut.ID == 0 | _Statut.ID != _Statut_Id)
                    {
                        _Statut = new StatutOrdonnanceModel(_Statut_Id);
                    }
                }
                else if (_Statut_Id != 0)
                {
                    _Statut = new StatutOrdonnanceModel(_Statut_Id);
                }
                return _Statut;
            }
            set
            {
                // As with TypeOrdonnance, null keeps the cached status, so the next get builds new
                // StatutOrdonnanceModel(0).
                if (value == null)
                {
                    _Statut_Id = 0;
                    return;
                }
                if (_Statut_Id != value.ID) { _Statut_Id = value.ID; }
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int StatutPaquet
        {
            get { return _StatutPaquet; }
            set { _StatutPaquet = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateIssued
        {
            get { return _date_issued; }
            set { _date_issued = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime ProchaineVisite
        {
            // Next visit date is the patient's last visit plus Duree days. For example, a last
            // visit on 1 March with Duree 30 gives 31 March. This throws if PatientDORVEFEN is null.
            get { return PatientDORVEFEN.DerniereVisite.AddDays(this.Duree); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int Duree
        {
            get { return _duree; }
            set { _duree = value; }
        }

        /// <summary>
        /// Always null. Newtonsoft also writes non-public members marked with JsonProperty, but
        /// NullValueHandling.Ignore leaves this one out of the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        protected List<DispenseModel> ListeDispenses
        {
            get { return null; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long VisiteID
        {
            get { return _visiteID; }
            set { _visiteID = value; }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public VisiteModel Visite
        {
            // While _Statut_Id is 3, a cached visit is returned as it is, even if its ID no longer
            // matches _visiteID. For any other status, a cached visit with a zero or mismatched ID
            // is reloaded. With no cache, a visit is loaded only when _visiteID is non-zero.
            get
            {
                if (_Visite != null)
                {
                    if ((_Visite.ID == 0 | _Visite.ID != _visiteID) && _Statut_Id != 3)
                    {
                        _Visite = new VisiteModel(_visiteID);
                    }
                    return _Visite;
                }
                else if (_visiteID != 0)
                {
                    _Visite = new VisiteModel(_visiteID);
                }
                return _Visite;
            }
            // A value with a different ID only updates _visiteID and returns, so the next get
            // loads the visit from that ID. A value whose ID already matches is stored directly as
            // the cache. Null clears the ID but keeps the cache, so unless the status is 3 the
            // next get rebuilds from ID 0.
            set
            {
                if (value == null)
                {
                    _visiteID = 0;
                    return;
                }
                if (_visiteID != value.ID) { _visiteID = value.ID;return; }
                _Visite = value;
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ConcatDateIssuedOrdonnanceWithRegime
        {
            // Builds "dd/MM/yyyy - regime - status" from whichever of the regime and status IDs is
            // above 0. For example, regime 2 with status 0 gives only the date and the regime
            // name. Reading Regime or StatutOrdonnance here may trigger a load. When neither ID is
            // positive, the empty string is returned.
            get
            {
                string text = "";
                if (_regime_Id > 0 && _Statut_Id > 0)
                {
                    text = DateIssued.ToString("dd/MM/yyyy") + " - " + Regime.Regime + " - " +StatutOrdonnance.StatutOrdonnance;
                }
                if (_regime_Id == 0 && _Statut_Id > 0)
                {
                    text = DateIssued.ToString("dd/MM/yyyy") +  " - " + StatutOrdonnance.StatutOrdonnance;
                }
                if (_regime_Id > 0 && _Statut_Id == 0)
                {
                    text = DateIssued.ToString("dd/MM/yyyy") + " - " + Regime.Regime;
                }
                return text;
            }
        }

        /// <summary>
        /// Copies the fields of the record found by ID onto this instance. The related-object
        /// caches are left empty, so they load on first use. When the search returns null, nothing
        /// changes.
        /// </summary>
        private void Read(long ID)
        {
            OrdonnanceModel ord = GlogalConfig.Connection.SearchOrdonnanceById(ID);
            if (ord != null)
            {
                _ID = ord.ID;
                _DORVEFEN_ID = ord.DORVEFEN_ID;
                _Patient_ID = ord.Patient_ID;
                _duree = ord.Duree;
                _date_issued = ord.DateIssued;
                _Statut_Id = ord.Statut_ID;
                _ListeDetails = ord.ListeDetails;
                _StatutPaquet = ord.StatutPaquet;
                // Createdby is not copied from the loaded record and keeps its default.
                _regime_Id = ord._regime_Id;
                _EMR_ID = ord.EMR_ID;
                _typeOrdonnance_id = ord.TypeOrdonnance_ID;
                _visiteID = ord.VisiteID;
            }
            
        }

        /// <summary>
        /// Static. Sends the prescription to UpdateStatutOrdonnance on GlogalConfig.Connection, not
        /// on ConnectionCentral as Save and Update do.
        /// </summary>
        public static void UpdateStatutOrdonnance(OrdonnanceModel ordonnance)
        {
            GlogalConfig.Connection.UpdateStatutOrdonnance(ordonnance);
        }

        /// <summary>
        /// Builds a DispenseModel from this prescription's IDs, duration, issue date, status and
        /// details list, plus the delivery date and remark. _ID is passed in two argument
        /// positions. Nothing is written here.
        /// </summary>
        public DispenseModel CreateDispense(DateTime datelivraison, string remarque)
        {
            return new DispenseModel(_ID,this._DORVEFEN_ID,this._Patient_ID,this._duree,this._date_issued,this._Statut_Id,this._ID,this._ListeDetails, datelivraison, remarque);
        }

        /// <summary>
        /// Returns the list that GlogalConfig.Connection gives for the site.
        /// PaquetMedicamentModel.Ordonnance_SearchByStatutPaquetAndSite runs the same query.
        /// </summary>
        public static List<OrdonnanceModel> Ordonnance_ListAllAPreparerPaquetBySite(int SiteID)
        {
            return GlogalConfig.Connection.Ordonnance_ListAllAPreparerPaquetBySite(SiteID);
        }

        public static List<OrdonnanceModel> SearchOrdonnanceByEMR_ID(string EMR_ID)
        {
            return GlogalConfig.Connection.SearchOrdonnanceByEMR_ID(EMR_ID);
        }

        /// <summary>
        /// Writes this instance through GlogalConfig.ConnectionCentral together with the creator
        /// name.
        /// </summary>
        public void Save(OrdonnanceModel ordonnance, string CreatedBy)
        {
            GlogalConfig.ConnectionCentral.SaveOrdonnance(this, CreatedBy);
        }

        /// <summary>
        /// Updates this instance through GlogalConfig.ConnectionCentral with the modifier's name.
        /// </summary>
        public void Update(OrdonnanceModel ordonnance, string ModifierPar)
        {
            GlogalConfig.ConnectionCentral.UpdateOrdonnance(this, ModifierPar);
                
        }

        /// <summary>
        /// Deletes by the given ID on the central connection. This instance's fields are left
        /// unchanged.
        /// </summary>
        public void DeleteById(long ID)
        {
            GlogalConfig.ConnectionCentral.DeleteOrdonnance(ID);
        }
    }
}
