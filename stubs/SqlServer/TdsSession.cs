// Part of the SQL Server stand-in: one client connection speaking TDS 7.4 (PRELOGIN without
// encryption, LOGIN7, SQL batches that name a procedure, and RPC requests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class TdsSession
    {
        internal const int PacketSize = 4096;
        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly Database database;

        public TdsSession(TcpClient client, Database database)
        {
            this.client = client;
            this.database = database;
            stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    var reply = new TokenWriter();
                    switch (type)
                    {
                        case 0x12: Send(PreloginReply()); continue;
                        // The LOGIN7 body is never read, so any login name and password are
                        // accepted, whereas SQL Server checks them and refuses a wrong login with
                        // an error.
                        case 0x10: reply.LoginReply(); break;
                        case 0x01: Batch(message, reply); break;
                        case 0x03: Rpc(message, reply); break;
                        case 0x06: reply.Done(0xFD, 0x20, 0, 0); break; // attention
                        default: return;
                    }
                    Send(reply.ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                client.Close();
            }
        }

        private byte[] ReadMessage(out byte type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadExactly(header)) return null;
                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(body)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private bool ReadExactly(byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
            return true;
        }

        /// <summary>Sends a tabular result (packet type 4), split into packets.</summary>
        private void Send(byte[] data)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(PacketSize - 8, data.Length - offset);
                var packet = new byte[chunk + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + chunk == data.Length ? 1 : 0);
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, chunk);
                stream.Write(packet, 0, packet.Length);
                offset += chunk;
            } while (offset < data.Length);
            stream.Flush();
        }

        /// <summary>PRELOGIN answer: version, encryption not supported, no instance, no thread id, no MARS.</summary>
        private static byte[] PreloginReply()
        {
            byte[][] options = { new byte[] { 10, 50, 0x06, 0x40, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            var reply = new List<byte>();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.AddRange(new[] { (byte)i, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[i].Length });
                offset += options[i].Length;
            }
            reply.Add(0xFF);
            foreach (byte[] option in options) reply.AddRange(option);
            return reply.ToArray();
        }

        /// <summary>A batch whose text names a procedure (with or without EXEC) runs it without parameters.</summary>
        private void Batch(byte[] message, TokenWriter reply)
        {
            int start = BitConverter.ToInt32(message, 0);
            string text = Encoding.Unicode.GetString(message, start, message.Length - start).Trim().TrimEnd(';').Trim();
            if (text.StartsWith("EXEC ", StringComparison.OrdinalIgnoreCase)) text = text.Substring(5).Trim();
            // Batch text that is not a procedure name, such as a SET statement or a SELECT, is
            // still passed on as one, whereas SQL Server parses and runs any T-SQL batch.
            Execute(text, new List<Parameter>(), reply);
            reply.Done(0xFD, 0, 0, 0);
        }

        private void Rpc(byte[] message, TokenWriter reply)
        {
            var reader = new TdsReader(message, BitConverter.ToInt32(message, 0));
            int nameLength = reader.UInt16();
            // A procedure sent by id is looked up as # followed by the number, whereas SQL Server
            // runs the system procedure that the id stands for, such as sp_executesql.
            string procedure = nameLength == 0xFFFF ? "#" + reader.UInt16() : reader.Unicode(nameLength);
            reader.UInt16(); // option flags
            var parameters = new List<Parameter>();
            try
            {
                while (reader.More) parameters.Add(reader.Parameter());
            }
            catch (NotSupportedException e)
            {
                reply.Error(8016, e.Message, procedure);
                reply.Done(0xFE, 0x02, 0, 0);
                return;
            }
            Execute(procedure, parameters, reply);
        }

        private void Execute(string procedure, List<Parameter> parameters, TokenWriter reply)
        {
            procedure = procedure.Replace("[", "").Replace("]", "");
            if (procedure.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) procedure = procedure.Substring(4);
            var call = new Call(parameters, reply);
            try
            {
                database.Execute(procedure, call);
            }
            catch (SqlError e)
            {
                Console.WriteLine(procedure + ": error " + e.Number + " " + e.Message);
                reply.Error(e.Number, e.Message, procedure);
                reply.Done(0xFE, 0x02, 0, 0);
                return;
            }
            Console.WriteLine(procedure + ": " + call.ReturnStatus);
            reply.ReturnStatus(call.ReturnStatus);
            for (int i = 0; i < parameters.Count; i++)
            {
                Call.Output output;
                if (parameters[i].Output && call.Outputs.TryGetValue(Call.Key(parameters[i].Name), out output))
                    reply.ReturnValue((ushort)i, parameters[i].Name, output.Type, output.Value);
            }
            reply.Done(0xFE, 0, 0, 0);
        }
    }

    internal sealed class Parameter
    {
        public string Name;
        public bool Output;
        public object Value;
    }

    /// <summary>Reads the parameters of an RPC request.</summary>
    internal sealed class TdsReader
    {
        private readonly byte[] data;
        private int position;

        public TdsReader(byte[] data, int position)
        {
            this.data = data;
            this.position = position;
        }

        /// <summary>
        /// Parameters end at a batch separator, so any further RPC requests in the same message are
        /// never run, whereas SQL Server runs each of them in turn.
        /// </summary>
        public bool More
        {
            get { return position < data.Length && data[position] != 0x80 && data[position] != 0xFF; }
        }

        public byte Byte() { return data[position++]; }

        public int UInt16() { position += 2; return BitConverter.ToUInt16(data, position - 2); }

        public byte[] Bytes(int count)
        {
            var bytes = new byte[count];
            Buffer.BlockCopy(data, position, bytes, 0, count);
            position += count;
            return bytes;
        }

        public string Unicode(int chars) { return Encoding.Unicode.GetString(Bytes(chars * 2)); }

        public Parameter Parameter()
        {
            var parameter = new Parameter { Name = Unicode(Byte()), Output = (Byte() & 0x01) != 0 };
            byte type = Byte();
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x24: // GUIDN
                case 0x6F: // DATETIMN
                    Byte();
                    int length = Byte();
                    parameter.Value = length == 0 ? null : Fixed(type, Bytes(length));
                    break;
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA5: // BIGVARBINARY
                    int maxLength = UInt16();
                    if (type != 0xA5) Bytes(5); // collation
                    byte[] value = maxLength == 0xFFFF ? PartiallyLengthPrefixed() : VariableLength();
                    parameter.Value = value == null || type == 0xA5 ? (object)value : Encoding.Unicode.GetString(value);
                    break;
                default:
                    // SQL Server accepts further parameter types here, such as decimal, float or
                    // money.
                    throw new NotSupportedException("The stand-in does not take parameters of TDS type 0x" + type.ToString("X2") + ".");
            }
            return parameter;
        }

        private byte[] VariableLength()
        {
            int length = UInt16();
            return length == 0xFFFF ? null : Bytes(length);
        }

        private byte[] PartiallyLengthPrefixed()
        {
            if (BitConverter.ToUInt64(Bytes(8), 0) == ulong.MaxValue) return null;
            var value = new MemoryStream();
            for (int length; (length = BitConverter.ToInt32(Bytes(4), 0)) != 0; ) value.Write(Bytes(length), 0, length);
            return value.ToArray();
        }

        private static object Fixed(byte type, byte[] bytes)
        {
            switch (type)
            {
                case 0x68: return bytes[0] != 0;
                case 0x24: return new Guid(bytes);
                case 0x6F:
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(bytes, 0))
                        .AddMilliseconds(BitConverter.ToUInt32(bytes, 4) / 0.3);
                default:
                    return bytes.Length == 8 ? BitConverter.ToInt64(bytes, 0) : bytes.Length == 4 ? BitConverter.ToInt32(bytes, 0)
                        : bytes.Length == 2 ? BitConverter.ToInt16(bytes, 0) : (object)(int)bytes[0];
            }
        }
    }
}
