using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WinFormM
{
  /// <summary>
  /// Options page of a format whose GDI+ encoder takes no encoder parameters (BMP, PNG, GIF): the
  /// page only says so, in the texts of the derived class's resources.
  /// </summary>
  public class StorageOptionsPlain : System.Windows.Forms.UserControl
  {
    private System.Windows.Forms.Label label1;

    protected StorageOptionsPlain()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(GetType());
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      resources.ApplyResources(this, "$this");
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.label1);
      this.Name = GetType().Name;
      this.ResumeLayout(false);
    }
  }

  /// <summary>Options page for BMP saving.</summary>
  public class StorageOptionsBmp : StorageOptionsPlain
  {
    public StorageOptionsBmp(MdiParent cMdiParent) { }
  }

  /// <summary>Options page for PNG saving.</summary>
  public class StorageOptionsPng : StorageOptionsPlain
  {
    public StorageOptionsPng(MdiParent cMdiParent) { }
  }

  /// <summary>Options page for GIF saving.</summary>
  public class StorageOptionsGif : StorageOptionsPlain
  {
    public StorageOptionsGif(MdiParent cMdiParent) { }
  }
}
