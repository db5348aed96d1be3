using System;
using System.Windows.Forms;

namespace ZenroTra.View
{
    /// <summary>
    /// Task date filter. ExportToPSTPresenter seeds the check box and the dates before
    /// ShowDialog and reads them back when ISFilterApplied is true.
    /// </summary>
    public partial class TaskFilter : Form
    {
        internal bool ISFilterApplied = false;

        public TaskFilter()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ISFilterApplied = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ISFilterApplied = false;
            this.Close();
        }
    }
}
