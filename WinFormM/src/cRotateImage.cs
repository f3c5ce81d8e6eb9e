using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace WinFormM
{
	/// <summary>
	/// Rotates an image by any angle (degrees, clockwise) about its centre onto a white
	/// background.
	/// </summary>
	public static class cRotateImage
	{
		/// <summary>
		/// With bGrow the canvas grows to hold the whole rotated image; otherwise it keeps the
		/// original size and the corners are cut off.
		/// </summary>
		public static Bitmap RotateImage(Bitmap bmp, double dDegree, bool bGrow)
		{
			double rad = dDegree * Math.PI / 180.0;
			double cos = Math.Abs(Math.Cos(rad)), sin = Math.Abs(Math.Sin(rad));
			int w = bmp.Width, h = bmp.Height;
			if (bGrow)
			{
				w = (int)Math.Round(bmp.Width * cos + bmp.Height * sin);
				h = (int)Math.Round(bmp.Width * sin + bmp.Height * cos);
			}

			Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			if (bmp.HorizontalResolution > 0 && bmp.VerticalResolution > 0)
				result.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.Clear(Color.White);
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.TranslateTransform(w / 2f, h / 2f);
				g.RotateTransform((float)dDegree);
				g.TranslateTransform(-bmp.Width / 2f, -bmp.Height / 2f);
				g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel);
			}
			return result;
		}
	}
}
