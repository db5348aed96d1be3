/*
 * Activates the product in one of two ways chosen by a pair of radio buttons: online, by pasting a
 * signed token, or offline, by picking a license file. The radio handlers set
 * Common.OnlineActivation and Common.OfflineActivation, and the Validate handler reads those flags
 * to pick a path. Building the form selects online mode and then runs OfflineActivationHelper,
 * which hashes the executables, reads the machine UUID and seeds the GPLS.db license records when
 * any of them is empty. A successful online key is stored in CustomerSettings, while a matching
 * FULL license file rewrites the stored license type. Success sets a public static flag that other
 * code can read after the form closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Claims;
using System.IdentityModel.Tokens.Jwt;
using System.Configuration;
using SysFramework.Tools;
using System.Windows.Threading;
using System.Management;
using TORTEZA.NSFReader;
using System.IO;
using SysLicensGeneration;
using ZenroTra.Classes;
using System.Reflection;
using System.Data;
using log4net;
using System.Security.Cryptography;
using System.Net;
using System.Net.NetworkInformation;

namespace ZenroTra.View
{
    public partial class LicenseActivationForm : Form
    {
        /// <summary>
        /// Static, so every instance logs through the same logger category, which is the "MainForm"
        /// name rather than this form's type.
        /// </summary>
        public static readonly ILog m_objLogFile = LogManager.GetLogger("MainForm");

        #region Member Variable Declaration
        /// <summary>
        /// Created only inside OfflineActivationHelper. UpdateDemotoFull and UpdateTargetRecord
        /// dereference it, so they rely on the constructor's call having reached that point.
        /// </summary>
        DatabaseManager m_databaseManager = null;
        string m_mainExeName = null;
        string m_mainExePath = null;
        string m_UinqueID = null;
        string m_productName = null;
        string m_productVersion = null;
        /// <summary>
        /// Filled by OfflineActivationHelper. On a first run these hex strings are stored as-is,
        /// and UpdateDemotoFull reads the stored values back alongside them.
        /// </summary>
        string m_md5ofMainExe = null;
        string m_md5ofLauncherExe = null;
        string m_launcherExePath = null;
        string m_launcherExeName = null;
        /// <summary>
        /// Set to true only on a successful activation and never reset in this class. Because it is
        /// static, it keeps its value across instances of the form.
        /// </summary>
        public static bool IsOfflineActivated = false;
        public static bool IsOnlineActivated = false;
        public static string DemoText = string.Empty;
        #endregion


        /// <summary>
        /// The order matters: controls must exist before a radio button can be checked, and online
        /// mode is in force before the license records are seeded.
        /// </summary>
        public LicenseActivationForm()
        {
            InitializeComponent();
            // The designer leaves both buttons unchecked, so this raises CheckedChanged and runs
            // the online handler. That sets the Common flags and panel visibility before the user
            // does anything.
            rdbtnOnlineActivation.Checked = true;
            // Runs whatever mode is selected, and its returned license type is discarded here. Its
            // side effects are the point: the hashes, the UUID, the database manager and the
            // first-run records.
            OfflineActivationHelper();
        }

        #region TextActivation Code Declaration
        /// <summary>
        /// Makes the code box paste-only. Ctrl+A, Ctrl+C and Ctrl+V, Backspace, the Ctrl key
        /// itself, Delete and the navigation keys pass through. Every other key falls through to
        /// the suppression below. For example, V alone reaches the bottom and is swallowed, while
        /// Ctrl+V returns early with the key allowed.
        /// </summary>
        private void txt_ActivationCode_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.A:
                case Keys.C:
                case Keys.V:
                    // Reads the live modifier state rather than e.Modifiers. A, C or V pressed
                    // without Ctrl breaks out of the switch and is suppressed.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        e.SuppressKeyPress = false;
                        return;
                    }
                    break;
                case Keys.Back:

                case Keys.ControlKey:

                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Delete:
                    return;
            }

            // SuppressKeyPress also stops the matching KeyPress, so no character reaches the text
            // box. Handled marks the key as consumed.
            e.SuppressKeyPress = true;
            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Runs either the online or the offline path, decided by the Common flags that the radio
        /// handlers keep in step with the selected button.
        /// </summary>
        private void btn_ValidateCode_Click(object sender, EventArgs e)
        {
            try
            {
                if (Common.OnlineActivation)
                {
                    // An empty box returns without any alert. Whitespace-only text passes this
                    // check and is trimmed to an empty key below.
                    if (string.IsNullOrEmpty(txt_ActivationCode.Text))
                        return;

                    string _key = txt_ActivationCode.Text.Trim();
                    string _domainName = txt_domainName.Text.Trim();

                    // Besides checking the productId claim, this call already saves the order
                    // claims into CustomerSettings. It also queues its own "Invalid Activation
                    // Code" alert on a mismatch, so nothing more is shown here.
                    if (!ValidateProductID(_key))
                        return;

                    try
                    {
                        // Connectivity is checked before LicenseHelper.ValidateKey is called.
                        if(CheckForInternetConnection())
                        {
                            // This first ValidateKey result only guards the duplicate test. A
                            // valid key equal to the stored ActivationCode ends with an "already
                            // activated" alert and stores nothing.
                            bool valid = LicenseHelper.ValidateKey(_key);

                            if (valid)
                            {
                                if (CustomerSettings.ActivationCode != null)
                                {


                                    if (CustomerSettings.ActivationCode == _key)
                                    {
                                        DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "Application already activated with same key.", Choice.Yes, IconType.Info);
                                        return;
                                    }
                                }
                            }

                            //*************check the key**********
                            if (LicenseHelper.ValidateKey(_key) == true && ValidateProductID(_key))
                            {
                                // Reached only when ValidateKey passes again and ValidateProductID
                                // succeeds a second time. That second call saves the order claims
                                // again. The domain comes from the domain box, which the designer
                                // creates hidden, so it holds whatever that box contains, possibly
                                // empty.
                                CustomerSettings.ActivationCode = _key;
                                CustomerSettings.DomainName = _domainName;
                                // BeginInvoke queues the success alert onto the message loop,
                                // where it runs after this handler returns. IsOnlineActivated is
                                // set only once the alert is dismissed, just before the form
                                // closes.
                                BeginInvoke(new System.Action(delegate
                                {
                                    DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "License Activated.", Choice.Yes, IconType.Info);
                                    IsOnlineActivated = true;
                                    Close();
                                }));
                            }
                            else
                            {
                                BeginInvoke(new System.Action(delegate
                                {
                                    DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "Invalid Activation Code", Choice.Yes, IconType.Info);
                                }

                                ));
                            }

                        }
                        else
                        {
                            // With no connection the alert is shown immediately and nothing is
                            // stored.
                            DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "No internet connection please connect to the internet. ", Choice.Yes, IconType.Info);
                        }


                    }
                    catch (Exception ex)
                    {
                        // Exceptions on the online path are only logged. The user sees no message.
                        m_objLogFile.Error("LicenseActivation->ValidateCode: " + ex);
                        m_objLogFile.Error("Stack Trace: " + ex.StackTrace);
                    }
                }
                else if (Common.OfflineActivation)
                {
                    try
                    {
                        // The offline path works on the file path shown in the text box, filled by
                        // Browse or typed by the user.
                        string licensepath = txtBoxLicPath.Text;
                        if (!string.IsNullOrEmpty(licensepath))
                        {
                            // The check is case-sensitive, so a path ending in ".lic" takes the
                            // else branch and gets "Invalid license file".
                            if (licensepath.EndsWith(".Lic"))
                            {
                                string name = Path.GetFileName(licensepath);
                                // The copy goes into the application's startup folder under the
                                // same file name, overwriting any earlier copy. It is made before
                                // the status is read.
                                string destfilepath = Path.Combine(Application.StartupPath, name);

                                File.Copy(licensepath, destfilepath, true);
                                LicenseStatus _licenseStatus = SysLicenseUtil.GetLicenseStatus();
                                // Every status except FULL and FULLNEW shows an alert, removes the
                                // copy together with every other .Lic file in the startup folder,
                                // and clears the path box. FULLNEW removes the files without any
                                // alert and without clearing the box.
                                switch (_licenseStatus)
                                {
                                    case LicenseStatus.DEMO:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "This is demo version license.");
                                        DeleteLicenseFile(destfilepath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.EXPIRED:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "License expired.");
                                        DeleteLicenseFile(destfilepath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.FULL:
                                        // Both sides replace spaces with underscores before
                                        // comparing. For example, brand "A B" and name "C D" give
                                        // "A_B_C_D", which matches a license product name of "A B
                                        // C D". A missing AppSettings key returns null, and
                                        // Replace then throws, which is caught and logged below.
                                        string productnamefromlic = SysLicenseUtil.GetProductName().Replace(" ", "_");
                                        string source = System.Configuration.ConfigurationManager.AppSettings["Product Brand"].Replace(" ", "_") + "_" + System.Configuration.ConfigurationManager.AppSettings["Product Name"].Replace(" ", "_");
                                        if (productnamefromlic.Equals(source))
                                        {
                                            SysUtil.ShowAlert(MessageClass.strAppName, "License Activated Successfully.", Choice.Yes, IconType.Info);
                                            // Writes the encrypted argument and "FULL" into the
                                            // stored records. The steps after Close still run in
                                            // this handler, so the pcf file is deleted and
                                            // IsOfflineActivated is set after the close request.
                                            UpdateDemotoFull("100");
                                            Close();
                                            DeletePCFFile();
                                            IsOfflineActivated = true;
                                        }
                                        else
                                        {
                                            SysUtil.ShowAlert(MessageClass.strAppName, "Invalid license file.");
                                            DeleteLicenseFile(destfilepath);
                                            txtBoxLicPath.Text = string.Empty;
                                        }

                                        break;
                                    case LicenseStatus.EXPIREDNEW:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "License expired.");
                                        DeleteLicenseFile(destfilepath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.INVALID:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "Invalid license file.");
                                        DeleteLicenseFile(destfilepath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.INVALIDNEW:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "License expired.");
                                        DeleteLicenseFile(destfilepath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.UPDATEFAILED:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "Unable to update license file.");
                                        DeleteLicenseFile(destfilepath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.FULLNEW:
                                        DeleteLicenseFile(destfilepath);
                                        break;
                                }
                            }
                            else
                            {
                                SysUtil.ShowAlert(MessageClass.strAppName, "Invalid license file.");
                            }
                        }
                        else
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "Please select license file");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Copy, status and settings failures on the offline path are logged
                        // without telling the user.
                        m_objLogFile.Error("LicenseActivation->OfflineMode: " + ex);
                        m_objLogFile.Error("Stack Trace: " + ex.StackTrace);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region Validate Activation code

        /// <summary>
        /// ReadToken only decodes the token and does not check its signature or lifetime, so this
        /// method compares the productId claim alone. A malformed string makes ReadToken throw,
        /// which lands in the catch and returns false with no alert.
        /// </summary>
        private bool ValidateProductID(string ActivationCode)
        {
            IEnumerable<Claim> keys = null;
            try
            {
                JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();
                JwtSecurityToken securityToken = (JwtSecurityToken)tokenHandler.ReadToken(ActivationCode);

                keys = securityToken.Claims;

                // FirstOrDefault yields null for an absent claim, and Convert.ToInt64(null) gives
                // 0, so a missing orderId is stored as 0. A non-numeric value throws
                // FormatException partway through. Any fields already assigned then stay in memory
                // unsaved, because SaveChanges is skipped and the method returns false.
                string actProductId = securityToken.Claims.Where(claim => claim.Type == "productId").Select(claim => claim.Value).FirstOrDefault();
                string actOrderId = securityToken.Claims.Where(claim => claim.Type == "orderId").Select(claim => claim.Value).FirstOrDefault();
                string actOrderDetailsId = securityToken.Claims.Where(claim => claim.Type == "orderDetailsId").Select(claim => claim.Value).FirstOrDefault();
                string actCertSerialNumber = securityToken.Claims.Where(claim => claim.Type == "certserialnumber").Select(claim => claim.Value).FirstOrDefault();
                
                // A match is an ordinal string comparison against the configured ProductID. A null
                // claim matches only if ProductID is also null.
                if (CustomerSettings.ProductID == actProductId)
                {
                    CustomerSettings.OrderID = Convert.ToInt64(actOrderId);
                    CustomerSettings.OrderDetailsID = Convert.ToInt64(actOrderDetailsId);
                    CustomerSettings.Certserialnumber = Convert.ToInt64(actCertSerialNumber);
                    CustomerSettings.SaveChanges();
                    return true;
                }
                else
                {
                    // The alert is queued rather than shown inline, so this method returns false
                    // before the user sees the message.
                    BeginInvoke(new System.Action(delegate
                    {
                        DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "Invalid Activation Code", Choice.Yes, IconType.Info);
                    }));

                }
                return false;
            }
            catch (Exception ee)
            {
                m_objLogFile.Error("\n Activation failed = Error = " + ee.Message);
                return false;
            }
        }

        #endregion

        private void lbl_GetCode_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the support address to the shell, which opens it with the default handler.
            System.Diagnostics.Process.Start("http://www.vendor.example/live-support/");
        }

        /// <summary>
        /// Radio buttons in one container raise CheckedChanged on both the button gaining and the
        /// button losing the check. The Checked guard keeps the losing button's handler from doing
        /// anything.
        /// </summary>
        private void rdbtnOnlineActivation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
               

                if (rdbtnOnlineActivation.Checked)
                {
                    // Hides the license-file picker and shows the code box. The domain group and
                    // IntroText are left as the offline handler or the designer set them.
                    panel1.Visible = false;
                    Common.OnlineActivation = true;
                    Common.OfflineActivation = false;
                    grp_txtActivation.Visible = true;
                    txt_ActivationCode.Visible = true;
                    lbl_GetCode.Visible = true;
                    grp_txtActivation.Text = "Paste Activation Code here.";
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("\n Activation failed = Error = " + ex.Message);
            }
        }

        private void rdbtnOfflineActivation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
               

                if (rdbtnOfflineActivation.Checked)
                {
                    // Rebuilt from configuration each time offline mode is chosen. A missing key
                    // concatenates as an empty string, so the text just loses that word rather
                    // than failing.
                    IntroText.Text = "Thanks for selecting " + System.Configuration.ConfigurationManager.AppSettings["Product Brand"] + " " + System.Configuration.ConfigurationManager.AppSettings["Product Name"] + ". " + Environment.NewLine +
                                     "You are currently using the evaluation version of the product which" + Environment.NewLine +
                                     "has limited functionalities.";

                    panel1.Visible = true;
                    Common.OnlineActivation = false;
                    // Together with the online handler this keeps exactly one of the two Common
                    // flags true, and btn_ValidateCode_Click relies on that to choose a path.
                    Common.OfflineActivation = true;
                    grp_txtActivation.Visible = false;
                    txt_ActivationCode.Visible = false;
                    txt_domainName.Visible = false;
                    grp_txtDomainName.Visible = false;
                    lbl_GetCode.Visible = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("\n Activation failed = Error = " + ex.Message);
            }

        }

        /// <summary>
        /// Deletes the given copy, then every .Lic file at the top level of the startup folder, so
        /// any license file placed there is removed too. File.Delete does not throw for a file that
        /// is already gone, so the overlap between the two steps is harmless. The first failure
        /// ends the loop and is logged.
        /// </summary>
        private void DeleteLicenseFile(string p_LicensePath)
        {
            try
            {
                File.Delete(p_LicensePath);

                string[] files = Directory.GetFiles(Application.StartupPath, "*.Lic", SearchOption.TopDirectoryOnly);
                for (int i = 0; i < files.Length; i++)
                {
                    File.Delete(files[i]);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("\n DeleteLicenseFile" + ex.Message);
            }
        }

        /// <summary>
        /// Looks for CustomerDetails.pcf beside the executing assembly, which can differ from
        /// Application.StartupPath used elsewhere. A missing file is skipped by the Exists check.
        /// </summary>
        public void DeletePCFFile()
        {
            try
            {
                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\CustomerDetails.pcf"))
                    File.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\CustomerDetails.pcf");
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("\n DeletePCFFile" + ex.Message);
            }
        }

        /// <summary>
        /// Rewrites two license records to full status: PCTCDE gets the encrypted argument and
        /// PTYPE the encrypted "FULL". UpdateRecord is given the table name only, while reads pass
        /// the GPLS.db path. If m_databaseManager was never created, the NullReferenceException is
        /// caught and logged.
        /// </summary>
        internal void UpdateDemotoFull(string p_ActCode)
        {
            bool updateLicensetable = false;
            bool updateUserDetailsTable = false;
            try
            {
                string[] colNames = new string[1];
                colNames[0] = "PCTCDE";
                string encryptedActivationcode = StringCipher.Encrypt(p_ActCode, "CIPHER_PASSWORD");
                string[] values = new string[1];
                values[0] = encryptedActivationcode;
                updateLicensetable =
                    m_databaseManager.UpdateRecord("TB28", colNames, values, "21");

                string encryptedActivationCode = StringCipher.Encrypt("FULL", "CIPHER_PASSWORD");
                string[] colNames1 = new string[1];
                colNames1[0] = "PTYPE";
                string[] values1 = new string[1];
                values1[0] = encryptedActivationCode;
                updateUserDetailsTable =
                    m_databaseManager.UpdateRecord("TB23", colNames1, values1, "21");

                string productexemd5 = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB17", "MDOME", "21");
                string launcherexemd5 = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB20", "MDOLE", "21");
                if (updateLicensetable && updateUserDetailsTable && productexemd5 == m_md5ofMainExe && launcherexemd5 == m_md5ofLauncherExe)
                {
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("\n UpdateDemotoFull" + ex.Message);
            }

        }




        /// <summary>
        /// Seeds the license records on first run and returns the decrypted license type, for
        /// example "DEMO" right after seeding or "FULL" after UpdateDemotoFull. Any exception
        /// returns an empty string.
        /// </summary>
        public string OfflineActivationHelper()
        {
            try
            {
                m_mainExeName = ConfigurationManager.AppSettings["ProductExeName"];
                m_launcherExeName = ConfigurationManager.AppSettings["ProductExeName"];
                m_mainExePath = Path.Combine(Common.LauncherEXEPath, m_mainExeName);
                m_launcherExePath = Path.Combine(Common.LauncherEXEPath, m_launcherExeName);
                // Hashing and the UUID lookup come before the database manager is created. A
                // failure here leaves the method early, and later database calls on this form then
                // fail and are logged.
                m_md5ofMainExe = CalculateMD5(m_mainExePath);
                m_md5ofLauncherExe = CalculateMD5(m_launcherExePath);
                m_productName = m_mainExeName;
                m_productVersion = ResourceFile.APP_VERSION;
                m_UinqueID = GetUUID();

                m_databaseManager = new DatabaseManager();
                string[] filePaths = Directory.GetFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "*Lic");

                // Eight records are read, and the test below treats them as a set: all present
                // means an existing installation.
                string productnameinDB = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB4", "PN", "21");
                string productverisoninDB = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB7", "PV", "21");
                string idinDB = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB10", "ID", "21");
                string mdbside1db = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB12", "MID", "21");
                string productexemd5 = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB17", "MDOME", "21");
                string launcherexemd5 = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB20", "MDOLE", "21");
                string ptypefromdb = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB23", "PTYPE", "21");
                string activationcodefromdb = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB28", "PCTCDE", "21");

                bool firsttimerun = false;
                // If any single record is empty, all eight are rewritten, including the ones
                // already present. For example, a lost PTYPE alone resets the stored type to DEMO
                // and the stored time to now.
                if (string.IsNullOrEmpty(productnameinDB) || string.IsNullOrEmpty(productverisoninDB)
                    || string.IsNullOrEmpty(idinDB)
                    || string.IsNullOrEmpty(mdbside1db) || string.IsNullOrEmpty(productexemd5)
                    || string.IsNullOrEmpty(launcherexemd5) || string.IsNullOrEmpty(ptypefromdb)
                    || string.IsNullOrEmpty(activationcodefromdb))
                {
                    //first time run of the application
                    UpdateTargetRecord("TB4", "PN", StringCipher.Encrypt(m_productName, "CIPHER_PASSWORD"));
                    UpdateTargetRecord("TB7", "PV", StringCipher.Encrypt(m_productVersion, "CIPHER_PASSWORD"));
                    // The current time is stored as text in the current culture's date format
                    // before being encrypted.
                    UpdateTargetRecord("TB10", "ID", StringCipher.Encrypt(Convert.ToString(DateTime.Now), "CIPHER_PASSWORD"));
                    UpdateTargetRecord("TB12", "MID", StringCipher.Encrypt(m_UinqueID, "CIPHER_PASSWORD"));
                    UpdateTargetRecord("TB17", "MDOME", m_md5ofMainExe);
                    UpdateTargetRecord("TB20", "MDOLE", m_md5ofLauncherExe);
                    UpdateTargetRecord("TB23", "PTYPE", StringCipher.Encrypt("DEMO", "CIPHER_PASSWORD"));
                    UpdateTargetRecord("TB28", "PCTCDE", StringCipher.Encrypt("SYS-0123-345", "CIPHER_PASSWORD"));
                    firsttimerun = true;
                }

                // Read again because the earlier value may have been empty before seeding.
                // Decryption then yields the plain license type.
                ptypefromdb = m_databaseManager.GetRecord(Common.DatabaseFolderPath + "GPLS.db", "TB23", "PTYPE", "21");
                string copasestndr = StringCipher.Decrypt(ptypefromdb, "CIPHER_PASSWORD");
                return copasestndr;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("OfflineActivationHelper", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes one column of the given table. The UpdateRecord result is discarded and errors
        /// are only logged, so a failure on one record does not stop the rest of the seeding
        /// sequence.
        /// </summary>
        private void UpdateTargetRecord(string p_tableName, string p_ColumnName, string p_ColumValue)
        {
            try
            {
                string[] colNames = new string[1];
                colNames[0] = p_ColumnName;
                string[] values = new string[1];
                values[0] = p_ColumValue;
                m_databaseManager.UpdateRecord(p_tableName, colNames, values, "21");
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("UpdateTargetRecord", ex);
            }
        }

        /// <summary>
        /// Returns the file's MD5 digest as lowercase hex, two characters per byte, so the 16-byte
        /// digest becomes 32 characters. For example, the byte 0x0A is written as "0a".
        /// </summary>
        private string CalculateMD5(string p_exePath)
        {
            StringBuilder sb = null;
            try
            {
                FileStream fileStream = new FileStream(p_exePath, FileMode.Open, FileAccess.Read);
                MD5 MD5 = new MD5CryptoServiceProvider();
                byte[] checkSum = MD5.ComputeHash(fileStream);
                fileStream.Close();
                sb = new StringBuilder();
                for (int i = 0; i < checkSum.Length; i++)
                {
                    sb.Append(checkSum[i].ToString("x2"));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("CalculateMD5", ex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Takes the UUID property from the first Win32_ComputerSystemProduct instance via WMI. It
        /// returns an empty string if there is no instance or the query fails, including when the
        /// property value is null, because ToString then throws and the exception is caught.
        /// </summary>
        private string GetUUID()
        {
            string uuid=string.Empty;
            try
            {
                string processorId = null;
                ManagementClass managementClass = new ManagementClass("Win32_ComputerSystemProduct");
                ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    uuid = managementObject.Properties["UUID"].Value.ToString();
                    break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("GetUUID", ex);
            }
            return uuid;
        }

        /// <summary>
        /// The dialog result is ignored. On Cancel, FileName is an empty string, so the path box is
        /// cleared, and Validate then asks the user to select a file.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog alternateOpenFileDialog = new OpenFileDialog();
                alternateOpenFileDialog.Filter = "License File (*.Lic)|*.Lic";
                alternateOpenFileDialog.Multiselect = false;
                alternateOpenFileDialog.ShowDialog();
                txtBoxLicPath.Text = alternateOpenFileDialog.FileName;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("btnBrowse_Click", ex);
            }
        }


        /// <summary>
        /// Tries an HTTP fetch of a well-known public site first; any exception, such as a DNS,
        /// proxy or HTTP error, falls back to a ping. The ping sends 32 bytes with a 1000 ms
        /// timeout. A non-success reply returns false without logging, while a ping exception is
        /// logged.
        /// </summary>
        public bool CheckForInternetConnection()
        {
            bool validInternet = false;
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://www.google.com"))
                {
                    validInternet = true;
                    return validInternet;
                }
            }
            catch (Exception)
            {

                try
                {
                    Ping myPing = new Ping();
                    String host = "google.com";
                    byte[] buffer = new byte[32];
                    int timeout = 1000;
                    PingOptions pingOptions = new PingOptions();
                    PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);
                    if (reply.Status == IPStatus.Success)
                    {
                        validInternet = true;
                        return validInternet;
                    }
                }
                catch (Exception ex2)
                {
                    validInternet = false;
                    m_objLogFile.Error("CheckForInternetConnection", ex2);
                }
            }
            return validInternet;
        }
    }
}
