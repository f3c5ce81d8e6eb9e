using System;
using System.Runtime.InteropServices;

namespace Licence
{
    class cCommon
    {

        // Declaration of the needed shell function
        [DllImport("shell32.dll", EntryPoint = "SHFileOperation", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int SHFileOperation([In, Out] ref SHFILEOPSTRUCT lpFileOp);

        /// <summary>
        /// Moves or deletes the files in strFileList and returns true only when the shell reports
        /// success (0). Several paths may be joined with '\0'.
        /// </summary>
        public static bool SendToRecycler(IntPtr hwnd, string strFileList, bool bRemove, bool bConfirm)
        {

            SHFILEOPSTRUCT lpFileOp;
            int i;

            // The shell needs the list to end in two nulls. Marshalling adds one and this adds the
            // other, so without it the shell reads past the list.
            string stringForShell = strFileList + '\0';

            // initialisation of the SHFileOpStruct structure that holds the information needed for the delete operation
            lpFileOp = new SHFILEOPSTRUCT();
            lpFileOp.hwnd = hwnd;
            // 3 asks the shell for a delete.
            lpFileOp.wFunc = 3;
            lpFileOp.pFrom = stringForShell;
            lpFileOp.fFlags = 260;

            // show UI if the user confirmation is needed
            if (!bConfirm) lpFileOp.fFlags = lpFileOp.fFlags | 16;
            // remove the file(s)
            if (bRemove) lpFileOp.fFlags = lpFileOp.fFlags | 64;

            // send the file to the recycler
            i = SHFileOperation(ref lpFileOp);
            return (i == 0);
        }
    }
}
