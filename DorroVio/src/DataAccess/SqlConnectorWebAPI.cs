/*
 * Gives a web API read and write access to SQL Server through Dapper, building on the connection
 * string and the LoadData and SelectData helpers of SqlConnector. Each method opens its own
 * SqlConnection and disposes it before returning. Reads are parameterized SQL text or stored
 * procedures; CreateOrdonnance is the one multi-step write, using GetPatientDORVEFEN as a guard
 * and then inserting a visit, a prescription and its lines in one transaction, in an order forced
 * by each step needing the id returned by the step before.
 */
using Dapper;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DorroVio.DataAccess
{
    public class SqlConnectorWebAPI : SqlConnector
    {
        public SqlConnectorWebAPI() : base()
        {

        }

        /// <summary>
        /// This function is used only to Update or Delete a model T from database
        /// </summary>
        /// <typeparam name="T"> Type of the model</typeparam>
        /// <param name="sqlstatement"> Query User or the neame of the store procedure</param>
        /// <param name="parameters"> Requierement parammeters</param>
        /// <param name="isStoredProcedure"> Boolean value: true = Stored Procedure / false = Query User</param>
        /// <returns>Int: Number of rows affected</returns>
        public int UpdateData<T>(string sqlstatement, T parameters, bool isStoredProcedure = false)
        {
            // Text is the default, so sqlstatement is run as literal SQL unless isStoredProcedure
            // is true, in which case it is taken as a procedure name.
            CommandType commandType = CommandType.Text;
            if (isStoredProcedure == true)
            {
                commandType = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                var result = connection.Execute(sqlstatement, parameters, commandType: commandType);
                return result;
            }
        }

        /// <summary>
        /// pUser is not used; the stored procedure receives parameters named UserID and password,
        /// and SelectData yields the first row or null when no row matches.
        /// </summary>
        public override UserModel VerifyUser(string UserID, string password, UserModel pUser = null)
        {
            return SelectData<UserModel, object>("dbo.SS_SelectUser_LogingAPI", new { UserID, password }, true);
        }

        public string GetAllOrdonnanceByDORVEFEN(long DORVEFEN_Id)
        {
           // Each row's first column is mapped to a string and the rows are joined with no
           // separator, so a result split over several rows comes back as one string.
           return string.Concat( LoadData<string, object>("dbo.PS_OrdonnanceAPI", new { DORVEFEN_Id = DORVEFEN_Id }, true));            
        }

        public List<DetailOrdonnanceModel> GetAllDetailOrdonnancesByOrdonnance(long Ordonnance_ID)
        {

            // Dapper binds @Ordonnance_ID from the anonymous object's property of the same name,
            // so the id never enters the SQL text.
            string sqlstatement = "SELECT ID, Ordonnance_Id,Dispense_Id,Medicament_Id,Posologie,QteCommande " +
                "FROM DetailOrdonnance " +
                "WHERE Ordonnance_Id = @Ordonnance_ID;";

            return LoadData<DetailOrdonnanceModel, object>(sqlstatement, new { Ordonnance_ID = Ordonnance_ID }, false);
        }

        public List<SiteModel> GetSiteByDORVEFEN(long ID_DORVEFEN)
        {
            // Sites are reached through Abonnement rows, so a site with two subscriptions for the
            // same DORVEFEN_Id is returned twice.
            string sqlstatement = "SELECT s.[ID],[Nom],[CodeSite],[Commune_Id] FROM [dbo].[Site] s join Abonnement a on a.Site_Id = s.ID WHERE a.DORVEFEN_Id = @ID_DORVEFEN";


            return LoadData<SiteModel, object>(sqlstatement, new { ID_DORVEFEN = ID_DORVEFEN }, false);
        }

        public int UpdateOrdonnance(string JSON)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // First throws InvalidOperationException when the procedure returns no rows;
                // otherwise the first column of the first row is returned.
                var result = connection.Query<int>("dbo.PS_UpdateOrdonnanceAPI",
                    new { JSON = JSON }, commandType: CommandType.StoredProcedure).First();
                return result;
            }
        }

        public int CreateOrdonnance(OrdonnanceModel ordonnance)
        {

            // Stays 0 when the patient is not found, which is how callers can tell nothing was
            // saved.
            int lastordonnance = 0;
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {

                // These fixed values replace whatever the caller set, and they are written to the
                // model even when the patient check fails.
                ordonnance.TypeOrdonnance_ID = 2;
                ordonnance.Statut_ID = 3;

                // The lookup uses Patient_ID as the PatientDORVEFEN row id; when no row comes
                // back, nothing is inserted.
                PatientDORVEFENModel patientDORVEFEN = GetPatientDORVEFEN(ordonnance.Patient_ID);

                if(patientDORVEFEN != null)
                {
                    // Visite must be non-null here or a NullReferenceException is thrown before
                    // the transaction starts.
                    ordonnance.Visite.TypeVisiteID = 3;
                    // The visit, the prescription and its lines are committed together.
                    connection.Open();
                    using IDbTransaction transaction = connection.BeginTransaction();
                    var resultVisite = connection.Query<int>("dbo.PS_Visite_ADD",
                    new
                    {
                        EMR_ID = ordonnance.EMR_ID,
                        TypeVisiteID = ordonnance.Visite.TypeVisiteID,
                        Date_Visite = ordonnance.Visite.DateVisite,
                        Prochain_RDV = ordonnance.Visite.ProchainRendezVous,
                        StatutVisiteID = ordonnance.Visite.StatutVisiteID,
                        SiteId_ProchainRDV = ordonnance.Visite.SiteIdProchainRendezVous,
                        SiteId_Visite = ordonnance.Visite.SiteIdVisiteEffectuer,
                        Realiserpar = ordonnance.Visite.RealiserPar,
                        Remarque = ordonnance.Visite.Remarque,
                        EtatFonctionnementID = ordonnance.Visite.EtatFonctionnementID,
                        Createdby = ordonnance.Createdby
                    }, transaction,
                    commandType: CommandType.StoredProcedure);

                    // If First throws, the transaction is disposed uncommitted and the visit
                    // insert is rolled back.
                    ordonnance.VisiteID = resultVisite.First();

                    // Dapper buffers query results by default, so the repeated First calls below
                    // read the same in-memory list instead of running the procedure again.
                    var resultOrdonnance = connection.Query<int>("dbo.PS_Ordonnance_ADD",
                        new
                        {
                            EMR_ID = ordonnance.EMR_ID,
                            DateIssued = ordonnance.DateIssued,
                            Duree = ordonnance.Duree,
                            Patient_ID = ordonnance.Patient_ID,
                            TypeOrdonnance_ID = ordonnance.TypeOrdonnance_ID,
                            Statut_ID = ordonnance.Statut_ID,
                            Regime_ID = ordonnance.Regime_ID,
                            Visite_ID = ordonnance.VisiteID,
                            Createdby = ordonnance.Createdby
                        }, transaction,
                        commandType: CommandType.StoredProcedure);


                    // ListeDetails must be non-null; an empty list commits a prescription with no
                    // lines. Each line's Qte is taken from the prescription's Duree, not from the
                    // line.
                    foreach (DetailOrdonnanceModel detail in ordonnance.ListeDetails)
                    {
                        detail.Ordonnance_ID = resultOrdonnance.First();
                        connection.Query<int>("dbo.PS_DetailOrdonnance_ADD",
                            new
                            {
                                Ordonnance_ID = detail.Ordonnance_ID,
                                Medicament_ID = detail.Medicament_Id,
                                Posologie = detail.Posologie,
                                QteCommande = detail.QteCommande,
                                Qte = ordonnance.Duree,
                                Createdby = ordonnance.Createdby
                            }, transaction,
                            commandType: CommandType.StoredProcedure);
                    }

                    // Commit is the last step, so any exception from the inserts above leaves all
                    // three kinds of rows unsaved.
                    lastordonnance = resultOrdonnance.First();
                    transaction.Commit();
                }
            }

            return lastordonnance;
        }

        public List<PatientDORVEFENModel> GetAllPatientDORVEFEN(long DORVEFEN_ID)
        {
            // Inner joins drop patients that have no matching PatientEMR or DORVEFEN row.
            string sqlstatement = "SELECT " +
                " ID," +
                " EMR_ID," +
                " Nom," +
                " Prenom," +
                " CodeST," +
                " Telephone," +
                " PrenomMere," +
                " Site_Id," +
                " DORVEFEN_Id," +
                "Date_EnrollementDORVEFEN," +
                " Statut_Id," +
                "SmartCardTag" +
                " FROM PatientDORVEFEN p " +
                "Join PatientEMR pe on pe.ID = p.PatientEMR_Id " +
                "join DORVEFEN d on d.ID = p.DORVEFEN_Id " +
                "where p.DORVEFEN_Id = @DORVEFEN_ID;";

            return LoadData<PatientDORVEFENModel, object>(sqlstatement, new { DORVEFEN_ID = DORVEFEN_ID }, false);
        }

        public PatientDORVEFENModel GetPatientDORVEFEN(long Patient_Id)
        {
            string sqlstatement = "SELECT* FROM PatientDORVEFEN where ID=@Patient_Id;";

            // SelectData returns the single matching row or null when the id is unknown.
            return SelectData<PatientDORVEFENModel, object>(sqlstatement, new { Patient_Id }, false);
        }

        public UserModel GetUserByUsername(string username)
        {
            // Only active users in group 2 match, so an inactive user or one in another group
            // yields null, the same as an unknown username.
            string sqlstatement = "SELECT * FROM S_User s WHERE s.[User_ID] = @username and ActifYN = 1 and s.Group_ID = 2;";

            return SelectData<UserModel, object>(sqlstatement, new { username }, false);
        }
    }
}
