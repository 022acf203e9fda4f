/*
 * Gives the shape of the getClaim reply that the mapping deserializes before building a save
 * request. The reply has two parts: claimDetail holds the claim's attributes, covers, relations,
 * requirements and notes, and response carries the service's code and message. Names ending in 1
 * mirror save-side types of the same base name but have their own fields. Only claimDetail's
 * status, reopenIndicator, claimdetailAttribute and the coverSetAttribute of each cover feed the
 * outgoing request.
 */
using System.Collections.Generic;

namespace Claim_Digitization
{
    /// <summary>
    /// Flat name/value pair; unlike ClaimdetailAttribute on the save side it has no nested groups.
    /// </summary>
    public class ClaimdetailAttribute1
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// status and reopenIndicator are copied into the save request, and a null in either throws,
    /// ending in a 500 reply.
    /// </summary>
    public class ClaimDetail
    {
        /// <summary>
        /// Only entries named Insured Member Code, Document Number, Type of Claim, Relevant
        /// Clinical Finding or Past history of present ailment, if any are carried over, in the
        /// order they appear here; a null list throws.
        /// </summary>
        public List<ClaimdetailAttribute1> claimdetailAttribute { get; set; }
        public List<CoverSetAttribute1> coverSetAttribute { get; set; }
        /// <summary>
        /// Every cover is read again for each bill line item; an empty list means no cover
        /// attributes are built for any line.
        /// </summary>
        public List<ListOfCover1> listOfCovers { get; set; }
        public List<object> queryDetails { get; set; }
        public List<Relation> relations { get; set; }
        public List<Requirement> requirements { get; set; }
        public List<object> resolutionLogs { get; set; }
        public List<object> documents { get; set; }
        public List<object> gpDetails { get; set; }
        public string status { get; set; }
        public string returnCode { get; set; }
        public string reopenIndicator { get; set; }
        public List<Note> notes { get; set; }
    }

    /// <summary>
    /// childRows lets a column hold further rows, so requirement data can nest to any depth.
    /// </summary>
    public class Column
    {
        public string name { get; set; }
        public string value { get; set; }
        public List<Row> childRows { get; set; }
    }

    public class ContactDetail
    {
        public string typeOfContact { get; set; }
        public string effectiveDate { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        public string pinCode { get; set; }
        public string districtCode { get; set; }
        public string cityCode { get; set; }
        public string stateCode { get; set; }
        public string countryCode { get; set; }
        public string telephoneNumber { get; set; }
        public string mobileNumber { get; set; }
        public string faxNumber { get; set; }
        public string email1 { get; set; }
        public string email2 { get; set; }
        public string email3 { get; set; }
    }

    /// <summary>
    /// Within each cover, entries named Cover or Cover Name are copied to the request; other names
    /// are dropped.
    /// </summary>
    public class CoverSetAttribute1
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class EntityGridRow1
    {
        public string setId { get; set; }
        public List<RowAttribute1> rowAttributes { get; set; }
    }

    /// <summary>
    /// Unlike the save-side EntityHead, it carries discountAmount and discountReason.
    /// </summary>
    public class EntityHead1
    {
        public string entityType { get; set; }
        public string entityHeadCode { get; set; }
        public string entityHeadName { get; set; }
        public string discountAmount { get; set; }
        public string discountReason { get; set; }
        public List<EntityGridRow1> entityGridRows { get; set; }
    }

    /// <summary>
    /// The request copies only coverSetAttribute from here; its entity heads are built from bill
    /// lines instead.
    /// </summary>
    public class ListOfCover1
    {
        public List<CoverSetAttribute1> coverSetAttribute { get; set; }
        public List<EntityHead1> entityHeads { get; set; }
    }

    public class Note
    {
        public List<Attribute> attributes { get; set; }
    }

    public class Party
    {
        public string indvOrOrg { get; set; }
        public string partyCode { get; set; }
        public string initial { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string otherName { get; set; }
        public string businessName { get; set; }
        public string dateofBirth { get; set; }
        public string citizenshipId { get; set; }
        public string sex { get; set; }
        public string nationality { get; set; }
        public string occupation { get; set; }
        public string parentPartyCode { get; set; }
        public string effectiveDate { get; set; }
        public string company { get; set; }
        public List<ContactDetail> contactDetails { get; set; }
        public List<object> partyDetails { get; set; }
    }

    /// <summary>
    /// Ties a role to one party plus any extra name/value attributes.
    /// </summary>
    public class Relation
    {
        public string role { get; set; }
        public Party party { get; set; }
        public List<RelationAttribute> relationAttribute { get; set; }
    }

    public class RelationAttribute
    {
        public string name { get; set; }
        public string value { get; set; }
    }


    /// <summary>
    /// Each requirement is a table of rows, each row a list of named columns.
    /// </summary>
    public class Requirement
    {
        public List<Row> rows { get; set; }
    }

    /// <summary>
    /// messages is typed as object, so its content is whatever the deserializer builds for that
    /// JSON value.
    /// </summary>
    public class Response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public object messages { get; set; }
    }
      
    /// <summary>
    /// The mapping reads claimDetail without checking response, so an error reply with no
    /// claimDetail surfaces as an exception and a 500 reply.
    /// </summary>
    public class getclaimRes
    {
        public ClaimDetail claimDetail { get; set; }
        public Response response { get; set; }
    }

  
    public class Row
    {
        public List<Column> columns { get; set; }
    }

    /// <summary>
    /// Nested groups are left untyped here, unlike the save side.
    /// </summary>
    public class RowAttribute1
    {
        public string name { get; set; }
        public string value { get; set; }
        public List<object> multisetAttribute { get; set; }
    }
}
