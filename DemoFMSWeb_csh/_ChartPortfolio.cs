using MigrationSupport.DataLib.SqlClient;

namespace DemoFMSWeb_csh
{
    /// <summary>ChartPortfolio.aspx: the positions as an XML data island, drawn as a chart in the browser.</summary>
    public class _ChartPortfolio : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        /// <summary>
        /// rs is the recordset the page writes into the data island.
        /// </summary>
        protected Recordset rs;
        protected FMStocks_Bus.Account objAccount = new FMStocks_Bus.Account();
    }
}
