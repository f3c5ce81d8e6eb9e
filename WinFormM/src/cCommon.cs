/*
 * Static helpers for a Windows Forms viewer: they load image files through FreeImage and PDF pages
 * through Acrobat COM automation, move files to the recycle bin with SHFileOperation, resolve
 * special folders, and attach the shell's system image list to TreeView and ListView controls. The
 * loaders set a bitmap resolution so that later code can size pages physically. The icon helpers
 * work as a pair: GetSmallIconIndex returns indexes into the same small-icon list that
 * SetSmallSystemImageList attaches to a control.
 */
using System;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using Fireball.Drawing;
using System.Windows.Forms;

namespace WinFormM
{
    class cCommon
    {
        /// <summary>
        /// Size of the buffer SHGetFolderPath writes into, the classic Win32 path limit.
        /// </summary>
        public const int MAX_PATH = 260;        

        /// <summary>
        /// SHFileOperation flag bits combined into fFlags in SendToRecycler; FOF_ALLOWUNDO makes a
        /// delete go to the recycle bin instead of removing the file permanently.
        /// </summary>
        private const ushort FOF_NOCONFIRMATION = 0x0010;
        private const ushort FOF_ALLOWUNDO = 0x0040;
        private const ushort FOF_SIMPLEPROGRESS = 0x0100;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool DestroyIcon(IntPtr hIcon);
        /// <summary>
        /// The two SendMessage overloads differ only in lParam; the IntPtr one carries the image
        /// list handle in SetSmallSystemImageList.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true )]
        public static extern Int32 SendMessage(IntPtr hwnd, Int32 wMsg, Int32 wParam, IntPtr lParam);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern Int32 SendMessage(IntPtr hwnd, Int32 Msg, Int32 wParam, Int32 lParam);
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern int SHFileOperation([In, Out]ref SHFILEOPSTRUCT lpFileOp);
        [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, int dwFileAttributes, out SHFILEINFO psfi, int cbFileInfo, uint flags);
        /// <summary>
        /// Same shell call as the overload above, but the path argument is a raw pointer instead of
        /// a marshalled string.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(IntPtr pszPath, Int32 dwFileAttributes, out SHFILEINFO psfi, Int32 cbFileInfo, uint flags);
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, int dwFlags, StringBuilder pszPath);

        public static Bitmap dateiLadenPcx(string strFilename)
        {
            Bitmap image = null;

            Fireball.Drawing.FreeImage theImage=null;
            
            // FreeImage decodes the file; theImage also supplies the bit depth and the
            // dots-per-meter values used below.
            theImage = new FreeImage(strFilename);

            Bitmap working = theImage.GetBitmap();
            // The decoded bitmap is reduced to monochrome, with the source bit depth passed along
            // to the reduction.
            image = ColorReduction.ColorReductionToMonochromeBitBlt(working, theImage.Bpp);
            // Dots per meter become dots per inch by dividing by 39.37008 inches per meter, so
            // 11811 dots/m gives about 300 dpi.
            image.SetResolution(theImage.DotsPerMeterX / 39.37008f, theImage.DotsPerMeterY / 39.37008f);

            return image;
        }

        public static Bitmap dateiLadenPdf(string strFilename, out int nPageCount, int nPageNumber)
        {
            Acrobat.CAcroPDDoc pdfDoc;
            Acrobat.CAcroPDPage pdfPage;
            Acrobat.CAcroRect rect;
            Acrobat.CAcroPoint point;

            Bitmap image = null;

            // Acrobat is created through COM automation by its ProgID; Open returns 0 on failure,
            // and that case becomes an IOException.
            pdfDoc = (Acrobat.CAcroPDDoc)Microsoft.VisualBasic.Interaction.CreateObject("AcroExch.PDDoc","");

            int iOpen = pdfDoc.Open(strFilename);
            if (iOpen == 0)
            {
                throw new System.IO.IOException();
            }

            // nPageCount is assigned before the range check, so the out value is set whenever the
            // document opened, even if the page index is then rejected.
            nPageCount = pdfDoc.GetNumPages();

            // AcquirePage takes a 0-based index, so indexes from the page count on are rejected
            // before any page is acquired.
            if (nPageNumber >= nPageCount)
                throw new System.ArgumentOutOfRangeException("page number");

            pdfPage = (Acrobat.CAcroPDPage)pdfDoc.AcquirePage(nPageNumber);
            // GetSize gives the page extent, and the rectangle built below spans the whole page
            // from the origin.
            point = (Acrobat.CAcroPoint)pdfPage.GetSize();

            rect = (Acrobat.CAcroRect)Microsoft.VisualBasic.Interaction.CreateObject("AcroExch.Rect", "");
            rect.Left = 0;
            rect.right = point.x;
            rect.Top = 0;
            rect.bottom = point.y;

            // The page is rendered at 100 percent zoom onto the system clipboard and read back; if
            // the clipboard then holds no bitmap format, image stays null.
            pdfPage.CopyToClipboard(rect, 0, 0, 100);
            IDataObject data = Clipboard.GetDataObject();
            if (data.GetDataPresent(DataFormats.Bitmap))
            {
                image = (Bitmap)data.GetData(DataFormats.Bitmap);
            }

            // Close runs while the document object is still alive, and the wrappers are released
            // afterwards; each release is guarded because ReleaseComObject throws for objects that
            // are not COM objects.
            pdfDoc.Close();

            if (System.Runtime.InteropServices.Marshal.IsComObject(pdfPage)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pdfPage);
            if (System.Runtime.InteropServices.Marshal.IsComObject(rect)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rect);
            if (System.Runtime.InteropServices.Marshal.IsComObject(pdfDoc)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pdfDoc);

            // Dpi is the pixel width times a fixed factor f, so every page gets the physical width
            // 1/f (the width of A4) and keeps its aspect.
            float fDpi = (float)(cTreeView.dInchInCm / cTreeView.dWidthOfA4inCm);
            // Both axes use fDpi times the width, so a 2000-pixel-wide page gets 2000·f dpi on
            // both axes, which keeps pixels square.
            image.SetResolution(fDpi * image.Width, fDpi * image.Width);

            return image;
        }

        /// <summary>
        /// Same rendering as dateiLadenPdf, except that the page count stays internal and only the
        /// zero-based index nPage is taken.
        /// </summary>
        public static Bitmap dateiLadenPdfSeite(string strFilename, int nPage)
        {
            Acrobat.CAcroPDDoc pdfDoc;
            Acrobat.CAcroPDPage pdfPage;
            Acrobat.CAcroRect rect;
            Acrobat.CAcroPoint point;

            Bitmap image = null;

            pdfDoc = (Acrobat.CAcroPDDoc)Microsoft.VisualBasic.Interaction.CreateObject("AcroExch.PDDoc","");

            int iOpen = pdfDoc.Open(strFilename);
            if (iOpen == 0)
            {
                throw new System.IO.IOException();
            }

            int nPageCount = pdfDoc.GetNumPages();

            if (nPage >= nPageCount)
                throw new System.ArgumentOutOfRangeException("page number");

            pdfPage = (Acrobat.CAcroPDPage)pdfDoc.AcquirePage(nPage);
            point = (Acrobat.CAcroPoint)pdfPage.GetSize();

            rect = (Acrobat.CAcroRect)Microsoft.VisualBasic.Interaction.CreateObject("AcroExch.Rect", "");
            rect.Left = 0;
            rect.right = point.x;
            rect.Top = 0;
            rect.bottom = point.y;

            pdfPage.CopyToClipboard(rect, 0, 0, 100);
            IDataObject data = Clipboard.GetDataObject();
            if (data.GetDataPresent(DataFormats.Bitmap))
            {
                image = (Bitmap)data.GetData(DataFormats.Bitmap);
            }

            pdfDoc.Close();

            if (System.Runtime.InteropServices.Marshal.IsComObject(pdfPage)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pdfPage);
            if (System.Runtime.InteropServices.Marshal.IsComObject(rect)) System.Runtime.InteropServices.Marshal.ReleaseComObject(rect);
            if (System.Runtime.InteropServices.Marshal.IsComObject(pdfDoc)) System.Runtime.InteropServices.Marshal.ReleaseComObject(pdfDoc);

            // Same scaling as in dateiLadenPdf: the width maps to 1/f.
            float fDpi = (float)(cTreeView.dInchInCm / cTreeView.dWidthOfA4inCm);
            image.SetResolution(fDpi * image.Width, fDpi * image.Width);
            return image;
        }

        public static string GetSpecialFolderPath(CSIDL SpecialFolder)
        {
            int SHGFP_TYPE_CURRENT = 0;
            StringBuilder sb = new StringBuilder(MAX_PATH);
            // SHGFP_TYPE_CURRENT asks for the folder's current location rather than its default
            // one; the return code is not checked, so the result is whatever text the call left in
            // the buffer.
            SHGetFolderPath(IntPtr.Zero, (int)SpecialFolder, IntPtr.Zero, SHGFP_TYPE_CURRENT, sb);
            return sb.ToString();
        }

        public static Boolean SendToRecycler(IntPtr hwnd, String strFileList, Boolean bRemove, Boolean bConfirm)
        {
                 SHFILEOPSTRUCT lpFileOpStruct = new SHFILEOPSTRUCT();
                 int iResult;

                 // pFrom must end in two null characters: the appended '\0' supplies one and
                 // string marshalling adds the other, and several paths can be passed in
                 // strFileList separated by '\0'.
                 string sFileList = Convert.ToString(strFileList + '\0');

                 lpFileOpStruct.hwnd=hwnd;

                 lpFileOpStruct.wFunc = (int)FO_Func.FO_DELETE;
                 lpFileOpStruct.pFrom = sFileList;

                // Simple progress is always on. Confirmation is suppressed when
                // MdiParent.getConfirmDelete is off or the caller passes bConfirm false; with
                // bRemove true, bConfirm true and the setting on, fFlags ends up 0x0140.
                lpFileOpStruct.fFlags = FOF_SIMPLEPROGRESS;
                if (!MdiParent.getConfirmDelete || !bConfirm)
                {
                    lpFileOpStruct.fFlags = (ushort)(lpFileOpStruct.fFlags | FOF_NOCONFIRMATION);                                 
                }

                if (bRemove) 
                     lpFileOpStruct.fFlags = (ushort)(lpFileOpStruct.fFlags | FOF_ALLOWUNDO);

                 // Only a zero return counts as success; any nonzero code yields false.
                 iResult = SHFileOperation(ref lpFileOpStruct);

                if ( iResult == 0 )
                    return true;
                else 
                    return false;
        }

        public static IntPtr GetLargeSystemImageList()
        {
            // With SHGFI_SYSICONINDEX the return value is the handle of the shell's system image
            // list, and SHGFI_USEFILEATTRIBUTES lets the call work from the path pattern without
            // the file existing, so the fixed *.txt path only selects a file type.
            uint flags = (uint)(SHGFI.SHGFI_USEFILEATTRIBUTES | SHGFI.SHGFI_SYSICONINDEX | SHGFI.SHGFI_LARGEICON);

            SHFILEINFO shinfo = new SHFILEINFO();
            IntPtr retval = SHGetFileInfo(@"c:\Temp\*.txt", 0, out shinfo, Marshal.SizeOf(typeof(SHFILEINFO)), flags);

            // Clean up the handle of any icon that was retrieved because we aren't using it
            if (shinfo.hIcon != IntPtr.Zero) { DestroyIcon(shinfo.hIcon); }
            return retval;
        }

        public static int GetSmallIconIndex(string strPath)
        {
            SHFILEINFO shfi = new SHFILEINFO();
            // iIcon comes back as an index into the system small-icon list, the same list that
            // SetSmallSystemImageList attaches to controls.
            uint flags = (uint)(SHGFI.SHGFI_USEFILEATTRIBUTES | SHGFI.SHGFI_SYSICONINDEX | SHGFI.SHGFI_SMALLICON);
            SHGetFileInfo(strPath, 0, out shfi, Marshal.SizeOf(shfi), flags);

            // Clean up the handle of any icon that was retrieved because we aren't using it
            if (shfi.hIcon != IntPtr.Zero) { DestroyIcon(shfi.hIcon); }
            return shfi.iIcon;
        }

        public static IntPtr GetSmallSystemImageList()
        {
            uint flags = (uint)(SHGFI.SHGFI_USEFILEATTRIBUTES | SHGFI.SHGFI_SYSICONINDEX | SHGFI.SHGFI_SMALLICON);

            SHFILEINFO shinfo = new SHFILEINFO();
            // Same lookup as GetLargeSystemImageList, but SHGFI_SMALLICON selects the small-icon
            // list.
            IntPtr retval = SHGetFileInfo(@"c:\Temp\*.txt", 0, out shinfo, Marshal.SizeOf(typeof(SHFILEINFO)), flags);
            
            // Clean up the handle of any icon that was retrieved because we aren't using it
            if (shinfo.hIcon != IntPtr.Zero) { DestroyIcon(shinfo.hIcon); }
            return retval;
        }

        public static Image ImageFromIcon(IntPtr hIcon)
        {
            Image image = null;
            // A zero handle yields null instead of an image.
            if (hIcon != IntPtr.Zero)
            {
                Icon icon = System.Drawing.Icon.FromHandle(hIcon);
                IconConverter cvt = new IconConverter();
                object toRet = new object();
                Type destType = typeof(System.Drawing.Image);
                // IconConverter turns the Icon into an Image; the icon handle itself is not
                // destroyed here.
                toRet = cvt.ConvertTo(icon, destType);
                image = (Image)toRet;
            }
            return image;
        }


        public static Int32 SetSmallSystemImageList(System.Windows.Forms.TreeView tv) 
        {
            IntPtr hSystemImageList = GetSmallSystemImageList();
            // TVM.SETIMAGELIST with TVSIL.NORMAL makes the tree draw from the shell's small icons;
            // the return value is the message result, passed back as an Int32.
            return SendMessage(tv.Handle, ((int)TVM.SETIMAGELIST),  (int)TVSIL.NORMAL, hSystemImageList);
        }

        public static Int32 SetSmallSystemImageList(System.Windows.Forms.ListView lv)
        {
            IntPtr hSystemImageList = GetSmallSystemImageList();
            // ListView counterpart of the method above, installing the list as the control's
            // LVSIL.SMALL image list.
            return SendMessage(lv.Handle, ((int)LVM.SETIMAGELIST),  (int)LVSIL.SMALL, hSystemImageList);
        }
    }
}
