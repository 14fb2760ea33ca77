/*
 * Calls a v5 REST service at a configurable base URL and returns its JSON replies as typed
 * objects. Each public request method joins a relative path, often with the auth token string
 * placed in it, onto the base URL. It then hands off to PostAsync or GetAsync, which share one
 * lazily created HttpClient and block until the reply arrives. Exceptions are written as errors to
 * the StatusFeedback passed to the constructor. Callers then get a newly constructed default
 * response, so they never see the exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace MiteRen.RESTApi.v5
{
    public class CRACMethods
    {
        private string SOEURL
        {
            get;
            set;
        }

        /// <summary>
        /// Created on first access and reused by every later call on this instance, so the one-hour
        /// timeout applies to every request, uploads included.
        /// </summary>
        private HttpClient hClient
        {
            get
            {
                if (_hClient == null)
                {
                    _hClient = new System.Net.Http.HttpClient();
                    _hClient.Timeout = TimeSpan.FromHours(1);

                }
                return _hClient;
            }
        }

        private HttpClient _hClient = null;

        private SOPToSOE.StatusFeedback SF
        {
            get;
            set;
        }
       

        public CRACMethods(SOPToSOE.StatusFeedback sf, string SOEUrl)
        {            
            SF = sf;
            SOEURL = SOEUrl;
        }

        /// <summary>
        /// Despite the name, this blocks on .Result and returns synchronously. When data is null
        /// the request object is serialized to JSON and sent. When data is given, request is
        /// ignored and data is posted unchanged. A non-success status returns the default response
        /// without logging anything. Only thrown exceptions are logged.
        /// </summary>
        private TRESPONSE PostAsync<TRESPONSE, TREQUEST>(TREQUEST request, string urlEndpoint, HttpContent data = null)
            where TRESPONSE : new()
        {
            TRESPONSE defaultResponse = new TRESPONSE();

            try
            {
                if (data == null)
                {
                    string msg = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                    data = new StringContent(msg, Encoding.UTF8, "application/json");

                }
                var response = hClient.PostAsync(urlEndpoint, data).Result;

                if (response.IsSuccessStatusCode)
                {
                    string responseContent = response.Content.ReadAsStringAsync().Result;

                    TRESPONSE result = Newtonsoft.Json.JsonConvert.DeserializeObject<TRESPONSE>(responseContent);

                    return result;
                }
            }
            catch (Exception ex)
            {
                SF.WriteStatus(ex.ToString(), SOPToSOE.StatusFeedback.LoggingType.Error);
            }

            return defaultResponse;
        }


        /// <summary>
        /// GET counterpart of PostAsync with the same rules: it blocks on the call, deserializes
        /// the body only on a success status, and logs only exceptions.
        /// </summary>
        private TResponse GetAsync<TResponse>(string urlEndpoint)
                where TResponse : new()
        {
            TResponse defaultResponse = new TResponse();

            try
            {
                var response = hClient.GetAsync(urlEndpoint).Result;

                if (response.IsSuccessStatusCode)
                {
                    string responseContent = response.Content.ReadAsStringAsync().Result;

                    TResponse result = Newtonsoft.Json.JsonConvert.DeserializeObject<TResponse>(responseContent);

                    return result;
                }
            }
            catch (Exception ex)
            {
                SF.WriteStatus(ex.ToString(), SOPToSOE.StatusFeedback.LoggingType.Error);
            }
            return defaultResponse;
        }
        
        public CRACResponse.AuthResponse AuthRequest(CRACRequest.AuthRequest request)
        {
            string theUrl = "api/v5/auth";

            string urlEndpoint = new Uri(new Uri(SOEURL), theUrl).ToString();
            
            return PostAsync<CRACResponse.AuthResponse, CRACRequest.AuthRequest>(request, urlEndpoint);
        }
        public List<CRACResponse.SiteResponse> SiteRequest(string AuthToken)
        {
            // AuthToken is placed into the path as is, with no escaping, followed by a fixed "0"
            // segment and the By=SiteRecursive query.
            string theUrl = "api/v5/sites/" + AuthToken + "/0?By=SiteRecursive";
            string urlEndpoint = new Uri(new Uri(SOEURL), theUrl).ToString();

            return GetAsync<List<CRACResponse.SiteResponse>>(urlEndpoint);           
        }

        public CRACResponse.PatientResponse PatientRequest(CRACRequest.PatientRequest request, string AuthToken)
        {
            string theUrl = "api/v5/patients/" + AuthToken;
            string urlEndpoint = new Uri(new Uri(SOEURL), theUrl).ToString();

            return PostAsync<CRACResponse.PatientResponse, CRACRequest.PatientRequest>(request, urlEndpoint);
            
        }

        public CRACResponse.DocumentResponse DocumentRequest(CRACRequest.DocumentRequest request, string AuthToken)
        {
            string theUrl = "api/v5/documents/" + AuthToken;
            string urlEndpoint = new Uri(new Uri(SOEURL), theUrl).ToString();

            return PostAsync<CRACResponse.DocumentResponse, CRACRequest.DocumentRequest>(request, urlEndpoint);
        }

        public CRACResponse.DocumentResponse UploadRequest(int documentID, string AuthToken, MultipartFormDataContent data)
        {
            // String concatenation turns documentID into text, so 42 gives
            // "api/v5/upload/{token}/42?By=Document".
            string theUrl = "api/v5/upload/" + AuthToken + "/" + documentID + "?By=Document";
            string urlEndpoint = new Uri(new Uri(SOEURL), theUrl).ToString();

            // The empty DocumentRequest only fills the generic request parameter. Because data is
            // not null, the multipart content is what actually gets posted.
            return PostAsync<CRACResponse.DocumentResponse, CRACRequest.DocumentRequest>(
                new CRACRequest.DocumentRequest(), urlEndpoint, data);
        }

        public List<CRACResponse.DocumentTypeResponse> DocumentTypesRequest(string AuthToken)
        {
            string theUrl = "api/v5/documenttypes/" + AuthToken;
            string urlEndpoint = new Uri(new Uri(SOEURL), theUrl).ToString();

            return GetAsync<List<CRACResponse.DocumentTypeResponse>>(urlEndpoint);
        }
    }
}
