namespace DemoFMSWeb_csh
{
    /// <summary>SellStockAction.aspx: sells the shares posted by SellStock.aspx and writes the receipt.</summary>
    public class _SellStockAction : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        /// <summary>
        /// shares, ticker and TxID carry the sale to the receipt. objBroker is created with each
        /// page.
        /// </summary>
        protected int shares;
        protected int TxID;
        protected string ticker;
        protected string MainPrompt = "";
        protected FMStocks_Bus.Broker objBroker = new FMStocks_Bus.Broker();
    }
}
