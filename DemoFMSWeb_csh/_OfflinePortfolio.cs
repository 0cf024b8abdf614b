namespace DemoFMSWeb_csh
{
    /// <summary>OfflinePortfolio.aspx: links the Excel workbook that loads the portfolio.</summary>
    public class _OfflinePortfolio : ResourcePage
    {
        /// <summary>
        /// The class declares only the three template controls.
        /// </summary>
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
    }
}
