/*
 * Provides the JPEG save options, quality and transformation, each as a checkbox paired with a
 * value. The constructor reads the saved values from the registry, fills the transformation list
 * with translated names, and loads the controls, setting m_bInitialized only at the end. After
 * that, every user change reads all controls back, saves them, and rebuilds the static encoder
 * parameter set that the JPEG save uses. The guard flag matters because loading the controls
 * raises the same events; without it, the half-loaded values would be written straight back to the
 * registry.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Windows.Forms;

namespace WinFormM
{
  /// <summary>
  /// Options panel for JPEG saving: transformation and quality, the parameters that the GDI+
  /// JPEG encoder takes. Each option is a checkbox flag paired with a value, kept per user under
  /// the HKCU subkey "&lt;registry key&gt;\OptionsJpg" and turned into the shared encoder
  /// parameter set.
  /// </summary>
  public class StorageOptionsJpg : System.Windows.Forms.UserControl
  {
    private const string                   m_cstrOptionsJpg            = "OptionsJpg";
    private const string                   m_cstrTransformation        = "Transformation";
    private const string                   m_cstrTransformationValue   = "TransformationValue";
    private const string                   m_cstrQuality               = "Quality";
    private const string                   m_cstrQualityValue          = "QualityValue";
    private MdiParent                      m_cMdiParent;
    private bool                           m_bTransformation;
    private long                           m_lTransformationValue;
    private bool                           m_bQuality;
    /// <summary>
    /// A quality of 75 is the starting value when no options were ever saved; it shows on the
    /// slider even while quality is off.
    /// </summary>
    private long                           m_lQualityValue             = 75L;
    private bool                           m_bInitialized;
    /// <summary>
    /// The field is static, so it is shared by all instances, and the most recent change from any
    /// panel is what counts. It is null when no option is enabled.
    /// </summary>
    internal static EncoderParameters      m_EncoderParameters;
    private System.Windows.Forms.CheckBox checkBox1;
    private System.Windows.Forms.ComboBox comboBox1;
    private System.Windows.Forms.CheckBox checkBox2;
    private System.Windows.Forms.TrackBar trackBar1;

    public StorageOptionsJpg(MdiParent cMdiParent)
    {
      m_cMdiParent = cMdiParent;
      InitializeComponent();

      if (!this.DesignMode)
      {
        StorageOptionsJpg_Initialize();
      }
    }

    private void StorageOptionsJpg_Initialize()
    {
      ReadOptionsJpgFromRegistry();
      StorageOptionsTranslation cTranslation = new StorageOptionsTranslation();
      // The list starts with 0 for "no transformation", followed by the five transforms;
      // GenerateEncoderInfo leaves out the 0.
      foreach (long lValue in new long[] { 0L, (long)EncoderValue.TransformRotate90, (long)EncoderValue.TransformRotate180,
                                           (long)EncoderValue.TransformRotate270, (long)EncoderValue.TransformFlipHorizontal,
                                           (long)EncoderValue.TransformFlipVertical })
      {
        this.comboBox1.Items.Add(cTranslation.Format(lValue));
      }
      this.checkBox1.Checked                  = m_bTransformation;
      this.comboBox1.Enabled                  = m_bTransformation;
      // The selection is matched by translated text, so the stored value must be one of the six
      // listed values for an item to be selected.
      this.comboBox1.SelectedItem             = cTranslation.Format(m_lTransformationValue);
      this.checkBox2.Checked                  = m_bQuality;
      this.trackBar1.Enabled                  = m_bQuality;
      this.trackBar1.Value                    = (int)m_lQualityValue;
      m_bInitialized                          = true;
    }

    private void Options_Changed(object sender, System.EventArgs e)
    {
      if (!m_bInitialized) return;
      StorageOptionsTranslation cTranslation = new StorageOptionsTranslation();
      m_bTransformation                       =   this.checkBox1.Checked;
      // The shown text is turned back into the encoder value, the reverse of the Format(long) call
      // used to fill the list.
      m_lTransformationValue                  =   cTranslation.Format(this.comboBox1.Text);
      this.comboBox1.Enabled                  =   m_bTransformation;
      m_bQuality                              =   this.checkBox2.Checked;
      m_lQualityValue                         =   this.trackBar1.Value;
      this.trackBar1.Enabled                  =   m_bQuality;
      SaveOptionsJpgToRegistry();
      GenerateEncoderInfo();
    }

    /// <summary>
    /// Fills the shared parameter set with the enabled options (transformation, then quality)
    /// and returns their number; with none enabled the set is null. A transformation of 0
    /// (none) is left out.
    /// </summary>
    internal int GenerateEncoderInfo()
    {
      // Example: transformation checked but set to none, with quality on, gives a count of 1 and a
      // set holding only quality.
      bool bTransformation = m_bTransformation && m_lTransformationValue != 0;
      int iCount = (bTransformation ? 1 : 0) + (m_bQuality ? 1 : 0);
      if (iCount == 0)
      {
        m_EncoderParameters = null;
        return 0;
      }
      m_EncoderParameters = new EncoderParameters(iCount);
      int iLoop = 0;
      if (bTransformation)
      {
        m_EncoderParameters.Param[iLoop++] = new EncoderParameter(Encoder.Transformation, m_lTransformationValue);
      }
      if (m_bQuality)
      {
        m_EncoderParameters.Param[iLoop++] = new EncoderParameter(Encoder.Quality, m_lQualityValue);
      }
      // iLoop always equals iCount here, because both count the same two conditions.
      return iLoop;
    }

    internal string getRegistryKey
    {
      get {return m_cMdiParent.getRegistryKey;}
    }

    private void ReadOptionsJpgFromRegistry()
    {
      // OpenSubKey gives null when the key does not exist yet, and the field defaults then stay in
      // place.
      RegistryKey objKey = Registry.CurrentUser.OpenSubKey(getRegistryKey + "\\" + m_cstrOptionsJpg);
      if (objKey != null)
      {
        // The values are written as DWORDs and so come back as int; each flag is read as nonzero.
        m_bTransformation      = (int)objKey.GetValue(m_cstrTransformation, 0) != 0;
        m_lTransformationValue = (int)objKey.GetValue(m_cstrTransformationValue, 0);
        m_bQuality             = (int)objKey.GetValue(m_cstrQuality, 0) != 0;
        m_lQualityValue        = (int)objKey.GetValue(m_cstrQualityValue, 75);
        objKey.Close();
      }
    }

    private void SaveOptionsJpgToRegistry()
    {
      // CreateSubKey opens the key for writing and creates it on the first save.
      RegistryKey objKey = Registry.CurrentUser.CreateSubKey(getRegistryKey + "\\" + m_cstrOptionsJpg);
      // Bools and longs are written as DWORDs, so true is stored as 1 and each value must fit in
      // 32 bits.
      objKey.SetValue(m_cstrTransformation, m_bTransformation, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrTransformationValue, m_lTransformationValue, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrQuality, m_bQuality, RegistryValueKind.DWord);
      objKey.SetValue(m_cstrQualityValue, m_lQualityValue, RegistryValueKind.DWord);
      objKey.Close();
    }

    /// <summary>
    /// The checkboxes raise Options_Changed on Click, which fires only for user clicks and not when
    /// Checked is set in code. The slider's range is 0..100, matching the encoder's quality scale.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StorageOptionsJpg));
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.checkBox2 = new System.Windows.Forms.CheckBox();
      this.trackBar1 = new System.Windows.Forms.TrackBar();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
      this.SuspendLayout();
      resources.ApplyResources(this.checkBox1, "checkBox1");
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Click += new System.EventHandler(this.Options_Changed);
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.Options_Changed);
      resources.ApplyResources(this.checkBox2, "checkBox2");
      this.checkBox2.Name = "checkBox2";
      this.checkBox2.Click += new System.EventHandler(this.Options_Changed);
      resources.ApplyResources(this.trackBar1, "trackBar1");
      this.trackBar1.Maximum = 100;
      this.trackBar1.TickFrequency = 10;
      this.trackBar1.Name = "trackBar1";
      this.trackBar1.ValueChanged += new System.EventHandler(this.Options_Changed);
      resources.ApplyResources(this, "$this");
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.checkBox1);
      this.Controls.Add(this.comboBox1);
      this.Controls.Add(this.checkBox2);
      this.Controls.Add(this.trackBar1);
      this.Name = "StorageOptionsJpg";
      ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
