using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;



namespace DemoFMSWeb_csh
{
	public partial class _t_begin : System.Web.UI.UserControl{}
}
