/*
 * Builds an image from a DalvaZo document set up with a source location, a magnification and
 * per-axis error and per-millimetre values, then saves it to a file path after making sure its
 * folder exists. Success is reported as a bool, not an exception.
 */
using System;
namespace DalvaZoVB6
{
	public class Interop
	{
		/// <summary>
		/// Returns true when the file's parent folder already existed or was created.
		/// </summary>
		private bool CreateDirectoryIfDNE(string filePath)
		{
			bool isCreated = true;
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
			if (!fileInfo.Directory.Exists)
			{
				isCreated = false;
				System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(fileInfo.Directory.FullName);
				isCreated = dirInfo.Exists;
				dirInfo = null;

			}
			fileInfo = null;
			return isCreated;
		}
		public bool CreateAnnotationImage(string ABSLocation, string exportToFile, double mag_power, double pxerr, double pxpermm, double pyerr, double pypermm)
		{
			try
			{
				DalvaZo.cDoc doc = new DalvaZo.cDoc();

				doc.ABSLocation = ABSLocation;
				doc.mag_power = mag_power;
				doc.pxerr = pxerr;
				doc.pxpermm = pxpermm;
				doc.pyerr = pyerr;
				doc.pypermm = pypermm;

				DalvaZo.Document document = new DalvaZo.Document(doc);
				using (System.Drawing.Image img = document.Open(true))
				{
					if (CreateDirectoryIfDNE(exportToFile))
					{
						img.Save(exportToFile);
					}
				}

				return System.IO.File.Exists(exportToFile);
			}
			catch (Exception)
			{
				// Any failure while building, opening or saving the image yields false.
				return false;
			}
		}
	}
}
