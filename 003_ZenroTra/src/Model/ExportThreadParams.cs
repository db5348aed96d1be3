using System;
using System.Collections;
using System.Collections.Generic;
using TORTEZA.Writer.SysWriterCommon;

namespace ZenroTra.Model
{
    /// <summary>The kinds of source an export reads.</summary>
    enum Source
    {
        NSF
    }

    /// <summary>The kinds of target an export writes; the name picks the writer in the writer list.</summary>
    enum Target
    {
        PST,
        EXCHANGE,
        MBOX,
        OFFICE365
    }

    /// <summary>The export options as the export screen and its dialogs set them.</summary>
    class FilterOptions
    {
        public bool ISMergePST;
        public bool IsMaintainFoldHierarchy;
        public bool ISSplitPST;
        /// <summary>"MB" or "GB".</summary>
        public string SplitType;
        public decimal Splitlimit;

        public bool MailSelected;
        public bool CalendarSelected;
        public bool ContactSelected;
        public bool JournalSelected;
        public bool TaskSelected;

        public bool AllDocs;
        public bool InetHeader;
        public bool RemoveEncryption;
        public bool HTMLFormatting;
        public bool DockLinks;

        public bool EmailDateFilter;
        public bool CalendarDateFilter;
        public bool TaskDateFilter;
        public bool JournalDateFilter;
        public DateTime EmailFrom;
        public DateTime EmailTo;
        public DateTime CalFrom;
        public DateTime CalTo;
        public DateTime TaskFrom;
        public DateTime TaskTo;
        public DateTime JournalFrom;
        public DateTime JournalTo;

        public bool IsExcludDupContacts;
        public ArrayList DupContactFields;

        public bool SetSMTP;
        public string SMTPFormat;
        public string DomainName;
        public bool AddCSV;
        public string CSVFilePath;

        public bool FolderMapping;
        public Dictionary<string, string> objMapFoldDictionary;
        public bool bIsIncludeFold;
        public List<string> IncludeFolderList;
    }

    /// <summary>Everything one export run gets on its thread.</summary>
    class ExportThreadParams
    {
        public FilterOptions FilterOptions;
        public string SourceFilePath;
        /// <summary>The chosen destination; the run replaces it with the folder it wrote into.</summary>
        public string DestFolderPath;
        public bool m_ISDominoMailBoxSelected;
        public string DominoServerName;
        public string DominoClientPassword;
        public ExchangeUserCredentials m_objExchUsrCredentials;
        public bool m_ISOffice365UserImpersonation;
    }
}
