/*
 * Runs the application's database work as SQL Server stored procedures through Dapper, each call
 * on a new SqlConnection built from one connection string read when the object is created. Four
 * generic helpers pick the command type and either return every row (LoadData), the first row
 * (SelectData), a DataTable (LoadDataWithDataTable), or nothing (SaveData); most readers are
 * one-line calls into them. Writers call QuerySingle on a procedure, copy the single returned
 * integer back into the model's ID and return the same model object. Composite saves such as
 * InsertDORVEFEN, SavePatientDORVEFEN and SaveVisiteMobile write the parent row first and then
 * hand its key to the child rows. No method opens a transaction, so a multi-step save that fails
 * partway leaves its earlier rows in place.
 */
using System;
using Dapper;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using Newtonsoft.Json;
using DorroVio.Model;

namespace DorroVio.DataAccess
{
    /// <summary>
    /// Keeps only the connection string between calls. Every method builds, uses and disposes its
    /// own connection inside a using block, so no connection or command outlives a single method
    /// call.
    /// </summary>
    public class SqlConnectorCentral
    {
        /// <summary>
        /// Written only by the constructor and read by every method that opens a connection.
        /// </summary>
        private string ConnectionString;
        /// <summary>
        /// Reads the connection string once; a later change to the configured value does not reach
        /// an instance that already exists.
        /// </summary>
        public SqlConnectorCentral()
        {
            // The value GlogalConfig.CnnString gives for the key "ConnStringSqlDb" becomes the
            // connection string for every SqlConnection this instance creates.
            ConnectionString = GlogalConfig.CnnString("ConnStringSqlDb");
        }
               
        /// <summary>
        /// Runs sqlstatement as plain SQL text, or as the name of a stored procedure when
        /// isStoredProcedure is true, and maps each row onto T by matching column names to property
        /// names. Columns with no matching property are skipped and properties with no column keep
        /// their defaults. parameters can be an anonymous object, a DynamicParameters bag or null.
        /// A result with no rows gives an empty list, never null.
        /// </summary>
        public List<T> LoadData<T, U>(string sqlstatement, U parameters, Boolean isStoredProcedure = false)
        {
            // Holds the command type, Text unless the flag asks for StoredProcedure; the same
            // three steps open each helper below.
            CommandType storedProcedure = CommandType.Text;
            if (isStoredProcedure)
            {
                storedProcedure = CommandType.StoredProcedure;
            }
            // Dapper opens the closed connection for the query and closes it afterward; disposing
            // it at the end of the block hands it back to the SqlClient pool.
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // ToList returns a List<T> holding every row, filled before the connection is
                // disposed, so the caller never reads from a closed connection.
                return connection.Query<T>(sqlstatement, parameters, commandType: storedProcedure).ToList();
            }
        }
        /// <summary>
        /// Returns a sequence holding exactly one DataTable whose columns and column types come
        /// from the result set's schema, not from a model class, so callers read values by column
        /// name. Command type and parameters work as in LoadData.
        /// </summary>
        public IEnumerable<DataTable> LoadDataWithDataTable<T, U>(string sqlstatement, U parameters, Boolean isStoredProcedure = false)
        {
            CommandType storedProcedure = CommandType.Text;
            if (isStoredProcedure)
            {
                storedProcedure = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // The rows are loaded into one table before the connection is disposed.
                DataTable table = new DataTable();
                table.Load(connection.ExecuteReader(sqlstatement, parameters, commandType: storedProcedure));
                // The single table sits in a list so the return type is a sequence. With no rows
                // the table is empty but still has its columns.
                return new List<DataTable> { table };
            }
        }
        /// <summary>
        /// Picks the command type the same way as LoadData but keeps only the first row. Extra rows
        /// are read and dropped, and no rows gives default(T): null for model classes and 0 for
        /// int. The Count methods below therefore report 0 instead of failing when their procedure
        /// returns no row. Example: a count procedure returning one row with 17 gives 17; one
        /// returning no row gives 0.
        /// </summary>
        public T SelectData<T, U>(string sqlstatement, U parameters, Boolean isStoredProcedure = false)
        {
            CommandType storedProcedure = CommandType.Text;
            if (isStoredProcedure)
            {
                storedProcedure = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // Query buffers the result by default, so FirstOrDefault picks from rows that have
                // already been read before the connection closes.
                return connection.Query<T>(sqlstatement, parameters, commandType: storedProcedure).FirstOrDefault();
            }
        }
        /// <summary>
        /// Runs a command only for its side effects. The affected-row count that Execute returns is
        /// dropped, so the caller cannot tell whether any row changed.
        /// </summary>
        public void SaveData<T>(string sqlstatement, T parameters, Boolean isStoredProcedure = false)
        {
            CommandType storedProcedure = CommandType.Text;
            if (isStoredProcedure)
            {
                storedProcedure = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // An exception from the command, such as a missing procedure or a constraint
                // violation, reaches the caller after the using block has disposed the connection.
                connection.Execute(sqlstatement, parameters, commandType: storedProcedure);
            }
        }        

        /// <summary>
        /// Dapper binds the anonymous object's properties by name, so Statut_ID must be spelled as
        /// the procedure declares it. The rows map onto DORVEFENModel.
        /// </summary>
        public List<DORVEFENModel> SearchAllDORVEFENByStatut(int Statut_ID)
        {
            return LoadData<DORVEFENModel, dynamic>("dbo.PS_DORVEFEN_ListAllByStatut", new { Statut_ID = Statut_ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// All three filters are sent on every call. A null SearchStr is sent as a database NULL,
        /// and nothing here turns 0 or null into a default.
        /// </summary>
        public List<DORVEFENModel> SearchAllDORVEFENByStatutByCommune(int Statut_ID, int Commune_ID, string SearchStr)
        {
            return LoadData<DORVEFENModel, dynamic>("dbo.PS_DORVEFEN_ListAllByStatutByCommune", new { Statut_ID = Statut_ID, Commune_ID = Commune_ID, SearchStr = SearchStr }, isStoredProcedure: true);
        }
        public List<DORVEFENModel> SearchAllDORVEFEN()
        {
            return LoadData<DORVEFENModel, dynamic>("dbo.PS_DORVEFEN_ListAll", true);
        }
        /// <summary>
        /// The commune is bound as idcommune here, not Commune_ID as in the method above, and the
        /// name has to match what this procedure declares.
        /// </summary>
        public List<DORVEFENModel> SearchAllDORVEFENByCommuneAndKey(int idcommune, string SearchStr)
        {
            return LoadData<DORVEFENModel, dynamic>("dbo.PS_DORVEFEN_ListAllByCommuneAndKey", new { idcommune = idcommune, SearchStr = SearchStr }, isStoredProcedure: true);
        }
        /// <summary>
        /// Chooses insert or update from the ID alone: 0 goes to InsertDORVEFEN and any other
        /// value, negative ones included, goes to UpdateDORVEFEN. Example: a model with ID 0 comes
        /// back carrying the key the insert returned, and a model with ID 42 is updated under 42.
        /// Only the insert path writes ListeAbonnements; an update does not touch the
        /// subscriptions.
        /// </summary>
        public DORVEFENModel SaveDORVEFEN(DORVEFENModel dorvefen, string Createdby)
        {
            if (dorvefen.ID == 0 )
            {
                return InsertDORVEFEN(dorvefen, Createdby);
            }
            return UpdateDORVEFEN(dorvefen, Createdby);
        }
        /// <summary>
        /// Sends the ID and every editable column. Statut_ID is not among them, so a status change
        /// has to go through DORVEFEN_Desactiver.
        /// </summary>
        public DORVEFENModel UpdateDORVEFEN(DORVEFENModel dorvefen, string Createdby)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // QuerySingle throws unless the procedure returns exactly one row. The returned
                // value replaces dorvefen.ID, so the procedure has to return the row's ID.
                dorvefen.ID = connection.QuerySingle<int>("dbo.PS_DORVEFEN_Update", new
                {
                    ID = dorvefen.ID,
                    Code_DORVEFEN = dorvefen.Code_DORVEFEN,
                    TypeDORVEFEN_Id = dorvefen.TypeDORVEFEN_Id,
                    Commune_Id = dorvefen.Commune_Id,
                    Nom = dorvefen.Nom,
                    Adresse = dorvefen.Adresse,
                    Telephone = dorvefen.Telephone,
                    Latitude = dorvefen.Latitude,
                    Longitude = dorvefen.Longitude,
                    PersonneResponsable = dorvefen.PersonneResponsable,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return dorvefen;
        }
        /// <summary>
        /// The caller sets dorvefen.Statut_ID to the target status before calling, and this method
        /// sends whatever value it holds.
        /// </summary>
        public DORVEFENModel DORVEFEN_Desactiver(DORVEFENModel dorvefen, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // Only the ID, Statut_ID and audit user are sent; the other fields of dorvefen are
                // ignored. Status change and reactivation go through the same procedure.
                dorvefen.ID = connection.QuerySingle<int>("dbo.PS_DORVEFEN_Update_Statut", new
                {
                    ID = dorvefen.ID,
                    Statut_ID = dorvefen.Statut_ID,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return dorvefen;
        }
        /// <summary>
        /// No ID is sent, so whatever the model held is replaced by the key PS_DORVEFEN_ADD
        /// returns. The subscriptions are then written one at a time through InsertAbonnement, each
        /// on its own connection. If one of them fails, the DORVEFEN row and the subscriptions
        /// before it stay saved and the rest are skipped.
        /// </summary>
        public DORVEFENModel InsertDORVEFEN(DORVEFENModel dorvefen, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                dorvefen.ID = connection.QuerySingle<int>("dbo.PS_DORVEFEN_ADD", new
                {
                    Code_DORVEFEN = dorvefen.Code_DORVEFEN,
                    TypeDORVEFEN_Id = dorvefen.TypeDORVEFEN_Id,
                    Commune_Id = dorvefen.Commune_Id,
                    Nom = dorvefen.Nom,
                    Adresse = dorvefen.Adresse,
                    Telephone = dorvefen.Telephone,
                    Latitude = dorvefen.Latitude,
                    Longitude = dorvefen.Longitude,
                    PersonneResponsable = dorvefen.PersonneResponsable,

                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }

            // Subscriptions are inserted only after PS_DORVEFEN_ADD has produced the new ID, which each
            // one takes as DORVEFEN_Id. A null ListeAbonnements throws here after the distribution
            // point is already saved. An empty list adds nothing.
            foreach (AbonnementModel s in dorvefen.ListeAbonnements)
            {
                // Overwrites any DORVEFEN_Id the subscription arrived with.
                s.DORVEFEN_Id = dorvefen.ID;
                // InsertAbonnement also writes each new subscription key into s.ID, so after the
                // loop the caller's list holds the saved keys.
                InsertAbonnement(s, Createdby);
            }
            return dorvefen;
        }
        public List<TypeDORVEFENModel> ListALLTypeDORVEFEN()
        {
            return LoadData<TypeDORVEFENModel, dynamic>("dbo.PS_TypeDORVEFEN_ListAll", true);
        }
        /// <summary>
        /// Takes a long, while the other DORVEFEN lookups take int; the value is sent unchanged as
        /// Id_DORVEFEN.
        /// </summary>
        public List<SiteModel> SearchSiteNotInDORVEFEN(long Id_DORVEFEN)
        {
            return LoadData<SiteModel, dynamic>("dbo.PS_ListALLSiteNotInDORVEFEN", new { Id_DORVEFEN = Id_DORVEFEN }, isStoredProcedure: true);
        }
        public List<SiteModel> SearchAllSite()
        {
            return LoadData<SiteModel, dynamic>("dbo.PS_Site_ListAll", true);
        }
        public List<SiteModel> SearchAllSitesSalvh()
        {
            return LoadData<SiteModel, dynamic>("dbo.PS_Site_ListAllSALVH", true);
        }
        /// <summary>
        /// Returns the int produced by dbo.PS_Site_ADD. QuerySingle throws if the procedure yields
        /// no row or more than one, so a procedure that returns nothing makes this method fail
        /// instead of returning 0.
        /// </summary>
        public int AffilieSite(int Site_id, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                var ids = connection.QuerySingle<int>("dbo.PS_Site_ADD", new {Site_id = Site_id, Createdby = Createdby }, commandType: CommandType.StoredProcedure);
                return ids;
            }
        }
        /// <summary>
        /// Sends the long site key as bigint. No matching patients gives an empty list.
        /// </summary>
        public List<PatientEMRModel> SearchAllPatientBySite(long Site_ID)
        {
            return LoadData<PatientEMRModel, dynamic>("dbo.PS_PatientEMR_ListAllBySite", new { Site_ID = Site_ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// Commune_ID and SearchStr are both sent on every call, with no default applied here for 0
        /// or null.
        /// </summary>
        public List<SiteModel> SearchAllSiteByCritere(int Commune_ID, string SearchStr)
        {
            return LoadData<SiteModel, dynamic>("dbo.PS_Site_ListAllByCritere", new { Commune_ID = Commune_ID, SearchStr = SearchStr }, isStoredProcedure: true);
        }
        /// <summary>
        /// Takes an int site key where SearchAllPatientBySite takes a long; both are sent under the
        /// name Site_ID.
        /// </summary>
        public List<PatientEMRModel> SearchAllPatientBySiteNonAbonne(int Site_ID)
        {
            return LoadData<PatientEMRModel, dynamic>("dbo.PS_PatientEMR_ListAllBySiteNonAbonne", new { Site_ID = Site_ID }, isStoredProcedure: true);
        }
        public List<QuestionModel> Questions_SearchALL()
        {
            return LoadData<QuestionModel, dynamic>("dbo.PS_Questions_ListALL", true);
        }
        /// <summary>
        /// Returns null when the procedure returns no row, since SelectData falls back to default
        /// for a reference type.
        /// </summary>
        public VilleModel Ville_SearchByID(int ID)
        {
            return SelectData<VilleModel, dynamic>("dbo.PS_Ville_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<VilleModel> Ville_SearchALL()
        {
            return LoadData<VilleModel, dynamic>("dbo.PS_Ville_ListAll", true);
        }
        /// <summary>
        /// The long Departement_Id is passed through as is.
        /// </summary>
        public List<VilleModel> Ville_SearchALLByDepartement(long Departement_Id)
        {
            return LoadData<VilleModel, dynamic>("dbo.PS_Ville_ListAllByDepartement", new { Departement_Id = Departement_Id }, isStoredProcedure: true);
        }
        /// <summary>
        /// Gives null for an unknown ID, like Ville_SearchByID.
        /// </summary>
        public DepartementModel Departement_SearchByID(int ID)
        {
            return SelectData<DepartementModel, dynamic>("dbo.PS_Departement_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<DepartementModel> Departement_SearchALL()
        {
            return LoadData<DepartementModel, dynamic>("dbo.PS_Departement_ListAll", true);
        }
        /// <summary>
        /// If more than one row comes back, only the first is kept.
        /// </summary>
        public PatientQuestionsModel PatientQuestions_SearchByID(long ID)
        {
            return SelectData<PatientQuestionsModel, dynamic>("dbo.PS_PatientQuestions_SelectById", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// No ID is sent, and the key returned by dbo.PatientQuestions_ADD is written into
        /// patientQuestions.ID, so a caller that keeps the object sees the new key. The link to the
        /// patient comes only from the PatientDORVEFEN_ID already on the model.
        /// </summary>
        public PatientQuestionsModel InsertPatientQuestion(PatientQuestionsModel patientQuestions, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                patientQuestions.ID = connection.QuerySingle<int>("dbo.PatientQuestions_ADD", new
                {
                    PatientDORVEFEN_ID = patientQuestions.PatientDORVEFEN_ID,
                    Question_ID = patientQuestions.Question_ID,
                    Reponse = patientQuestions.Reponse,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return patientQuestions;
        }
        /// <summary>
        /// Needs an existing ID, which picks the row. The returned int replaces that ID, and
        /// QuerySingle throws unless exactly one row comes back.
        /// </summary>
        public PatientQuestionsModel UpdatePatientQuestion(PatientQuestionsModel patientQuestions, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                patientQuestions.ID = connection.QuerySingle<int>("dbo.PatientQuestions_Update", new
                {
                    ID = patientQuestions.ID,
                    PatientDORVEFEN_ID = patientQuestions.PatientDORVEFEN_ID,
                    Question_ID = patientQuestions.Question_ID,
                    Reponse = patientQuestions.Reponse,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return patientQuestions;
        }
        /// <summary>
        /// Loads an AccompagnateurModel and returns it typed as PersonneModel. This compiles
        /// because AccompagnateurModel can be assigned to PersonneModel, which InsertAccompagnateur
        /// also relies on. Callers cast back to reach companion-only fields such as
        /// PatientDORVEFEN_Id.
        /// </summary>
        public PersonneModel Accompagnateur_SearchByID(long ID)
        {
            return SelectData<AccompagnateurModel, dynamic>("dbo.PS_Accompagnateur_SelectById", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// Writes two rows in order. InsertPersonne stores the person and returns its key, which is
        /// sent as Personne_ID. dbo.Accompagnateur_ADD then stores the link to PatientDORVEFEN_Id.
        /// InsertPersonne also writes the person key into accompagnateur.ID, and the key from the
        /// second call overwrites it, so the returned model carries the key from
        /// Accompagnateur_ADD. The person key stays only in accp_id.
        /// </summary>
        public AccompagnateurModel InsertAccompagnateur(AccompagnateurModel accompagnateur, string Createdby)
        {
            long accp_id = accompagnateur.ID;
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // InsertPersonne opens its own connection. The outer connection is still closed at
                // this point, because Dapper opens it only for the QuerySingle below.
                accp_id = InsertPersonne(accompagnateur, Createdby);

                accompagnateur.ID = connection.QuerySingle<int>("dbo.Accompagnateur_ADD", new
                {
                    Personne_ID = accp_id,
                    PatientDORVEFEN_Id = accompagnateur.PatientDORVEFEN_Id,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return accompagnateur;
        }
        /// <summary>
        /// Updates only the person row, through UpdatePersonne, which sends accompagnateur.ID as
        /// the key and replaces it with the value dbo.Personne_Update returns. PatientDORVEFEN_Id
        /// is not sent, so the companion link is not changed here.
        /// </summary>
        public AccompagnateurModel UpdateAccompagnateur(AccompagnateurModel accompagnateur, string Createdby)
        {
            long accp_id = accompagnateur.ID;
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                UpdatePersonne(accompagnateur, Createdby);
                return accompagnateur;
            }           
        }
        /// <summary>
        /// Each call opens its own connection, so InsertDORVEFEN saving n subscriptions opens n
        /// connections one after another. No ID is sent; the key that comes back replaces
        /// abonnement.ID.
        /// </summary>
        public AbonnementModel InsertAbonnement(AbonnementModel abonnement, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // The subscription's DORVEFEN_Id must already be set; InsertDORVEFEN does this before
                // calling.
                abonnement.ID = connection.QuerySingle<int>("dbo.PS_Abonnement_ADD", new
                {
                    Site_Id = abonnement.Site_Id,
                    Statut_Abonnement_Id = abonnement.Statut_Abonnement_Id,
                    DORVEFEN_Id = abonnement.DORVEFEN_Id,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return abonnement;
        }
        /// <summary>
        /// Sends Site_Id and DORVEFEN_Id along with the status and the ID, so the stored pair takes
        /// whatever values the model holds.
        /// </summary>
        public AbonnementModel UpdateAbonnement(AbonnementModel abonnement, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                abonnement.ID = connection.QuerySingle<int>("dbo.PS_Abonnement_Update", new
                {
                    ID = abonnement.ID,
                    Site_Id = abonnement.Site_Id,
                    Statut_Abonnement_Id = abonnement.Statut_Abonnement_Id,
                    DORVEFEN_Id = abonnement.DORVEFEN_Id,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return abonnement;
        }
        /// <summary>
        /// Looks up a subscription by its site and DORVEFEN keys. No row gives null; several rows
        /// give only the first.
        /// </summary>
        public AbonnementModel SearchAbonnementBySiteDORVEFEN(int Site_Id, int DORVEFEN_Id)
        {
            return SelectData<AbonnementModel, dynamic>("dbo.PS_Abonnement_SelectBySiteDORVEFEN", new { Site_Id = Site_Id, DORVEFEN_Id = DORVEFEN_Id }, isStoredProcedure: true);
        }
        /// <summary>
        /// All six filters are sent on every call and none is checked or defaulted here, so a 0 or
        /// a null reaches the procedure as given.
        /// </summary>
        public List<PatientDORVEFENModel> PatientDORVEFEN_SearchPatientAbonneByStatut(long ID_Site, int Statut_Id, string SearchStr, int CommuneId, int DepartementId, int Id_Reseau)
        {
            return LoadData<PatientDORVEFENModel, dynamic>("dbo.PS_PatientDORVEFEN_SelectByIDSiteByStatut", new { ID_Site = ID_Site, Statut_Id = Statut_Id, SearchStr = SearchStr, CommuneId = CommuneId, DepartementId = DepartementId, Id_Reseau = Id_Reseau }, isStoredProcedure: true);
        }
        /// <summary>
        /// Same pattern as the site-based search above, but keyed by ID_DORVEFEN and with fewer
        /// filters.
        /// </summary>
        public List<PatientDORVEFENModel> PatientDORVEFEN_SearchPatientAbonneByDORVEFENStatut(long ID_DORVEFEN, int Statut_Id, string SearchStr, int CommuneId)
        {
            return LoadData<PatientDORVEFENModel, dynamic>("dbo.PS_PatientDORVEFEN_SelectByIDDDPByStatut", new { ID_DORVEFEN = ID_DORVEFEN, Statut_Id = Statut_Id, SearchStr = SearchStr, CommuneId = CommuneId }, isStoredProcedure: true);
        }
        /// <summary>
        /// IsAbonne is sent as a bit parameter and sexePatient as the given string, null included.
        /// </summary>
        public List<PatientDORVEFENModel> SearchPatientList(int IDSite, string sexePatient, bool IsAbonne)
        {
            return LoadData<PatientDORVEFENModel, dynamic>("dbo.PS_PatientDDPEMR_Select", new { IDSite = IDSite, sexePatient = sexePatient, IsAbonne = IsAbonne }, isStoredProcedure: true);
        }
        /// <summary>
        /// Saves an enrolled patient in a fixed order: the patient row, then its questions, then
        /// its companions, then dbo.PS_forSimulationOnly. Execute returns no key, so
        /// patientDORVEFEN.ID must already be set by the caller and is sent as is. DORVEFEN_Id is
        /// not among the patient-row parameters and reaches the database only through the last
        /// call. Each step is a separate call with no transaction around them.
        /// </summary>
        public PatientDORVEFENModel SavePatientDORVEFEN(PatientDORVEFENModel patientDORVEFEN, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PatientDORVEFEN_ADD", new
                {
                    ID = patientDORVEFEN.ID,
                    EMR_ID = patientDORVEFEN.EMR_ID,
                    Cin = patientDORVEFEN.Cin,
                    Date_EnrollementDORVEFEN = patientDORVEFEN.Date_EnrollementDORVEFEN,
                    Flag_EmpreinteDORVEFEN = patientDORVEFEN.Flag_EmpreinteDORVEFEN,
                    Flag_SmartCardDORVEFEN = patientDORVEFEN.Flag_SmartCardDORVEFEN,
                    SmartCardTag = patientDORVEFEN.SmartCardTag,
                    Statut_Id = patientDORVEFEN.Statut_Id,
                    FPImage = patientDORVEFEN.FPImage,
                    FPImageTemplate = patientDORVEFEN.FPImageTemplate,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);

                // Each question is inserted with the PatientDORVEFEN_ID it already carries; the
                // patient's ID is not copied into it here. A null list throws after the patient
                // row is saved.
                foreach (PatientQuestionsModel pq in patientDORVEFEN.ListeQuestions)
                {
                    // InsertPatientQuestion opens its own connection for each question and writes
                    // the new key back into pq.ID.
                    InsertPatientQuestion(pq, Createdby);
                }

                // Companions are saved after the questions. A null ListeAccompagnateurs throws
                // once the patient and its questions are already stored; an empty list adds
                // nothing.
                foreach (AccompagnateurModel accp in patientDORVEFEN.ListeAccompagnateurs)
                {
                    // InsertAccompagnateur inserts the person, then the companion row.
                    InsertAccompagnateur(accp, Createdby); //Insertion dans la table accompagnateur
                }

                // Runs last, after all child rows are written, with the patient ID and the model's
                // DORVEFEN_Id.
                connection.Execute("dbo.PS_forSimulationOnly", new
                {
                    PatientDORVEFEN_ID = patientDORVEFEN.ID,
                    DORVEFEN_ID = patientDORVEFEN.DORVEFEN_Id
                }, commandType: CommandType.StoredProcedure);
            }
            return patientDORVEFEN;
        }
        /// <summary>
        /// Sends only the ID, the new status and the audit user; the caller sets Statut_Id first.
        /// The returned int replaces patient.ID, and QuerySingle throws unless exactly one row
        /// comes back.
        /// </summary>
        public PatientDORVEFENModel PatientDORVEFEN_Desactiver(PatientDORVEFENModel patient, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                patient.ID = connection.QuerySingle<int>("dbo.PS_PatientDORVEFEN_Update_Statut", new
                {
                    ID = patient.ID,
                    Statut_ID = patient.Statut_Id,                    
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return patient;
        }
        /// <summary>
        /// Unlike SavePatientDORVEFEN, this sends DORVEFEN_Id in the patient row itself. The ID is
        /// not reassigned, because Execute returns only a row count. Questions and companions on
        /// the model are not written here.
        /// </summary>
        public PatientDORVEFENModel UpdatePatientDORVEFEN(PatientDORVEFENModel patientDORVEFEN, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // Fingerprint image and template are not part of this update. They change only
                // through InsertFingerPrintPatientDORVEFEN.
                connection.Execute("dbo.PatientDORVEFEN_Update", new
                {
                    ID = patientDORVEFEN.ID,
                    EMR_ID = patientDORVEFEN.EMR_ID,
                    Cin = patientDORVEFEN.Cin,
                    DORVEFEN_Id = patientDORVEFEN.DORVEFEN_Id,
                    Date_EnrollementDORVEFEN = patientDORVEFEN.Date_EnrollementDORVEFEN,
                    Flag_EmpreinteDORVEFEN = patientDORVEFEN.Flag_EmpreinteDORVEFEN,
                    Flag_SmartCardDORVEFEN = patientDORVEFEN.Flag_SmartCardDORVEFEN,
                    SmartCardTag = patientDORVEFEN.SmartCardTag,
                    Statut_Id = patientDORVEFEN.Statut_Id,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
                
                // The same procedure as in SavePatientDORVEFEN runs after every patient update, using
                // the possibly changed DORVEFEN_Id.
                connection.Execute("dbo.PS_forSimulationOnly", new
                {
                    PatientDORVEFEN_ID = patientDORVEFEN.ID,
                    DORVEFEN_ID = patientDORVEFEN.DORVEFEN_Id
                }, commandType: CommandType.StoredProcedure);
            }
            return patientDORVEFEN;
        }
        /// <summary>
        /// Writes only the fingerprint image and template for an existing patient ID and returns
        /// the model unchanged. None of the other columns are sent.
        /// </summary>
        public PatientDORVEFENModel InsertFingerPrintPatientDORVEFEN(PatientDORVEFENModel patientDORVEFEN, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PatientDORVEFEN_UpdateFingerPrint", new
                {
                    ID = patientDORVEFEN.ID,
                    FPImage = patientDORVEFEN.FPImage,
                    FPImageTemplate = patientDORVEFEN.FPImageTemplate,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return patientDORVEFEN;
        }
        /// <summary>
        /// Stores the person, writes the new key into personne.ID and also returns it. The key
        /// arrives as int and is returned as long. InsertAccompagnateur relies on the return value,
        /// because it overwrites the model's ID afterwards.
        /// </summary>
        public long InsertPersonne(PersonneModel personne, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                personne.ID = connection.QuerySingle<int>("dbo.Personne_ADD", new
                {
                    Nom = personne.Nom,
                    Prenom = personne.Prenom,
                    Telephone = personne.Telephone,
                    Sexe = personne.Sexe,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return personne.ID;
        }
        /// <summary>
        /// The caller's personne.ID selects the row. Whatever key dbo.Personne_Update returns
        /// replaces it and is also returned.
        /// </summary>
        public long UpdatePersonne(PersonneModel personne, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                personne.ID = connection.QuerySingle<int>("dbo.Personne_Update", new
                {
                    ID = personne.ID,
                    Nom = personne.Nom,
                    Prenom = personne.Prenom,                    
                    Telephone = personne.Telephone,
                    Sexe = personne.Sexe,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return personne.ID;
        }
        /// <summary>
        /// The count is the first column of the first row. No row at all gives 0 through
        /// SelectData. Statut_Id and Site_ID are sent together on every call.
        /// </summary>
        public int CountPatientByStatut(int Statut_Id, int Site_ID)
        {
            return SelectData<int, dynamic>("dbo.PS_PatientDORVEFEN_CountALL", new { Statut_Id = Statut_Id, Site_ID = Site_ID }, isStoredProcedure: true);
        }
        public int CountSiteAffilie()
        {
            return SelectData<int, dynamic>("dbo.PS_Site_CountALLAffilie", true);
        }
        public List<SiteModel> Site_CountAllPatientAbonne()
        {
            return LoadData<SiteModel, dynamic>("dbo.PS_Site_CountPatientAbonner", true);
        }
        public int CountDORVEFEN()
        {
            return SelectData<int, dynamic>("dbo.PS_DORVEFEN_CountALL", true);
        }
        /// <summary>
        /// Counts the patients of one DORVEFEN; a procedure that returns no row also gives 0.
        /// </summary>
        public int DORVEFEN_CountPatient(int DORVEFEN_ID)
        {
            return SelectData<int, dynamic>("dbo.PS_DORVEFEN_CountPatient", new { DORVEFEN_ID = DORVEFEN_ID }, isStoredProcedure: true);
        }

        #region User

        
        /// <summary>
        /// Always inserts through dbo.S_User_ADD and never sends an ID. The returned key is read as
        /// long, where most inserts in this class read int, and replaces user.ID. The password is
        /// sent only in the form that Model.Security.Encrypteur.Encrypt returns, not as
        /// user.Password holds it.
        /// </summary>
        public UserModel SaveUser(UserModel user, string Createdby)
        {
        using (IDbConnection connection = new SqlConnection(ConnectionString))
        {
            user.ID = connection.QuerySingle<long>("dbo.S_User_ADD", new
            {
                USER_ID = user.USER_ID,
                Nom = user.Nom,
                Prenom = user.Prenom,
                Password = Model.Security.Encrypteur.Encrypt(user.Password),
                DORVEFEN_Id = user.DORVEFEN_Id,
                Site_Id = user.Site_Id,
                Group_ID = user.Group_ID,
                ActifYN = user.ActifYN,
                Createdby = Createdby
            }, commandType: CommandType.StoredProcedure);
        }
        return user;
    }
    #endregion
    /// <summary>
    /// Reads dbo.PS_Ordonnance_SelectByStatut and maps each row onto DispenseModel. The three
    /// filters are sent as given.
    /// </summary>
    public List<DispenseModel> Dispense_SearchAll(int Statut_ID, int Site_ID, int Id_Reseau)
    {
            return LoadData<DispenseModel, dynamic>("dbo.PS_Ordonnance_SelectByStatut", new { Statut_ID = Statut_ID, Site_ID = Site_ID, Id_Reseau = Id_Reseau }, isStoredProcedure: true);
    }
    /// <summary>
    /// Returns nothing. The whole JSON string goes unparsed, as the single parameter JSON, to
    /// dbo.PS_RetrieveDATA, and any result set is discarded.
    /// </summary>
    public void GetDataOrdonnanceFromServer(string JSON)
    {
        using (IDbConnection connection = new SqlConnection(ConnectionString))
        {
            connection.Execute("dbo.PS_RetrieveDATA", new { JSON = JSON }, commandType: CommandType.StoredProcedure);
        }
    }
    /// <summary>
    /// Returns the first column of the first row as a string, or null when no row comes back. The
    /// dates travel as strings, so their text format must be one the procedure can convert.
    /// </summary>
    public string GetDataDetailOrdonnance_SumQteMedicamentAndCountPatientByDDPID(int Id_Reseau, int DDPID, int SiteId, string dateDebut, string dateFin)
    {
            // Parameter names carry the "@" prefix and must match the procedure's names, for
            // example "@dorvefenId" for the DDPID argument.
            DynamicParameters dyparam = new DynamicParameters();
            dyparam.Add("@Id_Reseau", Id_Reseau);
            dyparam.Add("@dorvefenId", DDPID);
            dyparam.Add("@SiteId", SiteId);
            dyparam.Add("@dateDebut", dateDebut);
            dyparam.Add("@dateFin", dateFin);

        // A DynamicParameters bag passed through the dynamic type argument is read by Dapper as a
        // set of named parameters, not as an object whose properties become parameters.
        return SelectData<string, dynamic>("dbo.PS_Rpt_DetailOrdonnance_SumQteMedicamentAndCountPatientByDDPID", dyparam, isStoredProcedure: true);
    }
    /// <summary>
    /// Takes the same five filters as the summary above plus the medicine name, and returns the
    /// matching patients. No match gives an empty list.
    /// </summary>
    public List<PatientDORVEFENModel> SearchPatientForRptMedicament(int Id_Reseau, int DDPID, int SiteId, string dateDebut, string dateFin, string medicament)
    {

            DynamicParameters dyparam = new DynamicParameters();
            dyparam.Add("@Id_Reseau", Id_Reseau);
            dyparam.Add("@dorvefenId", DDPID);
            dyparam.Add("@SiteId", SiteId);
            dyparam.Add("@dateDebut", dateDebut);
            dyparam.Add("@dateFin", dateFin);
            dyparam.Add("@medicament", medicament);          
        return LoadData<PatientDORVEFENModel, dynamic>("dbo.PS_Rpt_PatientByDDPIDAndMed", dyparam, isStoredProcedure: true);
    }
    public string GetInfoPatient()
    {
            // The empty bag means the procedure is called with no arguments.
            DynamicParameters dyparam = new DynamicParameters();            
        return SelectData<string, dynamic>("dbo.PS_HeaderRpt_InfoPatient", dyparam, isStoredProcedure: true);
    }

    public string GetDataDetailOrdonnance_ByPatientID(long PatientID)
    {
            DynamicParameters dyparam = new DynamicParameters();
            dyparam.Add("@patientID", PatientID);
             

        return SelectData<string, dynamic>("dbo.PS_Rpt_DetailOrdonnanceByPatient", dyparam, isStoredProcedure: true);
    }
        public List<PatientDORVEFENModel> PatientAbonne_ForReceiveOrdonnance(int Site_ID, int StatutOrdonnance)
        {
            DynamicParameters dyparam = new DynamicParameters();
            dyparam.Add("@StatutID", StatutOrdonnance);
            dyparam.Add("@Site_ID", Site_ID);

            return LoadData<PatientDORVEFENModel,dynamic>("dbo.PS_PatientAbonne_ForReceiveOrdonnance", dyparam, isStoredProcedure: true);            
        }
        public List<StatutVisiteModel> SearchAllStatutVisite()
        {
            return LoadData<StatutVisiteModel, dynamic>("dbo.PS_StatutVisite_SelectAll", true);
        }
        /// <summary>
        /// The empty anonymous object sends no parameters, and the command type is StoredProcedure.
        /// </summary>
        public List<TypeVisiteModel> SearchAllTypeVisite()
        {
            return LoadData<TypeVisiteModel, dynamic>("dbo.PS_TypeVisite_SelectAll", new { }, isStoredProcedure: true);
        }
        /// <summary>
        /// Inserts a visit with all its header fields and writes the returned key into visite.ID.
        /// Child records such as vital signs, symptoms and tests are saved by their own methods,
        /// which need this key as VisiteID or ID_Visite.
        /// </summary>
        public VisiteModel SaveVisite(VisiteModel visite, string createdBy)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                visite.ID = connection.QuerySingle<int>("dbo.PS_Visite_ADD", new
                {
                    EMR_ID = visite.EMR_ID,
                    TypeVisiteID = visite.TypeVisiteID,
                    DateVisite = visite.DateVisite,
                    ProchainRendezVous = visite.ProchainRendezVous,
                    StatutVisiteID = visite.StatutVisiteID,
                    SiteIdProchainRendezVous = visite.SiteIdProchainRendezVous,
                    SiteIdVisiteEffectuer = visite.SiteIdVisiteEffectuer,
                    RealiserPar = visite.RealiserPar,
                    Remarque = visite.Remarque,
                    EtatFonctionnementID = visite.EtatFonctionnementID,
                    Createdby = createdBy
                }, commandType: CommandType.StoredProcedure);
            }
            return visite;
        }
        /// <summary>
        /// Saves a batch of visits. For each visit it writes the visit row, then its vital signs,
        /// obstetric records, symptoms and tests, setting each child's visit key before that
        /// child's insert. Returns the key of the last visit saved: two visits stored as 10 and 11
        /// return 11, and an empty batch returns 0. An exception stops the batch, leaving the
        /// earlier visits and children saved.
        /// </summary>
        public int SaveVisiteMobile(IEnumerable<VisiteMobile> visites)
        {
            int visiteID = 0;
            foreach (VisiteMobile visite in visites)
            {
                string createdBy = "";
                // One connection per visit; all of that visit's child inserts reuse it.
                using (IDbConnection connection = new SqlConnection(ConnectionString))
                {
                    // The visit's RealiserPar is the audit user for the visit and all of its
                    // children; there is no separate caller argument.
                    createdBy = visite.RealiserPar;
                    // Every visit in the batch is stored with status 1 whatever it carried, and
                    // the caller's object is changed too.
                    visite.StatutVisiteID = 1;
                    // visiteID is overwritten on each pass and is also the key given to this
                    // visit's children.
                    visiteID = connection.QuerySingle<int>("dbo.PS_Visite_ADD", new
                    {
                        EMR_ID = visite.EMR_ID,
                        TypeVisiteID = visite.TypeVisiteID,
                        DateVisite = visite.DateVisite,
                        ProchainRendezVous = visite.ProchainRendezVous,
                        StatutVisiteID = visite.StatutVisiteID,
                        SiteIdProchainRendezVous = visite.SiteIdProchainRendezVous,
                        SiteIdVisiteEffectuer = visite.SiteIdVisiteEffectuer,
                        RealiserPar = visite.RealiserPar,
                        EtatFonctionnementID = visite.EtatFonctionnementID,
                        Remarque = visite.Remarque,
                        Createdby = createdBy
                    }, commandType: CommandType.StoredProcedure);

                    /*SIGNES VITAUX*/
                    foreach (SigneVitauxMobile signe in visite.SignesVitaux)
                    {
                        // Set on the model before the insert, so the row and the caller's object
                        // agree on the parent visit. QuerySingle still requires exactly one row
                        // back.
                        signe.VisiteID = visiteID;

                        connection.QuerySingle<int>("dbo.PS_SigneVitaux_ADD", new
                        {
                            VisiteID = signe.VisiteID,
                            Temperature = signe.Temperature,
                            UniteTemperature_ID = signe.UniteTemperature_ID,
                            TA1 = signe.TA1,
                            TA2 = signe.TA2,
                            UniteTensionArterielle_ID = signe.UniteTensionArterielle_ID,
                            FR = signe.FR,
                            Poids = signe.Poids,
                            UniteMasseCorporelle_ID = signe.UniteMasseCorporelle_ID,
                            TailleEnM = signe.TailleEnM,
                            TailleEnCM = signe.TailleEnCM,
                            Createdby = createdBy
                        }, commandType: CommandType.StoredProcedure);
                    }

                    /*OBSTETRIQUES*/
                    foreach (Obstetrique obstetrique in visite.Obstetriques)
                    {
                        // This model's property is VisiteId with a lower-case d, which is
                        // different from ObstetriqueModel.VisiteID used by SaveObstetrique.
                        obstetrique.VisiteId = visiteID;

                        // The square brackets are SQL Server identifier quoting, so this is the
                        // same procedure SaveObstetrique calls without them.
                        connection.QuerySingle<int>("dbo.[PS_Obstetrique_ADD]", new
                        {
                            Grossesse = obstetrique.Grossesse,
                            DatePremiereRegle = obstetrique.DatePremiereRegle,
                            DateDerniereRegle = obstetrique.DateDerniereRegle,
                            DateDerniereVisite = obstetrique.DateDerniereVisite,
                            SuiviPrenatal = obstetrique.SuiviPrenatal,
                            VisiteId = obstetrique.VisiteId,
                            Createdby = createdBy
                        }, commandType: CommandType.StoredProcedure);
                    }

                    /*SYMPTOMES*/
                    foreach (VisiteSymptome visiteSymptomeModel in visite.VisiteSymptomes)
                    {
                        // Links the symptom to the visit just saved; ID_Symptome comes unchanged
                        // from the incoming record.
                        visiteSymptomeModel.ID_Visite = visiteID;

                        connection.QuerySingle<int>("dbo.[PS_VisiteSymptome_ADD]", new
                        {
                            ID_Visite = visiteSymptomeModel.ID_Visite,
                            ID_Symptome = visiteSymptomeModel.ID_Symptome,
                            Createdby = createdBy
                        }, commandType: CommandType.StoredProcedure);
                    }
                    /*TESTS*/
                    foreach (TestMobile test in visite.Tests)
                    {
                        // The incoming test.ID is copied into Source_ID and sent under that name.
                        // The key PS_Test_ADD returns is not written back into test.ID.
                        test.VisiteID = visiteID;
                        test.Source_ID = test.ID;
                        // Sends Valeur, but not DateResultat or Resultat, which SaveTest does
                        // send.
                        connection.QuerySingle<int>("dbo.[PS_Test_ADD]", new
                        {
                            Source_ID = test.Source_ID,
                            EMR_ID = test.EMR_ID,
                            TypeTestID = test.TypeTestID,
                            DateTest = test.DateTest,
                            SpecimenID = test.SpecimenID,
                            VisiteID = test.VisiteID,
                            Valeur = test.Valeur,
                            Createdby = createdBy
                        }, commandType: CommandType.StoredProcedure);
                    }
                }
            }
            return visiteID;
        }

        /// <summary>
        /// null when no row matches the ID.
        /// </summary>
        public SymptomeModel SearchSymptomeById(int ID)
        {
            return SelectData<SymptomeModel, dynamic>("dbo.PS_Symptome_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }

        public VisiteSymptomeModel SearchVisiteSymptomeById(long ID)
        {
            return SelectData<VisiteSymptomeModel, dynamic>("dbo.PS_VisiteSymptome_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }

        public SigneVitauxModel SearchSigneVitauxById(long ID)
        {
            return SelectData<SigneVitauxModel, dynamic>("dbo.PS_SigneVitaux_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// Reads by visit key but keeps only the first row; ListSigneVitauxByVisiteId runs the same
        /// procedure and returns every row.
        /// </summary>
        public SigneVitauxModel SearchSigneVitauxByVisiteId(long ID)
        {
            return SelectData<SigneVitauxModel, dynamic>("dbo.PS_SigneVitaux_SelectByVisiteID", new { ID = ID }, isStoredProcedure: true);
        }

        /// <summary>
        /// VisiteID must already hold a saved visit's key. TailleEnM and TailleEnCM are both sent
        /// as given, and neither is derived from the other here.
        /// </summary>
        public SigneVitauxModel SaveSigneVitaux(SigneVitauxModel signe, string createdBy)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                signe.ID = connection.QuerySingle<int>("dbo.PS_SigneVitaux_ADD", new
                {
                    VisiteID = signe.VisiteID,
                    Temperature = signe.Temperature,
                    UniteTemperature_ID = signe.UniteTemperature_ID,
                    TA1 = signe.TA1,
                    TA2 = signe.TA2,
                    UniteTensionArterielle_ID = signe.UniteTensionArterielle_ID,
                    FR = signe.FR,
                    Poids = signe.Poids,
                    UniteMasseCorporelle_ID = signe.UniteMasseCorporelle_ID,
                    TailleEnM = signe.TailleEnM,
                    TailleEnCM = signe.TailleEnCM,
                    Createdby = createdBy
                }, commandType: CommandType.StoredProcedure);
            }
            return signe;
        }

        public Ref_EtatFonctionnementModel SearchEtatFonctionnementById(long ID)
        {
            return SelectData<Ref_EtatFonctionnementModel, dynamic>("dbo.PS_EtatFonctionnement_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<Ref_EtatFonctionnementModel> SearchAllEtatFonctionnement()
        {
            return LoadData<Ref_EtatFonctionnementModel, dynamic>("dbo.PS_EtatFonctionnement_SelectALL", true);
        }
        public List<SymptomeModel> ListALLSymptome()
        {
            return LoadData<SymptomeModel, dynamic>("dbo.PS_Symptome_SelectAll", true);
        }
        /// <summary>
        /// Each call sends one symptom link to PS_VisiteSymptome_ADD;
        /// DeleteVisiteSymptomeByIdVisite removes all of a visit's links in one call.
        /// </summary>
        public VisiteSymptomeModel SaveVisiteSymptome(VisiteSymptomeModel visiteSymptome, string createdBy)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                visiteSymptome.ID = connection.QuerySingle<int>("dbo.PS_VisiteSymptome_ADD", new
                {
                    ID_Visite = visiteSymptome.ID_Visite,
                    ID_Symptome = visiteSymptome.ID_Symptome,
                    Createdby = createdBy
                }, commandType: CommandType.StoredProcedure);
            }
            return visiteSymptome;
        }
        /// <summary>
        /// Returns every symptom link of the visit; no rows gives an empty list.
        /// </summary>
        public List<VisiteSymptomeModel> SearchVisiteSymptomeByVisiteId(long ID)
        {
            return LoadData<VisiteSymptomeModel, dynamic>("dbo.PS_VisiteSymptome_SelectByVisiteID", new { ID = ID }, isStoredProcedure: true);
        }


        /// <summary>
        /// ModifierPar is sent under the parameter name Createdby, as in the other update methods
        /// here. The returned int replaces visite.ID.
        /// </summary>
        public VisiteModel UpdateVisite(VisiteModel visite, string ModifierPar)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                visite.ID = connection.QuerySingle<int>("dbo.PS_Visite_Update", new
                {
                    ID = visite.ID,
                    EMR_ID = visite.EMR_ID,
                    TypeVisiteID = visite.TypeVisiteID,
                    DateVisite = visite.DateVisite,
                    ProchainRendezVous = visite.ProchainRendezVous,
                    StatutVisiteID = visite.StatutVisiteID,
                    SiteIdProchainRendezVous = visite.SiteIdProchainRendezVous,
                    SiteIdVisiteEffectuer = visite.SiteIdVisiteEffectuer,
                    RealiserPar = visite.RealiserPar,
                    Remarque = visite.Remarque,
                    EtatFonctionnementID = visite.EtatFonctionnementID,
                    Createdby = ModifierPar
                }, commandType: CommandType.StoredProcedure);
            }
            return visite;
        }
        public ObstetriqueModel SearchObstetriqueById(long ID)
        {
            return SelectData<ObstetriqueModel, dynamic>("dbo.PS_Obstetrique_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// Sends no ID; the key PS_Obstetrique_ADD returns replaces obstetrique.ID.
        /// </summary>
        public ObstetriqueModel SaveObstetrique(ObstetriqueModel obstetrique, string CreatedBy)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                obstetrique.ID = connection.QuerySingle<int>("dbo.PS_Obstetrique_ADD", new
                {
                    Grossesse = obstetrique.Grossesse,
                    DatePremiereRegle = obstetrique.DatePremiereRegle,
                    DateDerniereRegle = obstetrique.DateDerniereRegle,
                    DateDerniereVisite = obstetrique.DateDerniereVisite,
                    SuiviPrenatal = obstetrique.SuiviPrenatal,
                    VisiteID = obstetrique.VisiteID,
                    Createdby = CreatedBy
                }, commandType: CommandType.StoredProcedure);
            }
            return obstetrique;
        }
        /// <summary>
        /// Same procedure as ListObstetriqueByVisiteId, but only the first row is kept.
        /// </summary>
        public ObstetriqueModel SearchObstetriqueByVisiteId(long ID)
        {
            return SelectData<ObstetriqueModel, dynamic>("dbo.PS_Obstetrique_SelectByIdVisite", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// Needs an existing ID; the other fields are the same ones SaveSigneVitaux sends, VisiteID
        /// included.
        /// </summary>
        public SigneVitauxModel UpdateSigneVitaux(SigneVitauxModel signe, string ModifierPar)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                signe.ID = connection.QuerySingle<int>("dbo.PS_SigneVitaux_Update", new
                {
                    ID = signe.ID,
                    VisiteID = signe.VisiteID,
                    Temperature = signe.Temperature,
                    UniteTemperature_ID = signe.UniteTemperature_ID,
                    TA1 = signe.TA1,
                    TA2 = signe.TA2,
                    UniteTensionArterielle_ID = signe.UniteTensionArterielle_ID,
                    FR = signe.FR,
                    Poids = signe.Poids,
                    UniteMasseCorporelle_ID = signe.UniteMasseCorporelle_ID,
                    TailleEnM = signe.TailleEnM,
                    TailleEnCM = signe.TailleEnCM,
                    Createdby = ModifierPar
                }, commandType: CommandType.StoredProcedure);
            }
            return signe;
        }
        /// <summary>
        /// The ID selects the row and is replaced by the returned int, which has to be exactly one
        /// row.
        /// </summary>
        public ObstetriqueModel UpdateObstetrique(ObstetriqueModel obstetrique, string ModifierPar)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                obstetrique.ID = connection.QuerySingle<int>("dbo.PS_Obstetrique_Update", new
                {
                    ID = obstetrique.ID,
                    Grossesse = obstetrique.Grossesse,
                    DatePremiereRegle = obstetrique.DatePremiereRegle,
                    DateDerniereRegle = obstetrique.DateDerniereRegle,
                    DateDerniereVisite = obstetrique.DateDerniereVisite,
                    SuiviPrenatal = obstetrique.SuiviPrenatal,
                    VisiteID = obstetrique.VisiteID,
                    Createdby = ModifierPar
                }, commandType: CommandType.StoredProcedure);
            }
            return obstetrique;
        }
        /// <summary>
        /// Removes every symptom link of one visit in a single call. Nothing is returned, so a
        /// visit with no links passes without error.
        /// </summary>
        public void DeleteVisiteSymptomeByIdVisite(long idVisite)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PS_VisiteSymptome_DeleteByIdVisite", new { idVisite = idVisite }, commandType: CommandType.StoredProcedure);
            }
        }
        /// <summary>
        /// DateDebut and DateFin are nullable, so a missing bound is sent as NULL; the other four
        /// filters always carry a value.
        /// </summary>
        public List<VisiteModel> SearchAllVisite(DateTime? DateDebut, DateTime? DateFin, string CodeST, long SiteID, int TypeVisiteID, int Id_Reseau)
        {
            return LoadData<VisiteModel, dynamic>("dbo.PS_Visite_SelectBytypeVisite", new { DateDebut = DateDebut, DateFin = DateFin, CodeST = CodeST, SiteID = SiteID, TypeVisiteID = TypeVisiteID, Id_Reseau = Id_Reseau }, isStoredProcedure: true);
        }
        /// <summary>
        /// Source_ID and VisiteID are sent as the caller set them; nothing here copies test.ID into
        /// Source_ID.
        /// </summary>
        public TestModel SaveTest(TestModel test, string createdBy)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                test.ID = connection.QuerySingle<int>("dbo.PS_Test_ADD", new
                {
                    Source_ID = test.Source_ID,
                    EMR_ID = test.EMR_ID,
                    TypeTestID = test.TypeTestID,
                    DateTest = test.DateTest,
                    SpecimenID = test.SpecimenID,
                    VisiteID = test.VisiteID,
                    DateResultat = test.DateResultat,
                    Resultat = test.Resultat,
                    Createdby = createdBy
                }, commandType: CommandType.StoredProcedure);
            }
            return test;
        }
        public List<TypeTestModel> SearchAllTypeTest()
        {
            return LoadData<TypeTestModel, dynamic>("dbo.PS_TypeTest_SelectALL", true);
        }
        public RefSpecimenModel SearchRefSpecimenById(int ID)
        {
            return SelectData<RefSpecimenModel, dynamic>("dbo.PS_RefSpecimen_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<RefSpecimenModel> ListALLSpecimen()
        {
            return LoadData<RefSpecimenModel, dynamic>("dbo.PS_RefSpecimen_SelectALL", true);
        }
        public RefUniteTemperatureModel SearchRefUniteTemperatureById(int ID)
        {
            return SelectData<RefUniteTemperatureModel, dynamic>("dbo.PS_RefUniteTemperature_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<RefUniteTemperatureModel> ListALLRefUniteTemperature()
        {
            return LoadData<RefUniteTemperatureModel, dynamic>("dbo.PS_RefUniteTemperature_SelectALL", true);
        }
        public RefUniteMasseCorporelleModel SearchRefUniteMasseCorporelleById(int ID)
        {
            return SelectData<RefUniteMasseCorporelleModel, dynamic>("dbo.PS_RefUniteMasseCorporelle_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<RefUniteMasseCorporelleModel> ListALLRefUniteMasseCorporelle()
        {
            return LoadData<RefUniteMasseCorporelleModel, dynamic>("dbo.PS_RefUniteMasseCorporelle_SelectALL", true);
        }
        public RefUniteTensionArterielleModel SearchRefUniteTensionArterielleById(int ID)
        {
            return SelectData<RefUniteTensionArterielleModel, dynamic>("dbo.PS_RefUniteTensionArterielle_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<RefUniteTensionArterielleModel> ListALLRefUniteTensionArterielle()
        {
            return LoadData<RefUniteTensionArterielleModel, dynamic>("dbo.PS_RefTensionArterielle_SelectALL", true);
        }
        public List<RegimeModel> ListALLRegime()
        {
            return LoadData<RegimeModel, dynamic>("dbo.PS_Regime_SelectAll", true);
        }
        public List<CategorieMedicamentModel> ListAllCategorieMedicament()
        {
            return LoadData<CategorieMedicamentModel, dynamic>("dbo.PS_CategorieMedicament_SelectAll", true);
        }
        /// <summary>
        /// Deletes by visit key through one procedure. The per-visit deletes for symptoms,
        /// SigneVitaux, EtatFonctionnement and Obstetrique are separate methods that this one does
        /// not call, so the caller chooses their order.
        /// </summary>
        public void DeleteVisiteById(long idVisite)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PS_Visite_DeleteById", new { idVisite = idVisite }, commandType: CommandType.StoredProcedure);
            }
        }
        public void DeleteSigneVitauxByIdVisite(long idVisite)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PS_SigneVitaux_DeleteByIdVisite", new { idVisite = idVisite }, commandType: CommandType.StoredProcedure);
            }
        }
        /// <summary>
        /// Keyed by the visit like the other per-visit deletes. Execute does not fail when no row
        /// matches.
        /// </summary>
        public void DeleteEtatFonctionnementByIdVisite(long idVisite)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PS_EtatFonctionnement_DeleteByIdVisite", new { idVisite = idVisite }, commandType: CommandType.StoredProcedure);
            }
        }
        public void DeleteObstetriqueByIdVisite(long idVisite)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PS_Obstetrique_DeleteByIdVisite", new { idVisite = idVisite }, commandType: CommandType.StoredProcedure);
            }
        }
        /// <summary>
        /// Returns every obstetric row of the visit, while SearchObstetriqueByVisiteId keeps only
        /// the first.
        /// </summary>
        public List<ObstetriqueModel> ListObstetriqueByVisiteId(long ID)
        {
            return LoadData<ObstetriqueModel, dynamic>("dbo.PS_Obstetrique_SelectByIdVisite", new { ID = ID }, isStoredProcedure: true);
        }
        public List<SigneVitauxModel> ListSigneVitauxByVisiteId(long ID)
        {
            return LoadData<SigneVitauxModel, dynamic>("dbo.PS_SigneVitaux_SelectByVisiteID", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// Looks up a single key but returns a list; a missing visit gives an empty list.
        /// </summary>
        public List<VisiteModel> SearchVisiteById(long ID)
        {
            return LoadData<VisiteModel, dynamic>("dbo.PS_Visite_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// If several patients share a tag only the first row is returned, and no match gives null.
        /// </summary>
        public PatientDORVEFENModel SearchPatientDORVEFENBySmartCardTag(string SmartCardTag)
        {
            return SelectData<PatientDORVEFENModel, dynamic>("dbo.PS_PatientDORVEFEN_SelectBySmartCardTag", new { SmartCardTag = SmartCardTag }, isStoredProcedure: true);
        }
        /// <summary>
        /// Sends only the ID, the appointment date, the last visit and Poids, TensionArterielle,
        /// IMC and Taille; the model's other fields are not sent.
        /// </summary>
        public PatientEMRModel UpdateDateRendezVousPatient(PatientEMRModel patient, string ModifBy)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                patient.ID = connection.QuerySingle<int>("dbo.PS_PatientEMR_Update_DateRendezVous", new
                {
                    ID = patient.ID,
                    DateRendezVous = patient.DateRendezVous,
                    Poids = patient.Poids,
                    TensionArterielle = patient.TensionArterielle,
                    IMC = patient.IMC,
                    Taille = patient.Taille,
                    DerniereVisite = patient.DerniereVisite,
                    Createdby = ModifBy
                }, commandType: CommandType.StoredProcedure);
            }
            return patient;
        }
        /// <summary>
        /// Sends only the ID, the type, date and specimen, and the result fields. EMR_ID, VisiteID
        /// and Source_ID are not sent.
        /// </summary>
        public TestModel UpdateTest(TestModel test, string ModifierPar)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                test.ID = connection.QuerySingle<int>("dbo.PS_Test_Update", new
                {
                    ID = test.ID,
                    TypeTestID = test.TypeTestID,
                    DateTest = test.DateTest,
                    SpecimenID = test.SpecimenID,
                    DateResultat = test.DateResultat,
                    Resultat = test.Resultat,
                    Createdby = ModifierPar
                }, commandType: CommandType.StoredProcedure);
            }
            return test;
        }
        /// <summary>
        /// Only Adresse and Telephone go with the ID; the model's other fields are not sent.
        /// </summary>
        public PatientEMRModel UpdateAdresseEtTelephonePatient(PatientEMRModel patient, string ModifBy)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                patient.ID = connection.QuerySingle<int>("dbo.PS_PatientEMR_Update_AdresseEtTelephone", new
                {
                    ID = patient.ID,
                    Adresse = patient.Adresse,
                    Telephone = patient.Telephone,
                    Createdby = ModifBy
                }, commandType: CommandType.StoredProcedure);
            }
            return patient;
        }
        /// <summary>
        /// Keeps the first row the procedure returns, so a visit with several tests yields only one
        /// of them.
        /// </summary>
        public TestModel SearchTestByVisiteId(long ID)
        {
            return SelectData<TestModel, dynamic>("dbo.PS_Test_SelectByVisiteID", new { ID = ID }, isStoredProcedure: true);
        }
        public CategorieMedicamentModel SearchCategorieMedicamentById(int ID)
        {
            return SelectData<CategorieMedicamentModel, dynamic>("dbo.PS_CategorieMedicament_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<CategorieMedicamentModel> ListALLCategorieMedicament()
        {
            return LoadData<CategorieMedicamentModel, dynamic>("dbo.PS_CategorieMedicament_SelectAll", true);
        }
        public List<MedicamentModel> ListALLMedicament()
        {
            return LoadData<MedicamentModel, dynamic>("dbo.PS_Medicament_SelectALL", true);
        }
        /// <summary>
        /// Sends no ID. Regime_ID and VisiteID are part of the insert, and the returned key
        /// replaces ordonnance.ID, ready to use as Ordonnance_ID in SaveDetailOrdonnance.
        /// </summary>
        public OrdonnanceModel SaveOrdonnance(OrdonnanceModel ordonnance, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                ordonnance.ID = connection.QuerySingle<int>("dbo.PS_Ordonnance_ADD", new
                {
                    EMR_ID = ordonnance.EMR_ID,
                    DateIssued = ordonnance.DateIssued,
                    Duree = ordonnance.Duree,
                    Patient_ID = ordonnance.Patient_ID,
                    TypeOrdonnance_ID = ordonnance.TypeOrdonnance_ID,
                    Statut_ID = ordonnance.Statut_ID,
                    Regime_ID = ordonnance.Regime_ID,
                    VisiteID = ordonnance.VisiteID,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return ordonnance;
        }
        /// <summary>
        /// Regime_ID and VisiteID are not sent here, unlike in SaveOrdonnance.
        /// </summary>
        public OrdonnanceModel UpdateOrdonnance(OrdonnanceModel ordonnance, string ModifierPar)
        {

            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                ordonnance.ID = connection.QuerySingle<int>("dbo.PS_Ordonnance_Update", new
                {
                    ID = ordonnance.ID,
                    EMR_ID = ordonnance.EMR_ID,
                    DateIssued = ordonnance.DateIssued,
                    Duree = ordonnance.Duree,
                    Patient_ID = ordonnance.Patient_ID,
                    TypeOrdonnance_ID = ordonnance.TypeOrdonnance_ID,
                    Statut_ID = ordonnance.Statut_ID,
                    Createdby = ModifierPar
                }, commandType: CommandType.StoredProcedure);
            }
            return ordonnance;
        }

        /// <summary>
        /// Ordonnance_ID must hold the key of a saved Ordonnance; each call stores one line.
        /// </summary>
        public DetailOrdonnanceModel SaveDetailOrdonnance(DetailOrdonnanceModel detailOrdonnance, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                detailOrdonnance.ID = connection.QuerySingle<int>("dbo.PS_DetailOrdonnance_ADD", new
                {
                    Ordonnance_ID = detailOrdonnance.Ordonnance_ID,
                    Medicament_Id = detailOrdonnance.Medicament_Id,
                    Posologie = detailOrdonnance.Posologie,
                    QteCommande = detailOrdonnance.QteCommande,
                    Duree = detailOrdonnance.Duree,
                    Createdby = Createdby
                }, commandType: CommandType.StoredProcedure);
            }
            return detailOrdonnance;
        }
        public WhoStageModel SearchWhoStageById(long ID)
        {
            return SelectData<WhoStageModel, dynamic>("dbo.PS_WhoStage_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<WhoStageModel> SearchWhoStageByEMR_ID(string Patient_Id)
        {
            return LoadData<WhoStageModel, dynamic>("dbo.PS_WhoStage_SelectByEMR_ID", new { Patient_Id = Patient_Id }, isStoredProcedure: true);
        }
        public RefTypeAllergieModel SearchTypeAllergieById(long ID)
        {
            return SelectData<RefTypeAllergieModel, dynamic>("dbo.PS_TypeAllergie_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<RefTypeAllergieModel> SearchTypeAllergie()
        {
            return LoadData<RefTypeAllergieModel, dynamic>("dbo.PS_TypeAllergie_SelectAll", true);
        }
        public RefAllergieModel SearchRefAllergieById(long ID)
        {
            return SelectData<RefAllergieModel, dynamic>("dbo.PS_REF_Allergie_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public AllergieModel SearchAllergieById(long ID)
        {
            return SelectData<AllergieModel, dynamic>("dbo.PS_Allergie_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        public List<AllergieModel> SearchAllergieByEMR_ID(string EMR_ID)
        {
            return LoadData<AllergieModel, dynamic>("dbo.PS_Allergie_SelectByEMR_ID", new { EMR_ID = EMR_ID }, isStoredProcedure: true);
        }
        public List<RefAllergieModel> SearchRefAllergie()
        {
            return LoadData<RefAllergieModel, dynamic>("dbo.PS_RefAllergie_SelectAll", true);
        }
        public List<RefAllergieModel> SearchRefAllergieByTypeAllergie(int Id)
        {
            return LoadData<RefAllergieModel, dynamic>("dbo.PS_RefAllergie_SelectAllByTypeAllergie", new { Id = Id }, isStoredProcedure: true);
        }
        /// <summary>
        /// VisiteID is sent alongside EMR_ID, and the new key replaces allergie.ID.
        /// </summary>
        public AllergieModel SaveAllergie(AllergieModel allergie, string createdBy)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                allergie.ID = connection.QuerySingle<int>("dbo.PS_Allergie_ADD", new
                {
                    EMR_ID = allergie.EMR_ID,
                    Allergie_ID = allergie.Allergie_ID,
                    DateDebutAllergie = allergie.DateDebutAllergie,
                    VisiteID = allergie.VisiteID,
                    Createdby = createdBy
                }, commandType: CommandType.StoredProcedure);
            }
            return allergie;
        }
        /// <summary>
        /// Deletes one Ordonnance by key. Its lines are removed by
        /// DeleteDetailOrdonnanceByIDOrdonnance, which this method does not call.
        /// </summary>
        public void DeleteOrdonnance(long ID)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PS_Ordonnance_DeleteByID", new { ID = ID }, commandType: CommandType.StoredProcedure);
            }
        }
        public void DeleteDetailOrdonnanceByIDOrdonnance(long Ordonnance_ID)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Execute("dbo.PS_DetailOrdonnance_DeleteByOrdonnanceID", new { Ordonnance_ID = Ordonnance_ID }, commandType: CommandType.StoredProcedure);
            }
        }
        /// <summary>
        /// Returns all lines of one Ordonnance; none gives an empty list.
        /// </summary>
        public List<DetailOrdonnanceModel> SearchDetailOrdonnanceByIDOrdonnance(long Ordonnance_ID)
        {
            return LoadData<DetailOrdonnanceModel, dynamic>("dbo.PS_DetailOrdonnance_SelectByOrdonnanceID", new { Ordonnance_ID = Ordonnance_ID }, isStoredProcedure: true);
        }
        public List<OrdonnanceModel> SearchOrdonnanceByID(long ID)
        {
            return LoadData<OrdonnanceModel, dynamic>("dbo.PS_Ordonnance_SelectByID", new { ID = ID }, isStoredProcedure: true);
        }
        /// <summary>
        /// Sends every patient field but no ID; the returned key replaces patientEMR.ID.
        /// </summary>
        public PatientEMRModel SavePatient(PatientEMRModel patientEMR, string CreatedBy)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                patientEMR.ID = connection.QuerySingle<int>("dbo.PS_PatientEMR_ADD", new
                {
                    EMR_ID = patientEMR.EMR_ID,
                    CodeST = patientEMR.CodeST,
                    Nom = patientEMR.Nom,
                    Prenom = patientEMR.Prenom,
                    Telephone = patientEMR.Telephone,
                    DateNaissance = patientEMR.DateNaissance,
                    Sexe = patientEMR.Sexe,
                    CommuneResidence_Id = patientEMR.CommuneResidence_Id,
                    Site_Id = patientEMR.Site_Id,
                    PrenomMere = patientEMR.PrenomMere,
                    Adresse = patientEMR.Adresse,
                    DateRendezVous = patientEMR.DateRendezVous,
                    DerniereVisite = patientEMR.DerniereVisite,
                    Createdby = CreatedBy
                }, commandType: CommandType.StoredProcedure);
            }
            return patientEMR;
        }
        /// <summary>
        /// Same fields as SavePatient plus the ID that selects the row; ModifBy goes under the name
        /// Createdby.
        /// </summary>
        public PatientEMRModel UpdatePatient(PatientEMRModel patientEMR, string ModifBy)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                patientEMR.ID = connection.QuerySingle<int>("dbo.PS_PatientEMR_Update", new
                {
                    ID = patientEMR.ID,
                    EMR_ID = patientEMR.EMR_ID,
                    CodeST = patientEMR.CodeST,
                    Nom = patientEMR.Nom,
                    Prenom = patientEMR.Prenom,
                    Telephone = patientEMR.Telephone,
                    DateNaissance = patientEMR.DateNaissance,
                    Sexe = patientEMR.Sexe,
                    CommuneResidence_Id = patientEMR.CommuneResidence_Id,
                    Site_Id = patientEMR.Site_Id,
                    PrenomMere = patientEMR.PrenomMere,
                    Adresse = patientEMR.Adresse,
                    DateRendezVous = patientEMR.DateRendezVous,
                    DerniereVisite = patientEMR.DerniereVisite,
                    Createdby = ModifBy
                }, commandType: CommandType.StoredProcedure);
            }
            return patientEMR;
        }
        public List<RegimeModel> Regime_SearchAll()
        {
            return LoadData<RegimeModel, dynamic>("dbo.PS_Regime_SelectAll", true);
        }
        /// <summary>
        /// DateVisite is sent as a full DateTime, time part included; the first matching row or
        /// null comes back.
        /// </summary>
        public VisiteModel SearchVisiteByEMRIdBYDate(string EMR_ID, DateTime DateVisite)
        {
            return SelectData<VisiteModel, dynamic>("dbo.PS_Search_Visite_ByDate_ByEMRID", new { EMR_ID = EMR_ID, DateVisite = DateVisite }, isStoredProcedure: true);
        }
        /// <summary>
        /// Date travels as a string rather than a DateTime, here and in the two last-month searches
        /// below, so its text format must suit the procedure.
        /// </summary>
        public List<VisiteModel> SearchVisiteLastMonth(string Date, int SiteID, int Id_Reseau)
        {
            return LoadData<VisiteModel, dynamic>("dbo.PS_Search_Visite_LastMonth", new { Date = Date, SiteID = SiteID, Id_Reseau = Id_Reseau }, isStoredProcedure: true);
        }
        public List<OrdonnanceModel> SearchPrescriptionLastMonth(string Date, int SiteID, int Id_Reseau)
        {
            return LoadData<OrdonnanceModel, dynamic>("dbo.PS_Search_Prescription_LastMonth", new { Date = Date, SiteID = SiteID, Id_Reseau = Id_Reseau }, isStoredProcedure: true);
        }
        /// <summary>
        /// Returns the first column of the first row as text, or null.
        /// </summary>
        public string GetDataDetailOrdonnanceDORVEFEN_ByID(long ID)
        {
            return SelectData<string, dynamic>("dbo.PS_Search_DetailsOrdonnance", new { ID = ID }, isStoredProcedure: true);
        }

        public List<TestModel> SearchExamensCVLastMonth(string Date, int SiteID, int Id_Reseau)
        {
            return LoadData<TestModel, dynamic>("dbo.PS_Search_ExamensCV_LastMonth", new { Date = Date, SiteID = SiteID, Id_Reseau = Id_Reseau }, isStoredProcedure: true);
        }
        /// <summary>
        /// A null parameter object is accepted by Dapper and sends no arguments.
        /// </summary>
        public List<ReseauModel> AllReseau()
        {
            return LoadData<ReseauModel, dynamic>("dbo.PS_AllReseau", null, isStoredProcedure: true);
        }
        public PatientDORVEFENModel SearchPatientDORVEFENByCin(string CIN)
        {
            return SelectData<PatientDORVEFENModel, dynamic>("dbo.PS_PatientDORVEFEN_SelectByCin", new { CIN = CIN }, isStoredProcedure: true);
        }
        /// <summary>
        /// Generic insert: each public property of objet becomes a parameter of the procedure named
        /// SP, which gets the fixed "dbo." prefix. The procedure must return exactly one int, which
        /// widens to long. On any failure the message is written to the console and the bare throw
        /// rethrows the same exception with its stack trace intact.
        /// </summary>
        public long SaveObject(Object objet, string SP)
        {
            try
            {
                using (IDbConnection connection = new SqlConnection(ConnectionString))
                {
                    long ID = connection.QuerySingle<int>("dbo." + SP, objet, commandType: CommandType.StoredProcedure);
                    return ID;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// SP gets the "dbo." prefix and is called with the single parameter Id. Rows come back
        /// typed as Object, so callers must know the procedure's columns to use them.
        /// </summary>
        public List<Object> LoadObject(string Id, string SP)
        {
            return LoadData<Object, dynamic>("dbo." + SP, new { Id = Id }, isStoredProcedure: true);
        }
        /// <summary>
        /// Id is typed Object and is bound by its runtime type; no row gives null.
        /// </summary>
        public Object SelectObject(Object Id, string SP)
        {
            return SelectData<Object, dynamic>("dbo." + SP, new { Id = Id }, isStoredProcedure: true);
        }
        /// <summary>
        /// The four filters are sent as given, the search text under the name StrSearch.
        /// </summary>
        public List<PatientEMRModel> LoadFE(int Departement_Id, int Commune_Id, int Site_Id, string StrSearch)
        {
            return LoadData<PatientEMRModel, dynamic>("dbo.PS_FE", new { Departement_Id = Departement_Id, Commune_Id = Commune_Id, Site_Id = Site_Id, StrSearch = StrSearch }, isStoredProcedure: true);
        }

        /// <summary>
        /// This method and each Load method after it take a string Id, call one procedure with that
        /// single parameter and return every row mapped onto its own type; no rows gives an empty
        /// list.
        /// </summary>
        public List<HabitudeMedicament> LoadHM(string Id)
        {
            return LoadData<HabitudeMedicament, dynamic>("dbo.SelectHabitudeMedicament", new { Id = Id }, isStoredProcedure: true);
        }

        public List<Vaccin> LoadVaccin(string Id)
        {
            return LoadData<Vaccin, dynamic>("dbo.SelectVaccin", new { Id = Id }, isStoredProcedure: true);
        }
        
        /// <summary>
        /// Uses dbo.SelectSignesVitaux and the SignesVitauxFormated type, not the PS_SigneVitaux
        /// procedures and SigneVitauxModel used elsewhere in this class.
        /// </summary>
        public List<SignesVitauxFormated> LoadSV(string Id)
        {
            return LoadData<SignesVitauxFormated, dynamic>("dbo.SelectSignesVitaux", new { Id = Id }, isStoredProcedure: true);
        }

        public List<Evaluation> LoadEval(string Id)
        {
            return LoadData<Evaluation, dynamic>("dbo.SelectEvaluation", new { Id = Id }, isStoredProcedure: true);
        }

        public List<Diagnostic> LoadIC(string Id)
        {
            return LoadData<Diagnostic, dynamic>("dbo.SelectDiagnostic", new { Id = Id }, isStoredProcedure: true);
        }

        public List<ExamenParaclinique> LoadEP(string Id)
        {
            return LoadData<ExamenParaclinique, dynamic>("dbo.SelectExamenParaclinique", new { Id = Id }, isStoredProcedure: true);
        }

        public List<Planification> LoadPL(string Id)
        {
            return LoadData<Planification, dynamic>("dbo.SelectPlanification", new { Id = Id }, isStoredProcedure: true);
        }

        public List<Accouchement> LoadAC(string Id)
        {
            return LoadData<Accouchement, dynamic>("dbo.SelectAccouchement", new { Id = Id }, isStoredProcedure: true);
        }

        public List<NouveauNe> LoadNN(string Id)
        {
            return LoadData<NouveauNe, dynamic>("dbo.SelectNouveauNe", new { Id = Id }, isStoredProcedure: true);
        }

        public List<PostNatale> LoadPN(string Id)
        {
            return LoadData<PostNatale, dynamic>("dbo.SelectPostNatale", new { Id = Id }, isStoredProcedure: true);
        }

        public List<PlanificationFamiliale> LoadPF(string Id)
        {
            return LoadData<PlanificationFamiliale, dynamic>("dbo.SelectPlanificationFamiliale", new { Id = Id }, isStoredProcedure: true);
        }

        /// <summary>
        /// Returns the first row or null, with the string Id sent as is.
        /// </summary>
        public PatientSFE SelectPatientSFE(string Id)
        {
            return SelectData<PatientSFE, dynamic>("dbo.SelectPatientByCodeMaternite", new { Id = Id }, isStoredProcedure: true);
        }

        /// <summary>
        /// Only the first row is kept; no row gives null.
        /// </summary>
        public AntecedentHeredo SelectAntecedentHeredo(string Id)
        {
            return SelectData<AntecedentHeredo, dynamic>("dbo.SelectAntecedentHeredoByIdVisite", new { Id = Id }, isStoredProcedure: true);
        }

        public AntecedentGyneco SelectAntecedentGyneco(string Id)
        {
            return SelectData<AntecedentGyneco, dynamic>("dbo.SelectAntecedentGynecoByIdVisite", new { Id = Id }, isStoredProcedure: true);
        }

    }
}
