/*
 * Hosts a Windows Forms directory list inside a WPF user control. The inner control is built on
 * first use and placed in grid1 through a WindowsFormsHost when this control initializes. Its
 * SelectedIndexChanged event is raised again with this wrapper as sender, and Path is passed
 * straight through to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Forms=System.Windows.Forms;
using MigrationSupportUI;

namespace MigrationSupport.WPF
{
    /// <summary>
    /// Interaction logic for DirListBox.xaml
    /// </summary>
    public partial class DirListBox : UserControl
    {
        private MigrationSupportUI.DirListBox _ctl=null;
        public DirListBox()
        {
            InitializeComponent();
        }
        public event EventHandler SelectedIndexChanged;
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            System.Windows.Forms.Integration.WindowsFormsHost host = new System.Windows.Forms.Integration.WindowsFormsHost();
            host.Child = ctl;
            grid1.Children.Add(host);
        }
        /// <summary>
        /// Creating the inner control here attaches the forwarding handler at the same moment, so
        /// it is subscribed exactly once.
        /// </summary>
        private MigrationSupportUI.DirListBox ctl
        {
            get
            {
                if (_ctl == null) { _ctl = new MigrationSupportUI.DirListBox();
                _ctl.SelectedIndexChanged += new EventHandler(_ctl_SelectedIndexChanged); }
                return _ctl;
            }
        }

        private void _ctl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender is replaced by this wrapper, while the event arguments are passed on
            // unchanged.
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
        }
        public string Path
        {
            get { return ctl.Path; }
            set { ctl.Path = value; }
        }
    }
}
