// Stand-in for SQL Server (not the real server). It speaks as much TDS 7.4 on 127.0.0.1:1433 as
// SqlClient needs: pre-login without encryption, login (SQL or integrated; a Kerberos token is taken
// as it comes), SQL batches and sp_executesql, and answers with result sets, row counts and errors.
// The SQL itself runs in SQLite: each database is made fresh in memory at start from its script.
//   SqlServer.exe NAME=SCRIPT.sql ...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

static class Program
{
	/// <summary>
	/// Each database lives only in an in-memory SQLite connection built from its script at start,
	/// and every client of it shares that one connection. Changes are therefore seen by all and
	/// lost on exit, unlike SQL Server, which keeps databases on disk.
	/// </summary>
	static readonly Dictionary<string, SqliteConnection> s_Databases = new Dictionary<string, SqliteConnection>(StringComparer.OrdinalIgnoreCase);
	static readonly byte[] s_Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

	static void Main(string[] args)
	{
		foreach (string arg in args)
		{
			string[] database = arg.Split(new[] { '=' }, 2);
			SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
			connection.Open();
			new SqliteCommand(File.ReadAllText(database[1]), connection).ExecuteNonQuery();
			s_Databases[database[0]] = connection;
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
		listener.Start();
		Console.WriteLine("Listening on 127.0.0.1:1433 with " + String.Join(", ", s_Databases.Keys.ToArray()));
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			client.NoDelay = true;
			NetworkStream stream = client.GetStream();
			SqliteConnection database = null;
			byte type;
			byte[] message;
			while ((message = ReadMessage(stream, out type)) != null)
			{
				BinaryWriter reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
				switch (type)
				{
					case 0x12: // pre-login: version 15.0, encryption not supported, no instance, no MARS
						reply.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2, 0, 0 });
						break;
					case 0x10: // login: only the database name is read
						string name = Encoding.Unicode.GetString(message, BitConverter.ToUInt16(message, 68), 2 * BitConverter.ToUInt16(message, 70));
						// No login name or password is checked, so any login naming a loaded
						// database succeeds, unlike SQL Server, which authenticates the login
						// first.
						if (!s_Databases.TryGetValue(name, out database))
						{
							WriteError(reply, 4060, 11, String.Format("Cannot open database \"{0}\" requested by the login. The login failed.", name));
							WriteDone(reply, 0xFD, 2, 0);
							break;
						}
						WriteEnvChange(reply, 1, BVarChar(name));
						WriteEnvChange(reply, 7, new[] { (byte)5 }.Concat(s_Collation).ToArray());
						reply.Write((byte)0xAD);
						reply.Write((ushort)(10 + 2 * "SqlServer".Length));
						reply.Write(new byte[] { 1, 0x74, 0, 0, 4 });
						reply.Write(BVarChar("SqlServer"));
						reply.Write(new byte[] { 15, 0, 0, 0 });
						WriteDone(reply, 0xFD, 0, 0);
						break;
					case 0x01: // SQL batch, after its headers
						int headers = BitConverter.ToInt32(message, 0);
						// The batch text goes to SQLite as written, so T-SQL that SQLite cannot
						// parse fails here though SQL Server would run it.
						Execute(reply, database, Encoding.Unicode.GetString(message, headers, message.Length - headers), new SqliteParameter[0], 0xFD);
						break;
					case 0x03: // RPC: sp_executesql only
						BinaryReader request = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
						request.ReadBytes(request.ReadInt32() - 4);
						ushort length = request.ReadUInt16();
						string procedure = length == 0xFFFF ? (request.ReadUInt16() == 10 ? "sp_executesql" : "?") : new string(request.ReadChars(length));
						request.ReadUInt16();
						List<SqliteParameter> parameters = new List<SqliteParameter>();
						while (request.BaseStream.Position < message.Length)
						{
							string parameter = new string(request.ReadChars(request.ReadByte()));
							request.ReadByte();
							parameters.Add(new SqliteParameter(parameter, ReadValue(request)));
						}
						if (procedure != "sp_executesql")
						{
							WriteError(reply, 2812, 16, "Could not find stored procedure '" + procedure + "'.");
							WriteDone(reply, 0xFE, 2, 0);
						}
						else
							Execute(reply, database, (string)parameters[0].Value, parameters.Skip(2).ToArray(), 0xFE);
						break;
					case 0x06: // attention: nothing runs in the background to cancel
						WriteDone(reply, 0xFD, 0x20, 0);
						break;
					default:
						WriteError(reply, 0, 20, String.Format("Message type 0x{0:X2} is not supported.", type));
						WriteDone(reply, 0xFD, 2, 0);
						break;
				}
				WriteMessage(stream, ((MemoryStream)reply.BaseStream).ToArray());
				if (type == 0x10 && database == null) return;
			}
		}
	}

	static byte[] ReadMessage(Stream stream, out byte type)
	{
		MemoryStream message = new MemoryStream();
		byte[] header = new byte[8];
		type = 0;
		do
		{
			if (!ReadFully(stream, header)) return null;
			type = header[0];
			byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
			if (!ReadFully(stream, data)) return null;
			message.Write(data, 0, data.Length);
		}
		while ((header[1] & 1) == 0);
		return message.ToArray();
	}

	static bool ReadFully(Stream stream, byte[] buffer)
	{
		for (int read = 0, n; read < buffer.Length; read += n)
		{
			if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
		}
		return true;
	}

	/// <summary>
	/// Sends a reply in packets of at most 4096 bytes, the size SqlClient reads before login.
	/// </summary>
	static void WriteMessage(Stream stream, byte[] reply)
	{
		for (int offset = 0, packet = 1; offset < reply.Length || offset == 0; packet++)
		{
			int length = Math.Min(4088, reply.Length - offset);
			bool last = offset + length == reply.Length;
			// Header and data go out in one write, so that no packet waits on a delayed ACK.
			byte[] bytes = new byte[length + 8];
			new byte[] { 4, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)packet, 0 }.CopyTo(bytes, 0);
			Buffer.BlockCopy(reply, offset, bytes, 8, length);
			stream.Write(bytes, 0, bytes.Length);
			offset += length;
			if (last) break;
		}
	}

	/// <summary>
	/// Reads one RPC parameter value: character, binary and integer types.
	/// </summary>
	static object ReadValue(BinaryReader request)
	{
		byte type = request.ReadByte();
		switch (type)
		{
			case 0x26: // INTN
			case 0x68: // BITN
			case 0x6D: // FLTN
				request.ReadByte();
				byte size = request.ReadByte();
				byte[] bytes = request.ReadBytes(size);
				if (size == 0) return DBNull.Value;
				if (type == 0x6D) return size == 4 ? BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0);
				return size == 1 ? bytes[0] : size == 2 ? BitConverter.ToInt16(bytes, 0) : size == 4 ? BitConverter.ToInt32(bytes, 0) : BitConverter.ToInt64(bytes, 0);
			case 0xE7: // NVARCHAR
			case 0xA7: // VARCHAR
			case 0xA5: // VARBINARY
				bool plp = request.ReadUInt16() == 0xFFFF;
				if (type != 0xA5) request.ReadBytes(5);
				byte[] value;
				if (plp)
				{
					if (request.ReadUInt64() == UInt64.MaxValue) return DBNull.Value;
					MemoryStream chunks = new MemoryStream();
					for (int chunk; (chunk = request.ReadInt32()) > 0; ) chunks.Write(request.ReadBytes(chunk), 0, chunk);
					value = chunks.ToArray();
				}
				else
				{
					ushort length = request.ReadUInt16();
					if (length == 0xFFFF) return DBNull.Value;
					value = request.ReadBytes(length);
				}
				return type == 0xE7 ? Encoding.Unicode.GetString(value) : type == 0xA7 ? Encoding.Default.GetString(value) : (object)value;
			default:
				throw new NotSupportedException(String.Format("Parameters of TDS type 0x{0:X2} are not supported.", type));
		}
	}

	/// <summary>
	/// Runs the SQL in SQLite and writes each result set, then the final DONE (or DONEPROC).
	/// </summary>
	static void Execute(BinaryWriter reply, SqliteConnection database, string sql, SqliteParameter[] parameters, byte done)
	{
		// SQLite has no OBJECT_ID: the object's row in sqlite_master stands in for its ID.
		sql = Regex.Replace(sql, @"OBJECT_ID\s*\(([^)]*)\)", "(SELECT rowid FROM sqlite_master WHERE name = $1)", RegexOptions.IgnoreCase);
		try
		{
			// Statements from all connections to one database run one at a time under this lock,
			// whereas SQL Server runs sessions concurrently.
			lock (database)
			{
				SqliteCommand command = new SqliteCommand(sql, database);
				command.Parameters.AddRange(parameters);
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					do
					{
						if (reader.FieldCount > 0) WriteResultSet(reply, reader, done == 0xFD ? (byte)0xFD : (byte)0xFF);
					}
					while (reader.NextResult());
					WriteDone(reply, done, (ushort)(reader.RecordsAffected >= 0 ? 0x10 : 0), Math.Max(reader.RecordsAffected, 0));
				}
			}
		}
		catch (Exception e)
		{
			// Every failure is reported as error 50000 with SQLite's message, whereas SQL Server
			// gives each error its own number and text.
			WriteError(reply, 50000, 16, e.Message);
			WriteDone(reply, done, 2, 0);
		}
	}

	/// <summary>
	/// Integers go out as INT when every value fits and as BIGINT otherwise, reals as FLOAT, blobs as
	/// VARBINARY(MAX), everything else as NVARCHAR(MAX).
	/// </summary>
	static void WriteResultSet(BinaryWriter reply, SqliteDataReader reader, byte done)
	{
		List<object[]> rows = new List<object[]>();
		while (reader.Read())
		{
			object[] row = new object[reader.FieldCount];
			for (int i = 0; i < row.Length; i++)
			{
				object value = reader.GetValue(i);
				if (value is DBNull) value = null;
				else if (value is long || value is int || value is short || value is byte || value is bool) value = Convert.ToInt64(value);
				else if (value is double || value is float || value is decimal) value = Convert.ToDouble(value);
				else if (value is DateTime) value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.InvariantCulture).TrimEnd('.');
				else if (!(value is byte[])) value = Convert.ToString(value, CultureInfo.InvariantCulture);
				row[i] = value;
			}
			rows.Add(row);
		}

		reply.Write((byte)0x81);
		reply.Write((ushort)reader.FieldCount);
		char[] kinds = new char[reader.FieldCount];
		for (int i = 0; i < kinds.Length; i++)
		{
			IEnumerable<object> values = rows.Select(r => r[i]).Where(v => v != null);
			// Column types come from the values returned, not from declared types, so the same
			// query may give INT on one run and BIGINT on another, unlike SQL Server.
			kinds[i] = !values.Any() ? 'S' : values.All(v => v is long) ? (values.All(v => (long)v == (int)(long)v) ? 'I' : 'L')
				: values.All(v => v is long || v is double) ? 'F' : values.All(v => v is byte[]) ? 'B' : 'S';
			reply.Write(0);
			reply.Write((ushort)1);
			switch (kinds[i])
			{
				case 'I': reply.Write(new byte[] { 0x26, 4 }); break;
				case 'L': reply.Write(new byte[] { 0x26, 8 }); break;
				case 'F': reply.Write(new byte[] { 0x6D, 8 }); break;
				case 'B': reply.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
				default: reply.Write(new byte[] { 0xE7, 0xFF, 0xFF }); reply.Write(s_Collation); break;
			}
			reply.Write(BVarChar(reader.GetName(i)));
		}

		foreach (object[] row in rows)
		{
			reply.Write((byte)0xD1);
			for (int i = 0; i < row.Length; i++)
			{
				object value = row[i];
				if (kinds[i] == 'I' || kinds[i] == 'L' || kinds[i] == 'F')
				{
					reply.Write((byte)(value == null ? 0 : kinds[i] == 'I' ? 4 : 8));
					if (value == null) continue;
					if (kinds[i] == 'I') reply.Write((int)(long)value);
					else if (kinds[i] == 'L') reply.Write((long)value);
					else reply.Write(Convert.ToDouble(value));
				}
				else if (value == null)
					reply.Write(UInt64.MaxValue);
				else
				{
					byte[] bytes = kinds[i] == 'B' ? (byte[])value : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
					reply.Write((ulong)bytes.Length);
					if (bytes.Length > 0)
					{
						reply.Write(bytes.Length);
						reply.Write(bytes);
					}
					reply.Write(0);
				}
			}
		}
		WriteDone(reply, done, 0x11, rows.Count);
	}

	static void WriteDone(BinaryWriter reply, byte token, ushort status, long count)
	{
		reply.Write(token);
		reply.Write(status);
		reply.Write((ushort)(status == 0x11 ? 0xC1 : 0));
		reply.Write(count);
	}

	static void WriteEnvChange(BinaryWriter reply, byte type, byte[] value)
	{
		reply.Write((byte)0xE3);
		reply.Write((ushort)(value.Length + 2));
		reply.Write(type);
		reply.Write(value);
		reply.Write((byte)0);
	}

	static void WriteError(BinaryWriter reply, int number, byte severity, string message)
	{
		byte[] text = Encoding.Unicode.GetBytes(message);
		byte[] server = BVarChar("SqlServer");
		reply.Write((byte)0xAA);
		reply.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
		reply.Write(number);
		reply.Write((byte)1);
		reply.Write(severity);
		reply.Write((ushort)message.Length);
		reply.Write(text);
		reply.Write(server);
		reply.Write((byte)0);
		reply.Write(1);
	}

	static byte[] BVarChar(string text)
	{
		return new[] { (byte)text.Length }.Concat(Encoding.Unicode.GetBytes(text)).ToArray();
	}
}
