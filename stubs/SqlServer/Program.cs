// Stand-in for Microsoft SQL Server, which can't run here: a small TDS 7.4 server for the
// System.Data.SqlClient that Mono ships. It accepts any login, answers RPC calls of CoreLibrary's
// six stored procedures (written here in C#, following CoreLibrary/sql/CoreLibrary.sql)
// and keeps their tables in a JSON data file. No SQL batches, no encryption, no transactions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace SqlServer
{
    public class Program
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly object sync = new object();
        static string dataFile;
        static JObject data;

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? int.Parse(args[0]) : 14330, args.Length > 1 ? args[1] : "sqlserver-data.json");
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + (args.Length > 0 ? args[0] : "14330"));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Reads the data file (none: empty tables) and serves connections on a background thread.
        /// </summary>
        public static void Start(int port, string file)
        {
            dataFile = file;
            data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        MemoryStream reply = new MemoryStream();
                        if (type == 0x12)
                            WritePreLogin(reply);
                        else if (type == 0x10)
                            WriteLogin(reply);
                        else if (type == 0x06)
                            WriteDone(reply, 0xFD, 0x0020, 0);
                        else
                        {
                            try
                            {
                                if (type != 0x03)
                                    throw new Exception("Only stored procedure calls are supported.");
                                WriteRpc(reply, message);
                            }
                            catch (Exception e)
                            {
                                reply.SetLength(0);
                                WriteError(reply, e.Message);
                            }
                        }
                        Send(stream, reply.ToArray());
                    }
                }
            }
            catch (IOException) { }
        }

        static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFull(stream, header)) return null;
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFull(stream, body)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        static bool ReadFull(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Sends a tabular reply in packets of at most 4096 bytes, the size the client starts with.
        /// </summary>
        static void Send(Stream stream, byte[] payload)
        {
            int offset = 0;
            byte packetID = 1;
            do
            {
                // Packets are always cut at 4088 body bytes because the stub never takes up the
                // packet size asked for at login, whereas SQL Server confirms an agreed size and
                // sends in that size.
                int size = Math.Min(4088, payload.Length - offset);
                bool last = offset + size == payload.Length;
                byte[] packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = packetID++;
                Array.Copy(payload, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < payload.Length);
        }

        static void WritePreLogin(MemoryStream reply)
        {
            // Options VERSION, ENCRYPTION (0x02: not supported), INSTOPT and MARS, then their data.
            reply.Write(new byte[] {
                0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF,
                15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00 }, 0, 30);
        }

        static void WriteLogin(MemoryStream reply)
        {
            // The database is always reported as master, whatever Initial Catalog the login names;
            // SQL Server switches to the requested database or fails the login.
            MemoryStream env = new MemoryStream();
            env.WriteByte(1);
            WriteBVarChar(env, "master");
            WriteBVarChar(env, "master");
            WriteToken(reply, 0xE3, env.ToArray());

            env = new MemoryStream();
            env.WriteByte(7);
            env.WriteByte(5);
            env.Write(Collation, 0, 5);
            env.WriteByte(0);
            WriteToken(reply, 0xE3, env.ToArray());

            MemoryStream ack = new MemoryStream();
            ack.WriteByte(1);
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4);
            WriteBVarChar(ack, "Microsoft SQL Server");
            ack.Write(new byte[] { 15, 0, 0x07, 0xD0 }, 0, 4);
            WriteToken(reply, 0xAD, ack.ToArray());

            WriteDone(reply, 0xFD, 0, 0);
        }

        /// <summary>
        /// Every failure goes out as message 50000, severity 16, state 1, where SQL Server gives
        /// each error its own number and severity, for instance a missing stored procedure.
        /// </summary>
        static void WriteError(MemoryStream reply, string text)
        {
            MemoryStream error = new MemoryStream();
            WriteInt(error, 50000);
            error.WriteByte(1);
            error.WriteByte(16);
            WriteShort(error, text.Length);
            WriteChars(error, text);
            WriteBVarChar(error, "SqlServerStandIn");
            WriteBVarChar(error, "");
            WriteInt(error, 1);
            WriteToken(reply, 0xAA, error.ToArray());
            WriteDone(reply, 0xFD, 0x0002, 0);
        }

        static void WriteRpc(MemoryStream reply, byte[] message)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            reader.ReadBytes(reader.ReadInt32() - 4);
            int nameLength = reader.ReadUInt16();
            if (nameLength == 0xFFFF)
                throw new Exception("Procedures are called by name.");
            string procedure = new string(reader.ReadChars(nameLength));
            // The option flags are skipped, so options such as WITH RECOMPILE or no-metadata have
            // no effect here, unlike SQL Server, which honours them.
            reader.ReadUInt16();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                string name = new string(reader.ReadChars(reader.ReadByte())).TrimStart('@');
                // The status flags are skipped: output parameters are read like input ones and
                // their values are never sent back, whereas SQL Server returns them after the
                // call.
                reader.ReadByte();
                parameters[name] = ReadValue(reader);
            }

            Result result;
            lock (sync)
            {
                result = Execute(procedure, parameters);
                File.WriteAllText(dataFile, data.ToString());
            }

            int count = 1;
            if (result != null)
            {
                WriteColumns(reply, result);
                foreach (object[] row in result.Rows)
                {
                    reply.WriteByte(0xD1);
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (result.IsInt[i])
                        {
                            reply.WriteByte(4);
                            WriteInt(reply, Convert.ToInt32(row[i]));
                        }
                        else if (row[i] == null)
                            WriteShort(reply, 0xFFFF);
                        else
                        {
                            WriteShort(reply, ((string)row[i]).Length * 2);
                            WriteChars(reply, (string)row[i]);
                        }
                    }
                }
                count = result.Rows.Count;
            }
            WriteDone(reply, 0xFF, 0x0011, count);
            // The return status is always 0 here, whatever the procedure did; SQL Server sends the
            // value the procedure itself returns.
            reply.WriteByte(0x79);
            WriteInt(reply, 0);
            WriteDone(reply, 0xFE, 0, 0);
        }

        /// <summary>
        /// Reads a parameter's TYPE_INFO and value: INTN, BITN and NVARCHAR (with collation).
        /// </summary>
        static object ReadValue(BinaryReader reader)
        {
            // Any other type, such as datetime or decimal, ends the call with an error here, while
            // SQL Server accepts every parameter type.
            byte type = reader.ReadByte();
            if (type == 0x26 || type == 0x68)
            {
                reader.ReadByte();
                int length = reader.ReadByte();
                if (length == 0) return null;
                byte[] value = reader.ReadBytes(length);
                if (type == 0x68) return value[0] != 0;
                long number = 0;
                for (int i = length - 1; i >= 0; i--)
                    number = (number << 8) | value[i];
                return length == 4 ? (long)(int)number : number;
            }
            if (type == 0xE7)
            {
                int maxLength = reader.ReadUInt16();
                reader.ReadBytes(5);
                if (maxLength != 0xFFFF)
                {
                    int length = reader.ReadUInt16();
                    return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
                }
                if (reader.ReadUInt64() == ulong.MaxValue) return null;
                MemoryStream text = new MemoryStream();
                int chunk;
                while ((chunk = reader.ReadInt32()) > 0)
                    text.Write(reader.ReadBytes(chunk), 0, chunk);
                return Encoding.Unicode.GetString(text.ToArray());
            }
            throw new Exception("Parameter type 0x" + type.ToString("X2") + " is not supported.");
        }

        static void WriteColumns(MemoryStream reply, Result result)
        {
            reply.WriteByte(0x81);
            WriteShort(reply, result.Names.Length);
            for (int i = 0; i < result.Names.Length; i++)
            {
                WriteInt(reply, 0);
                WriteShort(reply, 0x0001);
                if (result.IsInt[i])
                {
                    reply.WriteByte(0x26);
                    reply.WriteByte(4);
                }
                else
                {
                    reply.WriteByte(0xE7);
                    WriteShort(reply, 8000);
                    reply.Write(Collation, 0, 5);
                }
                WriteBVarChar(reply, result.Names[i]);
            }
        }

        static void WriteDone(MemoryStream reply, byte token, int status, long count)
        {
            reply.WriteByte(token);
            WriteShort(reply, status);
            WriteShort(reply, 0);
            reply.Write(BitConverter.GetBytes(count), 0, 8);
        }

        static void WriteToken(MemoryStream reply, byte token, byte[] body)
        {
            reply.WriteByte(token);
            WriteShort(reply, body.Length);
            reply.Write(body, 0, body.Length);
        }

        static void WriteBVarChar(MemoryStream stream, string text)
        {
            stream.WriteByte((byte)text.Length);
            WriteChars(stream, text);
        }

        static void WriteChars(MemoryStream stream, string text)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        static void WriteShort(MemoryStream stream, int value)
        {
            stream.Write(BitConverter.GetBytes((ushort)value), 0, 2);
        }

        static void WriteInt(MemoryStream stream, int value)
        {
            stream.Write(BitConverter.GetBytes(value), 0, 4);
        }

        class Result
        {
            public string[] Names;
            public bool[] IsInt;
            public List<object[]> Rows = new List<object[]>();

            /// <summary>
            /// Columns as "Name" (nvarchar) or "Name:int"; rows are taken from table rows by name.
            /// </summary>
            public Result(string columns, IEnumerable<JObject> rows)
            {
                string[] specs = columns.Split(',');
                Names = specs.Select(c => c.Split(':')[0]).ToArray();
                IsInt = specs.Select(c => c.EndsWith(":int")).ToArray();
                foreach (JObject row in rows)
                    Rows.Add(Names.Select(n => row[n] == null || row[n].Type == JTokenType.Null ? null : (object)row[n].ToString()).ToArray());
            }
        }

        static JArray Table(string name)
        {
            if (data[name] == null) data[name] = new JArray();
            return (JArray)data[name];
        }

        static int NextID(JArray table)
        {
            return table.Count == 0 ? 1 : table.Max(r => (int)r["ID"]) + 1;
        }

        static IEnumerable<JObject> Match(JArray table, Dictionary<string, object> p, params string[] keys)
        {
            return table.Cast<JObject>().Where(r => keys.All(k => Convert.ToString(r[k]) == Convert.ToString(p[k]))).ToList();
        }

        static JObject Row(Dictionary<string, object> p, params string[] keys)
        {
            JObject row = new JObject();
            foreach (string key in keys)
                row[key] = new JValue(p[key]);
            return row;
        }

        /// <summary>
        /// The stored procedures of CoreLibrary.sql; null for a procedure that returns no rows.
        /// </summary>
        static Result Execute(string procedure, Dictionary<string, object> p)
        {
            switch (procedure)
            {
                case "APILog_Insert":
                    JArray log = Table("APILog");
                    JObject entry = Row(p, "UserID", "CompanyID", "APPName", "Platform", "Method", "Entity", "EntityID", "Notes", "CSVParams", "IPAddress");
                    entry.AddFirst(new JProperty("ID", NextID(log)));
                    entry["Date"] = DateTime.Now;
                    log.Add(entry);
                    return null;

                case "Settings_UPDATE":
                    JArray settings = Table("Settings");
                    JObject setting = Match(settings, p, "SettingID", "UserID", "CompanyID", "GroupName").FirstOrDefault();
                    if (setting == null)
                    {
                        setting = Row(p, "SettingID", "UserID", "CompanyID", "GroupName");
                        setting["DealerID"] = 0;
                        settings.Add(setting);
                    }
                    foreach (string key in new[] { "Value", "Value1", "Value2", "Value3", "ToDevice" })
                        setting[key] = new JValue(p[key]);
                    return null;

                case "Settings_GET":
                    return new Result("SettingID,UserID:int,CompanyID:int,GroupName,Value,Value1,Value2,Value3,DealerID:int",
                        Match(Table("Settings"), p, "SettingID", "UserID", "CompanyID", "GroupName"));

                case "Applications_REGISTER":
                    JArray servers = Table("Servers");
                    JObject server = Match(servers, p, "IPs").FirstOrDefault();
                    if (server == null)
                    {
                        if (true.Equals(p["ServerRequired"]))
                            return new Result("ServerID:int,ID:int", new JObject[0]);
                        server = Row(p, "IPs");
                        server.AddFirst(new JProperty("ID", NextID(servers)));
                        servers.Add(server);
                    }
                    JArray applications = Table("Applications");
                    JObject application = Row(p, "ApplicationID", "Version");
                    application.AddFirst(new JProperty("ServerID", server["ID"]));
                    application.AddFirst(new JProperty("ID", NextID(applications)));
                    application["Date"] = DateTime.Now;
                    applications.Add(application);
                    return new Result("ServerID:int,ID:int", new[] { application });

                case "ConnectionStrings_GET":
                    return new Result("ConnectionString", Match(Table("ConnectionStrings"), p, "ConnectionKey", "ApplicationID"));

                case "ConnectionStrings_GETKEYPAIR":
                    return new Result("KeyPair", Match(Table("KeyPairs"), p, "DBSource", "DBName", "License", "ApplicationID"));
            }
            throw new Exception("Could not find stored procedure '" + procedure + "'.");
        }
    }
}
