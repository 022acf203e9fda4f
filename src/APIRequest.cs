/*
 * Sends HTTP requests with a new WebClient per call, reading and writing text as UTF-8, and
 * returns the reply body through the out parameter.
 */
using System.Net;
using System.Text;

namespace Claim_Digitization
{
    /// <summary>
    /// Calls the claims core over HTTP; response is the reply's body text.
    /// </summary>
    public class APIRequest
    {
        public void callApigetMethod(string url, out string response)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                response = client.DownloadString(url);
            }
        }

        public void callApi(string url, string json, out string response)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The JSON goes as the body. A non-success status makes WebClient throw
                // WebException, so response is never set.
                response = client.UploadString(url, "POST", json);
            }
        }
    }
}
