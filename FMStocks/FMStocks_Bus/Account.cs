/*
 * Business-layer account operations: each method creates an FMStocks_DB.Account, forwards the call
 * to it and hands the result back unchanged, through the return value or the ref parameters. Every
 * method first clears the shared GlobalException record. On any exception it records the exception
 * with Initialize and calls Helpers.RaiseError without logOnly, which throws a new exception whose
 * Source is this class and method. Failures therefore reach the caller as exceptions, not as
 * default return values.
 */
using MigrationSupport;

namespace FMStocks_Bus
{
	public class Account
	{

		/// <summary>
		/// Module part of the Source that RaiseError puts on the exceptions it throws, as in
		/// "FMStocks_Bus.Account.GetSummary(7)".
		/// </summary>
		private const string m_modName = "FMStocks_Bus.Account";

		/// <summary>
		/// True only when the data layer matched an account with this email and password. Note that
		/// the ref arguments come in a different order here than in VerifyUser, which takes the id
		/// before the name.
		/// </summary>
		public bool VerifyLogin(string EMail, string Password, ref string FullName, ref int AccountID)
		{
			bool lVerifyLogin = false;
			FMStocks_DB.Account o_AccountDb = null;
			bool result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_AccountDb = new FMStocks_DB.Account();

				lVerifyLogin = o_AccountDb.VerifyUser(EMail, Password, ref AccountID, ref FullName);

				o_AccountDb = null;

				result = lVerifyLogin;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_AccountDb = null;

				// The email goes into the Source text, so the thrown exception names the login
				// that failed.
				FMStocks_DB.Helpers.RaiseError(m_modName, "VerifyLogin(" + EMail + ")", string.Empty, 0, false);
				result = lVerifyLogin;
			}

			return result;
		}

		/// <summary>
		/// Returns the new account id from the data layer, which is 0 when the email is already
		/// taken.
		/// </summary>
		public int Add(string FirstName, string LastName, string Password, string EMail)
		{
			int lAdd = 0;
			FMStocks_DB.Account o_AccountDb = null;
			int result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_AccountDb = new FMStocks_DB.Account();

				lAdd = o_AccountDb.Add(FirstName, LastName, Password, EMail);

				o_AccountDb = null;

				result = lAdd;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_AccountDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "Add(" + EMail + ")", string.Empty, 0, false);
				result = lAdd;
			}

			return result;
		}

		public void GetAccountInfo(int AccountID, ref string FullName, ref string EMail, ref decimal Balance)
		{
			FMStocks_DB.Account o_AccountDb = null;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_AccountDb = new FMStocks_DB.Account();

				o_AccountDb.GetAccountInfo(AccountID, ref FullName, ref EMail, ref Balance);

				o_AccountDb = null;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_AccountDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "GetAccountInfo(" + AccountID + ")", string.Empty, 0, false);
			}
		}

		/// <summary>
		/// The recordset is already detached from its connection by DBHelper, so it can be read
		/// after the connection has closed.
		/// </summary>
		public MigrationSupport.DataLib.SqlClient.Recordset ListPositions(int AccountID)
		{
			FMStocks_DB.Account o_AccountDb = null;
			MigrationSupport.DataLib.SqlClient.Recordset lListPositions = null;
			MigrationSupport.DataLib.SqlClient.Recordset result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_AccountDb = new FMStocks_DB.Account();

				lListPositions = o_AccountDb.ListPositions(AccountID);

				o_AccountDb = null;

				result = lListPositions;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_AccountDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "ListPositions(" + AccountID + ")", string.Empty, 0, false);
				result = lListPositions;
			}

			return result;
		}

		public void GetSummary(int AccountID, ref decimal MarketValue, ref decimal TotalInvested, ref decimal Balance)
		{
			FMStocks_DB.Account o_AccountDb = null;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_AccountDb = new FMStocks_DB.Account();

				MigrationSupport.DataLib.SqlClient.Recordset rs = o_AccountDb.Summary(AccountID);
				// With no summary row, the three ref values keep whatever the caller passed in, so
				// the caller must set them beforehand if it needs a default.
				if (!rs.EOF)
				{
					// These column names must match those the Account_Summary procedure returns:
					// MarketValue, TotalInvested and Balance.
					MarketValue = System.SystemExtensions.ToDec(rs.Fields["MarketValue"].Value);
					TotalInvested = System.SystemExtensions.ToDec(rs.Fields["TotalInvested"].Value);
					Balance = System.SystemExtensions.ToDec(rs.Fields["Balance"].Value);
				}

				o_AccountDb = null;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_AccountDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "GetSummary(" + AccountID + ")", string.Empty, 0, false);
			}
		}
	}
}
