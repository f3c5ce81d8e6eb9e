/*
 * Adjusts hue, saturation and lightness of an MdiChild1 window's picture live, as the three
 * sliders move. The constructor keeps a private copy of CurrentBmp, and every slider change runs
 * Apply on that copy with all three current slider values, so the shifts never pile up on an
 * already-adjusted picture. Apply moves each pixel into HSL through System.Drawing.Color, shifts
 * the three parts, and rebuilds RGB with FromHsl and Channel. The copy belongs to the form and is
 * disposed when the form closes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WinFormM
{
	/// <summary>
	/// Hue, saturation and lightness of the image window's picture. Each change is applied at
	/// once to the window's CurrentBmp, computed from the picture as it was when the dialog
	/// opened; the caller restores the old picture on Cancel.
	/// </summary>
	public class HSLColorSpaceForm : Form
	{
		private MdiChild1 m_cMdiChild1;
		private Bitmap m_Original;
		private TrackBar tbHue = new TrackBar();
		private TrackBar tbSaturation = new TrackBar();
		private TrackBar tbLightness = new TrackBar();

		public HSLColorSpaceForm(MdiChild1 cMdiChild1)
		{
			m_cMdiChild1 = cMdiChild1;
			// Without this copy each slider event would start from the last result, so moving Hue
			// back and forth would compound the shifts instead of returning to the start.
			m_Original = (Bitmap)cMdiChild1.CurrentBmp.Clone();

			Text = "HSL";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 200);
			AddRow("Hue", tbHue, -180, 180, 10);
			AddRow("Saturation", tbSaturation, -100, 100, 60);
			AddRow("Lightness", tbLightness, -100, 100, 110);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(190, 165);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(275, 165);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private void AddRow(string strText, TrackBar tb, int min, int max, int y)
		{
			Label l = new Label();
			l.Text = strText;
			l.Location = new Point(10, y + 5);
			l.Size = new Size(80, 20);
			tb.Minimum = min;
			tb.Maximum = max;
			// Gives ten tick intervals on every slider: 36 degrees for Hue (-180..180) and 20 for
			// the two -100..100 sliders.
			tb.TickFrequency = (max - min) / 10;
			tb.Location = new Point(95, y);
			tb.Size = new Size(255, 45);
			tb.ValueChanged += new EventHandler(Values_Changed);
			Controls.Add(l);
			Controls.Add(tb);
		}

		private void Values_Changed(object sender, EventArgs e)
		{
			// The integer slider values -100..100 become shares of -1..1 here, which is the range
			// Shift expects, while Hue is passed in whole degrees.
			m_cMdiChild1.CurrentBmp = Apply(m_Original, tbHue.Value, tbSaturation.Value / 100.0, tbLightness.Value / 100.0);
			m_cMdiChild1.Invalidate(true);
		}

		/// <summary>
		/// Shifts the hue by nHue degrees and moves saturation and lightness by the given share
		/// (-1..1) towards 0 or 1.
		/// </summary>
		internal static Bitmap Apply(Bitmap bmp, int nHue, double dSat, double dLight)
		{
			int w = bmp.Width, h = bmp.Height;
			// Redrawing onto a new 32bpp ARGB bitmap brings any source format, indexed ones
			// included, to one layout of 4 bytes per pixel, which the byte offsets in the loop
			// below rely on.
			Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.DrawImage(bmp, new Rectangle(0, 0, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
			}
			BitmapData bd = result.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			byte[] px = new byte[bd.Stride * h];
			Marshal.Copy(bd.Scan0, px, 0, px.Length);
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					// Rows are addressed by Stride rather than by w * 4, so the offset p always
					// points at the pixel's first byte.
					int p = y * bd.Stride + x * 4;
					// In this format the bytes in memory are blue, green, red, alpha, so the red
					// channel is p + 2; alpha is read neither here nor below, and it keeps its
					// value.
					Color c = Color.FromArgb(px[p + 2], px[p + 1], px[p]);
					// Adding 360 keeps the sum positive before the modulo: a hue of 30 with a
					// shift of -180 gives (30 - 180 + 360) % 360 = 210.
					double hue = (c.GetHue() + nHue + 360) % 360;
					double sat = Shift(c.GetSaturation(), dSat);
					double light = Shift(c.GetBrightness(), dLight);
					Color n = FromHsl(hue, sat, light);
					px[p + 2] = n.R;
					px[p + 1] = n.G;
					px[p] = n.B;
				}
			}
			Marshal.Copy(px, 0, bd.Scan0, px.Length);
			result.UnlockBits(bd);
			// Copies the source's DPI onto the result only when both values are positive.
			if (bmp.HorizontalResolution > 0 && bmp.VerticalResolution > 0)
				result.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
			return result;
		}

		private static double Shift(double v, double d)
		{
			// A positive d moves v that share of the way towards 1 and a negative d moves it
			// towards 0: v = 0.4 with d = 0.5 gives 0.7, and with d = -0.5 gives 0.2. Both results
			// stay in 0..1 while d is in -1..1.
			return d >= 0 ? v + (1 - v) * d : v + v * d;
		}

		private static Color FromHsl(double h, double s, double l)
		{
			// q is the top and p the bottom of the channel range for this lightness and
			// saturation: l = 0.5 with s = 1 gives q = 1 and p = 0.
			double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
			double p = 2 * l - q;
			// Red, green and blue are read one third of the hue circle apart, so for these
			// channels t runs from -1/3 to just under 4/3.
			return Color.FromArgb(Channel(p, q, h / 360 + 1.0 / 3), Channel(p, q, h / 360), Channel(p, q, h / 360 - 1.0 / 3));
		}

		private static int Channel(double p, double q, double t)
		{
			// These two steps wrap t back into 0..1 before it is mapped.
			if (t < 0) t += 1;
			if (t > 1) t -= 1;
			// The mapping is a rising ramp up to 1/6, then q up to 1/2, then a falling ramp up to
			// 2/3, then p. Pure red (h = 0, s = 1, l = 0.5) gives red t = 1/3, so q = 1 and 255.
			// Green gets t = 0 and p = 0. Blue gets t = -1/3, wrapped to 2/3, and so p = 0.
			double v = t < 1.0 / 6 ? p + (q - p) * 6 * t : t < 0.5 ? q : t < 2.0 / 3 ? p + (q - p) * (2.0 / 3 - t) * 6 : p;
			// Clamping to 0..1 before scaling keeps rounding drift from giving a byte below 0 or
			// above 255.
			return (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Only this form holds the snapshot, and it is released once the dialog has closed.
			m_Original.Dispose();
			base.OnFormClosed(e);
		}
	}
}
