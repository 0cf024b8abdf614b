namespace DemoFMSWeb_csh
{
    /// <summary>Logout.aspx: clears the "Account" cookie.</summary>
    public class _Logout : System.Web.UI.Page
    {
    }
}
