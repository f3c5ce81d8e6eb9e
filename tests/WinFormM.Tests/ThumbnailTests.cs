/*
 * Each test builds a fresh main window, opens the thumbnail child through its File menu handler
 * and then drives that child's own handlers. A folder is opened through the folder dialog, which
 * starts at the path kept in the registry. The status line is polled until every file is counted,
 * and then the shown thumbnails or the images gathered from the selection are checked. Two pieces
 * of state are shared between tests: the static include-subfolder switch and the registry
 * FolderPath value. Dispose resets both and deletes the temporary folder with everything written
 * into it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// The thumbnail window (issue 12), tried behind the licence check (BehindTheCheck): File > Thumbnails
    /// and the window's menu handlers, and the folder dialog confirmed as the user confirms it.
    /// </summary>
    public class ThumbnailTests : IDisposable
    {
        private readonly string m_dir = NewFolder("ThumbnailTests");
        private readonly MdiParent m_main;
        private readonly MdiChild2 m_thumbs;

        public ThumbnailTests()
        {
            // The sub folder exists before any test runs, so a test can write pictures into it
            // directly.
            Directory.CreateDirectory(Path.Combine(m_dir, "sub"));
            // The language is set before the window is built, so the status line uses the English
            // wording that AllCounted parses.
            English();
            m_main = NewMainWindow();
            m_main.Show();
            // The window is shown first, so the thumbnail child opened by the menu handler becomes
            // its active MDI child, which the cast below takes.
            Click(m_main, "menuThumbnails_Click");
            m_thumbs = (MdiChild2)m_main.ActiveMdiChild;
        }

        public void Dispose()
        {
            // The switch is a static field, so it would carry over into the next test if it were
            // not reset here.
            IncludeSubFolder(false);
            DeleteValues(m_main.getRegistryKey, "FolderPath");
            Close(m_main);
            Directory.Delete(m_dir, true);
        }

        private static void IncludeSubFolder(bool bInclude)
        {
            // The field is reached by reflection on a type from the Options assembly; a null
            // target works because the field is static.
            typeof(Options.Options).Assembly.GetType("Options.OptionsThumbs").GetField("m_bIncludeSubFolder").SetValue(null, bInclude);
        }

        private void Picture(string strName, int nWidth, int nHeight, ImageFormat format)
        {
            BehindTheCheck.Picture(Path.Combine(m_dir, strName), nWidth, nHeight, Color.Empty, format);
        }

        private object Call(string strMethod, params object[] args)
        {
            return BehindTheCheck.Call(m_thumbs, strMethod, args);
        }

        private string Status
        {
            get { return Get<ToolStripItem>(m_main, "tslblMessage").Text; }
        }

        private ImageViewer[] Thumbnails
        {
            get { return m_thumbs.m_thumbnailFlowLayoutPanel1.Controls.Cast<ImageViewer>().ToArray(); }
        }

        /// <summary>File > Open folder, the dialog confirmed with OK on the folder kept from last time; waits until the
        /// status counts every file as opened or failed.</summary>
        private void OpenFolder()
        {
            // The folder is stored where the dialog takes its starting folder from, so accepting
            // the dialog with its default button picks m_dir.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_main.getRegistryKey))
                key.SetValue("FolderPath", m_dir);
            Answering(() => Click(m_thumbs, "menuOrdnerOeffnen_Click"), dialog => { ((IButtonControl)dialog.AcceptButton).PerformClick(); return null; });
            // The status is polled while messages are pumped with DoEvents. After 30 seconds the
            // loop gives up, and the assertions then report a status that never completed.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!AllCounted(Status) && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static bool AllCounted(string strStatus)
        {
            // For "3 of 4 files opened, 1 error", 3 + 1 equals 4, so the count is complete; "2 of
            // 4 files opened, 1 error" keeps the loop waiting. "files?" also accepts a single
            // "file".
            Match m = Regex.Match(strStatus, @"^(\d+) of (\d+) files? opened, (\d+) error");
            return m.Success && int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[3].Value) == int.Parse(m.Groups[2].Value);
        }

        [Fact]
        public void OpenFolder_ShowsTheImagesInNameOrder_WithSubFolders_AndCountsWhatFailed()
        {
            Picture("b.png", 30, 20, ImageFormat.Png);
            Picture("a.jpg", 20, 30, ImageFormat.Jpeg);
            Picture(Path.Combine("sub", "c.png"), 10, 10, ImageFormat.Png);
            // The text file counts as a file that failed to open, which gives 3 of 4 opened and 1
            // error.
            File.WriteAllText(Path.Combine(m_dir, "notes.txt"), "no image");
            IncludeSubFolder(true);

            OpenFolder();

            // c.png lies in the sub folder, yet it is sorted among the top-level files by its name
            // alone.
            Assert.Equal(new[] { "a.jpg", "b.png", "c.png" }, Thumbnails.Select(v => Path.GetFileName(v.ImageLocation)));
            Assert.StartsWith("3 of 4 files opened, 1 error", Status);
        }

        [Fact]
        public void SelectAllAndReorder_GiveThePagesInTheNewOrder_AndOneSelectedThumbnailIsSavedAsTiff()
        {
            Picture("a.png", 20, 30, ImageFormat.Png);
            Picture("b.png", 30, 20, ImageFormat.Png);
            OpenFolder();
            ImageViewer[] thumbnails = Thumbnails;

            // Select all, then drag b in front of a, as the panel's drop does.
            Click(m_thumbs, "menuAlleMarkieren_Click");
            // b (30 x 20) is moved to index 0, so the gathered pages must follow the panel's new
            // order.
            m_thumbs.m_thumbnailFlowLayoutPanel1.Controls.SetChildIndex(thumbnails[1], 0);
            Image[] pages = (Image[])Call("gatherSelectedImagesForMultipageTiff", false);
            Assert.Equal(new[] { new Size(30, 20), new Size(20, 30) }, pages.Select(p => p.Size));

            // Unselect all, then a click on a: only a is saved, and as a TIFF.
            Click(m_thumbs, "menuAlleMarkieren_Click");
            // The handler is called with the thumbnail as sender, as a left click on that
            // thumbnail would call it.
            m_thumbs.imageViewer_MouseClick(thumbnails[0], new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            string strTiff = Path.Combine(m_dir, "saved.tif");
            Assert.True((bool)Call("saveMultipageTiffAsColor", Call("gatherSelectedImagesForMultipageTiff", false), strTiff));
            using (Image saved = Image.FromFile(strTiff))
            {
                // The format is compared by GUID. The 20 x 30 size shows that a, not b, was the
                // page saved.
                Assert.Equal(ImageFormat.Tiff.Guid, saved.RawFormat.Guid);
                Assert.Equal(new Size(20, 30), saved.Size);
            }
        }
    }
}
