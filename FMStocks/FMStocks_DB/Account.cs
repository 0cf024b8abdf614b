/*
 * Data-layer account access built on DBase. Single-value calls run a stored procedure through
 * m_db.RunSP and read output parameters from the returned command. List calls go through
 * DBase.Query and return a disconnected recordset. Each method clears GlobalException first and,
 * on failure, records the exception and calls RaiseError, which throws with this class and
 * function as the Source.
 */
using System;
using System.Data;
using MigrationSupport;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;
using static FMStocks_DB.Helpers;

namespace FMStocks_DB
{
	public class Account : DBase
	{
		private const string m_modName = "FMStocks_DB.Account";

		/// <summary>True when the login and password match an account; fills its id and full name.</summary>
		public bool VerifyUser(string login, string password, ref int accountID, ref string fullName)
		{
			try
			{
				GlobalException.Clear();
				// Only input values are sent. @AccountID and @FullName are output parameters of
				// the procedure, read back from the command after it has run.
				var cmd = m_db.RunSP(DBProcedures.AccountVerifyUser, mp("@Email", SqlDbType.VarChar, 50, login), mp("@Password", SqlDbType.VarChar, 30, password));
				accountID = Convert.ToInt32(cmd.Parameters["@AccountID"].Value);
				fullName = Convert.ToString(cmd.Parameters["@FullName"].Value);
				// A zero id means no account matched, so the result is false whatever fullName
				// holds.
				return accountID != 0;
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, "VerifyUser(" + login + ")");
				return false;
			}
		}

		public void GetAccountInfo(int accountID, ref string fullName, ref string email, ref decimal balance)
		{
			try
			{
				GlobalException.Clear();
				var cmd = m_db.RunSP(DBProcedures.AccountGetInfo, mp("@AccountID", SqlDbType.Int, 4, accountID));
				fullName = Convert.ToString(cmd.Parameters["@FullName"].Value);
				email = Convert.ToString(cmd.Parameters["@Email"].Value);
				// A null balance becomes 0, because Convert.ToDecimal would throw on DBNull.
				balance = cmd.Parameters["@Balance"].Value is DBNull ? 0m : Convert.ToDecimal(cmd.Parameters["@Balance"].Value);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, "GetAccountInfo(" + accountID + ")");
			}
		}

		/// <summary>Opens an account; returns its id, or 0 when the email is already in use.</summary>
		public int Add(string firstName, string lastName, string password, string email)
		{
			try
			{
				GlobalException.Clear();
				var cmd = m_db.RunSP(DBProcedures.AccountAdd, mp("@FirstName", SqlDbType.VarChar, 30, firstName), mp("@LastName", SqlDbType.VarChar, 30, lastName),
					mp("@Password", SqlDbType.VarChar, 30, password), mp("@Email", SqlDbType.VarChar, 50, email));
				// The id is read from the procedure's @AccountID output parameter after the
				// insert.
				return Convert.ToInt32(cmd.Parameters["@AccountID"].Value);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, "Add(" + email + ")");
				return 0;
			}
		}

		/// <summary>The account's positions: ticker, company, SharesOwned, LastPrice, AvgPricePaid.</summary>
		public Recordset ListPositions(int accountID)
		{
			// Query turns any failure into an exception whose Source names this class, the
			// function and the account id.
			return Query(m_modName, "ListPositions(" + accountID + ")", DBProcedures.AccountListPositions, mp("@AccountID", SqlDbType.Int, 4, accountID));
		}

		/// <summary>One row: AccountID, Balance, MarketValue, TotalInvested.</summary>
		public Recordset Summary(int accountID)
		{
			return Query(m_modName, "Summary(" + accountID + ")", DBProcedures.AccountSummary, mp("@AccountID", SqlDbType.Int, 4, accountID));
		}
	}
}
