using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace WinFormM
{
	public partial class MdiParent
	{
		/// <summary>The active child when MdiChildActivate was last raised.</summary>
		private Form m_mdiChildActivated;

		/// <summary>
		/// Windows raises MdiChildActivate whenever another child, or none, becomes active. Mono raises it
		/// only when a child is activated through Form.Activate: not when one is chosen from the Window
		/// list or clicked, nor when a child closes. Each of these lays out the MDI client, whose first
		/// visible child is the active one, so its layout raises MdiChildActivate once that has changed.
		/// This also takes a closing child's merged tool bar back before the child and its tool bar are
		/// disposed.
		/// Windows also activates the child that is left after a close, once the closed one is gone;
		/// Mono does not, or does so while the closing one is still there, so the image or thumbnail
		/// window that is left is given its activation once the close has ended.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is MdiClient)
			{
				e.Control.Layout += delegate { if (ActiveMdiChild != m_mdiChildActivated) OnMdiChildActivate(EventArgs.Empty); };
				e.Control.ControlRemoved += delegate
				{
					BeginInvoke((MethodInvoker)delegate
					{
						if (ActiveMdiChild is MdiChild1) ((MdiChild1)ActiveMdiChild).MdiChild1_Activated(this, EventArgs.Empty);
						else if (ActiveMdiChild is MdiChild2) ((MdiChild2)ActiveMdiChild).MdiChild2_Activated(this, EventArgs.Empty);
					});
				};
			}
		}

		protected override void OnMdiChildActivate(EventArgs e)
		{
			m_mdiChildActivated = ActiveMdiChild;
			base.OnMdiChildActivate(e);
		}

		/// <summary>
		/// Mono's print preview and print dialog put their own print controller on a window's print
		/// document and, unlike Windows, leave it there: a print after a preview went to the preview,
		/// a preview after a print to the printer. Once a print or preview has ended, the document
		/// gets the standard controller back.
		/// </summary>
		internal static void KeepStandardPrintController(Control window, PrintDocument document)
		{
			document.EndPrint += delegate
			{
				window.BeginInvoke((MethodInvoker)delegate { document.PrintController = new StandardPrintController(); });
			};
		}

		/// <summary>
		/// Takes a child's merged toolbar back out of the main toolbar. With nothing merged .NET does
		/// nothing, while Mono throws ArgumentNullException, which is taken as the same no-op.
		/// </summary>
		private void RevertMergedToolStrip()
		{
			try
			{
				ToolStripManager.RevertMerge(toolStrip);
			}
			catch (ArgumentNullException)
			{
			}
		}
	}
}
