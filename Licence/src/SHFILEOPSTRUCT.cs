/*
 * SendToRecycler fills hwnd, wFunc, pFrom and fFlags, leaves the rest at defaults, and passes it
 * by reference to SHFileOperation.
 */
using System;

namespace Licence
{
    public struct SHFILEOPSTRUCT
    {
        public IntPtr hwnd;
        public int wFunc;
        /// <summary>
        /// Holds the caller's file list with an extra appended null character.
        /// </summary>
        public string pFrom;
        public string pTo;
        public int fFlags;
        public bool fAnyOperationsAborted;
        public IntPtr hNameMappings;
        public string lpszProgressTitle;
    }
}
