/*
 * Status code, message and request id serialized back to the caller.
 */
namespace Claim_Digitization
{
    public class IHXResponse
    {
        public string statusCode { get; set; }
        public string message { get; set; }
        public string id { get; set; }
    }
}
