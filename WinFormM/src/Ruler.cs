/*
 * Draws a horizontal or vertical scale for an image view. PixelsPerUnit turns the scale mode, the
 * screen DPI and the zoom into pixels per unit, and MajorStep picks a round distance between
 * numbered marks. OnPaint then walks minor marks along the length, giving each a height by its
 * place within the division. Mouse tracking listens to both the ruler and its current parent, maps
 * each point to ruler coordinates through screen coordinates, and stores one position that OnPaint
 * draws as a red line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormM
{
	public enum enumOrientation { orHorizontal, orVertical }

	public enum enumRulerAlignment { raTopOrLeft, raMiddle, raBottomOrRight }

	public enum enumScaleMode { smPoints, smPixels, smCentimetres, smInches }

	/// <summary>
	/// Ruler beside the image window's picture. The scale starts at StartValue and is stretched by
	/// ZoomFactor; points, centimetres and inches use the screen's resolution. Major marks carry
	/// numbers and are split into Divisions; the middle mark is 1/MiddleMarkFactor and the other
	/// marks 1/DivisionMarkFactor of the ruler's thickness. With MouseTrackingOn a line follows the
	/// mouse over the ruler and its parent. A right click offers the scale modes; picking one
	/// raises ScaleModeChanged.
	/// </summary>
	public class Ruler : Control
	{
		public class ScaleModeChangedEventArgs : EventArgs
		{
			public enumScaleMode Mode;

			public ScaleModeChangedEventArgs(enumScaleMode mode)
			{
				Mode = mode;
			}
		}

		public delegate void ScaleModeChangedEvent(object sender, ScaleModeChangedEventArgs e);

		public event ScaleModeChangedEvent ScaleModeChanged;

		private enumOrientation m_Orientation = enumOrientation.orHorizontal;
		private enumRulerAlignment m_RulerAlignment = enumRulerAlignment.raBottomOrRight;
		private enumScaleMode m_ScaleMode = enumScaleMode.smPixels;
		private bool m_bActualSize = true;
		private int m_nDivisionMarkFactor = 5;
		private int m_nMiddleMarkFactor = 3;
		private int m_nDivisions = 10;
		private int m_nMajorInterval = 100;
		private bool m_bMouseTrackingOn;
		private bool m_bVerticalNumbers = true;
		private double m_dStartValue;
		private double m_dZoomFactor = 1;
		/// <summary>
		/// -1 means there is no position to draw; OnPaint also skips values outside 0..length.
		/// </summary>
		private int m_nMousePosition = -1;
		/// <summary>
		/// Holds the parent whose MouseMove this ruler subscribed to, so the handler can be removed
		/// when the ruler moves to another parent.
		/// </summary>
		private Control m_TrackedParent;

		public Ruler()
		{
			// ResizeRedraw repaints the whole ruler on every size change, because the number and
			// places of the marks depend on the length.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach (enumScaleMode mode in Enum.GetValues(typeof(enumScaleMode)))
			{
				// Substring(2) drops the two-letter prefix of each enum name, so smCentimetres
				// shows as "Centimetres"; the Tag keeps the actual value for the click handler.
				ToolStripMenuItem item = new ToolStripMenuItem(mode.ToString().Substring(2));
				item.Tag = mode;
				item.Click += new EventHandler(ScaleModeMenu_Click);
				menu.Items.Add(item);
			}
			// The checks are refreshed every time the menu opens, so they follow changes made
			// through the ScaleMode property as well as through the menu.
			menu.Opening += delegate
			{
				foreach (ToolStripMenuItem item in menu.Items) item.Checked = (enumScaleMode)item.Tag == m_ScaleMode;
			};
			ContextMenuStrip = menu;
		}

		private void ScaleModeMenu_Click(object sender, EventArgs e)
		{
			ScaleMode = (enumScaleMode)((ToolStripMenuItem)sender).Tag;
		}

		public enumOrientation Orientation { get { return m_Orientation; } set { m_Orientation = value; Invalidate(); } }
		public enumRulerAlignment RulerAlignment { get { return m_RulerAlignment; } set { m_RulerAlignment = value; Invalidate(); } }
		public bool ActualSize { get { return m_bActualSize; } set { m_bActualSize = value; Invalidate(); } }
		/// <summary>
		/// The factor and count setters are kept at 1 or more because OnPaint divides by the
		/// factors and by Divisions and takes remainders by Divisions.
		/// </summary>
		public int DivisionMarkFactor { get { return m_nDivisionMarkFactor; } set { m_nDivisionMarkFactor = Math.Max(1, value); Invalidate(); } }
		public int MiddleMarkFactor { get { return m_nMiddleMarkFactor; } set { m_nMiddleMarkFactor = Math.Max(1, value); Invalidate(); } }
		public int Divisions { get { return m_nDivisions; } set { m_nDivisions = Math.Max(1, value); Invalidate(); } }
		public int MajorInterval { get { return m_nMajorInterval; } set { m_nMajorInterval = Math.Max(1, value); Invalidate(); } }
		public bool VerticalNumbers { get { return m_bVerticalNumbers; } set { m_bVerticalNumbers = value; Invalidate(); } }
		public double StartValue { get { return m_dStartValue; } set { m_dStartValue = value; Invalidate(); } }
		/// <summary>
		/// A zoom of zero or less is ignored, which keeps PixelsPerUnit positive, so the loop in
		/// MajorStep always ends.
		/// </summary>
		public double ZoomFactor { get { return m_dZoomFactor; } set { if (value > 0) m_dZoomFactor = value; Invalidate(); } }

		public bool MouseTrackingOn
		{
			get { return m_bMouseTrackingOn; }
			// Turning tracking on or off drops the old position, so a stale line is not drawn
			// until the mouse moves again.
			set { m_bMouseTrackingOn = value; m_nMousePosition = -1; Invalidate(); }
		}

		public enumScaleMode ScaleMode
		{
			get { return m_ScaleMode; }
			set
			{
				// Setting the current mode again, for example by picking the checked menu item,
				// neither repaints nor raises ScaleModeChanged.
				if (m_ScaleMode == value) return;
				m_ScaleMode = value;
				Invalidate();
				if (ScaleModeChanged != null) ScaleModeChanged(this, new ScaleModeChangedEventArgs(value));
			}
		}

		/// <summary>
		/// Screen pixels per unit of the scale, zoom included.
		/// </summary>
		internal double PixelsPerUnit(float dpi)
		{
			// With ActualSize off, the scale assumes 96 DPI whatever the device reports.
			if (!m_bActualSize) dpi = 96;
			double unit;
			switch (m_ScaleMode)
			{
				// At 96 DPI and zoom 1, one unit is 1.33 pixels for points, 37.8 for centimetres,
				// 96 for inches and 1 for pixels.
				case enumScaleMode.smPoints: unit = dpi / 72.0; break;
				case enumScaleMode.smCentimetres: unit = dpi / 2.54; break;
				case enumScaleMode.smInches: unit = dpi; break;
				default: unit = 1; break;
			}
			return unit * m_dZoomFactor;
		}

		/// <summary>
		/// Units between two numbered marks: MajorInterval for pixels and points, 1 for
		/// centimetres and inches, widened (x2, x5, x10 ...) until the marks are 50 pixels apart.
		/// </summary>
		internal double MajorStep(double dPixelsPerUnit)
		{
			// The factors 2, 2.5, 2 in turn give the series 1, 2, 5, 10, 20, 50 and so on.
			// Centimetres at 96 DPI: 1 cm is 37.8 pixels, which is under 50, so the step becomes 2
			// (75.6 pixels). Pixels at zoom 0.25: 100 units is 25 pixels, so the step becomes 200
			// (50 pixels).
			double step = (m_ScaleMode == enumScaleMode.smPixels || m_ScaleMode == enumScaleMode.smPoints) ? m_nMajorInterval : 1;
			double[] factors = { 2, 2.5, 2 };
			int i = 0;
			while (step * dPixelsPerUnit < 50)
			{
				step *= factors[i++ % 3];
			}
			return step;
		}

		/// <summary>
		/// The picture beside the rulers is drawn at a fixed offset (the panel's PaintBorders), so a
		/// ruler keeps its designed place and thickness when the panel scales its controls to its font.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The handler is removed from the old parent before the new one is subscribed, so a
			// ruler moved between parents does not keep receiving the old parent's mouse moves.
			if (m_TrackedParent != null) m_TrackedParent.MouseMove -= new MouseEventHandler(Parent_MouseMove);
			m_TrackedParent = Parent;
			if (m_TrackedParent != null) m_TrackedParent.MouseMove += new MouseEventHandler(Parent_MouseMove);
		}

		private void Parent_MouseMove(object sender, MouseEventArgs e)
		{
			// Going through screen coordinates lets Track treat points from the parent and from
			// the ruler the same way.
			Track(m_TrackedParent.PointToScreen(e.Location));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Track(PointToScreen(e.Location));
		}

		private void Track(Point screen)
		{
			if (!m_bMouseTrackingOn) return;
			Point p = PointToClient(screen);
			// Over the parent the position can be negative or beyond the ruler's length; it is
			// stored as it is, and OnPaint draws no line then.
			m_nMousePosition = m_Orientation == enumOrientation.orHorizontal ? p.X : p.Y;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			bool horizontal = m_Orientation == enumOrientation.orHorizontal;
			int length = horizontal ? Width : Height;
			int thickness = horizontal ? Height : Width;
			double ppu = PixelsPerUnit(horizontal ? g.DpiX : g.DpiY);
			double major = MajorStep(ppu);
			// minorPx is the distance in pixels between two neighbouring marks.
			double minorPx = major * ppu / m_nDivisions;

			using (Pen pen = new Pen(ForeColor))
			using (Brush brush = new SolidBrush(ForeColor))
			{
				// Together with the loop's <=, this draws a mark or two past the end, so a final
				// partial division is never left without marks.
				int nMarks = (int)(length / minorPx) + 1;
				for (int i = 0; i <= nMarks; i++)
				{
					int pos = (int)Math.Round(i * minorPx);
					int mark;
					// Every Divisions-th mark is a full-thickness major mark. A half-way mark
					// exists only for an even Divisions: with 10 it is mark 5, at thickness /
					// MiddleMarkFactor.
					if (i % m_nDivisions == 0) mark = thickness;
					else if (m_nDivisions % 2 == 0 && i % m_nDivisions == m_nDivisions / 2) mark = thickness / m_nMiddleMarkFactor;
					else mark = thickness / m_nDivisionMarkFactor;
					DrawMark(g, pen, horizontal, pos, mark, thickness);
					if (i % m_nDivisions == 0)
					{
						// i / m_nDivisions is integer division and counts major marks: with
						// Divisions 10 and a step of 50, mark 20 is labelled StartValue + 100.
						// "0.##" shows at most two decimals.
						string strValue = (m_dStartValue + i / m_nDivisions * major).ToString("0.##");
						if (horizontal)
						{
							g.DrawString(strValue, Font, brush, pos + 2, 1);
						}
						else if (m_bVerticalNumbers)
						{
							using (StringFormat sf = new StringFormat(StringFormatFlags.DirectionVertical))
								g.DrawString(strValue, Font, brush, 1, pos + 2, sf);
						}
						else
						{
							g.DrawString(strValue, Font, brush, 1, pos + 2);
						}
					}
				}
				if (m_bMouseTrackingOn && m_nMousePosition >= 0 && m_nMousePosition < length)
				{
					using (Pen track = new Pen(Color.Red))
					{
						if (horizontal) g.DrawLine(track, m_nMousePosition, 0, m_nMousePosition, Height);
						else g.DrawLine(track, 0, m_nMousePosition, Width, m_nMousePosition);
					}
				}
				// The border is drawn last so it stays on top of marks at the edges.
				g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}

		private void DrawMark(Graphics g, Pen pen, bool horizontal, int pos, int mark, int thickness)
		{
			int from;
			switch (m_RulerAlignment)
			{
				case enumRulerAlignment.raTopOrLeft: from = 0; break;
				case enumRulerAlignment.raMiddle: from = (thickness - mark) / 2; break;
				// raBottomOrRight, the default, makes the marks grow from the far edge towards the
				// near one.
				default: from = thickness - mark; break;
			}
			if (horizontal) g.DrawLine(pen, pos, from, pos, from + mark);
			else g.DrawLine(pen, from, pos, from + mark, pos);
		}
	}
}
