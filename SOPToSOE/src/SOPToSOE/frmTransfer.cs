/*
 * Moves patient folders and their documents from an SOP store into an SOE service, driven from
 * this window. The Start click copies the inputs into private properties, disables the controls
 * and starts a BackgroundWorker. On that worker thread, DoLogin signs in to both sides, the user
 * picks a parent site through a dialog marshalled to the UI thread, and RunTransfer walks SOP
 * folders. Each folder becomes a PatientInfo, with demographics read over ADODB from the DBF
 * tables, and is uploaded. Each of its documents becomes a DocumentInfo, exported to disk and read
 * into multipart content, then uploaded. The shared StatusFeedback gSF carries the log, progress
 * and the timer, which is paused while the user is prompted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Windows.Forms;
using ADODB;
using static MiteRen.RESTApi.v5.CRACRequest;
using static MiteRen.RESTApi.v5.CRACResponse;

namespace SOPToSOE
{
    public partial class frmTransfer : Form
    {

        #region Public or private properties

        /// <summary>
        /// Created once in frmTransfer_Load and kept for every run. RunTransfer uses GetNextFolder
        /// and GetNextDocument as cursors, calling them until they return null, so its position
        /// carries over between calls.
        /// </summary>
        public SOP sop { get; set; }
        /// <summary>
        /// Replaced by a new instance on each DoLogin, bound to the URL captured when Start was
        /// clicked.
        /// </summary>
        public SOE soe { get; set; }
        /// <summary>
        /// Shared sink for status lines, progress counters, the duration/ETA timer and the log
        /// directory. It is built in Load before sop because the SOP constructor takes it.
        /// PatientInfo and DocumentInfo write through it as well.
        /// </summary>
        public StatusFeedback gSF { get; set; }

        /// <summary>
        /// These strings are copied from the text boxes on the UI thread at click time. The worker
        /// thread reads the copies rather than the controls.
        /// </summary>
        private string SOEURL { get; set; }
        private string SOEUsername { get; set; }
        private string SOEPassword { get; set; }
        private string SOPUsername { get; set; }
        private string SOPPassword { get; set; }
        private string DocPath { get; set; }
        private string FolderStartPosition { get; set; }
        /// <summary>
        /// DoWork and RunWorkerCompleted are attached in frmTransfer_Load. Only one run can be
        /// active, because the Start button stays disabled until RunWorkerCompleted re-enables it.
        /// </summary>
        public BackgroundWorker bw  = new BackgroundWorker();

        #endregion
        #region Initialization
        /// <summary>
        /// The worker handlers, gSF and sop are set up in frmTransfer_Load, not here.
        /// </summary>
        public frmTransfer()
        {
            InitializeComponent();
        }
        #endregion

        #region Button Clicks
        /// <summary>
        /// Runs on the UI thread and only prepares the run; all network and database work happens
        /// in bw_DoWork.
        /// </summary>
        private void btnStartTransfer_Click(object sender, EventArgs e)
        {
            // Snapshot every input before the worker starts, so later edits cannot change a run in
            // progress and the worker never touches these text boxes.
            this.SOEURL = this.txtSOEURL.Text;
            this.SOEUsername = this.txtSOEUsername.Text;
            this.SOEPassword = this.txtSOEPassword.Text;
            this.SOPUsername = this.txtSOPUsername.Text;
            this.SOPPassword = this.txtSOPPassword.Text;
            this.DocPath = this.txtDocPath.Text;
            this.FolderStartPosition = this.txtFolderStartPosition.Text;

            // The timer starts before login, so the reported duration includes login and the site
            // prompt, minus the paused prompt time.
            this.gSF.TimerStart();
            // Disabling also disables btnStartTransfer. RunWorkerAsync throws
            // InvalidOperationException if the worker is already busy, so a second click while
            // running must be impossible.
            this.DisableInputs();
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. A new SOE is built from the captured URL on every run, while
        /// the SOP instance from Load is reused.
        /// </summary>
        private bool DoLogin()
        {
            this.soe = new SOE(this.gSF, this.SOEURL);

            // Both logins are always attempted, even when the first fails, because both results
            // are stored before they are tested. Each side can therefore log its own failure.
            bool SOPLogin = this.sop.Login(this.SOPUsername, this.SOPPassword);
            bool SOELogin = this.soe.Login(this.SOEUsername, this.SOEPassword);

            // Either login failing makes bw_DoWork skip RunTransfer, so the run ends at once and
            // RunWorkerCompleted re-enables the form.
            if (SOPLogin && SOELogin) return true;
            else
            {
                this.gSF.WriteStatus("Can not continue without successful logins", StatusFeedback.LoggingType.Error);
                return false;
            }
        }

        #endregion

        #region Set inputs on or off

        /// <summary>
        /// Walks the control tree recursively from the form. It enters every GroupBox and turns on
        /// buttons, text boxes, radio buttons and check boxes. Controls of any other type are left
        /// untouched.
        /// </summary>
        private void EnableInputs(Control.ControlCollection controls=null)
        {
            // A null argument means start at the form's top-level controls; recursive calls pass a
            // group's own collection.
            if (controls == null) controls = this.Controls;

            foreach (Control child in controls)
            {
                // Matching is on the exact runtime type name. A subclass of TextBox or Button with
                // a different class name would fall to the default case and be skipped.
                switch (child.GetType().Name)
                {
                    case "GroupBox":
                        GroupBox group = child as GroupBox;
                        EnableInputs(group.Controls);
                        break;
                    case "Button":
                        Button btn = child as Button;
                        btn.Enabled = true;
                        break;
                    case "TextBox":
                        TextBox txt = child as TextBox;
                        // txtStatus is never toggled, so the status log stays scrollable and
                        // readable while a run is in progress.
                        if (txt.Name!="txtStatus")  txt.Enabled = true;
                        break;
                    case "RadioButton":
                        RadioButton rb = child as RadioButton;
                        rb.Enabled = true;
                        break;
                    case "CheckBox":
                        CheckBox chk = child as CheckBox;
                        chk.Enabled = true;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Mirror of EnableInputs with the same traversal and type-name rules. Disabling the
        /// logging radio buttons also stops their CheckedChanged handlers from changing the log
        /// level mid-run.
        /// </summary>
        private void DisableInputs(Control.ControlCollection controls = null)
        {
            if (controls == null) controls = this.Controls;

            foreach (Control child in controls)
            {
                switch (child.GetType().Name)
                {
                    case "GroupBox":
                        GroupBox group = child as GroupBox;
                        DisableInputs(group.Controls);
                        break;
                    case "Button":
                        Button btn = child as Button;
                        btn.Enabled = false;
                        break;
                    case "TextBox":
                        TextBox txt = child as TextBox;
                        if (txt.Name != "txtStatus") txt.Enabled = false;
                        break;
                    case "RadioButton":
                        RadioButton rb = child as RadioButton;
                        rb.Enabled = false;
                        break;
                    case "CheckBox":
                        CheckBox chk = child as CheckBox;
                        chk.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
        #region The main transfer

        /// <summary>
        /// Runs on the worker thread after both logins succeed. It resolves the parent site and the
        /// document path, optionally skips ahead to a folder, then for each folder creates a
        /// patient and, if that works, creates each of its documents. Progress is written after
        /// every document and every folder.
        /// </summary>
        private void RunTransfer()
        {
            // Determine which site to transfer
            this.gSF.TimerPause();
            // The timer is paused around the prompt so time spent waiting for the user is not
            // counted in the duration or the ETA.
            int ParentSiteID = this.AskUserForSite();
            this.gSF.TimerResume();

            // A site id of -1 is treated as no site chosen; the run then ends with an error line
            // and nothing is read from SOP.
            if (ParentSiteID != (-1))
            {
                this.gSF.WriteStatus("User Selected Parent Site: " + ParentSiteID.ToString());
                // Determine where to store documents
                this.gSF.TimerPause();
                String newDocumentPath = this.AskUserForDocPath();
                this.gSF.TimerResume();

                // The path is the one captured at click time. It must be non-empty and already
                // exist on disk, because nothing here creates it.
                if (!String.IsNullOrEmpty(newDocumentPath) && Directory.Exists(newDocumentPath))
                {
                    this.gSF.WriteStatus("User Selected DocumentPath: " + newDocumentPath);

                    // Get total number of folders to process
                    this.gSF.TotalFolders = this.sop.GetTotalFoldersCount();
                    // Counters start at zero unless a start position below moves them forward.
                    this.gSF.CountFolders = 0;
                    // Stays 0 when the field is empty or not an integer. Such text is ignored
                    // silently and the run starts from the first folder.
                    int startFolderPos = 0;
                    // Set starting position if there is one
                    if (!String.IsNullOrEmpty(this.FolderStartPosition))
                    {
                        // Example: "12" parses to 12, so sop.folderPos becomes 12 and CatchUp
                        // runs. CountFolders and FolderStartedAt are both set to 12, so progress
                        // shows 12 of TotalFolders done. "abc" fails TryParse and changes nothing.
                        if (Int32.TryParse(this.FolderStartPosition, out startFolderPos))
                        {
                            this.sop.folderPos = startFolderPos;
                            this.sop.CatchUp();
                            this.gSF.CountFolders = startFolderPos;
                            this.gSF.FolderStartedAt = startFolderPos;
                        }
                    }
                    // The loop runs until GetNextFolder returns null. Each folder is read, its
                    // patient is uploaded and its documents are walked before the next folder is
                    // fetched.
                    dynamic folder = this.sop.GetNextFolder();

                    // Create patient requests
                    while (folder != null)
                    {
                        // Building PatientInfo opens and closes its own database connection for
                        // this folder's demographics.
                        PatientInfo pInfo = new PatientInfo(folder, this.sop.databasePath, ParentSiteID, this.gSF);

                        // Create the patient
                        int SiteID = this.UploadPatientInfo(pInfo);
                        // Any value above -1 counts as success, including a site id of 0.
                        // UploadPatientInfo returns -1 on failure, and then this folder's
                        // documents are not read.
                        if (SiteID > -1)
                        {
                            // Get total number of docs to process over all folders
                            this.gSF.TotalDocuments = this.sop.GetTotalDocumentsCount();
                            // The document counters are reset for each folder, so document
                            // progress restarts with every patient.
                            this.gSF.CountDocuments = 0;
                            dynamic document = this.sop.GetNextDocument();
                            // Create patient document requests
                            while (document != null)
                            {
                                // Building DocumentInfo exports the file to disk;
                                // rbDocsReport.Checked is read here on the worker thread and
                                // passed on to the export.
                                DocumentInfo dInfo = new DocumentInfo(document, pInfo, newDocumentPath, SiteID, this.rbDocsReport.Checked, this.gSF);
                                this.UploadDocumentInfo(dInfo);
                                this.gSF.CountDocuments++;
                                // The folder count shown is the count before this folder is
                                // finished; it is incremented only after all its documents.
                                this.gSF.WriteProgress(1, 1, this.gSF.CountFolders, this.gSF.TotalFolders, this.gSF.CountDocuments, this.gSF.TotalDocuments);
                                document = this.sop.GetNextDocument();
                            }
                        }
                        else { this.gSF.WriteStatus("Skipping patient documents"); }
                        // Incremented whether or not the patient upload succeeded, so skipped
                        // folders still advance the progress.
                        this.gSF.CountFolders++;
                        this.gSF.WriteProgress(1, 1, this.gSF.CountFolders, this.gSF.TotalFolders);
                        // The end of the folder sequence is a null return, which ends the loop and
                        // leads to "Transfer Complete".
                        folder = this.sop.GetNextFolder();
                    }
                    // Reached even when some patients or documents failed; those failures appear
                    // only as earlier error lines.
                    this.gSF.WriteStatus("Transfer Complete");
                }
                else { this.gSF.WriteStatus("Can not continue without a DocumentPath", StatusFeedback.LoggingType.Error); }
            }
            else { this.gSF.WriteStatus("Can not continue without a site", StatusFeedback.LoggingType.Error); }
        }

        #endregion
        #region User prompts

        /// <summary>
        /// Fetches the SOE site list, then shows the selection dialog on the UI thread and returns
        /// its SiteId. When called from the worker, the method re-enters itself through Invoke, so
        /// GetSitesList runs on the worker thread and again on the UI thread.
        /// </summary>
        private int AskUserForSite()
        {
            // Choose site type
            List<MiteRen.RESTApi.v5.CRACResponse.SiteResponse> prospSites = this.soe.GetSitesList();

            // From the worker thread a form cannot be shown directly, so the call is marshalled.
            // Invoke blocks the worker until the dialog closes and returns the boxed int.
            if (InvokeRequired)
            {
                Func<int> d = AskUserForSite;

                return (int)Invoke(d);
            }
            else
            {
                // Runs only on the UI thread. The dialog is modal and owned by this form, and it
                // is disposed once its SiteId has been read.
                frmSiteSelection frmSiteSelectionBox = new frmSiteSelection(prospSites);
                frmSiteSelectionBox.StartPosition = FormStartPosition.CenterScreen;
                frmSiteSelectionBox.ShowDialog(this);
                int ParentSiteID = frmSiteSelectionBox.SiteId;
                frmSiteSelectionBox.Dispose();
                frmSiteSelectionBox = null;
                return ParentSiteID;
            }
        }

        /// <summary>
        /// No prompt is shown; this returns the path captured at click time. RunTransfer still
        /// pauses the timer around the call.
        /// </summary>
        private String AskUserForDocPath()
        {
            return this.DocPath;
        }


        #endregion
        #region Upload methods

        /// <summary>
        /// Per-document request built from one SOP document record. The constructor fills the
        /// metadata, exports the file under the patient's directory and loads the file's bytes into
        /// RequestContent for a later upload. An empty FileName marks a document with no exported
        /// file, and UploadDocumentInfo skips those.
        /// </summary>
        public class DocumentInfo : DocumentRequest
        {
            public String FileFullPath { get; set; }
            public MultipartFormDataContent RequestContent { get; set; }

            public DocumentInfo(dynamic document, PatientInfo pInfo, String newDocumentPath, int siteID, bool onlyDocReports, StatusFeedback sf)
            {
                // siteID is the value UploadPatientInfo returned for the parent patient.
                this.SiteID = siteID;
                
                // Get Document Info
                this.SODocId = (String)document.GetField("Doc_id").Trim();
                sf.WriteStatus("     Gathering Document Info for Doc_id="+this.SODocId);

                this.SOClientFolderID = pInfo.SOClientFolderID;
                this.Description = (String)document.GetField("Descript").Trim();
                this.CreatedDt = Helpers.GetDateTimeFromString(document.GetField("Createdate").Trim(), document.GetField("Createtime"));
                this.UpdatedDt = Helpers.GetDateTimeFromString(document.GetField("Changedate").Trim(), document.GetField("Changetime"));
                String doctype = (String)document.GetField("Doctype").Trim();
                // Only the SOP doctype "image", compared case-insensitively, maps to a type GUID.
                // Any other doctype leaves DocTypeGUID as an empty string.
                this.DocTypeGUID = this.GetSOEDocTypeGUIDFromSOPDocType(doctype);

                try
                {
                    // The export goes to newDocumentPath combined with the patient's Location
                    // folder. The returned value is the full path of the written file, or
                    // null/empty when nothing was exported.
                    this.FileName = (String)ExportSOPFile.ExportDocument(document, this.GetNewDocumentDirectory(newDocumentPath, pInfo.FileDirectory), onlyDocReports, sf);
                    // With no exported file, FileFullPath and RequestContent stay null, and
                    // UploadDocumentInfo logs "Skipping document with no file".
                    if (!String.IsNullOrEmpty(this.FileName))
                    {
                        this.FileFullPath = this.FileName;
                        // FileName starts as the full path and is cut to the bare name here.
                        // Example: "C:\docs\F1\scan.jpg" gives FileFullPath "C:\docs\F1\scan.jpg"
                        // and FileName "scan.jpg".
                        this.FileName = new FileInfo(this.FileName).Name;
                        this.RequestContent = new MultipartFormDataContent();
                        var fileContent = File.ReadAllBytes(this.FileFullPath);
                        ByteArrayContent ByteArrayContent = new ByteArrayContent(fileContent);
                        // Every file is labelled image/jpeg, whatever its extension.
                        ByteArrayContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
                        // The bare file name serves as both the form field name and the file name
                        // of the single multipart part.
                        this.RequestContent.Add(ByteArrayContent, this.FileName, this.FileName);
                    }
                }
                catch (Exception ex)
                {
                    // Export or read failures are logged and swallowed, so one bad document does
                    // not stop the folder loop.
                    sf.WriteStatus(ex.ToString(), StatusFeedback.LoggingType.Error);
                }

            }
            /// <summary>
            /// Example: "C:\docs" and "F1" give "C:\docs\F1". If fileDirectory is rooted,
            /// Path.Combine returns fileDirectory alone.
            /// </summary>
            private String GetNewDocumentDirectory(String newDocumentPath, String fileDirectory)
            {
                return Path.Combine(newDocumentPath, fileDirectory);
            }
            /// <summary>
            /// Returns an empty string for any doctype without a mapping, so callers get a value
            /// rather than null.
            /// </summary>
            private String GetSOEDocTypeGUIDFromSOPDocType(String sopDocType)
            {
                String retGUID = "";
                switch (sopDocType.ToLower())
                {
                    case "image":
                        retGUID = "bccb038e-8dd2-431a-aaad-99e125e352dc";
                        break;
                    default:
                        break;
                }
                return retGUID;
            }
        }

        /// <summary>
        /// Per-folder patient request. Identity fields come from the folder record. Demographics
        /// are filled in priority order: MED01 rows first, then template form tables, then the
        /// folder description, and finally fixed defaults. Each later source only fills what is
        /// still empty, except the description split, which replaces both names.
        /// </summary>
        public class PatientInfo : PatientRequest
        {
            private ADODB.Connection _gcn_SO { get; set; }
            /// <summary>
            /// Lazily opens a Visual FoxPro ODBC connection over the DBF directory in
            /// SOPDatabasePath on first access. SOPDatabasePath must therefore be set before
            /// anything reads this property.
            /// </summary>
            private ADODB.Connection gcn_SO
            {
                get
                {
                    if (_gcn_SO == null)
                    {
                        _gcn_SO = new ADODB.Connection();
                        // Exclusive=No opens the tables shared, and Deleted=No is passed as the
                        // driver's deleted-row setting.
                        string connection_string = "Driver={Microsoft Visual FoxPro Driver};UID=;PWD=;SourceDB=" + this.SOPDatabasePath + ";SourceType=DBF;Exclusive=No;BackgroundFetch=Yes;Collate=Machine;Null=No;Deleted=No;";
                        _gcn_SO.Open(
                            connection_string,
                            "",
                            "",
                            (int)ConnectOptionEnum.adConnectUnspecified);
                    }
                    // Later reads return the same open connection until the constructor closes it
                    // through _gcn_SO.
                    return _gcn_SO;
                }
            }

            private StatusFeedback rSF { get; set; }
            private String SOPDatabasePath { get; set; }

            /// <summary>
            /// Builds the request from one folder record. The order matters: SOPDatabasePath and
            /// rSF are set before FillPatientDemographics, because that call opens gcn_SO and
            /// writes status.
            /// </summary>
            public PatientInfo(dynamic folder, String databasePath, int parentSiteId, StatusFeedback sf)
            {
                // Get Folder Info
                this.SOClientFolderID = (String)folder.Fld_id.Trim();
                this.rSF = sf;
                // Must precede FillPatientDemographics, since the gcn_SO getter builds its
                // connection string from this path.
                this.SOPDatabasePath = databasePath;
                sf.WriteStatus("Gathering Patient Info for fld_id=" + this.SOClientFolderID);
                this.ParentSiteID = parentSiteId;
                this.FileDirectory = (String)folder.GetField("Location").Trim();
                this.VisibleID = ((String)folder.Visible_id).Trim();
                this.CreatedDt = Helpers.GetDateTimeFromString(folder.GetField("Createdate").Trim(), folder.GetField("Createtime").Trim());
                this.UpdatedDt = Helpers.GetDateTimeFromString(folder.GetField("Changedate").Trim(), folder.GetField("Changetime").Trim());
                // The originating site is preferred. If Org_ste_id is empty, both id and name fall
                // back to the Usr_ste_* pair, so id and name always come from the same pair.
                this.SOSrcSiteID = (String)folder.GetField("Org_ste_id").Trim();
                if (String.IsNullOrEmpty(this.SOSrcSiteID))
                {
                    this.SOSrcSiteID = (String)folder.GetField("Usr_ste_id").Trim();
                    this.SOSrcSiteName = (String)folder.GetField("Usr_ste_nm").Trim();
                }
                else
                {
                    this.SOSrcSiteName = (String)folder.GetField("Org_ste_nm").Trim();
                }
                // Get SOP Demographics Fields and overwrite if perent has fill them in with something
                this.FillPatientDemographics(this, folder);
                // The connection opened while gathering demographics is closed here, once per
                // folder.
                this._gcn_SO.Close();
                // Single-letter codes are expanded case-insensitively: "m" or "M" becomes "Male"
                // and "f" or "F" becomes "Female". Any other value, such as "U", is kept as read,
                // and an empty value is left for the defaults.
                if (!String.IsNullOrEmpty(this.Gender))
                {
                    if (this.Gender.ToLower() == "m")
                    {
                        this.Gender = "Male";
                    }
                    else if (this.Gender.ToLower() == "f")
                    {
                        this.Gender = "Female";
                    }
                }
                // Last look but not least




                this.FillDemographicDefaults(this);
            }
            /// <summary>
            /// Last step of the constructor. It fills any field still empty with a placeholder, so
            /// the request always carries names, an id, a gender and all three dates.
            /// </summary>
            private void FillDemographicDefaults(PatientInfo pInfo)
            {
                String emptyFirstName = "Anonymous";
                String emptyLastName = "Patient";
                // Format "N" gives 32 hex digits with no hyphens. Because it is a new Guid, a
                // patient without a visible id gets a different one on every run.
                String ramdomGuidVisibleId = System.Guid.NewGuid().ToString("N");
                String emptyGender = "Unknown";
                // All three empty dates use the same fixed value, so missing dates all read as
                // that day at midnight.
                DateTime emptyDate = new DateTime(1899, 12, 30, 0, 0, 0);
                DateTime emptyCreatedDt = new DateTime(1899, 12, 30, 0, 0, 0);
                DateTime emptyUpdatedDt = new DateTime(1899, 12, 30, 0, 0, 0);

                if (String.IsNullOrEmpty(pInfo.Firstname)) pInfo.Firstname = emptyFirstName;
                if (String.IsNullOrEmpty(pInfo.Lastname)) pInfo.Lastname = emptyLastName;
                if (String.IsNullOrEmpty(pInfo.VisibleID)) pInfo.VisibleID = ramdomGuidVisibleId;
                if (String.IsNullOrEmpty(pInfo.Gender)) pInfo.Gender = emptyGender;
                if (Helpers.IsEmptyDate(pInfo.DateOfBirth)) pInfo.DateOfBirth = emptyDate;
                if (Helpers.IsEmptyDate(pInfo.CreatedDt)) pInfo.CreatedDt = emptyCreatedDt;
                if (Helpers.IsEmptyDate(pInfo.UpdatedDt)) pInfo.UpdatedDt = emptyUpdatedDt;


            }
            /// <summary>
            /// Collects candidate MED01 and template records for this folder, then fills from them
            /// in that order. The folder description is used only if a name is still missing after
            /// both.
            /// </summary>
            private void FillPatientDemographics(PatientInfo pInfo, dynamic folder)
            {
                rSF.WriteStatus("     Gethering Demographics Info");
                // This is the first access to gcn_SO, so the connection opens here.
                DemographicTables demo_tables = new DemographicTables(pInfo,this.gcn_SO, rSF);
                this.FillFromMed01s(demo_tables.Med01s, pInfo);
                this.FillFromTemplates(demo_tables.Templates, pInfo);

                // If either name is empty, both are overwritten from the description, including
                // one that MED01 or a template already filled.
                if (String.IsNullOrEmpty(pInfo.Firstname) || String.IsNullOrEmpty(pInfo.Lastname))
                {
                    String desc = (String)folder.GetField("Descript").Trim();
                    if (!String.IsNullOrEmpty(desc))
                    {
                        // Example: "Doe,John" sets Lastname "Doe" and Firstname "John". "Doe,
                        // John" keeps the leading space in " John" because the parts are not
                        // trimmed. "Doe" or "Doe,John,Jr" do not give exactly two parts and change
                        // nothing.
                        List<String> names = desc.Split(',').ToList();
                        if (names != null && names.Count==2)
                        {
                            pInfo.Lastname = names[0];
                            pInfo.Firstname = names[1];
                        }
                    }
                }
            }
            /// <summary>
            /// Runs one parameterised MED01 query per list entry. Every row fills only fields that
            /// are still empty, so the first non-empty value found wins.
            /// </summary>
            private void FillFromMed01s(List<String> Med01s, PatientInfo pInfo)
            {
                foreach (String fld_id in Med01s)
                {
                    Command cmd = new Command();
                    cmd.ActiveConnection = gcn_SO;
                    // The fixed-length char parameter is bound positionally to the single ? in the
                    // command text.
                    cmd.Parameters.Append(cmd.CreateParameter("FLD_ID", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 24, fld_id));
                    cmd.CommandText = "select FIRST_NAME,LAST_NAME,BIRTHDATE,SEX from MED01 where FLD_ID=?";
                    Recordset rs = new Recordset();
                    rs.Open(cmd,Missing.Value);
                    // A failed MoveFirst is logged as "could not locate" and then ignored; the EOF
                    // loop that follows decides whether any row is read.
                    try
                    {
                        rs.MoveFirst();
                    }
                    catch (Exception ex)
                    {
                        rSF.WriteStatus("          Could not locate records in MED01 with fld_id=" + fld_id, StatusFeedback.LoggingType.Error);
                    }
                    while (!rs.EOF)
                    {
                        rSF.WriteStatus("          Filling Demographics Info from MED01 with fld_id=" + fld_id);
                        // Trim on every text value means a field holding only spaces counts as
                        // empty for later sources.
                        if (String.IsNullOrEmpty(pInfo.Firstname)) pInfo.Firstname = ((object)rs.Fields["FIRST_NAME"].Value).ToString().Trim();
                        if (String.IsNullOrEmpty(pInfo.Lastname)) pInfo.Lastname = ((object)rs.Fields["LAST_NAME"].Value).ToString().Trim();
                        if (String.IsNullOrEmpty(pInfo.Gender)) pInfo.Gender = ((object)rs.Fields["SEX"].Value).ToString().Trim();
                        // BIRTHDATE is cast straight to DateTime, so a row whose value is not a
                        // date throws out of the constructor.
                        if (Helpers.IsEmptyDate(pInfo.DateOfBirth)) pInfo.DateOfBirth = ((DateTime)rs.Fields["BIRTHDATE"].Value);
                        rs.MoveNext();
                    }
                    rs.Close();
                    rs = null;
                    cmd = null;
                }
            }
            /// <summary>
            /// For each template key, the first non-empty TABLENAME in FORMDEF names the form
            /// table. That table is queried for this folder and document through the alias map in
            /// TemplateDemographicDef, and only still-empty fields are filled.
            /// </summary>
            private void FillFromTemplates(List<DemographicTables.TemplateKey> Templates, PatientInfo pInfo)
            {
                foreach (DemographicTables.TemplateKey templatekey in Templates)
                {
                    rSF.WriteStatus("          Determining SOFORM01 table with Templateid=" + templatekey.TemplateId);
                    String SOFORM01 = "";
                    Command cmd = new Command();
                    cmd.ActiveConnection = gcn_SO;
                    // The template id is bound as a 36-character char parameter, a different width
                    // from the 24 used for folder and document ids.
                    cmd.Parameters.Append(cmd.CreateParameter("TEMPLATEID", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 36, templatekey.TemplateId));
                    cmd.CommandText = "select TABLENAME from FORMDEF where TEMPLATEID=?";
                    Recordset rs = new Recordset();
                    rs.Open(cmd, Missing.Value);
                    try
                    {
                        rs.MoveFirst();
                    }
                    catch (Exception ex)
                    {
                        rSF.WriteStatus("          Could not locate records in FORMDEF with TEMPLATEID=" + templatekey.TemplateId, StatusFeedback.LoggingType.Error);
                    }
                    while (!rs.EOF)
                    {
                        SOFORM01 = ((object)rs.Fields["TABLENAME"].Value).ToString().Trim();
                        rSF.WriteStatus("          SOFORM01 table=" + SOFORM01);
                        if (!String.IsNullOrEmpty(SOFORM01))
                        {
                            // The first non-empty table name ends the scan; later FORMDEF rows for
                            // the same template are not read.
                            break;
                        }
                        rs.MoveNext();
                    }
                    rs.Close();
                    if (!String.IsNullOrEmpty(SOFORM01))
                    {
                        TemplateDemographicDef demoGraphicDef = new TemplateDemographicDef(SOFORM01);
                        // Fields is null for any table name TemplateDemographicDef does not list,
                        // and such tables are only logged, not queried.
                        if (demoGraphicDef.Fields != null)
                        {
                            // Builds the select list from the alias map. For the one listed table
                            // it yields "select FFIRSTNAME as FIRSTNAME,FLASTNAME as
                            // LASTNAME,BIRTHDATE as BIRTHDATE,SEX as SEX"; TrimEnd drops the
                            // trailing comma.
                            String joinFields = "select ";
                            foreach (TemplateDemographicDef.FieldKey fldKey in demoGraphicDef.Fields)
                            {
                                joinFields = joinFields + fldKey.Field + " as " + fldKey.FieldAlias + ",";
                            }
                            joinFields = joinFields.TrimEnd(',');
                            cmd = new Command();
                            cmd.ActiveConnection = gcn_SO;
                            cmd.Parameters.Append(cmd.CreateParameter("FLD_ID", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 24, pInfo.SOClientFolderID));
                            cmd.Parameters.Append(cmd.CreateParameter("DOC_ID", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 24, templatekey.DocId));
                            // A table name cannot be bound as a parameter, so it is concatenated
                            // from the FORMDEF value. The two ? are filled in append order: folder
                            // id, then document id.
                            cmd.CommandText = joinFields + " from " + SOFORM01 + " where FLD_ID=? and DOC_ID=?";
                            rs = new Recordset();
                            rs.Open(cmd, Missing.Value);
                            try
                            {
                                rs.MoveFirst();
                            }
                            catch (Exception ex)
                            {
                                rSF.WriteStatus("          Could not locate records in " + SOFORM01 + " with FLD_ID=" + pInfo.SOClientFolderID + " and DOC_ID=" + templatekey.DocId, StatusFeedback.LoggingType.Error);
                            }
                            while (!rs.EOF)
                            {
                                rSF.WriteStatus("          Filling Demographics Info from SOFORM01 table with tabelname=" + SOFORM01 + " and doc_id=" + templatekey.DocId);
                                // Rows are read by alias, so the switch keys must match the
                                // FieldAlias values in TemplateDemographicDef.
                                foreach (TemplateDemographicDef.FieldKey fldKey in demoGraphicDef.Fields)
                                {
                                    switch (fldKey.FieldAlias)
                                    {
                                        case ("FIRSTNAME"):
                                            if (String.IsNullOrEmpty(pInfo.Firstname)) pInfo.Firstname = ((object)rs.Fields[fldKey.FieldAlias].Value).ToString().Trim();
                                            break;
                                        case ("LASTNAME"):
                                            if (String.IsNullOrEmpty(pInfo.Lastname)) pInfo.Lastname = ((object)rs.Fields[fldKey.FieldAlias].Value).ToString().Trim();
                                            break;
                                        case ("BIRTHDATE"):
                                            // Same direct DateTime cast as in FillFromMed01s.
                                            if (Helpers.IsEmptyDate(pInfo.DateOfBirth)) pInfo.DateOfBirth = ((DateTime)rs.Fields[fldKey.FieldAlias].Value);
                                            break;
                                        case ("SEX"):
                                            if (String.IsNullOrEmpty(pInfo.Gender)) pInfo.Gender = ((object)rs.Fields[fldKey.FieldAlias].Value).ToString().Trim();
                                            break;
                                    }
                                        
                                }
                                rs.MoveNext();
                            }
                            rs.Close();
                        }
                        else
                        {
                            rSF.WriteStatus("          " + SOFORM01 + " is not a known demographics database");
                        }
                    }
                    else
                    {
                        rSF.WriteStatus("          Unable to determine SOFORM table", StatusFeedback.LoggingType.Error);
                    }
                }
            }
            /// <summary>
            /// Scans XDOC for this folder's rows that either carry a template id or have doctype
            /// MED01. It splits them into MED01 lookups and SOFORM01 template keys, which the Fill
            /// methods then query.
            /// </summary>
            private class DemographicTables
            {
                public List<String> Med01s { get; private set; }
                public List<TemplateKey> Templates {get; private set;}
                /// <summary>
                /// The connection passed in is gcn_SO, which has already been opened by the
                /// caller's property access.
                /// </summary>
                public DemographicTables(PatientInfo pInfo, ADODB.Connection pGcn_SO, StatusFeedback rSF)
                {
                    this.Med01s = new List<String>();
                    this.Templates = new List<TemplateKey>();

                    Command cmd = new Command();
                    cmd.ActiveConnection = pGcn_SO;
                    try
                    {
                        rSF.WriteStatus(pInfo.SOClientFolderID);
                        // A failure to append the folder id is logged and construction continues
                        // with the query.
                        cmd.Parameters.Append(cmd.CreateParameter("FLD_ID", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 24, pInfo.SOClientFolderID));
                    }
                    catch (Exception ex)
                    {
                        rSF.WriteStatus(ex.Message, StatusFeedback.LoggingType.Error);
                    }
                    cmd.Parameters.Append(cmd.CreateParameter("DOCTYPE", DataTypeEnum.adChar, ParameterDirectionEnum.adParamInput, 24, "MED01"));
                    // Parameters are positional: FLD_ID fills the first ?, and "MED01" fills the
                    // doctype ?.
                    cmd.CommandText = "select DOC_ID,DOCTYPE,TEMPLATEID from XDOC where FLD_ID=? AND (not ISBLANK(TEMPLATEID) OR doctype=?)";
                    Recordset rs = new Recordset();
                    rs.Open(cmd, Missing.Value);
                    try
                    {
                        rs.MoveFirst();
                    }
                    catch (Exception ex)
                    {
                        rSF.WriteStatus("          Could not locate any MED01 or SOFORM01 records in xdoc with fld_id= " + pInfo.SOClientFolderID, StatusFeedback.LoggingType.Error);
                    }
                    while (!rs.EOF)
                    {
                        String type = ((object)rs.Fields["DOCTYPE"].Value).ToString().Trim();
                        String doc_id = ((object)rs.Fields["DOC_ID"].Value).ToString().Trim();
                        String templateId = ((object)rs.Fields["TEMPLATEID"].Value).ToString().Trim();
                        // Doctypes are compared in lowercase. Rows of any other type that carry a
                        // template id match the query but are dropped here.
                        if (type.ToLower() == "med01")
                        {
                            rSF.WriteStatus("          Adding candidate MED01");
                            // The value stored is the folder id, which FillFromMed01s uses as the
                            // MED01 FLD_ID. Two MED01 rows therefore add the same id twice and run
                            // the same lookup twice.
                            this.Med01s.Add( pInfo.SOClientFolderID);
                        }
                        else if (type.ToLower() == "soform01")
                        {
                            rSF.WriteStatus("          Adding candidate SOFORM01 with Templateid=" + templateId +" and doc_id=" + doc_id);
                            TemplateKey tk = new TemplateKey();
                            tk.TemplateId = templateId;
                            tk.DocId = doc_id;
                            this.Templates.Add(tk);
                        }
                        rs.MoveNext();
                    }
                    rs.Close();
                }
                /// <summary>
                /// Pairs a form template with the XDOC document that holds its data; both values
                /// are trimmed strings from XDOC.
                /// </summary>
                public class TemplateKey
                {
                    public String TemplateId { get; set; }
                    public String DocId { get; set; }
                }
            }
            /// <summary>
            /// Maps a form table name, compared in lowercase, to the columns holding demographics
            /// and the fixed aliases FillFromTemplates switches on. Only one table is listed; any
            /// other name leaves Fields null.
            /// </summary>
            private class TemplateDemographicDef
            {
                public List<FieldKey> Fields { get; set; }
                public TemplateDemographicDef(String tableName)
                {
                    switch (tableName.ToLower())
                    {
                        case("bralatraconsentf2010070310581910"):
                            this.Fields = new List<FieldKey>();
                            this.Fields.Add(new FieldKey { Field = "FFIRSTNAME", FieldAlias = "FIRSTNAME" });
                            this.Fields.Add(new FieldKey { Field = "FLASTNAME", FieldAlias = "LASTNAME" });
                            this.Fields.Add(new FieldKey { Field = "BIRTHDATE", FieldAlias = "BIRTHDATE" });
                            this.Fields.Add(new FieldKey { Field = "SEX", FieldAlias = "SEX" });
                            break;
                    }
                }

                /// <summary>
                /// Field is the table's column name and FieldAlias is the name it is read back
                /// under.
                /// </summary>
                public class FieldKey
                {
                    public String Field { get; set; }
                    public String FieldAlias { get; set; }
                }
            }
        }


        #endregion
        #region Helper methods

        /// <summary>
        /// Removes an exported file after upload, then removes its directory if that directory now
        /// has no files.
        /// </summary>
        private void DeleteTempDocFiles(DocumentInfo dInfo)
        {
            try
            {
                System.IO.File.Delete(dInfo.FileFullPath);
                // The directory is taken from the path string, which still works after the file
                // itself is gone.
                var fileInfo = new System.IO.FileInfo(dInfo.FileFullPath);
                var directoryPath = fileInfo.DirectoryName;
                fileInfo = null;
                this.gSF.WriteStatus("Exported file deleted");
                // Only files are counted. A directory that holds only subdirectories counts as
                // empty, the non-recursive Delete then throws, and that error is ignored.
                if (System.IO.Directory.GetFiles(directoryPath).Count() == 0)
                {
                    try
                    {
                        System.IO.Directory.Delete(directoryPath);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                this.gSF.WriteStatus("Exported file could not be deleted", StatusFeedback.LoggingType.Error);
            }
        }
        /// <summary>
        /// Success means a non-null response with PatientID above 0. The returned value is the
        /// response's SiteID, not the patient id, and RunTransfer passes it on to each
        /// DocumentInfo. -1 means failure.
        /// </summary>
        private int UploadPatientInfo(PatientInfo pInfo)
        {
            this.gSF.WriteStatus("Uploading patient info");

            PatientResponse uploadedPatient = this.soe.CreatePatient(pInfo);
            if (uploadedPatient != null && uploadedPatient.PatientID > 0)
            {
                this.gSF.WriteStatus("Patient info uploaded successfully: " + uploadedPatient.PatientID);
                return uploadedPatient.SiteID;
            }
            else
            {
                this.gSF.WriteStatus("Patient info upload failed", StatusFeedback.LoggingType.Error);
                return -1;
            }

        }

        /// <summary>
        /// Creates the document record and, in upload mode, sends the file and then deletes the
        /// local copy. It returns true once the record exists, whether or not the file transfer
        /// worked. It returns false for a document with no exported file or a failed record
        /// creation.
        /// </summary>
        private bool UploadDocumentInfo(DocumentInfo dInfo)
        {
            // An empty FileName means the export produced nothing, so neither a record nor a file
            // is sent.
            if (!String.IsNullOrEmpty(dInfo.FileName))
            {
                this.gSF.WriteStatus("          Uploading document info");

                DocumentResponse uploadedDocument = this.soe.CreateDocument(dInfo);
                if (uploadedDocument != null && uploadedDocument.DocumentID > 0)
                {
                    this.gSF.WriteStatus("          Document info uploaded successfully: " + uploadedDocument.DocumentID);

                    // In store-only mode the exported file stays on disk under the document path
                    // for manual transfer, and the temp cleanup is skipped.
                    if (this.rbUploadDocuments.Checked)
                    {
                        // If the server reports the file is already present, the upload is
                        // skipped, but the local copy is still deleted below.
                        if (uploadedDocument.DocumentFileExists)
                        {
                            this.gSF.WriteStatus("          Document file already exists, skipping upload", StatusFeedback.LoggingType.Error);
                        }
                        else
                        {
                            uploadedDocument = this.soe.UploadDocument(uploadedDocument.DocumentID, dInfo.RequestContent);

                            if (uploadedDocument != null && uploadedDocument.DocumentID > 0)
                            {
                                this.gSF.WriteStatus("          Document uploaded successfully: " + uploadedDocument.DocumentID);
                            }
                            else
                            {
                                // A DocumentID of -1 from the upload is read as the file already
                                // existing; any other failed result is a generic failure.
                                if (uploadedDocument != null && uploadedDocument.DocumentID == -1)
                                {
                                    this.gSF.WriteStatus("          Document file already exists", StatusFeedback.LoggingType.Error);
                                }
                                else
                                {
                                    this.gSF.WriteStatus("          Document file upload failed", StatusFeedback.LoggingType.Error);
                                }
                            }
                        }
                        // Runs in both branches of upload mode, so the local copy is removed even
                        // after a failed upload.
                        DeleteTempDocFiles(dInfo);
                    }
                    return true;
                }
                else
                {
                    this.gSF.WriteStatus("          Document info upload failed", StatusFeedback.LoggingType.Error);
                    return false;
                }
            }
            else
            {
                this.gSF.WriteStatus("Skipping document with no file");
                return false;
            }
        }
        #endregion
        #region Preformance timer logic

        /// <summary>
        /// Runs once when the form first loads. gSF must exist before the SOP constructor receives
        /// it, and the worker handlers are attached here once so repeated runs do not add
        /// duplicates.
        /// </summary>
        private void frmTransfer_Load(object sender, EventArgs e)
        {
            // Reads the current logging radio state and txtDocPath as the initial log level and
            // log directory.
            this.InitializeStatusFeedback();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            this.sop = new SOP(this.gSF);
        }

        #endregion
        #region Radio button clicks

        /// <summary>
        /// Maps the radio pair to a level. Example: rbLogAll checked gives All, rbLogOnlyErrors
        /// checked gives ErrorOnly, and neither checked gives None.
        /// </summary>
        private StatusFeedback.LoggingLevel GetLogLevel()
        {
            // Get logging level
            StatusFeedback.LoggingLevel level = StatusFeedback.LoggingLevel.None;
            if (this.rbLogAll.Checked)
            {
                level = StatusFeedback.LoggingLevel.All;
            }
            else if (this.rbLogOnlyErrors.Checked)
            {
                level = StatusFeedback.LoggingLevel.ErrorOnly;
            }
            return level;
        }

        private void InitializeStatusFeedback()
        {

            // StatusFeedback receives the form and the four status controls it writes to, plus the
            // starting log level and log directory.
            this.gSF = new StatusFeedback(this,
                                          new StatusFeedback.StatusControls(
                                              this.txtStatus,
                                              this.lblTimeDuration,
                                              this.lblProgress,
                                              this.lblETA
                                              ),
                                          this.GetLogLevel(),
                                          this.txtDocPath.Text);
        }

        /// <summary>
        /// Switching the radio pair can raise CheckedChanged on both buttons. Each call reads both
        /// buttons afresh through GetLogLevel, so the last call sets the level that matches the
        /// final state.
        /// </summary>
        private void rbLogAll_CheckedChanged(object sender, EventArgs e)
        {
            this.gSF.ChangeLogLevel(this.GetLogLevel());
        }
        private void rbLogOnlyErrors_CheckedChanged(object sender, EventArgs e)
        {
            this.gSF.ChangeLogLevel(this.GetLogLevel());
        }
        /// <summary>
        /// txtDocPath is read-only, so this dialog is the only way to change the document and log
        /// path.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog opens at the current path. Cancel keeps it unchanged.
            folderBrowserDialog.SelectedPath = this.txtDocPath.Text;
            System.Windows.Forms.DialogResult result = folderBrowserDialog.ShowDialog(this);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.txtDocPath.Text = folderBrowserDialog.SelectedPath;
            }
            // Called even on Cancel, which then passes the unchanged path again.
            this.gSF.ChangeLogDirectoryPath(this.txtDocPath.Text);

        }
        #endregion
        #region Background worker

        /// <summary>
        /// This runs on the UI thread, so controls can be re-enabled directly; an error that
        /// stopped the worker is reported.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stopping the timer freezes the duration shown for the finished run.
            this.gSF.TimerStop();
            // Re-enables every button, text box and radio button that DisableInputs turned off, so
            // Start can be clicked again.
            this.EnableInputs();
            // The report writes the log file first; with the log folder gone there is nowhere to report to.
            try { if (e.Error != null) this.gSF.WriteStatus(e.Error.ToString(), StatusFeedback.LoggingType.Error); } catch (IOException) { }
        }

        /// <summary>
        /// Runs on the worker thread. An exception thrown here ends the run and arrives as e.Error
        /// in bw_RunWorkerCompleted.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The transfer starts only after both logins succeed; a failed login ends the worker
            // straight away.
            if (this.DoLogin()) this.RunTransfer();
        }
        #endregion

    }
}
