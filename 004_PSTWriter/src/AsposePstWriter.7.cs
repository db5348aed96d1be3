/*
 * Maps one contact record into an Aspose MAPI contact and stores it in a folder of an open PST
 * file. It returns false when the record is null or a step outside the guarded groups fails, and
 * true otherwise. When the record carries a VCard path, the contact is built from that file and
 * added directly. Otherwise, fields are copied group by group, each group in its own try block, so
 * a failing group is logged and later groups still run. After that come photo and attachments,
 * follow-up flags through an in-memory MSG round trip, and sensitivity. The folder's container
 * class is switched to a contact class just for the add and then restored.
 */
using Logger;
using System;
using System.IO;

internal partial class AsposePstWriter : PSTWriter.PSTWriter
{
    /// <summary>
    /// Shared by every instance and every call. It must be assigned before saveContactItemToPST
    /// runs, since every logging catch in the method calls it, including the outer one.
    /// </summary>
    public static ExceptionLogger ErrorLogger;

    /// <summary>
    /// Save ContactItem in PST file.
    /// </summary>
    /// <param name="p_ContactItemObj">contactItem Object</param>
    /// <param name="p_FolderPath">FolderPath</param>
    /// <param name="p_FolderType">FolderType</param>
    /// <param name="object_PersonalStorge">PSTFile</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool saveContactItemToPST(TORTEZA.SysMessagingItems.ContactItem p_ContactItemObj, string p_FolderPath, TORTEZA.SysMessagingItems.FolderType p_FolderType, Aspose.Email.Storage.Pst.PersonalStorage object_PersonalStorge, TORTEZA.Writer.CreateParams p_objParams = null)
    {
        // This object is the contact that gets stored. It is replaced when a VCard is imported or
        // a follow-up flag is set, and it is cleared in the finally block whatever the outcome.
        Aspose.Email.Mapi.MapiContact outlook_contact = new Aspose.Email.Mapi.MapiContact();
        // Holds the path of the last embedded-mail file across all attachment iterations. It
        // starts as null so the attachment catch's File.Exists check finds nothing to delete when
        // no embedded mail has been written yet.
        string outputFile = null;
        // Only a non-empty value switches the method onto the VCard branch.
        string vcardPath = string.Empty;
        // Stays null if folder creation below fails, which makes the first folder access in the
        // main try throw.
        Aspose.Email.Storage.Pst.FolderInfo folder = null;
        // Captured before any change so the folder's container class can be put back after the
        // contact is added.
        string previousContainerClass = null;
        try
        {
            // Failure here is only logged. With folder still null, reading folder.ContainerClass
            // below throws a NullReferenceException; the outer catch then logs it and the method
            // returns false.
            folder = createAsposeFolder(p_FolderPath, p_FolderType, object_PersonalStorge);
        }
        catch (Exception exception)
        {
            // Unlike the group catches further down, this call also passes the exception object
            // itself.
            ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while reading contact folder from PST file due to :- " + exception.Message, exception);
        }
        // Everything from here to the end of the mapping is covered by this try. Its catch turns
        // any unguarded failure into a false result, and the finally runs on every path, including
        // the early return.
        try
        {
            // The null check comes before any use of folder, so a null record returns false even
            // when folder creation also failed.
            if (p_ContactItemObj == null)
                return (false);

            // Read before any container class change, so it holds the folder's own value, possibly
            // null, which is later passed back to ChangeContainerClass.
            previousContainerClass = folder.ContainerClass;
            // if contact is regenerated using VCard, the contact is created from the VCard file.
            vcardPath = p_ContactItemObj.VCardPath;

            // On the VCard branch, none of the field mapping, photo, attachments, follow-up
            // options, sensitivity or container class switch is applied. Only the file cleanup
            // after the branches still runs.
            if (!string.IsNullOrEmpty(vcardPath))
            {
                // The contact built from the file replaces the empty one created at the top of the
                // method.
                outlook_contact = Aspose.Email.Mapi.MapiContact.FromVCard(vcardPath);
                // Added without the container class change that the field-mapping branch makes
                // around its add.
                folder.AddMapiMessageItem(outlook_contact);
            }
            else
            {
                // Create MapiContactNamePropertySet object
                // set name information
                try
                {
                    // A fresh name property set is assigned before any name field is written, so
                    // every name value comes only from this record.
                    outlook_contact.NameInfo = new Aspose.Email.Mapi.MapiContactNamePropertySet();
                    #region Name
                    // set display name for contact
                    if (!string.IsNullOrEmpty(p_ContactItemObj.FullName))
                        outlook_contact.NameInfo.DisplayName = p_ContactItemObj.FullName;
                    // set title of contact
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Title))
                        outlook_contact.NameInfo.DisplayNamePrefix = p_ContactItemObj.Title;
                    // set suffix of contact
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Suffix))
                        outlook_contact.NameInfo.Generation = p_ContactItemObj.Suffix;
                    // set first name
                    if (!string.IsNullOrEmpty(p_ContactItemObj.FirstName))
                        outlook_contact.NameInfo.GivenName = p_ContactItemObj.FirstName;
                    // set middle initial
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Initials))
                        outlook_contact.NameInfo.Initials = p_ContactItemObj.Initials;
                    // set middle name
                    if (!string.IsNullOrEmpty(p_ContactItemObj.MiddleName))
                        outlook_contact.NameInfo.MiddleName = p_ContactItemObj.MiddleName;
                    // set nickname
                    if (!string.IsNullOrEmpty(p_ContactItemObj.NickName))
                        outlook_contact.NameInfo.Nickname = p_ContactItemObj.NickName;
                    // set last name
                    if (!string.IsNullOrEmpty(p_ContactItemObj.LastName))
                        outlook_contact.NameInfo.Surname = p_ContactItemObj.LastName;
                    // set name file as
                    if (!string.IsNullOrEmpty(p_ContactItemObj.FileAs))
                        outlook_contact.NameInfo.FileUnder = p_ContactItemObj.FileAs;
                    // Unlike the string fields above, this ID is written unconditionally, even
                    // when FileAs is empty.
                    outlook_contact.NameInfo.FileUnderID = (uint)p_ContactItemObj.FileUnderId;
                    #endregion
                }
                catch (Exception exception)
                {
                    // Each field group below is wrapped the same way. A throw leaves the values
                    // already set in that group in place, skips the rest of that group, and moves
                    // on to the next group. Only the message text is logged.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding Name values due to :- " + exception.Message);
                }

                // set personal information
                #region Personal
                try
                {
                    // Child names used as the list of names of the dependent children of a given contact.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Children))
                        outlook_contact.PersonalInfo.Children = new string[] { p_ContactItemObj.Children };
                    // set web page
                    if (!string.IsNullOrEmpty(p_ContactItemObj.WebPage))
                        outlook_contact.PersonalInfo.Html = p_ContactItemObj.WebPage;
                    // set Location
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Location))
                        outlook_contact.PersonalInfo.Location = p_ContactItemObj.Location;
                    // set office location
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OfficeLocation))
                        outlook_contact.ProfessionalInfo.OfficeLocation = p_ContactItemObj.OfficeLocation;

                    #region Professional
                    // set assistant name
                    if (!string.IsNullOrEmpty(p_ContactItemObj.AssistantName))
                        outlook_contact.ProfessionalInfo.Assistant = p_ContactItemObj.AssistantName;
                    // set company
                    if (!string.IsNullOrEmpty(p_ContactItemObj.CompanyName))
                        outlook_contact.ProfessionalInfo.CompanyName = p_ContactItemObj.CompanyName;
                    // set department
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Department))
                        outlook_contact.ProfessionalInfo.DepartmentName = p_ContactItemObj.Department;
                    // set name of manager
                    if (!string.IsNullOrEmpty(p_ContactItemObj.ManagerName))
                        outlook_contact.ProfessionalInfo.ManagerName = p_ContactItemObj.ManagerName;
                    // set profession
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Profession))
                        outlook_contact.ProfessionalInfo.Profession = p_ContactItemObj.Profession;
                    // set job title
                    if (!string.IsNullOrEmpty(p_ContactItemObj.JobTitle))
                        outlook_contact.ProfessionalInfo.Title = p_ContactItemObj.JobTitle;
                    // set office location
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OfficeLocation))
                        outlook_contact.ProfessionalInfo.OfficeLocation = p_ContactItemObj.OfficeLocation;
                    #endregion
                }
                catch (Exception exception)
                {
                    // Html and Location written in this group can be written again in the later
                    // personal-information group. OfficeLocation is written twice here with the
                    // same value.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding PersonalInfo  due to :- " + exception.Message);
                }
                #endregion

                // set telephone numbers
                #region telephone numbers
                try
                {
                    // set business phone
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessTelephoneNumber))
                        outlook_contact.Telephones.BusinessTelephoneNumber = p_ContactItemObj.BusinessTelephoneNumber;

                    // set business2 phone
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Business2TelephoneNumber))
                        outlook_contact.Telephones.Business2TelephoneNumber = p_ContactItemObj.Business2TelephoneNumber;

                    // set assistant phone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.AssistantTelephoneNumber))
                        outlook_contact.Telephones.AssistantTelephoneNumber = p_ContactItemObj.AssistantTelephoneNumber;
                    // set callback number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.CallbackTelephoneNumber))
                        outlook_contact.Telephones.CallbackTelephoneNumber = p_ContactItemObj.CallbackTelephoneNumber;
                    // set car telephone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.CarTelephoneNumber))
                        outlook_contact.Telephones.CarTelephoneNumber = p_ContactItemObj.CarTelephoneNumber;
                    // set company's main phone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.CompanyMainTelephoneNumber))
                        outlook_contact.Telephones.CompanyMainTelephoneNumber = p_ContactItemObj.CompanyMainTelephoneNumber;
                    // set home telephone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeTelephoneNumber))
                        outlook_contact.Telephones.HomeTelephoneNumber = p_ContactItemObj.HomeTelephoneNumber;
                    // set home2 telephone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Home2TelephoneNumber))
                        outlook_contact.Telephones.Home2TelephoneNumber = p_ContactItemObj.Home2TelephoneNumber;
                    // set mobile telephone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.MobileTelephoneNumber))
                        outlook_contact.Telephones.MobileTelephoneNumber = p_ContactItemObj.MobileTelephoneNumber;
                    // set other phone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherTelephoneNumber))
                        outlook_contact.Telephones.OtherTelephoneNumber = p_ContactItemObj.OtherTelephoneNumber;
                    // set pager number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.PagerNumber))
                        outlook_contact.Telephones.PagerTelephoneNumber = p_ContactItemObj.PagerNumber;
                    // set primary number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.PrimaryTelephoneNumber))
                        outlook_contact.Telephones.PrimaryTelephoneNumber = p_ContactItemObj.PrimaryTelephoneNumber;
                    // set radio number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.RadioTelephoneNumber))
                        outlook_contact.Telephones.RadioTelephoneNumber = p_ContactItemObj.RadioTelephoneNumber;
                    // set telex number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.TelexNumber))
                        outlook_contact.Telephones.TelexNumber = p_ContactItemObj.TelexNumber;
                    // set tty/tdd phone number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.TTYTDDTelephoneNumber))
                        outlook_contact.Telephones.TtyTddPhoneNumber = p_ContactItemObj.TTYTDDTelephoneNumber;
                    // set ISDN number
                    if (!string.IsNullOrEmpty(p_ContactItemObj.ISDNNumber))
                        outlook_contact.Telephones.IsdnNumber = p_ContactItemObj.ISDNNumber;
                }
                catch (Exception exception)
                {
                    // Telephone values are written only when non-empty, so an empty source number
                    // leaves the MAPI default untouched.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding Telephone  due to :- " + exception.Message);
                }
                #endregion

                #region Address
                // Home, work and other addresses each get their own try, so a failure in one
                // address does not stop the other two.
                try
                {
                    // Home Address
                    // set home address
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddress))
                        outlook_contact.PhysicalAddresses.HomeAddress.Address = p_ContactItemObj.HomeAddress;
                    // set home address city
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressCity))
                        outlook_contact.PhysicalAddresses.HomeAddress.City = p_ContactItemObj.HomeAddressCity;
                    // set home address country
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountry))
                        outlook_contact.PhysicalAddresses.HomeAddress.Country = p_ContactItemObj.HomeAddressCountry;
                    // set home address country code
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountryCode))
                        outlook_contact.PhysicalAddresses.HomeAddress.CountryCode = p_ContactItemObj.HomeAddressCountryCode;
                    // set home address postal code
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostalCode))
                        outlook_contact.PhysicalAddresses.HomeAddress.PostalCode = p_ContactItemObj.HomeAddressPostalCode;
                    // set home address post office box
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostOfficeBox))
                        outlook_contact.PhysicalAddresses.HomeAddress.PostOfficeBox = p_ContactItemObj.HomeAddressPostOfficeBox;
                    // set home address state
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressState))
                        outlook_contact.PhysicalAddresses.HomeAddress.StateOrProvince = p_ContactItemObj.HomeAddressState;
                    // set home address street
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressStreet))
                        outlook_contact.PhysicalAddresses.HomeAddress.Street = p_ContactItemObj.HomeAddressStreet;
                }
                catch (Exception exception)
                {
                    // A failure in the home group leaves the home fields set before it in place.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding HomeAddress  due to :- " + exception.Message);
                }
                // The work country code is read from WorkAddressCountryCode, while the other work
                // fields come from the Business-prefixed properties.
                try
                {
                    // Business Address
                    // set business address
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddress))
                        outlook_contact.PhysicalAddresses.WorkAddress.Address = p_ContactItemObj.BusinessAddress;
                    // set business address city
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCity))
                        outlook_contact.PhysicalAddresses.WorkAddress.City = p_ContactItemObj.BusinessAddressCity;
                    // set business address country
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCountry))
                        outlook_contact.PhysicalAddresses.WorkAddress.Country = p_ContactItemObj.BusinessAddressCountry;
                    // set business address country code
                    if (!string.IsNullOrEmpty(p_ContactItemObj.WorkAddressCountryCode))
                        outlook_contact.PhysicalAddresses.WorkAddress.CountryCode = p_ContactItemObj.WorkAddressCountryCode;
                    // set business address postal code
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostalCode))
                        outlook_contact.PhysicalAddresses.WorkAddress.PostalCode = p_ContactItemObj.BusinessAddressPostalCode;
                    // set business address post office box
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostOfficeBox))
                        outlook_contact.PhysicalAddresses.WorkAddress.PostOfficeBox = p_ContactItemObj.BusinessAddressPostOfficeBox;
                    // set business address state
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressState))
                        outlook_contact.PhysicalAddresses.WorkAddress.StateOrProvince = p_ContactItemObj.BusinessAddressState;
                    // set business address street
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressStreet))
                        outlook_contact.PhysicalAddresses.WorkAddress.Street = p_ContactItemObj.BusinessAddressStreet;
                }
                catch (Exception exception)
                {
                    // Logged the same way as the home group; the other-address group still runs.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding WorkAddress  due to :- " + exception.Message);
                }
                // Mirrors the home and work groups field for field.
                try
                {
                    // Other Address
                    // set other address
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddress))
                        outlook_contact.PhysicalAddresses.OtherAddress.Address = p_ContactItemObj.OtherAddress;
                    // set other address city                    
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressCity))
                        outlook_contact.PhysicalAddresses.OtherAddress.City = p_ContactItemObj.OtherAddressCity;
                    // set other address country
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountry))
                        outlook_contact.PhysicalAddresses.OtherAddress.Country = p_ContactItemObj.OtherAddressCountry;
                    // set other address country code
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountryCode))
                        outlook_contact.PhysicalAddresses.OtherAddress.CountryCode = p_ContactItemObj.OtherAddressCountryCode;
                    // set other address postal code
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostalCode))
                        outlook_contact.PhysicalAddresses.OtherAddress.PostalCode = p_ContactItemObj.OtherAddressPostalCode;
                    // set other address post office box
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostOfficeBox))
                        outlook_contact.PhysicalAddresses.OtherAddress.PostOfficeBox = p_ContactItemObj.OtherAddressPostOfficeBox;
                    // set other address state
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressState))
                        outlook_contact.PhysicalAddresses.OtherAddress.StateOrProvince = p_ContactItemObj.OtherAddressState;
                    // set other address street
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressStreet))
                        outlook_contact.PhysicalAddresses.OtherAddress.Street = p_ContactItemObj.OtherAddressStreet;
                }
                catch (Exception exception)
                {
                    // Only the message text is logged, as with the other address groups.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding OtherAddress  due to :- " + exception.Message);
                }
                #endregion          

                #region Email Address
                // add email address
                try
                {
                    // Email1 is also copied into DefaultEmailAddress, so the default address
                    // always mirrors Email1. Email2 and Email3 never become the default.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email1Address))
                    {
                        // set Email1 address
                        outlook_contact.ElectronicAddresses.Email1.EmailAddress = p_ContactItemObj.Email1Address;
                        // Set only when Email1Address is non-empty, so an empty Email1 leaves the
                        // default address unset.
                        outlook_contact.ElectronicAddresses.DefaultEmailAddress.EmailAddress = p_ContactItemObj.Email1Address;
                    }
                    // The type is copied independently of the address, so a type can be set on
                    // Email1 and on the default even when no address was given.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email1AddressType))
                    {
                        // set Email1 address type
                        outlook_contact.ElectronicAddresses.Email1.AddressType = p_ContactItemObj.Email1AddressType;
                        // set DefaultEmail address type
                        outlook_contact.ElectronicAddresses.DefaultEmailAddress.AddressType = p_ContactItemObj.Email1AddressType;
                    }
                    // The Email1 display name fills three places: Email1's DisplayName, the
                    // default's DisplayName and the default's OriginalDisplayName.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email1DisplayName))
                    {
                        // set Email1 Address DisplayName
                        outlook_contact.ElectronicAddresses.Email1.DisplayName = p_ContactItemObj.Email1DisplayName;
                        // set DefaultEmail DisplayName
                        outlook_contact.ElectronicAddresses.DefaultEmailAddress.DisplayName = p_ContactItemObj.Email1DisplayName;
                        // Only the default address gets OriginalDisplayName; Email2 and Email3 get
                        // DisplayName alone.
                        outlook_contact.ElectronicAddresses.DefaultEmailAddress.OriginalDisplayName = p_ContactItemObj.Email1DisplayName;
                    }
                    // Email2 fields are copied one by one with no link between them, so any of
                    // address, type or name may be set alone.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email2Address))
                        outlook_contact.ElectronicAddresses.Email2.EmailAddress = p_ContactItemObj.Email2Address;
                    // Set only when non-empty, like every field in this group.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email2AddressType))
                        outlook_contact.ElectronicAddresses.Email2.AddressType = p_ContactItemObj.Email2AddressType;
                    // Email2 has no counterpart on the default address.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email2DisplayName))
                        outlook_contact.ElectronicAddresses.Email2.DisplayName = p_ContactItemObj.Email2DisplayName;
                    // Email3 follows the same pattern as Email2.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email3Address))
                        outlook_contact.ElectronicAddresses.Email3.EmailAddress = p_ContactItemObj.Email3Address;
                    // Set only when non-empty.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email3AddressType))
                        outlook_contact.ElectronicAddresses.Email3.AddressType = p_ContactItemObj.Email3AddressType;
                    // The last of the three email slots.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Email3DisplayName))
                        outlook_contact.ElectronicAddresses.Email3.DisplayName = p_ContactItemObj.Email3DisplayName;
                    // The fax numbers share this try with the email fields, so a throw in any
                    // email line above also skips both faxes.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessFaxNumber))
                        outlook_contact.ElectronicAddresses.BusinessFax.FaxNumber = p_ContactItemObj.BusinessFaxNumber;
                    // Home fax is the last value in the group.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HomeFaxNumber))
                        outlook_contact.ElectronicAddresses.HomeFax.FaxNumber = p_ContactItemObj.HomeFaxNumber;
                }
                catch (Exception exception)
                {
                    // A failure here stops the remaining email and fax values but not the personal
                    // group below.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding adding Email address due to :- " + exception.Message);
                }
                #endregion

                #region personalInfo
                // This group runs after the earlier Personal group, so a non-empty HTMLBody
                // overwrites Html previously set from WebPage. Location is written again with the
                // same value. Birthday and Anniversary are skipped when they equal
                // DateTime.MinValue, which is taken to mean unset.
                try
                {
                    // Contact account
                    if (!string.IsNullOrEmpty(p_ContactItemObj.ContactAccount))
                        outlook_contact.PersonalInfo.Account = p_ContactItemObj.ContactAccount;
                    // IM address
                    if (!string.IsNullOrEmpty(p_ContactItemObj.IMAddress))
                        outlook_contact.PersonalInfo.InstantMessagingAddress = p_ContactItemObj.IMAddress;
                    // Free busy location
                    if (!string.IsNullOrEmpty(p_ContactItemObj.InternetFreeBusyAddress))
                        outlook_contact.PersonalInfo.FreeBusyLocation = p_ContactItemObj.InternetFreeBusyAddress;
                    // FTP site
                    if (!string.IsNullOrEmpty(p_ContactItemObj.FTPSite))
                        outlook_contact.PersonalInfo.FtpSite = p_ContactItemObj.FTPSite;
                    // Business hompage
                    if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessHomePage))
                        outlook_contact.PersonalInfo.BusinessHomePage = p_ContactItemObj.BusinessHomePage;
                    // Computer network name
                    if (!string.IsNullOrEmpty(p_ContactItemObj.ComputerNetworkName))
                        outlook_contact.PersonalInfo.ComputerNetworkName = p_ContactItemObj.ComputerNetworkName;
                    // Customer ID
                    if (!string.IsNullOrEmpty(p_ContactItemObj.CustomerID))
                        outlook_contact.PersonalInfo.CustomerId = p_ContactItemObj.CustomerID;
                    // Gender
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Gender.ToString()))
                        outlook_contact.PersonalInfo.Gender = (Aspose.Email.Mapi.MapiContactGender)p_ContactItemObj.Gender;
                    // Government ID
                    if (!string.IsNullOrEmpty(p_ContactItemObj.GovernmentIDNumber))
                        outlook_contact.PersonalInfo.GovernmentIdNumber = p_ContactItemObj.GovernmentIDNumber;
                    // Hobby
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Hobby))
                        outlook_contact.PersonalInfo.Hobbies = p_ContactItemObj.Hobby;
                    // HTML
                    if (!string.IsNullOrEmpty(p_ContactItemObj.HTMLBody))
                        outlook_contact.PersonalInfo.Html = p_ContactItemObj.HTMLBody;
                    // Language
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Language))
                        outlook_contact.PersonalInfo.Language = p_ContactItemObj.Language;
                    // Location
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Location))
                        outlook_contact.PersonalInfo.Location = p_ContactItemObj.Location;
                    // Notes
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Body))
                        outlook_contact.PersonalInfo.Notes = p_ContactItemObj.Body;
                    // Organizational ID
                    if (!string.IsNullOrEmpty(p_ContactItemObj.OrganizationalIDNumber))
                        outlook_contact.PersonalInfo.OrganizationalIdNumber = p_ContactItemObj.OrganizationalIDNumber;
                    // Personal home page
                    if (!string.IsNullOrEmpty(p_ContactItemObj.PersonalHomePage))
                        outlook_contact.PersonalInfo.PersonalHomePage = p_ContactItemObj.PersonalHomePage;
                    // Referred by                    
                    if (!string.IsNullOrEmpty(p_ContactItemObj.ReferredBy))
                        outlook_contact.PersonalInfo.ReferredByName = p_ContactItemObj.ReferredBy;
                    // Spouse
                    if (!string.IsNullOrEmpty(p_ContactItemObj.Spouse))
                        outlook_contact.PersonalInfo.SpouseName = p_ContactItemObj.Spouse;
                    // Birthday
                    if (p_ContactItemObj.Birthday != DateTime.MinValue)
                        outlook_contact.Events.Birthday = p_ContactItemObj.Birthday;
                    // Anniversary
                    if (p_ContactItemObj.Anniversary != DateTime.MinValue)
                        outlook_contact.Events.WeddingAnniversary = p_ContactItemObj.Anniversary;
                }
                catch (Exception exception)
                {
                    // A throw here, such as from the Gender cast, skips the remaining personal
                    // fields and the two dates.
                    ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding personal imformation due to :- " + exception.Message);
                }
                #endregion

                // set categories
                try
                {
                    // categories should be ";" seperate, but could have been saved with commas too.
                    if (p_ContactItemObj.Categories != null)
                    {
                        // Splits on ';' only and keeps empty entries, so "A;;B" gives three
                        // entries, "A", "" and "B". When Categories is non-empty, this value is
                        // replaced later before the contact is stored; it stands only when the
                        // later split fails. Exceptions here are dropped without logging.
                        outlook_contact.Categories = p_ContactItemObj.Categories.Split(';');
                    }
                }
                catch (Exception exp)
                {
                }

                //add photo
                try
                {
                    // The outer catch below catches anything raised outside the per-attachment
                    // try, without logging.
                    if (p_ContactItemObj.Attachments != null)
                    {
                        // Attachments are handled in list order. Any later photo replaces an
                        // earlier one.
                        foreach (TORTEZA.SysMessagingItems.Attachment attachmentObj in p_ContactItemObj.Attachments)
                        {
                            // Each attachment has its own catch, so one bad attachment is logged,
                            // its file removed, and the loop moves on to the rest.
                            try
                            {
                                // A photo attachment sets the contact picture and is never added
                                // as an ordinary attachment.
                                if (attachmentObj.AttachmentContactPhoto == true)
                                {
                                    // Stays null when neither Extension nor a dotted FileName
                                    // gives a value.
                                    string extension = null;

                                    // An explicit Extension wins. Otherwise the text from the last
                                    // dot of FileName is used, so "me.photo.JPG" gives ".JPG".
                                    if (!string.IsNullOrEmpty(attachmentObj.Extension))
                                        extension = attachmentObj.Extension;
                                    else if (!string.IsNullOrEmpty(attachmentObj.FileName) && attachmentObj.FileName.Contains("."))
                                        extension = attachmentObj.FileName.Substring(attachmentObj.FileName.LastIndexOf('.'));

                                    // Left null for extensions not matched below, which skips the
                                    // picture.
                                    Aspose.Email.Mapi.MapiContactPhoto cphoto = null;
                                    // With no extension at all, the bytes are passed in as JPEG.
                                    if (string.IsNullOrEmpty(extension))
                                    {
                                        cphoto = new Aspose.Email.Mapi.MapiContactPhoto(attachmentObj.AsArray, Aspose.Email.Mapi.MapiContactPhotoImageFormat.Jpeg);
                                    }
                                    else
                                    {
                                        // Comparisons ignore case, so ".JPEG" matches. An
                                        // extension outside the five listed, such as ".png" or
                                        // ".tif", matches none, so cphoto stays null and the photo
                                        // is dropped.
                                        if (extension.Equals(".jpg", StringComparison.OrdinalIgnoreCase) || extension.Equals(".jpeg", StringComparison.OrdinalIgnoreCase))
                                            cphoto = new Aspose.Email.Mapi.MapiContactPhoto(attachmentObj.AsArray, Aspose.Email.Mapi.MapiContactPhotoImageFormat.Jpeg);
                                        else if (extension.Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                                            cphoto = new Aspose.Email.Mapi.MapiContactPhoto(attachmentObj.AsArray, Aspose.Email.Mapi.MapiContactPhotoImageFormat.Bmp);
                                        else if (extension.Equals(".gif", StringComparison.OrdinalIgnoreCase))
                                            cphoto = new Aspose.Email.Mapi.MapiContactPhoto(attachmentObj.AsArray, Aspose.Email.Mapi.MapiContactPhotoImageFormat.Gif);
                                        else if (extension.Equals(".tiff", StringComparison.OrdinalIgnoreCase))
                                            cphoto = new Aspose.Email.Mapi.MapiContactPhoto(attachmentObj.AsArray, Aspose.Email.Mapi.MapiContactPhotoImageFormat.Tiff);
                                        else if (extension.Equals(".wmf", StringComparison.OrdinalIgnoreCase))
                                            cphoto = new Aspose.Email.Mapi.MapiContactPhoto(attachmentObj.AsArray, Aspose.Email.Mapi.MapiContactPhotoImageFormat.Wmf);
                                    }

                                    // The null check keeps an unmatched extension from clearing a
                                    // picture set by an earlier attachment.
                                    if (cphoto != null)
                                        outlook_contact.Photo = cphoto;
                                }
                                else if (attachmentObj.AsArray != null)
                                    outlook_contact.Attachments.Add(attachmentObj.FileName, attachmentObj.AsArray);
                                else if (attachmentObj.AsArray == null && attachmentObj.IsEmbeded == true)
                                {
                                    // An embedded mail with no bytes is first written to a file,
                                    // read back as bytes and then deleted. If the read fails, the
                                    // catch below deletes the file.
                                    outputFile = SaveEmbeddedMail(outputFile, attachmentObj);
                                    // The attachment is named after the file written by
                                    // SaveEmbeddedMail, not after attachmentObj.FileName.
                                    string fileNameWithExtension = Path.GetFileName(outputFile);
                                    // Read fully into memory before the delete below, so the bytes
                                    // stay available after the file is gone.
                                    outlook_contact.Attachments.Add(fileNameWithExtension, File.ReadAllBytes(outputFile));
                                    // Reached only when the read and add succeeded; the catch
                                    // handles the file otherwise.
                                    File.Delete(outputFile);
                                }
                            }
                            catch (Exception exception)
                            {
                                // Logs and continues with the next attachment.
                                ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding attachment due to :- " + exception.Message);
                                // File.Exists returns false for a null path, so nothing is deleted
                                // before any embedded mail has been written. Otherwise the current
                                // embedded file is removed.
                                if (File.Exists(outputFile))
                                    File.Delete(outputFile);
                            }
                        }
                    }
                }
                catch
                {
                }

                // Everything in this try, including the flag replacement, is dropped silently on
                // failure, and the contact is stored without follow-up options.
                try
                {
                    // The contact is saved as MSG into memory and read back as a MapiMessage,
                    // because the follow-up options are set on a message object.
                    MemoryStream mapicontact_withfollowupoptions = new MemoryStream();
                    // Captures the contact as it stands at this point; later changes to
                    // outlook_contact do not reach message.
                    outlook_contact.Save(mapicontact_withfollowupoptions, Aspose.Email.Mapi.ContactSaveFormat.Msg);
                    // Rewinds the stream; without it, FromStream would start reading at the end of
                    // the data just written.
                    mapicontact_withfollowupoptions.Position = 0;
                    // message is a separate copy of the contact and is the object the flag is
                    // applied to.
                    Aspose.Email.Mapi.MapiMessage message = Aspose.Email.Mapi.MapiMessage.FromStream(mapicontact_withfollowupoptions);

                    // The follow-up options are built from the record's flag text, creation time,
                    // due date and reminder time.
                    Aspose.Email.Mapi.FollowUpOptions followupoptions = new Aspose.Email.Mapi.FollowUpOptions(p_ContactItemObj.FlagRequest, p_ContactItemObj.CreationTime, p_ContactItemObj.FlagDueBy, p_ContactItemObj.ReminderTime);
                    // The recipient flag and reminder copy the same values as the sender side.
                    followupoptions.RecipientsFlagRequest = p_ContactItemObj.FlagRequest;
                    // Same reminder time as the sender side.
                    followupoptions.RecipientsReminderTime = p_ContactItemObj.ReminderTime;
                    // Logged separately, so a category failure does not stop the flag being
                    // applied.
                    try
                    {
                        // Replaces the earlier ';' split. This one splits on both ',' and ';' and
                        // drops empty entries but does not trim, so "Work, Home;;VIP" gives
                        // "Work", " Home" and "VIP".
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Categories))
                        {
                            // Both separators are accepted because a stored value may use either.
                            char[] seperators = new char[] { ',', ';' };
                            // RemoveEmptyEntries drops the gaps left by doubled or trailing
                            // separators.
                            string[] categories = p_ContactItemObj.Categories.Split(seperators, StringSplitOptions.RemoveEmptyEntries);
                            // Set on outlook_contact after message was captured, so message does
                            // not yet carry these categories.
                            outlook_contact.Categories = categories;
                        }
                    }
                    catch (Exception exp)
                    {
                        // On failure, the ';'-only split from earlier stays on the contact.
                        ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding categories to Contacts :- " + exp.Message);
                    }

                    // The follow-up options are applied to message, the copy read back from the
                    // stream above. A flagged contact is then stored as that copy, with the
                    // categories set above.
                    Aspose.Email.Mapi.FollowUpManager.SetOptions(message, followupoptions);
                    // Only a non-empty FlagRequest swaps in the flagged copy. Otherwise the
                    // options set on message are discarded and the unflagged contact is stored.
                    if (!string.IsNullOrEmpty(p_ContactItemObj.FlagRequest))
                    {
                        // Copies the categories set after the MSG snapshot onto the flagged copy,
                        // so they survive the swap.
                        message.Categories = outlook_contact.Categories;
                        // If the converted item is not a MapiContact, the cast throws, the empty
                        // catch absorbs it, and the unflagged contact is kept.
                        outlook_contact = (Aspose.Email.Mapi.MapiContact)message.ToMapiMessageItem();
                    }
                }
                catch { }

                //set sensitivity for contact
                try
                {
                    // Zero or a negative value leaves the contact's sensitivity untouched.
                    if (p_ContactItemObj.Sensitivity > 0)
                    {
                        // Any positive value not matching the three cases below is stored as None.
                        switch (p_ContactItemObj.Sensitivity)
                        {
                            // Each case compares the record's integer against the enum value cast
                            // to int.
                            case (int)TORTEZA.SysMessagingItems.SensitivityType.Confidential:
                                // Maps to the matching Aspose sensitivity.
                                outlook_contact.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.Confidential;
                                break;
                            // Same pattern for Personal.
                            case (int)TORTEZA.SysMessagingItems.SensitivityType.Personal:
                                // Maps to the matching Aspose sensitivity.
                                outlook_contact.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.Personal;
                                break;
                            // Same pattern for Private.
                            case (int)TORTEZA.SysMessagingItems.SensitivityType.Private:
                                // Maps to the matching Aspose sensitivity.
                                outlook_contact.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.Private;
                                break;
                            // Reached only for positive values outside the three cases above.
                            default:
                                // Stored as None.
                                outlook_contact.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.None;
                                // Ends the default case.
                                break;
                        }
                    }
                }
                catch
                {
                }

                // The switch and the restore below are each wrapped alone, so a failed switch
                // still lets the add proceed.
                try
                {
                    // The folder is marked as a contact folder only for the duration of the add
                    // below.
                    folder.ChangeContainerClass("IPF.Contact");
                }
                catch
                {
                }

                // Not guarded. A failure goes to the outer catch and returns false, and the
                // restore below is then skipped, leaving the folder marked "IPF.Contact".
                folder.AddMapiMessageItem(outlook_contact);

                // Runs only when the add succeeded.
                try
                {
                    // Puts back the value read at the start, even when that value was null.
                    folder.ChangeContainerClass(previousContainerClass);
                }
                catch
                {
                }
            }

            // A relative path, resolved against the process's current directory. It runs after
            // either branch whenever no exception reached the outer catch.
            if (File.Exists("MapiContactWithOptions.msg"))
            {
                // Removes that file when it is present.
                File.Delete("MapiContactWithOptions.msg");
            }
        }
        catch (Exception exception)
        {
            // Catches whatever escaped the guarded groups, such as the null folder access or a
            // failed add.
            ErrorLogger.LogError("ASPOSEWriter", "saveContactItemToPST", "Error while adding personal imformation due to :- " + exception.Message);
            // The finally block still runs before the value is returned.
            return (false);
        }
        finally
        {
            // Only drops this local reference; nothing is disposed.
            outlook_contact = null;
        }
        // Returned whenever the outer try finishes, even when individual groups, attachments or
        // the flag step logged or swallowed errors.
        return true;
    }
}
