/*
 * Names of the stored procedures the data classes call. DBHelper uses each one as the CommandText
 * of a StoredProcedure command, so a value must match the procedure's name in the database
 * exactly.
 */
namespace FMStocks_DB
{
	/// <summary>The stored procedures of the FMStocks database.</summary>
	public static class DBProcedures
	{
		/// <summary>
		/// Used by FMStocks_DB.Account.
		/// </summary>
		public const string AccountVerifyUser = "Account_VerifyUser";
		public const string AccountGetInfo = "Account_GetInfo";
		public const string AccountAdd = "Account_Add";
		public const string AccountListPositions = "Account_ListPositions";
		public const string AccountSummary = "Account_Summary";
		/// <summary>
		/// Ticker.VerifySymbol treats any row this procedure returns as a known symbol.
		/// </summary>
		public const string TickerVerifySymbol = "Ticker_VerifySymbol";
		public const string TickerListByTicker = "Ticker_ListByTicker";
		public const string TickerListByCompany = "Ticker_ListByCompany";
		public const string TickerGetFundamentals = "Ticker_GetFundamentals";
		public const string BrokerBuy = "Broker_Buy";
		public const string BrokerSell = "Broker_Sell";
		/// <summary>
		/// These and the ShoppingCart names serve SylaLio_DB, which shares this list with the
		/// FMStocks classes.
		/// </summary>
		public const string ProductList = "Product_List";
		public const string ProductFindByDescription = "Product_FindByDescription";
		public const string ProductGetBySKU = "Product_GetBySKU";
		public const string ShoppingCartGetByKey = "ShoppingCart_GetByKey";
		public const string ShoppingCartAdd = "ShoppingCart_Add";
		public const string ShoppingCartModify = "ShoppingCart_Modify";
		public const string ShoppingCartRemove = "ShoppingCart_Remove";
		public const string ShoppingCartRemoveAll = "ShoppingCart_RemoveAll";
		public const string ShoppingCartListByAccount = "ShoppingCart_ListByAccount";
		public const string ShoppingCartTotalByAccount = "ShoppingCart_TotalByAccount";
	}
}
