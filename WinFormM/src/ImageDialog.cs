/*
 * Shows one image, or one page of a multi-page file, at full size in a scrolling window that stays
 * out of the taskbar. SetImage splits off an optional ":N" page suffix, loads the file, picks the
 * page, and copies it into a new Bitmap before the loaded image is disposed, so the window does
 * not hold the file open. The picture box sizes itself to the image, and AutoScroll provides the
 * scroll bars.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace WinFormM
{
	/// <summary>
	/// Modeless viewer of one image at full size. SetImage takes "path" or "path:N", N being the
	/// 1-based TIFF frame.
	/// </summary>
	public class ImageDialog : Form
	{
		private PictureBox pictureBox1 = new PictureBox();

		public ImageDialog()
		{
			Size = new Size(640, 480);
			AutoScroll = true;
			ShowInTaskbar = false;
			pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureBox1.Location = new Point(0, 0);
			Controls.Add(pictureBox1);
		}

		public void SetImage(string strImage)
		{
			string strFile = strImage;
			int nFrame = 0;
			int nColon = strImage.LastIndexOf(':');
			int n;
			// Requiring the colon beyond index 1 ignores a drive colon: "C:\a.tif" keeps its whole
			// name, while "C:\a.tif:3" gives the file "C:\a.tif" and the zero-based page 2.
			if (nColon > 1 && int.TryParse(strImage.Substring(nColon + 1), out n))
			{
				strFile = strImage.Substring(0, nColon);
				nFrame = n - 1;
			}

			Bitmap bmp;
			using (Image img = Image.FromFile(strFile))
			{
				// Page 0 is already active after loading, so a page is selected only past the
				// first.
				if (nFrame > 0)
				{
					img.SelectActiveFrame(FrameDimension.Page, nFrame);
				}
				bmp = new Bitmap(img);
			}
			// The previous picture is disposed only after the new one has loaded, so a load that
			// throws leaves the old image on screen.
			if (pictureBox1.Image != null)
			{
				pictureBox1.Image.Dispose();
			}
			pictureBox1.Image = bmp;
			// The title is taken from the full argument, so any ":N" suffix shows after the file
			// name.
			Text = Path.GetFileName(strImage);
		}
	}
}
