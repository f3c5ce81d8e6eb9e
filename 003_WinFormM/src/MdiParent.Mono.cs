using System;
using System.Windows.Forms;

namespace WinFormM
{
	public partial class MdiParent
	{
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
