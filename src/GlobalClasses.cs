/*
 * Plain property classes for claim data: name/value row attributes that can nest multiset
 * attributes, a response code and message pair, and a save-and-process result that carries claim
 * status fields with that pair nested inside.
 */
using System.Collections.Generic;

namespace Claim_Digitization
{
    public class RowAttribute
    {
        public List<MultisetAttribute> multisetAttribute { get; set; }
        public string name { get; set; }
        public string value { get; set; }
    }
    public class Response1
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public object messages { get; set; }
    }

    public class SaveandProcess_Response
    {
        public string claimNumber { get; set; }
        public string claimStatus { get; set; }
        public string claimStatusDescription { get; set; }
        /// <summary>
        /// Typed as object, so these properties take whatever JSON value is supplied, including
        /// null.
        /// </summary>
        public object clid { get; set; }
        public object claimRegsitrationDate { get; set; }
        public object approvedAmount { get; set; }
        public object rejectReason { get; set; }
        public object referenceNumber { get; set; }
        public Response1 response { get; set; }
    }
}
