/*
 * Tests the SOE client against a separate server process, and tests the StatusFeedback reporting
 * used during a transfer. StartReplacement launches the server under mono and waits for its first
 * output line. The SOE test then checks both the client's answers and the files the server writes.
 * The other tests drive StatusFeedback and frmTransfer directly and use reflection to set elapsed
 * time, read the log path or invoke private handlers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using MiteRen.RESTApi.v5;
using SOPToSOE;
using Xunit;

namespace Tests
{
    public class SoeTests
    {
        /// <summary>
        /// Starts the SOE replacement on a free port with an empty data folder; returns its URL.
        /// </summary>
        private static string StartReplacement(out Process process, out string data)
        {
            // Binding to port 0 lets the operating system choose a free port. The listener is
            // stopped at once so the server process can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            data = Path.Combine(Path.GetTempPath(), "soe-tests-" + Guid.NewGuid().ToString("N"));
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOEServer.exe");
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{data}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server prints a line, so no request is sent before the server has
            // started producing output.
            process.StandardOutput.ReadLine();
            return $"http://127.0.0.1:{port}/";
        }

        [Fact]
        public void Soe_LogsInListsSitesAndStoresPatientDocumentAndFileOnce()
        {
            string url = StartReplacement(out Process server, out string data);
            try
            {
                StatusFeedback sf = SopData.Feedback(out TextBox status);
                var soe = new SOE(sf, url);

                Assert.False(soe.Login("admin", "wrong"));
                Assert.Contains("SOE login failure with user: admin", status.Text);
                Assert.True(soe.Login("admin", "soe"));
                Assert.Equal(new[] { "Head office", "North clinic" }, soe.GetSitesList().Select(s => s.Name));
                Assert.Contains(soe.GetDocumentTypes(), t => t.GUID == "bccb038e-8dd2-431a-aaad-99e125e352dc");

                CRACResponse.PatientResponse patient = soe.CreatePatient(new CRACRequest.PatientRequest { SOClientFolderID = "F1", ParentSiteID = 2, Lastname = "Doe" });
                Assert.Equal(2, patient.SiteID);
                // The server stores each patient as JSON text under patients, in a file named
                // after the returned PatientID.
                Assert.Contains("\"Lastname\": \"Doe\"", File.ReadAllText(Path.Combine(data, "patients", patient.PatientID + ".json")));

                var request = new CRACRequest.DocumentRequest { SODocId = "D1", SOClientFolderID = "F1", SiteID = patient.SiteID, FileName = "a.txt" };
                CRACResponse.DocumentResponse document = soe.CreateDocument(request);
                // A new document has no file yet. The upload then stores the bytes under
                // files/<DocumentID>/, using the part's file name.
                Assert.False(document.DocumentFileExists);
                var content = new MultipartFormDataContent();
                content.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "a.txt", "a.txt");
                Assert.Equal(document.DocumentID, soe.UploadDocument(document.DocumentID, content).DocumentID);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(data, "files", document.DocumentID.ToString(), "a.txt")));

                // Creating the same document again reports the stored file, and a second upload to
                // it is refused with DocumentID -1.
                Assert.True(soe.CreateDocument(request).DocumentFileExists);
                Assert.Equal(-1, soe.UploadDocument(document.DocumentID, content).DocumentID);
            }
            finally
            {
                // Kills the server whether the asserts pass or fail, so no process is left holding
                // the port.
                server.Kill();
            }
        }

        private static void SetElapsed(StatusFeedback sf, int seconds)
        {
            // Overwrites the private elapsed-time field, so the ETA can be checked without
            // actually waiting.
            typeof(StatusFeedback).GetField("time", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sf, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void WriteETAStatus_ProjectsFromTheFoldersDoneInThisRun()
        {
            var eta = new Label();
            var sf = new StatusFeedback(new Form(), new StatusFeedback.StatusControls(new TextBox(), new Label(), new Label(), eta),
                                        StatusFeedback.LoggingLevel.All, Path.GetTempPath());
            sf.TotalFolders = 100;
            sf.FolderStartedAt = 40;
            sf.CountFolders = 40;
            // No folder has been done since this run started at folder 40, so there is no rate to
            // project from yet.
            sf.WriteETAStatus();
            Assert.Equal("ETA: Calculating...", eta.Text);

            // 15 folders done in 60 seconds gives 4 seconds per folder. The 45 folders left take
            // 180 seconds, which is shown as 00:03:00.
            SetElapsed(sf, 60);
            sf.CountFolders = 55;
            sf.WriteETAStatus();
            Assert.Equal("ETA: 00:03:00", eta.Text);

            sf.CountFolders = 100;
            sf.WriteETAStatus();
            Assert.Equal("ETA: 00:00:00", eta.Text);
        }

        [Fact]
        public void WriteProgress_AddsOperationsAndDocumentsOnlyWhenThereAreAny()
        {
            var progress = new Label();
            var sf = new StatusFeedback(new Form(), new StatusFeedback.StatusControls(new TextBox(), new Label(), progress, new Label()),
                                        StatusFeedback.LoggingLevel.All, Path.GetTempPath());

            // With 1 of 1, the leading pair is left out of the text. With 2 of 4 it appears after
            // Progress, and document counts appear only in the six-argument call.
            sf.WriteProgress(1, 1, 2, 3);
            Assert.Equal("Progress: 2/3 Folders Processed", progress.Text);
            sf.WriteProgress(2, 4, 2, 3, 5, 6);
            Assert.Equal("Progress 2/4: 2/3 Folders Processed AND 5/6 Documents Processed", progress.Text);
        }

        [Fact]
        public void WriteStatus_ShowsWhatTheLevelAllowsAndLogsEverything()
        {
            // ErrorOnly shows errors but not plain status lines, and None then hides even errors;
            // the log file still receives all three messages.
            StatusFeedback sf = SopData.Feedback(out TextBox status, StatusFeedback.LoggingLevel.ErrorOnly);
            sf.WriteStatus("info one");
            sf.WriteStatus("error one", StatusFeedback.LoggingType.Error);
            sf.ChangeLogLevel(StatusFeedback.LoggingLevel.None);
            sf.WriteStatus("error two", StatusFeedback.LoggingType.Error);

            Assert.Equal("error one" + Environment.NewLine, status.Text);
            // The log file is found in the folder of the private LogPath property.
            string logFolder = Path.GetDirectoryName((string)typeof(StatusFeedback).GetProperty("LogPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sf));
            Assert.Equal(new[] { "info one", "error one", "error two" }, File.ReadAllLines(Path.Combine(logFolder, "SOPToSOELog.txt")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RunWorkerCompleted_ReportsTheErrorThatStoppedTheTransfer(bool logFolderGone)
        {
            var form = new frmTransfer { gSF = SopData.Feedback(out TextBox status) };
            form.gSF.TimerStart();
            // Points logging at a folder that was never created.
            if (logFolderGone) form.gSF.ChangeLogDirectoryPath(Path.Combine(Path.GetTempPath(), "sop-log-gone-" + Guid.NewGuid().ToString("N")));
            // DisableInputs runs first, so the handler has disabled controls to turn back on. The
            // handler then receives a completion that carries an InvalidCastException.
            typeof(frmTransfer).GetMethod("DisableInputs", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null });
            typeof(frmTransfer).GetMethod("bw_RunWorkerCompleted", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form.bw, new System.ComponentModel.RunWorkerCompletedEventArgs(null, new InvalidCastException("BIRTHDATE"), false) });

            Assert.True(form.Controls.Find("btnStartTransfer", true)[0].Enabled);
            // The exception text reaches the status box only while the log folder exists, but the
            // start button is re-enabled in both cases.
            Assert.Equal(!logFolderGone, status.Text.Contains("System.InvalidCastException: BIRTHDATE"));
        }
    }
}
