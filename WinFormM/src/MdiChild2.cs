/*
 * Hosts a thumbnail window inside an MDI parent. Images from files, folders or other child windows
 * are loaded through a ThumbnailController and AddImage into ImageViewer thumbnails in a flow
 * panel, and clicks build a selection list. That selection can be written as a new or appended
 * multipage TIFF, in colour or as 1-bit CCITT4, or printed as a grid. Controller events may arrive
 * on another thread, so AddImage and m_Controller_OnEnd marshal back with Invoke, and shared
 * counters feed one status and progress message. Printer, margin, preview and path choices persist
 * under the parent's registry key in HKEY_CURRENT_USER.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using GdiPlusLib;
using Options;
using System.Drawing.Printing;

namespace WinFormM
{
	public class MdiChild2 : Form
	{
		/// <summary>
		/// Delegate for status messages. nLabel picks the receiving label as the handler interprets
		/// it, and the params array is passed on unchanged, empty when a caller gives no extra
		/// flags.
		/// </summary>
		public delegate void MessageHandler(object sender, string strMessage, bool bError, int nLabel, params bool[] bNonRemovable);
		public event MessageHandler OnMessage;
		/// <summary>
		/// Raises OnMessage only when a handler is subscribed, so calls made without a listener do
		/// nothing.
		/// </summary>
		internal void FireMessage(object sender, string strMessage, bool bError, int nLabel,  params bool[] bNonRemovable)
		{
			if (OnMessage != null)
				OnMessage(sender, strMessage, bError, nLabel, bNonRemovable);
		}
		public delegate void ProgressBar(object sender, bool bMarquee, int nPercent);
		public event ProgressBar OnProgress;
		/// <summary>
		/// Raises OnProgress when subscribed. nPercent is the 0 to 100 value computed by
		/// FireMessageAndProgress, and every call in this class passes bMarquee as false.
		/// </summary>
		private void FireProgress(object sender, bool bMarquee, int nPercent)
		{
			if (OnProgress != null)
				OnProgress(sender, bMarquee, nPercent);
		}
		public delegate void WaitCursor(bool bWait);
		public event WaitCursor OnCursor;
		/// <summary>
		/// Raises OnCursor when subscribed; menuBilderOeffnen_Click brackets its file loop with
		/// true and then false.
		/// </summary>
		private void FireWaitCursor(bool bWait)
		{
			if (OnCursor != null)
				OnCursor(bWait);
		}
		public delegate void AddToRecentFileList(string strFile);
		public event AddToRecentFileList OnAddToRecentFileList;
		/// <summary>
		/// Raises OnAddToRecentFileList when subscribed.
		/// </summary>
		private void FireAddToRecentFileList(string strFile)
		{
			if (OnAddToRecentFileList != null)
				OnAddToRecentFileList(strFile);
		}
		public delegate void RemoveFromRecentFileList(string strFile);
		public event RemoveFromRecentFileList OnRemoveFromRecentFileList;
		/// <summary>
		/// Raises OnRemoveFromRecentFileList when subscribed; the not-found and not-opened dialogs
		/// call it when the user answers Yes.
		/// </summary>
		private void FireRemoveFromRecentFileList(string strFile)
		{
			if (OnRemoveFromRecentFileList != null)
				OnRemoveFromRecentFileList(strFile);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuDatei;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuPrintSetup;
		private System.Windows.Forms.ToolStripMenuItem menuPrintPreview;
		private System.Windows.Forms.ToolStripMenuItem menuPrint;
		private System.Windows.Forms.ToolStripMenuItem menuPrintDirect;
		private System.Windows.Forms.ToolStripMenuItem menuSchliessen;
		private System.Windows.Forms.ToolStripButton tsbtnPrintPreview;
		private System.Windows.Forms.ToolStripButton tsbtnPrint;
		private System.Windows.Forms.ToolStripButton tsbtnPrintDirect;
		internal System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		/// <summary>
		/// Track bar item whose value, 1 to 10, sets the thumbnail edge length through ImageSize.
		/// </summary>
		private ToolStripTrackBar.ToolStripTrackBar tstb;
		/// <summary>
		/// Flow panel holding one ImageViewer per loaded page; its child order is the display
		/// order, the print order and the page order of saved TIFFs.
		/// </summary>
		internal ThumbnailFlowLayoutPanel m_thumbnailFlowLayoutPanel1;
		private System.Windows.Forms.ToolStripMenuItem menuOrdnerOeffnen;
		private System.Windows.Forms.ToolStripButton tsbtnOrdnerOeffnen;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem menuSaveAsMultipageTiff;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton tsbtnSaveAsMultipageTiff;
		private System.Windows.Forms.ToolStripMenuItem menuBilderOeffnen;
		private System.Windows.Forms.ToolStripButton tsbtnBilderOeffnen;
		private System.Windows.Forms.ToolStripMenuItem menuAddToMultipageTiff;
		private System.Windows.Forms.ToolStripButton tsbtnAddToMultipageTiff;
		private System.Windows.Forms.ToolStripMenuItem menuSaveAsMultipageTiffBW;
		private System.Windows.Forms.ToolStripMenuItem menuAddToMultipageTiffBW;
		private System.Windows.Forms.ToolStripButton tsbtnSaveAsMultipageTiffBW;
		private System.Windows.Forms.ToolStripButton tsbtnAddToMultipageTiffBW;
		private System.Windows.Forms.ToolStripMenuItem menuTransfer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton tsbtnTransfer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem menuBearbeiten;
		private System.Windows.Forms.ToolStripMenuItem menuAlleMarkieren;
		private ToolStripSeparator toolStripSeparator7;
		/// <summary>
		/// Icons keyed by name; index 12 is the thumbnail AddImage shows for a file that fails to
		/// decode.
		/// </summary>
		private ImageList imageList0;


		#region saveTiff
		/// <summary>
		/// Writes the images as one TIFF with the codec from StorageOptions. Returns false for a
		/// null array or after reporting an exception, and true otherwise; an empty array writes
		/// nothing but still returns true. For more than one image GDI+ needs a fixed sequence:
		/// Save the first image with MultiFrame, SaveAdd each further image with FrameDimensionPage
		/// on that same first image, then SaveAdd with Flush.
		/// </summary>
		private bool saveMultipageTiffAsColor(Image[] bmp, string strFilename)
        {
            if (bmp != null)
	        {
                try 
		        {
			        ImageCodecInfo myImageCodecInfo = StorageOptions.m_TifImageCodecInfo;
			        int i;
                    for (i = 0; i < bmp.Length; i++)
			        {
				        if (bmp[i] == null)
					        break;
			        }
                    // A single image is saved with the TIFF codec, without encoder parameters.
                    if (bmp.Length == 1)
			        {
				        bmp[0].Save(strFilename, myImageCodecInfo, null);
			        }
                    else if (bmp.Length > 1)
			        {
                        Encoder myEncoder;
				        EncoderParameter myEncoderParameter;
                        EncoderParameters myEncoderParameters = new EncoderParameters(1);
                        myEncoder = Encoder.SaveFlag;
                        myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.MultiFrame);
				        myEncoderParameters.Param[0] = myEncoderParameter;
                        // The target is deleted first so the multiframe save starts a fresh file;
                        // File.Delete does nothing when the file is absent.
                        File.Delete(strFilename);
                        bmp[0].Save(strFilename, myImageCodecInfo, myEncoderParameters);
                        // Stops at the first null entry, so later images are dropped: with [a,
                        // null, c] only a is written.
                        for (i = 1; i < bmp.Length; i++)
				        {
					        if (bmp[i] == null)
						        break;

                            myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            bmp[0].SaveAdd(bmp[i], myEncoderParameters);
				        }
                        // Flush ends the multiframe sequence begun by the MultiFrame save; frames
                        // added before it are not complete in the file until then.
                        myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.Flush);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        bmp[0].SaveAdd(myEncoderParameters);
			        }
		        }
                catch (System.Exception e)
		        {
					FireMessage(this, e.Message + "  Error in saving as multipage ", true, 0);
					return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends the images after the pages of an existing TIFF. The file is opened read-write
        /// and decoded from the stream. The merged result goes to mergeTemp.tif in the current
        /// directory, and File.Replace then moves it over the target, keeping the old content as
        /// Backup.tif. Returns false after reporting any exception, including those rethrown by the
        /// helpers.
        /// </summary>
        public bool saveMultipageTiffToExistingFileColor(Image[] bmp, string strFilename)
        {
            FileStream fs = null;
            try
            {
                Image originalImage = null;
                // The stream stays open while originalImage is in use, because an image loaded
                // from a stream reads from it; it is closed only after the merge.
                fs = File.Open(strFilename, FileMode.Open, FileAccess.ReadWrite);
                originalImage = Image.FromStream(fs);
                
                // Picks the helper: a file with several pages needs its frames copied one by one,
                // while a single page can host the new frames itself.
                int PageNumber = getPageNumber(originalImage);
                if (bmp != null)
                {
                    for (int i = 0; i < bmp.Length; i++)
                    {
                    }
                    if (PageNumber > 1)
                    {
                        saveToExistingMultiplePageColor(bmp, originalImage, "mergeTemp.tif", PageNumber);
                    }
                    else if (PageNumber == 1)
                    {
                        saveToExistingSinglePageColor(bmp, originalImage, "mergeTemp.tif");
                    }
                }
                fs.Flush();
                fs.Close();
                // Replace needs the target closed, which is why the stream is closed first. The
                // previous content ends in Backup.tif, which is overwritten on each merge.
                File.Replace("mergeTemp.tif", strFilename, "Backup.tif", true);
            }
            catch (Exception e)
            {
                if (fs != null)
                    fs.Close();
                FireMessage(this, e.Message + "  Error in saving as multipage ", true, 0);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new multiframe TIFF from every page of originalImage followed by every entry of
        /// bmp; a 3-page file plus 2 images gives 5 pages in that order. Page 0 is copied into a
        /// fresh Bitmap that hosts every SaveAdd call, while originalImage only supplies frames
        /// through SelectActiveFrame. Errors are reported and rethrown to the caller.
        /// </summary>
        private void saveToExistingMultiplePageColor(Image[] bmp, Image originalImage, string strFilename, int nPageNumber)
        {
            try
            {

                ImageCodecInfo myImageCodecInfo = StorageOptions.m_TifImageCodecInfo;
                Encoder myEncoder;
                EncoderParameter myEncoderParameter;
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                myEncoder = Encoder.SaveFlag;

                //First Page
                originalImage.SelectActiveFrame(FrameDimension.Page, 0);
                Bitmap firstBitmap = new Bitmap(originalImage);

                myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.MultiFrame);
                myEncoderParameters.Param[0] = myEncoderParameter;
                firstBitmap.Save(strFilename, myImageCodecInfo, myEncoderParameters);

                //Other Pages from originalImage
                for (int i = 1; i < nPageNumber; i++)
                {
                    myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
                    myEncoderParameters.Param[0] = myEncoderParameter;
                    // SelectActiveFrame decides which page the following new Bitmap(originalImage)
                    // copies.
                    originalImage.SelectActiveFrame(FrameDimension.Page, i);
                    Bitmap b = new Bitmap(originalImage);
                    firstBitmap.SaveAdd(b, myEncoderParameters);
                }

                //Now pages from the bmp object
                for (int i = 0; i < bmp.Length; i++)
                {
                    myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
                    myEncoderParameters.Param[0] = myEncoderParameter;
                    firstBitmap.SaveAdd(bmp[i], myEncoderParameters);
                }

                myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.Flush);
                myEncoderParameters.Param[0] = myEncoderParameter;
                firstBitmap.SaveAdd(myEncoderParameters);
            }
            catch (Exception e)
            {
                FireMessage(this, e.Message, true, 0);
                throw e;
            }
        }

        /// <summary>
        /// Same merge for an existing file with one page. originalImage is saved directly as the
        /// first frame of the target, the new images are appended to it, and Flush ends the file.
        /// Errors are reported and rethrown.
        /// </summary>
        private void saveToExistingSinglePageColor(Image[] bmp, Image originalImage, string strFilename)
        {
            try
            {

                ImageCodecInfo myImageCodecInfo = StorageOptions.m_TifImageCodecInfo;
                Encoder myEncoder;
                EncoderParameter myEncoderParameter;
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                myEncoder = Encoder.SaveFlag;

                //First Page
                myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.MultiFrame);
                myEncoderParameters.Param[0] = myEncoderParameter;
                originalImage.Save(strFilename, myImageCodecInfo, myEncoderParameters);

                for (int i = 0; i < bmp.Length; i++)
                {
                    myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
                    myEncoderParameters.Param[0] = myEncoderParameter;
                    originalImage.SaveAdd(bmp[i], myEncoderParameters);
                }

                myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.Flush);
                myEncoderParameters.Param[0] = myEncoderParameter;
                originalImage.SaveAdd(myEncoderParameters);
            }
            catch (Exception e)
            {
                FireMessage(this, e.Message, true, 0);
                throw e;
            }
        }
		/// <summary>
		/// Like saveMultipageTiffAsColor, but every frame is written with CCITT4 compression, which
		/// matches the 1-bit images that gatherSelectedImagesForMultipageTiff(true) produces. A
		/// single image gets only the compression parameter; several images use a two-entry
		/// parameter set. Returns false for a null array or after reporting an exception.
		/// </summary>
		private bool saveMultipageTiffAsBitonal(Image[] bmp, string strFilename)
        {
            if (bmp != null)
            {

                try
                {
                    ImageCodecInfo myImageCodecInfo = StorageOptions.m_TifImageCodecInfo;
                    int i;
                    for (i = 0; i < bmp.Length; i++)
                    {
                        if (bmp[i] == null)
                            break;
                    }
                    if (bmp.Length == 1)
                    {
                        EncoderParameters myEncoderParameters = new EncoderParameters(1);
                        Encoder myEncoder = Encoder.Compression;
						EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.CompressionCCITT4);
						myEncoderParameters.Param[0] = myEncoderParameter;
                        bmp[0].Save(strFilename, myImageCodecInfo, myEncoderParameters);
                    }
                    else if (bmp.Length > 1)
                    {
                        Encoder myEncoder,myEncoder2;
                        EncoderParameter myEncoderParameter, myEncoderParameter2;
                        EncoderParameters myEncoderParameters = new EncoderParameters(2);
                        myEncoder = Encoder.SaveFlag;
						myEncoder2 = Encoder.Compression;
						myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.MultiFrame);
						myEncoderParameter2 = new EncoderParameter(myEncoder2, (long)EncoderValue.CompressionCCITT4);
						// Param[0] holds compression and Param[1] the save flag in each call
						// below, except the Flush, which takes the save flag alone.
						myEncoderParameters.Param[0] = myEncoderParameter2;
						myEncoderParameters.Param[1] = myEncoderParameter;
                        File.Delete(strFilename);
                        bmp[0].Save(strFilename, myImageCodecInfo, myEncoderParameters);
                        for (i = 1; i < bmp.Length; i++)
                        {
                            if (bmp[i] == null)
                                break;

                            myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
							myEncoderParameter2 = new EncoderParameter(myEncoder2, (long)EncoderValue.CompressionCCITT4);
							myEncoderParameters.Param[0] = myEncoderParameter2;
							myEncoderParameters.Param[1] = myEncoderParameter;
							bmp[0].SaveAdd(bmp[i], myEncoderParameters);
                        }
                        myEncoderParameters = new EncoderParameters(1);
                        myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.Flush);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        bmp[0].SaveAdd(myEncoderParameters);
                    }
                }
                catch (System.Exception e)
                {
					FireMessage(this, e.Message + "  Error in saving as multipage ", true, 0);
					return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bitonal counterpart of saveMultipageTiffToExistingFileColor, with the same open, merge
        /// into mergeTemp.tif and Replace sequence; only the page helpers differ.
        /// </summary>
        public bool saveMultipageTiffToExistingFileBitonal(Image[] bmp, string strFilename)
        {
            FileStream fs = null;
            try
            {
                Image originalImage=null;
                fs = File.Open(strFilename, FileMode.Open, FileAccess.ReadWrite);
                originalImage = Image.FromStream(fs);
                
                int PageNumber = getPageNumber(originalImage);
                if (bmp != null)
                {
                    for (int i = 0; i < bmp.Length; i++)
                    {
                    }
                    if (PageNumber > 1)
                    {
                        saveToExistingMultiplePageBitonal(bmp, originalImage, "mergeTemp.tif", PageNumber);
                    }
                    else if (PageNumber == 1)
                    {
                        saveToExistingSinglePageBitonal(bmp, originalImage, "mergeTemp.tif");
                    }
                }
                fs.Flush();
                fs.Close();
                File.Replace("mergeTemp.tif", strFilename, "Backup.tif", true);
            }
            catch (Exception e)
            {
                if (fs != null)
                    fs.Close();
                FireMessage(this, e.Message + "  Error in saving as multipage ", true, 0);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bitonal form of the multi-page merge. Each frame, whether an old page copied from
        /// originalImage or a new image from bmp, is added with CCITT4 compression beside the save
        /// flag, and the final Flush uses a fresh one-entry set.
        /// </summary>
        private void saveToExistingMultiplePageBitonal(Image[] bmp, Image originalImage, string strFilename, int nPageNumber)
        {
            try
            {

                ImageCodecInfo myImageCodecInfo = StorageOptions.m_TifImageCodecInfo;
                Encoder myEncoder,myEncoder2;
                EncoderParameter myEncoderParameter, myEncoderParameter2;
                EncoderParameters myEncoderParameters = new EncoderParameters(2);
                myEncoder = Encoder.SaveFlag;
				myEncoder2 = Encoder.Compression;

                //First Page
				originalImage.SelectActiveFrame(FrameDimension.Page, 0);
                Bitmap firstBitmap = new Bitmap(originalImage);

				myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.MultiFrame);
				myEncoderParameter2 = new EncoderParameter(myEncoder2, (long)EncoderValue.CompressionCCITT4);
				myEncoderParameters.Param[0] = myEncoderParameter2;
				myEncoderParameters.Param[1] = myEncoderParameter;
                firstBitmap.Save(strFilename, myImageCodecInfo, myEncoderParameters);

                //Other Pages from originalImage
                for (int i = 1; i < nPageNumber; i++)
                {
					myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
					myEncoderParameter2 = new EncoderParameter(myEncoder2, (long)EncoderValue.CompressionCCITT4);
					myEncoderParameters.Param[0] = myEncoderParameter2;
					myEncoderParameters.Param[1] = myEncoderParameter;
		            originalImage.SelectActiveFrame(FrameDimension.Page, i);
                    Bitmap b = new Bitmap(originalImage);
                    firstBitmap.SaveAdd(b, myEncoderParameters);
                }

                //Now pages from the bmp object
                for (int i = 0; i < bmp.Length; i++)
                {
					myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
					myEncoderParameter2 = new EncoderParameter(myEncoder2, (long)EncoderValue.CompressionCCITT4);
					myEncoderParameters.Param[0] = myEncoderParameter2;
					myEncoderParameters.Param[1] = myEncoderParameter;
                    firstBitmap.SaveAdd(bmp[i], myEncoderParameters);
                }

				myEncoderParameters = new EncoderParameters(1);
				myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.Flush);
				myEncoderParameters.Param[0] = myEncoderParameter;
                firstBitmap.SaveAdd(myEncoderParameters);
            }
            catch (Exception e)
            {
                FireMessage(this, e.Message, true, 0);
                throw e;
            }
        }

        /// <summary>
        /// Bitonal form of the single-page merge. The existing page first goes through
        /// ConvertToBitonal, and the 1-bit result becomes the host image that the new frames are
        /// added to.
        /// </summary>
        private void saveToExistingSinglePageBitonal(Image[] bmp, Image originalImage, string strFilename)
        {
            try
            {

                ImageCodecInfo myImageCodecInfo = StorageOptions.m_TifImageCodecInfo;
                Encoder myEncoder, myEncoder2;
                EncoderParameter myEncoderParameter, myEncoderParameter2;
                EncoderParameters myEncoderParameters = new EncoderParameters(2);
                myEncoder = Encoder.SaveFlag;
                myEncoder2 = Encoder.Compression;

                //First Page
				myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.MultiFrame);
				myEncoderParameter2 = new EncoderParameter(myEncoder2, (long)EncoderValue.CompressionCCITT4);
                myEncoderParameters.Param[0] = myEncoderParameter2;
                myEncoderParameters.Param[1] = myEncoderParameter;
                // originalImage is cast to Bitmap, so it has to be one. The converted copy
                // replaces only the local reference.
                originalImage = ConvertToBitonal((Bitmap)originalImage);
                originalImage.Save(strFilename, myImageCodecInfo, myEncoderParameters);

                for(int i = 0; i < bmp.Length; i++)
				{
					myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.FrameDimensionPage);
					myEncoderParameter2 = new EncoderParameter(myEncoder2, (long)EncoderValue.CompressionCCITT4);
					myEncoderParameters.Param[0] = myEncoderParameter2;
					myEncoderParameters.Param[1] = myEncoderParameter;
                    originalImage.SaveAdd(bmp[i], myEncoderParameters);
				}
				myEncoderParameters = new EncoderParameters(1);
				myEncoderParameter = new EncoderParameter(myEncoder, (long)EncoderValue.Flush);
				myEncoderParameters.Param[0] = myEncoderParameter;
                originalImage.SaveAdd(myEncoderParameters);
            }
            catch (Exception e)
            {
                FireMessage(this, e.Message, true, 0);
                throw e;
            }
		}
        /// <summary>
        /// Returns the selected thumbnails as full images in panel order. The selection list is
        /// first sorted by each viewer's child index, so pages follow the on-screen order rather
        /// than the click order; a sort failure is reported and the unsorted order is used. Each
        /// source is reloaded: PCX and PDF through cCommon, an in-memory original when the name has
        /// no extension, otherwise the file itself. With bBlackWhite, images that are not 1 bit per
        /// pixel are converted.
        /// </summary>
        private Image[] gatherSelectedImagesForMultipageTiff(bool bBlackWhite)
        {
            try
	        {	        
		        var comparer = new SorterClass(this.m_thumbnailFlowLayoutPanel1);
				// Sorting changes m_alImageViewer in place, so the selection list stays in panel
				// order afterwards.
				m_alImageViewer.Sort(comparer);
                
	        }
	        catch (Exception ex)
	        {
			    FireMessage(this, ex.Message, true, 0);
	        }
            Image[] bmp = new Image[m_alImageViewer.Count];
            int i = 0;
            string strFn;
            foreach (ImageViewer iv in m_alImageViewer)
            {
                string strPageNumber = "";
                
                // ExtractFileName splits the stored location into a path and a page-number string.
                // The number is 1-based, so page "2" selects frame or PDF page index 1.
                strFn = iv.ExtractFileName(iv.ImageLocation, out strPageNumber);
 
                
                Image img = null;
                string ext = Path.GetExtension(strFn).ToLower();
                if(ext == ".pcx")
                {
                    img = cCommon.dateiLadenPcx(strFn);
                }
                else if (ext == ".pdf")
	            {
                    img = cCommon.dateiLadenPdfSeite(strFn, Convert.ToInt32(strPageNumber) - 1);
	            }
                else
                {
                    if (ext == "")
                    {
                        // No extension marks an image taken from another window, whose bitmap was
                        // kept as ImageOriginal when it was added.
                        img = iv.ImageOriginal;                    
                    }
                    else
                    {
                        img = Image.FromFile(strFn);
                    }
                    // For a TIFF the requested page has to be made active before the image is
                    // stored or converted.
                    if (img.RawFormat.Guid == ImageFormat.Tiff.Guid)
                    {
                        img.SelectActiveFrame(FrameDimension.Page, Convert.ToInt32(strPageNumber) - 1);
                    }
                }
                bmp[i] = img;
                // GetPixelFormatSize gives bits per pixel, for example 24 for Format24bppRgb, so
                // only images that are not already 1-bit are converted.
                if (bBlackWhite && Image.GetPixelFormatSize(img.PixelFormat) != 1)
                {
                    bmp[i] = ConvertToBitonal((Bitmap)img);
                }
                i++;
                
            }
            return bmp;
        }

        /// <summary>
        /// Counts frames along the image's first frame dimension. For a TIFF this is the page
        /// count; a single-frame image gives 1.
        /// </summary>
        private int getPageNumber(Image img)
        {
            Guid objGuid = img.FrameDimensionsList[0];
            FrameDimension objDimension = new FrameDimension(objGuid);
            int tPages = img.GetFrameCount(objDimension);
            return tPages;
        }

        /// <summary>
        /// Makes a 1-bit copy by thresholding brightness. Any other format is first drawn onto a
        /// 32bpp ARGB copy at the same resolution, so the loop can read four bytes per pixel. Bits
        /// are packed most significant first, eight pixels per byte, and each row starts at its own
        /// stride offset in both buffers.
        /// </summary>
        private Bitmap ConvertToBitonal(Bitmap original)
        {

            //only regonized 32 bpp for now
            Bitmap source = null;
            if (original.PixelFormat != PixelFormat.Format32bppArgb)
            {
                source = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
                source.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                using (Graphics g = Graphics.FromImage(source))
                {
                    g.DrawImageUnscaled(original, 0, 0);
                }
            }
            else
                source = original;

            //lock source bitmap in memory
            BitmapData sourceData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            //Copy image data to binary array
            int imageSize = sourceData.Stride * sourceData.Height;
            byte[] sourceBuffer = new byte[imageSize];
            Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, imageSize);

            //Unlock source bitmap
            source.UnlockBits(sourceData);

            //Create destination bitmap
            Bitmap destination = new Bitmap(source.Width, source.Height, PixelFormat.Format1bppIndexed);
            BitmapData destinationData = destination.LockBits(new Rectangle(0, 0, destination.Width, destination.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            imageSize = destinationData.Stride * destinationData.Height;
            byte[] destinationBuffer = new byte[imageSize];

            int sourceIndex = 0;
            int destinationIndex = 0;
            int pixelTotal = 0;
            byte destinationValue = 0;
            // pixelValue is the bit mask for the current pixel: 128 for the first pixel of a byte,
            // halved on each pixel, so after eight pixels it is 1 and the byte is stored.
            int pixelValue = 128;
            int height = source.Height;
            int width = source.Width;
            int threshold = 500;

            //Iterate lines
            for (int y = 0; y < height; y++)
            {
                sourceIndex = y * sourceData.Stride;
                destinationIndex = y * destinationData.Stride;
                destinationValue = 0;
                pixelValue = 128;

                //Iterate pixels
                for (int x = 0; x < width; x++)
                {
                    //Compute pixel brightness (total of the blue, green and red bytes)
                    pixelTotal = sourceBuffer[sourceIndex] + sourceBuffer[sourceIndex + 1] + sourceBuffer[sourceIndex + 2];
                    // The sum ranges from 0 to 765. Bytes 200, 180 and 150 total 530, which is
                    // above 500, so the bit is set; 120, 120 and 120 total 360 and leave it clear.
                    if (pixelTotal > threshold)
                        destinationValue += (byte)pixelValue;
                    if (pixelValue == 1)
                    {
                        destinationBuffer[destinationIndex] = destinationValue;
                        destinationIndex++;
                        destinationValue = 0;
                        pixelValue = 128;
                    }
                    else
                    {
                        pixelValue >>= 1;
                    }
                    // Steps past the alpha byte as well, since the lock above fixes the layout at
                    // four bytes per pixel.
                    sourceIndex += 4;
                }
                // A row whose width is not a multiple of 8 ends in a partly filled byte. With
                // width 10, pixels 9 and 10 use masks 128 and 64, the mask stops at 32, and that
                // last byte is stored here.
                if (pixelValue != 128)
                {
                    destinationBuffer[destinationIndex] = destinationValue;
                }
            }

            //Copy binary image data to destination bitmap
            Marshal.Copy(destinationBuffer, 0, destinationData.Scan0, imageSize);

            //Unlock destination bitmap
            destination.UnlockBits(destinationData);

            //Returnreference to new bitonal bitmap
            return destination;
        }
		#endregion

		#region Constructors
		/// <summary>
		/// Builds the form, attaches it to mdiParent and subscribes the caller's handlers. The
		/// parameters share their names with the events, so each += adds the passed handler to this
		/// form's event. These subscriptions have to come before MdiChild2_Initialize, which passes
		/// OnMessage, OnProgress and OnCursor on to the ThumbnailController.
		/// </summary>
		public MdiChild2(MdiParent mdiParent, MessageHandler OnMessage, ProgressBar OnProgress, WaitCursor OnCursor, AddToRecentFileList OnAddToRecentFileList, RemoveFromRecentFileList OnRemoveFromRecentFileList)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.MdiParent = mdiParent;
			WinFormM.MdiParent.KeepStandardPrintController(this, this.printDocument1);
			this.OnMessage += new MessageHandler(OnMessage);
			this.OnProgress += new ProgressBar(OnProgress);
			this.OnCursor += new WaitCursor(OnCursor);
			this.OnAddToRecentFileList += new AddToRecentFileList(OnAddToRecentFileList);
			this.OnRemoveFromRecentFileList += new RemoveFromRecentFileList(OnRemoveFromRecentFileList);
			if (!DesignMode)
			{
				MdiChild2_Initialize();
			}

			m_thumbnailFlowLayoutPanel1.InitializeComponent();
		}
		/// <summary>
		/// Disposes the designer container, which owns imageList0, before the base form releases
		/// itself.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MdiChild2));
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuDatei = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuBilderOeffnen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOrdnerOeffnen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTransfer = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuSaveAsMultipageTiff = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAddToMultipageTiff = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSaveAsMultipageTiffBW = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAddToMultipageTiffBW = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuPrintSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPrintDirect = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSchliessen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBearbeiten = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAlleMarkieren = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbtnBilderOeffnen = new System.Windows.Forms.ToolStripButton();
			this.tsbtnOrdnerOeffnen = new System.Windows.Forms.ToolStripButton();
			this.tsbtnTransfer = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbtnSaveAsMultipageTiff = new System.Windows.Forms.ToolStripButton();
			this.tsbtnAddToMultipageTiff = new System.Windows.Forms.ToolStripButton();
			this.tsbtnSaveAsMultipageTiffBW = new System.Windows.Forms.ToolStripButton();
			this.tsbtnAddToMultipageTiffBW = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbtnPrintPreview = new System.Windows.Forms.ToolStripButton();
			this.tsbtnPrint = new System.Windows.Forms.ToolStripButton();
			this.tsbtnPrintDirect = new System.Windows.Forms.ToolStripButton();
			this.tstb = new ToolStripTrackBar.ToolStripTrackBar();
			this.imageList0 = new System.Windows.Forms.ImageList(this.components);
			this.m_thumbnailFlowLayoutPanel1 = new ThumbnailFlowLayoutPanel();
			this.menuStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// pageSetupDialog1
			// 
			this.pageSetupDialog1.Document = this.printDocument1;
			this.pageSetupDialog1.EnableMetric = true;
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printDocument1_PrintPage);
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			// 
			// printDialog1
			// 
			this.printDialog1.Document = this.printDocument1;
			this.printDialog1.UseEXDialog = true;
			// 
			// printPreviewDialog1
			// 
			resources.ApplyResources(this.printPreviewDialog1, "printPreviewDialog1");
			this.printPreviewDialog1.Document = this.printDocument1;
			this.printPreviewDialog1.Name = "printPreviewDialog1";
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
            this.toolStripSeparator4,
            this.menuBilderOeffnen,
            this.menuOrdnerOeffnen,
            this.menuTransfer,
            this.toolStripSeparator3,
            this.menuSaveAsMultipageTiff,
            this.menuAddToMultipageTiff,
            this.menuSaveAsMultipageTiffBW,
            this.menuAddToMultipageTiffBW,
            this.toolStripSeparator1,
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
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparator4.MergeIndex = 3;
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// menuBilderOeffnen
			// 
			resources.ApplyResources(this.menuBilderOeffnen, "menuBilderOeffnen");
			this.menuBilderOeffnen.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuBilderOeffnen.MergeIndex = 4;
			this.menuBilderOeffnen.Name = "menuBilderOeffnen";
			this.menuBilderOeffnen.Click += new System.EventHandler(this.menuBilderOeffnen_Click);
			// 
			// menuOrdnerOeffnen
			// 
			resources.ApplyResources(this.menuOrdnerOeffnen, "menuOrdnerOeffnen");
			this.menuOrdnerOeffnen.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuOrdnerOeffnen.MergeIndex = 5;
			this.menuOrdnerOeffnen.Name = "menuOrdnerOeffnen";
			this.menuOrdnerOeffnen.Click += new System.EventHandler(this.menuOrdnerOeffnen_Click);
			// 
			// menuTransfer
			// 
			resources.ApplyResources(this.menuTransfer, "menuTransfer");
			this.menuTransfer.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuTransfer.MergeIndex = 6;
			this.menuTransfer.Name = "menuTransfer";
			this.menuTransfer.Click += new System.EventHandler(this.menuTransfer_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparator3.MergeIndex = 7;
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// menuSaveAsMultipageTiff
			// 
			resources.ApplyResources(this.menuSaveAsMultipageTiff, "menuSaveAsMultipageTiff");
			this.menuSaveAsMultipageTiff.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuSaveAsMultipageTiff.MergeIndex = 8;
			this.menuSaveAsMultipageTiff.Name = "menuSaveAsMultipageTiff";
			this.menuSaveAsMultipageTiff.Click += new System.EventHandler(this.menuSaveAsMultipageTiff_Click);
			// 
			// menuAddToMultipageTiff
			// 
			resources.ApplyResources(this.menuAddToMultipageTiff, "menuAddToMultipageTiff");
			this.menuAddToMultipageTiff.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuAddToMultipageTiff.MergeIndex = 9;
			this.menuAddToMultipageTiff.Name = "menuAddToMultipageTiff";
			this.menuAddToMultipageTiff.Click += new System.EventHandler(this.menuAddToMultipageTiff_Click);
			// 
			// menuSaveAsMultipageTiffBW
			// 
			resources.ApplyResources(this.menuSaveAsMultipageTiffBW, "menuSaveAsMultipageTiffBW");
			this.menuSaveAsMultipageTiffBW.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuSaveAsMultipageTiffBW.MergeIndex = 10;
			this.menuSaveAsMultipageTiffBW.Name = "menuSaveAsMultipageTiffBW";
			this.menuSaveAsMultipageTiffBW.Click += new System.EventHandler(this.menuSaveAsMultipageTiffBW_Click);
			// 
			// menuAddToMultipageTiffBW
			// 
			resources.ApplyResources(this.menuAddToMultipageTiffBW, "menuAddToMultipageTiffBW");
			this.menuAddToMultipageTiffBW.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuAddToMultipageTiffBW.MergeIndex = 11;
			this.menuAddToMultipageTiffBW.Name = "menuAddToMultipageTiffBW";
			this.menuAddToMultipageTiffBW.Click += new System.EventHandler(this.menuAddToMultipageTiffBW_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparator1.MergeIndex = 12;
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// menuPrintSetup
			// 
			resources.ApplyResources(this.menuPrintSetup, "menuPrintSetup");
			this.menuPrintSetup.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuPrintSetup.MergeIndex = 13;
			this.menuPrintSetup.Name = "menuPrintSetup";
			this.menuPrintSetup.Click += new System.EventHandler(this.menuPrintSetup_Click);
			// 
			// menuPrintPreview
			// 
			resources.ApplyResources(this.menuPrintPreview, "menuPrintPreview");
			this.menuPrintPreview.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuPrintPreview.MergeIndex = 14;
			this.menuPrintPreview.Name = "menuPrintPreview";
			this.menuPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
			// 
			// menuPrint
			// 
			resources.ApplyResources(this.menuPrint, "menuPrint");
			this.menuPrint.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuPrint.MergeIndex = 15;
			this.menuPrint.Name = "menuPrint";
			this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
			// 
			// menuPrintDirect
			// 
			resources.ApplyResources(this.menuPrintDirect, "menuPrintDirect");
			this.menuPrintDirect.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuPrintDirect.MergeIndex = 16;
			this.menuPrintDirect.Name = "menuPrintDirect";
			this.menuPrintDirect.Click += new System.EventHandler(this.menuPrintDirect_Click);
			// 
			// menuSchliessen
			// 
			resources.ApplyResources(this.menuSchliessen, "menuSchliessen");
			this.menuSchliessen.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuSchliessen.MergeIndex = 17;
			this.menuSchliessen.Name = "menuSchliessen";
			// 
			// menuBearbeiten
			// 
			this.menuBearbeiten.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAlleMarkieren,
            this.toolStripSeparator7});
			this.menuBearbeiten.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			this.menuBearbeiten.MergeIndex = 1;
			this.menuBearbeiten.Name = "menuBearbeiten";
			resources.ApplyResources(this.menuBearbeiten, "menuBearbeiten");
			// 
			// menuAlleMarkieren
			// 
			resources.ApplyResources(this.menuAlleMarkieren, "menuAlleMarkieren");
			this.menuAlleMarkieren.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.menuAlleMarkieren.MergeIndex = 0;
			this.menuAlleMarkieren.Name = "menuAlleMarkieren";
			this.menuAlleMarkieren.Click += new System.EventHandler(this.menuAlleMarkieren_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparator7.MergeIndex = 1;
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
			// 
			// toolStrip2
			// 
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator5,
            this.tsbtnBilderOeffnen,
            this.tsbtnOrdnerOeffnen,
            this.tsbtnTransfer,
            this.toolStripSeparator6,
            this.tsbtnSaveAsMultipageTiff,
            this.tsbtnAddToMultipageTiff,
            this.tsbtnSaveAsMultipageTiffBW,
            this.tsbtnAddToMultipageTiffBW,
            this.toolStripSeparator2,
            this.tsbtnPrintPreview,
            this.tsbtnPrint,
            this.tsbtnPrintDirect,
            this.tstb});
			resources.ApplyResources(this.toolStrip2, "toolStrip2");
			this.toolStrip2.Name = "toolStrip2";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparator5.MergeIndex = 3;
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// tsbtnBilderOeffnen
			// 
			this.tsbtnBilderOeffnen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnBilderOeffnen, "tsbtnBilderOeffnen");
			this.tsbtnBilderOeffnen.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnBilderOeffnen.MergeIndex = 4;
			this.tsbtnBilderOeffnen.Name = "tsbtnBilderOeffnen";
			this.tsbtnBilderOeffnen.Click += new System.EventHandler(this.menuBilderOeffnen_Click);
			// 
			// tsbtnOrdnerOeffnen
			// 
			this.tsbtnOrdnerOeffnen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnOrdnerOeffnen, "tsbtnOrdnerOeffnen");
			this.tsbtnOrdnerOeffnen.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnOrdnerOeffnen.MergeIndex = 5;
			this.tsbtnOrdnerOeffnen.Name = "tsbtnOrdnerOeffnen";
			this.tsbtnOrdnerOeffnen.Click += new System.EventHandler(this.menuOrdnerOeffnen_Click);
			// 
			// tsbtnTransfer
			// 
			this.tsbtnTransfer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnTransfer, "tsbtnTransfer");
			this.tsbtnTransfer.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnTransfer.MergeIndex = 6;
			this.tsbtnTransfer.Name = "tsbtnTransfer";
			this.tsbtnTransfer.Click += new System.EventHandler(this.menuTransfer_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparator6.MergeIndex = 7;
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// tsbtnSaveAsMultipageTiff
			// 
			this.tsbtnSaveAsMultipageTiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnSaveAsMultipageTiff, "tsbtnSaveAsMultipageTiff");
			this.tsbtnSaveAsMultipageTiff.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnSaveAsMultipageTiff.MergeIndex = 8;
			this.tsbtnSaveAsMultipageTiff.Name = "tsbtnSaveAsMultipageTiff";
			this.tsbtnSaveAsMultipageTiff.Click += new System.EventHandler(this.menuSaveAsMultipageTiff_Click);
			// 
			// tsbtnAddToMultipageTiff
			// 
			this.tsbtnAddToMultipageTiff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnAddToMultipageTiff, "tsbtnAddToMultipageTiff");
			this.tsbtnAddToMultipageTiff.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnAddToMultipageTiff.MergeIndex = 9;
			this.tsbtnAddToMultipageTiff.Name = "tsbtnAddToMultipageTiff";
			this.tsbtnAddToMultipageTiff.Click += new System.EventHandler(this.menuAddToMultipageTiff_Click);
			// 
			// tsbtnSaveAsMultipageTiffBW
			// 
			this.tsbtnSaveAsMultipageTiffBW.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnSaveAsMultipageTiffBW, "tsbtnSaveAsMultipageTiffBW");
			this.tsbtnSaveAsMultipageTiffBW.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnSaveAsMultipageTiffBW.MergeIndex = 10;
			this.tsbtnSaveAsMultipageTiffBW.Name = "tsbtnSaveAsMultipageTiffBW";
			this.tsbtnSaveAsMultipageTiffBW.Click += new System.EventHandler(this.menuSaveAsMultipageTiffBW_Click);
			// 
			// tsbtnAddToMultipageTiffBW
			// 
			this.tsbtnAddToMultipageTiffBW.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnAddToMultipageTiffBW, "tsbtnAddToMultipageTiffBW");
			this.tsbtnAddToMultipageTiffBW.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnAddToMultipageTiffBW.MergeIndex = 11;
			this.tsbtnAddToMultipageTiffBW.Name = "tsbtnAddToMultipageTiffBW";
			this.tsbtnAddToMultipageTiffBW.Click += new System.EventHandler(this.menuAddToMultipageTiffBW_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.toolStripSeparator2.MergeIndex = 12;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// tsbtnPrintPreview
			// 
			this.tsbtnPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnPrintPreview, "tsbtnPrintPreview");
			this.tsbtnPrintPreview.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnPrintPreview.MergeIndex = 13;
			this.tsbtnPrintPreview.Name = "tsbtnPrintPreview";
			this.tsbtnPrintPreview.Click += new System.EventHandler(this.menuPrintPreview_Click);
			// 
			// tsbtnPrint
			// 
			this.tsbtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnPrint, "tsbtnPrint");
			this.tsbtnPrint.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnPrint.MergeIndex = 14;
			this.tsbtnPrint.Name = "tsbtnPrint";
			this.tsbtnPrint.Click += new System.EventHandler(this.menuPrint_Click);
			// 
			// tsbtnPrintDirect
			// 
			this.tsbtnPrintDirect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtnPrintDirect, "tsbtnPrintDirect");
			this.tsbtnPrintDirect.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tsbtnPrintDirect.MergeIndex = 15;
			this.tsbtnPrintDirect.Name = "tsbtnPrintDirect";
			this.tsbtnPrintDirect.Click += new System.EventHandler(this.menuPrintDirect_Click);
			// 
			// tstb
			// 
			resources.ApplyResources(this.tstb, "tstb");
			this.tstb.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.tstb.MergeAction = System.Windows.Forms.MergeAction.Insert;
			this.tstb.MergeIndex = 16;
			this.tstb.Name = "tstb";
			this.tstb.MouseLeave += new System.EventHandler(this.tstb_MouseLeave);
			this.tstb.ValueChanged += new System.EventHandler(this.tstb_ValueChanged);
			this.tstb.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tstb_MouseMove);
			this.tstb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tstb_MouseUp);
			this.tstb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tstb_MouseDown);
			// 
			// imageList0
			// 
			this.imageList0.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList0.ImageStream")));
			this.imageList0.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList0.Images.SetKeyName(0, "FilePrintSetup.bmp");
			this.imageList0.Images.SetKeyName(1, "FilePrintPreview.bmp");
			this.imageList0.Images.SetKeyName(2, "FilePrint.bmp");
			this.imageList0.Images.SetKeyName(3, "FilePrintDirect.bmp");
			this.imageList0.Images.SetKeyName(4, "FileOpenImages.bmp");
			this.imageList0.Images.SetKeyName(5, "FileOpenFolder.bmp");
			this.imageList0.Images.SetKeyName(6, "FileTransfer.bmp");
			this.imageList0.Images.SetKeyName(7, "FileSaveAsTiff.bmp");
			this.imageList0.Images.SetKeyName(8, "FileSaveAddToTiff.bmp");
			this.imageList0.Images.SetKeyName(9, "FileSaveAsTiffBW.bmp");
			this.imageList0.Images.SetKeyName(10, "FileSaveAddToTiffBW.bmp");
			this.imageList0.Images.SetKeyName(11, "FileClose.bmp");
			this.imageList0.Images.SetKeyName(12, "FileError.bmp");
			this.imageList0.Images.SetKeyName(13, "EditSelectAll.bmp");
			// 
			// m_thumbnailFlowLayoutPanel1
			// 
			resources.ApplyResources(this.m_thumbnailFlowLayoutPanel1, "m_thumbnailFlowLayoutPanel1");
			this.m_thumbnailFlowLayoutPanel1.CausesValidation = false;
			this.m_thumbnailFlowLayoutPanel1.Name = "m_thumbnailFlowLayoutPanel1";
			// 
			// MdiChild2
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_thumbnailFlowLayoutPanel1);
			this.Controls.Add(this.toolStrip2);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MdiChild2";
			this.KeyPreview = true;
			this.Activated += new System.EventHandler(this.MdiChild2_Activated);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MdiChild2_KeyPress);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		#region Attributes
		/// <summary>
		/// Selected ImageViewers. Saving reads this list, and the menu state depends on whether it
		/// is empty.
		/// </summary>
		private System.Collections.ArrayList m_alImageViewer = new ArrayList();
		/// <summary>
		/// Anchor and end of a shift-click range as panel child indices; -1 means not set.
		/// </summary>
		private int m_nSelectedFirstIndex = -1;
		private int m_nSelectedLastIndex = -1;
		/// <summary>
		/// Last seen display height of the panel. It starts at -1, so the first added thumbnail
		/// triggers a scroll.
		/// </summary>
		private int m_nPrevHeight = -1;
		/// <summary>
		/// Load counters: files added, files failed, files expected, thumbnails shown and
		/// thumbnails expected. FireMessageAndProgress turns them into the status text and
		/// percentage, and m_Controller_OnEnd compares added plus failed with expected.
		/// </summary>
		private int m_nFilesAdd = 0;
		private int m_nFilesErr = 0;
		private int m_nFilesView = 0;
		private int m_nFramesView = 0;
		private int m_nFramesTotal = 0;
		private int m_nReadFilterIndex = 1;
		/// <summary>
		/// Flips on every thumbnail click; while true, the next click is treated as the end of a
		/// range.
		/// </summary>
		private bool m_bSelected = false;
		/// <summary>
		/// Cached folders used as defaults when the registry holds no value.
		/// </summary>
		private string m_strReadPath = System.Environment.CurrentDirectory;
		private string m_strFolderPath = System.Environment.CurrentDirectory;
		/// <summary>
		/// Timestamp taken in BeginPrint and drawn in each page footer.
		/// </summary>
		private string m_strPrintDate = "";
		private ToolTip m_ToolTip = new ToolTip();
        #endregion

		#region Operations

		#region Init
		/// <summary>
		/// Loads the stored orientation and margins when a printer name was saved. Otherwise it
		/// writes the current orientation and zero margins as the stored defaults. It then sets up
		/// the size track bar, the image dialog and the ThumbnailController, whose OnStart, OnFail,
		/// OnAdd and OnEnd events drive AddImage and the status counters.
		/// </summary>
		private void MdiChild2_Initialize()
		{
			printDocument1.DocumentName = ThumbName;
			string cstrPrinterName = RegistryPrinterName;
			if (cstrPrinterName != "")
			{
				PrinterName = cstrPrinterName;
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
			PrinterNameInToolTipText = PrinterName;
			tstb.Size = new Size(100, 22);
			tstb.TrackBarControl.TickStyle = TickStyle.None;
			tstb.TrackBarControl.Size = new Size(100, 22);
			tstb.TrackBarControl.Minimum = 1;
			tstb.TrackBarControl.Value = Options.Options.ThumbSize();
			tstb.TrackBarControl.Maximum = 10;
			m_ImageDialog = new ImageDialog();
			// AddImage uses this delegate to re-enter itself on the UI thread, so it has to exist
			// before the controller can raise OnAdd.
			m_AddImageDelegate = new DelegateAddImage(AddImage);
			// OnMessage.Invoke and the other two bind the events' handler lists as they are at
			// this moment. The constructor's subscriptions must therefore come first, and handlers
			// added later do not reach the controller.
			m_Controller = new ThumbnailController((MdiParent)this.MdiParent, this, new ThumbnailController.MessageHandler(OnMessage.Invoke), new ThumbnailController.ProgressBar(OnProgress.Invoke), new ThumbnailController.WaitCursor(OnCursor.Invoke));
			m_Controller.OnStart += new ThumbnailController.ThumbnailControllerEventHandler(m_Controller_OnStart);
			m_Controller.OnFail += new ThumbnailController.ThumbnailControllerEventHandler(m_Controller_OnFail);
			m_Controller.OnAdd += new ThumbnailController.ThumbnailControllerEventHandler(m_Controller_OnAdd);
			m_Controller.OnEnd += new ThumbnailController.ThumbnailControllerEventHandler(m_Controller_OnEnd);
			MdiChild2_SetMenuButtonStatus();
		}
        /// <summary>
        /// Enables the four TIFF save and add actions, menu items and buttons alike, only while the
        /// selection is not empty. It enables the parent's paste item when the clipboard holds an
        /// image, and enables transfer when some MdiChild1 window has a current bitmap. Windows are
        /// told apart by their type name.
        /// </summary>
        private void MdiChild2_SetMenuButtonStatus()
		{
			menuSaveAsMultipageTiff.Enabled = m_alImageViewer.Count > 0;
			tsbtnSaveAsMultipageTiff.Enabled = menuSaveAsMultipageTiff.Enabled;
			menuAddToMultipageTiff.Enabled = m_alImageViewer.Count > 0;
			tsbtnAddToMultipageTiff.Enabled = menuSaveAsMultipageTiff.Enabled;
			menuSaveAsMultipageTiffBW.Enabled = m_alImageViewer.Count > 0;
			tsbtnSaveAsMultipageTiffBW.Enabled = menuSaveAsMultipageTiff.Enabled;
			menuAddToMultipageTiffBW.Enabled = m_alImageViewer.Count > 0;
			tsbtnAddToMultipageTiffBW.Enabled = menuSaveAsMultipageTiff.Enabled;
			((MdiParent)this.MdiParent).menuEinfuegen.Enabled = Clipboard.ContainsImage();
			menuTransfer.Enabled = false;
			tsbtnTransfer.Enabled = false;
			Form[] f = this.MdiParent.MdiChildren;
			foreach (Form child in f)
			{
				Type t = child.GetType();
				if (t.Name == "MdiChild2")
				{
				}
				else if (t.Name == "MdiChild1")
				{
					if (((MdiChild1)child).CurrentBmp != null)
					{
						menuTransfer.Enabled = true;
						tsbtnTransfer.Enabled = true;
					}
				}
			}
		}
		/// <summary>
		/// Sets the title, shows and maximizes the window, and keeps the name for use as the print
		/// document name. Returns true in every case.
		/// </summary>
		internal bool MdiChild2_New(string strFilename)
		{
			this.Text = strFilename;
			Show();
			WindowState = FormWindowState.Maximized;
			ThumbName = strFilename;
			return true;
		}
		#endregion

		#region WndProc
		/// <summary>
		/// Sends an empty, non-error message for each label index from 3 to 7, then refreshes the
		/// menu state, because the clipboard or other windows' bitmaps may have changed while
		/// another window was active.
		/// </summary>
		internal void MdiChild2_Activated(object sender, EventArgs e)
		{
			this.FireMessage(this, "", false, 3);
			this.FireMessage(this, "", false, 4);
			this.FireMessage(this, "", false, 5);
			this.FireMessage(this, "", false, 6);
            this.FireMessage(this, "", false, 7);
			this.MdiChild2_SetMenuButtonStatus();			
		}
		/// <summary>
		/// KeyPreview lets the form see keys before its controls. Escape (27) asks the controller
		/// to stop loading; the other listed control characters fall through with no action.
		/// </summary>
		private void MdiChild2_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case (char)(2) :
				case (char)(3) :
				case (char)(22) :
				case (char)(24) :
					break;
				case (char)(27) :
					m_Controller.CancelScanning = true;
					break;
				default :
					break;
			}
		}
		#endregion
        #region Menu
        /// <summary>
        /// Toggles select-all. Each viewer in the panel gets the new state and is removed, then
        /// re-added only if selected, so the list holds no duplicates and ends in panel order. The
        /// status line reports how many of the panel's viewers are selected, with singular wording
        /// when the panel holds exactly one.
        /// </summary>
        private void menuAlleMarkieren_Click(object sender, EventArgs e)
        {
            menuAlleMarkieren.Checked = !menuAlleMarkieren.Checked;
            menuAlleMarkieren.Text = (menuAlleMarkieren.Checked) ? Resourcen.strUnselectAll : Resourcen.strSelectAll;
            int nSelected = 0;
            foreach (ImageViewer iv in m_thumbnailFlowLayoutPanel1.Controls)
            {
                iv.IsSelected = menuAlleMarkieren.Checked;
                m_alImageViewer.Remove(iv);
                if (iv.IsSelected)
                {
                    nSelected++;
                    m_alImageViewer.Add(iv);
                }
            }
            if (m_thumbnailFlowLayoutPanel1.Controls.Count == 1)
            {
                this.FireMessage(this, nSelected.ToString() + " " + Resourcen.strOf + m_thumbnailFlowLayoutPanel1.Controls.Count.ToString() + " " + Resourcen.strImage + " " + Resourcen.strSelected, false, 0);
            }
            else
            {
                this.FireMessage(this, nSelected.ToString() + " " + Resourcen.strOf + m_thumbnailFlowLayoutPanel1.Controls.Count.ToString() + " " + Resourcen.strImages + " " + Resourcen.strSelected, false, 0);
            }
            MdiChild2_SetMenuButtonStatus();
            Invalidate(true);
        }
		/// <summary>
		/// Lets the user pick several files and hands each one to the controller through
		/// dateiLaden, resetting the counters for this batch first.
		/// </summary>
		private void menuBilderOeffnen_Click(object sender, EventArgs e)
		{
			this.FireMessage(this, "", false, -2);
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Multiselect = true;
			fileDialog.InitialDirectory = this.ReadReadPathFromRegistry();
			fileDialog.Filter = Gdip.imgExtensionsOpen;
			// Split on '|', the combined filter alternates description and pattern. The loop
			// collects every pattern into one extra entry matching all listed types: parts ['A',
			// '*.a', 'B', '*.b'] give '*.a;*.b;'.
			string strFilter = fileDialog.Filter + Resourcen.strFileDialogFilterPcx + Resourcen.strFileDialogFilterPdf;
			string[] strFilterParts = strFilter.Split('|');
			string strFilterSpec = "";
			for(int i = 0; i < strFilterParts.Length; i+=2)
			{
				strFilterSpec += strFilterParts[i+1] + ";";
			}
			fileDialog.Filter = fileDialog.Filter + Resourcen.strFileDialogFilterPcx + Resourcen.strFileDialogFilterPdf + Resourcen.strFileDialogFilterImage + strFilterSpec + Resourcen.strFileDialogFilterAll;
			fileDialog.FilterIndex = this.ReadReadFilterIndexFromRegistry();
			strFilterParts = fileDialog.Filter.Split('|');
			// The stored index may point past the list. With 6 parts there are 3 filters, so a
			// stored 5 (5 * 2 > 6) becomes 3, the last filter.
			if(fileDialog.FilterIndex * 2 > strFilterParts.Length)
				fileDialog.FilterIndex = strFilterParts.Length / 2;
			DialogResult dlgResult = fileDialog.ShowDialog();
			if(dlgResult == DialogResult.OK)
			{
				this.FireWaitCursor(true);
				m_nFilesAdd = 0;
				m_nFilesErr = 0;
				// Each chosen file counts as one expected frame at first; multi-page files raise
				// m_nFramesTotal as their pages are found.
				m_nFilesView = fileDialog.FileNames.Length;
				m_nFramesView = 0;
				m_nFramesTotal = m_nFilesView;
				foreach(string strFilename in fileDialog.FileNames)
				{
					dateiLaden(strFilename);
				}
				// FileName is the first selected file, and its folder becomes the next start
				// folder.
				this.SaveReadPathToRegistry(fileDialog.FileName);
				this.SaveReadFilterIndexToRegistry(fileDialog.FilterIndex);
				this.FireWaitCursor(false);
			}
			Invalidate(true);
		}
		/// <summary>
		/// Passes the file to m_Controller.AddFile and returns true whatever the outcome; results
		/// come back through the controller events handled below.
		/// </summary>
		internal bool dateiLaden(string strFilename)
		{
			m_Controller.AddFile(strFilename);
			return true;
		}
		/// <summary>
		/// Counts the folder's files, recursively when the option is set, as the expected total. It
		/// then lets the controller add the folder and stores the path for next time. Unlike
		/// opening files, this sets no wait cursor.
		/// </summary>
		private void menuOrdnerOeffnen_Click(object sender, EventArgs e)
		{
			this.FireMessage(this, "", false, -2);
			FolderBrowserDialog folderDlg = new FolderBrowserDialog();
			folderDlg.ShowNewFolderButton = false;
			folderDlg.SelectedPath = this.ReadFolderPathFromRegistry();
			DialogResult dlgResult = folderDlg.ShowDialog();
			if(dlgResult == DialogResult.OK)
			{
				m_nFilesAdd = 0;
				m_nFilesErr = 0;
				m_nFilesView = this.menuOrdnerOeffnen_Count(folderDlg.SelectedPath);
				m_nFramesView = 0;
				m_nFramesTotal = m_nFilesView;
				m_Controller.AddFolder(folderDlg.SelectedPath);
				this.SaveFolderPathToRegistry(folderDlg.SelectedPath);
			}
		}
		/// <summary>
		/// Counts every file entry regardless of type, adding subfolder counts only when
		/// IncludeSubFolder is on. Four files plus a subfolder with 3 give 7 with the option on and
		/// 4 with it off.
		/// </summary>
		private int menuOrdnerOeffnen_Count(string folderPath)
		{
			string[] fileNames = Directory.GetFiles(folderPath);
			int i = fileNames.Length;
			if(Options.Options.IncludeSubFolder())
			{
				string[] subFolderPaths = Directory.GetDirectories(folderPath);
				foreach(string subFolderPath in subFolderPaths)
				{
					i += menuOrdnerOeffnen_Count(subFolderPath);
				}
			}
			return i;
		}
		/// <summary>
		/// Copies the current bitmap of each MdiChild1 window that has one into this view. The
		/// expected count starts at the number of MDI children and drops for each MdiChild2 window,
		/// this one included, and for each MdiChild1 without a bitmap. This window plus two
		/// MdiChild1 windows, one of them empty, gives 3 - 1 - 1 = 1.
		/// </summary>
		private void menuTransfer_Click(object sender, EventArgs e)
		{
			m_nFilesAdd = 0;
			m_nFilesErr = 0;
			m_nFilesView = 0;
			m_nFramesView = 0;
			m_nFramesTotal = 0;
			Form[] f = this.MdiParent.MdiChildren;
			m_nFilesView = f.Length;
			m_nFramesTotal = m_nFilesView;
			foreach (Form child in f)
			{
				Type t = child.GetType();
				if (t.Name == "MdiChild2")
				{
					m_nFilesView--;
					m_nFramesTotal--;
				}
				else if (t.Name == "MdiChild1")
				{
					if (((MdiChild1)(child)).CurrentBmp == null)
					{
						m_nFilesView--;
						m_nFramesTotal--;
					}
					else
					{
						// ImgFile can be null for an image with no file, and then the window title
						// is used. A name without an extension makes AddImage keep the passed
						// bitmap instead of reading a file.
						string strFilename = null;
						strFilename = ((MdiChild1)(child)).ImgFile;
						if (strFilename == null)
						{
							strFilename = ((MdiChild1)(child)).Text;
						}
						this.AddImage(strFilename, ((MdiChild1)(child)).CurrentBmp);
					}
				}
			}
			// The final status is sent right away, since no controller run is involved and
			// AddImage has already run on this thread.
			this.FireMessageAndProgress();
			this.FireProgress(this, false, 0);
		}

        /// <summary>
        /// Asks for a target file, gathers the selected images in colour and writes a new multipage
        /// TIFF. The status wording is singular or plural according to the number of gathered
        /// images.
        /// </summary>
        private void menuSaveAsMultipageTiff_Click(object sender, EventArgs e)
        {
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = Gdip.imgExtensionsSaveTiff;
			if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Image[] bmp = gatherSelectedImagesForMultipageTiff(false);
                    if (saveMultipageTiffAsColor(bmp, sfd.FileName))
                    {
                        if (bmp.Length == 1)
                        {
							this.FireMessage(this, Resourcen.strSelected1 + " " + Resourcen.strImage + " " + Resourcen.strSaved, false, 0);
                        }
                        else
                        {
							this.FireMessage(this, Resourcen.strSelected2 + " " + Resourcen.strImages + " " + Resourcen.strSaved, false, 0);
                        }
                    }
                }
                catch (Exception ex)
                {
					this.FireMessage(this, ex.Message, true, 0);
                }             

            }
        }

        /// <summary>
        /// Uses an OpenFileDialog, which by default accepts only an existing file, to pick the TIFF
        /// that the selected colour images are appended to.
        /// </summary>
        private void menuAddToMultipageTiff_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Gdip.imgExtensionsSaveTiff;
			if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Image[] bmp = gatherSelectedImagesForMultipageTiff(false);
                    

                    if (saveMultipageTiffToExistingFileColor(bmp, ofd.FileName))
                    {

                        if (bmp.Length == 1)
                        {
							this.FireMessage(this, Resourcen.strSelected1 + " " + Resourcen.strImage + " " + Resourcen.strAdded, false, 0);
                        }
                        else
                        {
							this.FireMessage(this, Resourcen.strSelected2 + " " + Resourcen.strImages + " " + Resourcen.strAdded, false, 0);
                        }
                    }
                }
                catch (Exception ex)
                {
					this.FireMessage(this, ex.Message, true, 0);
                }

            }

        }

        /// <summary>
        /// Same as the colour save, but the images are gathered with conversion to 1-bit and
        /// written as CCITT4-compressed frames.
        /// </summary>
        private void menuSaveAsMultipageTiffBW_Click(object sender, EventArgs e)
        {
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = Gdip.imgExtensionsSaveTiff;
			if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Image[] bmp = gatherSelectedImagesForMultipageTiff(true);

                    if (saveMultipageTiffAsBitonal(bmp, sfd.FileName))
                    {

                        if (bmp.Length == 1)
                        {
							this.FireMessage(this, Resourcen.strSelected1 + " " + Resourcen.strImage + " " + Resourcen.strSaved, false, 0);
                        }
                        else
                        {
							this.FireMessage(this, Resourcen.strSelected2 + " " + Resourcen.strImages + " " + Resourcen.strSaved, false, 0);
                        }
                    }
                }
                catch (Exception ex)
                {
					this.FireMessage(this, ex.Message, true, 0);
                }
            }
        }

        /// <summary>
        /// Appends 1-bit copies of the selected images to an existing TIFF through the bitonal
        /// merge.
        /// </summary>
        private void menuAddToMultipageTiffBW_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = Gdip.imgExtensionsSaveTiff;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Image[] bmp = gatherSelectedImagesForMultipageTiff(true);
					if (saveMultipageTiffToExistingFileBitonal(bmp, ofd.FileName))
					{
						if (bmp.Length == 1)
						{
							this.FireMessage(this, Resourcen.strSelected1 + " " + Resourcen.strImage + " " + Resourcen.strAdded, false, 0);
						}
						else
						{
							this.FireMessage(this, Resourcen.strSelected2 + " " + Resourcen.strImages + " " + Resourcen.strAdded, false, 0);
						}
					}
				}
				catch (Exception ex)
				{
					this.FireMessage(this, ex.Message, true, 0);
				}
			}
        }
        #endregion
        #region Steuerung
		/// <summary>
		/// Reports a missing file. The user may remove it from the recent list, the path is
		/// shortened to 60 characters for the status line, and progress is reset.
		/// </summary>
		private void dateiOeffnenNOkay(string strFilename)
		{
			DialogResult result;
			result = MessageBox.Show(Resourcen.strFile+"\""+strFilename + "\" " + Resourcen.strNotFound + ".\n" + Resourcen.strMostRecentlyUsed, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.Yes)
			{
				FireRemoveFromRecentFileList(strFilename);
			}
			string strFn = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
			this.FireMessage(this, Resourcen.strFile + strFn + " " + Resourcen.strNotFound, true, 0);
			this.FireProgress(this, false, 0);
		}
		/// <summary>
		/// Same as dateiOeffnenNOkay, for a file that exists but could not be opened.
		/// </summary>
		private void dateiOeffnenNOkayIOError(string strFilename)
		{
			DialogResult result;
			result = MessageBox.Show(Resourcen.strFile+"\""+strFilename + "\" " + Resourcen.strNotOpened + ".\n" + Resourcen.strMostRecentlyUsed, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.Yes)
			{
				FireRemoveFromRecentFileList(strFilename);
			}
			string strFn = MruMenu.MruStripMenu.ShortenPathname(strFilename, 60);
			this.FireMessage(this, Resourcen.strFile + strFn + " " + Resourcen.strNotOpened, true, 0);
			this.FireProgress(this, false, 0);
		}
		#endregion
        #region Attribute
		/// <summary>
		/// Name set by MdiChild2_New; each print action copies it into the print document name
		/// first.
		/// </summary>
		private string ThumbName
		{
			get
			{
				return m_strThumbName;
			}
			set
			{
				m_strThumbName = value;
			}
		}
		private string m_strThumbName;

		/// <summary>
		/// Registry subkey path under HKEY_CURRENT_USER, taken from the parent, that every stored
		/// setting in this class uses.
		/// </summary>
		internal string getRegistryKey
		{
			get
			{
				return((MdiParent)this.MdiParent).getRegistryKey;
			}
		}
		private const string m_cstrReadFilterIndex = "ReadFilterIndex";
		private const string m_cstrReadPath = "ReadPath";
		private const string m_cstrFolderPath = "FolderPath";
		/// <summary>
		/// Returns the stored open-files folder, or the cached m_strReadPath when the key or the
		/// value is missing.
		/// </summary>
		private string ReadReadPathFromRegistry()
		{
			string strFilename = m_strReadPath;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
			if (key != null)
			{
				strFilename = (string)key.GetValue(m_cstrReadPath, strFilename);
				key.Close();
			}
			return strFilename;
		}
		/// <summary>
		/// Keeps the folder part of strFilename both in memory and under the key, creating the key
		/// if it is absent.
		/// </summary>
		private void SaveReadPathToRegistry(string strFilename)
		{
			m_strReadPath = Path.GetDirectoryName(strFilename);
			RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
			key.SetValue(m_cstrReadPath, m_strReadPath, RegistryValueKind.String);
			key.Close();
		}
		/// <summary>
		/// Returns the stored folder-browse path, or the cached m_strFolderPath when nothing is
		/// stored.
		/// </summary>
		private string ReadFolderPathFromRegistry()
		{
			string strFoldername = m_strFolderPath;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
			if (key != null)
			{
				strFoldername = (string)key.GetValue(m_cstrFolderPath, strFoldername);
				key.Close();
			}
			return strFoldername;
		}
		/// <summary>
		/// Keeps the chosen folder in memory and under the key.
		/// </summary>
		private void SaveFolderPathToRegistry(string strFoldername)
		{
			m_strFolderPath = strFoldername;
			RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
			key.SetValue(m_cstrFolderPath, m_strFolderPath, RegistryValueKind.String);
			key.Close();
		}
		/// <summary>
		/// The getter reads the registry again; the setter writes only when the value differs from
		/// the cached index.
		/// </summary>
		internal int ReadFilterIndex
		{
			get
			{
				return ReadReadFilterIndexFromRegistry();
			}
			set
			{
				if (m_nReadFilterIndex != value)
				{
					m_nReadFilterIndex = value;
					SaveReadFilterIndexToRegistry(value);
				}
			}
		}
		/// <summary>
		/// Reads the DWORD value ReadFilterIndex, which defaults to 1. When the key is missing, the
		/// cached index is returned unchanged.
		/// </summary>
		private int ReadReadFilterIndexFromRegistry()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
			if (key != null)
			{
				m_nReadFilterIndex = (int)key.GetValue(m_cstrReadFilterIndex, 1);
				key.Close();
			}
			return m_nReadFilterIndex;
		}
		private void SaveReadFilterIndexToRegistry(int nFilterIndex)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
			key.SetValue(m_cstrReadFilterIndex, nFilterIndex);
			key.Close();
		}
		#region Printing
		#region Prop
		/// <summary>
		/// Reads and writes the print document's printer directly; the Registry properties below
		/// mirror these values.
		/// </summary>
		private string PrinterName
		{
			get
			{
				return printDocument1.PrinterSettings.PrinterName;
			}
			set
			{
				printDocument1.PrinterSettings.PrinterName = value;
			}
		}
		private const string m_cstrPrinterName = "PrinterName";
		/// <summary>
		/// Stored printer name, or an empty string when nothing is stored; MdiChild2_Initialize
		/// treats an empty string as no saved settings.
		/// </summary>
		private string RegistryPrinterName
		{
			get
			{
				string strPrinterName = "";
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					strPrinterName = (string)key.GetValue(m_cstrPrinterName, strPrinterName);
					key.Close();
				}
				return strPrinterName;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPrinterName, value, RegistryValueKind.String);
				key.Close();
			}
		}
		/// <summary>
		/// Set-only, and the assigned value is not read. Both tooltips are built from the menu text
		/// and the current PrinterName: text "Print" and printer "P1" give "Print (P1)".
		/// </summary>
		private string PrinterNameInToolTipText
		{
			set
			{
				menuPrintDirect.ToolTipText = string.Format(menuPrintDirect.Text + " ({0})", PrinterName);
				tsbtnPrintDirect.ToolTipText = string.Format(menuPrintDirect.Text + " ({0})", PrinterName);
			}
		}
		/// <summary>
		/// True means landscape on the print document's default page settings.
		/// </summary>
		private bool PaperOrientation
		{
			get
			{
				return printDocument1.DefaultPageSettings.Landscape;
			}
			set
			{
				printDocument1.DefaultPageSettings.Landscape = value;
			}
		}
		private const string m_cstrPaperName = "PaperName";
		private const string m_cstrPaperOrientation = "PaperOrientation";
		/// <summary>
		/// Stored as a DWORD with true written as 1. Any nonzero value read back means landscape,
		/// and a missing value means portrait.
		/// </summary>
		private bool RegistryPaperOrientation
		{
			get
			{
				int nPaperOrientation = 0;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPaperOrientation = (int)key.GetValue(m_cstrPaperOrientation, nPaperOrientation);
					key.Close();
				}
				if (nPaperOrientation != 0)
					return true;
				return false;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPaperOrientation, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		/// <summary>
		/// Margins are in hundredths of an inch, as the Margins class keeps them, and are stored
		/// without conversion.
		/// </summary>
		private int PrinterMarginLeft
		{
			get
			{
				return printDocument1.DefaultPageSettings.Margins.Left;
			}
			set
			{
				printDocument1.DefaultPageSettings.Margins.Left = value;
			}
		}
		private const string m_cstrPrinterMarginLeft = "PrinterMarginLeft";
		/// <summary>
		/// Stored left margin, 0 when absent; the top, right and bottom pairs below follow the same
		/// pattern.
		/// </summary>
		private int RegistryPrinterMarginLeft
		{
			get
			{
				int nPrinterMarginLeft = 0;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPrinterMarginLeft = (int)key.GetValue(m_cstrPrinterMarginLeft, nPrinterMarginLeft);
					key.Close();
				}
				return nPrinterMarginLeft;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPrinterMarginLeft, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		private int PrinterMarginTop
		{
			get
			{
				return printDocument1.DefaultPageSettings.Margins.Top;
			}
			set
			{
				printDocument1.DefaultPageSettings.Margins.Top = value;
			}
		}
		private const string m_cstrPrinterMarginTop = "PrinterMarginTop";
		private int RegistryPrinterMarginTop
		{
			get
			{
				int nPrinterMarginTop = 0;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPrinterMarginTop = (int)key.GetValue(m_cstrPrinterMarginTop, nPrinterMarginTop);
					key.Close();
				}
				return nPrinterMarginTop;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPrinterMarginTop, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		private int PrinterMarginRight
		{
			get
			{
				return printDocument1.DefaultPageSettings.Margins.Right;
			}
			set
			{
				printDocument1.DefaultPageSettings.Margins.Right = value;
			}
		}
		private const string m_cstrPrinterMarginRight = "PrinterMarginRight";
		private int RegistryPrinterMarginRight
		{
			get
			{
				int nPrinterMarginRight = 0;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPrinterMarginRight = (int)key.GetValue(m_cstrPrinterMarginRight, nPrinterMarginRight);
					key.Close();
				}
				return nPrinterMarginRight;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPrinterMarginRight, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		private int PrinterMarginBottom
		{
			get
			{
				return printDocument1.DefaultPageSettings.Margins.Bottom;
			}
			set
			{
				printDocument1.DefaultPageSettings.Margins.Bottom = value;
			}
		}
		private const string m_cstrPrinterMarginBottom = "PrinterMarginBottom";
		private int RegistryPrinterMarginBottom
		{
			get
			{
				int nPrinterMarginBottom = 0;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPrinterMarginBottom = (int)key.GetValue(m_cstrPrinterMarginBottom, nPrinterMarginBottom);
					key.Close();
				}
				return nPrinterMarginBottom;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPrinterMarginBottom, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		/// <summary>
		/// Left edge of the preview dialog. Together with top, width and height it is stored after
		/// each preview and restored before the next one.
		/// </summary>
		private int PreviewPositionLeft
		{
			get
			{
				return printPreviewDialog1.Left;
			}
			set
			{
				printPreviewDialog1.Left = value;
			}
		}
		private const string m_cstrPreviewPositionLeft = "PreviewPositionLeft";
		private int RegistryPreviewPositionLeft
		{
			get
			{
				int nPreviewPositionLeft = 0;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPreviewPositionLeft = (int)key.GetValue(m_cstrPreviewPositionLeft, nPreviewPositionLeft);
					key.Close();
				}
				return nPreviewPositionLeft;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPreviewPositionLeft, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		private int PreviewPositionTop
		{
			get
			{
				return printPreviewDialog1.Top;
			}
			set
			{
				printPreviewDialog1.Top = value;
			}
		}
		private const string m_cstrPreviewPositionTop = "PreviewPositionTop";
		private int RegistryPreviewPositionTop
		{
			get
			{
				int nPreviewPositionTop = 0;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPreviewPositionTop = (int)key.GetValue(m_cstrPreviewPositionTop, nPreviewPositionTop);
					key.Close();
				}
				return nPreviewPositionTop;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPreviewPositionTop, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		private int PreviewPositionWidth
		{
			get
			{
				return printPreviewDialog1.Width;
			}
			set
			{
				printPreviewDialog1.Width = value;
			}
		}
		private const string m_cstrPreviewPositionWidth = "PreviewPositionWidth";
		private int RegistryPreviewPositionWidth
		{
			get
			{
				int nPreviewPositionWidth = PreviewPositionWidth;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPreviewPositionWidth = (int)key.GetValue(m_cstrPreviewPositionWidth, nPreviewPositionWidth);
					key.Close();
				}
				return nPreviewPositionWidth;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPreviewPositionWidth, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		private int PreviewPositionHeight
		{
			get
			{
				return printPreviewDialog1.Height;
			}
			set
			{
				printPreviewDialog1.Height = value;
			}
		}
		private const string m_cstrPreviewPositionHeight = "PreviewPositionHeight";
		private int RegistryPreviewPositionHeight
		{
			get
			{
				int nPreviewPositionHeight = PreviewPositionHeight;
				RegistryKey key = Registry.CurrentUser.OpenSubKey(this.getRegistryKey);
				if (null != key)
				{
					nPreviewPositionHeight = (int)key.GetValue(m_cstrPreviewPositionHeight, nPreviewPositionHeight);
					key.Close();
				}
				return nPreviewPositionHeight;
			}
			set
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(this.getRegistryKey);
				key.SetValue(m_cstrPreviewPositionHeight, value, RegistryValueKind.DWord);
				key.Close();
			}
		}
		#endregion
		#region Operations
		/// <summary>
		/// Shows page setup. On OK, the chosen printer, orientation and margins are stored and the
		/// direct-print tooltip is updated.
		/// </summary>
		private void menuPrintSetup_Click(object sender, EventArgs e)
		{
			printDocument1.DocumentName = ThumbName;
			if (pageSetupDialog1.ShowDialog() == DialogResult.OK)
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
		/// Restores the preview window's last bounds, shows it modally, then stores the bounds it
		/// had when closed.
		/// </summary>
		private void menuPrintPreview_Click(object sender, EventArgs e)
		{
			printDocument1.DocumentName = ThumbName;
			// With nothing stored yet, the position is 0 and the size the dialog's own.
			PreviewPositionLeft = RegistryPreviewPositionLeft;
			PreviewPositionTop = RegistryPreviewPositionTop;
			PreviewPositionWidth = RegistryPreviewPositionWidth;
			PreviewPositionHeight = RegistryPreviewPositionHeight;
			// Only the location is applied to the dialog. BoundsSpecified.Location ignores the
			// width and height passed.
			printPreviewDialog1.SetBounds(PreviewPositionLeft, PreviewPositionTop, PreviewPositionWidth, PreviewPositionHeight, BoundsSpecified.Location);
			printPreviewDialog1.ShowDialog();
			RegistryPreviewPositionLeft = PreviewPositionLeft;
			RegistryPreviewPositionTop = PreviewPositionTop;
			RegistryPreviewPositionWidth = PreviewPositionWidth;
			RegistryPreviewPositionHeight = PreviewPositionHeight;
		}
		/// <summary>
		/// Lets the user choose printer, pages, selection or print-to-file;
		/// printDocument1_BeginPrint picks up the choice from PrinterSettings.PrintRange.
		/// </summary>
		private void menuPrint_Click(object sender, EventArgs e)
		{
			printDocument1.DocumentName = ThumbName;
			printDialog1.AllowPrintToFile = true;
			printDialog1.AllowSelection = true;
			printDialog1.AllowSomePages = true;
			if (printDialog1.ShowDialog() == DialogResult.OK)
			{
				// A printing error is reported. The chosen printer and page settings are stored
				// whether or not printing succeeded.
				try
				{
					printDocument1.Print();
				}
				catch (Exception ex)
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
		/// Prints with the current settings and no dialog, on the printer named in the direct-print
		/// tooltip.
		/// </summary>
		private void menuPrintDirect_Click(object sender, EventArgs e)
		{
			printDocument1.DocumentName = ThumbName;
			try
			{
				printDocument1.Print();
			}
			catch (Exception ex)
			{
				FireMessage(this, ex.Message, true, 0);
			}
		}
		#endregion

		#region Prints
		/// <summary>
		/// Lays out one printed page of thumbnails in a grid sized from the first thumbnail. With no
		/// thumbnail the page stays empty. State between pages
		/// lives in m_nPageNo, m_nControl and m_bPrintFooter, which BeginPrint resets.
		/// </summary>
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// The first thumbnail sets the cell size of the grid, while the later loop reads each
			// viewer's own size for placement.
			int nControlCount = this.m_thumbnailFlowLayoutPanel1.Controls.Count;
			m_nPageNo++;
			m_bPrintFooter = false;
			// An empty panel ends the job after this page: HasMorePages keeps its default of false
			// and no footer is drawn.
			if (nControlCount == 0) return;
			ImageViewer iv = (ImageViewer)this.m_thumbnailFlowLayoutPanel1.Controls[0];
			int nWidthImage = iv.DisplayRectangle.Width;
			int nHeightImage = iv.DisplayRectangle.Height;
			// Computes how many columns and rows fit the margins, and splits the leftover space
			// into gaps between them. A width of 650 with 192-unit thumbnails gives 3 columns, 650
			// - 576 = 74 left over, and 37 between columns. A single column or row gets no gap.
			int nColCount = e.MarginBounds.Width / nWidthImage;
			int nRowCount = e.MarginBounds.Height / nHeightImage;
			int nWidthReserve = e.MarginBounds.Width - (nWidthImage * nColCount);
			int nHeightReserve = e.MarginBounds.Height - (nHeightImage * nRowCount);
			int nWidthSpace = (nColCount != 1) ? nWidthReserve / (nColCount - 1) : 0;
			int nHeightSpace = (nRowCount != 1) ? nHeightReserve / (nRowCount - 1) : 0;
			int x = e.MarginBounds.Left;
			int y = e.MarginBounds.Top;
			// Outside Selection mode, the start index follows from the page number: with 3 columns
			// and 4 rows, page 3 starts at control 24. In Selection mode m_nControl carries over
			// from the previous page, since unselected controls take no cells.
			if (m_nPrintRange != PrintRange.Selection)
			{
				m_nControl = nColCount * nRowCount * (m_nPageNo - 1);
			}
			int i;
			for (i = m_nControl; i < m_thumbnailFlowLayoutPanel1.Controls.Count; i++)
			{
				iv = (ImageViewer)this.m_thumbnailFlowLayoutPanel1.Controls[i];
				nWidthImage = iv.DisplayRectangle.Width;
				nHeightImage = iv.DisplayRectangle.Height;
				if (m_nPrintRange != PrintRange.Selection || iv.IsSelected)
				{
					// Wraps to the next row when the thumbnail would cross the right margin.
					if (x + nWidthImage > e.MarginBounds.Right)
					{
						x = e.MarginBounds.Left;
						y += nHeightImage + nHeightSpace;
					}
					// The page is full, and m_nControl records where the next page resumes.
					if (y + nHeightImage > e.MarginBounds.Bottom)
					{
						x = e.MarginBounds.Left;
						y = e.MarginBounds.Top;
						m_nControl = i;
						// A page inside the requested range gets its footer and ends here. A page
						// before the range is skipped by counting it and retrying the same control
						// at the top of a fresh page, without drawing anything.
						if (m_nPageNo >= m_nPageFrom && m_nPageNo <= m_nPageTo)
						{
							_PrintDocument1_PrintFooter(sender, e);
							break;
						}
						else
						{
							m_nPageNo++;
							i--;
						}
					}
					else
					{
						// Only pages inside the range are drawn, but positions still advance on
						// skipped pages, so the layout matches what would have been printed.
						if (m_nPageNo >= m_nPageFrom && m_nPageNo <= m_nPageTo)
						{
							e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
							e.Graphics.DrawImage(iv.Image, x, y, nWidthImage, nHeightImage);
							System.Drawing.Pen pen = new Pen(Color.LightGray, 1);
							e.Graphics.DrawRectangle(pen, x, y, nWidthImage, nHeightImage);
							// The caption is the file name, with ":page" appended for multi-page
							// sources, for example "scan.tif:2"; it stays null when the viewer has
							// no location.
							string imagename = null;
							if (iv.ImageLocation != null)
							{
								string pageno = "";
								string filename = iv.ExtractFileName(iv.ImageLocation, out pageno);
								imagename = Path.GetFileName(filename);
								if (pageno != "")
								{
									imagename += ":" + pageno;
								}
							}
							System.Drawing.Brush brush = new SolidBrush(Color.Black);
							SizeF sTitle = e.Graphics.MeasureString(imagename, this.Font, nWidthImage);
							// The caption box starts 25 units above the bottom of the cell plus
							// its row gap. Shifting X right by half the spare width, and shrinking
							// the width by the same amount, centres the measured text: a 192-wide
							// cell and 100-wide text move X by 46.
							RectangleF rectangle = new RectangleF(x, y + nHeightImage + nHeightSpace - 25, nWidthImage, nHeightImage);
							float nWidthDifference = rectangle.Width - sTitle.Width;
							rectangle.X += (nWidthDifference / 2);
							rectangle.Width -= (nWidthDifference / 2);
							e.Graphics.DrawString(imagename, this.Font, brush, rectangle);
						}
						x += nWidthImage + nWidthSpace;
					}
				}
			}
			// More pages follow only while the page number is below the range end and controls
			// remain; when the loop runs to the end of the controls, everything has been laid out.
			if ((m_nPageNo < m_nPageTo) && i < m_thumbnailFlowLayoutPanel1.Controls.Count)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
			// A page that the full-page branch did not end still gets its footer here.
			if (!m_bPrintFooter)
			{
				_PrintDocument1_PrintFooter(sender, e);
			}
		}
		/// <summary>
		/// Requested page range, set in BeginPrint. Pages are numbered from 1, because m_nPageNo
		/// starts at 0 and is incremented at the top of each PrintPage.
		/// </summary>
		int m_nPageFrom;
		int m_nPageTo;
		/// <summary>
		/// Print state carried across PrintPage calls: current page number, index of the next
		/// control to place, and whether the current page's footer is drawn.
		/// </summary>
		private int m_nPageNo;
		private int m_nControl;
		private bool m_bPrintFooter;
		/// <summary>
		/// Draws the footer one text line below the bottom margin, with the print date left-aligned
		/// and the page label right-aligned within the margin width. Sets m_bPrintFooter so that
		/// PrintPage does not draw it a second time.
		/// </summary>
		private void _PrintDocument1_PrintFooter(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			StringFormat sf = StringFormat.GenericTypographic;
			sf.FormatFlags = StringFormatFlags.DisplayFormatControl;
			SizeF sLine = e.Graphics.MeasureString(" ", this.Font);
			RectangleF rLines = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Bottom + sLine.Height, e.MarginBounds.Width, e.MarginBounds.Height);
			sf.Alignment = StringAlignment.Near;
			e.Graphics.DrawString(m_strPrintDate, this.Font, Brushes.Black, rLines, sf);
			sf.Alignment = StringAlignment.Far;
			string strPageNo = Resourcen.strPageNo + " " + m_nPageNo.ToString();
			e.Graphics.DrawString(strPageNo, this.Font, Brushes.Black, rLines, sf);
			m_bPrintFooter = true;
		}
		/// <summary>
		/// Resets the page and control counters and stamps the print date before the first page.
		/// All pages and Selection take the printer settings' MinimumPage and MaximumPage as the
		/// range, and Some pages takes the user's From and To. Any other PrintRange value leaves
		/// the previous range and mode in place.
		/// </summary>
		private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			m_nPageNo = 0;
			m_nControl = 0;
			m_strPrintDate = System.DateTime.Now.ToString();
			switch (printDocument1.PrinterSettings.PrintRange)
			{
				case PrintRange.AllPages:
					m_nPageFrom = printDocument1.PrinterSettings.MinimumPage;
					m_nPageTo = printDocument1.PrinterSettings.MaximumPage;
					m_nPrintRange = printDocument1.PrinterSettings.PrintRange;
					break;
				case PrintRange.SomePages:
					m_nPageFrom = printDocument1.PrinterSettings.FromPage;
					m_nPageTo = printDocument1.PrinterSettings.ToPage;
					m_nPrintRange = printDocument1.PrinterSettings.PrintRange;
					break;
				case PrintRange.Selection:
					m_nPageFrom = printDocument1.PrinterSettings.MinimumPage;
					m_nPageTo = printDocument1.PrinterSettings.MaximumPage;
					m_nPrintRange = printDocument1.PrinterSettings.PrintRange;
					break;
				default :
					break;
			}
		}
        /// <summary>
        /// Print mode read by PrintPage; in Selection mode only selected viewers are printed.
        /// </summary>
        private System.Drawing.Printing.PrintRange m_nPrintRange = PrintRange.AllPages;
		#endregion

		#endregion
		#endregion
		/// <summary>
		/// Raised with the new ImageSize when the track bar moves; each thumbnail added in this
		/// class subscribes its ImageSizeChanged.
		/// </summary>
		public event ThumbnailImageEventHandler OnImageSizeChanged;
		#region Controller
		private void m_Controller_OnStart(object sender, ThumbnailControllerEventArgs e)
		{
		}
		/// <summary>
		/// Loads the file named in the event with no in-memory bitmap, so its extension decides the
		/// loader.
		/// </summary>
		private void m_Controller_OnAdd(object sender, ThumbnailControllerEventArgs e)
		{
			AddImage(e.ImageFilename, null);
			this.Invalidate();
		}
		/// <summary>
		/// May be raised on another thread, so it re-invokes itself on the UI thread before reading
		/// the counters. The final status is sent only once added plus failed files equal the
		/// expected count: with 10 expected, 8 added and 1 failed, it keeps waiting.
		/// </summary>
		private void m_Controller_OnEnd(object sender, ThumbnailControllerEventArgs e)
		{
			if (this.InvokeRequired)
			{
				ThumbnailController.ThumbnailControllerEventHandler d = new ThumbnailController.ThumbnailControllerEventHandler(m_Controller_OnEnd);
				this.Invoke(d, new object[] { sender, e });
				return;
			}
			if (m_nFilesAdd + m_nFilesErr == m_nFilesView)
			{
				this.FireMessageAndProgress();
				this.FireProgress(this, false, 0);
			}
		}
		/// <summary>
		/// Counts a failure reported by the controller; the next status message includes it.
		/// </summary>
		private void m_Controller_OnFail(object sender, ThumbnailControllerEventArgs e)
		{
			m_nFilesErr++;
		}
		/// <summary>
		/// Signature for re-entering AddImage on the UI thread; an imageBitmap is passed only for
		/// transferred images.
		/// </summary>
		private delegate void DelegateAddImage(string imageFilename,System.Drawing.Image imageBitmap);
		private DelegateAddImage m_AddImageDelegate = null;
		/// <summary>
		/// Adds the thumbnails for one source. PCX and PDF go to their own loaders, a name without
		/// an extension uses imageBitmap, and anything else is read from file. A non-TIFF gives one
		/// viewer and a TIFF gives one viewer per page, and each thumbnail advances the frame count
		/// through ScrollFlowLayoutPanel.
		/// </summary>
		private void AddImage(string imageFilename, System.Drawing.Image imageBitmap)
		{
			if (this.InvokeRequired)
			{
				// Invoke blocks the calling thread until the UI thread has finished adding the
				// thumbnails.
				this.Invoke(m_AddImageDelegate, new object[] { imageFilename, imageBitmap });
				return;
			}
			string ext = Path.GetExtension(imageFilename).ToLower();
			ImageViewer imageViewer = null;
			try
			{
				Image img = null;
				if (ext == ".pcx")
				{
					AddImagePcx(imageFilename, ImageSize);
				}
				else if (ext == ".pdf")
				{
					AddImagePdf(imageFilename, ImageSize);
				}
				else
				{
					if (ext == "")
					{
						img = imageBitmap;
					}
					else
					{
						img = Image.FromFile(imageFilename);
					}
					// RawFormat identifies a TIFF by its content, whatever the file's extension.
					if (img.RawFormat.Guid != ImageFormat.Tiff.Guid)
					{
						imageViewer = new ImageViewer();
						imageViewer.Dock = System.Windows.Forms.DockStyle.Bottom;
						imageViewer.Width = ImageSize;
						imageViewer.Height = ImageSize;
						imageViewer.IsThumbnail = true;
						// A transferred bitmap is kept as ImageOriginal so that saving can reuse
						// it; only file-backed thumbnails get the double-click handler that opens
						// the image dialog.
						if (ext == "")
						{
							imageViewer.LoadImage(imageFilename, 256, 256, img);
							imageViewer.ImageOriginal = img;
						}
						else
						{
							imageViewer.LoadImage(imageFilename, 256, 256);
							imageViewer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.imageViewer_MouseDoubleClick);
						}
						imageViewer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.imageViewer_MouseClick);
						OnImageSizeChanged += new ThumbnailImageEventHandler(imageViewer.ImageSizeChanged);
						m_thumbnailFlowLayoutPanel1.Controls.Add(imageViewer);
						this.ScrollFlowLayoutPanel(ref m_nPrevHeight);
					}
					else
					{
						int nPageCount = img.GetFrameCount(FrameDimension.Page);
						// The file already counts as one expected frame, so only the extra pages
						// are added: a 4-page TIFF raises the total by 3.
						m_nFramesTotal += nPageCount - 1;
						for (int i = 0; i < nPageCount; i++)
						{
							imageViewer = new ImageViewer();
							imageViewer.Dock = System.Windows.Forms.DockStyle.Bottom;
							imageViewer.Width = ImageSize;
							imageViewer.Height = ImageSize;
							imageViewer.IsThumbnail = true;
							imageViewer.LoadImage(imageFilename, 256, 256, i);
							imageViewer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.imageViewer_MouseClick);
							imageViewer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.imageViewer_MouseDoubleClick);
							OnImageSizeChanged += new ThumbnailImageEventHandler(imageViewer.ImageSizeChanged);
							m_thumbnailFlowLayoutPanel1.Controls.Add(imageViewer);
							this.ScrollFlowLayoutPanel(ref m_nPrevHeight);
							this.FireMessageAndProgress();
						}
					}
					// The viewers load their own copies, so the file's image is released here. An
					// in-memory bitmap stays, as the viewer's ImageOriginal.
					if (ext != "")
						img.Dispose();
				}
				// Counted once per file after all its pages, unlike m_nFramesView, which counts
				// each thumbnail.
				m_nFilesAdd++;
				this.FireMessageAndProgress();
			}
			catch (OutOfMemoryException)
			{
				try
				{
					if (imageViewer != null)
					{
						imageViewer.Dispose();
					}
					imageViewer = new ImageViewer();
					imageViewer.Dock = System.Windows.Forms.DockStyle.Bottom;
					imageViewer.Width = ImageSize;
					imageViewer.Height = ImageSize;
					imageViewer.IsThumbnail = true;
					imageViewer.LoadImage(imageFilename, 256, 256, imageList0.Images[12]);
					OnImageSizeChanged += new ThumbnailImageEventHandler(imageViewer.ImageSizeChanged);
					m_thumbnailFlowLayoutPanel1.Controls.Add(imageViewer);
					this.ScrollFlowLayoutPanel(ref m_nPrevHeight);
					m_nFilesErr++;
				}
				catch
				{
					throw;
				}
			}
			catch (Exception e)
			{
				m_nFilesErr++;
				this.FireMessage(this, e.Message, true, -1);
			}
		}

		/// <summary>
		/// Toggles the clicked thumbnail's selection and keeps m_alImageViewer in step. Clicks
		/// alternate between opening and closing a range. The first click records the anchor, and a
		/// second click with Shift records the end, after which each viewer strictly between them
		/// takes the clicked viewer's new state. A second click without Shift leaves the end at -1,
		/// so the range loop stops at once.
		/// </summary>
		internal void imageViewer_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clear out old Active
			if (m_ActiveImageViewer != null) m_ActiveImageViewer.IsActive = false;

			// Get new Active
			m_ActiveImageViewer = (ImageViewer)sender;

			m_ActiveImageViewer.IsActive = false;
			if (m_ActiveImageViewer.IsSelected)
			{
				m_ActiveImageViewer.IsSelected = false;
				m_alImageViewer.Remove(m_ActiveImageViewer);
			}
			else
			{
				m_ActiveImageViewer.IsSelected = true;
				m_alImageViewer.Add(m_ActiveImageViewer);
			}
			if (!m_bSelected)
			{
				m_nSelectedFirstIndex = m_thumbnailFlowLayoutPanel1.Controls.GetChildIndex(m_ActiveImageViewer);
			}
			if (ModifierKeys == Keys.Shift && m_bSelected)
			{
				m_nSelectedLastIndex = m_thumbnailFlowLayoutPanel1.Controls.GetChildIndex(m_ActiveImageViewer);
			}
			if (m_bSelected && m_nSelectedLastIndex != -1 && m_nSelectedLastIndex < m_nSelectedFirstIndex)
			{
				int nSelectedIndex = 0;
				nSelectedIndex = m_nSelectedFirstIndex;
				m_nSelectedFirstIndex = m_nSelectedLastIndex;
				m_nSelectedLastIndex = nSelectedIndex;
			}
			foreach (ImageViewer imageViewer in m_thumbnailFlowLayoutPanel1.Controls)
			{
				int nImageIndex = m_thumbnailFlowLayoutPanel1.Controls.GetChildIndex(imageViewer);
				// Stops at the end index. Enumeration follows child index order, so later viewers
				// need no check.
				if(nImageIndex >= m_nSelectedLastIndex) break;
				if(nImageIndex > m_nSelectedFirstIndex && nImageIndex > m_nSelectedFirstIndex && nImageIndex < m_nSelectedLastIndex)
				{
					imageViewer.IsSelected = m_ActiveImageViewer.IsSelected;
					if (imageViewer.IsSelected)
					{
						m_alImageViewer.Remove(imageViewer);
						m_alImageViewer.Add(imageViewer);
					}
					else
					{
						m_alImageViewer.Remove(imageViewer);
					}
				}
			}
			if (m_alImageViewer.Count == 1)
			{
				this.FireMessage(this, m_alImageViewer.Count.ToString() + " " + Resourcen.strImage + " " + Resourcen.strSelected, false, 0);
			}
			else
			{
				this.FireMessage(this, m_alImageViewer.Count.ToString() + " " + Resourcen.strImages + " " + Resourcen.strSelected, false, 0);
			}
			// Flips the range state; after a range has ended, both indices return to -1.
			m_bSelected = !m_bSelected;
			if (!m_bSelected)
			{
				m_nSelectedFirstIndex = m_nSelectedLastIndex = -1;
			}
			MdiChild2_SetMenuButtonStatus();
		}
		/// <summary>
		/// Clears the whole selection and the status text, marks the double-clicked viewer active,
		/// and shows its source in the single shared ImageDialog. The dialog is created again if it
		/// was closed and disposed.
		/// </summary>
		private void imageViewer_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			foreach (ImageViewer imageViewer in m_alImageViewer)
			{
				imageViewer.IsActive = false;
				imageViewer.IsSelected = false;
			}
			m_alImageViewer.Clear();
			this.FireMessage(this, "", false, 0);

			// Clear out old Active
			if (m_ActiveImageViewer != null)
			{
				m_ActiveImageViewer.IsActive = false;
				m_ActiveImageViewer.IsSelected = false;
			}

			// Get new Active
			m_ActiveImageViewer = (ImageViewer)sender;

			// Make new Active
			m_ActiveImageViewer.IsActive = true;
			m_ActiveImageViewer.IsSelected = false;
			if (m_ImageDialog .IsDisposed)
			{
				m_ImageDialog = new ImageDialog();
			}
			if (!m_ImageDialog.Visible)
			{
				m_ImageDialog.Show();
			}
			if (!m_ImageDialog.Focused)
			{
				m_ImageDialog.Focus();
			}
			m_ImageDialog.SetImage(m_ActiveImageViewer.ImageLocation);
		}
		// Zur Sortierung für bestimmte Verarbeitungen von ImageViewer
		public class SorterClass : System.Collections.IComparer
		{
			private ThumbnailFlowLayoutPanel m_thumbnailFlowLayoutPanel;
			public SorterClass(ThumbnailFlowLayoutPanel thumbnailFlowLayoutPanel)
			{
				this.m_thumbnailFlowLayoutPanel = thumbnailFlowLayoutPanel;
			}
			/// <summary>
			/// Orders viewers by their child index in the panel, so sorting a list of them gives
			/// on-screen order. A viewer that is no longer in the panel makes GetChildIndex throw,
			/// and gatherSelectedImagesForMultipageTiff reports this and continues unsorted.
			/// </summary>
			int System.Collections.IComparer.Compare(object x, object y)
			{
				ImageViewer imgX = (ImageViewer)x;
				ImageViewer imgY = (ImageViewer)y;
				int xIndex = m_thumbnailFlowLayoutPanel.Controls.GetChildIndex(imgX);
				int yIndex = m_thumbnailFlowLayoutPanel.Controls.GetChildIndex(imgY);
				if (xIndex > yIndex) return 1;
				if (xIndex < yIndex) return -1;
				return 0;
			}
		}

		/// <summary>
		/// Thumbnail edge in pixels, 64 per track bar step: steps 1 to 10 give 64 to 640, and step
		/// 3 gives 192. The value is 64 before the track bar exists.
		/// </summary>
		private int ImageSize
		{
			get
			{
				if (tstb == null)
					return 64;
				if (tstb.TrackBarControl == null)
					return 64;
				return 64 * tstb.TrackBarControl.Value;
			}
		}
		/// <summary>
		/// Decodes the PCX through cCommon, creates its thumbnail, and disposes the decoded bitmap
		/// once the viewer has loaded it. No double-click handler is attached.
		/// </summary>
		private void AddImagePcx(string strFilename, int nSize)
		{
			Bitmap bmp = cCommon.dateiLadenPcx(strFilename);
			ImageViewer imageViewer = new ImageViewer();
			imageViewer.Dock = System.Windows.Forms.DockStyle.Bottom;
			imageViewer.Width = nSize;
			imageViewer.Height = nSize;
			imageViewer.IsThumbnail = true;
			imageViewer.LoadImage(strFilename, 256, 256, bmp);
			imageViewer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.imageViewer_MouseClick);
			bmp.Dispose();
			OnImageSizeChanged += new ThumbnailImageEventHandler(imageViewer.ImageSizeChanged);
			m_thumbnailFlowLayoutPanel1.Controls.Add(imageViewer);
			this.ScrollFlowLayoutPanel(ref m_nPrevHeight);
		}
		/// <summary>
		/// Asks cCommon for the page count, then adds one thumbnail per page, raising the expected
		/// frame total by the page count minus one, as the TIFF path does.
		/// </summary>
		private void AddImagePdf(string strFilename, int nSize)
		{
			int nPageCount = 0;
			cCommon.dateiLadenPdf(strFilename, out nPageCount, 0);
			m_nFramesTotal += nPageCount - 1;
			for (int nPage = 0; nPage < nPageCount; nPage++)
			{
				AddImagePdfPage(strFilename, nPage, nSize);
				this.FireMessageAndProgress();
			}
		}
		/// <summary>
		/// Adds one PDF page and gives the viewer a 1-based page number. This matches what
		/// ExtractFileName returns later and what gatherSelectedImagesForMultipageTiff turns back
		/// into an index by subtracting 1.
		/// </summary>
		private void AddImagePdfPage(string strFilename, int nPage, int nSize)
		{
			Bitmap bmp = cCommon.dateiLadenPdfSeite(strFilename, nPage);
			ImageViewer imageViewer = new ImageViewer();
			imageViewer.Dock = System.Windows.Forms.DockStyle.Bottom;
			imageViewer.Width = nSize;
			imageViewer.Height = nSize;
			imageViewer.IsThumbnail = true;
			imageViewer.LoadImage(strFilename, 256, 256, bmp, nPage + 1);
			imageViewer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.imageViewer_MouseClick);
			bmp.Dispose();
			OnImageSizeChanged += new ThumbnailImageEventHandler(imageViewer.ImageSizeChanged);
			m_thumbnailFlowLayoutPanel1.Controls.Add(imageViewer);
			this.ScrollFlowLayoutPanel(ref m_nPrevHeight);
			// DoEvents lets a pending Escape reach MdiChild2_KeyPress during a long PDF. A set
			// cancel flag then ends the remaining pages through an exception that AddImage counts
			// as a failed file.
			System.Windows.Forms.Application.DoEvents();
			if (m_Controller.CancelScanning)
			{
				throw new Exception(Resourcen.strEscape);
			}
		}
		/// <summary>
		/// Sends progress and the status line from the shared counters. The percentage is (frames
		/// shown + files added + failed) * 100 / (frames expected + added + failed): 3 frames
		/// shown, 1 file added, none failed and 5 frames expected give 400 / 6 = 66. A zero
		/// expected total or an arithmetic error sends 0, and the menu state is refreshed
		/// afterwards.
		/// </summary>
		private void FireMessageAndProgress()
		{
			try
			{
				if (m_nFramesTotal == 0)
				{
					FireProgress(this, false, 0);
				}
				else
				{
					FireProgress(this, false, ((m_nFramesView + m_nFilesAdd + m_nFilesErr) * 100) / (m_nFramesTotal + m_nFilesAdd + m_nFilesErr));
				}
			}
			catch
			{
				FireProgress(this, false, 0);
			}
			string strErr = "";
			if (m_nFilesErr == 1)
			{
				strErr = ", " + m_nFilesErr.ToString() + " " +Resourcen.strError;
			}
			else
			{
				strErr = ", " + m_nFilesErr.ToString() + " " + Resourcen.strErrors;
			}
			string strFrames = "";
			if (m_nFramesTotal == 1)
			{
				strFrames = ", " + m_nFramesView.ToString() + " " + Resourcen.strOf + m_nFramesTotal.ToString() + " " + Resourcen.strFrame;
			}
			else
			{
				strFrames = ", " + m_nFramesView.ToString() + " " + Resourcen.strOf +  m_nFramesTotal.ToString() + " " + Resourcen.strFrames;
			}
			if (m_nFilesView == 1)
			{
				this.FireMessage(this, m_nFilesAdd.ToString() + " " + Resourcen.strOf + m_nFilesView.ToString() + " " + Resourcen.strFile  + Resourcen.strOpened + strErr + strFrames, false, 0);
			}
			else
			{
				this.FireMessage(this, m_nFilesAdd.ToString() + " " + Resourcen.strOf + m_nFilesView.ToString() + " " + Resourcen.strFiles  + Resourcen.strOpened + strErr + strFrames, false, 0);
			}
			MdiChild2_SetMenuButtonStatus();
			}
		/// <summary>
		/// Counts one more visible frame. When the panel's content height has changed since the
		/// last call, it scrolls to the bottom so the newest thumbnail is visible. At least one
		/// thumbnail has to be in the panel, and every caller adds one just before calling.
		/// </summary>
		private void ScrollFlowLayoutPanel(ref int lScroll)
		{
			m_nFramesView++;
			if (lScroll != m_thumbnailFlowLayoutPanel1.DisplayRectangle.Height)
			{
				lScroll = m_thumbnailFlowLayoutPanel1.DisplayRectangle.Height;
				m_thumbnailFlowLayoutPanel1.AutoScrollPosition = new System.Drawing.Point(0, lScroll);
				Invalidate();
			}
			Control lastThumbnail = m_thumbnailFlowLayoutPanel1.Controls[m_thumbnailFlowLayoutPanel1.Controls.Count - 1];
			// Each scroll step moves by one thumbnail height.
			m_thumbnailFlowLayoutPanel1.VerticalScroll.SmallChange = lastThumbnail.Height;
		}

		private ImageViewer m_ActiveImageViewer;
		private ImageDialog m_ImageDialog;
		private ThumbnailController m_Controller;
		#endregion
		#endregion

		/// <summary>
		/// Resizes the thumbnails by raising OnImageSizeChanged with the new ImageSize.
		/// </summary>
		private void tstb_ValueChanged(object sender, EventArgs e)
		{
			if (this.OnImageSizeChanged != null)
			{
				this.OnImageSizeChanged(this, new ThumbnailImageEventArgs(ImageSize));
			}
		}

		/// <summary>
		/// True from a press on the track bar until release or until the pointer leaves it; while
		/// set, moving updates the value tooltip.
		/// </summary>
		private bool m_bMouseDown = false;
		/// <summary>
		/// Shows the label text and the current value 20 pixels to the right of the pointer for up
		/// to 5 seconds.
		/// </summary>
		private void tstb_MouseDown(object sender, MouseEventArgs e)
		{
			m_bMouseDown = true;
			m_ToolTip.Active = true;
			string strMessage = tstb.Text + tstb.TrackBarControl.Value.ToString();
			m_ToolTip.Show(strMessage, tstb.TrackBarControl, e.Location.X + 20, 20, 5000);
		}

		private void tstb_MouseLeave(object sender, System.EventArgs e)
		{
			m_bMouseDown = false;
			m_ToolTip.Active = false;
		}

		/// <summary>
		/// Refreshes the tooltip while the button is held, and stops tracking once the pointer
		/// leaves the track bar's client area.
		/// </summary>
		private void tstb_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_bMouseDown)
			{
				string strMessage = tstb.Text + tstb.TrackBarControl.Value.ToString();
				m_ToolTip.Show(strMessage, tstb.TrackBarControl, e.Location.X+20, 20, 5000);
				if (!tstb.TrackBarControl.ClientRectangle.Contains(e.Location))
				{
					m_bMouseDown = false;
					m_ToolTip.Active = false;
				}
			}
		}

		private void tstb_MouseUp(object sender, MouseEventArgs e)
		{
			m_bMouseDown = false;
		}
	}
}
