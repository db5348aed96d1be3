/*
 * Drives the export screen's option dialogs (the four date filters, advanced settings,
 * duplicate-contact fields and the CSV name map), through ExportToPSTPresenter or by clicks on the
 * view, and checks the flags and values the view keeps after OK and Cancel. Each modal dialog is
 * answered from a timer by Answer, because opening it blocks the test until it closes. Two tests
 * then export with the applied options and read the resulting sample.pst back with Aspose to see
 * which folders, items and converted addresses were written. The static
 * UserMappingInfo.CSVDictionary and SysUtil.AlertHook outlive a test, so each test that uses them
 * clears or resets them itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using SysFramework.Tools;
using Xunit;
using ZenroTra.Model;
using ZenroTra.Presenter;
using ZenroTra.View;

namespace Tests
{
    /// <summary>The option dialogs through the presenter, and their effect on an export.</summary>
    public partial class ExportTests
    {
        /// <summary>
        /// Runs p_open, which shows a modal dialog; a timer ticking in the dialog's own message loop
        /// hands it to p_answer, which fills it and presses OK or Cancel.
        /// </summary>
        private static void Answer<T>(Action p_open, Action<T> p_answer) where T : Form
        {
            // An exception thrown inside the Tick handler would escape into the dialog's message
            // loop, so it is kept here and rethrown once the dialog has closed.
            Exception error = null;
            // A WinForms Timer ticks on the UI thread through whatever message loop is running,
            // including the modal loop of ShowDialog inside p_open. Every 20 ms it looks for the
            // dialog.
            using (Timer timer = new Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    // Until a modal, visible form of type T exists, the tick does nothing and the
                    // timer tries again. This also passes over the non-modal ExportToPST view.
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (dialog == null)
                        return;
                    // The timer is stopped first, so that a later tick cannot hand the same dialog
                    // to p_answer a second time while the answer is still running.
                    timer.Stop();
                    // On failure the dialog is closed, so ShowDialog returns, p_open finishes and
                    // the error can be rethrown below instead of the test hanging.
                    try { p_answer(dialog); }
                    catch (Exception ex) { error = ex; dialog.Close(); }
                };
                // The timer must be running before p_open, since p_open does not return until the
                // dialog is gone.
                timer.Start();
                p_open();
            }
            // This runs after the dialog has closed and the timer has been disposed, so the test
            // fails with the answer's own exception.
            if (error != null)
                throw error;
        }

        /// <summary>A click on a screen control, as the mouse gives it (a check box toggles first).</summary>
        private static void Click(Control p_control)
        {
            // OnClick is protected, so it is called by reflection. Invoke dispatches virtually, so
            // CheckBox's override runs: with AutoCheck it toggles Checked before raising Click,
            // unlike setting Checked directly.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p_control, new object[] { EventArgs.Empty });
        }

        private static Control Find(Form p_form, params string[] p_names)
        {
            // Searches nested controls for each name in turn and returns the first hit, so one
            // answer can serve dialogs whose controls are named differently. First throws when no
            // name matches.
            return p_names.SelectMany(n => p_form.Controls.Find(n, true)).First();
        }

        /// <summary>The mails of a PST folder: subject to "sender > recipients".</summary>
        private static Dictionary<string, string> Mails(string p_pst, string p_folder)
        {
            // Only items of class IPM.Note are kept. ToDictionary throws if two of them share a
            // subject, so each mail in a checked folder needs its own subject.
            using (PersonalStorage pst = PersonalStorage.FromFile(p_pst))
                return pst.RootFolder.GetSubFolder(p_folder).GetContents().Where(m => m.MessageClass == "IPM.Note").Select(pst.ExtractMessage)
                    .ToDictionary(m => m.Subject, m => m.SenderEmailAddress + " > " + string.Join(", ", m.Recipients.Select(r => r.EmailAddress)));
        }

        [Fact]
        public void EachDateFilterIsOnWhenAppliedOffWithItsBoxUntickedAndClearedWhenCancelled()
        {
            ExportToPST view = new ExportToPST();
            ExportToPSTPresenter presenter = new ExportToPSTPresenter(view);
            // April 2024 is the range every filter is given, and the one each reopened dialog must
            // show again.
            DateTime from = new DateTime(2024, 4, 1), to = new DateTime(2024, 4, 30);
            // Holds the box state and the two dates the dialog showed when it opened, before the
            // answer changed them.
            object[] seen = null;
            // Records what the dialog opened with, then sets the box and the range and presses the
            // named button.
            Action<Form, bool, string> answer = (dialog, box, button) =>
            {
                CheckBox check = (CheckBox)Find(dialog, "chkBoxIncldDate", "chkIncldDate");
                DateTimePicker dtFrom = (DateTimePicker)Find(dialog, "dtEmailFrom", "dtFrom"), dtTo = (DateTimePicker)Find(dialog, "dtEmailTo", "dtTo");
                seen = new object[] { check.Checked, dtFrom.Value, dtTo.Value };
                check.Checked = box;
                dtFrom.Value = from;
                dtTo.Value = to;
                ((Button)Find(dialog, button)).PerformClick();
            };
            // Each entry holds the presenter call that opens the filter, a reader for the view's
            // flag and its from/to dates, and the radio button that stands for the filter.
            var filters = new (Action open, Func<object[]> state, RadioButton button)[]
            {
                (presenter.SetMailFilter, () => new object[] { view.m_ISEmailFilter, view.EmailFrom, view.EmailTo }, view.rdBtnMailFilters),
                (presenter.SetCalFilter, () => new object[] { view.m_ISCalFilter, view.CalFrom, view.CalTo }, view.rdBtnCalFilters),
                (presenter.SetTaskFilter, () => new object[] { view.m_ISTaskFilter, view.TaskFrom, view.TaskTo }, view.rdBtnTaskFilters),
                (presenter.SetJournalFilter, () => new object[] { view.m_ISJournalFilter, view.JournalFrom, view.JournalTo }, view.rdBtnJournalFilters),
            };
            foreach (var filter in filters)
            {
                // The radio button is ticked before each apply, so the asserts after it show
                // whether the presenter keeps it or clears it.
                filter.button.Checked = true;
                Answer<Form>(filter.open, d => answer(d, true, "btnOK"));
                Assert.Equal(new object[] { true, from, to }, filter.state());
                Assert.True(filter.button.Checked);

                // reopened it shows the range; applied with the box unticked, the filter is off and keeps its dates
                Answer<Form>(filter.open, d => answer(d, false, "btnOK"));
                // The reopened dialog is seeded from the view: box ticked and April 2024.
                Assert.Equal(new object[] { true, from, to }, seen);
                Assert.Equal(new object[] { false, from, to }, filter.state());
                Assert.False(filter.button.Checked);

                filter.button.Checked = true;
                Answer<Form>(filter.open, d => answer(d, true, "btnCancel"));
                Assert.False((bool)seen[0]);
                // Cancel switches the filter off, and both dates fall back to DateTime.MinValue
                // rather than keeping April.
                Assert.Equal(new object[] { false, DateTime.MinValue, DateTime.MinValue }, filter.state());
                Assert.False(filter.button.Checked);
            }
        }

        [Fact]
        public void AdvancedSettingsAndDuplicateContactFieldsFollowThePresentersRules()
        {
            ExportToPST view = new ExportToPST();
            ExportToPSTPresenter presenter = new ExportToPSTPresenter(view);
            // Both boxes are ticked up front, so the dialogs below start from a view in which
            // these options are selected.
            view.chkAdvSettings.Checked = view.chkBoxExcldDupContacts.Checked = true;
            Answer<AdvanceSettings>(presenter.AdvSettings, d =>
            {
                d.chkBoxHTMLFormatting.Checked = d.chkBoxSetSMTP.Checked = d.chkBoxFolderMapping.Checked = d.chkBoxIncldFold.Checked = true;
                d.cmbBoxSMTPFormat.SelectedIndex = 2;
                d.txtBoxDomainName.Text = "corp.example";
                d.dtGridViewFoldMapping.Rows.Add("Projects", "Work");
                d.dtGridVwIncdFold.Rows.Add(" Inbox ");
                d.btnOK.PerformClick();
            });
            Assert.True(view.m_ISAdvSettings && view.m_ISHTMLFormatting && view.m_ISSetSMTP && view.m_ISFolderMapping && view.m_ISIncludeFoldList);
            // No CSV path was given, so the CSV flag stays off, and so does the all-documents
            // flag.
            Assert.False(view.m_ISAddCSV || view.m_ISAllDocs);
            Assert.Equal("FI.lastname@domainname corp.example", view.m_StrSMTPFormat + " " + view.m_StrDomainName);
            Assert.Equal("Work", view.objMapFoldDictionary["Projects"]);
            Assert.Equal(new[] { "Inbox" }, view.m_IncludeFoldList);

            // reopened it shows them; applied with SMTP off, the pattern and the domain are blanked;
            // a CSV file that cannot be read is shown and the other settings are still applied
            string seeded = null;
            List<string> alerts = new List<string>();
            // While the hook is set, the alert for the unreadable CSV is collected instead of
            // opening a blocking message box.
            SysUtil.AlertHook = (title, message) => alerts.Add(message);
            Answer<AdvanceSettings>(presenter.AdvSettings, d =>
            {
                // Reads back the combo item, the domain, the first mapping target and the first
                // included folder, all seeded from the previous apply.
                seeded = d.cmbBoxSMTPFormat.SelectedItem + " " + d.txtBoxDomainName.Text + " " + d.dtGridViewFoldMapping.Rows[0].Cells[1].Value + " " + d.dtGridVwIncdFold.Rows[0].Cells[0].Value;
                d.chkBoxSetSMTP.Checked = false;
                d.txtBoxCSVFilePath.Text = Path.Combine(Path.GetTempPath(), "missing-names.csv");
                d.dtGridVwIncdFold.Rows.Add("Archive");
                d.btnOK.PerformClick();
            });
            // The static hook is cleared before any assertion can fail, so it cannot reach later
            // tests.
            SysUtil.AlertHook = null;
            // Single means exactly one alert, and the message must name the missing file.
            Assert.Contains("missing-names.csv", alerts.Single());
            Assert.Equal(new[] { "Inbox", "Archive" }, view.m_IncludeFoldList);
            Assert.Equal("FI.lastname@domainname corp.example Work Inbox", seeded);
            Assert.False(view.m_ISSetSMTP);
            Assert.Equal("", view.m_StrSMTPFormat + view.m_StrDomainName);
            // The folder map still reaches the export, because advanced settings themselves stayed
            // on.
            Assert.Equal("Work", view.GetFilterOptions().objMapFoldDictionary["Projects"]);

            // cancelled, advanced settings are off, the box unticks and the export takes none of them
            Answer<AdvanceSettings>(presenter.AdvSettings, d => d.btnCancel.PerformClick());
            Assert.False(view.m_ISAdvSettings || view.chkAdvSettings.Checked);
            Assert.Null(view.GetFilterOptions().objMapFoldDictionary);

            // duplicate contacts: applied, the ticked fields are kept; cancelled, they stay; applied with none, off
            Answer<DupContactsFields>(presenter.SetContFilter, d => { d.chkBoxMobileNo.Checked = false; d.chkBoxCompany.Checked = true; d.btnOK.PerformClick(); });
            Assert.Equal(new[] { "FullName", "Email1Address", "CompanyName" }, view.m_objDupContFields.Cast<string>());
            bool mobileSeeded = true;
            Answer<DupContactsFields>(presenter.SetContFilter, d => { mobileSeeded = d.chkBoxMobileNo.Checked; d.btnCancel.PerformClick(); });
            Assert.False(mobileSeeded);
            Assert.True(view.m_ISDupContFields && view.chkBoxExcldDupContacts.Checked);
            Assert.Equal(3, view.GetFilterOptions().DupContactFields.Count);
            // With the last three ticked fields cleared, no field remains, so the option turns off
            // everywhere.
            Answer<DupContactsFields>(presenter.SetContFilter, d => { d.chkBoxFullName.Checked = d.chkBoxMailAddr.Checked = d.chkBoxCompany.Checked = false; d.btnOK.PerformClick(); });
            Assert.False(view.m_ISDupContFields || view.chkBoxExcldDupContacts.Checked || view.GetFilterOptions().IsExcludDupContacts);
        }

        [Fact]
        public void TheCsvNameMapIsReadIntoBothMapsAndTheExportConvertsAddressesThroughIt()
        {
            // The rows cover a name with an "@" part, a row with only an address, two rows with
            // only a name, a full row for a third Ann Lee, and a second Bob Roe row.
            string csv = Path.Combine(m_dir, "names.csv");
            File.WriteAllLines(csv, new[]
            {
                "Notes name,Address,First name,Last name",
                "CN=Bob Roe/O=Org@Org,bob@corp.example,Bob,Roe",
                "CN=Cy Doe/O=Org,cy@corp.example",
                "CN=Ann Lee/O=Org",
                "CN=Ann Lee/O=Sales",
                "CN=Ann Lee/O=Org2,ann@corp.example,Ann,Lee",
                "CN=Bob Roe/O=Org@Org,robert@corp.example,Robert,Roe",
            });
            // The map is static and would otherwise still hold names from an earlier test.
            UserMappingInfo.CSVDictionary.Clear();
            ExportToPST view = new ExportToPST();
            // Ticking the advanced box by a click opens the advanced dialog, with no presenter
            // involved.
            Answer<AdvanceSettings>(() => Click(view.chkAdvSettings), d => { d.txtBoxCSVFilePath.Text = csv; d.btnOK.PerformClick(); });

            Assert.True(view.m_ISAddCSV && view.chkAdvSettings.Checked);
            // The header and the second Bob Roe row add nothing, so five entries remain, and Bob
            // keeps his first address. Cy's missing names become empty strings. The two name-only
            // Ann Lee rows end up with the address and names of the later "O=Org2" row.
            Assert.Equal(new[] { "CN=Bob Roe/O=Org@Org bob@corp.example Bob Roe", "CN=Cy Doe/O=Org cy@corp.example  ", "CN=Ann Lee/O=Org ann@corp.example Ann Lee", "CN=Ann Lee/O=Sales ann@corp.example Ann Lee", "CN=Ann Lee/O=Org2 ann@corp.example Ann Lee" },
                UserMappingInfo.CSVDictionary.Select(u => u.Key + " " + u.Value.UserEmailID + " " + u.Value.FirstName + " " + u.Value.LastName));
            // the screen's own map also gets the name without its "@" part
            Assert.Equal("bob@corp.example", view.CSVDictionary["CN=Bob Roe/O=Org"]);

            // a cleared path drops both maps; the file applied again is read anew
            ExportToPSTPresenter presenter = new ExportToPSTPresenter(view);
            // An empty path turns the CSV option off and empties the static map as well as the
            // screen's.
            Answer<AdvanceSettings>(presenter.AdvSettings, d => { d.txtBoxCSVFilePath.Text = ""; d.btnOK.PerformClick(); });
            Assert.False(view.m_ISAddCSV);
            Assert.Empty(UserMappingInfo.CSVDictionary);
            Answer<AdvanceSettings>(presenter.AdvSettings, d => { d.txtBoxCSVFilePath.Text = csv; d.btnOK.PerformClick(); });
            Assert.Equal("bob@corp.example", view.CSVDictionary["CN=Bob Roe/O=Org"]);
            // Five again: the file read anew gives the same entries as the first read.
            Assert.Equal(5, UserMappingInfo.CSVDictionary.Count);

            // The sender and the two Notes recipients are found in the map. Zed already has an
            // SMTP address and is kept as it is.
            Export(Nsf(m_dir, "Inbox/notes.eml", "From: CN=Ann Lee/O=Org@Org\nTo: CN=Bob Roe/O=Org@Org, CN=Cy Doe/O=Org@Org, Zed <zed@example.com>\nSubject: Notes mail\nDate: Fri, 05 Apr 2024 10:00:00 +0000\n\nHi\n"), view.GetFilterOptions());
            // Cleared straight after the export, before the assertion, so a failure cannot leave
            // the static map filled for later tests.
            UserMappingInfo.CSVDictionary.Clear();
            Assert.Equal("ann@corp.example > bob@corp.example, cy@corp.example, zed@example.com", Mails(Path.Combine(m_dir, "sample", "sample.pst"), "Inbox")["Notes mail"]);
        }

        [Fact]
        public void AnExportWritesOnlyWhatTheAppliedOptionsSelectWithConvertedAddresses()
        {
            ExportToPST view = new ExportToPST();
            // Converts addresses with the first.last pattern in corp.example, maps the Projects
            // folder to Work, and exports only Inbox and Projects.
            Answer<AdvanceSettings>(() => Click(view.chkAdvSettings), d =>
            {
                d.chkBoxSetSMTP.Checked = d.chkBoxFolderMapping.Checked = d.chkBoxIncldFold.Checked = true;
                d.cmbBoxSMTPFormat.SelectedItem = "firstname.lastname@domainname";
                d.txtBoxDomainName.Text = "corp.example";
                d.dtGridViewFoldMapping.Rows.Add("Projects", "Work");
                d.dtGridVwIncdFold.Rows.Add("Inbox");
                d.dtGridVwIncdFold.Rows.Add("Projects");
                d.btnOK.PerformClick();
            });
            // The mail filter keeps April 2024, which drops old.eml, dated April 2023.
            Answer<MailFilters>(() => view.rdBtnMailFilters.PerformClick(), d =>
            {
                d.chkBoxIncldDate.Checked = true;
                d.dtEmailFrom.Value = new DateTime(2024, 4, 1);
                d.dtEmailTo.Value = new DateTime(2024, 4, 30);
                d.btnOK.PerformClick();
            });
            // Ticking the box by a click opens the field dialog; unticking mobile leaves the
            // fields that include FullName and Email1Address (as in the previous test).
            Answer<DupContactsFields>(() => Click(view.chkBoxExcldDupContacts), d => { d.chkBoxMobileNo.Checked = false; d.btnOK.PerformClick(); });

            string nsf = Nsf(m_dir,
                "Inbox/notes.eml", "From: CN=Ann Lee/O=Org@Org\nTo: CN=Bob Roe/O=Org@Org, Zed <zed@example.com>\nSubject: Notes mail\nDate: Fri, 05 Apr 2024 10:00:00 +0000\n\nHi\n",
                "Inbox/old.eml", "From: CN=Ann Lee/O=Org@Org\nSubject: Old mail\nDate: Fri, 05 Apr 2023 10:00:00 +0000\n\nOld\n",
                "Inbox/memo.txt", "Form: Memo\nSubject: Memo\nSentOn: 2024-04-10\nSenderEmailAddress: CN=Dan Poe/O=Org@Org\nTo: CN=Bob Roe/O=Org@Org",
                "Inbox/review-copy.ics", File.ReadAllText(Path.Combine(Sample, "Inbox", "review.ics")),
                "Projects/Q3/ann-lee-2.txt", "Form: Person\nFullName: Ann Lee\nEmail1Address: ann.lee@example.com\nCompanyName: Other Ltd",
                "Projects/Q3/ann-lee-3.txt", "Form: Person\nFullName: Ann Lee\nEmail1Address: ann@other.example",
                "Archive/kept.txt", "Form: Memo\nSubject: Archived\nSentOn: 2024-04-10");
            Export(nsf, view.GetFilterOptions());

            string folder = Path.Combine(m_dir, "sample"), pst = Path.Combine(folder, "sample.pst");
            Dictionary<string, List<string>> contents = Contents(pst);
            // Archive is not in the include list and is left out. Projects/Q3 is written under the
            // mapped name, Work\Q3.
            Assert.Equal(new[] { "Inbox", "Work\\Q3" }, contents.Keys);
            Assert.Equal(new[] { "IPM.Note", "IPM.Note", "IPM.Schedule.Meeting.Request", "IPM.Note" }, contents["Inbox"]);
            // Both Ann Lee contacts are kept: they share FullName but differ in Email1Address, so
            // they are not duplicates under the chosen fields.
            Assert.Equal(new[] { "IPM.Contact", "IPM.Contact", "IPM.Activity", "IPM.Task", "IPM.DistList" }, contents["Work\\Q3"]);
            Assert.Equal(new Dictionary<string, string>
            {
                ["Memo"] = "Dan.Poe@corp.example > Bob.Roe@corp.example",
                ["Notes mail"] = "Ann.Lee@corp.example > Bob.Roe@corp.example, zed@example.com",
                ["Welcome to the project"] = "ann.lee@example.com > bob.roe@example.com",
            }, Mails(pst, "Inbox"));
            // the second review is a duplicate calendar entry: left out and counted
            Assert.Equal(new[] { @"\Inbox,6,4,0,3,1,1,0,0,0", @"\Work\Q3,6,5,0,0,0,0,3,1,1" }, Report(folder));
        }
    }
}
