// Part of the SQL Server stand-in: one call of a procedure, its parameters converted as SQL Server
// converts them, its result sets written as they are selected, its output values and return status.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerStandIn
{
    internal sealed class SqlError : Exception
    {
        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }

    internal sealed class Call
    {
        internal struct Output
        {
            public Type Type;
            public object Value;
        }

        private readonly Dictionary<string, Parameter> parameters;
        private readonly TokenWriter reply;

        public Call(IEnumerable<Parameter> parameters, TokenWriter reply)
        {
            // A parameter sent twice keeps its first value and an unknown one is ignored; SQL
            // Server rejects both.
            this.parameters = parameters.GroupBy(p => Key(p.Name)).ToDictionary(g => g.Key, g => g.First());
            this.reply = reply;
            Outputs = new Dictionary<string, Output>();
        }

        public string Procedure { get; set; }

        public int ReturnStatus { get; set; }

        public Dictionary<string, Output> Outputs { get; private set; }

        internal static string Key(string name)
        {
            return name.TrimStart('@').ToLowerInvariant();
        }

        private object Value(string name)
        {
            Parameter parameter;
            // No declared defaults exist here: a parameter read but not sent fails even where SQL
            // Server would use a default.
            if (!parameters.TryGetValue(Key(name), out parameter))
                throw new SqlError(201, "Procedure or function '" + Procedure + "' expects parameter '@" + name + "', which was not supplied.");
            return parameter.Value;
        }

        public string String(string name)
        {
            object value = Value(name);
            return value == null ? null : Convert.ToString(value);
        }

        public Guid? Guid(string name)
        {
            object value = Value(name);
            if (value == null || value is Guid) return (Guid?)value;
            System.Guid guid;
            if (!System.Guid.TryParse(value.ToString(), out guid))
                throw new SqlError(8169, "Conversion failed when converting from a character string to uniqueidentifier.");
            return guid;
        }

        public int? Int(string name)
        {
            object value = Value(name);
            if (value == null || value is int) return (int?)value;
            int number;
            if (!int.TryParse(value.ToString().Trim(), out number))
                throw new SqlError(245, "Conversion failed when converting the nvarchar value '" + value + "' to data type int.");
            return number;
        }

        public bool Bool(string name)
        {
            object value = Value(name);
            // NULL reads as false here, where SQL Server keeps it NULL.
            return value is bool ? (bool)value : Convert.ToInt64(value) != 0;
        }

        public DateTime Date(string name)
        {
            // NULL gives DateTime.MinValue here rather than SQL Server's NULL.
            return Convert.ToDateTime(Value(name));
        }

        public byte[] Binary(string name)
        {
            return Value(name) as byte[];
        }

        public void Set(string name, Type type, object value)
        {
            Outputs[Key(name)] = new Output { Type = type, Value = value };
        }

        /// <summary>A SELECT: its result set goes to the client at once.</summary>
        public void Select(string[] columns, Type[] types, IEnumerable<object[]> rows)
        {
            reply.Columns(columns, types);
            long count = 0;
            foreach (object[] row in rows)
            {
                reply.Row(types, row);
                count++;
            }
            reply.Done(0xFF, 0x11, 0xC1, count);
        }

        /// <summary>The row count of an UPDATE made while NOCOUNT is off.</summary>
        public void Updated(long rows)
        {
            reply.Done(0xFF, 0x11, 0xC5, rows);
        }
    }
}
