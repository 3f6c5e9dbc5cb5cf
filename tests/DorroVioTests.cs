/*
 * Tests DorroVio's data layer on a local SQLite base through the static GlogalConfig.Connection.
 * Each base-using test starts with LocalBase.Create and relies on the base holding only what the
 * test puts in; for example, ListAllUsers gives one user. Data come in through SynchroniserData,
 * SaveUserFromServeur or raw inserts with LocalBase.Execute. The tests then check the models'
 * constructors and static methods and the connection's searches, with the expected numbers worked
 * out from those inserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorroVio;
using DorroVio.DataAccess;
using DorroVio.Model;
using DorroVio.Model.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every class that touches GlogalConfig.Connection is in this one collection, so xUnit runs
    /// them one after another and no test swaps the connection under another.
    /// </summary>
    [Collection("GlogalConfig")]
    public class SignInTests
    {
        [Fact]
        public void SignInFromServerDataWithGoodAndWrongPassword()
        {
            SqliteConnector local = LocalBase.Create();
            bool mustChangePassword;
            // The third argument asks for a user who must change the password; the out value
            // reports that flag back.
            UserModel stored = local.SaveUserFromServeur(LocalBase.SignInReply("pharmacien", "Secret-1", true), out mustChangePassword);
            Assert.True(mustChangePassword);
            Assert.Equal(12, stored.ID);
            // Saving the user also stores the DORVEFEN nested in the reply, found afterwards by
            // its id 7 with its code.
            Assert.Equal("DDP-007", GlogalConfig.Connection.SearchDORVEFENById(7).Code_DORVEFEN);

            UserModel user = new UserModel("pharmacien", "Secret-1");
            Assert.Equal(12, user.ID);
            Assert.Equal(7, user.DORVEFEN_Id);
            Assert.True(user.ActifYN);
            // The password check is case-sensitive, and a failed sign-in gives a model with ID 0
            // rather than null.
            Assert.Equal(0, new UserModel("pharmacien", "secret-1").ID);
        }

        [Fact]
        public void PasswordChangeAndItsRefusals()
        {
            LocalBase.Create();
            bool mustChangePassword;
            ((SqliteConnector)GlogalConfig.Connection).SaveUserFromServeur(LocalBase.SignInReply("pharmacien", "Ancien-1"), out mustChangePassword);
            UserModel user = new UserModel("pharmacien", "Ancien-1");

            // With the old, new and confirmation texts all equal, the "must differ" refusal is the
            // one returned.
            Assert.Equal("Nouveau Mot de Passe doit être différent de l'ancien Mot de Passe.",
                UserModel.ChangePassword(user, "Ancien-1", "Ancien-1", "Ancien-1"));
            Assert.Equal("L'ancien mot de Passe est incorrect.",
                UserModel.ChangePassword(user, "Autre", "Nouveau-2", "Nouveau-2"));
            Assert.Equal("Le nouveau mot de passe n'est pas identique à celui confirmer",
                UserModel.ChangePassword(user, "Ancien-1", "Nouveau-2", "Nouveau-3"));
            // None of the three refusals changed the stored password, so the old one still signs
            // in.
            Assert.Equal(12, new UserModel("pharmacien", "Ancien-1").ID);

            // An empty string means the change succeeded, after which the old password no longer
            // finds the user.
            Assert.Equal("", UserModel.ChangePassword(user, "Ancien-1", "Nouveau-2", "Nouveau-2"));
            Assert.Equal(0, new UserModel("pharmacien", "Ancien-1").ID);
            UserModel changed = new UserModel("pharmacien", "Nouveau-2");
            Assert.Equal(12, changed.ID);

            // UpdatePassword checks the password the model holds, then reports the rows changed.
            Assert.Equal(1, UserModel.UpdatePassword(changed, "Troisieme-3"));
            Assert.Equal(12, new UserModel("pharmacien", "Troisieme-3").ID);
            // After UpdatePassword the user is expected not to be flagged for a password change.
            Assert.False(new UserModel("pharmacien", "Troisieme-3").MustChangePassword);
            // A second update through the same model is refused with -1, which the test tells
            // apart from a count of changed rows.
            Assert.Equal(-1, UserModel.UpdatePassword(changed, "Quatrieme-4"));
        }

        [Fact]
        public void UserAdministration()
        {
            LocalBase.Create();
            // The password is given already hashed with Encrypteur.Encrypt, yet the sign-in below
            // uses the plain text, so the hash is stored as given and matched at sign-in.
            UserModel user = new UserModel { ID = 40, USER_ID = "agent", Nom = "Jean", Prenom = "Luc", Password = Encrypteur.Encrypt("Agent-1"), DORVEFEN_Id = 7, Group_ID = 4 };
            user.Save(user, "admin");
            // Save keeps the ID set on the model instead of assigning a new one.
            Assert.Equal(40, user.ID);
            Assert.Equal("agent", new UserModel(40).USER_ID);

            Assert.True(UserModel.SetConnectedStatus(user, true));
            Assert.True(new UserModel(40).ConnecterYN);
            // A null user gives false instead of an exception.
            Assert.False(UserModel.SetConnectedStatus(null, true));

            Assert.True(UserModel.SetUserActifYN(40, false));
            // A deactivated user still loads by name and password; only ActifYN reports the
            // change.
            Assert.False(new UserModel("agent", "Agent-1").ActifYN);
            Assert.Single(UserModel.ListAllUsers());
        }
    }

    [Collection("GlogalConfig")]
    public class RightsTests
    {
        [Fact]
        public void RightOfAGroupOnAnObject()
        {
            LocalBase.Create();
            // Given an array, Execute runs the statement once for each element: both groups, 2 and
            // 5, come back from SearchGroup below.
            LocalBase.Execute("INSERT INTO S_Group (Group_ID, GroupDesc, defaultPage) VALUES (@Id, @Desc, @Page)",
                new[] { new { Id = 2, Desc = "DORVEFEN local", Page = "Dispense" }, new { Id = 5, Desc = "Lecture", Page = "Accueil" } });
            LocalBase.Execute("INSERT INTO S_Objects (Object_ID, Object, ObjectDescription, ObjectType, fullPath) VALUES (@Id, @Name, @Desc, @Type, @Path)",
                new { Id = 3, Name = "frmDispense", Desc = "Dispense", Type = "Form", Path = "Dispense/frmDispense" });
            LocalBase.Execute("INSERT INTO S_Rights (Right_ID, Privilege) VALUES (@Id, @Privilege)", new { Id = 1, Privilege = "Modification" });
            LocalBase.Execute("INSERT INTO S_Object_Grp (Object_ID, Group_ID, Right_ID) VALUES (@Object, @Group, @Right)", new { Object = 3, Group = 2, Right = 1 });

            // VerifyRightOnObject gives the privilege name for a group linked to the object. It
            // gives null both for group 5, which has no link, and for an object name that is not
            // stored.
            Assert.Equal("Modification", ObjectModel.VerifyRightOnObject("frmDispense", 2));
            Assert.Null(ObjectModel.VerifyRightOnObject("frmDispense", 5));
            Assert.Null(ObjectModel.VerifyRightOnObject("frmAutre", 2));

            Assert.Equal("Dispense", new GroupModel(2).DefaultPage);
            // Group IDs are compared as long and sorted first, since the order SearchGroup returns
            // is not relied on.
            Assert.Equal(new long[] { 2, 5 }, GroupModel.SearchGroup().Select(g => g.ID).OrderBy(id => id));
            Assert.Equal("Dispense/frmDispense", new ObjectModel(3).FullPath);
            Assert.Equal("Modification", new RightModel(1).NomRight);
        }
    }

    [Collection("GlogalConfig")]
    public class PrescriptionTests
    {
        [Fact]
        public void SyncInThenFindPrescriptionByCodeStAndSmartCard()
        {
            LocalBase.Create();
            GlogalConfig.Connection.SynchroniserData(LocalBase.Prescriptions);

            // Status 1, code ST, 3 and DORVEFEN 7 find prescription 501; changing the third
            // argument to 4 finds nothing.
            OrdonnanceModel byCode = SiteModel.SearchOrdonnanceByCodeSt(1, "ST-1001", 3, 7);
            Assert.Equal(501, byCode.ID);
            Assert.Equal(new DateTime(2026, 11, 30), byCode.DateIssued);
            // Assert.Equal on sequences checks order, so the lines come back in order with
            // quantities 30 and 60.
            Assert.Equal(new[] { 30, 60 }, byCode.ListeDetails.Select(d => d.QteCommande));
            Assert.Null(SiteModel.SearchOrdonnanceByCodeSt(1, "ST-1001", 4, 7));

            OrdonnanceModel byCard = SiteModel.SearchOrdonnanceBySmartCard(1, "04A1B2C3D4");
            Assert.Equal(501, byCard.ID);
            Assert.Equal(new[] { 31, 45 }, byCard.ListeDetails.Select(d => d.Medicament_Id));
            Assert.Null(SiteModel.SearchOrdonnanceBySmartCard(1, "FFFFFFFF"));

            PatientDORVEFENModel patient = byCard.PatientDORVEFEN;
            Assert.Equal("ST-1001", patient.CodeST);
            Assert.Equal(new DateTime(2026, 11, 30), patient.DerniereVisite);
            Assert.Equal("Paul", patient.ListeAccompagnateurs.Single().Prenom);
            Assert.Equal("Oui", patient.ListeQuestions.Single().Reponse);
            // The patient of a prescription can also be fetched by prescription ID through the
            // connection.
            Assert.Equal("ST-1001", GlogalConfig.Connection.SearchPatientOrdonnance(501).CodeST);
        }

        [Fact]
        public void SyncInAcceptsAPatientWithoutLastVisit()
        {
            LocalBase.Create();
            // The last-visit date in the synchronised text is replaced by null. A patient without
            // a last visit is then expected to read back as DateTime.MinValue and to leave the
            // prescription searchable.
            GlogalConfig.Connection.SynchroniserData(LocalBase.Prescriptions.Replace("'2026/11/30 09:15'", "null"));
            Assert.Equal(DateTime.MinValue, GlogalConfig.Connection.SearchPatientEMRById(1001).DerniereVisite);
            Assert.Equal(501, SiteModel.SearchOrdonnanceByCodeSt(1, "ST-1001", 3, 7).ID);
        }

        [Fact]
        public void DispenseThenSyncOutThenFinalise()
        {
            LocalBase.Create();
            GlogalConfig.Connection.SynchroniserData(LocalBase.Prescriptions);
            // Data received from the server are not queued to be sent back, so the outgoing list
            // is empty.
            Assert.Equal("[]", GlogalConfig.Connection.DataToSyncVersServeur());
            Assert.Equal(1, DORVEFENModel.SummaryOrdonnanceBySite(7).Single().NbreOrdonnanceEnAttente);

            DispenseModel dispense = SiteModel.SearchOrdonnanceByCodeSt(1, "ST-1001", 3, 7).CreateDispense(DateTime.Today, "Livrée");
            dispense.Statut_ID = (int)Enum_StatutOrdonnance.DispenseTotalement;
            dispense.TypeIdentification_ID = (int)Enum_TypeIdentification.CodeST;
            // Only the second line changes, to 45 of its 60 ordered. The first keeps the QteLivree
            // that CreateDispense gave it, which the sent JSON shows as 30, its ordered quantity.
            dispense.ListeDetailsDispenses[1].QteLivree = 45;
            DispenseModel.LivrerDispense(dispense, "pharmacien");

            // Once dispensed, the prescription no longer matches the status-1 search, and the site
            // summary moves it from waiting to delivered.
            Assert.Null(SiteModel.SearchOrdonnanceByCodeSt(1, "ST-1001", 3, 7));
            SiteModel site = DORVEFENModel.SummaryOrdonnanceBySite(7).Single();
            Assert.Equal(0, site.NbreOrdonnanceEnAttente);
            Assert.Equal(1, site.NbreOrdonnanceLivre);

            JObject sent = (JObject)JArray.Parse(GlogalConfig.Connection.DataToSyncVersServeur()).Single();
            Assert.Equal(501, (int)sent["ID"]);
            Assert.Equal(3, (int)sent["Statut_ID"]);
            Assert.Equal(2, (int)sent["TypeOrdonnance_ID"]);
            // The delivery date sent is expected to be today's date in UTC, in yyyy-MM-dd form.
            Assert.Equal(DateTime.UtcNow.ToString("yyyy-MM-dd"), (string)sent["DateLivraison"]);
            Assert.Equal(new[] { 30, 45 }, sent["ListeDetailsDispenses"].Select(d => (int)d["QteLivree"]));

            // After finalising, the queue is empty again.
            GlogalConfig.Connection.FinaliserSyncToServer();
            Assert.Equal("[]", GlogalConfig.Connection.DataToSyncVersServeur());
        }

        [Fact]
        public void DispenseLineToJson()
        {
            LocalBase.Create();
            LocalBase.Execute("INSERT INTO Medicament (ID, Nom, NomAbrege, Dosage) VALUES (31, 'TLD', 'TLD', '300/300/50 mg')");
            // The JSON carries the ordered and delivered quantities. The concatenated text is
            // expected to be " - TLD": nothing before the separator, then the medicament inserted
            // above.
            JObject line = JObject.Parse(JsonConvert.SerializeObject(new DetailDispenseModel(7001, 31, "1 cp/j", 30, 25, 30)));
            Assert.Equal(30, (int)line["QteCommande"]);
            Assert.Equal(25, (int)line["QteLivree"]);
            Assert.Equal(" - TLD", (string)line["ConcatDateIssuedOrdonnanceWithMedicament"]);
        }

        [Fact]
        public void SummaryCountsThePrescriptionsOfEachSite()
        {
            LocalBase.Create();
            LocalBase.Execute("INSERT INTO Site (ID, CodeSite, Nom) VALUES (@ID, @Code, @Nom)", new[] { new { ID = 3, Code = "S-003", Nom = "Delmas" }, new { ID = 8, Code = "S-008", Nom = "Carrefour" } });
            // Each prescription counts toward its patient's site. Site 3 has patient 1 with one
            // status-1 prescription; site 8 has patient 2 with two of status 1 and one of status
            // 3.
            LocalBase.Execute("INSERT INTO PatientEMR (ID, Site_Id) VALUES (@ID, @Site)", new[] { new { ID = 1, Site = 3 }, new { ID = 2, Site = 8 } });
            LocalBase.Execute("INSERT INTO PatientDORVEFEN (ID, DORVEFEN_Id) VALUES (@ID, 7)", new[] { new { ID = 1 }, new { ID = 2 } });
            LocalBase.Execute("INSERT INTO Ordonnance (ID, Patient_ID, Statut_ID, TypeOrdonnance_ID) VALUES (@ID, @Patient, @Statut, @Type)", new[]
            {
                new { ID = 1, Patient = 1, Statut = 1, Type = 1 },
                new { ID = 2, Patient = 2, Statut = 1, Type = 1 },
                new { ID = 3, Patient = 2, Statut = 1, Type = 1 },
                new { ID = 4, Patient = 2, Statut = 3, Type = 2 }
            });

            // ToDictionary throws on a repeated key, so this also checks that the summary gives
            // one SiteModel per site.
            Dictionary<int, SiteModel> sites = DORVEFENModel.SummaryOrdonnanceBySite(7).ToDictionary(s => s.ID);
            // Worked from the inserts: site 3 has 1 waiting and 0 delivered, and site 8 has 2
            // waiting and 1 delivered.
            Assert.Equal(1, sites[3].NbreOrdonnanceEnAttente);
            Assert.Equal(0, sites[3].NbreOrdonnanceLivre);
            Assert.Equal(2, sites[8].NbreOrdonnanceEnAttente);
            Assert.Equal(1, sites[8].NbreOrdonnanceLivre);
        }

        [Fact]
        public void DispenseLoadedByIdKeepsItsIdAndDeliveryDate()
        {
            LocalBase.Create();
            LocalBase.Execute("INSERT INTO Ordonnance (ID, DORVEFEN_ID, Patient_ID, Statut_ID, DateLivraison) VALUES (@ID, 7, 1001, 3, @Date)",
                new { ID = 502, Date = "2026-12-01" });
            LocalBase.Execute("INSERT INTO DetailOrdonnance (ID, Ordonnance_Id, Medicament_Id, QteCommande, QteLivree) VALUES (@ID, @Ordonnance, 31, 30, @Livree)",
                new[] { new { ID = 7101, Ordonnance = 502, Livree = 25 }, new { ID = 502, Ordonnance = 999, Livree = 1 } });

            DispenseModel dispense = new DispenseModel(502);
            Assert.Equal(502, dispense.ID);
            Assert.Equal(new DateTime(2026, 12, 1), dispense.DateLivraison);
            Assert.Equal(1001, dispense.Patient_ID);
            Assert.Equal(25, dispense.ListeDetailsDispenses.Single().QteLivree);
        }

        [Fact]
        public void DispenseEffectueeParMoisReturnsTheQueryCounts()
        {
            LocalBase.Create();
            // The keys are two-digit months. The two status-1 rows of month 03 give 2 and the one
            // of month 11 gives 1, while the status-3 row is not counted.
            LocalBase.Execute("INSERT INTO Ordonnance (ID, Statut_ID, DateLivraison) VALUES (@ID, @Statut, @Date)", new[]
            {
                new { ID = 1, Statut = 1, Date = "2026-03-02" },
                new { ID = 2, Statut = 1, Date = "2026-03-20" },
                new { ID = 3, Statut = 1, Date = "2025-11-05" },
                new { ID = 4, Statut = 3, Date = "2026-03-09" }
            });

            Dictionary<string, int> parMois = GlogalConfig.Connection.DispenseEffectueeParMois(2024);
            Assert.Equal(new Dictionary<string, int> { ["03"] = 2, ["11"] = 1 }, parMois);
        }
    }

    [Collection("GlogalConfig")]
    public class PatientLookUpTests
    {
        [Fact]
        public void PatientBySmartCardAndByCodeStAndCodeSite()
        {
            LocalBase.Create();
            GlogalConfig.Connection.SynchroniserData(LocalBase.Prescriptions);

            // The smart-card lookup returns the EMR patient with its EMR_ID and last visit; an
            // unknown code gives null.
            PatientEMRModel byCard = GlogalConfig.Connection.SearchPatientEMRBySmartCode("04A1B2C3D4");
            Assert.Equal(1001, byCard.ID);
            Assert.Equal("EMR-1001", byCard.EMR_ID);
            Assert.Equal(new DateTime(2026, 11, 30), byCard.DerniereVisite);
            Assert.Null(GlogalConfig.Connection.SearchPatientEMRBySmartCode("00000000"));

            // Both the code ST and the code site must match; the same code ST with site "S-004"
            // gives null.
            Assert.Equal("Marie", GlogalConfig.Connection.SearchPatientEMRByCODESTAndCodeSite("ST-1001", "S-003").Prenom);
            Assert.Null(GlogalConfig.Connection.SearchPatientEMRByCODESTAndCodeSite("ST-1001", "S-004"));

            Assert.Equal(1001, GlogalConfig.Connection.SearchPatientEMRByEMR_ID("EMR-1001").ID);
            Assert.Equal(new DateTime(2026, 11, 30), GlogalConfig.Connection.SearchPatientEMRByEMR_ID("EMR-1001").DerniereVisite);
            // The institution variant takes the same code-site text and gives the same patient.
            Assert.Equal(1001, GlogalConfig.Connection.SearchPatientEMRByCODESTAndInstitution("ST-1001", "S-003").ID);
            Assert.Null(GlogalConfig.Connection.SearchPatientEMRByCODESTAndInstitution("ST-1001", "S-004"));
        }

        [Fact]
        public void VisitTypeReadFromTheLocalBase()
        {
            LocalBase.Create();
            LocalBase.Execute("INSERT INTO REF_Type_Visite (CODE, DESCRIPTION) VALUES (3, 'Ordonnances')");
            Assert.Equal("Ordonnances", new TypeVisiteModel(3).Description);
        }

        [Fact]
        public void PatientListOfASiteBySexAndSubscription()
        {
            LocalBase.Create();
            // Patient 4 is on site 8, and patient 2 gets no PatientDORVEFEN row below.
            LocalBase.Execute("INSERT INTO PatientEMR (ID, CodeST, Nom, Sexe, Site_Id) VALUES (@ID, @CodeST, @Nom, @Sexe, @Site)", new[]
            {
                new { ID = 1, CodeST = "ST-1", Nom = "Abonnée", Sexe = "F", Site = 3 },
                new { ID = 2, CodeST = "ST-2", Nom = "Non abonnée", Sexe = "F", Site = 3 },
                new { ID = 3, CodeST = "ST-3", Nom = "Abonné", Sexe = "M", Site = 3 },
                new { ID = 4, CodeST = "ST-4", Nom = "Autre site", Sexe = "F", Site = 8 }
            });
            LocalBase.Execute("INSERT INTO PatientDORVEFEN (ID, DORVEFEN_Id, SmartCardTag) VALUES (@ID, 7, @Tag)",
                new[] { new { ID = 1, Tag = "A1" }, new { ID = 3, Tag = "A3" }, new { ID = 4, Tag = "A4" } });

            // The third argument selects patients of the site and sex who have a PatientDORVEFEN
            // row (true) or who have none (false). So the four queries give ST-1, ST-2, ST-3 and
            // nothing, and the tag comes from that row.
            List<PatientDORVEFENModel> abonnees = GlogalConfig.Connection.SearchPatientList(3, "F", true);
            Assert.Equal("ST-1", abonnees.Single().CodeST);
            Assert.Equal("A1", abonnees.Single().SmartCardTag);
            Assert.Equal("ST-2", GlogalConfig.Connection.SearchPatientList(3, "F", false).Single().CodeST);
            Assert.Equal("ST-3", GlogalConfig.Connection.SearchPatientList(3, "M", true).Single().CodeST);
            Assert.Empty(GlogalConfig.Connection.SearchPatientList(3, "M", false));
        }
    }

    [Collection("GlogalConfig")]
    public class PacketTests
    {
        [Fact]
        public void PacketByBarCode()
        {
            LocalBase.Create();
            LocalBase.Execute("INSERT INTO PaquetMedicament (CodeBarre, Ordonnance_ID, Site_ID, Statut_ID, EstLivreDORVEFEN) VALUES (@Code, @Ordonnance, 3, @Statut, @Livre)", new[]
            {
                new { Code = "PQ-0001", Ordonnance = 501, Statut = (int)Enum_StatutPaquetOrdonnance.LivrerDORVEFEN, Livre = 1 },
                new { Code = "PQ-0002", Ordonnance = 502, Statut = (int)Enum_StatutPaquetOrdonnance.EnCoursLivraison, Livre = 0 }
            });

            // EstLivreDORVEFEN is stored as 1 or 0 and read back as a bool.
            PaquetMedicamentModel paquet = new PaquetMedicamentModel("PQ-0001");
            Assert.Equal(501, paquet.Ordonnance_ID);
            Assert.Equal(3, paquet.Site_ID);
            Assert.True(paquet.EstLivreDORVEFEN);
            // An unknown bar code gives a model with a null CodeBarre, not a null model or an
            // exception.
            Assert.Null(new PaquetMedicamentModel("PQ-9999").CodeBarre);
            Assert.Equal("PQ-0002", GlogalConfig.Connection.Paquet_ListByStatut((int)Enum_StatutPaquetOrdonnance.EnCoursLivraison).Single().CodeBarre);

            // The inserted packet is returned and can be read back by its bar code.
            PaquetMedicamentModel added = GlogalConfig.Connection.InsertPaquetMedicament(
                new PaquetMedicamentModel { CodeBarre = "PQ-0003", Ordonnance_ID = 503, Site_ID = 3, Statut_ID = (int)Enum_StatutPaquetOrdonnance.AttenteTag }, "pharmacien");
            Assert.Equal(503, added.Ordonnance_ID);
            Assert.Equal(503, new PaquetMedicamentModel("PQ-0003").Ordonnance_ID);
        }
    }

    [Collection("GlogalConfig")]
    public class ParametreTests
    {
        [Fact]
        public void SaveParametreReplacesTheValue()
        {
            SqliteConnector local = LocalBase.Create();
            // Saving the same name twice keeps one value, the last one.
            local.SaveParametre("DerniereSynchro", "2026-12-01");
            local.SaveParametre("DerniereSynchro", "2026-12-14");
            Assert.Equal("2026-12-14", local.SearchParametre("DerniereSynchro"));
            // An unknown name throws InvalidOperationException instead of giving null.
            Assert.Throws<InvalidOperationException>(() => local.SearchParametre("Inconnu"));
        }
    }

    public class RulesTests
    {
        [Fact]
        public void EncrypteurHashesTheUtf16TextWithMd5()
        {
            // The expected text is a fixed digest of sixteen dash-separated upper-case hex pairs,
            // and the next line shows that case changes it.
            Assert.Equal("01-D8-81-8C-B5-A5-77-CB-A9-33-1D-AA-53-3D-79-E5", Encrypteur.Encrypt("Secret-1"));
            Assert.NotEqual(Encrypteur.Encrypt("Secret-1"), Encrypteur.Encrypt("secret-1"));
        }

        [Fact]
        public void AgeInYearsAndLargestUnit()
        {
            DateTime today = DateTime.Now.Date;
            // Completed years are counted: a birth date exactly 24 years ago gives 24, and one day
            // later gives 23.
            Assert.Equal(24, GlogalConfig.INT_CalculateAge(today.AddYears(-24)));
            Assert.Equal(23, GlogalConfig.INT_CalculateAge(today.AddYears(-24).AddDays(1)));
            // The text gives only the largest whole unit, followed by a space. Three years and two
            // days gives years, two months and three days gives months, and five days and an hour
            // gives days.
            Assert.Equal("3 an(s) ", GlogalConfig.STR_CalculateAge(today.AddYears(-3).AddDays(-2)));
            Assert.Equal("2 mois ", GlogalConfig.STR_CalculateAge(today.AddMonths(-2).AddDays(-3)));
            Assert.Equal("5 jours ", GlogalConfig.STR_CalculateAge(DateTime.Now.AddDays(-5).AddHours(-1)));
        }

        [Fact]
        public void DisplayTexts()
        {
            // The centimetres are padded to two digits, so 1 m and 5 cm gives 1.05, and 65 cm
            // gives 1.65.
            Assert.Equal("1.05 m", new SignesVitauxFormated { TailleEnM = 1, TailleEnCM = 5 }.Taille);
            Assert.Equal("1.65 m", new SignesVitauxFormated { TailleEnM = 1, TailleEnCM = 65 }.Taille);
            // The text is the visit date in day/month/year form, who made the visit, then the next
            // appointment after two spaces.
            Assert.Equal("05/03/2021 - Dr A -  Prochaine visite : 05/06/2021",
                new VisiteMobile { DateVisite = new DateTime(2021, 3, 5), RealiserPar = "Dr A", ProchainRendezVous = new DateTime(2021, 6, 5) }.ConcatDateVisiteWithTypeVisite);
        }

        [Fact]
        public void ModelsRefuseToSaveIncompleteData()
        {
            // A zero fifth argument gives the duration message; with 30 there, an empty third
            // argument gives the dosage message instead.
            Exception e = Assert.Throws<Exception>(() => new DetailOrdonnanceModel(1, 31, "1 cp/j", 30, 0).Save(null, "admin"));
            Assert.Equal("La durée doit être renseignée pour toutes les lignes selectionnées.", e.Message);
            e = Assert.Throws<Exception>(() => new DetailOrdonnanceModel(1, 31, "", 30, 30).Save(null, "admin"));
            Assert.Equal("La posologie doit être renseignée pour toutes les lignes selectionnées.", e.Message);

            // A clinical visit without a next appointment date is refused.
            e = Assert.Throws<Exception>(() => new VisiteModel { DateVisite = DateTime.Today, RealiserPar = "Dr A", TypeVisiteID = (int)Enum_TypeVisite.VisiteClinique }.Save(null, "admin"));
            Assert.Equal("La date du prochanin rendez-vous n'est pas renseignée.", e.Message);

            e = Assert.Throws<Exception>(() => new ObstetriqueModel { Grossesse = 1, DateDerniereVisite = DateTime.Today }.Save(null, "admin"));
            Assert.Equal("La date de la dernière règle n'est pas renseignée.", e.Message);

            // An empty allergy fails first on its start date.
            e = Assert.Throws<Exception>(() => new AllergieModel().Save(null, "admin"));
            Assert.Equal("La date début doit être renseignée pour toutes les lignes selectionnées.", e.Message);

            // Vital signs with a temperature but no weight fail on the weight.
            e = Assert.Throws<Exception>(() => new SigneVitauxModel { Temperature = 37.2m }.Save(null, "admin"));
            Assert.Equal("Le poids doit être supérieur à zéro.", e.Message);

            // The two-character code "D9" fails the length check. The five-character "DDP-9"
            // passes it, and a type of 0 then gives the type message.
            e = Assert.Throws<Exception>(() => new DORVEFENModel(0, "D9", 1, "Pharmacie", 12, "", "").Save("admin"));
            Assert.Equal("Le code du DORVEFEN doit etre superieur à 3 caractères", e.Message);
            e = Assert.Throws<Exception>(() => new DORVEFENModel(0, "DDP-9", 0, "Pharmacie", 12, "", "").Save("admin"));
            Assert.Equal("Le type de DORVEFEN n'est pas renseigné", e.Message);
        }
    }
}
