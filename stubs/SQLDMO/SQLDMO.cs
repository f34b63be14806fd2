// Stand-in for SQLDMO, SQL Server's COM management library, which can't be had here. It holds
// only the members DBManager calls and does their work against the server it is connected to:
// Connect signs in with the SQL login given, and the databases, tables and columns are read from
// that server's catalogue through SqlClient. The server is the SQL Server stand-in, which runs
// SQL batches on PostgreSQL, so whole catalogue views are read and picked from in code; the
// tables of PostgreSQL's own schemas are the system tables. ListAvailableSQLServers asks this
// machine's SQL Server Browser (UDP 1434 on loopback). Collections are 1-based.
namespace SQLDMO
{
	using System;
	using System.Collections;
	using System.Data.SqlClient;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;

	public enum SQLDMO_OBJECT_TYPE
	{
		SQLDMOObj_UserTable,
		SQLDMOObj_SystemTable
	}

	public class Application
	{
		public NameList ListAvailableSQLServers()
		{
			NameList names = new NameList();
			using(UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
			{
				udp.Client.ReceiveTimeout = 500;
				udp.Send(new byte[] { 2 }, 1, new IPEndPoint(IPAddress.Loopback, 1434));
				try
				{
					while(true)
					{
						IPEndPoint from = null;
						byte[] answer = udp.Receive(ref from);
						string[] fields = Encoding.ASCII.GetString(answer, 3, answer.Length - 3).Split(';');
						for(int i = 0; i + 1 < fields.Length; i += 2)
							if(fields[i] == "ServerName" && !names.items.Contains(fields[i + 1]))
								names.items.Add(fields[i + 1]);
					}
				}
				catch(SocketException)
				{
				}
			}
			return names;
		}
	}

	/// <summary>
	/// What the collections share: a count and 1-based items.
	/// </summary>
	public class Collection : IEnumerable
	{
		internal ArrayList items = new ArrayList();

		internal object this[object index]
		{
			get
			{
				return items[(int)index - 1];
			}
		}

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public class NameList : Collection
	{
		public string Item(object index)
		{
			return (string)this[index];
		}
	}

	/// <summary>
	/// Reads a catalogue view of one database on the server through a SQL login.
	/// </summary>
	internal class Catalogue
	{
		internal string Server, Login, Password;

		internal ArrayList Read(string database, string query)
		{
			SqlConnectionStringBuilder target = new SqlConnectionStringBuilder();
			target.DataSource = Server;
			target.UserID = Login;
			target.Password = Password;
			if(database != null)
				target.InitialCatalog = database;
			ArrayList rows = new ArrayList();
			using(SqlConnection connection = new SqlConnection(target.ConnectionString))
			{
				connection.Open();
				using(SqlDataReader reader = new SqlCommand(query, connection).ExecuteReader())
					while(reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						reader.GetValues(row);
						rows.Add(row);
					}
			}
			return rows;
		}
	}

	public class SQLServer
	{
		private Catalogue catalogue = new Catalogue();
		private Databases databases;

		public void Connect(object ServerName, object Login, object Password)
		{
			catalogue.Server = (string)ServerName;
			catalogue.Login = (string)Login;
			catalogue.Password = (string)Password;
			databases = new Databases();
			foreach(object[] row in catalogue.Read(null, "SELECT datname FROM pg_catalog.pg_database ORDER BY datname"))
				databases.items.Add(new Database(catalogue, (string)row[0]));
		}

		public Databases Databases
		{
			get
			{
				return databases;
			}
		}

		public void Close()
		{
			databases = null;
		}
	}

	public class Databases : Collection
	{
		public _Database Item(object Index, object Owner)
		{
			return (_Database)this[Index];
		}
	}

	public interface _Database
	{
		string Name { get; }
		Tables Tables { get; }
	}

	public class Database : _Database
	{
		private Catalogue catalogue;
		private string name;
		private Tables tables;

		internal Database(Catalogue catalogue, string name)
		{
			this.catalogue = catalogue;
			this.name = name;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public Tables Tables
		{
			get
			{
				if(tables == null)
				{
					tables = new Tables();
					foreach(object[] row in catalogue.Read(name, "SELECT schemaname, tablename FROM pg_catalog.pg_tables ORDER BY schemaname, tablename"))
						tables.items.Add(new Table(catalogue, name, (string)row[0], (string)row[1]));
				}
				return tables;
			}
		}
	}

	public class Tables : Collection
	{
		public Table Item(object Index, object Owner)
		{
			return (Table)this[Index];
		}
	}

	public class Table
	{
		private Catalogue catalogue;
		private string database, schema, name;
		private Columns columns;

		internal Table(Catalogue catalogue, string database, string schema, string name)
		{
			this.catalogue = catalogue;
			this.database = database;
			this.schema = schema;
			this.name = name;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public SQLDMO_OBJECT_TYPE TypeOf
		{
			get
			{
				return schema == "pg_catalog" || schema == "information_schema" ? SQLDMO_OBJECT_TYPE.SQLDMOObj_SystemTable : SQLDMO_OBJECT_TYPE.SQLDMOObj_UserTable;
			}
		}

		public Columns Columns
		{
			get
			{
				if(columns == null)
				{
					columns = new Columns();
					foreach(object[] row in catalogue.Read(database, "SELECT table_schema, table_name, column_name FROM information_schema.columns ORDER BY ordinal_position"))
						if((string)row[0] == schema && (string)row[1] == name)
							columns.items.Add(new Column((string)row[2]));
				}
				return columns;
			}
		}
	}

	public class Columns : Collection
	{
		public Column Item(object Index)
		{
			return (Column)this[Index];
		}
	}

	public class Column
	{
		private string name;

		internal Column(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}
	}
}
