/*
 * Runs the SOP reader over the sample data: reading folders into PatientInfo records, logging in,
 * exporting each kind of document, and parsing dates and numbers with Helpers. AllPatients and
 * ExportAll both call GetNextFolder until it returns null, and ExportAll also drains
 * GetNextDocument for each folder. Results are checked against the sample data and the status box
 * text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using SOPToSOE;
using Xunit;

namespace Tests
{
    public class SopTests
    {
        private static List<frmTransfer.PatientInfo> AllPatients(out TextBox status)
        {
            StatusFeedback sf = SopData.Feedback(out status);
            SOPToSOE.SOP sop = SopData.Sop(sf);
            Assert.True(sop.Login("DATA", "sop"));
            var patients = new List<frmTransfer.PatientInfo>();
            // The 7 passed here is what the first patient reports as ParentSiteID.
            for (dynamic folder = sop.GetNextFolder(); folder != null; folder = sop.GetNextFolder())
                patients.Add(new frmTransfer.PatientInfo(folder, sop.databasePath, 7, sf));
            return patients;
        }

        [Fact]
        public void PatientInfo_FillsDemographicsFromMed01FormTableDescriptionThenDefaults()
        {
            List<frmTransfer.PatientInfo> patients = AllPatients(out TextBox status);

            Assert.Equal(3, patients.Count);
            // The three folders come back in this order. The first has a MED01 record and the
            // second a form record; the third has neither, so its gender and dates fall back to
            // Unknown and 30 December 1899.
            frmTransfer.PatientInfo med01 = patients[0], form = patients[1], described = patients[2];
            Assert.Equal(("Jane", "Doe", "Female", new DateTime(1980, 5, 17)), (med01.Firstname, med01.Lastname, med01.Gender, med01.DateOfBirth));
            Assert.Equal(("F0001", "1001", "A0001", "S1", "North clinic", 7), (med01.SOClientFolderID, med01.VisibleID, med01.FileDirectory, med01.SOSrcSiteID, med01.SOSrcSiteName, med01.ParentSiteID));
            Assert.Equal(new DateTime(2024, 3, 15, 10, 30, 15), med01.CreatedDt);
            Assert.Equal(("Bob", "Stone", "Male", new DateTime(1975, 1, 2)), (form.Firstname, form.Lastname, form.Gender, form.DateOfBirth));
            Assert.Equal(("U2", "Back office"), (form.SOSrcSiteID, form.SOSrcSiteName));
            Assert.Equal(("Alice", "Brown", "Unknown", new DateTime(1899, 12, 30)), (described.Firstname, described.Lastname, described.Gender, described.DateOfBirth));
            // 30 December 1899 is the date IsEmptyDate treats as empty, as the last test shows.
            Assert.Equal(new DateTime(1899, 12, 30), described.CreatedDt);
            Assert.Contains("Could not locate any MED01 or SOFORM01 records in xdoc with fld_id= F0003", status.Text);
            // Each patient's database connection is closed once its demographics are read.
            Process ls = Process.Start(new ProcessStartInfo("ls", "-l /proc/" + Process.GetCurrentProcess().Id + "/fd") { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.DoesNotContain("sop.db", ls.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void Login_RefusesAWrongPassword()
        {
            StatusFeedback sf = SopData.Feedback(out TextBox status);

            Assert.False(SopData.Sop(sf).Login("DATA", "wrong"));
            Assert.Contains("SOP login failure with user: DATA", status.Text);
        }

        /// <summary>
        /// Exports every document of the sample data into a new folder, keyed by Doc_id.
        /// </summary>
        private static Dictionary<string, string> ExportAll(bool onlyReports, out TextBox status)
        {
            StatusFeedback sf = SopData.Feedback(out status);
            SOPToSOE.SOP sop = SopData.Sop(sf);
            string target = Path.Combine(Path.GetTempPath(), "sop-export-" + Guid.NewGuid().ToString("N"));
            var exported = new Dictionary<string, string>();
            while (sop.GetNextFolder() != null)
            {
                for (dynamic document = sop.GetNextDocument(); document != null; document = sop.GetNextDocument())
                    exported[document.GetField("Doc_id")] = ExportSOPFile.ExportDocument(document, target, onlyReports, sf);
            }
            return exported;
        }

        [Fact]
        public void ExportDocument_CopiesRendersAndResavesEachKindOfFile()
        {
            Dictionary<string, string> exported = ExportAll(false, out TextBox status);

            // An empty string marks a document that produced no exported file.
            Assert.Equal("", exported["D0001"]);
            Assert.EndsWith(".jpg", exported["D0002"]);
            // The rendered JPEG must show a red marking pixel, within AssertNear's tolerance.
            using (var image = new System.Drawing.Bitmap(exported["D0002"]))
                RenderTests.AssertNear(System.Drawing.Color.Red, image.GetPixel(90, 45));
            Assert.EndsWith(".doc", exported["D0004"]);
            Assert.Equal(File.ReadAllText(Path.Combine(SopData.Folder, "documents/A0002/report.doc")), File.ReadAllText(exported["D0004"]));
            // The .doc is written back with the original text and leaves no file with temp
            // appended to its name.
            Assert.False(File.Exists(exported["D0004"] + "temp"));
            Assert.EndsWith(".txt", exported["D0005"]);
            Assert.Equal("", exported["D0006"]);
            Assert.EndsWith(".txt", exported["D0007"]);
            // A document whose file is missing is logged with the full path that was searched.
            Assert.Contains("Unable to find file: " + Path.Combine(SopData.Folder, "documents", "A0003/lost.pdf"), status.Text);
        }

        [Fact]
        public void ExportDocument_WithOnlyReportsKeepsTheDocAlone()
        {
            Dictionary<string, string> exported = ExportAll(true, out TextBox status);

            // With onlyReports set, files that are not reports give an empty result and a skip
            // message, while the .doc is still exported.
            Assert.Equal("", exported["D0002"]);
            Assert.EndsWith(".doc", exported["D0004"]);
            Assert.Equal("", exported["D0005"]);
            Assert.Contains("Skipping non-report file: A0002/NOTE0005", status.Text);
        }

        [Fact]
        public void Helpers_ReadDatesAndTimesOnlyInTheirFixedLengths()
        {
            // The time is read as 24-hour text, so 14:05:09 stays 14:05:09 despite the PM suffix.
            // A time shorter than hh:mm:ss is ignored, and only the date is kept.
            Assert.Equal(new DateTime(2024, 3, 15, 14, 5, 9), Helpers.GetDateTimeFromString("20240315", "14:05:09 PM"));
            Assert.Equal(new DateTime(2024, 3, 15), Helpers.GetDateTimeFromString("20240315", "14:05"));
            // A date that is not eight-digit yyyyMMdd, or is all zeros, gives default(DateTime).
            Assert.Equal(default(DateTime), Helpers.GetDateTimeFromString("2024-03-15", ""));
            Assert.Equal(default(DateTime), Helpers.GetDateTimeFromString("00000000", ""));
            Assert.True(Helpers.IsEmptyDate(Helpers.GetDateTimeFromString("not a date")));
            Assert.True(Helpers.IsEmptyDate(new DateTime(1899, 12, 30)));
            // The add is applied only when parsing succeeds: "x" gives 0, and "3" with 5 gives 8.
            Assert.Equal(0, Helpers.SafeStringToIntWithAddIfSuccess("x", 5));
            Assert.Equal(8, Helpers.SafeStringToIntWithAddIfSuccess("3", 5));
        }
    }
}
