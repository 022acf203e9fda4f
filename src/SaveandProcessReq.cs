/*
 * Defines the request body posted to the save-and-process endpoint, serialized to JSON by the
 * mapping. Claim-level attributes go in claimdetailAttribute. Each bill line becomes one
 * ListOfCover holding cover attributes and a single entity head. That head's grid row carries
 * name/value row attributes, with nested groups in MultisetAttribute.
 */
using System;
using System.Collections.Generic;

namespace Claim_Digitization
{
    public class Attribute
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class ClaimdetailAttribute
    {
        /// <summary>
        /// Empty for plain attributes; for ICD Details it holds one group per primary diagnosis.
        /// </summary>
        public List<MultisetAttribute> multisetAttribute { get; set; }
        public string name { get; set; }
        public string value { get; set; }
    }

    public class CoverSetAttribute
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class EntityGridRow
    {
        public List<RowAttribute> rowAttributes { get; set; }
        public string setId { get; set; }
    }

    public class EntityHead
    {
        /// <summary>
        /// The mapping adds exactly one grid row per head.
        /// </summary>
        public List<EntityGridRow> entityGridRows { get; set; }
        public string entityHeadCode { get; set; }
        public string entityHeadName { get; set; }
        public string entityType { get; set; }
    }

    public class ListOfCover
    {
        public List<CoverSetAttribute> coverSetAttribute { get; set; }
        public List<EntityHead> entityHeads { get; set; }
    }

    public class MultisetAttribute
    {
        public List<Attribute> attributes { get; set; }
    }


    public class SaveAndProcessReq
    {
        /// <summary>
        /// The mapping always sets this to "SB".
        /// </summary>
        public string flag { get; set; }
        public string claimNumber { get; set; }
        public string status { get; set; }
        public string reopenIndicator { get; set; }
        public List<ClaimdetailAttribute> claimdetailAttribute { get; set; }
        public List<ListOfCover> listOfCovers { get; set; }
        /// <summary>
        /// Sent as empty lists whenever the request has at least one bill line.
        /// </summary>
        public List<object> queryDetails { get; set; }
        public List<object> requirements { get; set; }
        public List<object> documents { get; set; }
        public List<object> claimPayment { get; set; }
        public List<object> relations { get; set; }
        public List<object> notes { get; set; }

    }
}
