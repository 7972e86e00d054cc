/*
 * Runs SqlDbHelper against a local TDS server that a Python script serves, on the port taken from
 * the SqlDbHelper.DataSource app setting. xUnit makes one SqlServerFixture for the test class,
 * which starts the process and waits until the port accepts connections. It kills the process once
 * the class's tests are done. The tests check that commands succeed both through an explicit
 * connection-string builder and through the overloads without one. They also check that a failing
 * statement is reported through a return value and the Error property instead of an exception.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using NORNERIO.Data.Ado;
using Xunit;

namespace NORNERIO.Tests
{
	/// <summary>
	/// Starts the SQL Server stand-in on the port that App.config's SqlDbHelper.DataSource names.
	/// </summary>
	public sealed class SqlServerFixture : IDisposable
	{
		readonly Process _server;

		public SqlServerFixture()
		{
			string dataSource = ConfigurationManager.AppSettings["SqlDbHelper.DataSource"];
			// The setting must be in "host,port" form. The text after the first comma is parsed as
			// the port, so a value without a comma throws here.
			int port = int.Parse(dataSource.Split(',')[1]);
			_server = Process.Start(new ProcessStartInfo("python3",
				"\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tds_server.py") + "\" " + port) { UseShellExecute = false });
			// Polls up to 100 times, 100 ms apart, which gives the script about ten seconds to
			// start listening. A successful connect returns at once, and every refused attempt
			// lands in the catch and sleeps.
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (new TcpClient("127.0.0.1", port))
						return;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
			throw new TimeoutException("The SQL Server stand-in did not start.");
		}

		public void Dispose()
		{
			// Kills the process and waits for it to exit, so the port is free before another
			// fixture starts.
			_server.Kill();
			_server.WaitForExit();
		}
	}

	public class SqlDbHelperTests : IClassFixture<SqlServerFixture>
	{
		static SqlConnectionStringBuilder Builder()
		{
			return new SqlConnectionStringBuilder
			{
				DataSource = ConfigurationManager.AppSettings["SqlDbHelper.DataSource"],
				UserID = "tester",
				Password = "secret",
				InitialCatalog = "test"
			};
		}

		[Fact]
		public void CommandsRunThroughABuilderAndTheConfiguredConnection()
		{
			var helper = new SqlDbHelper(5);
			// Guid format "N" gives 32 hex digits with no hyphens, so the name is a valid
			// identifier and is new on each run against the shared server.
			string table = "T" + Guid.NewGuid().ToString("N");
			// A CREATE TABLE affects no rows, so ADO.NET reports -1 rather than 0.
			Assert.Equal(-1, helper.ExecuteNonQuery("CREATE TABLE " + table + " (Id INT NULL)", Builder()));
			Assert.Equal(1, helper.ExecuteNonQuery("INSERT INTO " + table + " DEFAULT VALUES", Builder()));
			Assert.Equal(1, helper.ExecuteNonQuery("INSERT INTO " + table + " DEFAULT VALUES"));
			Assert.Equal(2, helper.ExecuteScalar("SELECT COUNT(*) FROM " + table, Builder()));
			// Both counts are 2, which shows that the insert through a builder and the insert
			// through the configured connection reached the same table.
			Assert.Equal(2, helper.ExecuteScalar("SELECT COUNT(*) FROM " + table));
			Assert.Null(helper.Error);
		}

		[Fact]
		public void BadStatementGivesMinValueAndError()
		{
			var helper = new SqlDbHelper();
			// A failing statement does not throw here. The helper returns int.MinValue and keeps
			// the SqlException in Error.
			Assert.Equal(int.MinValue, helper.ExecuteNonQuery("SELECT * FROM NoSuchTable", Builder()));
			Assert.IsType<SqlException>(helper.Error);
			Assert.Equal(int.MinValue, helper.ExecuteScalar("SELECT * FROM NoSuchTable"));
		}
	}
}
