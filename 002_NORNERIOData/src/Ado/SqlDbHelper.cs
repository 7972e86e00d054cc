/*
 * Runs SQL text commands against SQL Server, opening a new connection for each call and closing it
 * through using. Failures while opening or executing are caught and kept in Error, and the call
 * returns int.MinValue instead of throwing; ExecuteScalar returns it boxed. Connections come
 * either from a caller's SqlConnectionStringBuilder or from the static GetConnection. That method
 * reads its data source from the appSettings key SqlDbHelper.DataSource and uses a fixed fallback
 * when the key is missing.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace NORNERIO.Data.Ado
{
	public class SqlDbHelper
	{		
		/// <summary>
		/// Command timeout in seconds; 0 lets a command wait without limit.
		/// </summary>
		private int _commandTimeout;
		
		public SqlDbHelper (int commandTimeout)
		{
			_commandTimeout = commandTimeout;
		}

		public SqlDbHelper():this(30)
		{
		}
		
		public int ExecuteNonQuery(string cmdText)
		{
			using (var conn = GetConnection())
			{
				var cmd = new SqlCommand(cmdText, conn);
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = this._commandTimeout;
				
				try {
					conn.Open();
					return cmd.ExecuteNonQuery();
				} catch (Exception ex) {
					Error = ex;
					return int.MinValue;
				}
			}
		}
		
		public int ExecuteNonQuery(string cmdText, SqlConnectionStringBuilder builder)
		{
			// The connection is built before the try, so a null builder or an invalid connection
			// string throws instead of setting Error.
			using (var conn = this.GetConnection(builder))
			{
				var cmd = new SqlCommand(cmdText, conn);
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = this._commandTimeout;
				
				try {
					conn.Open();
					return cmd.ExecuteNonQuery();
				} catch (Exception ex) {
					Error = ex;
					return int.MinValue;
				}
			}
		}
		
		public object ExecuteScalar(string cmdText, SqlConnectionStringBuilder builder)
		{
			using (var conn = this.GetConnection(builder))
			{
				var cmd = new SqlCommand(cmdText, conn);
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = this._commandTimeout;
				
				try {
					conn.Open();
					// Returns null when the query yields no rows. A real result of int.MinValue
					// looks the same as a failure.
					return cmd.ExecuteScalar();
				} catch (Exception ex) {
					Error = ex;
					return int.MinValue;
				}
			}
		}
		
		public object ExecuteScalar(string cmdText)
		{
			using (var conn = GetConnection())
			{
				var cmd = new SqlCommand(cmdText, conn);
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = this._commandTimeout;
				
				try {
					conn.Open();
					return cmd.ExecuteScalar();
				} catch (Exception ex) {
					Error = ex;
					return int.MinValue;
				}
			}
		}
		
		/// <summary>
		/// Holds the exception of the latest failed call; a later successful call leaves it
		/// unchanged.
		/// </summary>
		public Exception Error
		{
			get; private set;
		}
		
		public SqlConnection GetConnection(SqlConnectionStringBuilder builder)
		{
			return new SqlConnection(builder.ConnectionString);
		}		
		
		public static SqlConnection GetConnection()
		{
			// Only DataSource can be changed through configuration; the other settings are fixed.
			var builder = new SqlConnectionStringBuilder
			               {
			               	UserID = "sa",
			               	Password = "<password>",
			               	DataSource = ConfigurationManager.AppSettings["SqlDbHelper.DataSource"] ?? "192.168.78.13",
			               	InitialCatalog = "dbPassport"
			               };
			
			return new SqlConnection(builder.ConnectionString);	
		}
	}
}
