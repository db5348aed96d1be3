/*
 * Loads a reader plug-in from the list entry that matches a reader GUID, relays its four events
 * through the manager's own events, and forwards every control call to it. IntializeReader must
 * succeed before StartScan, StopReader, ResumeReader, ReleaseReader or GetLastErrorCode, which all
 * call the plug-in without a null check.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TORTEZA.MailExaminerCommon;

namespace ZenroTra.Model
{
    /// <summary>
    /// Creates the reader plug-in that the reader list (ReaderList.xml beside the program) names for
    /// a reader GUID, runs it and hands on its events.
    /// </summary>
    class MMReaderManager
    {
        public delegate void ItemFound(object p_objItem);
        public delegate void UpdatePercentage(int p_iPercentage);
        public delegate void FolderFound(object p_objFolder);
        public delegate void FolderCompletion(object p_objFolderCompletion);

        public event ItemFound eveItemFound;
        public event UpdatePercentage eveUpdatePercentage;
        public event FolderFound eveFolderFound;
        public event FolderCompletion eveFolderCompletion;

        private Reader m_objReader;

        /// <summary>args[0]: the CreateParam; args[1]: the reader GUID.</summary>
        public bool IntializeReader(object[] args)
        {
            string strExeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The GUID match ignores case. The first Reader element whose ID equals args[1] is
            // used, and if none matches the method returns false before any DLL is loaded.
            XElement objEntry = XDocument.Load(Path.Combine(strExeFolder, "ReaderList.xml")).Root.Elements("Reader")
                .FirstOrDefault(r => string.Equals((string)r.Attribute("ID"), (string)args[1], StringComparison.OrdinalIgnoreCase));
            if (objEntry == null)
                return false;
            // DLL is a file name relative to the program's folder, and the class name is matched
            // with case, since ignoreCase is false.
            m_objReader = (Reader)Assembly.LoadFrom(Path.Combine(strExeFolder, (string)objEntry.Attribute("DLL"))).CreateInstance((string)objEntry.Attribute("Class"), false);
            // The handlers are hooked before Initialize, so events raised during it reach the
            // manager. The ?.Invoke lets the plug-in fire them with no subscriber, and subscribers
            // added later still receive them.
            m_objReader.ItemFound += p_obj => eveItemFound?.Invoke(p_obj);
            m_objReader.UpdatePercentage += p_iPercentage => eveUpdatePercentage?.Invoke(p_iPercentage);
            m_objReader.FolderFound += p_obj => eveFolderFound?.Invoke(p_obj);
            m_objReader.FolderCompletion += p_obj => eveFolderCompletion?.Invoke(p_obj);
            return m_objReader.Initialize((CreateParam)args[0]);
        }

        public bool StartScan(ScanParams p_objScanParams)
        {
            return m_objReader.StartScan(p_objScanParams);
        }

        public void StopReader()
        {
            m_objReader.StopReader();
        }

        public void ResumeReader()
        {
            m_objReader.ResumeReader();
        }

        public void ReleaseReader()
        {
            m_objReader.ReleaseReader();
        }

        public void GetLastErrorCode(out string p_strErrorMsg, out int p_iErrorCode)
        {
            m_objReader.GetLastErrorCode(out p_strErrorMsg, out p_iErrorCode);
        }
    }
}
