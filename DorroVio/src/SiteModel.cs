/*
 * Holds one health site's identity and commune, and passes site-level queries and patient
 * subscription changes on to two data connections on GlogalConfig. Site reads, the subscriber
 * search, the full site list and prescription lookups go through Connection; every other query and
 * write goes through ConnectionCentral. The static methods forward their arguments unchanged,
 * while the instance methods rely on the loaded _ID. The Ville property builds a VilleModel on
 * demand and keeps it in step with Commune_Id, which is the value that decides which city is
 * returned.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DorroVio
{
    /// <summary>
    /// Health site. Loading copies only ID, name, code and commune; counts and network stay
    /// default.
    /// </summary>
    public class SiteModel
    {
        #region Variables

        /// <summary>
        /// Zero until a constructor or Read sets it, and SearchAllPatient and
        /// SearchAllPatientNonAbonne send it as is.
        /// </summary>
        private int _ID;
        private string _Nom;
        private string _CodeSite;
        /// <summary>
        /// Deciding value for Ville: the getter compares the cached city against this ID and
        /// rebuilds it when they differ.
        /// </summary>
        private int _Commune_Id;
        /// <summary>
        /// Public backing field, so it can be set directly without updating Commune_Id.
        /// </summary>
        public VilleModel _Villes;
        /// <summary>
        /// These three are set only through their properties in this class.
        /// </summary>
        private int _NbreOrdonnanceEnAttente;
        private int _NbreOrdonnanceLivre;
        private int _Id_Reseau;

        #endregion Variables

        #region "Constructeurs"

        public SiteModel(int ID, string Nom, string CodeSite, int Commune_Id)
        {
            _ID = ID;
            _Nom = Nom;
            _CodeSite = CodeSite;
            _Commune_Id = Commune_Id;
        }

        /// <summary>
        /// If the lookup finds nothing, the object is left exactly as the parameterless constructor
        /// would leave it.
        /// </summary>
        public SiteModel(int ID)
        {
            Read(ID);
        }

        public SiteModel() { }

        #endregion "Constructeurs"

        #region Proprietes

        public int ID { get => _ID; set => _ID = value; }
        public int Commune_Id { get => _Commune_Id; set => _Commune_Id = value; }
        public string CodeSite { get => _CodeSite; set => _CodeSite = value; }
        public string Nom { get => _Nom; set => _Nom = value; }
        public int NbreOrdonnanceEnAttente { get => _NbreOrdonnanceEnAttente; set => _NbreOrdonnanceEnAttente = value; }
        public int NbreOrdonnanceLivre { get => _NbreOrdonnanceLivre; set => _NbreOrdonnanceLivre = value; }
        public int Id_Reseau { get => _Id_Reseau; set => _Id_Reseau = value; }
        /// <summary>
        /// Runs a full subscriber query on each read with an empty search keyword.
        /// </summary>
        public int NbreAbonne
        {
            get => SearchPatientAbonne(_ID, "").Count;
        }
        /// <summary>
        /// Omitted from JSON when null, which happens while Commune_Id is 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public VilleModel Ville
        {
            get
            {
                if (_Villes != null)
                {
                    // A cached city is replaced when it is unloaded (ID 0) or stale. For example,
                    // a cached city with ID 4 and _Commune_Id 7 gives a fresh VilleModel(7).
                    if (_Villes.ID == 0 || _Villes.ID != _Commune_Id)
                    {
                        _Villes = new VilleModel(_Commune_Id);
                    }
                }
                else
                {
                    // With nothing cached and commune 0, no lookup is made and the getter returns
                    // null.
                    if (_Commune_Id != 0)
                    {
                        _Villes = new VilleModel(_Commune_Id);
                    }
                }
                return _Villes;
            }
            set
            {
                // Clearing both fields means the next get takes the commune-0 branch and returns
                // null.
                if (value == null)
                {
                    _Commune_Id = 0;
                    _Villes = null;
                }
                else
                {
                    // Only the ID is kept, not the object passed in. Setting a city with ID 9 over
                    // a cached one with ID 4 stores 9, and the next get builds a new VilleModel(9)
                    // in place of the assigned instance.
                    if (_Commune_Id != value.ID)
                    {
                        _Commune_Id = value.ID;
                    }
                }
            }
        }
        #endregion Proprietes

        #region Methodes

        /// <summary>
        /// No match leaves the current values untouched.
        /// </summary>
        public void Read(int ID)
        {
            var site = GlogalConfig.Connection.SearchSiteById(ID);
            if (site != null)
            {
                _ID = site.ID;
                _Nom = site.Nom;
                _CodeSite = site.CodeSite;
                _Commune_Id = site.Commune_Id;
            }
        }
        /// <summary>
        /// The parameters are handed to Connection in the same order, so the caller must supply
        /// both site and subscriber codes.
        /// </summary>
        public static OrdonnanceModel SearchOrdonnanceByCodeSt(int st, string pCodeSTPatient, long pCodeSite, long CodeDORVEFEN)
        {
            return GlogalConfig.Connection.SearchOrdonnanceByCodeSt(st,pCodeSTPatient, pCodeSite, CodeDORVEFEN);
        }
        public static OrdonnanceModel SearchOrdonnanceBySmartCard(int st, string SmartCardTag)
        {
            return GlogalConfig.Connection.SearchOrdonnanceBySmartCard(st, SmartCardTag);
        }
        /// <summary>
        /// NbreAbonne calls this with an empty keyword and counts the returned list.
        /// </summary>
        public static List<PatientDORVEFENModel> SearchPatientAbonne(long ID_Site, string mot_cle)
        {
            return GlogalConfig.Connection.SearchPatientAbonne(ID_Site, mot_cle);
        }
        /// <summary>
        /// Unlike SearchPatientAbonne, this goes to ConnectionCentral and adds filters for status,
        /// commune, department and network.
        /// </summary>
        public static List<PatientDORVEFENModel> SearchPatientAbonneByStatut(long ID_Site, int Statut_Id, string mot_cle,int CommuneId,int DepartementId,int Id_Reseau)
        {
            return GlogalConfig.ConnectionCentral.PatientDORVEFEN_SearchPatientAbonneByStatut(ID_Site, Statut_Id, mot_cle, CommuneId, DepartementId,Id_Reseau);
        }
        public static List<SiteModel> SearchAllSites()
        {
            return GlogalConfig.Connection.SearchAllSite();
        }
        public static List<SiteModel> SearchAllSitesSalvh()
        {
            return GlogalConfig.ConnectionCentral.SearchAllSitesSalvh();
        }
        public static int AffilieSiteModel(int site_id, string Createdby)
        {
            return GlogalConfig.ConnectionCentral.AffilieSite(site_id,Createdby);
        }

        public static List<SiteModel> SearchAllSiteByCritere(int Commune_ID, string SearchStr)
        {
            return GlogalConfig.ConnectionCentral.SearchAllSiteByCritere(Commune_ID, SearchStr);
        }

        /// <summary>
        /// Uses this site's ID, so the object must already be loaded.
        /// </summary>
        public List<PatientEMRModel> SearchAllPatient() {
            // On an object that was never loaded, this sends site ID 0.
            return GlogalConfig.ConnectionCentral.SearchAllPatientBySite(_ID);
        }
        /*Patient EligibleDORVEFEN*/
        public List<PatientEMRModel> SearchAllPatientNonAbonne()
        {
            return GlogalConfig.ConnectionCentral.SearchAllPatientBySiteNonAbonne(_ID);
        }
        /// <summary>
        /// No field of this site is passed on; the save sees only the patient object and CreatedBy.
        /// </summary>
        public void AbonnerPatient(PatientDORVEFENModel patient, string CreatedBy)
        {
            GlogalConfig.ConnectionCentral.SavePatientDORVEFEN(patient, CreatedBy);
        }
        public void UpdateAbonnementPatient(PatientDORVEFENModel patient, string CreatedBy)
        {
            GlogalConfig.ConnectionCentral.UpdatePatientDORVEFEN(patient, CreatedBy);
        }
        public void UpdatePatientFingerPrint(PatientDORVEFENModel patientDORVEFEN, string CreatedBy)
        {
            GlogalConfig.ConnectionCentral.InsertFingerPrintPatientDORVEFEN(patientDORVEFEN, CreatedBy);
        }

        public static List<DispenseModel> Dispense_SearchAll(int StatutID,int Site_ID,int Id_Reseau)
        {
            return GlogalConfig.ConnectionCentral.Dispense_SearchAll(StatutID,Site_ID,Id_Reseau);
        }

        /// <summary>
        /// The returned sites come straight from the central connection, so any counts they carry
        /// are set there, not by Read.
        /// </summary>
        public static List<SiteModel> Site_ListAllCountPatientAbonne()
        {
            return GlogalConfig.ConnectionCentral.Site_CountAllPatientAbonne();
        }

        public void DesactiverPatient(PatientDORVEFENModel patient, string Createdby)
        {
            GlogalConfig.ConnectionCentral.PatientDORVEFEN_Desactiver(patient, Createdby);
        }

        public static List<PatientDORVEFENModel> PatientAbonne_ForReceiveOrdonnance(int Site_Id, int statut_ID)
        {
            return GlogalConfig.ConnectionCentral.PatientAbonne_ForReceiveOrdonnance(Site_Id, statut_ID);
        }
        #endregion Methodes
    }
}
