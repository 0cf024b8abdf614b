/*
 * Declares the about page's header, menu and footer controls; there is no code of its own.
 */
namespace DemoFMSWeb_csh
{
    /// <summary>_about.aspx: what FMStocks is.</summary>
    public class __about : ResourcePage
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
    }
}
