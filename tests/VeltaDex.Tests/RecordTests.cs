/*
 * Runs setup, query, browse, key-walk and transaction calls through a logged-on
 * SYSPROWCFServicesClient. Each test gets a fresh ServiceManagerSite, which keeps each business
 * object's records in memory under the Key element of XmlIn.
 */
using System;
using Xunit;

namespace VeltaDex.Tests
{
    public class RecordTests : IDisposable
    {
        private readonly StandIn Site = new StandIn();

        public void Dispose()
        {
            Site.Dispose();
        }

        [Fact]
        public void SetupChangesAreSeenByQuery()
        {
            using (SYSPROWCFServicesClient Client = Site.Session())
            {
                Client.SetupAdd("ARSSCS", "<SetupCustomer/>", "<Customer><Key>000001</Key><Name>First</Name></Customer>");
                Client.SetupAdd("ARSSCS", "<SetupCustomer/>", "<Customer><Key>000002</Key><Name>Second</Name></Customer>");
                Assert.Contains("First", Client.QueryQuery("ARSSCS", "<Query><Key>000001</Key></Query>"));
                Assert.Contains("Second", Client.QueryQuery("ARSSCS", "<Query><Key>000002</Key></Query>"));

                // SetupUpdate replaces the stored text with this XmlIn. An empty parameter string
                // is accepted by the site.
                Client.SetupUpdate("ARSSCS", "", "<Customer><Key>000001</Key><Name>Renamed</Name></Customer>");
                Assert.Contains("Renamed", Client.QueryQuery("ARSSCS", "<Query><Key>000001</Key></Query>"));

                Client.SetupDelete("ARSSCS", "", "<Customer><Key>000002</Key></Customer>");
                // After the delete the site refuses the key. Assert.Throws matches only the exact
                // type Exception, not a subclass.
                Assert.Throws<Exception>(() => Client.QueryQuery("ARSSCS", "<Query><Key>000002</Key></Query>"));

                // Add is refused when the key already exists. The client passes on the site's
                // message without the "ERROR: " prefix.
                Exception Ex = Assert.Throws<Exception>(() => Client.SetupAdd("ARSSCS", "", "<Customer><Key>000001</Key></Customer>"));
                Assert.Equal("ARSSCS already has a record 000001", Ex.Message);
            }
        }

        [Fact]
        public void BrowseFetchAndKeysFollowKeyOrder()
        {
            using (SYSPROWCFServicesClient Client = Site.Session())
            {
                // The keys are added out of order so that the assertions show the site's ordinal
                // key order.
                foreach (string Key in new[] { "B", "C", "A" })
                    Client.SetupAdd("INVSTK", "", "<Item><Key>" + Key + "</Key></Item>");

                Assert.Equal("<Browse BusinessObject=\"INVSTK\"><Item><Key>A</Key></Item><Item><Key>B</Key></Item><Item><Key>C</Key></Item></Browse>",
                    Client.QueryBrowse("<Browse><BusinessObject>INVSTK</BusinessObject></Browse>"));

                string Middle = "<Fetch><BusinessObject>INVSTK</BusinessObject><Key>B</Key></Fetch>";
                Assert.Equal("<Item><Key>B</Key></Item>", Client.QueryFetch(Middle));
                Assert.Equal("C", Client.NextKey(Middle));
                Assert.Equal("A", Client.PreviousKey(Middle));
                // C is the highest key, so no key follows it and the site refuses with "No key
                // after C".
                Assert.Throws<Exception>(() => Client.NextKey("<Fetch><BusinessObject>INVSTK</BusinessObject><Key>C</Key></Fetch>"));
            }
        }

        [Fact]
        public void PostedTransactionIsFoundByItsNumber()
        {
            string XmlIn = "<PostSalesOrder><Order>SO1</Order></PostSalesOrder>";
            using (SYSPROWCFServicesClient Client = Site.Session())
            {
                // Build wraps XmlIn in a Journal element numbered one past the last posted number,
                // without storing it.
                Assert.Equal("<Journal Number=\"1\">" + XmlIn + "</Journal>", Client.TransactionBuild("SORTOI", XmlIn));
                Assert.Equal("1", Client.TransactionPost("SORTOI", "", XmlIn));
                // Post files the journal in the SORTOI table with its number as the key, so
                // QueryQuery finds it with Key 1.
                Assert.Equal(XmlIn, Client.QueryQuery("SORTOI", "<Query><Key>1</Key></Query>"));
            }
        }
    }
}
