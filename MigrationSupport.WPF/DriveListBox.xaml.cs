/*
 * Hosts a Windows Forms drive list inside a WPF user control. When this control initializes, the
 * inner control is placed in grid1 through a WindowsFormsHost. Its selection changes are raised
 * again with this wrapper as sender. Drive, List and ListCount read from the inner control or pass
 * values to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MigrationSupportUI;

namespace MigrationSupport.WPF
{
    /// <summary>
    /// Interaction logic for DriveListBox.xaml
    /// </summary>
    public partial class DriveListBox : UserControl
    {
        private MigrationSupportUI.DriveListBox _ctl = null;

        public DriveListBox()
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
        /// The inner control is created on first access, and the forwarding handler is attached
        /// only at that point, so a single instance with one subscription backs every member.
        /// </summary>
        private MigrationSupportUI.DriveListBox ctl
        {
            get
            {
                if (_ctl == null) { _ctl = new MigrationSupportUI.DriveListBox();
                _ctl.SelectedIndexChanged += new EventHandler(_ctl_SelectedIndexChanged);
                }
                return _ctl;
            }
        }

        private void _ctl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
        }
        /// <summary>
        /// This reads the field rather than ctl, so it needs the inner control to exist already, as
        /// it does once UserControl_Initialized has run.
        /// </summary>
        public ReadOnlyCollection<string> List
        {
           get { return _ctl.List; }
        }
        /// <summary>
        /// Like List, this reads the field directly and relies on initialization having created the
        /// inner control.
        /// </summary>
        public int ListCount
        {
            get { return _ctl.ListCount; }
        }
        public string Drive
        {
            get { return ctl.Drive; }
            set { ctl.Drive = value; }
        }
    }
}
