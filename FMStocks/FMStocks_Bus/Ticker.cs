/*
 * Business-tier wrapper over FMStocks_DB.Ticker for ticker lookups. Each public method clears the
 * global exception state, creates a fresh data-tier Ticker, calls the matching method and returns
 * its result. On any exception it records the error with GlobalException.Initialize and passes it
 * to Helpers.RaiseError, tagged with this module name and the method call text. If RaiseError
 * returns, the caller gets false or null. GetFundamentals also reshapes the fundamentals record
 * set into an in-memory record set with eight screening rows per source row, adding each row
 * through FormatItem.
 */
using MigrationSupport;

namespace FMStocks_Bus
{
	public class Ticker
	{

		/// <summary>
		/// Module name passed to RaiseError so that reported errors identify this class.
		/// </summary>
		private const string m_modName = "FMStocks_Bus.Ticker";

		public bool VerifySymbol(string Ticker)
		{
			bool lVerifySymbol = false;
			FMStocks_DB.Ticker o_TickerDb = null;
			bool result;
			try
			{

				// Resets any earlier error so that GlobalException reflects only this call.
				MigrationSupport.GlobalException.Clear();

				o_TickerDb = new FMStocks_DB.Ticker();

				lVerifySymbol = o_TickerDb.VerifySymbol(Ticker);

				o_TickerDb = null;

				result = lVerifySymbol;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_TickerDb = null;

				// The call text embeds the argument, e.g. a ticker ABC is reported as
				// VerifySymbol(ABC).
				FMStocks_DB.Helpers.RaiseError(m_modName, "VerifySymbol(" + Ticker + ")", string.Empty, 0, false);
				// lVerifySymbol is still false when the data-tier call threw, so a failed lookup
				// reads the same as an unknown symbol.
				result = lVerifySymbol;
			}

			return result;
		}

		public MigrationSupport.DataLib.SqlClient.Recordset ListByTicker(string Ticker)
		{
			FMStocks_DB.Ticker o_TickerDb = null;
			MigrationSupport.DataLib.SqlClient.Recordset lListByTicker = null;
			MigrationSupport.DataLib.SqlClient.Recordset result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_TickerDb = new FMStocks_DB.Ticker();

				lListByTicker = o_TickerDb.ListByTicker(Ticker);

				o_TickerDb = null;

				result = lListByTicker;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_TickerDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "ListByTicker(" + Ticker + ")", string.Empty, 0, false);
				// This is null here, because the assignment from ListByTicker did not complete.
				result = lListByTicker;
			}

			return result;
		}

		public MigrationSupport.DataLib.SqlClient.Recordset ListByCompany(string company)
		{
			FMStocks_DB.Ticker o_TickerDb = null;
			MigrationSupport.DataLib.SqlClient.Recordset lListByCompany = null;
			MigrationSupport.DataLib.SqlClient.Recordset result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_TickerDb = new FMStocks_DB.Ticker();

				lListByCompany = o_TickerDb.ListByCompany(company);

				o_TickerDb = null;

				result = lListByCompany;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_TickerDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "ListByCompany(" + company + ")", string.Empty, 0, false);
				result = lListByCompany;
			}

			return result;
		}

		/// <summary>
		/// company and Exchange are output parameters. Each source row overwrites them, so after
		/// the loop they hold the last row's values, and they keep the caller's values when there
		/// are no rows.
		/// </summary>
		public MigrationSupport.DataLib.SqlClient.Recordset GetFundamentals(string Ticker, ref object company, ref object Exchange)
		{
			MigrationSupport.DataLib.SqlClient.Recordset lGetFund = null;
			FMStocks_DB.Ticker o_TickerDb = null;
			MigrationSupport.DataLib.SqlClient.Recordset ldF = null;
			MigrationSupport.DataLib.SqlClient.Recordset rs = null;
			MigrationSupport.DataLib.SqlClient.Recordset result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_TickerDb = new FMStocks_DB.Ticker();

				ldF = o_TickerDb.GetFundamentals(Ticker);

				// Builds a disconnected client-side record set with no source. Its five columns
				// match the field names that FormatItem writes.
				rs = new MigrationSupport.DataLib.SqlClient.Recordset();
				rs.CursorLocation = MigrationSupport.DataLib.CursorLocationEnum.adUseClient;

				rs.Fields.Append("ShortDesc", System.Data.SqlDbType.VarChar, 50, null);
				rs.Fields.Append("LongDesc", System.Data.SqlDbType.VarChar, 100, null);
				rs.Fields.Append("Criteria", System.Data.SqlDbType.VarChar, 50, null);
				rs.Fields.Append("Value", System.Data.SqlDbType.VarChar, 50, null);
				rs.Fields.Append("Status", System.Data.SqlDbType.Int, 4, null);
				// A static cursor with batch-optimistic locking lets rows be added locally and
				// then committed together by UpdateBatch.
				rs.Open(null, null, MigrationSupport.DataLib.CursorTypeEnum.adOpenStatic, MigrationSupport.DataLib.LockTypeEnum.adLockBatchOptimistic);

				while (!(ldF.EOF))
				{
					company =ldF.Fields["Company"].Value;
					Exchange =ldF.Fields["Exchange"].Value;
					// Each criterion adds one row. Status comes from the comparison and Value is
					// the formatted figure; e.g. a MarketCap of 500 gives Value $500M and passes
					// the < 1000 test. NullsToZero is applied to the field both for the test and
					// for the display.
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["MarketCap"]) < 1000)), "MarketCap", "$" + System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["MarketCap"])) + "M", "< $1B", "Total market capitalization less than $1 Billion.");
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["Sales"]) < 100)), "Sales", "$" + System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["Sales"])) + "M", "< $100M", "Gross revenue (total sales) less than $100 Million.");
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["Price"]) > 7)), "Price", "$" + System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["Price"])), "> $7/share", "Stock price greater than $7 per share.");
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["DailyDollarVol"]) > 1)), "Daily dollar volume", "$" + System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["DailyDollarVol"])) + "M", "> $1M per day", "At least $100M in shares move on an average day.");
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["SalesGrowth"]) > 25)), "Sales growth", System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["SalesGrowth"])) + "%", "> 25%", "Gross revenue growth of 25% trailing-twelve months (TTM).");
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["EPSGrowth"]) > 25)), "Earnings growth", System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["EPSGrowth"])) + "%", "> 25%", "Earnings-per-share growth over TTM.");
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["NetProfitMargin"]) > 7)), "Profit margin", System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["NetProfitMargin"])) + "%", "> 7%", "Net profit margin at least 7%.");
					FormatItem(rs, (System.SystemExtensions.ToInt(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["InsiderShares"]) > 10)), "Insider holdings", System.SystemExtensions.ToStr(FMStocks_DB.Helpers.NullsToZero(ldF.Fields["InsiderShares"])) + "%", "> 10%", "At least 10% of the shares should be held by insiders.");
					ldF.MoveNext();
				}

				// Commits all added rows in the local record set, then rewinds so that the caller
				// reads from the first criterion.
				rs.UpdateBatch(MigrationSupport.DataLib.AffectEnum.adAffectAll);
				rs.MoveFirst();

				o_TickerDb = null;
				ldF = null;

				lGetFund = rs;

				result = lGetFund;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_TickerDb = null;
				ldF = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "GetFundamentals(" + Ticker + ")", string.Empty, 0, false);
				// lGetFund is assigned only after every step succeeds, so any failure returns
				// null.
				result = lGetFund;
			}

			return result;
		}

		/// <summary>
		/// Appends one row. The field-name array and the value array are matched by position, so
		/// their orders must stay in step.
		/// </summary>
		private void FormatItem(MigrationSupport.DataLib.SqlClient.Recordset rs, int Status, string ShortDesc, string Value, string Criteria, string LongDesc)
		{
			rs.AddNew(new object[]{"ShortDesc", "LongDesc", "Criteria", "Value", "Status"}, new object[]{ShortDesc, LongDesc, Criteria, Value, Status});
		}
	}
}
