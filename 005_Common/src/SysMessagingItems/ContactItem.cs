/*
 * Holds one contact as a reader hands it on, marked IPM_CONTACT by its constructor, as either a
 * vCard file path or a flat set of Outlook-style fields. The fields cover names, phone numbers,
 * three postal addresses, three e-mail slots and personal details. Every field is public and
 * starts unset, so strings begin as null and dates as DateTime.MinValue.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A contact: either a vCard file (VCardPath) or the fields below.
    /// </summary>
    public class ContactItem : GenericMessageItem
    {
        /// <summary>
        /// Created along with the item, so GetUniqueID can be called at once; folder id "F1" and
        /// item id "42" give "F1\42".
        /// </summary>
        public ItemID Contact_ID = new ItemID();
        public string VCardPath;

        /// <summary>
        /// The name parts are separate fields, and nothing here builds FullName or FileAs from the
        /// others, so whoever fills the item must set each one.
        /// </summary>
        public string FullName;
        public string Title;
        public string Suffix;
        public string FirstName;
        public string Initials;
        public string MiddleName;
        public string NickName;
        public string LastName;
        public string FileAs;
        public int FileUnderId;

        public string Children;
        public string WebPage;
        public string Location;
        public string OfficeLocation;
        public string AssistantName;
        public string CompanyName;
        public string Department;
        public string ManagerName;
        public string Profession;
        public string JobTitle;

        /// <summary>
        /// Phone numbers are free strings that this class neither checks nor normalises.
        /// </summary>
        public string BusinessTelephoneNumber;
        public string Business2TelephoneNumber;
        public string AssistantTelephoneNumber;
        public string CallbackTelephoneNumber;
        public string CarTelephoneNumber;
        public string CompanyMainTelephoneNumber;
        public string HomeTelephoneNumber;
        public string Home2TelephoneNumber;
        public string MobileTelephoneNumber;
        public string OtherTelephoneNumber;
        public string PagerNumber;
        public string PrimaryTelephoneNumber;
        public string RadioTelephoneNumber;
        public string TelexNumber;
        public string TTYTDDTelephoneNumber;
        public string ISDNNumber;

        /// <summary>
        /// Home, business and other each have a one-line address plus its separate parts, and this
        /// class does not keep the two in step.
        /// </summary>
        public string HomeAddress;
        public string HomeAddressCity;
        public string HomeAddressCountry;
        public string HomeAddressCountryCode;
        public string HomeAddressPostalCode;
        public string HomeAddressPostOfficeBox;
        public string HomeAddressState;
        public string HomeAddressStreet;
        public string BusinessAddress;
        public string BusinessAddressCity;
        public string BusinessAddressCountry;
        public string BusinessAddressPostalCode;
        public string BusinessAddressPostOfficeBox;
        public string BusinessAddressState;
        public string BusinessAddressStreet;
        public string WorkAddressCountryCode;
        public string OtherAddress;
        public string OtherAddressCity;
        public string OtherAddressCountry;
        public string OtherAddressCountryCode;
        public string OtherAddressPostalCode;
        public string OtherAddressPostOfficeBox;
        public string OtherAddressState;
        public string OtherAddressStreet;

        /// <summary>
        /// Each of the three e-mail slots has its own address, type and display name;
        /// FilterOption.DupContactFields may name any of these fields when deciding which contacts
        /// are duplicates.
        /// </summary>
        public string Email1Address;
        public string Email1AddressType;
        public string Email1DisplayName;
        public string Email2Address;
        public string Email2AddressType;
        public string Email2DisplayName;
        public string Email3Address;
        public string Email3AddressType;
        public string Email3DisplayName;
        public string BusinessFaxNumber;
        public string HomeFaxNumber;

        public string ContactAccount;
        public string IMAddress;
        public string InternetFreeBusyAddress;
        public string FTPSite;
        public string BusinessHomePage;
        public string ComputerNetworkName;
        public string CustomerID;
        /// <summary>0 unspecified, 1 female, 2 male.</summary>
        public int Gender;
        public string GovernmentIDNumber;
        public string Hobby;
        public string Language;
        public string OrganizationalIDNumber;
        public string PersonalHomePage;
        public string ReferredBy;
        public string Spouse;

        /// <summary>
        /// Dates have no empty value of their own, so an unset Birthday or Anniversary stays
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Birthday;
        public DateTime Anniversary;
        public string FlagRequest;
        public DateTime CreationTime;
        public DateTime FlagDueBy;
        public DateTime ReminderTime;
        public int Sensitivity;

        public ContactItem()
        {
            // Fixing the kind here lets code branch on m_objIPMClassType without testing the
            // runtime type.
            m_objIPMClassType = IPMClassType.IPM_CONTACT;
        }
    }
}
