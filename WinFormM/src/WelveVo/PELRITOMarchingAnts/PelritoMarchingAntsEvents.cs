using System.Drawing;

namespace WelveVo.PELRITOMarchingAnts
{
	/// <summary>
	/// Events of the marching-ants selection: a click gives the point, a selection the rectangle.
	/// </summary>
	public delegate void ClickEventHandler(object sender, Point clickedPoint);
	public delegate void RegionDeselectEventHandler(object sender, Point clickedPoint);
	public delegate void RegionSelectEventHandler(object sender, Rectangle selectedRect);
	public delegate void RightClickEventHandler(object sender, Point clickedPoint);
	public delegate void RightRegionDeselectEventHandler(object sender, Point clickedPoint);
	public delegate void RightRegionSelectEventHandler(object sender, Rectangle selectedRect);
}
