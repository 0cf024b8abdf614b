using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace MigrationSupport.WPF
{
    public class TabControl : System.Windows.Controls.TabControl
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private List<TabPage> _internalTabPageCollection = null;
        #region Properties
        [
        Browsable(true),
        Category("Appearance"),
        Description("If true, the first character preceded by an ampersand (&) will be used as the tab's mnemonic key."),
        DefaultValue(true)
        ]
        public bool UseMnemonic
        {
            get{return _useMnemonic;}
            set { _useMnemonic=value;}
        }
        #endregion
        private TabPage previousTab = null;
        private System.ComponentModel.IContainer components = null;
        private bool _useMnemonic = true;
        private List<TabPage> InternalTabPageCollection
        {
            get {return _internalTabPageCollection;}
        }

        public int TabPagesCount
        {
          get { return TabCount; }
          set { }
        }
        public List<System.Windows.UIElement> TabPages
        {
            get { return Items.OfType<System.Windows.UIElement>().ToList(); }
        }
        public int TabCount
        {
            get { return Items.Count; }
            set {}
        }
        public int PreviousTabIndex
        { get { return 0; } }
        public TabControl()
        {
            InitializeComponent();
        }

        public int TabHeight
        {
            get 
            {
             return 0;   
            }
            set
            {
            }
        }
        public int SelectedIndex
        {
           get{
               if (base.SelectedIndex < 0) return 0;
               int retVal = base.SelectedIndex;
               return retVal;}
            set { base.SelectedIndex = value; }
        }
        public object _Tab()
        { return SelectedIndex; }
        public void Set_TabPagesCount(int NumberOfTabPages)
        {
        }

        public bool GetTabEnabled(int tabIndex)
        {
            return ((System.Windows.UIElement)Items[tabIndex]).IsEnabled;
        }

        public bool GetTabVisible(int tabIndex)
        {
            return false;
        }

        public void SetTabEnabled(int tabIndex, bool enabled)
        {
            ((System.Windows.UIElement)Items[tabIndex]).IsEnabled = enabled;
        }
        public void set_TabEnabled(int tabIndex, bool enabled)
        { SetTabEnabled(tabIndex, enabled); }
        public void SetTabEnabled(int tabIndex, OLEDropConstants OLEDropConstant)
        {
            switch ((OLEDropConstants) OLEDropConstant)
            {
                case (OLEDropConstants.ssOLEDropManual):
                    AllowDrop = true;
                    break;
                case (OLEDropConstants.ssOLEDropNone):
            AllowDrop= false ;
					break;
				}
        }

        public void SetTabVisible(int tabIndex, bool visible)
        {
            if (true == visible)
            {
                return;
            }
        }

        private bool CanProcessMnemonic()
        {

            //Check to see if the control is both enabled and visible.
            bool retVal = (IsEnabled && IsVisible);


            //Return result
            return retVal;
        }
        public enum OLEDropConstants
        {
            ssOLEDropNone,
            ssOLEDropManual
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
