using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace WinFormM
{
	public partial class MdiParent
	{
		/// <summary>
		/// Windows raises MdiChildActivate with no active child once the last child window has
		/// closed; Mono raises none, so the MDI client's removal of the last child raises it here.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is MdiClient)
				e.Control.ControlRemoved += delegate { if (MdiChildren.Length == 0) OnMdiChildActivate(EventArgs.Empty); };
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
