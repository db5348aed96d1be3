/*
 * Lets the user tick the contact fields that decide duplicates and reports the choice through two
 * fields. OK rebuilds the list of field names, one per ticked box in a fixed order, and sets the
 * flag; Cancel clears the flag and leaves the list alone. The caller reads both after the dialog
 * closes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace ZenroTra.View
{
    /// <summary>
    /// Chooses the contact fields that make two contacts duplicates. On OK, m_objArrList holds the
    /// stored field names of the ticked boxes, the names ExportToPSTPresenter compares.
    /// </summary>
    public partial class DupContactsFields : Form
    {
        /// <summary>
        /// Set only by the two buttons, so closing the window from its title bar keeps whatever
        /// value it had before.
        /// </summary>
        internal bool ISFilterApplied = false;
        internal ArrayList m_objArrList = new ArrayList();

        public DupContactsFields()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Clearing first stops a second OK from keeping names of boxes unticked since. With
            // only the three default boxes ticked, the list ends as FullName, Email1Address,
            // MobileTelephoneNumber.
            m_objArrList.Clear();
            if (chkBoxFullName.Checked == true)
                m_objArrList.Add("FullName");
            if (chkBoxMailAddr.Checked == true)
                m_objArrList.Add("Email1Address");
            if (chkBoxMobileNo.Checked == true)
                m_objArrList.Add("MobileTelephoneNumber");
            if (chkBoxJobTitle.Checked == true)
                m_objArrList.Add("JobTitle");
            if (chkBusinessAddr.Checked == true)
                m_objArrList.Add("BusinessAddress");
            if (chkBoxHomePhNo.Checked == true)
                m_objArrList.Add("HomeTelephoneNumber");
            if (chkBoxLocation.Checked == true)
                m_objArrList.Add("Location");
            if (chkBoxCategories.Checked == true)
                m_objArrList.Add("Categories");
            if (chkBoxCompany.Checked == true)
                m_objArrList.Add("CompanyName");
            if (chkBoxBirthDay.Checked == true)
                m_objArrList.Add("Birthday");
            if (chkBoxBussinessFaxNo.Checked == true)
                m_objArrList.Add("BusinessFaxNumber");
            if (chkBoxBussinessPhNo.Checked == true)
                m_objArrList.Add("BusinessTelephoneNumber");
            ISFilterApplied = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The list keeps the names from the last OK, so callers must check this flag before
            // using it.
            ISFilterApplied = false;
            this.Close();
        }
    }
}
