using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace WinFormM
{
	/// <summary>
	/// Info box: the program's name, version and copyright.
	/// </summary>
	public class cAbout : Form
	{
		private Label lblProduct;
		private Label lblVersion;
		private Label lblCopyright;
		private Button btnOK;

		public cAbout()
		{
			InitializeComponent();
			Assembly asm = Assembly.GetExecutingAssembly();
			lblProduct.Text = Application.ProductName;
			// The version is appended to the label's text from the resources rather than replacing
			// it.
			lblVersion.Text += " " + asm.GetName().Version.ToString();
			object[] copyright = asm.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
			if (copyright.Length > 0)
			{
				lblCopyright.Text = ((AssemblyCopyrightAttribute)copyright[0]).Copyright;
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(cAbout));
			this.lblProduct = new Label();
			this.lblVersion = new Label();
			this.lblCopyright = new Label();
			this.btnOK = new Button();
			this.SuspendLayout();
			resources.ApplyResources(this.lblProduct, "lblProduct");
			this.lblProduct.Name = "lblProduct";
			resources.ApplyResources(this.lblVersion, "lblVersion");
			this.lblVersion.Name = "lblVersion";
			resources.ApplyResources(this.lblCopyright, "lblCopyright");
			this.lblCopyright.Name = "lblCopyright";
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Name = "btnOK";
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "cAbout";
			this.ResumeLayout(false);
		}
	}
}
