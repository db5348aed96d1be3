using System.Windows.Forms;
using ZenroTra;

namespace MailMigrationWizard
{
    /// <summary>
    /// The main window: tells whether the program runs as the demo and holds the export screen.
    /// </summary>
    internal partial class MainForm : Form
    {
        public MainForm(bool p_IsDemoVersion)
        {
            InitializeComponent();
            Text = MessageClass.strAppName;
            lblLicenseType.Text = p_IsDemoVersion
                ? "Demo version: the program runs with limited functionality until a licence is activated."
                : "Licensed version.";
            exportToPST.IsDemoVersion = p_IsDemoVersion;
        }
    }
}
