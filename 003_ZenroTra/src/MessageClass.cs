using System.Configuration;
using log4net;

namespace ZenroTra
{
    /// <summary>
    /// Values the whole program shares: the application name shown in messages, the program log
    /// and the Notes names file chosen for an export.
    /// </summary>
    internal static class MessageClass
    {
        public static readonly ILog m_objLogFile = LogManager.GetLogger("ZenroTra");
        public static string strAppName = ConfigurationManager.AppSettings["Product Brand"] + " " + ConfigurationManager.AppSettings["Product Name"];
        public static bool bIsNamesFilePathAdded = false;
        public static string strNamesFilePath = string.Empty;
    }
}
