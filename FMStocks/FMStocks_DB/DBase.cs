using System;
using MigrationSupport;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;

namespace FMStocks_DB
{
	/// <summary>The base of the data classes: the helper that runs their procedures.</summary>
	public abstract class DBase
	{
		/// <summary>
		/// Each data object has its own helper. The helper opens and closes a connection per call,
		/// so nothing is held between calls.
		/// </summary>
		protected readonly DBHelper m_db = new DBHelper();

		/// <summary>The recordset of a stored procedure; an error is raised again with the class and function as its source.</summary>
		protected Recordset Query(string modName, string functionName, string spName, params object[] parms)
		{
			try
			{
				GlobalException.Clear();
				return m_db.RunSPReturnRS(spName, parms);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				Helpers.RaiseError(modName, functionName);
				// RaiseError throws, so callers never receive this null.
				return null;
			}
		}

		/// <summary>Runs a stored procedure that returns no rows; an error is raised again as in Query.</summary>
		protected void Run(string modName, string functionName, string spName, params object[] parms)
		{
			try
			{
				GlobalException.Clear();
				m_db.RunSP(spName, parms);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				// The error passes on as an exception, with modName and functionName as its
				// source.
				Helpers.RaiseError(modName, functionName);
			}
		}
	}
}
