namespace DemoFMSWeb_csh
{
    /// <summary>template.aspx: the empty page that new pages start from.</summary>
    public class _template : ResourcePage
    {
        /// <summary>
        /// Each field binds to the control with the same id in the page.
        /// </summary>
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
    }
}
