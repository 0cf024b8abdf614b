/*
 * Maps a chosen coordinate rectangle onto a WPF panel's actual size by building a
 * translate-then-scale TransformGroup. The constructor stores the corners, subscribes to the
 * panel's SizeChanged and builds the first group. Each resize then rebuilds the group from the
 * current ActualWidth and ActualHeight.
 */
using SW = System.Windows;
using Swm = System.Windows.Media;
using Swc = System.Windows.Controls;

namespace MigrationSupport.WPF
{
    public class CoordinateScaleTransform
    {
        private Swc.Panel parent;
        /// <summary>
        /// Corners of the logical rectangle: (x1, y1) maps to the panel's top-left and (x2, y2) to
        /// its bottom-right.
        /// </summary>
        internal double _x1, _y1, _x2, _y2;
        private Swm.TransformGroup _transform;

        public CoordinateScaleTransform(Swc.Panel panel, double x1, double y1, double x2, double y2)
        {
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
            parent = panel;
            parent.SizeChanged += panel_SizeChanged;
            ResizeScale();
        }

        /// <summary>
        /// Each resize replaces the group with a new object, so a reference read earlier keeps the
        /// old mapping.
        /// </summary>
        public Swm.TransformGroup Transform
        {
            get { return _transform; }
        }

        private void panel_SizeChanged(object sender, SW.SizeChangedEventArgs e)
        {
            ResizeScale();
        }

        public void ResizeScale()
        {
            Swm.TransformGroup group = new Swm.TransformGroup();
            Swm.ScaleTransform scale = new Swm.ScaleTransform();
            Swm.TranslateTransform translation = new Swm.TranslateTransform();

            double w = _x2 - _x1;
            double h = _y2 - _y1;
            // With x1=10, x2=110 on a 400-wide panel, scalex is 4; before layout ActualWidth is 0,
            // so the scale is 0.
            double scalex = parent.ActualWidth / w;
            double scaley = parent.ActualHeight / h;

            scale = new Swm.ScaleTransform(scalex, scaley);
            translation = new Swm.TranslateTransform(-_x1, -_y1);

            // Translation goes first because group children apply in order: x=60 shifts to 50,
            // then scales to 200.
            group.Children.Add(translation);
            group.Children.Add(scale);

            _transform = group;
        }
    }
}
