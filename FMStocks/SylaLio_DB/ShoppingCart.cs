/*
 * Cart lines keyed by account and SKU. Reads return disconnected recordsets through DBase.Query.
 * Changes run through DBase.Run, which returns nothing, so a caller learns of a failed change only
 * from the exception that RaiseError throws. Quantities and totals are worked out by the stored
 * procedures, not here.
 */
using System.Data;
using FMStocks_DB;
using Recordset = MigrationSupport.DataLib.SqlClient.Recordset;
using static FMStocks_DB.Helpers;

namespace SylaLio_DB
{
	public class ShoppingCart : DBase
	{
		private const string m_modName = "SylaLio_DB.ShoppingCart";

		public Recordset GetByKey(int accountID, int sku)
		{
			return Query(m_modName, "GetByKey(" + accountID + "," + sku + ")", DBProcedures.ShoppingCartGetByKey, mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku));
		}

		/// <summary>SKU, Description, Price, Quantity and Total of each line.</summary>
		public Recordset ListByAccount(int accountID)
		{
			return Query(m_modName, "ListByAccount(" + accountID + ")", DBProcedures.ShoppingCartListByAccount, mp("@AccountID", SqlDbType.Int, 4, accountID));
		}

		/// <summary>One row: Items and Total.</summary>
		public Recordset TotalByAccount(int accountID)
		{
			return Query(m_modName, "TotalByAccount(" + accountID + ")", DBProcedures.ShoppingCartTotalByAccount, mp("@AccountID", SqlDbType.Int, 4, accountID));
		}

		public void Add(int accountID, int sku, int quantity)
		{
			// The error label carries the account and SKU but not the quantity.
			Run(m_modName, "Add(" + accountID + "," + sku + ")", DBProcedures.ShoppingCartAdd, mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku), mp("@Quantity", SqlDbType.Int, 4, quantity));
		}

		public void Modify(int accountID, int sku, int quantity)
		{
			// Sends the same three values as Add; how the two differ is decided by their
			// procedures.
			Run(m_modName, "Modify(" + accountID + "," + sku + ")", DBProcedures.ShoppingCartModify, mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku), mp("@Quantity", SqlDbType.Int, 4, quantity));
		}

		public void Remove(int accountID, int sku)
		{
			Run(m_modName, "Remove(" + accountID + "," + sku + ")", DBProcedures.ShoppingCartRemove, mp("@AccountID", SqlDbType.Int, 4, accountID), mp("@SKU", SqlDbType.Int, 4, sku));
		}

		public void RemoveAll(int accountID)
		{
			// Only the account id is sent, so the procedure acts on the account's whole cart.
			Run(m_modName, "RemoveAll(" + accountID + ")", DBProcedures.ShoppingCartRemoveAll, mp("@AccountID", SqlDbType.Int, 4, accountID));
		}
	}
}
