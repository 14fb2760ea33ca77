// Plain stand-in of the SOP desktop application's automation object ("manager.Application.1"),
// with the members this project calls. Its data folder is named by the SOP_DATA environment
// variable: sop.db there is the SQLite database (users, folders, documents and the demographic
// tables that the program also reads through ADODB), and documents/ holds the document files.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Mono.Data.Sqlite;

namespace SOP
{
    [ProgId("manager.Application.1")]
    public class ManagerApplication
    {
        public ManagerApplication()
        {
            SecurityManager = new SecurityManager();
        }

        public SecurityManager SecurityManager { get; private set; }

        public SystemUtility SystemUtility()
        {
            return new SystemUtility();
        }

        /// <summary>
        /// Folders in the given order; the only filter known is ".NOT.DELETED()".
        /// </summary>
        public FoldersQuery NewFoldersQuery(string filter, string order)
        {
            if (filter != ".NOT.DELETED()" || !System.Text.RegularExpressions.Regex.IsMatch(order, "^[A-Za-z_]+$"))
                throw new NotSupportedException(filter + " / " + order);
            return new FoldersQuery(Database.Rows("select * from FOLDER where DELETED = 0 order by " + order));
        }

        public void Quit()
        {
        }
    }

    public class SecurityManager
    {
        public bool AnyLoggedIn { get; private set; }

        public void Login(string username, string password)
        {
            AnyLoggedIn = Database.Rows("select * from USERS where USERNAME = ? and PASSWORD = ?", username, password).Count > 0;
        }
    }

    public class SystemUtility
    {
        private static string DataFolder
        {
            get { return Environment.GetEnvironmentVariable("SOP_DATA") ?? ""; }
        }

        public string DatabasePath
        {
            get { return Path.Combine(DataFolder, "sop.db"); }
        }

        public string DocumentPath
        {
            get { return Path.Combine(DataFolder, "documents"); }
        }
    }

    internal static class Database
    {
        internal static List<Dictionary<string, string>> Rows(string sql, params object[] values)
        {
            var rows = new List<Dictionary<string, string>>();
            using (var connection = new SqliteConnection("Data Source=" + new SystemUtility().DatabasePath + ";Read Only=True"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    foreach (object value in values)
                        command.Parameters.Add(new SqliteParameter { Value = value });
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            for (int i = 0; i < reader.FieldCount; i++)
                                row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i));
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }
    }

    /// <summary>
    /// A cursor over records: the Move methods give 0 or more while on a record and -1 past the end.
    /// </summary>
    public abstract class Query<T> where T : class
    {
        private readonly List<Dictionary<string, string>> _rows;
        private int _position;

        internal Query(List<Dictionary<string, string>> rows)
        {
            _rows = rows;
        }

        protected T Current
        {
            get { return _position < _rows.Count ? Create(_rows[_position]) : null; }
        }

        protected abstract T Create(Dictionary<string, string> row);

        public int MoveFirst()
        {
            _position = 0;
            return Position();
        }

        public int Move(int count)
        {
            _position = Math.Max(0, _position + count);
            return Position();
        }

        public int MoveNext()
        {
            return Move(1);
        }

        public int RecordCount()
        {
            return _rows.Count;
        }

        private int Position()
        {
            return _position < _rows.Count ? _position : -1;
        }
    }

    public class FoldersQuery : Query<Folder>
    {
        internal FoldersQuery(List<Dictionary<string, string>> rows) : base(rows)
        {
        }

        public Folder Folder
        {
            get { return Current; }
        }

        protected override Folder Create(Dictionary<string, string> row)
        {
            return new Folder(row);
        }
    }

    public class DocumentsQuery : Query<Document>
    {
        internal DocumentsQuery(List<Dictionary<string, string>> rows) : base(rows)
        {
        }

        public Document Document
        {
            get { return Current; }
        }

        protected override Document Create(Dictionary<string, string> row)
        {
            return new Document(row);
        }
    }

    /// <summary>
    /// A record whose fields are read by name, as the application's own field names.
    /// </summary>
    public abstract class Record
    {
        private readonly Dictionary<string, string> _row;

        internal Record(Dictionary<string, string> row)
        {
            _row = row;
        }

        public string GetField(string name)
        {
            return _row[name];
        }
    }

    public class Folder : Record
    {
        internal Folder(Dictionary<string, string> row) : base(row)
        {
        }

        public string Fld_id
        {
            get { return GetField("FLD_ID"); }
        }

        public string Visible_id
        {
            get { return GetField("VISIBLE_ID"); }
        }

        public DocumentsQuery Documents
        {
            get { return new DocumentsQuery(Database.Rows("select * from XDOC where FLD_ID = ? and DELETED = 0 order by DOC_ID", Fld_id)); }
        }
    }

    public class Document : Record
    {
        internal Document(Dictionary<string, string> row) : base(row)
        {
        }

        public string Type
        {
            get { return GetField("DOCTYPE"); }
        }

        public string AbsLocation
        {
            get { return GetField("LOCATION").Trim().Length == 0 ? "" : Path.Combine(new SystemUtility().DocumentPath, GetField("LOCATION")); }
        }

        public double mag_power
        {
            get { return double.Parse(GetField("MAG_POWER"), System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Writes the document's image as a JPEG.
        /// </summary>
        public void ExportImg(string path)
        {
            using (var image = new Bitmap(AbsLocation))
                image.Save(path, ImageFormat.Jpeg);
        }
    }
}
