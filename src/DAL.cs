/*
 * Runs MySQL stored procedures named by the caller. Each call builds one command, adds every
 * Hashtable entry as a parameter with the key as its name, and opens and disposes its own
 * connection. One method reads the first column of the first row as an int; the other discards any
 * result.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Claim_Digitization
{
    /// <summary>
    /// Runs the service log's stored procedures; each Hashtable key is a parameter name.
    /// </summary>
    public class DAL
    {
        /// <summary>
        /// Read when DAL is constructed. If the ClaimDigitization entry is missing, the lookup
        /// yields null, and reading ConnectionString throws during construction.
        /// </summary>
        string connectionString = ConfigurationManager.ConnectionStrings["ClaimDigitization"].ConnectionString;

        /// <summary>
        /// Runs the procedure and returns the id that it selects.
        /// </summary>
        public int execute_sprc_with_return(string procedureName, Hashtable parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand command = CreateCommand(connection, procedureName, parameters))
            {
                connection.Open();
                // If no row comes back, ExecuteScalar gives null and Convert.ToInt32 turns that
                // into 0. A NULL value comes back as DBNull instead, and that throws.
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public void execute_sprc(string procedureName, Hashtable parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand command = CreateCommand(connection, procedureName, parameters))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        MySqlCommand CreateCommand(MySqlConnection connection, string procedureName, Hashtable parameters)
        {
            MySqlCommand command = new MySqlCommand(procedureName, connection);
            command.CommandType = CommandType.StoredProcedure;
            foreach (DictionaryEntry parameter in parameters)
            {
                command.Parameters.AddWithValue(parameter.Key.ToString(), parameter.Value);
            }
            return command;
        }
    }
}
