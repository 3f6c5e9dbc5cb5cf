using System;
using System.Collections.Generic;
using System.Transactions;
using Dapper;
using Microsoft.Data.Sqlite;
using System.Data.SqlClient;
using DorroVio.Model;
using DorroVio.Model.Security;

namespace DorroVio.DataAccess
{
    /// <summary>
    /// Data contract shared by every backend listed in Enum_DbType; an implementation must provide
    /// every member, so adding one here breaks each backend until it is implemented.
    /// </summary>
    public interface IDataConnection
    {

        #region SUMMARY STATISTICS SECTION

        /// <summary>
        /// Compter les ordonnances par statut pour un DORVEFEN
        /// </summary>
        /// <param name="Id_DORVEFEN"></param>
        /// <returns></returns>
        List<SiteModel> CountOrdonnanceByStatutBySite(long Id_DORVEFEN);
        /// <summary>
        /// Recuperer le resume des ordonnances par site
        /// </summary>
        /// <param name="Id_DORVEFEN"></param>
        /// <returns></returns>
        List<SiteModel> GetSummaryOrdonnanceBySite(int Id_DORVEFEN);
        #endregion

        #region GET METHOD
        /// <summary>
        /// Charger n'importe quelle donnee dans un liste
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="sqlstatement"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        List<T> LoadData<T, U>(string sqlstatement, U parameters,bool isStoredProcedure=false);
        /// <summary>
        /// Charger n'importe quelle donnee juste un element
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="sqlstatement"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        T SelectData<T, U>(string sqlstatement, U parameters, bool isStoredProcedure=false);

        /// <summary>
        /// Rechercher un Abonne par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        AbonnementModel SearchAbonnementById(long ID);



        /// <summary>
        /// Rechercher un Espace DORVEFEN par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        DORVEFENModel SearchDORVEFENById(int ID);

        /// <summary>
        /// Rechercher tout les espaces DORVEFEN
        /// </summary>
        /// <returns></returns>
        List<DORVEFENModel> SearchAllDORVEFEN();

        /// <summary>
        /// Rechercher Detail d'une ordonnance par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        DetailOrdonnanceModel SearchDetailOrdonnanceById(long ID);

        /// <summary>
        /// Rechercher  les details d'une ordonnance
        /// </summary>
        /// <param name="Id_Ordonnance"></param>
        /// <returns></returns>
        List<DetailOrdonnanceModel> SearchDetailOrdonnanceOrdonnance(long Id_Ordonnance);
   

        /// <summary>
        /// Rechercher un Medicament par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        MedicamentModel SearchMedicamentById(long ID);
        /// <summary>
        /// Rechercher le total des ordonnances par site , statut et par periode
        /// </summary>
        /// <param name="ID_Site"></param>
        /// <param name="Statut_Id"></param>
        /// <param name="DateDebut"></param>
        /// <param name="Datefin"></param>
        /// <returns></returns>
        long SearchNbreOrdonnanceByStatutBySiteByPeriode(long ID_Site, int Statut_Id, DateTime DateDebut, DateTime Datefin);


        /// <summary>
        /// Recuperer les informations sur les medicaments dispense en fonction du mois
        /// </summary>
        /// <param name="année"></param>
        /// <returns></returns>
        Dictionary<string, int> DispenseEffectueeParMois(int année);
       

        /// <summary>
        /// Rechercher une ordonnance par CodeSt
        /// </summary>
        /// <param name="st"></param>
        /// <param name="CodeSt"></param>
        /// <returns></returns>
        OrdonnanceModel SearchOrdonnanceByCodeSt(int st, string CodeSt, long Id_Site, long DORVEFEN_ID);

        /// <summary>
        /// Recherche les ordonnance qui n'ont jamais ete donnee au patient a partir de CodeST pour un Site
        /// </summary>
        /// <param name="st"></param>
        /// <param name="CodeSt"></param>
        /// <param name="Id_Site"></param>
        /// <param name="DORVEFEN_ID"></param>
        /// <returns></returns>
        OrdonnanceModel SearchOrdonnanceByCodeStSite(int st, string CodeSt, long Id_Site, long DORVEFEN_ID);


        /// <summary>
        /// Rechercher une ordonnance par SmartCardTag
        /// </summary>
        /// <param name="st"></param>
        /// <param name="SmartCardTag"></param>
        /// <returns></returns>
        OrdonnanceModel SearchOrdonnanceBySmartCard(int st, string SmartCardTag);
        /// <summary>
        /// Rechercher une Ordonnance par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        OrdonnanceModel SearchOrdonnanceById(long ID);
        /// <summary>
        /// Rechercher un tableau  d'ordonnance par le EMR_ID du Patient
        /// </summary>
        /// <param name="EMR_ID"></param>
        /// <returns></returns>
        List<OrdonnanceModel> SearchOrdonnanceByEMR_ID(string EMR_ID);



        /// <summary>
        /// Liste des patients Abonnes
        /// </summary>
        /// <param name="ID_Site"></param>
        /// <param name="mot_cle"></param>
        /// <returns></returns>
        List<PatientDORVEFENModel> SearchPatientAbonne(long ID_Site, string mot_cle);
        /// <summary>
        /// Rechercher un Patient DORVEFEN par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        PatientDORVEFENModel SearchPatientDORVEFENById(long ID);
        /// <summary>
        /// Rechercher une liste des patients dans un site
        /// </summary>
        /// <param name="IDSite"></param>
        /// <returns></returns>
        List<PatientDORVEFENModel> SearchPatientList(int IDSite, string Sexe, Boolean IsAbonne);

        /// <summary>
        /// Rechercher un patient dans le EMR par son ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        PatientEMRModel SearchPatientEMRById(long ID);

        /// <summary>
        /// Rechercher un patient dans le EMR par son EMR_ID
        /// </summary>
        /// <param name="EMR_ID"></param>
        /// <returns></returns>
        PatientEMRModel SearchPatientEMRByEMR_ID(string EMR_ID);

        /// <summary>
        /// Rechercher un patient par l'ordonnance
        /// </summary>
        /// <param name="Id_Ordonnance"></param>
        /// <returns></returns>
        PatientDORVEFENModel SearchPatientOrdonnance(long Id_Ordonnance);

        /// <summary>
        /// Rechercher les infos sur  le patient par le CodeST
        /// </summary>
        /// <param name="CodeST"></param>
        /// <returns></returns>
        PatientEMRModel SearchPatientEMRByCODEST(string CodeST);

        /// <summary>
        /// Rechercher les infos sur le patient par CodeST et Institution
        /// </summary>
        /// <param name="CodeST"></param>
        /// <param name="Institution"></param>
        /// <returns></returns>
        PatientEMRModel SearchPatientEMRByCODESTAndInstitution(string CodeST, string Institution);

        /// <summary>
        /// Rechercher les infos sur le patient par CodeST et CodeSite
        /// </summary>
        /// <param name="CodeST"></param>
        /// <param name="CodeSite"></param>
        /// <returns></returns>
        PatientEMRModel SearchPatientEMRByCODESTAndCodeSite(string CodeST, string CodeSite);

        /// <summary>
        /// Rechercher les infos sur le patient par SmartCode
        /// </summary>
        /// <param name="SmartCardTag"></param>
        /// <returns></returns>
        PatientEMRModel SearchPatientEMRBySmartCode(string SmartCardTag);

        /// <summary>
        /// Rechercher un Site par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        SiteModel SearchSiteById(long ID);

        /// <summary>
        /// Rechercher un Ste dans le EMR via CodeSite
        /// </summary>
        /// <param name="CodeSite"></param>
        /// <returns></returns>
        SiteModel SearchSiteByCodeSite(string CodeSite);
        /// <summary>
        /// Rechercher un site par DORVEFEN
        /// </summary>
        /// <param name="Id_DORVEFEN"></param>
        /// <returns></returns>
        List<SiteModel> SearchSiteByDORVEFEN(long Id_DORVEFEN);

        /// <summary>
        /// Rechercher un site par rapport a un patient
        /// </summary>
        /// <param name="ID_PatientEMR"></param>
        /// <returns></returns>
        SiteModel SearchSiteByPatient(long ID_PatientEMR);

        /// <summary>
        /// Rechercher un site par rapport a un DORVEFEN
        /// </summary>
        /// <param name="ID_DORVEFEN"></param>
        /// <returns></returns>
        SiteModel SearchSiteOrdonnance(long ID_DORVEFEN);

        /// <summary>
        /// Rechercher tout les Site dans le EMR
        /// </summary>
        /// <returns></returns>
        List<SiteModel> SearchAllSite();

        /// <summary>
        /// Rechercher un Statut de la Visite du Patient
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        StatutVisiteModel SearchStatutVisiteById(long ID);

        /// <summary>
        /// Rechercher un Statut du Statut de la VIH
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        StatutVIHModel SearchStatutVIHById(long ID);
        /// <summary>
        /// Rechercher un Statut de la cond de marital
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        StatutMaritalModel SearchStatutMaritalById(long ID);

        

        /// <summary>
        /// Rechercher une visite par le ID du EMR  du patient (ex PatientEMR.ID)
        /// </summary>
        /// <param name="EMR_ID"></param>
        /// <returns></returns>
        List<VisiteModel> SearchVisiteByEMR_ID(string EMR_ID);

        /// <summary>
        /// Compter les visites par le ID du EMR du patient
        /// </summary>
        /// <param name="EMR_ID"></param>
        /// <returns></returns>
        int Visite_CountByEMRID(string EMR_ID);
        
        /// <summary>
        /// Rechercher une visite par le ID de la visite
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        VisiteModel SearchVisiteById(long ID);

        /// <summary>
        /// Recherher un test par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        TestModel SearchTestById(long ID);

        /// <summary>
        /// Recherher un test par EMR_ID du patient
        /// </summary>
        /// <param name="EMR_ID"></param>
        /// <returns></returns>
        List<TestModel> SearchTestByEMR_ID(string EMR_ID);

        /// <summary>
        /// Rechercher un Type de Visite par un ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        TypeVisiteModel SearchTypeVisiteById(int ID);

        /// <summary>
        /// Rechercher un Statut Ordonnance par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        StatutOrdonnanceModel SearchStatutOrdonnanceById(long ID);

        /// <summary>
        /// Rechercher un Type de Test par ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        TypeTestModel SearchTypeTestById(long ID);
        #endregion

        #region SAVE METHOD

        /// <summary>
        /// Counterpart of LoadData and SelectData for writes; when isStoredProcedure is false,
        /// sqlstatement is taken as plain SQL text, and parameters supply the named values it
        /// refers to.
        /// </summary>
        void SaveData<T>(string sqlstatement, T parameters, bool isStoredProcedure=false);

        #endregion
        #region SECURITY
        //**********Security
        UserModel VerifyUser(string UserID, string password,UserModel pUser=null);
        /// <summary>
        /// Overload keyed by numeric user id; the other overload checks a login name and password
        /// and may take an existing user as pUser.
        /// </summary>
        UserModel VerifyUser(long UserID);
        /// <summary>
        /// createdBy records who made the change, in the same way as Createdby on the dispense and
        /// packet methods.
        /// </summary>
        void SaveUser(UserModel user, string createdBy);

        GroupModel SearchGroupById(long ID);
        List<GroupModel> SearchGroup();

        ObjectModel SearchObjectById(long ID);
        RightModel SearchRightById(long ID);
        /// <summary>
        /// _grpUser is a group id, so rights are checked per group rather than per user.
        /// </summary>
        string VerifyRightOnObject(string ObjectRequested, long _grpUser);
        /// <summary>
        /// Returns an int rather than a model, unlike ChangePassword, which returns a string.
        /// </summary>
        int UpdatePassword(UserModel user, string password);
        /// <summary>
        /// valConn is the connected state to store for the user.
        /// </summary>
        Boolean SetConnectedStatus(UserModel user, Boolean valConn);
        /// <summary>
        /// Takes the old password and the new one twice, so the new value can be checked against
        /// its confirmation.
        /// </summary>
        string ChangePassword(UserModel user, string oldPassword, string newPassword, string confirmPassword);

        List<UserModel> ListALLUser();

        /// <summary>
        /// critere narrows the users returned within the group.
        /// </summary>
        List<UserModel> ListUserByGroup(long groupID, string critere);
        /// <summary>
        /// valConn here is the active flag to store for the user id, not a connection state.
        /// </summary>
        Boolean SetUserActifYN(long id, Boolean valConn);
        #endregion

        #region RESTCONNEXION
        /// <summary>
        /// Returns the token as a string for the given user id.
        /// </summary>
        string GetAccessToken(string User_ID);
        #endregion

        /// <summary>
        /// Writes the status held in the given prescription model.
        /// </summary>
        void UpdateStatutOrdonnance(OrdonnanceModel ordonnance);
        /// <summary>
        /// Createdby records who performed the dispense.
        /// </summary>
        void SaveDispense(DispenseModel dispense, string Createdby);
        DispenseModel SearchDispenseById(long ID);
        List<AccompagnateurModel> Accompagnateur_SearchALLByPatient(long PatientDORVEFEN_Id);
        List<PatientQuestionsModel> PatientQuestions_SearchALLByPatientId(long PatientDORVEFEN_Id);
        QuestionModel Questions_SearchById(int ID);
        /// <summary>
        /// Takes the sync payload as one string.
        /// </summary>
        void SynchroniserData(string data);
        /// <summary>
        /// Returns the local data to send to the central server as one string.
        /// </summary>
        string DataToSyncVersServeur();
        /// <summary>
        /// Separate step from DataToSyncVersServeur, so building the outgoing data and finalising
        /// the sync run as two calls.
        /// </summary>
        void FinaliserSyncToServer();
        /// <summary>
        /// Takes a packet status id, so values follow Enum_StatutPaquetOrdonnance, yet returns
        /// prescriptions rather than packets.
        /// </summary>
        List<OrdonnanceModel> Paquet_SearchByStatutByDORVEFEN(int StatutPaquet_ID,int DORVEFEN_ID);
        /// <summary>
        /// Looks up one packet by its barcode.
        /// </summary>
        PaquetMedicamentModel Paquet_SearchByCodeBarre(string CodeBarre);
        /// <summary>
        /// Statut_ID takes the numbering of Enum_StatutPaquetOrdonnance.
        /// </summary>
        List<PaquetMedicamentModel> Paquet_ListByStatut(int Statut_ID);
        PaquetMedicamentModel ReadPaquet(string codeBarre);
        /// <summary>
        /// Returns a packet model rather than void, unlike SaveData.
        /// </summary>
        PaquetMedicamentModel InsertPaquetMedicament(PaquetMedicamentModel paquet,string Createdby);
        /// <summary>
        /// Returns a packet model; Createdby records who made the update.
        /// </summary>
        PaquetMedicamentModel UpdatePaquetMedicament(PaquetMedicamentModel paquet, string Createdby);
        /// <summary>
        /// Looks up the packet through its prescription id.
        /// </summary>
        PaquetMedicamentModel PaquetMedicament_SearchByOrdonnance(long ordonnanceID);
        /// <summary>
        /// Same as Paquet_SearchByStatutByDORVEFEN but scoped to a site instead of a DORVEFEN.
        /// </summary>
        List<OrdonnanceModel> Paquet_SearchByStatutBySite(int StatutPaquet_ID, int Site_ID);
        /// <summary>
        /// Lists prescriptions for one site, each returned as an OrdonnanceModel.
        /// </summary>
        List<OrdonnanceModel> Ordonnance_ListAllAPreparerPaquetBySite(int Site_ID);

        RegimeModel Regime_SearchByID(long ID);
    }


}
