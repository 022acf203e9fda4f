using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Xunit;

namespace Claim_Digitization.Tests
{
    /// <summary>
    /// What the mapping sends to the claims core, read back from the stand-in, and its error paths.
    /// </summary>
    public class MappingTests
    {
        [Fact]
        public void CarriesOnlyTheFiveMemberAttributesAndOneIcdMultisetPerDiagnosis()
        {
            Digitization.Post("CL1001");

            List<ClaimdetailAttribute> attributes = Digitization.GetClaim("CL1001").claimdetailAttribute;
            // Assert.Equal compares sequences element by element, so Type of Claim must sit at
            // index 2 and ICD Details at index 5.
            Assert.Equal(new[] { "Insured Member Code", "Document Number", "Type of Claim", "Relevant Clinical Finding", "Past history of present ailment, if any", "ICD Details" },
                attributes.Select(attribute => attribute.name));
            Assert.Equal("cashless", attributes[2].value);
            // Two diagnoses are expected, the second with an empty code. Single throws unless each
            // multiset holds exactly one ICD Code attribute.
            Assert.Equal(new[] { "A01.0", "" }, attributes[5].multisetAttribute.Select(diagnosis => diagnosis.attributes.Single(attribute => attribute.name == "ICD Code").value));
        }

        [Theory]
        [InlineData("CL1001", new[] { "Cover=IPD|Cover Name=In-patient Hospitalisation" })]
        [InlineData("CL1002", new[] { "Cover Name=Day Care Treatment|Cover=DAYCARE", "Cover=OPD|Cover Name=Out-patient Treatment" })]
        public void EachLineGetsEveryClaimCoverWithItsBillTotalAndNetAmount(string claimNumber, string[] claimCovers)
        {
            Digitization.Post(claimNumber);

            // For CL1001, covers("|Expected Amount=850.50|Approved Amount=850.50") gives
            // "Cover=IPD|Cover Name=In-patient Hospitalisation|Expected Amount=850.50|Approved
            // Amount=850.50". For CL1002, each of the two claim covers gets the amounts, joined by
            // "|".
            Func<string, string> covers = amounts => string.Join("|", claimCovers.Select(claimCover => claimCover + amounts));
            Assert.Equal(new[] { covers("|Expected Amount=5400.00|Approved Amount=2900.00"), covers("|Expected Amount=5400.00|Approved Amount="), covers("|Expected Amount=850.50|Approved Amount=850.50") },
                Digitization.GetClaim(claimNumber).listOfCovers.Select(line => string.Join("|", line.coverSetAttribute.Select(attribute => attribute.name + "=" + attribute.value))));
        }

        [Fact]
        public void LineWithoutCodesGetsEmptyServiceTypeAndServiceName()
        {
            Digitization.Post("CL1001");

            EntityHead head = Digitization.GetClaim("CL1001").listOfCovers[1].entityHeads.Single();
            Assert.Equal("", head.entityHeadCode);
            // Service Start Date also starts with "Service ", so it is excluded. The remaining
            // four rows must appear in this order, each with an empty value.
            Assert.Equal(new[] { "Service Type Code=", "Service Type Description=", "Service Name=", "Service Code=" },
                head.entityGridRows.Single().rowAttributes.Where(row => row.name.StartsWith("Service ") && row.name != "Service Start Date").Select(row => row.name + "=" + row.value));
        }

        [Fact]
        public void UnknownClaimGetsAnErrorReplyAndIsNotPosted()
        {
            IHXResponse reply = new JavaScriptSerializer().Deserialize<IHXResponse>(Digitization.Post("CL9999"));

            Assert.Equal("500", reply.statusCode);
            Assert.Equal(Digitization.IHXAIUID, reply.id);

            Hashtable parameters = new Hashtable();
            // The % on both ends matches any logged body containing "claimNumber":"CL9999" with no
            // space after the colon.
            parameters.Add("@Claim", "%\"claimNumber\":\"CL9999\"%");
            Assert.Empty(Digitization.Query("SELECT Id FROM ServiceLog WHERE RequestUri LIKE '%/saveAndProcessClaimEvents' AND RequestMessage LIKE @Claim", parameters));
        }

        [Fact]
        public void ResponseMappingDropsThe200MarkerBeforeReadingTheReply()
        {
            string reply = new mapping().responsemapping("200_{\"response\":{\"responseCode\":\"200\",\"responseMessage\":\"Claim saved\"}}", "IHX-1");

            Assert.Equal("{\"statusCode\":\"200\",\"message\":\"Claim saved\",\"id\":\"IHX-1\"}", reply);
        }

        [Fact]
        public void ResponseMappingAnswersAnErrorStatusForAReplyItCannotRead()
        {
            // The expected message is taken from JavaScriptSerializer's own exception on the same
            // text, so the test does not pin down its wording.
            string error = Assert.ThrowsAny<Exception>(() => new JavaScriptSerializer().Deserialize<SaveandProcess_Response>("Service Unavailable")).Message;

            Assert.Equal(new JavaScriptSerializer().Serialize(new IHXResponse { statusCode = "500", message = error, id = "IHX-1" }), new mapping().responsemapping("Service Unavailable", "IHX-1"));
        }
    }
}
