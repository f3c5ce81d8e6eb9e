namespace WinFormM
{
	/// <summary>
	/// Placement of the image on the printed page.
	/// </summary>
	public enum Position
	{
		None, LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom
	}
}
