/*
 * Drives the scan menus of a main window built behind the licence check and checks what the
 * TwainLib scanner delivers. The constructor clears the page variable, the page registry value and
 * OptionsScan, so every test starts without a page and with the scanning options toggle at its
 * default. MakePage writes a PNG page and points the scanner at it through the environment
 * variable. Clicks that open a modal dialog go through ClickWithDialog, and a scan that delivers a
 * page needs Pump before its window appears.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TwainLib;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// Scanning (issue 13), tried behind the licence check (BehindTheCheck): the scan menus are clicked.
    /// The scanner is the TwainLib stand-in, whose page is an image file the test makes.
    /// </summary>
    public class ScanTests : IDisposable
    {
        private readonly MdiParent m_main;
        /// <summary>
        /// A new name for each test instance, so tests never share a page file; Dispose deletes it
        /// whether or not MakePage wrote it.
        /// </summary>
        private readonly string m_page = Path.Combine(Path.GetTempPath(), "winformm-scan-" + Guid.NewGuid().ToString("N") + ".png");

        public ScanTests()
        {
            Environment.SetEnvironmentVariable(Twain.PageVariable, null);
            DeleteValues(Twain.PageRegistryKey, "Page");
            DeleteValues(ProgramKey, "OptionsScan");
            m_main = NewMainWindow();
            // as MdiParent_Initialise does
            Menu("mnuScanningOptions").Checked = (bool)Call(m_main, "ReadScanningOptionsFromRegistry");
            m_main.Show();
        }

        public void Dispose()
        {
            Close(m_main);
            Environment.SetEnvironmentVariable(Twain.PageVariable, null);
            DeleteValues(ProgramKey, "OptionsScan");
            File.Delete(m_page);
        }

        private ToolStripMenuItem Menu(string strName)
        {
            return Get<ToolStripMenuItem>(m_main, strName);
        }

        /// <summary>Clicks the menu; a timer closes the modal dialog it opens and returns its texts (null: none opened).</summary>
        private static string ClickWithDialog(ToolStripMenuItem menu)
        {
            // Only the first dialog is answered.
            return Answering(menu.PerformClick, TextsAndClose);
        }

        /// <summary>Lets the main window handle its queued messages (the scanner's transfer message among them).</summary>
        private static void Pump()
        {
            // Ten rounds of 20 ms give the scanner's queued messages about 200 ms to arrive and be
            // handled.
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
            // Each channel stays within a byte: at (39, 29) the colour is (234, 232, 4 * 58 =
            // 232).
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    page.SetPixel(x, y, Color.FromArgb(x * 6, y * 8, (x ^ y) * 4));
            byte[] png;
            using (MemoryStream ms = new MemoryStream())
            {
                page.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            // 150 dots per inch is 150 / 0.0254 ≈ 5905.5 pixels per metre, rounded; Reverse gives
            // PNG's big-endian order on a little-endian machine.
            byte[] ppm = BitConverter.GetBytes(5906).Reverse().ToArray();
            // The chunk's type, then the x and y pixels per unit, then unit 1, the metre.
            byte[] data = System.Text.Encoding.ASCII.GetBytes("pHYs").Concat(ppm).Concat(ppm).Concat(new byte[] { 1 }).ToArray();
            // CRC-32 as PNG computes it, over the type and data, started at all ones and inverted
            // when written.
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            // The length 9 counts the data only, not the type or the CRC.
            byte[] chunk = new byte[] { 0, 0, 0, 9 }.Concat(data).Concat(BitConverter.GetBytes(~crc).Reverse()).ToArray();
            // The 8-byte signature plus IHDR's 25 bytes make 33, so pHYs goes straight after IHDR
            // and before the image data.
            File.WriteAllBytes(m_page, png.Take(33).Concat(chunk).Concat(png.Skip(33)).ToArray());
            Environment.SetEnvironmentVariable(Twain.PageVariable, m_page);
            return page;
        }

        [Fact]
        public void Scan_WithNoPage_ReportsScannerNotOnline_AndTheWindowIsUsableAgain()
        {
            // No page is set, so the scanner reports that it is not online.
            string seen = ClickWithDialog(Menu("menuBildScannen"));

            // The expected text is read from the program's own resources rather than written out
            // here.
            string notOnline = (string)typeof(MdiParent).Assembly.GetType("WinFormM.Resourcen").GetProperty("strErrorScannerNotOnline", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null, null);
            Assert.Contains(notOnline, seen);
            Assert.True(m_main.Enabled);
            Assert.Empty(m_main.MdiChildren);
        }

        [Fact]
        public void Scan_OpensAWindowWithThePagesPixelsAtItsResolution_AndClosingFreesItsMemory()
        {
            Bitmap page = MakePage();
            // The toggle starts on after the constructor's cleanup, so this click turns it off.
            Menu("mnuScanningOptions").PerformClick();   // no settings dialog: scan at once
            Menu("menuBildScannen").PerformClick();
            Pump();

            MdiChild1 child = (MdiChild1)m_main.MdiChildren.Single();
            Assert.Equal("Scan1_Img1", child.Text);
            Bitmap scan = Get<Bitmap>(child, "CurrentBmp");
            Assert.Equal(page.Size, scan.Size);
            Assert.Equal(150F, scan.HorizontalResolution);
            Assert.Equal(150F, scan.VerticalResolution);
            for (int y = 0; y < page.Height; y++)
                for (int x = 0; x < page.Width; x++)
                    Assert.Equal(page.GetPixel(x, y).ToArgb(), scan.GetPixel(x, y).ToArgb());
            Assert.True(m_main.Enabled);

            // m_hDib holds the scan's native memory while the window is open; closing must set it
            // back to zero.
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
            // Selecting a source opens the scanner's dialog, whose texts include the page's path.
            Assert.Contains(m_page, ClickWithDialog(Menu("menuSelect")));

            // options on (the default): the scanner's settings dialog comes; cancelling it ends the scan silently
            Assert.Contains(m_page, ClickWithDialog(Menu("menuBildScannen")));
            Pump();
            Assert.Empty(m_main.MdiChildren);
            Assert.True(m_main.Enabled);

            Menu("mnuScanningOptions").PerformClick();
            // With the options off, no dialog opens, so null comes back and the scan yields one
            // window.
            Assert.Null(ClickWithDialog(Menu("menuBildScannen")));
            Pump();
            Assert.Single(m_main.MdiChildren);
        }
    }
}
