// Stand-in for SQL Server, so that PalSQLSeach can be tried where no SQL Server can be had. It runs
// no T-SQL. It speaks the part of TDS that Mono's System.Data.SqlClient uses (PRELOGIN without
// encryption, LOGIN7, SQL batches and RPC calls), holds one database per XML file beside it, records
// the procedures that CREATE PROCEDURE batches name, answers a call of one of them with the search
// that src/procedimiento.sql describes, and answers a SELECT of columns of one of its tables.
// Usage: SqlServer.exe <port> <login> <password>
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves each connection on its own thread, but handles every request under one lock on
    /// Databases, so requests from different connections never overlap as they can on SQL Server.
    /// Databases come from the XML files beside the program. Recorded procedures live only in
    /// memory, so each new process starts with none; SQL Server keeps the procedures it creates in
    /// the database.
    /// </summary>
    internal static class Program
    {
        private const int PacketSize = 4096;
        private const string ResultsTable = "PalSQLSearchTabla";
        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly Dictionary<string, DataSet> Databases = new Dictionary<string, DataSet>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> Procedures = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static string login, password;

        private static void Main(string[] args)
        {
            login = args[1];
            password = args[2];
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.xml"))
            {
                DataSet data = new DataSet();
                data.ReadXml(file);
                Databases[Path.GetFileNameWithoutExtension(file)] = data;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Sustituto de SQL Server escuchando en 127.0.0.1," + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    string database = null;
                    byte type;
                    byte[] message;
                    while ((message = Receive(stream, out type)) != null)
                    {
                        Reply reply = new Reply();
                        lock (Databases)
                        {
                            if (type == 0x12) reply.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
                            else if (type == 0x10) database = Login(message, reply);
                            else if (type == 0x01 && database != null) Batch(database, Encoding.Unicode.GetString(message, BitConverter.ToInt32(message, 0), message.Length - BitConverter.ToInt32(message, 0)), reply);
                            else if (type == 0x03 && database != null) Call(database, message, reply);
                            else return;
                        }
                        reply.Send(stream);
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Reads the packets of one message; null once the client has gone.</summary>
        private static byte[] Receive(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header)) return null;
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, payload)) return null;
                message.Write(payload, 0, payload.Length);
            } while ((header[1] & 1) == 0);
            type = header[0];
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
            }
            return true;
        }

        private static string Field(byte[] login7, int at)
        {
            return Encoding.Unicode.GetString(login7, BitConverter.ToUInt16(login7, at), BitConverter.ToUInt16(login7, at + 2) * 2);
        }

        /// <summary>Checks a LOGIN7 and answers it; returns the database it opens, or null.</summary>
        private static string Login(byte[] login7, Reply reply)
        {
            string user = Field(login7, 40), database = Field(login7, 68);
            byte[] secret = new byte[BitConverter.ToUInt16(login7, 46) * 2];
            for (int i = 0; i < secret.Length; i++)
            {
                int b = login7[BitConverter.ToUInt16(login7, 44) + i] ^ 0xA5;
                secret[i] = (byte)(b << 4 | b >> 4);
            }
            // A login that asks for integrated security is always refused here with error 18452,
            // whereas SQL Server can accept Windows authentication.
            if ((login7[25] & 0x80) != 0)
                reply.Error(18452, 14, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.");
            else if (!user.Equals(login, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(secret) != password)
                reply.Error(18456, 14, "Login failed for user '" + user + "'.");
            else if (!Databases.ContainsKey(database))
                reply.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
            else
            {
                reply.Token(0xE3, p => { p.Write((byte)1); p.BText(database); p.BText(""); });
                reply.Token(0xE3, p => { p.Write((byte)7); p.Write((byte)Collation.Length); p.Write(Collation); p.Write((byte)0); });
                reply.Token(0xE3, p => { p.Write((byte)4); p.BText(PacketSize.ToString()); p.BText(PacketSize.ToString()); });
                reply.Token(0xAD, p => { p.Write((byte)1); p.Write(new byte[] { 0x74, 0, 0, 4 }); p.BText("SQL Server stand-in"); p.Write(new byte[] { 16, 0, 0, 0 }); });
                reply.Done(0xFD, 0, 0);
                return database;
            }
            return null;
        }

        private static string Key(SchemaObjectName name)
        {
            return (name.SchemaIdentifier?.Value ?? "dbo") + "." + name.BaseIdentifier.Value;
        }

        private static void Batch(string database, string sql, Reply reply)
        {
            IList<ParseError> errors;
            TSqlScript script = (TSqlScript)new TSql160Parser(false).Parse(new StringReader(sql), out errors);
            if (errors.Count > 0 || script.Batches.Count > 1)
            {
                reply.Error(102, 15, errors.Count > 0 ? errors[0].Message : "Incorrect syntax near 'GO'.");
                return;
            }
            TSqlStatement statement = script.Batches.Count == 1 && script.Batches[0].Statements.Count == 1 ? script.Batches[0].Statements[0] : null;
            QuerySpecification query = (statement as SelectStatement)?.QueryExpression as QuerySpecification;
            NamedTableReference from = query?.FromClause?.TableReferences.Count == 1 ? query.FromClause.TableReferences[0] as NamedTableReference : null;
            // Only the procedure's name is recorded; its body is neither checked nor kept, unlike
            // SQL Server, which compiles the body and runs it when the procedure is called.
            if (statement is CreateProcedureStatement create)
            {
                SchemaObjectName name = create.ProcedureReference.Name;
                if (Procedures.Add(database + "|" + Key(name))) reply.Done(0xFD, 0, 0);
                else reply.Error(2714, 16, "There is already an object named '" + name.BaseIdentifier.Value + "' in the database.");
            }
            else if (from != null && ((SelectStatement)statement).Into == null && query.WhereClause == null && query.GroupByClause == null
                && query.HavingClause == null && query.OrderByClause == null && query.TopRowFilter == null
                && query.UniqueRowFilter == UniqueRowFilter.NotSpecified
                && query.SelectElements.All(e => (e as SelectScalarExpression)?.Expression is ColumnReferenceExpression))
                Select(database, sql, query.SelectElements.Cast<SelectScalarExpression>().ToList(), from.SchemaObject, reply);
            else
                reply.Error(50000, 16, "The SQL Server stand-in does not run this statement.");
        }

        /// <summary>Answers the rows of the named columns of one table of the stand-in's.</summary>
        private static void Select(string database, string sql, List<SelectScalarExpression> elements, SchemaObjectName name, Reply reply)
        {
            DataSet data;
            Databases.TryGetValue(name.DatabaseIdentifier?.Value ?? database, out data);
            // Only tables of the dbo schema are found, while SQL Server also looks up tables in
            // other schemas.
            DataTable table = data != null && "dbo".Equals(name.SchemaIdentifier?.Value ?? "dbo", StringComparison.OrdinalIgnoreCase)
                && data.Tables.Contains(name.BaseIdentifier.Value) ? data.Tables[name.BaseIdentifier.Value] : null;
            if (table == null)
            {
                reply.Error(208, 16, "Invalid object name '" + sql.Substring(name.StartOffset, name.FragmentLength) + "'.");
                return;
            }
            List<DataColumn> columns = new List<DataColumn>();
            foreach (SelectScalarExpression element in elements)
            {
                string column = ((ColumnReferenceExpression)element.Expression).MultiPartIdentifier.Identifiers.Last().Value;
                if (!table.Columns.Contains(column))
                {
                    reply.Error(207, 16, "Invalid column name '" + column + "'.");
                    return;
                }
                columns.Add(table.Columns[column]);
            }
            reply.Write((byte)0x81);
            reply.Write((ushort)columns.Count);
            // Every column is described as nullable NVARCHAR(4000), and each value is sent as its
            // text, whatever its type in the DataSet; SQL Server sends each column with its own
            // type.
            for (int i = 0; i < columns.Count; i++)
            {
                // user type, flags (nullable), NVARCHAR(4000) with its collation, name
                reply.Write(0);
                reply.Write((ushort)1);
                reply.Write((byte)0xE7);
                reply.Write((ushort)8000);
                reply.Write(Collation);
                reply.BText(elements[i].ColumnName?.Value ?? columns[i].ColumnName);
            }
            foreach (DataRow row in table.Rows)
            {
                reply.Write((byte)0xD1);
                foreach (DataColumn column in columns)
                {
                    byte[] value = row.IsNull(column) ? null : Encoding.Unicode.GetBytes(row[column].ToString());
                    reply.Write((ushort)(value?.Length ?? 0xFFFF));
                    if (value != null) reply.Write(value);
                }
            }
            reply.Done(0xFD, 0x10, table.Rows.Count);
        }

        /// <summary>
        /// Answers an RPC call of a recorded procedure with what src/procedimiento.sql does: every
        /// value of every text column of the database's tables that holds the text of the first
        /// parameter (as CHARINDEX, case-insensitive) becomes a row of PalSQLSearchTabla.
        /// </summary>
        private static void Call(string database, byte[] rpc, Reply reply)
        {
            int at = BitConverter.ToInt32(rpc, 0);
            int length = BitConverter.ToUInt16(rpc, at);
            string procedure = Encoding.Unicode.GetString(rpc, at + 2, length * 2);
            IList<ParseError> errors;
            SchemaObjectName name = new TSql160Parser(false).ParseSchemaObjectName(new StringReader(procedure), out errors);
            if (name == null || !Procedures.Contains(database + "|" + Key(name)))
            {
                reply.Error(2812, 16, "Could not find stored procedure '" + procedure + "'.");
                return;
            }
            // name, option flags, then the parameter's name, status, NVARCHAR type, maximum length and collation
            at += 2 + length * 2 + 2;
            at += 1 + rpc[at] * 2 + 2;
            int maxLength = BitConverter.ToUInt16(rpc, at);
            // Only the first parameter is read and any further ones are ignored, whereas SQL
            // Server checks the parameters passed against the procedure's definition.
            at += 7;
            StringBuilder parameter = new StringBuilder();
            if (maxLength == 0xFFFF)
            {
                // NVARCHAR(MAX): the total length, then chunks up to an empty one
                for (at += 8; BitConverter.ToInt32(rpc, at) > 0; at += 4 + BitConverter.ToInt32(rpc, at))
                    parameter.Append(Encoding.Unicode.GetString(rpc, at + 4, BitConverter.ToInt32(rpc, at)));
            }
            else if (BitConverter.ToUInt16(rpc, at) != 0xFFFF)
                parameter.Append(Encoding.Unicode.GetString(rpc, at + 2, BitConverter.ToUInt16(rpc, at)));
            string text = parameter.ToString();

            DataSet data = Databases[database];
            DataTable found = new DataTable(ResultsTable);
            found.Columns.Add("NombreColumna");
            found.Columns.Add("ValorColumna");
            foreach (DataTable table in data.Tables)
            {
                // CHARINDEX finds nothing for an empty text.
                if (text.Length == 0 || table.TableName == ResultsTable) continue;
                foreach (DataColumn column in table.Columns)
                {
                    if (column.DataType != typeof(string)) continue;
                    foreach (DataRow row in table.Rows)
                        if (!row.IsNull(column) && ((string)row[column]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                            found.Rows.Add("[dbo].[" + table.TableName + "].[" + column.ColumnName + "]", row[column]);
                }
            }
            if (data.Tables.Contains(ResultsTable)) data.Tables.Remove(ResultsTable);
            data.Tables.Add(found);
            reply.Write((byte)0x79);
            reply.Write(0);
            reply.Done(0xFE, 0, 0);
        }

        /// <summary>The tokens of one answer, sent as TDS packets of the tabular result type.</summary>
        private sealed class Reply : BinaryWriter
        {
            public Reply() : base(new MemoryStream())
            {
            }

            public void BText(string value)
            {
                Write((byte)value.Length);
                Write(Encoding.Unicode.GetBytes(value));
            }

            public void Token(byte token, Action<Reply> body)
            {
                Reply part = new Reply();
                body(part);
                byte[] bytes = ((MemoryStream)part.BaseStream).ToArray();
                Write(token);
                Write((ushort)bytes.Length);
                Write(bytes);
            }

            public void Done(byte token, int status, long count)
            {
                Write(token);
                Write((ushort)status);
                Write((ushort)0);
                Write(count);
            }

            public void Error(int number, byte severity, string message)
            {
                Token(0xAA, p =>
                {
                    p.Write(number);
                    p.Write((byte)1);
                    p.Write(severity);
                    p.Write((ushort)message.Length);
                    p.Write(Encoding.Unicode.GetBytes(message));
                    p.BText(Environment.MachineName);
                    p.BText("");
                    p.Write(1);
                });
                Done(0xFD, 0x02, 0);
            }

            public void Send(Stream stream)
            {
                byte[] data = ((MemoryStream)BaseStream).ToArray();
                for (int at = 0, id = 1; at < data.Length; at += PacketSize - 8, id++)
                {
                    int size = Math.Min(PacketSize - 8, data.Length - at);
                    byte[] packet = new byte[size + 8];
                    packet[0] = 0x04;
                    packet[1] = (byte)(at + size == data.Length ? 1 : 0);
                    packet[2] = (byte)((size + 8) >> 8);
                    packet[3] = (byte)(size + 8);
                    packet[6] = (byte)id;
                    Array.Copy(data, at, packet, 8, size);
                    stream.Write(packet, 0, packet.Length);
                }
            }
        }
    }
}
