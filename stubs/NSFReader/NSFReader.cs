// Stand-in for the Lotus Notes NSF reader (Notes/Domino cannot be had here). It reads a zip archive
// named *.nsf that stands in for a Notes database: its folders are Notes folders; a *.eml file is a
// mail, a *.ics file a calendar entry, any other file a Notes document of "Item: value" lines whose
// Form item picks the item kind and whose other items fill the item's members of the same names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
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
            CheckItemType objItemTypes = p_objScanParams.m_objGetParams?.ObjectFilter?.ObjChkItemType;
            string strDatabase = Path.GetFileName(m_objCreateParam.m_strSourcePath);
            // documents outside any folder (at the archive's root) are in no folder and are not read
            var folders = m_objArchive.Entries.Where(e => e.Name != "" && e.FullName.Contains("/"))
                .GroupBy(e => e.FullName.Substring(0, e.FullName.LastIndexOf('/')))
                .OrderBy(g => g.Key, StringComparer.Ordinal).ToList();
            int iTotal = folders.Sum(g => g.Count()), iDone = 0, iPercentage = -1;

            foreach (var folderEntries in folders)
            {
                Folder objFolder = new Folder();
                objFolder.m_objFolderID.m_strFolderID = folderEntries.Key;
                objFolder.m_objFolderID.m_objMailboxId.m_strReaderID = m_objCreateParam.m_strSourcePath;
                objFolder.m_strFolderName = folderEntries.Key.Substring(folderEntries.Key.LastIndexOf('/') + 1);
                objFolder.m_folderPath = "\\" + strDatabase + "\\" + folderEntries.Key.Replace('/', '\\');
                string strFolderPath = objFolder.m_folderPath;
                RaiseFolderFound(objFolder);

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
                        if (objItem != null && IsChosen(objItem, objItemTypes))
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
                    }
                    int iNow = ++iDone * 100 / iTotal;
                    if (iNow != iPercentage)
                        RaiseUpdatePercentage(iPercentage = iNow);
                }
                ClsFolderCompletion objCompletion = new ClsFolderCompletion();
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
                objMail.Subject = objMessage.Subject;
                objMail.SentOn = objMessage.Date.LocalDateTime;
                return objMail;
            }
            if (strExtension == ".ics")
            {
                AppointmentItem objAppointment = new AppointmentItem();
                objAppointment.ICSPath = CopyToTemp(p_objEntry, strExtension);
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
            return objItem;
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

        /// <summary>Sets the field or property of that name, when the item has one of a type a value line can give.</summary>
        private static void SetMember(GenericMessageItem p_objItem, string p_strName, string p_strValue)
        {
            const BindingFlags FLAGS = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            FieldInfo objField = p_objItem.GetType().GetField(p_strName, FLAGS);
            PropertyInfo objProperty = objField == null ? p_objItem.GetType().GetProperty(p_strName, FLAGS) : null;
            Type objType = objField != null ? objField.FieldType : objProperty != null && objProperty.CanWrite ? objProperty.PropertyType : null;
            if (objType == null)
                return;
            Type objValueType = Nullable.GetUnderlyingType(objType) ?? objType;
            object objValue;
            if (objValueType == typeof(List<DistListEntry>))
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
