namespace FMStocks_DB
{
	/// <summary>The base of the data classes: the helper that runs their procedures.</summary>
	public abstract class DBase
	{
		protected readonly DBHelper m_db = new DBHelper();
	}
}
