/*
 * Converts any image to a grey-only indexed bitmap. It first draws the source into a 32-bit ARGB
 * copy so that every input format reads as four bytes per pixel, then computes a weighted grey
 * level for each pixel. That level is written as is into a palette of 256 greys, or as a
 * thresholded bit into a black-and-white palette. The input bitmap is only read.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WinFormM
{
	/// <summary>
	/// Reduces an image to 1 bit (black and white) or 8 bit (256 grey levels) indexed. Other
	/// depths are returned unchanged.
	/// </summary>
	public static class ColorReduction
	{
		public static Bitmap ColorReductionToMonochromeBitBlt(Bitmap bmp, int nBpp)
		{
			if (nBpp != 1 && nBpp != 8)
			{
				// The same object comes back, not a copy, so disposing the result also disposes
				// the input.
				return bmp;
			}

			int w = bmp.Width, h = bmp.Height;
			Bitmap src = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(src))
			{
				g.DrawImage(bmp, new Rectangle(0, 0, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
			}
			BitmapData sd = src.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] s = new byte[sd.Stride * h];
			Marshal.Copy(sd.Scan0, s, 0, s.Length);
			src.UnlockBits(sd);
			src.Dispose();

			PixelFormat pf = nBpp == 1 ? PixelFormat.Format1bppIndexed : PixelFormat.Format8bppIndexed;
			Bitmap dst = new Bitmap(w, h, pf);
			ColorPalette pal = dst.Palette;
			for (int i = 0; i < pal.Entries.Length; i++)
			{
				// The 1-bit palette has two entries, giving 0 black and 1 white (255); in 8 bits
				// entry i is grey i, so each pixel byte equals its grey level.
				int v = nBpp == 1 ? i * 255 : i;
				pal.Entries[i] = Color.FromArgb(v, v, v);
			}
			// Bitmap.Palette returns a copy, so the edited palette has to be assigned back.
			dst.Palette = pal;

			BitmapData dd = dst.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, pf);
			byte[] d = new byte[dd.Stride * h];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int p = y * sd.Stride + x * 4;
					// Bytes are stored as B, G, R, A; the weights sum to 1000, so white stays 255
					// and pure red gives 255*299/1000 = 76.
					int grey = (s[p + 2] * 299 + s[p + 1] * 587 + s[p] * 114) / 1000;
					if (nBpp == 8)
					{
						d[y * dd.Stride + x] = (byte)grey;
					}
					else if (grey >= 128)
					{
						// Bits run from the most significant end: x = 10 sets bit 0x80 >> 2 = 0x20
						// in byte 1. Unset bits stay black because the buffer starts zeroed.
						d[y * dd.Stride + (x >> 3)] |= (byte)(0x80 >> (x & 7));
					}
				}
			}
			Marshal.Copy(d, 0, dd.Scan0, d.Length);
			dst.UnlockBits(dd);
			if (bmp.HorizontalResolution > 0 && bmp.VerticalResolution > 0)
				dst.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
			return dst;
		}
	}
}
