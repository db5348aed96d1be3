/*
 * Converts one contact item into an Aspose MAPI contact and adds it to a PST folder. The folder is
 * resolved first. If the item names a vCard file, that file alone supplies the contact. Otherwise
 * the contact is built field by field, with each field group wrapped in its own try/catch so a
 * failure is logged and only the rest of that group is lost. Photo and attachments are added next.
 * The contact then makes an in-memory MSG round trip so follow-up flags can be applied, and
 * sensitivity is set. Last, the folder's container class is switched to contacts while the item is
 * added, then put back.
 */
using TORTEZA.SysMessagingItems;
using Logger;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using TORTEZA.Writer;

namespace PSTWriter
{
	internal partial class ASPOSEWriter: PSTWriter
	{


		/// <summary>
		/// Returns false only for a null item or for an exception that reaches the outer handler,
		/// for example when the folder could not be obtained or adding the item fails. Failures
		/// inside field groups, attachments, flagging and sensitivity are logged or swallowed, and
		/// the method still returns true. p_FolderPath, p_FolderType and object_PersonalStorge are
		/// passed unchanged to createAsposeFolder.
		/// </summary>
		private bool saveContactItemToPST(ContactItem p_ContactItemObj, string p_FolderPath, FolderType p_FolderType, PersonalStorage object_PersonalStorge, CreateParams p_objParams = null)
		{
			// Starts as an empty contact that the manual path fills in. The vCard path replaces it
			// with the contact read from the file.
			MapiContact objMapiMessage = new MapiContact();
			// Shared by all attachments in the loop below. It holds the last temporary file path
			// so the per-attachment error handler can delete that file.
			string attachmentFilePath = null;

			string objPath = string.Empty;
			// Stays null if createAsposeFolder throws. The first use of it, reading
			// ContainerClass, then throws, and the outer handler returns false.
			FolderInfo personal_folder1 = null;
			string containerClass = null;
			try
			{
				// A folder lookup failure is only logged here. The method goes on, and the null
				// folder makes the next try block fail.
				personal_folder1 = createAsposeFolder(p_FolderPath, p_FolderType, object_PersonalStorge);
			}
			catch (Exception e)
			{
				m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while reading contact folder from PST file due to :- " + e.Message, e);
			}
			try
			{
				// A null item returns false before the folder is touched. The finally block still
				// runs.
				if (p_ContactItemObj == null)
					return false;

				// Saved before anything is added so the folder's original container class can be
				// restored after the contact is stored.
				containerClass = personal_folder1.ContainerClass;
				objPath = p_ContactItemObj.VCardPath;
				// When a vCard path is given, the contact is read from that file and added as is.
				// None of the field mapping, photo, flag, sensitivity or container class steps
				// below apply to it.
				if (!String.IsNullOrEmpty(objPath))
				{
					objMapiMessage = MapiContact.FromVCard(objPath);
					personal_folder1.AddMapiMessageItem(objMapiMessage);
				}
				else
				{
					try
					{
						// Every string field here and in later groups is copied only when it is
						// non-empty, so missing values leave the MAPI defaults in place. If one
						// assignment throws, the remaining fields of this group are skipped and
						// the next group still runs.
						objMapiMessage.NameInfo = new MapiContactNamePropertySet();
						if (!String.IsNullOrEmpty(p_ContactItemObj.FullName))
							objMapiMessage.NameInfo.DisplayName = p_ContactItemObj.FullName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Title))
							objMapiMessage.NameInfo.DisplayNamePrefix = p_ContactItemObj.Title;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Suffix))
							objMapiMessage.NameInfo.Generation = p_ContactItemObj.Suffix;
						if (!String.IsNullOrEmpty(p_ContactItemObj.FirstName))
							objMapiMessage.NameInfo.GivenName = p_ContactItemObj.FirstName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Initials))
							objMapiMessage.NameInfo.Initials = p_ContactItemObj.Initials;
						if (!String.IsNullOrEmpty(p_ContactItemObj.MiddleName))
							objMapiMessage.NameInfo.MiddleName = p_ContactItemObj.MiddleName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.NickName))
							objMapiMessage.NameInfo.Nickname = p_ContactItemObj.NickName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.LastName))
							objMapiMessage.NameInfo.Surname = p_ContactItemObj.LastName;

						if (!String.IsNullOrEmpty(p_ContactItemObj.FileAs))
							objMapiMessage.NameInfo.FileUnder = p_ContactItemObj.FileAs;
						// Unlike the string fields, FileUnderId has no guard. It is always cast to
						// uint and assigned.
						objMapiMessage.NameInfo.FileUnderID = (uint)p_ContactItemObj.FileUnderId;
					}
					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding Name values due to :- " + ex.Message);
					}

					try
					{
						// The single Children string is stored as a one-element array, so "Anna,
						// Ben" becomes one entry, not two.
						if (!String.IsNullOrEmpty(p_ContactItemObj.Children))
							objMapiMessage.PersonalInfo.Children = new string[] { p_ContactItemObj.Children };
						// WebPage goes into the Html property. HTMLBody is copied to the same
						// property later in the personal group, so when both are set, HTMLBody is
						// the value that remains.
						if (!String.IsNullOrEmpty(p_ContactItemObj.WebPage))
							objMapiMessage.PersonalInfo.Html = p_ContactItemObj.WebPage;
						// Location is assigned again in the personal group from the same source,
						// so the later assignment decides the final value.
						if (!String.IsNullOrEmpty(p_ContactItemObj.Location))
							objMapiMessage.PersonalInfo.Location = p_ContactItemObj.Location;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OfficeLocation))
							objMapiMessage.ProfessionalInfo.OfficeLocation = p_ContactItemObj.OfficeLocation;
						if (!String.IsNullOrEmpty(p_ContactItemObj.AssistantName))
							objMapiMessage.ProfessionalInfo.Assistant = p_ContactItemObj.AssistantName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.CompanyName))
							objMapiMessage.ProfessionalInfo.CompanyName = p_ContactItemObj.CompanyName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Department))
							objMapiMessage.ProfessionalInfo.DepartmentName = p_ContactItemObj.Department;
						if (!String.IsNullOrEmpty(p_ContactItemObj.ManagerName))
							objMapiMessage.ProfessionalInfo.ManagerName = p_ContactItemObj.ManagerName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Profession))
							objMapiMessage.ProfessionalInfo.Profession = p_ContactItemObj.Profession;
						if (!String.IsNullOrEmpty(p_ContactItemObj.JobTitle))
							objMapiMessage.ProfessionalInfo.Title = p_ContactItemObj.JobTitle;

						// Repeats the OfficeLocation assignment above with the same value, so the
						// result is unchanged.
						if (!String.IsNullOrEmpty(p_ContactItemObj.OfficeLocation))
							objMapiMessage.ProfessionalInfo.OfficeLocation = p_ContactItemObj.OfficeLocation;
					}

					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding PersonalInfo  due to :- " + ex.Message);
					}

					try
					{
						// Each non-empty phone string from the item goes to the matching MAPI
						// telephone slot. PagerNumber, TTYTDDTelephoneNumber and ISDNNumber map to
						// differently named properties.
						if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessTelephoneNumber))
							objMapiMessage.Telephones.BusinessTelephoneNumber = p_ContactItemObj.BusinessTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Business2TelephoneNumber))
							objMapiMessage.Telephones.Business2TelephoneNumber = p_ContactItemObj.Business2TelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.AssistantTelephoneNumber))
							objMapiMessage.Telephones.AssistantTelephoneNumber = p_ContactItemObj.AssistantTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.CallbackTelephoneNumber))
							objMapiMessage.Telephones.CallbackTelephoneNumber = p_ContactItemObj.CallbackTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.CarTelephoneNumber))
							objMapiMessage.Telephones.CarTelephoneNumber = p_ContactItemObj.CarTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.CompanyMainTelephoneNumber))
							objMapiMessage.Telephones.CompanyMainTelephoneNumber = p_ContactItemObj.CompanyMainTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeTelephoneNumber))
							objMapiMessage.Telephones.HomeTelephoneNumber = p_ContactItemObj.HomeTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Home2TelephoneNumber))
							objMapiMessage.Telephones.Home2TelephoneNumber = p_ContactItemObj.Home2TelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.MobileTelephoneNumber))
							objMapiMessage.Telephones.MobileTelephoneNumber = p_ContactItemObj.MobileTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherTelephoneNumber))
							objMapiMessage.Telephones.OtherTelephoneNumber = p_ContactItemObj.OtherTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.PagerNumber))
							objMapiMessage.Telephones.PagerTelephoneNumber = p_ContactItemObj.PagerNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.PrimaryTelephoneNumber))
							objMapiMessage.Telephones.PrimaryTelephoneNumber = p_ContactItemObj.PrimaryTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.RadioTelephoneNumber))
							objMapiMessage.Telephones.RadioTelephoneNumber = p_ContactItemObj.RadioTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.TelexNumber))
							objMapiMessage.Telephones.TelexNumber = p_ContactItemObj.TelexNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.TTYTDDTelephoneNumber))
							objMapiMessage.Telephones.TtyTddPhoneNumber = p_ContactItemObj.TTYTDDTelephoneNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.ISDNNumber))
							objMapiMessage.Telephones.IsdnNumber = p_ContactItemObj.ISDNNumber;
					}

					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding Telephone  due to :- " + ex.Message);
					}

					try
					{
						// Home address parts are copied one by one. A contact with only a city and
						// postal code gets just those two parts set.
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddress))
							objMapiMessage.PhysicalAddresses.HomeAddress.Address = p_ContactItemObj.HomeAddress;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressCity))
							objMapiMessage.PhysicalAddresses.HomeAddress.City = p_ContactItemObj.HomeAddressCity;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountry))
							objMapiMessage.PhysicalAddresses.HomeAddress.Country = p_ContactItemObj.HomeAddressCountry;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountryCode))
							objMapiMessage.PhysicalAddresses.HomeAddress.CountryCode = p_ContactItemObj.HomeAddressCountryCode;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostalCode))
							objMapiMessage.PhysicalAddresses.HomeAddress.PostalCode = p_ContactItemObj.HomeAddressPostalCode;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostOfficeBox))
							objMapiMessage.PhysicalAddresses.HomeAddress.PostOfficeBox = p_ContactItemObj.HomeAddressPostOfficeBox;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressState))
							objMapiMessage.PhysicalAddresses.HomeAddress.StateOrProvince = p_ContactItemObj.HomeAddressState;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeAddressStreet))
							objMapiMessage.PhysicalAddresses.HomeAddress.Street = p_ContactItemObj.HomeAddressStreet;
					}

					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding HomeAddress  due to :- " + ex.Message);
					}

					try
					{
						// Work address fields come from the item's Business* properties, except
						// the country code, which comes from WorkAddressCountryCode.
						if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddress))
							objMapiMessage.PhysicalAddresses.WorkAddress.Address = p_ContactItemObj.BusinessAddress;
						if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCity))
							objMapiMessage.PhysicalAddresses.WorkAddress.City = p_ContactItemObj.BusinessAddressCity;
						if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCountry))
							objMapiMessage.PhysicalAddresses.WorkAddress.Country = p_ContactItemObj.BusinessAddressCountry;
						if (!string.IsNullOrEmpty(p_ContactItemObj.WorkAddressCountryCode))
							objMapiMessage.PhysicalAddresses.WorkAddress.CountryCode = p_ContactItemObj.WorkAddressCountryCode;
						if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostalCode))
							objMapiMessage.PhysicalAddresses.WorkAddress.PostalCode = p_ContactItemObj.BusinessAddressPostalCode;
						if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostOfficeBox))
							objMapiMessage.PhysicalAddresses.WorkAddress.PostOfficeBox = p_ContactItemObj.BusinessAddressPostOfficeBox;
						if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressState))
							objMapiMessage.PhysicalAddresses.WorkAddress.StateOrProvince = p_ContactItemObj.BusinessAddressState;
						if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressStreet))
							objMapiMessage.PhysicalAddresses.WorkAddress.Street = p_ContactItemObj.BusinessAddressStreet;
					}

					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding WorkAddress  due to :- " + ex.Message);
					}

					try
					{
						// Other address parts are copied the same way as the home and work groups,
						// each guarded for empty input.
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddress))
							objMapiMessage.PhysicalAddresses.OtherAddress.Address = p_ContactItemObj.OtherAddress;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressCity))
							objMapiMessage.PhysicalAddresses.OtherAddress.City = p_ContactItemObj.OtherAddressCity;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountry))
							objMapiMessage.PhysicalAddresses.OtherAddress.Country = p_ContactItemObj.OtherAddressCountry;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountryCode))
							objMapiMessage.PhysicalAddresses.OtherAddress.CountryCode = p_ContactItemObj.OtherAddressCountryCode;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostalCode))
							objMapiMessage.PhysicalAddresses.OtherAddress.PostalCode = p_ContactItemObj.OtherAddressPostalCode;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostOfficeBox))
							objMapiMessage.PhysicalAddresses.OtherAddress.PostOfficeBox = p_ContactItemObj.OtherAddressPostOfficeBox;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressState))
							objMapiMessage.PhysicalAddresses.OtherAddress.StateOrProvince = p_ContactItemObj.OtherAddressState;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OtherAddressStreet))
							objMapiMessage.PhysicalAddresses.OtherAddress.Street = p_ContactItemObj.OtherAddressStreet;
					}

					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding OtherAddress  due to :- " + ex.Message);
					}

					try
					{
						// Email1 is also written to DefaultEmailAddress, so the first address
						// becomes the contact's default. Its display name is also written as the
						// default's original display name.
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email1Address))
						{
							objMapiMessage.ElectronicAddresses.Email1.EmailAddress = p_ContactItemObj.Email1Address;
							objMapiMessage.ElectronicAddresses.DefaultEmailAddress.EmailAddress = p_ContactItemObj.Email1Address;
						}
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email1AddressType))
						{
							objMapiMessage.ElectronicAddresses.Email1.AddressType = p_ContactItemObj.Email1AddressType;
							objMapiMessage.ElectronicAddresses.DefaultEmailAddress.AddressType = p_ContactItemObj.Email1AddressType;
						}
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email1DisplayName))
						{
							objMapiMessage.ElectronicAddresses.Email1.DisplayName = p_ContactItemObj.Email1DisplayName;
							objMapiMessage.ElectronicAddresses.DefaultEmailAddress.DisplayName = p_ContactItemObj.Email1DisplayName;
							objMapiMessage.ElectronicAddresses.DefaultEmailAddress.OriginalDisplayName = p_ContactItemObj.Email1DisplayName;
						}

						// Email2, Email3 and the two fax numbers are copied only to their own
						// slots and are never mirrored to the default address.
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email2Address))
							objMapiMessage.ElectronicAddresses.Email2.EmailAddress = p_ContactItemObj.Email2Address;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email2AddressType))
							objMapiMessage.ElectronicAddresses.Email2.AddressType = p_ContactItemObj.Email2AddressType;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email2DisplayName))
							objMapiMessage.ElectronicAddresses.Email2.DisplayName = p_ContactItemObj.Email2DisplayName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email3Address))
							objMapiMessage.ElectronicAddresses.Email3.EmailAddress = p_ContactItemObj.Email3Address;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email3AddressType))
							objMapiMessage.ElectronicAddresses.Email3.AddressType = p_ContactItemObj.Email3AddressType;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Email3DisplayName))
							objMapiMessage.ElectronicAddresses.Email3.DisplayName = p_ContactItemObj.Email3DisplayName;

						if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessFaxNumber))
							objMapiMessage.ElectronicAddresses.BusinessFax.FaxNumber = p_ContactItemObj.BusinessFaxNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HomeFaxNumber))
							objMapiMessage.ElectronicAddresses.HomeFax.FaxNumber = p_ContactItemObj.HomeFaxNumber;


					}

					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding adding Email address due to :- " + ex.Message);
					}

					try
					{
						if (!String.IsNullOrEmpty(p_ContactItemObj.ContactAccount))
							objMapiMessage.PersonalInfo.Account = p_ContactItemObj.ContactAccount;
						if (!String.IsNullOrEmpty(p_ContactItemObj.IMAddress))
							objMapiMessage.PersonalInfo.InstantMessagingAddress = p_ContactItemObj.IMAddress;
						if (!String.IsNullOrEmpty(p_ContactItemObj.InternetFreeBusyAddress))
							objMapiMessage.PersonalInfo.FreeBusyLocation = p_ContactItemObj.InternetFreeBusyAddress;
						if (!String.IsNullOrEmpty(p_ContactItemObj.FTPSite))
							objMapiMessage.PersonalInfo.FtpSite = p_ContactItemObj.FTPSite;
						if (!String.IsNullOrEmpty(p_ContactItemObj.BusinessHomePage))
							objMapiMessage.PersonalInfo.BusinessHomePage = p_ContactItemObj.BusinessHomePage;
						if (!String.IsNullOrEmpty(p_ContactItemObj.ComputerNetworkName))
							objMapiMessage.PersonalInfo.ComputerNetworkName = p_ContactItemObj.ComputerNetworkName;
						if (!String.IsNullOrEmpty(p_ContactItemObj.CustomerID))
							objMapiMessage.PersonalInfo.CustomerId = p_ContactItemObj.CustomerID;
						// Gender converts to a non-empty string for any numeric or enum value, so
						// this test passes and the gender is always cast to MapiContactGender.
						if (!String.IsNullOrEmpty(p_ContactItemObj.Gender.ToString()))
							objMapiMessage.PersonalInfo.Gender = (MapiContactGender)p_ContactItemObj.Gender;
						if (!String.IsNullOrEmpty(p_ContactItemObj.GovernmentIDNumber))
							objMapiMessage.PersonalInfo.GovernmentIdNumber = p_ContactItemObj.GovernmentIDNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Hobby))
							objMapiMessage.PersonalInfo.Hobbies = p_ContactItemObj.Hobby;
						if (!String.IsNullOrEmpty(p_ContactItemObj.HTMLBody))
							objMapiMessage.PersonalInfo.Html = p_ContactItemObj.HTMLBody;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Language))
							objMapiMessage.PersonalInfo.Language = p_ContactItemObj.Language;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Location))
							objMapiMessage.PersonalInfo.Location = p_ContactItemObj.Location;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Body))
							objMapiMessage.PersonalInfo.Notes = p_ContactItemObj.Body;
						if (!String.IsNullOrEmpty(p_ContactItemObj.OrganizationalIDNumber))
							objMapiMessage.PersonalInfo.OrganizationalIdNumber = p_ContactItemObj.OrganizationalIDNumber;
						if (!String.IsNullOrEmpty(p_ContactItemObj.PersonalHomePage))
							objMapiMessage.PersonalInfo.PersonalHomePage = p_ContactItemObj.PersonalHomePage;
						if (!String.IsNullOrEmpty(p_ContactItemObj.ReferredBy))
							objMapiMessage.PersonalInfo.ReferredByName = p_ContactItemObj.ReferredBy;
						if (!String.IsNullOrEmpty(p_ContactItemObj.Spouse))
							objMapiMessage.PersonalInfo.SpouseName = p_ContactItemObj.Spouse;
						// DateTime.MinValue marks an unset date. Only real birthday and
						// anniversary values are written to the contact's events.
						if (p_ContactItemObj.Birthday != DateTime.MinValue)
							objMapiMessage.Events.Birthday = p_ContactItemObj.Birthday;
						if (p_ContactItemObj.Anniversary != DateTime.MinValue)
							objMapiMessage.Events.WeddingAnniversary = p_ContactItemObj.Anniversary;
					}
					catch (Exception ex)
					{
						m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding personal imformation due to :- " + ex.Message);
					}

					try
					{
						// The first categories pass splits on ';' only and keeps empty parts, so
						// "A;;B" gives "A", "", "B". A non-empty list is re-split further down.
						if (p_ContactItemObj.Categories != null)
						{
							objMapiMessage.Categories = p_ContactItemObj.Categories.Split(';');
						}
					}
					catch (Exception)
					{

					}

					try
					{
						if (p_ContactItemObj.Attachments != null)
						{
							foreach (TORTEZA.SysMessagingItems.Attachment attachment in p_ContactItemObj.Attachments)
							{
								try
								{
									// For a photo attachment, the extension comes from Extension
									// or else from the text after the last dot in FileName. For
									// example, "me.face.JPG" yields ".JPG", which matches Jpeg
									// without regard to case. With no extension at all, the bytes
									// are assumed to be Jpeg.
									if (attachment.AttachmentContactPhoto)
									{
										string toCheckExtension = null;
										if (!string.IsNullOrEmpty(attachment.Extension))
											toCheckExtension = attachment.Extension;
										else if (!string.IsNullOrEmpty(attachment.FileName) && attachment.FileName.Contains("."))
											toCheckExtension = attachment.FileName.Substring(attachment.FileName.LastIndexOf('.'));

										MapiContactPhoto objPhoto = null;

										if (string.IsNullOrEmpty(toCheckExtension))
										{
											objPhoto = new MapiContactPhoto(attachment.AsArray, MapiContactPhotoImageFormat.Jpeg);
										}
										else
										{
											// Only .jpg, .jpeg, .bmp, .gif, .tiff and .wmf are
											// recognised. Any other extension, such as ".png" or
											// ".tif", leaves objPhoto null, so no photo is set.
											if (toCheckExtension.Equals(".jpg", StringComparison.OrdinalIgnoreCase)
											|| toCheckExtension.Equals(".jpeg", StringComparison.OrdinalIgnoreCase))
												objPhoto = new MapiContactPhoto(attachment.AsArray, MapiContactPhotoImageFormat.Jpeg);
											else if (toCheckExtension.Equals(".bmp", StringComparison.OrdinalIgnoreCase))
												objPhoto = new MapiContactPhoto(attachment.AsArray, MapiContactPhotoImageFormat.Bmp);
											else if (toCheckExtension.Equals(".gif", StringComparison.OrdinalIgnoreCase))
												objPhoto = new MapiContactPhoto(attachment.AsArray, MapiContactPhotoImageFormat.Gif);
											else if (toCheckExtension.Equals(".tiff", StringComparison.OrdinalIgnoreCase))
												objPhoto = new MapiContactPhoto(attachment.AsArray, MapiContactPhotoImageFormat.Tiff);
											else if (toCheckExtension.Equals(".wmf", StringComparison.OrdinalIgnoreCase))
												objPhoto = new MapiContactPhoto(attachment.AsArray, MapiContactPhotoImageFormat.Wmf);
										}
										if (objPhoto != null)
											objMapiMessage.Photo = objPhoto;
									}
									else if (attachment.AsArray != null)
										objMapiMessage.Attachments.Add(attachment.FileName, attachment.AsArray);
									else if (attachment.AsArray == null && attachment.IsEmbeded)
									{
										// An embedded attachment with no bytes is written to disk,
										// read back by name and content, and then its file is
										// deleted. The name comes from the path returned by
										// CreateEmbeddedAttachment. A failure is logged below and
										// the file removed.
										attachmentFilePath = CreateEmbeddedAttachment(attachmentFilePath, attachment);

										// The stored name is only the file-name part of the
										// temporary path, so the folder part of that path is
										// dropped.
										string filename = Path.GetFileName(attachmentFilePath);
										var bytes = File.ReadAllBytes(attachmentFilePath);

										objMapiMessage.Attachments.Add(filename, bytes);
										File.Delete(attachmentFilePath);
									}

								}
								catch (Exception ex)
								{
									// Per-attachment errors are logged, and the loop moves on to
									// the next attachment. The temporary file is deleted if it
									// still exists. The Exists check covers both a null path and a
									// file that was already removed.
									m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", ex);
									if (File.Exists(attachmentFilePath))
										File.Delete(attachmentFilePath);
								}
							}
						}
					}
					catch
					{

					}

					try
					{
						// The contact is saved as MSG into memory and loaded back as a
						// MapiMessage, because FollowUpManager.SetOptions is applied to a
						// MapiMessage. Position must be reset to 0, or Load would start reading at
						// the end of the stream.
						MemoryStream objMemoryStream = new MemoryStream();
						objMapiMessage.Save(objMemoryStream, ContactSaveFormat.Msg);
						objMemoryStream.Position = 0;

						//load the saved message in MapiMessage Object
						MapiMessage objNewMapiMessage = MapiMessage.Load(objMemoryStream);

						//add follow up flag
						FollowUpOptions objFollowUpOptions = new FollowUpOptions(p_ContactItemObj.FlagRequest, p_ContactItemObj.CreationTime, p_ContactItemObj.FlagDueBy, p_ContactItemObj.ReminderTime);
						// The recipient-side flag request and reminder time are set to the same
						// values as the sender-side ones passed to the constructor.
						objFollowUpOptions.RecipientsFlagRequest = p_ContactItemObj.FlagRequest;
						objFollowUpOptions.RecipientsReminderTime = p_ContactItemObj.ReminderTime;

						try
						{
							// This second split uses both ',' and ';' and drops empty entries, so
							// "A,B;;C" becomes "A", "B", "C". It replaces the first pass, but only
							// on objMapiMessage, because the MSG copy was already made.
							if (!string.IsNullOrEmpty(p_ContactItemObj.Categories))
							{
								char[] sep = { ',', ';' };
								string[] arrCategories = p_ContactItemObj.Categories.Split(sep, StringSplitOptions.RemoveEmptyEntries);
								objMapiMessage.Categories = arrCategories;
							}
						}
						catch (Exception ex)
						{
							m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding categories to Contacts :- " + ex.Message);
						}

						// Flags are applied to the reloaded copy and not to objMapiMessage.
						FollowUpManager.SetOptions(objNewMapiMessage, objFollowUpOptions);
						// A flagged contact is stored as the flagged copy, with the categories
						// set above.
						if (!string.IsNullOrEmpty(p_ContactItemObj.FlagRequest))
						{
							// The copy was saved before the re-split, so the cleaned category list
							// is copied over before the copy is converted back.
							objNewMapiMessage.Categories = objMapiMessage.Categories;
							// If the conversion or cast fails, the empty catch below leaves
							// objMapiMessage as the unflagged contact. Without a FlagRequest, the
							// flagged copy is discarded.
							objMapiMessage = (MapiContact)objNewMapiMessage.ToMapiMessageItem();
						}
					}
					catch
					{

					}

					//set sensitivity				
					try
					{
						// Sensitivity codes map as 1 to Personal, 2 to Private and 3 to
						// Confidential. Any other positive code becomes None. Zero and negative
						// values leave the default untouched.
						if (p_ContactItemObj.Sensitivity > 0)
						{
							switch (p_ContactItemObj.Sensitivity)
							{
								case 1:
									objMapiMessage.Sensitivity = MapiSensitivity.Personal;
									break;
								case 2:
									objMapiMessage.Sensitivity = MapiSensitivity.Private;
									break;
								case 3:
									objMapiMessage.Sensitivity = MapiSensitivity.Confidential;
									break;
								default:
									objMapiMessage.Sensitivity = MapiSensitivity.None;
									break;
							}

						}
					}
					catch
					{

					}
					// Failure to switch the container class is ignored, and the add below is still
					// attempted.
					try
					{
						// Switch the folder to the contact container class while the item is added
						personal_folder1.ChangeContainerClass("IPF.Contact");
					}
					catch (Exception) { }
					// The add is outside any inner try. If it throws, the outer handler returns
					// false and the container-class restore below is skipped.
					personal_folder1.AddMapiMessageItem(objMapiMessage);
					try
					{
						// Restore the folder's original container class
						personal_folder1.ChangeContainerClass(containerClass);
					}
					catch { }
				}
				// Deletes a fixed file name resolved against the current working directory, on
				// both the vCard and manual paths.
				if (File.Exists("MapiContactWithOptions.msg"))
				{
					File.Delete("MapiContactWithOptions.msg");
				}
			}
			catch (Exception ex)
			{
				// Only errors that escape the inner handlers reach here. Logging them and
				// returning false is the only failure signal callers get.
				m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding personal imformation due to :- " + ex.Message);
				return false;
			}
			finally
			{
				// Clearing the local only drops this reference. Nothing is disposed here.
				objMapiMessage = null;
			}
			// Reached after a successful add, even if some field groups, attachments or flag steps
			// failed and were only logged or ignored.
			return true;
		}

	}
}
