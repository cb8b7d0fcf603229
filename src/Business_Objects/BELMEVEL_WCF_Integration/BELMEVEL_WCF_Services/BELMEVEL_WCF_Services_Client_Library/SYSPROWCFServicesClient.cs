/*
 * Wraps a primitive service client so callers log on once and then call query, setup and
 * transaction operations without handling the session value themselves. The constructor calls
 * Logon and keeps the returned string in ENetGuid. Each operation builds a new
 * SYSPROWCFServicesPrimitiveClient from BaseAddress and CurrentBinding, forwards its arguments
 * with ENetGuid put first, and returns the result string unchanged. Dispose calls Logoff with the
 * same value, so the order is construct, call operations, then dispose. Exceptions from the
 * primitive client reach the caller.
 */
using System;

namespace VeltaDex
{
    public class SYSPROWCFServicesClient : IDisposable
    {
        /// <summary>
        /// Binding given to every primitive client this wrapper creates; the constructor sets it
        /// together with BaseAddress.
        /// </summary>
        SYSPROWCFBinding CurrentBinding;

        /// <summary>
        /// Holds the Logon result and is passed as the first argument of every forwarded call and
        /// of Logoff; because the setter is public, a caller can replace it, and later calls,
        /// including Dispose, use the new value.
        /// </summary>
        public string ENetGuid { get; set; }

        /// <summary>
        /// Starts empty, but the constructor assigns it before Logon, so every method sees the
        /// caller's address.
        /// </summary>
        private string BaseAddress = string.Empty;

        /// <summary>
        /// Logs on at once, so a constructed instance already holds a session value; if Logon
        /// throws, the exception leaves the constructor, no instance reaches the caller, and there
        /// is nothing to dispose.
        /// </summary>
        public SYSPROWCFServicesClient(string BaseAddress, SYSPROWCFBinding binding, string OperatorName, string Password, string CompanyId, string CompanyPassword)
        {
            try
            {
                this.BaseAddress = BaseAddress;
                CurrentBinding = binding;

                // This primitive client is used only for the logon and then dropped; the later
                // methods each build their own.
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                ENetGuid = PrimitiveClient.Logon(OperatorName, Password, CompanyId, CompanyPassword);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public void Dispose()
        {
            try
            {
                // A null or empty ENetGuid skips Logoff, so no request is sent when Logon returned
                // an empty string or a caller cleared the property.
                if (!string.IsNullOrEmpty(ENetGuid))
                {
                    SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                    PrimitiveClient.Logoff(ENetGuid);
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// This and every operation below follow one pattern: a fresh primitive client per call,
        /// ENetGuid put before the caller's arguments, and the returned string passed back as is.
        /// </summary>
        public string GetLogonProfile()
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.GetLogonProfile(ENetGuid);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Unlike QueryBrowse and QueryFetch, this query also names a business object; here and
        /// below the XML strings go through without being inspected.
        /// </summary>
        public string QueryQuery(string BusinessObject, string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.QueryQuery(ENetGuid, BusinessObject, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public string QueryBrowse(string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.QueryBrowse(ENetGuid, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public string QueryFetch(string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.QueryFetch(ENetGuid, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Between calls this wrapper stores nothing beyond ENetGuid, BaseAddress and
        /// CurrentBinding, so PreviousKey and NextKey forward only the XML the caller supplies.
        /// </summary>
        public string PreviousKey(string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.PreviousKey(ENetGuid, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public string NextKey(string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.NextKey(ENetGuid, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// The three Setup methods share one shape: business object, parameter XML and input XML,
        /// forwarded in that order after ENetGuid.
        /// </summary>
        public string SetupAdd(string BusinessObject, string XmlParameters, string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.SetupAdd(ENetGuid, BusinessObject, XmlParameters, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public string SetupDelete(string BusinessObject, string XmlParameters, string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.SetupDelete(ENetGuid, BusinessObject, XmlParameters, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public string SetupUpdate(string BusinessObject, string XmlParameters, string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.SetupUpdate(ENetGuid, BusinessObject, XmlParameters, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Takes no parameter XML, unlike TransactionPost, which forwards XmlParameters between
        /// BusinessObject and XmlIn.
        /// </summary>
        public string TransactionBuild(string BusinessObject, string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.TransactionBuild(ENetGuid, BusinessObject, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public string TransactionPost(string BusinessObject, string XmlParameters, string XmlIn)
        {
            try
            {
                SYSPROWCFServicesPrimitiveClient PrimitiveClient = new SYSPROWCFServicesPrimitiveClient(BaseAddress, CurrentBinding);
                return PrimitiveClient.TransactionPost(ENetGuid, BusinessObject, XmlParameters, XmlIn);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
    }
}
