using System;
using System.Collections;
using System.Collections.Generic;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>The item kinds the user chose to export (groups go with contacts).</summary>
    public class CheckItemType
    {
        public bool bCkhMail;
        public bool bCkhCalendar;
        public bool bCkhContact;
        public bool bCkhJournal;
        public bool bCkhTask;
    }

    /// <summary>
    /// The export options as the reader receives them: Notes rendering switches, date ranges,
    /// duplicate contacts, address conversion, folder mapping and selection, item kinds.
    /// </summary>
    public class FilterOption
    {
        public bool bAllDocument;
        public bool bInternetHeader;
        public bool bIsEncryption;
        public bool bIsHTML;
        public bool bIsDockLink;

        public bool bIsEmailFilter;
        public bool bIsCalFilter;
        public bool bIsTaskFilter;
        public bool bIsJournalFilter;
        public DateTime ObjDateMailFrom;
        public DateTime ObjDateMailTo;
        public DateTime ObjDateCalFrom;
        public DateTime ObjDateCalTo;
        public DateTime ObjDateTaskFrom;
        public DateTime ObjDateTaskTo;
        public DateTime ObjJournalFrom;
        public DateTime ObjJournalTo;

        public bool bIsExcludeDupContacts;
        /// <summary>Names of the ContactItem fields that make two contacts the same.</summary>
        public ArrayList DupContactFields;

        public bool bIsSetSMTP;
        public string SMTPFormat;
        public string DomainName;

        public bool bIsAddCSV;
        public string CSVFilePath;
        public Dictionary<string, UserData> CSVDictionary;

        public bool bIsFolderMapping;
        public Dictionary<string, string> objMapFoldDictionary;

        public bool bIsIncludeFolder;
        public List<string> IncludeFoldList;

        public CheckItemType ObjChkItemType;
    }
}
