namespace WinFormM
{
	/// <summary>
	/// Kind of a node in the XML description tree. NONE (0) is the default for names that match
	/// no kind.
	/// </summary>
	public enum ObjectType
	{
		NONE = 0,
		ROOT, ELEM, DTD, COMMENT, FILE, DEFAULT, PRINT, ZOOM, PREVIEW, POSITION,
		LINE, RECT, CIRC, IMAGE, TEXT, DATE, UPDOWN, COLOR, PEN, FILL,
		DASHCAP, DASHSTYLE, STARTLINECAP, ENDLINECAP, LINEJOIN, SIZE, FILLSTYLE, FONT, NAME, STYLE,
		DESC, PICTURE
	}
}
