/*
 * Business-layer trading: each method creates an FMStocks_DB.Broker, forwards the order and
 * returns its transaction id, where 0 (Constants.NoTransaction) means the order was not filled.
 * Errors are recorded in GlobalException and raised again through RaiseError. The thrown
 * exception's Source carries this class, the method and all three arguments.
 */
using MigrationSupport;

namespace FMStocks_Bus
{
	public class Broker
	{

		private const string m_modName = "FMStocks_Bus.Broker";

		public int BuyStock(int AccountID, string Ticker, int Shares)
		{
			int lTxID = 0;
			FMStocks_DB.Broker o_BrokerDb = null;
			int result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_BrokerDb = new FMStocks_DB.Broker();

				// An order the database cannot fill comes back as 0, not as an exception, so
				// callers must test the id.
				lTxID = o_BrokerDb.Buy(AccountID, Ticker, Shares);

				o_BrokerDb = null;

				result = lTxID;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_BrokerDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "BuyStock(" + AccountID + "," + Ticker + "," + Shares + ")", string.Empty, 0, false);
				result = lTxID;
			}

			return result;
		}

		public int SellStock(int AccountID, string Ticker, int Shares)
		{
			int lTxID = 0;
			FMStocks_DB.Broker o_BrokerDb = null;
			int result;
			try
			{

				MigrationSupport.GlobalException.Clear();

				o_BrokerDb = new FMStocks_DB.Broker();

				lTxID = o_BrokerDb.Sell(AccountID, Ticker, Shares);

				o_BrokerDb = null;

				result = lTxID;

			}
			catch (System.Exception recException)
			{
				MigrationSupport.GlobalException.Initialize(recException);
				o_BrokerDb = null;

				FMStocks_DB.Helpers.RaiseError(m_modName, "SellStock(" + AccountID + "," + Ticker + "," + Shares + ")", string.Empty, 0, false);
				result = lTxID;
			}

			return result;
		}
	}
}
