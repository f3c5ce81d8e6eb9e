using System;
using System.Windows.Forms;

namespace WinFormM
{
	static class Program
	{
		/// <summary>
		/// Entry point. STA is needed for the clipboard and drag and drop.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Mono only (no-op elsewhere): lets the clipboard carry bitmaps, for Copy/Paste and the Acrobat stand-in.
			Acrobat.MonoClipboard.CarryBitmaps();
			Application.Run(new MdiParent(args));
		}
	}
}
