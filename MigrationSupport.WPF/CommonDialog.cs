/*
 * Wraps the Windows Forms open, save, font, color and print dialogs behind one object. Its
 * settable properties carry state into the dialogs, and its Show methods copy the user's choice
 * back out. File settings are pushed into both the open and save dialogs when they are set. Font
 * and color values live in private fields and are converted between WPF and System.Drawing types.
 * ShowOpen, ShowSave, ShowColor, ShowFont and ShowPrinter all run their dialog modally through
 * HasSuccess, which returns false or throws on cancel depending on CancelError.
 */
using System;
using SW = System.Windows;
using Swm = System.Windows.Media;
using Swc = System.Windows.Controls;
using Sd = System.Drawing;
using Sdi = System.Drawing.Imaging;
using Sdt = System.Drawing.Text;
using WF = System.Windows.Forms;

namespace MigrationSupport.WPF
{
    public class CommonDialog
    {
        /// <summary>
        /// One instance of each dialog lives as long as this object, so settings and last
        /// selections carry over between Show calls.
        /// </summary>
        WF.OpenFileDialog openDiag = new WF.OpenFileDialog();
        WF.SaveFileDialog saveDiag = new WF.SaveFileDialog();
        WF.FontDialog fontDiag = new WF.FontDialog();
        WF.ColorDialog colorDiag = new WF.ColorDialog();
        WF.PrintDialog printDiag = new WF.PrintDialog();

        private string _fileName = "";
        private Swm.Color _color;
        private string _filter = "";
        private string _defaultExt = "";
        private int _maxFileSize = -1;
        private int _filterIndex = 0;
        private int _flags;
        private string _fileTitle = "";
        private bool _cancelError;

        private string _fontName = "Arial";    // the default font below
        private double _fontSize = 8;    // the size of the default font below
        /// <summary>
        /// Only the FontFamily property reads this; ShowFont starts from the separate name, size
        /// and style fields through MyFont and overwrites this on success.
        /// </summary>
        private Sd.Font _font = new Sd.Font("Arial", 8);
        private bool _fontBold;
        private bool _fontUnderline;
        private bool _fontStrikeout;
        private bool _fontItalic;

        private string _helpFile;
        private short _helpCommand;
        private string _helpKey;

        public string FileName
        {
            get { return (_fileName); }
            set
            {
                // Setting the name seeds both file dialogs, so the next ShowOpen or ShowSave
                // starts from it.
                openDiag.FileName = value;
                saveDiag.FileName = value;
                _fileName = value;
            }
        }

        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                openDiag.Filter = value;
                saveDiag.Filter = value;
                _filter = value;
            }
        }

        public string DefaultExt
        {
            get
            {
                return _defaultExt;
            }
            set
            {
                openDiag.DefaultExt = value;
                saveDiag.DefaultExt = value;
                _defaultExt = value;
            }
        }

        /// <summary>
        /// Stored as int but exposed as short; the value goes straight to both dialogs, whose
        /// filter indices start at 1.
        /// </summary>
        public short FilterIndex
        {
            get
            {
                return (short)_filterIndex;
            }
            set
            {
                openDiag.FilterIndex = value;
                saveDiag.FilterIndex = value;
                _filterIndex = value;
            }
        }

        public string FileTitle
        {
            get
            {
                return _fileTitle;
            }
            set
            {
                // Setting this sets the dialogs' window caption, but after a successful ShowOpen
                // or ShowSave the getter returns the chosen file's name without its folder, e.g.
                // C:\data\report.txt gives report.txt.
                openDiag.Title = value;
                saveDiag.Title = value;
                _fileTitle = value;
            }
        }

        public Swm.Color Color
        {
            // Until set or until ShowColor succeeds, this returns the default Color, with all four
            // channels zero.
            get
            {
                return _color;
            }
            set
            {
                // Channels are copied one by one into the System.Drawing color the dialog opens
                // with.
                colorDiag.Color = System.Drawing.Color.FromArgb(value.A, value.R, value.G, value.B);
                _color = value;
            }
        }

        public int Flags
        {
            get
            {
                return _flags;
            }
            set
            {
                _flags = value;
            }
        }

        /// <summary>
        /// Works only through _font: the getter wraps its family name in a WPF FontFamily, and the
        /// setter rebuilds _font with the same size and style while also updating the name MyFont
        /// uses.
        /// </summary>
        public Swm.FontFamily FontFamily
        {
            get
            {
                return new Swm.FontFamily(_font.FontFamily.Name);
            }
            set
            {
                _font = new Sd.Font(value.Source, _font.Size, _font.Style);
                _fontName = value.Source;
            }
        }

        /// <summary>
        /// Builds the font ShowFont opens with by OR-ing one style bit per flag, e.g. bold and
        /// italic set gives Bold|Italic at the stored name and size.
        /// </summary>
        private Sd.Font MyFont
        {
            get
            {
                Sd.FontStyle style = Sd.FontStyle.Regular;
                if (_fontBold) style |= Sd.FontStyle.Bold;
                if (_fontItalic) style |= Sd.FontStyle.Italic;
                if (_fontUnderline) style |= Sd.FontStyle.Underline;
                if (_fontStrikeout) style |= Sd.FontStyle.Strikeout;
                return new Sd.Font(_fontName, (float)_fontSize, style);
            }
        }

        /// <summary>
        /// These font setters only change fields; they take effect the next time ShowFont builds
        /// MyFont.
        /// </summary>
        public string FontName
        {
            get
            {
                return _fontName;
            }
            set
            {
                _fontName = value;
            }
        }

        public bool FontBold
        {
            get
            {
                return _fontBold;
            }
            set
            {
                _fontBold = value;
            }
        }

        public bool FontItalic
        {
            get
            {
                return _fontItalic;
            }
            set
            {
                _fontItalic = value;
            }
        }

        public bool FontStrikeThru
        {
            get
            {
                return _fontStrikeout;
            }
            set
            {
                _fontStrikeout = value;
            }
        }

        public bool FontUnderLine
        {
            get
            {
                return _fontUnderline;
            }
            set
            {
                _fontUnderline = value;
            }
        }

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }

        /// <summary>
        /// When true, a cancelled dialog throws instead of returning quietly; see HasSuccess.
        /// </summary>
        public bool CancelError
        {
            get
            {
                return _cancelError;
            }
            set
            {
                _cancelError = value;
            }
        }

        public string HelpFile
        {
            get
            {
                return _helpFile;
            }
            set
            {
                _helpFile = value;
            }
        }

        public short HelpCommand
        {
            get
            {
                return _helpCommand;
            }
            set
            {
                _helpCommand = value;
            }
        }

        public string HelpKey
        {
            get
            {
                return _helpKey;
            }
            set
            {
                _helpKey = value;
            }
        }

        public PrinterOrientationConstants Orientation
        {
            get;
            set;
        }

        /// <summary>
        /// Shows the dialog modally and treats only OK as success; any other result either throws
        /// an exception carrying the cdlCancel code, when CancelError is set, or returns false.
        /// </summary>
        private bool HasSuccess(WF.CommonDialog dialog)
        {
            WF.DialogResult result = dialog.ShowDialog();
            if (result == WF.DialogResult.OK) return true;
            else
            {
                if (_cancelError) throw MigrationSupport.ExceptionUtils.VbMakeException(new System.Exception("User cancelled common dialog"), (int)ErrorConstants.cdlCancel);
                return false;
            }
        }

        public void ShowOpen()
        {
            // A cancel leaves FileName and FileTitle as they were.
            if (HasSuccess(openDiag))
            {
                _fileName = openDiag.FileName;
                _fileTitle = System.IO.Path.GetFileName(_fileName);
            }
            else
            {
            }
        }

        public void ShowSave()
        {
            if (HasSuccess(saveDiag))
            {
                _fileName = saveDiag.FileName;
                _fileTitle = System.IO.Path.GetFileName(_fileName);
            }
            else
            {
                // Unlike ShowOpen, a cancelled save clears the stored name, although the save
                // dialog itself keeps its last FileName.
                _fileName = "";
            }
        }

        public void ShowColor()
        {
            if (HasSuccess(colorDiag))
            {
                // Channels are copied back into a WPF color; only a successful dialog changes
                // Color.
                _color = Swm.Color.FromArgb(colorDiag.Color.A, colorDiag.Color.R, colorDiag.Color.G, colorDiag.Color.B);
            }
            else
            {
            }
        }

        public void ShowFont()
        {
            // The dialog opens on the font built from the separate fields, and on success each
            // field is refreshed from the chosen font so later reads and the next ShowFont agree
            // with it.
            fontDiag.Font = MyFont;
            if (HasSuccess(fontDiag))
            {
                _font = fontDiag.Font;
                _fontName = _font.Name;
                _fontSize = _font.Size;
                _fontBold = _font.Bold;
                _fontItalic = _font.Italic;
                _fontUnderline = _font.Underline;
                _fontStrikeout = _font.Strikeout;
            }
            else
            {
            }
        }

        public void ShowHelp()
        {
            // Opens HelpFile with the active Windows Forms form as parent and bypasses HasSuccess,
            // so CancelError does not apply here.
            WF.Help.ShowHelp(WF.Form.ActiveForm, _helpFile);
        }

        public void ShowPrinter()
        {
            // Orientation is pushed into the default page settings before showing; nothing is read
            // back on success, so choices made in the dialog stay only in printDiag's settings.
            printDiag.PrinterSettings.DefaultPageSettings.Landscape = Orientation == PrinterOrientationConstants.cdlLandscape;
            if (HasSuccess(printDiag))
            {
            }
            else
            {
            }
        }
    }
}
