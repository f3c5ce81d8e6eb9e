using System;

namespace Options
{
    /// <summary>
    /// Argument of shell32 SHFileOperation (cCommon). Field order must match the native shell
    /// structure, and strings marshal as ANSI by default.
    /// </summary>
    public struct SHFILEOPSTRUCT
    {
        public IntPtr hwnd;
        public int wFunc;
        public string pFrom;
        public string pTo;
        public int fFlags;
        public bool fAnyOperationsAborted;
        public IntPtr hNameMappings;
        public string lpszProgressTitle;
    }

    /// <summary>
    /// SHFILEOPSTRUCT.wFunc values.
    /// </summary>
    public enum FileOps
    {
        FO_COPY = 0x0002,
        FO_DELETE = 0x0003,
    }

    /// <summary>
    /// SHFILEOPSTRUCT.fFlags values.
    /// </summary>
    [Flags]
    public enum FILEOP_FLAGS
    {
        FOF_SILENT = 0x0004,
        FOF_RENAMEONCOLLISION = 0x0008,
        FOF_NOCONFIRMATION = 0x0010,
        FOF_ALLOWUNDO = 0x0040,
        FOF_SIMPLEPROGRESS = 0x0100,
    }

    /// <summary>
    /// Special folder ids for shell32 SHGetFolderPath (cCommon.GetSpecialFolderPath).
    /// </summary>
    public enum CSIDL
    {
        CSIDL_DESKTOP = 0x0000,
        CSIDL_PERSONAL = 0x0005,
        CSIDL_MYMUSIC = 0x000d,
        CSIDL_TEMPLATES = 0x0015,
        CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019,
        CSIDL_APPDATA = 0x001a,
        CSIDL_LOCAL_APPDATA = 0x001c,
        CSIDL_COMMON_APPDATA = 0x0023,
        CSIDL_WINDOWS = 0x0024,
        CSIDL_SYSTEM = 0x0025,
        CSIDL_PROGRAM_FILES = 0x0026,
        CSIDL_PROGRAM_FILES_COMMON = 0x002b,
        CSIDL_COMMON_TEMPLATES = 0x002d,
        CSIDL_COMMON_DOCUMENTS = 0x002e,
    }
}
