/*
 * Five mutable data holders sit inside a static container class, which itself has no state or
 * methods. Each property only reads or writes its own private backing field, with no validation,
 * conversion or link to other properties. Fields left unset keep the C# defaults: 0 for int, false
 * for bool and null for string. No call order is needed.
 */
namespace MiteRen.RESTApi.v5
{
    public static class CRACResponse
    {
        /// <summary>
        /// Carries a user id, a token string, two flags and a set of patient fields. Setting
        /// IsPatient to false does not clear PatientID or the name fields, so any link between them
        /// is up to the caller.
        /// </summary>
        public class AuthResponse
        {
            /// <summary>
            /// Every field here starts at its default until assigned, so a fresh instance reports
            /// UserID 0, HitServer false and AuthToken null.
            /// </summary>
            private int __UserID;
            private string __AuthToken;
            private bool __HitServer;
            private bool __IsPatient;
            private int __PatientID;
            private string __PatientFirstname;
            private string __PatientLastname;
            /// <summary>
            /// Kept as a string apart from the int PatientID; nothing ties the two values together.
            /// </summary>
            private string __PatientVisibleId;


            public int UserID
            {
                get { return this.__UserID; }
                set { this.__UserID = value; }
            }

            public string AuthToken
            {
                get { return this.__AuthToken; }
                set { this.__AuthToken = value; }
            }

            public bool HitServer
            {
                get { return this.__HitServer; }
                set { this.__HitServer = value; }
            }

            public bool IsPatient
            {
                get { return this.__IsPatient; }
                set { this.__IsPatient = value; }
            }

            public int PatientID
            {
                get { return this.__PatientID; }
                set { this.__PatientID = value; }
            }

            public string PatientFirstname
            {
                get { return this.__PatientFirstname; }
                set { this.__PatientFirstname = value; }
            }

            public string PatientLastname
            {
                get { return this.__PatientLastname; }
                set { this.__PatientLastname = value; }
            }

            public string PatientVisibleId
            {
                get { return this.__PatientVisibleId; }
                set { this.__PatientVisibleId = value; }
            }

        }
        /// <summary>
        /// Parent_SiteID is a plain int, so a missing parent reads as 0. Nothing stops it from
        /// equalling SiteID.
        /// </summary>
        public class SiteResponse
        {
            /// <summary>
            /// These fields have no access modifier, which makes them private by C# default, the
            /// same as the explicitly private fields in the other classes.
            /// </summary>
            int __SiteID;
            int __Parent_SiteID;
            string __Name;
            string __Description;

            public int SiteID
            {
                get { return this.__SiteID; }
                set { this.__SiteID = value; }
            }

            public int Parent_SiteID
            {
                get { return this.__Parent_SiteID; }
                set { this.__Parent_SiteID = value; }
            }

            public string Name
            {
                get { return this.__Name; }
                set { this.__Name = value; }
            }

            public string Description
            {
                get { return this.__Description; }
                set { this.__Description = value; }
            }

        }
        /// <summary>
        /// Holds only two int ids, so an unset SiteID cannot be told apart from an explicit 0.
        /// </summary>
        public class PatientResponse
        {
            private int __PatientID;
            private int __SiteID;

            public int PatientID
            {
                get { return this.__PatientID; }
                set { this.__PatientID = value; }
            }

            public int SiteID
            {
                get { return this.__SiteID; }
                set { this.__SiteID = value; }
            }

        }
        /// <summary>
        /// DocumentFileExists is a stored flag that is only set by assignment; reading it never
        /// checks any file.
        /// </summary>
        public class DocumentResponse
        {
            private int __DocumentID;
            private bool __DocumentFileExists;

            public int DocumentID
            {
                get { return this.__DocumentID; }
                set { this.__DocumentID = value; }
            }

            public bool DocumentFileExists
            {
                get { return this.__DocumentFileExists; }
                set { this.__DocumentFileExists = value; }
            }

        }
        /// <summary>
        /// ParentIDType and GUID are kept as raw strings and are never parsed or checked for
        /// format.
        /// </summary>
        public class DocumentTypeResponse
        {
            private int __DocumentTypeID;
            private string __Name;
            private string __ParentIDType;
            private string __GUID;

            public int DocumentTypeID
            {
                get { return this.__DocumentTypeID; }
                set { this.__DocumentTypeID = value; }
            }

            public string Name
            {
                get { return this.__Name; }
                set { this.__Name = value; }
            }

            public string ParentIDType
            {
                get { return this.__ParentIDType; }
                set { this.__ParentIDType = value; }
            }

            public string GUID
            {
                get { return this.__GUID; }
                set { this.__GUID = value; }
            }

        }
    }
}
