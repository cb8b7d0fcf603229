/*
 * Checks logon, logoff and a refused logon. SYSPROWCFServicesClient logs on when built and logs
 * off when disposed, and the site ties each session to the ENetGuid it hands out.
 */
using System;
using Xunit;

namespace VeltaDex.Tests
{
    public class SessionTests : IDisposable
    {
        private readonly StandIn Site = new StandIn();

        public void Dispose()
        {
            Site.Dispose();
        }

        [Fact]
        public void ClientLogsOnAndDisposeLogsOff()
        {
            string ENetGuid;
            using (SYSPROWCFServicesClient Client = Site.Session())
            {
                ENetGuid = Client.ENetGuid;
                Assert.True(Guid.TryParse(ENetGuid, out _));
                Assert.Contains("<Operator>ADMIN</Operator>", Client.GetLogonProfile());
            }

            // After Dispose the GUID is gone, so a separate primitive client gets the site's "No
            // live session" message.
            Exception Ex = Assert.Throws<Exception>(() => Site.Primitive().GetLogonProfile(ENetGuid));
            Assert.Equal("No live session " + ENetGuid, Ex.Message);
        }

        [Fact]
        public void LongLogonKeepsLanguageCode()
        {
            SYSPROWCFServicesPrimitiveClient Client = Site.Primitive();
            // The site keeps only the language code; it does not check the other long-logon
            // arguments.
            string ENetGuid = Client.Logon(StandIn.OperatorName, StandIn.Password, StandIn.CompanyId, StandIn.CompanyPassword, "05", "ldAll", "", "");

            Assert.Contains("<LanguageCode>05</LanguageCode>", Client.GetLogonProfile(ENetGuid));
        }

        [Fact]
        public void WrongPasswordIsRefusedWithoutErrorPrefix()
        {
            // The constructor itself logs on, so the wrong password fails there.
            Exception Ex = Assert.Throws<Exception>(() => new SYSPROWCFServicesClient(Site.BaseAddress, SYSPROWCFBinding.RESTHttp, StandIn.OperatorName, "wrong", StandIn.CompanyId, StandIn.CompanyPassword));

            Assert.StartsWith("Logon refused", Ex.Message);
        }
    }
}
