using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WinFormM;

namespace GdiPlusLib
{
	/// <summary>
	/// GDI+ helpers: the file dialog filters of the installed codecs, saving with the storage
	/// options' encoder parameters, and a Bitmap from a packed DIB.
	/// </summary>
	public static class Gdip
	{
		/// <summary>
		/// "description|patterns" pairs of every installed decoder, without a leading or trailing
		/// "|", e.g. "BMP (*.BMP;*.DIB)|*.BMP;*.DIB|JPEG (*.JPG;*.JPEG)|*.JPG;*.JPEG".
		/// </summary>
		public static string imgExtensionsOpen
		{
			get { return Filter(ImageCodecInfo.GetImageDecoders()); }
		}

		/// <summary>
		/// The TIFF encoder's filter pair.
		/// </summary>
		public static string imgExtensionsSaveTiff
		{
			get { return Filter(new ImageCodecInfo[] { StorageOptions.m_TifImageCodecInfo }); }
		}

		private static string imgExtensionsSave
		{
			get { return Filter(ImageCodecInfo.GetImageEncoders()); }
		}

		private static string Filter(ImageCodecInfo[] codecs)
		{
			string strFilter = "";
			foreach (ImageCodecInfo codec in codecs)
			{
				if (codec == null) continue;
				if (strFilter != "") strFilter += "|";
				strFilter += codec.FormatDescription + " (" + codec.FilenameExtension + ")|" + codec.FilenameExtension;
			}
			return strFilter;
		}

		/// <summary>
		/// Saves in the format that the file's extension names. The encoder parameters come from
		/// the storage options page of that format. On failure strResult holds the reason.
		/// </summary>
		public static bool SaveImage(Bitmap bmp, string strFilename, ref string strResult)
		{
			ImageCodecInfo codec = null;
			string strExt = "*" + Path.GetExtension(strFilename).ToUpper();
			foreach (ImageCodecInfo encoder in ImageCodecInfo.GetImageEncoders())
			{
				foreach (string strPattern in encoder.FilenameExtension.ToUpper().Split(';'))
				{
					if (strPattern == strExt) codec = encoder;
				}
			}
			if (codec == null || bmp == null)
			{
				strResult = Resourcen.strUnknownPictureFormat + " " + strFilename;
				return false;
			}

			try
			{
				bmp.Save(strFilename, codec, EncoderParametersOf(codec));
			}
			catch (Exception ex)
			{
				strResult = Resourcen.strErrorSavingFile + " " + strFilename + ": " + ex.Message;
				return false;
			}
			strResult = "";
			return true;
		}

		/// <summary>
		/// Asks for a file name with a save dialog, starting with strFilename, and saves there.
		/// strFilename then holds the chosen name.
		/// </summary>
		public static bool SaveImageAs(Bitmap bmp, ref string strFilename, ref string strResult)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = imgExtensionsSave;
			sfd.FileName = strFilename;
			sfd.AddExtension = true;
			if (sfd.ShowDialog() != DialogResult.OK)
			{
				strResult = "";
				return false;
			}
			if (!SaveImage(bmp, sfd.FileName, ref strResult))
			{
				return false;
			}
			strFilename = sfd.FileName;
			return true;
		}

		/// <summary>
		/// The parameters of the format's storage options page, or null when it sets none.
		/// </summary>
		private static EncoderParameters EncoderParametersOf(ImageCodecInfo codec)
		{
			MdiParent parent = null;
			foreach (Form f in Application.OpenForms)
			{
				if (f is MdiParent) parent = (MdiParent)f;
			}
			if (codec.Clsid == StorageOptions.m_TifImageCodecInfo.Clsid)
			{
				if (StorageOptions.m_tif == null) StorageOptions.m_tif = new StorageOptionsTif(parent);
				return StorageOptions.m_tif.GenerateEncoderInfo() == 0 ? null : StorageOptionsTif.m_EncoderParameters;
			}
			if (codec.Clsid == StorageOptions.m_JpgImageCodecInfo.Clsid)
			{
				if (StorageOptions.m_jpg == null) StorageOptions.m_jpg = new StorageOptionsJpg(parent);
				return StorageOptions.m_jpg.GenerateEncoderInfo() == 0 ? null : StorageOptionsJpg.m_EncoderParameters;
			}
			return null;
		}

		/// <summary>
		/// Builds a Bitmap from a packed DIB: pDIB points at the BITMAPINFOHEADER (followed by the
		/// colour table), pPixel at the first pixel row. Bottom-up DIBs (positive height) are
		/// turned upright.
		/// </summary>
		public static Bitmap BitmapFromDIB(IntPtr pDIB, IntPtr pPixel)
		{
			int biSize = Marshal.ReadInt32(pDIB, 0);
			int biWidth = Marshal.ReadInt32(pDIB, 4);
			int biHeight = Marshal.ReadInt32(pDIB, 8);
			int biBitCount = Marshal.ReadInt16(pDIB, 14);
			int biXPelsPerMeter = Marshal.ReadInt32(pDIB, 24);
			int biYPelsPerMeter = Marshal.ReadInt32(pDIB, 28);
			int biClrUsed = Marshal.ReadInt32(pDIB, 32);

			PixelFormat pf;
			switch (biBitCount)
			{
				case 1: pf = PixelFormat.Format1bppIndexed; break;
				case 4: pf = PixelFormat.Format4bppIndexed; break;
				case 8: pf = PixelFormat.Format8bppIndexed; break;
				case 24: pf = PixelFormat.Format24bppRgb; break;
				case 32: pf = PixelFormat.Format32bppRgb; break;
				default: throw new NotSupportedException(biBitCount + " bpp");
			}

			int height = Math.Abs(biHeight);
			Bitmap bmp = new Bitmap(biWidth, height, pf);
			if (biBitCount <= 8)
			{
				int colors = biClrUsed != 0 ? biClrUsed : 1 << biBitCount;
				ColorPalette pal = bmp.Palette;
				for (int i = 0; i < colors && i < pal.Entries.Length; i++)
				{
					int rgbq = Marshal.ReadInt32(pDIB, biSize + i * 4);
					pal.Entries[i] = Color.FromArgb((rgbq >> 16) & 0xFF, (rgbq >> 8) & 0xFF, rgbq & 0xFF);
				}
				bmp.Palette = pal;
			}

			int stride = ((biWidth * biBitCount + 31) & ~31) >> 3;
			byte[] row = new byte[stride];
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, biWidth, height), ImageLockMode.WriteOnly, pf);
			try
			{
				for (int y = 0; y < height; y++)
				{
					int src = biHeight > 0 ? height - 1 - y : y;
					Marshal.Copy(new IntPtr(pPixel.ToInt64() + (long)src * stride), row, 0, stride);
					Marshal.Copy(row, 0, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), Math.Min(stride, Math.Abs(bd.Stride)));
				}
			}
			finally
			{
				bmp.UnlockBits(bd);
			}
			if (biXPelsPerMeter > 0 && biYPelsPerMeter > 0)
			{
				bmp.SetResolution(biXPelsPerMeter / 39.37008f, biYPelsPerMeter / 39.37008f);
			}
			return bmp;
		}
	}
}
