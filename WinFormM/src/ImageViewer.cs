/*
 * Shows one picture scaled to fit the control, with its file name and optional frame number
 * centred underneath. The LoadImage overloads record a location string and hand the source to the
 * private LoadImage, which keeps a resized Bitmap copy in m_Image. OnPaint fits that copy into the
 * client area on every repaint, and ExtractFileName splits any trailing ":frame" off the location
 * for the caption. IsActive and IsSelected add frames around the picture, and IsThumbnail adds a
 * drop shadow. A left-button drag starts a move drag-and-drop carrying an ImageWrapper of the
 * control.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WinFormM
{
  /// <summary>
  /// Summary description for ImageViewer.
  /// </summary>
  public class ImageViewer : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Scaled copy made by LoadImage; OnPaint draws nothing at all while it is null.
    /// </summary>
    private Image   m_Image;
    /// <summary>
    /// Set only through the ImageOriginal property; nothing else here reads or writes it.
    /// </summary>
    private Image   m_ImageOriginal;
    /// <summary>
    /// File path, optionally followed by ":" and a frame number; used only to build the caption.
    /// </summary>
    private string  m_ImageLocation;
    /// <summary>
    /// When true, OnPaint draws a three-pixel shadow below and to the right of the picture.
    /// </summary>
    private bool    m_IsThumbnail;
    private bool    m_IsActive;
    private bool    m_IsSelected;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public ImageViewer()
    {
      m_IsThumbnail      = false;
      m_IsActive         = false;

      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    public Image Image
    {
      get {return m_Image;}
      set {m_Image = value;}
    }

    public Image ImageOriginal
    {
      get {return m_ImageOriginal;}
      set {m_ImageOriginal = value;}
    }

    public string ImageLocation
    {
      get {return m_ImageLocation;}
      set {m_ImageLocation = value;}
    }

    public bool IsActive
    {
      get {return m_IsActive;}
      // Invalidate makes the new frame appear at once; IsThumbnail's setter does not, so its
      // change shows only on the next repaint.
      set {m_IsActive = value;this.Invalidate();}
    }

    public bool IsSelected
    {
      get {return m_IsSelected;}
      set {m_IsSelected = value;this.Invalidate();}
    }

    public bool IsThumbnail
    {
      get {return m_IsThumbnail;}
      set {m_IsThumbnail = value;}
    }

    /// <summary>
    /// Makes the control a square of side e.Size and repaints, so OnPaint refits the picture.
    /// </summary>
    public void ImageSizeChanged(object sender, ThumbnailImageEventArgs e)
    {
      this.Width = e.Size;
      this.Height = e.Size;
      this.Invalidate();
    }

    /// <summary>
    /// Splits a trailing frame part off a location. Only a colon past index 1 counts, so a
    /// drive-letter colon survives: "C:\a\b.tif:3" gives "C:\a\b.tif" and frame "3", while
    /// "C:\a\b.tif" comes back unchanged with an empty frame.
    /// </summary>
    public string ExtractFileName(string filename, out string strFrame)
    {
      string strCoppedFilename          = filename;
      strFrame                          = "";
      int nLastColon                    = filename.LastIndexOf(':');
      if (nLastColon > 1)
      {
        strCoppedFilename               = filename.ToString().Substring(0, nLastColon);
        strFrame                        = filename.ToString().Substring(nLastColon + 1);
      }
      return strCoppedFilename;
    }

    /// <summary>
    /// Loads the file, keeps a scaled copy, then disposes the loaded image; m_Image does not depend
    /// on it because the private LoadImage draws into a new Bitmap.
    /// </summary>
    public void LoadImage(string imageFilename, int width, int height)
    {
      Image img = Image.FromFile(imageFilename);
      m_ImageLocation = imageFilename;
      LoadImage(img, width, height);
      img.Dispose();
    }

    /// <summary>
    /// The caller keeps ownership of image, which is not disposed here; nFrame goes into the
    /// caption as passed.
    /// </summary>
    public void LoadImage(string imageFilename, int width, int height, Image image, int nFrame)
    {
      m_ImageLocation                   = imageFilename + ":" + nFrame.ToString();
      LoadImage(image, width, height);
    }


    public void LoadImage(string imageFilename, int width, int height, Image image)
    {
      m_ImageLocation                   = imageFilename;
      LoadImage(image, width, height);
    }

    /// <summary>
    /// Selects page nFrame (zero-based) before scaling, while the caption shows nFrame + 1, so page
    /// 0 appears as ":1".
    /// </summary>
    public void LoadImage(string imageFilename, int width, int height, int nFrame)
    {
      Image img                         = Image.FromFile(imageFilename);
      m_ImageLocation                   = imageFilename + ":" + (nFrame + 1).ToString();

      img.SelectActiveFrame(FrameDimension.Page, nFrame);

      LoadImage(img, width, height);
      img.Dispose();
    }

    /// <summary>
    /// Fits the source into width by height keeping its aspect ratio, using the smaller of the two
    /// ratios. For an 800x600 source into 100x100, the X ratio is 0.125 and the Y ratio 0.167, so
    /// 0.125 gives 100x75. Sources smaller than the box are enlarged.
    /// </summary>
    private void LoadImage(Image tempImage, int width, int height)
    {
      int nSourceWidth                  =   tempImage.Width;
      int nSourceHeight                 =   tempImage.Height;
      double dXRatio                    =   (double)width / (double)nSourceWidth;
      double dYRatio                    =   (double)height / (double)nSourceHeight;
      double dRatio                     =   dXRatio <= dYRatio ? dXRatio : dYRatio;
      nSourceWidth                      =   (int)(nSourceWidth * dRatio);
      nSourceHeight                     =   (int)(nSourceHeight * dRatio);
      m_Image                           =   new Bitmap(nSourceWidth, nSourceHeight);
      Graphics g                        =   Graphics.FromImage(m_Image);
      g.InterpolationMode               =   InterpolationMode.HighQualityBicubic;
      g.DrawImage(tempImage, 0, 0, nSourceWidth, nSourceHeight);
      g.Dispose();
    }

    /// <summary>
    /// The caption is built before the null checks, but nothing, not even the caption, is drawn
    /// when m_Image is null.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      string     extractedFilename      = null;
      if (m_ImageLocation != null)
      {
        string   strFramePage            =   "";
        string   strFilenameWithPath     =   ExtractFileName(m_ImageLocation, out strFramePage);
        extractedFilename                =   Path.GetFileName(strFilenameWithPath);
        if (strFramePage != "")
        {
          extractedFilename              +=   ":" + strFramePage;
        }
      }

      Graphics graphics = e.Graphics;
      if (graphics == null)
      {
        return;
      }
      if (m_Image == null)
      {
        return;
      }

      //Calculate Dimension
      int sourceWidth                     = m_Image.Width;
      int sourceHeight                    = m_Image.Height;
      // Leaves a 4-pixel margin on each side and keeps 25 pixels free at the bottom for the
      // caption.
      int viewWidth                       = this.Width - 8;
      int viewHeight                      = this.Height - 8;
      int heightFilename                  = 25;
      viewHeight                         -= heightFilename;

      double dXRatio = (double)viewWidth / (double)sourceWidth;
      double dYRatio = (double)viewHeight / (double)sourceHeight;
      // Same fit as the private LoadImage, now against the free area; the default 227x210 control
      // leaves 219x177.
      double dRatio = dXRatio <= dYRatio ? dXRatio : dYRatio;
      sourceWidth = (int)(sourceWidth * dRatio);
      sourceHeight = (int)(sourceHeight * dRatio);

      // Centres the picture in the free area, offset by the 4-pixel margin.
      int locationX                       = 4 + (viewWidth - sourceWidth) / 2;
      int locationY                       = 4 + (viewHeight - sourceHeight) / 2;

      //Draw Rectangle
      graphics.DrawRectangle(Pens.Gray, locationX, locationY, sourceWidth, sourceHeight);
      if (m_IsThumbnail)
      {
        // Three one-pixel lines along the bottom and right edges, each starting 3 pixels in from
        // the corner, make the shadow.
        for (int i = 0; i < 3; i++)
        {
          graphics.DrawLine(Pens.DarkGray, new Point(locationX + 3, locationY + sourceHeight + 1 + i), new Point(locationX + sourceWidth + 3, locationY + sourceHeight + 1 + i));
          graphics.DrawLine(Pens.DarkGray, new Point(locationX + sourceWidth + 1 + i, locationY + 3), new Point(locationX + sourceWidth + 1 + i, locationY + sourceHeight + 3));
        }
      }

      //Draw Image
      graphics.DrawImage(m_Image, locationX, locationY, sourceWidth, sourceHeight);

      //Draw Filename
      Brush fontBrush                   =   Brushes.Black;
      // Measures the caption with the control width as the wrap limit, then anchors it at the
      // bottom edge.
      SizeF stringSize                  =   graphics.MeasureString(extractedFilename, this.Font, this.Width);
      RectangleF ResultRectF            =   new RectangleF(0,this.Height - stringSize.Height, this.Width, this.Height);
      float floatBlackSpace             =   ResultRectF.Width - stringSize.Width;
      // Shifts the text box right by half the spare width so the caption is centred; with width
      // 227 and text 100 wide it moves by 63.5.
      ResultRectF.X                    +=   floatBlackSpace / 2;
      ResultRectF.Width                -=   floatBlackSpace / 2;
      graphics.DrawString(extractedFilename, this.Font, fontBrush, ResultRectF);

      if (m_IsActive)
      {
        // The white line covers the gray border, and a 2-pixel blue frame is drawn 2 pixels
        // outside the picture.
        graphics.DrawRectangle(Pens.White, locationX, locationY, sourceWidth, sourceHeight);
        using (Pen pen = new Pen(Color.Blue, 2)) graphics.DrawRectangle(pen, locationX - 2, locationY - 2, sourceWidth + 4, sourceHeight + 4);
      }

      // Drawn after the active frame on the same rectangle, so a viewer that is both selected and
      // active shows black.
      if (m_IsSelected)
      {
        using (Pen pen = new Pen(Color.Black, 2)) graphics.DrawRectangle(pen, locationX - 2, locationY - 2, sourceWidth + 4, sourceHeight + 4);
      }
    }

    /// <summary>
    /// Repaints so OnPaint recomputes the fit for the new size.
    /// </summary>
    private void OnResize(object sender, EventArgs e)
    {
      this.Invalidate();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // ImageViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
      this.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.DoubleBuffered = true;
      this.Name = "ImageViewer";
      this.Size = new System.Drawing.Size(227, 210);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageViewer_MouseMove);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Only with the left button held; the sender is wrapped so the drop target receives the
    /// control itself.
    /// </summary>
    private void ImageViewer_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        DoDragDrop(new ImageWrapper((Control)sender), DragDropEffects.Move);
      }
    }

  }
}
