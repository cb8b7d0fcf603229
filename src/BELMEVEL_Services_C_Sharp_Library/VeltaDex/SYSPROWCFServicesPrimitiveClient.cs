/*
 * Wraps a REST service: each public method builds a query URL under BaseAddress plus "/Rest/",
 * percent-encodes every value through EscapeValue, and issues an HTTP GET with a new WebClient.
 * Synchronous calls return the response body as text and turn an in-band "ERROR: " body into an
 * exception, while the media and thumbnail calls save raw bytes to a local file. Async calls tag
 * the request with a method-name string, and webClient_OpenReadCompleted uses that string to
 * choose which public event gets the body. Every request path checks that the binding given to the
 * constructor is WebHttp and throws otherwise.
 */
using System;
using System.Net;
using System.IO;

namespace VeltaDex
{
  // Service client for connecting to a BELMEVELServiceManager website.
  //
  // This class can be used as a class library into your .NET project to call the Services REST
  // interface of the BELMEVELServiceManager web site.
  public class SYSPROWCFServicesPrimitiveClient
  {
    /// <summary>
    /// Read on every request; any value other than WebHttp makes each call throw "Invalid Binding
    /// selected for communication".
    /// </summary>
    private SYSPROWCFBinding CurrentBinding; 
    /// <summary>
    /// Every URL is this value followed by "/Rest/", so a base ending in a slash yields a doubled
    /// slash; e.g. base "B" gives "B/Rest/Logoff?UserId=x".
    /// </summary>
    private string BaseAddress = string.Empty; 

    /// <summary>
    /// Receives the full response body, or after a transport failure the text "ERROR: " followed by
    /// the exception message.
    /// </summary>
    public delegate void CallbackDelegate(string CallOutput);
    
    /// <summary>
    /// Only stores both values; the binding is not validated until the first request.
    /// </summary>
    public SYSPROWCFServicesPrimitiveClient(string BaseAddress, SYSPROWCFBinding binding)
    {
      try
      {
        this.BaseAddress = BaseAddress;
        this.CurrentBinding = binding;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Opens a GET stream, reads the whole body as text and returns it; a body starting with
    /// "ERROR: " becomes an exception instead, e.g. "ERROR: bad key" throws with message "bad key".
    /// </summary>
    private string CallAddress(string Address)
    {
      try
      {
        if (CurrentBinding == SYSPROWCFBinding.WebHttp)
        {
          using (WebClient client = new WebClient())
          {
            using (Stream stream = client.OpenRead(Address))
            {
              using (StreamReader reader = new StreamReader(stream))
              {
                string ret = reader.ReadToEnd();
                reader.Close();

                // The server signals failure inside the body, so a response that arrived
                // successfully can still throw here; Replace strips every occurrence of the
                // marker, not only the leading one.
                if (ret.StartsWith("ERROR: "))
                {
                  throw new Exception(ret.Replace("ERROR: ", ""));
                }

                stream.Close();

                return ret;
              }
            }
          }
        }

        // Reached only when the binding is not WebHttp.
        throw new Exception("Invalid Binding selected for communication");
      }
      catch (Exception ex)
      {
        throw ex;
      }
    } 

    /// <summary>
    /// Returns the raw response bytes with no "ERROR: " check, so an error body would be handed
    /// back as ordinary data for the callers to write to disk.
    /// </summary>
    private byte[] CallAddressStream(string Address)
    {
      try
      {
        if (CurrentBinding == SYSPROWCFBinding.WebHttp)
        {
          using (WebClient client = new WebClient())
          {
            return client.DownloadData(Address);
 
          }
        }

        throw new Exception("Invalid Binding selected for communication");
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    
    /// <summary>
    /// Starts a non-blocking GET and returns at once; MethodName travels as the request's user
    /// state and must equal one of the strings tested in webClient_OpenReadCompleted, or the
    /// response is read and then dropped.
    /// </summary>
    private void CallRestAddressAsync(string Address, string MethodName)
    {
      try
      {
        if (CurrentBinding == SYSPROWCFBinding.WebHttp)
        {
            using (WebClient webClient = new WebClient())
            {
                // The handler is attached before the request starts, so the completion event
                // cannot be raised before anyone is listening.
                webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);

                // new Uri throws for a malformed address here, on the caller's thread, before any
                // request is sent.
                webClient.OpenReadAsync(new Uri(Address), MethodName);
             }

            return;

        }

        throw new Exception("Invalid Binding selected for communication");
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    /// <summary>
    /// Turns a failed request into a stream holding "ERROR: " plus the message, so success and
    /// failure share one read path and subscribers get text rather than an exception; unlike
    /// CallAddress, the prefix is kept and nothing is thrown.
    /// </summary>
    private void webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
    {
      try
      {
        using (Stream stream = e.Error == null ? e.Result : new MemoryStream(System.Text.Encoding.UTF8.GetBytes("ERROR: " + e.Error.Message)))
        {
          using (StreamReader reader = new StreamReader(stream))
          {
            string ret = reader.ReadToEnd();
            reader.Close();
            stream.Close(); 

            // The as-cast gives null for a non-string state, and null matches no branch, so no
            // event is raised.
            string callbackName = e.UserState as string;

            // For "Logon" and "TransactionBuild" the subscriber check sits inside the condition;
            // with no subscriber the chain falls through the remaining comparisons, none match,
            // and nothing is invoked, the same outcome as the other branches.
            if (callbackName == "Logon" && this.LogonCallBack != null)
              this.LogonCallBack(ret);
            else if (callbackName == "Logoff")
            {
              if (this.LogoffCallBack != null)
                this.LogoffCallBack(ret);
            }

            else if (callbackName == "QueryQuery")
            {
              if (this.QueryQueryCallBack != null)
                this.QueryQueryCallBack(ret);
            }
            else if (callbackName == "QueryFetch")
            {
              if (this.QueryFetchCallBack != null)
                this.QueryFetchCallBack(ret);
            }
            else if (callbackName == "QueryBrowse")
            {
              if (this.QueryBrowseCallBack != null)
                this.QueryBrowseCallBack(ret);
            }
            else if (callbackName == "PreviousKey")
            {
              if (this.PreviousKeyCallBack != null)
                this.PreviousKeyCallBack(ret);
            }
            else if (callbackName == "NextKey")
            {
              if (this.NextKeyCallBack != null)
                this.NextKeyCallBack(ret);
            }
            else if (callbackName == "SetupAdd")
            {
              if (this.SetupAddCallBack != null)
                this.SetupAddCallBack(ret);
            }
            else if (callbackName == "SetupUpdate")
            {
              if (this.SetupUpdateCallBack != null)
                this.SetupUpdateCallBack(ret);
            }
            else if (callbackName == "SetupDelete")
            {
              if (this.SetupDeleteCallBack != null)
                this.SetupDeleteCallBack(ret);
            }
            else if (callbackName == "TransactionPost")
            {
              if (this.TransactionPostCallBack != null)
                this.TransactionPostCallBack(ret);
            }
            else if (callbackName == "TransactionBuild" && this.TransactionBuildCallBack != null)
              this.TransactionBuildCallBack(ret);
            
          }
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
     
    /// <summary>
    /// Null becomes an empty value, so the parameter is still sent as "Key="; EscapeDataString
    /// percent-encodes reserved characters, e.g. "a&amp;b c" becomes "a%26b%20c", so a value cannot
    /// split the query string.
    /// </summary>
    private static string EscapeValue(string value)
    {
      return value == null ? string.Empty : Uri.EscapeDataString(value);
    }

    /// <summary>
    /// Sends UserId as the only parameter and returns the body text.
    /// </summary>
    public string GetLogonProfile(string UserId)
    {
      try
      {
         string loadQuery = BaseAddress + "/Rest/" + string.Format("GetLogonProfile?UserId={0}", EscapeValue(UserId));
         return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Sends all eight values in the query string; null arguments are sent as empty parameters
    /// rather than left out.
    /// </summary>
    public string Logon(string OperatorName, string Password, string CompanyId, string CompanyPassword, string LanguageCode, string LogLevel, string EncoreInstance, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Logon?Operator={0}&OperatorPassword={1}&CompanyId={2}&CompanyPassword={3}&LanguageCode={4}&LogLevel={5}&EncoreInstance={6}&XmlIn={7}", EscapeValue(OperatorName),EscapeValue(Password),EscapeValue(CompanyId),EscapeValue(CompanyPassword),EscapeValue(LanguageCode),EscapeValue(LogLevel),EscapeValue(EncoreInstance),EscapeValue(XmlIn));
     
        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Leaves LanguageCode, LogLevel, EncoreInstance and XmlIn out of the URL entirely, unlike the
    /// longer overload, which would send them empty.
    /// </summary>
    public string Logon(string OperatorName, string Password, string CompanyId, string CompanyPassword)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Logon?Operator={0}&OperatorPassword={1}&CompanyId={2}&CompanyPassword={3}", EscapeValue(OperatorName), EscapeValue(Password), EscapeValue(CompanyId), EscapeValue(CompanyPassword));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// The guid is sent under the parameter name UserId.
    /// </summary>
    public string Logoff(string ENetGuid)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Logoff?UserId={0}", EscapeValue(ENetGuid));
        
        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Posts to the "Query/Query" path with UserId, BusinessObject and XmlIn.
    /// </summary>
    public string QueryQuery(string UserId,string BusinessObject,string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Query/Query?UserId={0}&BusinessObject={1}&XmlIn={2}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlIn));
       
        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Same shape as QueryFetch but on the "Query/Browse" path; neither takes a business object.
    /// </summary>
    public string QueryBrowse(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Query/Browse?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    public string QueryFetch(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Query/Fetch?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));
        
        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Sends UserId and XmlIn to the "PreviousKey" path; NextKey below uses the same parameters.
    /// </summary>
    public string PreviousKey(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("PreviousKey?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    public string NextKey(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("NextKey?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Setup/Add, Setup/Delete and Setup/Update share one parameter set of UserId, BusinessObject,
    /// XmlParameters and XmlIn, differing only in path.
    /// </summary>
    public string SetupAdd(string UserId,string BusinessObject,string XmlParameters,string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Setup/Add?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}",EscapeValue(UserId),EscapeValue(BusinessObject),EscapeValue(XmlParameters),EscapeValue(XmlIn));
        
        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    public string SetupDelete(string UserId, string BusinessObject, string XmlParameters, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Setup/Delete?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlParameters), EscapeValue(XmlIn));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    public string SetupUpdate(string UserId, string BusinessObject, string XmlParameters, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Setup/Update?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlParameters), EscapeValue(XmlIn));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Unlike TransactionPost, this takes no XmlParameters.
    /// </summary>
    public string TransactionBuild(string UserId, string BusinessObject, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Transaction/Build?UserId={0}&BusinessObject={1}&XmlIn={2}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlIn));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    public string TransactionPost(string UserId, string BusinessObject, string XmlParameters, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Transaction/Post?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlParameters), EscapeValue(XmlIn));

        return CallAddress(loadQuery); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
 

    /// <summary>
    /// Format slot {0} is the guid in the query while {1} to {3} fill path segments, e.g. flag "M",
    /// type "T", key "K", guid "G" gives "B/Rest/BELMEVELMedia/M/T/K?enetGuid=G"; escaping turns a
    /// "/" inside a value into "%2F", so each value stays one segment.
    /// </summary>
    public void CopyMediaToClient(string  MultimediaFlag, string ObjectType, string KeyField, string EnetGuid, string Filename)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("BELMEVELMedia/{1}/{2}/{3}?enetGuid={0}",  EscapeValue(EnetGuid), EscapeValue(MultimediaFlag), EscapeValue(ObjectType), EscapeValue(KeyField));

        // The download finishes before WriteAllBytes runs, so a failed request leaves any existing
        // file untouched; a successful one replaces it.
        System.IO.File.WriteAllBytes(Filename,CallAddressStream(loadQuery));
       }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    /// <summary>
    /// Builds the URL like CopyMediaToClient and adds Width and Height as plain integers in the
    /// query.
    /// </summary>
    public void CopyThumbnailToClient(string MultimediaFlag, string ObjectType, string KeyField, string EnetGuid, string Filename, int Width, int Height)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("BELMEVELImageThumbnail/{1}/{2}/{3}?enetGuid={0}&Width={4}&Height={5}", EscapeValue(EnetGuid), EscapeValue(MultimediaFlag), EscapeValue(ObjectType), EscapeValue(KeyField),Width,Height);

        System.IO.File.WriteAllBytes(Filename,CallAddressStream(loadQuery)); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
     
     
    /// <summary>
    /// Builds the same URL as the eight-argument Logon and returns before any response; the body or
    /// error text later arrives through LogonCallBack.
    /// </summary>
    public void LogonAsync(string OperatorName, string Password, string CompanyId, string CompanyPassword, string LanguageCode, string LogLevel, string EncoreInstance, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Logon?Operator={0}&OperatorPassword={1}&CompanyId={2}&CompanyPassword={3}&LanguageCode={4}&LogLevel={5}&EncoreInstance={6}&XmlIn={7}", EscapeValue(OperatorName), EscapeValue(Password), EscapeValue(CompanyId), EscapeValue(CompanyPassword), EscapeValue(LanguageCode), EscapeValue(LogLevel), EscapeValue(EncoreInstance), EscapeValue(XmlIn));

        // "Logon" is the key the completion handler matches to pick LogonCallBack.
        CallRestAddressAsync(loadQuery, "Logon"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    /// <summary>
    /// Shared by both LogonAsync overloads, since each tags its request "Logon".
    /// </summary>
    public event CallbackDelegate LogonCallBack;
    
    /// <summary>
    /// Async form of the four-argument Logon, with the same omitted parameters.
    /// </summary>
    public void LogonAsync(string OperatorName, string Password, string CompanyId, string CompanyPassword)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Logon?Operator={0}&OperatorPassword={1}&CompanyId={2}&CompanyPassword={3}", EscapeValue(OperatorName), EscapeValue(Password), EscapeValue(CompanyId), EscapeValue(CompanyPassword));

        CallRestAddressAsync(loadQuery, "Logon"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    /// <summary>
    /// Result or error text is delivered to LogoffCallBack.
    /// </summary>
    public void LogoffAsync(string ENetGuid)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Logoff?UserId={0}", EscapeValue(ENetGuid));
        
        CallRestAddressAsync(loadQuery, "Logoff"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Raised only when a completed request carries the state "Logoff".
    /// </summary>
    public event CallbackDelegate LogoffCallBack;
    
    /// <summary>
    /// Result arrives through QueryQueryCallBack under the key "QueryQuery".
    /// </summary>
    public void QueryQueryAsync(string UserId,string BusinessObject,string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Query/Query?UserId={0}&BusinessObject={1}&XmlIn={2}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlIn));
        
        CallRestAddressAsync(loadQuery, "QueryQuery"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate QueryQueryCallBack;
    
    /// <summary>
    /// Result arrives through QueryBrowseCallBack under the key "QueryBrowse".
    /// </summary>
    public void QueryBrowseAsync(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Query/Browse?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "QueryBrowse"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate QueryBrowseCallBack;
    
     
    /// <summary>
    /// Result arrives through QueryFetchCallBack under the key "QueryFetch".
    /// </summary>
    public void QueryFetchAsync(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Query/Fetch?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));
        
        CallRestAddressAsync(loadQuery, "QueryFetch"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate QueryFetchCallBack;
    
     
    /// <summary>
    /// Result arrives through PreviousKeyCallBack under the key "PreviousKey".
    /// </summary>
    public void PreviousKeyAsync(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("PreviousKey?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "PreviousKey"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate PreviousKeyCallBack;
    
    /// <summary>
    /// Result arrives through NextKeyCallBack under the key "NextKey".
    /// </summary>
    public void NextKeyAsync(string UserId, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("NextKey?UserId={0}&XmlIn={1}", EscapeValue(UserId), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "NextKey"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate NextKeyCallBack;
    
    /// <summary>
    /// Result arrives through SetupAddCallBack under the key "SetupAdd".
    /// </summary>
    public void SetupAddAsync(string UserId,string BusinessObject,string XmlParameters,string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Setup/Add?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlParameters), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "SetupAdd"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate SetupAddCallBack;
    
    /// <summary>
    /// Result arrives through SetupDeleteCallBack under the key "SetupDelete".
    /// </summary>
    public void SetupDeleteAsync(string UserId, string BusinessObject, string XmlParameters, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Setup/Delete?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlParameters), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "SetupDelete"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate SetupDeleteCallBack;
    
    /// <summary>
    /// Result arrives through SetupUpdateCallBack under the key "SetupUpdate".
    /// </summary>
    public void SetupUpdateAsync(string UserId, string BusinessObject, string XmlParameters, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Setup/Update?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlParameters), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "SetupUpdate"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate SetupUpdateCallBack;
    
    /// <summary>
    /// Result arrives through TransactionBuildCallBack under the key "TransactionBuild".
    /// </summary>
    public void TransactionBuildAsync(string UserId, string BusinessObject, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Transaction/Build?UserId={0}&BusinessObject={1}&XmlIn={2}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "TransactionBuild"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    public event CallbackDelegate TransactionBuildCallBack;
    
    /// <summary>
    /// Result arrives through TransactionPostCallBack under the key "TransactionPost".
    /// </summary>
    public void TransactionPostAsync(string UserId, string BusinessObject, string XmlParameters, string XmlIn)
    {
      try
      {
        string loadQuery = BaseAddress + "/Rest/" + string.Format("Transaction/Post?UserId={0}&BusinessObject={1}&XmlParameters={2}&XmlIn={3}", EscapeValue(UserId), EscapeValue(BusinessObject), EscapeValue(XmlParameters), EscapeValue(XmlIn));

        CallRestAddressAsync(loadQuery, "TransactionPost"); 
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    
    /// <summary>
    /// With no subscriber, a completed TransactionPostAsync result is read and discarded.
    /// </summary>
    public event CallbackDelegate TransactionPostCallBack;
  }
}
