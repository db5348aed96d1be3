/*
 * Writes messaging items into PST storage through the Aspose.Email library and reports each
 * outcome through success and failure events. ProcessExportRequest takes one request and switches
 * on the item's IPM class. It fills an ItemInfo with the item's identity and folder, then calls
 * the matching save routine with the storage and create parameters carried on the request. A mail
 * is either loaded from its EML, EMLX or MSG file and converted to a MAPI message, or built field
 * by field when no file path is given. Distribution lists become MAPI distribution lists. In
 * multithreaded, non-multipart mode, the worker puts the request's storage into PendingStorages
 * and calls ThreadSlots.Release after the outcome is raised.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using TORTEZA.Writer;
using Logger;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using TORTEZA.SysMessagingItems;
using MessagingHelper;
using ExportRequests;

internal partial class AsposePstWriter : PSTWriter.PSTWriter
{
  #region --Private Methods--

  #region newMethods

  /// <summary>
  /// Worker for one export request; the parameter is typed object so the method fits a callback
  /// that carries a single untyped state value, but it must be an ExportRequest. Whatever happens
  /// in the switch, control reaches the outcome block. A throw leaves result false, and the item is
  /// reported through the failure event with whichever ItemInfo fields were set before the throw.
  /// An IPM class outside the six cases also ends as a failure, with an almost empty ItemInfo.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void ProcessExportRequest(object o)
  {
    // These are declared before the try so the outcome block below can still read them after an
    // exception in the switch.
    Mail mail = null;
    ItemInfo itemInfo = new ItemInfo();
    ExportRequest request = null;
    string p_strFolderPath = null;
    bool result = false;
    try
    {
      // The cast sits inside the try, so an argument of the wrong type is logged here instead of
      // escaping the method.
      request = (ExportRequest)o;
      // Each case casts the item to the type matching its class; a class and runtime type that
      // disagree throw InvalidCastException, which is logged and leaves the item reported as
      // failed.
      switch (request.x1VpeG7W1L.m_objIPMClassType)
      {
        case IPMClassType.IPM_Note:
          mail = (Mail)request.x1VpeG7W1L;
          // This is the source file handed to saveSysEmailToPST; an empty path makes that method
          // build the message from the mail's fields instead of loading a file.
          string p_tmpEmlPath = mail.m_strEMLFilePath;
          string p_NewPstFileName = null;
          itemInfo.Type = ItemType.Email;
          itemInfo.MD5 = mail.MD5;
          itemInfo.SHA1 = mail.SHA1;
          itemInfo.Subject = mail.Subject;
          itemInfo.Subject = mail.Subject;
          itemInfo.ExportedEntryID = mail.m_objMailID.GetUniqueID();
          itemInfo.EmlPath = mail.m_strEMLFilePath;
          // A folder path on request.ADQpVJms9e takes precedence over the item's own. The chosen
          // path is stored in itemInfo before the renaming below, so the events report the source
          // folder name, not the renamed one.
          if (request.ADQpVJms9e != null)
          {
            itemInfo.FolderPath = p_strFolderPath = request.ADQpVJms9e.m_folderPath;
          }
          else
            itemInfo.FolderPath = p_strFolderPath = mail.FolderPath;
          itemInfo.ReaderID = mail.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;
          // Only the path passed to the save call is renamed, and Replace changes every
          // occurrence: "Mail/($Sent)/Old" becomes "Mail/Sent Items/Old". A null or empty path is
          // passed on as it is.
          if (!string.IsNullOrEmpty(p_strFolderPath))
          {
            if (p_strFolderPath.Contains("($Inbox)"))
              p_strFolderPath = p_strFolderPath.Replace("($Inbox)", "Inbox");
            if (p_strFolderPath.Contains("($Sent)"))
              p_strFolderPath = p_strFolderPath.Replace("($Sent)", "Sent Items");
            if (p_strFolderPath.Contains("($Drafts)"))
              p_strFolderPath = p_strFolderPath.Replace("($Drafts)", "Drafts");
          }
          // GADX19WNb2 holds the name recorded by createPst; the out value handed back is that
          // same name and is not used here.
          result = saveSysEmailToPST(mail, p_tmpEmlPath, p_strFolderPath, GADX19WNb2, out p_NewPstFileName, FolderType.IPF_Note, request.dTIpMRXqTi.QyvpKsOYxt, request.EwBpud1hnP);
          // SavedFilePath is taken from the request whether or not the save succeeded.
          itemInfo.SavedFilePath = request.dTIpMRXqTi.noJpbsbvc9;
          break;
        // Unlike the mail case, the appointment's folder path goes to the save call without the
        // special-folder renaming; the remaining cases follow this same pattern.
        case IPMClassType.IPM_Appointment:
          AppointmentItem appointment = (AppointmentItem)request.x1VpeG7W1L;
          if (request.ADQpVJms9e != null)
          {
            itemInfo.FolderPath = p_strFolderPath = request.ADQpVJms9e.m_folderPath;
          }
          else
            itemInfo.FolderPath = p_strFolderPath = appointment.FolderPath;
          itemInfo.ReaderID = appointment.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
          itemInfo.Subject = appointment.Subject;
          itemInfo.Type = ItemType.Appointment;
          itemInfo.EmlPath = appointment.ICSPath;
          itemInfo.ExportedEntryID = appointment.Appointment_ID.GetUniqueID();
          itemInfo.MD5 = appointment.MD5;
          itemInfo.SHA1 = appointment.SHA1;
          itemInfo.Subject = appointment.Subject;
          result = saveAppoinmentToPST((AppointmentItem)request.x1VpeG7W1L, p_strFolderPath, FolderType.IPF_Appointment, request.dTIpMRXqTi.QyvpKsOYxt, request.EwBpud1hnP);
          itemInfo.SavedFilePath = request.dTIpMRXqTi.noJpbsbvc9;
          appointment = null;
          break;
        case IPMClassType.IPM_Contact:
          ContactItem mailItem = (ContactItem)request.x1VpeG7W1L;
          if (request.ADQpVJms9e != null)
          {
            itemInfo.FolderPath = p_strFolderPath = request.ADQpVJms9e.m_folderPath;
          }
          else
            itemInfo.FolderPath = p_strFolderPath = mailItem.FoldePath;
          itemInfo.ReaderID = mailItem.Contact_ID.m_objFolderID.m_objMailboxId.m_strReaderID;

          itemInfo.Subject = mailItem.FullName;
          itemInfo.Type = ItemType.Appointment;
          itemInfo.Subject = mailItem.FullName;
          itemInfo.ExportedEntryID = mailItem.Contact_ID.GetUniqueID();
          result = saveContactItemToPST(mailItem, p_strFolderPath, FolderType.IPF_Contact, request.dTIpMRXqTi.QyvpKsOYxt, request.EwBpud1hnP);
          itemInfo.SavedFilePath = request.dTIpMRXqTi.noJpbsbvc9;
          mailItem = null;
          break;
        // A distribution list is written with FolderType.IPF_CONTACTS; saveDistLstItemToPST also
        // switches the folder's container class to IPF.Contact while adding it.
        case IPMClassType.IPM_DistList:
          DistListItem distList = (DistListItem)request.x1VpeG7W1L;
          if (request.ADQpVJms9e != null)
          {
            itemInfo.FolderPath = p_strFolderPath = request.ADQpVJms9e.m_folderPath;
          }
          else
            itemInfo.FolderPath = p_strFolderPath = distList.FolderPath;
          itemInfo.ReaderID = distList.DistList_ID.m_objFolderID.m_objMailboxId.m_strReaderID;

          itemInfo.Subject = distList.DLName;
          itemInfo.Type = ItemType.Appointment;
          itemInfo.ExportedEntryID = distList.DistList_ID.GetUniqueID();
          result = saveDistLstItemToPST(distList, p_strFolderPath, FolderType.IPF_CONTACTS, request.dTIpMRXqTi.QyvpKsOYxt, request.EwBpud1hnP);
          itemInfo.SavedFilePath = request.dTIpMRXqTi.noJpbsbvc9;
          distList = null;
          break;
        case IPMClassType.IPM_Task:
          TaskItem task = (TaskItem)request.x1VpeG7W1L;
          if (request.ADQpVJms9e != null)
          {
            itemInfo.FolderPath = p_strFolderPath = request.ADQpVJms9e.m_folderPath;
          }
          else
            itemInfo.FolderPath = p_strFolderPath = task.FolderPath;
          itemInfo.ReaderID = task.Task_ID.m_objFolderID.m_objMailboxId.m_strReaderID;

          itemInfo.Subject = task.Subject;
          itemInfo.Type = ItemType.Task;
          itemInfo.ExportedEntryID = task.Task_ID.GetUniqueID();
          result = AddTaskItem(task, p_strFolderPath, FolderType.IPF_Task, request.dTIpMRXqTi.QyvpKsOYxt, request.EwBpud1hnP);
          itemInfo.SavedFilePath = request.dTIpMRXqTi.noJpbsbvc9;
          task = null;
          break;

        // Items of class IPM_Post are handled as journal items: cast to JournalItem and written by
        // AddJournalItem with FolderType.IPF_Journal.
        case IPMClassType.IPM_Post:
          JournalItem journal = (JournalItem)request.x1VpeG7W1L;
          if (request.ADQpVJms9e != null)
          {
            itemInfo.FolderPath = p_strFolderPath = request.ADQpVJms9e.m_folderPath;
          }
          else
            itemInfo.FolderPath = p_strFolderPath = journal.FolderPath;
          itemInfo.ReaderID = journal.Journal_ID.m_objFolderID.m_objMailboxId.m_strReaderID;

          itemInfo.Subject = journal.Subject;
          itemInfo.Type = ItemType.Journal;
          itemInfo.ExportedEntryID = journal.Journal_ID.GetUniqueID();
          result = AddJournalItem(journal, p_strFolderPath, FolderType.IPF_Journal, request.dTIpMRXqTi.QyvpKsOYxt, request.EwBpud1hnP);
          itemInfo.SavedFilePath = request.dTIpMRXqTi.noJpbsbvc9;
          journal = null;
          break;
      }
    }
    catch (Exception ex)
    {
      // Only the message is logged; result keeps its last value, which is still false unless the
      // save call itself returned true before a later line threw.
      ErrorLogger.LogError("ASPOSEWriter", " Add ", ex.Message);
    }
    // This block runs whether or not the switch threw, so every request produces exactly one
    // success or failure event unless raising it throws.
    try
    {
      try
      {
        // The outcome is kept on the request as well as raised, so whoever holds the request can
        // read it after the worker finishes.
        request.w25p5dC7DW = result;
        if (result)
        {
          RaiseOnExportSuccess(itemInfo);
        }
        else
        {
          // The failure text is generic; the specific cause appears only in the error log written
          // by the save routine.
          itemInfo.ErrorMsg = "Fail To Export";
          RaiseOnExportFailure(itemInfo);
        }
      }
      catch (Exception ex)
      {
        ErrorLogger.LogError("ASPOSEWriter", " Add ", ex.Message);
      }
    }
    finally
    {
      // This runs in the finally block, so the storage goes back to PendingStorages and
      // ThreadSlots is released even when an event handler throws; in multipart or single-threaded
      // mode neither step happens here.
      if (!MultiPartMode && UseMultithreading)
      {
        PendingStorages.Add(request.dTIpMRXqTi);
        ThreadSlots.Release();
      }
    }
  }

  /// <summary>
  /// Builds a MapiDistributionList from the list's members and adds it to the folder resolved from
  /// the path. Members with no email address are skipped, and a member whose conversion throws is
  /// logged and skipped while the rest continue. The method returns false when the list name is
  /// empty or category assignment throws, and true only after the item has been added.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private bool saveDistLstItemToPST(DistListItem p_objDistListItem, string p_strFolderPath, FolderType p_FolderType, PersonalStorage object_PersonalStorge,
    CreateParams p_objParams = null)
  {
    bool result = false;
    MapiDistributionList distList = null;
    FolderInfo folderInfo = null;
    DistListEntry entry = null;
    MapiDistributionListMember member = null;
    string text = null;
    try
    {
      // A failure to create or open the folder is logged and leaves folderInfo null; no members
      // are collected in that case.
      folderInfo = createAsposeFolder(p_strFolderPath, p_FolderType, object_PersonalStorge);
    }
    catch (Exception ex)
    {
      ErrorLogger.LogError("ASPOSEWriter", "saveDistLstItemToPST", "Error while reading contact folder from PST file due to :- " + ex.Message, ex);
    }
    try
    {
      MapiDistributionListMemberCollection mapiDistributionListMemberCollection = new MapiDistributionListMemberCollection();
      if (folderInfo != null)
      {
        // The folder's current container class is saved so it can be put back after the list is
        // added.
        text = folderInfo.ContainerClass;
        if (p_objDistListItem.Members != null)
        {
          // Members is iterated as plain objects and cast one by one, so an element that is not a
          // DistListEntry fails only its own iteration.
          foreach (object item in p_objDistListItem.Members)
          {
            try
            {
              entry = (DistListEntry)item;
              if (!string.IsNullOrEmpty(entry.EmailID))
              {
                member = new MapiDistributionListMember(entry.Name, entry.EmailID);
                member.AddressType = entry.Type;
                if (entry.EntryID != null)
                {
                  // The entry ID string is stored as its UTF-8 bytes: "AB" becomes the two bytes
                  // 0x41 and 0x42.
                  member.EntryId = Encoding.UTF8.GetBytes(entry.EntryID);
                }
                mapiDistributionListMemberCollection.Add(member);
              }
            }
            catch (Exception ex)
            {
              ErrorLogger.LogError("ASPOSEWriter", "saveDistLstItemToPST", ex);
            }
          }

        }
      }
      entry = null;
      // The list name alone decides whether anything is saved; an empty name returns false even
      // when members were collected.
      if (!string.IsNullOrEmpty(p_objDistListItem.DLName))
      {
        distList = new MapiDistributionList(p_objDistListItem.DLName, mapiDistributionListMemberCollection);
      }
      else
      {
        ErrorLogger.LogError("ASPOSEWriter", "saveDistLstItemToPST", "Distribution List members found empty, can't save item");
        return result;
      }
      try
      {
        // Categories is a semicolon-separated string: "Work;Family" becomes the two categories
        // "Work" and "Family". Any exception here aborts the save with false.
        if (!string.IsNullOrEmpty(p_objDistListItem.Categories))
          distList.Categories = p_objDistListItem.Categories.Split(';');
      }
      catch (Exception ex)
      {
        ErrorLogger.LogError("ASPOSEWriter", "saveDistLstItemToPST", "Error Assinging Categories : " + ex.Message);
        return result;
      }

      try
      {
        // The container class is switched to IPF.Contact only for the add and restored to the
        // saved value afterwards. Both changes swallow their errors so the item is still written
        // to a folder whose class cannot be changed.
        folderInfo.ChangeContainerClass("IPF.Contact");
      }
      catch
      {
      }
      folderInfo.AddMapiMessageItem(distList);
      try
      {
        folderInfo.ChangeContainerClass(text);
      }
      catch
      {
      }
      result = true;
    }
    catch (Exception ex)
    {
      ErrorLogger.LogError("ASPOSEWriter", "saveDistLstItemToPST", ex);
    }
    return result;
  }

  #endregion

  #region ---Create New PST---

  /// <summary>
  /// Records p_pstFileName in GADX19WNb2, the name ProcessExportRequest later passes to
  /// saveSysEmailToPST; no storage is opened here. Returns false only if an exception is thrown
  /// before the name is stored.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private bool createPst(string p_pstFileName)
  {
    string p_strFunction = "createPST";
    try
    {
      Aspose.Email.License license = new Aspose.Email.License();

      GADX19WNb2 = p_pstFileName;

    }
    catch (Exception ex)
    {
      ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "Error while creating new pst due to :- " + ex.Message);
      return false;
    }
    finally
    {
    }
    return true;
  }

  #endregion

  #region --SaveEmailItemToPST---

  /// <summary>
  /// Writes one mail into the folder resolved from p_folderPath and returns true once the message
  /// has been added. When the folder resolves and p_tmpEmlPath is non-empty, the file is loaded,
  /// converted to Unicode MAPI and flagged; otherwise a MailMessage is built from the item's
  /// fields, attachments and bodies, then converted. Both paths apply follow-up flags and
  /// ApplyMailProperties before AddMessage, and the finally block disposes whatever message objects
  /// remain.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private bool saveSysEmailToPST(Mail p_sysEmail, string p_tmpEmlPath, string p_folderPath, string p_pstFileName, out string p_NewPstFileName, FolderType p_FolderType,
    PersonalStorage object_PersonalStorge, CreateParams p_objParams = null)
  {
    string p_strFunction = "saveSysEmailToPST";
    // The out value is only the incoming name; it is assigned first so every return path,
    // including the exception paths, leaves it set.
    p_NewPstFileName = (p_pstFileName);
    bool result = false;
    bool isHidden = false;
    MailMessage mailMessage = null;
    MapiMessage mapiMessage = null;
    FolderInfo folderInfo = null;
    string contentID = string.Empty;
    try
    {
      try
      {
        string text = p_tmpEmlPath;
        folderInfo = createAsposeFolder(p_folderPath, p_FolderType, object_PersonalStorge);
        try
        {
          // Managed heap size in MiB by integer division: 600,000,000 bytes / 1024 / 1024 gives
          // 572, which is above 500, so a full collection is forced before the next file is
          // loaded.
          long num = GC.GetTotalMemory(forceFullCollection: false) / 1024L / 1024L;
          if (num > 500)
          {
            GC.Collect();
          }
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "Error while Calculating Memory  " + ex.Message);
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        // The file path is taken only with a resolved folder and a non-empty source path; anything
        // else falls through to building the message from fields.
        if (folderInfo != null && !string.IsNullOrEmpty(text))
        {
          try
          {
            // The extension is lower-cased before comparing, so "Mail.EML" loads as EML; the three
            // checks are independent, and at most one can match.
            if (Path.GetExtension(text).ToLower() == ".eml")
            {
              try
              {
                mailMessage = MailMessage.Load(text, new EmlLoadOptions());
                // Reply-to addresses are copied in order into the shared FolderNames field,
                // replacing its previous contents, and then removed from the message before
                // conversion: two reply-to addresses give a two-element array.
                if (mailMessage.ReplyToList.Count > 0)
                {
                  int num2 = 0;
                  FolderNames = new string[mailMessage.ReplyToList.Count];
                  foreach (MailAddress item in mailMessage.ReplyToList)
                  {
                    FolderNames[num2] = item.Address.ToString();
                    num2++;
                  }
                  mailMessage.ReplyToList.Clear();
                }
              }
              catch (OutOfMemoryException)
              {
                // On OutOfMemoryException the load is retried once after a collection; a second
                // failure goes on to the IOException and Exception handlers below.
                GC.Collect();
                ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "Error while loading file in mapimessage due to outOfMemoryException.");
                ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "SUBJECT FAILED=>" + p_sysEmail.Subject);
                mailMessage = MailMessage.Load(text, new EmlLoadOptions());
              }
            }
            if (Path.GetExtension(text).ToLower() == ".emlx")
            {
              try
              {
                mailMessage = MailMessage.Load(text, new EmlxLoadOptions());
              }
              catch (OutOfMemoryException)
              {
                ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "Error while loading file in mapimessage due to outOfMemoryException.");
                GC.Collect();
                mailMessage = MailMessage.Load(text, new EmlLoadOptions());
              }
            }
            if (Path.GetExtension(text).ToLower() == ".msg")
            {
              try
              {
                mailMessage = MailMessage.Load(text, new MsgLoadOptions());
              }
              catch (OutOfMemoryException)
              {
                ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "Error while loading file in mapimessage due to outOfMemoryException.");
                GC.Collect();
                mailMessage = MailMessage.Load(text, new MsgLoadOptions());
              }
            }
            // Item properties are applied to the MailMessage before conversion, and
            // ApplyMailProperties then runs on the converted MAPI message with true, the variant
            // used for loaded files.
            setpropertyToMailObject(ref mailMessage, p_sysEmail);
            mapiMessage = MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
            ApplyMailProperties(ref mapiMessage, p_sysEmail, true);
            try
            {
              // Follow-up data is written only when FlagRequest has text. Each date is used only
              // when strictly between MinValue and MaxValue, otherwise MinValue is passed: a
              // FlagDueBy of MaxValue goes in as MinValue.
              if (!string.IsNullOrEmpty(p_sysEmail.FlagRequest))
              {
                DateTime value = DateTime.MinValue;
                DateTime value2 = DateTime.MinValue;
                DateTime value3 = DateTime.MinValue;
                if (p_sysEmail.FlagStartBy.HasValue && p_sysEmail.FlagStartBy.Value > DateTime.MinValue && p_sysEmail.FlagStartBy.Value < DateTime.MaxValue)
                {
                  value = p_sysEmail.FlagStartBy.Value;
                }
                if (p_sysEmail.ReminderTime > DateTime.MinValue && p_sysEmail.ReminderTime < DateTime.MaxValue)
                {
                  value2 = p_sysEmail.ReminderTime;
                }
                if (p_sysEmail.FlagDueBy > DateTime.MinValue && p_sysEmail.FlagDueBy < DateTime.MaxValue)
                {
                  value3 = p_sysEmail.FlagDueBy;
                }

                // The arguments are request, start, due and reminder, so value is the start date,
                // value3 the due date and value2 the reminder time.
                FollowUpOptions options = new FollowUpOptions(p_sysEmail.FlagRequest, value, value3, value2);
                FollowUpManager.SetOptions(mapiMessage, options);
                // A FlagStatus of 1 marks the flag completed and also stores
                // PR_FLAG_COMPLETE_TIME, converted from FlagCompleted by ToFileTimeBytes.
                if (p_sysEmail.FlagStatus == 1)
                {
                  FollowUpManager.MarkAsCompleted(mapiMessage);
                  MapiProperty completeTimeProperty = new MapiProperty(MapiPropertyTag.PR_FLAG_COMPLETE_TIME, ToFileTimeBytes(p_sysEmail.FlagCompleted));
                  mapiMessage.SetProperty(completeTimeProperty);
                  completeTimeProperty = null;
                }
              }
            }
            catch (Exception ex)
            {
              ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
            }
            mapiMessage.SetMessageFlags(mapiMessage.Flags & ~MapiMessageFlags.MSGFLAG_UNSENT);
            folderInfo.AddMessage(mapiMessage);
            result = true;
            // The MAPI message is disposed and nulled before returning, so the finally block does
            // not dispose it a second time; the MailMessage is still disposed there.
            mapiMessage.Dispose();
            mapiMessage = null;

            return result;
          }
          catch (IOException ex)
          {
            // A full disk is recognised by this message text; it raises the drive-full event
            // instead of logging, and the method returns false.
            if (ex.Message.Contains("There is not enough space on the disk"))
            {
              RaiseOnExportDriveFull();
            }
            else
            {
              ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "Error while loading file in mapimessage due to " + ex.Message);
              ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
            }
          }
          catch (Exception ex)
          {
            // The retry converts the already loaded MailMessage again after a collection. If the
            // load itself failed, mailMessage is null, nothing is retried and false is returned.
            // The retry repeats only conversion and ApplyMailProperties; follow-up flags and the
            // unsent-flag change are not applied again.
            ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "SUBJECT FAILED=>" + p_sysEmail.Subject + "GOING FOR DISPOSE MEMORY AND TRYING AGAIN");
            ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
            try
            {
              GC.Collect();
              if (mailMessage != null)
              {
                mapiMessage = MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
                ApplyMailProperties(ref mapiMessage, p_sysEmail, true);
                folderInfo.AddMessage(mapiMessage);
                result = true;
              }
              mapiMessage?.Dispose();
              mapiMessage = null;
            }
            catch (Exception retryEx)
            {
              ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "SUBJECT FAILED=>" + p_sysEmail.Subject);
              ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "MAIL FAILED");
              ErrorLogger.LogError("ASPOSEWriter", p_strFunction, retryEx);
            }
          }
          return result;
        }
        // Field-by-field path. Each property is set in its own try, so one bad value, such as an
        // address the library rejects, is logged while the remaining fields are still applied.
        mailMessage = new MailMessage();
        try
        {
          if (!string.IsNullOrEmpty(p_sysEmail.To))
            mailMessage.To = new MailAddress(p_sysEmail.To, true);
          else
            mailMessage.To.Add(" ");
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          if (!string.IsNullOrEmpty(p_sysEmail.Subject))
            mailMessage.Subject = p_sysEmail.Subject;
          else
            mailMessage.Subject = "";
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          if (!string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
            mailMessage.From = new MailAddress(p_sysEmail.SenderEmailAddress, true);
          else
            mailMessage.From = new MailAddress(" ");
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          if (!string.IsNullOrEmpty(p_sysEmail.BCC))
            mailMessage.Bcc = new MailAddress(p_sysEmail.BCC, true);
          else
            mailMessage.Bcc = new MailAddress(string.Empty);
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          if (!string.IsNullOrEmpty(p_sysEmail.CC))
            mailMessage.CC = new MailAddress(p_sysEmail.CC, true);
          else
            mailMessage.CC = new MailAddress(" ");
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          // An unset SentOn, equal to MinValue, is replaced by DateTime.FromFileTimeUtc(0), the
          // start of the file-time range.
          if (p_sysEmail.SentOn != DateTime.MinValue)
            mailMessage.Date = p_sysEmail.SentOn;
          else
            mailMessage.Date = DateTime.FromFileTimeUtc(0L);
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        // An importance outside 0 to 2, for example 5, leaves Priority untouched.
        try
        {
          // Importance values 0, 1 and 2 map to Low, Normal and High.
          if (p_sysEmail.Importance >= 0 && p_sysEmail.Importance <= 2)
            mailMessage.Priority = p_sysEmail.Importance == 0 ? MailPriority.Low : (p_sysEmail.Importance == 1 ? MailPriority.Normal : MailPriority.High);
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          if (!string.IsNullOrEmpty(p_sysEmail.ReplyTo))
            mailMessage.ReplyToList = new MailAddress(p_sysEmail.ReplyTo);
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          // Plain and HTML bodies are both kept when present; only the HTML body marks the message
          // as HTML.
          if (!string.IsNullOrEmpty(p_sysEmail.Body))
            mailMessage.Body = p_sysEmail.Body;
          if (!string.IsNullOrEmpty(p_sysEmail.HTMLBody))
          {
            mailMessage.HtmlBody = p_sysEmail.HTMLBody;
            mailMessage.IsBodyHtml = true;
          }
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          // Hidden attachments are not added as files; each is passed to GetCIDString, which
          // receives p_strContentID by reference across the whole loop. Visible attachments are
          // loaded from their path. AddAlternateViews runs once after the loop with whatever
          // p_strContentID then holds, and only when the mail has at least one attachment.
          if (p_sysEmail.Attachments != null && p_sysEmail.Attachments.Count > 0)
          {
            string p_strContentID = "";
            for (short num3 = 0; num3 < p_sysEmail.Attachments.Count; num3 = (short)(num3 + 1))
            {
              Aspose.Email.Attachment asposeAttachment = null;
              try
              {
                try
                {
                  TORTEZA.SysMessagingItems.Attachment attachment = (TORTEZA.SysMessagingItems.Attachment)p_sysEmail.Attachments[num3];
                  // isHidden is reassigned on every pass, so one attachment's state never carries
                  // over to the next.
                  if (attachment.Hidden)
                  {
                    isHidden = true;
                  }
                  else
                  {
                    isHidden = false;
                  }
                  if (attachment != null && isHidden)
                  {
                    GetCIDString(ref mailMessage, attachment, ref p_strContentID);
                  }
                  if (!isHidden)
                  {
                    if (!string.IsNullOrEmpty(attachment.Attachment_Path))
                    {
                      asposeAttachment = new Aspose.Email.Attachment(attachment.Attachment_Path);
                    }
                    mailMessage.AddAttachment(asposeAttachment);
                    asposeAttachment = null;
                  }
                }
                catch (Exception ex)
                {
                  ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
                }
              }
              finally
              {
                // Only an attachment that was not handed to the message is disposed here; an added
                // one is released with the message.
                asposeAttachment?.Dispose();
                asposeAttachment = null;
              }
            }
            AddAlternateViews(ref mailMessage, p_strContentID);
          }
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        // This conversion is outside any local try, so a failure goes to the catch of the
        // enclosing block and the method returns false.
        mapiMessage = MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
        try
        {
          if (!string.IsNullOrEmpty(p_sysEmail.FlagRequest))
          {
            DateTime dateTime = DateTime.MinValue;
            DateTime dateTime2 = DateTime.MinValue;
            DateTime dateTime3 = DateTime.MinValue;
            if (p_sysEmail.FlagStartBy.HasValue && p_sysEmail.FlagStartBy.Value > DateTime.MinValue && p_sysEmail.FlagStartBy.Value < DateTime.MaxValue)
            {
              dateTime = p_sysEmail.FlagStartBy.Value;
            }
            if (p_sysEmail.ReminderTime > DateTime.MinValue && p_sysEmail.ReminderTime < DateTime.MaxValue)
              dateTime2 = p_sysEmail.ReminderTime;
            if (p_sysEmail.FlagDueBy > DateTime.MinValue && p_sysEmail.FlagDueBy < DateTime.MaxValue)
              dateTime3 = p_sysEmail.FlagDueBy;

            // Unlike the loaded-file path, start and due dates are cut to their date part while
            // the reminder keeps its time: a due time of 14:30 is stored as midnight of the same
            // day.
            FollowUpOptions followUpOptions = new FollowUpOptions(p_sysEmail.FlagRequest, dateTime.Date, dateTime3.Date, dateTime2);
            FollowUpManager.SetOptions(mapiMessage, followUpOptions);
            if (p_sysEmail.FlagStatus == 1)
            {
              FollowUpManager.MarkAsCompleted(mapiMessage);
              MapiProperty completeTimeProperty = new MapiProperty(MapiPropertyTag.PR_FLAG_COMPLETE_TIME, ToFileTimeBytes(p_sysEmail.FlagCompleted));
              mapiMessage.SetProperty(completeTimeProperty);
              completeTimeProperty = null;
            }
          }
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        try
        {
          // An unread item has only the read bit cleared; the other flags are kept.
          if (p_sysEmail.UnRead)
            mapiMessage.SetMessageFlags(mapiMessage.Flags & ~MapiMessageFlags.MSGFLAG_READ);
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }

        try
        {
          // The RTF body is set on the converted MAPI message, after the bodies given to the
          // MailMessage have already been converted.
          if (!string.IsNullOrEmpty(p_sysEmail.RTFBody))
            mapiMessage.BodyRtf = p_sysEmail.RTFBody;
        }
        catch (Exception ex)
        {
          ErrorLogger.LogError("ASPOSEWriter", p_strFunction, ex);
        }
        // The false argument selects the variant of ApplyMailProperties used for messages built
        // from fields.
        ApplyMailProperties(ref mapiMessage, p_sysEmail, false);
        // As for a loaded file, the item is stored as a sent message rather than a draft.
        mapiMessage.SetMessageFlags(mapiMessage.Flags & ~MapiMessageFlags.MSGFLAG_UNSENT);
        folderInfo.AddMessage(mapiMessage);
        result = true;
      }
      catch (Exception ex)
      {
        // Any exception from either path lands here: the full exception text is logged along with
        // the subject, and false is returned.
        Logger.ExceptionLogger ExceptionLogger = ErrorLogger;
        string source = "ASPOSEWriter";
        string text2 = p_strFunction + "::: Creating Mail Outer->";
        string str = " Exception :";
        Exception ex2 = ex;
        ExceptionLogger.LogError(source, text2, str + ((ex2 != null) ? ex2.ToString() : null));
        result = false;
        ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "SUBJECT FAILED=>" + p_sysEmail.Subject);
      }
    }
    catch (Exception ex)
    {
      // Everything after the local declarations is inside the inner try, so this handler catches
      // only exceptions thrown by the inner handler itself.
      Logger.ExceptionLogger ExceptionLogger2 = ErrorLogger;
      string source2 = "ASPOSEWriter";
      string text3 = p_strFunction + "::: Outer loop ->";
      string str2 = " Exception :";
      Exception ex3 = ex;
      ExceptionLogger2.LogError(source2, text3, str2 + ((ex3 != null) ? ex3.ToString() : null));
      result = false;
      ErrorLogger.LogError("ASPOSEWriter", p_strFunction, "SUBJECT FAILED=>" + p_sysEmail.Subject);
    }
    finally
    {
      // Objects still held are disposed here; those already disposed and nulled earlier are
      // skipped, so nothing is disposed twice.
      folderInfo = null;
      if (mapiMessage != null)
        mapiMessage.Dispose();
      mapiMessage = null;
      if (mailMessage != null)
        mailMessage.Dispose();
      mailMessage = null;
    }
    return result;
  }

  #endregion

  #endregion
}
