/*
 * Tests the image window of the main MDI window: opening files from the command line and the
 * recent-file path, paging, zoom and rulers, the status bar, pasting, saving, and closing with
 * unsaved changes. Start builds the main window from the given arguments, loads the recent files,
 * removes any saved zoom and shows it. Every test calls Start once, and Dispose closes that window
 * and deletes the registry values the tests can leave. Small writers put PNG, multi-page TIFF, PDF
 * and PCX pictures into a fresh folder, so each file's page count, size and resolution are known.
 * Prompts and file dialogs are answered through Answering.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// The image window (issue 9): open, view, paste, save and close, tried behind the licence check
    /// (BehindTheCheck); the parts of MdiParent_Initialise that the jobs need are done as it does them.
    /// </summary>
    public class ImageWindowTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance; Dispose deletes it with everything written into it.
        /// </summary>
        private readonly string m_dir = NewFolder("ImageWindowTests");
        private MdiParent m_main;

        public ImageWindowTests()
        {
            English();
        }

        public void Dispose()
        {
            Close(m_main);
            // Uses m_main, so every test must have called Start. The zoom and the colour dialog's
            // position are removed so no test's view settings reach the next test.
            DeleteValues(m_main.getRegistryKey, "ViewZoom", "WindowPositionColorDialogLeft", "WindowPositionColorDialogTop");
            Directory.Delete(m_dir, true);
        }

        private MdiParent Start(params string[] args)
        {
            m_main = NewMainWindow(args);
            // as MdiParent_Initialise does
            RecentFiles(m_main);
            // Removed before showing, so a zoom saved by an earlier run cannot change the zoom the
            // tests expect.
            DeleteValues(m_main.getRegistryKey, "ViewZoom");
            m_main.Show();
            return m_main;
        }

        private MdiChild1 Active
        {
            get { return (MdiChild1)m_main.ActiveMdiChild; }
        }

        private Size ActiveSize
        {
            get { return Get<Bitmap>(Active, "CurrentBmp").Size; }
        }

        private string Label(string strName)
        {
            return Get<ToolStripStatusLabel>(m_main, strName).Text;
        }

        private void Page(int nPage)
        {
            // Setting the spinner's Value is what switches the page; pages count from 1.
            Get<ToolStripNumericUpDown.ToolStripNumericUpDown>(Active, "tsudPage").NumericUpDownControl.Value = nPage;
        }

        private string Png(string strName, int nWidth, int nHeight, Color color)
        {
            // Pixel (5,7) gets 10,20,30, so View_ZoomsAndRulers can check the pixel readout.
            return Picture(Path.Combine(m_dir, strName), nWidth, nHeight, color, ImageFormat.Png, 96, PixelFormat.Format24bppRgb, bmp => bmp.SetPixel(5, 7, Color.FromArgb(10, 20, 30)));
        }

        /// <summary>An uncompressed 8-bit grey TIFF with one page of each size.</summary>
        private string Tiff(params Size[] pages)
        {
            string strFile = Path.Combine(m_dir, "pages.tif");
            using (BinaryWriter w = new BinaryWriter(File.Create(strFile)))
            {
                w.Write(new byte[] { 0x49, 0x49, 42, 0 });
                // The first directory starts at 8, right after the four header bytes and this
                // four-byte number.
                w.Write(8);
                for (int i = 0; i < pages.Length; i++)
                {
                    // Each directory is a 2-byte count, nine 12-byte entries and a 4-byte next
                    // offset, and the pixel data follows at once. For a first page of 20 x 10,
                    // nData is 8 + 2 + 108 + 4 = 122, and the next directory starts at 122 + 200 =
                    // 322.
                    int nPixels = pages[i].Width * pages[i].Height, nData = (int)w.BaseStream.Position + 2 + 9 * 12 + 4;
                    ushort[,] tags = { { 256, 3 }, { 257, 3 }, { 258, 3 }, { 259, 3 }, { 262, 3 }, { 273, 4 }, { 277, 3 }, { 278, 3 }, { 279, 4 } };
                    // One value per row of tags, in the same order; nData and nPixels are among
                    // them, so each page points at its own pixel bytes.
                    int[] values = { pages[i].Width, pages[i].Height, 8, 1, 1, nData, 1, pages[i].Height, nPixels };
                    w.Write((ushort)9);
                    for (int t = 0; t < 9; t++)
                    {
                        // Tag, type, a count of 1 and the value: 2 + 2 + 4 + 4 = 12 bytes.
                        w.Write(tags[t, 0]); w.Write(tags[t, 1]); w.Write(1); w.Write(values[t]);
                    }
                    // 0 after the last page ends the chain of directories.
                    w.Write(i + 1 < pages.Length ? nData + nPixels : 0);
                    // Each page holds one grey value, 60 times its index, so pages differ in
                    // content as well as size.
                    w.Write(Enumerable.Repeat((byte)(60 * i), nPixels).ToArray());
                }
            }
            return strFile;
        }

        /// <summary>A PDF without content, one page of each size (points).</summary>
        private string Pdf(params Size[] pages)
        {
            // Object 1 is the catalog, 2 the page tree, and pages follow from 3, which is why the
            // kids are numbered i + 3.
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Count " + pages.Length + " /Kids [" + string.Join(" ", pages.Select((p, i) => (i + 3) + " 0 R")) + "] >>" };
            objects.AddRange(pages.Select(p => "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + p.Width + " " + p.Height + "] >>"));
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // The StringBuilder length is a byte offset because the text is ASCII and written
                // with Encoding.ASCII, one byte per character.
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // One entry more than the objects: entry 0 is the free entry, then each offset padded
            // to ten digits. Two pages give four objects and a size of 5.
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            // startxref gives the table's own offset, taken before the table was appended.
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            string strFile = Path.Combine(m_dir, "pages.pdf");
            File.WriteAllText(strFile, pdf.ToString(), Encoding.ASCII);
            return strFile;
        }

        /// <summary>An 8-bit PCX (run-length coded rows, 256-colour palette at the end) of one colour, 150 dpi.</summary>
        private string Pcx(int nWidth, int nHeight)
        {
            string strFile = Path.Combine(m_dir, "image.pcx");
            using (BinaryWriter w = new BinaryWriter(File.Create(strFile)))
            {
                // The header is 128 bytes in all: these 4, four window shorts, two resolution
                // shorts, 49 zero bytes, a byte and two shorts, then 58 zero bytes.
                w.Write(new byte[] { 10, 5, 1, 8 });
                w.Write((short)0); w.Write((short)0); w.Write((short)(nWidth - 1)); w.Write((short)(nHeight - 1));
                w.Write((short)150); w.Write((short)150);
                w.Write(new byte[49]);
                w.Write((byte)1); w.Write((short)nWidth); w.Write((short)1);
                w.Write(new byte[58]);
                // Each row is written as runs of at most 63 pixels: a count byte with the two top
                // bits set, then the pixel value 1. A row 70 wide becomes runs of 63 and 7.
                for (int y = 0; y < nHeight; y++)
                    for (int x = 0; x < nWidth; x += 63)
                        w.Write(new byte[] { (byte)(0xC0 | Math.Min(63, nWidth - x)), 1 });
                // After a marker byte, palette entry 0 is all zero and entry 1, the value every
                // pixel uses, is 255,0,0; the other 254 entries are zero. A pixel read as black
                // therefore means the palette was not applied.
                w.Write((byte)12);
                w.Write(new byte[3]);
                w.Write(new byte[] { 255, 0, 0 });
                w.Write(new byte[254 * 3]);
            }
            return strFile;
        }

        [Fact]
        public void Open_FromTheCommandLine_AndThePageSpinnerWalksTheTiffPages()
        {
            string strFile = Tiff(new Size(20, 10), new Size(15, 12), new Size(10, 30));
            // "-f" before a path opens that file at start.
            Start("-f", strFile);

            Assert.Single(m_main.MdiChildren);
            Assert.Equal(strFile, Get<string>(Active, "ImgFile"));
            Assert.EndsWith("pages.tif\" opened", Label("tslblMessage"));
            Assert.Equal(new Size(20, 10), ActiveSize);
            // "of 3" is the page count shown beside the spinner.
            Assert.Equal("of 3", Get<ToolStripLabel>(Active, "tslblOf").Text);
            Page(3);
            Assert.Equal(new Size(10, 30), ActiveSize);
            Page(2);
            Assert.Equal(new Size(15, 12), ActiveSize);
        }

        [Fact]
        public void Save_ATiffPageAfterATurn_WritesThatPageTurned()
        {
            string strFile = Tiff(new Size(20, 10), new Size(15, 12));
            Start("-f", strFile);
            Page(2);
            Active.Refresh();
            Get<ToolStripItem>(Active, "tsbtnRotateR90").PerformClick();
            // Image.FromFile reports the first frame, so the saved file must start with the turned
            // page, 12 x 15 from 15 x 12.
            Click(Active, "menuBildSpeichern_Click");

            Assert.EndsWith("pages.tif saved", Label("tslblMessage"));
            using (Image saved = Image.FromFile(strFile))
            {
                Assert.Equal(ImageFormat.Tiff, saved.RawFormat);
                Assert.Equal(new Size(12, 15), saved.Size);
            }
        }

        [Fact]
        public void Open_PcxThroughFreeImage_PdfAPageAStep_AndAFileInNoKnownFormatIsRefused()
        {
            Start();
            Call(m_main, "OnMruFile", -1, Png("first.png", 40, 30, Color.Green));
            // a thumbnail window beside the image windows
            Click(m_main, "menuThumbnails_Click");
            // The first image window is made active again, so the thumbnail window is not the
            // active child when the next files open.
            m_main.MdiChildren[0].Activate();

            Call(m_main, "OnMruFile", -1, Pcx(70, 20));
            Assert.Equal(new Size(70, 20), ActiveSize);
            Assert.NotEqual(Color.Black.ToArgb(), Get<Bitmap>(Active, "CurrentBmp").GetPixel(69, 19).ToArgb());
            // The size, a last pixel that is not black, and 150 dpi show that the whole PCX was
            // read.
            Assert.Equal(150, (int)Math.Round(Get<Bitmap>(Active, "CurrentBmp").HorizontalResolution));

            // Two pages of 300 x 200 and 200 x 300 points. The first page is expected at 300 x 200
            // pixels, and page 2 with equal horizontal and vertical resolution.
            Call(m_main, "OnMruFile", -1, Pdf(new Size(300, 200), new Size(200, 300)));
            Assert.Equal(new Size(300, 200), ActiveSize);
            Page(2);
            Bitmap page = Get<Bitmap>(Active, "CurrentBmp");
            Assert.Equal(new Size(200, 300), page.Size);
            Assert.Equal(page.HorizontalResolution, page.VerticalResolution);
            // The PNG, the thumbnail, the PCX and the PDF windows make four children.
            Assert.Equal(4, m_main.MdiChildren.Length);

            string strFile = Path.Combine(m_dir, "text.png");
            File.WriteAllText(strFile, "no picture");
            // Text inside a file named .png is refused; the prompt is answered No and no window is
            // added.
            string seen = Answering(() => Call(m_main, "OnMruFile", -1, strFile), "No");
            Assert.Contains("\"" + strFile + "\" could not be opened", seen);
            Assert.Equal(4, m_main.MdiChildren.Length);
        }

        [Fact]
        public void View_ZoomsAndRulers_AndTheStatusBarShowsPixelAndImage()
        {
            Start("-f", Png("view.png", 320, 200, Color.White));
            Assert.Equal("320 x 200", Label("tslblSize"));
            Assert.Equal("24 bpp", Label("tslblBpp"));
            Assert.Equal("96 dpi", Label("tslblDpi"));

            // Original gives 100% and In gives 150%. Two Out steps give 100% and then 67%, each
            // dividing by 1.5.
            Click(Active, "tsbtnZoomOrg_Click");
            Assert.Equal("100%", Label("tslblZoom"));
            Click(Active, "tsbtnZoomIn_Click");
            Assert.Equal("150%", Label("tslblZoom"));
            Click(Active, "tsbtnZoomOut_Click");
            Click(Active, "tsbtnZoomOut_Click");
            Assert.Equal("67%", Label("tslblZoom"));
            Click(Active, "tsbtnZoomWnd_Click");
            MdiChild1Panel2 panel = Get<MdiChild1Panel2>(Active, "MdiChild1Panel2");
            // Refresh and DoEvents let the layout run, so m_drawRect holds the fitted size.
            panel.Refresh();
            Application.DoEvents();
            double zoom = Get<double>(Active, "Zoom");
            Assert.Equal(Math.Round(zoom * 100) + "%", Label("tslblZoom"));
            // the whole picture in the picture panel, beside the description panel, and past the rulers
            Rectangle drawn = Get<Rectangle>(panel, "m_drawRect");
            // A 320 x 200 picture fits the panel enlarged and stays inside its client area.
            Assert.True(zoom > 1 && drawn.Right <= panel.ClientSize.Width && drawn.Bottom <= panel.ClientSize.Height, zoom + " " + drawn + " " + panel.ClientSize);
            // One side ends 3 pixels short of the panel's edge, within a pixel for rounding, so
            // the picture fills the width or the height.
            Assert.True(Math.Abs(drawn.Right + 3 - panel.ClientSize.Width) <= 1 || Math.Abs(drawn.Bottom + 3 - panel.ClientSize.Height) <= 1, drawn + " " + panel.ClientSize);
            // The picture starts one pixel past the side ruler and the top ruler.
            Assert.Equal(drawn.Location, new Point(Get<Ruler>(panel, "ruler2").Right + 1, Get<Ruler>(panel, "ruler1").Bottom + 1));

            // 5.2 and 7.2 times the zoom, rounded up, land inside picture pixel (5,7) rather than
            // on its edge; Png set that pixel to 10,20,30.
            Call(panel, "MdiChild1Panel2_MouseMove", panel, new MouseEventArgs(MouseButtons.None, 0, drawn.X + (int)Math.Ceiling(5.2 * zoom), drawn.Y + (int)Math.Ceiling(7.2 * zoom), 0));
            Assert.Equal("(5,7)", Label("tslblPosition"));
            Assert.Equal("R:10 G:20 B:30", Label("tslblColor"));

            Ruler top = Get<Ruler>(panel, "ruler1");
            // Setting the scale on the top ruler must set it on the side ruler too.
            top.ScaleMode = enumScaleMode.smCentimetres;
            Assert.Equal(enumScaleMode.smCentimetres, Get<Ruler>(panel, "ruler2").ScaleMode);
        }

        [Fact]
        public void Paste_OpensTheClipboardsPictureAsUnnamedWindow()
        {
            Start();
            // not disposed: Mono's clipboard reads the picture when it is asked for
            Bitmap bmp = new Bitmap(100, 100, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(Color.Blue);
            Clipboard.SetImage(bmp);
            Click(m_main, "menuEinfügen_Click");

            Assert.Equal("Unnamed1", Active.Text);
            Bitmap pasted = Get<Bitmap>(Active, "CurrentBmp");
            Assert.Equal(Color.Blue.ToArgb(), pasted.GetPixel(50, 50).ToArgb());
            Assert.True(Get<bool>(Active, "ImgContentsChanged"));
            // the size of the picture as a BMP file: rows padded to 4 bytes, headers
            long lBytes = (100 * Image.GetPixelFormatSize(pasted.PixelFormat) + 31) / 32 * 4 * 100;
            // The number before the first space is parsed with the invariant culture, so a decimal
            // point is expected.
            Assert.InRange(double.Parse(Label("tslblByte").Split(' ')[0], CultureInfo.InvariantCulture), lBytes / 1024.0, (lBytes + 100) / 1024.0);
        }

        [Fact]
        public void SaveAs_WritesTheExtensionsFormat_RenamesTheWindow_AndEntersTheRecentFiles()
        {
            Start("-f", Png("save.png", 64, 48, Color.Yellow));
            string strFile = Path.Combine(m_dir, "saved.gif");
            // The save dialog is answered with a .gif path. The saved format must follow the
            // extension, and the size must stay 64 x 48.
            Answering(() => Click(Active, "menuBildSpeichernUnter_Click"), strFile);

            using (Image saved = Image.FromFile(strFile))
            {
                Assert.Equal(ImageFormat.Gif, saved.RawFormat);
                Assert.Equal(new Size(64, 48), saved.Size);
            }
            Assert.Equal(strFile, Active.Text);
            Assert.Equal(strFile, Get<string>(Active, "ImgFile"));
            // Some value under the Recent File List subkey of the program's key must hold the new
            // path.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(m_main.getRegistryKey + @"\Recent File List"))
                Assert.Contains(strFile, key.GetValueNames().Select(n => key.GetValue(n)));
        }

        [Fact]
        public void Exit_WithChangedWindows_CancelKeepsThem_NoForAllEndsWithoutSaving()
        {
            Start();
            // Two pastes of the same picture give two unnamed, changed windows.
            Clipboard.SetImage(new Bitmap(30, 20));
            Click(m_main, "menuEinfügen_Click");
            Click(m_main, "menuEinfügen_Click");
            Assert.Equal(2, m_main.MdiChildren.Length);

            // Cancel at the first prompt keeps every window, and no other prompt follows
            string seen = Answering(() => Click(m_main, "menuBeenden_Click"), "Cancel", "Cancel");
            // Splitting on "has been changed" and skipping the first part counts the prompts:
            // exactly one was shown.
            Assert.Single(seen.Split(new[] { "has been changed" }, StringSplitOptions.None).Skip(1));
            Assert.Equal(2, m_main.MdiChildren.Length);

            // "No for all" answers the first prompt for both windows, so only one prompt is seen
            // and the main window closes without saving.
            seen = Answering(() => Click(m_main, "menuBeenden_Click"), "No for all");
            Assert.Single(seen.Split(new[] { "has been changed" }, StringSplitOptions.None).Skip(1));
            Assert.True(m_main.IsDisposed);
        }

        [Fact]
        public void WindowClose_DisposesTheClosedWindowsUpDownBoxes_WhileItsToolBarIsMerged()
        {
            Start("-f", Png("a.png", 40, 30, Color.Red), "-f", Png("b.png", 30, 40, Color.Blue));
            Call(m_main, "menuArrangeWindows_Click", Get<object>(m_main, "menuUebereinander"), EventArgs.Empty);
            MdiChild1 closed = Active;
            Click(m_main, "menuSchliessen_Click");
            Application.DoEvents();

            // Both up-down boxes of the closed window are disposed with it, even though its tool
            // bar was merged into the main window.
            Assert.True(Get<ToolStripItem>(closed, "tsudPage").IsDisposed);
            Assert.True(Get<ToolStripItem>(closed, "tsudRotateDegree").IsDisposed);
        }

        [Fact]
        public void WindowClose_TheWindowLeftShowsItsOwnStatus()
        {
            Start("-f", Png("a.png", 40, 30, Color.Red), "-f", Png("b.png", 30, 40, Color.Blue));
            // Closing the active window, the one opened last, leaves the 40 x 30 picture, whose
            // own size, depth and resolution must then fill the status bar.
            Click(m_main, "menuSchliessen_Click");
            Application.DoEvents();

            Assert.Equal("40 x 30|24 bpp|96 dpi", string.Join("|", Label("tslblSize"), Label("tslblBpp"), Label("tslblDpi")));
            Assert.EndsWith("%", Label("tslblZoom"));
            Assert.NotEqual("", Label("tslblByte"));

            // a thumbnail window left greys "Take over open images" once no image window is open
            Click(m_main, "menuThumbnails_Click");
            MdiChild2 thumbs = (MdiChild2)m_main.ActiveMdiChild;
            Assert.True(Get<ToolStripButton>(thumbs, "tsbtnTransfer").Enabled);
            m_main.MdiChildren.OfType<MdiChild1>().Single().Activate();
            Click(m_main, "menuSchliessen_Click");
            Application.DoEvents();
            // Neither the button nor the menu item may stay enabled once the last image window has
            // closed, and the status labels are emptied.
            Assert.False(Get<ToolStripButton>(thumbs, "tsbtnTransfer").Enabled || Get<ToolStripMenuItem>(thumbs, "menuTransfer").Enabled);
            Assert.Equal("||", string.Join("|", Label("tslblSize"), Label("tslblZoom"), Label("tslblByte")));
        }

        [Fact]
        public void Description_OverAPictureThatStoresNoResolution_IsDrawnWithoutAnError()
        {
            string strFile = Tiff(new Size(40, 30));
            Start("-f", strFile);
            // The description sits beside the picture with the .dsc extension.
            string strDsc = Path.ChangeExtension(strFile, ".dsc");
            File.WriteAllText(strDsc, "<?xml version=\"1.0\"?>\n<WinFormM xRes=\"96\" yRes=\"96\"><Default><Font><Name>Arial</Name><Size>10</Size></Font></Default>"
                + "<Text><Left>0</Left><Top>0</Top><Description>Hello</Description></Text></WinFormM>");
            // dateiXmlOeffnen returns true once the description is read; Refresh and DoEvents then
            // draw it over the picture, which must not fail.
            Assert.True((bool)Call(Active, "dateiXmlOeffnen", strDsc));
            Get<MdiChild1Panel2>(Active, "MdiChild1Panel2").Refresh();
            Application.DoEvents();

            Assert.Equal("96 dpi", Label("tslblDpi"));
            // The message label may wrap, so newlines become spaces before its end is compared.
            Assert.EndsWith("pages.dsc\" opened", Label("tslblMessage").Replace("\n", " "));
        }

        [Fact]
        public void ColourEditor_StaysWhereItWasMoved_WhenActivatedAgain()
        {
            Start("-f", Png("colour.png", 40, 30, Color.Red));
            ColorEditorDialog dialog = new ColorEditorDialog(Get<cTreeView>(Active, "m_cTreeView"));
            dialog.Show();
            // activated as the window system activates it: when shown, and back from another window
            Call(dialog, "OnActivated", EventArgs.Empty);
            // Moved between two activations; the second activation must not put it back where the
            // first placed it.
            dialog.Location = new Point(120, 140);
            Call(dialog, "OnActivated", EventArgs.Empty);
            Assert.Equal(new Point(120, 140), dialog.Location);
            dialog.Close();
        }

        [Fact]
        public void Close_WithChanges_Asks_CancelOrACancelledSaveKeepsTheWindow_YesSaves()
        {
            Start();
            Clipboard.SetImage(new Bitmap(30, 20));
            Click(m_main, "menuEinfügen_Click");
            MdiChild1 child = Active;

            // Cancel at the close prompt. The text must list the four answers and the window's
            // quoted name.
            string seen = Answering(() => child.Close(), "Cancel");
            Assert.Contains("Yes|No|No for all|Cancel", seen);
            Assert.Contains("\"Unnamed1\"", seen);
            // Yes, then Cancel in the save dialog that follows, leaves the window open.
            Answering(() => child.Close(), "Yes", "Cancel");
            Assert.False(child.IsDisposed);

            string strFile = Path.Combine(m_dir, "closed.png");
            // Yes with a file name saves the 30 x 20 picture there and closes the window.
            Answering(() => child.Close(), "Yes", strFile);
            Assert.True(child.IsDisposed);
            using (Image saved = Image.FromFile(strFile))
                Assert.Equal(new Size(30, 20), saved.Size);
        }
    }
}
