using System;
using System.Data;
using FMStocks_DB;
using MigrationSupport;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;
using static FMStocks_DB.Helpers;

namespace SylaLio_DB
{
	public class ShoppingCart : DBase
	{
		private const string m_modName = "SylaLio_DB.ShoppingCart";

		public Recordset GetByKey(int accountID, int sku)
		{
			return Query(DBProcedures.ShoppingCartGetByKey, "GetByKey(" + accountID + "," + sku + ")", mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku));
		}

		/// <summary>SKU, Description, Price, Quantity and Total of each line.</summary>
		public Recordset ListByAccount(int accountID)
		{
			return Query(DBProcedures.ShoppingCartListByAccount, "ListByAccount(" + accountID + ")", mp("@AccountID", SqlDbType.Int, 4, accountID));
		}

		/// <summary>One row: Items and Total.</summary>
		public Recordset TotalByAccount(int accountID)
		{
			return Query(DBProcedures.ShoppingCartTotalByAccount, "TotalByAccount(" + accountID + ")", mp("@AccountID", SqlDbType.Int, 4, accountID));
		}

		public void Add(int accountID, int sku, int quantity)
		{
			Run(DBProcedures.ShoppingCartAdd, "Add(" + accountID + "," + sku + ")", mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku), mp("@Quantity", SqlDbType.Int, 4, quantity));
		}

		public void Modify(int accountID, int sku, int quantity)
		{
			Run(DBProcedures.ShoppingCartModify, "Modify(" + accountID + "," + sku + ")", mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku), mp("@Quantity", SqlDbType.Int, 4, quantity));
		}

		public void Remove(int accountID, int sku)
		{
			Run(DBProcedures.ShoppingCartRemove, "Remove(" + accountID + "," + sku + ")", mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku));
		}

		public void RemoveAll(int accountID)
		{
			Run(DBProcedures.ShoppingCartRemoveAll, "RemoveAll(" + accountID + ")", mp("@AccountID", SqlDbType.Int, 4, accountID));
		}

		private Recordset Query(string spName, string functionName, params object[] parms)
		{
			try
			{
				GlobalException.Clear();
				return m_db.RunSPReturnRS(spName, parms);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, functionName);
				return null;
			}
		}

		private void Run(string spName, string functionName, params object[] parms)
		{
			try
			{
				GlobalException.Clear();
				m_db.RunSP(spName, parms);
			}
			catch (Exception ex)
			{
				GlobalException.Initialize(ex);
				RaiseError(m_modName, functionName);
			}
		}
	}
}
