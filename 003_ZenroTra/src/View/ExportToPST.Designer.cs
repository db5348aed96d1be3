namespace ZenroTra.View
{
    partial class ExportToPST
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
            this.grpSource = new System.Windows.Forms.GroupBox();
            this.rdBtnNSFFile = new System.Windows.Forms.RadioButton();
            this.rdBtnDominoMailbox = new System.Windows.Forms.RadioButton();
            this.lblSourcePath = new System.Windows.Forms.Label();
            this.txtBoxSourcePath = new System.Windows.Forms.TextBox();
            this.btnBrowseSource = new System.Windows.Forms.Button();
            this.lblServerName = new System.Windows.Forms.Label();
            this.txtBoxServerName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtBoxPassword = new System.Windows.Forms.TextBox();
            this.grpDestination = new System.Windows.Forms.GroupBox();
            this.txtBoxDestPath = new System.Windows.Forms.TextBox();
            this.btnBrowseDest = new System.Windows.Forms.Button();
            this.grpItemTypes = new System.Windows.Forms.GroupBox();
            this.chkBoxMail = new System.Windows.Forms.CheckBox();
            this.chkBoxCalendar = new System.Windows.Forms.CheckBox();
            this.chkBoxContacts = new System.Windows.Forms.CheckBox();
            this.chkBoxTasks = new System.Windows.Forms.CheckBox();
            this.chkBoxJournal = new System.Windows.Forms.CheckBox();
            this.grpPSTOptions = new System.Windows.Forms.GroupBox();
            this.chkBoxSplitPST = new System.Windows.Forms.CheckBox();
            this.numSplitSize = new System.Windows.Forms.NumericUpDown();
            this.cmbBoxSplitType = new System.Windows.Forms.ComboBox();
            this.chkBoxMergePST = new System.Windows.Forms.CheckBox();
            this.chkBoxMaintainFoldHierarchy = new System.Windows.Forms.CheckBox();
            this.grpFilters = new System.Windows.Forms.GroupBox();
            this.rdBtnMailFilters = new System.Windows.Forms.RadioButton();
            this.rdBtnCalFilters = new System.Windows.Forms.RadioButton();
            this.rdBtnTaskFilters = new System.Windows.Forms.RadioButton();
            this.rdBtnJournalFilters = new System.Windows.Forms.RadioButton();
            this.chkBoxExcldDupContacts = new System.Windows.Forms.CheckBox();
            this.chkAdvSettings = new System.Windows.Forms.CheckBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnResume = new System.Windows.Forms.Button();
            this.lblDemo = new System.Windows.Forms.Label();
            this.prgBarExport = new System.Windows.Forms.ProgressBar();
            this.lblPercentage = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblMails = new System.Windows.Forms.Label();
            this.lblCalendars = new System.Windows.Forms.Label();
            this.lblContacts = new System.Windows.Forms.Label();
            this.lblTasks = new System.Windows.Forms.Label();
            this.lblJournals = new System.Windows.Forms.Label();
            this.lblElapsed = new System.Windows.Forms.Label();
            this.lstBoxFileRecords = new System.Windows.Forms.ListBox();
            this.grpSource.SuspendLayout();
            this.grpDestination.SuspendLayout();
            this.grpItemTypes.SuspendLayout();
            this.grpPSTOptions.SuspendLayout();
            this.grpFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSplitSize)).BeginInit();
            this.SuspendLayout();
            // 
            // grpSource
            // 
            this.grpSource.Controls.Add(this.rdBtnNSFFile);
            this.grpSource.Controls.Add(this.rdBtnDominoMailbox);
            this.grpSource.Controls.Add(this.lblSourcePath);
            this.grpSource.Controls.Add(this.txtBoxSourcePath);
            this.grpSource.Controls.Add(this.btnBrowseSource);
            this.grpSource.Controls.Add(this.lblServerName);
            this.grpSource.Controls.Add(this.txtBoxServerName);
            this.grpSource.Controls.Add(this.lblPassword);
            this.grpSource.Controls.Add(this.txtBoxPassword);
            this.grpSource.Location = new System.Drawing.Point(12, 6);
            this.grpSource.Name = "grpSource";
            this.grpSource.Size = new System.Drawing.Size(760, 108);
            this.grpSource.TabIndex = 0;
            this.grpSource.Text = "Source";
            // 
            // rdBtnNSFFile
            // 
            this.rdBtnNSFFile.Checked = true;
            this.rdBtnNSFFile.TabStop = true;
            this.rdBtnNSFFile.Location = new System.Drawing.Point(14, 20);
            this.rdBtnNSFFile.Name = "rdBtnNSFFile";
            this.rdBtnNSFFile.Size = new System.Drawing.Size(170, 20);
            this.rdBtnNSFFile.TabIndex = 1;
            this.rdBtnNSFFile.Text = "NSF database file";
            this.rdBtnNSFFile.UseVisualStyleBackColor = true;
            this.rdBtnNSFFile.CheckedChanged += new System.EventHandler(this.rdBtnSource_CheckedChanged);
            // 
            // rdBtnDominoMailbox
            // 
            this.rdBtnDominoMailbox.Location = new System.Drawing.Point(190, 20);
            this.rdBtnDominoMailbox.Name = "rdBtnDominoMailbox";
            this.rdBtnDominoMailbox.Size = new System.Drawing.Size(200, 20);
            this.rdBtnDominoMailbox.TabIndex = 2;
            this.rdBtnDominoMailbox.Text = "Domino server mailbox";
            this.rdBtnDominoMailbox.UseVisualStyleBackColor = true;
            this.rdBtnDominoMailbox.CheckedChanged += new System.EventHandler(this.rdBtnSource_CheckedChanged);
            // 
            // lblSourcePath
            // 
            this.lblSourcePath.Location = new System.Drawing.Point(14, 50);
            this.lblSourcePath.Name = "lblSourcePath";
            this.lblSourcePath.Size = new System.Drawing.Size(95, 20);
            this.lblSourcePath.TabIndex = 3;
            this.lblSourcePath.Text = "NSF file:";
            // 
            // txtBoxSourcePath
            // 
            this.txtBoxSourcePath.Location = new System.Drawing.Point(110, 47);
            this.txtBoxSourcePath.Name = "txtBoxSourcePath";
            this.txtBoxSourcePath.Size = new System.Drawing.Size(530, 20);
            this.txtBoxSourcePath.TabIndex = 4;
            // 
            // btnBrowseSource
            // 
            this.btnBrowseSource.Location = new System.Drawing.Point(650, 45);
            this.btnBrowseSource.Name = "btnBrowseSource";
            this.btnBrowseSource.Size = new System.Drawing.Size(95, 25);
            this.btnBrowseSource.TabIndex = 5;
            this.btnBrowseSource.Text = "Browse...";
            this.btnBrowseSource.UseVisualStyleBackColor = true;
            this.btnBrowseSource.Click += new System.EventHandler(this.btnBrowseSource_Click);
            // 
            // lblServerName
            // 
            this.lblServerName.Location = new System.Drawing.Point(14, 80);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(95, 20);
            this.lblServerName.TabIndex = 6;
            this.lblServerName.Text = "Domino server:";
            // 
            // txtBoxServerName
            // 
            this.txtBoxServerName.Enabled = false;
            this.txtBoxServerName.Location = new System.Drawing.Point(110, 77);
            this.txtBoxServerName.Name = "txtBoxServerName";
            this.txtBoxServerName.Size = new System.Drawing.Size(200, 20);
            this.txtBoxServerName.TabIndex = 7;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(330, 80);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(75, 20);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Password:";
            // 
            // txtBoxPassword
            // 
            this.txtBoxPassword.UseSystemPasswordChar = true;
            this.txtBoxPassword.Location = new System.Drawing.Point(410, 77);
            this.txtBoxPassword.Name = "txtBoxPassword";
            this.txtBoxPassword.Size = new System.Drawing.Size(230, 20);
            this.txtBoxPassword.TabIndex = 9;
            // 
            // grpDestination
            // 
            this.grpDestination.Controls.Add(this.txtBoxDestPath);
            this.grpDestination.Controls.Add(this.btnBrowseDest);
            this.grpDestination.Location = new System.Drawing.Point(12, 118);
            this.grpDestination.Name = "grpDestination";
            this.grpDestination.Size = new System.Drawing.Size(760, 54);
            this.grpDestination.TabIndex = 10;
            this.grpDestination.Text = "Destination folder";
            // 
            // txtBoxDestPath
            // 
            this.txtBoxDestPath.Location = new System.Drawing.Point(14, 22);
            this.txtBoxDestPath.Name = "txtBoxDestPath";
            this.txtBoxDestPath.Size = new System.Drawing.Size(626, 20);
            this.txtBoxDestPath.TabIndex = 11;
            // 
            // btnBrowseDest
            // 
            this.btnBrowseDest.Location = new System.Drawing.Point(650, 20);
            this.btnBrowseDest.Name = "btnBrowseDest";
            this.btnBrowseDest.Size = new System.Drawing.Size(95, 25);
            this.btnBrowseDest.TabIndex = 12;
            this.btnBrowseDest.Text = "Browse...";
            this.btnBrowseDest.UseVisualStyleBackColor = true;
            this.btnBrowseDest.Click += new System.EventHandler(this.btnBrowseDest_Click);
            // 
            // grpItemTypes
            // 
            this.grpItemTypes.Controls.Add(this.chkBoxMail);
            this.grpItemTypes.Controls.Add(this.chkBoxCalendar);
            this.grpItemTypes.Controls.Add(this.chkBoxContacts);
            this.grpItemTypes.Controls.Add(this.chkBoxTasks);
            this.grpItemTypes.Controls.Add(this.chkBoxJournal);
            this.grpItemTypes.Location = new System.Drawing.Point(12, 176);
            this.grpItemTypes.Name = "grpItemTypes";
            this.grpItemTypes.Size = new System.Drawing.Size(370, 74);
            this.grpItemTypes.TabIndex = 13;
            this.grpItemTypes.Text = "Items to export";
            // 
            // chkBoxMail
            // 
            this.chkBoxMail.Checked = true;
            this.chkBoxMail.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxMail.Location = new System.Drawing.Point(14, 22);
            this.chkBoxMail.Name = "chkBoxMail";
            this.chkBoxMail.Size = new System.Drawing.Size(110, 20);
            this.chkBoxMail.TabIndex = 14;
            this.chkBoxMail.Text = "Mails";
            this.chkBoxMail.UseVisualStyleBackColor = true;
            // 
            // chkBoxCalendar
            // 
            this.chkBoxCalendar.Checked = true;
            this.chkBoxCalendar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxCalendar.Location = new System.Drawing.Point(130, 22);
            this.chkBoxCalendar.Name = "chkBoxCalendar";
            this.chkBoxCalendar.Size = new System.Drawing.Size(110, 20);
            this.chkBoxCalendar.TabIndex = 15;
            this.chkBoxCalendar.Text = "Calendar";
            this.chkBoxCalendar.UseVisualStyleBackColor = true;
            // 
            // chkBoxContacts
            // 
            this.chkBoxContacts.Checked = true;
            this.chkBoxContacts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxContacts.Location = new System.Drawing.Point(246, 22);
            this.chkBoxContacts.Name = "chkBoxContacts";
            this.chkBoxContacts.Size = new System.Drawing.Size(110, 20);
            this.chkBoxContacts.TabIndex = 16;
            this.chkBoxContacts.Text = "Contacts";
            this.chkBoxContacts.UseVisualStyleBackColor = true;
            // 
            // chkBoxTasks
            // 
            this.chkBoxTasks.Checked = true;
            this.chkBoxTasks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxTasks.Location = new System.Drawing.Point(14, 46);
            this.chkBoxTasks.Name = "chkBoxTasks";
            this.chkBoxTasks.Size = new System.Drawing.Size(110, 20);
            this.chkBoxTasks.TabIndex = 17;
            this.chkBoxTasks.Text = "Tasks";
            this.chkBoxTasks.UseVisualStyleBackColor = true;
            // 
            // chkBoxJournal
            // 
            this.chkBoxJournal.Checked = true;
            this.chkBoxJournal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxJournal.Location = new System.Drawing.Point(130, 46);
            this.chkBoxJournal.Name = "chkBoxJournal";
            this.chkBoxJournal.Size = new System.Drawing.Size(110, 20);
            this.chkBoxJournal.TabIndex = 18;
            this.chkBoxJournal.Text = "Journal";
            this.chkBoxJournal.UseVisualStyleBackColor = true;
            // 
            // grpPSTOptions
            // 
            this.grpPSTOptions.Controls.Add(this.chkBoxSplitPST);
            this.grpPSTOptions.Controls.Add(this.numSplitSize);
            this.grpPSTOptions.Controls.Add(this.cmbBoxSplitType);
            this.grpPSTOptions.Controls.Add(this.chkBoxMergePST);
            this.grpPSTOptions.Controls.Add(this.chkBoxMaintainFoldHierarchy);
            this.grpPSTOptions.Location = new System.Drawing.Point(392, 176);
            this.grpPSTOptions.Name = "grpPSTOptions";
            this.grpPSTOptions.Size = new System.Drawing.Size(380, 74);
            this.grpPSTOptions.TabIndex = 19;
            this.grpPSTOptions.Text = "PST options";
            // 
            // chkBoxSplitPST
            // 
            this.chkBoxSplitPST.Location = new System.Drawing.Point(14, 22);
            this.chkBoxSplitPST.Name = "chkBoxSplitPST";
            this.chkBoxSplitPST.Size = new System.Drawing.Size(100, 20);
            this.chkBoxSplitPST.TabIndex = 20;
            this.chkBoxSplitPST.Text = "Split PST at";
            this.chkBoxSplitPST.UseVisualStyleBackColor = true;
            this.chkBoxSplitPST.CheckedChanged += new System.EventHandler(this.chkBoxSplitPST_CheckedChanged);
            // 
            // numSplitSize
            // 
            this.numSplitSize.Enabled = false;
            this.numSplitSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSplitSize.Maximum = new decimal(new int[] { 1024, 0, 0, 0 });
            this.numSplitSize.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.numSplitSize.Location = new System.Drawing.Point(120, 21);
            this.numSplitSize.Name = "numSplitSize";
            this.numSplitSize.Size = new System.Drawing.Size(70, 20);
            this.numSplitSize.TabIndex = 21;
            // 
            // cmbBoxSplitType
            // 
            this.cmbBoxSplitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxSplitType.Enabled = false;
            this.cmbBoxSplitType.Items.AddRange(new object[] {
            "MB",
            "GB"});
            this.cmbBoxSplitType.Location = new System.Drawing.Point(196, 21);
            this.cmbBoxSplitType.Name = "cmbBoxSplitType";
            this.cmbBoxSplitType.Size = new System.Drawing.Size(60, 21);
            this.cmbBoxSplitType.TabIndex = 22;
            // 
            // chkBoxMergePST
            // 
            this.chkBoxMergePST.Location = new System.Drawing.Point(14, 46);
            this.chkBoxMergePST.Name = "chkBoxMergePST";
            this.chkBoxMergePST.Size = new System.Drawing.Size(176, 20);
            this.chkBoxMergePST.TabIndex = 23;
            this.chkBoxMergePST.Text = "Merge into one PST";
            this.chkBoxMergePST.UseVisualStyleBackColor = true;
            // 
            // chkBoxMaintainFoldHierarchy
            // 
            this.chkBoxMaintainFoldHierarchy.Checked = true;
            this.chkBoxMaintainFoldHierarchy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxMaintainFoldHierarchy.Location = new System.Drawing.Point(196, 46);
            this.chkBoxMaintainFoldHierarchy.Name = "chkBoxMaintainFoldHierarchy";
            this.chkBoxMaintainFoldHierarchy.Size = new System.Drawing.Size(176, 20);
            this.chkBoxMaintainFoldHierarchy.TabIndex = 24;
            this.chkBoxMaintainFoldHierarchy.Text = "Keep folder hierarchy";
            this.chkBoxMaintainFoldHierarchy.UseVisualStyleBackColor = true;
            // 
            // grpFilters
            // 
            this.grpFilters.Controls.Add(this.rdBtnMailFilters);
            this.grpFilters.Controls.Add(this.rdBtnCalFilters);
            this.grpFilters.Controls.Add(this.rdBtnTaskFilters);
            this.grpFilters.Controls.Add(this.rdBtnJournalFilters);
            this.grpFilters.Controls.Add(this.chkBoxExcldDupContacts);
            this.grpFilters.Controls.Add(this.chkAdvSettings);
            this.grpFilters.Location = new System.Drawing.Point(12, 254);
            this.grpFilters.Name = "grpFilters";
            this.grpFilters.Size = new System.Drawing.Size(760, 50);
            this.grpFilters.TabIndex = 25;
            this.grpFilters.Text = "Filters and settings";
            // 
            // rdBtnMailFilters
            // 
            this.rdBtnMailFilters.AutoCheck = false;
            this.rdBtnMailFilters.Location = new System.Drawing.Point(14, 20);
            this.rdBtnMailFilters.Name = "rdBtnMailFilters";
            this.rdBtnMailFilters.Size = new System.Drawing.Size(100, 20);
            this.rdBtnMailFilters.TabIndex = 26;
            this.rdBtnMailFilters.Text = "Mail filter";
            this.rdBtnMailFilters.UseVisualStyleBackColor = true;
            this.rdBtnMailFilters.Click += new System.EventHandler(this.rdBtnMailFilters_Click);
            // 
            // rdBtnCalFilters
            // 
            this.rdBtnCalFilters.AutoCheck = false;
            this.rdBtnCalFilters.Location = new System.Drawing.Point(118, 20);
            this.rdBtnCalFilters.Name = "rdBtnCalFilters";
            this.rdBtnCalFilters.Size = new System.Drawing.Size(115, 20);
            this.rdBtnCalFilters.TabIndex = 27;
            this.rdBtnCalFilters.Text = "Calendar filter";
            this.rdBtnCalFilters.UseVisualStyleBackColor = true;
            this.rdBtnCalFilters.Click += new System.EventHandler(this.rdBtnCalFilters_Click);
            // 
            // rdBtnTaskFilters
            // 
            this.rdBtnTaskFilters.AutoCheck = false;
            this.rdBtnTaskFilters.Location = new System.Drawing.Point(237, 20);
            this.rdBtnTaskFilters.Name = "rdBtnTaskFilters";
            this.rdBtnTaskFilters.Size = new System.Drawing.Size(95, 20);
            this.rdBtnTaskFilters.TabIndex = 28;
            this.rdBtnTaskFilters.Text = "Task filter";
            this.rdBtnTaskFilters.UseVisualStyleBackColor = true;
            this.rdBtnTaskFilters.Click += new System.EventHandler(this.rdBtnTaskFilters_Click);
            // 
            // rdBtnJournalFilters
            // 
            this.rdBtnJournalFilters.AutoCheck = false;
            this.rdBtnJournalFilters.Location = new System.Drawing.Point(336, 20);
            this.rdBtnJournalFilters.Name = "rdBtnJournalFilters";
            this.rdBtnJournalFilters.Size = new System.Drawing.Size(110, 20);
            this.rdBtnJournalFilters.TabIndex = 29;
            this.rdBtnJournalFilters.Text = "Journal filter";
            this.rdBtnJournalFilters.UseVisualStyleBackColor = true;
            this.rdBtnJournalFilters.Click += new System.EventHandler(this.rdBtnJournalFilters_Click);
            // 
            // chkBoxExcldDupContacts
            // 
            this.chkBoxExcldDupContacts.Location = new System.Drawing.Point(450, 20);
            this.chkBoxExcldDupContacts.Name = "chkBoxExcldDupContacts";
            this.chkBoxExcldDupContacts.Size = new System.Drawing.Size(180, 20);
            this.chkBoxExcldDupContacts.TabIndex = 30;
            this.chkBoxExcldDupContacts.Text = "Exclude duplicate contacts";
            this.chkBoxExcldDupContacts.UseVisualStyleBackColor = true;
            this.chkBoxExcldDupContacts.Click += new System.EventHandler(this.chkBoxExcldDupContacts_Click);
            // 
            // chkAdvSettings
            // 
            this.chkAdvSettings.Location = new System.Drawing.Point(634, 20);
            this.chkAdvSettings.Name = "chkAdvSettings";
            this.chkAdvSettings.Size = new System.Drawing.Size(120, 20);
            this.chkAdvSettings.TabIndex = 31;
            this.chkAdvSettings.Text = "Advanced settings";
            this.chkAdvSettings.UseVisualStyleBackColor = true;
            this.chkAdvSettings.Click += new System.EventHandler(this.chkAdvSettings_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(12, 312);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(90, 28);
            this.btnExport.TabIndex = 32;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(108, 312);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(90, 28);
            this.btnStop.TabIndex = 33;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnResume
            // 
            this.btnResume.Enabled = false;
            this.btnResume.Location = new System.Drawing.Point(204, 312);
            this.btnResume.Name = "btnResume";
            this.btnResume.Size = new System.Drawing.Size(90, 28);
            this.btnResume.TabIndex = 34;
            this.btnResume.Text = "Resume";
            this.btnResume.UseVisualStyleBackColor = true;
            this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
            // 
            // lblDemo
            // 
            this.lblDemo.ForeColor = System.Drawing.Color.DarkRed;
            this.lblDemo.Visible = false;
            this.lblDemo.Location = new System.Drawing.Point(304, 318);
            this.lblDemo.Name = "lblDemo";
            this.lblDemo.Size = new System.Drawing.Size(468, 20);
            this.lblDemo.TabIndex = 35;
            this.lblDemo.Text = "Demo version: at most 25 items of each folder are exported.";
            // 
            // prgBarExport
            // 
            this.prgBarExport.Location = new System.Drawing.Point(12, 348);
            this.prgBarExport.Name = "prgBarExport";
            this.prgBarExport.Size = new System.Drawing.Size(680, 20);
            this.prgBarExport.TabIndex = 36;
            // 
            // lblPercentage
            // 
            this.lblPercentage.Location = new System.Drawing.Point(700, 350);
            this.lblPercentage.Name = "lblPercentage";
            this.lblPercentage.Size = new System.Drawing.Size(72, 20);
            this.lblPercentage.TabIndex = 37;
            this.lblPercentage.Text = "0 %";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 374);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(760, 20);
            this.lblStatus.TabIndex = 38;
            this.lblStatus.Text = "Choose the source and the destination folder, then press Export.";
            // 
            // lblMails
            // 
            this.lblMails.Location = new System.Drawing.Point(12, 398);
            this.lblMails.Name = "lblMails";
            this.lblMails.Size = new System.Drawing.Size(130, 20);
            this.lblMails.TabIndex = 39;
            this.lblMails.Text = "Mails: 0";
            // 
            // lblCalendars
            // 
            this.lblCalendars.Location = new System.Drawing.Point(146, 398);
            this.lblCalendars.Name = "lblCalendars";
            this.lblCalendars.Size = new System.Drawing.Size(130, 20);
            this.lblCalendars.TabIndex = 40;
            this.lblCalendars.Text = "Calendar: 0";
            // 
            // lblContacts
            // 
            this.lblContacts.Location = new System.Drawing.Point(280, 398);
            this.lblContacts.Name = "lblContacts";
            this.lblContacts.Size = new System.Drawing.Size(130, 20);
            this.lblContacts.TabIndex = 41;
            this.lblContacts.Text = "Contacts: 0";
            // 
            // lblTasks
            // 
            this.lblTasks.Location = new System.Drawing.Point(414, 398);
            this.lblTasks.Name = "lblTasks";
            this.lblTasks.Size = new System.Drawing.Size(130, 20);
            this.lblTasks.TabIndex = 42;
            this.lblTasks.Text = "Tasks: 0";
            // 
            // lblJournals
            // 
            this.lblJournals.Location = new System.Drawing.Point(548, 398);
            this.lblJournals.Name = "lblJournals";
            this.lblJournals.Size = new System.Drawing.Size(130, 20);
            this.lblJournals.TabIndex = 43;
            this.lblJournals.Text = "Journal: 0";
            // 
            // lblElapsed
            // 
            this.lblElapsed.Location = new System.Drawing.Point(682, 398);
            this.lblElapsed.Name = "lblElapsed";
            this.lblElapsed.Size = new System.Drawing.Size(90, 20);
            this.lblElapsed.TabIndex = 44;
            this.lblElapsed.Text = "Time: 0 s";
            // 
            // lstBoxFileRecords
            // 
            this.lstBoxFileRecords.HorizontalScrollbar = true;
            this.lstBoxFileRecords.Location = new System.Drawing.Point(12, 422);
            this.lstBoxFileRecords.Name = "lstBoxFileRecords";
            this.lstBoxFileRecords.Size = new System.Drawing.Size(760, 95);
            this.lstBoxFileRecords.TabIndex = 45;
            // 
            // ExportToPST
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpSource);
            this.Controls.Add(this.grpDestination);
            this.Controls.Add(this.grpItemTypes);
            this.Controls.Add(this.grpPSTOptions);
            this.Controls.Add(this.grpFilters);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnResume);
            this.Controls.Add(this.lblDemo);
            this.Controls.Add(this.prgBarExport);
            this.Controls.Add(this.lblPercentage);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblMails);
            this.Controls.Add(this.lblCalendars);
            this.Controls.Add(this.lblContacts);
            this.Controls.Add(this.lblTasks);
            this.Controls.Add(this.lblJournals);
            this.Controls.Add(this.lblElapsed);
            this.Controls.Add(this.lstBoxFileRecords);
            this.Name = "ExportToPST";
            this.Size = new System.Drawing.Size(784, 533);
            this.grpSource.ResumeLayout(false);
            this.grpSource.PerformLayout();
            this.grpDestination.ResumeLayout(false);
            this.grpDestination.PerformLayout();
            this.grpItemTypes.ResumeLayout(false);
            this.grpItemTypes.PerformLayout();
            this.grpPSTOptions.ResumeLayout(false);
            this.grpPSTOptions.PerformLayout();
            this.grpFilters.ResumeLayout(false);
            this.grpFilters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSplitSize)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpSource;
        private System.Windows.Forms.RadioButton rdBtnNSFFile;
        private System.Windows.Forms.RadioButton rdBtnDominoMailbox;
        private System.Windows.Forms.Label lblSourcePath;
        private System.Windows.Forms.TextBox txtBoxSourcePath;
        private System.Windows.Forms.Button btnBrowseSource;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.TextBox txtBoxServerName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtBoxPassword;
        private System.Windows.Forms.GroupBox grpDestination;
        private System.Windows.Forms.TextBox txtBoxDestPath;
        private System.Windows.Forms.Button btnBrowseDest;
        private System.Windows.Forms.GroupBox grpItemTypes;
        private System.Windows.Forms.CheckBox chkBoxMail;
        private System.Windows.Forms.CheckBox chkBoxCalendar;
        private System.Windows.Forms.CheckBox chkBoxContacts;
        private System.Windows.Forms.CheckBox chkBoxTasks;
        private System.Windows.Forms.CheckBox chkBoxJournal;
        private System.Windows.Forms.GroupBox grpPSTOptions;
        private System.Windows.Forms.CheckBox chkBoxSplitPST;
        private System.Windows.Forms.NumericUpDown numSplitSize;
        private System.Windows.Forms.ComboBox cmbBoxSplitType;
        private System.Windows.Forms.CheckBox chkBoxMergePST;
        private System.Windows.Forms.CheckBox chkBoxMaintainFoldHierarchy;
        private System.Windows.Forms.GroupBox grpFilters;
        internal System.Windows.Forms.RadioButton rdBtnMailFilters;
        internal System.Windows.Forms.RadioButton rdBtnCalFilters;
        internal System.Windows.Forms.RadioButton rdBtnTaskFilters;
        internal System.Windows.Forms.RadioButton rdBtnJournalFilters;
        internal System.Windows.Forms.CheckBox chkBoxExcldDupContacts;
        internal System.Windows.Forms.CheckBox chkAdvSettings;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnResume;
        private System.Windows.Forms.Label lblDemo;
        private System.Windows.Forms.ProgressBar prgBarExport;
        private System.Windows.Forms.Label lblPercentage;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblMails;
        private System.Windows.Forms.Label lblCalendars;
        private System.Windows.Forms.Label lblContacts;
        private System.Windows.Forms.Label lblTasks;
        private System.Windows.Forms.Label lblJournals;
        private System.Windows.Forms.Label lblElapsed;
        private System.Windows.Forms.ListBox lstBoxFileRecords;
    }
}
