namespace TORTEZA.Writer
{
    /// <summary>The Exchange server versions the mailbox writers tell apart.</summary>
    public enum ExchangeVer
    {
        Exchange_Server_2003
    }
}

namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>A user name and its password.</summary>
    public class Credentials
    {
        public string UserName { get; private set; }
        public string Password { get; private set; }

        public Credentials(string p_strUserName, string p_strPassword)
        {
            UserName = p_strUserName;
            Password = p_strPassword;
        }
    }

    /// <summary>The mailbox user a mailbox writer writes into.</summary>
    public class GenericUserInfo
    {
    }

    /// <summary>An Exchange mailbox user, the administrator that opens it, and its server.</summary>
    public class ExchangeUserCredentials : GenericUserInfo
    {
        public Credentials UserAdmin;
        public string SamAccountName;
        public string exchServerName;
        public string UserSMTPAdd;
        public ExchangeVer ExchangeVersion;
    }

    /// <summary>How a mailbox writer (Exchange, Office 365) is to be made.</summary>
    public class CreateMailboxWriterParams
    {
        public GenericUserInfo userInfo;
        public string tempPath;
        public bool ISOffice365UserImpersonation;
    }
}
