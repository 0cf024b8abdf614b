/*
 * Creates the business-layer Version object in the constructor and records any failure in
 * GlobalException instead of throwing.
 */
using System;
using MigrationSupport;

namespace DemoFMSWeb_csh
{
    /// <summary>_version.aspx: versions and computer names of the layers, and the account id.</summary>
    public class __version : System.Web.UI.Page
    {
        protected _t_head _t_head1;
        protected _t_begin _t_begin1;
        protected _t_end _t_end1;
        protected string str = "";
        protected FMStocks_Bus.Version bus;

        public __version()
        {
            // The shared error is cleared first, so an error left over from earlier is not
            // reported here.
            GlobalException.Clear();
            try
            {
                bus = new FMStocks_Bus.Version();
            }
            catch (Exception ex)
            {
                GlobalException.Initialize(ex);
            }
        }

        protected string pair(string name, object value)
        {
            // Joins a label and a value converted to text, with nothing between them.
            return name + SystemExtensions.ToStr(value);
        }
    }
}
