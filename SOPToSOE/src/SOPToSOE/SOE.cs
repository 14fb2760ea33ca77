/*
 * Wraps a REST client with login state so each call carries a current auth token. Login sends the
 * credentials, a developer key and a processor-derived device ID, and on success keeps the token
 * with its creation time. Each public request method reads the token through PersistantAuth, which
 * logs in again with the stored credentials once the token is 23 hours old. Login must succeed
 * before any request method gets a usable token.
 */
using System;
using System.Collections.Generic;
using MiteRen.RESTApi.v5;
using System.Management;
using System.Net.Http;

namespace SOPToSOE
{
    public class SOE
    {
        /// <summary>
        /// Built once in the constructor from the same status sink and base URL, and shared by
        /// every request method.
        /// </summary>
        private MiteRen.RESTApi.v5.CRACMethods cracMethods { get; set; }
        private string SOEURL { get; set; }
        private const string AppDeveloperKey = "YOUR_APP_DEVELOPER_KEY";
        private string _DeviceID = string.Empty;
        /// <summary>
        /// Found lazily by a WMI query: the first Win32_Processor row's ProcessorId is cached, and
        /// if no row comes back the value stays empty and the query runs again on the next read.
        /// </summary>
        private string DeviceID
        {
            get
            {
                if (string.IsNullOrEmpty(_DeviceID))
                {
                    ManagementObjectSearcher mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor");
                    foreach (ManagementObject mo in mbs.Get())
                    {
                        _DeviceID = Convert.ToString(mo["ProcessorId"]);
                        break;
                    }
                }
                return _DeviceID;
            }
        }

        /// <summary>
        /// Null until a login succeeds, and set back to null when a later login fails.
        /// </summary>
        private Auth _PersistantAuth = null;

        private StatusFeedback SF { get; set; }
        private class Auth
        {
            public string Token { get; set; }

            public DateTime Created { get; set; }

            public string Username { get; set; }

            public string Password { get; set; }

        }

        private Auth PersistantAuth
        {
            // Never returns null: when no login has succeeded, or a renewal login fails, it
            // returns a fresh Auth whose Token is null.
            get
            {
                Auth a = new Auth();
                if (_PersistantAuth == null)
                {
                    SF.WriteStatus("Persistant Auth is only available after successful login", StatusFeedback.LoggingType.Error);
                }
                else
                {
                    // Renews one hour early so a token is not used at its end; for example, a
                    // token created at 10:00 is renewed on the first read at or after 09:00 the
                    // next day.
                    if (_PersistantAuth.Created.AddHours(23) <= DateTime.Now)
                    {
                        if (Login(_PersistantAuth.Username, _PersistantAuth.Password))
                        {
                            // Read after Login returns, so this picks up the new Auth that Login
                            // just stored, not the expired one.
                            a = _PersistantAuth;
                        }
                    }
                    else
                    {
                        a = _PersistantAuth;
                    }

                }
                return a;
            }
            set
            {
                _PersistantAuth = value;
                SF.WriteStatus("Persistant Auth has been set", StatusFeedback.LoggingType.Info);
            }
        }

        public SOE(StatusFeedback sf, string SOEUrl)
        {
            SF = sf;
            SOEURL = SOEUrl;
            cracMethods = new MiteRen.RESTApi.v5.CRACMethods(sf, SOEURL);

        }


        public bool Login(string username, string password)
        {
            // A null or empty AuthToken in the response counts as failure.
            MiteRen.RESTApi.v5.CRACRequest.AuthRequest auth = new MiteRen.RESTApi.v5.CRACRequest.AuthRequest { Username = username, Password = password, AppDeveloperKey = AppDeveloperKey, DeviceId = DeviceID };
            MiteRen.RESTApi.v5.CRACResponse.AuthResponse authResponse = cracMethods.AuthRequest(auth);
            if (string.IsNullOrEmpty(authResponse.AuthToken))
            {
                _PersistantAuth = null;
                SF.WriteStatus("SOE login failure with user: " + username, StatusFeedback.LoggingType.Error);
            }
            else
            {
                SF.WriteStatus("SOE login success with user: " + username, StatusFeedback.LoggingType.Info);
                Auth a = new Auth();
                a.Created = DateTime.Now;
                a.Username = username;
                a.Password = password;
                a.Token = authResponse.AuthToken;
                // Goes through the property setter so the status line is also written.
                this.PersistantAuth = a;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reading PersistantAuth here may itself trigger a re-login before the request is sent.
        /// </summary>
        public List<MiteRen.RESTApi.v5.CRACResponse.SiteResponse> GetSitesList()
        {
            return cracMethods.SiteRequest(this.PersistantAuth.Token);
        }

        public MiteRen.RESTApi.v5.CRACResponse.PatientResponse CreatePatient(MiteRen.RESTApi.v5.CRACRequest.PatientRequest request)
        {
            return cracMethods.PatientRequest(request, this.PersistantAuth.Token);
        }
        public MiteRen.RESTApi.v5.CRACResponse.DocumentResponse CreateDocument(MiteRen.RESTApi.v5.CRACRequest.DocumentRequest request)
        {
            return cracMethods.DocumentRequest(request, this.PersistantAuth.Token);
        }

        public MiteRen.RESTApi.v5.CRACResponse.DocumentResponse UploadDocument(int docID,MultipartFormDataContent data)
        {
            return cracMethods.UploadRequest(docID, this.PersistantAuth.Token, data);
        }

        public List<MiteRen.RESTApi.v5.CRACResponse.DocumentTypeResponse> GetDocumentTypes()
        {
            return this.cracMethods.DocumentTypesRequest(this.PersistantAuth.Token);
        }
    }
}
