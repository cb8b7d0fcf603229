// A stand-in for the BELMEVELServiceManager web site, not the real one. It answers the REST routes
// (<BaseAddress>/Rest/...) that SYSPROWCFServicesPrimitiveClient calls, on System.Net.HttpListener, bound to
// loopback only. Sessions, records and journals are kept in memory only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace VeltaDex
{
    public class ServiceManagerSite : IDisposable
    {
        private readonly HttpListener Listener = new HttpListener();
        private readonly string MediaFolder, OperatorName, OperatorPassword, CompanyId, CompanyPassword;

        // Live sessions: ENetGuid -> the LanguageCode given at logon.
        private readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        // Records per business object, in key order.
        private readonly Dictionary<string, SortedDictionary<string, string>> Records = new Dictionary<string, SortedDictionary<string, string>>();
        // The number of the last journal entry posted per business object.
        private readonly Dictionary<string, int> Journals = new Dictionary<string, int>();

        public static void Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: ServiceManager <prefix> <media folder> <operator> <operator password> <company> <company password>");
                Environment.Exit(2);
            }

            using (ServiceManagerSite Site = new ServiceManagerSite(args[0], args[1], args[2], args[3], args[4], args[5]))
            {
                Console.WriteLine("Listening on " + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public ServiceManagerSite(string Prefix, string MediaFolder, string OperatorName, string OperatorPassword, string CompanyId, string CompanyPassword)
        {
            if (!new Uri(Prefix).IsLoopback)
                throw new ArgumentException("The stand-in listens on loopback only, not on " + Prefix);

            this.MediaFolder = MediaFolder;
            this.OperatorName = OperatorName;
            this.OperatorPassword = OperatorPassword;
            this.CompanyId = CompanyId;
            this.CompanyPassword = CompanyPassword;

            Listener.Prefixes.Add(Prefix);
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            Listener.Close();
        }

        // Requests are answered one at a time, so the state needs no lock.
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext Context;
                try
                {
                    Context = Listener.GetContext();
                }
                catch (Exception Ex) when (Ex is HttpListenerException || Ex is ObjectDisposedException)
                {
                    // Dispose stopped the listener.
                    return;
                }

                try
                {
                    Answer(Context);
                }
                catch (HttpListenerException)
                {
                    // The caller went away before its answer was written.
                }
            }
        }

        private void Answer(HttpListenerContext Context)
        {
            string UrlPath = Context.Request.Url.AbsolutePath;
            int At = UrlPath.IndexOf("/Rest/", StringComparison.Ordinal);
            string Route = At < 0 ? string.Empty : UrlPath.Substring(At + "/Rest/".Length);

            byte[] Body;
            try
            {
                if (Route.StartsWith("BELMEVELMedia/", StringComparison.Ordinal) || Route.StartsWith("BELMEVELImageThumbnail/", StringComparison.Ordinal))
                    Body = Media(Route, Context.Request.QueryString["enetGuid"]);
                else
                {
                    string Text = Call(Route, Context.Request.QueryString);
                    Body = Text == null ? null : Encoding.UTF8.GetBytes(Text);
                }
            }
            catch (RefusedException Ex)
            {
                Body = Encoding.UTF8.GetBytes("ERROR: " + Ex.Message);
            }
            catch (XmlException Ex)
            {
                Body = Encoding.UTF8.GetBytes("ERROR: XmlIn is not well-formed XML: " + Ex.Message);
            }

            Context.Response.StatusCode = Body == null ? 404 : 200;
            Context.Response.ContentType = "text/plain; charset=utf-8";
            if (Body != null)
                Context.Response.OutputStream.Write(Body, 0, Body.Length);
            Context.Response.Close();
        }

        // The answer to one route, or null for a route the site does not have.
        private string Call(string Route, NameValueCollection Query)
        {
            if (Route == "Logon")
            {
                if (Query["Operator"] != OperatorName || Query["OperatorPassword"] != OperatorPassword || Query["CompanyId"] != CompanyId || (Query["CompanyPassword"] ?? string.Empty) != CompanyPassword)
                    throw new RefusedException("Logon refused: unknown operator or company, or a wrong password");

                string ENetGuid = Guid.NewGuid().ToString();
                Sessions[ENetGuid] = Query["LanguageCode"] ?? string.Empty;
                return ENetGuid;
            }

            string UserId = Query["UserId"] ?? string.Empty;
            if (!Sessions.TryGetValue(UserId, out string LanguageCode))
                throw new RefusedException("No live session " + UserId);

            string BusinessObject = Query["BusinessObject"] ?? string.Empty;
            switch (Route)
            {
                case "Logoff":
                    Sessions.Remove(UserId);
                    return string.Empty;

                case "GetLogonProfile":
                    return new XElement("LogonProfile", new XElement("Operator", OperatorName), new XElement("CompanyId", CompanyId), new XElement("LanguageCode", LanguageCode)).ToString(SaveOptions.DisableFormatting);

                case "Query/Query":
                    return Record(BusinessObject, Element(XmlIn(Query), "Key"));

                case "Query/Browse":
                    BusinessObject = Element(XmlIn(Query), "BusinessObject");
                    return new XElement("Browse", new XAttribute("BusinessObject", BusinessObject), Table(BusinessObject).Values.Select(Xml => XDocument.Parse(Xml).Root)).ToString(SaveOptions.DisableFormatting);

                case "Query/Fetch":
                    {
                        XDocument In = XmlIn(Query);
                        return Record(Element(In, "BusinessObject"), Element(In, "Key"));
                    }

                case "NextKey":
                case "PreviousKey":
                    {
                        XDocument In = XmlIn(Query);
                        string Key = Element(In, "Key");
                        IEnumerable<string> Keys = Table(Element(In, "BusinessObject")).Keys;
                        string Found = Route == "NextKey" ? Keys.FirstOrDefault(K => string.CompareOrdinal(K, Key) > 0) : Keys.LastOrDefault(K => string.CompareOrdinal(K, Key) < 0);
                        if (Found == null)
                            throw new RefusedException("No key " + (Route == "NextKey" ? "after " : "before ") + Key);
                        return Found;
                    }

                case "Setup/Add":
                case "Setup/Update":
                case "Setup/Delete":
                    {
                        string Key = Element(XmlIn(Query), "Key");
                        SortedDictionary<string, string> Stored = Table(BusinessObject);
                        if (Stored.ContainsKey(Key) == (Route == "Setup/Add"))
                            throw new RefusedException(BusinessObject + (Route == "Setup/Add" ? " already has a record " : " has no record ") + Key);

                        if (Route == "Setup/Delete")
                            Stored.Remove(Key);
                        else
                            Stored[Key] = Query["XmlIn"];
                        return Key;
                    }

                case "Transaction/Build":
                case "Transaction/Post":
                    {
                        XDocument In = XmlIn(Query);
                        int Number = (Journals.TryGetValue(BusinessObject, out int Last) ? Last : 0) + 1;
                        if (Route == "Transaction/Build")
                            return new XElement("Journal", new XAttribute("Number", Number), In.Root).ToString(SaveOptions.DisableFormatting);

                        Journals[BusinessObject] = Number;
                        Table(BusinessObject)[Number.ToString()] = Query["XmlIn"];
                        return Number.ToString();
                    }
            }

            return null;
        }

        // The file <media folder>/{MultimediaFlag}/{ObjectType}/{KeyField}, for a live session; else null.
        // The thumbnail route gives the same file: the stand-in does not scale images.
        private byte[] Media(string Route, string EnetGuid)
        {
            string[] Parts = Route.Split('/');
            if (Parts.Length != 4 || EnetGuid == null || !Sessions.ContainsKey(EnetGuid))
                return null;

            string Folder = Path.GetFullPath(MediaFolder) + Path.DirectorySeparatorChar;
            string FileName = Path.GetFullPath(Path.Combine(Folder, Uri.UnescapeDataString(Parts[1]), Uri.UnescapeDataString(Parts[2]), Uri.UnescapeDataString(Parts[3])));
            return FileName.StartsWith(Folder, StringComparison.Ordinal) && File.Exists(FileName) ? File.ReadAllBytes(FileName) : null;
        }

        private static XDocument XmlIn(NameValueCollection Query)
        {
            return XDocument.Parse(Query["XmlIn"] ?? string.Empty);
        }

        // The text of the first element of that name.
        private static string Element(XDocument Xml, string Name)
        {
            XElement Found = Xml.Descendants(Name).FirstOrDefault();
            if (Found == null)
                throw new RefusedException("XmlIn has no " + Name + " element");
            return Found.Value;
        }

        private SortedDictionary<string, string> Table(string BusinessObject)
        {
            if (!Records.TryGetValue(BusinessObject, out SortedDictionary<string, string> Found))
                Records[BusinessObject] = Found = new SortedDictionary<string, string>(StringComparer.Ordinal);
            return Found;
        }

        private string Record(string BusinessObject, string Key)
        {
            if (!Table(BusinessObject).TryGetValue(Key, out string Xml))
                throw new RefusedException(BusinessObject + " has no record " + Key);
            return Xml;
        }

        private class RefusedException : Exception
        {
            public RefusedException(string Message) : base(Message)
            {
            }
        }
    }
}
