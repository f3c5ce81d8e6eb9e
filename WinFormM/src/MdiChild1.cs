/*
 * An MDI child window that shows one image beside a description tree, edits and prints the image,
 * and reports its state to the parent through the five handlers passed to its constructor. Opening
 * runs from a file dialog or a path through dateiOeffnen and dateiLaden into CurrentBmp, while a
 * description file reaches m_cTreeView through dateiXmlOeffnen. Every edit handler follows one
 * order: clone CurrentBmp into OldBmp, change CurrentBmp, set FunctionName, then set
 * ImgContentsChanged to true, whose setter pushes OldBmp as a BMP-encoded undo entry and clears
 * redo. Zoom, splitter position, open folder, filter choice, printer and preview settings persist
 * under the parent's registry key. The constructor attaches the handlers and, outside the
 * designer, runs MdiChild1_Initialize, which creates the tree view and options form that the open,
 * save and print paths use.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Drawing;
using Microsoft.Win32;
using System.Globalization;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

using Gdip = GdiPlusLib.Gdip;
using Utils.MessageBoxExLib;

using WinFormM.Properties;

namespace WinFormM
{
    public partial class MdiChild1 : Form
    {
        /// <summary>
        /// Holds the designer components; Dispose releases it after the DIB handle has been freed.
        /// </summary>
        private IContainer components;

        private ToolStripMenuItem menuDatei;
        private ToolStripMenuItem menuBildSpeichern;
        private ToolStripMenuItem menuBildSpeichernUnter;
        private ToolStripMenuItem menuSchliessen;
        private ToolStripMenuItem menuPrintSetup;
        private ToolStripMenuItem menuPrintPreview;
        private ToolStripMenuItem menuPrint;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbtnBildSpeichern;
        internal ToolStrip toolStrip1;
        private ToolStripSeparator toolStripSeparator2;
        private PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private PrintPreviewDialog printPreviewDialog1;
        private PageSetupDialog pageSetupDialog1;
        private ToolStripMenuItem menuPrintDirect;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menuUndo;
        private ToolStripMenuItem menuRedo;
        internal ToolStripMenuItem menuAlleMarkieren;
        private ToolStripMenuItem menuZoomIn;
        private ToolStripMenuItem menuZoomOut;
        private ToolStripMenuItem menuOriginal;
        private ToolStripMenuItem menuWindow;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem menuResize;
        private ToolStripMenuItem menuRotate;
        private ToolStripMenuItem menuRotateDegree;
        private ToolStripMenuItem menuRotateR90;
        private ToolStripMenuItem menuRotateR180;
        private ToolStripMenuItem menuRotateR270;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem menuGray;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton tsbtnZoomIn;
        private ToolStripButton tsbtnZoomOut;
        private ToolStripButton tsbtnZoomOrg;
        private ToolStripButton tsbtnZoomWnd;
        private ToolStripButton tsbtnResize;
        private ToolStripButton tsbtnBildSpeichernUnter;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem menuFlip;
        private ToolStripMenuItem menuMirror;
        private ToolStripSplitButton tsbtnRotate;
        private ToolStripMenuItem tsbtnRotateDegree;
        private ToolStripMenuItem tsbtnRotateR90;
        private ToolStripMenuItem tsbtnRotateR180;
        private ToolStripMenuItem tsbtnRotateR270;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem tsbtnFlip;
        private ToolStripMenuItem tsbtnMirror;
        /// <summary>
        /// Spinner for the free rotation angle. MdiChild1_Initialize sets its range to -360 through
        /// 360 with one decimal, tsbtnRotateDegree_Click enables it, and the 90, 180, 270, flip and
        /// mirror handlers disable it again.
        /// </summary>
        private ToolStripNumericUpDown.ToolStripNumericUpDown tsudRotateDegree;
        private ToolStripSplitButton tsbtnGray;
        private ToolStripMenuItem tsbtnGrayScale;
        private ToolStripMenuItem tsbtnBlackWhite;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripLabel tslblPage;
        /// <summary>
        /// The 1-based page spinner. It starts with a range of 1 to 1; dateiLaden raises the
        /// maximum to the page count of a PDF or multi-page TIFF, and each change of its value
        /// loads the chosen page.
        /// </summary>
        private ToolStripNumericUpDown.ToolStripNumericUpDown tsudPage;
        private ToolStripLabel tslblOf;
        private ToolStripMenuItem menuGrayScale;
        private ToolStripMenuItem menuBlackWhite;
        internal ToolStripButton tsbtnOptions;
        private ToolStripMenuItem menuXmlSpeichern;
        private ToolStripMenuItem menuXmlSpeichernUnter;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton tsbtnXmlSpeichern;
        private ToolStripButton tsbtnXmlSpeichernUnter;
        private ToolStripSeparator toolStripSeparator10;
        private SplitContainer splitContainer1;
        private ToolStripButton tsbtnPrintPreview;
        private ToolStripButton tsbtnPrint;
        private ToolStripButton tsbtnPrintDirect;
        /// <summary>
        /// Picture panel in the right half of the split container. This form reads and writes its
        /// selectedRectangle, PaintBorders, ImgZoom, ImgPosition and Preview members, and calls its
        /// overlay painter when saving a combined image and when printing.
        /// </summary>
        internal MdiChild1Panel2 MdiChild1Panel2;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripDropDownButton tsbtnUndo;
        private ToolStripDropDownButton tsbtnRedo;
        private ToolStripMenuItem menuAusschneiden;
        private ToolStripMenuItem menuKopieren;
        private ToolStripMenuItem menuBeschneiden;
        private ToolStripMenuItem menuXmlOeffnen;
        private ToolStripSplitButton tsbtnXmlOeffnen;
        internal ToolStripMenuItem menuBearbeiten;
        private MenuStrip menuStrip1;
        internal ToolStripMenuItem menuEinfuegen;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem menuHSLColorSpace;
        private ToolStripMenuItem menuBrightness;
        private ToolStripMenuItem menuContrast;
        private ToolStripMenuItem menuSaturation;
        private ToolStripMenuItem menuHSLFiltering;
        private ToolStripMenuItem menuHueModifier;
        private ToolStripSplitButton tsbtnHSLColorSpace;
        private ToolStripMenuItem tsbtnBrightness;
        private ToolStripMenuItem tsbtnContrast;
        private ToolStripMenuItem tsbtnSaturation;
        private ToolStripMenuItem tsbtnHSLFiltering;
        private ToolStripMenuItem tsbtnHueModifier;
        private ToolStripMenuItem menuGamma;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem tsbtnGamma;
        private ToolStripMenuItem menuBildXmlSpeichern;
        private ToolStripButton tsbtnBildXmlSpeichern;
        /// <summary>
        /// Description tree, created in MdiChild1_Initialize and docked into the left split panel.
        /// Loading and saving of the description file go through it, and its node count decides
        /// whether the overlay is drawn on saved copies and printed pages.
        /// </summary>
        internal cTreeView m_cTreeView;
        /// <summary>
        /// Options form of this child. MdiChild1_Initialize creates it, and tsbtnOptions_Click
        /// creates it again only if the field is null.
        /// </summary>
        internal StorageOptions m_so;
        /// <summary>
        /// Byte size shown in status field 7 through FormatSize. Depending on the path that set it,
        /// it is the file length, the pixel data size from a DIB header, or an estimate from the
        /// bitmap's dimensions and bit depth.
        /// </summary>
        private long m_lSize;
        /// <summary>
        /// 0-based index of the shown page, passed to dateiLaden and used by printing to reselect a
        /// TIFF frame. It is 0 until the page spinner changes it.
        /// </summary>
        internal int nPageNumber;

        /// <summary>
        /// Signature of the status messages. nLabel picks the parent's target: 0 takes file and
        /// error messages, 3 to 7 take zoom, dimensions, bit depth, resolution and size, and -1 and
        /// -2 are passed as well. bNonRemovable is forwarded unchanged.
        /// </summary>
        public delegate void MessageHandler(object sender, string strMessage, bool bError, int nLabel, params bool[] bNonRemovable);
        public event MessageHandler OnMessage;

        /// <summary>
        /// Raises OnMessage with its arguments unchanged; with no subscriber the message is dropped
        /// without error.
        /// </summary>
        internal void FireMessage(object sender
        , string strMessage
        , bool bError
        , int nLabel
        , params bool[] bNonRemovable)
        {
            if (OnMessage != null)
            {
                OnMessage(sender, strMessage, bError, nLabel, bNonRemovable);
            }
        }

        /// <summary>
        /// Progress signature. In this file it is only raised with bMarquee false and 0 percent,
        /// after an open or load attempt has finished.
        /// </summary>
        public delegate void ProgressBar(object sender, bool bMarquee, int nPercent);
        public event ProgressBar OnProgress;

        /// <summary>
        /// Raises OnProgress only when a handler is attached.
        /// </summary>
        private void FireProgress(object sender, bool bMarquee, int nPercent)
        {
            if (OnProgress != null)
            {
                OnProgress(sender, bMarquee, nPercent);
            }
        }

        /// <summary>
        /// Asks the parent to show or hide the wait cursor.
        /// </summary>
        public delegate void WaitCursor(bool bWait);
        public event WaitCursor OnCursor;

        /// <summary>
        /// Longer operations call this with true before they start and with false when done;
        /// MdiChild1_Activated also sends false whenever an image is present.
        /// </summary>
        private void FireWaitCursor(bool bWait)
        {
            if (OnCursor != null)
            {
                OnCursor(bWait);
            }
        }

        /// <summary>
        /// Raised with the full path after an image is opened or saved under a new name.
        /// </summary>
        public delegate void AddToRecentFileList(string strFile);
        public event AddToRecentFileList OnAddToRecentFileList;

        private void FireAddToRecentFileList(string strFile)
        {
            if (OnAddToRecentFileList != null)
            {
                OnAddToRecentFileList(strFile);
            }
        }

        /// <summary>
        /// Raised when the user agrees to drop a file from the recent list after it could not be
        /// found or loaded.
        /// </summary>
        public delegate void RemoveFromRecentFileList(string strFile);
        public event RemoveFromRecentFileList OnRemoveFromRecentFileList;

        private void FireRemoveFromRecentFileList(string strFile)
        {
            if (OnRemoveFromRecentFileList != null)
            {
                OnRemoveFromRecentFileList(strFile);
            }
        }

        /// <summary>
        /// Pack = 2 follows the on-disk BMP file header, whose 32-bit fields start at offset 2.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class BITMAPFILEHEADER
        {
            /// <summary>
            /// Filled by ReadData from the first two bytes of the file, decoded with the system's
            /// default text encoding.
            /// </summary>
            public string bfType;
            public uint bfSize;
            public uint bfReserved;
            public uint bfOffBits;
        }

        /// <summary>
        /// The 40-byte header at the start of a packed DIB and after the file header of a BMP file:
        /// nine 4-byte and two 2-byte fields, 9 × 4 + 2 × 2 = 40. GetPixelPtr and GetImageSize read
        /// it from memory with Marshal.PtrToStructure, ReadData from a file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal class BITMAPINFOHEADER
        {
            /// <summary>
            /// Header size in bytes. GetPixelPtr adds it to the DIB start to reach the colour
            /// table, so the whole header is skipped whatever its size.
            /// </summary>
            public int biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            /// <summary>
            /// Bits per pixel; at 8 or less it decides the default palette size in GetPixelPtr.
            /// </summary>
            public short biBitCount;
            public int biCompression;
            /// <summary>
            /// Size of the pixel data in bytes, which may be 0 for uncompressed data; GetImageSize
            /// then derives it from width, height and bit count.
            /// </summary>
            public int biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            /// <summary>
            /// Number of palette entries in use; 0 means the full palette for the bit depth.
            /// </summary>
            public int biClrUsed;
            public int biClrImportant;
        }
        [DllImport("gdiplus.dll", ExactSpelling = true)]
        internal static extern int GdipCreateBitmapFromGdiDib(IntPtr bminfo, IntPtr pixdat, ref IntPtr image);
        [DllImport("gdi32.dll", ExactSpelling = true)]
        internal static extern int SetDIBitsToDevice(IntPtr hdc, int xdst, int ydst, int width, int height, int xsrc, int ysrc, int start, int lines,
        IntPtr bitsptr, IntPtr bmiptr, int color);
        /// <summary>
        /// Locks a global memory handle and returns a pointer to its first byte; MdiChild1_Init
        /// reads the DIB header and pixels through it.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GlobalLock(IntPtr handle);
        /// <summary>
        /// Releases the DIB handle owned by this form; Dispose calls it.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GlobalFree(IntPtr handle);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string outstr);

        /// <summary>
        /// Global memory handle of a DIB handed over through MdiChild1_Init. This form owns it from
        /// then on and frees it in Dispose.
        /// </summary>
        private IntPtr m_hDib = IntPtr.Zero;
        /// <summary>
        /// Locked pointer to that DIB's header, used only inside MdiChild1_Init and zeroed
        /// afterwards.
        /// </summary>
        private IntPtr m_pDIB = IntPtr.Zero;
        /// <summary>
        /// Pointer to the DIB's first pixel, computed by GetPixelPtr from the header and colour
        /// table sizes.
        /// </summary>
        private IntPtr m_pPixel = IntPtr.Zero;
        /// <summary>
        /// Page count of the loaded file, 1 for single images. dateiLaden writes it through its out
        /// parameter, and printing compares it with the TIFF frame count before reselecting a page.
        /// </summary>
        private int nPageCount = 1;
        /// <summary>
        /// Backing value of Zoom, the display scale where 1 shows one image pixel per screen pixel.
        /// </summary>
        private double m_dblZoom = 1.0;
        /// <summary>
        /// Cached open-dialog filter index, 1-based as FileDialog.FilterIndex expects; each read
        /// refreshes it from the registry.
        /// </summary>
        private int m_nReadFilterIndex = 1;
        /// <summary>
        /// Start folder for the open dialogs when the registry has none; replaced by the folder of
        /// each image opened through the dialog.
        /// </summary>
        private string m_strReadPath = Environment.CurrentDirectory;
        private string m_strPrintDate = "";
        private string m_strFileDate = "";
        /// <summary>
        /// Undo history: BMP-encoded images of the state before each edit, newest on top.
        /// </summary>
        private Stack m_UndoList = new Stack();
        /// <summary>
        /// Labels for m_UndoList, one per image and in the same order; they fill the Undo
        /// drop-down.
        /// </summary>
        private Stack m_UndoFunc = new Stack();
        /// <summary>
        /// Redo history: images pushed by undo, newest first, so redo restores them in reverse
        /// order of undoing.
        /// </summary>
        private Stack m_RedoList = new Stack();
        /// <summary>
        /// Labels for m_RedoList, kept in step with it; they fill the Redo drop-down.
        /// </summary>
        private Stack m_RedoFunc = new Stack();

        /// <summary>
        /// The DIB handle is freed only on explicit disposal and then set to IntPtr.Zero, so a
        /// second Dispose call does not free it again. Designer components are released next, then
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_hDib != IntPtr.Zero)
            {
                GlobalFree(m_hDib);
                m_hDib = IntPtr.Zero;
            }   // if(disposing && m_hDib != IntPtr.Zero)

            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: a split container holding the picture panel, a menu strip and a
        /// tool strip. MergeAction and MergeIndex decide where the file items and buttons land when
        /// these strips are merged into the parent's, and the second menu replaces the parent's
        /// one. Many menu items and buttons share one handler: menuUndo and tsbtnUndo both use
        /// tsbtnUndo_Click, the rotate split button's main part rotates by 90 degrees, and the gray
        /// split button's main part converts to grayscale. The print, preview and page setup
        /// dialogs all work on printDocument1.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MdiChild1));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.MdiChild1Panel2 = new WinFormM.MdiChild1Panel2();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuDatei = new System.Windows.Forms.ToolStripMenuItem();
            this.menuXmlOeffnen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuBildSpeichern = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBildSpeichernUnter = new System.Windows.Forms.ToolStripMenuItem();
            this.menuXmlSpeichern = new System.Windows.Forms.ToolStripMenuItem();
            this.menuXmlSpeichernUnter = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBildXmlSpeichern = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.menuPrintSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrintDirect = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSchliessen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBearbeiten = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAlleMarkieren = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAusschneiden = new System.Windows.Forms.ToolStripMenuItem();
            this.menuKopieren = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBeschneiden = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEinfuegen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOriginal = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuResize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRotate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRotateDegree = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRotateR90 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRotateR180 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRotateR270 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFlip = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMirror = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGray = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGrayScale = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBlackWhite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.menuHSLColorSpace = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBrightness = new System.Windows.Forms.ToolStripMenuItem();
            this.menuContrast = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSaturation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHueModifier = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuGamma = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHSLFiltering = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnXmlOeffnen = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnBildSpeichern = new System.Windows.Forms.ToolStripButton();
            this.tsbtnBildSpeichernUnter = new System.Windows.Forms.ToolStripButton();
            this.tsbtnXmlSpeichern = new System.Windows.Forms.ToolStripButton();
            this.tsbtnXmlSpeichernUnter = new System.Windows.Forms.ToolStripButton();
            this.tsbtnBildXmlSpeichern = new System.Windows.Forms.ToolStripButton();
            this.tsbtnPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.tsbtnPrint = new System.Windows.Forms.ToolStripButton();
            this.tsbtnPrintDirect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnUndo = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbtnRedo = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbtnOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsbtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tsbtnZoomOrg = new System.Windows.Forms.ToolStripButton();
            this.tsbtnZoomWnd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnResize = new System.Windows.Forms.ToolStripButton();
            this.tsbtnRotate = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbtnRotateDegree = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnRotateR90 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnRotateR180 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnRotateR270 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnFlip = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnMirror = new System.Windows.Forms.ToolStripMenuItem();
            this.tsudRotateDegree = new ToolStripNumericUpDown.ToolStripNumericUpDown();
            this.tsbtnGray = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbtnGrayScale = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnBlackWhite = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnHSLColorSpace = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbtnBrightness = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnContrast = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnSaturation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnHueModifier = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnGamma = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnHSLFiltering = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tslblPage = new System.Windows.Forms.ToolStripLabel();
            this.tsudPage = new ToolStripNumericUpDown.ToolStripNumericUpDown();
            this.tslblOf = new System.Windows.Forms.ToolStripLabel();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // splitContainer1
            //
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            //
            // splitContainer1.Panel2
            //
            this.splitContainer1.Panel2.Controls.Add(this.MdiChild1Panel2);
            //
            // MdiChild1Panel2
            //
            this.MdiChild1Panel2.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.MdiChild1Panel2, "MdiChild1Panel2");
            this.MdiChild1Panel2.Name = "MdiChild1Panel2";
            //
            // menuStrip1
            //
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDatei,
            this.menuBearbeiten});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            //
            // menuDatei
            //
            this.menuDatei.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuXmlOeffnen,
            this.toolStripSeparator1,
            this.menuBildSpeichern,
            this.menuBildSpeichernUnter,
            this.menuXmlSpeichern,
            this.menuXmlSpeichernUnter,
            this.menuBildXmlSpeichern,
            this.toolStripSeparator9,
            this.menuPrintSetup,
            this.menuPrintPreview,
            this.menuPrint,
            this.menuPrintDirect,
            this.menuSchliessen});
            this.menuDatei.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuDatei.MergeIndex = 0;
            this.menuDatei.Name = "menuDatei";
            resources.ApplyResources(this.menuDatei, "menuDatei");
            //
            // menuXmlOeffnen
            //
            resources.ApplyResources(this.menuXmlOeffnen, "menuXmlOeffnen");
            this.menuXmlOeffnen.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuXmlOeffnen.MergeIndex = 3;
            this.menuXmlOeffnen.Name = "menuXmlOeffnen";
            this.menuXmlOeffnen.Click += new System.EventHandler(this.menuXmlOeffnen_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator1.MergeIndex = 4;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            //
            // menuBildSpeichern
            //
            resources.ApplyResources(this.menuBildSpeichern, "menuBildSpeichern");
            this.menuBildSpeichern.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuBildSpeichern.MergeIndex = 5;
            this.menuBildSpeichern.Name = "menuBildSpeichern";
            this.menuBildSpeichern.Click += new System.EventHandler(this.menuBildSpeichern_Click);
            //
            // menuBildSpeichernUnter
            //
            resources.ApplyResources(this.menuBildSpeichernUnter, "menuBildSpeichernUnter");
            this.menuBildSpeichernUnter.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuBildSpeichernUnter.MergeIndex = 6;
            this.menuBildSpeichernUnter.Name = "menuBildSpeichernUnter";
            this.menuBildSpeichernUnter.Click += new System.EventHandler(this.menuBildSpeichernUnter_Click);
            //
            // menuXmlSpeichern
            //
            resources.ApplyResources(this.menuXmlSpeichern, "menuXmlSpeichern");
            this.menuXmlSpeichern.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuXmlSpeichern.MergeIndex = 7;
            this.menuXmlSpeichern.Name = "menuXmlSpeichern";
            this.menuXmlSpeichern.Click += new System.EventHandler(this.menuXmlSpeichern_Click);
            //
            // menuXmlSpeichernUnter
            //
            resources.ApplyResources(this.menuXmlSpeichernUnter, "menuXmlSpeichernUnter");
            this.menuXmlSpeichernUnter.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuXmlSpeichernUnter.MergeIndex = 8;
            this.menuXmlSpeichernUnter.Name = "menuXmlSpeichernUnter";
            this.menuXmlSpeichernUnter.Click += new System.EventHandler(this.menuXmlSpeichernUnter_Click);
            //
            // menuBildXmlSpeichern
            //
            resources.ApplyResources(this.menuBildXmlSpeichern, "menuBildXmlSpeichern");
            this.menuBildXmlSpeichern.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuBildXmlSpeichern.MergeIndex = 9;
            this.menuBildXmlSpeichern.Name = "menuBildXmlSpeichern";
            this.menuBildXmlSpeichern.Click += new System.EventHandler(this.menuBildXmlSpeichern_Click);
            //
            // toolStripSeparator9
            //
            this.toolStripSeparator9.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator9.MergeIndex = 10;
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            //
            // menuPrintSetup
            //
            resources.ApplyResources(this.menuPrintSetup, "menuPrintSetup");
            this.menuPrintSetup.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuPrintSetup.MergeIndex = 11;
            this.menuPrintSetup.Name = "menuPrintSetup";
            this.menuPrintSetup.Click += new System.EventHandler(this.menuPrintSetup_Click);
            //
            // menuPrintPreview
            //
            resources.ApplyResources(this.menuPrintPreview, "menuPrintPreview");
            this.menuPrintPreview.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuPrintPreview.MergeIndex = 12;
            this.menuPrintPreview.Name = "menuPrintPreview";
            this.menuPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
            //
            // menuPrint
            //
            resources.ApplyResources(this.menuPrint, "menuPrint");
            this.menuPrint.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuPrint.MergeIndex = 13;
            this.menuPrint.Name = "menuPrint";
            this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
            //
            // menuPrintDirect
            //
            resources.ApplyResources(this.menuPrintDirect, "menuPrintDirect");
            this.menuPrintDirect.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuPrintDirect.MergeIndex = 14;
            this.menuPrintDirect.Name = "menuPrintDirect";
            this.menuPrintDirect.Click += new System.EventHandler(this.menuPrintDirect_Click);
            //
            // menuSchliessen
            //
            resources.ApplyResources(this.menuSchliessen, "menuSchliessen");
            this.menuSchliessen.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuSchliessen.MergeIndex = 15;
            this.menuSchliessen.Name = "menuSchliessen";
            this.menuSchliessen.Click += new System.EventHandler(this.menuSchliessen_Click);
            //
            // menuBearbeiten
            //
            this.menuBearbeiten.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUndo,
            this.menuRedo,
            this.menuAlleMarkieren,
            this.toolStripSeparator12,
            this.menuAusschneiden,
            this.menuKopieren,
            this.menuBeschneiden,
            this.menuEinfuegen,
            this.toolStripSeparator3,
            this.menuZoomIn,
            this.menuZoomOut,
            this.menuOriginal,
            this.menuWindow,
            this.toolStripSeparator5,
            this.menuResize,
            this.menuRotate,
            this.menuGray,
            this.toolStripSeparator14,
            this.menuHSLColorSpace});
            this.menuBearbeiten.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.menuBearbeiten.MergeIndex = 1;
            this.menuBearbeiten.Name = "menuBearbeiten";
            resources.ApplyResources(this.menuBearbeiten, "menuBearbeiten");
            //
            // menuUndo
            //
            resources.ApplyResources(this.menuUndo, "menuUndo");
            this.menuUndo.Name = "menuUndo";
            this.menuUndo.Click += new System.EventHandler(this.tsbtnUndo_Click);
            //
            // menuRedo
            //
            resources.ApplyResources(this.menuRedo, "menuRedo");
            this.menuRedo.Name = "menuRedo";
            this.menuRedo.Click += new System.EventHandler(this.tsbtnRedo_Click);
            //
            // menuAlleMarkieren
            //
            resources.ApplyResources(this.menuAlleMarkieren, "menuAlleMarkieren");
            this.menuAlleMarkieren.Name = "menuAlleMarkieren";
            this.menuAlleMarkieren.Click += new System.EventHandler(this.menuAlleMarkieren_Click);
            //
            // toolStripSeparator12
            //
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            //
            // menuAusschneiden
            //
            resources.ApplyResources(this.menuAusschneiden, "menuAusschneiden");
            this.menuAusschneiden.Name = "menuAusschneiden";
            this.menuAusschneiden.Click += new System.EventHandler(this.menuAusschneiden_Click);
            //
            // menuKopieren
            //
            resources.ApplyResources(this.menuKopieren, "menuKopieren");
            this.menuKopieren.Name = "menuKopieren";
            this.menuKopieren.Click += new System.EventHandler(this.menuKopieren_Click);
            //
            // menuBeschneiden
            //
            resources.ApplyResources(this.menuBeschneiden, "menuBeschneiden");
            this.menuBeschneiden.Name = "menuBeschneiden";
            this.menuBeschneiden.Click += new System.EventHandler(this.menuBeschneiden_Click);
            //
            // menuEinfuegen
            //
            resources.ApplyResources(this.menuEinfuegen, "menuEinfuegen");
            this.menuEinfuegen.Name = "menuEinfuegen";
            this.menuEinfuegen.Click += new System.EventHandler(this.menuEinfuegen_Click);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            //
            // menuZoomIn
            //
            resources.ApplyResources(this.menuZoomIn, "menuZoomIn");
            this.menuZoomIn.Name = "menuZoomIn";
            this.menuZoomIn.Click += new System.EventHandler(this.tsbtnZoomIn_Click);
            //
            // menuZoomOut
            //
            resources.ApplyResources(this.menuZoomOut, "menuZoomOut");
            this.menuZoomOut.Name = "menuZoomOut";
            this.menuZoomOut.Click += new System.EventHandler(this.tsbtnZoomOut_Click);
            //
            // menuOriginal
            //
            resources.ApplyResources(this.menuOriginal, "menuOriginal");
            this.menuOriginal.Name = "menuOriginal";
            this.menuOriginal.Click += new System.EventHandler(this.tsbtnZoomOrg_Click);
            //
            // menuWindow
            //
            resources.ApplyResources(this.menuWindow, "menuWindow");
            this.menuWindow.Name = "menuWindow";
            this.menuWindow.Click += new System.EventHandler(this.tsbtnZoomWnd_Click);
            //
            // toolStripSeparator5
            //
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            //
            // menuResize
            //
            resources.ApplyResources(this.menuResize, "menuResize");
            this.menuResize.Name = "menuResize";
            this.menuResize.Click += new System.EventHandler(this.tsbtnResize_Click);
            //
            // menuRotate
            //
            this.menuRotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRotateDegree,
            this.menuRotateR90,
            this.menuRotateR180,
            this.menuRotateR270,
            this.toolStripSeparator13,
            this.menuFlip,
            this.menuMirror});
            resources.ApplyResources(this.menuRotate, "menuRotate");
            this.menuRotate.Name = "menuRotate";
            //
            // menuRotateDegree
            //
            this.menuRotateDegree.Name = "menuRotateDegree";
            resources.ApplyResources(this.menuRotateDegree, "menuRotateDegree");
            this.menuRotateDegree.Click += new System.EventHandler(this.tsbtnRotateDegree_Click);
            //
            // menuRotateR90
            //
            this.menuRotateR90.Name = "menuRotateR90";
            resources.ApplyResources(this.menuRotateR90, "menuRotateR90");
            this.menuRotateR90.Click += new System.EventHandler(this.tsbtnRotateR90_Click);
            //
            // menuRotateR180
            //
            this.menuRotateR180.Name = "menuRotateR180";
            resources.ApplyResources(this.menuRotateR180, "menuRotateR180");
            this.menuRotateR180.Click += new System.EventHandler(this.tsbtnRotateR180_Click);
            //
            // menuRotateR270
            //
            this.menuRotateR270.Name = "menuRotateR270";
            resources.ApplyResources(this.menuRotateR270, "menuRotateR270");
            this.menuRotateR270.Click += new System.EventHandler(this.tsbtnRotateR270_Click);
            //
            // toolStripSeparator13
            //
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            //
            // menuFlip
            //
            this.menuFlip.Name = "menuFlip";
            resources.ApplyResources(this.menuFlip, "menuFlip");
            this.menuFlip.Click += new System.EventHandler(this.tsbtnFlip_Click);
            //
            // menuMirror
            //
            this.menuMirror.Name = "menuMirror";
            resources.ApplyResources(this.menuMirror, "menuMirror");
            this.menuMirror.Click += new System.EventHandler(this.tsbtnMirror_Click);
            //
            // menuGray
            //
            this.menuGray.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuGrayScale,
            this.menuBlackWhite});
            resources.ApplyResources(this.menuGray, "menuGray");
            this.menuGray.Name = "menuGray";
            //
            // menuGrayScale
            //
            this.menuGrayScale.Name = "menuGrayScale";
            resources.ApplyResources(this.menuGrayScale, "menuGrayScale");
            this.menuGrayScale.Click += new System.EventHandler(this.tsbtnGrayscale_Click);
            //
            // menuBlackWhite
            //
            this.menuBlackWhite.Name = "menuBlackWhite";
            resources.ApplyResources(this.menuBlackWhite, "menuBlackWhite");
            this.menuBlackWhite.Click += new System.EventHandler(this.tsbtnBlackWhite_Click);
            //
            // toolStripSeparator14
            //
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            //
            // menuHSLColorSpace
            //
            this.menuHSLColorSpace.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBrightness,
            this.menuContrast,
            this.menuSaturation,
            this.menuHueModifier,
            this.toolStripSeparator6,
            this.menuGamma,
            this.menuHSLFiltering});
            resources.ApplyResources(this.menuHSLColorSpace, "menuHSLColorSpace");
            this.menuHSLColorSpace.Name = "menuHSLColorSpace";
            this.menuHSLColorSpace.Click += new System.EventHandler(this.tsbtnHSLColorSpace_Click);
            //
            // menuBrightness
            //
            this.menuBrightness.Name = "menuBrightness";
            resources.ApplyResources(this.menuBrightness, "menuBrightness");
            this.menuBrightness.Click += new System.EventHandler(this.tsbtnBrightness_Click);
            //
            // menuContrast
            //
            this.menuContrast.Name = "menuContrast";
            resources.ApplyResources(this.menuContrast, "menuContrast");
            this.menuContrast.Click += new System.EventHandler(this.tsbtnContrast_Click);
            //
            // menuSaturation
            //
            this.menuSaturation.Name = "menuSaturation";
            resources.ApplyResources(this.menuSaturation, "menuSaturation");
            this.menuSaturation.Click += new System.EventHandler(this.tsbtnSaturation_Click);
            //
            // menuHueModifier
            //
            this.menuHueModifier.Name = "menuHueModifier";
            resources.ApplyResources(this.menuHueModifier, "menuHueModifier");
            this.menuHueModifier.Click += new System.EventHandler(this.tsbtnHueModifier_Click);
            //
            // toolStripSeparator6
            //
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            //
            // menuGamma
            //
            resources.ApplyResources(this.menuGamma, "menuGamma");
            this.menuGamma.Name = "menuGamma";
            this.menuGamma.Click += new System.EventHandler(this.tsbtnGamma_Click);
            //
            // menuHSLFiltering
            //
            this.menuHSLFiltering.Name = "menuHSLFiltering";
            resources.ApplyResources(this.menuHSLFiltering, "menuHSLFiltering");
            this.menuHSLFiltering.Click += new System.EventHandler(this.tsbtnHSLFiltering_Click);
            //
            // toolStrip1
            //
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnXmlOeffnen,
            this.toolStripSeparator2,
            this.tsbtnBildSpeichern,
            this.tsbtnBildSpeichernUnter,
            this.tsbtnXmlSpeichern,
            this.tsbtnXmlSpeichernUnter,
            this.tsbtnBildXmlSpeichern,
            this.tsbtnPrintPreview,
            this.tsbtnPrint,
            this.tsbtnPrintDirect,
            this.toolStripSeparator10,
            this.tsbtnUndo,
            this.tsbtnRedo,
            this.tsbtnOptions,
            this.toolStripSeparator7,
            this.tsbtnZoomIn,
            this.tsbtnZoomOut,
            this.tsbtnZoomOrg,
            this.tsbtnZoomWnd,
            this.toolStripSeparator4,
            this.tsbtnResize,
            this.tsbtnRotate,
            this.tsudRotateDegree,
            this.tsbtnGray,
            this.tsbtnHSLColorSpace,
            this.toolStripSeparator11,
            this.tslblPage,
            this.tsudPage,
            this.tslblOf});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            //
            // tsbtnXmlOeffnen
            //
            this.tsbtnXmlOeffnen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnXmlOeffnen, "tsbtnXmlOeffnen");
            this.tsbtnXmlOeffnen.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnXmlOeffnen.MergeIndex = 3;
            this.tsbtnXmlOeffnen.Name = "tsbtnXmlOeffnen";
            this.tsbtnXmlOeffnen.ButtonClick += new System.EventHandler(this.tsbtnXmlOeffnen_ButtonClick);
            this.tsbtnXmlOeffnen.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsbtnXmlOeffnen_DropDownItemClicked);
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator2.MergeIndex = 4;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            //
            // tsbtnBildSpeichern
            //
            this.tsbtnBildSpeichern.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnBildSpeichern, "tsbtnBildSpeichern");
            this.tsbtnBildSpeichern.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnBildSpeichern.MergeIndex = 5;
            this.tsbtnBildSpeichern.Name = "tsbtnBildSpeichern";
            this.tsbtnBildSpeichern.Click += new System.EventHandler(this.menuBildSpeichern_Click);
            //
            // tsbtnBildSpeichernUnter
            //
            this.tsbtnBildSpeichernUnter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnBildSpeichernUnter, "tsbtnBildSpeichernUnter");
            this.tsbtnBildSpeichernUnter.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnBildSpeichernUnter.MergeIndex = 6;
            this.tsbtnBildSpeichernUnter.Name = "tsbtnBildSpeichernUnter";
            this.tsbtnBildSpeichernUnter.Click += new System.EventHandler(this.menuBildSpeichernUnter_Click);
            //
            // tsbtnXmlSpeichern
            //
            this.tsbtnXmlSpeichern.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnXmlSpeichern, "tsbtnXmlSpeichern");
            this.tsbtnXmlSpeichern.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnXmlSpeichern.MergeIndex = 7;
            this.tsbtnXmlSpeichern.Name = "tsbtnXmlSpeichern";
            this.tsbtnXmlSpeichern.Click += new System.EventHandler(this.menuXmlSpeichern_Click);
            //
            // tsbtnXmlSpeichernUnter
            //
            this.tsbtnXmlSpeichernUnter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnXmlSpeichernUnter, "tsbtnXmlSpeichernUnter");
            this.tsbtnXmlSpeichernUnter.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnXmlSpeichernUnter.MergeIndex = 8;
            this.tsbtnXmlSpeichernUnter.Name = "tsbtnXmlSpeichernUnter";
            this.tsbtnXmlSpeichernUnter.Click += new System.EventHandler(this.menuXmlSpeichernUnter_Click);
            //
            // tsbtnBildXmlSpeichern
            //
            this.tsbtnBildXmlSpeichern.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnBildXmlSpeichern, "tsbtnBildXmlSpeichern");
            this.tsbtnBildXmlSpeichern.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnBildXmlSpeichern.MergeIndex = 9;
            this.tsbtnBildXmlSpeichern.Name = "tsbtnBildXmlSpeichern";
            this.tsbtnBildXmlSpeichern.Click += new System.EventHandler(this.menuBildXmlSpeichern_Click);
            //
            // tsbtnPrintPreview
            //
            this.tsbtnPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnPrintPreview, "tsbtnPrintPreview");
            this.tsbtnPrintPreview.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnPrintPreview.MergeIndex = 10;
            this.tsbtnPrintPreview.Name = "tsbtnPrintPreview";
            this.tsbtnPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
            //
            // tsbtnPrint
            //
            this.tsbtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnPrint, "tsbtnPrint");
            this.tsbtnPrint.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnPrint.MergeIndex = 11;
            this.tsbtnPrint.Name = "tsbtnPrint";
            this.tsbtnPrint.Click += new System.EventHandler(this.menuPrint_Click);
            //
            // tsbtnPrintDirect
            //
            this.tsbtnPrintDirect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnPrintDirect, "tsbtnPrintDirect");
            this.tsbtnPrintDirect.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnPrintDirect.MergeIndex = 12;
            this.tsbtnPrintDirect.Name = "tsbtnPrintDirect";
            this.tsbtnPrintDirect.Click += new System.EventHandler(this.menuPrintDirect_Click);
            //
            // toolStripSeparator10
            //
            this.toolStripSeparator10.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator10.MergeIndex = 13;
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            //
            // tsbtnUndo
            //
            this.tsbtnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnUndo, "tsbtnUndo");
            this.tsbtnUndo.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnUndo.MergeIndex = 14;
            this.tsbtnUndo.Name = "tsbtnUndo";
            this.tsbtnUndo.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsbtnUndo_DropDownItemClicked);
            this.tsbtnUndo.Click += new System.EventHandler(this.tsbtnUndo_Click);
            //
            // tsbtnRedo
            //
            this.tsbtnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnRedo, "tsbtnRedo");
            this.tsbtnRedo.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnRedo.MergeIndex = 15;
            this.tsbtnRedo.Name = "tsbtnRedo";
            this.tsbtnRedo.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsbtnRedo_DropDownItemClicked);
            this.tsbtnRedo.Click += new System.EventHandler(this.tsbtnRedo_Click);
            //
            // tsbtnOptions
            //
            this.tsbtnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnOptions, "tsbtnOptions");
            this.tsbtnOptions.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnOptions.MergeIndex = 16;
            this.tsbtnOptions.Name = "tsbtnOptions";
            this.tsbtnOptions.Click += new System.EventHandler(this.tsbtnOptions_Click);
            //
            // toolStripSeparator7
            //
            this.toolStripSeparator7.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator7.MergeIndex = 17;
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            //
            // tsbtnZoomIn
            //
            this.tsbtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnZoomIn, "tsbtnZoomIn");
            this.tsbtnZoomIn.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnZoomIn.MergeIndex = 18;
            this.tsbtnZoomIn.Name = "tsbtnZoomIn";
            this.tsbtnZoomIn.Click += new System.EventHandler(this.tsbtnZoomIn_Click);
            //
            // tsbtnZoomOut
            //
            this.tsbtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnZoomOut, "tsbtnZoomOut");
            this.tsbtnZoomOut.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnZoomOut.MergeIndex = 19;
            this.tsbtnZoomOut.Name = "tsbtnZoomOut";
            this.tsbtnZoomOut.Click += new System.EventHandler(this.tsbtnZoomOut_Click);
            //
            // tsbtnZoomOrg
            //
            this.tsbtnZoomOrg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnZoomOrg, "tsbtnZoomOrg");
            this.tsbtnZoomOrg.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnZoomOrg.MergeIndex = 20;
            this.tsbtnZoomOrg.Name = "tsbtnZoomOrg";
            this.tsbtnZoomOrg.Click += new System.EventHandler(this.tsbtnZoomOrg_Click);
            //
            // tsbtnZoomWnd
            //
            this.tsbtnZoomWnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnZoomWnd, "tsbtnZoomWnd");
            this.tsbtnZoomWnd.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnZoomWnd.MergeIndex = 21;
            this.tsbtnZoomWnd.Name = "tsbtnZoomWnd";
            this.tsbtnZoomWnd.Click += new System.EventHandler(this.tsbtnZoomWnd_Click);
            //
            // toolStripSeparator4
            //
            this.toolStripSeparator4.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator4.MergeIndex = 22;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            //
            // tsbtnResize
            //
            this.tsbtnResize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnResize, "tsbtnResize");
            this.tsbtnResize.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnResize.MergeIndex = 23;
            this.tsbtnResize.Name = "tsbtnResize";
            this.tsbtnResize.Click += new System.EventHandler(this.tsbtnResize_Click);
            //
            // tsbtnRotate
            //
            this.tsbtnRotate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnRotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnRotateDegree,
            this.tsbtnRotateR90,
            this.tsbtnRotateR180,
            this.tsbtnRotateR270,
            this.toolStripSeparator8,
            this.tsbtnFlip,
            this.tsbtnMirror});
            resources.ApplyResources(this.tsbtnRotate, "tsbtnRotate");
            this.tsbtnRotate.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnRotate.MergeIndex = 24;
            this.tsbtnRotate.Name = "tsbtnRotate";
            this.tsbtnRotate.ButtonClick += new System.EventHandler(this.tsbtnRotateR90_Click);
            //
            // tsbtnRotateDegree
            //
            this.tsbtnRotateDegree.Name = "tsbtnRotateDegree";
            resources.ApplyResources(this.tsbtnRotateDegree, "tsbtnRotateDegree");
            this.tsbtnRotateDegree.Click += new System.EventHandler(this.tsbtnRotateDegree_Click);
            //
            // tsbtnRotateR90
            //
            this.tsbtnRotateR90.Name = "tsbtnRotateR90";
            resources.ApplyResources(this.tsbtnRotateR90, "tsbtnRotateR90");
            this.tsbtnRotateR90.Click += new System.EventHandler(this.tsbtnRotateR90_Click);
            //
            // tsbtnRotateR180
            //
            this.tsbtnRotateR180.Name = "tsbtnRotateR180";
            resources.ApplyResources(this.tsbtnRotateR180, "tsbtnRotateR180");
            this.tsbtnRotateR180.Click += new System.EventHandler(this.tsbtnRotateR180_Click);
            //
            // tsbtnRotateR270
            //
            this.tsbtnRotateR270.Name = "tsbtnRotateR270";
            resources.ApplyResources(this.tsbtnRotateR270, "tsbtnRotateR270");
            this.tsbtnRotateR270.Click += new System.EventHandler(this.tsbtnRotateR270_Click);
            //
            // toolStripSeparator8
            //
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            //
            // tsbtnFlip
            //
            this.tsbtnFlip.Name = "tsbtnFlip";
            resources.ApplyResources(this.tsbtnFlip, "tsbtnFlip");
            this.tsbtnFlip.Click += new System.EventHandler(this.tsbtnFlip_Click);
            //
            // tsbtnMirror
            //
            this.tsbtnMirror.Name = "tsbtnMirror";
            resources.ApplyResources(this.tsbtnMirror, "tsbtnMirror");
            this.tsbtnMirror.Click += new System.EventHandler(this.tsbtnMirror_Click);
            //
            // tsudRotateDegree
            //
            this.tsudRotateDegree.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            resources.ApplyResources(this.tsudRotateDegree, "tsudRotateDegree");
            this.tsudRotateDegree.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsudRotateDegree.MergeIndex = 25;
            this.tsudRotateDegree.Name = "tsudRotateDegree";
            this.tsudRotateDegree.ValueChanged += new System.EventHandler(this.tsudRotateDegree_OnValueChanged);
            //
            // tsbtnGray
            //
            this.tsbtnGray.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnGray.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnGrayScale,
            this.tsbtnBlackWhite});
            resources.ApplyResources(this.tsbtnGray, "tsbtnGray");
            this.tsbtnGray.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnGray.MergeIndex = 26;
            this.tsbtnGray.Name = "tsbtnGray";
            this.tsbtnGray.ButtonClick += new System.EventHandler(this.tsbtnGrayscale_Click);
            //
            // tsbtnGrayScale
            //
            this.tsbtnGrayScale.Name = "tsbtnGrayScale";
            resources.ApplyResources(this.tsbtnGrayScale, "tsbtnGrayScale");
            this.tsbtnGrayScale.Click += new System.EventHandler(this.tsbtnGrayscale_Click);
            //
            // tsbtnBlackWhite
            //
            this.tsbtnBlackWhite.Name = "tsbtnBlackWhite";
            resources.ApplyResources(this.tsbtnBlackWhite, "tsbtnBlackWhite");
            this.tsbtnBlackWhite.Click += new System.EventHandler(this.tsbtnBlackWhite_Click);
            //
            // tsbtnHSLColorSpace
            //
            this.tsbtnHSLColorSpace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnHSLColorSpace.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnBrightness,
            this.tsbtnContrast,
            this.tsbtnSaturation,
            this.tsbtnHueModifier,
            this.toolStripSeparator15,
            this.tsbtnGamma,
            this.tsbtnHSLFiltering});
            resources.ApplyResources(this.tsbtnHSLColorSpace, "tsbtnHSLColorSpace");
            this.tsbtnHSLColorSpace.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnHSLColorSpace.MergeIndex = 27;
            this.tsbtnHSLColorSpace.Name = "tsbtnHSLColorSpace";
            this.tsbtnHSLColorSpace.ButtonClick += new System.EventHandler(this.tsbtnHSLColorSpace_Click);
            //
            // tsbtnBrightness
            //
            this.tsbtnBrightness.Name = "tsbtnBrightness";
            resources.ApplyResources(this.tsbtnBrightness, "tsbtnBrightness");
            this.tsbtnBrightness.Click += new System.EventHandler(this.tsbtnBrightness_Click);
            //
            // tsbtnContrast
            //
            this.tsbtnContrast.Name = "tsbtnContrast";
            resources.ApplyResources(this.tsbtnContrast, "tsbtnContrast");
            this.tsbtnContrast.Click += new System.EventHandler(this.tsbtnContrast_Click);
            //
            // tsbtnSaturation
            //
            this.tsbtnSaturation.Name = "tsbtnSaturation";
            resources.ApplyResources(this.tsbtnSaturation, "tsbtnSaturation");
            this.tsbtnSaturation.Click += new System.EventHandler(this.tsbtnSaturation_Click);
            //
            // tsbtnHueModifier
            //
            this.tsbtnHueModifier.Name = "tsbtnHueModifier";
            resources.ApplyResources(this.tsbtnHueModifier, "tsbtnHueModifier");
            this.tsbtnHueModifier.Click += new System.EventHandler(this.tsbtnHueModifier_Click);
            //
            // toolStripSeparator15
            //
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            //
            // tsbtnGamma
            //
            resources.ApplyResources(this.tsbtnGamma, "tsbtnGamma");
            this.tsbtnGamma.Name = "tsbtnGamma";
            this.tsbtnGamma.Click += new System.EventHandler(this.tsbtnGamma_Click);
            //
            // tsbtnHSLFiltering
            //
            this.tsbtnHSLFiltering.Name = "tsbtnHSLFiltering";
            resources.ApplyResources(this.tsbtnHSLFiltering, "tsbtnHSLFiltering");
            this.tsbtnHSLFiltering.Click += new System.EventHandler(this.tsbtnHSLFiltering_Click);
            //
            // toolStripSeparator11
            //
            this.toolStripSeparator11.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator11.MergeIndex = 28;
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            //
            // tslblPage
            //
            resources.ApplyResources(this.tslblPage, "tslblPage");
            this.tslblPage.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tslblPage.MergeIndex = 29;
            this.tslblPage.Name = "tslblPage";
            //
            // tsudPage
            //
            resources.ApplyResources(this.tsudPage, "tsudPage");
            this.tsudPage.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.tsudPage.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsudPage.MergeIndex = 30;
            this.tsudPage.Name = "tsudPage";
            this.tsudPage.ValueChanged += new System.EventHandler(this.tsudPage_OnValueChanged);
            //
            // tslblOf
            //
            this.tslblOf.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tslblOf.MergeIndex = 31;
            this.tslblOf.Name = "tslblOf";
            resources.ApplyResources(this.tslblOf, "tslblOf");
            //
            // printDialog1
            //
            this.printDialog1.Document = this.printDocument1;
            this.printDialog1.UseEXDialog = true;
            //
            // printDocument1
            //
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
            //
            // printPreviewDialog1
            //
            resources.ApplyResources(this.printPreviewDialog1, "printPreviewDialog1");
            this.printPreviewDialog1.Document = this.printDocument1;
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            //
            // pageSetupDialog1
            //
            this.pageSetupDialog1.Document = this.printDocument1;
            this.pageSetupDialog1.EnableMetric = true;
            //
            // MdiChild1
            //
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MdiChild1";
            this.ShowInTaskbar = false;
            this.ClientSizeChanged += new System.EventHandler(this.MdiChild1_ClientSizeChanged);
            this.Shown += new System.EventHandler(this.MdiChild1_Shown);
            this.Activated += new System.EventHandler(this.MdiChild1_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MdiChild1_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MdiChild1_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MdiChild1_KeyDown);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Builds the form, makes it a child of mdiParent and attaches the five parent handlers to
        /// this form's events. Outside the designer it then runs MdiChild1_Initialize, which needs
        /// both the parent and the handlers to be in place.
        /// </summary>
        public MdiChild1(MdiParent mdiParent
        , MessageHandler OnMessage
        , ProgressBar OnProgress
        , WaitCursor OnCursor
        , AddToRecentFileList OnAddToRecentFileList
        , RemoveFromRecentFileList OnRemoveFromRecentFileList)
        {
            InitializeComponent();
            // Must come before MdiChild1_Initialize, which casts MdiParent to reach the parent's
            // image list and, through getRegistryKey, its registry key.
            this.MdiParent = mdiParent;
            WinFormM.MdiParent.KeepStandardPrintController(this, this.printDocument1);
            // Inside this constructor the parameter named OnMessage hides the event, so the bare
            // name is the parent's handler and this.OnMessage is the event; the same holds for the
            // four lines below.
            this.OnMessage += new MessageHandler(OnMessage);
            this.OnProgress += new ProgressBar(OnProgress);
            this.OnCursor += new WaitCursor(OnCursor);
            this.OnAddToRecentFileList += new AddToRecentFileList(OnAddToRecentFileList);
            this.OnRemoveFromRecentFileList += new RemoveFromRecentFileList(OnRemoveFromRecentFileList);

            // DesignMode skips the registry reads and the tree view creation while the form is
            // open in the designer.
            if (!DesignMode) { MdiChild1_Initialize(); }
        }

        private void MdiChild1_Initialize()
        {
            // The tree view gets new delegates built from this form's events, so it calls the
            // parent handlers attached at this moment; handlers added to the events later do not
            // reach it.
            this.m_cTreeView = new cTreeView(this
            , new cTreeView.MessageHandler(OnMessage)
            , new cTreeView.ProgressBar(OnProgress)
            , new cTreeView.WaitCursor(OnCursor)
            );
            this.m_cTreeView.Parent = this.splitContainer1.Panel1;
            this.splitContainer1.Panel1.Controls.Add(m_cTreeView);
            // Brought to the front and docked with Fill, the tree view covers the whole left
            // panel.
            this.m_cTreeView.BringToFront();
            this.m_cTreeView.Dock = DockStyle.Fill;
            this.m_cTreeView.Font = this.Font;
            // The tree view's state icons come from the parent's status strip image list, so both
            // show the same images.
            this.m_cTreeView.StateImageList = ((MdiParent)this.MdiParent).statusStripLabel1ImageList;
            // The stored zoom may be -1 (original size) or -2 (fit window) instead of a factor.
            // These marker values only set the check marks here. Zoom itself keeps the marker
            // until a zoom handler or resize replaces it.
            this.Zoom = this.ReadViewZoomFromRegistry();
            int iZ = (int)this.Zoom;
            if (iZ == -1)
            {
                this.tsbtnZoomOrg.Checked = true;
                this.menuOriginal.Checked = true;
            }
            else if(iZ == -2)
            {
                this.tsbtnZoomWnd.Checked = true;
                this.menuWindow.Checked = true;
            }
            // Created here so the options form exists before the first click on the options
            // button.
            m_so = new StorageOptions(this);
            // Free rotation runs from -360 to 360 degrees in tenths of a degree.
            tsudRotateDegree.NumericUpDownControl.Minimum = -360;
            tsudRotateDegree.NumericUpDownControl.Maximum = 360;
            tsudRotateDegree.NumericUpDownControl.UpDownAlign = LeftRightAlignment.Right;
            tsudRotateDegree.NumericUpDownControl.DecimalPlaces = 1;
            // The page spinner starts with a range of 1 to 1; dateiLaden raises the maximum once a
            // multi-page file is loaded.
            tsudPage.NumericUpDownControl.Minimum = 1;
            tsudPage.NumericUpDownControl.Maximum = 1;
            tsudPage.NumericUpDownControl.UpDownAlign = LeftRightAlignment.Right;
            // ImgFile is usually still null at this point; every print command sets DocumentName
            // again before it runs.
            printDocument1.DocumentName = ImgFile;
            // An empty stored printer name means no settings were ever saved. The current
            // defaults, with zero margins, are then written as the starting values. Margins are in
            // hundredths of an inch, the PageSettings unit.
            string strPrinterName = RegistryPrinterName;
            if(strPrinterName != "")
            {
                // The stored printer, orientation and margins are written into printDocument1's
                // settings, so the setup, preview, print and direct-print commands all start from
                // them.
                PrinterName = strPrinterName;
                PaperOrientation = RegistryPaperOrientation;
                PrinterMarginLeft = RegistryPrinterMarginLeft;
                PrinterMarginTop = RegistryPrinterMarginTop;
                PrinterMarginRight = RegistryPrinterMarginRight;
                PrinterMarginBottom = RegistryPrinterMarginBottom;
            }
            else
            {
                RegistryPaperOrientation = PaperOrientation = printDocument1.DefaultPageSettings.Landscape;
                RegistryPrinterMarginLeft = PrinterMarginLeft = 0;
                RegistryPrinterMarginTop = PrinterMarginTop = 0;
                RegistryPrinterMarginRight = PrinterMarginRight = 0;
                RegistryPrinterMarginBottom = PrinterMarginBottom = 0;
            }
            // The direct-print tooltip names the printer that will be used without a dialog.
            PrinterNameInToolTipText = PrinterName;
            // Sets the first enabled state of the save, cut, copy, crop and paste commands for the
            // still empty window.
            MdiChild1_SetMenuButtonStatus();
        }

        /// <summary>
        /// Takes a global memory DIB handle. The handle is kept in m_hDib and released with
        /// GlobalFree in Dispose. The lock pointer is used only to build the Bitmap and read the
        /// size, then cleared.
        /// </summary>
        internal void MdiChild1_Init(IntPtr img)
        {
            m_hDib = img;
            m_pDIB = GlobalLock(m_hDib);
            // Must run while the DIB is locked, because the pixel pointer is derived from the
            // header that m_pDIB points to.
            m_pPixel = GetPixelPtr(m_pDIB);
            // Here m_lSize is the pixel data size from the header, not a file length.
            m_lSize = GetImageSize(m_pDIB);
            this.CurrentBmp = Gdip.BitmapFromDIB(m_pDIB, m_pPixel);
            m_pDIB = IntPtr.Zero;
        }

        /// <summary>
        /// Prepares the window for a new document: title, maximized view and an empty description
        /// tree. Setting ImgContentsChanged marks the image as unsaved and, while OldBmp is null,
        /// adds no undo entry. It always returns true.
        /// </summary>
        internal bool MdiChild1_New(string strDocname)
        {
            this.Text = strDocname;
            this.Show();
            this.WindowState = FormWindowState.Maximized;
            // A null name makes dateiXmlOeffnen start an empty description instead of reading a
            // file.
            dateiXmlOeffnen(null);
            ImgContentsChanged = true;
            MdiChild1_SetMenuButtonStatus();
            return true;
        }

        /// <summary>
        /// Refreshes the parent's status fields 3 to 7 for this image: zoom percent, width ×
        /// height, bits per pixel, the lower of the two resolutions and the formatted size. It runs
        /// on window activation, after every edit through ImgContentsChanged, and after a TIFF page
        /// is loaded.
        /// </summary>
        internal void MdiChild1_Activated(object sender, EventArgs e)
        {
            if(CurrentBmp != null)
            {
                // In original-size mode the -1 marker is turned into factor 1 before it is shown.
                int z = (int)ReadViewZoomFromRegistry();
                // Only original-size mode forces factor 1 here; in fit-window mode the current
                // Zoom is shown as it is.
                if(z == -1)
                {
                    Zoom = 1;
                }
                // Math.Round rounds halves to even, so a zoom of 0.125 shows as 12% while 0.5
                // shows as 50%.
                FireMessage(this
                , (Math.Round(Zoom * 100)).ToString() + "%"
                , false
                , 3);
                FireMessage(this
                , (CurrentBmp.Width).ToString() + " x " + (CurrentBmp.Height).ToString()
                , false
                , 4);
                FireMessage(this
                , Image.GetPixelFormatSize(CurrentBmp.PixelFormat) + " bpp"
                , false
                , 5);
                // Example: 300 dpi across and 150 dpi down show as 150 dpi.
                FireMessage(this
                , (int)Math.Round((double)(Math.Min(CurrentBmp.HorizontalResolution, CurrentBmp.VerticalResolution))) + " dpi"
                , false
                , 6);
                FireMessage(this
                , FormatSize(m_lSize)
                , false
                , 7);
                // Ends a wait state started by a load or an edit.
                FireWaitCursor(false);
            }
            // Runs even without an image, so the commands are also updated for an empty window.
            MdiChild1_SetMenuButtonStatus();
        }

        /// <summary>
        /// On resize, the zoom is recomputed to fit the picture panel. The saved value stays -1 or -2
        /// when one of those modes is active, so the mode survives a restart.
        /// </summary>
        internal void MdiChild1_ClientSizeChanged(object sender, EventArgs e)
        {
            // Without an image there is nothing to fit, and the saved zoom stays as it is.
            if(CurrentBmp != null)
            {
                double dblZoomWidth, dblZoomHeight;
                // Fit zoom is the smaller of the horizontal and vertical ratios. Example: panel
                // width 1000, border left 10, border width 20 and image width 1940 give 970 / 1940
                // = 0.5.
                dblZoomWidth = ((double)MdiChild1Panel2.ClientSize.Width - (double)MdiChild1Panel2.PaintBorders.Left - (double)MdiChild1Panel2.PaintBorders.Width) / (double)CurrentBmp.Width;
                dblZoomHeight = ((double)MdiChild1Panel2.ClientSize.Height - (double)MdiChild1Panel2.PaintBorders.Top - (double)MdiChild1Panel2.PaintBorders.Height) / (double)CurrentBmp.Height;
                // Zoom takes the fit ratio in every mode; only the value saved to the registry
                // depends on which zoom button is checked.
                Zoom = Math.Min(dblZoomWidth, dblZoomHeight);
                if (tsbtnZoomOrg.Checked)
                {
                    SaveViewZoomToRegistry(-1);
                }
                else if(tsbtnZoomWnd.Checked)
                {
                    SaveViewZoomToRegistry(-2);
                }
                else
                {
                    SaveViewZoomToRegistry(Zoom);
                }
                FireMessage(this
                , (Math.Round(Zoom * 100)).ToString() + "%"
                , false
                , 3);
                // Repaints the form, and through OnInvalidated the picture panel, at the new zoom.
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Derives the enabled state of the save, cut, copy, crop and paste commands from the file
        /// names, change flags, selection and clipboard. Each block sets its commands from one
        /// condition, and where blocks touch the same command, the later block wins.
        /// </summary>
        private void MdiChild1_SetMenuButtonStatus()
        {
            // An image without a file name cannot be saved in place; the next block enables Save
            // As again whenever a bitmap exists.
            if (ImgFile == null || ImgFile == "")
            {
                menuBildSpeichernUnter.Enabled = false;
                tsbtnBildSpeichernUnter.Enabled = false;
                menuBildSpeichern.Enabled = false;
                tsbtnBildSpeichern.Enabled = false;
            }
            if (CurrentBmp != null)
            {
                menuBildSpeichernUnter.Enabled = true;
                tsbtnBildSpeichernUnter.Enabled = true;
                // Save needs both unsaved changes and a known file name; otherwise only Save As
                // stays available.
                if( ImgContentsChanged
                && ImgFile != null )
                {
                    menuBildSpeichern.Enabled = true;
                    tsbtnBildSpeichern.Enabled = true;
                }
                else
                {
                    menuBildSpeichern.Enabled = false;
                    tsbtnBildSpeichern.Enabled = false;
                }
            }
            // The same rules for the description file: without a name, both description saves
            // start disabled.
            if (DscFile == null || DscFile == "")
            {
                menuXmlSpeichernUnter.Enabled = false;
                tsbtnXmlSpeichernUnter.Enabled = false;
                menuXmlSpeichern.Enabled = false;
                tsbtnXmlSpeichern.Enabled = false;
            }
            // Save As for the description becomes available as soon as it has changed or has a
            // name.
            if (DscContentsChanged
            || DscFile != null)
            {
                menuXmlSpeichernUnter.Enabled = true;
                tsbtnXmlSpeichernUnter.Enabled = true;
            }
            // Wherever Save is available, Save As is made available as well.
            if (menuXmlSpeichern.Enabled)
            {
                menuXmlSpeichernUnter.Enabled = true;
                tsbtnXmlSpeichernUnter.Enabled = true;
            }
            // The combined image-plus-description command needs one image save and one description
            // save to be enabled. This block only turns it on; nothing in this method turns it
            // off.
            if (menuBildSpeichern.Enabled
            || menuBildSpeichernUnter.Enabled)
            {
                if (menuXmlSpeichern.Enabled
                || menuXmlSpeichernUnter.Enabled)
                {
                    menuBildXmlSpeichern.Enabled = true;
                    tsbtnBildXmlSpeichern.Enabled = true;
                }
            }
            // Cut, Copy and Crop need a selection or select-all.
            if (!MdiChild1Panel2.selectedRectangle.IsEmpty
            || menuAlleMarkieren.Checked)
            {
                // A non-empty selection or an active select-all enables cut, copy and crop;
                // otherwise the next branch disables all three.
                menuAusschneiden.Enabled = true;
                menuKopieren.Enabled = true;
                menuBeschneiden.Enabled = true;
            }
            else
            {
                menuAusschneiden.Enabled = false;
                menuKopieren.Enabled = false;
                menuBeschneiden.Enabled = false;
            }
            // Paste follows the clipboard, and the parent's Paste item is kept in step.
            menuEinfuegen.Enabled = System.Windows.Forms.Clipboard.ContainsImage();
            ((MdiParent)this.MdiParent).menuEinfuegen.Enabled = menuEinfuegen.Enabled;
        }

        private void MdiChild1_Shown(object sender, EventArgs e)
        {
            // The splitter is restored on Shown, after the window has its size; the stored value
            // defaults to half the client width.
            this.splitContainer1.SplitterDistance = ReadSplitPositionFromRegistry();
        }

        /// <summary>
        /// Every move is saved at once, so the next child window opens with the same split.
        /// </summary>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            SaveSplitPositionToRegistry(this.splitContainer1.SplitterDistance);
        }

        /// <summary>
        /// Asks to save changed image and description data before closing. "No for all", mapped to
        /// Abort, sets a flag on the parent. That flag makes the other children close without
        /// asking. Once only this window remains, the flag is reset to Yes so later closes prompt
        /// again.
        /// </summary>
        private void MdiChild1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears any selection first, which also disposes OldBmp.
            menuAlleMarkierungEntfernen(sender, e);
            // Another child already chose "No for all", so this one closes without prompts.
            if (((MdiParent)this.MdiParent).m_drDialogResult == DialogResult.Abort)
            {
                return;
            }
            // Yes is the starting answer so that, when the image is unchanged, the description
            // prompt below still runs.
            DialogResult drAnswer = DialogResult.Yes;
            if(ImgContentsChanged)
            {
                string strFilename = null;
                // An image that was never saved has no file name, so the window title names it in
                // the prompt.
                if(ImgFile == null)
                {
                    strFilename = Text;
                }
                else
                {
                    strFilename = ImgFile;
                }
                drAnswer = MdiChild1_ShowMessageBox(Resourcen.strImageContent
                                                     + "\n\"" + strFilename + "\"\n"
                                                     + Resourcen.strChanged + "\n\n"
                                                     + Resourcen.strSaveImage
                                                     , Application.ProductName
                                                     , MessageBoxIcon.Warning);
                // Cancel keeps the window open and skips the description prompt.
                if (drAnswer == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (drAnswer == DialogResult.No)
                {
                    e.Cancel = false;
                }
                else if (drAnswer == DialogResult.Yes)
                {
                    // Yes always goes through Save As, even when a file name is already known.
                    menuBildSpeichernUnter_Click(sender, e);
                    // A cancelled or failed Save As leaves the changes unsaved, so the window stays open.
                    e.Cancel = ImgContentsChanged;
                    if (e.Cancel) return;
                }
                else if (drAnswer == DialogResult.Abort)
                {
                    e.Cancel = false;
                    ((MdiParent)this.MdiParent).m_drDialogResult = DialogResult.Abort;
                    // Closing the other children runs their FormClosing, which sees the Abort flag
                    // and returns at once, so they close without prompts.
                    Form[] aChildFormList = this.MdiParent.MdiChildren;
                    if (aChildFormList.Length > 1)
                    {
                        foreach (Form oChildForm in aChildFormList)
                        {
                            // Children are matched by window title, so this window is skipped, as
                            // is any other child with the same title.
                            if (oChildForm.Text != this.Text)
                            {
                                oChildForm.Close();
                            }
                        }
                    }
                    aChildFormList = this.MdiParent.MdiChildren;
                    if (aChildFormList.Length == 1)
                    {
                        ((MdiParent)this.MdiParent).m_drDialogResult = DialogResult.Yes;
                    }
                }
            }
            // The description prompt is skipped when the user declined the image save, or chose No
            // for all.
            if(DscContentsChanged
            && drAnswer != DialogResult.No
            && drAnswer != DialogResult.Abort
            && ((MdiParent)this.MdiParent).m_drDialogResult != DialogResult.Abort)
            {
                // Same fallback as for the image: an unnamed description is named by the window
                // title.
                string strFilename = null;
                if (DscFile == null)
                {
                    strFilename = Text;
                }
                else
                {
                    strFilename = DscFile;
                }
                // The description prompt uses a standard three-button box, so there is no No for
                // all at this step.
                drAnswer = MessageBox.Show(Resourcen.strDescription
                                          + "\n\"" + strFilename + "\"\n"
                                          + Resourcen.strChanged + "\n\n"
                                          + Resourcen.strSaveDescription
                                          , Application.ProductName
                                          , MessageBoxButtons.YesNoCancel
                                          , MessageBoxIcon.Warning);
                if (drAnswer == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (drAnswer == DialogResult.No)
                {
                    e.Cancel = false;
                }
                else if (drAnswer == DialogResult.Yes)
                {
                    // The window closes after the Save As attempt whether or not the user
                    // completed it.
                    e.Cancel = false;
                    menuXmlSpeichernUnter_Click(sender, e);
                }
            }
            // Clears status bar fields 0 to 7 so the values of the closing document do not linger.
            FireMessage(this, "", false, 0);
            FireMessage(this, "", false, 1);
            FireMessage(this, "", false, 2);
            FireMessage(this, "", false, 3);
            FireMessage(this, "", false, 4);
            FireMessage(this, "", false, 5);
            FireMessage(this, "", false, 6);
            FireMessage(this, "", false, 7);
        }

        /// <summary>
        /// Four-button prompt: Yes, No, No for all, Cancel. Buttons are identified by their
        /// localized text, so Text and Value must stay equal to the resource strings compared
        /// below. Any unmatched result counts as No.
        /// </summary>
        private DialogResult MdiChild1_ShowMessageBox(string strText, string strCaption, MessageBoxIcon mbIcon)
        {
            MessageBoxEx MessageBox1;
            MessageBoxExButton button;
            DialogResult drAnswer = DialogResult.No;
            // The box is registered under a fixed name and deleted again right after Show, so each
            // call can create it anew.
            MessageBox1 = MessageBoxExManager.CreateMessageBox("MessageBox1");
            MessageBox1.Caption = strCaption;
            MessageBox1.Text = strText;
            // A button's Value is what Show returns when it is clicked; using the text as the
            // value lets the result be compared with the same resource strings.
            button = new MessageBoxExButton();
            button.Text = Resourcen.strButtonYes;
            button.Value = Resourcen.strButtonYes;
            MessageBox1.AddButton(button);
            button = new MessageBoxExButton();
            button.Text = Resourcen.strButtonNo;
            button.Value = Resourcen.strButtonNo;
            MessageBox1.AddButton(button);
            button = new MessageBoxExButton();
            button.Text = Resourcen.strButtonNoForAll;
            button.Value = Resourcen.strButtonNoForAll;
            MessageBox1.AddButton(button);
            button = new MessageBoxExButton();
            button.Text = Resourcen.strButtonCancel;
            button.Value = Resourcen.strButtonCancel;
            MessageBox1.AddButton(button);
            MessageBox1.Icon = mbIcon;
            // The prompt uses an 11-point sans-serif font.
            MessageBox1.Font = new Font(FontFamily.GenericSansSerif, 11);

            string strReturn = MessageBox1.Show();
            MessageBoxExManager.DeleteMessageBox("MessageBox1");
            if (strReturn == Resourcen.strButtonYes)
            {
                drAnswer = DialogResult.Yes;
            }
            else if (strReturn == Resourcen.strButtonNo)
            {
                drAnswer = DialogResult.No;
            }
            else if (strReturn == Resourcen.strButtonCancel)
            {
                drAnswer = DialogResult.Cancel;
            }
            else if (strReturn == Resourcen.strButtonNoForAll)
            {
                // No for all maps to Abort, which FormClosing turns into the flag shared through
                // the parent.
                drAnswer = DialogResult.Abort;
            }
            return drAnswer;
        }

        /// <summary>
        /// Only drops the reference to the image; the bitmap itself is not disposed here.
        /// </summary>
        private void MdiChild1_FormClosed(object sender, FormClosedEventArgs e)
        {
            CurrentBmp = null;
        }

        /// <summary>
        /// Scales a byte count by 1024 until it is at most 1024, then appends the unit. Example:
        /// 1536 gives 1.5, shown as "1.50 KB". Exactly 1024 stays "1024.0  B" because the loop
        /// needs a strictly larger value. Past YB, the default shows the scaled number with a byte
        /// suffix.
        /// </summary>
        private string FormatSize(long lSizeInBytes, params string[] strFormat)
        {
            double ddSize = lSizeInBytes;
            int iPow = 0;
            string strFormatWork = "#,##0";
            string strKB = "";

            if (strFormat.Length > 0)
            {
                strFormatWork = strFormat[0];
            }
            // Example: 3,145,728 bytes are divided twice, to 3, so the result is 3.00 MB.
            while (ddSize > 1024)
            {
                ddSize = ddSize / 1024;
                iPow++;
            }
            switch (iPow)
            {
                // Plain bytes get one decimal and two spaces before the B, so 512 bytes show as
                // "512.0  B".
                case 0:
                    strKB = "  B";
                    strFormatWork = "F1";
                    break;

                case 1:
                    strKB = " KB";
                    strFormatWork = "F2";
                    break;

                case 2:
                    strKB = " MB";
                    strFormatWork = "F2";
                    break;

                case 3:
                    strKB = " GB";
                    strFormatWork = "F2";
                    break;

                case 4:
                    strKB = " TB";
                    strFormatWork = "F2";
                    break;

                case 5:
                    strKB = " PB";
                    strFormatWork = "F2";
                    break;

                case 6:
                    strKB = " EB";
                    strFormatWork = "F2";
                    break;

                case 7:
                    strKB = " ZB";
                    strFormatWork = "F2";
                    break;

                case 8:
                    strKB = " YB";
                    strFormatWork = "F2";
                    break;

                default:
                    strKB = "  B";
                    strFormatWork = "F1";
                    break;
            }
            // ToString follows the current culture, so under a culture with a decimal comma 1536
            // bytes show as "1,50 KB".
            return ddSize.ToString(strFormatWork) + strKB;
        }

        /// <summary>
        /// Opens an image through a file dialog. If the file is already open in another MdiChild1
        /// window, that window is activated instead and false is returned. On success, the folder
        /// and filter choice are remembered in the registry.
        /// </summary>
        internal bool menuBildOeffnen(object sender, EventArgs e)
        {
            FireMessage(this, "", false, -2);
            // The dialog starts in the last folder an image was opened from, or in the current
            // directory when none is stored.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = ReadReadPathFromRegistry();
            openFileDialog.Filter = Gdip.imgExtensionsOpen;
            string imgExt = openFileDialog.Filter + Resourcen.strFileDialogFilterPcx + Resourcen.strFileDialogFilterPdf;
            string[] bilder = imgExt.Split(new char[] { '|' });
            string allgplus = "";
            // Filter strings alternate description|pattern. The patterns at odd positions are
            // joined into one combined "all images" entry that includes PCX and PDF.
            for (int i = 0; i < bilder.Length; i += 2)
            {
                // Example: a filter "Bitmap|*.bmp|JPEG|*.jpg" yields "*.bmp;*.jpg;", one pattern
                // list for all supported types.
                allgplus += bilder[i + 1] + ";";
            }
            openFileDialog.Filter = openFileDialog.Filter
                                  + Resourcen.strFileDialogFilterPcx
                                  + Resourcen.strFileDialogFilterPdf
                                  + Resourcen.strFileDialogFilterImage
                                  + allgplus
                                  + Resourcen.strFileDialogFilterAll;
            // The stored index reopens the dialog on the file type chosen last time.
            openFileDialog.FilterIndex = ReadReadFilterIndexFromRegistry();
            bilder = openFileDialog.Filter.Split(new char[] { '|' });
            // FilterIndex is 1-based and counts description/pattern pairs. A stored index beyond
            // the current number of pairs is clamped to the last pair.
            if (openFileDialog.FilterIndex * 2 > bilder.Length)
            {
                // Example: a stored index 9 with 7 pairs asks for 18 parts of only 14, so index 7,
                // the last pair, is used.
                openFileDialog.FilterIndex = bilder.Length / 2;
            }
            bool bReturn = false;
            DialogResult diaResult = openFileDialog.ShowDialog();
            if (diaResult == DialogResult.OK)
            {
                // Every open image window is checked so one file is not loaded twice; the check is
                // an exact, case-sensitive match of the full names.
                Form[] aChildFormList = this.MdiParent.MdiChildren;
                Type type;
                foreach (Form oChildForm in aChildFormList)
                {
                    type = oChildForm.GetType();
                    // MdiChild2 windows have no ImgFile, so they are skipped before the cast.
                    if (type.Name != "MdiChild2")
                    {
                        if (openFileDialog.FileName == ((MdiChild1)oChildForm).ImgFile)
                        {
                            oChildForm.Activate();
                            return false;
                        }
                    }
                }
                // dateiOeffnen loads the file into this window and reports success or failure
                // itself.
                bReturn = dateiOeffnen(openFileDialog.FileName);
                if (bReturn)
                {
                    // ImgFile now holds the opened path; only its folder is stored.
                    SaveReadPathToRegistry(ImgFile);
                    SaveReadFilterIndexToRegistry(openFileDialog.FilterIndex);
                }
            }
            // A cancelled dialog returns false, as does a failed load.
            if (diaResult != DialogResult.OK)
            {
                return false;
            }
            else
            {
                return bReturn;
            }
        }

        /// <summary>
        /// Loads the description whose name is the image's with the .dsc extension, so scan.tif
        /// gives scan.dsc, and offers that name in the drop-down. With no image file,
        /// Path.ChangeExtension returns null and an empty description is started.
        /// </summary>
        private void menuXmlOeffnen_Click(object sender, EventArgs e)
        {
            FireMessage(this, "", false, -2);
            DscFile = Path.ChangeExtension(ImgFile, ".dsc");
            dateiXmlOeffnen(DscFile);
            tsbtnXmlOeffnen.DropDownItems.Clear();
            ToolStripMenuItem tsmiItem = new ToolStripMenuItem(DscFile);
            tsbtnXmlOeffnen.DropDownItems.Add(tsmiItem);
        }

        /// <summary>
        /// Opens a description chosen in a dialog. If another window already shows that file, it is
        /// activated instead, by the same exact path comparison as for images.
        /// </summary>
        private void tsbtnXmlOeffnen_ButtonClick(object sender, EventArgs e)
        {
            FireMessage(this, "", false, -2);
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = ReadReadPathFromRegistry();
            openFileDialog.Filter = Resourcen.strFileDialogFilterXml + Resourcen.strFileDialogFilterAll;
            DialogResult diaResult = openFileDialog.ShowDialog();
            if (diaResult == DialogResult.OK)
            {
                Form[] aChildFormList = this.MdiParent.MdiChildren;
                Type type;
                foreach (Form oChildForm in aChildFormList)
                {
                    type = oChildForm.GetType();
                    if (type.Name != "MdiChild2")
                    {
                        if (openFileDialog.FileName == ((MdiChild1)oChildForm).DscFile)
                        {
                            oChildForm.Activate();
                            return;
                        }
                    }
                }
                // This dialog does not update the stored open folder.
                dateiXmlOeffnen(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// The clicked entry's text is the description path that dateiOeffnen or
        /// menuXmlOeffnen_Click placed there.
        /// </summary>
        private void tsbtnXmlOeffnen_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            FireMessage(this, "", false, -2);
            DscFile = e.ClickedItem.Text;
            dateiXmlOeffnen(DscFile);
            MdiChild1_SetMenuButtonStatus();
        }

        /// <summary>
        /// A document without a file name falls back to Save As. After saving, the file is
        /// reloaded, which resets the undo history through ImgContentsChanged = false.
        /// </summary>
        private void menuBildSpeichern_Click(object sender, EventArgs e)
        {
            bool bReturn = false;
            if (ImgFile == null)
            {
                menuBildSpeichernUnter_Click(sender, e);
                return;
            }
            string strFilename = ImgFile;
            string strResult = "";
            FireWaitCursor(true);
            // strResult receives the error text that is shown when saving fails.
            bReturn = Gdip.SaveImage(CurrentBmp, strFilename, ref strResult);
            if (bReturn)
            {
                this.ImgContentsChanged = false;
                // Reloading replaces CurrentBmp with what was written to disk and refreshes the
                // page count.
                dateiLaden(ImgFile, out nPageCount, nPageNumber);
                string strFile = MruMenu.MruStripMenu.ShortenPathname(ImgFile, 60);
                FireMessage(this
                , Resourcen.strFile + strFile + " " + Resourcen.strSaved
                , false
                , 0);
            }
            else
            {
                FireMessage(this
                , strResult
                , true
                , 0);
            }
            FireWaitCursor(false);
        }

        /// <summary>
        /// After a successful Save As, the checked entry in the parent's window list is renamed.
        /// The text up to the first space is kept and the new file name appended.
        /// </summary>
        private void menuBildSpeichernUnter_Click(object sender, EventArgs e)
        {
            bool bReturn = false;
            // The window title is the suggested name; SaveImageAs can replace strFilename with the
            // name actually chosen.
            string strFilename = Text;
            string strResult = "";
            FireWaitCursor(true);
            bReturn = Gdip.SaveImageAs(CurrentBmp, ref strFilename, ref strResult);
            if (bReturn)
            {
                var lstMdiItems = MdiParent.MainMenuStrip.MdiWindowListItem.DropDownItems;
                foreach (ToolStripItem tsiMdi in lstMdiItems)
                {
                    // Separators and other item types in the window list are skipped.
                    if(tsiMdi.GetType().Name == "ToolStripMenuItem")
                    {
                        var tsmiMdi = (ToolStripMenuItem)tsiMdi;
                        if (tsmiMdi.Checked)
                        {
                            // Example: "2 scan.tif" becomes "2 " followed by the new file name.
                            int pos = tsmiMdi.Text.IndexOf(' ');
                            tsmiMdi.Text = tsmiMdi.Text.Substring(0, pos) + ' ';
                            tsmiMdi.Text += strFilename;
                            break;
                        }
                    }
                }
                this.Text = strFilename;
                // The stored name is made absolute, so the duplicate checks in the open handlers
                // compare full paths.
                this.ImgFile = System.IO.Path.GetFullPath(strFilename);
                this.ImgContentsChanged = false;
                dateiLaden(ImgFile, out nPageCount, nPageNumber);
                string strFile = MruMenu.MruStripMenu.ShortenPathname(ImgFile, 60);
                FireMessage(this
                , Resourcen.strFile + strFile + " " + Resourcen.strSaved
                , false
                , 0);
                // Only Save As adds to the recent list; plain Save keeps the name already listed.
                FireAddToRecentFileList(ImgFile);
            }
            else
            {
                FireMessage(this
                , strResult
                , true
                , 0);
            }
            FireWaitCursor(false);
        }

        /// <summary>
        /// Writes the tree to the current description file. On success the change flag is cleared,
        /// which disables Save until the next change.
        /// </summary>
        private void menuXmlSpeichern_Click(object sender, EventArgs e)
        {
            bool bReturn = false;
            string strFilename = "";
            FireWaitCursor(true);
            bReturn = this.m_cTreeView.dateiXmlSpeichern(DscFile);
            if (bReturn)
            {
                DscContentsChanged = false;
                string strFile = MruMenu.MruStripMenu.ShortenPathname(DscFile, 60);
                FireMessage(this
                , Resourcen.strFile + strFile + " " + Resourcen.strSaved
                , false
                , 0);
            }
            else
            {
                FireMessage(this
                , strFilename
                , true
                , 0);
            }
            FireWaitCursor(false);
        }

        /// <summary>
        /// Asks for a description file name, suggesting the current one without its extension.
        /// DscFile is updated before writing, so a failed write still leaves the new name as the
        /// target.
        /// </summary>
        private void menuXmlSpeichernUnter_Click(object sender, EventArgs e)
        {
            bool bReturn = false;
            string strFilename = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = Path.GetFileNameWithoutExtension(DscFile);
            // The dialog's filter is empty at this point, so it offers only the description and
            // all-files entries.
            saveFileDialog.Filter = saveFileDialog.Filter + Resourcen.strFileDialogFilterXml + Resourcen.strFileDialogFilterAll;
            DialogResult drResult = saveFileDialog.ShowDialog();
            if (drResult == DialogResult.OK)
            {
                FireWaitCursor(true);
                DscFile = saveFileDialog.FileName;
                bReturn = this.m_cTreeView.dateiXmlSpeichern(DscFile);
                if (bReturn)
                {
                    DscContentsChanged = false;
                    string strFile = MruMenu.MruStripMenu.ShortenPathname(DscFile, 60);
                    FireMessage(this
                    , Resourcen.strFile + strFile + " " + Resourcen.strSaved
                    , false
                    , 0);
                }
                else
                {
                    FireMessage(this
                    , strFilename
                    , true
                    , 0);
                }
                FireWaitCursor(false);
            }
        }

        /// <summary>
        /// Bakes the description overlay into a copy of the image at zoom 1. The paint borders are
        /// zeroed so the overlay lines up with pixel 0,0. The copy goes to the clipboard, and
        /// pasting it opens it as a new document.
        /// </summary>
        private void menuBildXmlSpeichern_Click(object sender, EventArgs e)
        {
            // new Bitmap(image) gives a 32-bit copy, which Graphics.FromImage accepts even when
            // CurrentBmp is indexed, and CurrentBmp itself stays untouched.
            Bitmap bmp = new Bitmap(CurrentBmp);
            Graphics graphics = Graphics.FromImage(bmp);
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            // Without description nodes the plain copy is pasted.
            if (this.m_cTreeView.Nodes.Count > 0)
            {
                Rectangle rTemp = this.MdiChild1Panel2.PaintBorders;
                this.MdiChild1Panel2.PaintBorders = new Rectangle(0, 0, 0, 0);
                this.MdiChild1Panel2.MdiChild1Panel2_PaintXml(graphics, 1, this.m_cTreeView);
                // The panel's borders are put back so the screen view is not shifted.
                this.MdiChild1Panel2.PaintBorders = rTemp;
            }
            graphics.Dispose();
            Clipboard.SetImage(bmp);
            menuEinfuegen_Click(sender, e);
        }

        /// <summary>
        /// Shows this window's options form, creating it if needed, and marks the options button as
        /// checked.
        /// </summary>
        private void tsbtnOptions_Click(object sender, EventArgs e)
        {
            if (!this.tsbtnOptions.Checked)
            {
                this.tsbtnOptions.Checked = true;
            }
            if (m_so == null)
            {
                m_so = new StorageOptions(this);
            }
            m_so.Show();
            m_so.BringToFront();
        }

        /// <summary>
        /// Close raises FormClosing, which asks about unsaved changes.
        /// </summary>
        private void menuSchliessen_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ImgFile is set before validation, so it keeps the requested name even if loading fails.
        /// GetFullPath is called only so that illegal path syntax throws and is reported before any
        /// file access.
        /// </summary>
        internal bool dateiOeffnen(string strFilename)
        {
            this.ImgFile = strFilename;
            try
            {
                System.IO.Path.GetFullPath(strFilename); //Check (ex)
            }
            catch (Exception ex)
            {
                string strFile = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
                FireMessage(this
                , ex.Message + " \"" + strFile + "\""
                , true
                , 0);
                return false;
            }
            bool bReturn = false;
            FireWaitCursor(true);
            // FileInfo.Exists is false for a missing file, which leads to the not-found prompt
            // rather than a load error.
            FileInfo info = new FileInfo(strFilename);
            if(info.Exists)
            {
                // nPageNumber is passed unchanged, so a TIFF opens at the page index last used in
                // this window, 0 for a new one.
                bReturn = dateiLaden(strFilename, out nPageCount, nPageNumber);
                if (bReturn)
                {
                    dateiOeffnenOkay(strFilename);
                    tsbtnXmlOeffnen.DropDownItems.Clear();
                    // Offers the description file next to the image, same name with .dsc, in the
                    // open drop-down.
                    ToolStripMenuItem tsmiItem = new ToolStripMenuItem(Path.ChangeExtension(strFilename, ".dsc"));
                    tsbtnXmlOeffnen.DropDownItems.Add(tsmiItem);
                }
                else
                {
                    dateiOeffnenNOkayIOError(strFilename);
                }
            }
            else
            {
                dateiOeffnenNOkay(strFilename);
            }
            FireWaitCursor(false);
            // Reapplying the active zoom mode recomputes the fit or 100% zoom for the new image
            // size.
            if (tsbtnZoomOrg.Checked)
            {
                tsbtnZoomOrg.PerformClick();
            }
            else if(tsbtnZoomWnd.Checked)
            {
                tsbtnZoomWnd.PerformClick();
            }
            return bReturn;
        }

        /// <summary>
        /// A null name starts an empty description. A missing file is reported and replaced by a
        /// new empty description under that name. When no image is open yet, the first FILE node's
        /// first child is taken as the image path and opened.
        /// </summary>
        internal bool dateiXmlOeffnen(string strFilename)
        {
            bool bReturn = false;
            if (strFilename != null)
            {
                DscFile = strFilename;
                FileInfo info = new FileInfo(DscFile);
                if (info.Exists)
                {
                    // The tree view reads the file; on success the title and change flag are
                    // updated.
                    bReturn = this.m_cTreeView.dateiXmlOeffnen(DscFile);
                    if (bReturn)
                    {
                        dateiXmlOeffnenOkay(DscFile);
                        if (ImgFile == null)
                        {
                            // Node 0 is taken as the root, and its children are searched for the
                            // first FILE node.
                            cTreeNode rootNode = (cTreeNode)this.m_cTreeView.Nodes[0];
                            TreeNodeCollection tncNodeChildren = rootNode.Nodes;
                            foreach (cTreeNode node in tncNodeChildren)
                            {
                                if (node.ObjectType == ObjectType.FILE)
                                {
                                    cTreeNode fileNode = (cTreeNode)node.Nodes[0];
                                    // This sets ImgFile, so the search runs only while the
                                    // description is the only thing loaded.
                                    dateiOeffnen(fileNode.Text);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    dateiXmlOeffnenNotFound(DscFile);
                    // The missing name is kept, so a later save writes the new description under
                    // it.
                    bReturn = this.m_cTreeView.dateiXmlNeu(DscFile);
                }
            }
            else
            {
                bReturn = this.m_cTreeView.dateiXmlNeu(null);
            }
            // Repaints so the overlay reflects the new tree.
            this.Invalidate(true);
            return bReturn;
        }

        /// <summary>
        /// Shows the window under the bare file name, adds the full path to the recent list and
        /// reports the open in field 0.
        /// </summary>
        private void dateiOeffnenOkay(string strFilename)
        {
            this.Text = Path.GetFileName(strFilename);
            this.Show();
            this.WindowState = FormWindowState.Maximized;
            string strFile = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
            FireAddToRecentFileList(strFilename);
            FireMessage(this
            , Resourcen.strFile + "\"" + strFile + "\" " + Resourcen.strOpened
            , false
            , 0);
            FireProgress(this, false, 0);
        } // private void dateiOeffnenOkay(string strFilename)

        /// <summary>
        /// Reports a missing file. Yes in the prompt removes the path from the recent list; either
        /// way field 0 shows the error.
        /// </summary>
        private void dateiOeffnenNOkay(string strFilename)
        {
            DialogResult drResult = MessageBox.Show(Resourcen.strFile + "\"" + strFilename + "\" "
            + Resourcen.strNotFound + ".\n"
            + Resourcen.strMostRecentlyUsed
            , Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (drResult == DialogResult.Yes)
            {
                FireRemoveFromRecentFileList(strFilename);
            }
            string strFile = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
            FireMessage(this
            , Resourcen.strFile + "\"" + strFile + "\" " + Resourcen.strNotFound
            , true
            , 0);
            FireProgress(this, false, 0);
        } // private void dateiOeffnenNOkay(string strFilename)

        /// <summary>
        /// Same as dateiOeffnenNOkay, for a file that exists but could not be loaded.
        /// </summary>
        private void dateiOeffnenNOkayIOError(string strFilename)
        {
            DialogResult drResult = MessageBox.Show(Resourcen.strFile + "\"" + strFilename + "\" "
            + Resourcen.strNotOpened + ".\n"
            + Resourcen.strMostRecentlyUsed
            , Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (drResult == DialogResult.Yes)
            {
                FireRemoveFromRecentFileList(strFilename);
            }
            string strFile = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
            FireMessage(this
            , Resourcen.strFile + "\"" + strFile + "\" " + Resourcen.strNotOpened
            , true
            , 0);
            FireProgress(this, false, 0);
        } // private void dateiOeffnenNOkayIOError(string strFilename)

        /// <summary>
        /// Reports a loaded description. The title changes only when no image is open, so an image
        /// window keeps its image name; clearing the change flag disables description Save.
        /// </summary>
        private void dateiXmlOeffnenOkay(string strFilename)
        {
            if (ImgFile == null)
            {
                this.Text = Path.GetFileName(strFilename);
            }
            this.Show();
            this.WindowState = FormWindowState.Maximized;
            this.DscContentsChanged = false;
            string strFile = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
            FireMessage(this
            , Resourcen.strFile + "\"" + strFile + "\" " + Resourcen.strOpened
            , false
            , 0);
            FireProgress(this, false, 0);
        }

        /// <summary>
        /// Reports a missing description on target -1, without a prompt, since a new description is
        /// started under that name.
        /// </summary>
        private void dateiXmlOeffnenNotFound(string strFilename)
        {
            string strFile = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
            FireMessage(this
            , Resourcen.strFile + "\"" + strFile + "\" " + Resourcen.strNotFound
            , true
            , -1);
            FireProgress(this, false, 0);
        }

        /// <summary>
        /// Loads the image into CurrentBmp. PCX and PDF go through cCommon. Other formats are
        /// loaded with GDI+. nPageNumber is 0-based. For PDF and multi-page TIFF, the page
        /// spinner's maximum and the "of N" label are updated. Errors are reported and yield false.
        /// </summary>
        private bool dateiLaden(string strFilename, out int nPageCount, int nPageNumber)
        {
            FireWaitCursor(true);
            // The count stays 1 for formats without pages and when loading throws.
            nPageCount = 1;
            try
            {
                // Extensions are lower-cased before matching, so .PCX and .pcx both take this
                // branch.
                if (Path.GetExtension(strFilename).ToLower() == ".pcx")
                {
                    CurrentBmp = cCommon.dateiLadenPcx(strFilename);
                }
                else if (Path.GetExtension(strFilename).ToLower() == ".pdf")
                {
                    // A PDF always opens at its first page here; other pages come through the page
                    // spinner.
                    CurrentBmp = cCommon.dateiLadenPdf(strFilename, out nPageCount, 0);
                    // Example: a 12-page PDF sets the spinner maximum to 12 and the label to the
                    // "of" text followed by 12.
                    tsudPage.NumericUpDownControl.Maximum = nPageCount;
                    tslblOf.Text = Resourcen.strOf + nPageCount.ToString();
                }
                else
                {
                    // The loaded image is cloned and the original disposed. Image.FromFile keeps
                    // the file open while that object lives, which would block saving over it.
                    Bitmap bmpLoad = (Bitmap)Image.FromFile(strFilename);
                    CurrentBmp = (Bitmap)bmpLoad.Clone();
                    bmpLoad.Dispose();
                    if (CurrentBmp.RawFormat.Guid == ImageFormat.Tiff.Guid)
                    {
                        // Multi-page TIFF: the page count comes from the frame count, and the
                        // requested 0-based page is selected.
                        nPageCount = CurrentBmp.GetFrameCount(FrameDimension.Page);
                        tsudPage.NumericUpDownControl.Maximum = nPageCount;
                        tslblOf.Text = Resourcen.strOf + nPageCount.ToString();
                        CurrentBmp.SelectActiveFrame(FrameDimension.Page, nPageNumber);
                        // The shown page alone, without the file's TIFF tags, which libgdiplus crashes on when
                        // it writes them again (save, print); its copy keeps the TIFF format for the page spinner.
                        Bitmap bmpPages = CurrentBmp;
                        CurrentBmp = bmpPages.Clone(new Rectangle(Point.Empty, bmpPages.Size), bmpPages.PixelFormat);
                        bmpPages.Dispose();
                        // Refreshes the status fields for the selected page.
                        MdiChild1_Activated(this, null);
                    }
                }
                // m_lSize is the length of the whole file, all pages together.
                m_lSize = GetImageSize(strFilename);
                this.Invalidate(true);
                // A null bitmap from any loader counts as a failed load.
                return (CurrentBmp != null);
            }
            catch (Exception e)
            {
                // Any error during loading is shown in field 0 and yields false; when the loader
                // itself throws, CurrentBmp keeps its previous value.
                FireMessage(this
                , e.Message
                , true
                , 0);
                return false;
            } // try... catch Statement
        } // private bool dateiLaden(string strFilename, out int nPageCount, int nPageNumber)

        /// <summary>
        /// The spinner is 1-based and nPageNumber is 0-based. TIFF pages are reselected by
        /// reloading the file. Other formats go to the PDF loader.
        /// </summary>
        private void tsudPage_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (CurrentBmp == null) return; // Minimum = 1 in MdiChild1_Initialize raises this before any image is loaded
                this.Cursor = Cursors.WaitCursor;
                // Example: spinner value 3 selects page index 2.
                nPageNumber = (int)((NumericUpDown)sender).Value - 1;
                int nPageCountValue = 0;
                // A TIFF is reloaded from its file with the new index; any other paged file goes
                // to the PDF loader.
                if (CurrentBmp.RawFormat.Guid == ImageFormat.Tiff.Guid)
                {
                    dateiLaden(ImgFile, out nPageCountValue, nPageNumber);
                }
                else
                {
                    CurrentBmp = cCommon.dateiLadenPdf(ImgFile, out nPageCountValue, nPageNumber);
                }
            }
            catch (Exception ex)
            {
                FireMessage(this
                , ex.Message
                , true
                , -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            // Reapplying the zoom mode adapts the view to the new page's size.
            if (tsbtnZoomOrg.Checked)
            {
                tsbtnZoomOrg.PerformClick();
            }
            else if (tsbtnZoomWnd.Checked)
            {
                tsbtnZoomWnd.PerformClick();
            }
            // A selection made on the previous page is cleared.
            menuAlleMarkierungEntfernen(sender, e);
        }

        private void MdiChild1_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Plain Undo reverts exactly one step, the newest entry, which is drop-down item 0.
        /// </summary>
        private void tsbtnUndo_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            // Clears the selection first; this disposes OldBmp, which no pending edit needs at
            // this point.
            menuAlleMarkierungEntfernen(sender, e);
            ToolStripItemCollection toolStripItemCollection = this.tsbtnUndo.DropDownItems;
            int nUndoFunc = -1;
            // The loop runs at most once: it only makes sure the drop-down has an entry, then
            // undoes a single step with index 0.
            foreach (ToolStripMenuItem stui in toolStripItemCollection)
            {
                nUndoFunc++;
                if (nUndoFunc == 0)
                {
                    this.CurrentBmp = UndoListUndo(nUndoFunc);
                    this.Invalidate(true);
                    break;
                }
            }
            this.Invalidate(true);
        }

        /// <summary>
        /// Undoes every step down to and including the selected drop-down entry. Its position is
        /// the number of extra steps.
        /// </summary>
        private void tsbtnUndo_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            FireWaitCursor(true);
            ToolStripItemCollection toolStripItemCollection = this.tsbtnUndo.DropDownItems;
            int nUndoFunc = -1;
            // Selected is true for the entry under the pointer, which is the clicked one. Example:
            // clicking the third entry passes 2 and undoes three steps.
            foreach (ToolStripMenuItem mstripMenuItem in toolStripItemCollection)
            {
                nUndoFunc++;
                if (mstripMenuItem.Selected)
                {
                    this.CurrentBmp = UndoListUndo(nUndoFunc);
                    this.Invalidate(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Plain Redo replays one step, drop-down item 0.
        /// </summary>
        private void tsbtnRedo_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            menuAlleMarkierungEntfernen(sender, e);
            ToolStripItemCollection toolStripItemCollection = this.tsbtnRedo.DropDownItems;
            int nUndoFunc = -1;
            // As for undo, the loop only checks that a redo entry exists before redoing one step.
            foreach (ToolStripMenuItem stui in toolStripItemCollection)
            {
                nUndoFunc++;
                if (nUndoFunc == 0)
                {
                    this.CurrentBmp = RedoListRedo(nUndoFunc);
                    this.Invalidate(true);
                    break;
                }
            }
            this.Invalidate(true);
        }

        /// <summary>
        /// Redoes every step up to the selected drop-down entry.
        /// </summary>
        private void tsbtnRedo_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            FireWaitCursor(true);
            ToolStripItemCollection toolStripItemCollection = this.tsbtnRedo.DropDownItems;
            int nUndoFunc = -1;
            foreach (ToolStripMenuItem mstripMenuItem in toolStripItemCollection)
            {
                nUndoFunc++;
                // Example: clicking the second entry passes 1 and redoes two steps.
                if (mstripMenuItem.Selected)
                {
                    this.CurrentBmp = RedoListRedo(nUndoFunc);
                    this.Invalidate(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles select-all. The panel's selection uses Location as one corner and Size as the
        /// far corner; with Location 0,0 the full image size fits both readings, so the whole image
        /// is covered.
        /// </summary>
        private void menuAlleMarkieren_Click(object sender, EventArgs e)
        {
            menuAlleMarkieren.Checked = !menuAlleMarkieren.Checked;
            menuAlleMarkieren.Text = menuAlleMarkieren.Checked ? Resourcen.strUnselectAll : Resourcen.strSelectAll;
            this.MdiChild1Panel2.MdiChild1Panel2_SelectAll();
            // Turning select-all on reads CurrentBmp's size, so an image must be loaded.
            this.MdiChild1Panel2.selectedRectangle = menuAlleMarkieren.Checked ? new Rectangle(0, 0, CurrentBmp.Width, CurrentBmp.Height) : Rectangle.Empty;
            MdiChild1_SetMenuButtonStatus();
            this.Invalidate(true);
        }

        /// <summary>
        /// Resets "select all" and disposes OldBmp. Handlers call this after an edit has committed
        /// its undo entry, never before.
        /// </summary>
        private void menuAlleMarkierungEntfernen(object sender, EventArgs e)
        {
            // Select-all always ends unchecked here, whatever its state was.
            menuAlleMarkieren.Checked = false;
            menuAlleMarkieren.Text = Resourcen.strSelectAll;
            this.MdiChild1Panel2.MdiChild1Panel2_SelectAll();
            // OldBmp keeps its reference after Dispose; it is not set to null, so later null
            // checks still see an object.
            if (OldBmp != null)
            {
                OldBmp.Dispose();
            }
            MdiChild1_SetMenuButtonStatus();
            this.Invalidate(true);
        }

        /// <summary>
        /// Whites out the selected area as an undoable edit, then clears the selection.
        /// </summary>
        private void menuAusschneiden_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            Rectangle rRect = this.MdiChild1Panel2.selectedRectangle;
            if (!rRect.IsEmpty)
            {
                // The pre-cut clone becomes the undo entry. Ausschneiden disposes the bitmap it
                // receives, so CurrentBmp itself is handed over.
                OldBmp = (Bitmap)CurrentBmp.Clone();
                CurrentBmp = Ausschneiden(CurrentBmp, rRect);
                // The clicked item's text becomes the undo label.
                FunctionName = sender.ToString();
                // Pushes the pre-cut clone as an undo entry, clears redo and refreshes the status
                // fields.
                ImgContentsChanged = true;
                this.MdiChild1Panel2.selectedRectangle = Rectangle.Empty;
                menuAlleMarkierungEntfernen(sender, e);
                MdiChild1_SetMenuButtonStatus();
            }
            FireWaitCursor(false);
        }

        /// <summary>
        /// Copies the selected area to the clipboard without changing the image, so no undo entry
        /// is made.
        /// </summary>
        private void menuKopieren_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            Rectangle rRect = this.MdiChild1Panel2.selectedRectangle;
            if (!rRect.IsEmpty)
            {
                // The selection stores its far corner in Size. Subtracting Location turns it into
                // the width and height that Bitmap.Clone expects. Example: Location (10,20) and
                // Size (110,70) copy a 100 × 50 area.
                Size size = new Size(rRect.Size.Width - rRect.Location.X, rRect.Size.Height - rRect.Location.Y);
                Rectangle rect = new Rectangle(rRect.Location, size);
                // The copy keeps the image's pixel format.
                Bitmap bmp = CurrentBmp.Clone(rect, CurrentBmp.PixelFormat);
                Clipboard.SetImage(bmp);
                this.MdiChild1Panel2.selectedRectangle = Rectangle.Empty;
                menuAlleMarkierungEntfernen(sender, e);
                MdiChild1_SetMenuButtonStatus();
            }
            FireWaitCursor(false);
        }

        /// <summary>
        /// Replaces the image with the selected area as an undoable edit.
        /// </summary>
        private void menuBeschneiden_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            Rectangle rRect = this.MdiChild1Panel2.selectedRectangle;
            if (!rRect.IsEmpty)
            {
                // The clone taken before cropping becomes the undo entry when ImgContentsChanged
                // is set below.
                OldBmp = (Bitmap)CurrentBmp.Clone();
                
                // Same corner-to-extent conversion as in Copy.
                Size size = new Size(rRect.Size.Width - rRect.Location.X, rRect.Size.Height - rRect.Location.Y);
                Rectangle rect = new Rectangle(rRect.Location, size);
                CurrentBmp = CurrentBmp.Clone(rect, CurrentBmp.PixelFormat);
                // The size shown is now an estimate from the cropped bitmap, since no file matches
                // it.
                m_lSize = GetImageSize(CurrentBmp);
                // Clears the message field, which may still name the loaded file.
                FireMessage(this, "", false, 0);
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
                this.MdiChild1Panel2.selectedRectangle = Rectangle.Empty;
                menuAlleMarkierungEntfernen(sender, e);
                MdiChild1_SetMenuButtonStatus();
            }
            FireWaitCursor(false);
        }

        /// <summary>
        /// Forwards Paste to the parent window.
        /// </summary>
        private void menuEinfuegen_Click(object sender, EventArgs e)
        {
            ((MdiParent)this.MdiParent).menuEinfügen_Click(sender, e);
        }

        /// <summary>
        /// ImgFile briefly holds the passed name so the window title and print job show it. It is
        /// then cleared so that Save later falls back to Save As.
        /// </summary>
        internal bool menuBildEinfuegen_Click(string strFilename)
        {
            FireWaitCursor(true);
            FireMessage(this, "", false, -2);
            // When the clipboard holds no image, nothing changes and false is returned.
            bool bPasted = Clipboard.ContainsImage();
            if (bPasted)
            {
                CurrentBmp = (Bitmap)Clipboard.GetImage();
                // With no file behind the pasted image, its size is estimated from the bitmap.
                m_lSize = GetImageSize(CurrentBmp);
                ImgFile = strFilename;
                // MdiChild1_New shows the window and starts an empty description.
                MdiChild1_New(ImgFile);
                printDocument1.DocumentName = ImgFile;
                FireMessage(this, Resourcen.strImage + " " + Resourcen.strPasted, false, 0);
                ImgFile = null;
                // Marks the pasted image as unsaved; with ImgFile null, Save falls back to Save
                // As.
                ImgContentsChanged = true;
                // The pasted document starts with no description file and nothing to save there.
                DscFile = null;
                DscContentsChanged = false;
                MdiChild1_SetMenuButtonStatus();
                this.Invalidate(true);
            }
            return bPasted;
        }

        /// <summary>
        /// Leaves both automatic zoom modes and enlarges the view by one step.
        /// </summary>
        private void tsbtnZoomIn_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            this.tsbtnZoomOrg.Checked = false;
            this.tsbtnZoomWnd.Checked = false;
            // Both zoom buttons are re-enabled first; only the one at its limit is disabled again
            // below.
            this.tsbtnZoomIn.Enabled = true;
            this.tsbtnZoomOut.Enabled = true;
            // Each step scales by 1.5, for example 1 to 1.5 to 2.25. Zoom is capped at 10, and the
            // button is disabled at the cap.
            this.Zoom *= 3d / 2d;
            // Example: 6.75 × 1.5 = 10.125, which is cut back to 10.
            if (this.Zoom >= 10d)
            {
                this.tsbtnZoomIn.Enabled = false;
                this.Zoom = 10d;
            }
            // A plain factor is saved, so the next window opens at this zoom.
            this.SaveViewZoomToRegistry(this.Zoom);
            FireMessage(this
            , (Math.Round(Zoom * 100)).ToString() + "%"
            , false
            , 3);
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Leaves both automatic zoom modes and shrinks the view by one step.
        /// </summary>
        private void tsbtnZoomOut_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            this.tsbtnZoomOrg.Checked = false;
            this.tsbtnZoomWnd.Checked = false;
            this.tsbtnZoomIn.Enabled = true;
            this.tsbtnZoomOut.Enabled = true;
            // Each step scales by 2/3. Zoom has a floor of 0.1, and the button is disabled at the
            // floor.
            this.Zoom *= 2d / 3d;
            // Example: 0.15 × 2/3 reaches 0.1, the floor, and disables the button.
            if (this.Zoom <= 0.1)
            {
                this.tsbtnZoomOut.Enabled = false;
                this.Zoom = 0.1;
            }
            this.SaveViewZoomToRegistry(this.Zoom);
            FireMessage(this
            , (Math.Round(Zoom * 100)).ToString() + "%"
            , false
            , 3);
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Switches to original size: factor 1 on screen, with -1 saved so the mode survives a
        /// restart.
        /// </summary>
        private void tsbtnZoomOrg_Click(object sender, EventArgs e)
        {
            FireWaitCursor(true);
            this.tsbtnZoomOrg.Checked = true;
            this.tsbtnZoomWnd.Checked = false;
            this.menuOriginal.Checked = true;
            this.menuWindow.Checked = false;
            this.tsbtnZoomIn.Enabled = true;
            this.tsbtnZoomOut.Enabled = true;
            this.Zoom = 1;
            this.SaveViewZoomToRegistry(-1);
            FireMessage(this
            , (Math.Round(Zoom * 100)).ToString() + "%"
            , false
            , 3);
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Switches to fit-window mode, computing the factor the same way as a resize does; -2 is
        /// saved as the mode marker.
        /// </summary>
        private void tsbtnZoomWnd_Click(object sender, EventArgs e)
        {
            // Without an image no fit can be computed, and the mode stays unchanged.
            if (CurrentBmp != null)
            {
                FireWaitCursor(true);
                this.tsbtnZoomOrg.Checked = false;
                this.tsbtnZoomWnd.Checked = true;
                this.menuOriginal.Checked = false;
                this.menuWindow.Checked = true;
                this.tsbtnZoomIn.Enabled = true;
                this.tsbtnZoomOut.Enabled = true;
                double dblZoomWidth, dblZoomHeight;
                dblZoomWidth = ((double)MdiChild1Panel2.ClientSize.Width - (double)MdiChild1Panel2.PaintBorders.Left - (double)MdiChild1Panel2.PaintBorders.Width) / (double)CurrentBmp.Width;
                dblZoomHeight = ((double)MdiChild1Panel2.ClientSize.Height - (double)MdiChild1Panel2.PaintBorders.Top - (double)MdiChild1Panel2.PaintBorders.Height) / (double)CurrentBmp.Height;
                Zoom = Math.Min(dblZoomWidth, dblZoomHeight);
                this.SaveViewZoomToRegistry(-2);
                FireMessage(this
                , (Math.Round(Zoom * 100)).ToString() + "%"
                , false
                , 3);
                menuAlleMarkierungEntfernen(sender, e);
            }
        }

        /// <summary>
        /// Shows the resize dialog for the current size and, on OK, applies the filter it returns
        /// as an undoable edit.
        /// </summary>
        private void tsbtnResize_Click(object sender, EventArgs e)
        {
            IPLab.ResizeForm resizeForm = new IPLab.ResizeForm();
            resizeForm.OriginalSize = new Size(CurrentBmp.Width, CurrentBmp.Height);
            // Set before the dialog because ApplyFilter's undo entry takes its label from
            // FunctionName.
            FunctionName = sender.ToString();
            if (resizeForm.ShowDialog() == DialogResult.OK)
            {
                ApplyFilter(resizeForm.Filter);
            }
            // Cleared so a later change without its own label does not reuse this one.
            FunctionName = "";
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Flips the image upside down in place as an undoable edit.
        /// </summary>
        private void tsbtnFlip_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The clone taken before the in-place change becomes the undo entry.
                OldBmp = (Bitmap)CurrentBmp.Clone();
                // Rotate180 combined with FlipX gives a vertical flip.
                CurrentBmp.RotateFlip(RotateFlipType.Rotate180FlipX);
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            // The free-angle spinner is disabled again.
            tsudRotateDegree.Enabled = false;
        }

        /// <summary>
        /// Mirrors the image left to right in place as an undoable edit.
        /// </summary>
        private void tsbtnMirror_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                OldBmp = (Bitmap)CurrentBmp.Clone();
                // RotateNoneFlipX flips around the vertical axis.
                CurrentBmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            tsudRotateDegree.Enabled = false;
        }

        /// <summary>
        /// Only unlocks the angle spinner; the rotation runs on each value change.
        /// </summary>
        private void tsbtnRotateDegree_Click(object sender, EventArgs e)
        {
            tsudRotateDegree.Enabled = true;
        }

        /// <summary>
        /// Rotation by a free angle always starts from the image as it was before the first angle
        /// step. Repeated changes of the spinner do not compound their rotation errors.
        /// </summary>
        private void tsudRotateDegree_OnValueChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The angle in degrees, with one decimal, as set on the spinner.
                double dDegree = (double)((NumericUpDown)sender).Value;
                // The label puts the angle between two resource texts; that prefix and suffix
                // identify these entries in the undo history. F1 follows the current culture, so
                // 12.5 may read 12,5.
                FunctionName = Resourcen.strRotateDegree1
                             + " "
                             + dDegree.ToString("F1")
                             + Resourcen.strRotateDegree2;
                // The first angle step takes the unrotated image as its base.
                if (OldBmp == null)
                {
                    OldBmp = (Bitmap)CurrentBmp.Clone();
                }
                // Reading Width on a disposed Bitmap throws. Once OldBmp is disposed (by an edit, or
                // by a zoom, undo or redo between two steps), the base is re-created: from the undo
                // top while that is a free-angle rotation, whose entry holds the unrotated image,
                // else from the current image.
                try
                {
                    int nWidth = OldBmp.Width;
                }
                catch
                {
                    // The undo top is examined only when the undo stack is not empty.
                    string strTop = this.m_UndoList.Count != 0 ? (string)this.m_UndoFunc.Peek() : "";
                    OldBmp = strTop.StartsWith(Resourcen.strRotateDegree1) && strTop.EndsWith(Resourcen.strRotateDegree2)
                           ? ByteArrayToImage((byte[])this.m_UndoList.Peek()) : (Bitmap)CurrentBmp.Clone();
                }
                // Each step rotates the base image by the spinner's full angle, not by the change
                // since the last step.
                CurrentBmp = cRotateImage.RotateImage(OldBmp, dDegree, true);
                // If the most recent undo entry is itself a free-angle rotation, it is replaced
                // rather than stacked. A run of spinner clicks then collapses into one undo step,
                // recognised by the label's prefix and suffix.
                if (this.m_UndoList.Count != 0)
                {
                    string strFunction = (string)this.m_UndoFunc.Peek();
                    bool bRotateDegree = strFunction.StartsWith(Resourcen.strRotateDegree1)
                          && strFunction.EndsWith(Resourcen.strRotateDegree2);
                    if (bRotateDegree)
                    {
                        // The previous step's entry is dropped; the entry pushed below holds the
                        // same unrotated base.
                        this.m_UndoList.Pop();
                        this.m_UndoFunc.Pop();
                    }
                }
                // This pushes OldBmp, the pre-rotation image, as the undo top. It is then read
                // back so the next spinner change rotates from that same original. It assumes the
                // undo stack is non-empty after the push.
                ImgContentsChanged = true;
                menuAlleMarkierungEntfernen(sender, e);
                byte[] bytes = (byte[])this.m_UndoList.Peek();
                OldBmp = ByteArrayToImage(bytes);
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rotates 90 degrees clockwise in place as an undoable edit; width and height swap, so 800
        /// × 600 becomes 600 × 800.
        /// </summary>
        private void tsbtnRotateR90_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                OldBmp = (Bitmap)CurrentBmp.Clone();
                ReleaseDrawingSurface(CurrentBmp);
                CurrentBmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            tsudRotateDegree.Enabled = false;
            // Any selection is cleared after the rotation.
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Turns the image by 180 degrees in place as an undoable edit; the size stays the same.
        /// </summary>
        private void tsbtnRotateR180_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                OldBmp = (Bitmap)CurrentBmp.Clone();
                ReleaseDrawingSurface(CurrentBmp);
                CurrentBmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            tsudRotateDegree.Enabled = false;
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Rotates 270 degrees clockwise, which is 90 counterclockwise, in place as an undoable
        /// edit; width and height swap.
        /// </summary>
        private void tsbtnRotateR270_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                OldBmp = (Bitmap)CurrentBmp.Clone();
                ReleaseDrawingSurface(CurrentBmp);
                CurrentBmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            tsudRotateDegree.Enabled = false;
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Converts to grayscale through ApplyFilter. The label is set before and cleared after,
        /// because ApplyFilter's undo entry reads it.
        /// </summary>
        private void tsbtnGrayscale_Click(object sender, EventArgs e)
        {
            // 8bpp indexed images are rejected here with a message, before the grayscale filter is
            // ever called.
            if (CurrentBmp.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                MessageBox.Show(Resourcen.strImageGrayscale, Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                return;
            }
            FunctionName = sender.ToString();
            ApplyFilter(new AForge.Imaging.Filters.GrayscaleBT709());
            FunctionName = "";
        }

        /// <summary>
        /// Reduces the image to black and white as an undoable edit.
        /// </summary>
        private void tsbtnBlackWhite_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                OldBmp = (Bitmap)CurrentBmp.Clone();
                // The image is reduced to 1 bpp and the original resolution is copied over. Field
                // 7, the size, is cleared because it no longer matches.
                CurrentBmp = ColorReduction.ColorReductionToMonochromeBitBlt(OldBmp, 1);
                // The resolution is read from OldBmp before ImgContentsChanged disposes it.
                CurrentBmp.SetResolution(OldBmp.HorizontalResolution, OldBmp.VerticalResolution);
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
                FireMessage(this, CurrentBmp.Width.ToString() + " x " + CurrentBmp.Height.ToString(), false, 4);
                FireMessage(this, Image.GetPixelFormatSize(CurrentBmp.PixelFormat) + " bpp", false, 5);
                FireMessage(this, "", false, 7);
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Applies an AForge filter to a clone and keeps the original resolution. The clone becomes
        /// the undo entry through ImgContentsChanged. The caller sets FunctionName beforehand. An
        /// ArgumentException means the filter does not accept this pixel format.
        /// </summary>
        private void ApplyFilter(AForge.Imaging.Filters.IFilter filter)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The filter reads the clone, so CurrentBmp becomes a new bitmap and the clone is
                // kept for undo.
                OldBmp = (Bitmap)CurrentBmp.Clone();
                CurrentBmp = filter.Apply(OldBmp);
                // OldBmp's resolution must be read before ImgContentsChanged disposes it.
                CurrentBmp.SetResolution(OldBmp.HorizontalResolution, OldBmp.VerticalResolution);
                ImgContentsChanged = true;
                FireMessage(this, CurrentBmp.Width.ToString() + " x " + CurrentBmp.Height.ToString(), false, 4);
                FireMessage(this, Image.GetPixelFormatSize(CurrentBmp.PixelFormat) + " bpp", false, 5);
                FireMessage(this, "", false, 7);
            }
            catch (ArgumentException)
            {
                MessageBox.Show(Resourcen.strNotFilter, Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                // On this path OldBmp is not pushed; most callers then call
                // menuAlleMarkierungEntfernen, which disposes it.
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The HSL dialog edits CurrentBmp directly. On Cancel or an exception, the image is
        /// restored from the clone taken first.
        /// </summary>
        private void tsbtnHSLColorSpace_Click(object sender, EventArgs e)
        {
            OldBmp = (Bitmap)CurrentBmp.Clone();
            // The dialog receives this window so it can work on CurrentBmp.
            HSLColorSpaceForm HSLColorSpaceForm = new HSLColorSpaceForm(this);
            DialogResult dr = DialogResult.OK;
            try
            {
                dr = HSLColorSpaceForm.ShowDialog();
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, 0);
                // On an exception the clone restores the image; OldBmp is neither pushed nor
                // disposed on this path.
                CurrentBmp = (Bitmap)OldBmp.Clone();
                return;
            }
            if (dr == DialogResult.OK)
            {
                // On OK the pre-dialog clone becomes the undo entry under the clicked item's text.
                FunctionName = sender.ToString();
                ImgContentsChanged = true;
                FunctionName = "";
            }
            else
            {
                // Cancel restores a fresh copy of the clone; OldBmp itself is disposed by the
                // selection reset below.
                CurrentBmp = (Bitmap)OldBmp.Clone();
            }
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Shows the contrast dialog on the current image and, on OK, applies its filter through
        /// ApplyFilter as one undo step.
        /// </summary>
        private void tsbtnContrast_Click(object sender, EventArgs e)
        {
            IPLab.ContrastForm contrastForm = new IPLab.ContrastForm();
            contrastForm.Image = CurrentBmp;
            // Set before the dialog because ApplyFilter reads it for the undo label.
            FunctionName = sender.ToString();
            if (contrastForm.ShowDialog() == DialogResult.OK)
            {
                ApplyFilter(contrastForm.Filter);
            }
            FunctionName = "";
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Same flow as the contrast handler, with the brightness dialog and its filter.
        /// </summary>
        private void tsbtnBrightness_Click(object sender, EventArgs e)
        {
            IPLab.BrightnessForm brightnessForm = new IPLab.BrightnessForm();
            brightnessForm.Image = CurrentBmp;
            FunctionName = sender.ToString();
            if (brightnessForm.ShowDialog() == DialogResult.OK)
            {
                ApplyFilter(brightnessForm.Filter);
            }
            FunctionName = "";
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Same flow with the saturation dialog; nothing changes unless OK is chosen.
        /// </summary>
        private void tsbtnSaturation_Click(object sender, EventArgs e)
        {
            IPLab.SaturationForm saturationForm = new IPLab.SaturationForm();
            saturationForm.Image = CurrentBmp;
            FunctionName = sender.ToString();
            if (saturationForm.ShowDialog() == DialogResult.OK)
            {
                ApplyFilter(saturationForm.Filter);
            }
            FunctionName = "";
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Same flow with the HSL filtering dialog; the label is cleared afterwards whether or not
        /// OK was chosen.
        /// </summary>
        private void tsbtnHSLFiltering_Click(object sender, EventArgs e)
        {
            IPLab.HSLFilteringForm HSLFilteringForm = new IPLab.HSLFilteringForm();
            HSLFilteringForm.Image = CurrentBmp;
            FunctionName = sender.ToString();
            if (HSLFilteringForm.ShowDialog() == DialogResult.OK)
            {
                ApplyFilter(HSLFilteringForm.Filter);
            }
            FunctionName = "";
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Same flow with the hue dialog, one undo step on OK.
        /// </summary>
        private void tsbtnHueModifier_Click(object sender, EventArgs e)
        {
            IPLab.HueModifierForm hueModifierForm = new IPLab.HueModifierForm();
            hueModifierForm.Image = CurrentBmp;
            FunctionName = sender.ToString();
            if (hueModifierForm.ShowDialog() == DialogResult.OK)
            {
                ApplyFilter(hueModifierForm.Filter);
            }
            FunctionName = "";
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Same flow with the gamma dialog, one undo step on OK.
        /// </summary>
        private void tsbtnGamma_Click(object sender, EventArgs e)
        {
            IPLab.GammaForm gammaForm = new IPLab.GammaForm();
            gammaForm.Image = CurrentBmp;
            FunctionName = sender.ToString();
            if (gammaForm.ShowDialog() == DialogResult.OK)
            {
                ApplyFilter(gammaForm.Filter);
            }
            FunctionName = "";
            menuAlleMarkierungEntfernen(sender, e);
        }

        /// <summary>
        /// Returns a pointer to the first pixel of a packed DIB. That is the header size plus the
        /// colour table of 4 bytes per entry. A colour count of 0 at 8 bpp or less means the full
        /// 2^bits palette. Example: 8 bpp with biClrUsed 0 gives 40 + 256 × 4 = 1064 bytes past the
        /// header start. At 24 bpp there is no table, so the offset is 40.
        /// </summary>
        protected IntPtr GetPixelPtr(IntPtr pDIB)
        {
            BITMAPINFOHEADER infos = new BITMAPINFOHEADER();
            // The header is copied out of the DIB memory into a managed object.
            Marshal.PtrToStructure(pDIB, infos);
            Rectangle rectCrop = new Rectangle(0, 0, 0, 0);
            rectCrop.X = rectCrop.Y = 0;
            rectCrop.Width = infos.biWidth;
            rectCrop.Height = infos.biHeight;
            // A biSizeImage of 0 is allowed for uncompressed DIBs. It is derived as the
            // 4-byte-aligned row size times the height. Example: 100 px at 24 bpp gives 2400 bits,
            // rounded up to 2432, which is 304 bytes per row.
            if (infos.biSizeImage == 0)
            {
                infos.biSizeImage = (((infos.biWidth * infos.biBitCount + 31) & ~31) >> 3) * infos.biHeight;
            }
            int nColors = infos.biClrUsed;
            if ((nColors == 0) && (infos.biBitCount <= 8))
            {
                // Example: 1 bpp with biClrUsed 0 gives 2 entries, 8 bytes of colour table.
                nColors = 1 << infos.biBitCount;
            }
            // ToInt64 keeps the address arithmetic correct in 64-bit processes.
            return new IntPtr(pDIB.ToInt64() + infos.biSize + nColors * 4);
        }

        /// <summary>
        /// Estimates the size of the bitmap as an uncompressed BMP: 4-byte-aligned rows times
        /// height, plus the marshaled sizes of the two header classes. Example: 101 pixels at 24
        /// bpp give 2424 bits, rounded up to 2432, 304 bytes a row; 50 rows make 15,200 bytes
        /// before headers. A null bitmap gives 0.
        /// </summary>
        protected long GetImageSize(Bitmap pBmp)
        {
            if(pBmp != null)
            {
                int pixelFormatSize = Image.GetPixelFormatSize(pBmp.PixelFormat);

                long lSize = (((pBmp.Width * pixelFormatSize) + 31) & ~31) >> 3;
                lSize = lSize * pBmp.Height;
                lSize += Marshal.SizeOf(typeof(BITMAPFILEHEADER));
                lSize += Marshal.SizeOf(typeof(BITMAPINFOHEADER));
                return lSize;
            }
            return 0;
        }

        /// <summary>
        /// Returns the DIB's pixel data size: biSizeImage when set, otherwise the aligned row size
        /// times height. A zero pointer gives 0.
        /// </summary>
        protected long GetImageSize(IntPtr pDIB)
        {
            if (pDIB != IntPtr.Zero)
            {
                BITMAPINFOHEADER infos = new BITMAPINFOHEADER();
                Marshal.PtrToStructure(pDIB, infos);
                return infos.biSizeImage != 0 ? infos.biSizeImage : (((infos.biWidth * infos.biBitCount + 31) & ~31) >> 3) * infos.biHeight;
            }
            return 0;
        }

        /// <summary>
        /// Returns the file's length in bytes; an empty name gives 0.
        /// </summary>
        protected long GetImageSize(string strFilename)
        {
            if(strFilename != "")
            {
                FileInfo info = new FileInfo(strFilename);
                return info.Length;
            }
            return 0;
        }

        /// <summary>
        /// Reads the 54-byte BMP header: a 14-byte file header followed by the 40-byte info header.
        /// All fields are little-endian at fixed offsets. The file must be at least 54 bytes long.
        /// </summary>
        internal void ReadData(string FileName, BITMAPFILEHEADER FileHeader, BITMAPINFOHEADER InfoHeader)
        {
            // FileShare.Read lets other readers keep the file open meanwhile.
            FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] header = new byte[54];
            fs.Read(header, 0, 54);
            fs.Close();
            FileHeader.bfType = System.Text.Encoding.Default.GetString(header, 0, 2);
            // Offsets follow the file layout: the 2-byte type, then size, reserved and pixel
            // offset at 2, 6 and 10.
            FileHeader.bfSize = BitConverter.ToUInt32(header, 2);
            FileHeader.bfReserved = BitConverter.ToUInt32(header, 6);
            FileHeader.bfOffBits = BitConverter.ToUInt32(header, 10);
            // The info header starts at 14, so width sits at 18 and height at 22.
            InfoHeader.biSize = BitConverter.ToInt32(header, 14);
            InfoHeader.biWidth = BitConverter.ToInt32(header, 18);
            InfoHeader.biHeight = BitConverter.ToInt32(header, 22);
            InfoHeader.biPlanes = BitConverter.ToInt16(header, 26);
            InfoHeader.biBitCount = BitConverter.ToInt16(header, 28);
            InfoHeader.biCompression = BitConverter.ToInt32(header, 30);
            InfoHeader.biSizeImage = BitConverter.ToInt32(header, 34);
            InfoHeader.biXPelsPerMeter = BitConverter.ToInt32(header, 38);
            InfoHeader.biYPelsPerMeter = BitConverter.ToInt32(header, 42);
            InfoHeader.biClrUsed = BitConverter.ToInt32(header, 46);
            InfoHeader.biClrImportant = BitConverter.ToInt32(header, 50);
        }

        /// <summary>
        /// Cut: returns a copy of the image with the selected area set to opaque white. The
        /// selection's Size is used as the far corner, not as an extent: the loops run from X to
        /// Width and from Y to Height. The image is first converted to 32bppPArgb so that every
        /// pixel is exactly 4 bytes at offset row × Stride + x × 4. Afterwards it is converted back
        /// to the original pixel format and resolution.
        /// </summary>
        private Bitmap Ausschneiden(Bitmap bOld, Rectangle rRect)
        {
            // Size, palette, format and resolution are captured first, because bOld is disposed
            // before they are needed again.
            int nHeight = bOld.Height;
            int nWidth = bOld.Width;
            int nPaletteSize = bOld.Palette.Entries.Length;
            int nPaletteFlags = bOld.Palette.Flags;
            PixelFormat pixelFormat = bOld.PixelFormat;
            float horizontalResolution = bOld.HorizontalResolution;
            float verticalResolution = bOld.VerticalResolution;
            // The whole-image rectangle is used to lock, redraw and convert back.
            Rectangle rect = new Rectangle(0, 0, nWidth, nHeight);
            try
            {
                if (bOld.PixelFormat != PixelFormat.Format32bppPArgb)
                {
                    // Redraws into a 32bppPArgb bitmap of the same size.
                    Bitmap toReturn = new Bitmap(nWidth, nHeight, PixelFormat.Format32bppPArgb);
                    Graphics gr = Graphics.FromImage(toReturn);
                    gr.DrawImage(bOld, rect, 0, 0, nWidth, nHeight, GraphicsUnit.Pixel);
                    gr.Dispose();
                    // The caller's bitmap is disposed here and again after unlocking. Callers must
                    // pass a clone they no longer need.
                    bOld.Dispose();
                    bOld = toReturn;
                }
            }
            catch(Exception e)
            {
                FireMessage(this, e.Message, true, 0);
                // If the conversion fails, bOld is returned as it is and the error is shown.
                return bOld;
            }
            BitmapData bOldDat = bOld.LockBits(rect, ImageLockMode.ReadOnly, bOld.PixelFormat);
            Bitmap bNew = new Bitmap(nWidth, nHeight, bOld.PixelFormat);
            // Both buffers share size and format, hence the same stride, which the block copy
            // depends on.
            BitmapData bNewDat = bNew.LockBits(rect, ImageLockMode.ReadWrite, bOld.PixelFormat);
            // A bulk copy of the whole locked buffer is tried first. Byte-by-byte copying is the
            // fallback if that throws.
            try
            {
                AusschneidenSchnell(bOldDat, bNewDat);
            }
            catch
            {
                for (int iHeight = 0; iHeight < nHeight; iHeight++)
                {
                    for (int iWidth = 0; iWidth < nWidth; iWidth++)
                    {
                        // Example: with a stride of 400, row 2 and column 3 start at 2 × 400 + 3 ×
                        // 4 = 812.
                        int place = iHeight * bOldDat.Stride + iWidth * 4;
                        byte valueA = Marshal.ReadByte(bOldDat.Scan0, place + 3);
                        byte valueR = Marshal.ReadByte(bOldDat.Scan0, place + 2);
                        byte valueG = Marshal.ReadByte(bOldDat.Scan0, place + 1);
                        byte valueB = Marshal.ReadByte(bOldDat.Scan0, place + 0);
                        Marshal.WriteByte(bNewDat.Scan0, place + 3, valueA);
                        Marshal.WriteByte(bNewDat.Scan0, place + 2, valueR);
                        Marshal.WriteByte(bNewDat.Scan0, place + 1, valueG);
                        Marshal.WriteByte(bNewDat.Scan0, place + 0, valueB); //A R G B
                    }
                }
            }
            // Example: Location (10,20) and Size (110,70) whiten columns 10 to 109 and rows 20 to
            // 69.
            for (int iHeight = rRect.Y; iHeight < rRect.Height; iHeight++)
            {
                for (int iWidth = rRect.X; iWidth < rRect.Width; iWidth++)
                {
                    if (iHeight >= rRect.Y && iHeight < rRect.Height
                     && iWidth >= rRect.X && iWidth < rRect.Width)
                    {
                        int place = iHeight * bOldDat.Stride + iWidth * 4;
                        // All four channels set to 255 give opaque white in BGRA byte order.
                        Marshal.WriteByte(bNewDat.Scan0, place + 3, 255);
                        Marshal.WriteByte(bNewDat.Scan0, place + 2, 255);
                        Marshal.WriteByte(bNewDat.Scan0, place + 1, 255);
                        Marshal.WriteByte(bNewDat.Scan0, place + 0, 255); //A R G B
                    }
                }
            }
            // Both bitmaps are unlocked before bOld is disposed and bNew is used further.
            bNew.UnlockBits(bNewDat);
            bOld.UnlockBits(bOldDat);
            bOld.Dispose();
            // For the original indexed formats, the 32-bit result is reduced back to 1 or 8 bits
            // through ColorReduction. Any remaining format mismatch is redrawn into a bitmap of
            // the original format.
            if (pixelFormat != PixelFormat.Format8bppIndexed
            || nPaletteFlags != 1)
            {
                // Reached unless the source was 8bpp indexed with palette flags of exactly 1, in
                // which case the 32-bit result is returned with only its resolution restored.
                // Indexed sources are reduced to their bit depth, 1 or 8.
                if (pixelFormat == PixelFormat.Format1bppIndexed
                || pixelFormat == PixelFormat.Format8bppIndexed)
                {
                    int nPixelFormatSize = Image.GetPixelFormatSize(pixelFormat);
                    bNew = ColorReduction.ColorReductionToMonochromeBitBlt(bNew, nPixelFormatSize);
                }
                // Any format that still differs is redrawn into a new bitmap of the original
                // format.
                if (bNew.PixelFormat != pixelFormat)
                {
                    Bitmap toReturn = new Bitmap(nWidth, nHeight, pixelFormat);
                    Graphics gr = Graphics.FromImage(toReturn);
                    gr.DrawImage(bNew, rect, 0, 0, nWidth, nHeight, GraphicsUnit.Pixel);
                    gr.Dispose();
                    bNew.Dispose();
                    bNew = toReturn;
                }
            }
            // The result keeps the source's resolution.
            bNew.SetResolution(horizontalResolution, verticalResolution);
            return bNew;
        }

        /// <summary>
        /// Copies Stride × Height bytes in one block. Both buffers must share the same stride and
        /// height, which holds because both are locked with the same rectangle and format.
        /// </summary>
        private void AusschneidenSchnell(BitmapData bOldDat, BitmapData bNewDat)
        {
            IntPtr bOld = bOldDat.Scan0;
            int bytes = bOldDat.Stride * bOldDat.Height;
            // Marshal.Copy has no unmanaged-to-unmanaged overload, so the data passes through a
            // managed array. Example: a stride of 400 and 300 rows copy 120,000 bytes.
            byte[] values = new byte[bytes];
            Marshal.Copy(bOld, values, 0, bytes);
            IntPtr bNew = bNewDat.Scan0;
            Marshal.Copy(values, 0, bNew, bytes);
        }

        /// <summary>
        /// Path of the image file; null for new and pasted images, which makes Save fall back to
        /// Save As.
        /// </summary>
        internal string ImgFile
        {
            get { return this.m_strImgFile; }
            set { this.m_strImgFile = value; }
        }
        private string m_strImgFile;

        /// <summary>
        /// Path of the description file; null when none was opened or chosen.
        /// </summary>
        internal string DscFile
        {
            get { return this.m_strDscFile; }
            set { this.m_strDscFile = value; }
        }
        private string m_strDscFile;

        /// <summary>
        /// The shown image. Assigning a new bitmap does not dispose the old one.
        /// </summary>
        internal Bitmap CurrentBmp
        {
            get { return this.m_CurBmp; }
            set
            {
                // libgdiplus reads 0 dpi where a BMP, JPEG or TIFF file stores no resolution, GDI+ on
                // Windows the screen's 96; the description's scale and fonts divide by it.
                if (value != null && value.HorizontalResolution == 0)
                    value.SetResolution(96, 96);
                this.m_CurBmp = value;
            }
        }
        protected Bitmap m_CurBmp;

        /// <summary>
        /// Snapshot of the image before the pending edit. ImgContentsChanged pushes and disposes
        /// it, and menuAlleMarkierungEntfernen disposes it; neither sets it to null.
        /// </summary>
        internal Bitmap OldBmp
        {
            get { return this.m_OldBmp; }
            set { this.m_OldBmp = value; }
        }
        protected Bitmap m_OldBmp;

        /// <summary>
        /// Label for the next undo entry; undo and redo also overwrite it while they move entries
        /// between the stacks.
        /// </summary>
        private string m_strFunc = "";
        private string FunctionName
        {
            get { return this.m_strFunc; }
            set { this.m_strFunc = value; }
        }

        private bool m_bImgContentsChanged = false;
        /// <summary>
        /// Setting this to true has side effects that every edit handler depends on. If OldBmp is
        /// set, it is pushed onto the undo stack under the current FunctionName and then disposed.
        /// Callers must therefore assign OldBmp and FunctionName before setting this, and must not
        /// use OldBmp afterwards. Setting it to false, as after a save or load, wipes both the undo
        /// and the redo history.
        /// </summary>
        private bool ImgContentsChanged 
        {
            get { return this.m_bImgContentsChanged; }
            set 
            {
                this.m_bImgContentsChanged = value;
                if (this.m_bImgContentsChanged)
                {
                    this.menuBildSpeichern.Enabled = true;
                    this.tsbtnBildSpeichern.Enabled = true;
                    if (OldBmp != null)
                    {
                        UndoListAdd(OldBmp, FunctionName);
                        OldBmp.Dispose();
                        // A new edit makes the redo history obsolete, so it is cleared.
                        RedoListClear();
                    }
                    // Refreshes the status fields and commands for the changed image.
                    MdiChild1_Activated(this, null);
                    this.Invalidate(true);
                }
                else
                {
                    this.menuBildSpeichern.Enabled = false;
                    this.tsbtnBildSpeichern.Enabled = false;
                    if (OldBmp != null)
                    {
                        OldBmp.Dispose();
                    }
                    UndoListClear();
                    RedoListClear();
                }
            }
        }
        
        /// <summary>
        /// Backing flag of DscContentsChanged.
        /// </summary>
        private bool m_bDscContentsChanged = false;

        /// <summary>
        /// Mono's Invalidate(true) reaches only the form's direct children, not the picture panel
        /// inside the split container, so the panel is invalidated with the form.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            if (this.MdiChild1Panel2 != null)
                this.MdiChild1Panel2.Invalidate();
        }

        /// <summary>
        /// Only toggles the XML save commands. The description tree keeps no undo history here.
        /// </summary>
        internal bool DscContentsChanged 
        {
            get { return this.m_bDscContentsChanged; }
            set 
            {
                this.m_bDscContentsChanged = value;
                if (this.m_bDscContentsChanged)
                {
                    this.menuXmlSpeichern.Enabled = true;
                    this.tsbtnXmlSpeichern.Enabled = true;
                    this.Invalidate(true);
                }
                else
                {
                    this.menuXmlSpeichern.Enabled = false;
                    this.tsbtnXmlSpeichern.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Registry subkey under HKEY_CURRENT_USER, taken from the parent; every registry helper
        /// here opens or creates it.
        /// </summary>
        internal string getRegistryKey
        {
            get
            {
                return ((MdiParent)this.MdiParent).getRegistryKey;
            }
        }

        /// <summary>
        /// No range check here; the zoom handlers keep the factor between 0.1 and 10, and after
        /// MdiChild1_Initialize it can hold the marker -1 or -2.
        /// </summary>
        internal double Zoom
        {
            get { return this.m_dblZoom; }
            set
            {
                this.m_dblZoom = value;
            }
        }
        /// <summary>
        /// The value is stored as a string with '.' as the decimal separator, so it reads the same
        /// under any culture. A missing value defaults to -2, fit window.
        /// </summary>
        internal double ReadViewZoomFromRegistry()
        {
            // 1 is returned when the key itself is missing, while a missing value inside an
            // existing key gives -2.
            double zoom = 1;
            RegistryKey registryZoom = Registry.CurrentUser.OpenSubKey(getRegistryKey);
            if (registryZoom != null)
            {
                string value = (string)registryZoom.GetValue(m_cstrViewZoom, "-2");
                NumberFormatInfo numInf = new NumberFormatInfo();
                numInf.NumberDecimalSeparator = ".";
                numInf.NumberGroupSeparator = ",";
                // Example: "1.5" reads as 1.5 whatever the current culture's decimal separator.
                zoom = System.Convert.ToDouble(value, numInf);
                registryZoom.Close();
            }
            return zoom;
        }
        /// <summary>
        /// Writes the zoom factor or a mode marker as a string value.
        /// </summary>
        private void SaveViewZoomToRegistry(double Zoom)
        {
            // Example: 2/3 is written as ".6666667", since # prints no leading zero; 1.5 stays
            // "1.5" and -1 stays "-1".
            string toSave = null;
            NumberFormatInfo numInf = new NumberFormatInfo();
            numInf.NumberDecimalSeparator = ".";
            numInf.NumberGroupSeparator = ",";
            // The "#.#######" format keeps seven decimals. A zoom of 0 would be written as an
            // empty string.
            toSave = Zoom.ToString("#.#######", numInf);
            // CreateSubKey opens the key, creating it on first use.
            RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
            registry.SetValue(m_cstrViewZoom, toSave, RegistryValueKind.String);
            registry.Close();
        }
        private string m_cstrViewZoom = "ViewZoom";

        /// <summary>
        /// The getter always reads the registry; the setter writes only when the value differs from
        /// the cached one.
        /// </summary>
        internal int ReadFilterIndex
        {
            get { return ReadReadFilterIndexFromRegistry(); }
            set
            {
                if (m_nReadFilterIndex != value)
                {
                    m_nReadFilterIndex = value;
                    SaveReadFilterIndexToRegistry(value);
                }
            }
        }
        private int ReadReadFilterIndexFromRegistry()
        {
            RegistryKey registryReadFilterIndex = Registry.CurrentUser.OpenSubKey(getRegistryKey);
            if (registryReadFilterIndex != null)
            {
                // The value is written as a DWord, so it reads back as int; 1 is used when it is
                // absent.
                m_nReadFilterIndex = (int)registryReadFilterIndex.GetValue(m_cstrReadFilterIndex, 1);
                registryReadFilterIndex.Close();
            }
            return m_nReadFilterIndex;
        }
        private void SaveReadFilterIndexToRegistry(int nFilterIndex)
        {
            RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
            registry.SetValue(m_cstrReadFilterIndex, nFilterIndex);
            registry.Close();
        }
        private string m_cstrReadFilterIndex = "ReadFilterIndex";

        /// <summary>
        /// Example: a client area 1200 pixels wide gives a default split at 600.
        /// </summary>
        private int ReadSplitPositionFromRegistry()
        {
            int nSplit = this.ClientSize.Width / 2;
            RegistryKey registrySplit = Registry.CurrentUser.OpenSubKey(getRegistryKey);
            if (registrySplit != null)
            {
                nSplit = (int)registrySplit.GetValue(m_cstrWindowSplit, nSplit);
                registrySplit.Close();
            }
            return nSplit;
        }
        private void SaveSplitPositionToRegistry(int nSplitter)
        {
            RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
            registry.SetValue(m_cstrWindowSplit, nSplitter, RegistryValueKind.DWord);
            registry.Close();
        }
        private string m_cstrWindowSplit = "WindowPositionSplit";

        /// <summary>
        /// Falls back to the cached folder, which starts as the current directory.
        /// </summary>
        private string ReadReadPathFromRegistry()
        {
            string strPath = m_strReadPath;
            RegistryKey registryPath = Registry.CurrentUser.OpenSubKey(getRegistryKey);
            if (registryPath != null)
            {
                strPath = (string)registryPath.GetValue(m_cstrReadPath, strPath);
                registryPath.Close();
            }
            return strPath;
        }
        /// <summary>
        /// Only the folder of the given file is stored and cached, so scan.tif in a folder stores
        /// that folder.
        /// </summary>
        private void SaveReadPathToRegistry(string strFilename)
        {
            m_strReadPath = Path.GetDirectoryName(strFilename);
            RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
            registry.SetValue(m_cstrReadPath, m_strReadPath, RegistryValueKind.String);
            registry.Close();
        }
        private string m_cstrReadPath = "ReadPath";

        /// <summary>
        /// Reads and writes go straight to the print document's printer settings. The Registry*
        /// properties below persist these values under the parent's key in HKEY_CURRENT_USER.
        /// </summary>
        private string PrinterName
        {
            get { return this.printDocument1.PrinterSettings.PrinterName; }
            set { this.printDocument1.PrinterSettings.PrinterName = value; }
        }
        /// <summary>
        /// Empty string when nothing is stored, which MdiChild1_Initialize takes as no saved
        /// printer settings.
        /// </summary>
        private string RegistryPrinterName
        {
            get
            {
                string strPrinterName = "";
                RegistryKey registryPrinterName = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterName != null)
                {
                    strPrinterName = (string)registryPrinterName.GetValue(m_cstrPrinterName, strPrinterName);
                    registryPrinterName.Close();
                }
                return strPrinterName;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPrinterName, value, RegistryValueKind.String);
                registry.Close();
            }
        }
        private string m_cstrPrinterName = "PrinterName";
        private string m_cstrPaperName = "PaperName";

        /// <summary>
        /// Write-only: the assigned value is not used, the text is built from PrinterName and the
        /// direct-print item's text. Example: a printer named X gives that text followed by (X).
        /// </summary>
        private string PrinterNameInToolTipText
        {
            set 
            {
                this.menuPrintDirect.ToolTipText = string.Format(this.menuPrintDirect.Text + " ({0})", PrinterName);
                this.tsbtnPrintDirect.ToolTipText = string.Format(this.menuPrintDirect.Text + " ({0})", PrinterName);
            }
        }

        /// <summary>
        /// Landscape flag of the default page settings.
        /// </summary>
        private bool PaperOrientation
        {
            get { return this.printDocument1.DefaultPageSettings.Landscape; }
            set { this.printDocument1.DefaultPageSettings.Landscape = value; }
        }
        /// <summary>
        /// Stored as a DWord, where any non-zero value means landscape.
        /// </summary>
        private bool RegistryPaperOrientation
        {
            get
            {
                int iPaperOrientation = 0;
                RegistryKey registryPaperOrientation = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPaperOrientation != null)
                {
                    iPaperOrientation = (int)registryPaperOrientation.GetValue(m_cstrPaperOrientation, iPaperOrientation);
                    registryPaperOrientation.Close();
                }
                if(iPaperOrientation != 0)
                {
                    return true;
                }
                return false;
            }
            // A bool written as a DWord is stored as 1 or 0.
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPaperOrientation, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPaperOrientation = "PaperOrientation";

        /// <summary>
        /// Left margin of the default page settings, in hundredths of an inch.
        /// </summary>
        private int PrinterMarginLeft
        {
            get { return this.printDocument1.DefaultPageSettings.Margins.Left; }
            set { this.printDocument1.DefaultPageSettings.Margins.Left = value; }
        }
        /// <summary>
        /// Stored left margin; 0 when nothing is stored.
        /// </summary>
        private int RegistryPrinterMarginLeft
        {
            get
            {
                int PrinterMargin = 0;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPrinterMarginLeft, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPrinterMarginLeft, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPrinterMarginLeft = "PrinterMarginLeft";

        /// <summary>
        /// Top margin of the default page settings, in hundredths of an inch.
        /// </summary>
        private int PrinterMarginTop
        {
            get { return this.printDocument1.DefaultPageSettings.Margins.Top; }
            set { this.printDocument1.DefaultPageSettings.Margins.Top = value; }
        }
        /// <summary>
        /// Stored top margin; 0 when nothing is stored.
        /// </summary>
        private int RegistryPrinterMarginTop
        {
            get
            {
                int PrinterMargin = 0;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPrinterMarginTop, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPrinterMarginTop, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPrinterMarginTop = "PrinterMarginTop";

        /// <summary>
        /// Right margin of the default page settings, in hundredths of an inch.
        /// </summary>
        private int PrinterMarginRight
        {
            get { return this.printDocument1.DefaultPageSettings.Margins.Right; }
            set { this.printDocument1.DefaultPageSettings.Margins.Right = value; }
        }
        /// <summary>
        /// Stored right margin; 0 when nothing is stored.
        /// </summary>
        private int RegistryPrinterMarginRight
        {
            get
            {
                int PrinterMargin = 0;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPrinterMarginRight, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPrinterMarginRight, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPrinterMarginRight = "PrinterMarginRight";

        /// <summary>
        /// Bottom margin of the default page settings, in hundredths of an inch.
        /// </summary>
        private int PrinterMarginBottom
        {
            get { return this.printDocument1.DefaultPageSettings.Margins.Bottom; }
            set { this.printDocument1.DefaultPageSettings.Margins.Bottom = value; }
        }
        /// <summary>
        /// Stored bottom margin; 0 when nothing is stored.
        /// </summary>
        private int RegistryPrinterMarginBottom
        {
            get
            {
                int PrinterMargin = 0;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPrinterMarginBottom, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPrinterMarginBottom, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPrinterMarginBottom = "PrinterMarginBottom";

        /// <summary>
        /// Left edge of the preview dialog, restored from and saved to the registry around each
        /// preview.
        /// </summary>
        private int PreviewPositionLeft
        {
            get { return this.printPreviewDialog1.Left; }
            set { this.printPreviewDialog1.Left = value; }
        }
        /// <summary>
        /// Defaults to 0 when nothing is stored.
        /// </summary>
        private int RegistryPreviewPositionLeft
        {
            get
            {
                int PrinterMargin = 0;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPreviewPositionLeft, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPreviewPositionLeft, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPreviewPositionLeft = "PreviewPositionLeft";

        private int PreviewPositionTop
        {
            get { return this.printPreviewDialog1.Top; }
            set { this.printPreviewDialog1.Top = value; }
        }
        /// <summary>
        /// Defaults to 0 when nothing is stored.
        /// </summary>
        private int RegistryPreviewPositionTop
        {
            get
            {
                int PrinterMargin = 0;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPreviewPositionTop, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPreviewPositionTop, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPreviewPositionTop = "PreviewPositionTop";

        private int PreviewPositionWidth
        {
            get { return this.printPreviewDialog1.Width; }
            set { this.printPreviewDialog1.Width = value; }
        }
        /// <summary>
        /// Defaults to the dialog's current width, so a missing value leaves the size unchanged.
        /// </summary>
        private int RegistryPreviewPositionWidth
        {
            get
            {
                int PrinterMargin = PreviewPositionWidth;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPreviewPositionWidth, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPreviewPositionWidth, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPreviewPositionWidth = "PreviewPositionWidth";

        private int PreviewPositionHeight
        {
            get { return this.printPreviewDialog1.Height; }
            set { this.printPreviewDialog1.Height = value; }
        }
        /// <summary>
        /// Defaults to the dialog's current height, so a missing value leaves the size unchanged.
        /// </summary>
        private int RegistryPreviewPositionHeight
        {
            get
            {
                int PrinterMargin = PreviewPositionHeight;
                RegistryKey registryPrinterMargin = Registry.CurrentUser.OpenSubKey(getRegistryKey);
                if (registryPrinterMargin != null)
                {
                    PrinterMargin = (int)registryPrinterMargin.GetValue(m_cstrPreviewPositionHeight, PrinterMargin);
                    registryPrinterMargin.Close();
                }
                return PrinterMargin;
            }
            set
            {
                RegistryKey registry = Registry.CurrentUser.CreateSubKey(getRegistryKey);
                registry.SetValue(m_cstrPreviewPositionHeight, value, RegistryValueKind.DWord);
                registry.Close();
            }
        }
        private string m_cstrPreviewPositionHeight = "PreviewPositionHeight";

        /// <summary>
        /// The image path names the job, or the description path when there is no image file.
        /// </summary>
        private void menuPrintSetup_Click(object sender, EventArgs e)
        {
            if (this.ImgFile != null)
            {
                this.printDocument1.DocumentName = ImgFile;
            }
            else
            {
                this.printDocument1.DocumentName = this.DscFile;
            }
            // Only an OK in page setup stores printer, orientation and margins and updates the
            // direct-print tooltip.
            if (this.pageSetupDialog1.ShowDialog() == DialogResult.OK)
            {
                RegistryPrinterName = PrinterName;
                RegistryPaperOrientation = PaperOrientation;
                RegistryPrinterMarginLeft = PrinterMarginLeft;
                RegistryPrinterMarginTop = PrinterMarginTop;
                RegistryPrinterMarginRight = PrinterMarginRight;
                RegistryPrinterMarginBottom = PrinterMarginBottom;
                PrinterNameInToolTipText = PrinterName;
            }
        }

        /// <summary>
        /// Shows the preview at the position and size saved last time.
        /// </summary>
        private void menuPrintPreview_Click(object sender, EventArgs e)
        {
            if (this.ImgFile != null)
            {
                this.printDocument1.DocumentName = ImgFile;
            }
            else
            {
                this.printDocument1.DocumentName = this.DscFile;
            }
            // The preview's saved position and size are applied before showing and saved back
            // after it closes. A missing position is read as 0, a missing size as the dialog's own.
            PreviewPositionLeft = RegistryPreviewPositionLeft;
            PreviewPositionTop = RegistryPreviewPositionTop;
            PreviewPositionWidth = RegistryPreviewPositionWidth;
            PreviewPositionHeight = RegistryPreviewPositionHeight;

            // BoundsSpecified.Location applies only the position here; width and height were
            // already set through the properties above.
            this.printPreviewDialog1.SetBounds(PreviewPositionLeft
                                                                 , PreviewPositionTop
                                                                 , PreviewPositionWidth
                                                                 , PreviewPositionHeight
                                                                 , BoundsSpecified.Location);
            // Modal: the lines below run after the preview closes and save where the user left it.
            this.printPreviewDialog1.ShowDialog();

            RegistryPreviewPositionLeft = PreviewPositionLeft;
            RegistryPreviewPositionTop = PreviewPositionTop;
            RegistryPreviewPositionWidth = PreviewPositionWidth;
            RegistryPreviewPositionHeight = PreviewPositionHeight;
        }

        /// <summary>
        /// Lets the user choose printer, pages and print-to-file before printing.
        /// </summary>
        private void menuPrint_Click(object sender, EventArgs e)
        {
            if (this.ImgFile != null)
            {
                this.printDocument1.DocumentName = ImgFile;
            }
            else
            {
                this.printDocument1.DocumentName = this.DscFile;
            }
            printDialog1.AllowPrintToFile = true;
            printDialog1.AllowCurrentPage = true;
            printDialog1.AllowSomePages = true;
            // After OK the settings are stored even if printing throws; the error goes to field 0.
            if (this.printDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.printDocument1.Print();
                }
                catch(Exception ex)
                {
                    FireMessage(this, ex.Message, true, 0);
                }
                RegistryPrinterName = PrinterName;
                RegistryPaperOrientation = PaperOrientation;
                RegistryPrinterMarginLeft = PrinterMarginLeft;
                RegistryPrinterMarginTop = PrinterMarginTop;
                RegistryPrinterMarginRight = PrinterMarginRight;
                RegistryPrinterMarginBottom = PrinterMarginBottom;
                PrinterNameInToolTipText = PrinterName;
            }
        }

        /// <summary>
        /// Prints at once with the current settings, without a dialog and without storing anything.
        /// </summary>
        private void menuPrintDirect_Click(object sender, EventArgs e)
        {
            if (this.ImgFile != null)
            {
                this.printDocument1.DocumentName = ImgFile;
            }
            else
            {
                this.printDocument1.DocumentName = this.DscFile;
            }
            try
            {
                this.printDocument1.Print();
            }
            catch(Exception ex)
            {
                FireMessage(this, ex.Message, true, 0);
            }
        }

        /// <summary>
        /// Draws the current image into the margin area. In zoom mode the image is scaled to fit
        /// while keeping its aspect ratio. Otherwise it is drawn at pixel size, placed by
        /// ImgPosition. The description overlay is drawn on top, and in preview the non-printable
        /// bands are hatched.
        /// </summary>
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // Stays 1 without fit-to-page, so the overlay is drawn at image scale.
            double dblZoomPrint = 1.0;
            int nFrameCount;
            MemoryStream stream;
            // For a TIFF whose frame count still matches the loaded page count, the displayed page
            // is reselected and re-encoded. The bitmap drawn below is then that page.
            if (CurrentBmp.RawFormat.Guid == ImageFormat.Tiff.Guid)
            {
                nFrameCount = CurrentBmp.GetFrameCount(FrameDimension.Page);
                if(nFrameCount == nPageCount)
                {
                    CurrentBmp.SelectActiveFrame(FrameDimension.Page, nPageNumber);
                    stream = new MemoryStream();
                    CurrentBmp.Save(stream, ImageFormat.Tiff);
                    CurrentBmp = (Bitmap)Image.FromStream(stream);
                }
            }
            // Outside fit mode the image is drawn one pixel per page unit, a hundredth of an inch
            // for printer graphics, so a 400 × 300 image covers 4 × 3 inches.
            int nWidth = CurrentBmp.Width;
            int nHeight = CurrentBmp.Height;
            if (MdiChild1Panel2.ImgZoom)
            {
                // Fit mode scales only when the image differs from the margin size; an exact match
                // keeps factor 1.
                if (nWidth != e.MarginBounds.Width
                 || nHeight != e.MarginBounds.Height)
                {
                    // Example: margin bounds 600 × 800 and image 1200 × 800 give min(0.5, 1.0), so
                    // 0.5 and 600 × 400.
                    dblZoomPrint = Math.Min((double)e.MarginBounds.Width / (double)nWidth
                                          , (double)e.MarginBounds.Height / (double)nHeight);
                    // The cast truncates: 0.5 × 1201 gives 600.
                    nWidth = (int)(dblZoomPrint * nWidth);
                    nHeight = (int)(dblZoomPrint * nHeight);
                }
            }

            // PaintBorders is temporarily moved to the printed image's origin (the margin origin,
            // or the placed image's corner) so the overlay is drawn relative to the printed image.
            // It is restored at the end.
            Rectangle rTemp = MdiChild1Panel2.PaintBorders;
            MdiChild1Panel2.PaintBorders = new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top, 0, 0);
            if (MdiChild1Panel2.ImgZoom)
            {
                e.Graphics.DrawImage(CurrentBmp
                                   , e.MarginBounds.Left
                                   , e.MarginBounds.Top
                                   , nWidth
                                   , nHeight);
            }
            else
            {
                Rectangle rTarget = Rectangle.Empty;
                switch (MdiChild1Panel2.ImgPosition)
                {
                    case Position.LeftTop:
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              , e.MarginBounds.Top
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.LeftCenter:
                        // Vertical centering: half the leftover height goes above the image.
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              , e.MarginBounds.Top
                                              + (e.MarginBounds.Height - nHeight) / 2
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.LeftBottom:
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              , e.MarginBounds.Top
                                              + (e.MarginBounds.Height - nHeight)
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.CenterTop:
                        // When the image is wider than the margins the offset turns negative:
                        // margin width 600 and image width 800 put the left edge 100 units left of
                        // the margin.
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              + (e.MarginBounds.Width - nWidth) / 2
                                              , e.MarginBounds.Top
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.CenterCenter:
                        // Centered placement example: margins at 100,100, size 600 × 800, image
                        // 400 × 300. The target is x = 100 + 100 = 200 and y = 100 + 250 = 350.
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              + (e.MarginBounds.Width - nWidth) / 2
                                              , e.MarginBounds.Top
                                              + (e.MarginBounds.Height - nHeight) / 2
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.CenterBottom:
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              + (e.MarginBounds.Width - nWidth) / 2
                                              , e.MarginBounds.Top
                                              + (e.MarginBounds.Height - nHeight)
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.RightTop:
                        // Right alignment: the image's right edge meets the margin's right edge;
                        // margin left 100, width 600 and image 400 give x = 300.
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              + e.MarginBounds.Width - nWidth
                                              , e.MarginBounds.Top
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.RightCenter:
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              + e.MarginBounds.Width - nWidth
                                              , e.MarginBounds.Top
                                              + (e.MarginBounds.Height - nHeight) / 2
                                              , nWidth
                                              , nHeight);
                        break;

                    case Position.RightBottom:
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              + e.MarginBounds.Width - nWidth
                                              , e.MarginBounds.Top
                                              + (e.MarginBounds.Height - nHeight)
                                              , nWidth
                                              , nHeight);
                        break;

                    default:
                        // Any other position value prints at the top left, as LeftTop does.
                        rTarget = new Rectangle(e.MarginBounds.Left
                                              , e.MarginBounds.Top
                                              , nWidth
                                              , nHeight);
                        break;
                }
                // The overlay anchor follows the placed image, not the margin corner.
                MdiChild1Panel2.PaintBorders = new Rectangle(rTarget.Left, rTarget.Top, 0, 0);
                e.Graphics.DrawImage(CurrentBmp, rTarget);
            }

            if (m_cTreeView.Nodes.Count > 0)
            {
                // The overlay uses the same scale as the image, so its marks stay on the matching
                // pixels.
                MdiChild1Panel2.MdiChild1Panel2_PaintXml(graphics, dblZoomPrint, m_cTreeView);
            }

            // The frame and hatching appear in the preview dialog, or when the panel's Preview
            // flag is set.
            if (printDocument1.PrintController.IsPreview || this.MdiChild1Panel2.Preview)
            {
                // A gray frame 2 units wide marks the margin rectangle.
                Pen pen = new Pen(Color.Gray, 2);
                e.Graphics.DrawRectangle(pen
                                       , e.MarginBounds.Left
                                       , e.MarginBounds.Top
                                       , e.MarginBounds.Width
                                       , e.MarginBounds.Height);
                pen.Dispose();
                Brush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent25
                                                                    , Color.Gray
                                                                    , Color.Transparent);
                // Four hatched bands cover the page outside the margins: left, right, top and
                // bottom.
                e.Graphics.FillRectangle(brush
                                       , e.PageBounds.Left
                                       , e.PageBounds.Top
                                       , e.MarginBounds.Left
                                       , e.PageBounds.Bottom);
                e.Graphics.FillRectangle(brush
                                       , e.MarginBounds.Right
                                       , e.PageBounds.Top
                                       , e.PageBounds.Right
                                       , e.PageBounds.Bottom);
                e.Graphics.FillRectangle(brush
                                       , e.PageBounds.Left
                                       , e.PageBounds.Top
                                       , e.PageBounds.Right
                                       , e.MarginBounds.Top);
                e.Graphics.FillRectangle(brush
                                       , e.PageBounds.Left
                                       , e.MarginBounds.Bottom
                                       , e.PageBounds.Right
                                       , e.MarginBounds.Bottom);
                // Hatches the unused margin area to the right of and below the scaled image.
                if (MdiChild1Panel2.ImgZoom)
                {
                    brush.Dispose();
                    brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50
                                                                , Color.Gray
                                                                , Color.Transparent);
                    // Example: margins 800 high and an image scaled to 400 leave a band 400 high
                    // below it.
                    e.Graphics.FillRectangle(brush
                                           , e.MarginBounds.Left
                                           , e.MarginBounds.Top + nHeight
                                           , e.MarginBounds.Width
                                           , e.MarginBounds.Height - nHeight);
                    e.Graphics.FillRectangle(brush
                                           , e.MarginBounds.Left + nWidth
                                           , e.MarginBounds.Top
                                           , e.MarginBounds.Width - nWidth
                                           , e.MarginBounds.Height);
                }
                brush.Dispose();
            }
            // PaintBorders is restored for the screen view after each page.
            MdiChild1Panel2.PaintBorders = rTemp;
        }
        
        /// <summary>
        /// Captures the print time and the file's write time at job start. It also records the page
        /// range for All or Some pages. Selection leaves the previous range unchanged.
        /// </summary>
        private void printDocument1_BeginPrint(object sender, PrintEventArgs e)
        {
            m_strPrintDate = DateTime.Now.ToString();
            if (printDocument1.DocumentName != null && printDocument1.DocumentName != "")
            {
                // The write time is read from the document name, which the print commands set to
                // the image or description path.
                m_strFileDate = new FileInfo(printDocument1.DocumentName).LastWriteTime.ToString();
            }
            switch (printDocument1.PrinterSettings.PrintRange)
            {
                case PrintRange.AllPages:
                    // All pages: the range comes from the printer settings' minimum and maximum
                    // page.
                    m_nPageFrom = printDocument1.PrinterSettings.MinimumPage;
                    m_nPageTo = printDocument1.PrinterSettings.MaximumPage;
                    break;
                case PrintRange.SomePages:
                    m_nPageFrom = printDocument1.PrinterSettings.FromPage;
                    m_nPageTo = printDocument1.PrinterSettings.ToPage;
                    break;
                case PrintRange.Selection:
                default:
                    //nothing to do
                    break;
            }
        }

        private int m_nPageFrom;
        private int m_nPageTo;

        /// <summary>
        /// Forwards deletion of the selected description items to the tree view.
        /// </summary>
        private void mnuTVDelete_Click(object sender, EventArgs e)
        {
            this.m_cTreeView.TVDeleteItems();
        }

        /// <summary>
        /// Asks the tree view to insert items, passing an empty list of click events.
        /// </summary>
        private void mnuTVInsert_Click(object sender, EventArgs e)
        {
            this.m_cTreeView.TVInsertItems(new TreeNodeMouseClickEventArgs[] { });
        }

        /// <summary>
        /// Records one undo step. The bitmap is stored as BMP-encoded bytes rather than as a
        /// Bitmap, so the caller can dispose its source right after this call. Its label goes onto
        /// the parallel m_UndoFunc stack. The two stacks must always be pushed and popped together,
        /// or labels drift away from their images. If encoding throws, the label has already been
        /// pushed while the image has not, so the stacks can end up one apart.
        /// </summary>
        private int UndoListAdd(Bitmap bitmap, string strFunctionName)
        {
            try
            {
                m_UndoFunc.Push(strFunctionName);
                m_UndoList.Push(ImageToByteArray(bitmap));
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            // Refreshes the Undo and Redo commands and their drop-down lists.
            UndoRedoEnableDisable();
            return m_UndoList.Count;
        }

        /// <summary>
        /// Undoes the top index+1 steps and returns the image to show. The current image goes onto
        /// the redo stack first. Then each skipped intermediate state moves to the redo stack in
        /// order, so redo can replay them. Example with index 2 and undo stack [C, B, A], C on top:
        /// current goes to redo, then C, then B, and A is returned. The undo stack must hold at
        /// least index+1 entries.
        /// </summary>
        private Bitmap UndoListUndo(int index)
        {
            // Pops the newest entry: the image from before the last edit, and that edit's label.
            byte[] bytes = (byte[])m_UndoList.Pop();
            FunctionName = (string)m_UndoFunc.Pop();
            // The current image goes to redo under the same label, so the Redo list names the edit
            // it replays.
            RedoListAdd(CurrentBmp, FunctionName);
            Bitmap bitmap = null;
            for (int i = 0; i < index; i++)
            {
                FunctionName = (string)m_UndoFunc.Pop();
                bitmap = ByteArrayToImage(bytes);
                RedoListAdd(bitmap, FunctionName);
                // Each pass moves one more entry to redo; the last popped bytes become the result.
                bytes = (byte[])m_UndoList.Pop();
            }
            bitmap = ByteArrayToImage(bytes);
            UndoRedoEnableDisable();
            return bitmap;
        }

        /// <summary>
        /// Empties both undo stacks together, so images and labels stay paired.
        /// </summary>
        private void UndoListClear()
        {
            m_UndoList.Clear();
            m_UndoFunc.Clear();
            UndoRedoEnableDisable();
        }

        /// <summary>
        /// Same as UndoListAdd for the redo stacks: label first, then the BMP bytes.
        /// </summary>
        private int RedoListAdd(Bitmap bitmap, string strFunctionName)
        {
            try
            {
                m_RedoFunc.Push(strFunctionName);
                m_RedoList.Push(ImageToByteArray(bitmap));
            }
            catch (Exception ex)
            {
                FireMessage(this, ex.Message, true, -1);
            }
            UndoRedoEnableDisable();
            return m_RedoList.Count;
        }

        /// <summary>
        /// Mirror image of UndoListUndo. It replays index+1 redo steps, pushing the current image
        /// and each skipped state back onto the undo stack so the history stays reversible.
        /// </summary>
        private Bitmap RedoListRedo(int index)
        {
            byte[] bytes = (byte[])m_RedoList.Pop();
            FunctionName = (string)m_RedoFunc.Pop();
            // Pushed through UndoListAdd directly rather than through ImgContentsChanged, so the
            // remaining redo entries are kept.
            UndoListAdd(CurrentBmp, FunctionName);
            Bitmap bitmap = null;
            for (int i = 0; i < index; i++)
            {
                FunctionName = (string)m_RedoFunc.Pop();
                bitmap = ByteArrayToImage(bytes);
                UndoListAdd(bitmap, FunctionName);
                bytes = (byte[])m_RedoList.Pop();
            }
            bitmap = ByteArrayToImage(bytes);
            UndoRedoEnableDisable();
            return bitmap;
        }

        /// <summary>
        /// Empties both redo stacks together; every new edit does this through ImgContentsChanged.
        /// </summary>
        private void RedoListClear()
        {
            m_RedoList.Clear();
            m_RedoFunc.Clear();
            UndoRedoEnableDisable();
        }

        /// <summary>
        /// Called after every change to either history stack. It keeps the Undo and Redo menu
        /// items, the buttons and their drop-down lists in step with the stacks. The lists are
        /// rebuilt only while the stack is non-empty.
        /// </summary>
        private void UndoRedoEnableDisable()
        {
            if (m_UndoList.Count > 0)
            {
                menuUndo.Enabled = true;
                tsbtnUndo.Enabled = true;
                // Rebuilds the Undo drop-down from the label stack.
                tsbtnUndo_Items();
            }
            else
            {
                menuUndo.Enabled = false;
                tsbtnUndo.Enabled = false;
            }
            if (m_RedoList.Count > 0)
            {
                menuRedo.Enabled = true;
                tsbtnRedo.Enabled = true;
                tsbtnRedo_Items();
            }
            else
            {
                menuRedo.Enabled = false;
                tsbtnRedo.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the undo drop-down from the label stack. Stack.ToArray returns the most recent
        /// entry first, so item 0 is the latest step. The click handlers rely on this when they
        /// pass the clicked item's position as the index.
        /// </summary>
        private void tsbtnUndo_Items()
        {
            // Old items are removed first, so the list mirrors the stack exactly.
            tsbtnUndo.DropDownItems.Clear();
            Array aryFunc = m_UndoFunc.ToArray();
            foreach (string strFunc in aryFunc)
            {
                ToolStripMenuItem mstripMenuItem = new ToolStripMenuItem(strFunc);
                tsbtnUndo.DropDownItems.Add(mstripMenuItem);
            }
        }

        /// <summary>
        /// Same as tsbtnUndo_Items for redo. Item 0 is the step that would be redone next.
        /// </summary>
        private void tsbtnRedo_Items()
        {
            tsbtnRedo.DropDownItems.Clear();
            Array aryFunc = m_RedoFunc.ToArray();
            foreach (string strFunc in aryFunc)
            {
                ToolStripMenuItem mstripMenuItem = new ToolStripMenuItem(strFunc);
                tsbtnRedo.DropDownItems.Add(mstripMenuItem);
            }
        }

        /// <summary>
        /// Encodes as BMP in memory, so an undo entry costs about the uncompressed image size plus
        /// headers; 101 × 50 at 24 bpp is roughly 15 KB.
        /// </summary>
        private byte[] ImageToByteArray(System.Drawing.Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Bmp);
            ms.Flush();
            // ToArray returns a copy of the written bytes.
            return ms.ToArray();
        }

        /// <summary>
        /// Decodes undo or redo bytes back into a bitmap.
        /// </summary>
        private Bitmap ByteArrayToImage(byte[] bytes)
        {
            Bitmap bitmap = null;
            // The stream is not disposed, because Image.FromStream needs it open for the bitmap's
            // lifetime.
            MemoryStream ms = new MemoryStream(bytes);
            try
            {
                bitmap = (Bitmap)Image.FromStream(ms);
                // libgdiplus keeps no resolution in BMP data; the steps of one picture share it.
                bitmap.SetResolution(CurrentBmp.HorizontalResolution, CurrentBmp.VerticalResolution);
            }
            catch
            {
            }
            // Null when decoding fails, since the catch swallows the error.
            return bitmap;
        }
    }
}
