/*
 * Keeps the activation details in memory and on disk as key=value lines. The static constructor
 * fills the properties once from CustomerSettings.config when that file exists, and SaveChanges
 * writes them all back, replacing the file. ProductID is not stored there; it is read from
 * App.config on every get.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace ZenroTra.Classes
{
    /// <summary>
    /// The customer's activation details. They persist in CustomerSettings.config beside the licence
    /// records; the product id comes from App.config.
    /// </summary>
    internal static class CustomerSettings
    {
        public static string ActivationCode { get; set; }
        public static string DomainName { get; set; }
        public static string ProductID { get { return ConfigurationManager.AppSettings["ProductID"]; } }
        public static long OrderID { get; set; }
        public static long OrderDetailsID { get; set; }
        public static long Certserialnumber { get; set; }

        private static string SettingsPath { get { return Common.DatabaseFolderPath + "CustomerSettings.config"; } }

        /// <summary>
        /// Runs once, before any member is first used. A missing file leaves the strings null and
        /// the ids 0. A non-numeric id makes Convert.ToInt64 throw, which surfaces as a
        /// TypeInitializationException.
        /// </summary>
        static CustomerSettings()
        {
            if (!File.Exists(SettingsPath))
                return;
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(SettingsPath))
            {
                // Splits only at the first '=', so "ActivationCode=ab=cd" gives the value "ab=cd".
                // Lines without '=' are skipped, and a repeated key keeps its last value.
                string[] parts = line.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                    values[parts[0]] = parts[1];
            }
            string value;
            if (values.TryGetValue("ActivationCode", out value)) ActivationCode = value;
            if (values.TryGetValue("DomainName", out value)) DomainName = value;
            if (values.TryGetValue("OrderID", out value)) OrderID = Convert.ToInt64(value);
            if (values.TryGetValue("OrderDetailsID", out value)) OrderDetailsID = Convert.ToInt64(value);
            if (values.TryGetValue("Certserialnumber", out value)) Certserialnumber = Convert.ToInt64(value);
        }

        public static void SaveChanges()
        {
            List<string> lines = new List<string>();
            // Null strings are left out, so they stay null on the next load; the ids are always
            // written, 0 included.
            if (ActivationCode != null) lines.Add("ActivationCode=" + ActivationCode);
            if (DomainName != null) lines.Add("DomainName=" + DomainName);
            lines.Add("OrderID=" + OrderID);
            lines.Add("OrderDetailsID=" + OrderDetailsID);
            lines.Add("Certserialnumber=" + Certserialnumber);
            File.WriteAllLines(SettingsPath, lines);
        }
    }
}
