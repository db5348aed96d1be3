/*
 * Collects the source, destination, item kinds and PST options, together with the options that the
 * presenter's dialogs write into the internal fields below, and runs Manager.StartMigration on a
 * background thread. GetFilterOptions turns all of these into one FilterOptions for the run. The
 * Manager raises its events on the worker thread, and BeginInvoke forwards each one to the UI
 * thread, where ShowCount, ShowPercentage, the status label and ShowFileRecord update the screen.
 * Stop and Resume act on the Manager and parameters that the latest Export created, so Export has
 * to run before either of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ZenroTra.Classes;
using ZenroTra.Model;
using ZenroTra.Presenter;

namespace ZenroTra.View
{
    /// <summary>
    /// The export screen of the main window: source, destination, item kinds and PST options;
    /// Export, Stop and Resume, and the progress, counts and status of the run.
    /// </summary>
    internal partial class ExportToPST : UserControl
    {
        #region Options the presenter's dialogs set

        /// <summary>
        /// Mirrors rdBtnDominoMailbox and is handed to the worker in the thread parameters.
        /// </summary>
        internal bool m_IsDominoMailBoxSelected = false;
        /// <summary>
        /// Counts only while chkAdvSettings is also ticked; only then does GetFilterOptions copy
        /// the fields from here to m_IncludeFoldList into the FilterOptions, and otherwise those
        /// options keep the FilterOptions defaults.
        /// </summary>
        internal bool m_ISAdvSettings = false;
        internal bool m_ISHTMLFormatting = false;
        internal bool m_ISInetHeader = false;
        internal bool m_ISAllDocs = false;
        internal bool m_ISRemoveEncryption = false;
        internal bool m_ISDockLink = false;
        internal bool m_ISSetSMTP = false;
        internal string m_StrSMTPFormat = "";
        internal string m_StrDomainName = "";
        internal bool m_ISAddCSV = false;
        internal string m_StrCSVFilePath = null;
        internal Dictionary<string, string> CSVDictionary = new Dictionary<string, string>();
        internal bool m_ISFolderMapping = false;
        internal Dictionary<string, string> objMapFoldDictionary = new Dictionary<string, string>();
        internal bool m_ISIncludeFoldList = false;
        internal List<string> m_IncludeFoldList = new List<string>();
        /// <summary>
        /// GetFilterOptions copies the four date filters whatever state their buttons show. A From
        /// or To value that no dialog set stays default(DateTime).
        /// </summary>
        internal bool m_ISEmailFilter = false;
        internal DateTime EmailFrom;
        internal DateTime EmailTo;
        internal bool m_ISCalFilter = false;
        internal DateTime CalFrom;
        internal DateTime CalTo;
        internal bool m_ISTaskFilter = false;
        internal DateTime TaskFrom;
        internal DateTime TaskTo;
        internal bool m_ISJournalFilter = false;
        internal DateTime JournalFrom;
        internal DateTime JournalTo;
        /// <summary>
        /// Takes effect only while chkBoxExcldDupContacts is ticked, but m_objDupContFields is
        /// passed on in every run.
        /// </summary>
        internal bool m_ISDupContFields = false;
        internal ArrayList m_objDupContFields = new ArrayList();

        #endregion

        private bool m_IsDemoVersion = false;
        /// <summary>
        /// Stays null until the first Export creates a Manager. Each later Export replaces it.
        /// </summary>
        private Manager m_objManager = null;
        /// <summary>
        /// Stays readable after the run, because Resume and ExportFinished take the source and
        /// destination paths from it.
        /// </summary>
        private ExportThreadParams m_objThreadParams = null;
        /// <summary>
        /// Export resets it, each file record overwrites it, and ExportFinished reads it. The final
        /// message therefore follows the last record only, and a run with no record reports
        /// failure.
        /// </summary>
        private bool m_bIsExported = false;
        private readonly ExportToPSTPresenter m_objPresenter;

        public ExportToPST()
        {
            InitializeComponent();
            // GetFilterOptions calls ToString on the selected unit, so a unit is chosen here
            // before any export.
            cmbBoxSplitType.SelectedItem = "GB";
            // The presenter gets this control and writes its dialog results into the internal
            // fields above.
            m_objPresenter = new ExportToPSTPresenter(this);
        }

        /// <summary>A demo export reads at most 25 items of each folder; the screen says so.</summary>
        public bool IsDemoVersion
        {
            get { return m_IsDemoVersion; }
            set
            {
                m_IsDemoVersion = value;
                lblDemo.Visible = value;
            }
        }

        private void rdBtnSource_CheckedChanged(object sender, EventArgs e)
        {
            // Reads Checked instead of the sender, so the same result follows whichever source
            // button raised the change.
            m_IsDominoMailBoxSelected = rdBtnDominoMailbox.Checked;
            lblSourcePath.Text = m_IsDominoMailBoxSelected ? "Mailbox:" : "NSF file:";
            txtBoxServerName.Enabled = m_IsDominoMailBoxSelected;
        }

        private void btnBrowseSource_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog objDialog = new OpenFileDialog())
            {
                objDialog.Filter = "NSF files (*.nsf)|*.nsf|All files (*.*)|*.*";
                if (objDialog.ShowDialog(this) == DialogResult.OK)
                    txtBoxSourcePath.Text = objDialog.FileName;
            }
        }

        private void btnBrowseDest_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog objDialog = new FolderBrowserDialog())
            {
                if (objDialog.ShowDialog(this) == DialogResult.OK)
                    txtBoxDestPath.Text = objDialog.SelectedPath;
            }
        }

        private void chkBoxSplitPST_CheckedChanged(object sender, EventArgs e)
        {
            numSplitSize.Enabled = chkBoxSplitPST.Checked;
            cmbBoxSplitType.Enabled = chkBoxSplitPST.Checked;
        }

        // Ticking a box or pressing a filter button opens its dialog through the presenter; the presenter
        // unticks it again when the dialog leaves nothing applied. The filter buttons do not check
        // themselves (AutoCheck off), so each shows its own filter, not one of four.
        private void chkAdvSettings_Click(object sender, EventArgs e)
        {
            // Click fires after the box has toggled, so Checked being true means the user just
            // ticked it. Unticking opens no dialog, and GetFilterOptions then ignores the saved
            // settings.
            if (chkAdvSettings.Checked)
                m_objPresenter.AdvSettings();
        }

        private void chkBoxExcldDupContacts_Click(object sender, EventArgs e)
        {
            if (chkBoxExcldDupContacts.Checked)
                m_objPresenter.SetContFilter();
        }

        private void rdBtnMailFilters_Click(object sender, EventArgs e)
        {
            // Marks this filter as the one shown. Whether a date filter applies comes from the
            // m_IS*Filter fields that the presenter sets, not from this button.
            rdBtnMailFilters.Checked = true;
            m_objPresenter.SetMailFilter();
        }

        private void rdBtnCalFilters_Click(object sender, EventArgs e)
        {
            rdBtnCalFilters.Checked = true;
            m_objPresenter.SetCalFilter();
        }

        private void rdBtnTaskFilters_Click(object sender, EventArgs e)
        {
            rdBtnTaskFilters.Checked = true;
            m_objPresenter.SetTaskFilter();
        }

        private void rdBtnJournalFilters_Click(object sender, EventArgs e)
        {
            rdBtnJournalFilters.Checked = true;
            m_objPresenter.SetJournalFilter();
        }

        /// <summary>Starts Manager.StartMigration on a worker thread with the screen's choices.</summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // A path made only of spaces counts as empty. This blank check is the only validation
            // done here.
            if (txtBoxSourcePath.Text.Trim().Length == 0 || txtBoxDestPath.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Choose the source and the destination folder.", MessageClass.strAppName);
                return;
            }
            FilterOptions objFilterOptions = GetFilterOptions();

            // Each run gets fresh parameters, so Resume and ExportFinished see the latest run.
            m_objThreadParams = new ExportThreadParams();
            m_objThreadParams.FilterOptions = objFilterOptions;
            m_objThreadParams.SourceFilePath = txtBoxSourcePath.Text.Trim();
            m_objThreadParams.DestFolderPath = txtBoxDestPath.Text.Trim();
            m_objThreadParams.m_ISDominoMailBoxSelected = m_IsDominoMailBoxSelected;
            // The server name and password are passed as typed, without trimming.
            m_objThreadParams.DominoServerName = txtBoxServerName.Text;
            m_objThreadParams.DominoClientPassword = txtBoxPassword.Text;

            // With the demo flag set, the Manager reads at most 25 items of each folder.
            Manager objManager = new Manager(Source.NSF, Target.PST, m_IsDemoVersion);
            // The Manager raises these events on the worker thread. BeginInvoke queues each update
            // on the UI thread without blocking the worker, and the user ID is ignored.
            objManager.eUpdateCount += (p_Count, p_ColName, p_UserID, p_Seconds) => BeginInvoke(new Action(() => ShowCount(p_Count, p_ColName, p_Seconds)));
            objManager.eUpdatePercentage += (p_Percentage, p_UserID, p_Seconds) => BeginInvoke(new Action(() => ShowPercentage(p_Percentage, p_Seconds)));
            objManager.eUpdateStatus += (p_UserID, p_Status) => BeginInvoke(new Action(() => lblStatus.Text = p_Status));
            objManager.eUpdateFileRecord += (p_FilePath, p_Seconds, p_SizeInMB, p_IsExported) => BeginInvoke(new Action(() => ShowFileRecord(p_FilePath, p_Seconds, p_SizeInMB, p_IsExported)));
            m_objManager = objManager;

            // Keeps each label's text up to the first colon, so "Mails: 37" becomes "Mails: 0". A
            // label with no colon gives IndexOf -1 and becomes " 0".
            foreach (Label objLabel in new[] { lblMails, lblCalendars, lblContacts, lblTasks, lblJournals })
                objLabel.Text = objLabel.Text.Substring(0, objLabel.Text.IndexOf(':') + 1) + " 0";
            ShowPercentage(0, 0);
            m_bIsExported = false;
            lblStatus.Text = "Exporting " + m_objThreadParams.SourceFilePath + " ...";
            // Locks the input groups and enables Stop for the length of the run.
            SetRunning(true);

            // ExportFinished is posted only after StartMigration returns on this thread.
            Thread objThread = new Thread(p_objThreadParams =>
            {
                objManager.StartMigration(p_objThreadParams);
                BeginInvoke(new Action(ExportFinished));
            });
            // A background thread does not keep the process alive once the window closes.
            objThread.IsBackground = true;
            objThread.Start(m_objThreadParams);
        }

        /// <summary>The screen's choices and the options its dialogs applied, as the export takes them.</summary>
        internal FilterOptions GetFilterOptions()
        {
            FilterOptions objFilterOptions = new FilterOptions();
            objFilterOptions.MailSelected = chkBoxMail.Checked;
            objFilterOptions.CalendarSelected = chkBoxCalendar.Checked;
            objFilterOptions.ContactSelected = chkBoxContacts.Checked;
            objFilterOptions.TaskSelected = chkBoxTasks.Checked;
            objFilterOptions.JournalSelected = chkBoxJournal.Checked;
            objFilterOptions.ISSplitPST = chkBoxSplitPST.Checked;
            objFilterOptions.Splitlimit = numSplitSize.Value;
            // This call needs a selected split unit; the constructor sets "GB".
            objFilterOptions.SplitType = cmbBoxSplitType.SelectedItem.ToString();
            objFilterOptions.ISMergePST = chkBoxMergePST.Checked;
            objFilterOptions.IsMaintainFoldHierarchy = chkBoxMaintainFoldHierarchy.Checked;
            // the advanced settings and the duplicate contacts count while their box stays ticked
            if (chkAdvSettings.Checked && m_ISAdvSettings)
            {
                objFilterOptions.AllDocs = m_ISAllDocs;
                objFilterOptions.InetHeader = m_ISInetHeader;
                objFilterOptions.RemoveEncryption = m_ISRemoveEncryption;
                objFilterOptions.HTMLFormatting = m_ISHTMLFormatting;
                objFilterOptions.DockLinks = m_ISDockLink;
                objFilterOptions.SetSMTP = m_ISSetSMTP;
                objFilterOptions.SMTPFormat = m_StrSMTPFormat;
                objFilterOptions.DomainName = m_StrDomainName;
                objFilterOptions.AddCSV = m_ISAddCSV;
                objFilterOptions.CSVFilePath = m_StrCSVFilePath;
                objFilterOptions.FolderMapping = m_ISFolderMapping;
                objFilterOptions.objMapFoldDictionary = objMapFoldDictionary;
                objFilterOptions.bIsIncludeFold = m_ISIncludeFoldList;
                objFilterOptions.IncludeFolderList = m_IncludeFoldList;
            }
            // The date ranges are copied even when their flag is false, and the flag decides
            // whether they are used.
            objFilterOptions.EmailDateFilter = m_ISEmailFilter;
            objFilterOptions.EmailFrom = EmailFrom;
            objFilterOptions.EmailTo = EmailTo;
            objFilterOptions.CalendarDateFilter = m_ISCalFilter;
            objFilterOptions.CalFrom = CalFrom;
            objFilterOptions.CalTo = CalTo;
            objFilterOptions.TaskDateFilter = m_ISTaskFilter;
            objFilterOptions.TaskFrom = TaskFrom;
            objFilterOptions.TaskTo = TaskTo;
            objFilterOptions.JournalDateFilter = m_ISJournalFilter;
            objFilterOptions.JournalFrom = JournalFrom;
            objFilterOptions.JournalTo = JournalTo;
            // The duplicate-contact exclusion needs both the ticked box and the dialog's flag.
            objFilterOptions.IsExcludDupContacts = chkBoxExcldDupContacts.Checked && m_ISDupContFields;
            objFilterOptions.DupContactFields = m_objDupContFields;
            return objFilterOptions;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only the buttons swap. The input groups stay locked because the run has not ended.
            m_objManager.StopReader();
            btnStop.Enabled = false;
            btnResume.Enabled = true;
            lblStatus.Text = "Stopped. Press Resume to go on.";
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            btnResume.Enabled = false;
            btnStop.Enabled = true;
            // The status is restored before the reader resumes, so status text that the Manager
            // sends afterwards replaces it.
            lblStatus.Text = "Exporting " + m_objThreadParams.SourceFilePath + " ...";
            m_objManager.ResumeReader();
        }

        private void ExportFinished()
        {
            // SetRunning(false) also disables Stop and Resume, even if the run ended while
            // stopped.
            SetRunning(false);
            // the run replaced the destination with the folder it wrote the PST and the reports into
            lblStatus.Text = m_bIsExported
                ? "Export completed. The PST and the reports are in " + m_objThreadParams.DestFolderPath
                : "The export did not complete; see ZenroTra.log.";
        }

        private void SetRunning(bool p_bIsRunning)
        {
            btnExport.Enabled = !p_bIsRunning;
            btnStop.Enabled = p_bIsRunning;
            btnResume.Enabled = false;
            foreach (GroupBox objGroup in new[] { grpSource, grpDestination, grpItemTypes, grpPSTOptions, grpFilters })
                objGroup.Enabled = !p_bIsRunning;
        }

        private void ShowCount(int p_Count, string p_ColName, long p_Seconds)
        {
            // Matches the column name against the final-report names. Any name that matches none
            // of the first four, including an unknown one, updates lblJournals.
            Label objLabel = p_ColName == ResourceFile.eTypeColName.FinalRepMails.ToString() ? lblMails
                : p_ColName == ResourceFile.eTypeColName.FinalRepCalendars.ToString() ? lblCalendars
                : p_ColName == ResourceFile.eTypeColName.FinalRepContacts.ToString() ? lblContacts
                : p_ColName == ResourceFile.eTypeColName.FinalRepTasks.ToString() ? lblTasks
                : lblJournals;
            // Replaces the number after the colon, so "Mails: 0" with a count of 12 becomes
            // "Mails: 12".
            objLabel.Text = objLabel.Text.Substring(0, objLabel.Text.IndexOf(':') + 1) + " " + p_Count;
            lblElapsed.Text = "Time: " + p_Seconds + " s";
        }

        private void ShowPercentage(int p_Percentage, long p_Seconds)
        {
            // The bar is clamped to 0–100, but the label shows the raw value, so 130 fills the bar
            // while the label reads "130 %".
            prgBarExport.Value = Math.Min(100, Math.Max(0, p_Percentage));
            lblPercentage.Text = p_Percentage + " %";
            lblElapsed.Text = "Time: " + p_Seconds + " s";
        }

        private void ShowFileRecord(string p_FilePath, long p_Seconds, float p_SizeInMB, bool p_IsExported)
        {
            // Each record overwrites the flag, so the outcome of the last file decides the
            // completion message.
            m_bIsExported = p_IsExported;
            // Gives a line such as "C:\out\a.pst: exported, 512.5 MB, 40 s". The size is formatted
            // with the current culture.
            lstBoxFileRecords.Items.Add(p_FilePath + ": " + (p_IsExported ? "exported" : "not exported") + ", " + p_SizeInMB + " MB, " + p_Seconds + " s");
        }
    }
}
