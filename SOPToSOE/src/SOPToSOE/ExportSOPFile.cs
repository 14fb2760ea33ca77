/*
 * Exports one document record into a target directory under a random file name and reports each
 * outcome through a shared status sink. ExportDocument stores the StatusFeedback it is given, then
 * sends image-type records to ExportImage, which renders an annotated JPEG through
 * DalvaZoVB6.Interop using calibration values, and sends all other records to ExportFile, which
 * works out an extension and copies the source file. A copied .doc is then reopened in Word and
 * saved again without its open and write passwords, replacing the copy. Each export path returns
 * the new full path, or an empty string when nothing was written. The sink is static, so
 * ExportDocument must assign it before any helper logs, and concurrent exports share it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DalvaZoVB6;

namespace SOPToSOE
{
    public static class ExportSOPFile
    {
        /// <summary>
        /// Holds whatever sink was last assigned, through gSF or by ExportDocument, and every
        /// helper logs through it, so it is null until something sets it.
        /// </summary>
        private static StatusFeedback statusFeedback;
        public static StatusFeedback gSF
        {
            get { return statusFeedback; }
            set { statusFeedback = value; }
        }

        /// <summary>
        /// Returns an empty string when the Location field is blank, when the file at AbsLocation
        /// is missing, or when onlyDocReports is set and the record is an image. The blank check
        /// reads the Location field, but the existence checks and the copy read AbsLocation.
        /// </summary>
        public static string ExportDocument(dynamic document, string newDocumentDirectory, bool onlyDocReports, StatusFeedback sf)
        {
            gSF = sf;
            dynamic srcFilePath = document.GetField("Location").Trim();
            if (string.IsNullOrEmpty(srcFilePath))
            {
                gSF.WriteStatus("          No file to export", StatusFeedback.LoggingType.Info);
                return "";
            }

            string docType = document.Type;
            dynamic absFilePath = document.AbsLocation.Trim();
            string newDocumentFullPath = "";
            // The type is compared case-insensitively, so "Image" and "IMAGE" both take the image
            // path.
            if (docType.ToLower() == "image")
            {
                // When only reports are wanted, images are skipped without any log entry and the
                // result stays empty.
                if (!onlyDocReports)
                {
                    if (File.Exists(absFilePath))
                    {
                        newDocumentFullPath = ExportImage(document, newDocumentDirectory, true);
                    }
                    else
                    {
                        gSF.WriteStatus("          DocType=Image but unable to find file: " + absFilePath, StatusFeedback.LoggingType.Error);
                    }
                }
            }
            else
            {
                // A non-image record is exported only if a file exists at AbsLocation; the
                // onlyDocReports flag is passed on, and ExportFile applies it once the extension
                // is known.
                FileInfo fileInfo = new FileInfo(absFilePath);
                if (fileInfo.Exists)
                {
                    fileInfo = null;
                    newDocumentFullPath = ExportFile(document, newDocumentDirectory, onlyDocReports);
                }
                else
                {
                    gSF.WriteStatus("          Unable to find file: " + absFilePath, StatusFeedback.LoggingType.Error);
                    fileInfo = null;
                }
            }
            return newDocumentFullPath;
        }



        #region Image Processing
        /// <summary>
        /// Reads mag_power and four calibration fields from the record; each derived value is the
        /// magnitude of the power divided by the parsed field. For example, mag_power -40 with a
        /// pxpermm field of "8" gives MagPower 40 and Pxpermm 5.
        /// </summary>
        private class DocumentCalibration
        {
            public double MagPower { get; private set; }
            public double Pxerr { get; private set; }
            public double Pxpermm { get; private set; }
            public double Pyerr { get; private set; }
            public double Pypermm { get; private set; }

            public DocumentCalibration(dynamic document)
            {
                MagPower = (double)document.mag_power;
                // Only the magnitude of mag_power is used, so a negative power gives the same
                // ratios as a positive one.
                if (MagPower < 0)
                {
                    MagPower *= -1;
                }
                // These are double divisions, so a parsed value of 0 gives infinity, or NaN when
                // the power is also 0, instead of throwing.
                Pxerr = MagPower / Helpers.SafeStringToDouble(document.GetField("pxerr").Trim());
                Pxpermm = MagPower / Helpers.SafeStringToDouble(document.GetField("pxpermm").Trim());
                Pyerr = MagPower / Helpers.SafeStringToDouble(document.GetField("pyerr").Trim());
                Pypermm = MagPower / Helpers.SafeStringToDouble(document.GetField("pypermm").Trim());
            }
        }
        #endregion

        #region File Processing
        /// <summary>
        /// The name is a GUID in "N" format (32 hex digits, no hyphens) plus an extension, so
        /// repeated exports never collide. A non-empty pExt always wins; otherwise only a docType
        /// of exactly "image" maps to ".jpg", and any other type returns an empty string.
        /// </summary>
        private static string GetNewFileFullPath(string newDocumentDirectory, string fileName, string docType, string pExt = "")
        {
            if (!string.IsNullOrEmpty(pExt))
            {
                return Path.Combine(newDocumentDirectory, Guid.NewGuid().ToString("N") + pExt);
            }
            else
            {
                string ext = "";
                switch (docType) //use doctype since fileName arg could be blank
                {
                    case "image":
                        ext = ".jpg";
                        break;
                }
                if (!string.IsNullOrEmpty(ext))
                {
                    return Path.Combine(newDocumentDirectory, Guid.NewGuid().ToString("N") + ext);
                }
                else return "";
            }
        }

        /// <summary>
        /// Takes a file path and makes sure its parent directory exists. It returns true when the
        /// directory was already there, and otherwise whether it exists after creation;
        /// Directory.CreateDirectory throws on failure, and that exception reaches the caller.
        /// </summary>
        private static bool CreateDirectoryIfDNE(string filePath)
        {
            bool result = true;
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Directory.Exists)
            {
                result = false;
                DirectoryInfo newDirInfo = Directory.CreateDirectory(fileInfo.Directory.FullName);
                result = newDirInfo.Exists;
                newDirInfo = null;
            }
            fileInfo = null;
            return result;
        }

        /// <summary>
        /// Steps run in order: find the extension, apply the report filter, build the destination,
        /// ensure the directory, copy, confirm the copy, then strip passwords from a .doc. The
        /// copy's path is returned whatever RemoveNewFilePassword reports.
        /// </summary>
        private static string ExportFile(dynamic document, string newDocumentDirectory, bool onlyDocReports)
        {
            string newFileFullPath = "";
            dynamic srcFileExt = FindFileExtension(document);
            string srcFilePath = document.GetField("Location").Trim();
            if (string.IsNullOrEmpty(srcFileExt))
            {
                gSF.WriteStatus("          Unable to determine file extension: " + srcFilePath, StatusFeedback.LoggingType.Error);
                return "";
            }
            // FindFileExtension lowercases its result, so ".DOC" counts as a report, while ".docx"
            // and everything else is skipped.
            if (onlyDocReports && srcFileExt != ".doc")
            {
                gSF.WriteStatus("          Skipping non-report file: " + srcFilePath, StatusFeedback.LoggingType.Info);
                return "";
            }
            // The extension is non-empty here, so GetNewFileFullPath always takes its pExt branch
            // and returns a real path.
            newFileFullPath = GetNewFileFullPath(newDocumentDirectory, srcFilePath, document.Type, srcFileExt);
            if (CreateDirectoryIfDNE(newFileFullPath))
            {
                string relFilePath = document.AbsLocation.Trim();
                // Overwrites any file at the destination; File.Copy throws on failure, and that
                // exception is not caught here.
                File.Copy(relFilePath, newFileFullPath, true);
                if (File.Exists(newFileFullPath))
                {
                    gSF.WriteStatus("          Exported file: " + newFileFullPath, StatusFeedback.LoggingType.Info);
                    // Only legacy .doc copies are reopened in Word.
                    if (srcFileExt == ".doc")
                    {
                        RemoveNewFilePassword(newFileFullPath);
                    }
                    return newFileFullPath;
                }
                else gSF.WriteStatus("          Unable to copy to file: " + newFileFullPath, StatusFeedback.LoggingType.Error);
            }
            else
            {
                gSF.WriteStatus("          Unable to create directory: " + newFileFullPath, StatusFeedback.LoggingType.Error);
            }
            return "";
        }

        /// <summary>
        /// Makes up to 30 delete attempts with a 500 ms sleep between them, about 14.5 seconds at
        /// most. It stops early as soon as the file is gone, and the result depends only on whether
        /// the file exists at the end.
        /// </summary>
        private static bool SafeDelete(string filePath) //this method is no accurate but better than nothing. To be used with small files, Simple deletes will be inconsistance for large files
        {
            int msSleepTimeInSeconds = 500;
            int secondsTimeout = 15;
            int i = 0;
            // 15 * 1000 / 500 gives 30 cycles; the loop ends when i reaches 30.
            int loopCycles = (secondsTimeout * 1000) / msSleepTimeInSeconds;
            do
            {
                if (i > 0) //don't sleep on first try
                {
                    System.Threading.Thread.Sleep(msSleepTimeInSeconds);
                }
                if (File.Exists(filePath))
                {
                    try
                    {
                        // Delete errors are swallowed, so a file that is still locked is simply
                        // tried again on the next cycle.
                        File.Delete(filePath);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // A file that is already absent, or never existed, ends the loop at once and
                    // counts as deleted.
                    break;
                }
                i++;
            } while (loopCycles - i != 0);
            if (File.Exists(filePath))
            {
                gSF.WriteStatus("Could not delete file: " + filePath, StatusFeedback.LoggingType.Error);
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Starts Word through COM and opens the copy with both passwords. It saves the document to
        /// the same path with "temp" appended (x.doc becomes x.doctemp), using empty passwords,
        /// then closes the document and quits Word. It then deletes the original and renames the
        /// temp file into its place. It returns true only after that rename; if the delete fails,
        /// it returns false and the temp file stays.
        /// </summary>
        private static bool RemoveNewFilePassword(string newFileFullPath) //opens the protected legacy .doc and saves it again without passwords
        {
            Microsoft.Office.Interop.Word.Application app = null;
            Object objMissing = System.Reflection.Missing.Value;
            try
            {
                //CoCreate Word
                app = (Microsoft.Office.Interop.Word.Application)Microsoft.VisualBasic.Interaction.CreateObject("Word.Application");
                //CoCreate Document
                Microsoft.Office.Interop.Word.Document doc = (Microsoft.Office.Interop.Word.Document)Microsoft.VisualBasic.Interaction.CreateObject("Word.Document");

                //create params
                Object filename = newFileFullPath;
                Object pass = "<DOCUMENT_PASSWORD>";
                Object wordPass = "<WRITE_PASSWORD>";
                // The co-created document is closed before Open hands back the opened one.
                doc.Close(ref objMissing, ref objMissing, ref objMissing);

                //  Open the Word Document
                doc = app.Documents.Open(ref filename
                                           , ref objMissing
                                           , ref objMissing
                                           , ref objMissing
                                           , ref pass //PasswordDocument
                                           , ref objMissing
                                           , ref objMissing
                                           , ref wordPass //WritePasswordDocument
                                           , ref objMissing
                                           , ref objMissing
                                           , ref objMissing
                                           , ref objMissing
                                           , ref objMissing
                                           , ref objMissing
                                           , ref objMissing
                                           , ref objMissing);
                //create params
                Object tempFile = newFileFullPath + "temp";
                // saveFormat and pass2 are empty strings passed as the Password and WritePassword
                // arguments, which is what saves the copy without protection.
                Object saveFormat = "";
                Object pass2 = "";
                Object objMissing2 = System.Reflection.Missing.Value;
                //save as the same file
                //http://stackoverflow.com/questions/18075778/c-sharp-word-interop-save-as-method-freezes-with-no-errors
                doc.SaveAs2(ref tempFile //FileName
                            , ref objMissing2 //FileFormat
                            , ref objMissing2 //LockComments
                            , ref saveFormat  //Password
                            , ref objMissing2 //AddToRecentFiles
                            , ref pass2 //WritePassword
                            , ref objMissing2 //ReadOnlyRecommended
                            , ref objMissing2 //EmbedTrueTypeFonts
                            , ref objMissing2 //SaveNativePictureFormat
                            , ref objMissing2 //SaveFormsData
                            , ref objMissing2 //SaveAsAOCELetter
                            , ref objMissing2 //Encoding
                            , ref objMissing2 //InsertLineBreaks
                            , ref objMissing2 //AllowSubstitutions
                            , ref objMissing2 //LineEnding
                            , ref objMissing2 //AddBiDiMarks
                            , ref objMissing2 //CompatibilityMode
                            );
                // The document and Word are closed before the file steps so Word's handles on both
                // files are released before the delete and the move.
                doc.Close(ref objMissing, ref objMissing, ref objMissing);
                doc = null;
                app.Quit(ref objMissing, ref objMissing, ref objMissing);
                app = null;
                // File.Move throws if the destination still exists, so the original has to be gone
                // first. A failing move lands in the catch below and returns false.
                if (SafeDelete(newFileFullPath))
                {
                    File.Move((string)tempFile, newFileFullPath);
                }
                else return false;
                return true;
            }
            catch (Exception e)
            {
                // Logs the full exception text, including the stack trace.
                gSF.WriteStatus(e.ToString(), StatusFeedback.LoggingType.Error);
                // Word is quit when opening, saving or closing failed, so no hidden Word stays.
                if (app != null) app.Quit(ref objMissing, ref objMissing, ref objMissing);
            }
            return false;
        }

        /// <summary>
        /// Tries, in order, the extension of Location, then of Descript, then of Source, each
        /// lowercased, then maps the type Video to ".avi" and reportpp to ".ppt". For example,
        /// Location "scan" with Descript "Report.PPT" gives ".ppt". It returns an empty string when
        /// nothing matches.
        /// </summary>
        private static string FindFileExtension(dynamic document)
        {
            //get extention from location
            string tempExt = "";
            dynamic filePath = document.GetField("Location").Trim();
            FileInfo fi = new FileInfo(filePath);
            tempExt = fi.Extension;
            fi = null;
            if (!string.IsNullOrEmpty(tempExt)) return tempExt.ToLower();

            //get extension from description
            filePath = document.GetField("Descript").Trim();
            tempExt = Path.GetExtension(filePath);
            if (!string.IsNullOrEmpty(tempExt)) return tempExt.ToLower();

            //get extension from source
            string src = document.GetField("Source").Trim();
            tempExt = Path.GetExtension(src);
            if (!string.IsNullOrEmpty(tempExt)) return tempExt.ToLower();

            //now try doc type
            string docType = document.Type;
            if (docType.ToLower() == "video")
            {
                return ".avi";
            }
            if (docType.ToLower() == "reportpp")
            {
                return ".ppt";
            }
            return "";
        }
        #endregion

        #region Image Processing
        /// <summary>
        /// Works only for the image type; any other type leaves result false and logs an error. It
        /// first renders from the file at AbsLocation. If that fails, the record's ExportImg writes
        /// %Temp%\toughImage.jpg, the matching .soa file is copied beside it as toughImage.soa, and
        /// the render is retried from there. The fixed temp name means each retry overwrites the
        /// previous one.
        /// </summary>
        private static string ExportImage(dynamic document, string newDocumentDirectory, bool Ann)
        {
            //the source file doc type is shown as an image
            string docType = document.Type;
            bool result = false;
            string newFileFullPath = "";
            string srcFilePath = document.GetField("Location").Trim();
            if (docType.ToLower() == "image")
            {
                newFileFullPath = GetNewFileFullPath(newDocumentDirectory, srcFilePath, docType.ToLower());
                if (!string.IsNullOrEmpty(newFileFullPath))
                {
                    // Calibration is read before the Interop call, and the same five values are
                    // used for the first attempt and the retry.
                    DocumentCalibration documentCalibration = new DocumentCalibration(document);
                    DalvaZoVB6.Interop inop = new DalvaZoVB6.Interop();
                    dynamic tifFile = document.AbsLocation.Trim();
                    result = inop.CreateAnnotationImage(tifFile, newFileFullPath, documentCalibration.MagPower, documentCalibration.Pxerr, documentCalibration.Pxpermm, documentCalibration.Pyerr, documentCalibration.Pypermm);
                    if (!result)
                    {
                        //try again using a lesser type like temp and hope it doesn't hit the MAX_PATH, We don't want to export every file to temp so only call when needed
                        string tempDir = System.Environment.GetEnvironmentVariable("Temp"); //user\appdata\local\temp
                        string tempName = "toughImage";
                        string tempFileExt = ".jpg";
                        string newTempFullPath = Path.Combine(tempDir, tempName + tempFileExt);
                        document.ExportImg(newTempFullPath);
                        if (File.Exists(newTempFullPath))
                        {
                            //now copy the .soa annotation file beside the temp image
                            string final = "";
                            // The .soa path keeps the source's base name: C:\img\a.tif gives
                            // C:\img\a.soa, and a path with no extension, such as C:\img\a, gets
                            // ".soa" appended.
                            FileInfo fi = new FileInfo(tifFile);
                            if (fi.Extension.Length > 0) //prevent match oof .
                            {
                                final = Path.ChangeExtension(tifFile, ".soa");
                            }
                            else
                            {
                                final = tifFile + ".soa";
                            }
                            fi = null;
                            if (File.Exists(final))
                            {
                                // Overwrites any .soa left by an earlier retry, so the temp image
                                // is paired with the current record's annotations.
                                File.Copy(final, Path.Combine(tempDir, tempName + ".soa"), true);
                            }
                        }
                        result = inop.CreateAnnotationImage(newTempFullPath, newFileFullPath, documentCalibration.MagPower, documentCalibration.Pxerr, documentCalibration.Pxpermm, documentCalibration.Pyerr, documentCalibration.Pypermm);
                    }
                    inop = null;
                }
            }
            // The result is true only when one of the CreateAnnotationImage calls succeeded.
            if (result)
            {
                gSF.WriteStatus("          Exported image: " + newFileFullPath, StatusFeedback.LoggingType.Info);
                return newFileFullPath;
            }
            else
            {
                gSF.WriteStatus("          Unable to export image: ", StatusFeedback.LoggingType.Error);
                return "";
            }
        }
        #endregion
    }
}
