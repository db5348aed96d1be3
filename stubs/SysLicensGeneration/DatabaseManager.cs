// Stand-in for the maker's licence store (GPLS.db), which is not available here. It keeps the
// records in the plainest form: a DataSet saved as an XML file at the database path. Each table has
// a RecordID column and the columns written to it.
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace SysLicensGeneration
{
    public class DatabaseManager
    {
        private const string ID_COLUMN = "RecordID";

        // UpdateRecord takes no path: it writes to the database that GetRecord last opened
        // (GPLS.db beside the program until then).
        private string m_dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GPLS.db");

        /// <summary>The value of a column of the record with the given id, or null when there is none.</summary>
        public string GetRecord(string p_dbPath, string p_tableName, string p_columnName, string p_id)
        {
            m_dbPath = p_dbPath;
            DataSet db = Load();
            DataTable table = db.Tables[p_tableName];
            if (table == null || !table.Columns.Contains(p_columnName))
                return null;
            DataRow row = FindRow(table, p_id);
            return row == null || row.IsNull(p_columnName) ? null : (string)row[p_columnName];
        }

        /// <summary>Writes the values into the record with the given id, creating table, columns and record as needed.</summary>
        public bool UpdateRecord(string p_tableName, string[] p_columnNames, string[] p_values, string p_id)
        {
            DataSet db = Load();
            DataTable table = db.Tables[p_tableName] ?? db.Tables.Add(p_tableName);
            if (!table.Columns.Contains(ID_COLUMN))
                table.Columns.Add(ID_COLUMN, typeof(string));
            DataRow row = FindRow(table, p_id);
            if (row == null)
            {
                row = table.NewRow();
                row[ID_COLUMN] = p_id;
                table.Rows.Add(row);
            }
            for (int i = 0; i < p_columnNames.Length; i++)
            {
                if (!table.Columns.Contains(p_columnNames[i]))
                    table.Columns.Add(p_columnNames[i], typeof(string));
                row[p_columnNames[i]] = p_values[i];
            }
            db.WriteXml(m_dbPath, XmlWriteMode.WriteSchema);
            return true;
        }

        private DataSet Load()
        {
            DataSet db = new DataSet("GPLS");
            if (File.Exists(m_dbPath))
                db.ReadXml(m_dbPath, XmlReadMode.ReadSchema);
            return db;
        }

        private static DataRow FindRow(DataTable p_table, string p_id)
        {
            return p_table.Rows.Cast<DataRow>().FirstOrDefault(row => (string)row[ID_COLUMN] == p_id);
        }
    }
}
