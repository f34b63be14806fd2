/*
 * Opens and queries databases through a SqlClient connection when the type is SQL and an OleDb
 * connection for any other type. Connection strings come from templates keyed by type, with the
 * <DbPath>, <DbServer>, <DbLogin> and <DbPassword> tokens replaced. Open must succeed before
 * GetQueryResults, InsertQueryResults, InsertSQLQueryResults or Close, because they use the
 * connection or command it creates. GetSQLQueryResults and the SQLDMO listing calls build their
 * own connections from the server, login and password properties. DbType, set by Open or
 * DatabaseType, picks the branch in most methods.
 */
namespace DBManager
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Data.SqlClient;
	using System.Data.OleDb;
	using SQLDMO;

	public enum ConnectionStringType { 
		SQL, 
		MICROSOFT_ACCESS, 
		ACTIVE_DIRECTORY_SERVICE, 
		ADVANTAGE, 
		AS400,
		AS400_VSAM,
		COMMERCE_SERVER,
		DB2,
		DTS,
		EXCHANGE,
		MICROSOFT_EXCEL,
		INDEX_SERVER,
		INTERNET_PUBLISHING,
		MICROSOFT_JET,
		MICROSOFT_PROJECT,
		MYSQL,
		ODBC,
		OLAP,
		ORACLE_MICROSOFT,
		ORACLE,
		PERVASIVE,
		SIMPLE_PROVIDER,
		SQLBASE,
		SYBASE_ADAPTIVE_SERVER_ANYWHERE,
		SYBASE_ADAPTIVE_SERVER_ENTERPRISE,
		TEXT,
		UNIDATA,
		UNIVERSE,
		VISUAL_FOX_PRO
	}

	public class Manager
	{
		/// <summary>
		/// Holds the last server list from ListAvailableSQLServers; only GetAllSqlServers reads it.
		/// </summary>
		private NameList SqlServers;
		private OleDbConnection Conn;
		private OleDbCommand Cmd;
		private SqlConnection SqlConn;
		private SqlCommand SqlCmd;
		/// <summary>
		/// Message of the last caught failure; it is not cleared on success, so check the -1 or
		/// null return before reading it.
		/// </summary>
		public string ErrorString = "";
		private string SqlServer = "";
		private string SqlLogin = "";
		private string SqlPassword = "";
		private string SqlDatabase = "";
		
		private Hashtable ConnectionStrings;
		private ConnectionStringType DbType;
		private string CurrentConnectionString;
		/// <summary>
		/// "Nothing" marks that no caller string was given; once ConnectionString is set, Open and
		/// GetSQLQueryResults use that string as is instead of filling templates.
		/// </summary>
		private string GivenConnectionString = "Nothing";

		SQLDMO.Application SqlApp = new SQLDMO.Application();

		public Manager()
		{
			CurrentConnectionString = "Nothing";

			// Keys mix enum values and the string "SQLUNTRUSTED"; a type with no entry, such as
			// MYSQL, yields null from the indexer, which Open reports.
			ConnectionStrings = new Hashtable();

			ConnectionStrings.Add(ConnectionStringType.MICROSOFT_ACCESS, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=<DbPath>;User Id=<DbLogin>;Password=<DbPassword>");
			// Integrated Security=SSPI makes SqlClient use Windows authentication, so the login
			// tokens only matter in the SQLUNTRUSTED fallback of GetSQLQueryResults.
			ConnectionStrings.Add(ConnectionStringType.SQL, "Initial Catalog=<DbPath>;Data Source=<DbServer>;Integrated Security=SSPI;User Id=<DbLogin>;Password=<DbPassword>");
			ConnectionStrings.Add("SQLUNTRUSTED", "Initial Catalog=<DbPath>;Data Source=<DbServer>;Trusted_Connection=False;User Id=<DbLogin>;Password=<DbPassword>");
			ConnectionStrings.Add(ConnectionStringType.ORACLE, "Provider=MSDAORA;DSN=oracle;User ID=<DbLogin>;Password=<DbPassword>");
			ConnectionStrings.Add(ConnectionStringType.MICROSOFT_EXCEL, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=<DbPath>;Extended Properties=Excel 8.0;");
			ConnectionStrings.Add(ConnectionStringType.DB2, "Provider=DB2OLEDB;APPC Local LU Alias=MyAlias;APPC Remote LU Alias=MyRemote;Initial Catalog=MyCtlg;Package Collection=MyPkgCol;Default Schema=Schema;User ID=<DbLogin>;Password=<DbPassword>");
		}

		/// <summary>
		/// Setting fills both fields, but Open, GetDbTables and GetSQLQueryResults later overwrite
		/// CurrentConnectionString with the string they actually built.
		/// </summary>
		public string ConnectionString
		{
			set{
				CurrentConnectionString = value;
				GivenConnectionString = value;
			}
			get{
				return CurrentConnectionString;
			}
		}

		public string SQLServer
		{
			set{
				SqlServer = value;
			}
			get{
				return SqlServer;
			}
		}

		public string SQLDatabase
		{
			set{
				SqlDatabase = value;
			}
			get{
				return SqlDatabase;
			}
		}

		public string SQLLogin
		{
			set{
				SqlLogin = value;
			}
			get{
				return SqlLogin;
			}
		}

		public string SQLPassword
		{
			set{
				SqlPassword = value;
			}
			get{
				return SqlPassword;
			}
		}

		public ConnectionStringType DatabaseType{
			set{
				DbType = value;
			}
			get{
				return DbType;
			}
		}

		/// <summary>
		/// Returns 0 on success or -1 with ErrorString set. The SQL branch takes its values from
		/// the SQL* properties and ignores DbPath, username and password; other types use the
		/// arguments.
		/// </summary>
		public int Open(ConnectionStringType DbTypeString, string DbPath, string username, string password)
		{
			string OutString;

			// DbType is assigned before the template check, so even a failed Open changes the
			// branch that later calls take.
			DbType = DbTypeString;

			if(ConnectionStrings[DbType] == null)
			{
				ErrorString = "No connection string for " + DbType;
				return -1;
			}

			OutString = ConnectionStrings[DbType].ToString();

			if(DbType == ConnectionStringType.SQL)
			{
				SqlConn = new SqlConnection();

				// With no given string, the tokens are filled from the properties; for example
				// SQLDatabase "Sales" turns "Initial Catalog=<DbPath>" into "Initial
				// Catalog=Sales".
				if(GivenConnectionString == "Nothing"){
					OutString = OutString.Replace("<DbPath>", SQLDatabase);
					OutString = OutString.Replace("<DbServer>", SQLServer);
					OutString = OutString.Replace("<DbLogin>", SQLLogin);
					OutString = OutString.Replace("<DbPassword>", SQLPassword);
				}else{
					OutString = GivenConnectionString;
				}

				// CurrentConnectionString is updated before opening, so after a failure it still
				// shows the string that was tried.
				SqlConn.ConnectionString = OutString;
				CurrentConnectionString = OutString;

				try{
					SqlConn.Open();
					SqlCmd = new SqlCommand();
					SqlCmd.Connection = SqlConn;

				}catch(Exception ex)
				{
					ErrorString = ex.Message;
					return -1;
				}
			}else{
				try{
					Conn = new OleDbConnection();

					if(GivenConnectionString == "Nothing"){
						// Templates without a token are left unchanged by its Replace; the Excel
						// template has no <DbLogin>, so username is ignored there.
						OutString = OutString.Replace("<DbPath>", DbPath);
						OutString = OutString.Replace("<DbLogin>", username);
						OutString = OutString.Replace("<DbPassword>", password);
					}else{
						OutString = GivenConnectionString;
					}

					Conn.ConnectionString = OutString;
					CurrentConnectionString = OutString;
					Conn.Open();
				}catch(Exception ex)
				{
					ErrorString = ex.Message;
					return -1;
				}
			
				// The command is created only after a successful open; GetQueryResults and
				// InsertQueryResults rely on it.
				Cmd = new OleDbCommand();
				Cmd.Connection = Conn;
			}
			return 0;
		}

		/// <summary>
		/// The SQL branch returns null on failure, and also when no database is named SqlDatabase,
		/// since tables stays null. The OleDb branch reads the open Conn, so Open must have
		/// succeeded first.
		/// </summary>
		public string[] GetDbTables()
		{
			// The OleDb Tables schema takes catalog, schema, name and type restrictions; only the
			// type is fixed to "TABLE".
			object[] Restrict = {null, null, null, "TABLE"};
			string[] tables = null;
			DataTable dbTables;

			if(DbType == ConnectionStringType.SQL){
				//We have to use the SQLDMO libraries to get around insufficient privileges
				string ConnString = ConnectionStrings[DbType].ToString();

				ConnString = ConnString.Replace("<DbPath>", SQLDatabase);
				ConnString = ConnString.Replace("<DbServer>", SQLServer);
				ConnString = ConnString.Replace("<DbLogin>", SQLLogin);
				ConnString = ConnString.Replace("<DbPassword>", SQLPassword);

				CurrentConnectionString = ConnString;

				try{
					SQLDMO.SQLServer dbObject = new SQLDMO.SQLServer();

					dbObject.Connect(SqlServer, SqlLogin, SqlPassword);
					
					// SQLDMO collections are 1-based, hence i runs from 1 to Count inclusive and
					// the inner loop uses j+1.
					for(int i=1; i<=dbObject.Databases.Count; i++)
					{
						if(dbObject.Databases.Item(i, "dbo").Name == SqlDatabase)
						{
							_Database database = dbObject.Databases.Item(i, "dbo");
						
							ArrayList names = new ArrayList();
					
							for(int j=0; j<database.Tables.Count; j++)
							{
								// System tables are skipped, so the returned array can be shorter
								// than Tables.Count.
								if(database.Tables.Item(j+1, "dbo").TypeOf == SQLDMO.SQLDMO_OBJECT_TYPE.SQLDMOObj_SystemTable)
									continue;

								names.Add(database.Tables.Item(j+1, "dbo").Name);
							}
							tables = (string[])names.ToArray(typeof(string));
							break;
						}
					}
					dbObject.Close();
				}catch(Exception ex)
				{
					ErrorString = ex.Message;
					return null;
				}
				dbTables = null;
			}else{
				dbTables = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, Restrict);
		
				tables = new string[dbTables.Rows.Count];
				for(int i=0; i<dbTables.Rows.Count; i++)
					tables[i] = dbTables.Rows[i]["TABLE_NAME"].ToString();
			}

			return tables;
		}
		
		/// <summary>
		/// Stores the name in SqlServer as a side effect, so later SQLDMO calls target this server.
		/// An empty name returns null. One pass counts the non-null names and a second fills an
		/// array of exactly that size.
		/// </summary>
		public string[] GetAllDatabasesOnServer(string SqlserverName)
		{
			SqlServer = SqlserverName;
			string[] dbName = null;

			if(SqlServer == ""){
				ErrorString = "No Server Available";
				return null;
			}

			try{
				SQLDMO.SQLServer dbObject = new SQLDMO.SQLServer();

				dbObject.Connect(SqlServer, SqlLogin, SqlPassword);

				int counter = 0;
				foreach(Database mydb in dbObject.Databases){
					if(mydb.Name != null)
						counter++;
				}
				dbName = new string[counter];

				int i = 0;
				foreach(Database mydb in dbObject.Databases){
					if(mydb.Name != null){
						dbName[i] = mydb.Name;
						i++;
					}
				}

				dbObject.Close();

			}catch(Exception ex)
			{
				ErrorString = ex.Message;
				return null;
			}

			return dbName;
		}

		/// <summary>
		/// Returns null with ErrorString if enumeration fails. The NameList is read with Item(i+1)
		/// because it is 1-based, and the result array is sized by its non-null entries.
		/// </summary>
		public string[] GetAllSqlServers()
		{
			try{
				SqlServers = SqlApp.ListAvailableSQLServers();
			}catch(Exception ex){
				ErrorString = ex.Message;
				return null;
			}

			int count = 0;
			for(int i=0; i<SqlServers.Count; i++){
				if(SqlServers.Item(i+1) != null)
					count++;
			}

			string[] SqlServerArray = new string[count];
			for(int i=0; i<SqlServers.Count; i++)
			{
				if(SqlServers.Item(i+1) != null)
					SqlServerArray[i] = SqlServers.Item(i+1);
			}

			return SqlServerArray;
		}
		
		/// <summary>
		/// The SQL branch returns at the first table whose name matches, closing the SQLDMO
		/// connection first, and returns null when nothing matches. Other types take column names
		/// from the schema of a query result.
		/// </summary>
		public string[] GetTableFields(string TableName)
		{
			string[] fieldNames = null;

			if(DbType == ConnectionStringType.SQL)
			{
				//We have to use the SQLDMO libraries to get around insufficient privileges
				try{
					SQLDMO.SQLServer dbObject = new SQLDMO.SQLServer();

					dbObject.Connect(SqlServer, SqlLogin, SqlPassword);
					
					for(int i=1; i<=dbObject.Databases.Count; i++)
					{
						if(dbObject.Databases.Item(i, "dbo").Name == SqlDatabase)
						{
							_Database database = dbObject.Databases.Item(i, "dbo");

							for(int j=1; j<=database.Tables.Count; j++)
							{
								if(database.Tables.Item(j, "dbo").Name == TableName)
								{
									fieldNames = new string[database.Tables.Item(j, "dbo").Columns.Count];
						
									for(int k=1; k<=database.Tables.Item(j, "dbo").Columns.Count; k++)
									{
										fieldNames[k-1] = database.Tables.Item(j, "dbo").Columns.Item(k).Name;
									}

									dbObject.Close();
									return fieldNames;
								}
							}
						}
					}
					dbObject.Close();
				}catch(Exception ex)
				{
					ErrorString = ex.Message;
					return null;
				}
			}else{
				// TableName is put straight into the SQL, so it must be a table reference the
				// provider accepts; TOP 10 keeps the Fill small, since only the column schema is
				// used.
				OleDbDataAdapter MyAdapter = new OleDbDataAdapter("SELECT TOP 10 * FROM " + TableName, Conn);
				DataSet MyDataSet = new DataSet();

				MyAdapter.Fill(MyDataSet);

				DataTable MyTbl = MyDataSet.Tables[0];
        
				fieldNames = new string[MyTbl.Columns.Count];
				int i = 0;
				foreach(DataColumn col in MyTbl.Columns)
				{
					fieldNames[i] = col.ColumnName;
					i++;
				}
			}

			return fieldNames;
		}

		/// <summary>
		/// Builds a fresh connection on every call, independent of Open. If the first open fails
		/// and SQLLogin is not blank, it retries with the SQLUNTRUSTED template (SQL login) even
		/// when a given string was set; otherwise it rethrows.
		/// </summary>
		public SqlDataReader GetSQLQueryResults(string Query)
		{
			string ConnString = ConnectionStrings[ConnectionStringType.SQL].ToString();
			SqlConnection SqlConnection = new SqlConnection();
			SqlCommand SqlCommand = null;
				
			if(GivenConnectionString == "Nothing"){
				ConnString = ConnString.Replace("<DbPath>", SQLDatabase);
				ConnString = ConnString.Replace("<DbServer>", SQLServer);
				ConnString = ConnString.Replace("<DbLogin>", SQLLogin);
				ConnString = ConnString.Replace("<DbPassword>", SQLPassword);
			}else{
				ConnString = GivenConnectionString;
			}
			SqlConnection.ConnectionString = ConnString;
			CurrentConnectionString = ConnString;

			try{
				try{
					SqlConnection.Open();
				}catch(Exception ex){
					if(SQLLogin.Trim() != ""){
						ConnString = ConnectionStrings["SQLUNTRUSTED"].ToString();
						ConnString = ConnString.Replace("<DbPath>", SQLDatabase);
						ConnString = ConnString.Replace("<DbServer>", SQLServer);
						ConnString = ConnString.Replace("<DbLogin>", SQLLogin);
						ConnString = ConnString.Replace("<DbPassword>", SQLPassword);

						SqlConnection.ConnectionString = ConnString;
						CurrentConnectionString = ConnString;
									
						try{
							SqlConnection.Open();
						}catch(Exception ex2){
							throw ex2;
						}
					}else{
						throw ex;
					}
				}

				SqlCommand = new SqlCommand();
				SqlCommand.Connection = SqlConnection;
				SqlCommand.CommandText = Query;

			}catch(Exception ex){
				throw ex;
			}

			// The reader closes its own connection when the caller closes it.
			SqlDataReader dr1;
			// If ExecuteReader throws, no reader exists to close the connection, so it is closed
			// here before rethrowing.
			try{
				dr1 = SqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}catch(Exception ex){
				SqlConnection.Close();
				throw ex;
			}

			return dr1;
		}

		/// <summary>
		/// Uses the shared Cmd from a non-SQL Open; the reader does not own the connection, so Conn
		/// stays open after the reader is closed.
		/// </summary>
		public OleDbDataReader GetQueryResults(string Query)
		{
			Cmd.CommandText = Query;

			OleDbDataReader dr1 = Cmd.ExecuteReader();

			return dr1;
		}

		/// <summary>
		/// Returns an unfilled adapter on CurrentConnectionString; the adapter opens and closes its
		/// own connection when it is filled.
		/// </summary>
		public OleDbDataAdapter GetExcelQueryResults(string Query)
		{
			OleDbDataAdapter myAdapter = new OleDbDataAdapter(Query, CurrentConnectionString);

			return myAdapter;
		}
		
		/// <summary>
		/// Runs the query through Fill and discards the DataSet, so only the statement's side
		/// effects remain.
		/// </summary>
		public void InserttExcelQueryResults(string Query)
		{
			OleDbDataAdapter myAdapter = new OleDbDataAdapter(Query, CurrentConnectionString);
			myAdapter.Fill(new DataSet());
		}
		
		/// <summary>
		/// Runs on the shared OleDb command, so it needs a successful non-SQL Open; errors are
		/// rethrown to the caller.
		/// </summary>
		public void InsertQueryResults(string Query)
		{
			try{
				Cmd.CommandText = Query;

				Cmd.ExecuteNonQuery();
			}catch(Exception ex){
				throw ex;
			}
		}

		/// <summary>
		/// SQL counterpart that needs SqlCmd from a successful SQL Open.
		/// </summary>
		public void InsertSQLQueryResults(string Query)
		{
			try{
				SqlCmd.CommandText = Query;

				SqlCmd.ExecuteNonQuery();
			}catch(Exception ex){
				throw ex;
			}
		}

		/// <summary>
		/// Maps each returned column name to its .NET type name, such as "System.Int32". Fields
		/// {"Id","Name"} give "SELECT Id, Name, ", cut at the last comma to "SELECT Id, Name FROM
		/// T". An empty Fields makes LastIndexOf return -1 and Substring throw; duplicate column
		/// names make Hashtable.Add throw.
		/// </summary>
		public Hashtable GetFieldTypes(string[] Fields, string TableName)
		{
			Hashtable fldTypes = new Hashtable();
			string query;
			SqlDataReader dr1;
			int i;
			OleDbDataReader dr2;

			if(DbType == ConnectionStringType.SQL)
			{
				query = "SELECT ";
				foreach(string f in Fields)
					query += f + ", ";

				query = query.Substring(0, query.LastIndexOf(","));
				query += " FROM " + TableName;
				// This reader holds its own connection, which Close on the reader releases.
				dr1 = GetSQLQueryResults(query);
			
				for(i=0; i < dr1.FieldCount; i++)
					fldTypes.Add( dr1.GetName(i), dr1.GetFieldType(i).ToString() );
				dr1.Close();
			}else{
				query = "SELECT ";
				foreach(string f in Fields)
					query += f + ", ";

				query = query.Substring(0, query.LastIndexOf(","));
				query += " FROM " + TableName;
				dr2 = GetQueryResults(query);
				for(i=0; i < dr2.FieldCount; i++)
					fldTypes.Add( dr2.GetName(i), dr2.GetFieldType(i).ToString() );
				dr2.Close();
			}

			return fldTypes;
		}

		/// <summary>
		/// Closes only the connection chosen by DbType; if the matching Open never ran, that field
		/// is null and the call throws.
		/// </summary>
		public void Close()
		{
			if(DbType == ConnectionStringType.SQL){
				try{
					SqlConn.Close();
				}catch(Exception ex){
					throw ex;
				}
			}else{
				try{
					Conn.Close();
				}catch(Exception ex){
					throw ex;
				}
			}
		}
	}
}
