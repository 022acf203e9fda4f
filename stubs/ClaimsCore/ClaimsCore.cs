// Stand-in for the claims core, a server that can't be had here. It holds the claims of the data
// file given to it in memory and answers getClaim and saveAndProcessClaimEvents below the address
// given to it (Web.config's ClaimsCoreUrl). A saved claim keeps the posted attributes and covers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace ClaimsCore
{
    class Program
    {
        static JavaScriptSerializer serializer = new JavaScriptSerializer();
        static Dictionary<string, object> claims;

        static void Main(string[] args)
        {
            claims = serializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(args[1]));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0].TrimEnd('/') + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string reply;
                try
                {
                    string path = context.Request.Url.AbsolutePath;
                    if (path.EndsWith("/getClaim"))
                    {
                        reply = GetClaim(context.Request.QueryString["claimNumber"]);
                    }
                    else if (path.EndsWith("/saveAndProcessClaimEvents") && context.Request.HttpMethod == "POST")
                    {
                        reply = SaveAndProcess(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                        reply = "";
                    }
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    reply = ex.Message;
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string GetClaim(string claimNumber)
        {
            Dictionary<string, object> reply = new Dictionary<string, object>();
            if (claims.ContainsKey(claimNumber))
            {
                reply["claimDetail"] = claims[claimNumber];
                reply["response"] = Response("200", "Claim " + claimNumber + " found");
            }
            else
            {
                reply["response"] = Response("404", "Claim " + claimNumber + " not found");
            }
            return serializer.Serialize(reply);
        }

        static string SaveAndProcess(string json)
        {
            Dictionary<string, object> request = serializer.Deserialize<Dictionary<string, object>>(json);
            string claimNumber = (string)request["claimNumber"];
            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["claimNumber"] = claimNumber;
            if (!claims.ContainsKey(claimNumber))
            {
                reply["response"] = Response("404", "Claim " + claimNumber + " not found");
                return serializer.Serialize(reply);
            }
            IDictionary claim = (IDictionary)claims[claimNumber];
            claim["claimdetailAttribute"] = request["claimdetailAttribute"];
            claim["listOfCovers"] = request["listOfCovers"];
            int covers = 0;
            decimal approvedAmount = 0;
            foreach (IDictionary cover in (IEnumerable)request["listOfCovers"])
            {
                covers++;
                foreach (IDictionary attribute in (IEnumerable)cover["coverSetAttribute"])
                {
                    if ((string)attribute["name"] == "Approved Amount" && !string.IsNullOrEmpty((string)attribute["value"]))
                    {
                        approvedAmount += decimal.Parse((string)attribute["value"], CultureInfo.InvariantCulture);
                    }
                }
            }
            reply["claimStatus"] = claim["status"];
            reply["response"] = Response("200", "Claim " + claimNumber + " saved with " + covers + " covers, approved amount " + approvedAmount.ToString("0.00", CultureInfo.InvariantCulture));
            return serializer.Serialize(reply);
        }

        static Dictionary<string, object> Response(string responseCode, string responseMessage)
        {
            Dictionary<string, object> response = new Dictionary<string, object>();
            response["responseCode"] = responseCode;
            response["responseMessage"] = responseMessage;
            return response;
        }
    }
}
