/*
 * Checks the Manager class of DBManager against a live database reached with the login that the
 * constructor sets on it. Each test gets a new Manager and a people table rebuilt with two rows,
 * so a test can change rows without affecting the others. The tests cover Open with a connection
 * string, the listing of servers, databases, tables and fields, queries run with the SQL login
 * fields when no connection was opened, statements run on an opened connection, and Close. Session
 * reads the server's backend id, which shows whether two calls used the same pooled connection.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using DBManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Runs against the SQL Server stand-in and the login that stubs/SqlServer/start.sh makes.
	/// </summary>
	public class DBManagerTests
	{
		const string Server = "localhost", Login = "dbmanager";
		/// <summary>
		/// xUnit builds a new instance for each test, so each test also gets a new Manager.
		/// </summary>
		Manager manager = new Manager();

		public DBManagerTests()
		{
			manager.SQLServer = Server;
			// The database name, the login and the password all take the same value; Connection
			// builds the matching string for direct use.
			manager.SQLDatabase = Login;
			manager.SQLLogin = Login;
			manager.SQLPassword = Login;
			using(SqlConnection connection = new SqlConnection(Connection(Login)))
			{
				connection.Open();
				// Dropping and recreating people before every test resets it to rows 1 Ann and 2
				// Bob. The field-order check and the count of 3 after one insert rely on this.
				new SqlCommand("DROP TABLE IF EXISTS people; CREATE TABLE people (id int, name text, score float8, active bool); INSERT INTO people VALUES (1, 'Ann', 9.5, true), (2, 'Bob', 7.25, false)", connection).ExecuteNonQuery();
			}
		}

		static string Connection(string password)
		{
			return "Data Source=" + Server + ";Initial Catalog=" + Login + ";User Id=" + Login + ";Password=" + password;
		}

		// The pool hands a connection that was given back to the next query, so a query that gives
		// its connection back leaves the next one on the same server session.
		int Session()
		{
			SqlDataReader rows = manager.GetSQLQueryResults("SELECT pg_backend_pid()");
			rows.Read();
			int session = rows.GetInt32(0);
			rows.Close();
			return session;
		}

		[Fact]
		public void OpenTakesASqlLoginButNotIntegratedSignIn()
		{
			// With no connection string set, Open returns -1 and fills ErrorString, even though
			// the SQL login fields are set. A second Manager that is given a connection string
			// opens and returns 0.
			Assert.Equal(-1, manager.Open(ConnectionStringType.SQL, "", "", ""));
			Assert.NotEqual("", manager.ErrorString);
			Manager other = new Manager();
			other.ConnectionString = Connection(Login);
			Assert.Equal(0, other.Open(ConnectionStringType.SQL, "", "", ""));
			other.Close();
		}

		[Fact]
		public void OpenWithAWrongPasswordFails()
		{
			manager.ConnectionString = Connection("wrong");
			Assert.Equal(-1, manager.Open(ConnectionStringType.SQL, "", "", ""));
			Assert.Contains("Login failed", manager.ErrorString);
			manager.SQLPassword = "wrong";
			// Only the password field changed here, so the query built from the login fields
			// throws instead of returning an error code.
			Assert.Throws<SqlException>(delegate { manager.GetSQLQueryResults("SELECT 1"); });
			// For MYSQL, ErrorString names the missing connection string for that type.
			Assert.Equal(-1, manager.Open(ConnectionStringType.MYSQL, "", "", ""));
			Assert.Equal("No connection string for MYSQL", manager.ErrorString);
		}

		[Fact]
		public void GetAllSqlServersListsTheStandIn()
		{
			// The machine's own name is expected in the server list.
			Assert.Contains(Environment.MachineName, manager.GetAllSqlServers());
		}

		[Fact]
		public void GetAllDatabasesOnServerNeedsAServer()
		{
			Assert.Contains(Login, manager.GetAllDatabasesOnServer(Server));
			// An empty server name gives null and sets ErrorString instead of throwing.
			Assert.Null(manager.GetAllDatabasesOnServer(""));
			Assert.Equal("No Server Available", manager.ErrorString);
		}

		[Fact]
		public void TablesLeaveOutSystemTablesAndFieldsComeInOrder()
		{
			Assert.Equal(new string[] { "people" }, manager.GetDbTables());
			Assert.Equal(new string[] { "id", "name", "score", "active" }, manager.GetTableFields("people"));
			Assert.Null(manager.GetTableFields("nosuch"));
		}

		[Fact]
		public void QueriesFallBackToTheSqlLoginAndStatementsRun()
		{
			SqlDataReader rows = manager.GetSQLQueryResults("SELECT name FROM people ORDER BY id");
			Assert.True(rows.Read());
			Assert.Equal("Ann", rows.GetString(0));
			rows.Close();
			// Two back-to-back queries report the same backend id, so the connection that one
			// query gives back is reused by the next.
			Assert.Equal(Session(), Session());
			manager.ConnectionString = Connection(Login);
			manager.Open(ConnectionStringType.SQL, "", "", "");
			manager.InsertSQLQueryResults("INSERT INTO people VALUES (3, 'Cy', 1.0, true)");
			rows = manager.GetSQLQueryResults("SELECT count(*) FROM people");
			rows.Read();
			// count(*) comes back as a 64-bit value, hence GetInt64 and 3L: the two seeded rows
			// plus the one inserted.
			Assert.Equal(3L, rows.GetInt64(0));
			rows.Close();
		}

		[Fact]
		public void GetFieldTypesNamesEachFieldsType()
		{
			Hashtable types = manager.GetFieldTypes(new string[] { "id", "name", "score", "active" }, "people");
			Assert.Equal("System.Int32", types["id"]);
			Assert.Equal("System.String", types["name"]);
			Assert.Equal("System.Double", types["score"]);
			Assert.Equal("System.Boolean", types["active"]);
			int session = Session();
			manager.GetFieldTypes(new string[] { "id" }, "people");
			// GetFieldTypes must give its connection back; otherwise the following query would run
			// on a different session.
			Assert.Equal(session, Session());
			Assert.Throws<SqlException>(delegate { manager.GetFieldTypes(new string[] { "id" }, "nosuch"); });
		}

		[Fact]
		public void CloseEndsTheOpenConnection()
		{
			manager.ConnectionString = Connection(Login);
			manager.Open(ConnectionStringType.SQL, "", "", "");
			manager.InsertSQLQueryResults("DELETE FROM people WHERE id = 2");
			manager.Close();
			// After Close, a statement throws InvalidOperationException, but GetDbTables and a
			// fresh Open still succeed.
			Assert.Throws<InvalidOperationException>(delegate { manager.InsertSQLQueryResults("DELETE FROM people"); });
			manager.GetDbTables();
			Assert.Equal(0, manager.Open(ConnectionStringType.SQL, "", "", ""));
			manager.Close();
		}
	}
}
