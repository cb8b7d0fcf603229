/*
 * Checks that each Async call of SYSPROWCFServicesPrimitiveClient hands its result to its own
 * CallBack event, and that failures arrive there as "ERROR: " text instead of being thrown. Each
 * test gets its own ServiceManagerSite through StandIn, and Dispose stops it afterwards. The
 * Answer helper turns one firing of an event into a returned string.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace VeltaDex.Tests
{
    public class AsyncTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with no sessions,
        /// records or journals.
        /// </summary>
        private readonly StandIn Site = new StandIn();
        private readonly SYSPROWCFServicesPrimitiveClient Client;

        public AsyncTests()
        {
            Client = Site.Primitive();
        }

        public void Dispose()
        {
            Site.Dispose();
        }

        // Makes the call and answers what the event that Subscribe names hands on.
        private static string Answer(Action<SYSPROWCFServicesPrimitiveClient.CallbackDelegate> Subscribe, Action Call)
        {
            TaskCompletionSource<string> Done = new TaskCompletionSource<string>();
            // TrySetResult rather than SetResult, because handlers pile up: the second
            // LogonCallBack subscription leaves the first handler attached, so a later logon fires
            // it again on an already completed source, and that must not throw.
            Subscribe(CallOutput => Done.TrySetResult(CallOutput));
            // Subscribing before the call means an event raised before Call returns is still
            // caught.
            Call();
            // A call whose event never fires fails here after ten seconds, with a message naming
            // that case.
            Assert.True(Done.Task.Wait(TimeSpan.FromSeconds(10)), "the call's own event did not fire");
            return Done.Task.Result;
        }

        [Fact]
        public void EachAsyncCallAnswersThroughItsOwnEvent()
        {
            // The GUID from this first logon is the session for the rest of the test.
            string ENetGuid = Answer(H => Client.LogonCallBack += H, () => Client.LogonAsync(StandIn.OperatorName, StandIn.Password, StandIn.CompanyId, StandIn.CompanyPassword));
            Assert.True(Guid.TryParse(ENetGuid, out _));
            // The eight-argument overload carries LanguageCode "05". The site stores it with the
            // new session, and GetLogonProfile echoes it back.
            string Other = Answer(H => Client.LogonCallBack += H, () => Client.LogonAsync(StandIn.OperatorName, StandIn.Password, StandIn.CompanyId, StandIn.CompanyPassword, "05", "", "", ""));
            Assert.Contains("<LanguageCode>05</LanguageCode>", Client.GetLogonProfile(Other));

            // Setup calls answer with the Key element of XmlIn, here "A".
            Assert.Equal("A", Answer(H => Client.SetupAddCallBack += H, () => Client.SetupAddAsync(ENetGuid, "INVSTK", "", "<Item><Key>A</Key></Item>")));
            Client.SetupAdd(ENetGuid, "INVSTK", "", "<Item><Key>B</Key></Item>");
            Client.SetupAdd(ENetGuid, "INVSTK", "", "<Item><Key>C</Key></Item>");
            Assert.Equal("A", Answer(H => Client.SetupUpdateCallBack += H, () => Client.SetupUpdateAsync(ENetGuid, "INVSTK", "", "<Item><Key>A</Key><Name>Bolt</Name></Item>")));
            // The site keeps XmlIn exactly as sent, so the query returns the updated record text
            // unchanged.
            Assert.Equal("<Item><Key>A</Key><Name>Bolt</Name></Item>", Answer(H => Client.QueryQueryCallBack += H, () => Client.QueryQueryAsync(ENetGuid, "INVSTK", "<Query><Key>A</Key></Query>")));

            // Middle names key B. Browse reads only its BusinessObject element, while Fetch and
            // the key calls also read its Key.
            string Middle = "<Fetch><BusinessObject>INVSTK</BusinessObject><Key>B</Key></Fetch>";
            // Records are held in ordinal key order, so the browse starts with A even though A was
            // updated last.
            Assert.StartsWith("<Browse BusinessObject=\"INVSTK\"><Item><Key>A</Key>", Answer(H => Client.QueryBrowseCallBack += H, () => Client.QueryBrowseAsync(ENetGuid, Middle)));
            Assert.Equal("<Item><Key>B</Key></Item>", Answer(H => Client.QueryFetchCallBack += H, () => Client.QueryFetchAsync(ENetGuid, Middle)));
            // NextKey gives the first stored key above B, and PreviousKey gives the last one below
            // it.
            Assert.Equal("C", Answer(H => Client.NextKeyCallBack += H, () => Client.NextKeyAsync(ENetGuid, Middle)));
            Assert.Equal("A", Answer(H => Client.PreviousKeyCallBack += H, () => Client.PreviousKeyAsync(ENetGuid, Middle)));
            Assert.Equal("C", Answer(H => Client.SetupDeleteCallBack += H, () => Client.SetupDeleteAsync(ENetGuid, "INVSTK", "", "<Item><Key>C</Key></Item>")));

            // SORTOI has no journal yet, so Build numbers it 1 without storing anything. The empty
            // element is serialised as "<Order />".
            Assert.Equal("<Journal Number=\"1\"><Order /></Journal>", Answer(H => Client.TransactionBuildCallBack += H, () => Client.TransactionBuildAsync(ENetGuid, "SORTOI", "<Order/>")));
            // Post also gets number 1, because Build did not advance the count.
            Assert.Equal("1", Answer(H => Client.TransactionPostCallBack += H, () => Client.TransactionPostAsync(ENetGuid, "SORTOI", "", "<Order/>")));

            // Logoff answers with empty text and removes the session, so the next call on that
            // GUID is refused.
            Assert.Equal(string.Empty, Answer(H => Client.LogoffCallBack += H, () => Client.LogoffAsync(ENetGuid)));
            Assert.Throws<Exception>(() => Client.GetLogonProfile(ENetGuid));
        }

        [Fact]
        public void AsyncFailureReachesTheCallBackAsErrorText()
        {
            // A refused logon comes back through LogonCallBack as the site's "ERROR: " text.
            Assert.StartsWith("ERROR: ", Answer(H => Client.LogonCallBack += H, () => Client.LogonAsync(StandIn.OperatorName, "wrong", StandIn.CompanyId, StandIn.CompanyPassword)));

            // Once the listener is closed, no answer can come. The test expects the client to
            // report this through LogoffCallBack as ERROR text too.
            Site.Dispose();
            Assert.StartsWith("ERROR: ", Answer(H => Client.LogoffCallBack += H, () => Client.LogoffAsync(Guid.NewGuid().ToString())));
        }
    }
}
