/*
 * Checks the VB-style form and control classes on real WinForms objects, with no database: loading
 * and closing, MDI colouring, ListView sorting, MonitoredForm's before and after events, label
 * transparency and the folder list boxes. LoadingForm counts Load calls and records each close
 * reason for the assertions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MigrationSupportUI;
using Xunit;
using VbForm = MigrationSupportUI.Form;

namespace FMStocks.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Nothing here subscribes Form_Load; the tests expect the base form to run it once when
        /// the form is shown.
        /// </summary>
        private class LoadingForm : VbForm
        {
            public int Loads;
            public MigrationSupport.Utils.CloseReason Reason;

            public LoadingForm()
            {
                InitForm();
                // The reason is recorded on every close so the tests can compare how each kind of
                // close was reported.
                FormClosing += (sender, e) => Reason = e.GetReason(sender);
            }

            private void Form_Load(object sender, EventArgs e)
            {
                Loads++;
            }

            // What Mono's X11 driver delivers when the window manager's close button is pressed.
            public void CloseFromTheWindowManager()
            {
                var message = Message.Create(Handle, 0x0010, IntPtr.Zero, IntPtr.Zero);
                // Calling WndProc directly hands the message to the form as if it had come from
                // the message loop.
                WndProc(ref message);
            }
        }

        [Fact]
        public void AFormLoadsWhenShownAndClosesByCodeOrByTheUser()
        {
            var byCode = new LoadingForm();
            byCode.Show();
            // DoEvents processes the messages queued by Show before the load count is checked.
            Application.DoEvents();
            Assert.Equal(1, byCode.Loads);
            byCode.Close();
            Assert.False(byCode.Visible);
            // Closing by code and closing from the window manager are both expected to report
            // UserClosing and to hide the form.
            Assert.Equal(MigrationSupport.Utils.CloseReason.UserClosing, byCode.Reason);

            var byUser = new LoadingForm();
            byUser.Show();
            Application.DoEvents();
            byUser.CloseFromTheWindowManager();
            Application.DoEvents();
            Assert.Equal(MigrationSupport.Utils.CloseReason.UserClosing, byUser.Reason);
            Assert.False(byUser.Visible);

            var main = new LoadingForm { IsDefInstance = true };
            // The Shown handler closes the default-instance form so that Run, started on it, comes
            // back to the test.
            main.Shown += (sender, e) => main.Close();
            main.Run();
            Assert.Equal(MigrationSupport.Utils.CloseReason.UserClosing, main.Reason);
        }

        [Fact]
        public void AnMdiFormHoldsItsChildAndColoursItsClientArea()
        {
            using (var mdi = new MDIForm { IsMdiContainer = true })
            {
                var child = new LoadingForm { MdiParent = mdi };
                mdi.Show();
                child.Show();
                Application.DoEvents();
                Assert.Contains(child, mdi.MdiChildren);
                Assert.Equal(1, child.Loads);

                // The MDI client is a separate child control covering the client area, so the
                // colour has to reach it as well as the form.
                mdi.BackColor = Color.DarkBlue;
                Assert.Equal(Color.DarkBlue, mdi.BackColor);
                Assert.Equal(Color.DarkBlue, mdi.Controls.OfType<MdiClient>().Single().BackColor);
            }
        }

        [Fact]
        public void ListViewSorterSortsByEachColumnBothWays()
        {
            var form = new System.Windows.Forms.Form();
            var list = new ListView { View = View.Details };
            form.Controls.Add(list);
            form.Show();
            list.Columns.Add("Name");
            list.Columns.Add("City");
            list.Items.Add(new ListViewItem(new[] { "b", "Oslo" }));
            list.Items.Add(new ListViewItem(new[] { "c", "Bern" }));
            list.Items.Add(new ListViewItem(new[] { "a", "Rome" }));

            Func<int, string[]> column = c => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[c].Text).ToArray();
            // Column 0 compares the item text and column 1 the City subitem, in either direction.
            list.ListViewItemSorter = new ListViewSorter(SortOrder.Ascending, 0);
            list.Sort();
            Assert.Equal(new[] { "a", "b", "c" }, column(0));
            list.ListViewItemSorter = new ListViewSorter(SortOrder.Descending, 1);
            list.Sort();
            Assert.Equal(new[] { "Rome", "Oslo", "Bern" }, column(1));
            list.ListViewItemSorter = new ListViewSorter(SortOrder.Ascending, 1);
            list.Sort();
            Assert.Equal(new[] { "Bern", "Oslo", "Rome" }, column(1));
            // Column 2 does not exist in this two-column list; the expected c, b, a is a
            // descending sort on the item text.
            list.ListViewItemSorter = new ListViewSorter(SortOrder.Descending, 2);
            list.Sort();
            Assert.Equal(new[] { "c", "b", "a" }, column(0));
            form.Close();
        }

        [Fact]
        public void AMonitoredFormReportsPropertySetsAndMethodCalls()
        {
            using (var form = new MonitoredForm())
            {
                var before = new System.Collections.Generic.List<string>();
                var after = new System.Collections.Generic.List<string>();
                form.BeforeBaseTouched += (s, e) => before.Add(e.ToString());
                form.AfterBaseTouched += (s, e) => after.Add(e.ToString());

                form.AccessibleDescription = "described";
                form.BringToFront();

                // Each touch yields one entry, and the after event sees the same entries in the
                // same order as the before event.
                Assert.Equal(new[] { "Property AccessibleDescription set", "Method BringToFront " }, before);
                Assert.Equal(before, after);
            }
        }

        [Fact]
        public void ATransparentLabelLeavesWhatIsBehindItVisible()
        {
            // The label is drawn over a red bitmap, and the pixel at (55, 2) is sampled. That
            // point lies right of where the short text can reach, so it shows only what the label
            // painted as background.
            Func<Label, Color> paintedOverRed = label =>
            {
                label.Size = new Size(60, 20);
                using (var bitmap = new Bitmap(60, 20))
                {
                    using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.Red);
                    label.DrawToBitmap(bitmap, new Rectangle(0, 0, 60, 20));
                    return bitmap.GetPixel(55, 2);
                }
            };

            // The transparent label leaves the red showing, while an ordinary label with a white
            // background covers it.
            Assert.Equal(Color.Red.ToArgb(), paintedOverRed(new TransparentLabel { Text = "x" }).ToArgb());
            Assert.Equal(Color.White.ToArgb(), paintedOverRed(new Label { Text = "x", BackColor = Color.White }).ToArgb());
        }

        [Fact]
        public void FolderListBoxesListAFolderAndReportSelection()
        {
            var folder = Path.Combine(Path.GetTempPath(), "listboxes-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "alpha"));
            Directory.CreateDirectory(Path.Combine(folder, "beta"));
            File.WriteAllText(Path.Combine(folder, "one.txt"), "1");
            File.WriteAllText(Path.Combine(folder, "two.txt"), "2");
            try
            {
                var dirs = new DirListBox { Path = folder };
                var files = new FileListBox { Path = folder };
                // Both boxes list bare names in sorted order: subfolders in one, files in the
                // other.
                Assert.Equal(new[] { "alpha", "beta" }, dirs.Items.Cast<string>());
                Assert.Equal(new[] { "one.txt", "two.txt" }, files.Items.Cast<string>());

                int changes = 0;
                dirs.SelectedIndexChanged += (s, e) => changes++;
                // Setting SelectedIndex in code raises SelectedIndexChanged once.
                dirs.SelectedIndex = 1;
                Assert.Equal(1, changes);

                var drives = new DriveListBox();
                // The drive list includes the root folder "/", and setting an unknown drive throws
                // IOException.
                Assert.Contains("/", drives.List);
                drives.Drive = "/";
                Assert.Equal("/", drives.Drive);
                Assert.Throws<IOException>(() => drives.Drive = "no-such-drive");
                // A drive added by hand is matched ignoring case and the trailing separator, and
                // Drive then returns the listed form.
                drives.Items.Add("C:\\");
                drives.Drive = "c:";
                Assert.Equal("C:\\", drives.Drive);
            }
            finally
            {
                // The recursive delete removes the temporary folder even when an assertion failed.
                Directory.Delete(folder, true);
            }
        }
    }
}
