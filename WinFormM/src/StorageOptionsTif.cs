/*
 * Lets the user choose TIFF encoder options: colour depth, transformation, compression and
 * quality, each with an on/off checkbox and a value control. On construction, stored settings are
 * read from HKEY_CURRENT_USER under the parent's registry key plus "OptionsTif" and pushed into
 * the controls. Every later change runs the same three steps: read the checkbox and its value
 * control into fields, write all eight values back to the registry, and rebuild the static
 * m_EncoderParameters through GenerateEncoderInfo. Only enabled options end up in that parameter
 * set, in a fixed order. The quality track bar also shows its value in a tooltip while dragged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Windows.Forms;
using System.ComponentModel;

namespace WinFormM
{
  public class StorageOptionsTif : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Subkey name; the names below are registry value names, one flag and one value per option.
    /// </summary>
    private const string                   m_cstrOptionsTif            = "OptionsTif";
    private const string                   m_cstrColorDepth            = "ColorDepth";
    private const string                   m_cstrColorDepthValue       = "ColorDepthValue";
    private const string                   m_cstrTransformation        = "Transformation";
    private const string                   m_cstrTransformationValue   = "TransformationValue";
    private const string                   m_cstrCompression           = "Compression";
    private const string                   m_cstrCompressionValue      = "CompressionValue";
    private const string                   m_cstrQuality               = "Quality";
    private const string                   m_cstrQualityValue          = "QualityValue";
    /// <summary>
    /// Source of the registry path; it must not be null, since every registry access goes through
    /// getRegistryKey.
    /// </summary>
    private MdiParent                      m_cMdiParent;
    private bool                           m_bColorDepth;
    private long                           m_lColorDepthValue;
    private bool                           m_bTransformation;
    private long                           m_lTransformationValue;
    /// <summary>
    /// These initial values stand only when the OptionsTif key does not exist yet; a key lacking a
    /// value falls back to the defaults passed to GetValue instead.
    /// </summary>
    private bool                           m_bCompression             = true;
    private long                           m_lCompressionValue        = 2L;
    private bool                           m_bQuality;
    private long                           m_lQualityValue;
    private EncoderParameter               m_EncoderParameterColorDepth       =   null;
    private EncoderParameter               m_EncoderParameterTransformation   =   null;
    private EncoderParameter               m_EncoderParameterCompression      =   null;
    private EncoderParameter               m_EncoderParameterQuality          =   null;
    private Encoder                        m_EncoderColorDepth                =   Encoder.ColorDepth;
    private Encoder                        m_EncoderTransformation            =   Encoder.Transformation;
    private Encoder                        m_EncoderCompression               =   Encoder.Compression;
    private Encoder                        m_EncoderQuality                   =   Encoder.Quality;
    private ToolTip                        m_ToolTip                          =   new ToolTip();
    /// <summary>
    /// Static, so every instance writes into the same set; it holds the last set
    /// GenerateEncoderInfo built.
    /// </summary>
    internal static EncoderParameters      m_EncoderParameters;
    /// <summary>
    /// True from a press on the track bar until release, leaving it, or moving outside it; gates
    /// the tooltip updates.
    /// </summary>
    private bool                           m_bMouseDown;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TrackBar trackBar4;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.CheckBox checkBox4;
    private System.Windows.Forms.CheckBox checkBox3;
    private System.Windows.Forms.CheckBox checkBox2;
    private System.Windows.Forms.CheckBox checkBox1;
    private System.Windows.Forms.ComboBox comboBox3;
    private System.Windows.Forms.ComboBox comboBox2;
    private System.Windows.Forms.ComboBox comboBox1;

    /// <summary>
    /// Stored settings are read and applied only when not in design mode.
    /// </summary>
    public StorageOptionsTif(MdiParent cMdiParent)
    {
      m_cMdiParent = cMdiParent;
      InitializeComponent();

      if (!this.DesignMode)
      {
        StorageOptionsTif_Initialize();
      }
    }

    private void StorageOptionsTif_Initialize()
    {
      // When the key is missing nothing is read and the field initializers stay, so compression
      // starts on with value 2 and the rest off.
      ReadOptionsTifFromRegistry();

      // Setting Checked in code does not raise Click, but assigning combo text or the track bar
      // value can raise their change handlers, which re-read the controls, save and rebuild; each
      // checkbox is set before its value control so the handler sees a matching flag.
      this.checkBox1.Checked                  = m_bColorDepth;
      this.comboBox1.Enabled                  = m_bColorDepth;
      this.comboBox1.SelectedText             = m_lColorDepthValue.ToString();

      this.checkBox2.Checked                  = m_bTransformation;
      this.comboBox2.Enabled                  = m_bTransformation;
      // Format turns a stored long into combo text here, and the handlers use its string overload
      // to turn text back into a long.
      StorageOptionsTranslation cTranslation = new StorageOptionsTranslation();
      this.comboBox2.SelectedText             = cTranslation.Format(m_lTransformationValue);

      this.checkBox3.Checked                  = m_bCompression;
      this.comboBox3.Enabled                  = m_bCompression;
      this.comboBox3.SelectedText             = cTranslation.Format(m_lCompressionValue);

      this.checkBox4.Checked                  = m_bQuality;
      this.trackBar4.Enabled                  = m_bQuality;
      // The track bar runs 0 to 100; a stored quality outside that range makes this assignment
      // throw.
      this.trackBar4.Value                    = (int)m_lQualityValue;
    }

    /// <summary>
    /// Shared by the checkbox Click and the combo TextChanged. Both controls are read every time,
    /// so the flag and value stay paired whichever one fired. Combo text that is no integer, such
    /// as an emptied box while typing, keeps the last colour depth.
    /// </summary>
    private void checkBox1_Click_And_comboBox1_TextChanged(object sender, System.EventArgs e)
    {
      int nColorDepthValue;
      // Flag and value are read from the controls together, and the combo is enabled only while
      // its flag is on.
      m_bColorDepth                           =   this.checkBox1.Checked;
      if (int.TryParse(this.comboBox1.Text, out nColorDepthValue))
        m_lColorDepthValue                    =   nColorDepthValue;
      this.comboBox1.Enabled                  =   m_bColorDepth;
      // Saving comes before the rebuild, and both run on every click or text change.
      SaveOptionsTifToRegistry();
      GenerateEncoderInfo();
    }

    private void checkBox2_Click_And_comboBox2_TextChanged(object sender, System.EventArgs e)
    {
      m_bTransformation                       =   this.checkBox2.Checked;
      StorageOptionsTranslation cTranslation = new StorageOptionsTranslation();
      // The value is recomputed from the combo text on every call, checkbox clicks included.
      m_lTransformationValue                  =   cTranslation.Format(this.comboBox2.Text);
      this.comboBox2.Enabled                  =   m_bTransformation;
      SaveOptionsTifToRegistry();
      GenerateEncoderInfo();
    }

    private void checkBox3_Click_And_comboBox3_TextChanged(object sender, System.EventArgs e)
    {
      m_bCompression                          =   this.checkBox3.Checked;
      StorageOptionsTranslation cTranslation = new StorageOptionsTranslation();
      m_lCompressionValue                     =   cTranslation.Format(this.comboBox3.Text);
      this.comboBox3.Enabled                  =   m_bCompression;
      SaveOptionsTifToRegistry();
      GenerateEncoderInfo();
    }

    private void checkBox4_Click_And_trackBar4_ValueChanged(object sender, System.EventArgs e)
    {
      m_bQuality                              =   this.checkBox4.Checked;
      m_lQualityValue                         =   this.trackBar4.Value;
      this.trackBar4.Enabled                  =   m_bQuality;
      SaveOptionsTifToRegistry();
      GenerateEncoderInfo();
    }

    /// <summary>
    /// Counts the enabled options, allocates that many slots, fills them in the order colour depth,
    /// transformation, compression, quality, and returns the count. With colour depth and
    /// compression on: two slots, Param[0] colour depth, Param[1] compression, result 2.
    /// </summary>
    internal int GenerateEncoderInfo()
    {
      int iCount                              =   0;
      int iLoop                               =   0;
      if (m_bColorDepth)                      {iCount++;}
      if (m_bTransformation)                  {iCount++;}
      if (m_bCompression)                     {iCount++;}
      if (m_bQuality)                         {iCount++;}

      // With nothing enabled it returns 0 and leaves m_EncoderParameters as it was, so only the
      // return value shows that no option is on.
      if (iCount == 0)                        {return  iCount;}
      m_EncoderParameters                     = new EncoderParameters(iCount);

      if (m_bColorDepth)
      {
        m_EncoderParameterColorDepth          =   new EncoderParameter(m_EncoderColorDepth, m_lColorDepthValue);
        // iLoop is the next free slot; it ends equal to iCount because the same flags are tested
        // in both passes.
        m_EncoderParameters.Param[iLoop]      =   m_EncoderParameterColorDepth;
        iLoop++;
      }

      if (m_bTransformation)
      {
        m_EncoderParameterTransformation      =   new EncoderParameter(m_EncoderTransformation, m_lTransformationValue);
        m_EncoderParameters.Param[iLoop]      =   m_EncoderParameterTransformation;
        iLoop++;
      }
      
      if (m_bCompression)
      {
        m_EncoderParameterCompression         =   new EncoderParameter(m_EncoderCompression, m_lCompressionValue);
        m_EncoderParameters.Param[iLoop]      =   m_EncoderParameterCompression;
        iLoop++;
      }
      
      if (m_bQuality)
      {
        m_EncoderParameterQuality             =   new EncoderParameter(m_EncoderQuality, m_lQualityValue);
        m_EncoderParameters.Param[iLoop]      =   m_EncoderParameterQuality;
        iLoop++;
      }
      return iLoop;
    }

    /// <summary>
    /// Read on every registry access, so it follows the parent's current key.
    /// </summary>
    internal string getRegistryKey
    {
      get {return m_cMdiParent.getRegistryKey;}
    }

    /// <summary>
    /// Values are stored as DWORDs and come back as int, hence the casts; any nonzero flag reads as
    /// true. Returns true whether or not the key exists.
    /// </summary>
    private bool ReadOptionsTifFromRegistry()
    {
      RegistryKey objKey = Registry.CurrentUser.OpenSubKey(getRegistryKey + "\\" + m_cstrOptionsTif);
      if (objKey != null)
      {
        int iReturnValue;
        iReturnValue                          =   (int)objKey.GetValue(m_cstrColorDepth, Convert.ToInt32("0"));
        m_bColorDepth                         =   iReturnValue == 0?false:true;
        
        iReturnValue                          =   (int)objKey.GetValue(m_cstrColorDepthValue, Convert.ToInt32("0"));
        m_lColorDepthValue                    =   iReturnValue;
        
        iReturnValue                          =   (int)objKey.GetValue(m_cstrTransformation, Convert.ToInt32("0"));
        m_bTransformation                     =   iReturnValue == 0?false:true;
        
        iReturnValue                          =   (int)objKey.GetValue(m_cstrTransformationValue, Convert.ToInt32("0"));
        m_lTransformationValue                =   iReturnValue;

        iReturnValue                          =   (int)objKey.GetValue(m_cstrCompression, Convert.ToInt32("0"));
        m_bCompression                        =   iReturnValue == 0?false:true;
        
        // Defaults for missing values are compression value 6 and quality 100; all others are 0.
        iReturnValue                          =   (int)objKey.GetValue(m_cstrCompressionValue, Convert.ToInt32("6"));
        m_lCompressionValue                   =   iReturnValue;
        
        iReturnValue                          =   (int)objKey.GetValue(m_cstrQuality, Convert.ToInt32("0"));
        m_bQuality                            =   iReturnValue == 0?false:true;
        
        iReturnValue                          =   (int)objKey.GetValue(m_cstrQualityValue, Convert.ToInt32("100"));
        m_lQualityValue                       =   iReturnValue;
      }
      if (objKey != null) {objKey.Close();}
      return true;
    }

    private void SaveOptionsTifToRegistry()
    {
      // CreateSubKey opens the key or creates it on first save; flags are written as 1 or 0 and
      // each long as a 32-bit DWORD.
      RegistryKey objKey = Registry.CurrentUser.CreateSubKey(getRegistryKey + "\\" + m_cstrOptionsTif);
      objKey.SetValue(m_cstrColorDepth, m_bColorDepth, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrColorDepthValue, m_lColorDepthValue, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrTransformation, m_bTransformation, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrTransformationValue, m_lTransformationValue, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrCompression, m_bCompression, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrCompressionValue, m_lCompressionValue, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrQuality, m_bQuality, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrQualityValue, m_lQualityValue, RegistryValueKind.DWord);
      objKey.Close();
    }

    /// <summary>
    /// Shows the current quality, for example "75%", just above the track bar at the cursor's x
    /// position for up to 5 seconds.
    /// </summary>
    private void trackBar4_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      m_bMouseDown                            =   true;
      m_ToolTip.Active                        =   true;
      string strQualityTampInfo               =   m_lQualityValue.ToString() + "%";
      m_ToolTip.Show(strQualityTampInfo, this.trackBar4, e.Location.X, -10, 5000);
    }

    /// <summary>
    /// Leaving the control ends tracking and deactivates the tooltip.
    /// </summary>
    private void trackBar4_MouseLeave(object sender, System.EventArgs e)
    {
      m_bMouseDown                  =   false;
      m_ToolTip.Active              =   false;
    }

    private void trackBar4_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (m_bMouseDown)
      {
        // Refreshes the tooltip as the thumb moves; once the cursor leaves the track bar's client
        // area, tracking stops and the tooltip is deactivated.
        string strQualityTampInfo               =   m_lQualityValue.ToString() + "%";
        m_ToolTip.Show(strQualityTampInfo, this.trackBar4, e.Location.X, -10, 5000);
        if (!this.trackBar4.ClientRectangle.Contains(e.Location))
        {
          m_bMouseDown                          =   false;
          m_ToolTip.Active                      =   false;
        }
      }
    }

    /// <summary>
    /// Releasing only stops tracking; the tooltip remains until its 5-second timeout.
    /// </summary>
    private void trackBar4_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      m_bMouseDown                  =   false;
    }

    /// <summary>
    /// The tooltip is created by this class, not through components, so it is disposed separately.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      if (disposing)
        m_ToolTip.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Each checkbox Click shares one handler with its combo TextChanged or the track bar
    /// ValueChanged; the track bar runs 0 to 100 with a tick every 10.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StorageOptionsTif));
      this.label1 = new System.Windows.Forms.Label();
      this.trackBar4 = new System.Windows.Forms.TrackBar();
      this.label8 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.checkBox4 = new System.Windows.Forms.CheckBox();
      this.checkBox3 = new System.Windows.Forms.CheckBox();
      this.checkBox2 = new System.Windows.Forms.CheckBox();
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.comboBox3 = new System.Windows.Forms.ComboBox();
      this.comboBox2 = new System.Windows.Forms.ComboBox();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar4)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // trackBar4
      // 
      resources.ApplyResources(this.trackBar4, "trackBar4");
      this.trackBar4.Maximum = 100;
      this.trackBar4.Name = "trackBar4";
      this.trackBar4.TickFrequency = 10;
      this.trackBar4.MouseLeave += new System.EventHandler(this.trackBar4_MouseLeave);
      this.trackBar4.ValueChanged += new System.EventHandler(this.checkBox4_Click_And_trackBar4_ValueChanged);
      this.trackBar4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBar4_MouseDown);
      this.trackBar4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar4_MouseUp);
      this.trackBar4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trackBar4_MouseMove);
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // checkBox4
      // 
      resources.ApplyResources(this.checkBox4, "checkBox4");
      this.checkBox4.Name = "checkBox4";
      this.checkBox4.UseVisualStyleBackColor = true;
      this.checkBox4.Click += new System.EventHandler(this.checkBox4_Click_And_trackBar4_ValueChanged);
      // 
      // checkBox3
      // 
      resources.ApplyResources(this.checkBox3, "checkBox3");
      this.checkBox3.Name = "checkBox3";
      this.checkBox3.UseVisualStyleBackColor = true;
      this.checkBox3.Click += new System.EventHandler(this.checkBox3_Click_And_comboBox3_TextChanged);
      // 
      // checkBox2
      // 
      resources.ApplyResources(this.checkBox2, "checkBox2");
      this.checkBox2.Name = "checkBox2";
      this.checkBox2.UseVisualStyleBackColor = true;
      this.checkBox2.Click += new System.EventHandler(this.checkBox2_Click_And_comboBox2_TextChanged);
      // 
      // checkBox1
      // 
      resources.ApplyResources(this.checkBox1, "checkBox1");
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.UseVisualStyleBackColor = true;
      this.checkBox1.Click += new System.EventHandler(this.checkBox1_Click_And_comboBox1_TextChanged);
      // 
      // comboBox3
      // 
      this.comboBox3.FormattingEnabled = true;
      this.comboBox3.Items.AddRange(new object[] {
            resources.GetString("comboBox3.Items"),
            resources.GetString("comboBox3.Items1"),
            resources.GetString("comboBox3.Items2"),
            resources.GetString("comboBox3.Items3"),
            resources.GetString("comboBox3.Items4")});
      resources.ApplyResources(this.comboBox3, "comboBox3");
      this.comboBox3.Name = "comboBox3";
      this.comboBox3.TextChanged += new System.EventHandler(this.checkBox3_Click_And_comboBox3_TextChanged);
      // 
      // comboBox2
      // 
      this.comboBox2.DropDownWidth = 110;
      resources.ApplyResources(this.comboBox2, "comboBox2");
      this.comboBox2.FormattingEnabled = true;
      this.comboBox2.Items.AddRange(new object[] {
            resources.GetString("comboBox2.Items"),
            resources.GetString("comboBox2.Items1"),
            resources.GetString("comboBox2.Items2"),
            resources.GetString("comboBox2.Items3"),
            resources.GetString("comboBox2.Items4")});
      this.comboBox2.Name = "comboBox2";
      this.comboBox2.TextChanged += new System.EventHandler(this.checkBox2_Click_And_comboBox2_TextChanged);
      // 
      // comboBox1
      // 
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.FormattingEnabled = true;
      this.comboBox1.Items.AddRange(new object[] {
            resources.GetString("comboBox1.Items"),
            resources.GetString("comboBox1.Items1"),
            resources.GetString("comboBox1.Items2")});
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.TextChanged += new System.EventHandler(this.checkBox1_Click_And_comboBox1_TextChanged);
      // 
      // StorageOptionsTif
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.label1);
      this.Controls.Add(this.trackBar4);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.checkBox4);
      this.Controls.Add(this.checkBox3);
      this.Controls.Add(this.checkBox2);
      this.Controls.Add(this.checkBox1);
      this.Controls.Add(this.comboBox3);
      this.Controls.Add(this.comboBox2);
      this.Controls.Add(this.comboBox1);
      this.Name = "StorageOptionsTif";
      ((System.ComponentModel.ISupportInitialize)(this.trackBar4)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
