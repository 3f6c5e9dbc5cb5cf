/*
 * Models a distribution point and sends its loads, saves and queries through the static connectors
 * held by GlogalConfig. Reading by ID uses Connection, while saving, deactivation, subscription
 * writes, counts and most searches use ConnectionCentral, so each connector must be initialized
 * before the methods that rely on it. Save runs the required-field checks first, then hands the
 * whole object to the central connector. Most properties are plain backing fields, but
 * CommuneDORVEFEN and the patient count query the database on every read instead of caching. The
 * static methods pass their arguments through and return the connector's lists or counts
 * unchanged.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DorroVio
{
    /// <summary>
    /// Distribution point, including its subscriptions and location.
    /// </summary>
    public class DORVEFENModel
    {

        #region PROPRIETES
        /// Identifiant unique en base de données
        private int _ID;
        /// Code unique du DORVEFEN 
        private string _Code_DORVEFEN;
        ///Identifiant unique du type de DORVEFEN en base de données
        private int _TypeDORVEFEN_Id;
        /// Identifiant unique du statut
        private int _Statut_Id;
        /// Nom du DORVEFEN
        private string _Nom;
        /// Téléphone du DORVEFEN
        private string _Telephone;
        /// Adresse du DORVEFEN
        private string _Adresse;
        /// Commune du DORVEFEN
        private string _Commune;
        /// Identiiant de la commune du DORVEFEN
        private int _Commune_Id;
        // Coordonées GPS
        private double _Longitude;
        private double _Latitude;
        /// Zone d'intervention
        private string _Zone;
        /// Nom de la personne responsable
        private string _PersonneResponsable;

        //Liste des abonnements
        private List<AbonnementModel> _ListeAbonnements = new List<AbonnementModel>();

        #endregion

        /// <summary>
        /// Leaves ListeAbonnements as the empty list from its field initializer; status,
        /// coordinates, Zone and responsible person keep their defaults until set.
        /// </summary>
        public DORVEFENModel(int ID, string Code_DORVEFEN, int TypeDORVEFEN_Id, string Nom, int Commune_Id, string Adresse, string Telephone)
        {
            _ID = ID;
            _Code_DORVEFEN = Code_DORVEFEN;
            _TypeDORVEFEN_Id = TypeDORVEFEN_Id;
            _Nom = Nom;
            _Commune_Id = Commune_Id;
            _Adresse = Adresse;
            _Telephone = Telephone;
        }

        /// <summary>
        /// Same as the shorter constructor, but also takes a subscription list.
        /// </summary>
        public DORVEFENModel(int ID, string Code_DORVEFEN, int TypeDORVEFEN_Id, string Nom,int Commune_Id, string Adresse, string Telephone, List<AbonnementModel> ListeAbonnements)
        {
            _ID = ID;
            _Code_DORVEFEN = Code_DORVEFEN;
            _TypeDORVEFEN_Id = TypeDORVEFEN_Id;
            _Nom = Nom;
            _Commune_Id = Commune_Id;
            // Stores the caller's list reference, so later changes to that list show up here;
            // passing null replaces the empty default with null.
            _ListeAbonnements = ListeAbonnements;
            _Adresse = Adresse;
            _Telephone = Telephone;
        }
        /// <summary>
        /// Every field keeps its default, and ListeAbonnements starts as an empty list.
        /// </summary>
        public DORVEFENModel() { }

        public DORVEFENModel(int ID)
        {
            // When no record matches, Read changes nothing, so the object keeps ID 0 and null
            // strings instead of signalling the miss.
            Read(ID);
        }

        public List<AbonnementModel> ListeAbonnements
        {
            get
            {
                return _ListeAbonnements;
            }
            set
            {
                _ListeAbonnements = value;
            }
        }

        /// <summary>
        /// Always returns null and ignores any value assigned.
        /// </summary>
        public List<PatientDORVEFENModel> ListePatientsDORVEFEN
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }
        public int Statut_ID
        {
            get
            {
                return _Statut_Id;
            }
            set
            {
                _Statut_Id = value;
            }
        }
        public int TypeDORVEFEN_Id
        {
            get
            {
                return _TypeDORVEFEN_Id;
            }
            set
            {
                _TypeDORVEFEN_Id = value;
            }
        }
        public string Code_DORVEFEN
        {
            get
            {
                return _Code_DORVEFEN;
            }
            set
            {
                _Code_DORVEFEN = value;
            }
        }

         /// <summary>
         /// Excluded from JSON because every read queries the central database. A Commune_Id of 0
         /// returns null without a query.
         /// </summary>
         [JsonIgnore]
        public VilleModel CommuneDORVEFEN
        {
            get
           {
                if (_Commune_Id != 0)
                {
                    return GlogalConfig.ConnectionCentral.Ville_SearchByID(_Commune_Id);
                }
                else
                    return null;
            }
        }

        public string Adresse
        {
            get
            {
                return _Adresse;
            }
            set
            {
                _Adresse = value;
            }
        }

        public string Telephone
        {
            get
            {
                return _Telephone;
            }
            set
            {
                _Telephone = value;
            }
        }
        public string Nom
        {
            get
            {
                return _Nom;
            }
            set
            {
                _Nom = value;
            }
        }
        public int Commune_Id
        {
            get
            {
                return _Commune_Id;
            }
            set
            {
                _Commune_Id = value;
            }
        }
        public double Longitude
        {
            get
            {
                return _Longitude;
            }
            set
            {
                _Longitude = value;
            }
        }
        public double Latitude
        {
            get
            {
                return _Latitude;
            }
            set
            {
                _Latitude = value;
            }
        }

        public string Zone
        {
            get
            {
                return _Zone;
            }
            set
            {
                _Zone = value;
            }
        }

        public string PersonneResponsable
        {
            get
            {
                return _PersonneResponsable;
            }
            set
            {
                _PersonneResponsable = value;
            }
        }

        /// <summary>
        /// Runs a count query on each access.
        /// </summary>
        public int GetNombrePatientByDORVEFEN
        {
            get
            {
                // Uses the current ID, so an object that was never loaded or saved passes 0 to the
                // connector.
                return GlogalConfig.ConnectionCentral.DORVEFEN_CountPatient(ID);
            }
        }


        public static int GetNombreDORVEFEN()
        {
            return GlogalConfig.ConnectionCentral.CountDORVEFEN();
        }

        public static int GetNombrePatient(int statut_id, int Site_ID)
        {
            // Arguments go to the connector in the same order, status first and then site.
            return GlogalConfig.ConnectionCentral.CountPatientByStatut(statut_id, Site_ID);
        }

        public static int GetNombreSite() {
            return GlogalConfig.ConnectionCentral.CountSiteAffilie();
        }

        /// <summary>
        /// Called by Save before writing. Nom and Code_DORVEFEN must have at least 3 characters, and a
        /// null value throws NullReferenceException instead of the message.
        /// </summary>
        private void ValidateData()
        {
            // The empty-string test is already covered by the length test. For example, "AB"
            // (length 2) throws and "ABC" (length 3) passes.
            if (_Nom == "" || _Nom.Length < 3)
            {
                throw new Exception("Le nom du DORVEFEN doit etre superieur à 3 caractères");
            }
            if (_Code_DORVEFEN == "" || _Code_DORVEFEN.Length < 3)
            {
                throw new Exception("Le code du DORVEFEN doit etre superieur à 3 caractères");
            }
            // An ID of 0 counts as "not filled in" for both the type and the commune. The first
            // failing check throws, so only one message is reported at a time.
            if (_TypeDORVEFEN_Id == 0)
            {
                throw new Exception("Le type de DORVEFEN n'est pas renseigné");
            }
            if (_Commune_Id == 0)
            {
                throw new Exception("La commune n'est pas renseignée");
            }
        }

        /// <summary>
        /// Copies the fields from Connection but leaves ListeAbonnements, Zone and Commune
        /// untouched.
        /// </summary>
        public void Read(int ID)
        {
            // Reads through Connection, the backend chosen by InitializeConnection, whereas Save
            // writes through ConnectionCentral.
            DORVEFENModel item = GlogalConfig.Connection.SearchDORVEFENById(ID);

            if (item != null)
            {
                _ID = item.ID;
                _Code_DORVEFEN = item.Code_DORVEFEN;
                _TypeDORVEFEN_Id = item.TypeDORVEFEN_Id;
                _Nom = item.Nom;
                _Commune_Id = item.Commune_Id;
                _Adresse = item.Adresse;
                _Telephone = item.Telephone;
                _Latitude = item.Latitude;
                _Longitude = item.Longitude;
                _PersonneResponsable = item.PersonneResponsable;
                // The status is copied as well, so a reloaded object carries the status stored for
                // that ID.
                _Statut_Id = item.Statut_ID;
            }
        }

        public void Save(string Createdby)
        {
            //avant enregistrement, on vérifie que les éléments obligatoires sont bien rensignés
            ValidateData();
            // Reached only if every check in ValidateData passed; the whole object, not selected
            // fields, is handed to the connector.
            GlogalConfig.ConnectionCentral.SaveDORVEFEN(this, Createdby);
        }

        public void Desactiver(string Createdby)
        {
            // No validation runs first, unlike Save, so a partly filled object is passed to the
            // connector as it is.
            GlogalConfig.ConnectionCentral.DORVEFEN_Desactiver(this, Createdby);
        }



        /// <summary>
        /// An ID of 0 means a new subscription, so it is inserted; any other ID updates the
        /// existing one. The returned instance comes from the connector.
        /// </summary>
        public AbonnementModel SaveAbonnement(AbonnementModel abonnement, string Createdby)
        {
            // A null abonnement throws NullReferenceException here. The returned subscription is
            // not added to ListeAbonnements, so callers that keep that list must update it
            // themselves.
            if (abonnement.ID == 0)
            {
                return GlogalConfig.ConnectionCentral.InsertAbonnement(abonnement, Createdby);
            }
            else
            {
                return GlogalConfig.ConnectionCentral.UpdateAbonnement(abonnement, Createdby);
            }
        }

        public static List<SiteModel> SearchSiteByDORVEFEN(int id_dorvefen)
        {
            // Uses Connection, while the matching search for sites outside this distribution point
            // uses ConnectionCentral.
            return GlogalConfig.Connection.SearchSiteByDORVEFEN(id_dorvefen);
        }

        public static  List<SiteModel> SearchAllSitesNotInDORVEFEN(int id_dorvefen)
        {
            return GlogalConfig.ConnectionCentral.SearchSiteNotInDORVEFEN(id_dorvefen);
        }

        public static List<SiteModel> SummaryOrdonnanceBySite(int idddp)
        {
            // The argument is handed to the connector unchanged; the result is a list of sites.
            return GlogalConfig.Connection.GetSummaryOrdonnanceBySite(idddp);
        }

        public static List<DORVEFENModel> SearchAllDORVEFEN()
        {
            // The unfiltered list comes from Connection, but the status-filtered searches below
            // query ConnectionCentral.
            return GlogalConfig.Connection.SearchAllDORVEFEN();
        }

        public static List<DORVEFENModel> SearchAllDORVEFENByStatut(int Statut_ID)
        {
            return GlogalConfig.ConnectionCentral.SearchAllDORVEFENByStatut(Statut_ID);
        }

        public static List<DORVEFENModel> SearchAllDORVEFENByStatutByCommune(int Statut_ID, int Commune_ID, string motcle)
        {
            // The keyword is passed through unchanged along with the status and commune IDs.
            return GlogalConfig.ConnectionCentral.SearchAllDORVEFENByStatutByCommune(Statut_ID, Commune_ID, motcle);
        }

        public static List<DORVEFENModel> SearchAllDORVEFENByCommuneAndKey(int idcommune, string mot_cle)
        {
            return GlogalConfig.ConnectionCentral.SearchAllDORVEFENByCommuneAndKey(idcommune, mot_cle);
        }

        public static List<PatientDORVEFENModel> SearchPatientAbonneByStatutByDORVEFEN(long ID_DORVEFEN, int Statut_Id, string mot_cle, int CommuneId)
        {
            // The distribution point ID is a long here although the ID property is an int, so
            // callers pass a widened value.
            return GlogalConfig.ConnectionCentral.PatientDORVEFEN_SearchPatientAbonneByDORVEFENStatut(ID_DORVEFEN, Statut_Id, mot_cle, CommuneId);
        }
    }
}
