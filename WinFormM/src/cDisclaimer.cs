/*
 * Shows the disclaimer text from the resources in a read-only, scrolling box, with the product
 * name put in front of the window title.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WinFormM
{
	/// <summary>
	/// Shows the disclaimer text.
	/// </summary>
	public class cDisclaimer : Form
	{
		private TextBox txtDisclaimer;
		private Button btnOK;

		public cDisclaimer()
		{
			InitializeComponent();
			Text = Application.ProductName + " - " + Text;
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(cDisclaimer));
			this.txtDisclaimer = new TextBox();
			this.btnOK = new Button();
			this.SuspendLayout();
			resources.ApplyResources(this.txtDisclaimer, "txtDisclaimer");
			this.txtDisclaimer.Multiline = true;
			this.txtDisclaimer.ReadOnly = true;
			this.txtDisclaimer.ScrollBars = ScrollBars.Vertical;
			this.txtDisclaimer.Name = "txtDisclaimer";
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Name = "btnOK";
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.Controls.Add(this.txtDisclaimer);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "cDisclaimer";
			this.ResumeLayout(false);
		}
	}
}
