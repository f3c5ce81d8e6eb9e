using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace WinFormM.Tests
{
    /// <summary>
    /// The thumbnail window (issue 12), tried behind the licence check: the main window is built
    /// without its Load handler, File > Thumbnails and the window's menu handlers are called as the
    /// menus call them, and the folder dialog is confirmed as the user confirms it.
    /// </summary>
    public class ThumbnailTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "ThumbnailTests_" + Guid.NewGuid().ToString("N"));
        private readonly MdiParent m_main;
        private readonly MdiChild2 m_thumbs;

        public ThumbnailTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dir, "sub"));
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            m_main = new MdiParent(new string[0]);
            EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", Any).GetValue(m_main, null);
            FieldInfo load = typeof(Form).GetField("LoadEvent", BindingFlags.Static | BindingFlags.NonPublic)
                          ?? typeof(Form).GetField("EVENT_LOAD", BindingFlags.Static | BindingFlags.NonPublic);
            events.RemoveHandler(load.GetValue(null), events[load.GetValue(null)]);
            m_main.Show();
            typeof(MdiParent).GetMethod("menuThumbnails_Click", Any).Invoke(m_main, new object[] { null, EventArgs.Empty });
            m_thumbs = (MdiChild2)m_main.ActiveMdiChild;
        }

        public void Dispose()
        {
            IncludeSubFolder(false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_main.getRegistryKey))
                key.DeleteValue("FolderPath", false);
            foreach (Form child in m_main.MdiChildren)
                child.Dispose();
            m_main.Dispose();
            Directory.Delete(m_dir, true);
        }

        private static void IncludeSubFolder(bool bInclude)
        {
            typeof(Options.Options).Assembly.GetType("Options.OptionsThumbs").GetField("m_bIncludeSubFolder").SetValue(null, bInclude);
        }

        private void Picture(string strName, int nWidth, int nHeight, ImageFormat format)
        {
            using (Bitmap bmp = new Bitmap(nWidth, nHeight))
                bmp.Save(Path.Combine(m_dir, strName), format);
        }

        private object Call(string strMethod, params object[] args)
        {
            return typeof(MdiChild2).GetMethod(strMethod, Any).Invoke(m_thumbs, args);
        }

        private string Status
        {
            get { return ((ToolStripItem)typeof(MdiParent).GetField("tslblMessage", Any).GetValue(m_main)).Text; }
        }

        private ImageViewer[] Thumbnails
        {
            get { return m_thumbs.m_thumbnailFlowLayoutPanel1.Controls.Cast<ImageViewer>().ToArray(); }
        }

        /// <summary>File > Open folder, the dialog confirmed with OK on the folder kept from last time; waits for the loading to end.</summary>
        private void OpenFolder()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_main.getRegistryKey))
                key.SetValue("FolderPath", m_dir);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                ((IButtonControl)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
            Call("menuOrdnerOeffnen_Click", null, EventArgs.Empty);
            timer.Dispose();
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!Status.Contains(" opened") && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void OpenFolder_ShowsTheImagesInNameOrder_WithSubFolders_AndCountsWhatFailed()
        {
            Picture("b.png", 30, 20, ImageFormat.Png);
            Picture("a.jpg", 20, 30, ImageFormat.Jpeg);
            Picture(Path.Combine("sub", "c.png"), 10, 10, ImageFormat.Png);
            File.WriteAllText(Path.Combine(m_dir, "notes.txt"), "no image");
            IncludeSubFolder(true);

            OpenFolder();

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
            Call("menuAlleMarkieren_Click", null, EventArgs.Empty);
            m_thumbs.m_thumbnailFlowLayoutPanel1.Controls.SetChildIndex(thumbnails[1], 0);
            Image[] pages = (Image[])Call("gatherSelectedImagesForMultipageTiff", false);
            Assert.Equal(new[] { new Size(30, 20), new Size(20, 30) }, pages.Select(p => p.Size));

            // Unselect all, then a click on a: only a is saved, and as a TIFF.
            Call("menuAlleMarkieren_Click", null, EventArgs.Empty);
            m_thumbs.imageViewer_MouseClick(thumbnails[0], new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            string strTiff = Path.Combine(m_dir, "saved.tif");
            Assert.True((bool)Call("saveMultipageTiffAsColor", Call("gatherSelectedImagesForMultipageTiff", false), strTiff));
            using (Image saved = Image.FromFile(strTiff))
            {
                Assert.Equal(ImageFormat.Tiff.Guid, saved.RawFormat.Guid);
                Assert.Equal(new Size(20, 30), saved.Size);
            }
        }
    }
}
