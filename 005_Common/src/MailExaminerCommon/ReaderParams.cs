namespace TORTEZA.MailExaminerCommon
{
    /// <summary>How the reader runs: on this machine.</summary>
    public enum Mode
    {
        STANDALONE
    }

    /// <summary>How far the reader scans: every folder and item.</summary>
    public enum ScanType
    {
        DEEP_SCAN
    }

    /// <summary>
    /// What every reader is created with: the source, the folder for the copies it hands on, and
    /// the licence state (a demo reads a limited number of items).
    /// </summary>
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
        public bool m_IsDemoVersion;
        public bool m_IsOfflineActivated;
    }

    /// <summary>
    /// An NSF source: a database file, or a mailbox on a Domino server opened with the client password.
    /// </summary>
    public class NSFCreateParam : CreateParam
    {
        public bool m_IsDominoMailbox;
        public string m_strDominoServerName;
        public string DominoClientPassword { get; set; }

        public NSFCreateParam()
        {
        }

        public NSFCreateParam(bool p_IsDominoMailbox, string p_strDominoServerName, string p_strDominoClientPassword)
        {
            m_IsDominoMailbox = p_IsDominoMailbox;
            m_strDominoServerName = p_strDominoServerName;
            DominoClientPassword = p_strDominoClientPassword;
        }
    }

    /// <summary>Which attachments the reader leaves out.</summary>
    public class AttachFilterOptions
    {
        public bool ExcludeAll;
    }

    /// <summary>What the reader gets: the filters and the Notes names file.</summary>
    public class GetParams
    {
        public AttachFilterOptions AttachFilter;
        public FilterOption ObjectFilter;
        public bool m_IsNamesFileAdded;
        public string m_NamesFilePath;
    }

    /// <summary>One scan of the source.</summary>
    public class ScanParams
    {
        public GetParams m_objGetParams;
        public Mode m_objMode;
        public ScanType m_objScanType;
    }
}
