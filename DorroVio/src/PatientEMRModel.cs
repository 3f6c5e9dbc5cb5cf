/*
 * Holds one patient's medical-record data and moves it between callers and the program's two
 * database connections. The ID, code and code-plus-institution constructors fetch a patient
 * through GlogalConfig.Connection and copy its fields into this instance. If the lookup returns
 * null, the instance keeps its default values. The site, marital status and HIV status are stored
 * as IDs, and their objects are built lazily in the property getters. A cached object is rebuilt
 * once its ID no longer matches the stored ID, while the setters change only the ID. Saves,
 * updates and the per-site listing go through GlogalConfig.ConnectionCentral and pass this
 * instance.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DorroVio
{
    public class PatientEMRModel
    {
        #region Variables

        private long _ID;
        private string _EMRID;
        private string _Nom;
        private string _Prenom;
        private string _Telephone;
        private string _PrenomMere;
        private string _LibelleRegime;
        private string _sexe;
        /// <summary>
        /// The stored site ID decides which site SitePatient returns; _Site is only a cache of that
        /// lookup.
        /// </summary>
        private int _SiteID;
        /// <summary>
        /// Cached site object, replaced by SitePatient whenever its ID is 0 or differs from
        /// _SiteID.
        /// </summary>
        private SiteModel _Site;
        private string _CodeSt;
        private DateTime _dateNaissance;
        private DateTime _DerniereVisite;
        private string _Adresse;
        private int _CommuneResidence_Id;
        /// <summary>
        /// DateTime.MinValue here means no appointment is set, and DRV then shows an empty string.
        /// </summary>
        private DateTime _DateRendezVous;
        private DateTime _DateChargeVirale;
        private string _ValeurChargeVirale;
        private int _statutMarital_id;
        private int _statutVIH_id;
        /// <summary>
        /// Cached lookup objects; _statutMarital_id and _statutVIH_id remain the values that decide
        /// what the getters return.
        /// </summary>
        private Model.StatutMaritalModel _StatutMarital;
        private Model.StatutVIHModel _StatutVIH;
        private string _poids;
        private string _tensionArterielle;
        private string _imc;
        private string _taille;
        private bool _VIHPlus;
        private string _codeMaternite;
        private string _occupation;
        private string _createdby;

        #endregion Variables

        #region "Constructeurs"
        /// <summary>
        /// Sets only identity, site and status fields. Dates such as DateRendezVous stay at
        /// DateTime.MinValue, and strings such as Adresse stay null.
        /// </summary>
        public PatientEMRModel(long ID, string EMR_ID, string Nom, string Prenom, DateTime DateNaissance, string Sexe, string CodeST, string Telephone, string PrenomMere, int Site_Id, int statutVIH_id, int statutMarital_id)
        {
            _ID = ID;
            _EMRID = EMR_ID;
            _Nom = Nom;
            _Prenom = Prenom;
            _Telephone = Telephone;
            _PrenomMere = PrenomMere;
            _SiteID = Site_Id;
            _CodeSt = CodeST;
            _dateNaissance = DateNaissance;
            _sexe = Sexe;
            _statutMarital_id = statutMarital_id;
            _statutVIH_id = statutVIH_id;
        }

        public PatientEMRModel(long ID)
        {
            Read(ID);
        }

        public PatientEMRModel(string codeSt)
        {
            SearchByCodeST(codeSt);
        }

        /// <summary>
        /// The patient is looked up by both values. On a match this is the only path that also
        /// fills Poids, TensionArterielle, Taille and IMC.
        /// </summary>
        public PatientEMRModel(string codeSt, string institution)
        {
            SearchByCodeSTAndInstitution(codeSt, institution);
        }


        /// <summary>
        /// Makes no lookup, so every field keeps its default until set.
        /// </summary>
        public PatientEMRModel() { }

        #endregion "Constructeurs"

        #region Proprietes

        public long ID { get => _ID; set => _ID = value; }
        public string LibelleRegime { get => _LibelleRegime;  set => _LibelleRegime = value; }
        public string EMR_ID { get => _EMRID; set => _EMRID = value; }
        public string Nom { get => _Nom; set => _Nom = value; }
        public string Prenom { get => _Prenom; set => _Prenom = value; }
        public string Telephone { get => _Telephone; set => _Telephone = value; }
        public string Sexe { get => _sexe; set => _sexe = value; }
        /// <summary>
        /// Built on each read with one space between the parts. For example, Prenom "Ana" and Nom
        /// "Lima" give "Ana Lima". A null part concatenates as an empty string, which leaves a
        /// stray space.
        /// </summary>
        public string NomComplet { get => _Prenom +" "+Nom;  }
        /// <summary>
        /// Same as NomComplet followed by " - " and the code, so "Ana Lima" with code "X1" gives
        /// "Ana Lima - X1".
        /// </summary>
        public string NomCompletCodeSt { get => _Prenom + " " + Nom +" - "+CodeST; }
        public string PrenomMere { get => _PrenomMere; set => _PrenomMere = value; }
        public DateTime DateNaissance { get => _dateNaissance; set => _dateNaissance = value; }
        public string CodeST { get => _CodeSt; set => _CodeSt = value; }
        public int Site_Id { get => _SiteID; set => _SiteID = value; }
        public bool VIHPlus { get => _VIHPlus; set => _VIHPlus = value; }
        public string CodeMaternite { get => _codeMaternite; set => _codeMaternite = value; }
        public string Occupation { get => _occupation; set => _occupation = value; }
        public string Createdby { get => _createdby; set => _createdby = value; }
        public SiteModel SitePatient
        {
            get
            {
                // A cached site is reused only while its ID is non-zero and equals _SiteID;
                // otherwise a new SiteModel is built from _SiteID.
                if (_Site != null)
                {
                    if (_Site.ID == 0 || _Site.ID != _SiteID)
                    {
                        _Site = new SiteModel(_SiteID);
                    }
                }
                else
                {
                    // With no cache and a site ID of 0 no object is built, so the getter returns
                    // null.
                    if (_SiteID != 0)
                    {
                        _Site = new SiteModel(_SiteID);
                    }
                }
                return _Site;
            }
            // Only the ID changes. For example, with a cached site of ID 3, setting a site of ID 7
            // makes _SiteID 7, and the next get sees 3 != 7 and builds SiteModel(7).
            set
            {
                if (value == null)
                {
                    _SiteID = 0;
                }
                else
                {
                    if (_SiteID != value.ID)
                    {
                        _SiteID = value.ID;
                    }
                }
            }
        }
        public DateTime DerniereVisite { get => _DerniereVisite; set => _DerniereVisite = value; }
        public DateTime DateChargeVirale { get => _DateChargeVirale; set => _DateChargeVirale = value; }
        public DateTime DateRendezVous { get => _DateRendezVous; set => _DateRendezVous = value; }
        /// <summary>
        /// Formats the appointment date for display, or returns "" when it is still
        /// DateTime.MinValue.
        /// </summary>
        public string DRV {
            get {
                if (_DateRendezVous == DateTime.MinValue)
                {
                    return "";
                }
                else
                {

                    // Day and month are zero-padded to two digits, with a four-digit year. In .NET
                    // the "/" in this pattern is replaced by the current culture's date separator.
                    return _DateRendezVous.ToString("dd/MM/yyyy");
                }

            }
        }
        public string ValeurChargeVirale { get => _ValeurChargeVirale; set => _ValeurChargeVirale = value; }
        public string Adresse { get => _Adresse; set => _Adresse = value; }
        public int CommuneResidence_Id { get => _CommuneResidence_Id; set => _CommuneResidence_Id = value; }
        /// <summary>
        /// Not cached: each read queries ConnectionCentral with the stored commune ID.
        /// </summary>
        public VilleModel CommuneResidence { get => GlogalConfig.ConnectionCentral.Ville_SearchByID(CommuneResidence_Id); }
        /// <summary>
        /// Asks GlogalConfig.Connection for the site linked to this instance's ID.
        /// </summary>
        public SiteModel Site(long _PatientEMR_ID) { return GlogalConfig.Connection.SearchSiteByPatient(ID); }
        public int StatutMarital_ID { get => _statutMarital_id; set => _statutMarital_id = value; }
        public int StatutVIH_ID { get => _statutVIH_id; set => _statutVIH_id = value; }
        /// <summary>
        /// Newtonsoft skips this property, so JSON carries only StatutMarital_ID, and serializing
        /// does not trigger the getter's lookup.
        /// </summary>
        [JsonIgnore]
        public Model.StatutMaritalModel StatutMarital
        {
            get
            {
                // Unlike SitePatient, a model is built even when the ID is 0. A cached Code of 0
                // also forces a rebuild, so with ID 0 every read constructs a new
                // StatutMaritalModel.
                if (_StatutMarital != null)
                {
                    if (_StatutMarital.Code == 0 || _StatutMarital.Code != _statutMarital_id)
                    {
                        _StatutMarital = new Model.StatutMaritalModel(_statutMarital_id);
                    }
                }
                else
                {
                    _StatutMarital = new Model.StatutMaritalModel(_statutMarital_id);
                }
                return _StatutMarital;
            }
            // Passing null resets the ID to 0. Otherwise only the ID is updated, and the getter
            // rebuilds the cached object on its next read because the codes differ.
            set
            {
                if (value == null)
                {
                    _statutMarital_id = 0;
                }
                else
                {
                    if (_statutMarital_id != value.Code)
                    {
                        _statutMarital_id = value.Code;
                    }
                }
            }
        }
        /// <summary>
        /// Excluded from JSON like StatutMarital, so only StatutVIH_ID is serialized.
        /// </summary>
        [JsonIgnore]
        public Model.StatutVIHModel StatutVIH
        {
            get
            {
                // Follows the same rebuild rule as StatutMarital. The cache is kept only while its
                // Code is non-zero and equals _statutVIH_id.
                if (_StatutVIH != null)
                {
                    if (_StatutVIH.Code == 0 || _StatutVIH.Code != _statutVIH_id)
                    {
                        _StatutVIH = new Model.StatutVIHModel(_statutVIH_id);
                    }
                }
                else
                {
                    _StatutVIH = new Model.StatutVIHModel(_statutVIH_id);
                }
                return _StatutVIH;
            }
            set
            {
                if (value == null)
                {
                    _statutVIH_id = 0;
                }
                else
                {
                    if (_statutVIH_id != value.Code)
                    {
                        _statutVIH_id = value.Code;
                    }
                }
            }
        }
        public string Poids { get => _poids; set => _poids = value; }
        public string Taille { get => _taille; set => _taille = value; }
        public string TensionArterielle { get => _tensionArterielle; set => _tensionArterielle = value; }
        public string IMC { get => _imc; set => _imc = value; }

        #endregion Proprietes

        #region  Methodes

        /// <summary>
        /// Copies the found patient's fields over this instance. If none has this ID, nothing
        /// changes, so a freshly constructed instance keeps ID 0.
        /// </summary>
        public void Read(long ID)
        {
            var patient = GlogalConfig.Connection.SearchPatientEMRById(ID);
            if (patient != null)
            {
                _ID = patient.ID;
                _EMRID = patient.EMR_ID;
                _LibelleRegime = patient.LibelleRegime;
                _Nom = patient.Nom;
                _Prenom = patient.Prenom;
                _Telephone = patient.Telephone;
                _PrenomMere = patient.PrenomMere;
                _SiteID = patient.Site_Id;
                _CodeSt = patient.CodeST;
                // Reads the other instance's private field directly, which C# allows within the
                // same class.
                _DerniereVisite = patient._DerniereVisite;
                _Adresse = patient.Adresse;
                _CommuneResidence_Id = patient.CommuneResidence_Id;
                _DateRendezVous = patient.DateRendezVous;
                _ValeurChargeVirale = patient.ValeurChargeVirale;
                _dateNaissance = patient.DateNaissance;
                _sexe = patient.Sexe;
                _statutVIH_id = patient.StatutVIH_ID;
                _statutMarital_id = patient.StatutMarital_ID;
            }
        }
        /// <summary>
        /// Same copy as Read, plus DateChargeVirale, for a lookup by code. A null result leaves
        /// this instance unchanged.
        /// </summary>
        public void SearchByCodeST(string CodeST)
        {
            var patient = GlogalConfig.Connection.SearchPatientEMRByCODEST(CodeST);
            if (patient != null)
            {
                _ID = patient.ID;
                _EMRID = patient.EMR_ID;
                _LibelleRegime = patient.LibelleRegime;
                _Nom = patient.Nom;
                _Prenom = patient.Prenom;
                _Telephone = patient.Telephone;
                _PrenomMere = patient.PrenomMere;
                _SiteID = patient.Site_Id;
                _CodeSt = patient.CodeST;
                _DerniereVisite = patient._DerniereVisite;
                _Adresse = patient.Adresse;
                _CommuneResidence_Id = patient.CommuneResidence_Id;
                _DateRendezVous = patient.DateRendezVous;
                _ValeurChargeVirale = patient.ValeurChargeVirale;
                _DateChargeVirale = patient.DateChargeVirale;
                _dateNaissance = patient.DateNaissance;
                _sexe = patient.Sexe;
                _statutVIH_id = patient.StatutVIH_ID;
                _statutMarital_id = patient.StatutMarital_ID;
            }
        }
        /// <summary>
        /// Also copies the four measurement strings (Poids, TensionArterielle, Taille, IMC), which
        /// the other lookups leave untouched.
        /// </summary>
        public void SearchByCodeSTAndInstitution(string CodeST, string Institution)
        {
            var patient = GlogalConfig.Connection.SearchPatientEMRByCODESTAndInstitution(CodeST, Institution);
            if (patient != null)
            {
                _ID = patient.ID;
                _EMRID = patient.EMR_ID;
                _LibelleRegime = patient.LibelleRegime;
                _Nom = patient.Nom;
                _Prenom = patient.Prenom;
                _Telephone = patient.Telephone;
                _PrenomMere = patient.PrenomMere;
                _SiteID = patient.Site_Id;
                _CodeSt = patient.CodeST;
                _DerniereVisite = patient._DerniereVisite;
                _Adresse = patient.Adresse;
                _CommuneResidence_Id = patient.CommuneResidence_Id;
                _DateRendezVous = patient.DateRendezVous;
                _ValeurChargeVirale = patient.ValeurChargeVirale;
                _DateChargeVirale = patient.DateChargeVirale;
                _dateNaissance = patient.DateNaissance;
                _sexe = patient.Sexe;
                _statutVIH_id = patient.StatutVIH_ID;
                _statutMarital_id = patient.StatutMarital_ID;
                _poids = patient.Poids;
                _tensionArterielle = patient.TensionArterielle;
                _taille = patient.Taille;
                _imc = patient.IMC;
            }
        }
        /// <summary>
        /// No constructor calls this, so a caller builds an instance first and then searches by
        /// EMR_ID. A null result leaves the instance unchanged.
        /// </summary>
        public void SearchByEMRID(string EMR_ID)
        {
            var patient = GlogalConfig.Connection.SearchPatientEMRByEMR_ID(EMR_ID);
            if (patient != null)
            {
                _ID = patient.ID;
                _EMRID = patient.EMR_ID;
                _LibelleRegime = patient.LibelleRegime;
                _Nom = patient.Nom;
                _Prenom = patient.Prenom;
                _Telephone = patient.Telephone;
                _PrenomMere = patient.PrenomMere;
                _SiteID = patient.Site_Id;
                _CodeSt = patient.CodeST;
                _DerniereVisite = patient._DerniereVisite;
                _Adresse = patient.Adresse;
                _CommuneResidence_Id = patient.CommuneResidence_Id;
                _DateRendezVous = patient.DateRendezVous;
                _ValeurChargeVirale = patient.ValeurChargeVirale;
                _DateChargeVirale = patient.DateChargeVirale;
                _dateNaissance = patient.DateNaissance;
                _sexe = patient.Sexe;
                _statutVIH_id = patient.StatutVIH_ID;
                _statutMarital_id = patient.StatutMarital_ID;
            }
        }
        /// <summary>
        /// Sends this instance and the ModifiBy name to the central connection.
        /// </summary>
        public void UpdateDateRendezVousPatient(PatientEMRModel patient,string ModifiBy) {
            GlogalConfig.ConnectionCentral.UpdateDateRendezVousPatient(this, ModifiBy);
        }
        public void UpdateAdresseEtTelephonePatient(PatientEMRModel patient, string ModifiBy)
        {
            GlogalConfig.ConnectionCentral.UpdateAdresseEtTelephonePatient(this, ModifiBy);
        }
        /// <summary>
        /// Hands this instance and the CreatedBy name to ConnectionCentral.SavePatient.
        /// </summary>
        public void Save(PatientEMRModel patientEMR,string CreatedBy) {
            GlogalConfig.ConnectionCentral.SavePatient(this,CreatedBy);
        }
        public void UpdatePatient(PatientEMRModel patient, string ModifiBy)
        {
            GlogalConfig.ConnectionCentral.UpdatePatient(this, ModifiBy);
        }
        /// <summary>
        /// Static, so it needs no instance. The site ID is passed straight to
        /// ConnectionCentral.SearchAllPatientBySite.
        /// </summary>
        public static List<PatientEMRModel> SearchAllPatientByInstitution(long SiteID) {
            return GlogalConfig.ConnectionCentral.SearchAllPatientBySite(SiteID);
        }
        #endregion
    }
}
