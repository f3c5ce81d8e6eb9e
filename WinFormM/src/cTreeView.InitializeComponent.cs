/*
 * Builds the control's designer parts: four image lists loaded from the class resources with
 * magenta drawn transparent, an empty drag image list and a file dialog. The three menu click
 * handlers each forward to one tree operation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormM
{
    /// <summary>
    /// Generates a user-drawn image in a TreeView control based on a formates measure file
    /// </summary>
    /// 
    public partial class cTreeView : TreeView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imagesTree;
        private System.Windows.Forms.ImageList imagesElements;
        private System.Windows.Forms.ImageList imagesLocation;
        private System.Windows.Forms.ImageList imagesContext;
        /// <summary>
        /// These three items are built in cTreeViewInitialiseContext instead, with images 2, 5 and
        /// 6 of imagesContext.
        /// </summary>
        private ToolStripMenuItem m_mnuTVDelete;
        private ToolStripMenuItem m_mnuTVInsert;
        private ToolStripMenuItem m_mnuTVChange;
        private OpenFileDialog openFileDialog1;

        /// <summary>
        /// ItemDrag clears this list, sizes it to the dragged node (at most 256 wide) and adds that
        /// node's picture.
        /// </summary>
        private System.Windows.Forms.ImageList imageListDrag;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cTreeView));
            this.imagesTree = new System.Windows.Forms.ImageList(this.components);
            this.imagesElements = new System.Windows.Forms.ImageList(this.components);
            this.imagesLocation = new System.Windows.Forms.ImageList(this.components);
            this.imagesContext = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.imageListDrag = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imagesTree
            // 
            this.imagesTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesTree.ImageStream")));
            this.imagesTree.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesTree.Images.SetKeyName(0, "InsertDTD.bmp");
            this.imagesTree.Images.SetKeyName(1, "InsertComment.bmp");
            this.imagesTree.Images.SetKeyName(2, "InsertFile.bmp");
            this.imagesTree.Images.SetKeyName(3, "InsertDefault.bmp");
            this.imagesTree.Images.SetKeyName(4, "InsertPrint.bmp");
            this.imagesTree.Images.SetKeyName(5, "InsertLine.bmp");
            this.imagesTree.Images.SetKeyName(6, "InsertRectangle.bmp");
            this.imagesTree.Images.SetKeyName(7, "InsertCircle.bmp");
            this.imagesTree.Images.SetKeyName(8, "InsertImage.bmp");
            this.imagesTree.Images.SetKeyName(9, "InsertText.bmp");
            // 
            // imagesElements
            // 
            this.imagesElements.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesElements.ImageStream")));
            this.imagesElements.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesElements.Images.SetKeyName(0, "ImageWidth.bmp");
            this.imagesElements.Images.SetKeyName(1, "ImageColor.bmp");
            this.imagesElements.Images.SetKeyName(2, "ImagePen.bmp");
            this.imagesElements.Images.SetKeyName(3, "ImageFill.bmp");
            this.imagesElements.Images.SetKeyName(4, "ImagePicture.bmp");
            this.imagesElements.Images.SetKeyName(5, "ImageFont.bmp");
            this.imagesElements.Images.SetKeyName(6, "ImageDescription.bmp");
            this.imagesElements.Images.SetKeyName(7, "ImageDashCap.bmp");
            this.imagesElements.Images.SetKeyName(8, "ImageDashStyle.bmp");
            this.imagesElements.Images.SetKeyName(9, "ImageStartLineCap.bmp");
            this.imagesElements.Images.SetKeyName(10, "ImageEndLineCap.bmp");
            this.imagesElements.Images.SetKeyName(11, "ImageLineJoin.bmp");
            this.imagesElements.Images.SetKeyName(12, "ImageMiterLimit.bmp");
            this.imagesElements.Images.SetKeyName(13, "ImageZoom.bmp");
            this.imagesElements.Images.SetKeyName(14, "ImagePreview.bmp");
            this.imagesElements.Images.SetKeyName(15, "ImagePosition.bmp");
            // 
            // imagesLocation
            // 
            this.imagesLocation.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesLocation.ImageStream")));
            this.imagesLocation.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesLocation.Images.SetKeyName(0, "ImageLeft.bmp");
            this.imagesLocation.Images.SetKeyName(1, "ImageTop.bmp");
            this.imagesLocation.Images.SetKeyName(2, "ImageRight.bmp");
            this.imagesLocation.Images.SetKeyName(3, "ImageBottom.bmp");
            this.imagesLocation.Images.SetKeyName(4, "ImageUnitPixel.bmp");
            this.imagesLocation.Images.SetKeyName(5, "ImageUnitCentimetres.bmp");
            this.imagesLocation.Images.SetKeyName(6, "ImageUnitInches.bmp");
            // 
            // imagesContext
            // 
            this.imagesContext.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imagesContext.ImageStream")));
            this.imagesContext.TransparentColor = System.Drawing.Color.Magenta;
            this.imagesContext.Images.SetKeyName(0, "EditText.bmp");
            this.imagesContext.Images.SetKeyName(1, "EditRefresh.bmp");
            this.imagesContext.Images.SetKeyName(2, "EditDelete.bmp");
            this.imagesContext.Images.SetKeyName(3, "EditCut.bmp");
            this.imagesContext.Images.SetKeyName(4, "EditCopy.bmp");
            this.imagesContext.Images.SetKeyName(5, "EditPaste.bmp");
            this.imagesContext.Images.SetKeyName(6, "EditChange.bmp");
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // imageListDrag
            // 
            this.imageListDrag.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageListDrag, "imageListDrag");
            this.imageListDrag.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cTreeView
            //
            this.LineColor = Color.Black;
            this.ResumeLayout(false);

        }

        private void mnuTVDelete_Click(object sender, EventArgs e)
        {
            // Eigene Eventbehandlungsroutine
            TVDeleteItems();
        }

        private void mnuTVInsert_Click(object sender, EventArgs e)
        {
            // Eigene Eventbehandlungsroutine
            TVInsertItems();
        }

        private void mnuTVChange_Click(object sender, EventArgs e)
        {
            // Eigene Eventbehandlungsroutine
            TVChangeItems();
        }
    }
}
