/*
 * Declares managed copies of shell structures and the few constants passed with them. SHFILEINFO
 * has sequential layout with fixed inline string buffers, so it matches the native structure when
 * marshalled. The enums hold only the flag and message values that are given here.
 */
using System;
using System.Runtime.InteropServices;

namespace WinFormM
{
	/// <summary>
	/// Shell structures and constants used by cCommon.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct SHFILEINFO
	{
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;
		/// <summary>
		/// The two string buffers are fixed in size and stored inline, as the native layout
		/// requires; longer strings are cut to fit.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = cCommon.MAX_PATH)]
		public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}

	public struct SHFILEOPSTRUCT
	{
		public IntPtr hwnd;
		public int wFunc;
		public string pFrom;
		public string pTo;
		public ushort fFlags;
		/// <summary>
		/// By default a bool field marshals as a 4-byte Win32 BOOL.
		/// </summary>
		public bool fAnyOperationsAborted;
		public IntPtr hNameMappings;
		public string lpszProgressTitle;
	}

	// Only the type is used, as the parameter of cCommon.GetSpecialFolderPath.
	public enum CSIDL
	{
	}

	public enum FO_Func : uint
	{
		FO_DELETE = 3,
	}

	[Flags]
	public enum SHGFI : uint
	{
		/// <summary>
		/// The value 0 means large icons are the default whenever SHGFI_SMALLICON is not set.
		/// </summary>
		SHGFI_LARGEICON = 0x0,
		SHGFI_SMALLICON = 0x1,
		SHGFI_USEFILEATTRIBUTES = 0x10,
		SHGFI_SYSICONINDEX = 0x4000,
	}

	public enum TVM
	{
		SETIMAGELIST = 0x1109,
	}

	public enum TVSIL
	{
		NORMAL = 0,
	}

	public enum LVM
	{
		SETIMAGELIST = 0x1003,
	}

	public enum LVSIL
	{
		SMALL = 1,
	}
}
