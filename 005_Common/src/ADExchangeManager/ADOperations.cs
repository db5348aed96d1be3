using System.DirectoryServices;

namespace TORTEZA.ADExchangeManager
{
    /// <summary>
    /// Looks a mailbox user up in the Active Directory of the logged-on domain.
    /// </summary>
    public class ADOperations
    {
        /// <summary>The name of the Exchange server that holds the user's mailbox ("" when not found).</summary>
        public string getExchServerName(string p_strSamAccountName)
        {
            // msExchHomeServerName is "/o=Org/ou=Site/cn=Configuration/cn=Servers/cn=NAME"
            string strHomeServer = FindProperty(p_strSamAccountName, "msExchHomeServerName");
            return strHomeServer.Substring(strHomeServer.LastIndexOf('=') + 1);
        }

        /// <summary>The user's SMTP address ("" when not found).</summary>
        public string getUserSMTPAddress(string p_strSamAccountName)
        {
            return FindProperty(p_strSamAccountName, "mail");
        }

        private static string FindProperty(string p_strSamAccountName, string p_strProperty)
        {
            using (DirectorySearcher objSearcher = new DirectorySearcher("(&(objectCategory=person)(sAMAccountName=" + p_strSamAccountName + "))"))
            {
                objSearcher.PropertiesToLoad.Add(p_strProperty);
                SearchResult objResult = objSearcher.FindOne();
                if (objResult == null || objResult.Properties[p_strProperty].Count == 0)
                    return "";
                return objResult.Properties[p_strProperty][0].ToString();
            }
        }
    }
}
