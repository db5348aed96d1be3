// Stand-in for the Aspose.Email library (MAPI contacts and distribution lists), written from the
// callers in 004_PSTWriter/src/PSTWriter. Only the members that code uses.
//
// Throws NotSupportedException: MapiContact.FromVCard (the writer calls it only for a contact with a
// vCard file, which no reader hands over).
using System;
using System.IO;
using Aspose.Email.Storage.Mapi;

namespace Aspose.Email.Mapi
{
    public enum MapiContactGender { Unspecified = 0, Female = 1, Male = 2 }

    public enum MapiContactPhotoImageFormat { Jpeg, Bmp, Gif, Tiff, Wmf }

    public enum ContactSaveFormat { Msg }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }

        public string DisplayNamePrefix { get; set; }

        public string Generation { get; set; }

        public string GivenName { get; set; }

        public string Initials { get; set; }

        public string MiddleName { get; set; }

        public string Nickname { get; set; }

        public string Surname { get; set; }

        public string FileUnder { get; set; }

        public uint FileUnderID { get; set; }
    }

    public class MapiContactPersonalInfoPropertySet
    {
        internal MapiContactPersonalInfoPropertySet() { }

        public string[] Children { get; set; }

        public string Html { get; set; }

        public string Location { get; set; }

        public string Account { get; set; }

        public string InstantMessagingAddress { get; set; }

        public string FreeBusyLocation { get; set; }

        public string FtpSite { get; set; }

        public string BusinessHomePage { get; set; }

        public string ComputerNetworkName { get; set; }

        public string CustomerId { get; set; }

        public MapiContactGender Gender { get; set; }

        public string GovernmentIdNumber { get; set; }

        public string Hobbies { get; set; }

        public string Language { get; set; }

        public string Notes { get; set; }

        public string OrganizationalIdNumber { get; set; }

        public string PersonalHomePage { get; set; }

        public string ReferredByName { get; set; }

        public string SpouseName { get; set; }
    }

    public class MapiContactProfessionalPropertySet
    {
        internal MapiContactProfessionalPropertySet() { }

        public string OfficeLocation { get; set; }

        public string Assistant { get; set; }

        public string CompanyName { get; set; }

        public string DepartmentName { get; set; }

        public string ManagerName { get; set; }

        public string Profession { get; set; }

        public string Title { get; set; }
    }

    public class MapiContactTelephonePropertySet
    {
        internal MapiContactTelephonePropertySet() { }

        public string BusinessTelephoneNumber { get; set; }

        public string Business2TelephoneNumber { get; set; }

        public string AssistantTelephoneNumber { get; set; }

        public string CallbackTelephoneNumber { get; set; }

        public string CarTelephoneNumber { get; set; }

        public string CompanyMainTelephoneNumber { get; set; }

        public string HomeTelephoneNumber { get; set; }

        public string Home2TelephoneNumber { get; set; }

        public string MobileTelephoneNumber { get; set; }

        public string OtherTelephoneNumber { get; set; }

        public string PagerTelephoneNumber { get; set; }

        public string PrimaryTelephoneNumber { get; set; }

        public string RadioTelephoneNumber { get; set; }

        public string TelexNumber { get; set; }

        public string TtyTddPhoneNumber { get; set; }

        public string IsdnNumber { get; set; }
    }

    public class MapiContactPhysicalAddress
    {
        internal MapiContactPhysicalAddress() { }

        public string Address { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string PostalCode { get; set; }

        public string PostOfficeBox { get; set; }

        public string StateOrProvince { get; set; }

        public string Street { get; set; }
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        internal MapiContactPhysicalAddressPropertySet() { }

        public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();

        public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();

        public MapiContactPhysicalAddress OtherAddress { get; } = new MapiContactPhysicalAddress();
    }

    /// <summary>An e-mail address or a fax number of a contact, or a task's assigner.</summary>
    public class MapiContactElectronicAddress
    {
        internal MapiContactElectronicAddress() { }

        public string EmailAddress { get; set; }

        public string AddressType { get; set; }

        public string DisplayName { get; set; }

        public string OriginalDisplayName { get; set; }

        public string FaxNumber { get; set; }
    }

    public class MapiContactElectronicAddressPropertySet
    {
        internal MapiContactElectronicAddressPropertySet() { }

        public MapiContactElectronicAddress Email1 { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress Email2 { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress Email3 { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress DefaultEmailAddress { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress BusinessFax { get; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress HomeFax { get; } = new MapiContactElectronicAddress();
    }

    public class MapiContactEventPropertySet
    {
        internal MapiContactEventPropertySet() { }

        public DateTime Birthday { get; set; }

        public DateTime WeddingAnniversary { get; set; }
    }

    public class MapiContactPhoto
    {
        private MapiContactPhoto() { }

        public MapiContactPhoto(byte[] data, MapiContactPhotoImageFormat format)
        {
            Data = data;
            Format = format;
        }

        public byte[] Data { get; private set; }

        public MapiContactPhotoImageFormat Format { get; private set; }
    }

    public class MapiContact : MapiMessageItemBase
    {
        public MapiContact()
        {
            MessageClass = "IPM.Contact";
        }

        public MapiContact(string name, string email) : this()
        {
            NameInfo.DisplayName = Subject = name;
            ElectronicAddresses.Email1.EmailAddress = email;
        }

        public static MapiContact FromVCard(string path)
        {
            // Aspose.Email reads the vCard file at the path into a new contact; this stub throws
            // on every call, before the path is looked at.
            throw new NotSupportedException("Reading a vCard file is not supported by this stand-in.");
        }

        public MapiContactNamePropertySet NameInfo { get; set; } = new MapiContactNamePropertySet();

        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();

        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();

        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();

        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();

        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();

        public MapiContactEventPropertySet Events { get; } = new MapiContactEventPropertySet();

        public MapiContactPhoto Photo { get; set; }

        /// <summary>Writes the contact as one record of the stand-in's file format (MapiMessage.Load reads it).</summary>
        public void Save(Stream stream, ContactSaveFormat format)
        {
            // The format argument is ignored: for ContactSaveFormat.Msg Aspose.Email writes an
            // Outlook MSG file, while this stub writes its own record whatever format is passed.
            ItemRecord.Save(this, stream);
        }
    }

    public enum MapiDistributionListEntryIdType { Contact = 1 }

    public class MapiDistributionListMember
    {
        private MapiDistributionListMember() { }

        public MapiDistributionListMember(string displayName, string emailAddress)
        {
            DisplayName = displayName;
            EmailAddress = emailAddress;
        }

        public string DisplayName { get; private set; }

        public string EmailAddress { get; private set; }

        public string AddressType { get; set; }

        public byte[] EntryId { get; set; }

        public MapiDistributionListEntryIdType EntryIdType { get; set; }
    }

    public class MapiDistributionListMemberCollection : System.Collections.Generic.List<MapiDistributionListMember> { }

    public class MapiDistributionList : MapiMessageItemBase
    {
        private MapiDistributionList()
        {
            MessageClass = "IPM.DistList";
        }

        public MapiDistributionList(string displayName, MapiDistributionListMemberCollection members) : this()
        {
            DisplayName = Subject = displayName;
            if (members != null)
                Members.AddRange(members);
        }

        public string DisplayName { get; private set; }

        public MapiDistributionListMemberCollection Members { get; } = new MapiDistributionListMemberCollection();
    }
}
