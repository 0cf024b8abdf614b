using System;
using System.Data;
using FMStocks_DB;
using MigrationSupport;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;
using static FMStocks_DB.Helpers;

namespace SylaLio_DB
{
	public class Product : DBase
	{
		private const string m_modName = "SylaLio_DB.Product";

		public Recordset List()
		{
			try
			{
				GlobalException.Clear();
				return m_db.RunSPReturnRS(DBProcedures.ProductList);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, "List");
				return null;
			}
		}

		public Recordset FindByDescription(string description)
		{
			try
			{
				GlobalException.Clear();
				return m_db.RunSPReturnRS(DBProcedures.ProductFindByDescription, mp("@Description", SqlDbType.VarChar, 100, description));
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, "FindByDescription(" + description + ")");
				return null;
			}
		}

		public Recordset GetBySKU(int sku)
		{
			try
			{
				GlobalException.Clear();
				return m_db.RunSPReturnRS(DBProcedures.ProductGetBySKU, mp("@SKU", SqlDbType.Int, 4, sku));
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, "GetBySKU(" + sku + ")");
				return null;
			}
		}
	}
}
