// Stand-in for the outside library TwainLib (the TWAIN scanner driver interface): a plain scanner whose
// page is an image file. The page is named by the environment variable WINFORMM_SCANNER_PAGE or, without
// it, by the registry value HKEY_CURRENT_USER\Software\WinFormMLibs\TwainLib\Page (a multi-page TIFF
// gives several pages). With neither set the scanner is not online.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TwainLib
{
    /// <summary>What a window message means to the scanning program (result of Twain.PassMessage).</summary>
    public enum TwainCommand
    {
        Not = -1,
        Null = 0,
        TransferReady = 1,
        CloseRequest = 2,
        CloseOk = 3,
        DeviceEvent = 4
    }

    /// <summary>Facts about the transferred pages: their resolution in dots per inch.</summary>
    public class TwImageInfo
    {
        public float XResolution;
        public float YResolution;
    }

    public class Twain
    {
        /// <summary>Environment variable that names the scanner's page.</summary>
        public const string PageVariable = "WINFORMM_SCANNER_PAGE";
        /// <summary>Registry key (under HKEY_CURRENT_USER) whose value "Page" names the page when the variable is not set.</summary>
        public const string PageRegistryKey = @"Software\WinFormMLibs\TwainLib";

        private const string SourceName = "WinFormM page scanner (image file)";
        // the message posted to the window when a transfer is ready; wParam holds the TwainCommand
        private const int WM_APP = 0x8000;
        private const int WM_TWAIN_STANDIN = WM_APP + 0x0A57;

        private enum ScanMode { Colour, Greyscale, BlackAndWhite }

        private readonly Form m_Form;
        private IntPtr m_hWnd = IntPtr.Zero;
        private string m_PagePath;
        private MemoryStream m_PageStream;
        private Image m_Page;
        private bool m_TransferPending;
        private float m_Resolution;
        private ScanMode m_Mode = ScanMode.Colour;

        public Twain(Form form)
        {
            m_Form = form;
        }

        /// <summary>Takes the window that receives the scanner's messages.</summary>
        public void Init(IntPtr hwndp)
        {
            m_hWnd = hwndp;
        }

        /// <summary>The user picks the source among the stand-in's sources (there is one).</summary>
        public void Select()
        {
            Label label = new Label();
            label.Text = "Sources:";
            label.AutoSize = true;
            label.Location = new Point(10, 10);
            ListBox sources = new ListBox();
            sources.Items.Add(SourceName);
            sources.SelectedIndex = 0;
            sources.SetBounds(10, 30, 340, 60);
            Label page = new Label();
            string path = PageSetting();
            page.Text = "Page: " + (path ?? "(none: " + PageVariable + " is not set)");
            page.AutoEllipsis = true;
            page.SetBounds(10, 95, 340, 30);
            using (Form dialog = OkCancelDialog("Select Source", 170, "Select", 132, label, sources, page))
            {
                sources.DoubleClick += delegate { dialog.DialogResult = DialogResult.OK; };
                // the one source is the current source whatever the answer
                dialog.ShowDialog(m_Form);
            }
        }

        /// <summary>
        /// Opens the source: reads the page named by the setting. False (scanner not online) when no page
        /// is set or it cannot be read as an image.
        /// </summary>
        public bool PreAcquire()
        {
            CloseSrc();
            string path = PageSetting();
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return false;
            try
            {
                m_PageStream = new MemoryStream(File.ReadAllBytes(path));
                m_Page = Image.FromStream(m_PageStream);
            }
            catch (Exception)
            {
                CloseSrc();
                return false;
            }
            m_PagePath = path;
            if (m_Resolution <= 0) m_Resolution = WholeDpi(m_Page.HorizontalResolution);
            return true;
        }

        /// <summary>
        /// Sets resolution and colour mode of the scan. With showOptions the scanner's settings dialog
        /// asks for them; cancelling it returns false with bAuto true (the scan ends without an error).
        /// False with bAuto false when the source is not open.
        /// </summary>
        public bool SetScanningValues(bool showOptions, out bool bAuto)
        {
            bAuto = false;
            if (m_Page == null) return false;
            if (!showOptions) return true;
            if (!ShowSettings())
            {
                bAuto = true;
                return false;
            }
            return true;
        }

        /// <summary>Starts the scan: the window gets a message that PassMessage reports as TransferReady.</summary>
        public bool Acquire()
        {
            if (m_Page == null || m_hWnd == IntPtr.Zero) return false;
            m_TransferPending = true;
            if (!PostToWindow(m_hWnd, WM_TWAIN_STANDIN, (IntPtr)(int)TwainCommand.TransferReady, IntPtr.Zero))
            {
                m_TransferPending = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Whether the message is the scanner's: TwainCommand.Not for any other message; for the
        /// scanner's the command it carries (Null once the transfer it announced is no longer pending).
        /// </summary>
        public TwainCommand PassMessage(ref Message m)
        {
            if (m.Msg != WM_TWAIN_STANDIN || m.HWnd != m_hWnd) return TwainCommand.Not;
            if (!m_TransferPending) return TwainCommand.Null;
            m_TransferPending = false;
            return (TwainCommand)(int)m.WParam;
        }

        /// <summary>
        /// Scans every page: each as a packed DIB (BITMAPINFOHEADER, palette if any, bottom-up rows) in
        /// memory from Marshal.AllocHGlobal, which the receiver frees with GlobalFree. The resolution
        /// goes into info.
        /// </summary>
        public ArrayList TransferPictures(ref TwImageInfo info)
        {
            ArrayList pictures = new ArrayList();
            if (m_Page == null) return pictures;
            if (info == null) info = new TwImageInfo();
            info.XResolution = m_Resolution;
            info.YResolution = m_Resolution;

            int pages = 1;
            try
            {
                pages = m_Page.GetFrameCount(FrameDimension.Page);
            }
            catch (Exception)
            {
                pages = 1;
            }
            for (int i = 0; i < pages; i++)
            {
                if (pages > 1) m_Page.SelectActiveFrame(FrameDimension.Page, i);
                pictures.Add(ScanPage());
            }
            return pictures;
        }

        /// <summary>Closes the source: the page is released and a pending transfer dropped.</summary>
        public void CloseSrc()
        {
            m_TransferPending = false;
            if (m_Page != null)
            {
                m_Page.Dispose();
                m_Page = null;
            }
            if (m_PageStream != null)
            {
                m_PageStream.Dispose();
                m_PageStream = null;
            }
            m_PagePath = null;
        }

        private static string PageSetting()
        {
            string path = Environment.GetEnvironmentVariable(PageVariable);
            if (!string.IsNullOrEmpty(path)) return path;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PageRegistryKey))
            {
                if (key == null) return null;
                path = key.GetValue("Page") as string;
            }
            return string.IsNullOrEmpty(path) ? null : path;
        }

        /// <summary>
        /// A page's resolution in whole dpi, as the scan's counts (a PNG's 5906 dots per metre are 150 dpi);
        /// 96 when the page has none.
        /// </summary>
        private static float WholeDpi(float dpi)
        {
            return dpi > 0 ? (float)Math.Round(dpi) : 96F;
        }

        /// <summary>
        /// A fixed dialog (360 wide) with the given controls, then an accept button of the given text and
        /// a Cancel button, side by side at the bottom right.
        /// </summary>
        private static Form OkCancelDialog(string text, int clientHeight, string okText, int buttonTop, params Control[] controls)
        {
            Form dialog = new Form();
            dialog.Text = text;
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.MinimizeBox = false;
            dialog.MaximizeBox = false;
            dialog.ShowInTaskbar = false;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.ClientSize = new Size(360, clientHeight);

            Button ok = new Button();
            ok.Text = okText;
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(190, buttonTop, 75, 26);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(275, buttonTop, 75, 26);
            dialog.Controls.AddRange(controls);
            dialog.Controls.AddRange(new Control[] { ok, cancel });
            dialog.AcceptButton = ok;
            dialog.CancelButton = cancel;
            return dialog;
        }

        /// <summary>The scanner's settings dialog; true when confirmed.</summary>
        private bool ShowSettings()
        {
            Label page = new Label();
            page.Text = "Page: " + m_PagePath;
            page.AutoEllipsis = true;
            page.SetBounds(10, 10, 340, 20);
            Label resolutionLabel = new Label();
            resolutionLabel.Text = "Resolution (dpi):";
            resolutionLabel.SetBounds(10, 42, 120, 20);
            NumericUpDown resolution = new NumericUpDown();
            resolution.Minimum = 10;
            resolution.Maximum = 2400;
            resolution.Value = Math.Max(resolution.Minimum, Math.Min(resolution.Maximum, (decimal)m_Resolution));
            resolution.SetBounds(140, 40, 100, 22);
            Label modeLabel = new Label();
            modeLabel.Text = "Mode:";
            modeLabel.SetBounds(10, 77, 120, 20);
            ComboBox mode = new ComboBox();
            mode.DropDownStyle = ComboBoxStyle.DropDownList;
            mode.Items.AddRange(new object[] { "Colour", "Greyscale", "Black and white" });
            mode.SelectedIndex = (int)m_Mode;
            mode.SetBounds(140, 74, 150, 22);
            using (Form dialog = OkCancelDialog(SourceName, 150, "Scan", 114, page, resolutionLabel, resolution, modeLabel, mode))
            {
                if (dialog.ShowDialog(m_Form) != DialogResult.OK) return false;
                m_Resolution = (float)resolution.Value;
                m_Mode = (ScanMode)mode.SelectedIndex;
                return true;
            }
        }

        /// <summary>The current frame of the page, scanned at m_Resolution in m_Mode, as a packed DIB.</summary>
        private IntPtr ScanPage()
        {
            float pageDpiX = WholeDpi(m_Page.HorizontalResolution);
            float pageDpiY = WholeDpi(m_Page.VerticalResolution);
            int width = Math.Max(1, (int)Math.Round(m_Page.Width * m_Resolution / pageDpiX));
            int height = Math.Max(1, (int)Math.Round(m_Page.Height * m_Resolution / pageDpiY));

            // the paper is white: transparent parts of the page come out white
            byte[] rgb;
            int rgbStride;
            using (Bitmap scan = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(scan))
                {
                    g.Clear(Color.White);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    using (ImageAttributes edges = new ImageAttributes())
                    {
                        // mirrored edges keep the border pixels from blending with the background
                        edges.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                        g.DrawImage(m_Page, new Rectangle(0, 0, width, height), 0, 0, m_Page.Width, m_Page.Height, GraphicsUnit.Pixel, edges);
                    }
                }
                BitmapData data = scan.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                try
                {
                    rgbStride = Math.Abs(data.Stride);
                    rgb = new byte[rgbStride * height];
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), rgb, y * rgbStride, width * 3);
                    }
                }
                finally
                {
                    scan.UnlockBits(data);
                }
            }

            short bitCount = m_Mode == ScanMode.Colour ? (short)24 : m_Mode == ScanMode.Greyscale ? (short)8 : (short)1;
            int colours = bitCount == 24 ? 0 : 1 << bitCount;
            int stride = ((width * bitCount + 31) & ~31) >> 3;
            const int headerSize = 40;
            int pixelOffset = headerSize + colours * 4;
            byte[] dib = new byte[pixelOffset + stride * height];

            int pelsPerMeter = (int)Math.Round(m_Resolution / 0.0254);
            WriteInt(dib, 0, headerSize);
            WriteInt(dib, 4, width);
            WriteInt(dib, 8, height);                // positive: rows bottom-up
            WriteShort(dib, 12, 1);
            WriteShort(dib, 14, bitCount);
            WriteInt(dib, 16, 0);                    // BI_RGB
            WriteInt(dib, 20, stride * height);
            WriteInt(dib, 24, pelsPerMeter);
            WriteInt(dib, 28, pelsPerMeter);
            WriteInt(dib, 32, colours);
            WriteInt(dib, 36, 0);
            for (int i = 0; i < colours; i++)
            {
                // grey ramp (for 1 bit: black, white) as RGBQUAD
                byte v = (byte)(i * 255 / (colours - 1));
                dib[headerSize + i * 4] = v;
                dib[headerSize + i * 4 + 1] = v;
                dib[headerSize + i * 4 + 2] = v;
            }

            for (int y = 0; y < height; y++)
            {
                int src = y * rgbStride;
                int dst = pixelOffset + (height - 1 - y) * stride;
                switch (bitCount)
                {
                    case 24:
                        Buffer.BlockCopy(rgb, src, dib, dst, width * 3);
                        break;
                    case 8:
                        for (int x = 0; x < width; x++)
                        {
                            dib[dst + x] = Grey(rgb, src + x * 3);
                        }
                        break;
                    default:
                        for (int x = 0; x < width; x++)
                        {
                            if (Grey(rgb, src + x * 3) >= 128) dib[dst + (x >> 3)] |= (byte)(0x80 >> (x & 7));
                        }
                        break;
                }
            }

            IntPtr hDib = Marshal.AllocHGlobal(dib.Length);
            Marshal.Copy(dib, 0, hDib, dib.Length);
            return hDib;
        }

        // rgb holds B, G, R
        private static byte Grey(byte[] rgb, int i)
        {
            return (byte)((rgb[i + 2] * 299 + rgb[i + 1] * 587 + rgb[i] * 114) / 1000);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            BitConverter.GetBytes(value).CopyTo(buffer, offset);
        }

        private static void WriteShort(byte[] buffer, int offset, short value)
        {
            BitConverter.GetBytes(value).CopyTo(buffer, offset);
        }

        /// <summary>
        /// Posts a message into the window's message queue, where the program's message filter sees it:
        /// through Mono's Windows Forms driver (XplatUI) when it runs there, otherwise through user32.
        /// </summary>
        private static bool PostToWindow(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Assembly forms = typeof(Control).Assembly;
            Type xplatUI = forms.GetType("System.Windows.Forms.XplatUI");
            Type msgType = forms.GetType("System.Windows.Forms.Msg");
            if (xplatUI != null && msgType != null)
            {
                MethodInfo post = xplatUI.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new Type[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
                if (post != null)
                {
                    return (bool)post.Invoke(null, new object[] { hWnd, Enum.ToObject(msgType, msg), wParam, lParam });
                }
            }
            return PostMessage(hWnd, msg, wParam, lParam);
        }

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
