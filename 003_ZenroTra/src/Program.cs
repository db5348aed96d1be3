using System;
using System.Windows.Forms;
using log4net.Config;
using MailMigrationWizard;
using ZenroTra.View;

namespace ZenroTra
{
    static class Program
    {
        /// <summary>
        /// Shows the licence activation screen while the licence is not FULL (its constructor writes the
        /// first-run demo records), then the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            XmlConfigurator.Configure();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LicenseActivationForm objLicenseForm = new LicenseActivationForm();
            string strLicenseType = objLicenseForm.OfflineActivationHelper();
            if (strLicenseType != "FULL")
                objLicenseForm.ShowDialog();
            bool bIsDemoVersion = strLicenseType != "FULL" && !LicenseActivationForm.IsOfflineActivated && !LicenseActivationForm.IsOnlineActivated;
            Application.Run(new MainForm(bIsDemoVersion));
        }
    }
}
