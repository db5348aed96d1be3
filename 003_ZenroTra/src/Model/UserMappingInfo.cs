using System.Collections.Generic;

namespace ZenroTra.Model
{
    /// <summary>One user of the CSV name map: the SMTP address and the names.</summary>
    class UserData
    {
        public string UserEmailID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    /// <summary>The CSV name map read from the file chosen in the advanced settings: Notes name to user.</summary>
    static class UserMappingInfo
    {
        public static Dictionary<string, UserData> CSVDictionary = new Dictionary<string, UserData>();
    }
}
