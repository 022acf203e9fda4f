using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Xunit;

namespace Claim_Digitization.Tests
{
    public class ServiceTests
    {
        const string SavedMessage = "Claim CL1001 saved with 3 covers, approved amount 3750.50";

        [Fact]
        public void PostedBillsAreSavedAsOneCoverPerLine()
        {
            IHXResponse reply = new JavaScriptSerializer().Deserialize<IHXResponse>(Digitization.Post("CL1001"));

            Assert.Equal("200", reply.statusCode);
            Assert.Equal(SavedMessage, reply.message);
            Assert.Equal(Digitization.IHXAIUID, reply.id);
            List<ListOfCover> covers = Digitization.GetClaim("CL1001").listOfCovers;
            // Values are joined in the order their rows appear, not the order the filter names
            // them.
            Assert.Equal(new[] { "2|B-1001|1500.00", "10|B-1001|240.00", "3|P-2002|283.50" },
                covers.Select(cover => string.Join("|", cover.entityHeads.Single().entityGridRows.Single().rowAttributes
                    .Where(row => row.name == "Bill Number" || row.name == "Billed Amount" || row.name == "Quantity")
                    .Select(row => row.value))));
        }

        [Fact]
        public void ServiceLogHoldsTheRequestAndTheClaimsCoreCall()
        {
            string reply = Digitization.Post("CL1001");

            Hashtable parameters = new Hashtable();
            parameters.Add("@ResMessage", reply);
            // Single fails unless exactly one log row has this reply as its ResMessage.
            string[] inbound = Digitization.Query("SELECT Id, RequestUri, RequestMessage FROM ServiceLog WHERE ResMessage = @ResMessage", parameters).Single();
            Assert.Equal(Digitization.ServiceUrl, inbound[1]);
            Assert.Contains(Digitization.IHXAIUID, inbound[2]);
            parameters.Clear();
            parameters.Add("@Id", int.Parse(inbound[0]));
            parameters.Add("@Claim", "%\"claimNumber\":\"CL1001\"%");
            // Takes the latest earlier row that mentions CL1001 as the claims-core call. This
            // assumes that call is logged before the inbound request's row.
            string[] outbound = Digitization.Query("SELECT RequestUri, ResMessage FROM ServiceLog WHERE Id < @Id AND RequestMessage LIKE @Claim ORDER BY Id DESC LIMIT 1", parameters).Single();
            Assert.EndsWith("/HealthClaim/13.0/saveAndProcessClaimEvents", outbound[0]);
            Assert.Equal(SavedMessage, new JavaScriptSerializer().Deserialize<SaveandProcess_Response>(outbound[1]).response.responseMessage);
        }
    }
}
