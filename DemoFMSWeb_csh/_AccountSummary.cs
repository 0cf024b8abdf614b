namespace DemoFMSWeb_csh
{
    /// <summary>AccountSummary.aspx: market value, cash and total of the logged-in account.</summary>
    public class _AccountSummary : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        /// <summary>
        /// mv, ti and balance are what the page shows. summary is created with each page instance.
        /// </summary>
        protected FMStocks_Bus.Account summary = new FMStocks_Bus.Account();
        protected decimal mv;
        protected decimal ti;
        protected decimal balance;
    }
}
