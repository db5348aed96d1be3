using System.IO;
using System.Reflection;

namespace ZenroTra.Classes
{
    /// <summary>The activation mode chosen on the licence screen and the program's folders.</summary>
    internal static class Common
    {
        public static bool OnlineActivation { get; set; }
        public static bool OfflineActivation { get; set; }
        // folder of the program's exe files
        public static string LauncherEXEPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        // folder of the licence records (GPLS.db), ending with a separator
        public static string DatabaseFolderPath = LauncherEXEPath + Path.DirectorySeparatorChar;
    }
}
