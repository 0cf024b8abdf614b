using System.Windows.Forms;

namespace MigrationSupportUI
{
  public class TransparentLabel : Label
  {
    public TransparentLabel ()
    {
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      DoubleBuffered = false; //we're disabling this cause it'll flicker
    }

    protected override CreateParams CreateParams
    {
      get
      {
        const int WS_EX_TRANSPARENT = 0x00000020;

        CreateParams cp = base.CreateParams;
        // WS_EX_TRANSPARENT makes Windows paint this control after its siblings, so whatever lies
        // beneath shows through.
        cp.ExStyle |= WS_EX_TRANSPARENT;

        return cp;
      }
    }

    /// <summary>
    /// Without an image, no background is painted, leaving underlying pixels visible.
    /// </summary>
    protected override void OnPaintBackground (PaintEventArgs pevent)
    {
      // Only draw a background if an image _has_ been set, useful for transitioning from Transaprent to Normal
      if (this.Image != null) base.OnPaintBackground (pevent);
    }


    public new FlatStyle FlatStyle
    {
      get
      {
        return FlatStyle.Standard;
      }
      set
      {
        // The assigned value is ignored; FlatStyle always stays Standard.
        base.FlatStyle = FlatStyle.Standard;
      }
    }
  }
}
