/*
 * Provides three WinForms ListBox subclasses modelled on VB6's drive, folder and file lists. The
 * drive list is filled once at construction and selects the first drive. The folder and file lists
 * refill whenever Path is set: the full path is stored and the items are sorted child names
 * without their folder.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MigrationSupportUI
{
    /// <summary>The VB6 DriveListBox: the machine's drives; Drive is the selected one.</summary>
    public class DriveListBox : ListBox
    {
        public DriveListBox()
        {
            foreach (var drive in DriveInfo.GetDrives()) Items.Add(drive.Name);
            // Selecting the first entry means Drive is non-null whenever any drive exists; with no
            // drives, Drive returns null.
            if (Items.Count > 0) SelectedIndex = 0;
        }

        public ReadOnlyCollection<string> List
        {
            // Builds a new read-only copy on each call, so later changes to Items do not show in
            // it.
            get { return Items.Cast<string>().ToList().AsReadOnly(); }
        }

        public int ListCount
        {
            get { return Items.Count; }
        }

        public string Drive
        {
            get { return (string)SelectedItem; }
            set
            {
                // Matches without regard to case, and also accepts a drive written without the
                // trailing backslash. Example: "c:" fails the first comparison against "C:\", but
                // "c:" + "\" matches.
                int index = Items.Cast<string>().ToList().FindIndex(d => string.Equals(d, value, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(d, value + "\\", StringComparison.OrdinalIgnoreCase));    // "c:" names the drive "C:\"
                // An unknown drive throws and leaves the current selection unchanged.
                if (index < 0) throw new IOException("Device unavailable: " + value);
                SelectedIndex = index;
            }
        }
    }

    /// <summary>The VB6 DirListBox: the folders inside Path.</summary>
    public class DirListBox : ListBox
    {
        private string _path = "";

        public string Path
        {
            get { return _path; }
            set
            {
                // GetFullPath resolves relative paths against the current directory, so the getter
                // always returns an absolute path.
                _path = System.IO.Path.GetFullPath(value);
                Items.Clear();
                // Sorting uses the full paths with the default string comparison, and only the
                // final names are listed. If the folder does not exist, _path is already set and
                // Items already cleared when the lookup throws.
                foreach (var folder in Directory.GetDirectories(_path).OrderBy(d => d)) Items.Add(System.IO.Path.GetFileName(folder));
            }
        }
    }

    /// <summary>The VB6 FileListBox: the files inside Path.</summary>
    public class FileListBox : ListBox
    {
        private string _path = "";

        public string Path
        {
            get { return _path; }
            set
            {
                _path = System.IO.Path.GetFullPath(value);
                Items.Clear();
                // Files are listed the same way as folders in DirListBox.
                foreach (var file in Directory.GetFiles(_path).OrderBy(f => f)) Items.Add(System.IO.Path.GetFileName(file));
            }
        }
    }
}
