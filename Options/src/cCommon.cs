using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

namespace Options
{
    /// <summary>
    /// Static wrappers around shell32 file operations and folder lookup.
    /// </summary>
    class cCommon
    {
        #region Methods
        //**********************************************************
        public static bool CopyOrMoveFiles(IntPtr hwnd, string strFileList,
            string strRootDEST, FileOps foAction, bool blnRenameOnCollision)
        {
            SHFILEOPSTRUCT shf = new SHFILEOPSTRUCT();
            // SHFileOperation reads pFrom and pTo as lists of null-separated paths that end in a
            // double null. For example, "a.txt\0b.txt" becomes "a.txt\0b.txt\0\0".
            string strRootSRC = strFileList + '\0' + '\0';
            strRootDEST = strRootDEST + '\0' + '\0';
            shf.hwnd = hwnd;
            shf.wFunc = (int)foAction;
            shf.pFrom = strRootSRC == null ? "" : strRootSRC; ;
            shf.pTo = strRootDEST == null ? "" : strRootDEST;
            // FOF_ALLOWUNDO keeps the operation undoable. Rename-on-collision is added only on
            // request, so a name clash is otherwise left to the shell.
            shf.fFlags = (int)(FILEOP_FLAGS.FOF_SIMPLEPROGRESS | FILEOP_FLAGS.FOF_ALLOWUNDO);
            if (blnRenameOnCollision == true)
                shf.fFlags |= (int)FILEOP_FLAGS.FOF_RENAMEONCOLLISION;

            // Only a zero return counts as success. A user cancel can still return zero, and
            // fAnyOperationsAborted is not checked here.
            int iRet = SHFileOperation(ref shf);
            if (0 == iRet)
                return true;
            else
                return false;    // 0 = success, IE not 0 is an error.
        }

        /// <summary>
        /// Returns the path for a CSIDL folder. The return code is ignored, so a failed lookup
        /// yields whatever the buffer holds, usually an empty string.
        /// </summary>
        public static string GetSpecialFolderPath(CSIDL SpecialFolder)
        {
            Int32 nFlags = 0;   // Put current folder.

            // Create the string buffer
            StringBuilder strPath = new StringBuilder(MAX_PATH);

            // Obtain the path requested.
            SHGetFolderPath(IntPtr.Zero, (int)SpecialFolder,
                IntPtr.Zero, nFlags, strPath);

            // return the current path
            return (strPath.ToString());
        }

        public static bool SendToRecycler(IntPtr hwnd, string strFileList, bool bRemove, bool bConfirm)
        {
            SHFILEOPSTRUCT lpFileOp = new SHFILEOPSTRUCT();
            int iRet;
            // Only one null is appended. The list is properly double-null terminated only if the
            // caller's string already ends in a null.
            string strFList = strFileList + '\0';

            lpFileOp.hwnd = hwnd;
            lpFileOp.wFunc = (int)FileOps.FO_DELETE;
            lpFileOp.pFrom = strFList == null ? "" : strFList; ;
            // FOF_SILENT hides the progress UI. Confirmation is suppressed when bConfirm is false.
            // FOF_ALLOWUNDO is what sends the files to the Recycle Bin instead of deleting them
            // for good, and it is set only when bRemove is true.
            lpFileOp.fFlags = (int)(FILEOP_FLAGS.FOF_SIMPLEPROGRESS | FILEOP_FLAGS.FOF_SILENT);
            if (bConfirm == false) lpFileOp.fFlags |= (int)FILEOP_FLAGS.FOF_NOCONFIRMATION;
            if (bRemove == true) lpFileOp.fFlags |= (int)FILEOP_FLAGS.FOF_ALLOWUNDO;

            iRet = SHFileOperation(ref lpFileOp);

            return (iRet == 0);
        }

        #endregion Methods

        #region Fields and Definitions
        /// <summary>
        /// Buffer size for the SHGetFolderPath output.
        /// </summary>
        public const int MAX_PATH = 260;

        [DllImport("shell32.dll", SetLastError = true)]
        public static extern int SHFileOperation([In, Out] ref SHFILEOPSTRUCT lpFileOp);

        ///<summary>
        /// The SHGetFolderPath function retrieves the path of a folder as a
        /// null-terminated string. 
        /// </summary>
        /// <param name="hwndOwner">Ignored - set to NULL</param>
        /// <param name="nFolder">Identifies the special folder</param>
        /// <param name="hToken">Ignored - set to NULL</param>
        /// <param name="dwFlags">Ignored - set to NULL</param>
        /// <param name="pszPath">An allocated buffer for the path</param>
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr
            hToken, int dwFlags, StringBuilder pszPath);
        #endregion Fields and Definitions
    }
}
