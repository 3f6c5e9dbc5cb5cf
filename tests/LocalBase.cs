/*
 * Builds a fresh SQLite database for each test by pointing HOME at a new temporary folder,
 * initializing the global connection through GlogalConfig and running the DORVEFENDatabase.sql
 * script on it. Execute and Select each open a short-lived connection on GlogalConfig.CnnString(),
 * so Create must run first. SignInReply and Prescriptions supply JSON shaped like server replies
 * for tests to feed in.
 */
using System;
using System.IO;
using Dapper;
using DorroVio;
using DorroVio.DataAccess;
using DorroVio.Model.Security;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace Tests
{
    /// <summary>
    /// A new local base made from DORVEFENDatabase.sql in a temporary HOME, chosen through GlogalConfig.
    /// </summary>
    internal static class LocalBase
    {
        public static SqliteConnector Create()
        {
            // The GUID in format "N" is 32 hex digits without dashes, so every call gets its own
            // folder and tests never share a database file.
            string documents = Path.Combine(Path.GetTempPath(), "dorrovio-" + Guid.NewGuid().ToString("N"), "Documents");
            Directory.CreateDirectory(documents);
            // HOME becomes the parent of the Documents folder just created. Environment variables
            // are process-wide, so the value set by the latest call is the one every test in the
            // process sees.
            Environment.SetEnvironmentVariable("HOME", Path.GetDirectoryName(documents));
            // Must come after HOME is set, since the connection is initialized from the
            // environment at this point.
            GlogalConfig.InitializeConnection(Enum_DbType.SqlLite);
            // The script is read from the test output folder, so it has to be copied next to the
            // test assembly; the whole script runs through one Dapper Execute call.
            Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DORVEFENDatabase.sql")));
            // The cast throws InvalidCastException if the configured connection is not a
            // SqliteConnector.
            return (SqliteConnector)GlogalConfig.Connection;
        }

        public static void Execute(string sql, object parameters = null)
        {
            // Each call opens and disposes its own connection; parameters is passed to Dapper as
            // an object whose properties fill the named SQL parameters.
            using (SqliteConnection cnn = new SqliteConnection(GlogalConfig.CnnString()))
            {
                cnn.Execute(sql, parameters);
            }
        }

        public static T Select<T>(string sql, object parameters = null)
        {
            using (SqliteConnection cnn = new SqliteConnection(GlogalConfig.CnnString()))
            {
                // Dapper returns default(T) when no row matches and throws when more than one row
                // comes back.
                return cnn.QuerySingleOrDefault<T>(sql, parameters);
            }
        }

        /// <summary>The sign-in reply of the server: the user is a JSON text inside it.</summary>
        public static string SignInReply(string userId, string password, bool mustChangePassword = false)
        {
            // Password holds the output of Encrypteur.Encrypt rather than the plain password,
            // matching what the sign-in path reads.
            JObject user = new JObject
            {
                ["ID"] = 12, ["USER_ID"] = userId, ["Password"] = Encrypteur.Encrypt(password),
                ["Nom"] = "Pierre", ["Prenom"] = "Louise", ["DORVEFEN_Id"] = 7, ["Group_ID"] = 2,
                ["ActifYN"] = true, ["MustChangePassword"] = mustChangePassword,
                ["DORVEFEN"] = new JObject { ["ID"] = 7, ["Code_DORVEFEN"] = "DDP-007", ["TypeDORVEFEN_Id"] = 1, ["Nom"] = "Pharmacie du Centre" }
            };
            // The user object is serialized with ToString first, so "user" in the reply is a JSON
            // string containing JSON, not a nested object.
            return new JObject { ["access_token"] = "jeton", [".expires"] = "2026-12-15", ["user"] = user.ToString() }.ToString();
        }

        /// <summary>One prescription of patient 1001 (code ST-1001, card 04A1B2C3D4, site 3) with two lines.</summary>
        public const string Prescriptions = @"[{
  'ID': 501, 'EMR_ID': 'EMR-1001', 'DORVEFEN_ID': 7, 'DateIssued': '2026-11-30', 'Duree': 30, 'Patient_ID': 1001, 'TypeOrdonnance_ID': 1, 'Statut_ID': 1,
  'PatientDORVEFEN': {
    'ID': 1001, 'EMR_ID': 'EMR-1001', 'CodeST': 'ST-1001', 'Nom': 'Joseph', 'Prenom': 'Marie', 'Site_Id': 3, 'DerniereVisite': '2026/11/30 09:15',
    'DORVEFEN_Id': 7, 'Date_EnrollementDORVEFEN': '2026-01-10', 'SmartCardTag': '04A1B2C3D4', 'Statut_Id': 1,
    'Site': { 'ID': 3, 'CodeSite': 'S-003', 'Nom': 'Delmas' },
    'Accompagnateur': [ { 'ID': 9001, 'Nom': 'Joseph', 'Prenom': 'Paul', 'Sexe': 'M', 'PatientDORVEFEN_ID': 1001 } ],
    'PatientQuestions': [ { 'ID': 1, 'PatientDORVEFEN_Id': 1001, 'Question_Id': 4, 'Reponse': 'Oui', 'QUESTION': { 'ID': 4, 'Libelle': 'Livraison acceptée ?' } } ]
  },
  'DetailOrdonnance': [
    { 'ID': 7001, 'Ordonnance_Id': 501, 'Medicament_Id': 31, 'Posologie': '1 cp/j', 'QteCommande': 30,
      'Medicament': { 'ID': 31, 'Nom': 'TLD', 'NomAbrege': 'TLD', 'Dosage': '300/300/50 mg', 'Categorie_Id': 1, 'NomCategorie': 'ARV' } },
    { 'ID': 7002, 'Ordonnance_Id': 501, 'Medicament_Id': 45, 'Posologie': '1 cp/j', 'QteCommande': 60,
      'Medicament': { 'ID': 45, 'Nom': 'Cotrimoxazole', 'NomAbrege': 'CTX', 'Dosage': '960 mg', 'Categorie_Id': 2, 'NomCategorie': 'Prophylaxie' } } ]
}]";
    }
}
