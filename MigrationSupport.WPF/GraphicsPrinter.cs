/*
 * Collects drawing on a single shared GraphicsPanel sized to the printable area and turns it into
 * printed pages. NewPage moves every element drawn so far onto a new page-sized GraphicsPanel and
 * appends it to _pages. EndDoc closes the last page if needed, sends all pages to the printer
 * through a PanelPaginator, and then resets the page list and counter. Preview loads a window from
 * inline XAML and shows the given visuals in a DocumentViewer, one FixedPage per visual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Controls;
using System.Xml;
using System.IO;
using System.Windows.Markup;
using Paths =System.Windows.Shapes.Path;

namespace MigrationSupport.WPF
{
    public class GraphicsPrinter : GraphicsPanel
    {
        /// <summary>
        /// The one shared instance; the static constructor creates it and Printer returns it.
        /// </summary>
        private static GraphicsPrinter _printer = null;
        private List<FontFamily> _fonts = null;
        /// <summary>
        /// _page starts at 1, goes up by one in each NewPage, and EndDoc sets it back to 1.
        /// _orientation is only stored and returned through Orientation.
        /// </summary>
        private int _page = 1, _orientation=1;
        private List<GraphicsPanel> _pages = new List<GraphicsPanel>();
        internal GraphicsPrinter()
            : base(true)
        {
            _fonts = new List<FontFamily>(System.Windows.Media.Fonts.SystemFontFamilies);
        }
        /// <summary>
        /// The drawing surface takes the printable width and height of a new PrintDialog, so what
        /// is drawn lines up with the page size used in NewPage.
        /// </summary>
        static GraphicsPrinter()
        {
            _printer = new GraphicsPrinter();
            var diag = new PrintDialog();
            _printer.Width = diag.PrintableAreaWidth;
            _printer.Height = diag.PrintableAreaHeight;
        }
        public static GraphicsPrinter Printer
        {
            get { return _printer; }
        }
        public int FontCount
        { get { return _fonts.Count;}}
        public List<FontFamily> Fonts { get { return _fonts; } }
        public short Orientation
        {
            get {return (short)_orientation; }
            set { _orientation = value; }
        }
        public int Page
        { get { return _page; } }
        private PrintDialog getDiag()
        {
            return new PrintDialog();
        }
        public void NewPage()
        {
            // The drawing position goes back to the top-left, so the next page starts fresh.
            CurrentX = 0;
            CurrentY = 0;
            var gp = new GraphicsPanel(true);
            _pages.Add(gp);
            var diag = getDiag();
            gp.Width = diag.PrintableAreaWidth;
            gp.Height = diag.PrintableAreaHeight;
            // The children are copied out and removed first. An element can have only one visual
            // parent, and the collection can't change while it is being enumerated.
            List<UIElement> list = new List<UIElement>();
            foreach (UIElement v in Children)
                list.Add(v);
            Children.Clear();
            foreach (var v in list)
            {
                gp.Children.Add(v);
            }
            // Arranging at the full printable size lays the page out even though it is never shown
            // on screen.
            gp.Arrange(new Rect(0, 0, diag.PrintableAreaWidth, diag.PrintableAreaHeight));
            _page++;
        }
        public void EndDoc()
        {
            // When no page has been made yet, this also produces a single empty page, so the
            // document always has at least one page.
            if (Children.Count > 0 || _pages.Count == 0) NewPage();    // not after a NewPage that ended the last page
            DocumentPaginator p = new PanelPaginator(_pages);
            var diag = getDiag();
            diag.PrintDocument(p, "WPF Document");
            // Clearing the list and counter leaves the shared printer ready for the next document.
            _pages.Clear();
            _page = 1;
        }
        internal FixedDocument GetDocument(IEnumerable<System.Windows.Media.Visual> visuals)
        {
            FixedDocument doc = new FixedDocument();
            foreach(var v in visuals)
            {
                PageContent item = new PageContent();
                FixedPage container = new System.Windows.Documents.FixedPage();

                container.Children.Add(v as System.Windows.UIElement);
                item.Child = container;
                doc.Pages.Add(item);
            }
            return doc;
        }
        internal void Preview(string title, IEnumerable<System.Windows.Media.Visual> visuals)
        {
            string xaml = @"<Window
                xmlns                 ='http://schemas.microsoft.com/netfx/2007/xaml/presentation'
                xmlns:x               ='http://schemas.microsoft.com/winfx/2006/xaml'
                Title                 ='Print Preview - @@TITLE'
                Height                ='800'
                Width                 ='600'
                WindowStartupLocation ='CenterOwner'>
                <DocumentViewer Name='_viewer'/>
                </Window>";
            // The title is escaped before it replaces @@TITLE, so characters such as < or & in it
            // can't break the XAML.
            using (XmlReader reader = new XmlTextReader(new StringReader(xaml.Replace("@@TITLE", System.Security.SecurityElement.Escape(title)))))
            {
                Window window = XamlReader.Load(reader) as Window;
                // The viewer is found by the Name given in the XAML string.
                var viewer=LogicalTreeHelper.FindLogicalNode(window, "_viewer") as DocumentViewer;
                viewer.Document = GetDocument(visuals);
                // ShowDialog blocks until the preview window is closed.
                window.ShowDialog();
            }
        }
    }
    /// <summary>
    /// Presents a fixed list of visuals as document pages, in list order; the list is copied when
    /// the paginator is built.
    /// </summary>
    internal class PanelPaginator : DocumentPaginator
    {
        private List<System.Windows.Media.Visual> visuals = null;
        internal PanelPaginator(params System.Windows.Media.Visual[] pages)
        {
            visuals = new List<System.Windows.Media.Visual>(pages);
        }
        internal PanelPaginator(IEnumerable<System.Windows.Media.Visual>pages)
        {
            visuals = new List<System.Windows.Media.Visual>(pages);
        }
        public override DocumentPage GetPage(int pageNumber)
        {
            // pageNumber is a zero-based index into the list.
            return new DocumentPage(visuals[pageNumber]);
        }
        public override bool IsPageCountValid
        {
            // Every page is known when the paginator is built, so the count is final right away.
            get { return true; }
        }
        public override int PageCount
        {
            get { return visuals.Count; }
        }
        public override System.Windows.Size PageSize
        {
            // The size comes from the content bounds of the first page, so this getter needs at
            // least one page.
            get { return VisualTreeHelper.GetContentBounds(visuals.First()).Size; }
            set {
                // Only pages that are GraphicsPanel are resized; other visuals keep their size.
                foreach (var v in visuals) { if (v is GraphicsPanel) { var gp = v as GraphicsPanel; gp.Width = value.Width; gp.Height = value.Height; } }
            }
        }
        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }
    }
}
