/*
 * Serves the POST endpoint by reading the body as JSON and deserializing it into an IHXRequest. It
 * passes that object to mapping.SaveandprocessMapping and wraps the returned string as a UTF-8
 * JSON response. Before returning, it inserts a log row holding the request URI and input, then
 * updates that row with the response text.
 */
using System.Collections;
using System.IO;
using System.ServiceModel.Channels;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Claim_Digitization
{
    public class Service1 : IService1
    {

        public System.ServiceModel.Channels.Message Request(Stream request)
        {
            StreamReader readStream = new StreamReader(request);
            string inputJson = readStream.ReadToEnd();
            DAL objDal = new DAL();
            Hashtable htLogInsert = new Hashtable();
            Message _Message;
            mapping objmapping = new mapping();
            IHXRequest data = new JavaScriptSerializer().Deserialize<IHXRequest>(inputJson);
            // Re-serializing means the logged request holds only the fields IHXRequest maps, not
            // the raw body.
            inputJson = new JavaScriptSerializer().Serialize(data);
            var retJSON = string.Empty;
            retJSON = objmapping.SaveandprocessMapping(data);
            _Message = WebOperationContext.Current.CreateTextResponse(retJSON, "application/json; charset=utf-8", Encoding.UTF8);
            htLogInsert.Clear();
            htLogInsert.Add("@RequestUri", HttpContext.Current.Request.Url.ToString());
            htLogInsert.Add("@RequestMessage", inputJson);
            // The id returned here keys the follow-up update, so the insert must run first.
            int id = objDal.execute_sprc_with_return("sp_TPA_InsertServiceLog", htLogInsert);
            htLogInsert.Clear();
            htLogInsert.Add("@Id", id);
            htLogInsert.Add("@ResMessage", retJSON.ToString());
            objDal.execute_sprc("SP_UpdateLogs", htLogInsert);
            return _Message;
        }

    }
}
