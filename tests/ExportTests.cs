/*
 * Runs whole NSF-to-PST exports from start to finish. Each test zips the sample tree, plus any
 * extra documents, into sample.nsf and exports it into a per-test temporary folder. It then opens
 * the resulting PST with Aspose.Email and reads the per-folder CSV report. Folder contents come
 * back as message classes keyed by a backslash-joined path, so the assertions check order as well
 * as counts. The tests cover hierarchy on and off, merging into one file, splitting by size, the
 * 25-item demo cap, writer failures, and stopping and resuming the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Xunit;
using ZenroTra.Model;

namespace Tests
{
    /// <summary>
    /// Exports through Manager.StartMigration, as the export screen starts it, from a zip-NSF made of
    /// data/NSF (Inbox: a mail and an appointment; Projects/Q3: a contact, a group, a task, a journal entry).
    /// </summary>
    [Collection("PSTWriter")]
    public partial class ExportTests : IDisposable
    {
        /// <summary>
        /// Sample tree copied next to the test binaries; Nsf zips it anew for every test, so no
        /// test sees another test's added documents.
        /// </summary>
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "NSF");
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder. Dispose
        /// removes it recursively, so numbered folders and merged files never carry over between
        /// tests.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));

        public ExportTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>The sample as m_dir/sample.nsf, with more documents given as path, text, path, text...</summary>
        internal static string Nsf(string p_dir, params string[] p_extra)
        {
            // The NSF is a zip archive named sample.nsf. The export therefore derives the folder
            // name "sample", the file name sample.pst and the report prefix "sample.nsf_" from it.
            string path = Path.Combine(p_dir, "sample.nsf");
            // CreateFromDirectory throws if the archive already exists, so Nsf can be called only
            // once per directory.
            ZipFile.CreateFromDirectory(Sample, path);
            // p_extra is read in pairs: an even index holds the entry path inside the archive and
            // the next index holds its text. An odd count throws IndexOutOfRangeException on the
            // last pair. For example, "Calendar/weekly.txt" followed by its text adds one document
            // to a Calendar folder.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Update))
                for (int i = 0; i < p_extra.Length; i += 2)
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(p_extra[i]).Open()))
                        writer.Write(p_extra[i + 1]);
            // The using block closes the archive before the path is returned, so the export reads
            // the added entries.
            return path;
        }

        /// <summary>
        /// Every item type is selected and the hierarchy is kept; tests switch single flags on the
        /// returned object instead of building their own.
        /// </summary>
        private static FilterOptions Options()
        {
            return new FilterOptions { MailSelected = true, CalendarSelected = true, ContactSelected = true, TaskSelected = true, JournalSelected = true, IsMaintainFoldHierarchy = true };
        }

        /// <summary>
        /// Runs synchronously on the calling thread. Passing a manager lets a test attach event
        /// handlers before the run starts.
        /// </summary>
        private ExportThreadParams Export(string p_nsf, FilterOptions p_options, Manager p_manager = null)
        {
            // DestFolderPath starts as the test folder and the export replaces it with the folder
            // it creates, which is why the params object is returned.
            ExportThreadParams data = new ExportThreadParams { SourceFilePath = p_nsf, DestFolderPath = m_dir, FilterOptions = p_options };
            (p_manager ?? new Manager(Source.NSF, Target.PST, true)).StartMigration(data);
            return data;
        }

        /// <summary>Message classes by folder path ("Inbox", "Projects\Q3").</summary>
        private static Dictionary<string, List<string>> Contents(string p_pst)
        {
            Dictionary<string, List<string>> contents = new Dictionary<string, List<string>>();
            // The PST is open only while it is walked, so the returned dictionary holds plain
            // strings after the file is closed.
            using (PersonalStorage pst = PersonalStorage.FromFile(p_pst))
                Walk(pst.RootFolder, "", contents);
            return contents;
        }

        /// <summary>
        /// Depth-first: a folder's own items are recorded before its subfolders are visited, and
        /// the root's path is the empty string.
        /// </summary>
        private static void Walk(FolderInfo p_folder, string p_path, Dictionary<string, List<string>> p_contents)
        {
            // Folders without items get no key. A parent such as Projects, which holds only a
            // subfolder, is therefore absent, and Keys lists only folders with items.
            if (p_folder.ContentCount > 0)
                p_contents[p_path] = p_folder.GetContents().Select(m => m.MessageClass).ToList();
            // Top-level folders take their bare display name and deeper ones are joined with a
            // backslash; Projects then Q3 gives "Projects\Q3".
            foreach (FolderInfo sub in p_folder.GetSubFolders())
                Walk(sub, p_path == "" ? sub.DisplayName : p_path + "\\" + sub.DisplayName, p_contents);
        }

        /// <summary>The rows of the folder report (header left out).</summary>
        private static string[] Report(string p_folder)
        {
            // The folder report is the only sample.nsf_*.csv whose name does not end in
            // _Report.csv. Single throws if there is none or more than one, and Skip(1) drops the
            // header row.
            return File.ReadAllLines(Directory.GetFiles(p_folder, "sample.nsf_*.csv").Single(f => !f.EndsWith("_Report.csv"))).Skip(1).ToArray();
        }

        [Fact]
        public void AnNsfIsExportedToAPstInANewFolderWithItsFolderReport()
        {
            string nsf = Nsf(m_dir);
            ExportThreadParams data = Export(nsf, Options());

            // The first export of sample.nsf lands in a new folder named after the file without
            // its extension.
            string folder = Path.Combine(m_dir, "sample");
            // The export rewrites DestFolderPath to the folder it created; its backslashes are
            // turned into '/' before it is compared with the combined path.
            Assert.Equal(folder, data.DestFolderPath.Replace('\\', '/'));
            Dictionary<string, List<string>> contents = Contents(Path.Combine(folder, "sample.pst"));
            Assert.Equal(new[] { "IPM.Schedule.Meeting.Request", "IPM.Note" }, contents["Inbox"]);
            Assert.Equal(new[] { "IPM.Contact", "IPM.Activity", "IPM.Task", "IPM.DistList" }, contents["Projects\\Q3"]);
            // Each row starts with the folder path, given a leading backslash while the hierarchy
            // is kept. The first three counts behave as items found, items written and items
            // failed, as the demo and failure tests show: Inbox finds 2, writes 2 and fails 0.
            Assert.Equal(new[] { @"\Inbox,2,2,0,1,1,0,0,0,0", @"\Projects\Q3,4,4,0,0,0,0,2,1,1" }, Report(folder));
            // With no failed item, no failure list file is written.
            Assert.Empty(Directory.GetFiles(folder, "*_Report.csv"));

            // A second export of the same NSF finds "sample" already taken and writes to
            // "sample(1)" instead.
            Export(nsf, Options());
            Assert.True(File.Exists(Path.Combine(m_dir, "sample(1)", "sample.pst")));
        }

        [Fact]
        public void RepeatingAppointmentsOfADocumentAndOfAnIcsFileKeepTheirRecurrence()
        {
            // Adds two calendar documents. One is an appointment given by fields, repeating weekly
            // on days 2;4 and ending after 4 occurrences. The other is an ICS event with a weekly
            // RRULE on Monday and Wednesday and COUNT=6.
            string nsf = Nsf(m_dir, "Calendar/weekly.txt", "Form: Appointment\nSubject: Review weekly\nStart: 2024-06-04 10:00\nEnd: 2024-06-04 11:00\nIsRecurring: true\n"
                + "RecurrenceObject.RecurrencePattern: weekly\nRecurrenceObject.WeeklyRecurrence.Interval: 1\nRecurrenceObject.WeeklyRecurrence.WeekDays: 2;4\n"
                + "RecurrenceObject.WeeklyRecurrence.EndAfter: true\nRecurrenceObject.WeeklyRecurrence.Occurrence: 4",
                "Calendar/standup.ics", "BEGIN:VCALENDAR\nBEGIN:VEVENT\nSUMMARY:Standup\nDTSTART:20240603T090000Z\nDTEND:20240603T091500Z\nRRULE:FREQ=WEEKLY;BYDAY=MO,WE;COUNT=6\nEND:VEVENT\nEND:VCALENDAR");

            Export(nsf, Options());
            List<MapiCalendarWeeklyRecurrencePattern> patterns;
            // Ordering by subject puts "Review weekly" before "Standup", which fixes the indices
            // below. IsType fails the test if either item lost its weekly pattern.
            using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(m_dir, "sample", "sample.pst")))
                patterns = pst.RootFolder.GetSubFolder("Calendar").GetContents().Select(m => (MapiCalendar)pst.ExtractMessage(m).ToMapiMessageItem())
                    .OrderBy(c => c.Subject).Select(c => Assert.IsType<MapiCalendarWeeklyRecurrencePattern>(c.Recurrence.RecurrencePattern)).ToList();

            Assert.Equal(MapiCalendarDayOfWeek.Tuesday | MapiCalendarDayOfWeek.Thursday, patterns[0].DayOfWeek);
            Assert.Equal(4u, patterns[0].OccurrenceCount);
            Assert.Equal(MapiCalendarDayOfWeek.Monday | MapiCalendarDayOfWeek.Wednesday, patterns[1].DayOfWeek);
            Assert.Equal(6u, patterns[1].OccurrenceCount);
            // Both sources end after a count and repeat every week: one through the EndAfter and
            // Occurrence fields, the other through COUNT and the default interval.
            Assert.All(patterns, p => Assert.Equal(MapiCalendarRecurrenceEndType.EndAfterNOccurrences, p.EndType));
            Assert.All(patterns, p => Assert.Equal(1u, p.Period));
        }

        [Fact]
        public void MergeModeCreatesMergedExportAndTheNextRunAddsToIt()
        {
            string nsf = Nsf(m_dir);
            FilterOptions options = Options();
            // Merge mode writes MergedExport.pst directly in the destination folder instead of
            // creating a folder per NSF.
            options.ISMergePST = true;
            string pst = Path.Combine(m_dir, "MergedExport.pst");

            Export(nsf, options);
            Assert.Equal(2, Contents(pst)["Inbox"].Count);
            // The second run adds to the same file: Inbox grows from 2 to 4 and Projects\Q3 from 4
            // to 8.
            Export(nsf, options);
            Assert.Equal(4, Contents(pst)["Inbox"].Count);
            Assert.Equal(8, Contents(pst)["Projects\\Q3"].Count);
            // Only the merged file exists, so neither run started a numbered copy.
            Assert.Equal(new[] { "MergedExport.pst" }, Directory.GetFiles(m_dir, "*.pst").Select(Path.GetFileName));
        }

        [Fact]
        public void ASplitLimitStartsASecondFile()
        {
            // The memo body of 1,100,000 characters is larger than the 1 MB split limit set below.
            string nsf = Nsf(m_dir, "Big/large.txt", "Form: Memo\nSubject: Large\nBody: " + new string('x', 1100000));
            FilterOptions options = Options();
            options.ISSplitPST = true;
            options.SplitType = "MB";
            options.Splitlimit = 1;

            Export(nsf, options);
            // The large item fills the first file on its own. Everything written after it goes to
            // sample_1.pst in the same folder, so each file lists only the folders it received
            // items for.
            Assert.Equal(new[] { "Big" }, Contents(Path.Combine(m_dir, "sample", "sample.pst")).Keys);
            Assert.Equal(new[] { "Inbox", "Projects\\Q3" }, Contents(Path.Combine(m_dir, "sample", "sample_1.pst")).Keys);
        }

        [Fact]
        public void WithoutTheHierarchyFoldersAreWrittenUnderTheirOwnNames()
        {
            FilterOptions options = Options();
            options.IsMaintainFoldHierarchy = false;

            Export(Nsf(m_dir), options);
            // Without the hierarchy, Q3 becomes a top-level folder under its own name, and the
            // report rows drop the leading backslash path.
            Assert.Equal(new[] { "Inbox", "Q3" }, Contents(Path.Combine(m_dir, "sample", "sample.pst")).Keys);
            Assert.Equal(new[] { "Inbox,2,2,0,1,1,0,0,0,0", "Q3,4,4,0,0,0,0,2,1,1" }, Report(Path.Combine(m_dir, "sample")));
        }

        [Fact]
        public void TheDemoReadsAtMost25ItemsOfAFolder()
        {
            // Thirty memo documents flattened into the path, text, path, text form that Nsf
            // expects.
            string[] memos = Enumerable.Range(1, 30).SelectMany(i => new[] { "Bulk/memo" + i + ".txt", "Form: Memo\nSubject: Memo " + i }).ToArray();

            Export(Nsf(m_dir, memos), Options());
            // Only 25 of the 30 memos reach the PST.
            Assert.Equal(25, Contents(Path.Combine(m_dir, "sample", "sample.pst"))["Bulk"].Count);
            // The report still counts all 30 found, with 25 written, none failed, and 25 in the
            // fourth count.
            Assert.Equal(@"\Bulk,30,25,0,25,0,0,0,0,0", Report(Path.Combine(m_dir, "sample"))[0]);
        }

        [Fact]
        public void AnItemTheWriterFailsOnIsCountedAndReported()
        {
            // A contact whose vCard path names a file that does not exist, so writing it fails.
            string nsf = Nsf(m_dir, "Projects/Q3/zed.txt", "Form: Person\nFullName: Zed Moe\nVCardPath: " + Path.Combine(m_dir, "missing.vcf"));

            Export(nsf, Options());
            string folder = Path.Combine(m_dir, "sample");
            // Q3 now finds 5 items, writes 4 and fails 1; the remaining counts are the same as
            // without the extra document.
            Assert.Equal(@"\Projects\Q3,5,4,1,0,0,0,2,1,1", Report(folder)[1]);
            // The failure list has its own header and one row per failed item, giving the folder
            // path, the subject and the reason.
            Assert.Equal(new[] { "Folder Path, Subject, Reason", @"\Projects\Q3,Zed Moe,Writing Failed" },
                File.ReadAllLines(Directory.GetFiles(folder, "*_Report.csv").Single()));
        }

        [Fact]
        public void AStoppedExportWaitsUntilItIsResumedAndThenFinishes()
        {
            string nsf = Nsf(m_dir);
            // The test builds its own manager so that handlers can be attached before the run
            // starts.
            Manager manager = new Manager(Source.NSF, Target.PST, true);
            ManualResetEvent stopped = new ManualResetEvent(false);
            int items = 0;
            List<bool> records = new List<bool>();
            // eUpdateCount is raised once per item read, on the export thread.
            manager.eUpdateCount += (count, column, user, seconds) =>
            {
                // Interlocked keeps the count correct between the export thread and the asserting
                // thread. Only the first item stops the reader and signals the test.
                if (Interlocked.Increment(ref items) == 1)
                {
                    manager.StopReader();
                    stopped.Set();
                }
            };
            // One record per exported file, carrying its exported flag.
            manager.eUpdateFileRecord += (path, seconds, size, exported) => records.Add(exported);

            // StartMigration blocks while the reader is stopped, so the run needs its own thread
            // for the test to keep control.
            Thread run = new Thread(() => Export(nsf, Options(), manager));
            run.Start();
            Assert.True(stopped.WaitOne(30000));
            // Still running after half a second shows the export is held, and no second item has
            // been counted.
            Assert.False(run.Join(500));
            Assert.Equal(1, items);

            // After the resume, the remaining 5 items of the sample are read, making 6 in all (2
            // in Inbox, 4 in Projects\Q3), and one file record reports success.
            manager.ResumeReader();
            Assert.True(run.Join(30000));
            Assert.Equal(6, items);
            Assert.Equal(new[] { true }, records);
        }
    }
}
