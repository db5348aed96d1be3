// Stand-in for the Lotus Notes NSF reader (Notes/Domino cannot be had here). It reads a zip archive
// named *.nsf that stands in for a Notes database: its folders are Notes folders; a *.eml file is a
// mail, a *.ics file a calendar entry, any other file a Notes document of "Item: value" lines whose
// Form item picks the item kind and whose other items fill the item's members of the same names.
// It applies what FilterOption asks; the Notes-only rendering switches have nothing to act on here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using CheckLDAP;
using MimeKit;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.NSFReader
{
    public class NSFReader : Reader
    {
        // a demo reads at most this many items of each folder
        public const int DEMO_ITEMS_PER_FOLDER = 25;

        private NSFCreateParam m_objCreateParam;
        private ZipArchive m_objArchive;
        private readonly ManualResetEvent m_objRunEvent = new ManualResetEvent(true);
        private string m_strLastError = "";
        private int m_iLastErrorCode = 0;
        // converts the Notes addresses of what is handed on; null when neither SMTP nor the CSV map is chosen
        private SetSMTPFormat m_objSMTPFormat;

        public override bool Initialize(CreateParam p_objCreateParam)
        {
            m_objCreateParam = p_objCreateParam as NSFCreateParam;
            return m_objCreateParam != null;
        }

        public override bool StartScan(ScanParams p_objScanParams)
        {
            try
            {
                m_objArchive = ZipFile.OpenRead(m_objCreateParam.m_strSourcePath);
            }
            catch (Exception ex)
            {
                // a Domino mailbox that cannot be opened means the server is not reachable
                SetLastError(ex.Message, m_objCreateParam.m_IsDominoMailbox ? ErrorCodes.NetworkNotAvailable : 0);
                return false;
            }
            FilterOption objFilter = p_objScanParams.m_objGetParams?.ObjectFilter;
            CheckItemType objItemTypes = objFilter?.ObjChkItemType;
            // pattern mode only with SMTP chosen (the presenter leaves "" when it is off); else the CSV map
            m_objSMTPFormat = objFilter == null ? null
                : objFilter.bIsSetSMTP ? new SetSMTPFormat(objFilter.SMTPFormat, objFilter.DomainName, true)
                : objFilter.bIsAddCSV && objFilter.CSVDictionary != null ? new SetSMTPFormat(objFilter.CSVDictionary, true) : null;
            HashSet<string> contacts = new HashSet<string>();
            string strDatabase = Path.GetFileName(m_objCreateParam.m_strSourcePath);
            // documents outside any folder (at the archive's root) are in no folder and are not read
            var folders = m_objArchive.Entries.Where(e => e.Name != "" && e.FullName.Contains("/"))
                .GroupBy(e => e.FullName.Substring(0, e.FullName.LastIndexOf('/')))
                .Where(g => IsIncluded(objFilter, g.Key))
                .OrderBy(g => g.Key, StringComparer.Ordinal).ToList();
            int iTotal = folders.Sum(g => g.Count()), iDone = 0, iPercentage = -1;

            foreach (var folderEntries in folders)
            {
                // a mapped folder name is exported under its new name; the folder ID stays the source's
                string strMapped = string.Join("/", folderEntries.Key.Split('/').Select(n => objFilter != null && objFilter.bIsFolderMapping && objFilter.objMapFoldDictionary != null && objFilter.objMapFoldDictionary.ContainsKey(n) ? objFilter.objMapFoldDictionary[n] : n));
                Folder objFolder = new Folder();
                objFolder.m_objFolderID.m_strFolderID = folderEntries.Key;
                objFolder.m_objFolderID.m_objMailboxId.m_strReaderID = m_objCreateParam.m_strSourcePath;
                objFolder.m_strFolderName = strMapped.Substring(strMapped.LastIndexOf('/') + 1);
                objFolder.m_folderPath = "\\" + strDatabase + "\\" + strMapped.Replace('/', '\\');
                string strFolderPath = objFolder.m_folderPath;
                RaiseFolderFound(objFolder);

                ClsFolderCompletion objCompletion = new ClsFolderCompletion();
                HashSet<string> appointments = new HashSet<string>();
                uint uiHandedOn = 0;
                foreach (ZipArchiveEntry objEntry in folderEntries.OrderBy(e => e.Name, StringComparer.Ordinal))
                {
                    // StopReader holds the scan here until ResumeReader
                    m_objRunEvent.WaitOne();
                    if (!m_objCreateParam.m_IsDemoVersion || uiHandedOn < DEMO_ITEMS_PER_FOLDER)
                    {
                        GenericMessageItem objItem = null;
                        try
                        {
                            objItem = ReadItem(objEntry);
                        }
                        catch (Exception)
                        {
                            // a document that cannot be read is not handed on
                        }
                        if (objItem != null && IsChosen(objItem, objItemTypes) && IsInRange(objItem, objFilter)
                            && !IsDuplicate(objItem, objFilter, contacts, appointments, objCompletion))
                        {
                            ItemID objID = IdOf(objItem);
                            objID.m_objFolderID = objFolder.m_objFolderID;
                            objID.m_strItemID = objEntry.Name;
                            objItem.SourceFilePath = m_objCreateParam.m_strSourcePath;
                            objItem.FolderPath = strFolderPath;
                            objItem.Size = objEntry.Length;
                            uiHandedOn++;
                            RaiseItemFound(objItem);
                        }
                        else if (objItem != null)
                            Discard(objItem);
                    }
                    int iNow = ++iDone * 100 / iTotal;
                    if (iNow != iPercentage)
                        RaiseUpdatePercentage(iPercentage = iNow);
                }
                objCompletion.m_objFolderID = objFolder.m_objFolderID;
                objCompletion.m_uiFolderItemsCnt = (uint)folderEntries.Count();
                RaiseFolderCompletion(objCompletion);
            }
            SetLastError(" Download completed successfully.", ErrorCodes.Completed);
            return true;
        }

        public override void StopReader()
        {
            m_objRunEvent.Reset();
            SetLastError("Paused", ErrorCodes.Paused);
        }

        public override void ResumeReader()
        {
            SetLastError("", 0);
            m_objRunEvent.Set();
        }

        public override void ReleaseReader()
        {
            m_objArchive?.Dispose();
            m_objArchive = null;
        }

        public override void GetLastErrorCode(out string p_strErrorMsg, out int p_iErrorCode)
        {
            lock (m_objRunEvent)
            {
                p_strErrorMsg = m_strLastError;
                p_iErrorCode = m_iLastErrorCode;
            }
        }

        private void SetLastError(string p_strErrorMsg, int p_iErrorCode)
        {
            lock (m_objRunEvent)
            {
                m_strLastError = p_strErrorMsg;
                m_iLastErrorCode = p_iErrorCode;
            }
        }

        private static bool IsChosen(GenericMessageItem p_objItem, CheckItemType p_objTypes)
        {
            if (p_objTypes == null)
                return true;
            if (p_objItem is Mail) return p_objTypes.bCkhMail;
            if (p_objItem is AppointmentItem) return p_objTypes.bCkhCalendar;
            if (p_objItem is TaskItem) return p_objTypes.bCkhTask;
            if (p_objItem is JournalItem) return p_objTypes.bCkhJournal;
            return p_objTypes.bCkhContact;
        }

        private static ItemID IdOf(GenericMessageItem p_objItem)
        {
            if (p_objItem is Mail) return ((Mail)p_objItem).m_objMailID;
            if (p_objItem is AppointmentItem) return ((AppointmentItem)p_objItem).Appointment_ID;
            if (p_objItem is ContactItem) return ((ContactItem)p_objItem).Contact_ID;
            if (p_objItem is DistListItem) return ((DistListItem)p_objItem).DistList_ID;
            if (p_objItem is TaskItem) return ((TaskItem)p_objItem).Task_ID;
            return ((JournalItem)p_objItem).Journal_ID;
        }

        /// <summary>The item a document stands for, or null for a form that holds no messaging item.</summary>
        private GenericMessageItem ReadItem(ZipArchiveEntry p_objEntry)
        {
            string strExtension = Path.GetExtension(p_objEntry.Name).ToLowerInvariant();
            if (strExtension == ".eml")
            {
                Mail objMail = new Mail();
                objMail.m_strEMLFilePath = CopyToTemp(p_objEntry, strExtension);
                MimeMessage objMessage = MimeMessage.Load(objMail.m_strEMLFilePath);
                if (m_objSMTPFormat != null)
                {
                    // the copy handed on gets the converted sender and recipients
                    foreach (Header objHeader in objMessage.Headers.Where(h => h.Id == HeaderId.From || h.Id == HeaderId.To || h.Id == HeaderId.Cc || h.Id == HeaderId.Bcc).ToList())
                        objHeader.Value = ConvertAddressList(objHeader.Value);
                    objMessage.WriteTo(objMail.m_strEMLFilePath);
                }
                objMail.Subject = objMessage.Subject;
                objMail.SentOn = objMessage.Date.LocalDateTime;
                return objMail;
            }
            if (strExtension == ".ics")
            {
                AppointmentItem objAppointment = new AppointmentItem();
                objAppointment.ICSPath = CopyToTemp(p_objEntry, strExtension);
                if (m_objSMTPFormat != null)
                    File.WriteAllLines(objAppointment.ICSPath, File.ReadAllLines(objAppointment.ICSPath).Select(ConvertIcsLine));
                foreach (KeyValuePair<string, string> item in ReadItems(File.ReadAllText(objAppointment.ICSPath)))
                {
                    string strName = item.Key.Split(';')[0].ToUpperInvariant();
                    if (strName == "SUMMARY" && objAppointment.Subject == null) objAppointment.Subject = item.Value;
                    else if (strName == "DTSTART" && objAppointment.Start == DateTime.MinValue) objAppointment.Start = IcsDate(item.Value);
                    else if (strName == "DTEND" && objAppointment.End == DateTime.MinValue) objAppointment.End = IcsDate(item.Value);
                }
                return objAppointment;
            }

            string strText;
            using (StreamReader objReader = new StreamReader(p_objEntry.Open()))
                strText = objReader.ReadToEnd();
            List<KeyValuePair<string, string>> items = ReadItems(strText);
            string strForm = items.Where(i => i.Key.Equals("Form", StringComparison.OrdinalIgnoreCase)).Select(i => i.Value).FirstOrDefault();
            GenericMessageItem objItem;
            switch (strForm)
            {
                case "Memo": objItem = new Mail(); break;
                case "Appointment": objItem = new AppointmentItem(); break;
                case "Person": objItem = new ContactItem(); break;
                case "Group": objItem = new DistListItem(); break;
                case "Task": objItem = new TaskItem(); break;
                case "Journal": objItem = new JournalItem(); break;
                default: return null;
            }
            foreach (KeyValuePair<string, string> item in items)
                SetMember(objItem, item.Key, item.Value);
            if (m_objSMTPFormat != null)
                foreach (string strName in new[] { "SenderEmailAddress", "To", "CC", "BCC" })
                {
                    FieldInfo objField = objItem.GetType().GetField(strName);
                    PropertyInfo objProperty = objItem.GetType().GetProperty(strName);
                    string strValue = (string)(objField != null ? objField.GetValue(objItem) : objProperty?.GetValue(objItem, null));
                    if (!string.IsNullOrEmpty(strValue))
                        SetMember(objItem, strName, m_objSMTPFormat.checkLDAPAddress(strValue));
                }
            return objItem;
        }

        /// <summary>Each address of an EML address header ("Name &lt;address&gt;" or the address alone), converted.</summary>
        private string ConvertAddressList(string p_strValue)
        {
            return string.Join(", ", p_strValue.Split(',').Where(a => a.Trim() != "").Select(a =>
            {
                string strAddress = a.Trim(), strName = "";
                int iOpen = strAddress.LastIndexOf('<');
                if (iOpen > 0 && strAddress.EndsWith(">"))
                {
                    strName = strAddress.Substring(0, iOpen).Trim();
                    strAddress = strAddress.Substring(iOpen + 1, strAddress.Length - iOpen - 2);
                }
                string strConverted = m_objSMTPFormat.checkLDAPAddress(strAddress.Trim('"')).Replace(";", ", ");
                return strName == "" || strConverted.Contains("<") || strConverted.Contains(",") ? strConverted : strName + " <" + strConverted + ">";
            }));
        }

        /// <summary>An ICS ORGANIZER or ATTENDEE line with its mailto: address converted.</summary>
        private string ConvertIcsLine(string p_strLine)
        {
            int iMailto = p_strLine.IndexOf("mailto:", StringComparison.OrdinalIgnoreCase);
            if (iMailto < 0 || !(p_strLine.StartsWith("ORGANIZER", StringComparison.OrdinalIgnoreCase) || p_strLine.StartsWith("ATTENDEE", StringComparison.OrdinalIgnoreCase)))
                return p_strLine;
            string strConverted = m_objSMTPFormat.checkLDAPAddress(p_strLine.Substring(iMailto + 7));
            // the CSV map gives "First Last<address>": the line keeps the address
            if (strConverted.Contains("<"))
                strConverted = strConverted.Substring(strConverted.LastIndexOf('<') + 1).TrimEnd('>');
            return p_strLine.Substring(0, iMailto + 7) + strConverted;
        }

        /// <summary>With an include list only the listed folders are read: a folder is listed by its name, its path (Projects/Q3 or Projects\Q3) or a parent's path.</summary>
        private static bool IsIncluded(FilterOption p_objFilter, string p_strFolder)
        {
            if (p_objFilter == null || !p_objFilter.bIsIncludeFolder || p_objFilter.IncludeFoldList == null)
                return true;
            string strName = p_strFolder.Substring(p_strFolder.LastIndexOf('/') + 1);
            return p_objFilter.IncludeFoldList.Select(f => f.Replace('\\', '/').Trim('/')).Any(f => f.Equals(strName, StringComparison.OrdinalIgnoreCase)
                || f.Equals(p_strFolder, StringComparison.OrdinalIgnoreCase) || p_strFolder.StartsWith(f + "/", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A chosen date range keeps the items dated in it (whole days, both ends in): mails by SentOn, calendar entries and journal entries by Start, tasks by StartDate.</summary>
        private static bool IsInRange(GenericMessageItem p_objItem, FilterOption p_objFilter)
        {
            if (p_objFilter == null)
                return true;
            if (p_objItem is Mail && p_objFilter.bIsEmailFilter)
                return InRange(((Mail)p_objItem).SentOn, p_objFilter.ObjDateMailFrom, p_objFilter.ObjDateMailTo);
            if (p_objItem is AppointmentItem && p_objFilter.bIsCalFilter)
                return InRange(((AppointmentItem)p_objItem).Start, p_objFilter.ObjDateCalFrom, p_objFilter.ObjDateCalTo);
            if (p_objItem is TaskItem && p_objFilter.bIsTaskFilter)
                return InRange(((TaskItem)p_objItem).StartDate, p_objFilter.ObjDateTaskFrom, p_objFilter.ObjDateTaskTo);
            if (p_objItem is JournalItem && p_objFilter.bIsJournalFilter)
                return InRange(((JournalItem)p_objItem).Start, p_objFilter.ObjJournalFrom, p_objFilter.ObjJournalTo);
            return true;
        }

        private static bool InRange(DateTime p_dtDate, DateTime p_dtFrom, DateTime p_dtTo)
        {
            return p_dtDate.Date >= p_dtFrom.Date && p_dtDate.Date <= p_dtTo.Date;
        }

        /// <summary>
        /// A contact whose chosen fields all hold the values of an earlier contact's is left out (when asked);
        /// a calendar entry with the subject, start, end and location of an earlier one in its folder is
        /// left out and counted under IPM_APPOINTMENT.
        /// </summary>
        private static bool IsDuplicate(GenericMessageItem p_objItem, FilterOption p_objFilter, HashSet<string> p_contacts, HashSet<string> p_appointments, ClsFolderCompletion p_objCompletion)
        {
            if (p_objItem is ContactItem && p_objFilter != null && p_objFilter.bIsExcludeDupContacts && p_objFilter.DupContactFields != null && p_objFilter.DupContactFields.Count > 0)
                return !p_contacts.Add(string.Join("\u0001", p_objFilter.DupContactFields.Cast<string>().Select(f => Convert.ToString(typeof(ContactItem).GetField(f)?.GetValue(p_objItem), CultureInfo.InvariantCulture))));
            AppointmentItem objAppointment = p_objItem as AppointmentItem;
            if (objAppointment == null || p_appointments.Add(objAppointment.Subject + "\u0001" + objAppointment.Start.Ticks + "\u0001" + objAppointment.End.Ticks + "\u0001" + objAppointment.Location))
                return false;
            string strKey = IPMClassType.IPM_APPOINTMENT.ToString();
            uint uiCount;
            p_objCompletion.FolderDuplicateEntriesCount.TryGetValue(strKey, out uiCount);
            p_objCompletion.FolderDuplicateEntriesCount[strKey] = uiCount + 1;
            return true;
        }

        /// <summary>The temp copy of an item that is not handed on goes (Manager deletes those it gets).</summary>
        private static void Discard(GenericMessageItem p_objItem)
        {
            string strPath = (p_objItem as Mail)?.m_strEMLFilePath ?? (p_objItem as AppointmentItem)?.ICSPath;
            if (strPath != null)
                File.Delete(strPath);
        }

        private string CopyToTemp(ZipArchiveEntry p_objEntry, string p_strExtension)
        {
            string strPath = m_objCreateParam.m_strDestinationPath + "\\" + Guid.NewGuid().ToString("N") + p_strExtension;
            p_objEntry.ExtractToFile(strPath);
            return strPath;
        }

        /// <summary>"Name: value" lines; a line that starts with a blank goes on with the value before it.</summary>
        private static List<KeyValuePair<string, string>> ReadItems(string p_strText)
        {
            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
            foreach (string strLine in p_strText.Replace("\r\n", "\n").Split('\n'))
            {
                if ((strLine.StartsWith(" ") || strLine.StartsWith("\t")) && items.Count > 0)
                {
                    KeyValuePair<string, string> last = items[items.Count - 1];
                    items[items.Count - 1] = new KeyValuePair<string, string>(last.Key, last.Value + "\n" + strLine.Trim());
                }
                else if (strLine.IndexOf(':') > 0)
                    items.Add(new KeyValuePair<string, string>(strLine.Substring(0, strLine.IndexOf(':')).Trim(), strLine.Substring(strLine.IndexOf(':') + 1).Trim()));
            }
            return items;
        }

        /// <summary>
        /// Sets the field or property of that name, when the item has one of a type a value line can give;
        /// a dotted name ("RecurrenceObject.WeeklyRecurrence.Interval") sets a nested member, creating a null object on the way.
        /// </summary>
        private static void SetMember(object p_objItem, string p_strName, string p_strValue)
        {
            const BindingFlags FLAGS = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            int iDot = p_strName.IndexOf('.');
            string strMember = iDot < 0 ? p_strName : p_strName.Substring(0, iDot);
            FieldInfo objField = p_objItem.GetType().GetField(strMember, FLAGS);
            PropertyInfo objProperty = objField == null ? p_objItem.GetType().GetProperty(strMember, FLAGS) : null;
            Type objType = objField != null ? objField.FieldType : objProperty != null && objProperty.CanWrite ? objProperty.PropertyType : null;
            if (objType == null)
                return;
            Type objValueType = Nullable.GetUnderlyingType(objType) ?? objType;
            object objValue;
            if (iDot > 0)
            {
                objValue = (objField != null ? objField.GetValue(p_objItem) : objProperty.GetValue(p_objItem, null)) ?? Activator.CreateInstance(objType);
                SetMember(objValue, p_strName.Substring(iDot + 1), p_strValue);
            }
            else if (objValueType == typeof(List<DistListEntry>))
                objValue = p_strValue.Split(';').Where(m => m.Trim() != "").Select(Member).ToList();
            else if (objValueType == typeof(DateTime))
                objValue = DateTime.Parse(p_strValue, CultureInfo.InvariantCulture);
            else if (objValueType.IsEnum)
                objValue = Enum.Parse(objValueType, p_strValue, true);
            else if (typeof(IConvertible).IsAssignableFrom(objValueType))
                objValue = Convert.ChangeType(p_strValue, objValueType, CultureInfo.InvariantCulture);
            else
                return;
            if (objField != null)
                objField.SetValue(p_objItem, objValue);
            else
                objProperty.SetValue(p_objItem, objValue, null);
        }

        /// <summary>A group member written "Name &lt;address&gt;" or as the address alone.</summary>
        private static DistListEntry Member(string p_strMember)
        {
            DistListEntry objEntry = new DistListEntry();
            string strMember = p_strMember.Trim();
            int iOpen = strMember.IndexOf('<');
            objEntry.EmailID = iOpen < 0 ? strMember : strMember.Substring(iOpen + 1).TrimEnd('>').Trim();
            objEntry.Name = iOpen < 0 ? strMember : strMember.Substring(0, iOpen).Trim().Trim('"');
            objEntry.Type = "SMTP";
            return objEntry;
        }

        /// <summary>An ICS date: 20240402T093000Z (UTC), 20240402T093000 or 20240402.</summary>
        private static DateTime IcsDate(string p_strValue)
        {
            DateTime dtValue = DateTime.ParseExact(p_strValue.TrimEnd('Z'), new[] { "yyyyMMdd'T'HHmmss", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            return p_strValue.EndsWith("Z") ? DateTime.SpecifyKind(dtValue, DateTimeKind.Utc).ToLocalTime() : dtValue;
        }
    }
}
