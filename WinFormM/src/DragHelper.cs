using System;
using System.Runtime.InteropServices;

namespace WinFormM
{
	/// <summary>
	/// Image list drag functions of comctl32, used for the drag image of a tree node.
	/// </summary>
	public static class DragHelper
	{
		[DllImport("comctl32.dll")]
		public static extern bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot);

		[DllImport("comctl32.dll")]
		public static extern void ImageList_EndDrag();

		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragMove(int x, int y);

		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragShowNolock(bool fShow);

		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragEnter(IntPtr hwndLock, int x, int y);

		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragLeave(IntPtr hwndLock);
	}
}
