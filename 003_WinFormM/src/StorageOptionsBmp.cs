using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace WinFormM
{
  /// <summary>
  /// Options panel for BMP saving. The GDI+ BMP encoder takes no encoder parameters, so the page
  /// only says so and GenerateEncoderInfo always returns 0.
  /// </summary>
  public class StorageOptionsBmp : System.Windows.Forms.UserControl
  {
    private MdiParent                      m_cMdiParent;
    internal static EncoderParameters      m_EncoderParameters;
    private System.Windows.Forms.Label label1;

    public StorageOptionsBmp(MdiParent cMdiParent)
    {
      m_cMdiParent = cMdiParent;
      InitializeComponent();
    }

    internal int GenerateEncoderInfo()
    {
      m_EncoderParameters = null;
      return 0;
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(StorageOptionsBmp));
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      resources.ApplyResources(this, "$this");
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.label1);
      this.Name = "StorageOptionsBmp";
      this.ResumeLayout(false);
    }
  }
}
