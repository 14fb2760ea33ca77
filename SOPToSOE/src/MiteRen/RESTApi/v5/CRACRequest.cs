/*
 * Groups three request shapes as nested classes of a static holder: login credentials with a
 * developer key and device identifier, a patient record, and a document record. Each is a plain
 * bag of get/set properties with no behaviour or validation, so callers fill every field
 * themselves. No JSON attributes are applied, so under Newtonsoft defaults the member names match
 * the property names.
 */
using System;
using Newtonsoft.Json;

namespace MiteRen.RESTApi.v5
{
    public static class CRACRequest
    {
        public class AuthRequest
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public string AppDeveloperKey { get; set; }
            public string DeviceId { get; set; }
        }

        public class PatientRequest
        {
            public string SOSrcSiteID { get; set; }
            public string SOSrcSiteName { get; set; }
            public int ParentSiteID { get; set; }
            public string FileDirectory { get; set; }
            public string SOClientFolderID { get; set; }
            public string Firstname { get; set; }
            public string Lastname { get; set; }
            public string VisibleID { get; set; }
            /// <summary>
            /// DateTime is non-nullable here, so an unset date holds default(DateTime), which
            /// Helpers.IsEmptyDate treats as empty.
            /// </summary>
            public DateTime DateOfBirth { get; set; }
            public string Gender { get; set; }
            public DateTime CreatedDt { get; set; }
            public DateTime UpdatedDt { get; set; }
        }
        public class DocumentRequest
        {
            public string FileName { get; set; }
            public string Description { get; set; }
            public string SODocId { get; set; }
            /// <summary>
            /// SOClientFolderID, CreatedDt and UpdatedDt are the only properties this class shares
            /// with PatientRequest.
            /// </summary>
            public string SOClientFolderID { get; set; }
            public string DocTypeGUID { get; set; }
            public int SiteID { get; set; }
            public DateTime CreatedDt { get; set; }
            public DateTime UpdatedDt { get; set; }
        }
    }
}
