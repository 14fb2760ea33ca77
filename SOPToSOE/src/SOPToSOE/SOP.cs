/*
 * Wraps a COM automation object created from the "manager.Application.1" ProgID and walks its
 * non-deleted folders and each folder's documents as 1-based cursors. Creating an instance first
 * kills any running process named "manager", so each instance replaces the previous one. The
 * credentials of the last successful login are kept so that RestartManagerIfOverMemory can
 * recreate the object, log in again and let CatchUp reposition the folder cursor. Call
 * GetNextFolder before GetNextDocument, because documents are read from the folder it last
 * returned.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SOPToSOE
{
    public class SOP : IDisposable
    {
        public dynamic g_ManagerApplication { get; private set; }

        StatusFeedback SF { get; set; }
        string successfulUsername { get; set; }
        string successfulPassword { get; set; }

        string _databasePath = null;
        public string databasePath
        {
            get
            {
                // Fetched lazily and cached; if no COM object can be created the field stays null,
                // so every later get tries to create one again.
                if (string.IsNullOrEmpty(_databasePath) == true)
                {
                    //crafty
                    if (g_ManagerApplication == null)
                        CreateManagerInstance();

                    if (g_ManagerApplication != null)
                    {
                        _databasePath = (string)g_ManagerApplication.SystemUtility().DatabasePath.Trim();
                    }
                }
                return _databasePath;
            }
        }
        string _documentPath = null;

        public string documentPath
        {
            get
            {
                if (string.IsNullOrEmpty(_documentPath) == true)
                {
                    //crafty
                    if (g_ManagerApplication == null)
                        CreateManagerInstance();

                    if (g_ManagerApplication != null)
                    {
                        _documentPath = (string)g_ManagerApplication.SystemUtility().DocumentPath.Trim();
                    }
                }
                return _documentPath;

            }
        }
        /// <summary>
        /// folderPos and documentPos are 1-based positions of the current record, and 0 means no
        /// walk is in progress, so the next call starts again from the first record.
        /// </summary>
        dynamic folders = null;
        dynamic folder = null;
        public int folderPos = 0;
        dynamic documents = null;
        dynamic document = null;
        int documentPos = 0;


        public SOP(StatusFeedback sf)
        {
            SF = sf;
            CreateManagerInstance();
        }

        void CloseManagerIfRunning()
        {
            if (managerInstance != null)
            {
                managerInstance.Kill();
                SF.WriteStatus("SOP closed", StatusFeedback.LoggingType.Info);
            }
        }

        /// <summary>
        /// Re-read on each access, so one method body may see different processes.
        /// </summary>
        Process managerInstance { get { return GetManagerInstance(); } }

        private Process GetManagerInstance()
        {
            // Only the first match is used when several processes share the name.
            var processInfo = Process.GetProcessesByName("manager");
            if (processInfo.Length > 0)
            {
                return processInfo[0];
            }
            return null;
        }

        public void CreateManagerInstance()
        {
            // Killing first means an already running process, whether or not it was started by
            // this class, is replaced.
            CloseManagerIfRunning();
            try
            {
                // CreateObject activates the COM class on Windows and, under Mono, the class in
                // the program's folder whose ProgId fits; it throws when no class is registered
                // under that ProgID, and g_ManagerApplication then stays as it was.
                g_ManagerApplication = Microsoft.VisualBasic.Interaction.CreateObject("manager.Application.1");
                if (g_ManagerApplication != null)
                {
                    SF.WriteStatus("SOP instance created", StatusFeedback.LoggingType.Info);
                }
                else
                {
                    SF.WriteStatus("Could not create SOP instance", StatusFeedback.LoggingType.Error);
                }
            }
            catch (Exception e)
            {
                SF.WriteStatus("SOP type not found... is it installed?", StatusFeedback.LoggingType.Error);
                SF.WriteStatus(e.ToString(), StatusFeedback.LoggingType.Error);
            }
        }

        /// <summary>
        /// Any exception, including the one raised when g_ManagerApplication is null, is logged and
        /// reported as false without touching the stored credentials.
        /// </summary>
        public bool Login(string username, string password)
        {
            try
            {
                g_ManagerApplication.SecurityManager.Login(username, password);
                if (g_ManagerApplication.SecurityManager.AnyLoggedIn)
                {
                    SF.WriteStatus("SOP login success with user: " + username, StatusFeedback.LoggingType.Info);
                    successfulUsername = username;
                    successfulPassword = password;
                    return true;
                }
                // Clearing the credentials stops RestartManagerIfOverMemory from logging in again
                // with a pair that failed.
                successfulUsername = "";
                successfulPassword = "";
                SF.WriteStatus("SOP login failure with user: " + username, StatusFeedback.LoggingType.Error);
            }
            catch (Exception e)
            {
                SF.WriteStatus(e.ToString(), StatusFeedback.LoggingType.Error);
            }

            return false;
        }

        public bool RestartManagerIfOverMemory()
        {
            if (managerInstance != null)
            {
                long memory = managerInstance.PrivateMemorySize64;
                // PrivateMemorySize64 is in bytes, so the limit is 60,000,000 bytes, about 57 MiB.
                if (memory >= 60000000)
                {

                    SF.WriteStatus("SOP memory full", StatusFeedback.LoggingType.Info);
                    CreateManagerInstance();
                    // Without an earlier successful Login the new instance is left logged out.
                    if(string.IsNullOrEmpty(successfulUsername) == false)
                        Login(successfulUsername, successfulPassword);
                    return true;
                }
            }
            return false;
        }

        public void CatchUp()
        {
            // Builds a fresh query because the old one belonged to the replaced COM object, then
            // calls Move(folderPos - 1) from the first record; with folderPos 5 that is Move(4).
            folders = g_ManagerApplication.NewFoldersQuery(".NOT.DELETED()", "visible_id");
            if (folders.MoveFirst() >= 0)
                folders.Move(folderPos - 1);
        }

        public object GetNextFolder()
        {
            folder = null;
            // The restart check comes before reading the cursor so that the MoveNext below runs
            // against the rebuilt query.
            if (RestartManagerIfOverMemory())
                CatchUp();
            if (folders == null || folderPos == 0)
            {
                folders = g_ManagerApplication.NewFoldersQuery(".NOT.DELETED()", "visible_id");
                if (folders.MoveFirst() >= 0)
                {
                    folderPos = 1;
                    folder = folders.Folder;
                }
            }
            else
            {
                if (folders.MoveNext() >= 0)
                {
                    folderPos += 1;
                    folder = folders.Folder;
                }
            }
            // At the end of the folders both the position and the query are reset, so the caller
            // gets null once and the next call starts over at the first folder.
            if (folder == null)
            {
                folderPos = 0;
                folders = null;
            }
            return folder;
        }

        public int GetTotalFoldersCount()
        {
            // Counting builds the query if there is none but leaves folderPos alone, so a
            // following GetNextFolder with folderPos 0 still builds its own query.
            if (folders == null)
            {
                folders = g_ManagerApplication.NewFoldersQuery(".NOT.DELETED()", "visible_id");
            }

            return folders.RecordCount();
        }

        // Get each file in a folder
        public object GetNextDocument()
        {
            document = null;
            if (folder != null)
            {
                // Documents are taken from the folder last returned by GetNextFolder; with no
                // current folder the method returns null and resets documentPos.
                if (documents == null || documentPos == 0)
                {
                    documents = folder.Documents;
                    if (documents.MoveFirst() >= 0)
                    {
                        documentPos = 1;
                        document = documents.Document;
                    }
                }
                else
                {
                    if (documents.MoveNext() >= 0)
                    {
                        documentPos += 1;
                        document = documents.Document;
                    }
                }
            }
            // Returning null at the end also sets documentPos to 0, so the next call reads the
            // Documents of the current folder again from the start.
            if (document == null)
            {
                documentPos = 0;
                document = null;
            }

            return document;
        }

        public int GetTotalDocumentsCount()
        {
            if (folder == null)
                return 0;
            else
            {
                // This local query shadows the documents field, so counting does not move the
                // cursor used by GetNextDocument.
                var documents = folder.Documents;
                return documents.RecordCount();
            }
        }

        public void Dispose()
        {
            if (g_ManagerApplication != null)
            {
                // Quit is asked of the COM object, while the process itself is only killed by the
                // next CreateManagerInstance.
                g_ManagerApplication.Quit();
                g_ManagerApplication = null;
            }
        }
    }


}
