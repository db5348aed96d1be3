namespace ZenroTra.View
{
    partial class AdvanceSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.grpBoxNotesOptions = new System.Windows.Forms.GroupBox();
            this.chkBoxHTMLFormatting = new System.Windows.Forms.CheckBox();
            this.chkBoxInetHeader = new System.Windows.Forms.CheckBox();
            this.chkBoxAllDocuments = new System.Windows.Forms.CheckBox();
            this.chkBoxRemoveEncryption = new System.Windows.Forms.CheckBox();
            this.lblRemoveEncryption = new System.Windows.Forms.Label();
            this.chkBoxDocklink = new System.Windows.Forms.CheckBox();
            this.grpBoxSMTP = new System.Windows.Forms.GroupBox();
            this.chkBoxSetSMTP = new System.Windows.Forms.CheckBox();
            this.lblSMTPFormat = new System.Windows.Forms.Label();
            this.cmbBoxSMTPFormat = new System.Windows.Forms.ComboBox();
            this.lblDomainName = new System.Windows.Forms.Label();
            this.txtBoxDomainName = new System.Windows.Forms.TextBox();
            this.grpBoxCSV = new System.Windows.Forms.GroupBox();
            this.txtBoxCSVFilePath = new System.Windows.Forms.TextBox();
            this.btnBrowseCSV = new System.Windows.Forms.Button();
            this.grpBoxFolders = new System.Windows.Forms.GroupBox();
            this.chkBoxFolderMapping = new System.Windows.Forms.CheckBox();
            this.dtGridViewFoldMapping = new System.Windows.Forms.DataGridView();
            this.SourceFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MappedFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chkBoxIncldFold = new System.Windows.Forms.CheckBox();
            this.dtGridVwIncdFold = new System.Windows.Forms.DataGridView();
            this.IncludeFolders = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBoxNotesOptions.SuspendLayout();
            this.grpBoxSMTP.SuspendLayout();
            this.grpBoxCSV.SuspendLayout();
            this.grpBoxFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridViewFoldMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridVwIncdFold)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBoxNotesOptions
            // 
            this.grpBoxNotesOptions.Controls.Add(this.chkBoxHTMLFormatting);
            this.grpBoxNotesOptions.Controls.Add(this.chkBoxInetHeader);
            this.grpBoxNotesOptions.Controls.Add(this.chkBoxAllDocuments);
            this.grpBoxNotesOptions.Controls.Add(this.chkBoxRemoveEncryption);
            this.grpBoxNotesOptions.Controls.Add(this.lblRemoveEncryption);
            this.grpBoxNotesOptions.Controls.Add(this.chkBoxDocklink);
            this.grpBoxNotesOptions.Location = new System.Drawing.Point(12, 12);
            this.grpBoxNotesOptions.Name = "grpBoxNotesOptions";
            this.grpBoxNotesOptions.Size = new System.Drawing.Size(576, 80);
            this.grpBoxNotesOptions.TabIndex = 0;
            this.grpBoxNotesOptions.TabStop = false;
            this.grpBoxNotesOptions.Text = "Notes options";
            // 
            // chkBoxHTMLFormatting
            // 
            this.chkBoxHTMLFormatting.AutoSize = true;
            this.chkBoxHTMLFormatting.Location = new System.Drawing.Point(12, 22);
            this.chkBoxHTMLFormatting.Name = "chkBoxHTMLFormatting";
            this.chkBoxHTMLFormatting.Size = new System.Drawing.Size(150, 19);
            this.chkBoxHTMLFormatting.TabIndex = 0;
            this.chkBoxHTMLFormatting.Text = "Keep HTML formatting";
            this.chkBoxHTMLFormatting.UseVisualStyleBackColor = true;
            // 
            // chkBoxInetHeader
            // 
            this.chkBoxInetHeader.AutoSize = true;
            this.chkBoxInetHeader.Location = new System.Drawing.Point(200, 22);
            this.chkBoxInetHeader.Name = "chkBoxInetHeader";
            this.chkBoxInetHeader.Size = new System.Drawing.Size(160, 19);
            this.chkBoxInetHeader.TabIndex = 1;
            this.chkBoxInetHeader.Text = "Include internet header";
            this.chkBoxInetHeader.UseVisualStyleBackColor = true;
            // 
            // chkBoxAllDocuments
            // 
            this.chkBoxAllDocuments.AutoSize = true;
            this.chkBoxAllDocuments.Location = new System.Drawing.Point(388, 22);
            this.chkBoxAllDocuments.Name = "chkBoxAllDocuments";
            this.chkBoxAllDocuments.Size = new System.Drawing.Size(150, 19);
            this.chkBoxAllDocuments.TabIndex = 2;
            this.chkBoxAllDocuments.Text = "Export all documents";
            this.chkBoxAllDocuments.UseVisualStyleBackColor = true;
            // 
            // chkBoxRemoveEncryption
            // 
            this.chkBoxRemoveEncryption.AutoSize = true;
            this.chkBoxRemoveEncryption.Location = new System.Drawing.Point(12, 50);
            this.chkBoxRemoveEncryption.Name = "chkBoxRemoveEncryption";
            this.chkBoxRemoveEncryption.Size = new System.Drawing.Size(15, 14);
            this.chkBoxRemoveEncryption.TabIndex = 3;
            this.chkBoxRemoveEncryption.UseVisualStyleBackColor = true;
            // 
            // lblRemoveEncryption
            // 
            this.lblRemoveEncryption.AutoSize = true;
            this.lblRemoveEncryption.Location = new System.Drawing.Point(30, 49);
            this.lblRemoveEncryption.Name = "lblRemoveEncryption";
            this.lblRemoveEncryption.Size = new System.Drawing.Size(110, 15);
            this.lblRemoveEncryption.TabIndex = 4;
            this.lblRemoveEncryption.Text = "Remove encryption";
            // 
            // chkBoxDocklink
            // 
            this.chkBoxDocklink.AutoSize = true;
            this.chkBoxDocklink.Location = new System.Drawing.Point(200, 48);
            this.chkBoxDocklink.Name = "chkBoxDocklink";
            this.chkBoxDocklink.Size = new System.Drawing.Size(120, 19);
            this.chkBoxDocklink.TabIndex = 5;
            this.chkBoxDocklink.Text = "Convert doclinks";
            this.chkBoxDocklink.UseVisualStyleBackColor = true;
            // 
            // grpBoxSMTP
            // 
            this.grpBoxSMTP.Controls.Add(this.chkBoxSetSMTP);
            this.grpBoxSMTP.Controls.Add(this.lblSMTPFormat);
            this.grpBoxSMTP.Controls.Add(this.cmbBoxSMTPFormat);
            this.grpBoxSMTP.Controls.Add(this.lblDomainName);
            this.grpBoxSMTP.Controls.Add(this.txtBoxDomainName);
            this.grpBoxSMTP.Location = new System.Drawing.Point(12, 100);
            this.grpBoxSMTP.Name = "grpBoxSMTP";
            this.grpBoxSMTP.Size = new System.Drawing.Size(576, 88);
            this.grpBoxSMTP.TabIndex = 1;
            this.grpBoxSMTP.TabStop = false;
            this.grpBoxSMTP.Text = "SMTP address";
            // 
            // chkBoxSetSMTP
            // 
            this.chkBoxSetSMTP.AutoSize = true;
            this.chkBoxSetSMTP.Location = new System.Drawing.Point(12, 22);
            this.chkBoxSetSMTP.Name = "chkBoxSetSMTP";
            this.chkBoxSetSMTP.Size = new System.Drawing.Size(250, 19);
            this.chkBoxSetSMTP.TabIndex = 0;
            this.chkBoxSetSMTP.Text = "Make SMTP addresses from Notes names";
            this.chkBoxSetSMTP.UseVisualStyleBackColor = true;
            // 
            // lblSMTPFormat
            // 
            this.lblSMTPFormat.AutoSize = true;
            this.lblSMTPFormat.Location = new System.Drawing.Point(12, 54);
            this.lblSMTPFormat.Name = "lblSMTPFormat";
            this.lblSMTPFormat.Size = new System.Drawing.Size(50, 15);
            this.lblSMTPFormat.TabIndex = 1;
            this.lblSMTPFormat.Text = "Pattern:";
            // 
            // cmbBoxSMTPFormat
            // 
            this.cmbBoxSMTPFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxSMTPFormat.FormattingEnabled = true;
            this.cmbBoxSMTPFormat.Items.AddRange(new object[] {
            "firstname@domainname",
            "lastname@domainname",
            "FI.lastname@domainname",
            "FIlastname@domainname",
            "LI.firstname@domainname",
            "firstname.LI@domainname",
            "firstnameLI@domainname",
            "lastname.FI@domainname",
            "firstname.lastname@domainname",
            "firstnamelastname@domainname",
            "lastname.firstname@domainname"});
            this.cmbBoxSMTPFormat.Location = new System.Drawing.Point(70, 51);
            this.cmbBoxSMTPFormat.Name = "cmbBoxSMTPFormat";
            this.cmbBoxSMTPFormat.Size = new System.Drawing.Size(220, 23);
            this.cmbBoxSMTPFormat.TabIndex = 2;
            // 
            // lblDomainName
            // 
            this.lblDomainName.AutoSize = true;
            this.lblDomainName.Location = new System.Drawing.Point(305, 54);
            this.lblDomainName.Name = "lblDomainName";
            this.lblDomainName.Size = new System.Drawing.Size(52, 15);
            this.lblDomainName.TabIndex = 3;
            this.lblDomainName.Text = "Domain:";
            // 
            // txtBoxDomainName
            // 
            this.txtBoxDomainName.Location = new System.Drawing.Point(365, 51);
            this.txtBoxDomainName.Name = "txtBoxDomainName";
            this.txtBoxDomainName.Size = new System.Drawing.Size(195, 23);
            this.txtBoxDomainName.TabIndex = 4;
            // 
            // grpBoxCSV
            // 
            this.grpBoxCSV.Controls.Add(this.txtBoxCSVFilePath);
            this.grpBoxCSV.Controls.Add(this.btnBrowseCSV);
            this.grpBoxCSV.Location = new System.Drawing.Point(12, 196);
            this.grpBoxCSV.Name = "grpBoxCSV";
            this.grpBoxCSV.Size = new System.Drawing.Size(576, 58);
            this.grpBoxCSV.TabIndex = 2;
            this.grpBoxCSV.TabStop = false;
            this.grpBoxCSV.Text = "Name to address map (CSV file)";
            // 
            // txtBoxCSVFilePath
            // 
            this.txtBoxCSVFilePath.Location = new System.Drawing.Point(12, 24);
            this.txtBoxCSVFilePath.Name = "txtBoxCSVFilePath";
            this.txtBoxCSVFilePath.Size = new System.Drawing.Size(455, 23);
            this.txtBoxCSVFilePath.TabIndex = 0;
            // 
            // btnBrowseCSV
            // 
            this.btnBrowseCSV.Location = new System.Drawing.Point(477, 23);
            this.btnBrowseCSV.Name = "btnBrowseCSV";
            this.btnBrowseCSV.Size = new System.Drawing.Size(83, 25);
            this.btnBrowseCSV.TabIndex = 1;
            this.btnBrowseCSV.Text = "Browse";
            this.btnBrowseCSV.UseVisualStyleBackColor = true;
            this.btnBrowseCSV.Click += new System.EventHandler(this.btnBrowseCSV_Click);
            // 
            // grpBoxFolders
            // 
            this.grpBoxFolders.Controls.Add(this.chkBoxFolderMapping);
            this.grpBoxFolders.Controls.Add(this.dtGridViewFoldMapping);
            this.grpBoxFolders.Controls.Add(this.chkBoxIncldFold);
            this.grpBoxFolders.Controls.Add(this.dtGridVwIncdFold);
            this.grpBoxFolders.Location = new System.Drawing.Point(12, 262);
            this.grpBoxFolders.Name = "grpBoxFolders";
            this.grpBoxFolders.Size = new System.Drawing.Size(576, 220);
            this.grpBoxFolders.TabIndex = 3;
            this.grpBoxFolders.TabStop = false;
            this.grpBoxFolders.Text = "Folders";
            // 
            // chkBoxFolderMapping
            // 
            this.chkBoxFolderMapping.AutoSize = true;
            this.chkBoxFolderMapping.Location = new System.Drawing.Point(12, 22);
            this.chkBoxFolderMapping.Name = "chkBoxFolderMapping";
            this.chkBoxFolderMapping.Size = new System.Drawing.Size(180, 19);
            this.chkBoxFolderMapping.TabIndex = 0;
            this.chkBoxFolderMapping.Text = "Export folders under new names";
            this.chkBoxFolderMapping.UseVisualStyleBackColor = true;
            this.chkBoxFolderMapping.CheckedChanged += new System.EventHandler(this.chkBoxFolderMapping_CheckedChanged);
            // 
            // dtGridViewFoldMapping
            // 
            this.dtGridViewFoldMapping.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtGridViewFoldMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGridViewFoldMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SourceFolder,
            this.MappedFolder});
            this.dtGridViewFoldMapping.Location = new System.Drawing.Point(12, 46);
            this.dtGridViewFoldMapping.Name = "dtGridViewFoldMapping";
            this.dtGridViewFoldMapping.RowHeadersWidth = 24;
            this.dtGridViewFoldMapping.Size = new System.Drawing.Size(300, 162);
            this.dtGridViewFoldMapping.TabIndex = 1;
            // 
            // SourceFolder
            // 
            this.SourceFolder.HeaderText = "Source folder";
            this.SourceFolder.Name = "SourceFolder";
            // 
            // MappedFolder
            // 
            this.MappedFolder.HeaderText = "Export as";
            this.MappedFolder.Name = "MappedFolder";
            // 
            // chkBoxIncldFold
            // 
            this.chkBoxIncldFold.AutoSize = true;
            this.chkBoxIncldFold.Location = new System.Drawing.Point(324, 22);
            this.chkBoxIncldFold.Name = "chkBoxIncldFold";
            this.chkBoxIncldFold.Size = new System.Drawing.Size(170, 19);
            this.chkBoxIncldFold.TabIndex = 2;
            this.chkBoxIncldFold.Text = "Export only these folders";
            this.chkBoxIncldFold.UseVisualStyleBackColor = true;
            // 
            // dtGridVwIncdFold
            // 
            this.dtGridVwIncdFold.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtGridVwIncdFold.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGridVwIncdFold.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IncludeFolders});
            this.dtGridVwIncdFold.Location = new System.Drawing.Point(324, 46);
            this.dtGridVwIncdFold.Name = "dtGridVwIncdFold";
            this.dtGridVwIncdFold.RowHeadersWidth = 24;
            this.dtGridVwIncdFold.Size = new System.Drawing.Size(240, 162);
            this.dtGridVwIncdFold.TabIndex = 3;
            // 
            // IncludeFolders
            // 
            this.IncludeFolders.HeaderText = "Folder name";
            this.IncludeFolders.Name = "IncludeFolders";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(412, 494);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(83, 28);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(505, 494);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(83, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AdvanceSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 534);
            this.Controls.Add(this.grpBoxNotesOptions);
            this.Controls.Add(this.grpBoxSMTP);
            this.Controls.Add(this.grpBoxCSV);
            this.Controls.Add(this.grpBoxFolders);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvanceSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Settings";
            this.grpBoxNotesOptions.ResumeLayout(false);
            this.grpBoxNotesOptions.PerformLayout();
            this.grpBoxSMTP.ResumeLayout(false);
            this.grpBoxSMTP.PerformLayout();
            this.grpBoxCSV.ResumeLayout(false);
            this.grpBoxCSV.PerformLayout();
            this.grpBoxFolders.ResumeLayout(false);
            this.grpBoxFolders.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridViewFoldMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridVwIncdFold)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpBoxNotesOptions;
        internal System.Windows.Forms.CheckBox chkBoxHTMLFormatting;
        internal System.Windows.Forms.CheckBox chkBoxInetHeader;
        internal System.Windows.Forms.CheckBox chkBoxAllDocuments;
        internal System.Windows.Forms.CheckBox chkBoxRemoveEncryption;
        internal System.Windows.Forms.Label lblRemoveEncryption;
        internal System.Windows.Forms.CheckBox chkBoxDocklink;
        private System.Windows.Forms.GroupBox grpBoxSMTP;
        internal System.Windows.Forms.CheckBox chkBoxSetSMTP;
        private System.Windows.Forms.Label lblSMTPFormat;
        internal System.Windows.Forms.ComboBox cmbBoxSMTPFormat;
        private System.Windows.Forms.Label lblDomainName;
        internal System.Windows.Forms.TextBox txtBoxDomainName;
        private System.Windows.Forms.GroupBox grpBoxCSV;
        internal System.Windows.Forms.TextBox txtBoxCSVFilePath;
        internal System.Windows.Forms.Button btnBrowseCSV;
        private System.Windows.Forms.GroupBox grpBoxFolders;
        internal System.Windows.Forms.CheckBox chkBoxFolderMapping;
        internal System.Windows.Forms.DataGridView dtGridViewFoldMapping;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourceFolder;
        private System.Windows.Forms.DataGridViewTextBoxColumn MappedFolder;
        internal System.Windows.Forms.CheckBox chkBoxIncldFold;
        internal System.Windows.Forms.DataGridView dtGridVwIncdFold;
        private System.Windows.Forms.DataGridViewTextBoxColumn IncludeFolders;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
    }
}
