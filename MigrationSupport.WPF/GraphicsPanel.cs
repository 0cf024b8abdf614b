/*
 * Implements a WPF canvas that reproduces VB6 picture-box drawing. Line, Circle, PSet, the
 * rectangle methods and Print turn their arguments into Shape or TextBlock children that are added
 * to the panel itself, and each child is tagged with the panel so Cls can remove just those.
 * Coordinates first pass through FromTwips, which divides by 15 only when twipsInputs is set and
 * ScaleMode is Twips. In User mode they then pass through the transform of a
 * CoordinateScaleTransform, which ScaleChange or Scale builds from ScaleLeft, ScaleTop, ScaleWidth
 * and ScaleHeight. Drawing calls also move the CurrentX/CurrentY position that Print starts from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MigrationSupport.WPF {
    /// <summary>
    /// Children are positioned by RenderTransform or by Line coordinates, not by the
    /// Canvas.Left/Top attached properties. OnRender paints the border bevel and Picture underneath
    /// them.
    /// </summary>
    public class GraphicsPanel : Canvas  {

        /// <summary>
        /// User-scale extents; null means unset, and the getters then read them through
        /// GetValueOrThis, passing the panel's real size or 0 as the other value.
        /// </summary>
        private double? _scaleTop, _scaleLeft, _scaleWidth, _scaleHeight; 
        /// <summary>
        /// Font state copied into every TextBlock that Print, TextHeight and TextWidth create; it
        /// does not come from Canvas properties.
        /// </summary>
        private double _fontSize;
        private FontFamily _fontFamily;
        private FontStyle _fontStyle;
        private FontStretch _fontStretch;
        private FontWeight _fontWeight;
        private bool _fontBold, _fontItalic, _fontStrikeout, _fontUnderline;

        /// <summary>
        /// Backing field for ScaleMode. ScaleModeOffset and the drawing methods read this field
        /// directly, so they do not go through the property setter.
        /// </summary>
        private ScaleMode _scaleMode;
        private Color _fillColor, _backColor;

        /// <summary>
        /// When true and ScaleMode is Twips, FromTwips divides drawing coordinates by 15 before
        /// use; in any other case they are taken as already in pixels.
        /// </summary>
        public bool twipsInputs = false;
        /// <summary>
        /// Print surfaces keep their children's insertion order (no ZIndex change) and are not
        /// clipped to the panel bounds.
        /// </summary>
        internal bool isPrintSurface = false;
        /// <summary>
        /// Chained this() runs first with isPrintSurface still false, so the clipping and border
        /// set up there must be undone here.
        /// </summary>
        internal GraphicsPanel(bool printSurface) : this() {
            this.isPrintSurface = printSurface;
            if (printSurface) this.ClipToBounds = false;    // set by this() before the flag was
        }

        /// <summary>
        /// Setting ScaleMode to Twips runs ScaleChange, which clears any transform and records the
        /// current size in twips. Before layout the size is normally 0, and SizeChanged corrects it
        /// later.
        /// </summary>
        public GraphicsPanel() {
            this.ScaleMode = WPF.ScaleMode.Twips;
            FontName = "Arial";
            _fontSize = 10;
            if(!isPrintSurface) {
                this.ClipToBounds = true;                
                UpdateBorder();
            }
            this.SizeChanged += new SizeChangedEventHandler(GraphicsPanel_SizeChanged);
        }

        /// <summary>
        /// Keeps _backColor in step when Background is assigned from outside BackColor. Brushes
        /// that are not solid leave the stored color unchanged.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            // If the Background property is set to a color, keep BackColor in step.
            if( e.Property.Name == "Background") {
                if( e.NewValue is SolidColorBrush ) _backColor = ((SolidColorBrush)e.NewValue).Color;
            }
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// In every non-User mode the extents are recomputed from the new pixel size. For example,
        /// resizing to 300 by 150 pixels in Twips gives ScaleWidth 4500 and ScaleHeight 2250.
        /// </summary>
        private void GraphicsPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ScaleMode != WPF.ScaleMode.User) ChangeSize();    // a user scale keeps its extents, stretched by the transform
        }

        /// <summary>
        /// Drawing targets the panel itself; AddToSurface and Cls both rely on this being the same
        /// object.
        /// </summary>
        private Panel Surface { get { return this; } }

        /// <summary>
        /// Makes implicit style lookup use GraphicsPanel's own type key instead of Canvas's.
        /// </summary>
        static GraphicsPanel() {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsPanel),
                new FrameworkPropertyMetadata(typeof(GraphicsPanel)));
        }

        // Properties

        public Utils.DrawStyle DrawStyle { get; set; }
        /// <summary>
        /// The drawing methods compare against 0 only; any other value leaves shapes unfilled.
        /// </summary>
        public float FillStyle { get; set; } = 1;    // vbFSTransparent; vbFSSolid = 0 fills boxes and circles in FillColor
        public DrawMode DrawMode { get; set; }
        /// <summary>
        /// Alpha is forced to 255 so a color built from a VB6 integer, whose alpha byte is 0, still
        /// paints. Assigning Background here also runs OnPropertyChanged, which stores the same
        /// color again.
        /// </summary>
        public Color BackColor { 
            get { return _backColor; }
            set {
                _backColor = value;
                _backColor.A = 255;
                this.Background = new SolidColorBrush(_backColor);
            }
        }
        public Color ForeColor { get; set; }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public Rectangle ClientRectangle { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ImageSource Image { get; set; }
        private ImageSource _picture;
        /// <summary>
        /// Redrawing happens in OnRender, so the setter only has to invalidate the visual.
        /// </summary>
        public ImageSource Picture {
            get { return _picture; }
            set {
                _picture = value;
                this.InvalidateVisual();
            }
        }
        private string _pictureSource;

        public Color FillColor {
            get { return _fillColor; }
            set {
                _fillColor = value;
            }
        }

        /// <summary>
        /// Every assignment runs ScaleChange, even when the mode does not change. Any non-User mode
        /// discards the user transform and resets the extents.
        /// </summary>
        public ScaleMode ScaleMode {
            get { return _scaleMode; }
            set {
                _scaleMode = value;
                ScaleChange(false);
            }

        }

        /// <summary>
        /// _border and _borderCanvas are never read here; the visible border is drawn by OnRender
        /// from _hasBorder.
        /// </summary>
        private bool _hasBorder = true;
        private Border _border = new Border();
        private Canvas _borderCanvas = new Canvas();

        /// <summary>
        /// Toggling the border also changes CoordBorder, so shapes drawn afterwards in Twips mode
        /// shift by 2 pixels less or more than earlier ones.
        /// </summary>
        public bool Border {
            get { return _hasBorder; }
            set {
                _hasBorder = value;
                UpdateBorder();
            }
        }

        private double _drawWidth = 1;
        public double DrawWidth {
            get { return _drawWidth; }
            set {
                _drawWidth = value;
            }
        }

        /// <summary>
        /// An explicit Height wins; when Height is auto (NaN), the laid-out ActualHeight is used,
        /// which is 0 before the first layout pass.
        /// </summary>
        private double RealHeight {
            get {
                if(double.IsNaN(this.Height)) {
                    return ActualHeight;
                } else return this.Height;
            }
        }

        private double RealWidth {
            get {
                if( double.IsNaN(this.Width) ) {
                    return ActualWidth;
                } else return this.Width;
            }
        }

        /// <summary>
        /// Setting any of the four extents switches ScaleMode to User and rebuilds the transform.
        /// Extents not yet set fall back to the real size or 0 at that moment.
        /// </summary>
        public double ScaleHeight {
            get { return _scaleHeight.GetValueOrThis(RealHeight); }
            set {
                _scaleHeight = value;
                ScaleChange(true);
            }
        }

        public double ScaleWidth {
            get { return _scaleWidth.GetValueOrThis(RealWidth); }
            set {
                _scaleWidth = value;
                ScaleChange(true);
            }
        }

        public double ScaleLeft {
            get { return _scaleLeft.GetValueOrThis(0); }
            set {
                _scaleLeft = value; 
                ScaleChange(true);
            }
        }

        public double ScaleTop {
            get { return _scaleTop.GetValueOrThis(0); }
            set {
                _scaleTop = value;
                ScaleChange(true);
            }
        }

        /// <summary>
        /// Reports an element's Canvas position and size in scale units. Unset Canvas.Left/Top or
        /// auto Width/Height arrive as NaN and stay NaN.
        /// </summary>
        public Rect GetScaleRet(UIElement element) {
            double top =  Canvas.GetTop(element);
            double left = Canvas.GetLeft(element);
            double width = 0;
            double height = 0;

            if (element is FrameworkElement)
            {
                width = (element as FrameworkElement).Width;
                height = (element as FrameworkElement).Height;
            }
            
            var rect = new Rect(left, top, width, height);
            // A null scale means the mode is not User, so each value is multiplied by Factor. For
            // example, in Twips, left 10 pixels becomes 150.
            if(scale == null) return new Rect(ConvertXDimension(left), ConvertYDimension(top), ConvertXDimension(width), ConvertYDimension(height));
            else return scale.Transform.TransformBounds(rect);
        }

        /// <summary>
        /// Gives the number of scale units in one device-independent pixel (96 per inch). For
        /// example, Twips 15 (1440 per inch), Points 0.75 (72 per inch), Inches 1/96 and Himetric
        /// 2540/96.
        /// </summary>
        public double Factor(ScaleMode mode)
        {
             switch(mode) {
                case WPF.ScaleMode.Centimeters: return 1 / 37.795275590551d;
                case WPF.ScaleMode.Characters: return 1 / 8d;
                case WPF.ScaleMode.ContainerPosition:
                    throw new NotImplementedException("ContainerPosition");
                case WPF.ScaleMode.ContainerSize:
                    throw new NotImplementedException("ContainerSize");
                case WPF.ScaleMode.Himetric: return 2540 / 96d;
                case WPF.ScaleMode.Inches: return 1 / 96d;
                case WPF.ScaleMode.Millimeters: return 1 / 3.7795275590551d;
                case WPF.ScaleMode.Pixels: return 1d;
                case WPF.ScaleMode.Points: return .75;
                case WPF.ScaleMode.Twips: return 15d;
            }

            // User mode, and any mode not listed, gives 0. User conversions never use this value
            // because they take the extents path.
            return 0;
        }

        /// <summary>
        /// User mode maps 0 through RealWidth onto ScaleLeft through ScaleLeft+ScaleWidth. For
        /// example, with RealWidth 200, ScaleWidth 100 and ScaleLeft -50, 100 pixels gives
        /// 0.5*100-50 = 0.
        /// </summary>
        public double ConvertXDimension(double pixels) {
            if( ScaleMode == WPF.ScaleMode.User) {
                var p = pixels / RealWidth;
                var adj = p * ScaleWidth;
                return adj + ScaleLeft;
            }
            return pixels * Factor(ScaleMode);
        }

        public double ConvertYDimension(double pixels) {
            if (ScaleMode == WPF.ScaleMode.User)
            {
                var p = pixels / RealHeight;
                var adj = p * ScaleHeight;
                return adj + ScaleTop;
            }
            return pixels * Factor(ScaleMode);
        }

        /// <summary>
        /// Inverse of ConvertYDimension. Its User path uses the extents, so the factor of 0 there
        /// is never divided by. For example, with ScaleTop -50, ScaleHeight 100 and RealHeight 200,
        /// a value of 0 gives (50/100)*200 = 100 pixels.
        /// </summary>
        public double UnconvertYDimension(double value) {
            var factor = this.Factor(ScaleMode);
            if(ScaleMode == WPF.ScaleMode.User) {
                var adj = ScaleHeight;
                var p = value - ScaleTop;
                return (p / adj) * RealHeight;
            }
            return value / factor;
        }
        /// <summary>
        /// Same inverse for X. For example, in Twips 1500 becomes 1500/15 = 100 pixels.
        /// </summary>
        public double UnconvertXDimension(double value) {
            var factor = this.Factor(ScaleMode);
            if (ScaleMode == WPF.ScaleMode.User)
            {
                var adj = ScaleWidth;
                var p = value - ScaleLeft;
                return (p / adj) * RealWidth;
            }
            return value / factor;
        }

        public Point ConvertPoint(Point pixels) {
            pixels.X = ConvertXDimension(pixels.X);
            pixels.Y = ConvertYDimension(pixels.Y);
            return pixels;
        }

        /// <summary>
        /// Records the panel's current pixel size in the active unit with the origin at 0,0. For
        /// example, 200 by 100 pixels in Twips gives 3000 by 1500.
        /// </summary>
        private void ChangeSize() {
            _scaleWidth = ConvertXDimension(RealWidth);
            _scaleHeight = ConvertYDimension(RealHeight);
            _scaleLeft = 0;
            _scaleTop = 0;
        }

        private CoordinateScaleTransform scale = null;
        /// <summary>
        /// With setToUser, the ScaleMode assignment re-enters this method with false and builds or
        /// updates the transform there. The switch below then runs the User branch a second time
        /// with the same extents.
        /// </summary>
        private void ScaleChange(bool setToUser = false) {
            if (setToUser) this.ScaleMode = WPF.ScaleMode.User;
            switch (ScaleMode) {
                case WPF.ScaleMode.User:    // Only place where a coordinate graph should be used
                    if (scale == null) {
                        scale = new CoordinateScaleTransform(this, ScaleLeft, ScaleTop, ScaleLeft + ScaleWidth, ScaleTop + ScaleHeight);
                    } else {
                        // An existing transform is updated in place, so elements that already hold
                        // scale.Transform (see ScaleElement) keep referring to the same object.
                        scale._x1 = ScaleLeft;
                        scale._x2 = ScaleLeft + ScaleWidth;
                        scale._y1 = ScaleTop;
                        scale._y2 = ScaleTop + ScaleHeight;
                        scale.ResizeScale();
                    }

                    break;

                default:
                    // Leaving User mode drops the transform. GetThisTransform then returns
                    // Identity, and the drawing methods skip their User-mode mapping.
                    scale = null;
                    ChangeSize();
                    break;
            }
        }

        #region VB6 COMPLIANCE LAYER

        /// <summary>
        /// Pen position kept in the caller's units, before FromTwips or any transform. Print,
        /// however, uses it directly as pixels.
        /// </summary>
        private Point coords = new Point();

        public Double CurrentX {
            get { return coords.X; }
            set { coords.X = value; }
        }

        public Double CurrentY {
            get { return coords.Y; }
            set { coords.Y = value; }
        }

        /// <summary>
        /// A new FontFamily is created only when the name differs, so setting the same name twice
        /// keeps the existing instance.
        /// </summary>
        public string FontName { get { return FontFamily.Source; } set { if (_fontFamily == null || _fontFamily.Source != value) _fontFamily = new FontFamily(value); } }
        public double FontSize { get { return _fontSize; } set { _fontSize = value; } }
        public FontFamily FontFamily { get { return _fontFamily; } set { _fontFamily = value; } }
        public FontStyle FontStyle { get { return _fontStyle; } set { _fontStyle = value; } }
        public FontStretch FontStretch { get { return _fontStretch; } set { _fontStretch = value; } }
        public FontWeight FontWeight { get { return _fontWeight; } set { _fontWeight = value; } }
        /// <summary>
        /// Bold and italic are applied through FontWeight and FontStyle. Setting FontWeight or
        /// FontStyle directly does not update these flags.
        /// </summary>
        public bool FontBold { get { return _fontBold; } set { if (value) { FontWeight = FontWeights.Bold; } else { FontWeight = FontWeights.Normal; } _fontBold = value; } }
        public bool FontItalic { get { return _fontItalic; } set { if (value) { FontStyle = FontStyles.Italic; } else { FontStyle = FontStyles.Normal; } _fontItalic = value; } }
        public bool FontStrikeout { get { return _fontStrikeout; } set { _fontStrikeout = value; } }
        public bool FontUnderline { get { return _fontUnderline; } set { _fontUnderline = value; } }
        private TextDecorationCollection _textDecorations = System.Windows.TextDecorations.Baseline;
        /// <summary>
        /// Builds a new collection on every read from the strikeout and underline flags; with
        /// neither set it is empty.
        /// </summary>
        public TextDecorationCollection TextDecorations {
            get {
                var coll = new TextDecorationCollection();
                if (FontStrikeout) {
                    foreach (var dec in System.Windows.TextDecorations.Strikethrough) {
                        coll.Add(dec);
                    }
                }
                if (FontUnderline) {
                    foreach (var dec in System.Windows.TextDecorations.Underline) {
                        coll.Add(dec);
                    }
                }
                return coll;
            }
        }

        public void PrintAppend(string str) {
            // Doesn't matter, print adjusts coordinates
        }

        public void PrintAppend(object obj) {
        }

        /// <summary>
        /// Measures str with the panel's current font inside a 2000 by 2000 area. The result is in
        /// device-independent pixels and is not converted to ScaleMode units.
        /// </summary>
        public float TextHeight(string str) {
            var tb = new TextBlock();
            tb.Text = str;
            tb.FontFamily = _fontFamily;
            tb.FontSize = _fontSize;
            tb.FontStyle = _fontStyle;
            tb.FontWeight = _fontWeight;
            tb.FontStretch = _fontStretch;
            tb.TextDecorations = this.TextDecorations;
            var max = 2000d;
            var maxh = 2000;
            tb.Arrange(new Rect(new Size(max,maxh)));
            
            return (float)tb.DesiredSize.Height;
        }

        /// <summary>
        /// Same measurement as TextHeight but returns the width. The block is never added to the
        /// panel.
        /// </summary>
        public float TextWidth(string str) {           
            var tb = new TextBlock();
            tb.Text = str;
            tb.FontFamily = _fontFamily;
            tb.FontSize = _fontSize;
            tb.FontStyle = _fontStyle;
            tb.FontWeight = _fontWeight;
            tb.FontStretch = _fontStretch;
            tb.TextDecorations = TextDecorations;
            var max = 2000d;
            var maxh = 2000;
            tb.Arrange(new Rect(new Size(max,maxh)));
            return (float)tb.DesiredSize.Width;
        }

        private Point GetCurCoordinates() {
            return coords;
        }

        /// <summary>
        /// Both branches give the same point; a 0,0 argument simply builds it with the default
        /// constructor.
        /// </summary>
        private void SetCoordinates(double x, double y) {
            if (x == 0 && y == 0) {
                coords = new Point();
            } else {
                coords = new Point(x, y);
            }
        }

        /// <summary>
        /// Only Print advances the pen, and it moves Y by the printed text's height in pixels.
        /// </summary>
        private void AdvanceCoordinates(double dx, double dy) {
            coords = new Point(coords.X + dx, coords.Y + dy);
        }

        #endregion      

        /// <summary>
        /// A redraw is enough, because OnRender reads _hasBorder on every pass.
        /// </summary>
        private void UpdateBorder() {
            this.InvalidateVisual();
        }

        #region TOOLS
        // Corrects color of whatever is passed in to FixColor, primarily taking care of transparent, etc...
        public Color FixColor(Color c) {
            // This is a total hack, primarily colors in VB6 are OLECOLOR, which are in BGR format, and we want RGB,
            // however green is just... green.
            if (c == Colors.Green) c = Color.FromArgb(255, 0, 255, 0);
            // Only fully transparent colors are changed, so partial alpha values are kept.
            if (c.A == 0) c.A = 255;
            return c;
        }

        // Returns the GraphicsPanel's current transform (used for scaling, etc..)
        public System.Windows.Media.Transform GetThisTransform() {
            // Identity outside User mode lets the drawing methods call Transform on it without a
            // null check.
            return scale == null ? System.Windows.Media.Transform.Identity : scale.Transform;
        }

        /// <summary>
        /// Matches the two lines per edge that OnRender paints and the 2-pixel inset it gives
        /// Picture.
        /// </summary>
        private double CoordBorder {
            get {
                return _hasBorder ? 2 : 0;
            }
        }

        #endregion

        /// <summary>
        /// The Tag is the marker Cls looks for; children without it survive Cls. ZIndex -1 puts
        /// drawn shapes behind children left at the default 0.
        /// </summary>
        private void AddToSurface(Panel surface, FrameworkElement element) {
            element.Tag = surface;
            surface.Children.Add(element);
            if(!isPrintSurface) Panel.SetZIndex(element, -1);            
        }

        /// <summary>
        /// Draws a two-pixel sunken bevel from Width and Height (dark lines on the top and left,
        /// light lines on the bottom and right), then Picture at its own size, inset past the bevel
        /// when there is one.
        /// </summary>
        protected override void OnRender(DrawingContext dc) {
            base.OnRender(dc);
            int x = 0 , y = 0;
            if (_hasBorder ) {
                Pen lightPen = new Pen(SystemColors.ControlLightBrush, 1 );
                Pen darkDarkPen = new Pen(SystemColors.ControlDarkDarkBrush, 1);
                Pen darkPen = new Pen(SystemColors.ControlDarkBrush, 1);
                Pen lightLightPen = new Pen(SystemColors.ControlLightLightBrush, 1);
                dc.DrawLine(darkDarkPen, new Point(0,0), new Point(0,Height));
                dc.DrawLine(darkDarkPen, new Point(0,0), new Point(Width,0));
                dc.DrawLine(darkPen, new Point(1,1), new Point(1,Height));
                dc.DrawLine(darkPen, new Point(1,1), new Point(Width,1));
                dc.DrawLine(lightLightPen, new Point(Width,0), new Point(Width,Height));
                dc.DrawLine(lightLightPen, new Point(Width,Height), new Point(0,Height));
                dc.DrawLine(lightPen, new Point(Width - 1,1), new Point(Width - 1, Height -1));
                dc.DrawLine(lightPen, new Point(Width - 1,Height -1), new Point(1,Height - 1));
                x = 2;
                y = 2;
            }
            if( _picture != null ) {
                dc.DrawImage(_picture, new Rect(x,y,_picture.Width,_picture.Height));
            }
        }
        
        /// <summary>
        /// The element's existing RenderTransform comes first in the group and the user scale after
        /// it, so local positioning happens in user units before mapping. Without a user scale the
        /// element is left unchanged.
        /// </summary>
        internal void ScaleElement(Panel surface, UIElement element) {
            if(scale != null) {
                var group = new TransformGroup();
                group.Children.Add(element.RenderTransform);
                group.Children.Add(scale.Transform);
                element.RenderTransform = group;
            }
        }

        /// <summary>
        /// The corners must already be in pixels. If x2 is less than x1 (or y2 less than y1), the
        /// width or height is negative, and WPF rejects it when it is set.
        /// </summary>
        private Rectangle CreateRect(double x1, double y1, double x2, double y2, Color color) {
            Rectangle rect = new Rectangle();
            rect.Width = x2 - x1;
            rect.Height = y2 - y1;            
            // Position comes from a TranslateTransform, not Canvas.Left/Top, and in Twips mode it
            // is shifted past the 2-pixel border.
            rect.RenderTransform = new TranslateTransform() { X =  x1 + ScaleModeOffset(CoordBorder), Y = y1 + ScaleModeOffset(CoordBorder) };
            rect.Stroke = new SolidColorBrush(FixColor(color));
            return rect;
        }

        /// <summary>
        /// Only Twips mode gets the border and pixel nudges. Every other mode draws at the mapped
        /// coordinates unchanged.
        /// </summary>
        private double ScaleModeOffset(double offset) {
            if (_scaleMode == WPF.ScaleMode.Twips)
                return offset;
            else
                return 0;
        }

        /// <summary>
        /// Lines carry their own endpoints, so the user transform is applied to the points here
        /// instead of through ScaleElement.
        /// </summary>
        private Line CreateLine(double x1, double y1, double x2, double y2, Color color) {
            x1 = FromTwips(x1);
            y1 = FromTwips(y1);
            x2 = FromTwips(x2);
            y2 = FromTwips(y2);

            var line = new Line();
            line.SnapsToDevicePixels = true;
            var np = this.GetThisTransform().Transform(new Point(x1, y1));
            var np2 = this.GetThisTransform().Transform(new Point(x2, y2));
            // In Twips mode with a border, every endpoint moves by 3 pixels: 2 for the bevel and 1
            // more.
            line.X1 = np.X + ScaleModeOffset(1 + CoordBorder);
            line.Y1 = np.Y + ScaleModeOffset(1 + CoordBorder);
            line.X2 = np2.X + ScaleModeOffset(1 + CoordBorder);
            line.Y2 = np2.Y + ScaleModeOffset(1 + CoordBorder);
            line.Stroke = new SolidColorBrush(FixColor(color));
            line.StrokeThickness = _drawWidth;
            // Dash lengths are multiples of StrokeThickness. Solid and any style not listed keep
            // an empty dash array, which draws a continuous line.
            switch (DrawStyle) {
                case Utils.DrawStyle.Dash:
                    line.StrokeDashArray.Add(4);
                    line.StrokeDashArray.Add(4);
                    break;
                case Utils.DrawStyle.Dot:
                    line.StrokeDashArray.Add(1);
                    line.StrokeDashArray.Add(2);
                    break;
                case Utils.DrawStyle.DotDash:
                    line.StrokeDashArray.Add(5);
                    break;
                case Utils.DrawStyle.DotDashDash:
                    line.StrokeDashArray.Add(5);
                    line.StrokeDashArray.Add(2);
                    break;
                case Utils.DrawStyle.DotDashDashDot:
                    line.StrokeDashArray.Add(5);
                    line.StrokeDashArray.Add(2);
                    line.StrokeDashArray.Add(2);
                    break;
            }
            return line;
        }

        /// <summary>
        /// crect's X and Y are treated as the arc's center and its width and height as the
        /// diameter, which is how the Circle overloads build it. For example, start 0 and stop pi/2
        /// go from (cx+a, cy) to (cx, cy-b).
        /// </summary>
        private Path CreateArc(Rect crect, Color c, double startRadians, double sweepRadians, double ratio) {

            var offset = ScaleModeOffset(1 + CoordBorder);

            crect.Offset(offset, offset);

            var rect = crect;

            double a = rect.Width / 2;
            double b = rect.Height / 2;

            // Negating the angles turns them counterclockwise on screen, where Y grows downward.
            startRadians *= -1;
            sweepRadians *= -1;

            double xs = Math.Cos(startRadians) * a;
            double ys = Math.Sin(startRadians) * b;

            double xe = Math.Cos(sweepRadians) * a;
            double ye = Math.Sin(sweepRadians) * b;

            // A ratio below 1 shrinks the vertical radius and endpoints; above 1 it divides the
            // horizontal ones. For example, ratio 0.5 with radius 40 gives b = 20.
            if (ratio < 1) {

                ys *= ratio;
                ye *= ratio;

                b *= ratio;
            } else if (ratio > 1) {
                xs /= ratio;
                xe /= ratio;
                a /= ratio;
            }

            var size = new Size(a, b);

            Path path = new Path();

            var ls = new List<Point>();
            ls.Add(new Point(rect.X + xs, rect.Y + ys));
            ls.Add(new Point(rect.X + xe, rect.Y + ye));
            // The third point is not read by the figure below; only ls[0] and ls[1] are used.
            ls.Add(new Point(a, b));

            PathFigure pf = new PathFigure();
            PathGeometry pg = new PathGeometry();

            pf.StartPoint = ls[0];
            pf.Segments.Add(new ArcSegment(
                ls[1],
                size,
                0,
                ((startRadians - sweepRadians) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI) > Math.PI,    // the span from start to stop, not the stop angle
                SweepDirection.Counterclockwise,
                true
                ));

            pg.Figures.Add(pf);
            
            path.Data = pg;
            path.Stroke = new SolidColorBrush(FixColor(c));

            return path;
        }

        /// <summary>
        /// The pen moves to the center in caller units before conversion. In User mode the radius
        /// is scaled by the transform's X distance only, so a transform that stretches the two axes
        /// differently still gives a round circle.
        /// </summary>
        private Ellipse CreateCircle(double x, double y, double radius, Color color,double ratio = 1) {
            SetCoordinates(x, y);
            x = FromTwips(x) + ScaleModeOffset(CoordBorder);
            y = FromTwips(y) + ScaleModeOffset(CoordBorder);
            radius = FromTwips(radius);
            if(this._scaleMode == WPF.ScaleMode.User) {
                var np = this.GetThisTransform().Transform(new Point(x, y));
                x = np.X;
                y = np.Y;
                var np2 = this.GetThisTransform().Transform(new Point(radius, radius));
                var np3 = this.GetThisTransform().Transform(new Point(0, 0));
                radius = Math.Abs(np2.X - np3.X);
            }

            Ellipse elp = new Ellipse();
            double manualAdjustX = 0, manualAdjustY = 0;
            // When ratio is not 1, one axis is shrunk and the shape is re-centered with
            // manualAdjust. For example, outside Twips with radius 50 and ratio 0.5, the height is
            // 50, manualAdjustY is -25 and the top is y-25.
            if (ratio != 1) {
                elp.Width = radius * 2 - ScaleModeOffset(1);
                elp.Height = radius * 2 - ScaleModeOffset(1);
                if (ratio < 1) {
                    // In Twips, radius 50 and ratio 0.5 give a height of 99*0.5+2 = 51.5 and
                    // manualAdjustY (51.5-100)/2+0.5 = -23.75, so the ellipse spans y-25.25 to
                    // y+26.25.
                    elp.Height = elp.Height * ratio + ScaleModeOffset(2);
                    manualAdjustY = (elp.Height - (radius * 2)) / 2 + ScaleModeOffset(.5);

                } else {
                    elp.Width = elp.Width / ratio + ScaleModeOffset(2);
                    manualAdjustX = (elp.Width - (radius * 2)) / 2 + ScaleModeOffset(.5);
                }

            } else {
                elp.Width = radius * 2 - ScaleModeOffset(1);
                elp.Height = radius * 2 - ScaleModeOffset(1);
            }

            // Subtracting the radius turns the center into the top-left corner of the ellipse's
            // bounding box.
            elp.RenderTransform = new TranslateTransform() { X = x - radius - manualAdjustX + ScaleModeOffset(1), Y = y - radius - manualAdjustY + ScaleModeOffset(1) };
            elp.Stroke = new SolidColorBrush(FixColor(color));
            if (FillStyle == 0) elp.Fill = new SolidColorBrush(FixColor(FillColor));

            return elp;
        }

        /// <summary>
        /// Clears the GraphicsPanel
        /// </summary>
        public void Cls() {
            // Removes only children that AddToSurface tagged with this panel; Picture and the
            // border stay because OnRender draws them. ToList takes a copy so Children can be
            // changed during the loop.
            SetCoordinates(0, 0);
            foreach (FrameworkElement element in this.Children.OfType<FrameworkElement>().Where(fe => fe.Tag == this).ToList()) {
                this.Children.Remove(element);
            }
        }

        /// <summary>
        /// Maps sx1..sx2 and sy1..sy2 onto the panel. For example, Scale(0,0,100,50) gives
        /// ScaleWidth 100 and ScaleHeight 50.
        /// </summary>
        public void Scale(double sx1, double sy1, double sx2, double sy2) {
            var width = sx2 - sx1;
            var height = sy2 - sy1;
            if (scale == null) {
                scale = new CoordinateScaleTransform(this, sx1, sy1, sx2, sy2);

            } else {
                scale._x1 = sx1;
                scale._y1 = sy1;
                scale._x2 = sx2;
                scale._y2 = sy2;
            }
            scale.ResizeScale();
           
            // The extents must be stored before ScaleMode is assigned, because that assignment
            // runs ScaleChange, which resets the transform from these fields. In the other order
            // the old extents would replace the new bounds.
            _scaleWidth = width;
            _scaleHeight = height;
            _scaleLeft = sx1;
            _scaleTop = sy1;
            ScaleMode = WPF.ScaleMode.User;
        }

         ///<summary>
         ///Produces a full square using all of the passed in coordinates.
         ///</summary>
         ///<param name="x1">The left most part of the square.</param>
         ///<param name="y1">The top most part of the square.</param>
         ///<param name="x2">The right most part of the square.</param>
         ///<param name="y2">The bottom most part of the square.</param>
         ///<param name="color">Fill Color. (0 for Black)</param>
        public void FillRectangle(double x1, double y1, double x2, double y2, int color) {
            // Converts the integer with ToColor and draws through the Color overload.
            FillRectangle(x1,y1,x2,y2,color.ToColor());
        }
        public void FillRectangle(double x1, double y1, double x2, double y2, Color color) {
            // The pen moves to the far corner in caller units.
            SetCoordinates(x2, y2);
            x1 = FromTwips(x1);
            y1 = FromTwips(y1);
            x2 = FromTwips(x2);
            y2 = FromTwips(y2);
            if (_scaleMode == WPF.ScaleMode.User) {
                var np = this.GetThisTransform().Transform(new Point(x1, y1));
                var np2 = this.GetThisTransform().Transform(new Point(x2, y2));
                x1 = np.X;
                y1 = np.Y;
                x2 = np2.X;
                y2 = np2.Y;
            }
            // Adding 1 to the far corner makes x2 and y2 inclusive. For example, 10..20 becomes a
            // width of 11. The fill uses color as given, but the stroke goes through FixColor in
            // CreateRect.
            var rect = CreateRect(x1, y1, x2 + 1, y2 + 1, color);
            rect.Fill = new SolidColorBrush(color);
            AddToSurface(Surface, rect);
        }

        ///<summary>
        ///Produces a rectangle using all of the passed in coordinates, which is otherwise unfilled.
        ///</summary>
        ///<param name="x1">The left most part of the rectangle.</param>
        ///<param name="y1">The top most part of the rectangle.</param>
        ///<param name="x2">The right most part of the rectangle.</param>
        ///<param name="y2">The bottom most part of the rectangle.</param>
        ///<param name="color">Draw Color. (0 for Black)</param>
        public void DrawRectangle(double x1, double y1, double x2, double y2, int color) {
            DrawRectangle(x1,y1,x2,y2,color.ToColor());
        }
        public void DrawRectangle(double x1, double y1, double x2, double y2, Color color) {
            // Same mapping as FillRectangle. The interior is filled only when FillStyle is 0, and
            // then with FillColor.
            SetCoordinates(x2, y2);
            x1 = FromTwips(x1);
            y1 = FromTwips(y1);
            x2 = FromTwips(x2);
            y2 = FromTwips(y2);
            if (_scaleMode == WPF.ScaleMode.User) {
                var np = this.GetThisTransform().Transform(new Point(x1, y1));
                var np2 = this.GetThisTransform().Transform(new Point(x2, y2));
                x1 = np.X;
                y1 = np.Y;
                x2 = np2.X;
                y2 = np2.Y;
            }
            var rect = CreateRect(x1, y1, x2 + 1, y2 + 1, color);
            if (FillStyle == 0) rect.Fill = new SolidColorBrush(FixColor(FillColor));
            AddToSurface(Surface, rect);
        }

        ///<summary>
        ///Draws a Line in the currently selected pen color from the given start point to the given end point.
        ///</summary>
        ///<param name="x1">First point X.</param>
        ///<param name="y1">First point Y.</param>
        ///<param name="x2">Second point X.</param>
        ///<param name="y2">Second point Y.</param>
        public void Line(double x1, double y1, double x2, double y2) {
            // Draws with the current ForeColor.
            Line(x1, y1, x2, y2, ForeColor);
        }

        ///<summary>
        ///Draws a Line in the currently selected pen color from the given start point to the given end point.
        ///</summary>
        ///<param name="x1">First point X.</param>
        ///<param name="y1">First point Y.</param>
        ///<param name="x2">Second point X.</param>
        ///<param name="y2">Second point Y.</param>
        ///<param name="color">Draw Color. (0 for Black)</param>
        public void Line(double x1, double y1, double x2, double y2, int color) {
            Line(x1, y1, x2, y2, color.ToColor());
        }
        public void Line(double x1, double y1, double x2, double y2, Color color) {
            // The pen moves to the end point after the line is added, so a later Print starts
            // there.
            var line = CreateLine(x1, y1, x2, y2, color);
            AddToSurface(Surface, line);
            SetCoordinates(x2, y2);
        }

        ///<summary>
        ///Draws an ellipse in the currently selected pen color from the coordinates provided.
        ///</summary>
        ///<param name="x">center X.</param>
        ///<param name="y">center Y.</param>
        ///<param name="radius">Size from radius to edge (full width of circle).</param>
        ///<param name="c">Draw Color. (0 for Black)</param>
        public void Circle(double x, double y, double radius, Color c) {
           // This exact four-argument overload is chosen over the one with optional parameters, so
           // such a call always draws a full ellipse with ratio 1.
           var elp = CreateCircle(x, y, radius, c);
           AddToSurface(Surface, elp);
        }
        public void Circle(double x, double y, double radius) {
            Circle(x, y, radius, ForeColor);
        }

        ///<summary>
        ///Draws an ellipse in the currently selected pen color from the coordinates provided.
        ///</summary>
        ///<param name="x">center X.</param>
        ///<param name="y">center Y.</param>
        ///<param name="radius">Size from radius to edge (full width of circle).</param>
        ///<param name="c">Draw Color. (0 for Black)</param>
        ///<param name="ratio">Ratio between height and width (0.5f = high score circle)</param>
        public void Circle(double x, double y, double radius, Color c, double ratio) {
            // A five-argument call binds here, not to the arc overload, because the arc overload
            // would need default values for its missing arguments.
            var elp = CreateCircle(x, y, radius, c,ratio);
            AddToSurface(Surface, elp);
        }

        ///<summary>
        ///Draws an arc in the currently selected pen color from the coordinates provided.
        ///</summary>
        ///<param name="x">center X.</param>
        ///<param name="y">center Y.</param>
        ///<param name="radius">Size from radius to edge (full width of circle).</param>
        ///<param name="c">Draw Color. (0 for Black)</param>
        ///<param name="arcstart">Arc Start.</param>
        ///<param name="arcstop">Arc Stop.</param>
        ///<remarks>Ratio between Width/Height are not supported implemented for Arcs.. yet.</remarks>
        public void Circle(double x, double y, double radius, Color c, double arcstart, double arcstop) { // arcstart and arcstop are in radians
            // The center is converted without a border offset, because CreateArc adds that offset
            // itself in Twips mode.
            SetCoordinates(x, y);
            x = FromTwips(x);
            y = FromTwips(y);
            radius = FromTwips(radius);
            if(this._scaleMode == WPF.ScaleMode.User) {
                var np = this.GetThisTransform().Transform(new Point(x, y));
                x = np.X;
                y = np.Y;

                var np2 = this.GetThisTransform().Transform(new Point(radius,radius));
                var np3 = this.GetThisTransform().Transform(new Point(0, 0));
                radius = Math.Abs(np2.X - np3.X);
            }

            // The Rect's X and Y hold the center, not a corner; CreateArc reads them that way.
            var rect = new Rect(x,y, radius * 2, radius * 2);
            var path = CreateArc(rect, c, arcstart, arcstop, 1);
            AddToSurface(Surface, path);
        }

        ///<summary>
        ///Draws an arc in the currently selected pen color from the coordinates provided.
        ///</summary>
        ///<param name="x">center X.</param>
        ///<param name="y">center Y.</param>
        ///<param name="radius">Size from radius to edge (full width of circle).</param>
        ///<param name="c">Draw Color. (0 for Black)</param>
        ///<param name="arcstart">Arc Start.</param>
        ///<param name="arcstop">Arc Stop.</param>
        ///<param name="ratio">Ratio between height and width (0.5f = high score circle)</param>
        ///<remarks>Ratio between Width/Height are not supported implemented for Arcs.. yet.</remarks>
        public void Circle(double x, double y, double radius, Color c, double arcstart = 0, double arcstop = 0, double ratio = 1) { // arcstart and arcstop are in radians
            // Reached with six arguments only when the arc overload above does not apply, or with
            // seven arguments. Its defaults of start 0 and stop 0 give an arc with the same start
            // and end point.
            SetCoordinates(x, y);
            x = FromTwips(x);
            y = FromTwips(y);
            radius = FromTwips(radius);
            if (this._scaleMode == WPF.ScaleMode.User) {
                var np = this.GetThisTransform().Transform(new Point(x, y));
                x = np.X;
                y = np.Y;

                var np2 = this.GetThisTransform().Transform(new Point(radius, radius));
                var np3 = this.GetThisTransform().Transform(new Point(0, 0));
                radius = Math.Abs(np2.X - np3.X);
            }

            // Unlike the other arc overload, this one passes ratio through, so CreateArc can
            // flatten the arc.
            var rect = new Rect(x, y, radius * 2, radius * 2);
            var path = CreateArc(rect, c, arcstart, arcstop, ratio);
            AddToSurface(Surface,path);
        }

        ///<summary>
        ///Draws a single point.
        ///</summary>
        ///<param name="x">Point X.</param>
        ///<param name="y">Point Y.</param>
        ///<param name="c">Draw Color. (0 for Black)</param>
        public void PSet(double x, double y, Color c) {
            // Draws a 1 by 1 filled rectangle whose top-left corner is one pixel right of and
            // below the mapped point, plus the border offset in Twips.
            SetCoordinates(x, y);
            x = FromTwips(x);
            y = FromTwips(y);
            if (this._scaleMode == WPF.ScaleMode.User) {
                var np = this.GetThisTransform().Transform(new Point(x, y));
                x = np.X;
                y = np.Y;
            }
            var rect = CreateRect(x+1,y+1,x+2,y+2,c);
            rect.Fill = new SolidColorBrush(FixColor(c));
            AddToSurface(Surface, rect);
        }
        public void PSet(double x, double y) {
            PSet(x, y, ForeColor);
        }

        ///<summary>
        ///Prints text or numbers to the GraphicsPanel at the current CurrentX and CurrentY position.
        ///</summary>
        ///<param name="s">string to print.</param>
        public void Print(string s) {
            // The text is placed at the raw pen position in pixels, so FromTwips and the user
            // scale are not applied.
            var tb = new TextBlock();
            tb.Text = s;
            var coords = GetCurCoordinates();
            tb.RenderTransform = new TranslateTransform() { X = coords.X, Y = coords.Y };
            tb.Foreground = new SolidColorBrush(FixColor(ForeColor));
            tb.FontFamily = _fontFamily;
            tb.FontSize = _fontSize;
            tb.FontStyle = _fontStyle;
            tb.FontWeight = _fontWeight;
            tb.FontStretch = _fontStretch;
            tb.TextDecorations = TextDecorations;
            AddToSurface(Surface, tb);

            var max = 2000d;
            var maxh = 2000;
            // The block is arranged after it is added to the panel, and its height then moves
            // CurrentY down by one line. CurrentX is not changed.
            tb.Arrange(new Rect(new Size(max,maxh)));
            
            AdvanceCoordinates(0, tb.DesiredSize.Height);
        }

        private double FromTwips(double twips) {
            // For example, 1500 twips becomes 100 pixels. Other modes pass the value through
            // unchanged, so in User mode the transform receives user units.
            if (twipsInputs && _scaleMode == WPF.ScaleMode.Twips) return twips / 15;
            else return twips;
        }
        
        ///<summary>
        ///Prints text or numbers to the GraphicsPanel at the current CurrentX and CurrentY position.
        ///</summary>
        ///<param name="obj">object (ToString will be called on it) to print.</param>
        public void Print(object obj) {
            // A null obj throws here, because ToString is called on it directly.
            Print(obj.ToString());
        }
    }
}
