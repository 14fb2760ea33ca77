/*
 * Prepares one shared copy of the sample SOP data and hands out StatusFeedback objects whose
 * output tests can read. On first access, Folder copies the data tree into a fresh temp folder,
 * runs sop.sql into sop.db and sets SOP_DATA. Sop reads Folder before constructing the SOP object,
 * and Feedback gives each call its own log folder and status box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using SOPToSOE;

namespace Tests
{
    /// <summary>
    /// A fresh copy of the SOP stand-in's sample data, with its database built, named by SOP_DATA;
    /// and a StatusFeedback that logs into a folder of its own.
    /// </summary>
    public static class SopData
    {
        private static string _folder;

        public static string Folder
        {
            get
            {
                // Set up only on the first read. Later reads return the same folder, so every test
                // in the process works on one copy and sees any change another test makes to it.
                if (_folder == null)
                {
                    string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SOP/data");
                    _folder = Path.Combine(Path.GetTempPath(), "sop-tests-" + Guid.NewGuid().ToString("N"));
                    foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    {
                        // Strips the source prefix and its separator to keep the path relative to
                        // the data tree, for example documents/A0002/report.doc.
                        string target = Path.Combine(_folder, file.Substring(source.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(file, target);
                    }
                    using (var connection = new SqliteConnection("Data Source=" + Path.Combine(_folder, "sop.db")))
                    {
                        connection.Open();
                        using (SqliteCommand command = connection.CreateCommand())
                        {
                            // The copied script runs as a single command against sop.db inside the
                            // copy.
                            command.CommandText = File.ReadAllText(Path.Combine(_folder, "sop.sql"));
                            command.ExecuteNonQuery();
                        }
                    }
                    Environment.SetEnvironmentVariable("SOP_DATA", _folder);
                }
                return _folder;
            }
        }

        public static StatusFeedback Feedback(out TextBox status, StatusFeedback.LoggingLevel level = StatusFeedback.LoggingLevel.All)
        {
            // A new GUID-named folder for each call, so log files from different tests never mix.
            string logFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sop-log-" + Guid.NewGuid().ToString("N"))).FullName;
            status = new TextBox { Multiline = true };
            return new StatusFeedback(new Form(), new StatusFeedback.StatusControls(status, new Label(), new Label(), new Label()), level, logFolder);
        }

        public static SOPToSOE.SOP Sop(StatusFeedback sf)
        {
            // Read only for its side effect, so the copy, its database and SOP_DATA all exist
            // before SOP is constructed.
            string unused = Folder;
            return new SOPToSOE.SOP(sf);
        }
    }
}
