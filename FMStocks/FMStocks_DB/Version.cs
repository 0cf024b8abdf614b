/*
 * Reports the executing assembly's version, the FMStocks connection string and the machine name.
 */
namespace FMStocks_DB
{
	public class Version
	{
		public string AppVersion()
		{
			return Helpers.GetVersionNumber();
		}

		public string ConnectionString()
		{
			return new DBHelper().GetConnectionString();
		}

		public string ComputerName()
		{
			return Helpers.GetComputerName();
		}
	}
}
