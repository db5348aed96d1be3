/*
 * Runs the option dialogs of a PST export screen. Each public method opens one modal dialog,
 * pre-fills it from public fields on the ExportToPST view, and after it closes writes the user's
 * choices back into those same fields. When an option ends up off, the method also unticks the
 * view's matching control. AdvSettings also parses a mapping CSV into two maps: the view's
 * CSVDictionary and the static UserMappingInfo.CSVDictionary. The presenter keeps only a reference
 * to the view. Each method catches and logs its own errors, and AdvSettings also shows them in an
 * alert.
 */
using ZenroTra.Model;
using ZenroTra.View;
using SysFramework.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ZenroTra.Presenter
{
    /// <summary>
    /// Holds no option state of its own. Every setting it reads or writes lives in public fields of
    /// the ExportToPST view passed to the constructor, and the CSV parse also fills the static
    /// UserMappingInfo map.
    /// </summary>
    class ExportToPSTPresenter
    {
        /// <summary>
        /// Prefix for log messages, assigned once in the constructor and placed before the method
        /// name in each catch's log entry.
        /// </summary>
        readonly String CLASS_NAME;
        /// <summary>
        /// One logger shared by every instance. ReadCSVFile logs through MessageClass.m_objLogFile
        /// instead, while ReadCSVFile_old and the dialog methods use this one.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ExportToPSTPresenter");

        /// <summary>
        /// The view whose fields carry all option state. Every method dereferences it without a
        /// null check, so the constructor argument must not be null.
        /// </summary>
        ExportToPST m_objExportToPST = null;
       
        /// <summary>
        /// Only stores the view; no dialog is created and no state is read until a public method is
        /// called.
        /// </summary>
        public ExportToPSTPresenter(ExportToPST p_objView)
        {
            CLASS_NAME = "ExportToPSTPresenter";
            m_objExportToPST = p_objView;
        }

        /// <summary>
        /// Opens the advanced settings dialog modally, pre-filled from the view, and on confirm
        /// copies every option back. Cancelling only clears m_ISAdvSettings. The stored values stay
        /// in place, but they are no longer pre-filled next time, because ResetAdvSettingOptions
        /// copies them only while that flag is true.
        /// </summary>
        public void AdvSettings()
        {
            // A fresh dialog is built on each call, so any value it shows comes from its own
            // defaults or from ResetAdvSettingOptions.
            ZenroTra.View.AdvanceSettings objAdvSetting = new ZenroTra.View.AdvanceSettings();

            try
            {
                // For a Domino mailbox source the encryption control is only disabled. Its checked
                // state, which may be restored from an earlier confirm, is still copied back to
                // m_ISRemoveEncryption below.
                if (m_objExportToPST.m_IsDominoMailBoxSelected)
                {
                    objAdvSetting.chkBoxRemoveEncryption.Enabled = false;
                    objAdvSetting.lblRemoveEncryption.Enabled = false;
                }
                // Must run before ShowDialog so the user edits the previous choices rather than
                // the dialog's defaults.
                ResetAdvSettingOptions(objAdvSetting);
                objAdvSetting.ShowDialog();
                // Read after the modal dialog has closed; false discards everything the user
                // changed.
                if (objAdvSetting.ISAdvSettingsSelected == true)
                {

                    m_objExportToPST.m_ISAdvSettings = true;

                    // Each plain checkbox maps straight onto its view flag.
                    m_objExportToPST.m_ISHTMLFormatting = objAdvSetting.chkBoxHTMLFormatting.Checked;

                    m_objExportToPST.m_ISInetHeader = objAdvSetting.chkBoxInetHeader.Checked;

                    m_objExportToPST.m_ISAllDocs = objAdvSetting.chkBoxAllDocuments.Checked;

                    m_objExportToPST.m_ISRemoveEncryption = objAdvSetting.chkBoxRemoveEncryption.Checked;

                    m_objExportToPST.m_ISDockLink = objAdvSetting.chkBoxDocklink.Checked;


                    // Turning SMTP off blanks the stored format and domain too, so they are not
                    // carried into the next dialog.
                    if (objAdvSetting.chkBoxSetSMTP.Checked == true)
                    {
                        m_objExportToPST.m_ISSetSMTP = objAdvSetting.chkBoxSetSMTP.Checked;
                        // SelectedItem must be non-null when the box is ticked. A null throws here
                        // and the outer catch shows the error, leaving the settings partly copied.
                        m_objExportToPST.m_StrSMTPFormat = objAdvSetting.cmbBoxSMTPFormat.SelectedItem.ToString();
                        // The domain text is stored as typed, including an empty string.
                        m_objExportToPST.m_StrDomainName = objAdvSetting.txtBoxDomainName.Text;
                    }
                    else
                    {
                        m_objExportToPST.m_ISSetSMTP = false;
                        m_objExportToPST.m_StrSMTPFormat = "";
                        m_objExportToPST.m_StrDomainName = "";
                    }

                    // A non-empty path both sets the CSV flag and parses the file now, so the map
                    // is ready before export; a file that cannot be read is shown and the other
                    // settings are still copied. An empty path drops both maps so no earlier
                    // entries survive.
                    if (string.IsNullOrEmpty(objAdvSetting.txtBoxCSVFilePath.Text) == false)
                    {
                        // Path and flag are set before parsing, so they stay set even when
                        // ReadCSVFile fails.
                        m_objExportToPST.m_StrCSVFilePath = objAdvSetting.txtBoxCSVFilePath.Text;
                        m_objExportToPST.m_ISAddCSV = true;
                        try
                        {
                            // Only a failure to open the file or to read its first lines reaches
                            // the catch below. Errors during row parsing are logged inside
                            // ReadCSVFile and never shown to the user.
                            ReadCSVFile(m_objExportToPST.m_StrCSVFilePath);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error(CLASS_NAME + "->AdvSettings(): ", ex);
                            SysUtil.ShowAlert(MessageClass.strAppName, ex.Message);
                        }
                    }
                    else
                    {
                        m_objExportToPST.m_ISAddCSV = false;
                        m_objExportToPST.m_StrCSVFilePath = null;
                        m_objExportToPST.CSVDictionary.Clear();
                        UserMappingInfo.CSVDictionary.Clear();
                    }


                    // When ticked, the dialog's dictionary becomes the view's folder map; when
                    // unticked, the view's map is cleared in place.
                    if (objAdvSetting.chkBoxFolderMapping.Checked == true)
                    {
                        m_objExportToPST.m_ISFolderMapping = true;
                        m_objExportToPST.objMapFoldDictionary = objAdvSetting.objMapFoldDictionary;
                    }
                    else
                    {
                        m_objExportToPST.m_ISFolderMapping = false;
                        m_objExportToPST.objMapFoldDictionary.Clear();
                    }


                    // The include list is rebuilt from the grid on every confirm, so rows deleted
                    // in the dialog drop out of it.
                    if (objAdvSetting.chkBoxIncldFold.Checked == true)
                    {
                        m_objExportToPST.m_ISIncludeFoldList = true;
                        m_objExportToPST.m_IncludeFoldList.Clear();
                        foreach (DataGridViewRow dr in objAdvSetting.dtGridVwIncdFold.Rows)
                        {
                            // A row whose cell is null, such as one left unfilled, is skipped;
                            // other values are trimmed before they are stored.
                            if (dr.Cells["IncludeFolders"].Value != null && string.IsNullOrEmpty(dr.Cells["IncludeFolders"].Value.ToString()) == false)
                                m_objExportToPST.m_IncludeFoldList.Add(dr.Cells["IncludeFolders"].Value.ToString().Trim());

                        }

                    }
                    else
                    {
                        m_objExportToPST.m_ISIncludeFoldList = false;
                        m_objExportToPST.m_IncludeFoldList.Clear();
                    }

                }
                else
                {
                    m_objExportToPST.m_ISAdvSettings = false;
                }

                // Keeps the view in step with the flag: whenever the settings were not confirmed,
                // the view's advanced-settings checkbox is unticked.
                if (m_objExportToPST.m_ISAdvSettings == false)
                {
                    m_objExportToPST.chkAdvSettings.Checked = false;
                }
            }
            catch (Exception ex)
            {
                // Reached by any failure outside the CSV read. Fields copied before the failing
                // step keep their new values, and m_ISAdvSettings stays true.
                m_objLogFile.Error(CLASS_NAME + "->AdvSettings(): ", ex);
                SysUtil.ShowAlert(MessageClass.strAppName, ex.Message);
            }
        }



        /// <summary>
        /// Parses the mapping CSV into two maps: the view's CSVDictionary, which maps a name to its
        /// column 1 text, and UserMappingInfo.CSVDictionary, which maps a name to a UserData. That
        /// UserData has column 1 as UserEmailID and columns 2 and 3 as first and last name. Neither
        /// map is cleared here, so keys left by an earlier read are counted as duplicates and keep
        /// their first value.
        /// </summary>
        private void ReadCSVFile(string p_StrCSVPath)
        {
            String strCSVPath = p_StrCSVPath;
            string strEmailID = string.Empty;

            string strPersonCN = string.Empty;
            // The reader is opened outside the try, so a missing or unreadable file throws to
            // AdvSettings, which shows the message.
            StreamReader objReader = new StreamReader(strCSVPath, Encoding.Default);

            // The first line is read and then overwritten at once, so it is treated as a header
            // and never parsed.
            string strLine = objReader.ReadLine();
            int iTotalCnt = 0;
            int iDupCount = 0;
            int iAtPresentCount = 0;
            int iAtPresentCntDup = 0;

            strLine = objReader.ReadLine();

            UserData objUserData = null;            
            try
            {
                // Parsing stops at end of file or at the first empty line between rows, so rows
                // after a blank line are ignored. A blank line that ends a CN= group is handled
                // differently: it is consumed inside the group and the next row is read normally.
                while (String.IsNullOrEmpty(strLine) == false)
                {
                    // Plain comma split with no quote handling, so a comma inside a quoted field
                    // starts a new column. Only the key column ever has its quotes trimmed.
                    string[] strSplitLine = strLine.Split(',');
                    // One UserData is created per outer row, and every key added while handling
                    // that row refers to this same object.
                    objUserData = new UserData();

                    // A row holding a single CN= name starts a group. It and any following
                    // comma-free CN= lines are collected, then the next line with a comma supplies
                    // the address for all of them. Example: the lines CN=A, CN=B and
                    // CN=C,addr,First,Last map A, B and C to addr.
                    if (strSplitLine.Length == 1 && string.IsNullOrEmpty(strSplitLine[0]) == false && strSplitLine[0].Contains("CN=") == true)
                    {
                        List<string> listPersonCN = new List<string>();

                        // Quotes are trimmed only from this first name; continuation names and the
                        // closing line's name are added as read.
                        strSplitLine[0] = strSplitLine[0].TrimStart('"');
                        strSplitLine[0] = strSplitLine[0].TrimEnd('"');

                        listPersonCN.Add(strSplitLine[0]);
                        strLine = objReader.ReadLine();

                        // The loop stops at the first line containing a comma, which becomes the
                        // group's closing line.
                        while (String.IsNullOrEmpty(strLine) == false && strLine.Contains(',') == false)
                        {
                            // A comma-free line without CN= inside a group is dropped without
                            // ending the group.
                            if (strLine.Contains("CN="))
                                listPersonCN.Add(strLine);
                            strLine = objReader.ReadLine();
                        }

                        // If the group runs to end of file or to a blank line, nothing is mapped
                        // for it.
                        if (String.IsNullOrEmpty(strLine) == false)
                        {
                            String[] strSplitLine_1 = strLine.Split(',');

                            if (strSplitLine_1.Length > 1)
                            {
                                try
                                {
                                    if (strSplitLine_1[0].Contains("CN="))
                                        listPersonCN.Add(strSplitLine_1[0]);

                                    // Every gathered name is mapped to the same address, column 1
                                    // of the closing line. Missing name columns are left null.
                                    foreach (var item in listPersonCN)
                                    {
                                        // The duplicate test reads UserMappingInfo's map while the
                                        // add writes both maps. Each name already found there
                                        // raises iDupCount instead.
                                        if (UserMappingInfo.CSVDictionary.ContainsKey(item) == false)
                                        {
                                            m_objExportToPST.CSVDictionary.Add(item, strSplitLine_1[1]);

                                            // Refilled for each name with the same values, so the
                                            // shared object ends up holding this closing line's
                                            // columns.
                                            objUserData.UserEmailID = strSplitLine_1[1];
                                            objUserData.FirstName = strSplitLine_1.ElementAtOrDefault(2);
                                            objUserData.LastName = strSplitLine_1.ElementAtOrDefault(3);

                                            UserMappingInfo.CSVDictionary.Add(item, objUserData);

                                            iTotalCnt++;
                                        }
                                        else
                                            iDupCount++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageClass.m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                }

                                // The log entry and the '@' test below use the group's first name,
                                // not column 0 of the closing line.
                                MessageClass.m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strSplitLine_1[1]);
                                strEmailID = strSplitLine[0];
                                // When that first name contains '@', the text before the first '@'
                                // becomes a further key for the same address. For example, a name
                                // x@y adds the key x.
                                if (strEmailID.Contains("@"))
                                {
                                    strSplitLine = strEmailID.Split('@');
                                    if (strSplitLine.Length > 1)
                                    {
                                        try
                                        {
                                            strSplitLine[0] = strSplitLine[0].TrimStart('"');
                                            strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                                            // This alias is checked against UserMappingInfo,
                                            // whereas the ordinary-row alias further down is
                                            // checked against the view's map.
                                            if (UserMappingInfo.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                                            {
                                                m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strSplitLine_1[1]);
                                                
                                                objUserData.UserEmailID = strSplitLine_1[1];
                                                objUserData.FirstName = strSplitLine_1.ElementAtOrDefault(2);
                                                objUserData.LastName = strSplitLine_1.ElementAtOrDefault(3);
                                                
                                                UserMappingInfo.CSVDictionary.Add(strSplitLine[0], objUserData);

                                                iAtPresentCount++;
                                            }
                                            else
                                                iAtPresentCntDup++;
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageClass.m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                        }
                                        MessageClass.m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strSplitLine_1[1]);
                                    }
                                }
                            }
                            else if(strSplitLine_1.Length == 1)
                            {
                                //only csv alias
                                try
                                {
                                    strSplitLine[0] = strSplitLine[0].TrimStart('"');
                                    strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                                    if (m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                                    {
                                        m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strSplitLine_1[0]);
                                        iTotalCnt++;
                                    }
                                    else
                                        iDupCount++;

                                    MessageClass.m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strPersonCN); 
                                }
                                catch (Exception ex)
                                {
                                    MessageClass.m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                }
                            }                            
                        }
                    }
                    else if (strSplitLine.Length > 1 && string.IsNullOrEmpty(strSplitLine[0]) == false && string.IsNullOrEmpty(strSplitLine[1]) == false && UserMappingInfo.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                    {
                        // Reached for an ordinary row with non-empty columns 0 and 1 whose
                        // untrimmed column 0 is not yet a key in UserMappingInfo. Any other row,
                        // such as a single value without CN=, is skipped silently. The trimmed
                        // value is tested again just below.
                        try
                        {
                            strSplitLine[0] = strSplitLine[0].TrimStart('"');
                            strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                            if (UserMappingInfo.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                            {
                                // Example: the row x@y,CN=N/O=Org,First,Last maps x@y to
                                // CN=N/O=Org in the view's map and stores a UserData with that CN
                                // text as UserEmailID. The '@' step below then adds the key x with
                                // the same value.
                                m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strSplitLine[1]);

                                objUserData.UserEmailID =strSplitLine[1];
                                objUserData.FirstName =strSplitLine.ElementAtOrDefault(2);
                                objUserData.LastName = strSplitLine.ElementAtOrDefault(3);

                                UserMappingInfo.CSVDictionary.Add(strSplitLine[0], objUserData);

                                iTotalCnt++;
                            }
                            else
                                iDupCount++;
                        }
                        catch (Exception ex)
                        {
                            MessageClass.m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                        }
                        // Logged even when the add was skipped as a duplicate or failed.
                        MessageClass.m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strSplitLine[1]);

                        strEmailID = strSplitLine[0];
                        strPersonCN = strSplitLine[1];

                        // The '@' alias goes only into the view's map and is checked against that
                        // map, not against UserMappingInfo.
                        if (strEmailID.Contains("@"))
                        {
                            strSplitLine = strEmailID.Split('@');
                            if (strSplitLine.Length > 1)
                            {
                                try
                                {                                    
                                    strSplitLine[0] = strSplitLine[0].TrimStart('"');
                                    strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                                    if (m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                                    {
                                        m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strPersonCN);
                                        iAtPresentCount++;
                                    }
                                    else
                                        iAtPresentCntDup++;
                                }
                                catch (Exception ex)
                                {
                                    MessageClass.m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                }
                                MessageClass.m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strPersonCN);
                            }
                        }
                    }
                    strLine = objReader.ReadLine();
                }


                // The totals are written at Error level. iAtPresentCount and iAtPresentCntDup
                // count only the '@' alias keys; the other two counters cover the name keys.
                MessageClass.m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :Total Cnt = " + iTotalCnt.ToString() + ", Duplicate Count = " + iDupCount.ToString() + ", At Count = " + iAtPresentCount.ToString()+ "At Duplicate count = " + iAtPresentCntDup.ToString()); 
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
            }
            // Runs after the try/catch, so the reader is closed even when an error occurs during
            // row parsing.
            objReader.Close();
        }

        /// <summary>
        /// A simpler parser that fills only the view's CSVDictionary. A single CN= line takes its
        /// value from column 1 of the next line, or from that whole line when it has no comma.
        /// There are no continuation lines and no UserMappingInfo entries, and it opens the file
        /// with StreamReader's default encoding and logs through this class's logger.
        /// </summary>
        private void ReadCSVFile_old(string p_StrCSVPath)
        {
            String strCSVPath = p_StrCSVPath;
            string strEmailID = string.Empty;

            string strPersonCN = string.Empty;
            StreamReader objReader = new StreamReader(strCSVPath);

            string strLine = objReader.ReadLine();
            int iTotalCnt = 0;
            int iDupCount = 0;
            int iAtPresentCount = 0;
            int iAtPresentCntDup = 0;

            // Skips the header line, as ReadCSVFile does.
            strLine = objReader.ReadLine();
            try
            {
                while (String.IsNullOrEmpty(strLine) == false)
                {
                    string[] strSplitLine = strLine.Split(',');

                    // Only the one line after the CN= name is consulted. That line is consumed, so
                    // it is never parsed as a row of its own.
                    if (strSplitLine.Length == 1 && string.IsNullOrEmpty(strSplitLine[0]) == false && strSplitLine[0].Contains("CN=") == true)
                    {
                        strSplitLine[0] = strSplitLine[0].TrimStart('"');
                        strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                        strLine = objReader.ReadLine();

                        if (String.IsNullOrEmpty(strLine) == false)
                        {
                            String[] strSplitLine_1 = strLine.Split(',');

                            if (strSplitLine_1.Length > 1)
                            {
                                try
                                {
                                    // Here this key check, like every other check in this method,
                                    // uses the view's map.
                                    if (m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                                    {
                                        m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strSplitLine_1[1]);
                                        iTotalCnt++;
                                    }
                                    else
                                        iDupCount++;
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                }

                                m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strSplitLine_1[1]);
                                strEmailID = strSplitLine[0];
                                if (strEmailID.Contains("@"))
                                {
                                    strSplitLine = strEmailID.Split('@');
                                    if (strSplitLine.Length > 1)
                                    {
                                        try
                                        {
                                            strSplitLine[0] = strSplitLine[0].TrimStart('"');
                                            strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                                            if (m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                                            {
                                                m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strSplitLine_1[1]);
                                                iAtPresentCount++;
                                            }
                                            else
                                                iAtPresentCntDup++;
                                        }
                                        catch (Exception ex)
                                        {
                                            m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                        }
                                        m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strSplitLine_1[1]);
                                    }
                                }
                            }
                            else if(strSplitLine_1.Length == 1)
                            {
                                //only csv alias
                                try
                                {
                                    // The closing line has no comma, so the whole line becomes the
                                    // mapped value for the trimmed CN= name.
                                    strSplitLine[0] = strSplitLine[0].TrimStart('"');
                                    strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                                    if (m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                                    {
                                        m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strSplitLine_1[0]);
                                        iTotalCnt++;
                                    }
                                    else
                                        iDupCount++;

                                    m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strPersonCN); 
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                }
                            }
                            
                        }
                    }
                    else if (string.IsNullOrEmpty(strSplitLine[0]) == false && string.IsNullOrEmpty(strSplitLine[1]) == false && m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                    {
                        // Ordinary row, stored in the view's map only; the '@' alias that follows
                        // works as in ReadCSVFile.
                        try
                        {
                            strSplitLine[0] = strSplitLine[0].TrimStart('"');
                            strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                            if (m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                            {
                                m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strSplitLine[1]);
                                iTotalCnt++;
                            }
                            else
                                iDupCount++;
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                        }
                        m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strSplitLine[1]);

                        strEmailID = strSplitLine[0];
                        strPersonCN = strSplitLine[1];

                        if (strEmailID.Contains("@"))
                        {
                            strSplitLine = strEmailID.Split('@');
                            if (strSplitLine.Length > 1)
                            {
                                try
                                {
                                    strSplitLine[0] = strSplitLine[0].TrimStart('"');
                                    strSplitLine[0] = strSplitLine[0].TrimEnd('"');
                                    if (m_objExportToPST.CSVDictionary.ContainsKey(strSplitLine[0]) == false)
                                    {
                                        m_objExportToPST.CSVDictionary.Add(strSplitLine[0], strPersonCN);
                                        iAtPresentCount++;
                                    }
                                    else
                                        iAtPresentCntDup++;
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
                                }
                                m_objLogFile.Info(CLASS_NAME + "->ReadCSVFile :" + strSplitLine[0] + "<>" + strPersonCN);
                            }
                        }
                    }
                    strLine = objReader.ReadLine();
                }


                m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :Total Cnt = " + iTotalCnt.ToString() + ", Duplicate Count = " + iDupCount.ToString() + ", At Count = " + iAtPresentCount.ToString()+ "At Duplicate count = " + iAtPresentCntDup.ToString()); 
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->ReadCSVFile :" + ex.Message);
            }
        }

        /// <summary>
        /// Copies the stored settings into a new dialog only when an earlier dialog was confirmed;
        /// otherwise the dialog keeps its defaults. Failures are logged only, and AdvSettings still
        /// shows the dialog afterwards.
        /// </summary>
        private void ResetAdvSettingOptions(ZenroTra.View.AdvanceSettings p_objAdvSetting)
        {
            try
            {
                if (m_objExportToPST.m_ISAdvSettings == true)
                {
                    p_objAdvSetting.chkBoxHTMLFormatting.Checked = m_objExportToPST.m_ISHTMLFormatting;
                    p_objAdvSetting.chkBoxInetHeader.Checked = m_objExportToPST.m_ISInetHeader;
                    p_objAdvSetting.chkBoxRemoveEncryption.Checked = m_objExportToPST.m_ISRemoveEncryption;
                    p_objAdvSetting.chkBoxAllDocuments.Checked = m_objExportToPST.m_ISAllDocs;
                    p_objAdvSetting.chkBoxDocklink.Checked = m_objExportToPST.m_ISDockLink;
                    p_objAdvSetting.chkBoxSetSMTP.Checked = m_objExportToPST.m_ISSetSMTP;

                    // Format and domain are restored only with SMTP on, matching AdvSettings,
                    // which blanks them otherwise.
                    if (p_objAdvSetting.chkBoxSetSMTP.Checked == true)
                    {
                        p_objAdvSetting.cmbBoxSMTPFormat.SelectedItem = m_objExportToPST.m_StrSMTPFormat;
                        p_objAdvSetting.txtBoxDomainName.Text = m_objExportToPST.m_StrDomainName;
                    }

                    p_objAdvSetting.chkBoxFolderMapping.Checked = m_objExportToPST.m_ISFolderMapping;
                    if (p_objAdvSetting.chkBoxFolderMapping.Checked == true)
                    {
                        // The dialog receives the view's map, and each pair is added as a
                        // key/value row of the mapping grid.
                        p_objAdvSetting.objMapFoldDictionary = m_objExportToPST.objMapFoldDictionary;
                        p_objAdvSetting.dtGridViewFoldMapping.Enabled = true;
                        foreach (KeyValuePair<string, string> item in m_objExportToPST.objMapFoldDictionary)
                        {
                            p_objAdvSetting.dtGridViewFoldMapping.Rows.Add(item.Key, item.Value);
                        }
                    }

                    // The CSV path is restored even when empty or null. Confirming with a path
                    // left in the box makes AdvSettings parse the file again, and since the maps
                    // are not cleared, its keys then count as duplicates.
                    p_objAdvSetting.txtBoxCSVFilePath.Text = m_objExportToPST.m_StrCSVFilePath;

                    p_objAdvSetting.chkBoxIncldFold.Checked = m_objExportToPST.m_ISIncludeFoldList;

                    if (p_objAdvSetting.chkBoxIncldFold.Checked == true)
                    {
                        // The include grid is cleared first so it shows only the stored folders.
                        p_objAdvSetting.dtGridVwIncdFold.Rows.Clear();
                        foreach (String strFold in m_objExportToPST.m_IncludeFoldList)
                        {
                            p_objAdvSetting.dtGridVwIncdFold.Rows.Add(strFold);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->ResetAdvSettingOptions(): ", ex);
            }

        }

        /// <summary>
        /// Opens the mail filter dialog, pre-filled with the stored date range when a mail filter
        /// is active. There are three outcomes after it closes. Applied with the date box ticked
        /// stores the new range. Applied without it turns the filter off but keeps the old dates.
        /// Not applied turns it off and resets both dates to DateTime.MinValue.
        /// </summary>
        public void SetMailFilter()
        {
            try
            {
                ZenroTra.View.MailFilters objMailFilter = new MailFilters();

                if (m_objExportToPST.m_ISEmailFilter == true)
                {
                    objMailFilter.chkBoxIncldDate.Checked = true;
                    objMailFilter.dtEmailFrom.Value = m_objExportToPST.EmailFrom;
                    objMailFilter.dtEmailTo.Value = m_objExportToPST.EmailTo;
                }
                objMailFilter.ShowDialog();
                if (objMailFilter.ISFilterApplied == true)
                {
                    if (objMailFilter.chkBoxIncldDate.Checked == true)
                    {
                        m_objExportToPST.m_ISEmailFilter = true;
                        // Mail dates come from the dialog's EmailFrom and EmailTo properties,
                        // whereas the other filters read their pickers' Value directly.
                        m_objExportToPST.EmailFrom = objMailFilter.EmailFrom;
                        m_objExportToPST.EmailTo = objMailFilter.EmailTo;
                    }
                    else
                    {
                        m_objExportToPST.m_ISEmailFilter = false;
                    }
                }
                else
                {
                    m_objExportToPST.m_ISEmailFilter = false;
                    m_objExportToPST.EmailFrom = DateTime.MinValue;
                    m_objExportToPST.EmailTo = DateTime.MinValue;
                }
                // Whenever the filter ends up off, the view's mail filter control is unchecked so
                // it matches the flag.
                if (m_objExportToPST.m_ISEmailFilter == false)
                {
                    m_objExportToPST.rdBtnMailFilters.Checked = false;
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, not shown to the user.
                m_objLogFile.Error(CLASS_NAME + "->btnMailFilter_Click(): ", ex);
            }

        }

        /// <summary>
        /// Same flow as SetMailFilter, for calendar items, storing CalFrom and CalTo.
        /// </summary>
        public void SetCalFilter()
        {
            ZenroTra.View.CalendarFilters objCalFilters = null;
            try
            {
                objCalFilters = new CalendarFilters();
                if (m_objExportToPST.m_ISCalFilter == true)
                {
                    objCalFilters.chkBoxIncldDate.Checked = true;
                    objCalFilters.dtFrom.Value = m_objExportToPST.CalFrom;
                    objCalFilters.dtTo.Value = m_objExportToPST.CalTo;
                }
                // The calendar dates are read from the pickers only after the modal dialog
                // returns.
                objCalFilters.ShowDialog();
                if (objCalFilters.ISFilterApplied == true)
                {
                    if (objCalFilters.chkBoxIncldDate.Checked == true)
                    {
                        m_objExportToPST.m_ISCalFilter = true;
                        m_objExportToPST.CalFrom = objCalFilters.dtFrom.Value;
                        m_objExportToPST.CalTo = objCalFilters.dtTo.Value;
                    }
                    else
                    {
                        m_objExportToPST.m_ISCalFilter = false;
                    }
                }
                else
                {
                    // Not applied also resets the range. Because the flag is now false, reopening
                    // shows the dialog's own defaults.
                    m_objExportToPST.m_ISCalFilter = false;
                    m_objExportToPST.CalFrom = DateTime.MinValue;
                    m_objExportToPST.CalTo = DateTime.MinValue;
                }
                if (m_objExportToPST.m_ISCalFilter == false)
                {
                    m_objExportToPST.rdBtnCalFilters.Checked = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->btnCalFilter_Click(): ", ex);
            }
        }

        /// <summary>
        /// Same flow as SetMailFilter, for tasks, storing TaskFrom and TaskTo from the dialog's
        /// pickers.
        /// </summary>
        public void SetTaskFilter()
        {
            try
            {
                ZenroTra.View.TaskFilter objTaskFilter = new TaskFilter();

                if (m_objExportToPST.m_ISTaskFilter == true)
                {
                    objTaskFilter.chkIncldDate.Checked = true;
                    objTaskFilter.dtFrom.Value = m_objExportToPST.TaskFrom;
                    objTaskFilter.dtTo.Value = m_objExportToPST.TaskTo;
                }
                objTaskFilter.ShowDialog();
                if (objTaskFilter.ISFilterApplied == true)
                {
                    if (objTaskFilter.chkIncldDate.Checked == true)
                    {
                        m_objExportToPST.m_ISTaskFilter = true;
                        m_objExportToPST.TaskFrom = objTaskFilter.dtFrom.Value;
                        m_objExportToPST.TaskTo = objTaskFilter.dtTo.Value;
                    }
                    else
                    {
                        m_objExportToPST.m_ISTaskFilter = false;
                    }
                }
                else
                {
                    m_objExportToPST.m_ISTaskFilter = false;
                    m_objExportToPST.TaskFrom = DateTime.MinValue;
                    m_objExportToPST.TaskTo = DateTime.MinValue;
                }
                if (m_objExportToPST.m_ISTaskFilter == false)
                {
                    m_objExportToPST.rdBtnTaskFilters.Checked = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->btnTaskFilter_Click(): ", ex);
            }

        }

        /// <summary>
        /// Same flow as SetMailFilter, for journal entries, storing JournalFrom and JournalTo from
        /// the dialog's pickers.
        /// </summary>
        public void SetJournalFilter()
        {
            try
            {
                ZenroTra.View.JournalFilters objJournalFilter = new JournalFilters();

                if (m_objExportToPST.m_ISJournalFilter == true)
                {
                    objJournalFilter.chkIncldDate.Checked = true;
                    objJournalFilter.dtFrom.Value = m_objExportToPST.JournalFrom;
                    objJournalFilter.dtTo.Value = m_objExportToPST.JournalTo;
                }

                objJournalFilter.ShowDialog();
                if (objJournalFilter.ISFilterApplied == true)
                {
                    if (objJournalFilter.chkIncldDate.Checked == true)
                    {
                        m_objExportToPST.m_ISJournalFilter = true;
                        m_objExportToPST.JournalFrom = objJournalFilter.dtFrom.Value;
                        m_objExportToPST.JournalTo = objJournalFilter.dtTo.Value;
                    }
                    else
                    {
                        m_objExportToPST.m_ISJournalFilter = false;
                    }
                }
                else
                {
                    m_objExportToPST.m_ISJournalFilter = false;
                    m_objExportToPST.JournalFrom = DateTime.MinValue;
                    m_objExportToPST.JournalTo = DateTime.MinValue;
                }
                if (m_objExportToPST.m_ISJournalFilter == false)
                {
                    m_objExportToPST.rdBtnJournalFilters.Checked = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->btnJournalFilter_Click()", ex);
            }

        }

        /// <summary>
        /// Lets the user pick the contact fields that define a duplicate; the view keeps these as a
        /// list of field names. Pre-filling ticks one box per recognised name, and an empty list
        /// after the dialog turns duplicate exclusion off.
        /// </summary>
        public void SetContFilter()
        {
            ZenroTra.View.DupContactsFields objContFields = new DupContactsFields();

            try
            {
                if (m_objExportToPST.m_ISDupContFields == true)
                {
                    // Only these three boxes are cleared before matching. The others keep the
                    // dialog's initial state unless a stored name ticks them.
                    objContFields.chkBoxFullName.Checked = false;
                    objContFields.chkBoxMailAddr.Checked = false;
                    objContFields.chkBoxMobileNo.Checked = false;

                    // Names are compared exactly, so case matters, and any name not listed here is
                    // ignored.
                    foreach (string strItem in m_objExportToPST.m_objDupContFields)
                    {
                        if (strItem == "FullName")
                        {
                            objContFields.chkBoxFullName.Checked = true;
                        }
                        if (strItem == "Email1Address")
                        {
                            objContFields.chkBoxMailAddr.Checked = true;
                        }
                        if (strItem == "MobileTelephoneNumber")
                        {
                            objContFields.chkBoxMobileNo.Checked = true;
                        }
                        if (strItem == "JobTitle")
                        {
                            objContFields.chkBoxJobTitle.Checked = true;
                        }
                        if (strItem == "BusinessAddress")
                        {
                            objContFields.chkBusinessAddr.Checked = true;
                        }
                        if (strItem == "HomeTelephoneNumber")
                        {
                            objContFields.chkBoxHomePhNo.Checked = true;
                        }
                        if (strItem == "Location")
                        {
                            objContFields.chkBoxLocation.Checked = true;
                        }
                        if (strItem == "Categories")
                        {
                            objContFields.chkBoxCategories.Checked = true;
                        }
                        if (strItem == "CompanyName")
                        {
                            objContFields.chkBoxCompany.Checked = true;
                        }
                        if (strItem == "Birthday")
                        {
                            objContFields.chkBoxBirthDay.Checked = true;
                        }
                        if (strItem == "BusinessFaxNumber")
                        {
                            objContFields.chkBoxBussinessFaxNo.Checked = true;
                        }
                        if (strItem == "BusinessTelephoneNumber")
                        {
                            objContFields.chkBoxBussinessPhNo.Checked = true;
                        }
                    }
                }

                objContFields.ShowDialog();
                // On apply, the view takes the dialog's m_objArrList as its field list.
                if (objContFields.ISFilterApplied == true)
                {
                    m_objExportToPST.m_ISDupContFields = true;
                    m_objExportToPST.m_objDupContFields = objContFields.m_objArrList;
                }
                // Runs whether or not the dialog was applied, so the view's list must exist even
                // on a first cancel. An empty list clears the flag and unticks the view's
                // exclude-duplicates checkbox.
                if (m_objExportToPST.m_objDupContFields.Count == 0)
                {
                    m_objExportToPST.m_ISDupContFields = false;
                    m_objExportToPST.chkBoxExcldDupContacts.Checked = false;
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, not shown to the user.
                m_objLogFile.Error(CLASS_NAME + "->btnContFilter_Click(): ", ex);
            }
        }
    }
}
