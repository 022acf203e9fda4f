using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using MySqlConnector;

namespace Claim_Digitization.Tests
{
    /// <summary>
    /// Posts the README's example request to the running service, reads claims back from the
    /// claims-core stand-in and reads the service log. Each claim is posted once a run, since the
    /// stand-in keeps what is saved.
    /// </summary>
    public static class Digitization
    {
        public static readonly string ServiceUrl = ConfigurationManager.AppSettings["ServiceUrl"];
        /// <summary>
        /// A new value per run, so this run's replies and log rows can be picked out by id.
        /// </summary>
        public static readonly string IHXAIUID = "IHX-" + Guid.NewGuid().ToString();
        static Dictionary<string, string> replies = new Dictionary<string, string>();

        public static string Post(string claimNumber)
        {
            // xUnit may run test classes in parallel. The lock makes a second caller wait instead
            // of posting the same claim again, and it also serializes posts of different claims.
            lock (replies)
            {
                if (!replies.ContainsKey(claimNumber))
                {
                    string json = System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "request.json"));
                    // Plain text replacement changes every occurrence in the template. For
                    // example, with claim CL1002 each CL1001 becomes CL1002.
                    json = json.Replace("CL1001", claimNumber).Replace("IHX-20260801-0001", IHXAIUID);
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        client.Headers[HttpRequestHeader.ContentType] = "text/plain";
                        // If the status is not a success, WebClient throws before anything is
                        // cached, so a later call posts again.
                        replies[claimNumber] = client.UploadString(ServiceUrl, json);
                    }
                }
                return replies[claimNumber];
            }
        }

        /// <summary>
        /// The claim as the stand-in holds it, read with the classes of the request that saved it.
        /// </summary>
        public static SaveAndProcessReq GetClaim(string claimNumber)
        {
            string reply;
            new APIRequest().callApigetMethod(ConfigurationManager.AppSettings["ClaimsCoreUrl"] + "/BaNCSServicesHL/api/ClaimServices/HealthClaim/13.0/getClaim?claimNumber=" + claimNumber, out reply);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Only the claimDetail member is converted. A reply for an unknown claim has no such
            // member, so the indexer throws KeyNotFoundException.
            return serializer.ConvertToType<SaveAndProcessReq>(serializer.Deserialize<Dictionary<string, object>>(reply)["claimDetail"]);
        }

        public static List<string[]> Query(string sql, Hashtable parameters)
        {
            List<string[]> rows = new List<string[]>();
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["ClaimDigitization"].ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                foreach (DictionaryEntry parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Key.ToString(), parameter.Value);
                }
                connection.Open();
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string[] row = new string[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // A SQL NULL becomes an empty string, since DBNull.ToString returns
                            // one.
                            row[i] = reader[i].ToString();
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
