using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using TwainLib;
using Xunit;

// The tests build windows and share the program's registry values: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinFormM.Tests
{
    /// <summary>
    /// Scanning (issue 13), tried behind the licence check: the main window is built without its Load
    /// handler (the path that runs the check) and its scan menus are clicked. The scanner is the
    /// TwainLib stand-in, whose page is an image file the test makes.
    /// </summary>
    public class ScanTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly MdiParent m_main;
        private readonly string m_page = Path.Combine(Path.GetTempPath(), "winformm-scan-" + Guid.NewGuid().ToString("N") + ".png");

        public ScanTests()
        {
            Environment.SetEnvironmentVariable(Twain.PageVariable, null);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Twain.PageRegistryKey))
                key.DeleteValue("Page", false);
            ScanningOptions.DeleteValue("OptionsScan", false);
            m_main = new MdiParent(new string[0]);
            EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", Any).GetValue(m_main, null);
            FieldInfo load = typeof(Form).GetField("LoadEvent", BindingFlags.Static | BindingFlags.NonPublic)
                          ?? typeof(Form).GetField("EVENT_LOAD", BindingFlags.Static | BindingFlags.NonPublic);
            events.RemoveHandler(load.GetValue(null), events[load.GetValue(null)]);
            // as MdiParent_Initialise does
            Menu("mnuScanningOptions").Checked = (bool)typeof(MdiParent).GetMethod("ReadScanningOptionsFromRegistry", Any).Invoke(m_main, null);
            m_main.Show();
        }

        public void Dispose()
        {
            foreach (Form child in m_main.MdiChildren)
                child.Dispose();
            m_main.Dispose();
            Environment.SetEnvironmentVariable(Twain.PageVariable, null);
            ScanningOptions.DeleteValue("OptionsScan", false);
            File.Delete(m_page);
        }

        private static RegistryKey ScanningOptions
        {
            get { return Registry.CurrentUser.CreateSubKey(@"Software\Local Applications\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath)); }
        }

        private ToolStripMenuItem Menu(string strName)
        {
            return (ToolStripMenuItem)typeof(MdiParent).GetField(strName, Any).GetValue(m_main);
        }

        /// <summary>Clicks the menu; a timer closes the modal dialog it opens and returns its texts (null: none opened).</summary>
        private static string ClickWithDialog(ToolStripMenuItem menu)
        {
            string seen = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (dialog == null)
                        return;
                    timer.Stop();
                    // a message box keeps its text in a field, a dialog in its controls
                    seen = string.Join("|", dialog.GetType().GetFields(Any).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(dialog))
                                           .Concat(dialog.Controls.Cast<Control>().Select(c => c.Text)));
                    dialog.Close();
                };
                timer.Start();
                menu.PerformClick();
            }
            return seen;
        }

        /// <summary>Lets the main window handle its queued messages (the scanner's transfer message among them).</summary>
        private static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Writes a 40 x 30 colour page at 150 dpi as PNG (a pHYs chunk after IHDR holds the resolution).</summary>
        private Bitmap MakePage()
        {
            Bitmap page = new Bitmap(40, 30, PixelFormat.Format24bppRgb);
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    page.SetPixel(x, y, Color.FromArgb(x * 6, y * 8, (x ^ y) * 4));
            byte[] png;
            using (MemoryStream ms = new MemoryStream())
            {
                page.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            byte[] ppm = BitConverter.GetBytes(5906).Reverse().ToArray();
            byte[] data = System.Text.Encoding.ASCII.GetBytes("pHYs").Concat(ppm).Concat(ppm).Concat(new byte[] { 1 }).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            byte[] chunk = new byte[] { 0, 0, 0, 9 }.Concat(data).Concat(BitConverter.GetBytes(~crc).Reverse()).ToArray();
            File.WriteAllBytes(m_page, png.Take(33).Concat(chunk).Concat(png.Skip(33)).ToArray());
            Environment.SetEnvironmentVariable(Twain.PageVariable, m_page);
            return page;
        }

        [Fact]
        public void Scan_WithNoPage_ReportsScannerNotOnline_AndTheWindowIsUsableAgain()
        {
            string seen = ClickWithDialog(Menu("menuBildScannen"));

            string notOnline = (string)typeof(MdiParent).Assembly.GetType("WinFormM.Resourcen").GetProperty("strErrorScannerNotOnline", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null, null);
            Assert.Contains(notOnline, seen);
            Assert.True(m_main.Enabled);
            Assert.Empty(m_main.MdiChildren);
        }

        [Fact]
        public void Scan_OpensAWindowWithThePagesPixelsAtItsResolution_AndClosingFreesItsMemory()
        {
            Bitmap page = MakePage();
            Menu("mnuScanningOptions").PerformClick();   // no settings dialog: scan at once
            Menu("menuBildScannen").PerformClick();
            Pump();

            MdiChild1 child = (MdiChild1)m_main.MdiChildren.Single();
            Assert.Equal("Scan1_Img1", child.Text);
            Bitmap scan = (Bitmap)typeof(MdiChild1).GetProperty("CurrentBmp", Any).GetValue(child, null);
            Assert.Equal(page.Size, scan.Size);
            Assert.Equal(150F, scan.HorizontalResolution);
            Assert.Equal(150F, scan.VerticalResolution);
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    Assert.Equal(page.GetPixel(x, y).ToArgb(), scan.GetPixel(x, y).ToArgb());
            Assert.True(m_main.Enabled);

            FieldInfo dib = typeof(MdiChild1).GetField("m_hDib", Any);
            Assert.NotEqual(IntPtr.Zero, dib.GetValue(child));
            typeof(MdiParent).GetField("m_drDialogResult", Any).SetValue(m_main, DialogResult.Abort);   // "No for all": no save prompt
            child.Close();
            Assert.True(child.IsDisposed);
            Assert.Equal(IntPtr.Zero, dib.GetValue(child));
        }

        [Fact]
        public void SelectSource_AndTheScanningOptionsToggle_ReachTheScanner()
        {
            MakePage();
            Assert.Contains(m_page, ClickWithDialog(Menu("menuSelect")));

            // options on (the default): the scanner's settings dialog comes; cancelling it ends the scan silently
            Assert.Contains(m_page, ClickWithDialog(Menu("menuBildScannen")));
            Pump();
            Assert.Empty(m_main.MdiChildren);
            Assert.True(m_main.Enabled);

            Menu("mnuScanningOptions").PerformClick();
            Assert.Null(ClickWithDialog(Menu("menuBildScannen")));
            Pump();
            Assert.Single(m_main.MdiChildren);
        }
    }
}
