// Stand-in for the maker's licence file check, which is not available here. It reads the *.Lic file
// in the program folder as "Name: value" lines; since the maker's signature cannot be checked here,
// a file is never taken as FULL: a demo licence is DEMO, one past its expiry date EXPIRED, any other
// INVALID. Without a licence file the program is the DEMO.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SysLicensGeneration
{
    public enum LicenseStatus
    {
        DEMO,
        EXPIRED,
        FULL,
        EXPIREDNEW,
        INVALID,
        INVALIDNEW,
        UPDATEFAILED,
        FULLNEW
    }

    public static class SysLicenseUtil
    {
        private static string m_productName = string.Empty;

        public static LicenseStatus GetLicenseStatus()
        {
            string licenseFile = Directory.GetFiles(Application.StartupPath, "*.Lic").FirstOrDefault();
            if (licenseFile == null)
                return LicenseStatus.DEMO;

            Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(licenseFile))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            string value;
            m_productName = fields.TryGetValue("Product", out value) ? value : string.Empty;

            if (fields.TryGetValue("Type", out value) && value.Equals("DEMO", StringComparison.OrdinalIgnoreCase))
                return LicenseStatus.DEMO;
            DateTime expires;
            if (fields.TryGetValue("Expires", out value) && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out expires) && expires < DateTime.Now)
                return LicenseStatus.EXPIRED;
            // the maker's signature cannot be verified here, so no file passes as FULL
            return LicenseStatus.INVALID;
        }

        /// <summary>The product named by the licence file last checked.</summary>
        public static string GetProductName()
        {
            return m_productName;
        }
    }
}
