/*
 * Hosts a Windows Forms file list inside this WPF UserControl through a WindowsFormsHost added to
 * grid1. Path passes through to the inner control, and its SelectedIndexChanged is re-raised with
 * this control as the sender.
 */
using System;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows;
using MigrationSupport;

namespace MigrationSupport.WPF
{
    public partial class FileListBox : UserControl
    {
        private MigrationSupportUI.FileListBox _ctl = null;

        public FileListBox()
        {
            InitializeComponent();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            WindowsFormsHost element = new WindowsFormsHost();//creates the windows forms host object
            element.Child = ctl;//set the child property as the ListBox
            grid1.Children.Add(element);//add it to the grid
        }

        /// <summary>
        /// Creates the inner control on first access and subscribes in the same step, so the
        /// handler is attached exactly once however often ctl is read.
        /// </summary>
        private MigrationSupportUI.FileListBox ctl
        {
            get
            {
                if (_ctl == null) { _ctl = new MigrationSupportUI.FileListBox();
                _ctl.SelectedIndexChanged += new EventHandler(_ctl_SelectedIndexChanged); }
                return _ctl;
            }
        }

        public event EventHandler SelectedIndexChanged;
        private void _ctl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
        }
        public string Path
        {
            get { return ctl.Path; }
            set { ctl.Path = value; }
        }

    }
}
