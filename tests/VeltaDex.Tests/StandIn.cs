/*
 * Starts a ServiceManagerSite inside the test process on a free loopback port with fixed logon
 * details, and hands out clients for it. Dispose closes the site and deletes its media folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace VeltaDex.Tests
{
    // The stand-in web site in this process, on a free loopback port.
    public sealed class StandIn : IDisposable
    {
        public const string OperatorName = "ADMIN", Password = "secret", CompanyId = "EDU1", CompanyPassword = "";

        public readonly string BaseAddress;
        /// <summary>
        /// This is a random name under the temp folder. It is not created here, so Dispose deletes
        /// it only if a test made it.
        /// </summary>
        public readonly string MediaFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ServiceManagerSite Site;

        public StandIn()
        {
            // Port 0 lets the system pick a free port. The probe is stopped so that the site can
            // bind that number.
            TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
            Probe.Start();
            BaseAddress = "http://127.0.0.1:" + ((IPEndPoint)Probe.LocalEndpoint).Port;
            Probe.Stop();

            // HttpListener prefixes must end with a slash, so one is added here. BaseAddress stays
            // without it for the clients.
            Site = new ServiceManagerSite(BaseAddress + "/", MediaFolder, OperatorName, Password, CompanyId, CompanyPassword);
        }

        public SYSPROWCFServicesClient Session()
        {
            // Each call logs on a new session, which the caller must dispose to log off.
            return new SYSPROWCFServicesClient(BaseAddress, SYSPROWCFBinding.RESTHttp, OperatorName, Password, CompanyId, CompanyPassword);
        }

        public SYSPROWCFServicesPrimitiveClient Primitive()
        {
            // A primitive client holds no session. Callers log on with it or pass it an ENetGuid
            // from Session.
            return new SYSPROWCFServicesPrimitiveClient(BaseAddress, SYSPROWCFBinding.WebHttp);
        }

        public void Dispose()
        {
            Site.Dispose();
            if (Directory.Exists(MediaFolder))
                Directory.Delete(MediaFolder, true);
        }
    }
}
