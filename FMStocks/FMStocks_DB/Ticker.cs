/*
 * Stock lookups on top of DBase. VerifySymbol runs its procedure through m_db directly and answers
 * whether any row came back. The list and fundamentals methods return the disconnected recordset
 * from DBase.Query. Errors are raised with this class and function as the Source.
 */
using System;
using System.Data;
using MigrationSupport;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;
using static FMStocks_DB.Helpers;

namespace FMStocks_DB
{
	public class Ticker : DBase
	{
		private const string m_modName = "FMStocks_DB.Ticker";

		public bool VerifySymbol(string ticker)
		{
			try
			{
				GlobalException.Clear();
				var rs = m_db.RunSPReturnRS(DBProcedures.TickerVerifySymbol, mp("@Ticker", SqlDbType.VarChar, 12, ticker));
				// True when the procedure returns at least one row; the row's columns are not
				// read.
				return !rs.EOF;
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				// RaiseError throws, so a failed lookup surfaces as an exception, not as false.
				RaiseError(m_modName, "VerifySymbol(" + ticker + ")");
				return false;
			}
		}

		/// <summary>The stocks whose ticker starts with the text.</summary>
		public Recordset ListByTicker(string ticker)
		{
			return Query(m_modName, "ListByTicker(" + ticker + ")", DBProcedures.TickerListByTicker, mp("@Ticker", SqlDbType.VarChar, 12, ticker));
		}

		/// <summary>The stocks whose company name holds the text.</summary>
		public Recordset ListByCompany(string company)
		{
			return Query(m_modName, "ListByCompany(" + company + ")", DBProcedures.TickerListByCompany, mp("@Company", SqlDbType.VarChar, 80, company));
		}

		/// <summary>Company, Exchange, Price and the fundamentals of one stock.</summary>
		public Recordset GetFundamentals(string ticker)
		{
			return Query(m_modName, "GetFundamentals(" + ticker + ")", DBProcedures.TickerGetFundamentals, mp("@Ticker", SqlDbType.VarChar, 12, ticker));
		}
	}
}
