/*
 * Opens the licence activation form against a temporary records folder, presses its validate
 * button and collects the alert messages it would raise. Common.DatabaseFolderPath and
 * SysUtil.AlertHook are static, so the constructor redirects them and Dispose restores them after
 * disposing the form. Activation codes are built as unsigned JWT-style strings. The online and
 * offline tests check that each code or file tried is refused and that the form still reports
 * DEMO.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SysFramework.Tools;
using SysLicensGeneration;
using Xunit;
using ZenroTra.Classes;
using ZenroTra.View;

namespace Tests
{
    /// <summary>
    /// The licence activation screen as the program starts it, with its licence records in a folder of
    /// its own; alerts are caught through SysUtil.AlertHook instead of being shown.
    /// </summary>
    public class LicenseActivationTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "LicenseActivationTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured when the instance is built, before the constructor changes it, so Dispose can
        /// restore the previous folder.
        /// </summary>
        private readonly string m_oldFolder = Common.DatabaseFolderPath;
        private readonly List<string> m_alerts = new List<string>();
        private LicenseActivationForm m_form;

        public LicenseActivationTests()
        {
            Directory.CreateDirectory(m_folder);
            // Ends in a separator so that a file name can be appended to it directly.
            Common.DatabaseFolderPath = m_folder + Path.DirectorySeparatorChar;
            // Only the message text is kept; titles are dropped.
            SysUtil.AlertHook = (title, message) => m_alerts.Add(message);
        }

        public void Dispose()
        {
            // The form is disposed before the folder is deleted and the static settings are reset.
            m_form?.Dispose();
            SysUtil.AlertHook = null;
            Common.DatabaseFolderPath = m_oldFolder;
            Directory.Delete(m_folder, true);
        }

        private LicenseActivationForm Start()
        {
            m_form = new LicenseActivationForm();
            m_form.Show();
            return m_form;
        }

        private string Click()
        {
            // Earlier alerts are cleared so the result reflects this click only.
            m_alerts.Clear();
            ((Button)m_form.Controls["btn_ValidateCode"]).PerformClick();
            // DoEvents lets the form's queued messages run before the alerts are read.
            Application.DoEvents();
            // Several alerts are joined by "|", and no alert at all gives an empty string.
            return string.Join("|", m_alerts);
        }

        private string InstallDate()
        {
            // Reads record ID 21 of table TB10 in GPLS.db inside the redirected folder; the first
            // test compares two reads of it.
            return new DatabaseManager().GetRecord(m_folder + Path.DirectorySeparatorChar + "GPLS.db", "TB10", "ID", "21");
        }

        // an unsigned activation code with the claims the screen reads
        private static string Code(string productId)
        {
            // Base64url encoding: padding is removed and '+' and '/' become '-' and '_'.
            Func<string, string> part = json => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // A header naming no algorithm, then the claims part, then a final dot with an empty
            // signature.
            return part("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." +
                   part("{\"productId\":\"" + productId + "\",\"orderId\":\"11\",\"orderDetailsId\":\"22\",\"certserialnumber\":\"33\"}") + ".";
        }

        [Fact]
        public void FirstRunWritesTheDemoRecordsAndLaterRunsKeepThem()
        {
            LicenseActivationForm form = Start();
            string installDate = InstallDate();

            // Opening the form for the first time creates GPLS.db in the redirected folder.
            Assert.True(File.Exists(Path.Combine(m_folder, "GPLS.db")));
            Assert.NotNull(installDate);
            Assert.Equal("DEMO", form.OfflineActivationHelper());
            // The value read after the helper ran must equal the first read.
            Assert.Equal(installDate, InstallDate());
        }

        [Fact]
        public void OnlineActivationRefusesEveryCode()
        {
            Start();
            TextBox codeBox = (TextBox)m_form.Controls["grp_txtActivation"].Controls["txt_ActivationCode"];

            // An empty code box produces no alert.
            Assert.Equal("", Click());

            codeBox.Text = Code("999");
            // A code for a product id other than the program's is refused outright.
            Assert.Equal("Invalid Activation Code", Click());

            codeBox.Text = Code(CustomerSettings.ProductID);
            string refused = Click();
            // With the program's own product id, the outcome depends on network access, so either
            // refusal message is accepted. The order id claim 11 is stored in both cases.
            Assert.True(refused == "No internet connection please connect to the internet. " || refused == "Invalid Activation Code", refused);
            Assert.Equal(11L, CustomerSettings.OrderID);
            Assert.False(LicenseActivationForm.IsOnlineActivated);
        }

        [Fact]
        public void OfflineActivationRefusesEveryFileAndDeletesItsCopy()
        {
            Start().rdbtnOfflineActivation.Checked = true;
            // Where a selected licence file is copied to; the test checks that it is gone
            // afterwards.
            string copy = Path.Combine(Application.StartupPath, "Customer.Lic");

            // With no path given, the form asks for a file.
            Assert.Equal("Please select license file", Click());

            m_form.txtBoxLicPath.Text = Path.Combine(m_folder, "Customer.txt");
            Assert.Equal("Invalid license file.", Click());

            m_form.txtBoxLicPath.Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "License", "Customer.Lic");
            // The sample licence file is also refused: its copy is removed, the path box is
            // emptied and the form stays in demo mode.
            Assert.Equal("Invalid license file.", Click());
            Assert.False(File.Exists(copy));
            Assert.Equal("", m_form.txtBoxLicPath.Text);
            Assert.Equal("DEMO", m_form.OfflineActivationHelper());
        }
    }
}
