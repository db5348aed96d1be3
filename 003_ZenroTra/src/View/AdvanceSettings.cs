using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenroTra.View
{
    /// <summary>
    /// Advanced export settings. ExportToPSTPresenter seeds the controls before ShowDialog and
    /// reads them back when ISAdvSettingsSelected is true.
    /// </summary>
    public partial class AdvanceSettings : Form
    {
        internal bool ISAdvSettingsSelected = false;
        internal Dictionary<string, string> objMapFoldDictionary = new Dictionary<string, string>();

        public AdvanceSettings()
        {
            InitializeComponent();
            // The presenter reads SelectedItem whenever SMTP is ticked, so a pattern is always chosen.
            cmbBoxSMTPFormat.SelectedIndex = 0;
            dtGridViewFoldMapping.Enabled = chkBoxFolderMapping.Checked;
        }

        private void chkBoxFolderMapping_CheckedChanged(object sender, EventArgs e)
        {
            dtGridViewFoldMapping.Enabled = chkBoxFolderMapping.Checked;
        }

        private void btnBrowseCSV_Click(object sender, EventArgs e)
        {
            OpenFileDialog objOpenFileDialog = new OpenFileDialog();
            objOpenFileDialog.Filter = "CSV File (*.csv)|*.csv";
            objOpenFileDialog.Multiselect = false;
            if (objOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtBoxCSVFilePath.Text = objOpenFileDialog.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The dictionary may be the view's own (shared by the presenter), so it is refilled in
            // place from the grid.
            objMapFoldDictionary.Clear();
            foreach (DataGridViewRow dr in dtGridViewFoldMapping.Rows)
            {
                if (dr.Cells[0].Value == null || dr.Cells[1].Value == null)
                    continue;
                string strSource = dr.Cells[0].Value.ToString().Trim();
                string strMapped = dr.Cells[1].Value.ToString().Trim();
                if (strSource.Length > 0 && strMapped.Length > 0)
                    objMapFoldDictionary[strSource] = strMapped;
            }
            ISAdvSettingsSelected = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ISAdvSettingsSelected = false;
            this.Close();
        }
    }
}
