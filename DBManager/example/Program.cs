/*
 * Drives DBManager's Manager from the command line. Server, database, login and password go into
 * its SQL properties before the server and database listings are printed. A connection string
 * built from the same four arguments is then opened, and the tables, one table's field names, the
 * rows of the query given fifth and that table's field types are printed in that order. Print
 * reports a null list as none, together with the manager's ErrorString.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using DBManager;

namespace DBManagerExample
{
	/// <summary>
	/// Lists the SQL servers, the databases, the tables and a table's fields, then runs a query
	/// and prints its rows and that table's field types.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			if(args.Length < 5)
			{
				Console.WriteLine("usage: DBManagerExample.exe server database login password query [table]");
				return;
			}
			Manager manager = new Manager();
			manager.SQLServer = args[0];
			manager.SQLDatabase = args[1];
			manager.SQLLogin = args[2];
			manager.SQLPassword = args[3];

			Print("Servers", manager.GetAllSqlServers(), manager);
			Print("Databases on " + args[0], manager.GetAllDatabasesOnServer(args[0]), manager);

			SqlConnectionStringBuilder login = new SqlConnectionStringBuilder();
			login.DataSource = args[0];
			login.InitialCatalog = args[1];
			login.UserID = args[2];
			login.Password = args[3];
			manager.ConnectionString = login.ConnectionString;
			// Open gives 0 on success here. Any other result ends the run before any table is
			// read, printing ErrorString.
			if(manager.Open(ConnectionStringType.SQL, "", "", "") != 0)
			{
				Console.WriteLine("Open failed: " + manager.ErrorString);
				return;
			}

			string[] tables = manager.GetDbTables();
			Print("Tables in " + args[1], tables, manager);
			// Worked case: with no sixth argument and tables {null, "Orders", "Items"}, table
			// skips the null entry and becomes Orders. The later names don't replace it, because
			// table is no longer null. A sixth argument is used as given.
			string table = args.Length > 5 ? args[5] : null;
			if(tables != null)
				foreach(string name in tables)
					if(table == null && name != null)
						table = name;
			string[] fields = manager.GetTableFields(table);
			Print("Fields of " + table, fields, manager);

			Console.WriteLine("Rows of " + args[4] + ":");
			SqlDataReader rows = manager.GetSQLQueryResults(args[4]);
			while(rows.Read())
			{
				object[] values = new object[rows.FieldCount];
				rows.GetValues(values);
				Console.WriteLine("  " + String.Join(" | ", Array.ConvertAll(values, Convert.ToString)));
			}
			rows.Close();

			if(fields != null)
			{
				Console.WriteLine("Field types of " + table + ":");
				Hashtable types = manager.GetFieldTypes(fields, table);
				foreach(string field in fields)
					Console.WriteLine("  " + field + ": " + types[field]);
			}
			manager.Close();
		}

		private static void Print(string title, string[] names, Manager manager)
		{
			Console.WriteLine(title + ":");
			if(names == null)
			{
				Console.WriteLine("  (none: " + manager.ErrorString + ")");
				return;
			}
			foreach(string name in names)
				if(name != null)
					Console.WriteLine("  " + name);
		}
	}
}
