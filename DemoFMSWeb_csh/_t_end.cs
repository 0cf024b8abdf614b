namespace DemoFMSWeb_csh
{
    /// <summary>The page footer, with the header's error line.</summary>
    public class _t_end : ResourceUserControl
    {
    }
}
