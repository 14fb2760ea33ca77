/*
 * Reports the progress of a run on a WinForms form and in a log file. WriteStatus appends every
 * message to SOPToSOELog.txt in the configured directory, then echoes it to a status textbox
 * according to the logging level. A one-second WinForms timer adds up elapsed time and refreshes
 * the duration and ETA labels. The ETA is derived from public folder counters that callers must
 * keep updated. Each method that touches controls calls itself again on the form's thread when
 * invoked from another thread.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using SOPToSOE.Properties;


namespace SOPToSOE
{
    public class StatusFeedback
    {
        public enum LoggingLevel
        {
            None,
            ErrorOnly,
            All
        }
        public enum LoggingType
        {
            Error,
            Info
        }

        /// <summary>
        /// Groups the controls that StatusFeedback writes to. The label setters reset each label to
        /// its starting text when the group is constructed.
        /// </summary>
        public class StatusControls
        {
            public TextBox TxtStatus
            {
                get;
                private set;
            }

            private Label _LblTimeDuration
            {
                get;
                set;
            }
            public Label LblTimeDuration
            {
                get
                {
                    return _LblTimeDuration;
                }
                private set
                {
                    _LblTimeDuration = value;
                    _LblTimeDuration.Text = "Duration: 00:00:00";
                }
            }

            private Label _LblProgress
            {
                get;
                set;
            }
            public Label LblProgress
            {
                get
                {
                    return _LblProgress;
                }
                private set
                {
                    _LblProgress = value;
                    _LblProgress.Text = "Progress:";
                }
            }

            private Label _LblETA
            {
                get;
                set;
            }
            public Label LblETA
            {
                get
                {
                    return _LblETA;
                }
                private set
                {
                    _LblETA = value;
                    _LblETA.Text = "ETA: 00:00:00";
                }
            }
            public StatusControls(TextBox txtStatus, Label lblTimeDuration, Label lblProgress, Label lblETA)
            {
                TxtStatus = txtStatus;
                LblTimeDuration = lblTimeDuration;
                LblProgress = lblProgress;
                LblETA = lblETA;
            }
        }

        private StatusControls sc
        {
            get;
            set;
        }

        private Form mainForm
        {
            get;
            set;
        }

        /// <summary>
        /// Public counters updated by callers. The ETA reads only TotalFolders, CountFolders and
        /// FolderStartedAt. TotalDocuments and CountDocuments are not read in this class.
        /// </summary>
        public int TotalDocuments = 0;
        public int CountDocuments = 0;
        public int TotalFolders = 0;
        public int CountFolders = 0;
        public int FolderStartedAt = 0;
        private string _LogPath
        {
            get;
            set;
        }
        /// <summary>
        /// The setter takes a directory and stores the full file path, so "C:\Logs" is stored as
        /// "C:\Logs\SOPToSOELog.txt".
        /// </summary>
        private string LogPath
        {
            get
            {
                return _LogPath;
            }
            set
            {
                _LogPath = Path.Combine(value, "SOPToSOELog.txt");
            }
        }

        private LoggingLevel LogLevel
        {
            get;
            set;
        }

        public StatusFeedback(System.Windows.Forms.Form aForm, StatusControls sControls, LoggingLevel logLevel, string logDirectoryPath)
        {
            LogLevel = logLevel;
            sc = sControls;
            mainForm = aForm;
            LogPath = logDirectoryPath;
        }

        public void ChangeLogLevel(LoggingLevel logLevel)
        {
            LogLevel = logLevel;
        }
        public void ChangeLogDirectoryPath(string logDirectoryPath)
        {
            LogPath = logDirectoryPath;
        }

        System.Windows.Forms.Timer timer = null;
        System.TimeSpan time = new System.TimeSpan();
        bool timerPause = false;

        /// <summary>
        /// Resets elapsed time to zero and builds a new timer. A WinForms Timer raises Tick on the
        /// UI thread, so the label updates run there.
        /// </summary>
        public void TimerStart()
        {
            time = new System.TimeSpan();
            timer = new System.Windows.Forms.Timer();
            timer.Interval = (1000); // 1 secs
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Ticks keep firing while paused but time does not advance, so paused periods are left
            // out of both the duration and the ETA.
            if (!timerPause)
            {
                time = time.Add(new System.TimeSpan(0, 0, 1));
                WriteDurationStatus();

                WriteETAStatus();
            }
        }

        /// <summary>
        /// Requires TimerStart to have run first, since timer stays null until then. The final ETA
        /// refresh lets the label show zero once all folders are counted.
        /// </summary>
        public void TimerStop()
        {
            timer.Enabled = false;
            timer.Stop();
            
            WriteETAStatus();
        }

        public void TimerPause()
        {
            timerPause = true;
        }

        public void TimerResume()
        {
            timerPause = false;
        }


        /// <summary>
        /// Control.Invoke runs the call on the form's thread and waits for it. The new call takes
        /// the else branch, so the file is written exactly once.
        /// </summary>
        public void WriteStatus(String status, LoggingType logType = LoggingType.Info)
        {
            if (mainForm.InvokeRequired)
            {
                Action d = () => WriteStatus(status, logType);
                mainForm.Invoke(d, new object[] { });
            }
            else
            {
                //log status...
                StreamWriter log = File.AppendText(LogPath);
                // The file is written before the level check, so LoggingLevel.None silences only
                // the textbox and still logs to the file.
                log.WriteLine(status);
                log.Close();

                if (LogLevel == LoggingLevel.None)
                    return;

                //write status...
                int nLines = sc.TxtStatus.Lines.Length;

                // Clearing the textbox once it passes 200 lines keeps it short; the full history
                // stays in the log file.
                if (nLines > 200)
                    sc.TxtStatus.Text = "";

                if (LogLevel == LoggingLevel.All)
                {
                    sc.TxtStatus.AppendText(status + Environment.NewLine);
                }
                else if (LogLevel == LoggingLevel.ErrorOnly)
                {
                    if (logType == LoggingType.Error)
                    {
                        sc.TxtStatus.AppendText(status + Environment.NewLine);
                    }
                }
            }
        }
        public void WriteProgress(int currentOperation, int totalOperations, int currentFolder,
                                int totalFolders, int currentDocument = 0, int totalDocuments = 0)
        {
            if (mainForm.InvokeRequired)
            {
                Action d = () => WriteProgress(currentOperation, totalOperations, currentFolder, totalFolders, currentDocument, totalDocuments);
                mainForm.Invoke(d, new object[] { });
            }
            else
            {
                string docString = ": ";
                // For operation 2 of 3, folder 5 of 10 and no documents, the label reads "Progress
                // 2/3: 5/10 Folders Processed". With a single operation it reads "Progress: 5/10
                // Folders Processed".
                if (totalOperations > 1)
                    docString = " " + currentOperation.ToString() + "/" + totalOperations.ToString() + ": ";

                // A totalDocuments of 0, the default, leaves the document count off the label.
                if (totalDocuments == 0)
                    sc.LblProgress.Text = "Progress" + docString + currentFolder.ToString() + "/" + totalFolders.ToString()
                                                + " Folders Processed";
                else
                    sc.LblProgress.Text = "Progress" + docString + currentFolder.ToString() + "/" + totalFolders.ToString()
                                          + " Folders Processed AND " + currentDocument.ToString() + "/" + totalDocuments.ToString()
                                          + " Documents Processed";
            }
        }
        public void WriteDurationStatus()
        {
            if (mainForm.InvokeRequired)
            {
                Action d = () => WriteDurationStatus();
                mainForm.Invoke(d, new object[] { });
            }
            else
            {
                // The "c" format prints hh:mm:ss, with a day prefix past 24 hours. Time only ever
                // grows in whole seconds, so no fractional part appears.
                sc.LblTimeDuration.Text = "Duration: " + time.ToString("c");
            }
        }
        public void WriteETAStatus()
        {
            if (mainForm.InvokeRequired)
            {
                Action d = () => WriteETAStatus();
                mainForm.Invoke(d, new object[] { });
            }
            else
            {
               

                // An ETA needs at least one folder finished since FolderStartedAt; otherwise there
                // is no rate to extrapolate from.
                if (CountFolders - FolderStartedAt > 0)
                {
                    Console.WriteLine("ok");
                    double foldersToProcess = TotalFolders - FolderStartedAt;
                    // Scales elapsed time by the ratio of remaining work to finished work, then
                    // subtracts the time already spent. For example, TotalFolders 100,
                    // FolderStartedAt 20, CountFolders 40 and 600 elapsed seconds give
                    // 80/20*600-600 = 1800 seconds. Because foldersToProcess is a double, the
                    // division is not truncated.
                    double secondsleft = (foldersToProcess / (CountFolders - FolderStartedAt)) * time.TotalSeconds - time.TotalSeconds;
                    // The int cast drops fractional seconds, so 1800.9 shows as 00:30:00.
                    System.TimeSpan newtime = new TimeSpan(0, 0, (int)secondsleft);

                    sc.LblETA.Text = "ETA: " + newtime.ToString("c");
                }
                else
                {
                    sc.LblETA.Text = "ETA: Calculating...";
                }

                // Checked last so a finished run shows zero even when the estimate above produced
                // a different value.
                if (CountFolders == TotalFolders)
                {
                    sc.LblETA.Text = "ETA: 00:00:00";
                }
            }
        }
    }
}
