/*
 * Database access for the data classes. Each public call opens a new connection from the
 * "FMStocks" connection string, builds a command, runs it and closes the connection before
 * returning, so nothing stays open between calls. Stored procedures receive only values, set onto
 * the parameters the command already lists. SQL text has its ? placeholders rewritten to named
 * parameters. On failure, an opened connection is closed and RaiseError throws with this class as
 * the Source.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MigrationSupport;
using MigrationSupport.DataLib;
using Command = MigrationSupport.DataLib.SqlClient.Command;
using Connection = MigrationSupport.DataLib.SqlClient.Connection;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;

namespace FMStocks_DB
{
	/// <summary>
	/// Runs stored procedures and SQL text against the FMStocks database and returns disconnected recordsets.
	/// </summary>
	public class DBHelper
	{
		private const string m_modName = "FMStocks_DB.DBHelper";
		/// <summary>
		/// Name of the entry under connectionStrings in the application configuration;
		/// GetConnectionString throws if the entry is missing.
		/// </summary>
		private const string ConnectionName = "FMStocks";

		public string GetConnectionString()
		{
			var setting = ConfigurationManager.ConnectionStrings[ConnectionName];
			if (setting == null) throw new ConfigurationErrorsException("The connection string '" + ConnectionName + "' is not in the configuration.");
			return setting.ConnectionString;
		}

		/// <summary>
		/// Runs a stored procedure; its parameters come from the database, the values from parms (made by Helpers.mp).
		/// The command is returned so that output parameters and the return value can be read.
		/// </summary>
		public Command RunSP(string spName, params object[] parms)
		{
			Connection cn = null;
			try
			{
				GlobalException.Clear();
				cn = OpenConnection();
				var cmd = StoredProcedure(cn, spName, parms);
				cmd.Execute();
				// The connection closes before the command is returned, and callers read output
				// parameter values from the command afterwards.
				cn.Close();
				return cmd;
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				// cn stays null when reading the setting or opening the connection failed, so only
				// an opened connection is closed.
				if (cn != null) cn.Close();
				Helpers.RaiseError(m_modName, "RunSP(" + spName + ")");
				return null;
			}
		}

		public Recordset RunSPReturnRS(string spName, params object[] parms)
		{
			Connection cn = null;
			try
			{
				GlobalException.Clear();
				cn = OpenConnection();
				// Disconnected detaches the recordset before the connection closes on the next
				// line.
				var rs = Disconnected(StoredProcedure(cn, spName, parms), cn);
				cn.Close();
				return rs;
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				if (cn != null) cn.Close();
				Helpers.RaiseError(m_modName, "RunSPReturnRS(" + spName + ")");
				return null;
			}
		}

		/// <summary>
		/// Runs SQL text whose ? placeholders take the parameters in order.
		/// </summary>
		public Recordset RunSQLReturnRS(string sql, params object[] parms)
		{
			Connection cn = null;
			try
			{
				GlobalException.Clear();
				cn = OpenConnection();
				var cmd = new Command { Connection = cn, CommandType = CommandType.Text };
				var text = new StringBuilder();
				int next = 0;
				bool quoted = false;
				// Each apostrophe flips quoted, so a ? inside a string literal is copied as text,
				// and a doubled '' flips twice and stays inside the literal. Example: "SELECT *
				// FROM T WHERE A = ? AND B = 'x?'" with mp("@A", ...) becomes "... A = @A AND B =
				// 'x?'", and only @A is added.
				foreach (char c in sql)
				{
					if (c == '\'') quoted = !quoted;
					if (c == '?' && !quoted)
					{
						// Placeholders take parms in order, and each parm must be a SqlParameter.
						// Fewer parms than placeholders throws IndexOutOfRangeException, which the
						// catch turns into a raised error; extra parms are ignored.
						var parameter = (SqlParameter)parms[next++];
						cmd.Parameters.Add(parameter);
						text.Append(parameter.ParameterName);
					}
					else text.Append(c);
				}
				cmd.CommandText = text.ToString();
				var rs = Disconnected(cmd, cn);
				cn.Close();
				return rs;
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				if (cn != null) cn.Close();
				Helpers.RaiseError(m_modName, "RunSQLReturnRS(" + sql + ")");
				return null;
			}
		}

		private Connection OpenConnection()
		{
			var cn = new Connection(GetConnectionString());
			cn.Open();
			return cn;
		}

		private static Command StoredProcedure(Connection cn, string spName, object[] parms)
		{
			var cmd = new Command { Connection = cn, CommandType = CommandType.StoredProcedure, CommandText = spName };
			// Only Value is copied onto the command's own parameter of the same name, so the type
			// and size given to mp are not applied. A name without @ gets one, so "AccountID" and
			// "@AccountID" address the same parameter.
			foreach (SqlParameter parm in parms)
				cmd.Parameters[parm.ParameterName.StartsWith("@") ? parm.ParameterName : "@" + parm.ParameterName].Value = parm.Value;
			return cmd;
		}

		private static Recordset Disconnected(Command cmd, Connection cn)
		{
			var rs = new Recordset();
			// A client-side static cursor reads all rows into the recordset, which lets it be used
			// after the connection closes.
			rs.CursorLocation = CursorLocationEnum.adUseClient;
			rs.Open(cmd, cn, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockBatchOptimistic);
			// Clearing ActiveConnection detaches the recordset from cn, so the caller can still
			// read it after cn.Close().
			rs.ActiveConnection = null;
			return rs;
		}
	}
}
