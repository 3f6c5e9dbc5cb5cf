/*
 * Reads and writes the application's SQL Server data through Dapper, using a connection string
 * fetched once when the object is built. Three generic helpers do most of the work: LoadData
 * returns every row, SelectData returns the first row or a default, and SaveData runs a statement
 * for its side effect. Most entity methods just pass a stored procedure name and an anonymous
 * parameter object to one of them. Methods that do several calls, need DynamicParameters or must
 * read a returned value open their own connection instead. Header-and-detail lookups fetch the
 * header first and load its detail rows only when a header was found.
 */
using Dapper;
using DorroVio.Model;
using DorroVio.Model.Security;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DorroVio.DataAccess
{
    /// <summary>
    /// Each public method opens and disposes its own SqlConnection, so instances keep no connection
    /// open between calls. The only state they hold is the connection string.
    /// </summary>
    public class SqlConnector : IDataConnection
    {
        /// <summary>
        /// Set once in the constructor and read by every method that builds a SqlConnection. Being
        /// protected, a derived class can point the same methods at another database.
        /// </summary>
        protected string ConnectionString;

        public SqlConnector()
        {
            // The connection string is looked up under the key "ConnStringSqlDb" once per
            // instance, so a change to configuration only reaches instances created afterwards.
            ConnectionString = GlogalConfig.CnnString("ConnStringSqlDb");
        }

        /// <summary>
        /// Runs a query and maps each returned row to T by matching column names to members, so a
        /// column with no matching member is ignored. No rows gives an empty list, never null. U
        /// may be an anonymous object, DynamicParameters or null; null sends no parameters.
        /// </summary>
        public List<T> LoadData<T, U>(string sqlstatement, U parameters, bool isStoredProcedure = false)
        {
            // Defaults to plain SQL text, so callers that pass a procedure name must also set
            // isStoredProcedure to true.
            CommandType commandType = CommandType.Text;
            if (isStoredProcedure == true)
            {
                commandType = CommandType.StoredProcedure;
            }

            // Dapper opens the connection itself when it is closed. The using block disposes it as
            // soon as the results are materialised.
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                var data = cnn.Query<T>(sqlstatement, parameters, commandType: commandType);

                // The list is built inside the using block, so every row is read before the
                // connection is disposed and callers never enumerate a closed reader.
                return data.ToList();
            }
        }

        /// <summary>
        /// Returns only the first row mapped to T, or default(T) when there are none: null for
        /// model types, 0 for int or long counts. Rows past the first are still read by Query and
        /// then dropped. The result is therefore not a proof that the match was unique.
        /// </summary>
        public T SelectData<T, U>(string sqlstatement, U parameters, bool isStoredProcedure = false)
        {
            CommandType commandType = CommandType.Text;
            if (isStoredProcedure == true)
            {
                commandType = CommandType.StoredProcedure;
            }

            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                // FirstOrDefault is used instead of a single-row call, so a query that matches
                // several rows does not throw and simply yields the first one in the order the
                // server returns.
                return cnn.Query<T>(sqlstatement, parameters, commandType: commandType).FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs a command and discards the affected-row count that Execute returns. Any database
        /// error propagates to the caller as an exception.
        /// </summary>
        public void SaveData<T>(string sqlstatement, T parameters, bool isStoredProcedure = false)
        {
            CommandType commandType = CommandType.Text;
            if (isStoredProcedure == true)
            {
                commandType = CommandType.StoredProcedure;
            }

            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                // Execute sends the parameters and does not read any result set the statement may
                // return.
                cnn.Execute(sqlstatement, parameters, commandType: commandType);
            }
        }

        /// <summary>
        /// Null when no subscription matches. The ID is passed under the parameter name the
        /// procedure expects.
        /// </summary>
        public AbonnementModel SearchAbonnementById(long ID)
        {
            return SelectData<AbonnementModel, dynamic>("dbo.PS_Abonnement_SelectById", new { ID = ID }, isStoredProcedure: true);
           
        }

        public DORVEFENModel SearchDORVEFENById(int ID)
        {
            return SelectData<DORVEFENModel, dynamic>("dbo.PS_DORVEFEN_SelectById", new { ID = ID }, isStoredProcedure: true);

        }

        /// <summary>
        /// Same procedure and parameter as CountOrdonnanceByStatutBySite below, so the two return
        /// identical lists for the same DORVEFEN id.
        /// </summary>
        public List<SiteModel> GetSummaryOrdonnanceBySite(int Id_DORVEFEN)
        {
            return LoadData<SiteModel, dynamic>("dbo.PS_Site_CountOrdonnanceByStatut", new { Id_DORVEFEN = Id_DORVEFEN }, isStoredProcedure: true);
      
        }

        public List<DORVEFENModel> SearchAllDORVEFEN()
        {
            return LoadData<DORVEFENModel, dynamic>("dbo.PS_DORVEFEN_ListAll", true);
        }

        public DetailOrdonnanceModel SearchDetailOrdonnanceById(long ID)
        {
            return SelectData<DetailOrdonnanceModel, dynamic>("dbo.PS_DetailOrdonnance_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }

        /// <summary>
        /// Writes a dispense as one header call followed by one call per detail line, all on one
        /// connection. Each Execute runs on its own, so if a later call throws, the calls made
        /// before it have already run. A null ListeDetailsDispenses throws in the loop after the
        /// header call has been made.
        /// </summary>
        public void SaveDispense(DispenseModel dispense, string Createdby)
        {
            //Statut Dispense dispense = Statut.Traitee
            int StatutSiDispense = 2;

            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                // The header call uses dispense.ID as the prescription id and dispense.Statut_ID
                // as the new status. Createdby is recorded as the author.
                cnn.Execute("dbo.PS_Dispense_Ordonnance"
                    , new
                    {
                        Id_Ordonnance = dispense.ID,
                        Id_Site = StatutSiDispense,
                        Id_Statut = dispense.Statut_ID,
                        Remarque = dispense.Remarque,
                        Createdby = Createdby
                    }
                    , commandType: CommandType.StoredProcedure);

                // Each detail's QteLivree is sent as QteDispense. An empty list writes the header
                // only.
                foreach (DetailDispenseModel detail in dispense.ListeDetailsDispenses)
                {

                    cnn.Execute("dbo.PS_Dispense_DetailOrdonnance"
                    , new
                    {
                        ID = detail.ID,
                        QteDispense = detail.QteLivree,
                        Createdby = Createdby
                    }
                    , commandType: CommandType.StoredProcedure);
                }

            }
        }

        /// <summary>
        /// Loads a dispense header and, when it exists, fills ListeDetailsDispenses. When no header
        /// matches it returns null and makes no second query.
        /// </summary>
        public DispenseModel SearchDispenseById(long ID)
        {
            DispenseModel dispenseHead = SelectData<DispenseModel, dynamic>("dbo.PS_Dispense_SelectByID", new { ID = ID }, isStoredProcedure: true);
            if (dispenseHead != null)
            {

                long dispenseId = dispenseHead.ID;

                // The header's ID is passed as Id_Ordonnance to a procedure that selects details
                // by prescription. The dispense and its prescription are therefore looked up with
                // the same id value.
                List<DetailDispenseModel> detailDispense = LoadData <DetailDispenseModel, dynamic>
                    ("dbo.PS_SelectDetailDispenseByOrdonnance", 
                    new { Id_Ordonnance = dispenseId }, isStoredProcedure: true);

                // When the procedure finds no details, this replaces the list with an empty one
                // rather than null, because LoadData never returns null.
                dispenseHead.ListeDetailsDispenses = detailDispense;
            }

            return dispenseHead;
        }

        public MedicamentModel SearchMedicamentById(long ID)
        {
            return SelectData<MedicamentModel, dynamic>("dbo.PS_Medicament_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }

        /// <summary>
        /// For the given year, the month ("01".."12") to the number of prescriptions delivered
        /// that month.
        /// </summary>
        public Dictionary<string, int> DispenseEffectueeParMois(int annee)
        {
            // FORMAT with 'MM' yields a two-digit month, so keys sort as text in calendar order.
            // For example, three rows delivered in March of the given year produce the entry "03"
            // -> 3. Months with no deliveries have no key at all, so callers must treat a missing
            // key as zero.
            string sql = "SELECT FORMAT(DateLivraison, 'MM') AS mois, COUNT(*) AS quantite FROM Ordonnance " +
                "WHERE YEAR(DateLivraison) = @annee GROUP BY FORMAT(DateLivraison, 'MM') ORDER BY mois";
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                // GROUP BY makes each month appear once, so ToDictionary never meets a duplicate
                // key. The casts rely on mois coming back as a string and COUNT(*) as an int.
                return cnn.Query(sql, new { annee = annee })
                    .ToDictionary(row => (string)row.mois, row => (int)row.quantite);
            }
        }

        public List<MedicamentModel> SearchAllMedicaments()
        {

            return LoadData<MedicamentModel, dynamic>("dbo.PS_Medicament_SelectALL", true);

        }

    
        /// <summary>
        /// Looks up the matching prescription in status 1 but returns only the header. Its
        /// ListeDetails is left as built by the mapper. SearchOrdonnanceByCodeSt below runs the
        /// same query and also loads the details.
        /// </summary>
        public OrdonnanceModel SearchOrdonnanceByCodeStSite(int st,string CodeSt,long Id_Site,long DORVEFEN_ID)
        {
            int statut = 1; //En cours d'utilisation
            return SelectData<OrdonnanceModel, dynamic>
                ("dbo.PS_SelectOrdonnanceByCodeSt", new
                {
                    ST=st,
                    Statut_ID = statut,
                    Id_Site = Id_Site,
                    CodeSt = CodeSt,
                    Id_DORVEFEN = DORVEFEN_ID
                }, isStoredProcedure: true);

        }

        public PatientDORVEFENModel SearchPatientOrdonnance(long Id_Ordonnance)
        {
            return SelectData<PatientDORVEFENModel, dynamic>
                ("dbo.PS_SelectPatientForOrdonnance", new
                {
                    Id_Ordonnance = Id_Ordonnance
                }, isStoredProcedure: true);
        }

   
        /// <summary>
        /// Returns the first site the procedure finds for the given DORVEFEN id, or null.
        /// </summary>
        public SiteModel SearchSiteOrdonnance(long ID_DORVEFEN)
        {
            return SelectData<SiteModel, dynamic>
                ("dbo.PS_Site_SelectByID_Ordonnance", new
                {
                    ID_DORVEFEN = ID_DORVEFEN
                }, isStoredProcedure: true);

        }

        public List<DetailOrdonnanceModel> SearchDetailOrdonnanceOrdonnance(long Id_Ordonnance)
        {
            return LoadData<DetailOrdonnanceModel, dynamic>
                ("dbo.PS_SelectDetailOrdonnanceByOrdonnance", new
                {
                    Id_Ordonnance = Id_Ordonnance
                }, isStoredProcedure: true);
        }

        /// <summary>
        /// Header then details: when the header exists, ListeDetails is filled from the details
        /// procedure keyed on the header's own ID. A missing header returns null without a second
        /// query.
        /// </summary>
        public OrdonnanceModel SearchOrdonnanceById(long ID)
        {
            OrdonnanceModel OrdonnanceHead = SelectData<OrdonnanceModel, dynamic>("dbo.PS_Ordonnance_SelectByID", new { ID = ID }, isStoredProcedure: true);
            if (OrdonnanceHead != null)
            {

                long ordonnanceId = OrdonnanceHead.ID;
                // The id comes from the loaded header rather than the argument, so the details
                // always belong to the header that was returned.
                List<DetailOrdonnanceModel> OrdonnanceDetails = LoadData<DetailOrdonnanceModel, dynamic>("dbo.PS_SelectDetailOrdonnanceByOrdonnance", new { Id_Ordonnance = ordonnanceId }, isStoredProcedure: true);
                OrdonnanceHead.ListeDetails = OrdonnanceDetails;
            }

            return OrdonnanceHead;
        }

       

        public PatientDORVEFENModel SearchPatientDORVEFENById(long ID)
        {
            return SelectData<PatientDORVEFENModel, dynamic>("dbo.PS_PatientDORVEFEN_SelectById", new { ID = ID }, isStoredProcedure: true);

        }

        public PatientEMRModel SearchPatientEMRById(long ID)
        {
            return SelectData<PatientEMRModel, dynamic>("dbo.PS_PatientEMR_SelectById", new { ID = ID }, isStoredProcedure: true);

        }

        public PatientEMRModel SearchPatientEMRByEMR_ID(string EMR_ID)
        {
            return SelectData<PatientEMRModel, dynamic>("dbo.PS_PatientEMR_SelectByEMR_ID", new { EMR_ID = EMR_ID }, isStoredProcedure: true);

        }

        public PatientEMRModel SearchPatientEMRByCODEST(string CodeST)
        {
            return SelectData<PatientEMRModel, dynamic>("dbo.PS_PatientEMR_SelectByCodeST", new { CodeST = CodeST }, isStoredProcedure: true);

        }

        public PatientEMRModel SearchPatientEMRByCODESTAndInstitution(string CodeST, string CodeSite)
        {
            return SelectData<PatientEMRModel, dynamic>  ("dbo.PS_PatientEMR_SelectByCodeSTAndInstitution"
                , new { CodeST = CodeST,CodeSite=CodeSite }, isStoredProcedure: true);

        }

        /// <summary>
        /// Despite the method name, this calls the PatientDORVEFEN smart-card procedure and maps
        /// its first row onto PatientEMRModel by column name.
        /// </summary>
        public PatientEMRModel SearchPatientEMRBySmartCode(string SmartCardTag)
        { 
        {
            return SelectData<PatientEMRModel, dynamic>("dbo.PS_PatientDORVEFEN_SelectByCodeSmartCard", new { SmartCardTag = SmartCardTag}, isStoredProcedure: true);

        }
        }


        public PatientEMRModel SearchPatientEMRByCODESTAndCodeSite(string CodeST, string CodeSite)
        {
            return SelectData<PatientEMRModel, dynamic>  ("dbo.PS_PatientEMR_SelectCodeSTANDCodeSite"
                , new { CodeST = CodeST,CodeSite=CodeSite }, isStoredProcedure: true);

        }
        public SiteModel SearchSiteByPatient(long ID_PatientEMR)
        {
           return SelectData<SiteModel, dynamic>("dbo.PS_Site_SelectByID_PatientEMR", new { ID_PatientEMR = ID_PatientEMR }, isStoredProcedure: true);


        }

        public SiteModel SearchSiteById(long ID)
        {
           return SelectData<SiteModel, dynamic>("dbo.PS_Site_SelectById", new { ID = ID }, isStoredProcedure: true);

        }
        
         /// <summary>
         /// Returns the count of prescriptions for one site and status within the two dates. When
         /// the procedure returns no row the result is 0, because SelectData falls back to
         /// default(long).
         /// </summary>
         public long SearchNbreOrdonnanceByStatutBySiteByPeriode(long ID_Site, int Statut_Id, DateTime DateDebut, DateTime Datefin)
        {
            return SelectData<Int64, dynamic>("dbo.PS_Site_NbreOrdonnanceByStatutBySiteByPeriode",
                new { ID_Site= ID_Site, Statut_Id= Statut_Id , DateDebut= DateDebut , Datefin= Datefin }, isStoredProcedure: true);

        }


        public SiteModel SearchSiteByCodeSite(string CodeSite)
        {
           return SelectData<SiteModel, dynamic>("dbo.PS_Site_SelectByCodeSite", new { CodeSite = CodeSite }, isStoredProcedure: true);

        }

        public List<SiteModel> SearchSiteByDORVEFEN(long Id_DORVEFEN)
        {
            return LoadData<SiteModel, dynamic>("dbo.PS_ListALLSiteByDORVEFEN", new { Id_DORVEFEN = Id_DORVEFEN }, isStoredProcedure: true);

        }

        public List<SiteModel> SearchAllSite()
        {
            // Inline SQL with no parameters. Columns are matched to SiteModel members by name, so
            // renaming one here means changing the model too.
            string searchString = "SELECT  ID, Nom, codeSite, Commune_Id, Id_Reseau " +
                "FROM Site ORDER BY Nom";
            // Null parameters mean Dapper sends none. isStoredProcedure false keeps the text sent
            // as plain SQL.
            return LoadData<SiteModel, dynamic>(searchString, null, isStoredProcedure: false);

        }
        /// <summary>
        /// SearchStr is passed through as given; how it is matched is left to the procedure.
        /// </summary>
        public List<PatientDORVEFENModel> SearchPatientAbonne(long ID_Site,string SearchStr)
        {
          return LoadData<PatientDORVEFENModel, dynamic>
                ("dbo.PS_PatientDORVEFEN_SelectByIDSite"
                , new { ID_Site = ID_Site ,SearchStr= SearchStr}
                , isStoredProcedure: true);

        }
       
        /// <summary>
        /// The three filters are sent unchanged under the names the procedure expects; sexePatient
        /// can be null, which reaches the procedure as a database NULL.
        /// </summary>
        public List<PatientDORVEFENModel> SearchPatientList(int IDSite,string sexePatient,bool IsAbonne)
        {
          return LoadData<PatientDORVEFENModel, dynamic>
                ("dbo.PS_PatientDDPEMR_Select"
                , new
                { IDSite = IDSite
                    , sexePatient = sexePatient
                    , IsAbonne = IsAbonne
                }
                , isStoredProcedure: true);

        }

      


        /// <summary>
        /// Returns one SiteModel per row of the count procedure, with counts filled in only for the
        /// columns whose names match SiteModel members.
        /// </summary>
        public List<SiteModel> CountOrdonnanceByStatutBySite(long Id_DORVEFEN)
        {
                return LoadData<SiteModel, dynamic>("dbo.PS_Site_CountOrdonnanceByStatut", new { Id_DORVEFEN = Id_DORVEFEN }, isStoredProcedure: true);
        }

        

        /// <summary>
        /// Same lookup as SearchOrdonnanceByCodeStSite, but when a header is found its ListeDetails
        /// is filled from the details procedure.
        /// </summary>
        public OrdonnanceModel SearchOrdonnanceByCodeSt(int st, string CodeSt, long Id_Site,long DORVEFEN_ID)
        {
            int statut = 1; //En cours d'utilisation
            OrdonnanceModel OrdonnanceHead = SelectData<OrdonnanceModel, dynamic>
                ("dbo.PS_SelectOrdonnanceByCodeSt", new
                {
                    ST=st,
                    Statut_ID = statut,
                    Id_Site = Id_Site,
                    CodeSt = CodeSt,
                    Id_DORVEFEN = DORVEFEN_ID
                }, isStoredProcedure: true);

            // Skipping the detail query on a null header keeps the result null, so callers can
            // tell "not found" apart from "found with no lines".
            if (OrdonnanceHead != null)
            {

                long ordonnanceId = OrdonnanceHead.ID;
                List<DetailOrdonnanceModel> OrdonnanceDetails = LoadData<DetailOrdonnanceModel, dynamic>("dbo.PS_SelectDetailOrdonnanceByOrdonnance", new { Id_Ordonnance = ordonnanceId }, isStoredProcedure: true);
                OrdonnanceHead.ListeDetails = OrdonnanceDetails;
            }

            return OrdonnanceHead;
        }

        /// <summary>
        /// Finds the prescription tied to a smart-card tag, then loads its detail lines the same
        /// way as SearchOrdonnanceById. The tag is sent under the parameter name CodeSmartCard.
        /// </summary>
        public OrdonnanceModel SearchOrdonnanceBySmartCard(int st,  string SmartCardTag)
        {

            // Unlike the code-based lookup, no status filter is passed here, so which status is
            // returned is left entirely to the procedure.
            OrdonnanceModel OrdonnanceHead = SelectData<OrdonnanceModel, dynamic>
                ("dbo.PS_Ordonnance_SelectBySmartCardTag", new
                {
                    ST = st,
                    CodeSmartCard = SmartCardTag
                }, isStoredProcedure: true);

            if (OrdonnanceHead != null)
            {

                long ordonnanceId = OrdonnanceHead.ID;
                List<DetailOrdonnanceModel> OrdonnanceDetails = LoadData<DetailOrdonnanceModel, dynamic>
                    ("dbo.PS_SelectDetailOrdonnanceByOrdonnance"
                    , new { Id_Ordonnance = ordonnanceId }
                    , isStoredProcedure: true);
                OrdonnanceHead.ListeDetails = OrdonnanceDetails;
            }

            return OrdonnanceHead;
        }

        public TypeVisiteModel SearchTypeVisiteById(int ID)
        {
            return SelectData<TypeVisiteModel, dynamic>("dbo.PS_TypeVisite_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }

        public TypeTestModel SearchTypeTestById(long ID)
        {
            return SelectData<TypeTestModel, dynamic>("dbo.PS_TypeTest_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }

        public VisiteModel SearchVisiteById(long ID)
        {
            return SelectData<VisiteModel, dynamic>("dbo.PS_Visite_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }



        public List<VisiteModel> SearchVisiteByEMR_ID(string EMR_ID)
        {
            return LoadData<VisiteModel, dynamic>(
                "dbo.PS_Visite_SelectByEMR_ID", new { EMR_ID=EMR_ID }, isStoredProcedure: true);

        }

        /// <summary>
        /// Returns the first column of the first row as the visit count, or 0 when the procedure
        /// returns no rows.
        /// </summary>
        public int Visite_CountByEMRID(string EMR_ID)
        {
            return SelectData<int,dynamic> ("dbo.PS_Visite_CountALLByEMRID", new { EMR_ID = EMR_ID }, isStoredProcedure: true);
        }


        public TestModel SearchTestById(long ID)
        {
            return SelectData<TestModel, dynamic>("dbo.PS_Test_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }

        public List<TestModel> SearchTestByEMR_ID(string EMR_ID)
        {
            return LoadData<TestModel, dynamic>(
                "dbo.PS_Test_SelectByEMRID", new { EMR_ID = EMR_ID }, isStoredProcedure: true);

        }
        
        public StatutVIHModel SearchStatutVIHById(long ID)
        {
            return SelectData<StatutVIHModel, dynamic>("dbo.PS_StatutVIH_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }

        public StatutMaritalModel SearchStatutMaritalById(long ID)
        {
            return SelectData<StatutMaritalModel, dynamic>("dbo.PS_StatutMarital_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }

        public StatutVisiteModel SearchStatutVisiteById(long ID)
        {
            return SelectData<StatutVisiteModel, dynamic>("dbo.PS_StatutVisite_SelectByID", new { ID = ID }, isStoredProcedure: true);

        }
        public List<OrdonnanceModel> SearchOrdonnanceByEMR_ID(string EMR_ID)
        {
            return LoadData<OrdonnanceModel, dynamic>
                ("dbo.PS_Ordonnance_SelectByEMRID", new { EMR_ID = EMR_ID }, isStoredProcedure: true);

        }



        /// <summary>
        /// Sends the user id and the password exactly as received, without calling Encrypteur.
        /// pUser is not used. The result is the matching user, or null when the procedure returns
        /// no row.
        /// </summary>
        public virtual UserModel VerifyUser(string UserID, string password, UserModel pUser= null)
        {
            return SelectData<UserModel, dynamic>
                ("dbo.SS_SelectUser_Loging", 
                new { USER_ID= UserID,Password= password},
                isStoredProcedure: true);

        }
        /// <summary>
        /// Loads a user by numeric id alone, with no password check. It returns null when the id is
        /// unknown.
        /// </summary>
        public virtual UserModel VerifyUser(long UserID)
        {
            return SelectData<UserModel, dynamic>
                ("dbo.SS_SelectUser",
                new { ID = UserID },
                isStoredProcedure: true);

        }


        /// <summary>
        /// The password is encrypted before it is sent, so user.Password keeps the plain value it
        /// came with. user.ID receives the new user's ID that the procedure returns.
        /// </summary>
        public void SaveUser(UserModel user, string createdBy)
        {
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                string password = Encrypteur.Encrypt(user.Password);
                // QuerySingle requires exactly one row back. With none or several it throws, and
                // user.ID keeps its old value.
                user.ID=cnn.QuerySingle<long>("dbo.S_User_ADD"
                    , new
                    {
                        USER_ID = user.USER_ID,
                        Nom = user.Nom,
                        Prenom = user.Prenom,
                        Email = user.Email,
                        PassWord = password,
                        MustChangePassword = user.MustChangePassword,
                        Reseau_Id = user.Reseau_Id,
                        DORVEFEN_Id = user.DORVEFEN_Id,
                        Site_Id = user.Site_Id,
                        Group_ID = user.Group_ID,
                        ActifYN = user.ActifYN,
                        Createdby = createdBy
                    }
                      , commandType: CommandType.StoredProcedure);
            }
            
        }

        /// <summary>
        /// Overwrites the stored password with the encrypted form of the given one and records
        /// user.USER_ID as the updater. The return value is the affected-row count reported by the
        /// server. Unlike ChangePassword, no check against the current password is made.
        /// </summary>
        public int UpdatePassword(UserModel user, string password)
        {
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                var param = new DynamicParameters();
                param.Add("@id", user.ID);
                param.Add("@pass", Encrypteur.Encrypt(password));
                param.Add("@usrup", user.USER_ID);
                return cnn.Execute("SS_UpdateUserPassword", param, commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Records the connected flag for a user. It returns false without touching the database
        /// when usr is null, and true after any call that does not throw. The result does not show
        /// whether a row was changed.
        /// </summary>
        public bool SetConnectedStatus(UserModel usr, bool _valConn)
        {
            bool valRetour = true;
            if (usr == null)
            {
                valRetour = false;
                return valRetour;
            }
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                var param = new DynamicParameters();
                param.Add("@id", usr.ID);
                param.Add("@conn", _valConn);
                cnn.Execute("SS_UpdateUserConnStat", param, commandType: CommandType.StoredProcedure);
            }
            return valRetour;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure decides the message. The new password
        /// equal to the current one is caught first, then a wrong old password, then a mismatched
        /// confirmation. An empty string means the update was sent. Example: if the new password
        /// equals the current one, that message is returned even when oldPassword is wrong.
        /// </summary>
        public string ChangePassword(UserModel user, string oldPassword, string newPassword, string confirmPassword)
        {
            string msgString = "";
            if (user == null)
            {
                msgString = "Une erreur est survenu lors de l'action, veuillez reessayer s'il vous plait.";
                return msgString;
            }

            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                // user.Password is compared with Encrypteur output, so it must already hold the
                // encrypted value as stored, not plain text.
                if (Encrypteur.Encrypt(newPassword) == user.Password)
                {
                    msgString = "Nouveau Mot de Passe doit être différent de l'ancien Mot de Passe.";
                }
                else if (Encrypteur.Encrypt(oldPassword) != user.Password)
                {
                    msgString = "L'ancien mot de Passe est incorrect.";
                }
                else if (newPassword != confirmPassword)
                {
                    msgString = "Le nouveau mot de passe n'est pas identique à celui confirmer";
                }

                else
                {
                    // Reached only when all three checks pass. The stored password changes, but
                    // user.Password in memory keeps its previous value.
                    var param = new DynamicParameters();
                    param.Add("@id", user.ID);
                    param.Add("@pass", Encrypteur.Encrypt(newPassword));
                    param.Add("@usrup", user.USER_ID);
                    cnn.Execute("SS_UpdateUserPassword", param, commandType: CommandType.StoredProcedure);
                }


                return msgString;
            }
        }

        
        public List<UserModel> ListALLUser()
        {
            return LoadData<UserModel, dynamic>("dbo.SS_ListAllUsers", true);

        }

        public List<UserModel> ListUserByGroup(long idGroup, string search)
        {
            return LoadData<UserModel, dynamic>
                ("dbo.SS_SelectUsersByGroupAndCodeOrNom", new
                {
                    idGroup=idGroup,
                    search=search
                },
                isStoredProcedure: true);

        }

        /// <summary>
        /// The return value is false when id is 0 and true otherwise; it reflects only the
        /// argument, not the result of the procedure call below.
        /// </summary>
        public bool SetUserActifYN(long id, bool _valConn)
        {
            bool valRetour = true;
            if (id == 0)
            {
                valRetour = false;
            }
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                var param = new DynamicParameters();
                param.Add("@id", id);
                param.Add("@IsActif", _valConn);
                cnn.Execute("SS_UpdateUserIsActif", param, commandType: CommandType.StoredProcedure);
            }
            return valRetour;
        }

        public string GetAccessToken(string User_ID)
        {
            // Parameterised inline SQL against the S_User table. The result is the first row's
            // token, or null when no user has that USER_ID.
            string sql = "select AccessToken from S_User Where USER_ID=@User_ID";
            return SelectData<string, dynamic>(sql, new { User_ID= User_ID }, isStoredProcedure: false);

        }

        public GroupModel SearchGroupById(long ID)
        {
            return SelectData<GroupModel, dynamic>("dbo.SS_SelectGroupByID", new { ID = ID }, isStoredProcedure: true);

        }
        public List<GroupModel> SearchGroup()
        {
            return LoadData<GroupModel, dynamic>("dbo.SS_ListAllGroups", new { }, isStoredProcedure: true);

        }

        public ObjectModel SearchObjectById(long ID)
        {
            return SelectData<ObjectModel, dynamic>("dbo.SS_SelectObjectByID", new { ID = ID }, isStoredProcedure: true);

        }

        public RightModel SearchRightById(long ID)
        {
            return SelectData<RightModel, dynamic>("dbo.SS_SelectRightByID", new { ID = ID }, isStoredProcedure: true);

        }

        /// <summary>
        /// Returns the first column of the procedure's first row as a string, or null when there is
        /// no row. The meaning of that string is set by the procedure.
        /// </summary>
        public string VerifyRightOnObject(string ObjectRequested, long _grpUser)
        {
            var param = new DynamicParameters();
            param.Add("@objrequest", ObjectRequested);
            param.Add("@idgrp", _grpUser);
           // DynamicParameters is passed where the helpers expect U, so named parameters like
           // @objrequest go through SelectData unchanged.
           return SelectData<String , dynamic>("dbo.SS_SelectObject_Grp", param, isStoredProcedure: true);
        
        }

        /// <summary>
        /// Sets the caller's model to status 3 before calling the procedure. The caller's object
        /// therefore shows the new status even if the database call then throws.
        /// </summary>
        public void UpdateStatutOrdonnance (OrdonnanceModel ordonnance)
        {
            ordonnance.Statut_ID= 3;
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                var param = new DynamicParameters();
                param.Add("@Id_Ordonnance", ordonnance.ID);
                param.Add("@Id_Statut", ordonnance.Statut_ID);
                
                 cnn.Execute("Ordonnance_UpdateStatut"
                     , param
                     , commandType: CommandType.StoredProcedure);
            }

        }

        public List<AccompagnateurModel> Accompagnateur_SearchALLByPatient(long PatientDORVEFEN_Id)
        {
           return LoadData<AccompagnateurModel, dynamic>("dbo.PS_Accompagnateur_ListAllByPatient", new {PatientDORVEFEN_Id=PatientDORVEFEN_Id }, isStoredProcedure: true);

            }

        public List<PatientQuestionsModel> PatientQuestions_SearchALLByPatientId(long PatientDORVEFEN_Id)
        {
           return LoadData<PatientQuestionsModel, dynamic>
                ("dbo.PS_PatientQuestions_ListAllByPatient"
                , new { PatientDORVEFEN_Id = PatientDORVEFEN_Id }, isStoredProcedure: true);

            }

        public QuestionModel Questions_SearchById(int ID)
        {
            return SelectData<QuestionModel, dynamic>("dbo.PS_Question_SelectById", new { ID = ID }, isStoredProcedure: true);

        }

        /// <summary>
        /// Hands the whole JSON text to one procedure in a single call. Parsing and applying it
        /// happen in the database.
        /// </summary>
        public void SynchroniserData(string JSON)
        {
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                cnn.Execute("dbo.PS_RetrieveDATA"
                    , new { JSON = JSON }
                    , commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Returns the procedure's first column of the first row as text, or null when it returns
        /// no rows. No parameters are sent.
        /// </summary>
        public String DataToSyncVersServeur()
        {
            return SelectData<string,dynamic>("dbo.PS_DataToSyncToAPI",null, isStoredProcedure: true);

        }

        /// <summary>
        /// Runs an UPDATE with no WHERE clause, so FlagSync is set to 0 on every ordonnance row.
        /// Any value SelectData returns is discarded.
        /// </summary>
        public void FinaliserSyncToServer()
        {
            string sql = "update ordonnance set FlagSync=0";

            SelectData<int,dynamic>(sql, null, isStoredProcedure: false);

        }
        #region PAQUET

        /// <summary>
        /// Lists prescriptions whose package has the given status within one DORVEFEN;
        /// Paquet_SearchByStatutBySite does the same per site.
        /// </summary>
        public List<OrdonnanceModel> Paquet_SearchByStatutByDORVEFEN(int StatutPaquet_ID, int DORVEFEN_ID)
        {
           return LoadData<OrdonnanceModel, dynamic>
                ("dbo.PS_Ordonnance_SelectByStatutPaquetByDORVEFEN",
                new {StatutPaquet_ID= StatutPaquet_ID,DORVEFEN_ID=DORVEFEN_ID },
                isStoredProcedure: true);

        }

        public PaquetMedicamentModel Paquet_SearchByCodeBarre(string CodeBarre)
        {
          return SelectData<PaquetMedicamentModel, dynamic>
                ("dbo.PS_PaquetMedicament_SelectByCodeBarre",
                new { CodeBarre = CodeBarre }
                , isStoredProcedure: true);
        }

        public List<PaquetMedicamentModel> Paquet_ListByStatut(int Statut_ID)
        {
            return LoadData<PaquetMedicamentModel, dynamic>
                ("dbo.PS_PaquetMedicament_ListByStatut",
                new { Statut_ID = Statut_ID }, isStoredProcedure: true);
        }

        /// <summary>
        /// Same procedure and parameter as Paquet_SearchByCodeBarre. Being virtual, it can be
        /// replaced in a subclass without affecting that method.
        /// </summary>
        public virtual PaquetMedicamentModel ReadPaquet(string codeBarre)
        {
            return SelectData<PaquetMedicamentModel, dynamic>
                ("dbo.PS_PaquetMedicament_SelectByCodeBarre",
                new { CodeBarre = codeBarre }, isStoredProcedure: true);

        }


        /// <summary>
        /// QuerySingle makes the call throw unless the procedure returns exactly one row. The row
        /// it returns is not used.
        /// </summary>
        public PaquetMedicamentModel InsertPaquetMedicament(PaquetMedicamentModel paquet, string Createdby)
        {
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                cnn.QuerySingle<PaquetMedicamentModel>("dbo.PS_PaquetMedicament_ADD"
                    , new {
                        CodeBarre=paquet.CodeBarre,
                        Ordonnance_ID = paquet.Ordonnance_ID,
                        Statut_ID = paquet.Statut_ID,
                        EstLivreDORVEFEN = paquet.EstLivreDORVEFEN,
                        Site_ID = paquet.Site_ID,
                        Commentaire = paquet.Commentaire,
                        Createdby = Createdby
                    }
                    , commandType: CommandType.StoredProcedure);
            }
            // Returns the same instance it was given. The method assigns nothing to it, so ids
            // generated by the database are not reflected in it.
            return paquet;
            
        }
        /// <summary>
        /// Sends the package fields to the update procedure. It then replaces paquet.CodeBarre with
        /// the single string the procedure returns.
        /// </summary>
        public PaquetMedicamentModel UpdatePaquetMedicament(PaquetMedicamentModel paquet, string Createdby)
        {
            using (IDbConnection cnn = new SqlConnection(ConnectionString))
            {
                // QuerySingle<string> throws unless exactly one row comes back. In that case
                // CodeBarre is left unchanged.
                paquet.CodeBarre= cnn.QuerySingle<String>("dbo.PS_PaquetMedicament_Update"
                    , new {
                        CodeBarre = paquet.CodeBarre,
                        Ordonnance_ID = paquet.Ordonnance_ID,
                        Statut_ID = paquet.Statut_ID,
                        EstLivreDORVEFEN = paquet.EstLivreDORVEFEN,
                        Site_ID = paquet.Site_ID,
                        Commentaire = paquet.Commentaire,
                        Createdby = Createdby
                    }
                    , commandType: CommandType.StoredProcedure);
            }
            return paquet;

        }

        /// <summary>
        /// Returns the first package found for the prescription, or null. The id is sent as
        /// OrdonnanceID.
        /// </summary>
        public virtual PaquetMedicamentModel PaquetMedicament_SearchByOrdonnance(long ordonnanceID)
        {
            return SelectData<PaquetMedicamentModel, dynamic>
                ("dbo.PS_PaquetMedicament_SelectByOrdonnaceID",
                new { OrdonnanceID = ordonnanceID }
                , isStoredProcedure: true);

        }

        /// <summary>
        /// Per-site counterpart of Paquet_SearchByStatutByDORVEFEN, sending Site_ID instead of
        /// DORVEFEN_ID.
        /// </summary>
        public List<OrdonnanceModel> Paquet_SearchByStatutBySite(int StatutPaquet_ID, int Site_ID)
        {
            return LoadData<OrdonnanceModel, dynamic>
                 ("dbo.PS_Ordonnance_SelectByStatutPaquet",
                 new
                 {
                     StatutPaquet_ID = StatutPaquet_ID,
                     Site_ID = Site_ID
                 },
                 isStoredProcedure: true);

        }

        /// <summary>
        /// Lists the site's prescriptions returned by the package-preparation procedure. When there
        /// are none, the result is an empty list.
        /// </summary>
        public List<OrdonnanceModel> Ordonnance_ListAllAPreparerPaquetBySite(int Site_ID)
        {
            return LoadData<OrdonnanceModel, dynamic>
                 ("dbo.PS_Ordonnance_ListAllAPreparerPaquetBySite",
                 new
                 {
                     Site_ID = Site_ID
                 },
                 isStoredProcedure: true);
        }

        #endregion

        /// <summary>
        /// Null when no regime has that id.
        /// </summary>
        public RegimeModel Regime_SearchByID(long ID)
        {
            return SelectData<RegimeModel, dynamic>
               ("dbo.PS_Regime_SelectByID",
               new { ID = ID }
               , isStoredProcedure: true);
        }
        /// <summary>
        /// Null when no prescription status has that id. The value is the row looked up by id,
        /// separate from the numbers 1 and 3 set elsewhere in this class.
        /// </summary>
        public StatutOrdonnanceModel SearchStatutOrdonnanceById(long ID)
        {
            return SelectData<StatutOrdonnanceModel, dynamic>
               ("dbo.PS_StatutOrdonnance_SelectByID",
               new { ID = ID }
               , isStoredProcedure: true);
        }
    }
}
