/*
 * Builds a local base and walks one prescription through the DORVEFEN workflow. The SQLite file is
 * made from the shipped schema when it is missing, and GlogalConfig's connection is opened. A user
 * is stored from a server-style sign-in reply, then signed in by name and password. Prescriptions
 * are synchronised in, and the waiting one is found by code ST and by smart card, then dispensed.
 * The outgoing sync data is printed before and after FinaliserSyncToServer, and each step reads
 * what the step before it stored.
 */
using System;
using System.IO;
using DorroVio;
using DorroVio.DataAccess;
using DorroVio.Model.Security;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

// The local base sits in $HOME/Documents; make it from the shipped schema when it is missing.
string documents = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents");
Directory.CreateDirectory(documents);
string database = Path.Combine(documents, "DORVEFENDatabase.db3");
// Only a missing file triggers creation. An existing base is reused, so a second run still holds
// the prescription the first run dispensed, which the null check below handles.
if (!File.Exists(database))
{
    using (SqliteConnection cnn = new SqliteConnection("Data Source=" + database))
    {
        cnn.Open();
        SqliteCommand create = cnn.CreateCommand();
        // The whole schema file is run as one command text. The using block closes this connection
        // before GlogalConfig opens its own.
        create.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DORVEFENDatabase.sql"));
        create.ExecuteNonQuery();
    }
    Console.WriteLine("Created " + database);
}

GlogalConfig.InitializeConnection(Enum_DbType.SqlLite);
// SaveUserFromServeur is called on SqliteConnector, so the shared connection is cast, which throws
// InvalidCastException if it is another kind of connector.
SqliteConnector local = (SqliteConnector)GlogalConfig.Connection;

// The sign-in data as the server sends it: the user is a JSON text inside the reply.
JObject user = new JObject
{
    ["ID"] = 12, ["USER_ID"] = "pharmacien", ["Password"] = Encrypteur.Encrypt("Dispense2026"),
    ["Nom"] = "Pierre", ["Prenom"] = "Louise", ["DORVEFEN_Id"] = 7, ["Group_ID"] = 2,
    ["ActifYN"] = true, ["MustChangePassword"] = false,
    ["DORVEFEN"] = new JObject { ["ID"] = 7, ["Code_DORVEFEN"] = "DDP-007", ["TypeDORVEFEN_Id"] = 1, ["Nom"] = "Pharmacie du Centre" }
};
JObject reply = new JObject { ["access_token"] = "token-of-the-session", [".expires"] = "2026-12-15", ["user"] = user.ToString() };
bool mustChangePassword;
local.SaveUserFromServeur(reply.ToString(), out mustChangePassword);

// Signing in with the text that was hashed into the reply finds the stored user. The tests show
// that a wrong or differently cased password gives a model with ID 0, not null.
UserModel signedIn = new UserModel("pharmacien", "Dispense2026");
Console.WriteLine("Signed in: " + signedIn.NomComplet + " (user " + signedIn.ID + ", DORVEFEN " + signedIn.DORVEFEN_Id + ")");

// The prescriptions the server sends for this DORVEFEN.
GlogalConfig.Connection.SynchroniserData(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ordonnances.json")));

// The third argument must match as well: the tests find this prescription with 3 and nothing with
// 4.
OrdonnanceModel byCode = SiteModel.SearchOrdonnanceByCodeSt((int)Enum_StatutOrdonnance.ADispense, "ST-1001", 3, signedIn.DORVEFEN_Id);
OrdonnanceModel byCard = SiteModel.SearchOrdonnanceBySmartCard((int)Enum_StatutOrdonnance.ADispense, "04A1B2C3D4");
// Both searches filter on the waiting status, so once a run has dispensed the prescription they
// give null and the example stops here.
if (byCode == null || byCard == null)
{
    Console.WriteLine("No prescription waiting for patient ST-1001 (already dispensed in this base).");
    return;
}
Console.WriteLine("Prescription " + byCode.ID + " found by code ST, " + byCard.ID + " by smart card; "
    + byCode.ListeDetails.Count + " lines, issued " + byCode.DateIssued.ToString("yyyy-MM-dd"));

DispenseModel dispense = byCard.CreateDispense(DateTime.Today, "Livrée au patient");
dispense.Statut_ID = (int)Enum_StatutOrdonnance.DispenseTotalement;
dispense.TypeIdentification_ID = (int)Enum_TypeIdentification.SmartCard;
// After delivery the prescription no longer matches the waiting-status search, and it appears in
// the data to send.
DispenseModel.LivrerDispense(dispense, signedIn.USER_ID);
Console.WriteLine("Dispensed prescription " + dispense.ID);

Console.WriteLine("To send to the server: " + GlogalConfig.Connection.DataToSyncVersServeur());
// Finalising empties that queue; the tests expect "[]" from the next call.
GlogalConfig.Connection.FinaliserSyncToServer();
Console.WriteLine("Sent; left to send: " + GlogalConfig.Connection.DataToSyncVersServeur());
