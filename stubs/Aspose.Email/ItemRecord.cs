// Stand-in for the Aspose.Email library (how a stored item is kept), written from the callers in
// 004_PSTWriter/src/PSTWriter. An item becomes flat "name=value" fields by its public properties
// (nested ones as "Users.Owner", lists as "Recipients[0].EmailAddress", a subtype as ".$type",
// tagged properties as "0x0037001E" with Base64 data, named ones as "Named:X") and is rebuilt from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Mapi
{
    internal static class ItemRecord
    {
        internal static SortedDictionary<string, string> Fields(object item)
        {
            var fields = new SortedDictionary<string, string>(StringComparer.Ordinal) { ["$type"] = item.GetType().FullName };
            Write(item, string.Empty, fields);
            return fields;
        }

        internal static object Create(IDictionary<string, string> fields)
        {
            object item = New(typeof(ItemRecord).Assembly.GetType(fields["$type"], true));
            Read(item, string.Empty, fields);
            return item;
        }

        internal static void Save(object item, Stream stream)
        {
            // Each item goes to the stream as one UTF-8 text line of its name=value fields,
            // whereas Aspose.Email stores items in the binary PST layout.
            byte[] line = Encoding.UTF8.GetBytes(StoreFile.Encode(Fields(item).Select(f => f.Key + "=" + f.Value)) + "\n");
            stream.Write(line, 0, line.Length);
        }

        /// <summary>Copies what every item has (MapiMessageItemBase) from one item to another.</summary>
        internal static void CopyBase(MapiMessageItemBase from, MapiMessageItemBase to)
        {
            foreach (PropertyInfo p in typeof(MapiMessageItemBase).GetProperties())
                if (p.CanWrite)
                    p.SetValue(to, p.GetValue(from, null), null);
            to.Attachments.Clear();
            to.Attachments.AddRange(from.Attachments);
            foreach (KeyValuePair<long, MapiProperty> p in from.Properties)
                to.Properties[p.Key] = p.Value;
            foreach (KeyValuePair<string, string> p in from.named)
                to.named[p.Key] = p.Value;
        }

        internal static string Scalar(object value)
        {
            switch (value)
            {
                case string s: return s;
                case byte[] b: return Convert.ToBase64String(b);
                case DateTime d: return d.ToString("o", CultureInfo.InvariantCulture);
                case TimeSpan t: return t.ToString("c", CultureInfo.InvariantCulture);
                case Enum e: return e.ToString();
                case IConvertible c when value.GetType().IsPrimitive: return c.ToString(CultureInfo.InvariantCulture);
                default: return null;
            }
        }

        /// <summary>A value as MAPI property bytes: integers little-endian, times as FILETIME, text as UTF-16.</summary>
        internal static byte[] Bytes(object value)
        {
            switch (value)
            {
                case byte[] b: return b;
                case int i: return BitConverter.GetBytes(i);
                case bool b: return BitConverter.GetBytes(b);
                case DateTime d: return BitConverter.GetBytes(d.Year < 1602 ? 0L : d.ToFileTime());
                default: return Encoding.Unicode.GetBytes(Scalar(value) ?? string.Empty);
            }
        }

        private static bool IsScalar(Type t)
        {
            return t == typeof(string) || t == typeof(byte[]) || t == typeof(DateTime) || t == typeof(TimeSpan) || t.IsEnum || t.IsPrimitive;
        }

        private static object Parse(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(byte[])) return Convert.FromBase64String(s);
            if (t == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (t == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (t.IsEnum) return Enum.Parse(t, s);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<PropertyInfo> Properties(object item)
        {
            // The tagged properties are kept on their own (below), not as a dictionary.
            return item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0
                         && !(p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IDictionary<,>)));
        }

        private static Type ElementType(Type list)
        {
            return list.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)).GetGenericArguments()[0];
        }

        private static object New(Type t)
        {
            return Activator.CreateInstance(t, true);
        }

        private static void Write(object item, string prefix, IDictionary<string, string> fields)
        {
            if (item is MapiPropertyContainer container)
            {
                foreach (MapiProperty p in container.Properties.Values)
                {
                    string key = prefix + "0x" + p.Tag.ToString("X8");
                    if (p.Data != null)
                        fields[key] = Convert.ToBase64String(p.Data);
                    else
                        for (int i = 0; i < p.Values.Count; i++)
                            fields[key + "[" + i + "]"] = Scalar(p.Values[i]);
                }
                foreach (KeyValuePair<string, string> p in container.named)
                    fields[prefix + "Named:" + p.Key] = p.Value;
            }
            foreach (PropertyInfo p in Properties(item))
            {
                object value = p.GetValue(item, null);
                if (value != null)
                    WriteValue(value, prefix + p.Name, p.PropertyType, fields);
            }
        }

        private static void WriteValue(object value, string key, Type declared, IDictionary<string, string> fields)
        {
            string scalar = Scalar(value);
            if (scalar != null)
                fields[key] = scalar;
            else if (value is IList list)
            {
                for (int i = 0; i < list.Count; i++)
                    if (list[i] != null)
                        WriteValue(list[i], key + "[" + i + "]", ElementType(declared), fields);
            }
            else
            {
                if (value.GetType() != declared)
                    fields[key + ".$type"] = value.GetType().FullName;
                Write(value, key + ".", fields);
            }
        }

        private static bool Has(IDictionary<string, string> fields, string key)
        {
            return fields.ContainsKey(key) || fields.Keys.Any(k => k.StartsWith(key + ".", StringComparison.Ordinal) || k.StartsWith(key + "[", StringComparison.Ordinal));
        }

        internal static void Read(object item, string prefix, IDictionary<string, string> fields)
        {
            if (item is MapiPropertyContainer container)
                ReadProperties(container, prefix, fields);
            foreach (PropertyInfo p in Properties(item))
            {
                string key = prefix + p.Name;
                Type t = p.PropertyType;
                MethodInfo set = p.GetSetMethod(true);
                if (IsScalar(t))
                {
                    if (set != null && fields.TryGetValue(key, out string s))
                        set.Invoke(item, new[] { Parse(s, t) });
                }
                else if (Has(fields, key))
                {
                    if (t.IsArray)
                    {
                        var values = new List<object>();
                        for (int i = 0; Has(fields, key + "[" + i + "]"); i++)
                            values.Add(ReadValue(t.GetElementType(), key + "[" + i + "]", fields));
                        Array array = Array.CreateInstance(t.GetElementType(), values.Count);
                        for (int i = 0; i < values.Count; i++)
                            array.SetValue(values[i], i);
                        set?.Invoke(item, new object[] { array });
                    }
                    else if (typeof(IList).IsAssignableFrom(t))
                    {
                        var list = (IList)p.GetValue(item, null);
                        for (int i = 0; Has(fields, key + "[" + i + "]"); i++)
                            list.Add(ReadValue(ElementType(t), key + "[" + i + "]", fields));
                    }
                    else
                    {
                        object child = fields.ContainsKey(key + ".$type") ? null : p.GetValue(item, null);
                        if (child == null)
                            child = ReadValue(t, key, fields);
                        else
                            Read(child, key + ".", fields);
                        set?.Invoke(item, new[] { child });
                    }
                }
            }
        }

        private static object ReadValue(Type t, string key, IDictionary<string, string> fields)
        {
            if (IsScalar(t))
                return Parse(fields[key], t);
            object value = New(fields.TryGetValue(key + ".$type", out string type) ? typeof(ItemRecord).Assembly.GetType(type, true) : t);
            Read(value, key + ".", fields);
            return value;
        }

        private static void ReadProperties(MapiPropertyContainer container, string prefix, IDictionary<string, string> fields)
        {
            var multi = new SortedDictionary<long, SortedDictionary<int, object>>();
            foreach (KeyValuePair<string, string> f in fields.Where(f => f.Key.StartsWith(prefix, StringComparison.Ordinal)))
            {
                string rest = f.Key.Substring(prefix.Length);
                if (rest.StartsWith("Named:", StringComparison.Ordinal))
                    container.named[rest.Substring(6)] = f.Value;
                else if (rest.StartsWith("0x", StringComparison.Ordinal) && rest.Length >= 10)
                {
                    long tag = long.Parse(rest.Substring(2, 8), NumberStyles.HexNumber);
                    if (rest.Length == 10)
                        container.Properties[tag] = new MapiProperty(tag, Convert.FromBase64String(f.Value));
                    else
                    {
                        if (!multi.ContainsKey(tag))
                            multi[tag] = new SortedDictionary<int, object>();
                        multi[tag][int.Parse(rest.Substring(11).TrimEnd(']'), CultureInfo.InvariantCulture)] = f.Value;
                    }
                }
            }
            foreach (KeyValuePair<long, SortedDictionary<int, object>> m in multi)
                container.Properties[m.Key] = new MapiProperty(m.Key, m.Value.Values.ToList());
        }
    }
}
