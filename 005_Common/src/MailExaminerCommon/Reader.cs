using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// The base of every reader plug-in: what the reader manager calls, and the events through
    /// which a reader hands on folders, items and its progress.
    /// </summary>
    public abstract class Reader
    {
        public event Action<object> FolderFound;
        public event Action<object> ItemFound;
        public event Action<object> FolderCompletion;
        public event Action<int> UpdatePercentage;

        public abstract bool Initialize(CreateParam p_objCreateParam);
        /// <summary>Reads the whole source; returns true when it was read to the end.</summary>
        public abstract bool StartScan(ScanParams p_objScanParams);
        /// <summary>Pauses the scan before its next item.</summary>
        public abstract void StopReader();
        public abstract void ResumeReader();
        public abstract void ReleaseReader();
        public abstract void GetLastErrorCode(out string p_strErrorMsg, out int p_iErrorCode);

        protected void RaiseFolderFound(object p_objFolder) { FolderFound?.Invoke(p_objFolder); }
        protected void RaiseItemFound(object p_objItem) { ItemFound?.Invoke(p_objItem); }
        protected void RaiseFolderCompletion(object p_objCompletion) { FolderCompletion?.Invoke(p_objCompletion); }
        protected void RaiseUpdatePercentage(int p_iPercentage) { UpdatePercentage?.Invoke(p_iPercentage); }
    }
}
