using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace ZenroTra.Model
{
    /// <summary>
    /// Creates the writer plug-in that the writer list (WriterList.xml beside the program) names for
    /// a target, and hands on its drive-full and failure events.
    /// </summary>
    class MMWriterManager
    {
        public delegate void ExportDriveFull();
        public delegate void ExportFailure(ItemInfo p_objItemInfo);

        public event ExportDriveFull eveExportDriveFull;
        public event ExportFailure eveExportFailure;

        public PSTWriter.PSTWriter m_WriterObj;
        // set when the writer reported a full drive; cleared by Resume
        private bool m_bIsDriveFull = false;

        /// <summary>The class and the DLL (relative to the program's folder) of the writer for a target.</summary>
        public bool GetClassNameFromWriterXMLFile(string p_strTarget, out string p_strClassName, out string p_strDLLPath, string p_strExchangeVersion = "")
        {
            XElement objEntry = XDocument.Load(Path.Combine(ExeFolder(), "WriterList.xml")).Root.Elements("Writer")
                .FirstOrDefault(w => (string)w.Attribute("Target") == p_strTarget && ((string)w.Attribute("ExchangeVersion") ?? "") == p_strExchangeVersion);
            p_strClassName = (string)objEntry?.Attribute("Class");
            p_strDLLPath = (string)objEntry?.Attribute("DLL");
            return objEntry != null;
        }

        /// <summary>Creates the writer for the target from args[0], the writer parameters.</summary>
        public bool GetWriter(object[] args, string p_strTarget, string p_strExchangeVersion)
        {
            string strClassName, strDLLPath;
            if (!GetClassNameFromWriterXMLFile(p_strTarget, out strClassName, out strDLLPath, p_strExchangeVersion))
                return false;
            m_WriterObj = CreateWriter(Path.Combine(ExeFolder(), strDLLPath), strClassName, args);
            m_WriterObj.OnExportFailure += p_objItemInfo => eveExportFailure?.Invoke(p_objItemInfo);
            m_WriterObj.OnExportDriveFull += () =>
            {
                if (!m_bIsDriveFull)
                {
                    m_bIsDriveFull = true;
                    eveExportDriveFull?.Invoke();
                }
            };
            return true;
        }

        /// <summary>A file writer is made from the output path, mode and split size of its CreateWriterParams.</summary>
        internal static PSTWriter.PSTWriter CreateWriter(string p_strDLLPath, string p_strClassName, object[] args)
        {
            CreateWriterParams objParams = args[0] as CreateWriterParams;
            object[] ctorArgs = objParams != null ? new object[] { objParams.objMode, objParams.p_strPath, objParams.SizeLimit, objParams, false } : args;
            Type objType = Assembly.LoadFrom(p_strDLLPath).GetType(p_strClassName, true);
            return (PSTWriter.PSTWriter)Activator.CreateInstance(objType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, ctorArgs, null);
        }

        public void Release()
        {
            m_WriterObj?.Release();
            m_WriterObj = null;
        }

        /// <summary>Goes on after a full drive was freed: the next full drive is reported again.</summary>
        public void Resume()
        {
            m_bIsDriveFull = false;
        }

        private static string ExeFolder()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
    }
}
