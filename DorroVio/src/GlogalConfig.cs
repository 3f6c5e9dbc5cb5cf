/*
 * Holds the process-wide database connectors, a connection-string lookup and helpers for age and
 * seniority. InitializeConnection picks the local connector by database type and records that
 * type, which CnnString later reads. The central and security connectors are created by their own
 * Initialize methods. Model classes read these static properties directly, so each Initialize call
 * must come before any model load that uses that connector.
 */
using DorroVio.DataAccess;
using System;
using System.Configuration;
using System.Data;
using System.IO;

namespace DorroVio
{
    public static class GlogalConfig
    {
        #region METHODES DE CONNECTION
        /// <summary>
        /// Stays null until InitializeConnection runs.
        /// </summary>
        public static IDataConnection Connection { get; private set; }
        public static SqlConnectorCentral ConnectionCentral {get; private set;}
        public static SqlConnectorSecurity ConnectionSecurity {get; private set;}
        static Enum_DbType DbType { get; set; }


        public static void InitializeConnection(Enum_DbType _DbType)
        {
            DbType = _DbType;

            switch (DbType)
            {
                case Enum_DbType.SqlServer:
                    Connection = new SqlConnector();
                    break;
                case Enum_DbType.SqlLite:
                    Connection = new SqliteConnector();
                    break;
                case Enum_DbType.SqlWebAPI:
                    Connection = new SqlConnectorWebAPI();
                    break;
                // DbType has already been updated here, while Connection keeps its previous value.
                default:
                    throw new NotImplementedException();
            }
        }

        public static void InitializeConnectionCentral()
        {
            ConnectionCentral = new SqlConnectorCentral();
        }


        public static void InitializeConnectionSecurity()
        {
            ConnectionSecurity = new SqlConnectorSecurity();
        }

        /// <summary>
        /// SQL Server and Web API read the named entry from the application config. The SQLite case
        /// ignores name and points to a database file in the user's Documents folder.
        /// </summary>
        public static string CnnString(string name = null)
        {
            switch (DbType)
            {
                case Enum_DbType.SqlServer:
                    return ConfigurationManager.ConnectionStrings[name].ConnectionString;
                case Enum_DbType.SqlLite:
                    string dossierDocuments= Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    return $"Data Source={Path.Combine(dossierDocuments, "DORVEFENDatabase.db3;")}";
                case Enum_DbType.SqlWebAPI:
                    return ConfigurationManager.ConnectionStrings[name].ConnectionString;
                default:
                    throw new NotImplementedException();
            }
        }

        //Méthode de calcul d'ancienneté à partir d'une date
        public static string STR_CalculateAge(DateTime dateNaissance)
        {
            DateTime dateAjd = DateTime.Now;

            // Whole calendar years elapsed: one less when this year's anniversary is still to come.
            int annee = dateAjd.Year - dateNaissance.Year;
            if (dateNaissance.AddYears(annee) > dateAjd) annee--;

            DateTime anneeExacte = dateNaissance.AddYears(annee);
            int mois = 0;

            string anciennete = "";

            // Finds the whole months past the last anniversary: the first i landing exactly on now
            // gives i, the first landing after now gives i-1.
            for (int i = 1; i <= 12; i++)
            {
                if(anneeExacte.AddMonths(i) == dateAjd)
                {
                    mois = i; break;
                }
                else if(anneeExacte.AddMonths(i) >= dateAjd)
                {
                    mois = i - 1; break;
                }

            }

            // Days left after the whole months. For example, born 10 Jan 2020 and checked on 25
            // Mar 2024: annee 4, mois 2, jour 15, and the text is "4 an(s) ".
            int jour = dateAjd.Subtract(anneeExacte.AddMonths(mois)).Days;

            // Only the largest nonzero unit is shown, with a trailing space. Zero elapsed time or
            // a future date gives an empty string.
            if (annee > 0)
            {
                anciennete= $"{annee} an(s) ";
            }
            else if(annee == 0 && mois > 0)
            {
                anciennete=  $"{mois} mois ";
            }
            else if (annee == 0 && mois == 0 && jour > 0)
            {
                anciennete = $"{jour} jours ";
            }
            return anciennete;
        }

        //Methode de calcul d'age en annee a partir d'une date
        public static int INT_CalculateAge(DateTime dateOfBirth)
        {

            int age = 0;
            age = DateTime.Now.Year - dateOfBirth.Year;
            // Compares dates only, so the year counts from the birthday itself. For example, born
            // 29 Feb 2000, on 28 Feb 2023 AddYears(23) gives 28 Feb 2023, which is not later, so
            // the age is 23.
            if (DateTime.Now.Date < dateOfBirth.Date.AddYears(age))
                age = age - 1;

            return age;
        }


        #endregion

    }
}
