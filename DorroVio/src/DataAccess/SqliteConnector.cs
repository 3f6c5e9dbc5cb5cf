/*
 * Reads and writes the local SQLite database behind IDataConnection, using Dapper to map rows onto
 * the Model classes. Each method opens its own SqliteConnection from the ConnectionString field,
 * either directly or through the generic helpers: LoadData returns all rows, SelectData returns
 * the first row or default, and SaveData executes a command. So no connection or transaction
 * outlives a call. Server data comes in through SaveUserFromServeur and SynchroniserData, which
 * parse JSON and write it inside one transaction each. Local changes to prescriptions set FlagSync
 * = 1. DataToSyncVersServeur exports those rows as a single JSON string, and FinaliserSyncToServer
 * clears the flag afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using DorroVio.Model;
using DorroVio.Model.Security;
using Newtonsoft.Json.Linq;
using Microsoft.Data.Sqlite;

namespace DorroVio.DataAccess
{
    /// <summary>
    /// SQLite implementation of IDataConnection. It holds no state apart from the connection
    /// string, so separate calls share nothing but the database file itself.
    /// </summary>
    public class SqliteConnector : IDataConnection
    {
        /// <summary>
        /// Read once when the instance is created and used for every connection this class opens,
        /// including those inside the helpers.
        /// </summary>
        private string ConnectionString = GlogalConfig.CnnString(null);
        public SqliteConnector()
        {
        }
        /// <summary>
        /// Generic method LoadData.
        /// </summary>
        /// <param name="sqlstatement"></param>
        /// <param name="parameters"></param>
        /// <param name="isStoredProcedure"></param>
        public List<T> LoadData<T, U>(string sqlstatement, U parameters, bool isStoredProcedure = false)
        {
            // Text is the default. The flag only switches the command type, and the SQL string or
            // name is passed on unchanged.
            CommandType cmdType = CommandType.Text;
            if (isStoredProcedure)
            {
                cmdType = CommandType.StoredProcedure;
            }
            // A fresh connection is made for each call and disposed at the end of the block.
            // Dapper opens a closed connection for the query and closes it again, so nothing stays
            // open between calls.
            using (IDbConnection connection = new SqliteConnection(ConnectionString))
            {
                // The query is buffered (the true argument), so every row is read into the list
                // before the connection is disposed. No match gives an empty list, not null.
                List<T> lst_res = connection.Query<T>(sqlstatement, parameters, null, true, null, cmdType).ToList();
                return lst_res;
            }
        }

        /// <summary>
        /// Generic method SelectData.
        /// </summary>
        /// <param name="sqlstatement"></param>
        /// <param name="parameters"></param>
        /// <param name="isStoredProcedure"></param>
        public T SelectData<T, U>(string sqlstatement, U parameters, bool isStoredProcedure = false)
        {
            CommandType cmdType = CommandType.Text;
            if (isStoredProcedure)
            {
                cmdType = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqliteConnection(ConnectionString))
            {
                // Only the first row is used. With no row, FirstOrDefault returns default(T): null
                // for model and string types, and 0 for int and long. Visite_CountByEMRID and the
                // other scalar callers rely on this.
                return connection.Query<T>(sqlstatement, parameters, null, true, null, cmdType).FirstOrDefault();
            }
        }

        /// <summary>
        /// Generic method SaveData.
        /// </summary>
        /// <param name="sqlstatement"></param>
        /// <param name="parameters"></param>
        /// <param name="isStoredProcedure"></param>
        public void SaveData<T>(string sqlstatement, T parameters, bool isStoredProcedure = false)
        {
            CommandType cmdType = CommandType.Text;
            if (isStoredProcedure)
            {
                cmdType = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqliteConnection(ConnectionString))
            {
                // Execute returns the affected row count, but it is discarded here. Methods that
                // need the count, such as UpdatePassword, call Execute themselves.
                connection.Execute(sqlstatement, parameters, null, null, cmdType);
            }
        }

        /// <summary>
        /// Method SearchAbonnementById
        /// </summary>
        public AbonnementModel SearchAbonnementById(long ID)
        {
            string sqlstatement;
            sqlstatement = "SELECT ID, Site_Id, DORVEFEN_Id, DateAbonnement, Statut_Abonnement_Id FROM Abonnement WHERE ID = @ID";
            // Null when no Abonnement row has this ID.
            AbonnementModel abonnement = this.SelectData<AbonnementModel, dynamic>(sqlstatement, new { ID = ID });

            return abonnement;
        }

        public DORVEFENModel SearchDORVEFENById(int ID)
        {
            string sqlstatement;
            sqlstatement = "SELECT ID,Code_DORVEFEN, TypeDORVEFEN_Id,Nom,Commune_Id FROM DORVEFEN WHERE ID = @ID";
            // Null when no DORVEFEN row has this ID. Unlike SearchAllDORVEFEN, the address, phone
            // and coordinates are not selected.
            DORVEFENModel dorvefen = this.SelectData<DORVEFENModel, dynamic>(sqlstatement, new { ID = ID });
            return dorvefen;
        }

        /// <summary>
        /// Returns one row per site, including sites with no prescriptions; because of the left
        /// joins, their count columns are then null. Pending means status 1 and type 1; delivered
        /// means status 3 and type 2, the values UpdateStatutOrdonnance and SaveDispense write.
        /// </summary>
        public List<SiteModel> GetSummaryOrdonnanceBySite(int Id_DORVEFEN)
        {
            string sqlstatement;
            // Each subquery counts the prescriptions of every site.
            sqlstatement = "select S.ID,  S.Nom,  S.CodeSite,   S.Commune_Id, a.NbreOrdonnanceEnAttente, b.NbreOrdonnanceLivre " +
"from Site S left join (SELECT pe.Site_Id, count(o.ID) as NbreOrdonnanceEnAttente FROM Ordonnance o join PatientDORVEFEN p on p.ID = o.Patient_ID " +
                        "join PatientEMR pe on pe.ID = p.ID WHERE o.Statut_ID = 1 and o.TypeOrdonnance_ID = 1 group by pe.Site_Id) a on a.Site_Id = s.ID " +
"left join (SELECT pe.Site_Id, count(o.ID) as NbreOrdonnanceLivre FROM Ordonnance o join PatientDORVEFEN p on p.ID = o.Patient_Id " +
            "join PatientEMR pe on pe.ID = p.ID where o.Statut_ID = 3 and o.TypeOrdonnance_ID = 2 group by pe.Site_Id) b on b.Site_Id = s.ID " +
"group by s.ID, s.Nom, s.CodeSite, s.Commune_Id";

            return this.LoadData<SiteModel, object>(sqlstatement, new { Id_DORVEFEN = Id_DORVEFEN });
        }

        /// <summary>
        /// Method SearchAllDORVEFEN
        /// </summary>
        public List<DORVEFENModel> SearchAllDORVEFEN()
        {
            string sqlstatement;
            // Every DORVEFEN row with its address, phone and coordinates, sorted by name.
            sqlstatement = "SELECT ID, Code_DORVEFEN, TypeDORVEFEN_Id,Nom,Commune_Id,Adresse,Telephone, Latitude, Longitude FROM DORVEFEN order by Nom";
            List<DORVEFENModel> dorvefen = this.LoadData<DORVEFENModel, dynamic>(sqlstatement, true);
            return dorvefen;
        }

        /// <summary>
        /// Method SearchDetailOrdonnanceById
        /// </summary>
        public DetailOrdonnanceModel SearchDetailOrdonnanceById(long ID)
        {
            string sqlstatement;
            sqlstatement = "SELECT ID, Ordonnance_Id,Medicament_Id,Posologie,QteCommande,QteLivree FROM DetailOrdonnance WHERE ID = @ID";
            // Reads a single prescription line by its own ID, not by the prescription it belongs
            // to.
            DetailOrdonnanceModel detailordonnance = this.SelectData<DetailOrdonnanceModel, dynamic>(sqlstatement, new { ID = ID });
            return detailordonnance;
        }
        /// <summary>
        /// Method SearchDispenseById returns Dispense with its Details
        /// </summary>
        public DispenseModel SearchDispenseById(long ID)
        {
            string sqlstatement;
            // The details are the lines whose Ordonnance_Id is the prescription ID.
            sqlstatement = "SELECT  ID,   DORVEFEN_ID,  Patient_ID,   Duree, date(DateIssued),  Statut_ID,Dispense_ID,DateLivraison FROM Ordonnance WHERE ID = @ID";
            DispenseModel dispense = this.SelectData<DispenseModel, dynamic>(sqlstatement, new { ID = ID });
            // Details are loaded only when the prescription exists. Otherwise null is returned and
            // no second query runs.
            if (dispense != null)
            {
                // Holds the ID of the Ordonnance row just read, since a dispense is that same
                // Ordonnance row with its lines.
                long Id_Dispense = dispense.ID;
                sqlstatement = "SELECT ID, Ordonnance_Id,Dispense_Id,Medicament_Id,Posologie,QteCommande,QteLivree " +
                                "FROM DetailOrdonnance WHERE Ordonnance_Id = @Id_Dispense";
                dispense.ListeDetailsDispenses = this.LoadData<DetailDispenseModel, dynamic>(sqlstatement, new { Id_Dispense = Id_Dispense });
            }
            return dispense;
        }

        /// <summary>
        /// Method SearchMedicamentById
        /// </summary>
        public MedicamentModel SearchMedicamentById(long ID)
        {
            string sqlstatement;
            sqlstatement = "SELECT ID,Nom,NomAbrege,Categorie_Id,Dosage FROM Medicament WHERE ID = @ID";
            // Null when no medicine has this ID.
            MedicamentModel Medicament = this.SelectData<MedicamentModel, dynamic>(sqlstatement, new { ID = ID });
            return Medicament;
        }

        /// <summary>
        /// Method SearchOrdonnanceByCodeStSite
        /// </summary>
        public OrdonnanceModel SearchOrdonnanceByCodeStSite(int st, string CodeSt, long Id_Site, long DORVEFEN_ID)
        {
            // Only type 1 prescriptions match. SaveDispense rewrites the type to 2, so a dispensed
            // prescription is no longer found here. Unlike SearchOrdonnanceByCodeSt, no detail
            // lines are loaded.
            int OrdonnanceID = 1;
            string sqlstatement;
            // The patient is reached through EMR_Id, not Patient_ID, then narrowed by site and
            // code ST. If several prescriptions match, SelectData keeps the first, with no ORDER
            // BY.
            sqlstatement = "SELECT o.ID as ID,  o.DORVEFEN_ID, o.Patient_ID, o.Duree, date(o.DateIssued) as DateIssued, Statut_ID " +
                            "from Ordonnance o join PatientEMR p  on o.EMR_Id = p.EMR_Id join Site s  on s.ID = p.Site_Id " +
                            "where p.Site_Id = @Id_Site and p.CodeSt = @CodeSt and o.DORVEFEN_ID = @DORVEFEN_ID and Statut_ID = @st and o.TypeOrdonnance_ID=@Type_OrdonnanceID";

            OrdonnanceModel ordonnance = this.SelectData<OrdonnanceModel, dynamic>(sqlstatement, new { st = st, Type_OrdonnanceID = OrdonnanceID, Id_Site = Id_Site, CodeSt = CodeSt, DORVEFEN_ID = DORVEFEN_ID });
            return ordonnance;
        }

        /// <summary>
        /// Method SearchPatientOrdonnance
        /// </summary>
        public PatientDORVEFENModel SearchPatientOrdonnance(long Id_Ordonnance)
        {
            string sqlstatement;
            // Goes from Ordonnance to PatientDORVEFEN to PatientEMR, which relies on both patient
            // tables sharing the same ID.
            sqlstatement = "SELECT  p.ID, pe.EMR_ID, pe.Nom, pe.Prenom, pe.CodeST, pe.Telephone, pe.PrenomMere, " +
                            "date(pe.DerniereVisite) as DerniereVisite , pe.Site_Id, p.DORVEFEN_Id, date(p.Date_EnrollementDORVEFEN) as Date_EnrollementDORVEFEN,  p.Statut_Id, p.SmartCardTag " +
                            "FROM Ordonnance o join PatientDORVEFEN p on p.ID = o.Patient_ID join PatientEMR pe on pe.ID = p.ID WHERE o.ID = @Id_Ordonnance";
            PatientDORVEFENModel patientDORVEFEN = this.SelectData<PatientDORVEFENModel, dynamic>(sqlstatement, new { Id_Ordonnance = Id_Ordonnance });
            return patientDORVEFEN;
        }

        /// <summary>
        /// Method SearchSiteOrdonnance
        /// </summary>
        /// <returns>Site Model</returns>
        public SiteModel SearchSiteOrdonnance(long ID_DORVEFEN)
        {
            SiteModel site = this.SelectData<SiteModel, dynamic>("dbo.PS_Site_SelectByID_Ordonnance", new { ID_DORVEFEN = ID_DORVEFEN });
            return site;
        }

        /// <summary>
        /// Method SearchDetailOrdonnanceOrdonnance
        /// </summary>
        /// <returns>DetailOrdonnance List</returns>
        public List<DetailOrdonnanceModel> SearchDetailOrdonnanceOrdonnance(long Id_Ordonnance)
        {
            List<DetailOrdonnanceModel> detailOrdonnance = this.LoadData<DetailOrdonnanceModel, dynamic>("dbo.PS_SelectDetailOrdonnanceByOrdonnance", new { Id_Ordonnance = Id_Ordonnance });
            return detailOrdonnance;
        }
        /// <summary>
        /// Method SearchOrdonnanceById
        /// </summary>
        /// <returns>Ordonnance Model</returns>
        public OrdonnanceModel SearchOrdonnanceById(long ID)
        {
            string sqlstatement;
            // Null if no prescription has this ID; in that case the detail list is not loaded.
            sqlstatement = "SELECT ID,   DORVEFEN_ID,  Patient_ID,   Duree,  date(DateIssued),  Statut_ID  FROM Ordonnance WHERE ID = @ID";
            OrdonnanceModel ordonnance = this.SelectData<OrdonnanceModel, dynamic>(sqlstatement, new { ID = ID });
            if (ordonnance != null)
            {
                long Id_Ordonnance = ordonnance.ID;
                sqlstatement = "Select ID as ID,Medicament_Id as Medicament_ID,Posologie as Posologie,QteCommande " +
                                "FROM DetailOrdonnance WHERE Ordonnance_Id = @Id_Ordonnance";
                // The detail query selects only ID, Medicament_Id, Posologie and QteCommande, so
                // the other DetailOrdonnanceModel fields keep their defaults.
                ordonnance.ListeDetails = this.LoadData<DetailOrdonnanceModel, dynamic>(sqlstatement, new { Id_Ordonnance = Id_Ordonnance });
            }
            return ordonnance;
        }

        /// <summary>
        /// Method SearchPatientDORVEFENById
        /// </summary>
        /// <returns>PatientDORVEFEN Model</returns>
        public PatientDORVEFENModel SearchPatientDORVEFENById(long ID)
        {
            string sqlstatement;
            // Inner join: a PatientDORVEFEN row without a matching PatientEMR row gives null.
            sqlstatement = "SELECT  p.ID, pe.EMR_ID, pe.Nom, pe.Prenom, pe.CodeST, pe.Telephone, pe.PrenomMere, " +
                            "date(pe.DerniereVisite) as DerniereVisite , pe.Site_Id, p.DORVEFEN_Id, date(p.Date_EnrollementDORVEFEN) as Date_EnrollementDORVEFEN,  p.Statut_Id, p.SmartCardTag " +
                            "FROM PatientDORVEFEN p join PatientEMR pe on pe.ID = p.ID WHERE p.ID = @ID";
            PatientDORVEFENModel patientDORVEFEN = this.SelectData<PatientDORVEFENModel, dynamic>(sqlstatement, new { ID = ID });
            return patientDORVEFEN;
        }

        /// <summary>
        /// Method ListAllPatientAvecOrdonnance
        /// </summary>
        /// <returns>PatientDORVEFEN List</returns>
        public List<PatientDORVEFENModel> ListAllPatientAvecOrdonnance()
        {
            string sqlstatement;
            // Patients with at least one prescription in status 1, the status
            // GetSummaryOrdonnanceBySite counts as pending. No parameters are needed, so null is
            // passed.
            sqlstatement = "SELECT  p.ID, pe.EMR_ID, pe.Nom, pe.Prenom, pe.CodeST, pe.Telephone, pe.PrenomMere, pe.Site_Id, p.DORVEFEN_Id, " +
                            "date(p.Date_EnrollementDORVEFEN) as Date_EnrollementDORVEFEN,  p.Statut_Id, p.SmartCardTag, date(pe.DerniereVisite) as DerniereVisite " +
                            "FROM PatientDORVEFEN p join PatientEMR pe on pe.ID = p.ID WHERE p.ID in (Select Patient_ID from ordonnance where statut_id=1)";
            List<PatientDORVEFENModel> lstpatientDORVEFEN = this.LoadData<PatientDORVEFENModel, dynamic>(sqlstatement, null);
            return lstpatientDORVEFEN;
        }

        /// <summary>
        /// Method SearchPatientEMRById
        /// </summary>
        /// <returns>PatientEMR Model</returns>
        public PatientEMRModel SearchPatientEMRById(long ID)
        {
            string sqlstatement;
            // date() turns the stored DerniereVisite, which SynchroniserData writes as a Julian
            // day number, back into a yyyy-MM-dd string for the model.
            sqlstatement = "SELECT " +
                " ID,  EMR_ID,  Nom,  Prenom,  CodeST,  Telephone,  PrenomMere,  Site_Id, date(DerniereVisite) as DerniereVisite " +
                "FROM PatientEMR " +
                "WHERE[ID] = @ID;";
            PatientEMRModel patientEMR = this.SelectData<PatientEMRModel, dynamic>(sqlstatement, new { ID = ID });
            return patientEMR;
        }

        /// <summary>
        /// Method SearchSiteByPatient
        /// </summary>
        /// <returns>Site Model</returns>
        public SiteModel SearchSiteByPatient(long ID_PatientEMR)
        {
            string sqlstatement;
            sqlstatement = "SELECT s.ID,s.Nom,s.CodeSite,s.Commune_Id " +
                "FROM Site s join PatientEMR p on p.Site_Id = s.ID WHERE p.ID = @ID_PatientEMR";
            // The site is found through the patient's Site_Id. Null if the patient or the site is
            // missing.
            SiteModel site = this.SelectData<SiteModel, dynamic>(sqlstatement, new { ID_PatientEMR = ID_PatientEMR });
            return site;
        }

        /// <summary>
        /// Method SearchPatientEMRByEMR_ID
        /// </summary>
        /// <returns>PatientEMR Model</returns>
        public PatientEMRModel SearchPatientEMRByEMR_ID(string EMR_ID)
        {
            string sqlstatement;
            // Unlike SearchPatientEMRById, this also selects birth date, address, communes, viral
            // load and appointment dates. Null when the EMR_ID is unknown.
            sqlstatement = "SELECT  ID,  EMR_ID,  Nom,  Prenom, DateNaissance, CodeST,  Telephone,  PrenomMere,  Site_Id, date(DerniereVisite) as DerniereVisite" +
                            ",Adresse,CommuneResidence_Id, Commune_Id, Adresse, DateChargeVirale, DateRendezVous, ValeurChargeVirale " +
                            "FROM PatientEMR " +
                            "WHERE[EMR_ID] = @EMR_ID";

            PatientEMRModel patientEMR = this.SelectData<PatientEMRModel, dynamic>(sqlstatement, new { EMR_ID = EMR_ID });
            return patientEMR;
        }

        /// <summary>
        /// Method SearchPatientEMRByCODEST
        /// </summary>
        /// <returns>PatientEMR Model</returns>
        public PatientEMRModel SearchPatientEMRByCODEST(string CodeST)
        {
            string sqlstatement;

            // Code ST is matched on its own here. When several patients share it, the first row
            // returned is used; SearchPatientEMRByCODESTAndInstitution narrows the search by site
            // code.
            sqlstatement = "SELECT  ID,  EMR_ID,  Nom,  Prenom, DateNaissance, CodeST,  Telephone,  PrenomMere,  Site_Id, date(DerniereVisite) as DerniereVisite" +
                            ",Adresse,CommuneResidence_Id, Commune_Id, Adresse, DateChargeVirale, DateRendezVous, ValeurChargeVirale " +
                            "FROM PatientEMR " +
                            "WHERE[CodeSt] = @CodeST";
            PatientEMRModel patientEMR = this.SelectData<PatientEMRModel, dynamic>(sqlstatement, new { CodeST = CodeST });
            return patientEMR;
        }

        /// <summary>
        /// Method SearchPatientEMRByCODESTAndInstitution
        /// </summary>
        /// <returns>PatientEMR Model</returns>
        public PatientEMRModel SearchPatientEMRByCODESTAndInstitution(string CodeST, string CodeSite)
        {
            string sqlstatement;

            // ID, Nom and Commune_Id are qualified with p because Site has columns with the same
            // names.
            sqlstatement = "SELECT  p.ID,  EMR_ID,  p.Nom,  Prenom, DateNaissance, CodeST,  Telephone,  PrenomMere,  Site_Id, date(DerniereVisite) as DerniereVisite" +
                            ",Adresse,CommuneResidence_Id, p.Commune_Id, Adresse, DateChargeVirale, DateRendezVous, ValeurChargeVirale " +
                            "FROM PatientEMR p join Site s on s.ID = p.Site_Id " +
                            "WHERE[CodeSt] = @CodeST and s.CodeSite = @CodeSite";
            PatientEMRModel patientEMR = this.SelectData<PatientEMRModel, dynamic>(sqlstatement, new { CodeST = CodeST, CodeSite = CodeSite });
            return patientEMR;
        }

        /// <summary>
        /// Method SearchPatientEMRByCODESTAndCodeSite: in the local base the institution is the
        /// site's code, so this is the look-up by code ST and institution.
        /// </summary>
        /// <returns>PatientEMR Model</returns>
        public PatientEMRModel SearchPatientEMRByCODESTAndCodeSite(string CodeST, string CodeSite)
        {
            return SearchPatientEMRByCODESTAndInstitution(CodeST, CodeSite);
        }

        /// <summary>
        /// Method SearchPatientEMRBySmartCode
        /// </summary>
        /// <returns>PatientEMR Model</returns>
        public PatientEMRModel SearchPatientEMRBySmartCode(string SmartCardTag)
        {
            string sqlstatement;
            // The patient is found through the smart card tag on PatientDORVEFEN, so a patient
            // without a PatientDORVEFEN row cannot be found this way.
            sqlstatement = "SELECT " +
                " pe.ID,  pe.EMR_ID,  pe.Nom,  pe.Prenom,  pe.CodeST,  pe.Telephone,  pe.PrenomMere,  pe.Site_Id, date(pe.DerniereVisite) as DerniereVisite " +
                "FROM PatientEMR pe join PatientDORVEFEN p on p.ID = pe.ID " +
                "WHERE p.SmartCardTag = @SmartCardTag";
            PatientEMRModel patientEMR = this.SelectData<PatientEMRModel, dynamic>(sqlstatement, new { SmartCardTag = SmartCardTag });
            return patientEMR;
        }
        /// <summary>
        /// Method SearchTypeVisiteById
        /// </summary>
        public TypeVisiteModel SearchTypeVisiteById(int ID)
        {
            string sqlstatement;
            // The ID argument is matched against the CODE column.
            sqlstatement = "SELECT  CODE,  [DESCRIPTION] FROM REF_Type_Visite WHERE[CODE] = @ID; ";
            TypeVisiteModel typevisite = this.SelectData<TypeVisiteModel, dynamic>(sqlstatement, new { ID = ID });
            return typevisite;
        }

        /// <summary>
        /// Method SearchTypeTestById
        /// </summary>
        public TypeTestModel SearchTypeTestById(long ID)
        {
            // Passes true, so SelectData runs the string with CommandType.StoredProcedure.
            return this.SelectData<TypeTestModel, dynamic>("dbo.PS_TypeTest_SelectByID", new { ID = ID }, true);
        }

        /// <summary>
        /// Method SearchTestByEMR_ID
        /// </summary>
        public List<DorroVio.Model.TestModel> SearchTestByEMR_ID(string EMR_ID)
        {
            return this.LoadData<TestModel, dynamic>("dbo.PS_Test_SelectByEMRID", new { EMR_ID = EMR_ID }, true); ;
        }

        /// <summary>
        /// Method SearchVisiteById
        /// </summary>
        public VisiteModel SearchVisiteById(long ID)
        {
            VisiteModel visitemodel= this.SelectData<VisiteModel, dynamic>("dbo.PS_Visite_SelectByID", new { ID = ID }, true);
            return visitemodel;
        }

        /// <summary>
        /// Method SearchVisiteByEMR_ID
        /// </summary>
        public List<VisiteModel> SearchVisiteByEMR_ID(string EMR_ID)
        {
            return this.LoadData<VisiteModel, dynamic>("dbo.PS_Visite_SelectByEMR_ID", new { EMR_ID = EMR_ID }, true);
        }

        /// <summary>
        /// Method Visite_CountByEMRID
        /// </summary>
        public int Visite_CountByEMRID(string EMR_ID)
        {
            // With no row, SelectData yields 0.
            return this.SelectData<int, dynamic>("dbo.PS_Visite_CountALLByEMRID", new { EMR_ID = EMR_ID }, true);
        }

        /// <summary>
        /// Method SearchTestById
        /// </summary>
        public TestModel SearchTestById(long ID)
        {
            return this.SelectData<TestModel, dynamic>("dbo.PS_Test_SelectByID", new { ID = ID }, true);
        }

        /// <summary>
        /// Method SearchStatutVIHById
        /// </summary>
        public StatutVIHModel SearchStatutVIHById(long ID)
        {
            return this.SelectData<StatutVIHModel, dynamic>("dbo.PS_StatutVIH_SelectByID", new { ID = ID }, true);
        }

        /// <summary>
        /// Method SearchStatutMaritalById
        /// </summary>
        public StatutMaritalModel SearchStatutMaritalById(long ID)
        {
            return this.SelectData<StatutMaritalModel, dynamic>("dbo.PS_StatutMarital_SelectByID", new { ID = ID }, true);
        }
        /// <summary>
        /// Method SearchStatutVisiteById
        /// </summary>
        public StatutVisiteModel SearchStatutVisiteById(long ID)
        {
            return this.SelectData<StatutVisiteModel, dynamic>("dbo.PS_StatutVisite_SelectByID", new { ID = ID }, true);
        }

        /// <summary>
        /// Method SearchOrdonnanceByEMR_ID
        /// </summary>
        public List<OrdonnanceModel> SearchOrdonnanceByEMR_ID(string EMR_ID)
        {
            return this.LoadData<OrdonnanceModel, dynamic>("dbo.PS_Ordonnance_SelectByEMRID", new { EMR_ID = EMR_ID }, true);
        }
        /// <summary>
        /// Method SearchSiteById
        /// </summary>
        /// <returns>Site Model</returns>
        public SiteModel SearchSiteById(long ID)
        {
            string sqlstatement;
            // Null when no site has this ID.
            sqlstatement = "SELECT ID, Nom, CodeSite,Commune_Id FROM Site WHERE ID = @ID";
            SiteModel site = this.SelectData<SiteModel, dynamic>(sqlstatement, new { ID = ID });
            return site;
        }

        /// <summary>
        /// Method SearchNbreOrdonnanceByStatutBySiteByPeriode
        /// </summary>
        /// <returns>Nombre d'ordonnances</returns>
        public long SearchNbreOrdonnanceByStatutBySiteByPeriode(long ID_Site, int Statut_Id, DateTime DateDebut, DateTime Datefin)
        {
            return this.SelectData<long, dynamic>("dbo.PS_Site_NbreOrdonnanceByStatutBySiteByPeriode", new { ID_Site = ID_Site, Statut_Id = Statut_Id, DateDebut = DateDebut, Datefin = Datefin });
        }

        /// <summary>
        /// Method SearchSiteByDORVEFEN
        /// </summary>
        /// <returns>Site List</returns>
        public List<SiteModel> SearchSiteByDORVEFEN(long Id_DORVEFEN)
        {
            string sqlstatement;
            // Sites are reached through Abonnement, so a site without a subscription for this DORVEFEN
            // is not returned.
            sqlstatement = "SELECT  s.ID,s.Nom as Nom , s.codeSite,s.Commune_Id from Site s join Abonnement a on a.Site_Id = s.ID where a.DORVEFEN_Id = @Id_DORVEFEN order by s.Nom";
            // Returns an empty list when the DORVEFEN has no subscribed site.
            return this.LoadData<SiteModel, dynamic>(sqlstatement, new { Id_DORVEFEN = Id_DORVEFEN });
        }

        /// <summary>
        /// Method SearchAllSite
        /// </summary>
        /// <returns>Site List</returns>
        public List<SiteModel> SearchAllSite()
        {
            string sqlstatement;
            // Every site, sorted by name. There are no parameters, so null is passed.
            sqlstatement = "SELECT  ID, Nom, codeSite, Commune_Id, Id_Reseau FROM Site ORDER BY Nom";
            return this.LoadData<SiteModel, dynamic>(sqlstatement, null);
        }

        /// <summary>
        /// Method SearchPatientAbonne
        /// </summary>
        /// <returns>PatientDORVEFEN List</returns>
        public List<PatientDORVEFENModel> SearchPatientAbonne(long ID_Site, string SearchStr)
        {
            // The search string is passed through unchanged with the site ID.
            return this.LoadData<PatientDORVEFENModel, dynamic>("dbo.PS_PatientDORVEFEN_SelectByIDSite", new { ID_Site = ID_Site, SearchStr = SearchStr });
        }

        /// <summary>
        /// Method SearchPatientList: the patients of a site of that sex, subscribed (a PatientDORVEFEN
        /// row exists) or not.
        /// </summary>
        /// <returns>PatientDORVEFEN List</returns>
        public List<PatientDORVEFENModel> SearchPatientList(int IDSite, string Sexe, bool IsAbonne)
        {
            string sqlstatement;
            // The left join keeps patients with no PatientDORVEFEN row. Their DORVEFEN columns and
            // p.ID are null, so comparing (p.ID is not null) with @IsAbonne, bound as 1 or 0,
            // selects one group or the other.
            sqlstatement = "SELECT  pe.ID, pe.EMR_ID, pe.Nom, pe.Prenom, pe.Sexe, pe.CodeST, pe.Telephone, pe.PrenomMere, pe.Site_Id, p.DORVEFEN_Id, " +
                            "date(p.Date_EnrollementDORVEFEN) as Date_EnrollementDORVEFEN,  p.Statut_Id, p.SmartCardTag, date(pe.DerniereVisite) as DerniereVisite " +
                            "FROM PatientEMR pe left join PatientDORVEFEN p on p.ID = pe.ID " +
                            "WHERE pe.Site_Id = @IDSite and pe.Sexe = @Sexe and (p.ID is not null) = @IsAbonne order by pe.Nom, pe.Prenom";
            return this.LoadData<PatientDORVEFENModel, dynamic>(sqlstatement, new { IDSite = IDSite, Sexe = Sexe, IsAbonne = IsAbonne });
        }

        /// <summary>
        /// Method CountOrdonnanceByStatutBySite
        /// </summary>
        /// <returns>Site List</returns>
        public List<SiteModel> CountOrdonnanceByStatutBySite(long Id_DORVEFEN)
        {
            return this.LoadData<SiteModel, dynamic>("dbo.PS_Site_CountOrdonnanceByStatut", new { Id_DORVEFEN = Id_DORVEFEN });
        }

        /// <summary>
        /// Method SearchOrdonnanceByCodeSt
        /// </summary>
        /// <returns>Ordonnance Model</returns>
        public OrdonnanceModel SearchOrdonnanceByCodeSt(int st, string CodeSt, long Id_Site, long DORVEFEN_ID)
        {
            // Same filter as SearchOrdonnanceByCodeStSite (type 1 only), but when a prescription
            // is found its detail lines are also loaded into ListeDetails.
            int OrdonnanceID = 1;
            string sqlstatement;
            sqlstatement = "SELECT  o.ID as ID,  o.DORVEFEN_ID, o.Patient_ID, o.Duree, date(o.DateIssued) as DateIssued, Statut_ID " +
                            "from Ordonnance o join  PatientEMR p  on o.EMR_Id = p.EMR_Id join Site s on s.ID = p.Site_Id "+
                            "where p.[Site_Id] = @Id_Site and p.CodeSt= @CodeSt and o.DORVEFEN_ID = @DORVEFEN_ID and Statut_ID = @st " +
                            "and TypeOrdonnance_ID = @Type_OrdonnanceID";

            OrdonnanceModel ordonnance = this.SelectData<OrdonnanceModel, dynamic>(sqlstatement, new { st = st, Type_OrdonnanceID = OrdonnanceID, Id_Site = Id_Site, CodeSt = CodeSt, DORVEFEN_ID = DORVEFEN_ID });
            if (ordonnance != null)
            {
                long Id_ordonnance = ordonnance.ID;
                sqlstatement = "SELECT  ID as ID,Medicament_Id as Medicament_ID,Posologie as Posologie,QteCommande " +
                                "from DetailOrdonnance d where d.Ordonnance_Id = @Id_Ordonnance";
                ordonnance.ListeDetails = this.LoadData< DetailOrdonnanceModel, dynamic>(sqlstatement, new { Id_Ordonnance = Id_ordonnance });
            }
            return ordonnance;
        }
        public OrdonnanceModel SearchOrdonnanceBySmartCard(int st, string SmartCardTag)
        {
            string sqlstatement;
            // Matches a prescription in status st for the patient whose PatientDORVEFEN row has
            // this card tag, with no type filter. If several match, the first row wins; its detail
            // lines are then loaded.
            sqlstatement = "SELECT  o.ID as ID,  o.DORVEFEN_ID, o.Patient_ID, o.Duree, date(o.DateIssued) as DateIssued, o.Statut_ID " +
                            "from Ordonnance o join PatientDORVEFEN p on o.Patient_ID = p.ID where o.Statut_ID = @st " +
                            "and p.SmartCardTag=@SmartCardTag ";

            OrdonnanceModel ordonnance = this.SelectData<OrdonnanceModel, dynamic>(sqlstatement, new { st = st, SmartCardTag = SmartCardTag });
            if (ordonnance != null)
            {
                long Id_ordonnance = ordonnance.ID;
                sqlstatement = "SELECT  ID as ID,Medicament_Id as Medicament_ID,Posologie as Posologie,QteCommande " +
                                "from DetailOrdonnance d where d.Ordonnance_Id = @Id_Ordonnance";
                ordonnance.ListeDetails = this.LoadData<DetailOrdonnanceModel, dynamic>(sqlstatement, new { Id_Ordonnance = Id_ordonnance });
            }
            return ordonnance;
        }

        /// <summary>
        /// Method VerifyUser
        /// </summary>
        /// <returns>User Model</returns>
        public UserModel VerifyUser(string UserID, string password, UserModel pUser = null)
        {
            string sqlstatement;
            // The password is compared with the stored column exactly as given, so the caller must
            // pass it in stored form. UpdatePassword and ChangePassword store Encrypteur output.
            // No match gives null.
            sqlstatement = "SELECT *  FROM S_User s WHERE s.[User_ID] = @UserID  and s.password = @password";
            UserModel user = this.SelectData<UserModel, dynamic>(sqlstatement, new { UserID = UserID, password = password });
            return user;
        }
        public UserModel VerifyUser(long UserID)
        {
            string sqlstatement;
            // Looks the user up by the numeric row ID instead of the login.
            sqlstatement = "SELECT *  FROM S_User s WHERE s.[ID] = @UserID";
            UserModel user = this.SelectData<UserModel, dynamic>(sqlstatement, new { UserID = UserID });
            return user;
        }

        /// <summary>
        /// Method SaveUser
        /// </summary>
        public void SaveUser(UserModel user, string createdBy)
        {
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {
                string sqlstatement;
                // Stores the model's Password as it is, without Encrypteur. There is no conflict
                // clause, unlike the upsert in SaveUserFromServeur.
                sqlstatement = "INSERT INTO S_User (ID,User_ID,Nom,Prenom,Password,DORVEFEN_Id,Group_ID, ActifYN) VALUES (@ID,@User_ID,  @Nom,  @Prenom, @Password, @DORVEFEN_Id, @Group_ID, @ActifYN);";
                cnn.Execute(sqlstatement, new
                {
                    ID = user.ID,
                    User_ID = user.USER_ID,
                    Nom = user.Nom,
                    Prenom = user.Prenom,
                    Password= user.Password,
                    DORVEFEN_Id = user.DORVEFEN_Id,
                    Group_ID = user.Group_ID,
                    ActifYN = user.ActifYN
                }, commandType: CommandType.Text);
            }
        }

        /// <summary>
        /// Method SaveUserFromServeur
        /// </summary>
        /// <returns>User Model</returns>
        public UserModel SaveUserFromServeur(string Json, out bool mustChangePassword)
        {
            // The DORVEFEN and the user are written in one transaction, so a failure after the DORVEFEN
            // upsert leaves neither change in place.
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {

                // Open connection and begin transaction
                cnn.Open();
                using (IDbTransaction transaction = cnn.BeginTransaction())
                {

                    // Parse Json to SOFT User and DORVEFEN
                    JObject jsonO = JObject.Parse(Json);
                    // The outer JSON holds the token and its expiry. The user itself is a JSON
                    // string nested under "user", which is why it is parsed a second time below.
                    string access_token = (string)jsonO["access_token"];
                    string tokenDateFin = (string)jsonO[".expires"];

                    // jsonO is replaced by the inner user object. The token values were read first
                    // because the outer object cannot be reached after this.
                    jsonO = JObject.Parse((string)jsonO["user"]);
                    var DORVEFEN = jsonO["DORVEFEN"];

                    // Adding DORVEFENParameter
                    DynamicParameters p = new DynamicParameters();
                    // The DORVEFEN is upserted before the user because S_User.DORVEFEN_Id refers to it.
                    p.Add("@ID", (int)DORVEFEN["ID"]);
                    // A key that is absent is stored as NULL; a present value is cast to the
                    // column's type.
                    p.Add("@Code_DORVEFEN",  DORVEFEN["Code_DORVEFEN"] != null ? (string)DORVEFEN["Code_DORVEFEN"] : null );
                    if (DORVEFEN["TypeDORVEFEN_Id"] != null)
                        p.Add("@TypeDORVEFEN_Id", (int)DORVEFEN["TypeDORVEFEN_Id"]);
                    else
                        p.Add("@TypeDORVEFEN_Id",  null);
                    p.Add("@Adresse", DORVEFEN["Adresse"] != null ? (string)DORVEFEN["Adresse"] : null);
                    p.Add("@Nom", DORVEFEN["Nom"] != null ? (string)DORVEFEN["Nom"] : null);
                    p.Add("@Telephone",  DORVEFEN["Telephone"] != null ? (string)DORVEFEN["Telephone"] : null);
                    if (DORVEFEN["Commune_Id"] != null)
                        p.Add("@Commune_Id", (int)DORVEFEN["Commune_Id"]);
                    else
                        p.Add("@Commune_Id", null);

                    // INSERT DORVEFENUser If Not exist
                    string sqlstatement = "INSERT INTO DORVEFEN (ID, Code_DORVEFEN,TypeDORVEFEN_Id, Nom, Adresse, Telephone, Commune_Id) " +
                        "SELECT @ID, @Code_DORVEFEN, @TypeDORVEFEN_Id, @Nom, @Adresse, @Telephone, @Commune_Id " +
                        "ON CONFLICT (ID) DO UPDATE SET Code_DORVEFEN=excluded.Code_DORVEFEN, TypeDORVEFEN_Id=excluded.TypeDORVEFEN_Id, Nom=excluded.Nom, " +
                        "Adresse=excluded.Adresse, Telephone=excluded.Telephone, Commune_Id=excluded.Commune_Id;";
                    // ON CONFLICT (ID) DO UPDATE makes this an upsert. A new ID is inserted; an
                    // existing one has its fields overwritten with the received values
                    // (excluded.*).
                    cnn.Execute(sqlstatement, p, transaction, commandType: CommandType.Text);

                    p = new DynamicParameters();
                    // User fields are cast without presence checks. An absent numeric or boolean
                    // field makes its cast throw, the transaction is not committed, and the
                    // DORVEFEN upsert is undone as well.
                    p.Add("@ID", (int)jsonO["ID"]);
                    p.Add("@USER_ID", (string)jsonO["USER_ID"]);
                    p.Add("@Password", (string)jsonO["Password"]);
                    p.Add("@Nom", (string)jsonO["Nom"]);
                    p.Add("@Prenom", (string)jsonO["Prenom"]);
                    p.Add("@DORVEFEN_Id", (int)jsonO["DORVEFEN_Id"]);
                    p.Add("@Group_ID", (int)jsonO["Group_ID"]);
                    // Booleans are stored as 1 or 0.
                    p.Add("@ActifYN", (bool)jsonO["ActifYN"] == true ? 1 : 0);
                    p.Add("@MustChangePassword", (bool)jsonO["MustChangePassword"] == true ? 1 : 0);
                    p.Add("@AccessToken", access_token);
                    p.Add("@TokenDateFin", tokenDateFin);
                    // The out value is taken from the JSON directly, not from the stored row.
                    mustChangePassword =(bool)jsonO["MustChangePassword"];

                    sqlstatement = "INSERT INTO S_User (ID, USER_ID, Nom, Prenom, Password, DORVEFEN_Id, Group_ID, ActifYN, MustChangePassword, AccessToken,TokenDateFin) " +
                        "SELECT @ID, @USER_ID, @Nom, @Prenom, @Password, @DORVEFEN_Id, @Group_ID, @ActifYN, @MustChangePassword, @AccessToken, @TokenDateFin " +
                        "ON CONFLICT (ID) DO UPDATE SET USER_ID=excluded.USER_ID, Nom=excluded.Nom, Prenom=excluded.Prenom, Password=excluded.Password, DORVEFEN_Id=excluded.DORVEFEN_Id, " +
                        "Group_ID=excluded.Group_ID, ActifYN=excluded.ActifYN, MustChangePassword=excluded.MustChangePassword, AccessToken=excluded.AccessToken, TokenDateFin=excluded.TokenDateFin;";
                    cnn.Execute(sqlstatement, p, transaction, commandType: CommandType.Text);
                    // The commit must come before VerifyUser, because VerifyUser opens its own
                    // connection, which could not see uncommitted rows.
                    transaction.Commit();
                    // Looks the user up with the same login and password just written, so the
                    // result is the row this call stored.
                    return this.VerifyUser((string)jsonO["USER_ID"], (string)jsonO["Password"], null);
                }

            }
        }

        /// <summary>
        /// Method UpdatePassword
        /// </summary>
        public int UpdatePassword(UserModel user, string password)
        {
            // The credentials held in the model must still match the table. Otherwise -1 is
            // returned and nothing changes.
            if (VerifyUser(user.USER_ID, user.Password) == null) { return -1; };
            {
                // Update password
                string sqlstatement;
                // FlagSync=1 marks the row as changed locally. ModifBy is the user's own login and
                // DateModif is the current date.
                sqlstatement = "Update S_user set Password=@password, FlagSync=1, MustChangePassword=0, ModifBy=@USER_ID, DateModif=CURRENT_DATE Where USER_ID=@USER_ID";
                // The new password is encrypted before it is stored. The stored form is what
                // VerifyUser compares against later.
                password = Model.Security.Encrypteur.Encrypt(password);
                // Returns the number of rows the update changed.
                using (IDbConnection cnn = new SqliteConnection(ConnectionString))
                {
                    // Returns the number of rows matched by USER_ID, so 0 means no row had that
                    // login at update time.
                    return cnn.Execute(sqlstatement, new { password = password, USER_ID = user.USER_ID });
                }
            }
        }

        /// <summary>
        /// Method ChangePassword
        /// </summary>
        /// <returns>bool</returns>
        public bool ChangePassword(string UserID, string LastPassword, string NewPassword)
        {
            // When the old password does not match, the method returns true and changes nothing.
            // After the update it returns false.
            if (VerifyUser(UserID, LastPassword) == null) { return true; };
            {
                // Update password
                string sqlstatement;
                sqlstatement = "Update S_user set Password=@NewPassword, FlagSync=1, MustChangePassword=0 Where USER_ID=@UserID";
                using (IDbConnection cnn = new SqliteConnection(ConnectionString))
                {
                    NewPassword = DorroVio.Model.Security.Encrypteur.Encrypt(NewPassword);
                    // Anonymous members take the variable names, so they bind to @UserID and
                    // @NewPassword. NewPassword now holds the encrypted form.
                    cnn.Execute(sqlstatement, new { UserID, NewPassword }, null, null, CommandType.Text);
                }
                return false;
            }
        }

        /// <summary>
        /// Method SetConnectedStatus
        /// </summary>
        /// <returns>bool</returns>
        public bool SetConnectedStatus(UserModel usr, bool _valConn)
        {
            bool connexion = true;
            // A null user gives false with no update. Otherwise the result is true, whatever
            // number of rows the update matched.
            if (usr == null) { connexion = false; return connexion; }
            {
                string sqlstatement;
                sqlstatement = "Update S_User Set ConnecterYN = @conn Where ID = @id";
                using (IDbConnection cnn = new SqliteConnection(ConnectionString))
                {
                    // The bool is bound as a parameter and stored by SQLite as 1 or 0.
                    cnn.Execute(sqlstatement, new { id = usr.ID, conn = _valConn });
                }
            }
            return connexion;
        }

        /// <summary>
        /// Method ChangePassword
        /// </summary>
        /// <returns>string</returns>
        public string ChangePassword(UserModel user, string oldPassword, string newPassword, string confirmPassword)
        {
            // An empty message means the password was changed; any other message explains why
            // nothing was written.
            string message = "";
            if (user == null) { message = "Une erreur est survenu lors de l'action, veuillez reessayer s'il vous plait."; return message; };
            {
                // Update password
                string sqlstatement;
                sqlstatement = "Update S_user set Password=@NewPassword, FlagSync=1, MustChangePassword=0 Where USER_ID=@UserID";
                using (IDbConnection cnn = new SqliteConnection(ConnectionString))
                {
                    {
                        // Checks run in order and the first failure wins: the new password equals
                        // the stored one, then the old one does not match, then the confirmation
                        // differs. Example: old "a", new "b", confirm "c", with stored
                        // Encrypt("a"), fails only the third check. The comparisons hold only if
                        // Encrypt gives the same output for the same input.
                        if (Encrypteur.Encrypt(newPassword) == user.Password)
                            message = "Nouveau Mot de Passe doit être différent de l'ancien Mot de Passe.";
                        else
                        if (Encrypteur.Encrypt(oldPassword) != user.Password)
                            message = "L'ancien mot de Passe est incorrect.";
                        else
                                                if (newPassword != confirmPassword)
                            message = "Le nouveau mot de passe n'est pas identique à celui confirmer";
                        else
                        {
                            newPassword = Encrypteur.Encrypt(newPassword);
                            // The row is chosen by USER_ID. Only the encrypted new password is
                            // written, and FlagSync and MustChangePassword are reset as in the
                            // other password methods.
                            cnn.Execute(sqlstatement, new { ID = user.ID, NewPassword = newPassword, UserID = user.USER_ID });
                        }
                    }
                }
                return message;
            }
        }

        /// <summary>
        /// Method ListALLUser
        /// </summary>
        /// <returns>List<User></returns>
        public List<UserModel> ListALLUser()
        {
            string sqlstatement;
            sqlstatement = "SELECT * FROM S_User";
            List<UserModel> lstUsers = this.LoadData<UserModel, dynamic>(sqlstatement, true);
            return lstUsers;
        }

        /// <summary>
        /// Method ListUserByGroup
        /// </summary>
        /// <returns>List<User></returns>
        public List<UserModel> ListUserByGroup(long groupID, string critere)
        {
            // The group ID and the search criterion are passed to the command unchanged.
            return this.LoadData<UserModel, dynamic>("dbo.SS_SelectUsersByGroupAndCodeOrNom", new { groupID = groupID, critere = critere }, true);
        }

        /// <summary>
        /// Method SetUserActifYN
        /// </summary>
        /// <returns>bool</returns>
        public bool SetUserActifYN(long id, bool _valConn)
        {
            bool connexion = true;
            // Returns false when id is 0, but the update still runs with that id. Otherwise the
            // result is true.
            if (id == 0) { connexion = false; }
            {
                string sqlstatement;
                sqlstatement = "Update S_User Set ActifYN = @IsActif Where ID = @id";
                using (IDbConnection cnn = new SqliteConnection(ConnectionString))
                {
                    cnn.Execute(sqlstatement, new { id = id, IsActif = _valConn });
                }
            }
            return connexion;
        }
        public string GetAccessToken(string User_ID)
        {
            // Null when no user has this login, or when the stored token is NULL.
            string sqlstatement= "Select AccessToken from S_User Where USER_ID=@User_ID";
            string  AccessToken= this.SelectData<string, dynamic>(sqlstatement, new { User_ID = User_ID });
            return AccessToken ;
            
        }
        /// <summary>
        /// Method SearchRightById
        /// </summary>
        public RightModel SearchRightById(long ID)
        {
            string sqlstatement;
            // Columns are aliased to the RightModel property names so Dapper can map them.
            sqlstatement = "SELECT Right_ID as ID, Privilege as NomRight FROM S_Rights WHERE Right_ID = @ID";
            RightModel Right = this.SelectData<RightModel, dynamic>(sqlstatement, new { ID = ID });
            return Right;
        }

        /// <summary>
        /// Method SearchGroupById
        /// </summary>
        public GroupModel SearchGroupById(long ID )
        {
            string sqlstatement;
            // Aliases match the GroupModel property names. Null when the group does not exist.
            sqlstatement = "SELECT Group_ID as id, GroupDesc as nomGrp, defaultPage as defaultPage FROM S_Group WHERE Group_ID = @ID";
            GroupModel Group = this.SelectData<GroupModel, dynamic>(sqlstatement, new { ID = ID });
            return Group;
        }

        /// <summary>
        /// Method SearchGroup
        /// </summary>
        public List<GroupModel> SearchGroup()
        {
            string sqlstatement;
            sqlstatement = "SELECT Group_ID as id, GroupDesc as nomGrp, defaultPage as defaultPage FROM S_Group ";
            // The query has no parameters, so an empty anonymous object is passed.
            List<GroupModel> Groups = this.LoadData<GroupModel, dynamic>(sqlstatement, new {  }); ;
            return Groups;
        }
        /// <summary>
        /// Method SearchObjectById
        /// </summary>
        public ObjectModel SearchObjectById(long ID)
        {
            string sqlstatement;
            sqlstatement = "SELECT Object_ID as ID, [Object], ObjectDescription, ObjectType, fullPath FROM S_Objects WHERE[Object_ID] = @ID";
            ObjectModel Object = this.SelectData<ObjectModel, dynamic>(sqlstatement, new { ID = ID });
            return Object;
        }

        /// <summary>
        /// Method VerifyRightOnObject: the right the group holds on the object, null when none.
        /// </summary>
        public string VerifyRightOnObject(string ObjectRequested, long _grpUser)
        {
            string sqlstatement;
            // Goes from the group's object link to the object, matched by name, and to the right
            // the link grants. If several rows match, the first is used, with no ORDER BY.
            sqlstatement = "SELECT r.Privilege FROM S_Object_Grp og join S_Objects o on o.Object_ID = og.Object_ID " +
                "join S_Rights r on r.Right_ID = og.Right_ID WHERE o.[Object] = @ObjectRequested and og.Group_ID = @Group_ID";
            return this.SelectData<string, dynamic>(sqlstatement, new { ObjectRequested = ObjectRequested, Group_ID = _grpUser });
        }

        public void UpdateStatutOrdonnance(OrdonnanceModel ordonnance)
        {
            // The model is changed as well as the row, so the caller's object also shows status 3
            // after the call.
            ordonnance.Statut_ID = 3; // Statut Ordonnance "Livré au DORVEFEN"
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {
                DynamicParameters p = new DynamicParameters();
                p.Add("@Id_Ordonnance", ordonnance.ID);
                p.Add("@Id_Statut", ordonnance.Statut_ID);

                // FlagSync=1 puts this prescription in the next DataToSyncVersServeur export.
                string sqlstatement = "update Ordonnance set Statut_ID = @Id_Statut, FlagSync=1 where ID = @Id_Ordonnance"; ;

                cnn.Execute(sqlstatement, p, commandType: CommandType.Text);
            }
        }
        /// <summary>
        /// SaveDispense
        /// </summary>
        /// <param name="dispense">Dispense de l'ordonannce</param>
        public void SaveDispense(DispenseModel dispense, string Createdby)
        {
            // Type 2 is written on dispensing. Type 1 lookups such as SearchOrdonnanceByCodeSt
            // then no longer find this prescription, and GetSummaryOrdonnanceBySite counts type 2
            // as delivered.
            int OrdonnanceID = 2;
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {

                // Open connection and begin transaction
                cnn.Open();
                // The header and all lines are written in one transaction. If a line update
                // throws, disposing the uncommitted transaction leaves none of them changed.
                using (IDbTransaction transaction = cnn.BeginTransaction())
                {
                    // The status comes from the model. DateLivraison and DateModif are set to
                    // today, and FlagSync=1 queues the row for DataToSyncVersServeur.
                    string sqlstatement = "UPDATE Ordonnance SET Statut_ID=@Statut_ID, TypeOrdonnance_ID = @TypeOrdonnance_ID,TypeIdentification_ID=@TypeIdentification_ID, FlagSync=1, ModifBy=@Createdby,DateLivraison=CURRENT_DATE, DateModif=CURRENT_DATE " +
                                            "WHERE ID = @ID";
                    cnn.Execute(sqlstatement,
                        new { ID = dispense.ID, TypeOrdonnance_ID = OrdonnanceID, Statut_ID = dispense.Statut_ID, TypeIdentification_ID = dispense.TypeIdentification_ID, Createdby = Createdby }, transaction, commandType: CommandType.Text);
                    // Each line is matched by its own ID, and only QteLivree and the modification
                    // fields change. An empty list updates only the header.
                    foreach (DetailDispenseModel detail in dispense.ListeDetailsDispenses)
                    {
                        sqlstatement = "UPDATE DetailOrdonnance SET QteLivree = @QteLivree, ModifBy=@Createdby,DateModif=CURRENT_DATE " +
                            "WHERE ID = @ID";
                        cnn.Execute(sqlstatement,
                            new { ID = detail.ID, QteLivree = detail.QteLivree, Createdby = Createdby }, transaction, commandType: CommandType.Text);

                    }
                    transaction.Commit();
                }
            }
        }
        public List<AccompagnateurModel> Accompagnateur_SearchALLByPatient(long PatientDORVEFEN_Id)
        {
            string sqlstatement;
            // Companions are Personne rows linked through Accompagnateur.Personne_ID, which
            // SynchroniserData sets to the Personne ID. Results are sorted by name.
            sqlstatement = "SELECT ID, Nom, Prenom,Telephone,Sexe,a.PatientDORVEFEN_ID FROM Accompagnateur a join Personne p " +
                " on p.ID = a.Personne_ID where a.[PatientDORVEFEN_Id] = @PatientDORVEFEN_Id order by Nom, Prenom";
            List<AccompagnateurModel> accompagnateurs = this.LoadData<AccompagnateurModel, dynamic>(sqlstatement, new { PatientDORVEFEN_Id = PatientDORVEFEN_Id });
            return accompagnateurs;
        }
        public List<PatientQuestionsModel> PatientQuestions_SearchALLByPatientId(long PatientDORVEFEN_Id)
        {
            string sqlstatement;
            // Each answer is joined to its Question to bring in the question text (Libelle).
            sqlstatement = "SELECT  p.ID,PatientDORVEFEN_Id, Question_Id,Libelle, Reponse FROM PatientQuestions p " +
                            "join Question on Question.ID  = p.Question_Id where PatientDORVEFEN_Id  = @PatientDORVEFEN_Id";
            List<PatientQuestionsModel> lstPatientQuestions = this.LoadData<PatientQuestionsModel, dynamic>(sqlstatement, new { PatientDORVEFEN_Id = PatientDORVEFEN_Id });
            return lstPatientQuestions;
        }
        public QuestionModel Questions_SearchById(int ID)
        {
            string sqlstatement;
            sqlstatement = "SELECT ID,Libelle FROM Question WHERE ID = @ID";
            // Null when no question has this ID.
            QuestionModel quest = this.SelectData<QuestionModel, dynamic>(sqlstatement, new { ID = ID });
            return quest;
        }

        public void SynchroniserData(string JSON)
        {
            // Imports prescriptions received as a JSON array. Every insert for every element runs
            // in one transaction, so a throw on any element leaves the database unchanged.
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {

                // Open connection and begin transaction
                cnn.Open();
                using (IDbTransaction transaction = cnn.BeginTransaction())
                {
                    // Loop à travers les patientDORVEFEN reçu
                    JArray patientDDPs = JArray.Parse(JSON);
                    // Each element holds one prescription. Its patient, site, companions and
                    // questions are nested under "PatientDORVEFEN", and its lines are under
                    // "DetailOrdonnance".
                    foreach (var patientDORVEFEN in patientDDPs)
                    {
                        // Recuperation des info
                        JObject jpatientDORVEFEN = (JObject)patientDORVEFEN;
                        JObject jPEMR = (JObject)jpatientDORVEFEN["PatientDORVEFEN"];
                        JObject jSite = (JObject)jPEMR["Site"];

                        // Ajout  du Site
                        DynamicParameters parameters = new DynamicParameters();
                        // Each insert below adds a row only if its ID is missing. An existing
                        // site, patient or medicine is left as it is, so later server changes to
                        // those rows are not applied, unlike the upserts in SaveUserFromServeur.
                        parameters.Add("@ID", (int)jSite["ID"]);
                        parameters.Add("@CodeSite", jSite["CodeSite"] != null ? (string)jSite["CodeSite"] : null);
                        parameters.Add("@Nom", jSite["Nom"] != null ? (string)jSite["Nom"] : null);
                        if (jSite["Commune_Id"] != null)
                            parameters.Add("@Commune_Id", (int)jSite["Commune_Id"]);
                        else
                            parameters.Add("@Commune_Id", null);
                        // Reference rows are inserted before the rows that point to them (Site,
                        // then PatientEMR, then PatientDORVEFEN, then Ordonnance; CategorieMedicament,
                        // then Medicament, then DetailOrdonnance). Keep this order if foreign keys
                        // are enforced.
                        string sqlstatement = "INSERT INTO Site (ID, CodeSite, Nom, Commune_Id) SELECT @ID, @CodeSite, @Nom, @Commune_Id WHERE NOT EXISTS (SELECT ID FROM Site WHERE ID=@ID)";
                        cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                        // Ajout du PatientEMR
                        parameters = new DynamicParameters();
                        parameters.Add("@ID", (int)jPEMR["ID"]);
                        parameters.Add("@EMR_Id", jPEMR["EMR_ID"] != null ? (string)jPEMR["EMR_ID"] : null);
                        parameters.Add("@CodeSt", jPEMR["CodeST"] != null ? (string)jPEMR["CodeST"] : null);
                        // Nom and Prenom are cast without a presence check; an absent key gives
                        // null.
                        parameters.Add("@Nom", (string)jPEMR["Nom"]);
                        parameters.Add("@Prenom", (string)jPEMR["Prenom"]);
                        if (jPEMR["CommuneResidence_Id"] != null)
                            parameters.Add("@CommuneResidence_Id", (int)jPEMR["CommuneResidence_Id"]);
                        else
                            parameters.Add("@CommuneResidence_Id", null);
                        if (jPEMR["Site_Id"] != null)
                            parameters.Add("@Site_Id", (int)jPEMR["Site_Id"]);
                        else
                            parameters.Add("@Site_Id", null);
                        // The string cast already gives null for an absent key, so the conditional
                        // yields the same value either way.
                        parameters.Add("@Telephone", (string)jPEMR["Telephone"] != null ? (string)jPEMR["Telephone"] : null);
                        parameters.Add("@PrenomMere", (string)jPEMR["PrenomMere"] != null ? (string)jPEMR["PrenomMere"] : null);
                        // A missing or null last visit is stored as null.
                        string derniereVisiteTexte = (string)jPEMR["DerniereVisite"];
                        if (derniereVisiteTexte != null)
                        {
                            double DerniereVisite;
                            // Only the first 10 characters are kept, so any time part is dropped,
                            // and slashes become hyphens ("2021/03/15 08:00" becomes
                            // "2021-03-15"). A shorter value is read whole.
                            DateTime dt = DateTime.Parse(derniereVisiteTexte.Substring(0, Math.Min(10, derniereVisiteTexte.Length)).Replace("/","-"));
                            // ToOADate counts days from 1899-12-30, whose Julian day is 2415018.5,
                            // so the sum is a Julian day number that SQLite's date() reads back.
                            // Example: 2021-03-15 gives OADate 44270 and is stored as 2459288.5.
                            DerniereVisite = dt.ToOADate() + 2415018.500000000000;
                            parameters.Add("@DerniereVisite", DerniereVisite);
                        }
                        else
                            parameters.Add("@DerniereVisite", null);
                        sqlstatement = "INSERT INTO PatientEMR (ID, EMR_Id, CodeSt, Nom, Prenom, CommuneResidence_Id, Site_Id, PrenomMere, Telephone, DerniereVisite) " +
                            "SELECT @ID, @EMR_Id, @CodeSt, @Nom, @Prenom, @CommuneResidence_Id, @Site_Id, @PrenomMere, @Telephone, @DerniereVisite WHERE NOT EXISTS (SELECT ID FROM PatientEMR WHERE ID=@ID)";
                        cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                        // Ajout du PatientDORVEFEN
                        parameters = new DynamicParameters();
                        // PatientDORVEFEN reuses the PatientEMR ID, and the read queries depend on this
                        // when they join on pe.ID = p.ID.
                        parameters.Add("@ID", (int)jPEMR["ID"]);
                        parameters.Add("@EMR_Id", jPEMR["EMR_ID"] != null ? (string)jPEMR["EMR_ID"] : null);
                        // DORVEFEN_Id is cast without a presence check, so an element without it
                        // throws and the whole import is rolled back.
                        parameters.Add("@DORVEFEN_Id", (int)jPEMR["DORVEFEN_Id"]);
                        // Date_EnrollementDORVEFEN is stored as the text received, unlike
                        // DerniereVisite, which is converted to a Julian day.
                        var dateEnrollement = (string)jPEMR["Date_EnrollementDORVEFEN"];
                        parameters.Add("@Date_EnrollementDORVEFEN", dateEnrollement);
                        if (jPEMR["Flag_EmpreinteDORVEFEN"] != null)
                            parameters.Add("@Flag_EmpreinteDORVEFEN", (int)jPEMR["Flag_EmpreinteDORVEFEN"]);
                        else
                            parameters.Add("@Flag_EmpreinteDORVEFEN", null);
                        if (jPEMR["Flag_SmartCardDORVEFEN"] != null)
                            parameters.Add("@Flag_SmartCardDORVEFEN", (int)jPEMR["Flag_SmartCardDORVEFEN"]);
                        else
                            parameters.Add("@Flag_SmartCardDORVEFEN", null);
                        parameters.Add("@SmartCardTag", jPEMR["SmartCardTag"] != null ? (string)jPEMR["SmartCardTag"] : null);
                        if (jPEMR["Statut_Id"] != null)
                            parameters.Add("@Statut_Id", (int)jPEMR["Statut_Id"]);
                        else
                            parameters.Add("@Statut_Id", null);
                        sqlstatement = "INSERT INTO PatientDORVEFEN (ID, EMR_Id, DORVEFEN_Id, Date_EnrollementDORVEFEN, Flag_EmpreinteDORVEFEN, Flag_SmartCardDORVEFEN, SmartCardTag, Statut_Id) " +
                            "SELECT @ID, @EMR_Id, @DORVEFEN_Id, @Date_EnrollementDORVEFEN, @Flag_EmpreinteDORVEFEN, @Flag_SmartCardDORVEFEN, @SmartCardTag, @Statut_Id " +
                            " WHERE NOT EXISTS (SELECT ID FROM PatientDORVEFEN WHERE ID=@ID)";
                        cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                        // Ajout Des accompagnateurs
                        if (jPEMR.ContainsKey("Accompagnateur"))
                        {
                            var lstAccompagnateurs = (JArray)jPEMR["Accompagnateur"];
                            foreach (var accompagnateur in lstAccompagnateurs)
                            {
                                parameters = new DynamicParameters();
                                // The companion's ID becomes both the Personne ID and the
                                // Accompagnateur.Personne_ID link.
                                parameters.Add("@ID", (int)accompagnateur["ID"]);
                                parameters.Add("@Nom", accompagnateur["Nom"] != null ? (string)accompagnateur["Nom"] : null);
                                parameters.Add("@Prenom", accompagnateur["Prenom"] != null ? (string)accompagnateur["Prenom"] : null);
                                parameters.Add("@Telephone", accompagnateur["Telephone"] != null ? (string)accompagnateur["Telephone"] : null);
                                parameters.Add("@Sexe", accompagnateur["Sexe"] != null ? (string)accompagnateur["Sexe"] : null);
                                sqlstatement = "INSERT INTO Personne (ID, Nom, Prenom, Telephone, Sexe) " +
                                "SELECT @ID, @Nom, @Prenom, @Telephone, @Sexe " +
                                " WHERE NOT EXISTS (SELECT ID FROM Personne WHERE ID=@ID)";
                                cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                                parameters = new DynamicParameters();
                                parameters.Add("@ID", (int)accompagnateur["ID"]);
                                parameters.Add("@PatientDORVEFEN_ID", (int)accompagnateur["PatientDORVEFEN_ID"]);
                                sqlstatement = "INSERT INTO Accompagnateur (Personne_ID, PatientDORVEFEN_ID) " +
                                "SELECT @ID, @PatientDORVEFEN_ID " +
                                " WHERE NOT EXISTS (SELECT Personne_ID FROM Accompagnateur WHERE Personne_ID=@ID)";
                                cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);
                            }
                        }
                        // Ajout des questions
                        if (jPEMR.ContainsKey("PatientQuestions"))
                        {
                            var patientQuestions = (JArray)jPEMR["PatientQuestions"];

                            foreach (var patientQuestion in patientQuestions)
                            {
                                // Each answer carries its Question object. The question is
                                // inserted first so that PatientQuestions.Question_Id points to an
                                // existing row.
                                var QUESTION = patientQuestion["QUESTION"];
                                parameters = new DynamicParameters();
                                parameters.Add("@ID", (int)QUESTION["ID"]);
                                parameters.Add("@Libelle", (string)QUESTION["Libelle"]);
                                sqlstatement = "INSERT INTO Question (ID, Libelle) " +
                                "SELECT @ID, @Libelle " +
                                "WHERE NOT EXISTS (SELECT ID FROM Question WHERE ID=@ID)";
                                cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                                parameters = new DynamicParameters();
                                parameters.Add("@ID", (int)patientQuestion["ID"]);
                                parameters.Add("@PatientDORVEFEN_Id", (int)patientQuestion["PatientDORVEFEN_Id"]);
                                parameters.Add("@Question_Id", (int)patientQuestion["Question_Id"]);
                                parameters.Add("@Reponse", (string)patientQuestion["Reponse"]);
                                sqlstatement = "INSERT INTO PatientQuestions (ID, PatientDORVEFEN_Id,Question_Id,Reponse) " +
                                "SELECT @ID, @PatientDORVEFEN_Id,@Question_Id,@Reponse " +
                                "WHERE NOT EXISTS (SELECT ID FROM PatientQuestions WHERE ID=@ID)";
                                cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);
                            }
                        }
                        // Parse les ordonnances associé
                        parameters = new DynamicParameters();
                        // The prescription fields sit at the element's top level, not under
                        // "PatientDORVEFEN".
                        parameters.Add("@ID", (int)jpatientDORVEFEN["ID"]);
                        parameters.Add("@EMR_Id", (string)jpatientDORVEFEN["EMR_ID"]);
                        parameters.Add("@DORVEFEN_Id", (int)jpatientDORVEFEN["DORVEFEN_ID"]);
                        // DateIssued is stored as the received text, like
                        // Date_EnrollementDORVEFEN.
                        parameters.Add("@DateIssued", (string)jpatientDORVEFEN["DateIssued"]);
                        parameters.Add("@Duree", (int)jpatientDORVEFEN["Duree"]);
                        parameters.Add("@Patient_ID", (int)jpatientDORVEFEN["Patient_ID"]);
                        parameters.Add("@TypeOrdonnance_ID", (int)jpatientDORVEFEN["TypeOrdonnance_ID"]);
                        parameters.Add("@Statut_Id", (int)jpatientDORVEFEN["Statut_ID"]);
                        sqlstatement = "INSERT INTO Ordonnance(ID, EMR_Id, DORVEFEN_Id, DateIssued, Duree, Patient_ID, TypeOrdonnance_ID, Statut_Id) " +
                            "SELECT @ID, @EMR_Id, @DORVEFEN_Id, @DateIssued, @Duree, @Patient_ID, @TypeOrdonnance_ID, @Statut_Id " +
                            "WHERE NOT EXISTS (SELECT ID FROM Ordonnance WHERE ID=@ID)";
                        cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                        // Parse les détails ordonnances associé
                        foreach (var detailOrdonnance in (JArray)jpatientDORVEFEN["DetailOrdonnance"])
                        {
                            // Parse Medicament
                            var medicament = detailOrdonnance["Medicament"];


                            // Parse Categorie
                            parameters = new DynamicParameters();
                            // The category ID and name are read from the medicine object, and the
                            // category is inserted before the medicine that refers to it.
                            parameters.Add("@ID", (int)medicament["Categorie_Id"]);
                            parameters.Add("@NomCategorie", (string)medicament["NomCategorie"]);
                            sqlstatement = "INSERT INTO CategorieMedicament (ID, NomCategorie) " +
                                "SELECT @ID, @NomCategorie " +
                                "WHERE NOT EXISTS (SELECT ID FROM CategorieMedicament WHERE ID=@ID)";
                            cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                            // Insert Medicament if not exists
                            parameters = new DynamicParameters();
                            parameters.Add("@ID", (int)medicament["ID"]);
                            parameters.Add("@Nom", (string)medicament["Nom"]);
                            parameters.Add("@NomAbrege", (string)medicament["NomAbrege"]);
                            parameters.Add("@Dosage", (string)medicament["Dosage"]);
                            parameters.Add("@Categorie_Id", (int)medicament["Categorie_Id"]);
                            sqlstatement = "INSERT INTO Medicament (ID, Nom, NomAbrege, Dosage, Categorie_Id) " +
                                "SELECT @ID, @Nom, @NomAbrege, @Dosage, @Categorie_Id " +
                                "WHERE NOT EXISTS (SELECT ID FROM Medicament WHERE ID=@ID)";
                            cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                            // Insert DetailOrdonnance if not exists
                            parameters = new DynamicParameters();
                            parameters.Add("@ID", (int)detailOrdonnance["ID"]);
                            parameters.Add("@Ordonnance_Id", (int)detailOrdonnance["Ordonnance_Id"]);
                            parameters.Add("@Medicament_Id", (int)detailOrdonnance["Medicament_Id"]);
                            parameters.Add("@Posologie", (string)detailOrdonnance["Posologie"]);

                            // An absent quantity is stored as NULL.
                            if (detailOrdonnance["QteCommande"] != null)
                                parameters.Add("@QteCommande", (int)detailOrdonnance["QteCommande"]);
                            else
                                parameters.Add("@QteCommande", null);
                            sqlstatement = "INSERT INTO DetailOrdonnance (ID, Ordonnance_Id, Medicament_Id, Medicament_Id, Posologie, QteCommande) " +
                                "SELECT @ID, @Ordonnance_Id, @Medicament_Id, @Medicament_Id, @Posologie, @QteCommande " +
                                "WHERE NOT EXISTS (SELECT ID FROM DetailOrdonnance WHERE ID=@ID)";
                            cnn.Execute(sqlstatement, parameters, transaction, commandType: CommandType.Text);

                        }
                    }
                    // Nothing is visible to other connections until this commit.
                    transaction.Commit();
                }
                cnn.Close();
            }
        }

        public string DataToSyncVersServeur()
        {
            // Builds the whole export in SQLite as one JSON string. It holds one object per
            // prescription with FlagSync = 1, each with its lines under ListeDetailsDispenses.
            // SaveDispense and UpdateStatutOrdonnance set that flag.
            string sqlstatement = "SELECT json_group_array(json_object('ID', ID,'DORVEFEN_ID',DORVEFEN_ID,'DateIssued',date(DateIssued), 'TypeIdentification_ID',TypeIdentification_ID," +
                                    "'TypeOrdonnance_ID',TypeOrdonnance_ID,'Statut_ID',Statut_ID, 'DateLivraison',DateLivraison,'ModifBy',ModifBy,'DateModif',date(DateModif)," +
                                    "'ListeDetailsDispenses', (Select json_group_array(json_object('ID', ID, 'Ordonnance_Id', Ordonnance_Id, 'QteLivree', QteLivree, 'ModifBy', ModifBy, 'DateModif', date(DateModif))) FROM DetailOrdonnance D WHERE O.ID = D.Ordonnance_Id) ))" +
                                    "AS Ordonnance FROM(SELECT * FROM ordonnance  WHERE FlagSync = 1) O;";
            string Ordonnance = this.SelectData<string, dynamic>(sqlstatement, null);
            return Ordonnance;
        }


        public void FinaliserSyncToServer()
        {

            // Clears the flag on every prescription, so the export must have been sent before this
            // call.
            string sqlstatement = "update ordonnance set FlagSync=0";
            // Run through SelectData; the update returns no rows, so the result is the default 0
            // and is discarded.
            this.SelectData<int, dynamic>(sqlstatement, null);
        }
        public void SaveParametre(string ID, string Value)
        {
            // Upsert keyed by ID: writing an existing ID replaces its stored Value.
            string sqlstatement="INSERT INTO Parametre (ID,Value) Values(@ID,@Value) ON CONFLICT (ID) DO UPDATE SET Value=excluded.Value";
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {
                cnn.Execute(sqlstatement, new { ID, Value }, null, null, CommandType.Text);
            }
        }
        public string SearchParametre(string ID)
        {
            string sqlstatement = "SELECT Value From Parametre WHERE Id=@ID";
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {
                // QuerySingle throws when no row has this ID, or when more than one does, unlike
                // SelectData, which would return null.
                return cnn.QuerySingle <string>(sqlstatement, new { ID = ID }, null, null, CommandType.Text );
            }
        }

        /*----Paquet implementation------*/
        public List<OrdonnanceModel> Paquet_SearchByStatutByDORVEFEN(int StatutPaquet_ID, int DORVEFEN_ID)
        {
            // Passes true, so the name is run as a stored procedure, with the package status and
            // DORVEFEN as parameters.
            return this.LoadData<OrdonnanceModel, dynamic>("dbo.PS_Ordonnance_SelectByStatutPaquetByDORVEFEN", new { StatutPaquet_ID = StatutPaquet_ID, DORVEFEN_ID = DORVEFEN_ID }, true);
        }
        public PaquetMedicamentModel Paquet_SearchByCodeBarre(string CodeBarre)
        {
            string sqlstatement = "SELECT CodeBarre, Ordonnance_ID, Site_ID, Statut_ID, EstLivreDORVEFEN FROM PaquetMedicament WHERE CodeBarre = @CodeBarre";

            // Null when no package has this barcode.
            PaquetMedicamentModel paquetMedicament = this.SelectData<PaquetMedicamentModel, dynamic>(sqlstatement, new { CodeBarre = CodeBarre });
            return paquetMedicament;
        }
        public List<PaquetMedicamentModel> Paquet_ListByStatut(int Statut_ID)
        {
            string sqlstatement = "SELECT CodeBarre, Ordonnance_ID, Site_ID, Statut_ID, EstLivreDORVEFEN FROM PaquetMedicament Where Statut_ID=@Statut_ID";
            // Every package in the given status, in no set order.
            return this.LoadData<PaquetMedicamentModel, dynamic>(sqlstatement, new { Statut_ID = Statut_ID });
        }


        public virtual PaquetMedicamentModel ReadPaquet(string codeBarre)
        {
            // Virtual, so a derived class can replace this lookup.
            return this.SelectData<PaquetMedicamentModel, dynamic>("dbo.PS_PaquetMedicament_SelectByCodeBarre", new { codeBarre = codeBarre }, true);
        }

        public PaquetMedicamentModel InsertPaquetMedicament(PaquetMedicamentModel paquet, string Createdby)
        {
            using (IDbConnection connection = new SqliteConnection(ConnectionString))
            {
                // RETURNING gives back the inserted row, and the method returns that new object
                // instead of the one passed in.
                paquet = connection.QuerySingle<PaquetMedicamentModel>("INSERT INTO PaquetMedicament (CodeBarre, Ordonnance_ID, Statut_ID, EstLivreDORVEFEN, Site_ID, Commentaire) " +
                   "VALUES (@CodeBarre, @Ordonnance_ID, @Statut_ID, @EstLivreDORVEFEN, @Site_ID, @Commentaire) RETURNING CodeBarre, Ordonnance_ID, Site_ID, Statut_ID, EstLivreDORVEFEN, Commentaire",
                   new { paquet.CodeBarre, paquet.Ordonnance_ID, paquet.Statut_ID, paquet.EstLivreDORVEFEN, paquet.Site_ID, paquet.Commentaire, Createdby = Createdby }, null, null, CommandType.Text);
            }
            return paquet;
        }
        public PaquetMedicamentModel UpdatePaquetMedicament(PaquetMedicamentModel paquet, string Createdby)
        {
            // QuerySingle throws when no package has this barcode, since RETURNING then yields no
            // row.
            using (IDbConnection connection = new SqliteConnection(ConnectionString))
            {
                // The barcode on the model is replaced by the value the update returns.
                paquet.CodeBarre = connection.QuerySingle<string>("UPDATE PaquetMedicament SET Ordonnance_ID = @Ordonnance_ID, Statut_ID = @Statut_ID, EstLivreDORVEFEN = @EstLivreDORVEFEN, Site_ID = @Site_ID, Commentaire = @Commentaire " +
                    "WHERE CodeBarre = @CodeBarre RETURNING CodeBarre", new { paquet.CodeBarre, paquet.Ordonnance_ID, paquet.Statut_ID, paquet.EstLivreDORVEFEN, paquet.Site_ID, paquet.Commentaire, Createdby = Createdby }, null, null, CommandType.Text);
            }
            return paquet;
        }

        public virtual PaquetMedicamentModel PaquetMedicament_SearchByOrdonnance(long ordonnanceID)
        {
            // Virtual, like ReadPaquet, so a derived class can replace the lookup by prescription.
            return this.SelectData<PaquetMedicamentModel, dynamic>("dbo.PS_PaquetMedicament_SelectByOrdonnaceID", new { ordonnanceID = ordonnanceID }, true);
        }
        public List<OrdonnanceModel> Paquet_SearchByStatutBySite(int StatutPaquet_ID, int Site_ID)
        {
            return this.LoadData<OrdonnanceModel, dynamic>("dbo.PS_Ordonnance_SelectByStatutPaquet", new { StatutPaquet_ID = StatutPaquet_ID, Site_ID = Site_ID }, true);
        }
        public List<OrdonnanceModel> Ordonnance_ListAllAPreparerPaquetBySite(int Site_ID)
        {
            return this.LoadData<OrdonnanceModel, dynamic>("dbo.PS_Ordonnance_ListAllAPreparerPaquetBySite", new { Site_ID = Site_ID }, true);
        }
        public RegimeModel Regime_SearchByID(long ID)
        {
            return this.SelectData<RegimeModel, dynamic>("dbo.PS_Regime_SelectByID", new { ID = ID }, true);
        }
        public Dictionary<String, int> DispenseEffectueeParMois(int annee)
        {
            // Groups deliveries by the two-digit month text from strftime('%m'), such as "03" for
            // March, and sorts them by it.
            string ss = "select strftime('%m',date(DateLivraison)) as mois, count(*) as quantite " +
                "From ordonnance WHERE strftime('%Y',date(DateLivraison))> @annee and Statut_Id = 1 group by strftime('%m', date(DateLivraison)) " +
                "order by strftime('%m', date(DateLivraison)) ";
            using (IDbConnection cnn = new SqliteConnection(ConnectionString))
            {
                // The dictionary is keyed by the month text. ToDictionary would throw on a
                // repeated key, but GROUP BY returns each month only once.
                return cnn.Query(ss, new { annee = annee }, null, true, null, CommandType.Text)
                    .ToDictionary(row => (string)row.mois, row => (int)row.quantite);
            }

        }
        /// <summary>
        /// Method SearchStatutOrdonnanceById
        /// </summary>
        public StatutOrdonnanceModel SearchStatutOrdonnanceById(long ID)
        {
            string sqlstatement;
            sqlstatement = "SELECT [ID],[StatutOrdonnance] FROM[dbo].[StatutOrdonnance] WHERE[ID] = @ID";
            // Null when no status row has this ID.
            StatutOrdonnanceModel StatutOrdonnance = this.SelectData<StatutOrdonnanceModel, dynamic>(sqlstatement, new { ID = ID });
            return StatutOrdonnance;
        }

        /// <summary>
        /// Method SearchSiteByCodeSite
        /// </summary>
        /// <returns>Site Model</returns>
        public SiteModel SearchSiteByCodeSite(string CodeSite)
        {
            string sqlstatement;
            sqlstatement = "SELECT " +
                " ID,  Nom,  CodeSite,   Commune_Id " +
                "FROM[dbo].[Site] " +
                "WHERE[CodeSite] = @CodeSite";
            // Null when no site has this code.
            SiteModel site = this.SelectData<SiteModel, dynamic>(sqlstatement, new { CodeSite = CodeSite });
            return site;
        }
    }
}
