using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using FM.MasterFramework;
using FM.FMSystem;
using FM.FinanceGlobals;
using FM.Framework.Actions;
using FM.Framework;
using FM.Framework.Stocks;


namespace DemoFMSWeb_csh
{
	public partial class _t_begin : System.Web.UI.UserControl{}
}
