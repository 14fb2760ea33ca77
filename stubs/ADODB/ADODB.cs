// Replacement of ADO (ADODB) with the members this project calls, doing the work on SQLite
// through Mono.Data.Sqlite. SourceDB in the connection string names the database file, and
// FoxPro's ISBLANK is registered as an SQL function. The SQL is run as it is given, with the
// command's parameters bound in order to its "?" marks.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace ADODB
{
    public enum ConnectOptionEnum
    {
        adConnectUnspecified = -1
    }

    public enum DataTypeEnum
    {
        adChar = 129
    }

    public enum ParameterDirectionEnum
    {
        adParamInput = 1
    }

    /// <summary>
    /// FoxPro's ISBLANK: true for null and for text made of spaces only.
    /// </summary>
    [SqliteFunction(Name = "ISBLANK", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IsBlankFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] == null || args[0] is DBNull || args[0].ToString().Trim().Length == 0;
        }
    }

    public class Connection
    {
        internal SqliteConnection Sqlite { get; private set; }

        /// <summary>
        /// UserID, Password and Options are ignored in this stub, and the file is always opened
        /// read-only, whereas ADO hands the user, password and options to the provider.
        /// </summary>
        public void Open(string ConnectionString, string UserID, string Password, int Options)
        {
            string source = ConnectionString.Split(';')
                .Select(part => part.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim().Equals("SourceDB", StringComparison.OrdinalIgnoreCase))
                .Select(pair => pair[1].Trim())
                .First();
            SqliteFunction.RegisterFunction(typeof(IsBlankFunction));
            Sqlite = new SqliteConnection("Data Source=" + source + ";Read Only=True");
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    public class Parameter
    {
        public object Value { get; set; }
    }

    public class Parameters
    {
        internal List<Parameter> Items { get; } = new List<Parameter>();

        public void Append(object Object)
        {
            Items.Add((Parameter)Object);
        }
    }

    public class Command
    {
        public Connection ActiveConnection { get; set; }
        public string CommandText { get; set; }
        public Parameters Parameters { get; } = new Parameters();

        /// <summary>
        /// Only Value is kept: Name, Type, Direction and Size are ignored in this stub, unlike ADO,
        /// where the new parameter carries all of them.
        /// </summary>
        public Parameter CreateParameter(string Name, DataTypeEnum Type, ParameterDirectionEnum Direction, int Size, object Value)
        {
            return new Parameter { Value = Value };
        }
    }

    public class Field
    {
        public object Value { get; internal set; }
    }

    public class Fields
    {
        private readonly Recordset _recordset;

        internal Fields(Recordset recordset)
        {
            _recordset = recordset;
        }

        public Field this[object Index]
        {
            // Index is always turned into a column name, so an ordinal such as 0 is looked up as
            // the name "0" and throws KeyNotFoundException here, unlike ADO, which also finds a
            // field by its position.
            get { return new Field { Value = _recordset.Current()[Index.ToString()] }; }
        }
    }

    /// <summary>
    /// A static, forward-read copy of the command's result rows, positioned on the first row.
    /// </summary>
    public class Recordset
    {
        private List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();
        private int _position;

        public Recordset()
        {
            Fields = new Fields(this);
        }

        public Fields Fields { get; private set; }

        public bool EOF
        {
            get { return _position >= _rows.Count; }
        }

        public void Open(object Source, object ActiveConnection)
        {
            // Only a Command is accepted as Source; ADO also takes SQL text or a table name, which
            // throws InvalidCastException in this stub.
            Command command = (Command)Source;
            using (SqliteCommand sql = command.ActiveConnection.Sqlite.CreateCommand())
            {
                sql.CommandText = command.CommandText;
                foreach (Parameter parameter in command.Parameters.Items)
                    sql.Parameters.Add(new SqliteParameter { Value = parameter.Value });
                using (IDataReader reader = sql.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader.GetValue(i);
                        _rows.Add(row);
                    }
                }
            }
            _position = 0;
        }

        /// <summary>
        /// Throws on an empty result, as ADO does.
        /// </summary>
        public void MoveFirst()
        {
            if (_rows.Count == 0)
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            _position = 0;
        }

        public void MoveNext()
        {
            // At EOF this stub does nothing, while ADO raises an error when MoveNext is called
            // with EOF already true.
            if (!EOF)
                _position++;
        }

        public void Close()
        {
            _rows = new List<Dictionary<string, object>>();
        }

        internal Dictionary<string, object> Current()
        {
            if (EOF)
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            return _rows[_position];
        }
    }
}
