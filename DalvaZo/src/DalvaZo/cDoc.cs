/*
 * Carries one document's file path and metadata. ABSAnnLocation derives the annotation file path
 * from ABSLocation by replacing the file's extension with .soa, or by appending .soa when there is
 * none.
 */
using System;

namespace DalvaZo
{
    public class cDoc
    {

        private string _ABSLocation;
        public string ABSLocation
        {
            get { return _ABSLocation; }
            set { _ABSLocation = value; }
        }

        public cDoc()
        {
        }
        /// <summary>
        /// For example, scan.tif gives scan.soa, and a path with no extension, such as scan, also
        /// gives scan.soa.
        /// </summary>
        public string ABSAnnLocation
        {
            get
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(_ABSLocation);
                if (fi.Extension.Length > 0)
                {
                    return System.IO.Path.ChangeExtension(_ABSLocation, ".soa");
                }
                else
                {
                    return _ABSLocation + ".soa";
                }

            }
        }
        public string Visible_ID;
        public string Description;
        public string Doc_id;
        public double pxerr;
        public double pxpermm;
        public double pyerr;
        public double pypermm;
        public double mag_power;
    }

}
