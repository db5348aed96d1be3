/*
 * Collects the field-name strings for contact entries (name parts, company, office, home and other
 * addresses, phone numbers and display e-mails), followed by the names for distribution lists.
 * Each is an internal static string shared across the assembly. Deriving from CommonPropertyNames2
 * makes the shared names, such as Type and Categories, reachable through this class too.
 */
namespace ContactPropertyNames
{
    class ContactPropertyNames2 : CommonPropertyNames.CommonPropertyNames2
    {
        //Contact Item Properties 
        internal static string FirstNameProperty = "FirstName";
        internal static string MiddleInitialProperty = "MiddleInitial";
        internal static string LastNameProperty = "LastName";
        internal static string AltFullNameProperty = "AltFullName"; //for Contact Type
        internal static string CommentProperty = "Comment";
        internal static string DepartmentProperty = "Department";
        internal static string CompanyNameProperty = "CompanyName";
        internal static string JobTitleProperty = "JobTitle";
        internal static string InternetAddressProperty = "InternetAddress"; //Business Email Address
        internal static string PhoneNumber6Property = "PhoneNumber_6"; //Business Email Address Phone Number
        /// <summary>
        /// The office fields form one address block of city, zip, state, street and country plus
        /// two office phone numbers; the unprefixed and Other blocks below repeat the same five
        /// address parts.
        /// </summary>
        internal static string OfficePhoneNumberProperty = "OfficePhoneNumber";
        internal static string OfficeFaxPhoneNumberProperty = "OfficeFaxPhoneNumber";
        internal static string OfficeCityProperty = "OfficeCity";
        internal static string OfficeZipProperty = "OfficeZip";
        internal static string OfficeStateProperty = "OfficeState";
        internal static string OfficeStreetAddressProperty = "OfficeStreetAddress";
        internal static string OfficeCountryProperty = "OfficeCountry";
        /// <summary>
        /// PhoneNumber differs from PhoneNumber_6 above only by its suffix, so pick the field
        /// carefully when reading or writing phone values.
        /// </summary>
        internal static string PhoneNumberProperty = "PhoneNumber"; //Home Phone Number
        internal static string HomePhoneNumber2Property = "HomePhoneNumber2";
        internal static string HomeFaxPhoneNumberProperty = "HomeFaxPhoneNumber";
        internal static string CityProperty = "City";
        internal static string CountryProperty = "Country";
        internal static string ZipProperty = "Zip";
        internal static string StateProperty = "State";
        internal static string StreetAddressProperty = "StreetAddress";
        internal static string OtherCityProperty = "OtherCity";
        internal static string OtherCountryProperty = "OtherCountry";
        internal static string OtherZipProperty = "OtherZip";
        internal static string OtherStateProperty = "OtherState";
        internal static string OtherStreetAddressProperty = "OtherStreetAddress";
        internal static string MailAddressProperty = "MailAddress";
        /// <summary>
        /// These stored strings use a dsp prefix that does not match the field names, so search for
        /// the string itself when tracing where the data goes.
        /// </summary>
        internal static string DisplayEmail1Property = "dspEmail1"; //Chech PHolder10-126
        internal static string DisplayEmail2Property = "dspEmail2";
        internal static string MiscPhone1Property = "MiscPhone1";
        internal static string MiscPhone2Property = "MiscPhone2";
        internal static string CellPhoneNumberProperty = "CellPhoneNumber";
        internal static string AltZipProperty = "Zip";
        //DistributionList Item Properties
        internal static string GroupProperty = "Group";
        /// <summary>
        /// These four names share one class with the contact names, so a single class covers both
        /// item kinds.
        /// </summary>
        internal static string ListNameProperty = "ListName";
        internal static string DisplayNameProperty = "DisplayName";
        internal static string MembersProperty = "Members";
    }
}
