/*
 * Turns a digitized claim into a save-and-process request for the claims service at the
 * ClaimsCoreUrl setting and returns a JSON status. SaveandprocessMapping first fetches the claim
 * with getClaim and copies its status, reopen flag, selected attributes and covers. It then adds
 * the DSD diagnosis codes and one cover entry per CBD bill line, and posts the JSON request.
 * responsemapping turns the service reply into an IHXResponse, after which the request and reply
 * are logged through two stored procedures. Working objects live in instance fields, so the
 * request, the replies and the procedure parameters persist on the instance between calls.
 */
using Claim_Digitization;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Collections;
using System.Configuration;

namespace Claim_Digitization
{
    public class mapping
    {
        /// <summary>
        /// Raw reply text of the save-and-process post, both mapped for the caller and stored in
        /// the log.
        /// </summary>
        string saveandprocessresponse = string.Empty;
        /// <summary>
        /// JSON of saveAndProcess exactly as posted; also logged as the request message.
        /// </summary>
        string saveprocessreq = string.Empty;
        /// <summary>
        /// Raw getClaim reply text, deserialized into getclaimRes.
        /// </summary>
        string getclaimresponse = string.Empty;
        /// <summary>
        /// Parameter table for both stored procedures, cleared before each so insert parameters
        /// don't reach the update.
        /// </summary>
        Hashtable ht = new Hashtable();
        /// <summary>
        /// Runs the two logging stored procedures.
        /// </summary>
        DAL dAL = new DAL();
        /// <summary>
        /// JSON string returned by both public methods on every path.
        /// </summary>
        string IHXresponse = string.Empty;


        /// <summary>
        /// Performs the GET for getClaim and the POST for save-and-process.
        /// </summary>
        APIRequest aPI = new APIRequest();
        /// <summary>
        /// Built up field by field during a run; its attribute and cover lists are replaced at the
        /// start of each run.
        /// </summary>
        SaveAndProcessReq saveAndProcess = new SaveAndProcessReq();
        /// <summary>
        /// Replaced by the deserialized getClaim reply on each run.
        /// </summary>
        getclaimRes getclaimRes = new getclaimRes();
        /// <summary>
        /// Holds the parsed save-and-process reply inside responsemapping.
        /// </summary>
        SaveandProcess_Response saveandProcess_Response=new SaveandProcess_Response();
        /// <summary>
        /// Reply object shared by both methods; every path sets id, statusCode and message before
        /// serializing it.
        /// </summary>
        IHXResponse response = new IHXResponse();

        /// <summary>
        /// Returns a serialized IHXResponse tagged with IHXAIUID: on success it carries the code
        /// and message of the save-and-process reply, and on any exception raised inside the try it
        /// carries 500 and the exception message.
        /// </summary>
        public string SaveandprocessMapping(IHXRequest IHX)
        {
            // These three lines run before the try, so a null RequestInfo or Payer_Claim_ID throws
            // to the caller rather than becoming a 500 reply.
            string claimNumber = IHX.RequestInfo.Payer_Claim_ID.ToString();
            // Both endpoints share the ClaimsCoreUrl base; getClaim takes the claim number as a
            // query parameter.
            string saveandprocess = ConfigurationManager.AppSettings["ClaimsCoreUrl"] + "/BaNCSServicesHL/api/ClaimServices/HealthClaim/13.0/saveAndProcessClaimEvents";
            string getclaim = ConfigurationManager.AppSettings["ClaimsCoreUrl"] + "/BaNCSServicesHL/api/ClaimServices/HealthClaim/13.0/getClaim?claimNumber="+ claimNumber + "";
            try
            {
                // The claim is read first because its status, reopen indicator, attributes and
                // covers are copied into the request.
                aPI.callApigetMethod(getclaim, out getclaimresponse);
                var serializer = new JavaScriptSerializer();
                // If the reply has no claimDetail, the lines below throw and the call ends in the
                // 500 reply.
                this.getclaimRes = serializer.Deserialize<getclaimRes>(getclaimresponse);
                saveAndProcess.flag = "SB";
                saveAndProcess.claimNumber = claimNumber;
                // ToString on a null status or reopenIndicator throws, so both must be present in
                // the getClaim reply.
                saveAndProcess.status = getclaimRes.claimDetail.status.ToString();
                saveAndProcess.reopenIndicator = getclaimRes.claimDetail.reopenIndicator.ToString();
                // A fresh list keeps attributes from an earlier run on this instance out of the
                // request.
                saveAndProcess.claimdetailAttribute = new List<ClaimdetailAttribute>();
                ClaimdetailAttribute claimdetailAttribute = new ClaimdetailAttribute();


                // Assigned a new ListOfCover for every bill line, so entries never share lists.
                ListOfCover listOfCovers;

                // Each getClaim attribute is tested against five names and copied only on a match,
                // keeping getClaim order; e.g. attributes Document Number, one with another name,
                // then Insured Member Code yield Document Number then Insured Member Code. A name
                // that repeats is copied each time.
                foreach (var item in this.getclaimRes.claimDetail.claimdetailAttribute)
                {
                    claimdetailAttribute = new ClaimdetailAttribute();
                    claimdetailAttribute.multisetAttribute = new List<MultisetAttribute>();
                    claimdetailAttribute.name = "Insured Member Code";
                    if (item.name == "Insured Member Code")
                    {
                        // A null value throws from ToString here and the whole call returns 500;
                        // the same holds for the other copied attributes except Type of Claim.
                        claimdetailAttribute.value = item.value.ToString();
                        saveAndProcess.claimdetailAttribute.Add(claimdetailAttribute);
                    }
                    claimdetailAttribute = new ClaimdetailAttribute();
                    claimdetailAttribute.multisetAttribute = new List<MultisetAttribute>();
                    claimdetailAttribute.name = "Document Number";
                    if (item.name == "Document Number")
                    {
                        claimdetailAttribute.value = item.value.ToString();
                        saveAndProcess.claimdetailAttribute.Add(claimdetailAttribute);
                    }
                    claimdetailAttribute = new ClaimdetailAttribute();
                    claimdetailAttribute.multisetAttribute = new List<MultisetAttribute>();
                    claimdetailAttribute.name = "Type of Claim";
                    if (item.name == "Type of Claim")
                    {
                        // Type of Claim is still added when its value is null or empty, with a
                        // null value; non-empty values are lowercased, e.g. "ABC" becomes "abc".
                        if (!string.IsNullOrEmpty(item.value))
                        {
                            claimdetailAttribute.value = item.value.ToLower();
                        }
                        saveAndProcess.claimdetailAttribute.Add(claimdetailAttribute);
                    }
                    claimdetailAttribute = new ClaimdetailAttribute();
                    claimdetailAttribute.multisetAttribute = new List<MultisetAttribute>();
                    claimdetailAttribute.name = "Relevant Clinical Finding";
                    if (item.name == "Relevant Clinical Finding")
                    {
                        claimdetailAttribute.value = item.value.ToString();
                        saveAndProcess.claimdetailAttribute.Add(claimdetailAttribute);
                    }
                    claimdetailAttribute = new ClaimdetailAttribute();
                    claimdetailAttribute.multisetAttribute = new List<MultisetAttribute>();
                    claimdetailAttribute.name = "Past history of present ailment, if any";
                    if (item.name == "Past history of present ailment, if any")
                    {
                        claimdetailAttribute.value = item.value.ToString();
                        saveAndProcess.claimdetailAttribute.Add(claimdetailAttribute);
                    }
                }
                // A single ICD Details attribute gathers every DSD primary diagnosis as a nested
                // group; it is added even with no diagnoses, with an empty group list.
                claimdetailAttribute = new ClaimdetailAttribute();
                claimdetailAttribute.multisetAttribute = new List<MultisetAttribute>();
                // Each diagnosis yields six attributes in fixed order with only ICD Code filled,
                // so three diagnoses give three groups, 18 attributes in all. A null DSD,
                // Digitization_Info or Primary_Diagnosis throws and ends in the 500 reply.
                for (int i = 0; i < IHX.Digitization.DSD.Digitization_Info.Primary_Diagnosis.Count; i++)
                {
                    MultisetAttribute multisetAttribute = new MultisetAttribute();
                    multisetAttribute.attributes = new List<Attribute>();
                    Attribute attribute = new Attribute();
                    attribute.name = "ICD Range";
                    attribute.value = "";
                    multisetAttribute.attributes.Add(attribute);

                    attribute = new Attribute();
                    attribute.name = "ICD Range Description";
                    attribute.value = "";
                    multisetAttribute.attributes.Add(attribute);

                    attribute = new Attribute();
                    attribute.name = "ICD Code";
                    // A missing code is sent as "", so each group always keeps all six attributes.
                    if (!string.IsNullOrEmpty(IHX.Digitization.DSD.Digitization_Info.Primary_Diagnosis[i].ICD_10_code))
                    {
                        attribute.value = IHX.Digitization.DSD.Digitization_Info.Primary_Diagnosis[i].ICD_10_code;
                    }
                    else
                    {
                        attribute.value = "";
                    }
                    multisetAttribute.attributes.Add(attribute);
                    attribute = new Attribute();
                    attribute.name = "ICD Description";
                    attribute.value = "";
                    multisetAttribute.attributes.Add(attribute);
                    attribute = new Attribute();
                    attribute.name = "ICD Long Description 2";
                    attribute.value = "";
                    multisetAttribute.attributes.Add(attribute);
                    attribute = new Attribute();
                    attribute.name = "Diagnosis Type";
                    attribute.value = "";
                    multisetAttribute.attributes.Add(attribute);
                    claimdetailAttribute.multisetAttribute.Add(multisetAttribute);
                }
                // Name and value are set after the loop; this attribute always comes last in
                // claimdetailAttribute.
                claimdetailAttribute.name = "ICD Details";
                claimdetailAttribute.value = "";
                saveAndProcess.claimdetailAttribute.Add(claimdetailAttribute);


                // One listOfCovers entry is built per line item.
                saveAndProcess.listOfCovers = new List<ListOfCover>();
                // Entries follow bill order, then line order: two bills with 3 and 2 lines give
                // five cover entries, the first three from bill one.
                for (int i = 0; i < IHX.Digitization.CBD.Digitization_Info.bills.Count; i++)// bill count
                {
                    for (int j = 0; j < IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details.Count; j++)// bill details
                    {
                        listOfCovers = new ListOfCover();
                        // Each existing cover adds its Cover and Cover Name, followed by the
                        // line's amounts.
                        listOfCovers.coverSetAttribute = new List<CoverSetAttribute>();
                        // With two existing covers, each listing Cover and Cover Name, a line gets
                        // eight attributes: Cover, Cover Name, Expected Amount, Approved Amount,
                        // then the same four for the second cover. A null cover list throws.
                        for(int n=0;this.getclaimRes.claimDetail.listOfCovers.Count > n; n++)
                        {
                            CoverSetAttribute coverSetAttribute = new CoverSetAttribute();
                            // Cover and Cover Name are copied in the order the cover lists them; a
                            // missing one is simply not added.
                            foreach (var item in this.getclaimRes.claimDetail.listOfCovers[n].coverSetAttribute)
                            {
                                coverSetAttribute = new CoverSetAttribute();
                                coverSetAttribute.name = "Cover";
                                if (item.name == "Cover")
                            {
                                    coverSetAttribute.value = item.value;
                                    listOfCovers.coverSetAttribute.Add(coverSetAttribute);
                            }
                                coverSetAttribute = new CoverSetAttribute();
                                coverSetAttribute.name = "Cover Name";
                                if(item.name == "Cover Name")
                                {
                                    coverSetAttribute.value = item.value;
                                    listOfCovers.coverSetAttribute.Add(coverSetAttribute);
                                }
                            }
                            coverSetAttribute = new CoverSetAttribute();
                                coverSetAttribute.name = "Expected Amount";
                            // Expected Amount is the whole bill's total, so every line of that
                            // bill repeats it, e.g. "1500" on each of three lines.
                            if (!string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_info.bill_total))
                            {
                                coverSetAttribute.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_info.bill_total.ToString();
                            }
                            else
                            {
                                coverSetAttribute.value = "";
                            }
                            listOfCovers.coverSetAttribute.Add(coverSetAttribute);
                            coverSetAttribute = new CoverSetAttribute();
                                coverSetAttribute.name = "Approved Amount";
                            // Approved Amount is the line's own net amount, copied as text.
                            if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].Net_amount))
                            {
                                coverSetAttribute.value = "";
                            }
                            else
                            {
                                coverSetAttribute.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].Net_amount.ToString();
                            }
                            listOfCovers.coverSetAttribute.Add(coverSetAttribute);
                        }
                        // Each line gets one SERVICE entity head with one grid row of 14 row
                        // attributes in fixed order, the last nesting the medicine details.
                        listOfCovers.entityHeads = new List<EntityHead>();
                        EntityHead entityHeads = new EntityHead();
                        entityHeads.entityGridRows = new List<EntityGridRow>();
                        EntityGridRow entityGridRows = new EntityGridRow();
                        entityGridRows.rowAttributes = new List<RowAttribute>();
                        RowAttribute rowAttributes = new RowAttribute();
                        rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                        rowAttributes.name = "Quantity";
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].unit.ToString()))
                        {
                            rowAttributes.value = "";
                        }
                        else
                        {
                            // unit is an int, so Quantity holds its decimal text, e.g. 2 becomes
                            // "2".
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].unit.ToString();
                        }
                        entityGridRows.rowAttributes.Add(rowAttributes);
                        rowAttributes = new RowAttribute();
                        rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                        // Manual Rejection, Rejected Amount and Room Type are always sent empty.
                        rowAttributes.name = "Manual Rejection";
                        rowAttributes.value = "";
                        entityGridRows.rowAttributes.Add(rowAttributes);
                        // l1_code decides both service type fields: when present, the code comes
                        // from l1_code and the description from l1, and a null l1 then throws.
                        // When absent, both are empty.
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l1_code))
                        {
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Type Code";
                            rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Type Description";
                            rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                        }
                        else
                        {
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Type Code";
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l1_code.ToString();
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Type Description";
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l1.ToString();
                            entityGridRows.rowAttributes.Add(rowAttributes);
                        }
                        // The same rule fills Service Name from l3 and Service Code from l3_code,
                        // name first.
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l3_code))
                        {
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Name";
                            rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Code";
                            rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                        }
                        else
                        {
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Name";
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l3.ToString();
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Code";
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l3_code.ToString();
                            entityGridRows.rowAttributes.Add(rowAttributes);
                        }
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Service Start Date";
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_info.bill_date.ToString()))
                        {
                            rowAttributes.value = "";
                        }
                        else
                        {
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_info.bill_date.ToString();
                        }
                        rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            // Bill Number comes from the bill header, so it repeats on every line
                            // of that bill.
                            rowAttributes.name = "Bill Number";
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_info.bill_number))
                        {
                            rowAttributes.value = "";
                        }
                        else
                        {
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_info.bill_number.ToString();
                        }
                        entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            // Billed Amount is the line's price text, not Gross_amount.
                            rowAttributes.name = "Billed Amount";
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].price))
                        {
                            rowAttributes.value = "";
                        }
                        else
                        {
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].price.ToString();
                        }
                        entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Disc.Amount";
                        // Disc.Amount is the line's Discount text, or "" when missing.
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].Discount))
                        {
                            rowAttributes.value = "";
                        }
                        else
                        {
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].Discount.ToString();
                        }
                        entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Rejected Amount";
                            rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Room Type";
                            rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            rowAttributes.name = "Deduction Reason";
                        // Deduction Reason is nme_remarks, copied whether or not is_nme is set.
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].nme_remarks))
                        {
                            rowAttributes.value = "";
                        }
                        else
                        {
                            rowAttributes.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].nme_remarks.ToString();
                        }
                        entityGridRows.rowAttributes.Add(rowAttributes);
                            // Medicine Details holds one nested group: Brand Name of Medicine from
                            // particular, then Price and Quantity, repeating values already sent
                            // above.
                            rowAttributes = new RowAttribute();
                            rowAttributes.multisetAttribute = new List<MultisetAttribute>();
                            MultisetAttribute multisetAttribute = new MultisetAttribute();
                            multisetAttribute.attributes = new List<Attribute>();
                            Attribute attribute = new Attribute();
                            attribute.name = "Brand Name of Medicine";
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].particular))
                        {
                            attribute.value = "";
                        }
                        else
                        {
                            attribute.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].particular.ToString();
                        }
                        multisetAttribute.attributes.Add(attribute);
                            attribute = new Attribute();
                            attribute.name = "Price";
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].price))
                        {
                            attribute.value = "";
                        }
                        else
                        {
                            attribute.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].price.ToString();
                        }
                        multisetAttribute.attributes.Add(attribute);
                            attribute = new Attribute();
                            attribute.name = "Quantity";
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].unit.ToString()))
                        {
                            attribute.value = "";
                        }
                        else
                        {
                            attribute.value = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].unit.ToString();
                        }
                        multisetAttribute.attributes.Add(attribute);
                            rowAttributes.multisetAttribute.Add(multisetAttribute);
                            rowAttributes.name = "Medicine Details";
                            rowAttributes.value = "";
                            entityGridRows.rowAttributes.Add(rowAttributes);
                            // setId is sent empty, and this row is the head's only row.
                            entityGridRows.setId = "";
                            entityHeads.entityGridRows.Add(entityGridRows);
                        // The head code repeats the line's l1_code, or is empty when that is
                        // missing; the head name is always empty.
                        if (string.IsNullOrEmpty(IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l1_code))
                        {
                            entityHeads.entityHeadCode = "";
                        }
                        else
                        {
                            entityHeads.entityHeadCode = IHX.Digitization.CBD.Digitization_Info.bills[i].bill_details[j].l1_code.ToString();
                        }
                        entityHeads.entityHeadName = "";
                        entityHeads.entityType = "SERVICE";
                        listOfCovers.entityHeads.Add(entityHeads);
                        saveAndProcess.listOfCovers.Add(listOfCovers);
                        // These six lists are reset to empty on every line, so they go out as []
                        // whenever there is at least one bill line; with no lines they keep
                        // whatever value they already had.
                        saveAndProcess.queryDetails = new List<object>();
                        saveAndProcess.requirements = new List<object>();
                        saveAndProcess.documents = new List<object>();
                        saveAndProcess.claimPayment = new List<object>();
                        saveAndProcess.relations = new List<object>();
                        saveAndProcess.notes = new List<object>();
                    }
                }

                // Serialized once, after every line has been added.
                saveprocessreq = new JavaScriptSerializer().Serialize(saveAndProcess);

                // The reply is mapped before logging, so logging runs only after a successful post.
                aPI.callApi(saveandprocess, saveprocessreq, out saveandprocessresponse);
                // responsemapping catches its own errors, so this always yields a JSON reply, even
                // when the post reply can't be parsed.
                IHXresponse = responsemapping(saveandprocessresponse, IHX.RequestInfo.IHXAIUID.ToString());
                // The insert gets the endpoint URL and request JSON; its integer result is passed
                // as @Id to SP_UpdateLogs together with the raw reply.
                ht.Clear();
                ht.Add("@RequestUri", saveandprocess);
                ht.Add("@RequestMessage", saveprocessreq);
                // A failure in either procedure is caught below, so the caller gets a 500 reply
                // even though the post has already been made.
                int logID = dAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", ht);
                ht.Clear();
                ht.Add("@Id", logID);
                ht.Add("@ResMessage", saveandprocessresponse.ToString());
                dAL.execute_sprc("SP_UpdateLogs", ht);

                return IHXresponse;
            }
            catch (Exception ex)
            {
                // Exceptions from any step inside the try end here; the reply keeps the request's
                // IHXAIUID, status 500 and the exception message.
                response.id = IHX.RequestInfo.IHXAIUID;
                response.statusCode = "500";
                response.message = ex.Message.ToString();
                IHXresponse = new JavaScriptSerializer().Serialize(response);
                return IHXresponse;
            }
        }

        /// <summary>
        /// Builds the caller's reply from the save-and-process reply text. It strips "200_", reads
        /// response.responseCode and responseMessage, and tags them with IHXId; any failure gives a
        /// 500 reply with the exception message instead.
        /// </summary>
        public string responsemapping(string saveandprocessresponse, string IHXId)
        {
            try
            {
                // Replace removes every "200_" in the text, not only a leading one; e.g. 200_{...}
                // becomes {...} before parsing. A null reply throws here and takes the 500 path.
                saveandprocessresponse = saveandprocessresponse.Replace("200_", "");
                saveandProcess_Response = new JavaScriptSerializer().Deserialize<SaveandProcess_Response>(saveandprocessresponse);
                response.id = IHXId;
                // A missing response, responseCode or responseMessage throws here and falls to the
                // 500 path.
                response.statusCode = saveandProcess_Response.response.responseCode.ToString();
                response.message = saveandProcess_Response.response.responseMessage.ToString();
                IHXresponse = new JavaScriptSerializer().Serialize(response);
                return IHXresponse;

            }
            catch (Exception ex)
            {
                // IHXId is still set, so even a failed mapping names the request it belongs to.
                response.id = IHXId;
                response.statusCode = "500";
                response.message = ex.Message.ToString();
                IHXresponse = new JavaScriptSerializer().Serialize(response);
                return IHXresponse;
            }
        }

    }
}
