/*
 * Holds the data model of a digitization request: service and timing fields, the request ids and a
 * Digitization block with four sections, DC, CBD, LRD and DSD. CBD, LRD and DSD each pair a status
 * and messages with a DigitizationInfo. That DigitizationInfo holds bills, a financial summary,
 * per-page test results and coded diagnoses and procedures. DC lists page numbers and page types
 * per file. The mapping reads the request ids, the bills and line items of CBD and the primary
 * diagnoses of DSD, and passes string amounts on as text.
 */
using System;
using System.Collections.Generic;

namespace Claim_Digitization
{
    /// <summary>
    /// One bill: its header info plus its line items, each of which becomes its own cover entry in
    /// the save request.
    /// </summary>
    public class Bill
    {
        public BillInfo bill_info { get; set; }
        public List<BillDetail> bill_details { get; set; }
    }

    public class BillDetail
    {
        /// <summary>
        /// Copied into Brand Name of Medicine inside the line's Medicine Details group.
        /// </summary>
        public string particular { get; set; }
        /// <summary>
        /// Sent as decimal text in both Quantity attributes of the line, e.g. 2 becomes "2".
        /// </summary>
        public int unit { get; set; }
        /// <summary>
        /// Supplies both Billed Amount and the nested Price; null or empty is sent as "".
        /// </summary>
        public string price { get; set; }
        public string Gross_amount { get; set; }
        public string Discount { get; set; }
        /// <summary>
        /// Becomes the Approved Amount, repeated under every cover of this line.
        /// </summary>
        public string Net_amount { get; set; }
        public int line_id { get; set; }
        public string l1 { get; set; }
        public string l2 { get; set; }
        public string l3 { get; set; }
        /// <summary>
        /// When non-empty, this and l1 fill Service Type Code and Description and the entity head
        /// code; otherwise all three are sent empty.
        /// </summary>
        public string l1_code { get; set; }
        public string l2_code { get; set; }
        /// <summary>
        /// When non-empty, this and l3 fill Service Code and Service Name; otherwise both are
        /// empty.
        /// </summary>
        public string l3_code { get; set; }
        public bool is_nme { get; set; }
        /// <summary>
        /// Sent as Deduction Reason, whatever is_nme holds.
        /// </summary>
        public string nme_remarks { get; set; }
    }

    public class BillInfo
    {
        public int page_no { get; set; }
        public string bill_type { get; set; }
        /// <summary>
        /// The Expected Amount for every line of this bill, so lines of one bill all carry the same
        /// figure.
        /// </summary>
        public string bill_total { get; set; }
        public DateTime bill_date { get; set; }
        /// <summary>
        /// Sent as Bill Number on each line of this bill.
        /// </summary>
        public string bill_number { get; set; }
    }

    /// <summary>
    /// Same shape as DSD and LRD; the mapping takes its bills from this section.
    /// </summary>
    public class CBD
    {
        public string status { get; set; }
        public List<object> Message { get; set; }
        public DigitizationInfo Digitization_Info { get; set; }
    }

    public class ClassificationDetail
    {
        public string FileName { get; set; }
        public string PayerFileId { get; set; }
        public List<PageDetail> PageDetails { get; set; }
    }

    public class Data
    {
        public Metadata metadata { get; set; }
        public List<Test> tests { get; set; }
    }

    public class DC
    {
        public string status { get; set; }
        public List<ClassificationDetail> ClassificationDetail { get; set; }
    }

    public class Digitization
    {
        public DC DC { get; set; }
        public CBD CBD { get; set; }
        public LRD LRD { get; set; }
        public DSD DSD { get; set; }
    }

    public class DigitizationInfo
    {
        public List<Bill> bills { get; set; }
        public FinancialSummary financial_summary { get; set; }
        public List<File> Files { get; set; }
        public List<PrimaryDiagnosis> Primary_Diagnosis { get; set; }
        public List<Disease> Diseases { get; set; }
        public List<Procedure> Procedures { get; set; }
    }

    public class Disease
    {
        public string extracted_entity { get; set; }
        public string IHX_Standard_term { get; set; }
        public string ICD_10_code { get; set; }
    }

    /// <summary>
    /// The mapping takes Primary_Diagnosis from this section's Digitization_Info.
    /// </summary>
    public class DSD
    {
        public string status { get; set; }
        public List<object> Message { get; set; }
        public DigitizationInfo Digitization_Info { get; set; }
    }

    public class File
    {
        public string FileIDx { get; set; }
        public string Filename { get; set; }
        public List<Page> Pages { get; set; }
    }

    public class FinancialSummary
    {
        public string claimed_amount { get; set; }
        public List<string> financial_summary_from { get; set; }
        public string gross_bill_amount_total { get; set; }
        public string discount_total { get; set; }
        public string nme_total { get; set; }
        public string returns_total { get; set; }
        public string gross_payable_amount { get; set; }
    }

    public class LRD
    {
        public string status { get; set; }
        public List<object> Message { get; set; }
        public DigitizationInfo Digitization_Info { get; set; }
    }

    public class Metadata
    {
        public string ReportDate { get; set; }
    }

    public class Page
    {
        public string PageIDx { get; set; }
        public Data Data { get; set; }
    }

    public class PageDetail
    {
        public int PageNo { get; set; }
        public string PageType { get; set; }
    }

    public class PrimaryDiagnosis
    {
        public string extracted_entity { get; set; }
        public string IHX_Standard_term { get; set; }
        /// <summary>
        /// Sent as the ICD Code of the matching ICD Details group, or "" when missing.
        /// </summary>
        public string ICD_10_code { get; set; }
    }

    public class Procedure
    {
        public string extracted_entity { get; set; }
        public string IHX_Standard_term { get; set; }
    }

    public class RequestInfo
    {
        /// <summary>
        /// Echoed as id in the reply, on success and on failure alike.
        /// </summary>
        public string IHXAIUID { get; set; }
        /// <summary>
        /// Used as the claim number both for the getClaim query and in the save request.
        /// </summary>
        public string Payer_Claim_ID { get; set; }
    }

    public class IHXRequest
    {
        public string Service { get; set; }
        public string Source { get; set; }
        public DateTime Received_TS { get; set; }
        public DateTime Dispatch_TS { get; set; }
        public string Version { get; set; }
        public string Status { get; set; }
        public RequestInfo RequestInfo { get; set; }
        public Digitization Digitization { get; set; }
    }

    public class Standardisation
    {
        public string Test_name { get; set; }
        public string Test_value { get; set; }
        public string Units { get; set; }
        public string IHX_Standard_Test_name { get; set; }
    }

    public class Test
    {
        public string Fixed_Line_id { get; set; }
        public Standardisation Standardisation { get; set; }
    }
}
