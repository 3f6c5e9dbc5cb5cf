using Dapper;
using DorroVio;
using DorroVio.Model.Security;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DorroVio.DataAccess
{
    public class SqlConnectorSecurity
    {
        private string ConnectionString;

        public SqlConnectorSecurity()
        {
            // The connection string is read once here, so every method of this instance uses the
            // one named "ConnStringSqlDb" from configuration.
            ConnectionString =  GlogalConfig.CnnString("ConnStringSqlDb");
        }


        /// <summary>
        /// Load a list of type T model from databse with parameter of type U
        /// </summary>
        /// <typeparam name="T"> An List of T Model </typeparam>
        /// <typeparam name="U"> Tyoe of some parameters needed in the database</typeparam>
        /// <param name="sqlstatement"> Full query to execute or stored procedure name </param>
        /// <param name="parameters"> The parameters of type U</param>
        /// <param name="isStoredProcedure"> precise whether we request query or stored procedure from database</param>
        /// <returns> Return List of type T model </returns>
        public List<T> LoadData<T, U>(string sqlstatement, U parameters, bool isStoredProcedure = false)
        {
            CommandType commandType = CommandType.Text;
            if (isStoredProcedure == true)
            {
                commandType = CommandType.StoredProcedure;
            }
            // A new connection is opened and disposed for each call, so no connection or
            // transaction is shared between calls.
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // ToList runs the whole query before the connection is disposed; an empty result
                // gives an empty list, not null.
                var result = connection.Query<T>(sqlstatement, parameters, commandType: commandType).ToList();
                return result;
            }
        }

        /// <summary>
        /// Load one type T model from databse with parameter of type U
        /// </summary>
        /// <typeparam name="T"> Type of the T Model </typeparam>
        /// <typeparam name="U"> Tyoe of some parameters needed in the database</typeparam>
        /// <param name="sqlstatement"> Full query to execute or stored procedure name </param>
        /// <param name="parameters"> The parameters of type U</param>
        /// <param name="isStoredProcedure"> precise whether we request query or stored procedure from database</param>
        /// <returns> Return the first T model, or the default value when none is found </returns>
        public T SelectData<T, U>(string sqlstatement, U parameters, bool isStoredProcedure = false)
        {
            CommandType commandType = CommandType.Text;
            if (isStoredProcedure == true)
            {
                commandType = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // FirstOrDefault reads only the first row, so a query matching several rows gives
                // no error and the rest are ignored.
                var result = connection.Query<T>(sqlstatement, parameters, commandType: commandType).FirstOrDefault();
                return result;
            }
        }

        /// <summary>
        /// Save Data in the database
        /// </summary>
        /// <typeparam name="T">Genereic Type</typeparam>
        /// <param name="sqlstatement">Full query to execute or store procedure name</param>
        /// <param name="parameters">Filteration</param>
        /// <param name="isStoredProcedure">Boolean to execute query OR stored procedure</param>
        public void SaveData<T>(string sqlstatement, T parameters, bool isStoredProcedure = false)
        {
            CommandType commandType = CommandType.Text;
            if (isStoredProcedure == true)
            {
                commandType = CommandType.StoredProcedure;
            }
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                // Dapper runs the statement once per item when the parameters are a list of
                // objects, all on this one connection.
                connection.Execute(sqlstatement, parameters, commandType: commandType);
            }
        }

        /// <summary>
        /// The password is encrypted before it is sent, so the stored procedure never receives the
        /// plain text; the returned model still holds it.
        /// </summary>
        public UserModel SaveUser(UserModel user, string Createdby)
        {
            using (IDbConnection connection = new SqlConnection(ConnectionString))
            {
                string encryptedpwd = Encrypteur.Encrypt(user.Password);

                var metadata = new
                {
                    USER_ID = user.USER_ID,
                    Nom = user.Nom,
                    Prenom = user.Prenom,
                    Password = encryptedpwd,
                    DORVEFEN_Id = user.DORVEFEN_Id,
                    Site_Id = user.Site_Id,
                    Group_ID = user.Group_ID,
                    ActifYN = user.ActifYN,
                    Createdby = Createdby
                };

                // The procedure must return exactly one value, the new user's ID; QuerySingle
                // throws on zero rows or more than one.
                user.ID = connection.QuerySingle<long>("dbo.S_User_ADD", metadata, commandType: CommandType.StoredProcedure);
                return user;
            }
        }
    }
}
