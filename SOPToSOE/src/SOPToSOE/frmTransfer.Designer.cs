namespace SOPToSOE
{
    public partial class frmTransfer
    {
        /// <summary>
        ///  Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            try
            {
                this.sop.Dispose();
            }
            catch (System.Exception)
            {
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpSOP = new System.Windows.Forms.GroupBox();
            this.txtSOPPassword = new System.Windows.Forms.TextBox();
            this.txtSOPUsername = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.grpSOE = new System.Windows.Forms.GroupBox();
            this.lblSOEURL = new System.Windows.Forms.Label();
            this.txtSOEURL = new System.Windows.Forms.TextBox();
            this.txtSOEPassword = new System.Windows.Forms.TextBox();
            this.txtSOEUsername = new System.Windows.Forms.TextBox();
            this.lblSOEPassword = new System.Windows.Forms.Label();
            this.lblSOEUsername = new System.Windows.Forms.Label();
            this.btnStartTransfer = new System.Windows.Forms.Button();
            this.grpStatus = new System.Windows.Forms.GroupBox();
            this.lblETA = new System.Windows.Forms.Label();
            this.lblTimeDuration = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.grpDocTypes = new System.Windows.Forms.GroupBox();
            this.rbDocsReport = new System.Windows.Forms.RadioButton();
            this.rbDocsAll = new System.Windows.Forms.RadioButton();
            this.grpDocPath = new System.Windows.Forms.GroupBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtDocPath = new System.Windows.Forms.TextBox();
            this.grpDocHandling = new System.Windows.Forms.GroupBox();
            this.rbStoreDocuments = new System.Windows.Forms.RadioButton();
            this.rbUploadDocuments = new System.Windows.Forms.RadioButton();
            this.grpLogging = new System.Windows.Forms.GroupBox();
            this.rbLogOnlyErrors = new System.Windows.Forms.RadioButton();
            this.rbLogAll = new System.Windows.Forms.RadioButton();
            this.txtFolderStartPosition = new System.Windows.Forms.TextBox();
            this.grpFolderStartPosition = new System.Windows.Forms.GroupBox();
            this.grpSOP.SuspendLayout();
            this.grpSOE.SuspendLayout();
            this.grpStatus.SuspendLayout();
            this.grpOptions.SuspendLayout();
            this.grpDocTypes.SuspendLayout();
            this.grpDocPath.SuspendLayout();
            this.grpDocHandling.SuspendLayout();
            this.grpLogging.SuspendLayout();
            this.grpFolderStartPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSOP
            // 
            this.grpSOP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.grpSOP.Controls.Add(this.txtSOPPassword);
            this.grpSOP.Controls.Add(this.txtSOPUsername);
            this.grpSOP.Controls.Add(this.lblPassword);
            this.grpSOP.Controls.Add(this.lblUsername);
            this.grpSOP.Location = new System.Drawing.Point(179, 12);
            this.grpSOP.Name = "grpSOP";
            this.grpSOP.Size = new System.Drawing.Size(257, 101);
            this.grpSOP.TabIndex = 12;
            this.grpSOP.TabStop = false;
            this.grpSOP.Text = "SOP Credentials";
            // 
            // txtSOPPassword
            // 
            this.txtSOPPassword.Location = new System.Drawing.Point(70, 71);
            this.txtSOPPassword.Name = "txtSOPPassword";
            this.txtSOPPassword.Size = new System.Drawing.Size(181, 20);
            this.txtSOPPassword.TabIndex = 15;
            this.txtSOPPassword.Text = "<SOP_PASSWORD>";
            this.txtSOPPassword.UseSystemPasswordChar = true;
            // 
            // txtSOPUsername
            // 
            this.txtSOPUsername.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtSOPUsername.Location = new System.Drawing.Point(70, 45);
            this.txtSOPUsername.Name = "txtSOPUsername";
            this.txtSOPUsername.Size = new System.Drawing.Size(181, 20);
            this.txtSOPUsername.TabIndex = 14;
            this.txtSOPUsername.Text = "DATA";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(8, 74);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 13;
            this.lblPassword.Text = "Password:";
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(6, 48);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(58, 13);
            this.lblUsername.TabIndex = 12;
            this.lblUsername.Text = "Username:";
            // 
            // grpSOE
            // 
            this.grpSOE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.grpSOE.Controls.Add(this.lblSOEURL);
            this.grpSOE.Controls.Add(this.txtSOEURL);
            this.grpSOE.Controls.Add(this.txtSOEPassword);
            this.grpSOE.Controls.Add(this.txtSOEUsername);
            this.grpSOE.Controls.Add(this.lblSOEPassword);
            this.grpSOE.Controls.Add(this.lblSOEUsername);
            this.grpSOE.Location = new System.Drawing.Point(442, 12);
            this.grpSOE.Name = "grpSOE";
            this.grpSOE.Size = new System.Drawing.Size(256, 101);
            this.grpSOE.TabIndex = 13;
            this.grpSOE.TabStop = false;
            this.grpSOE.Text = "SOE Credentials";
            // 
            // lblSOEURL
            // 
            this.lblSOEURL.AutoSize = true;
            this.lblSOEURL.Location = new System.Drawing.Point(36, 22);
            this.lblSOEURL.Name = "lblSOEURL";
            this.lblSOEURL.Size = new System.Drawing.Size(32, 13);
            this.lblSOEURL.TabIndex = 19;
            this.lblSOEURL.Text = "URL:";
            // 
            // txtSOEURL
            // 
            this.txtSOEURL.Location = new System.Drawing.Point(74, 19);
            this.txtSOEURL.Name = "txtSOEURL";
            this.txtSOEURL.Size = new System.Drawing.Size(176, 20);
            this.txtSOEURL.TabIndex = 18;
            this.txtSOEURL.Text = "https://soe-server.example";
            // 
            // txtSOEPassword
            // 
            this.txtSOEPassword.Location = new System.Drawing.Point(74, 71);
            this.txtSOEPassword.Name = "txtSOEPassword";
            this.txtSOEPassword.Size = new System.Drawing.Size(176, 20);
            this.txtSOEPassword.TabIndex = 15;
            this.txtSOEPassword.UseSystemPasswordChar = true;
            // 
            // txtSOEUsername
            // 
            this.txtSOEUsername.Location = new System.Drawing.Point(74, 45);
            this.txtSOEUsername.Name = "txtSOEUsername";
            this.txtSOEUsername.Size = new System.Drawing.Size(176, 20);
            this.txtSOEUsername.TabIndex = 14;
            this.txtSOEUsername.Text = "admin";
            // 
            // lblSOEPassword
            // 
            this.lblSOEPassword.AutoSize = true;
            this.lblSOEPassword.Location = new System.Drawing.Point(12, 74);
            this.lblSOEPassword.Name = "lblSOEPassword";
            this.lblSOEPassword.Size = new System.Drawing.Size(56, 13);
            this.lblSOEPassword.TabIndex = 13;
            this.lblSOEPassword.Text = "Password:";
            // 
            // lblSOEUsername
            // 
            this.lblSOEUsername.AutoSize = true;
            this.lblSOEUsername.Location = new System.Drawing.Point(10, 48);
            this.lblSOEUsername.Name = "lblSOEUsername";
            this.lblSOEUsername.Size = new System.Drawing.Size(58, 13);
            this.lblSOEUsername.TabIndex = 12;
            this.lblSOEUsername.Text = "Username:";
            // 
            // btnStartTransfer
            // 
            this.btnStartTransfer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartTransfer.Location = new System.Drawing.Point(12, 245);
            this.btnStartTransfer.Name = "btnStartTransfer";
            this.btnStartTransfer.Size = new System.Drawing.Size(854, 23);
            this.btnStartTransfer.TabIndex = 14;
            this.btnStartTransfer.Text = "Start Transfer";
            this.btnStartTransfer.UseVisualStyleBackColor = true;
            this.btnStartTransfer.Click += new System.EventHandler(this.btnStartTransfer_Click);
            // 
            // grpStatus
            // 
            this.grpStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpStatus.Controls.Add(this.lblETA);
            this.grpStatus.Controls.Add(this.lblTimeDuration);
            this.grpStatus.Controls.Add(this.lblProgress);
            this.grpStatus.Controls.Add(this.txtStatus);
            this.grpStatus.Location = new System.Drawing.Point(12, 274);
            this.grpStatus.Name = "grpStatus";
            this.grpStatus.Size = new System.Drawing.Size(854, 217);
            this.grpStatus.TabIndex = 15;
            this.grpStatus.TabStop = false;
            this.grpStatus.Text = "Status";
            // 
            // lblETA
            // 
            this.lblETA.AutoSize = true;
            this.lblETA.Location = new System.Drawing.Point(25, 29);
            this.lblETA.Name = "lblETA";
            this.lblETA.Size = new System.Drawing.Size(76, 13);
            this.lblETA.TabIndex = 4;
            this.lblETA.Text = "ETA: 00:00:00";
            // 
            // lblTimeDuration
            // 
            this.lblTimeDuration.AutoSize = true;
            this.lblTimeDuration.Location = new System.Drawing.Point(6, 16);
            this.lblTimeDuration.Name = "lblTimeDuration";
            this.lblTimeDuration.Size = new System.Drawing.Size(95, 13);
            this.lblTimeDuration.TabIndex = 3;
            this.lblTimeDuration.Text = "Duration: 00:00:00";
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(6, 56);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(51, 13);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Text = "Progress:";
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatus.Location = new System.Drawing.Point(6, 72);
            this.txtStatus.Multiline = true;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtStatus.Size = new System.Drawing.Size(842, 139);
            this.txtStatus.TabIndex = 0;
            // 
            // grpOptions
            // 
            this.grpOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpOptions.Controls.Add(this.grpFolderStartPosition);
            this.grpOptions.Controls.Add(this.grpDocTypes);
            this.grpOptions.Controls.Add(this.grpDocPath);
            this.grpOptions.Controls.Add(this.grpDocHandling);
            this.grpOptions.Controls.Add(this.grpLogging);
            this.grpOptions.Location = new System.Drawing.Point(12, 119);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(854, 120);
            this.grpOptions.TabIndex = 16;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "Options";
            // 
            // grpDocTypes
            // 
            this.grpDocTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.grpDocTypes.Controls.Add(this.rbDocsReport);
            this.grpDocTypes.Controls.Add(this.rbDocsAll);
            this.grpDocTypes.Location = new System.Drawing.Point(583, 16);
            this.grpDocTypes.Name = "grpDocTypes";
            this.grpDocTypes.Size = new System.Drawing.Size(142, 46);
            this.grpDocTypes.TabIndex = 11;
            this.grpDocTypes.TabStop = false;
            this.grpDocTypes.Text = "Document Types";
            // 
            // rbDocsReport
            // 
            this.rbDocsReport.AutoSize = true;
            this.rbDocsReport.Location = new System.Drawing.Point(48, 18);
            this.rbDocsReport.Name = "rbDocsReport";
            this.rbDocsReport.Size = new System.Drawing.Size(81, 17);
            this.rbDocsReport.TabIndex = 21;
            this.rbDocsReport.Text = "Only reports";
            this.rbDocsReport.UseVisualStyleBackColor = true;
            // 
            // rbDocsAll
            // 
            this.rbDocsAll.AutoSize = true;
            this.rbDocsAll.Checked = true;
            this.rbDocsAll.Location = new System.Drawing.Point(6, 18);
            this.rbDocsAll.Name = "rbDocsAll";
            this.rbDocsAll.Size = new System.Drawing.Size(36, 17);
            this.rbDocsAll.TabIndex = 20;
            this.rbDocsAll.TabStop = true;
            this.rbDocsAll.Text = "All";
            this.rbDocsAll.UseVisualStyleBackColor = true;
            // 
            // grpDocPath
            // 
            this.grpDocPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDocPath.Controls.Add(this.btnBrowse);
            this.grpDocPath.Controls.Add(this.txtDocPath);
            this.grpDocPath.Location = new System.Drawing.Point(9, 68);
            this.grpDocPath.Name = "grpDocPath";
            this.grpDocPath.Size = new System.Drawing.Size(839, 44);
            this.grpDocPath.TabIndex = 10;
            this.grpDocPath.TabStop = false;
            this.grpDocPath.Text = "Transient Document Path and Full Log Path";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(758, 14);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtDocPath
            // 
            this.txtDocPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDocPath.Location = new System.Drawing.Point(6, 17);
            this.txtDocPath.Name = "txtDocPath";
            this.txtDocPath.ReadOnly = true;
            this.txtDocPath.Size = new System.Drawing.Size(746, 20);
            this.txtDocPath.TabIndex = 7;
            this.txtDocPath.Text = "C:\\Users\\Public\\MiteRen\\SOEDOCPath";
            // 
            // grpDocHandling
            // 
            this.grpDocHandling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.grpDocHandling.Controls.Add(this.rbStoreDocuments);
            this.grpDocHandling.Controls.Add(this.rbUploadDocuments);
            this.grpDocHandling.Location = new System.Drawing.Point(227, 16);
            this.grpDocHandling.Name = "grpDocHandling";
            this.grpDocHandling.Size = new System.Drawing.Size(350, 46);
            this.grpDocHandling.TabIndex = 1;
            this.grpDocHandling.TabStop = false;
            this.grpDocHandling.Text = "Document storage";
            // 
            // rbStoreDocuments
            // 
            this.rbStoreDocuments.AutoSize = true;
            this.rbStoreDocuments.Location = new System.Drawing.Point(126, 18);
            this.rbStoreDocuments.Name = "rbStoreDocuments";
            this.rbStoreDocuments.Size = new System.Drawing.Size(217, 17);
            this.rbStoreDocuments.TabIndex = 19;
            this.rbStoreDocuments.Text = "Only store documents for manual transfer";
            this.rbStoreDocuments.UseVisualStyleBackColor = true;
            // 
            // rbUploadDocuments
            // 
            this.rbUploadDocuments.AutoSize = true;
            this.rbUploadDocuments.Checked = true;
            this.rbUploadDocuments.Location = new System.Drawing.Point(6, 18);
            this.rbUploadDocuments.Name = "rbUploadDocuments";
            this.rbUploadDocuments.Size = new System.Drawing.Size(114, 17);
            this.rbUploadDocuments.TabIndex = 18;
            this.rbUploadDocuments.TabStop = true;
            this.rbUploadDocuments.Text = "Upload documents";
            this.rbUploadDocuments.UseVisualStyleBackColor = true;
            // 
            // grpLogging
            // 
            this.grpLogging.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.grpLogging.Controls.Add(this.rbLogOnlyErrors);
            this.grpLogging.Controls.Add(this.rbLogAll);
            this.grpLogging.Location = new System.Drawing.Point(8, 16);
            this.grpLogging.Name = "grpLogging";
            this.grpLogging.Size = new System.Drawing.Size(213, 46);
            this.grpLogging.TabIndex = 0;
            this.grpLogging.TabStop = false;
            this.grpLogging.Text = "Logging Display";
            // 
            // rbLogOnlyErrors
            // 
            this.rbLogOnlyErrors.AutoSize = true;
            this.rbLogOnlyErrors.Location = new System.Drawing.Point(113, 18);
            this.rbLogOnlyErrors.Name = "rbLogOnlyErrors";
            this.rbLogOnlyErrors.Size = new System.Drawing.Size(92, 17);
            this.rbLogOnlyErrors.TabIndex = 21;
            this.rbLogOnlyErrors.Text = "Only log errors";
            this.rbLogOnlyErrors.UseVisualStyleBackColor = true;
            this.rbLogOnlyErrors.CheckedChanged += new System.EventHandler(this.rbLogOnlyErrors_CheckedChanged);
            // 
            // rbLogAll
            // 
            this.rbLogAll.AutoSize = true;
            this.rbLogAll.Checked = true;
            this.rbLogAll.Location = new System.Drawing.Point(6, 18);
            this.rbLogAll.Name = "rbLogAll";
            this.rbLogAll.Size = new System.Drawing.Size(101, 17);
            this.rbLogAll.TabIndex = 20;
            this.rbLogAll.TabStop = true;
            this.rbLogAll.Text = "Log errors + info";
            this.rbLogAll.UseVisualStyleBackColor = true;
            this.rbLogAll.CheckedChanged += new System.EventHandler(this.rbLogAll_CheckedChanged);
            // 
            // txtFolderStartPosition
            // 
            this.txtFolderStartPosition.Location = new System.Drawing.Point(39, 17);
            this.txtFolderStartPosition.Name = "txtFolderStartPosition";
            this.txtFolderStartPosition.Size = new System.Drawing.Size(41, 20);
            this.txtFolderStartPosition.TabIndex = 17;
            // 
            // grpFolderStartPosition
            // 
            this.grpFolderStartPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.grpFolderStartPosition.Controls.Add(this.txtFolderStartPosition);
            this.grpFolderStartPosition.Location = new System.Drawing.Point(731, 16);
            this.grpFolderStartPosition.Name = "grpFolderStartPosition";
            this.grpFolderStartPosition.Size = new System.Drawing.Size(118, 46);
            this.grpFolderStartPosition.TabIndex = 12;
            this.grpFolderStartPosition.TabStop = false;
            this.grpFolderStartPosition.Text = "Folder Start Position";
            // 
            // frmTransfer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(879, 503);
            this.Controls.Add(this.grpOptions);
            this.Controls.Add(this.grpStatus);
            this.Controls.Add(this.btnStartTransfer);
            this.Controls.Add(this.grpSOE);
            this.Controls.Add(this.grpSOP);
            this.Name = "frmTransfer";
            this.Text = "SOP to SOE";
            this.Load += new System.EventHandler(this.frmTransfer_Load);
            this.grpSOP.ResumeLayout(false);
            this.grpSOP.PerformLayout();
            this.grpSOE.ResumeLayout(false);
            this.grpSOE.PerformLayout();
            this.grpStatus.ResumeLayout(false);
            this.grpStatus.PerformLayout();
            this.grpOptions.ResumeLayout(false);
            this.grpDocTypes.ResumeLayout(false);
            this.grpDocTypes.PerformLayout();
            this.grpDocPath.ResumeLayout(false);
            this.grpDocPath.PerformLayout();
            this.grpDocHandling.ResumeLayout(false);
            this.grpDocHandling.PerformLayout();
            this.grpLogging.ResumeLayout(false);
            this.grpLogging.PerformLayout();
            this.grpFolderStartPosition.ResumeLayout(false);
            this.grpFolderStartPosition.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpSOP;
        internal System.Windows.Forms.TextBox txtSOPPassword;
        internal System.Windows.Forms.TextBox txtSOPUsername;
        internal System.Windows.Forms.Label lblPassword;
        internal System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.GroupBox grpSOE;
        internal System.Windows.Forms.Label lblSOEURL;
        internal System.Windows.Forms.TextBox txtSOEURL;
        internal System.Windows.Forms.TextBox txtSOEPassword;
        internal System.Windows.Forms.TextBox txtSOEUsername;
        internal System.Windows.Forms.Label lblSOEPassword;
        internal System.Windows.Forms.Label lblSOEUsername;
        private System.Windows.Forms.Button btnStartTransfer;
        internal System.Windows.Forms.GroupBox grpStatus;
        internal System.Windows.Forms.TextBox txtStatus;
        internal System.Windows.Forms.Label lblProgress;
        internal System.Windows.Forms.Label lblTimeDuration;
        internal System.Windows.Forms.Label lblETA;
        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.GroupBox grpLogging;
        private System.Windows.Forms.GroupBox grpDocHandling;
        private System.Windows.Forms.RadioButton rbStoreDocuments;
        private System.Windows.Forms.RadioButton rbUploadDocuments;
        private System.Windows.Forms.RadioButton rbLogOnlyErrors;
        private System.Windows.Forms.RadioButton rbLogAll;
        private System.Windows.Forms.GroupBox grpDocPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtDocPath;
        private System.Windows.Forms.TextBox txtFolderStartPosition;
        private System.Windows.Forms.GroupBox grpDocTypes;
        private System.Windows.Forms.RadioButton rbDocsReport;
        private System.Windows.Forms.RadioButton rbDocsAll;
        private System.Windows.Forms.GroupBox grpFolderStartPosition;
    }
}
