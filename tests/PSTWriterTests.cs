/*
 * Writes message items straight through ASPOSEWriter and reads the resulting PST back with
 * Aspose.Email to check what each item type keeps. Each test gets a temporary folder. NewWriter
 * hooks the success and failure events into two lists, Add wraps an item in a Folder and a
 * CreateParams, and reading happens only after Release. Mails, appointments with their
 * recurrences, contacts, distribution lists, tasks and journal entries are covered. The tests also
 * cover splitting into a second file at a size limit, inject mode into an existing file, and the
 * failure event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Calendar.Recurrences;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using PSTWriter;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The writer keeps its logger in a static field, so its tests run one at a time.
    /// </summary>
    [CollectionDefinition("PSTWriter", DisableParallelization = true)]
    public class PSTWriterCollection { }

    /// <summary>
    /// Shares the collection defined above with ExportTests, so no two tests that use the writer
    /// run at the same time.
    /// </summary>
    [Collection("PSTWriter")]
    public class PSTWriterTests : IDisposable
    {
        private static readonly string EmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "PSTWriter", "mail.eml");
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "pstwriter-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled by the writer's events in write order. WriteAndReadBack compares the success
        /// count with the number of items it was given.
        /// </summary>
        private readonly List<ItemInfo> m_exported = new List<ItemInfo>();
        private readonly List<ItemInfo> m_failed = new List<ItemInfo>();

        public PSTWriterTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>Creates the writer the way the writer manager does.</summary>
        private ASPOSEWriter NewWriter(Mode p_mode, string p_path, long p_sizeLimit)
        {
            // Most tests pass a size limit of 0 and keep every item in one file; only the split
            // test passes a real limit.
            var writerParams = new CreateWriterParams { p_strPath = p_path, objMode = p_mode, SizeLimit = p_sizeLimit };
            var writer = new ASPOSEWriter(writerParams.objMode, writerParams.p_strPath, writerParams.SizeLimit, writerParams);
            // Each event adds one ItemInfo carrying the folder path, subject, saved file path and
            // error message that the tests read.
            writer.OnExportSuccess += m_exported.Add;
            writer.OnExportFailure += m_failed.Add;
            return writer;
        }

        private bool Add(ASPOSEWriter p_writer, string p_folderPath, GenericMessageItem p_item)
        {
            // The folder path is passed as given, with backslashes between levels; "Projects\Q3"
            // is read back as Projects, then Q3.
            var folder = new Folder { m_folderPath = p_folderPath };
            // Returns AddItem's result: true when the item was written, false when the failure
            // event was raised instead.
            return p_writer.AddItem(folder, new CreateParams { objGenericMsgItem = p_item, TempStorageFolderPath = m_dir });
        }

        /// <summary>Writes the items into one folder of a new file and reads them back as the items they were saved as.</summary>
        private List<IMapiMessageItem> WriteAndReadBack(string p_folderPath, params GenericMessageItem[] p_items)
        {
            string pstPath = Path.Combine(m_dir, "Items.pst");
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, 0);
            foreach (GenericMessageItem item in p_items)
                Assert.True(Add(writer, p_folderPath, item));
            // The file is opened with PersonalStorage only after Release, as every test here does.
            writer.Release();
            // Fails if any item was written without raising a success event.
            Assert.Equal(p_items.Length, m_exported.Count);
            // Items come back in write order, which the tests rely on when they index the list.
            return Messages(pstPath, p_folderPath).Select(m => m.ToMapiMessageItem()).ToList();
        }

        private static Mail FieldMail(string p_subject)
        {
            // A mail built from fields alone, without an EML file.
            return new Mail
            {
                Subject = p_subject,
                To = "bob.roe@example.com",
                SenderEmailAddress = "ann.lee@example.com",
                SenderName = "Ann Lee",
                Body = "Body of " + p_subject,
                SentOn = new DateTime(2024, 4, 2, 9, 30, 0)
            };
        }

        /// <summary>
        /// p_folders is a path of subfolder names from the root. The messages are extracted while
        /// the file is open and returned as MapiMessage objects.
        /// </summary>
        private static List<MapiMessage> Messages(string p_pstPath, params string[] p_folders)
        {
            using (PersonalStorage pst = PersonalStorage.FromFile(p_pstPath))
            {
                FolderInfo folder = pst.RootFolder;
                foreach (string name in p_folders)
                    folder = folder.GetSubFolder(name);
                return folder.GetContents().Select(info => pst.ExtractMessage(info)).ToList();
            }
        }

        [Fact]
        public void MailsFromAnEmlFileAndFromFieldsLandInTheirFolders()
        {
            string pstPath = Path.Combine(m_dir, "Case.pst");
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, 0);

            // "($Inbox)" is stored in the PST folder named Inbox, while the success event keeps
            // the folder path as given.
            Assert.True(Add(writer, "($Inbox)", new Mail { m_strEMLFilePath = EmlPath, Subject = "Quarterly figures" }));
            Assert.True(Add(writer, "Projects\\Q3", FieldMail("Budget")));
            writer.Release();

            MapiMessage fromEml = Assert.Single(Messages(pstPath, "Inbox"));
            Assert.Equal("Quarterly figures", fromEml.Subject);
            // The sender and body come from the EML file itself, while the subject is the one set
            // on the item.
            Assert.Equal("ann.lee@example.com", fromEml.SenderEmailAddress);
            Assert.Contains("first quarter", fromEml.Body);

            MapiMessage fromFields = Assert.Single(Messages(pstPath, "Projects", "Q3"));
            Assert.Equal("Budget", fromFields.Subject);
            Assert.Equal("Body of Budget", fromFields.Body);
            // The To field becomes a single recipient.
            Assert.Equal("bob.roe@example.com", fromFields.Recipients.Single().EmailAddress);

            Assert.Equal(new[] { "($Inbox)", "Projects\\Q3" }, m_exported.Select(i => i.FolderPath));
            // Every item reports the one file it was saved into.
            Assert.All(m_exported, i => Assert.Equal(pstPath, i.SavedFilePath));
            Assert.Empty(m_failed);
        }

        [Fact]
        public void AMailKeepsImportanceAndTimesAndIsStoredAsSent()
        {
            Mail fromFields = FieldMail("Budget");
            fromFields.Importance = 1;
            fromFields.DeferredDeliveryTime = new DateTime(2024, 4, 3, 8, 0, 0);
            // A file with an attachment that the item's own list does not hold.
            string emlPath = Path.Combine(m_dir, "attached.eml");
            // Turns the EML's single text part into a multipart body holding one attachment named
            // figures.txt, so the attachment can only come from the file.
            File.WriteAllText(emlPath, File.ReadAllText(EmlPath).Replace("Content-Type: text/plain; charset=utf-8",
                "Content-Type: multipart/mixed; boundary=b\n\n--b\nContent-Type: text/plain\n\nSee the file.\n--b\n" +
                "Content-Type: text/plain; name=figures.txt\nContent-Disposition: attachment; filename=figures.txt\n\n1,2,3\n--b--"));
            Mail fromFile = new Mail { m_strEMLFilePath = emlPath, Subject = "Quarterly figures", LastModificationTime = new DateTime(2024, 4, 4, 12, 0, 0) };

            List<MapiMessage> stored = WriteAndReadBack("Inbox", fromFields, fromFile).Cast<MapiMessage>().ToList();

            // Importance 1 is read back as a 32-bit value of PR_IMPORTANCE.
            Assert.Equal(1, BitConverter.ToInt32(stored[0].Properties[MapiPropertyTag.PR_IMPORTANCE].Data, 0));
            // The deferred delivery time is stored as a FILETIME, read as a 64-bit value.
            Assert.Equal(fromFields.DeferredDeliveryTime.ToFileTime(), BitConverter.ToInt64(stored[0].Properties[MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME].Data, 0));
            // A mail written from fields is stored as sent, without the unsent flag.
            Assert.False(stored[0].Flags.HasFlag(MapiMessageFlags.MSGFLAG_UNSENT));
            Assert.Equal("figures.txt", stored[1].Attachments.Single().LongFileName);
            // The item's LastModificationTime is written to PR_LAST_MODIFICATION_TIME as a
            // FILETIME.
            Assert.Equal(fromFile.LastModificationTime.ToFileTime(), BitConverter.ToInt64(stored[1].Properties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME].Data, 0));
        }

        [Fact]
        public void ASecondFileStartsWhenTheSizeLimitIsReached()
        {
            // The limit is one byte above an empty PST, so the first mail fits and the second does not.
            string probePath = Path.Combine(m_dir, "probe", "Case.pst");
            Directory.CreateDirectory(Path.GetDirectoryName(probePath));
            // A writer released with no items gives the size of an empty PST.
            NewWriter(Mode.CREATE, probePath, 0).Release();
            long emptySize = new FileInfo(probePath).Length;

            string pstPath = Path.Combine(m_dir, "Case.pst");
            // With a limit of emptySize + 1, the file exceeds the limit after the first mail, so
            // the second mail starts a new file.
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, emptySize + 1);
            Assert.True(Add(writer, "Inbox", FieldMail("First")));
            Assert.True(Add(writer, "Inbox", FieldMail("Second")));
            writer.Release();

            // The next file takes the base name with "_1" added, in the same folder.
            string secondPath = Path.Combine(m_dir, "Case_1.pst");
            // SavedFilePath shows which file each item went to.
            Assert.Equal(new[] { pstPath, secondPath }, m_exported.Select(i => i.SavedFilePath));
            Assert.Equal("First", Messages(pstPath, "Inbox").Single().Subject);
            Assert.Equal("Second", Messages(secondPath, "Inbox").Single().Subject);
        }

        [Fact]
        public void AWriterInInjectModeAddsToTheExistingFile()
        {
            string pstPath = Path.Combine(m_dir, "MergedExport.pst");
            ASPOSEWriter first = NewWriter(Mode.CREATE, pstPath, 0);
            Add(first, "Inbox", FieldMail("First run"));
            first.Release();

            // INJECT opens the file the first writer made and appends to its Inbox. The messages
            // keep write order and no _1 file is started.
            ASPOSEWriter second = NewWriter(Mode.INJECT, pstPath, 0);
            Assert.True(Add(second, "Inbox", FieldMail("Second run")));
            second.Release();

            Assert.Equal(new[] { "First run", "Second run" }, Messages(pstPath, "Inbox").Select(m => m.Subject));
            Assert.False(File.Exists(Path.Combine(m_dir, "MergedExport_1.pst")));
        }

        [Fact]
        public void AMailThatCannotBeWrittenRaisesTheFailureEvent()
        {
            string pstPath = Path.Combine(m_dir, "Case.pst");
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, 0);

            // The EML path does not exist, so AddItem returns false.
            Mail missing = new Mail { m_strEMLFilePath = Path.Combine(m_dir, "missing.eml"), Subject = "Lost" };
            Assert.False(Add(writer, "Inbox", missing));
            writer.Release();

            // Exactly one failure event, carrying "Fail To Export", the item's subject and the
            // folder path as given; nothing is counted as exported.
            ItemInfo failure = Assert.Single(m_failed);
            Assert.Equal("Fail To Export", failure.ErrorMsg);
            Assert.Equal("Lost", failure.Subject);
            Assert.Equal("Inbox", failure.FolderPath);
            Assert.Empty(m_exported);
            // The Inbox folder is still read back, but it holds no message.
            Assert.Empty(Messages(pstPath, "Inbox"));
        }

        [Fact]
        public void AnAppointmentFromAnIcsFileIsKeptAsTheMeetingRequest()
        {
            string icsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "PSTWriter", "meeting.ics");
            // An appointment that has only an ICS path; all its fields come from the file.
            var calendar = Assert.IsType<MapiCalendar>(WriteAndReadBack("Calendar", new AppointmentItem { ICSPath = icsPath }).Single());

            // Coming from an ICS, the message keeps the meeting-request class along with the
            // file's subject, location, UTC start, organizer and attendee.
            Assert.Equal("IPM.Schedule.Meeting.Request", calendar.MessageClass);
            Assert.Equal("Design review", calendar.Subject);
            Assert.Equal("Room 4", calendar.Location);
            Assert.Equal(new DateTime(2024, 6, 10, 9, 0, 0, DateTimeKind.Utc), calendar.StartDate);
            Assert.Equal("ann.lee@example.com", calendar.SenderEmailAddress);
            Assert.Equal("bob.roe@example.com", calendar.Attendees.AppointmentRecipients.Single().EmailAddress);
        }

        private static AppointmentItem FieldAppointment(string p_subject)
        {
            // Shared appointment fields. The To addresses are separated by "; " and are split into
            // attendees by the writer.
            return new AppointmentItem
            {
                Subject = p_subject,
                Location = "Room 4",
                Start = new DateTime(2024, 6, 10, 9, 0, 0),
                End = new DateTime(2024, 6, 10, 10, 0, 0),
                Organizer = "ann.lee@example.com",
                SenderName = "Ann Lee",
                To = "bob.roe@example.com; carl.poe@example.com",
                OptionalAttendees = "dora.day@example.com",
                Body = "Agenda: figures",
                Categories = "Work; Q3",
            };
        }

        [Fact]
        public void AnAppointmentFromItsFieldsKeepsAttendeesBodyCategoriesStatusAndReminder()
        {
            AppointmentItem item = FieldAppointment("Budget meeting");
            // BusyStatus 3 and Sensitivity 2 come back as OutOfOffice and Private.
            item.BusyStatus = 3;
            item.Sensitivity = 2;
            item.ReminderSet = true;
            // ReminderMinutesBeforeStart becomes the ReminderDelta read below.
            item.ReminderMinutesBeforeStart = 15;
            // ResponseStatus is checked below as a named property in the file's text, not through
            // MapiCalendar.
            item.ResponseStatus = 3;
            item.MeetingStatus = 1;
            var calendar = Assert.IsType<MapiCalendar>(WriteAndReadBack("Calendar", item).Single());

            // An appointment written from fields gets IPM.APPOINTMENT, unlike the one read from an
            // ICS.
            Assert.Equal("IPM.APPOINTMENT", calendar.MessageClass);
            Assert.Equal("Budget meeting", calendar.Subject);
            Assert.Equal("Room 4", calendar.Location);
            Assert.Equal("Agenda: figures", calendar.Body);
            // Categories "Work; Q3" are split at ';' and trimmed.
            Assert.Equal(new[] { "Work", "Q3" }, calendar.Categories);
            Assert.Equal(MapiCalendarBusyStatus.OutOfOffice, calendar.BusyStatus);
            Assert.Equal(MapiSensitivity.Private, calendar.Sensitivity);
            Assert.True(calendar.ReminderSet);
            Assert.Equal(15, calendar.ReminderDelta);
            // Start and end, given as local times, are stored as UTC.
            Assert.Equal(item.Start.ToUniversalTime(), calendar.StartDate);
            Assert.Equal(item.End.ToUniversalTime(), calendar.EndDate);
            // Without IsRecurring, no recurrence is written.
            Assert.Null(calendar.Recurrence);
            // To addresses become MAPI_TO, optional attendees MAPI_CC, and the organizer is added
            // last as MAPI_TO.
            Assert.Equal(new[] { "bob.roe@example.com:MAPI_TO", "carl.poe@example.com:MAPI_TO", "dora.day@example.com:MAPI_CC", "ann.lee@example.com:MAPI_TO" },
                calendar.Attendees.AppointmentRecipients.Select(r => r.EmailAddress + ":" + r.RecipientType));
            // The stand-in file keeps a named property as a "Named:<name>=<value>" field of the item's record.
            Assert.Contains("Named:ResponseStatus=3", File.ReadAllText(Path.Combine(m_dir, "Items.pst")).Split('\t', '\n'));
        }

        [Fact]
        public void TheRecurrencePatternsAreWrittenToTheCalendar()
        {
            // Builds each recurring appointment named after its type, with the same recurrence
            // range.
            AppointmentItem Recurring(RecType p_type)
            {
                AppointmentItem item = FieldAppointment(p_type.ToString());
                item.IsRecurring = true;
                item.RecurrenceObject = new RecurrenceInfo { RecurrencePattern = p_type, RecurrenceStartDate = new DateTime(2024, 6, 10), RecurrenceEndDate = new DateTime(2024, 12, 31) };
                return item;
            }
            AppointmentItem daily = Recurring(RecType.daily);
            // Every weekday, with no end.
            daily.RecurrenceObject.DailyRecurrence = new Daily { EveryWeekDay = true, NoEndDate = true };
            AppointmentItem weekly = Recurring(RecType.weekly);
            // Weekdays "1;3;5" every 2 weeks, ending after 10 occurrences.
            weekly.RecurrenceObject.WeeklyRecurrence = new Weekly { WeekDays = "1;3;5", Interval = 2, EndAfter = true, Occurrence = 10 };
            AppointmentItem monthly = Recurring(RecType.monthly);
            // The ryearth subtype with Week_Day "2.4", ending by the range's end date.
            monthly.RecurrenceObject.MonthlyRecurrence = new Monthly { RecSubType = RecSubType.ryearth, Week_Day = "2.4", Interval = 1, EndBy = true };
            AppointmentItem yearly = Recurring(RecType.yearly);
            // The regener subtype on day 10, every 2 years, with no end.
            yearly.RecurrenceObject.YearlyRecurrence = new Yearly { RecSubType = RecSubType.regener, DayOfMonth = 10, Interval = 2, NoEndDate = true };
            AppointmentItem undated = Recurring(RecType.daily);
            // No range at all, so the pattern start has to come from the appointment itself.
            undated.RecurrenceObject.RecurrenceStartDate = undated.RecurrenceObject.RecurrenceEndDate = default(DateTime);
            undated.RecurrenceObject.DailyRecurrence = new Daily { Interval = 1, EndAfter = true, Occurrence = 5 };

            List<MapiCalendarEventRecurrence> recurrences = WriteAndReadBack("Calendar", daily, weekly, monthly, yearly, undated)
                .Cast<MapiCalendar>().Select(c => c.Recurrence).ToList();
            List<MapiCalendarRecurrencePattern> patterns = recurrences.Select(r => r.RecurrencePattern).ToList();

            var dailyPattern = Assert.IsType<MapiCalendarDailyRecurrencePattern>(patterns[0]);
            // A daily every-weekday rule is written as a weekly pattern on the weekdays that never
            // ends, with ClipEnd set to the fixed far date asserted below.
            Assert.Equal(MapiCalendarRecurrencePatternType.Week, dailyPattern.PatternType);
            Assert.Equal(MapiCalendarDayOfWeek.WeekDays, dailyPattern.DayOfWeek);
            Assert.Equal(MapiCalendarRecurrenceEndType.NeverEnd, dailyPattern.EndType);
            Assert.Equal(new DateTime(4500, 8, 31, 23, 59, 0), recurrences[0].ClipEnd);

            var weeklyPattern = Assert.IsType<MapiCalendarWeeklyRecurrencePattern>(patterns[1]);
            Assert.Equal(MapiCalendarDayOfWeek.Monday | MapiCalendarDayOfWeek.Wednesday | MapiCalendarDayOfWeek.Friday, weeklyPattern.DayOfWeek);
            // Interval 2 becomes Period 2 and Occurrence 10 becomes the occurrence count.
            Assert.Equal(2u, weeklyPattern.Period);
            Assert.Equal(10u, weeklyPattern.OccurrenceCount);

            var monthlyPattern = Assert.IsType<MapiCalendarMonthlyNthRecurrencePattern>(patterns[2]);
            // "2.4" comes back as DayPosition.Second and Thursday.
            Assert.Equal(DayPosition.Second, monthlyPattern.Position);
            Assert.Equal(MapiCalendarDayOfWeek.Thursday, monthlyPattern.DayOfWeek);
            Assert.Equal(MapiCalendarRecurrenceEndType.EndAfterDate, monthlyPattern.EndType);
            // EndBy ends on the range end date, carrying the appointment's end time of day, 10:00.
            Assert.Equal(new DateTime(2024, 12, 31, 10, 0, 0), monthlyPattern.EndDate);

            // A yearly rule is stored as a monthly pattern: Period 24 is 2 years times 12 months,
            // and Day is the day of the month, 10.
            var yearlyPattern = Assert.IsType<MapiCalendarMonthlyRecurrencePattern>(patterns[3]);
            Assert.Equal(10u, yearlyPattern.Day);
            Assert.Equal(24u, yearlyPattern.Period);
            // The pattern start is the range start date combined with the appointment's start
            // time.
            Assert.Equal(new DateTime(2024, 6, 10, 9, 0, 0), yearlyPattern.StartDate);

            // With default range dates, the pattern starts at the appointment's own start.
            Assert.Equal(new DateTime(2024, 6, 10, 9, 0, 0), patterns[4].StartDate);
        }

        [Fact]
        public void AContactKeepsNamesPhonesAddressesEmailDatesCategoriesAndPhoto()
        {
            // An attachment flagged as the contact photo rather than a plain file.
            var photo = new TORTEZA.SysMessagingItems.Attachment { AttachmentContactPhoto = true, FileName = "ann.jpg", AsArray = new byte[] { 0xFF, 0xD8, 0xFF } };
            var item = new ContactItem
            {
                FullName = "Ann Lee", FirstName = "Ann", LastName = "Lee", CompanyName = "Acme",
                MobileTelephoneNumber = "+1 555 0100", BusinessAddressCity = "Springfield",
                Email1Address = "ann.lee@example.com", Birthday = new DateTime(1990, 5, 17), Categories = "Friends;Work",
                FlagRequest = "Follow up",
            };
            item.Attachments.Add(photo);
            var contact = Assert.IsType<MapiContact>(WriteAndReadBack("Contacts", item).Single());

            Assert.Equal("IPM.Contact", contact.MessageClass);
            Assert.Equal(new[] { "Ann Lee", "Ann", "Lee" }, new[] { contact.NameInfo.DisplayName, contact.NameInfo.GivenName, contact.NameInfo.Surname });
            Assert.Equal("Acme", contact.ProfessionalInfo.CompanyName);
            Assert.Equal("+1 555 0100", contact.Telephones.MobileTelephoneNumber);
            Assert.Equal("Springfield", contact.PhysicalAddresses.WorkAddress.City);
            Assert.Equal("ann.lee@example.com", contact.ElectronicAddresses.Email1.EmailAddress);
            // Email1 also becomes the default e-mail address.
            Assert.Equal("ann.lee@example.com", contact.ElectronicAddresses.DefaultEmailAddress.EmailAddress);
            Assert.Equal(new DateTime(1990, 5, 17), contact.Events.Birthday);
            Assert.Equal(new[] { "Friends", "Work" }, contact.Categories);
            // A FlagRequest text sets PR_FLAG_STATUS to 2.
            Assert.Equal(2, BitConverter.ToInt32(contact.Properties[MapiPropertyTag.PR_FLAG_STATUS].Data, 0));
            Assert.Equal(photo.AsArray, contact.Photo.Data);
            // The photo format is read back as Jpeg.
            Assert.Equal(MapiContactPhotoImageFormat.Jpeg, contact.Photo.Format);
            // The photo is stored only as the contact photo, not as an attachment.
            Assert.Empty(contact.Attachments);
        }

        [Fact]
        public void ADistributionListKeepsItsMembers()
        {
            var item = new DistListItem { DLName = "Team", Categories = "Work" };
            item.Members.Add(new DistListEntry { Name = "Ann Lee", EmailID = "ann.lee@example.com", Type = "SMTP" });
            // A member with no e-mail address.
            item.Members.Add(new DistListEntry { Name = "No Address" });
            item.Members.Add(new DistListEntry { Name = "Bob Roe", EmailID = "bob.roe@example.com", Type = "SMTP" });
            var list = Assert.IsType<MapiDistributionList>(WriteAndReadBack("Contacts", item).Single());

            Assert.Equal("IPM.DistList", list.MessageClass);
            Assert.Equal("Team", list.DisplayName);
            Assert.Equal(new[] { "Work" }, list.Categories);
            // The member without an address is dropped; the others keep their order, name, address
            // and address type.
            Assert.Equal(new[] { "Ann Lee <ann.lee@example.com> SMTP", "Bob Roe <bob.roe@example.com> SMTP" },
                list.Members.Select(m => m.DisplayName + " <" + m.EmailAddress + "> " + m.AddressType));
        }

        [Fact]
        public void ATaskKeepsDatesStatusOwnerRecipientsAndWeeklyRecurrence()
        {
            var item = new TaskItem
            {
                Subject = "Send figures", Body = "Before the meeting",
                StartDate = new DateTime(2024, 6, 3), DueDate = new DateTime(2024, 6, 7), DateCompleted = new DateTime(2024, 6, 6),
                Status = 1, Complete = true, PercentComplete = 100, Owner = "Ann Lee",
                To = "bob.roe@example.com;carl.poe@example.com", CC = "no address",
                IsRecurring = true, RecurrenceType = 1,
            };
            // ObjectRecurrence holds the range, while RecurrenceType 1 and the Weekly settings
            // give the weekly pattern asserted below.
            item.ObjectRecurrence.RecurrenceStartDate = new DateTime(2024, 6, 3);
            item.ObjectRecurrence.RecurrenceEndDate = new DateTime(2024, 12, 31);
            item.ObjectRecurrence.WeeklyRecurrence = new Weekly { Interval = 1, Occurrence = 20, EndAfter = true };
            // Dates in the year 4500 on a task with no recipients and no recurrence.
            var undated = new TaskItem { Subject = "Some day", Body = "No dates", StartDate = new DateTime(4500, 1, 1), DueDate = new DateTime(4500, 1, 1) };
            List<MapiTask> tasks = WriteAndReadBack("Tasks", item, undated).Cast<MapiTask>().ToList();
            var task = tasks[0];

            Assert.Equal("IPM.Task", task.MessageClass);
            Assert.Equal("Send figures", task.Subject);
            Assert.Equal("Before the meeting", task.Body);
            // Task dates are kept as given, with no UTC conversion, unlike appointment times.
            Assert.Equal(new[] { item.StartDate, item.DueDate, item.DateCompleted }, new[] { task.StartDate, task.DueDate, task.DateCompleted });
            Assert.Equal(MapiTaskStatus.Complete, task.Status);
            Assert.Equal(100, task.PercentComplete);
            Assert.Equal("Ann Lee", task.Users.Owner);
            // Each address in To, split at ';', becomes an attendee whose display name is the part
            // before '@'. The CC text "no address" gives no attendee.
            Assert.Equal(new[] { "bob.roe@example.com:bob.roe", "carl.poe@example.com:carl.poe" }, task.Users.Attendees.Select(a => a.EmailAddress + ":" + a.DisplayName));
            var weekly = Assert.IsType<MapiCalendarWeeklyRecurrencePattern>(task.Recurrence);
            Assert.Equal(MapiCalendarRecurrencePatternType.Week, weekly.PatternType);
            // The range end date is written even though the pattern ends after a count.
            Assert.Equal(new DateTime(2024, 12, 31), weekly.EndDate);
            Assert.Equal(20u, weekly.OccurrenceCount);
            Assert.Equal(MapiCalendarRecurrenceEndType.EndAfterNOccurrences, weekly.EndType);
            // The week starts on Monday.
            Assert.Equal(DayOfWeek.Monday, weekly.WeekStartDay);
            // The far-future dates come back as DateTime.MinValue, meaning no date.
            Assert.Equal(new[] { DateTime.MinValue, DateTime.MinValue }, new[] { tasks[1].StartDate, tasks[1].DueDate });
            // A task assigned to no one is not stored as the assigner's copy.
            Assert.Equal(new[] { 0, 0 }, new[] { (int)tasks[1].History, (int)tasks[1].Users.Ownership });
        }

        [Fact]
        public void AJournalEntryKeepsTimesTypeCompaniesAndTheTextOfItsRtfBody()
        {
            var item = new JournalItem
            {
                Subject = "Call with Acme", Type = "Phone call", Companies = "Acme;Globex", DocPrinted = true,
                Start = new DateTime(2024, 6, 10, 14, 0, 0), Duration = 30,
                RTFBody = @"{\rtf1\ansi Called about the {\b offer}.}",
            };
            // Written to Journal and read back as a MapiJournal.
            var journal = Assert.IsType<MapiJournal>(WriteAndReadBack("Journal", item).Single());

            Assert.Equal("IPM.Activity", journal.MessageClass);
            Assert.Equal("Call with Acme", journal.Subject);
            // Type is stored as the journal description.
            Assert.Equal("Phone call", journal.Description);
            // Companies are split at ';'.
            Assert.Equal(new[] { "Acme", "Globex" }, journal.Companies);
            // DocPrinted comes back as the Printed document status.
            Assert.Equal(MapiJournalDocumentStatus.Printed, journal.DocumentStatus);
            Assert.Equal(item.Start, journal.StartTime);
            // EndTime is Start plus Duration in minutes: 14:00 plus 30 minutes gives 14:30.
            Assert.Equal(item.Start.AddMinutes(30), journal.EndTime);
            // The RTF markup is stripped, leaving plain text; TrimEnd drops trailing whitespace.
            Assert.Equal("Called about the offer.", journal.Body.TrimEnd());
        }

        [Fact]
        public void AMissingIcsFileFallsBackToTheFieldsAndAListWithoutANameIsNotWritten()
        {
            string pstPath = Path.Combine(m_dir, "Case.pst");
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, 0);
            AppointmentItem appointment = FieldAppointment("Budget meeting");
            // The ICS path does not exist, yet AddItem still succeeds by writing the appointment
            // from its fields.
            appointment.ICSPath = Path.Combine(m_dir, "missing.ics");
            Assert.True(Add(writer, "Calendar", appointment));
            var nameless = new DistListItem();
            nameless.Members.Add(new DistListEntry { Name = "Ann Lee", EmailID = "ann.lee@example.com" });
            // A list with no DLName is not written and AddItem returns false, but the writer keeps
            // working afterwards.
            Assert.False(Add(writer, "Contacts", nameless));
            writer.Release();

            var calendar = Assert.IsType<MapiCalendar>(Messages(pstPath, "Calendar").Single().ToMapiMessageItem());
            // The fallback uses the field-based message class, not the meeting-request class.
            Assert.Equal("IPM.APPOINTMENT", calendar.MessageClass);
            Assert.Equal("Budget meeting", calendar.Subject);
            // The Contacts folder is read back but holds nothing.
            Assert.Empty(Messages(pstPath, "Contacts"));
            // Only the nameless list raises the failure event; the appointment that fell back to
            // its fields does not.
            Assert.Equal("Fail To Export", Assert.Single(m_failed).ErrorMsg);
        }
    }
}
