namespace FMStocks_DB
{
	/// <summary>
	/// NoTransaction must stay 0, because callers compare order numbers against it.
	/// </summary>
	public static class Constants
	{
		/// <summary>The order number of an order that could not be filled.</summary>
		public const int NoTransaction = 0;
	}
}
