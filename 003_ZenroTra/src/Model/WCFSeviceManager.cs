using System.Diagnostics;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace ZenroTra.Model
{
    /// <summary>
    /// The writer host process for writers that need a 64-bit process. Manager keeps
    /// m_Use64BitProcess false for PST, so the export never comes here. No host exists beside this
    /// program: the host process is started and stopped as asked, and the writer it would hold is
    /// made and called in this process.
    /// </summary>
    class WCFSeviceManager
    {
        public bool m_Use64BitProcess = false;
        private Process m_objHostProcess;
        private PSTWriter.PSTWriter m_objWriter;

        public void StartWCFService(string p_strExePath)
        {
            m_objHostProcess = Process.Start(p_strExePath);
        }

        public void StopWCFService()
        {
            if (m_objHostProcess != null && !m_objHostProcess.HasExited)
                m_objHostProcess.Kill();
            m_objHostProcess = null;
        }

        public bool CreateWriterObj(string p_strDLLPath, string p_strClassName, object[] args)
        {
            m_objWriter = MMWriterManager.CreateWriter(p_strDLLPath, p_strClassName, args);
            return m_objWriter != null;
        }

        public bool AddFolder(Folder p_objFolder)
        {
            return m_objWriter.AddFolder(p_objFolder);
        }

        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            return m_objWriter.AddItem(p_objFolder, p_objParams);
        }

        public void CloseWriterObj()
        {
            m_objWriter?.Release();
            m_objWriter = null;
        }
    }
}
