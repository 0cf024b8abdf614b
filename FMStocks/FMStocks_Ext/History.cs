/*
 * Looks up the History rows whose Ticker matches the given value and returns them as a recordset
 * from DBHelper.RunSQLReturnRS, passing the ticker as a VarChar parameter of length 12.
 * GlobalException is cleared before the query and set from any exception, after which RaiseError
 * is called with this module's name.
 */
using FMStocks_DB;
using MigrationSupport;
using MigrationSupport.DataLib.SqlClient;
using System;
using System.Data;
using System.Linq;
using static FMStocks_DB.Helpers;

namespace FMStocks_Ext
{
    public class History
    {
        private const string m_modName = @"FMStocks_Ext.History";
        public MigrationSupport.DataLib.SqlClient.Recordset GetHistory(string Ticker)
        {
            MigrationSupport.DataLib.SqlClient.Recordset getHistoryRet = default(MigrationSupport.DataLib.SqlClient.Recordset);
            MigrationSupport.DataLib.SqlClient.Recordset rSet = null;
            FMStocks_DB.DBHelper DBH = null;

            try
            {

                GlobalException.Clear();

                DBH = new FMStocks_DB.DBHelper();
                rSet = DBH.RunSQLReturnRS("select * from History where Ticker = ?", new object[] { mp(@"Ticker", SqlDbType.VarChar, 12, Ticker) });
                DBH = null;
                return rSet;
            }
            catch (Exception e)
            {
                GlobalException.Initialize(e);

                DBH = null;
                rSet = null;
                RaiseError(m_modName, @"History");
            }

            // Reached only if the catch runs and RaiseError returns; getHistoryRet is never
            // assigned, so the caller gets its default value.
            return getHistoryRet;
        }
    }
}
