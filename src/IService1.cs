/*
 * Declares a WCF REST contract with one POST at /ESB_DigitizedData that receives the raw body
 * stream and returns a prebuilt message.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;


namespace Claim_Digitization
{
    [ServiceContract]
    public interface IService1
    {
        [OperationContract]
        [WebInvoke(UriTemplate = "/ESB_DigitizedData", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        System.ServiceModel.Channels.Message Request(Stream request);
    }
}
