using System;
using System.Data;
using MigrationSupport;
using static FMStocks_DB.Helpers;

namespace FMStocks_DB
{
	public class Broker : DBase
	{
		private const string m_modName = "FMStocks_DB.Broker";

		/// <summary>Buys shares at the stock's price; returns the order number, 0 when the order cannot be filled.</summary>
		public int Buy(int accountID, string ticker, int shares)
		{
			return Order(DBProcedures.BrokerBuy, accountID, ticker, shares, "Buy");
		}

		/// <summary>Sells shares at the stock's price; returns the order number, 0 when more are sold than owned.</summary>
		public int Sell(int accountID, string ticker, int shares)
		{
			return Order(DBProcedures.BrokerSell, accountID, ticker, shares, "Sell");
		}

		/// <summary>
		/// Shared by Buy and Sell. Only the procedure and the function name in the error source
		/// differ.
		/// </summary>
		private int Order(string spName, int accountID, string ticker, int shares, string functionName)
		{
			try
			{
				GlobalException.Clear();
				var cmd = m_db.RunSP(spName, mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@Ticker", SqlDbType.VarChar, 12, ticker), mp("@Shares", SqlDbType.Int, 4, shares));
				var txID = cmd.Parameters["@TxID"].Value;
				// A NULL @TxID means the procedure filled no order, and it becomes NoTransaction.
				return txID is DBNull ? Constants.NoTransaction : Convert.ToInt32(txID);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, functionName + "(" + accountID + "," + ticker + "," + shares + ")");
				// RaiseError throws, so an error never comes back as 0.
				return Constants.NoTransaction;
			}
		}
	}
}
