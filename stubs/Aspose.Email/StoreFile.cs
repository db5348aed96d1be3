// Stand-in for the Aspose.Email library (the PST file itself), written from the callers in
// 004_PSTWriter/src/PSTWriter. The file is plain UTF-8 text that only grows: a header line, then one
// record a line, its fields separated by tabs (\ \t \n \r escaped with a backslash):
//   S  <store display name>
//   F  <folder id> <parent id> <name> <container class>     (the root folder is id 0)
//   C  <folder id> <container class>
//   M  <folder id> <entry id> <name=value>...                (the item's fields, see ItemRecord)
// Each record is flushed as it is added, so the file's size on disk grows with every folder and item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Email.Storage
{
    internal sealed class StoreFile
    {
        internal const string Header = "PST-STAND-IN 1";

        private readonly string path;
        private FileStream stream;
        private bool closed;
        private bool cutOff;

        internal StoreFile(string path)
        {
            this.path = path;
        }

        internal void Create()
        {
            stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            Append(Header);
        }

        /// <summary>Hands each record (its fields and where it starts) to the caller, in file order.</summary>
        internal void ReadAll(Action<string[], long> record)
        {
            using (var file = new BufferedStream(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                var line = new MemoryStream();
                long start = 0, position = 0;
                int b;
                while ((b = file.ReadByte()) >= 0)
                {
                    position++;
                    if (b != '\n')
                    {
                        line.WriteByte((byte)b);
                        continue;
                    }
                    string text = Encoding.UTF8.GetString(line.ToArray());
                    if (start == 0 && text != Header)
                        throw new InvalidDataException(path + " is not a PST file of this stand-in.");
                    record(Split(text), start);
                    line.SetLength(0);
                    start = position;
                }
                if (start == 0)
                    throw new InvalidDataException(path + " is not a PST file of this stand-in.");
                // A record cut off by a crash is left out, and the next one starts on a new line.
                cutOff = line.Length > 0;
            }
        }

        /// <summary>Appends one record and returns where it starts.</summary>
        internal long Append(params string[] fields)
        {
            if (closed)
                throw new ObjectDisposedException(path);
            if (stream == null)
                stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            if (cutOff)
            {
                stream.WriteByte((byte)'\n');
                cutOff = false;
            }
            long start = stream.Position;
            byte[] line = Encoding.UTF8.GetBytes(Encode(fields) + "\n");
            stream.Write(line, 0, line.Length);
            stream.Flush();
            return start;
        }

        internal string[] ReadRecord(long start)
        {
            using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                file.Position = start;
                var line = new MemoryStream();
                int b;
                while ((b = file.ReadByte()) >= 0 && b != '\n')
                    line.WriteByte((byte)b);
                return Split(Encoding.UTF8.GetString(line.ToArray()));
            }
        }

        internal void Close()
        {
            closed = true;
            stream?.Dispose();
            stream = null;
        }

        internal static string Encode(IEnumerable<string> fields)
        {
            return string.Join("\t", fields.Select(f => (f ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r")));
        }

        internal static string[] Split(string line)
        {
            return line.Split('\t').Select(Unescape).ToArray();
        }

        /// <summary>The "name=value" fields of a record, from the given field on.</summary>
        internal static Dictionary<string, string> Decode(string[] record, int first)
        {
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (string field in record.Skip(first))
            {
                int eq = field.IndexOf('=');
                if (eq > 0)
                    fields[field.Substring(0, eq)] = field.Substring(eq + 1);
            }
            return fields;
        }

        private static string Unescape(string field)
        {
            var s = new StringBuilder(field.Length);
            for (int i = 0; i < field.Length; i++)
            {
                char c = field[i];
                if (c == '\\' && i + 1 < field.Length)
                {
                    c = field[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                s.Append(c);
            }
            return s.ToString();
        }
    }
}
