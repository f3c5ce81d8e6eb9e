// Stand-in for the outside library Fireball.Drawing (class FreeImage): loads PCX and the other formats
// GDI+ lacks by handing on to the native FreeImage library (Debian's libfreeimage3, libfreeimage.so.3).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Fireball.Drawing
{
    /// <summary>
    /// An image loaded by FreeImage. Bpp and the resolution are those of the file; GetBitmap gives a
    /// 24 bpp bitmap (32 bpp with alpha for 32-bit files) for the caller to reduce to Bpp again.
    /// </summary>
    public class FreeImage
    {
        private const string FreeImageLibrary = "libfreeimage.so.3";
        private const int FIF_UNKNOWN = -1;
        private const int FIT_BITMAP = 1;
        private const int FIT_RGBA16 = 10;

        [DllImport(FreeImageLibrary)]
        private static extern int FreeImage_GetFileType(string filename, int size);
        [DllImport(FreeImageLibrary)]
        private static extern int FreeImage_GetFIFFromFilename(string filename);
        [DllImport(FreeImageLibrary)]
        private static extern IntPtr FreeImage_Load(int fif, string filename, int flags);
        [DllImport(FreeImageLibrary)]
        private static extern void FreeImage_Unload(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern int FreeImage_GetImageType(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern uint FreeImage_GetBPP(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern uint FreeImage_GetWidth(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern uint FreeImage_GetHeight(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern uint FreeImage_GetPitch(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern IntPtr FreeImage_GetBits(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern uint FreeImage_GetDotsPerMeterX(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern uint FreeImage_GetDotsPerMeterY(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern IntPtr FreeImage_ConvertToStandardType(IntPtr dib, bool scaleLinear);
        [DllImport(FreeImageLibrary)]
        private static extern IntPtr FreeImage_ConvertTo24Bits(IntPtr dib);
        [DllImport(FreeImageLibrary)]
        private static extern IntPtr FreeImage_ConvertTo32Bits(IntPtr dib);

        private IntPtr m_dib;
        private int m_bpp;
        private int m_dotsPerMeterX;
        private int m_dotsPerMeterY;

        public FreeImage(string filename)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException(filename, filename);
            int fif = FreeImage_GetFileType(filename, 0);
            if (fif == FIF_UNKNOWN)
                fif = FreeImage_GetFIFFromFilename(filename);
            if (fif == FIF_UNKNOWN)
                throw new ArgumentException("Unknown image format: " + filename);
            m_dib = FreeImage_Load(fif, filename, 0);
            if (m_dib == IntPtr.Zero)
                throw new IOException("FreeImage cannot load " + filename);
            m_bpp = (int)FreeImage_GetBPP(m_dib);
            m_dotsPerMeterX = (int)FreeImage_GetDotsPerMeterX(m_dib);
            m_dotsPerMeterY = (int)FreeImage_GetDotsPerMeterY(m_dib);
        }

        ~FreeImage()
        {
            if (m_dib != IntPtr.Zero)
                FreeImage_Unload(m_dib);
            m_dib = IntPtr.Zero;
        }

        /// <summary>Bits per pixel of the loaded image (1, 4, 8, 24, 32 ...).</summary>
        public int Bpp
        {
            get { return m_bpp; }
        }

        public int DotsPerMeterX
        {
            get { return m_dotsPerMeterX; }
        }

        public int DotsPerMeterY
        {
            get { return m_dotsPerMeterY; }
        }

        private static IntPtr Convert(IntPtr dib, bool alpha)
        {
            return alpha ? FreeImage_ConvertTo32Bits(dib) : FreeImage_ConvertTo24Bits(dib);
        }

        /// <summary>
        /// A new bitmap with the pixels of the image: 32 bpp ARGB for 32-bit images, else 24 bpp RGB.
        /// </summary>
        public Bitmap GetBitmap()
        {
            IntPtr standard = IntPtr.Zero;
            IntPtr converted = IntPtr.Zero;
            try
            {
                int type = FreeImage_GetImageType(m_dib);
                bool alpha = (type == FIT_BITMAP && m_bpp == 32) || type == FIT_RGBA16;
                converted = Convert(m_dib, alpha);
                if (converted == IntPtr.Zero)
                {
                    // Other sample types (16-bit grey, float ...) are scaled to 8 bits per sample first.
                    standard = FreeImage_ConvertToStandardType(m_dib, true);
                    if (standard != IntPtr.Zero)
                        converted = Convert(standard, alpha);
                }
                if (converted == IntPtr.Zero)
                    throw new ArgumentException("FreeImage cannot convert the image to " + (alpha ? 32 : 24) + " bpp");

                int width = (int)FreeImage_GetWidth(converted);
                int height = (int)FreeImage_GetHeight(converted);
                int pitch = (int)FreeImage_GetPitch(converted);
                IntPtr bits = FreeImage_GetBits(converted);
                PixelFormat format = alpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
                int rowBytes = width * (alpha ? 4 : 3);

                Bitmap bitmap = new Bitmap(width, height, format);
                // The file's resolution; without one, the 96 dpi a new GDI+ bitmap gets on Windows
                // (libgdiplus leaves it at 0, which SetResolution does not take back).
                if (m_dotsPerMeterX > 0 && m_dotsPerMeterY > 0)
                    bitmap.SetResolution(m_dotsPerMeterX * 0.0254f, m_dotsPerMeterY * 0.0254f);
                else
                    bitmap.SetResolution(96, 96);
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
                try
                {
                    // FreeImage keeps the bottom row first; both store blue, green, red (, alpha).
                    byte[] row = new byte[rowBytes];
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(new IntPtr(bits.ToInt64() + (long)(height - 1 - y) * pitch), row, 0, rowBytes);
                        Marshal.Copy(row, 0, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), rowBytes);
                    }
                }
                finally
                {
                    bitmap.UnlockBits(data);
                }
                return bitmap;
            }
            finally
            {
                if (converted != IntPtr.Zero)
                    FreeImage_Unload(converted);
                if (standard != IntPtr.Zero)
                    FreeImage_Unload(standard);
            }
        }
    }
}
