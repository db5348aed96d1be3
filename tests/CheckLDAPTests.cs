using System.Collections.Generic;
using CheckLDAP;
using TORTEZA.MailExaminerCommon;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds a SetSMTPFormat in one of its modes and compares checkLDAPAddress's output
    /// on Notes-style names, single or joined by ";", with the expected text. The pattern mode
    /// forms first.last@domain, even from names without "CN="/"O=" prefixes and after a blank
    /// following ";". The dictionary mode looks each name up in a map of UserData. Passing false as
    /// the last argument returns the input unchanged.
    /// </summary>
    public class CheckLDAPTests
    {
        [Fact]
        public void PatternModeBuildsTheAddressFromTheCNName()
        {
            var format = new SetSMTPFormat("firstname.lastname@domainname", "domain", true);
            Assert.Equal("Ann.Lee@domain", format.checkLDAPAddress("CN=Ann Lee/O=Org@Org"));
            // Each ";"-separated entry is converted on its own, and the results are joined with
            // ";" in input order.
            Assert.Equal("Ann.Lee@domain;Bob.Roe@domain", format.checkLDAPAddress("CN=Ann Lee/O=Org@Org;CN=Bob Roe/O=Org@Org"));
            // an unresolved entry stays in its place in the list
            Assert.Equal("zed@example.com;Ann.Lee@domain", format.checkLDAPAddress("zed@example.com;CN=Ann Lee/O=Org@Org"));
            Assert.Equal("Ann.Lee@domain;zed@example.com", format.checkLDAPAddress("CN=Ann Lee/O=Org@Org;zed@example.com"));
            // a blank after the separator
            Assert.Equal("Ann.Lee@domain;Bob.Roe@domain", format.checkLDAPAddress("Ann Lee/Org@Org; Bob Roe/Org@Org"));
        }

        [Fact]
        public void DictionaryModeLooksUpTheCNName()
        {
            // The key lacks the trailing "@Org" that the input at 278 carries, so the assertion
            // there holds only if the lookup drops that part before matching.
            var map = new Dictionary<string, UserData>
            {
                ["CN=Ann Lee/O=Org"] = new UserData { UserEmailID = "ann@example.com", FirstName = "Ann", LastName = "Lee" }
            };
            var format = new SetSMTPFormat(map, true);
            // A match comes back as first name, blank, last name, then the address in angle
            // brackets with no blank before it.
            Assert.Equal("Ann Lee<ann@example.com>", format.checkLDAPAddress("CN=Ann Lee/O=Org@Org"));
            // one unmatched entry returns the whole input
            string list = "CN=Ann Lee/O=Org@Org;CN=Bob Roe/O=Org@Org";
            // Ann's entry would match on its own, yet it is not converted here either: the list
            // comes back exactly as given.
            Assert.Equal(list, format.checkLDAPAddress(list));
        }

        [Fact]
        public void CheckingOffReturnsTheInputUntouched()
        {
            var format = new SetSMTPFormat("firstname.lastname@domainname", "domain", false);
            Assert.Equal("CN=Ann Lee/O=Org@Org", format.checkLDAPAddress("CN=Ann Lee/O=Org@Org"));
        }
    }
}
