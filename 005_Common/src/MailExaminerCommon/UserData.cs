namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// One user of the name map: the SMTP address and the names it is built from.
    /// </summary>
    public class UserData
    {
        public string UserEmailID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
