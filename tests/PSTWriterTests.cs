using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using PSTWriter;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The writer keeps its logger and multipart flag in static fields, so its tests run one at a time.
    /// </summary>
    [CollectionDefinition("PSTWriter", DisableParallelization = true)]
    public class PSTWriterCollection { }

    [Collection("PSTWriter")]
    public class PSTWriterTests : IDisposable
    {
        private static readonly string EmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "PSTWriter", "mail.eml");
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "pstwriter-" + Guid.NewGuid().ToString("N"));
        private readonly List<ItemInfo> m_exported = new List<ItemInfo>();
        private readonly List<ItemInfo> m_failed = new List<ItemInfo>();

        public PSTWriterTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>Creates the writer the way the writer manager does.</summary>
        private ASPOSEWriter NewWriter(Mode p_mode, string p_path, long p_sizeLimit)
        {
            var writerParams = new CreateWriterParams { p_strPath = p_path, objMode = p_mode, SizeLimit = p_sizeLimit };
            var writer = new ASPOSEWriter(writerParams.objMode, writerParams.p_strPath, writerParams.SizeLimit, writerParams);
            writer.OnExportSuccess += m_exported.Add;
            writer.OnExportFailure += m_failed.Add;
            return writer;
        }

        private bool Add(ASPOSEWriter p_writer, string p_folderPath, Mail p_mail)
        {
            var folder = new Folder { m_folderPath = p_folderPath };
            return p_writer.AddItem(folder, new CreateParams { objGenericMsgItem = p_mail, TempStorageFolderPath = m_dir });
        }

        private static Mail FieldMail(string p_subject)
        {
            return new Mail
            {
                Subject = p_subject,
                To = "bob.roe@example.com",
                SenderEmailAddress = "ann.lee@example.com",
                SenderName = "Ann Lee",
                Body = "Body of " + p_subject,
                SentOn = new DateTime(2024, 4, 2, 9, 30, 0)
            };
        }

        private static List<MapiMessage> Messages(string p_pstPath, params string[] p_folders)
        {
            using (PersonalStorage pst = PersonalStorage.FromFile(p_pstPath))
            {
                FolderInfo folder = pst.RootFolder;
                foreach (string name in p_folders)
                    folder = folder.GetSubFolder(name);
                return folder.GetContents().Select(info => pst.ExtractMessage(info)).ToList();
            }
        }

        [Fact]
        public void MailsFromAnEmlFileAndFromFieldsLandInTheirFolders()
        {
            string pstPath = Path.Combine(m_dir, "Case.pst");
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, 0);

            Assert.True(Add(writer, "($Inbox)", new Mail { m_strEMLFilePath = EmlPath, Subject = "Quarterly figures" }));
            Assert.True(Add(writer, "Projects\\Q3", FieldMail("Budget")));
            writer.Release();

            MapiMessage fromEml = Assert.Single(Messages(pstPath, "Inbox"));
            Assert.Equal("Quarterly figures", fromEml.Subject);
            Assert.Equal("ann.lee@example.com", fromEml.SenderEmailAddress);
            Assert.Contains("first quarter", fromEml.Body);

            MapiMessage fromFields = Assert.Single(Messages(pstPath, "Projects", "Q3"));
            Assert.Equal("Budget", fromFields.Subject);
            Assert.Equal("Body of Budget", fromFields.Body);
            Assert.Equal("bob.roe@example.com", fromFields.Recipients.Single().EmailAddress);

            Assert.Equal(new[] { "($Inbox)", "Projects\\Q3" }, m_exported.Select(i => i.FolderPath));
            Assert.All(m_exported, i => Assert.Equal(pstPath, i.SavedFilePath));
            Assert.Empty(m_failed);
        }

        [Fact]
        public void ASecondFileStartsWhenTheSizeLimitIsReached()
        {
            // The limit is one byte above an empty PST, so the first mail fits and the second does not.
            string probePath = Path.Combine(m_dir, "probe", "Case.pst");
            Directory.CreateDirectory(Path.GetDirectoryName(probePath));
            NewWriter(Mode.CREATE, probePath, 0).Release();
            long emptySize = new FileInfo(probePath).Length;

            string pstPath = Path.Combine(m_dir, "Case.pst");
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, emptySize + 1);
            Assert.True(Add(writer, "Inbox", FieldMail("First")));
            Assert.True(Add(writer, "Inbox", FieldMail("Second")));
            writer.Release();

            string secondPath = Path.Combine(m_dir, "Case_1.pst");
            Assert.Equal(new[] { pstPath, secondPath }, m_exported.Select(i => i.SavedFilePath));
            Assert.Equal("First", Messages(pstPath, "Inbox").Single().Subject);
            Assert.Equal("Second", Messages(secondPath, "Inbox").Single().Subject);
        }

        [Fact]
        public void AWriterInInjectModeAddsToTheExistingFile()
        {
            string pstPath = Path.Combine(m_dir, "MergedExport.pst");
            ASPOSEWriter first = NewWriter(Mode.CREATE, pstPath, 0);
            Add(first, "Inbox", FieldMail("First run"));
            first.Release();

            ASPOSEWriter second = NewWriter(Mode.INJECT, pstPath, 0);
            Assert.True(Add(second, "Inbox", FieldMail("Second run")));
            second.Release();

            Assert.Equal(new[] { "First run", "Second run" }, Messages(pstPath, "Inbox").Select(m => m.Subject));
            Assert.False(File.Exists(Path.Combine(m_dir, "MergedExport_1.pst")));
        }

        [Fact]
        public void AMailThatCannotBeWrittenRaisesTheFailureEvent()
        {
            string pstPath = Path.Combine(m_dir, "Case.pst");
            ASPOSEWriter writer = NewWriter(Mode.CREATE, pstPath, 0);

            Mail missing = new Mail { m_strEMLFilePath = Path.Combine(m_dir, "missing.eml"), Subject = "Lost" };
            Assert.False(Add(writer, "Inbox", missing));
            writer.Release();

            ItemInfo failure = Assert.Single(m_failed);
            Assert.Equal("Fail To Export", failure.ErrorMsg);
            Assert.Equal("Lost", failure.Subject);
            Assert.Equal("Inbox", failure.FolderPath);
            Assert.Empty(m_exported);
            Assert.Empty(Messages(pstPath, "Inbox"));
        }
    }
}
