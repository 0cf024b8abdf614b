/*
 * Extension helpers that give WPF and Windows Forms controls one set of calls for text, fonts,
 * colors, z-order, position and size, plus dispatcher pumping. Position and size calls route
 * through a GraphicsPanel when the element is one or sits directly in one, converting between that
 * panel's scale units and WPF units. Otherwise they use Canvas attached properties and
 * Width/Height as given. The font and color overloads on UIElement change or read only Controls.
 */
using System;
using System.Text;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MigrationSupport.Utilities;
using System.Windows.Forms.Integration;


namespace MigrationSupport.WPF
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Shared no-op for Refresh; only the wait on it matters.
        /// </summary>
        static private Action EmptyDelegate = delegate ( ) { };
        public static void Refresh(this UIElement uiElement)
        {
            // Invoke blocks until this delegate runs at Render priority, so work already queued at
            // higher or equal priority, including pending layout and render passes, runs first.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }

        /// <summary>
        /// Runs a nested message loop on the current thread's dispatcher until queued work above
        /// Background priority, such as input and rendering, has been handled.
        /// </summary>
        public static void DoEvents(this Application app)
        {
            DispatcherFrame frame = new DispatcherFrame();
            // ExitFrame is queued at Background priority, below input and render, so it runs only
            // after that work; the frame is its argument.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

        /// <summary>
        /// The cast picks the UIElement overload; without it the call binds to this same method and
        /// recurses until the stack overflows. The three overloads below rely on the same cast.
        /// </summary>
        public static Color GetBackColor(this Control control)
        {
            return GetBackColor((UIElement)control);

        }

        public static void SetBackColor(this Control control, Color newColor)
        {
            SetBackColor((UIElement)control, newColor);
        }

        public static Color GetForeColor(this Control control)
        {
            return GetForeColor((UIElement)control);

        }

        public static void SetForeColor(this Control control, Color newColor)
        {
            SetForeColor((UIElement)control, newColor);
        }

        /// <summary>
        /// Sets ZIndex one above the highest among the siblings, e.g. values 0, 3 and 5 give 6. A
        /// parent that is not a Panel throws InvalidCastException, and a null parent throws when
        /// its children are read. SetCurrentValue leaves a binding on ZIndex in place.
        /// </summary>
        public static void BringToFront(this FrameworkElement sender)
        {
            Panel parent = (Panel)sender.Parent;
            int highestValue = GetHighestValue(parent);
            sender.SetCurrentValue(Panel.ZIndexProperty, highestValue + 1);
        }

        /// <summary>
        /// Sets ZIndex one below the lowest among the siblings, e.g. 2, 0 and 4 give -1; the Panel
        /// parent rule from BringToFront applies.
        /// </summary>
        public static void SendToBack(this FrameworkElement sender)
        {
            Panel parent = (Panel)sender.Parent;
            int lowestValue = GetLowestValue(parent);
            sender.SetCurrentValue(Panel.ZIndexProperty, lowestValue - 1);
        }

        private static int GetHighestValue(Panel parent)
        {
            // Starts at 0, so if every child is negative, e.g. -4 and -2, the result is still 0
            // and BringToFront sets 1.
            int result = 0;
            foreach (UIElement child in parent.Children)
            {
                int value = (int)child.GetValue(Panel.ZIndexProperty);
                if (value > result)
                {
                    result = value;
                }
            }
            return result;
        }

        private static int GetLowestValue(Panel parent)
        {
            int result = Int32.MaxValue;
            foreach (UIElement child in parent.Children)
            {
                int value = (int)child.GetValue(Panel.ZIndexProperty);
                if (value < result)
                {
                    result = value;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns defaultValue when num is null, and also when T is double and the value is NaN.
        /// For example, (double?)NaN with default 0 gives 0, and (double?)2.5 gives 2.5. Only
        /// double is checked, so a float NaN comes back unchanged.
        /// </summary>
        public static T GetValueOrThis<T>(this Nullable<T> num, T defaultValue) where T : struct
        {
            if (num.HasValue)
            {
                if (num.Value is double)
                {
                    double dbl = Convert.ToDouble(num.Value);
                    if(Double.IsNaN(dbl)) 
                    {
                        return defaultValue;
                    }
                }
                return num.Value;
            }
            else return defaultValue;
           
        }

        public static string GetText(this ListBox box)
        {
            return (box.SelectedValue ?? "").ToString();
        }

        /// <summary>
        /// true sets Width and Height to NaN, which lets WPF size the label to its content. false
        /// fixes the size to the measured content text, and a null Content throws
        /// NullReferenceException.
        /// </summary>
        public static void AutoSize(this Label label, bool autoSize)
        {
            if (autoSize)
            {
                label.Width = Double.NaN;
                label.Height = Double.NaN;
            }
            else
            {
                Size size = label.TextSize(label.Content.ToString());
                label.Width = size.Width;
                label.Height = size.Height;
            }
        }

        /// <summary>
        /// Measures str with the control's font family, size, style, weight and stretch in a
        /// throwaway TextBlock that is never shown. The size covers the text only and adds no
        /// padding or border.
        /// </summary>
        public static Size TextSize(this Control control, string str)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = str;
            textBlock.FontFamily = control.FontFamily;
            textBlock.FontSize = control.FontSize;
            textBlock.FontStyle = control.FontStyle;
            textBlock.FontWeight = control.FontWeight;
            textBlock.FontStretch = control.FontStretch;

            double width = 2000;
            double height = 2000;

            textBlock.Arrange(new Rect(new Size(width, height)));

            return textBlock.DesiredSize;
        }
     
        public static void SetFontName(this Control control, string fontName)
        {
            control.FontFamily = new FontFamily(fontName);
        }

        public static void SetFontBold(this Control control, bool enabled)
        {
            if (enabled) control.FontWeight = FontWeights.Bold;
            else control.FontWeight = FontWeights.Normal;
        }

        public static void SetFontItalic(this Control control, bool enabled)
        {
            if (enabled) control.FontStyle = FontStyles.Italic;
            else control.FontStyle = FontStyles.Normal;
        }

        public static void SetFontUnderline(this Control control, bool enabled)
        {

        }

        public static void SetFontStrikeout(this Control control, bool enabled)
        {

        }

        public static void SetFontName(this UIElement control, string fontName)
        {
            // Elements that are not Controls, such as TextBlock or Shape, are silently ignored.
            // The other UIElement font setters follow the same rule.
            if ( control is Control ) (control as Control).SetFontName(fontName);
        }

        public static void SetFontSize(this UIElement control, double size)
        {
            if ( control is Control ) (control as Control).FontSize = size;
        }

        public static void SetFontBold(this UIElement control, bool enabled)
        {
            if ( control is Control ) (control as Control).SetFontBold(enabled);
        }

        public static void SetFontItalic(this UIElement control, bool enabled)
        {
            if ( control is Control ) (control as Control).SetFontItalic(enabled);
        }

        public static void SetFontUnderline(this UIElement control, bool enabled)
        {
            if ( control is Control ) (control as Control).SetFontUnderline(enabled);
        }

        public static void SetFontStrikeout(this UIElement control, bool enabled)
        {
            if ( control is Control ) (control as Control).SetFontStrikeout(enabled);
        }

        /// <summary>
        /// Returns the first match: the selected value, Text, Content, Header or Title, by type.
        /// TabControl and unknown elements give an empty string. A Label or Button with null
        /// Content throws NullReferenceException.
        /// </summary>
        public static string GetText(this UIElement control)
        {
            if (control is ListBox) return (((ListBox)control).SelectedValue ?? "").ToString();
            else if ( control is TextBox ) return ((TextBox)control).Text;
            else if ( control is ComboBox ) return ((ComboBox)control).Text;
            else if ( control is Label ) return ((Label)control).Content.ToString();
            else if ( control is Button ) return ((Button)control).Content.ToString();
            else if ( control is TabControl ) return "";
            else if ( control is GroupBox ) return (((GroupBox)control).Header ?? "").ToString();
            else if ( control is System.Windows.Window ) return ((System.Windows.Window)control).Title;
            else return "";
        }

        /// <summary>
        /// Each type is tested separately. ListBox, TabControl and other elements are not handled,
        /// so text set on them is dropped.
        /// </summary>
        public static void SetText(this UIElement control, string text)
        {
            if ( control is TextBox ) ((TextBox)control).Text = text;
            if ( control is ComboBox ) ((ComboBox)control).Text = text;
            if ( control is Label ) ((Label)control).Content = text;
            if ( control is Button ) ((Button)control).Content = text;
            if ( control is GroupBox ) ((GroupBox)control).Header = text;
            if ( control is System.Windows.Window ) ((System.Windows.Window)control).Title = text;
        }

        public static void SetText(this System.Windows.Forms.Control control, string text)
        {
            control.Text = text;
        }

        /// <summary>
        /// Packs R, G, B and A and reads them as one int in machine byte order. On a little-endian
        /// machine, opaque red (A 255, R 255, G 0, B 0) becomes 0xFF0000FF, which is -16776961.
        /// </summary>
        public static int ToArgb(this Color color)
        {
            byte[] colorArray = { color.R, color.G, color.B, color.A };

            return BitConverter.ToInt32(colorArray, 0);
        }

        public static Color ToColor(this System.ValueType value)
        {
            // Non-int values go through Convert.ToInt32. It rounds a double with halves to even,
            // throws OverflowException outside int range, and throws InvalidCastException for a
            // struct it cannot convert.
            if ( value is int ) return ((int)value).ToColor();
            else return Convert.ToInt32(value).ToColor();
        }

        /// <summary>
        /// Takes R, G and B from the three lowest bytes in machine order, ignores the top byte and
        /// forces alpha to 255. On a little-endian machine 0x00332211 gives R 0x11, G 0x22 and B
        /// 0x33.
        /// </summary>
        public static Color ToColor(this int value)
        {
            byte[] colorArray = BitConverter.GetBytes(value);

            Color color = Color.FromArgb(255, colorArray[0], colorArray[1], colorArray[2]);

            return color;
        }

        /// <summary>
        /// Bit mask of the pressed buttons: left 1, right 2, middle 4. For example, left and middle
        /// held give 5, and X1/X2 are not counted.
        /// </summary>
        public static int GetButtons(this System.Windows.Input.MouseEventArgs args)
        {
            int retval = 0;
            if ( args.LeftButton == System.Windows.Input.MouseButtonState.Pressed ) retval++;
            if ( args.RightButton == System.Windows.Input.MouseButtonState.Pressed ) retval += 2;
            if ( args.MiddleButton == System.Windows.Input.MouseButtonState.Pressed ) retval += 4;
            return retval;
        }



        /// <summary>
        /// Each call assigns a new SolidColorBrush as the local value; non-Control elements are
        /// left unchanged. SetBackColor does the same for Background.
        /// </summary>
        public static void SetForeColor(this UIElement element, Color color)
        {
            if ( element is Control )
            {
                Control ctl = element as Control;
                ctl.Foreground = new SolidColorBrush(color);
            }
        }

        public static void SetBackColor(this UIElement element, Color color)
        {
            if ( element is Control )
            {
                Control ctl = element as Control;
                ctl.Background = new SolidColorBrush(color);
            }
        }

        /// <summary>
        /// Returns Black when the element is not a Control or its brush is not solid, e.g. a
        /// gradient or null. GetBackColor falls back to SystemColors.WindowColor instead.
        /// </summary>
        public static Color GetForeColor(this UIElement element)
        {
            if ( element is Control )
            {
                Control ctl = element as Control;

                if ( ctl.Foreground is SolidColorBrush )
                {
                    return (ctl.Foreground as SolidColorBrush).Color;
                }
            }
            return (Colors.Black);
        }

        public static Color GetBackColor(this UIElement element)
        {
            if ( element is Control )
            {
                Control ctl = element as Control;

                if ( ctl.Background is SolidColorBrush )
                {
                    return (ctl.Background as SolidColorBrush).Color;
                }
            }
            return (SystemColors.WindowColor);
        }

        /// <summary>
        /// Checked in order. If the parent is a GraphicsPanel, value is in that panel's scale units
        /// and goes through its UnconvertXDimension. If the element itself is a GraphicsPanel, it
        /// uses its own scale. Any other parent takes value as given, and an element with no parent
        /// is left unchanged. Because the parent test comes first, a nested GraphicsPanel uses its
        /// parent's scale. SetTop mirrors this on the Y axis.
        /// </summary>
        public static void SetLeft(this UIElement element, double value)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    Canvas.SetLeft(element, panel.UnconvertXDimension(value));
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    Canvas.SetLeft(element, panel.UnconvertXDimension(value));
                }
                else if ( fElement.Parent != null )
                {
                    Canvas.SetLeft(element, value);
                }
            }
        }

        public static void SetTop(this UIElement element, double value)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    Canvas.SetTop(element, panel.UnconvertYDimension(value));
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    Canvas.SetTop(element, panel.UnconvertYDimension(value));
                }
                else if ( fElement.Parent != null )
                {
                    Canvas.SetTop(element, value);
                }
            }
        }

        /// <summary>
        /// A GraphicsPanel child reads from the panel's GetScaleRet, and a GraphicsPanel converts
        /// its own Canvas.Left. Any other parent returns Canvas.Left, which is NaN if it was never
        /// set. With no parent the result is 0.
        /// </summary>
        public static double GetLeft(this UIElement element)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    double ret = panel.GetScaleRet(element).Left;
                    return ret;
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    double ret = panel.ConvertXDimension(Canvas.GetLeft(element));
                    return ret;
                }
                else if ( fElement.Parent != null )
                {
                    return Canvas.GetLeft(element);
                }
            }
            return 0;
        }

        public static double GetTop(this UIElement element)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    double ret = panel.GetScaleRet(element).Top;
                    return ret;
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    double ret = panel.ConvertYDimension(Canvas.GetTop(element));
                    return ret;
                }
                else if ( fElement.Parent != null )
                {
                    return Canvas.GetTop(element);
                }
            }
            return 0;
        }

        /// <summary>
        /// ActualWidth is 0 until a layout pass has run. Without a parent the method falls back to
        /// RenderSize.Width. GetHeight mirrors this on the Y axis.
        /// </summary>
        public static float GetWidth(this UIElement element)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    double ret = panel.GetScaleRet(element).Width;
                    return (float)ret;
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    double ret = panel.ConvertXDimension(fElement.ActualWidth);
                    return (float)ret;
                }
                else if ( fElement.Parent != null )
                {
                    return (float)fElement.ActualWidth;
                }
            }
            return (float)element.RenderSize.Width;
        }

        public static float GetHeight(this UIElement element)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    double ret = panel.GetScaleRet(element).Height;
                    return (float)ret;
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    double ret = panel.ConvertYDimension(fElement.ActualHeight);
                    return (float)ret;
                }
                else if ( fElement.Parent != null )
                {
                    return (float)fElement.ActualHeight;
                }
            }
            return (float)element.RenderSize.Height;
        }

        /// <summary>
        /// Same routing as SetLeft; through CapDimension, -5 becomes 0, while NaN passes through
        /// and makes the width Auto.
        /// </summary>
        public static void SetWidth(this UIElement element, double value)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    fElement.Width = CapDimension(panel.UnconvertXDimension(value));
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    panel.Width = CapDimension(panel.UnconvertXDimension(value));
                }
                else if ( fElement.Parent != null )
                {
                    fElement.Width = CapDimension(value);
                }
            }
        }

        public static void SetWordWrap(this Label label, bool wrap)
        {
        }

        public static bool GetWordWrap(this Label label)
        {
            return false;
        }

        public static void SetHeight(this UIElement element, double value)
        {
            //This accounts for ScaleMode
            if ( element is FrameworkElement )
            {
                FrameworkElement fElement = (FrameworkElement)element;
                if ( fElement.Parent is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)fElement.Parent;
                    fElement.Height = CapDimension(panel.UnconvertYDimension(value));
                }
                else if ( element is GraphicsPanel )
                {
                    GraphicsPanel panel = (GraphicsPanel)element;
                    panel.Height = CapDimension(panel.UnconvertYDimension(value));
                }
                else if ( fElement.Parent != null )
                {
                    fElement.Height = CapDimension(value);
                }
            }
        }

        /// <summary>
        /// Width and Height reject negative values with an exception, so negatives are clamped to
        /// 0. NaN fails the &lt; 0 test and is returned unchanged.
        /// </summary>
        private static double CapDimension(double input)
        {
            if (input < 0) return 0;
            else return input;
        }

        public static double GetFontSize(this UIElement control)
        {
            if ( control is Control ) return (control as Control).FontSize;
            else return 0;
        }

        //
        // Windows Forms Extensions

        public static float GetWidth(this System.Windows.Forms.Control element)
        {
            return element.Width;
        }

        public static void SetWidth(this System.Windows.Forms.Control element, double value)
        {
            // The cast truncates toward zero, e.g. 10.9 becomes 10; SetHeight does the same.
            element.Width = (int)value;
        }

        public static float GetHeight(this System.Windows.Forms.Control element)
        {
            return element.Height;
        }

        public static void SetHeight(this System.Windows.Forms.Control element, double value)
        {
            element.Height = (int)value;
        }

        //
        //

        public static Point GetScalePoint(Point p, object sender)
        {
            // Maps a WPF point to panel scale units as x / Width * ScaleWidth + ScaleLeft. For
            // example, Width 200, ScaleWidth 1000, ScaleLeft 0 and x 50 give 250. Senders that are
            // not GraphicsPanels get the point back unchanged.
            if (sender is GraphicsPanel)
            {
                GraphicsPanel panel = sender as GraphicsPanel;

                Point newPoint = new Point(p.X / (panel.Width) * panel.ScaleWidth + panel.ScaleLeft, p.Y / (panel.Height) * panel.ScaleHeight + panel.ScaleTop);
                return newPoint;
            }
            else
            {
                return p;
            }
        }

        public static Point GetScalePosition(this System.Windows.DragEventArgs args, object sender)
        {
            Point p = args.GetPosition(sender as IInputElement);
            return GetScalePoint(p, sender);
        }

        public static Point GetScalePosition(this System.Windows.Input.MouseEventArgs args, object sender)
        {
            Point p = args.GetPosition(sender as IInputElement);
            return GetScalePoint(p, sender);
        }

        /// <summary>
        /// NaN marks a bound as not given, so SetBounds(width: 100) changes only the width. Because
        /// of this, NaN cannot be passed through to make a size Auto.
        /// </summary>
        public static void SetBounds(this UIElement element, double left = Double.NaN, double top = Double.NaN, double width = Double.NaN, double height = Double.NaN)
        {
            if (!double.IsNaN(left)) element.SetLeft(left);
            if (!double.IsNaN(top)) element.SetTop(top);
            if (!double.IsNaN(width)) element.SetWidth(width);
            if (!double.IsNaN(height)) element.SetHeight(height);
        }


        public static int ToInt(this Color obj)
        {
            return obj.ToArgb();
        }

        public static FontFamily ToFont(this object obj)
        {
            // A null or empty obj falls back to Arial; any other value, whitespace included, goes
            // to FontFamily as its ToString text.
            string fontFamily = (obj ?? "").ToString();
            if ( fontFamily == "" ) fontFamily = "Arial";
            return new FontFamily(fontFamily);
        }

    }


}
