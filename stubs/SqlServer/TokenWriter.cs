// Part of the SQL Server stand-in: writes the tokens of a TDS tabular result.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class TokenWriter
    {
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS
        private readonly MemoryStream buffer = new MemoryStream();
        private readonly BinaryWriter writer;

        public TokenWriter()
        {
            writer = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public byte[] ToArray() { return buffer.ToArray(); }

        /// <summary>LOGIN7 answer: database, collation and packet size changes, LOGINACK for TDS 7.4, DONE.</summary>
        public void LoginReply()
        {
            // The database always becomes aspnetdb, whatever the login asked for, whereas SQL
            // Server switches to the requested database or refuses the login.
            EnvChange(1, "aspnetdb", "master");
            writer.Write((byte)0xE3);
            writer.Write((ushort)(3 + Collation.Length));
            writer.Write((byte)7);
            writer.Write((byte)Collation.Length);
            writer.Write(Collation);
            writer.Write((byte)0);
            EnvChange(4, TdsSession.PacketSize.ToString(), TdsSession.PacketSize.ToString());
            const string name = "SQL Server stand-in";
            writer.Write((byte)0xAD);
            writer.Write((ushort)(1 + 4 + 1 + name.Length * 2 + 4));
            writer.Write((byte)1);
            writer.Write(new byte[] { 0x74, 0, 0, 0x04 });
            ShortText(name);
            writer.Write(new byte[] { 10, 50, 0x06, 0x40 });
            Done(0xFD, 0, 0, 0);
        }

        private void EnvChange(byte type, string newValue, string oldValue)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(3 + (newValue.Length + oldValue.Length) * 2));
            writer.Write(type);
            ShortText(newValue);
            ShortText(oldValue);
        }

        public void Done(byte token, ushort status, ushort command, long rows)
        {
            writer.Write(token);
            writer.Write(status);
            writer.Write(command);
            writer.Write(rows);
        }

        public void ReturnStatus(int value)
        {
            writer.Write((byte)0x79);
            writer.Write(value);
        }

        public void ReturnValue(ushort ordinal, string name, Type type, object value)
        {
            writer.Write((byte)0xAC);
            writer.Write(ordinal);
            ShortText(name);
            writer.Write((byte)0x01); // output parameter
            writer.Write(0u); // user type
            writer.Write((ushort)0x0001); // nullable
            TypeInfo(type);
            Value(type, value);
        }

        public void Columns(string[] names, Type[] types)
        {
            writer.Write((byte)0x81);
            writer.Write((ushort)names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                writer.Write(0u);
                writer.Write((ushort)0x0001);
                TypeInfo(types[i]);
                ShortText(names[i]);
            }
        }

        public void Row(Type[] types, object[] values)
        {
            writer.Write((byte)0xD1);
            for (int i = 0; i < types.Length; i++) Value(types[i], values[i]);
        }

        public void Error(int number, string message, string procedure)
        {
            var body = new MemoryStream();
            var token = new BinaryWriter(body, Encoding.Unicode);
            // State, class and line number are fixed here, whereas SQL Server reports the values
            // that belong to the actual error.
            token.Write(number);
            token.Write((byte)1); // state
            token.Write((byte)16); // class
            token.Write((ushort)message.Length);
            token.Write(Encoding.Unicode.GetBytes(message));
            token.Write((byte)0);
            token.Write((byte)procedure.Length);
            token.Write(Encoding.Unicode.GetBytes(procedure));
            token.Write(1); // line
            writer.Write((byte)0xAA);
            writer.Write((ushort)body.Length);
            writer.Write(body.ToArray());
        }

        private void ShortText(string text)
        {
            writer.Write((byte)text.Length);
            writer.Write(Encoding.Unicode.GetBytes(text));
        }

        private void TypeInfo(Type type)
        {
            // Every string is described with the same 8000-byte nvarchar type, and every byte
            // array likewise, whereas SQL Server sends the declared type and length of each column
            // or parameter.
            if (type == typeof(string)) { writer.Write((byte)0xE7); writer.Write((ushort)8000); writer.Write(Collation); }
            else if (type == typeof(byte[])) { writer.Write((byte)0xA5); writer.Write((ushort)8000); }
            else if (type == typeof(int)) { writer.Write((byte)0x26); writer.Write((byte)4); }
            else if (type == typeof(bool)) { writer.Write((byte)0x68); writer.Write((byte)1); }
            else if (type == typeof(Guid)) { writer.Write((byte)0x24); writer.Write((byte)16); }
            else if (type == typeof(DateTime)) { writer.Write((byte)0x6F); writer.Write((byte)8); }
            else throw new NotSupportedException(type.Name);
        }

        private void Value(Type type, object value)
        {
            bool isNull = value == null || value is DBNull;
            if (type == typeof(string) || type == typeof(byte[]))
            {
                byte[] bytes = isNull ? null : value as byte[] ?? Encoding.Unicode.GetBytes((string)value);
                writer.Write((ushort)(bytes == null ? 0xFFFF : bytes.Length));
                if (bytes != null) writer.Write(bytes);
            }
            else if (isNull) writer.Write((byte)0);
            else if (type == typeof(int)) { writer.Write((byte)4); writer.Write((int)value); }
            else if (type == typeof(bool)) { writer.Write((byte)1); writer.Write((bool)value ? (byte)1 : (byte)0); }
            else if (type == typeof(Guid)) { writer.Write((byte)16); writer.Write(((Guid)value).ToByteArray()); }
            else
            {
                var time = (DateTime)value;
                writer.Write((byte)8);
                writer.Write((int)(time.Date - new DateTime(1900, 1, 1)).TotalDays);
                writer.Write((uint)Math.Min(Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3), 25919999));
            }
        }
    }
}
