// Stand-in for the outside library Acrobat (the COM type library of Adobe Acrobat, a host program that
// is not rebuilt): the interfaces WinFormM calls and classes with Acrobat's ProgIds, which
// Microsoft.VisualBasic.Interaction.CreateObject finds under Mono. Page count and size come from
// poppler's pdfinfo, the page picture from poppler's pdftoppm.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Acrobat
{
    public interface CAcroPDDoc
    {
        /// <summary>Opens the PDF file; 0 when it cannot be opened.</summary>
        int Open(string szFullPath);
        int GetNumPages();
        /// <summary>The page (a CAcroPDPage) with the 0-based number.</summary>
        object AcquirePage(int nPage);
        int Close();
    }

    public interface CAcroPDPage
    {
        /// <summary>The page size in points (a CAcroPoint).</summary>
        object GetSize();
        /// <summary>Puts the part rect (points) of the page at zoom percent on the clipboard as a bitmap.</summary>
        bool CopyToClipboard(CAcroRect boxRect, int nXOrigin, int nYOrigin, int nZoom);
    }

    public interface CAcroRect
    {
        int Left { get; set; }
        int Top { get; set; }
        int right { get; set; }
        int bottom { get; set; }
    }

    public interface CAcroPoint
    {
        int x { get; set; }
        int y { get; set; }
    }

    /// <summary>
    /// Runs the poppler tools.
    /// </summary>
    internal static class Poppler
    {
        /// <summary>Runs the program and returns its standard output; a failure gives an IOException.</summary>
        internal static string Run(string program, params string[] args)
        {
            StringBuilder arguments = new StringBuilder();
            foreach (string arg in args)
            {
                if (arguments.Length > 0)
                    arguments.Append(' ');
                arguments.Append(Quote(arg));
            }
            ProcessStartInfo psi = new ProcessStartInfo(program, arguments.ToString());
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process process = Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new IOException(program + ": " + error.Result.Trim());
                return output;
            }
        }

        /// <summary>Quotes one argument by the rules the runtime splits command lines with.</summary>
        private static string Quote(string arg)
        {
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                    quoted.Append('\\', backslashes * 2 + 1);
                else
                    quoted.Append('\\', backslashes);
                backslashes = 0;
                quoted.Append(c);
            }
            quoted.Append('\\', backslashes * 2);
            return quoted.Append('"').ToString();
        }
    }

    [ComVisible(true)]
    [ProgId("AcroExch.PDDoc")]
    public class AcroPDDoc : CAcroPDDoc
    {
        private string m_file;
        private int m_pageCount;

        public int Open(string szFullPath)
        {
            try
            {
                string info = Poppler.Run("pdfinfo", szFullPath);
                Match pages = Regex.Match(info, @"^Pages:\s*(\d+)", RegexOptions.Multiline);
                if (!pages.Success)
                    return 0;
                m_pageCount = int.Parse(pages.Groups[1].Value, CultureInfo.InvariantCulture);
                m_file = szFullPath;
                // COM's true.
                return -1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int GetNumPages()
        {
            return m_pageCount;
        }

        public object AcquirePage(int nPage)
        {
            if (m_file == null)
                throw new InvalidOperationException("No PDF file is open.");
            if (nPage < 0 || nPage >= m_pageCount)
                throw new ArgumentOutOfRangeException("nPage");
            return new AcroPDPage(m_file, nPage);
        }

        public int Close()
        {
            m_file = null;
            m_pageCount = 0;
            return -1;
        }
    }

    public class AcroPDPage : CAcroPDPage
    {
        private string m_file;
        private int m_page;

        internal AcroPDPage(string file, int page)
        {
            m_file = file;
            m_page = page;
        }

        public object GetSize()
        {
            string number = (m_page + 1).ToString(CultureInfo.InvariantCulture);
            string info = Poppler.Run("pdfinfo", "-f", number, "-l", number, m_file);
            Match size = Regex.Match(info, @"^Page\s+\d+\s+size:\s*([\d.]+)\s*x\s*([\d.]+)", RegexOptions.Multiline);
            if (!size.Success)
                throw new IOException("pdfinfo gives no size for page " + number);
            double width = double.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture);
            double height = double.Parse(size.Groups[2].Value, CultureInfo.InvariantCulture);
            // A page turned by 90 or 270 degrees is shown, and rendered, with its sides swapped.
            Match rotation = Regex.Match(info, @"^Page\s+\d+\s+rot:\s*(\d+)", RegexOptions.Multiline);
            if (rotation.Success && int.Parse(rotation.Groups[1].Value, CultureInfo.InvariantCulture) % 180 == 90)
            {
                double swap = width;
                width = height;
                height = swap;
            }
            AcroPoint point = new AcroPoint();
            point.x = (int)Math.Round(width);
            point.y = (int)Math.Round(height);
            return point;
        }

        public bool CopyToClipboard(CAcroRect boxRect, int nXOrigin, int nYOrigin, int nZoom)
        {
            // At 100 percent one point gives one pixel.
            double scale = nZoom / 100.0;
            int x = (int)Math.Round(boxRect.Left * scale) + nXOrigin;
            int y = (int)Math.Round(boxRect.Top * scale) + nYOrigin;
            int width = (int)Math.Round((boxRect.right - boxRect.Left) * scale);
            int height = (int)Math.Round((boxRect.bottom - boxRect.Top) * scale);
            if (width < 1 || height < 1)
                return false;

            string number = (m_page + 1).ToString(CultureInfo.InvariantCulture);
            string prefix = Path.Combine(Path.GetTempPath(), "acropage" + Guid.NewGuid().ToString("N"));
            string png = prefix + ".png";
            try
            {
                Poppler.Run("pdftoppm", "-f", number, "-l", number,
                    "-r", (72 * scale).ToString(CultureInfo.InvariantCulture),
                    "-x", x.ToString(CultureInfo.InvariantCulture), "-y", y.ToString(CultureInfo.InvariantCulture),
                    "-W", width.ToString(CultureInfo.InvariantCulture), "-H", height.ToString(CultureInfo.InvariantCulture),
                    "-png", "-singlefile", m_file, prefix);
                Bitmap page;
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(png)))
                using (Image loaded = Image.FromStream(stream))
                {
                    // 24 bpp like a page copied from the screen.
                    page = new Bitmap(loaded.Width, loaded.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    page.SetResolution((float)(72 * scale), (float)(72 * scale));
                    using (Graphics graphics = Graphics.FromImage(page))
                        graphics.DrawImage(loaded, 0, 0, loaded.Width, loaded.Height);
                }
                Clipboard.SetDataObject(new DataObject(DataFormats.Bitmap, page), true);
                return true;
            }
            finally
            {
                if (File.Exists(png))
                    File.Delete(png);
            }
        }
    }

    /// <summary>
    /// Mono's X11 clipboard has the Bitmap format on the X atom BITMAP and converts it neither way, so a
    /// bitmap put on the clipboard never comes back from Clipboard.GetDataObject. Moved to an atom of its
    /// own, the format travels like any serializable one (the Bitmap is serialized in and out).
    /// Public so that the program can apply it once at start, for its own Copy and Paste as well.
    /// </summary>
    public static class MonoClipboard
    {
        private const int XA_BITMAP = 5;

        public static void CarryBitmaps()
        {
            if (Type.GetType("Mono.Runtime") == null || Environment.OSVersion.Platform != PlatformID.Unix)
                return;
            DataFormats.Format bitmap = DataFormats.GetFormat(DataFormats.Bitmap);
            if (bitmap.Id != XA_BITMAP)
                return;
            System.Reflection.FieldInfo id = typeof(DataFormats.Format).GetField("id",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (id != null)
                id.SetValue(bitmap, DataFormats.GetFormat("Acrobat.CopyToClipboard.Bitmap").Id);
        }
    }

    [ComVisible(true)]
    [ProgId("AcroExch.Rect")]
    public class AcroRect : CAcroRect
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int right { get; set; }
        public int bottom { get; set; }
    }

    public class AcroPoint : CAcroPoint
    {
        public int x { get; set; }
        public int y { get; set; }
    }
}
