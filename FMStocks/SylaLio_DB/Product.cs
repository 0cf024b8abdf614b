/*
 * Catalogue reads built on the FMStocks DBase: each method returns a disconnected recordset from
 * DBase.Query, and failures are raised with this class as the Source.
 */
using System.Data;
using FMStocks_DB;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;
using static FMStocks_DB.Helpers;

namespace SylaLio_DB
{
	public class Product : DBase
	{
		private const string m_modName = "SylaLio_DB.Product";

		public Recordset List()
		{
			// No parameters are passed, so no value is set on the procedure's parameters.
			return Query(m_modName, "List", DBProcedures.ProductList);
		}

		public Recordset FindByDescription(string description)
		{
			return Query(m_modName, "FindByDescription(" + description + ")", DBProcedures.ProductFindByDescription, mp("@Description", SqlDbType.VarChar, 100, description));
		}

		public Recordset GetBySKU(int sku)
		{
			return Query(m_modName, "GetBySKU(" + sku + ")", DBProcedures.ProductGetBySKU, mp("@SKU", SqlDbType.Int, 4, sku));
		}
	}
}
