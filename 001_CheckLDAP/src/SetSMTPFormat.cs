/*
 * Rewrites address strings, such as canonical names like "CN=Ann Lee/O=Org" or plain addresses,
 * into SMTP addresses or "First Last<address>" display forms. checkLDAPAddress is the entry point.
 * It strips angle brackets and resolves a single valid address against the user dictionary.
 * Otherwise it splits the input on ';' and resolves each entry, either by building an address from
 * a name with SetSMTPAddress or by looking the entry up with getSMTPAddress. Which path runs
 * depends on state fixed by the constructor: a non-null format or domain selects building,
 * otherwise a non-empty dictionary selects lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using log4net;
using System.Collections;
using TORTEZA.MailExaminerCommon;
using System.Text.RegularExpressions;

namespace CheckLDAP
{
    /// <summary>
    /// Has no setters, so the constructor chosen decides whether checkLDAPAddress does anything,
    /// and whether it builds addresses or looks them up.
    /// </summary>
    public class SetSMTPFormat
    {
        #region Variable
        //To store the File stream information  
        public static ILog m_objLogFile = LogManager.GetLogger("SeySMTPFormat" + " class");
        /// <summary>
        /// Compared exactly and case-sensitively against the switch labels in SetSMTPAddress; any
        /// other value yields an empty address.
        /// </summary>
        private string m_strSMTPForamt;
        private string m_strSMTPDomainName;
        /// <summary>
        /// When false, checkLDAPAddress returns its input unchanged.
        /// </summary>
        private bool m_bLDAPCheck;
        private string m_strCSVFilePath;
        /// <summary>
        /// Keys are compared ignoring case, and each value supplies the first name, last name and
        /// address used in the "First Last&lt;address&gt;" form.
        /// </summary>
        private Dictionary<string, UserData> m_objDictionary;
        #endregion Variable
        #region Constructor



        /// <summary>
        /// Constructor
        /// </summary>
        public SetSMTPFormat()
        {
            m_strSMTPForamt = null;
            m_strSMTPDomainName = null;
            m_strCSVFilePath = null;
            m_objDictionary = null;
            // m_bLDAPCheck keeps its default of false here, so an instance built this way passes
            // every address through untouched.
            StringComparer dictionaryComparer = StringComparer.OrdinalIgnoreCase;
            m_objDictionary = new Dictionary<string, UserData>(dictionaryComparer);

        }
        public SetSMTPFormat(Dictionary<string, UserData> p_objDictionary, bool LDAPCheck)
        {
            m_strSMTPForamt = null;
            m_strSMTPDomainName = null;
            m_strCSVFilePath = null;
            m_objDictionary = null;
            m_bLDAPCheck = LDAPCheck;
            StringComparer dictionaryComparer = StringComparer.OrdinalIgnoreCase;
            // Copies the caller's entries into a new case-insensitive dictionary. Two source keys
            // that differ only by case make this constructor throw ArgumentException, and a null
            // source throws ArgumentNullException.
            m_objDictionary = new Dictionary<string, UserData>(p_objDictionary, dictionaryComparer);
        }
        public SetSMTPFormat(string p_SMTPFormat, string p_DomainName, bool LDAPCheck)
        {
            m_strSMTPForamt = null;
            m_strSMTPDomainName = null;
            m_strCSVFilePath = null;
            m_objDictionary = null;
            m_strSMTPForamt = p_SMTPFormat;
            StringComparer dictionaryComparer = StringComparer.OrdinalIgnoreCase;
            // The dictionary stays empty, so with a format or domain given, checkLDAPAddress
            // always takes the SetSMTPAddress path.
            m_objDictionary = new Dictionary<string, UserData>(dictionaryComparer);
            m_strSMTPDomainName = p_DomainName;
            m_bLDAPCheck = LDAPCheck;
        }
        #endregion Constructor

        #region Public method
        /// <summary>
        /// Check the LDAP address
        /// </summary>
        /// <param name="p_emailAddress">Email address</param>
        /// <returns>SMTP address</returns>
        public string checkLDAPAddress(string p_emailAddress)
        {
            string smptAddress = "";
            string[] array_emailAddress = null;
            try
            {
                // Checked before the null test, so with checking off even null is returned as is.
                if (m_bLDAPCheck == false)

                    return p_emailAddress;




                if (string.IsNullOrEmpty(p_emailAddress))
                {
                    return p_emailAddress;
                }

                String f_EmailAddress = p_emailAddress;
                // Trim removes every leading and trailing '<' or '>', not just one of each, and
                // only when both ends carry them.
                if (f_EmailAddress.StartsWith("<") && f_EmailAddress.EndsWith(">"))
                {
                    f_EmailAddress = f_EmailAddress.Trim('<');
                    f_EmailAddress = f_EmailAddress.Trim('>');
                }

                f_EmailAddress = f_EmailAddress.Trim();

                // The whole trimmed string must be one address. Because '/' and '%' are allowed in
                // the local part, a form such as "Ann_Lee/Org%Dom@host" also matches here.
                bool isEmail1 = Regex.IsMatch(f_EmailAddress, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
                if (isEmail1)
                {
                    try
                    {
                        UserData match = m_objDictionary.Values.FirstOrDefault(k => k?.UserEmailID == f_EmailAddress);
                        if (match != null)
                            return match?.FirstName + " " + match?.LastName + "<" + match?.UserEmailID + ">";
                        else
                            return f_EmailAddress;
                    }
                    catch (Exception)
                    {
                        // Reached only if the lookup throws. An address containing '/', '%' and
                        // '@' then falls through to the entry-by-entry parsing below, and anything
                        // else is returned as given.
                        bool isEDD = (f_EmailAddress.Contains("/") && f_EmailAddress.Contains("%") && f_EmailAddress.Contains("@"));
                        if (!isEDD)
                            return f_EmailAddress;
                    }
                }


                // Entries keep their surrounding blanks, so "a; b" gives "a" and " b". Later steps
                // trim where needed.
                array_emailAddress = f_EmailAddress.Split(';');
                if (array_emailAddress != null)
                {
                    foreach (string emailStr in array_emailAddress)
                    {
                        try
                        {
                            // The uppercase copy is used only for the test. The index below is
                            // found case-insensitively in the original entry.
                            if (emailStr.ToUpper().Contains("CN="))
                            {
                                int index = emailStr.IndexOf("CN=", StringComparison.OrdinalIgnoreCase);
                                if (emailStr.Contains("/"))
                                {
                                    int index1 = emailStr.IndexOf("/");
                                    // Takes the text between "CN=" and the first '/', so "CN=Ann
                                    // Lee/O=Org" gives "Ann Lee". If '/' comes before "CN=", the
                                    // length is negative and Substring throws
                                    // ArgumentOutOfRangeException, which the per-entry catch logs.
                                    string CNstr = emailStr.Substring(index + 3, index1 - index - 3);
                                    if (CNstr != "")
                                    {
                                        if (m_strSMTPForamt != null || m_strSMTPDomainName != null)
                                        {
                                            //Set SMTP address
                                            CNstr = SetSMTPAddress(CNstr);

                                            smptAddress = smptAddress + CNstr + ";";

                                        }
                                        else if (m_objDictionary.Count > 0)
                                        {
                                            // Looks up the whole entry, not just the CN text, so
                                            // dictionary keys must be in full canonical form.
                                            if (m_objDictionary.ContainsKey(emailStr))
                                            {
                                                smptAddress = smptAddress + getSMTPAddress(emailStr) + ";";
                                            }
                                            else if (emailStr.Contains("@"))
                                            {
                                                // Drops everything from the last '@' on, so "CN=Ann
                                                // Lee/O=Org@Dom" is looked up as "CN=Ann Lee/O=Org".
                                                string reverseEmailStr = emailStr.Remove(emailStr.LastIndexOf('@'));
                                                if (m_objDictionary.ContainsKey(reverseEmailStr))
                                                {
                                                    smptAddress = smptAddress + getSMTPAddress(reverseEmailStr) + ";";
                                                }
                                                else
                                                {
                                                    // Returns the whole original input, discarding any
                                                    // entries already resolved in this loop.
                                                    return p_emailAddress;
                                                }
                                            }
                                            else
                                            {
                                                return p_emailAddress;
                                            }
                                        }
                                        else
                                        {
                                            return p_emailAddress;
                                        }
                                    }
                                    else
                                    {
                                        // An empty CN keeps the entry as given.
                                        smptAddress = smptAddress + emailStr.Trim() + ";";
                                    }
                                }
                                else
                                    smptAddress = smptAddress + emailStr.Trim() + ";";
                            }
                            else
                            {
                                string strAddress = null;
                                // Records the length so the fallback at the end of this branch can
                                // tell whether this entry appended anything.
                                int iLength = smptAddress.Length;
                                if (m_strSMTPForamt != null || m_strSMTPDomainName != null)
                                {
                                    // An entry without '/' leaves strAddress null, so nothing is
                                    // built and the fallback keeps the entry as given.
                                    if (emailStr.Contains("/"))
                                        strAddress = emailStr.Substring(0, emailStr.IndexOf('/'));

                                    if (!string.IsNullOrEmpty(strAddress))
                                    {
                                        smptAddress = smptAddress + SetSMTPAddress(strAddress) + ";";
                                    }
                                }
                                else if (emailStr.Contains("/"))
                                {
                                    // Rebuilds a canonical key. For example,
                                    // "Ann_Lee/Org%Dom@host" becomes "CN=Ann_Lee/O=Org%Dom@host",
                                    // then "CN=Ann_Lee/O=Org%Dom", then "CN=Ann_Lee/O=Org", and
                                    // finally "CN=Ann Lee/O=Org".
                                    strAddress = "CN=" + emailStr;
                                    strAddress = strAddress.Replace("/", "/O=");

                                    if (strAddress.Contains("@"))
                                    {
                                        strAddress = strAddress.Remove(strAddress.LastIndexOf('@'));
                                    }
                                    if (strAddress.Contains("%"))
                                    {
                                        strAddress = strAddress.Remove(strAddress.LastIndexOf('%'));

                                        strAddress = strAddress.Replace("_", " ");
                                    }

                                    // A miss appends nothing, so the fallback below keeps the
                                    // original entry.
                                    if (m_objDictionary.Count > 0 && m_objDictionary.ContainsKey(strAddress))
                                    {
                                        smptAddress = smptAddress + getSMTPAddress(strAddress) + ";";
                                    }

                                }
                                else if (m_objDictionary.Count > 0 && m_objDictionary.ContainsKey(emailStr))
                                {
                                    smptAddress = smptAddress + getSMTPAddress(emailStr) + ";";
                                }
                                // An entry that resolved to nothing is kept as given.
                                if (smptAddress.Length == iLength)
                                    smptAddress += emailStr.Trim() + ";";
                            }
                        }
                        catch (Exception err)
                        {
                            // A failing entry is logged and contributes nothing, while the loop
                            // goes on with the remaining entries.
                            m_objLogFile.Error("checkLDAPAddress -> " + err.Message);
                            m_objLogFile.Error("Stack Strace :: " + err.StackTrace);
                        }
                    }

                }
                // Every entry ends with ';', so this removes the trailing one, along with any at
                // the start.
                smptAddress = smptAddress.Trim(';');
            }
            catch (Exception err)
            {
                m_objLogFile.Error("checkLDAPAddress -> " + err.Message);
                m_objLogFile.Error("Stack Strace :: " + err.StackTrace);
            }
            // After an exception caught by the outer handler, this returns whatever was built so
            // far, possibly "".
            return smptAddress;
        }
        /// <summary>
        /// Set SMTPAddress
        /// </summary>
        /// <param name="p_emailAddress">Email Address</param>
        /// <returns>SMTP address</returns>
        public string SetSMTPAddress(string p_emailAddress)
        {
            string smtpAddress = "";
            string fi = "";
            string li = "";
            string[] array_EmailAddress;
            try
            {
                // Split() with no arguments splits on whitespace, after the surrounding blanks (as
                // after a "; " separator) are trimmed. A single token containing '_' is
                // split on '_' instead, so "Ann_Lee" gives first "Ann" and last "Lee".
                p_emailAddress = p_emailAddress.Trim();
                array_EmailAddress = p_emailAddress.Split();
                if (array_EmailAddress.Length <= 1 && p_emailAddress.Contains("_"))
                    array_EmailAddress = p_emailAddress.Split('_');
                // Middle tokens are dropped: "Ann Marie Lee" gives first "Ann" and last "Lee".
                fi = array_EmailAddress[0].ToString();
                // A single token serves as both first and last name. A blank input returns the
                // trimmed, empty string before any format is applied.
                if (array_EmailAddress.Length > 1)
                    li = array_EmailAddress[array_EmailAddress.Length - 1].ToString();
                else if (!string.IsNullOrEmpty(fi))
                    li = fi;
                else
                    return p_emailAddress;
            }
            catch (Exception err)
            {
                // If this runs, for example on a null input, fi and li stay "". Formats that index
                // [0] then throw IndexOutOfRangeException to the caller, and the others produce
                // just "@" and the domain.
                m_objLogFile.Error("str_LDAPreplace -> " + err.Message);
                m_objLogFile.Error("Stack Strace :: " + err.StackTrace);
            }

            // A null or unrecognised format matches no case and returns "". The examples below use
            // "Ann Lee" with domain "example.com".
            switch (m_strSMTPForamt)
            {
                case ("firstname@domainname"):
                    smtpAddress = smtpAddress + fi + "@" + m_strSMTPDomainName;

                    break;
                case ("lastname@domainname"):
                    smtpAddress = smtpAddress + li + "@" + m_strSMTPDomainName;

                    break;
                case ("FI.lastname@domainname"):
                    smtpAddress = smtpAddress + fi[0].ToString() + "." + li + "@" + m_strSMTPDomainName;

                    break;
                case ("FIlastname@domainname"):
                    smtpAddress = smtpAddress + fi[0].ToString() + li + "@" + m_strSMTPDomainName;

                    break;
                case ("LI.firstname@domainname"):
                    smtpAddress = smtpAddress + li[0].ToString() + "." + fi + "@" + m_strSMTPDomainName;

                    break;
                case ("firstname.LI@domainname"):
                    smtpAddress = smtpAddress + fi + "." + li[0].ToString() + "@" + m_strSMTPDomainName;

                    break;
                case ("firstnameLI@domainname"):
                    smtpAddress = smtpAddress + fi + li[0].ToString() + "@" + m_strSMTPDomainName;

                    break;
                case ("lastname.FI@domainname"):
                    smtpAddress = smtpAddress + li + "." + fi[0].ToString() + "@" + m_strSMTPDomainName;

                    break;
                case ("firstname.lastname@domainname"):
                    smtpAddress = smtpAddress + fi + "." + li + "@" + m_strSMTPDomainName;
                    break;
                case ("firstnamelastname@domainname"):
                    smtpAddress = smtpAddress + fi + li + "@" + m_strSMTPDomainName;
                    break;
                case ("lastname.firstname@domainname"):
                    smtpAddress = smtpAddress + li + "." + fi + "@" + m_strSMTPDomainName;
                    break;

            }
            return smtpAddress;
        }

        /// <summary>
        /// Set LDAP address as per the Format provided on UI
        /// </summary>
        /// <param name="p_emailAddress"></param>
        /// <returns></returns>
        public string getSMTPAddress(string p_emailAddress)
        {
            //Make sure that email address is prsent in dictionary object
            try
            {
                m_objLogFile.Debug("getSMTPAddress for " + p_emailAddress);
                // Matching ignores case, because of the comparer set in every constructor.
                if (m_objDictionary.ContainsKey(p_emailAddress))
                {
                    // A hit yields "First Last<address>", with no space before '<', in the same
                    // form checkLDAPAddress builds for a single address.
                    m_objLogFile.Debug("getSMTPAddress for found" + p_emailAddress);
                    //If email address is present in dictionary
                    return m_objDictionary[p_emailAddress].FirstName + " " + m_objDictionary[p_emailAddress].LastName + "<" + m_objDictionary[p_emailAddress].UserEmailID + ">";
                }

            }
            catch (Exception err)
            {
                m_objLogFile.Error("getSMTPAddress ->" + err.Message);
                m_objLogFile.Error("Stack Strace :: " + err.StackTrace);
            }
            // On a miss or an exception, the key itself is returned, so the caller appends the
            // entry in its original form.
            return p_emailAddress;
        }

        #endregion Public method
    }

}
