/*
 * Extends the WPF TabControl with Windows Forms–style members for tab count, selected index, tab
 * height, and per-index enabled and visible state. Changing the count adds or removes TabItems at
 * the end. OnSelectionChanged records which item was deselected so PreviousTabIndex can report it.
 */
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
          set { TabCount = value; }
        }
        public List<System.Windows.UIElement> TabPages
        {
            // A new list is built on each call, holding only items that are UIElements, so editing
            // it does not change Items.
            get { return Items.OfType<System.Windows.UIElement>().ToList(); }
        }
        public int TabCount
        {
            get { return Items.Count; }
            // Tabs are trimmed from the end or appended. Each new tab is headed with its index:
            // going from 2 to 4 adds "Tab 2" and "Tab 3".
            set
            {
                while (Items.Count > value) Items.RemoveAt(Items.Count - 1);
                while (Items.Count < value) Items.Add(new System.Windows.Controls.TabItem { Header = "Tab " + Items.Count });
            }
        }
        private int _previousTabIndex = 0;
        public int PreviousTabIndex
        { get { return _previousTabIndex; } }
        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // This stores the index of the item being deselected. If that item has already left
            // Items, IndexOf gives -1. Before the first change the value stays 0.
            if (e.RemovedItems.Count > 0) _previousTabIndex = Items.IndexOf(e.RemovedItems[0]);
            // The index is recorded before the base call raises SelectionChanged, so handlers
            // already see the updated PreviousTabIndex.
            base.OnSelectionChanged(e);
        }
        public TabControl()
        {
            InitializeComponent();
        }

        public int TabHeight
        {
            get 
            {
             // Uses the first TabItem's explicit Height, or its ActualHeight when Height is unset
             // (NaN), truncated to int; with no TabItems the result is 0.
             return (int)Items.OfType<System.Windows.Controls.TabItem>().Select(t => double.IsNaN(t.Height) ? t.ActualHeight : t.Height).FirstOrDefault();
            }
            set
            {
                // Only the TabItems present now are changed; tabs added later keep their default
                // height.
                foreach (var item in Items.OfType<System.Windows.Controls.TabItem>()) item.Height = value;
            }
        }
        public int SelectedIndex
        {
           get{
               // With no selection the base returns -1, but this reports 0, so having no selection
               // looks the same as having the first tab selected.
               if (base.SelectedIndex < 0) return 0;
               int retVal = base.SelectedIndex;
               return retVal;}
            set { base.SelectedIndex = value; }
        }
        public object _Tab()
        { return SelectedIndex; }
        public void Set_TabPagesCount(int NumberOfTabPages)
        {
            TabCount = NumberOfTabPages;
        }

        public bool GetTabEnabled(int tabIndex)
        {
            return ((System.Windows.UIElement)Items[tabIndex]).IsEnabled;
        }

        public bool GetTabVisible(int tabIndex)
        {
            return ((System.Windows.UIElement)Items[tabIndex]).Visibility == System.Windows.Visibility.Visible;
        }

        public void SetTabEnabled(int tabIndex, bool enabled)
        {
            ((System.Windows.UIElement)Items[tabIndex]).IsEnabled = enabled;
        }
        public void set_TabEnabled(int tabIndex, bool enabled)
        { SetTabEnabled(tabIndex, enabled); }
        /// <summary>
        /// This overload switches AllowDrop on the whole control rather than on one tab; any other
        /// enum value leaves it as it is.
        /// </summary>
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

        /// <summary>
        /// Collapsed is used instead of Hidden, so a hidden tab takes up no header space.
        /// </summary>
        public void SetTabVisible(int tabIndex, bool visible)
        {
            ((System.Windows.UIElement)Items[tabIndex]).Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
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
