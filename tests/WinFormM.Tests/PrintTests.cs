using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// Printing from the image window and the thumbnail window (issue 14), tried behind the licence
    /// check (BehindTheCheck). One job goes to the CUPS PDF printer (.ci/services); the page
    /// layouts are read from the pages that the preview's print controller draws.
    /// </summary>
    public class PrintTests : IDisposable
    {
        private static readonly string[] s_values = { "PrinterName", "PaperOrientation", "PrinterMarginLeft", "PrinterMarginTop",
            "PrinterMarginRight", "PrinterMarginBottom", "PreviewPositionLeft", "PreviewPositionTop", "PreviewPositionWidth", "PreviewPositionHeight", "ViewZoom" };
        private readonly string m_dir = NewFolder("PrintTests");
        private readonly MdiParent m_main;

        public PrintTests()
        {
            English();
            m_main = NewMainWindow();
            // as MdiParent_Initialise does
            RecentFiles(m_main);
            DeleteValues(m_main.getRegistryKey, s_values);
            m_main.Show();
        }

        public void Dispose()
        {
            Close(m_main);
            DeleteValues(m_main.getRegistryKey, s_values);
            Directory.Delete(m_dir, true);
        }

        /// <summary>An image window showing a 400 x 300 blue picture (96 dpi), with the description strDsc if given.</summary>
        private MdiChild1 ImageWindow(string strDsc)
        {
            string strPicture = Picture(Path.Combine(m_dir, "blue.png"), 400, 300, Color.Blue, ImageFormat.Png, 96);
            MdiChild1 child = (MdiChild1)Call(m_main, "newMdiChild1");
            Assert.True((bool)Call(child, "dateiOeffnen", strPicture));
            if (strDsc != null)
            {
                string strFile = Path.Combine(m_dir, "blue.dsc");
                File.WriteAllText(strFile, strDsc);
                Assert.True((bool)Call(child, "dateiXmlOeffnen", strFile));
            }
            child.Refresh();
            Application.DoEvents();
            return child;
        }

        /// <summary>The pages that a print job of the window draws, through the preview's print controller.</summary>
        private static Bitmap[] PreviewPages(Form child, string strHandler)
        {
            PrintDocument document = Get<PrintDocument>(child, "printDocument1");
            PreviewPrintController preview = new PreviewPrintController();
            document.PrintController = preview;
            if (strHandler == null)
                document.Print();
            else
                Click(child, strHandler);
            return preview.GetPreviewPageInfo().Select(p => new Bitmap(p.Image)).ToArray();
        }

        private static string Run(string strFile, string strArgs)
        {
            ProcessStartInfo psi = new ProcessStartInfo(strFile, strArgs);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                string strOut = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return strOut;
            }
        }

        [Fact]
        public void ImageWindow_DirectPrintAfterAPreview_WritesThePictureZoomedToTheMarginsIntoThePdfPrinter()
        {
            string strOut = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            DateTime start = DateTime.Now.AddSeconds(-1);
            MdiChild1 child = ImageWindow(null);
            Answering(() => Click(child, "menuPrintPreview_Click"), preview =>
            {
                preview.Refresh();
                preview.Close();
                return null;
            });
            Application.DoEvents();

            Click(child, "menuPrintDirect_Click");

            string strPdf = null;
            for (DateTime end = DateTime.Now.AddSeconds(30); strPdf == null && DateTime.Now < end; Thread.Sleep(200))
                strPdf = Directory.Exists(strOut) ? new DirectoryInfo(strOut).GetFiles("*.pdf").Where(f => f.LastWriteTime >= start && f.Length > 0)
                                                    .OrderBy(f => f.LastWriteTime).Select(f => f.FullName).FirstOrDefault() : null;
            Assert.NotNull(strPdf);
            // The printer may still be writing the file: wait until it reads as a whole PDF.
            string strInfo = "";
            for (DateTime end = DateTime.Now.AddSeconds(30); !strInfo.Contains("Pages:") && DateTime.Now < end; Thread.Sleep(200))
                strInfo = Run("pdfinfo", "\"" + strPdf + "\"");
            Assert.Contains("Pages:           1", strInfo);
            string strPng = Path.Combine(m_dir, "page");
            Run("pdftoppm", "-r 20 -png -singlefile \"" + strPdf + "\" \"" + strPng + "\"");
            using (Bitmap page = new Bitmap(strPng + ".png"))
            {
                // A4 at 20 dpi; no margins kept yet, so the picture fills the page width and 3/4 of it in height.
                Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(page.Width / 2, page.Width * 3 / 8).ToArgb());
                Assert.Equal(Color.White.ToArgb(), page.GetPixel(page.Width / 2, page.Height - 10).ToArgb());
            }
            File.Delete(strPdf);
        }

        [Fact]
        public void ImageWindow_PrintsThePictureWhereThePositionNodePlacesIt_WithTheOverlayOnIt()
        {
            MdiChild1 child = ImageWindow("<?xml version=\"1.0\"?>\n<WinFormM xRes=\"96\" yRes=\"96\">"
                + "<Print><PreviewBorders>No</PreviewBorders><Zoom>No</Zoom><Position>Right,Bottom</Position></Print>"
                + "<Default><Width>8</Width><Color>Lime</Color></Default>"
                + "<Rectangle><Left>20</Left><Top>20</Top><Right>120</Right><Bottom>100</Bottom></Rectangle></WinFormM>");

            Bitmap[] pages = PreviewPages(child, "menuPrintDirect_Click");

            Assert.Single(pages);
            PrinterSettings settings = Get<PrintDocument>(child, "printDocument1").PrinterSettings;
            Rectangle paper = new Rectangle(0, 0, settings.DefaultPageSettings.PaperSize.Width, settings.DefaultPageSettings.PaperSize.Height);
            Func<int, int, Color> at = (x, y) => pages[0].GetPixel(x * pages[0].Width / paper.Width, y * pages[0].Height / paper.Height);
            // the picture, 400 x 300 hundredths of an inch, in the bottom right corner
            Assert.Equal(Color.Blue.ToArgb(), at(paper.Right - 200, paper.Bottom - 150).ToArgb());
            Assert.Equal(Color.White.ToArgb(), at(paper.Right - 420, paper.Bottom - 150).ToArgb());
            // the rectangle's left edge 20 in from the picture's left, not from the page's
            Assert.Equal(Color.Lime.ToArgb(), at(paper.Right - 400 + 20, paper.Bottom - 300 + 60).ToArgb());
            Assert.Equal(Color.White.ToArgb(), at(20, 60).ToArgb());
        }

        [Fact]
        public void ThumbnailWindow_PrintsOneRowPerPage_WhenOnlyOneFitsBetweenTheMargins()
        {
            Click(m_main, "menuThumbnails_Click");
            MdiChild2 thumbs = (MdiChild2)m_main.ActiveMdiChild;
            Assert.Single(PreviewPages(thumbs, null));

            // 640 x 640 thumbnails: one row fits on the A4 page, a second one would run past its bottom
            Get<ToolStripTrackBar.ToolStripTrackBar>(thumbs, "tstb").TrackBarControl.Value = 10;
            foreach (Color color in new[] { Color.Red, Color.Green, Color.Blue })
            {
                string strFile = Picture(Path.Combine(m_dir, color.Name + ".png"), 40, 40, color, ImageFormat.Png);
                Call(thumbs, "AddImage", strFile, null);
            }

            Bitmap[] pages = PreviewPages(thumbs, "menuPrintDirect_Click");

            Assert.Equal(3, pages.Length);
            Assert.Equal(Color.Green.ToArgb(), pages[1].GetPixel(pages[1].Width / 3, pages[1].Height / 4).ToArgb());
            Assert.Equal(Color.White.ToArgb(), pages[1].GetPixel(pages[1].Width / 3, pages[1].Height * 7 / 8).ToArgb());
        }
    }
}
