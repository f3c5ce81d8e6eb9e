using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace WinFormM
{
    public partial class MdiChild1
    {
        /// <summary>
        /// When the main window closes, Windows asks the child windows that are still open until one
        /// cancels; Mono asks the others after a Cancel too, and also those that "No for all" has closed
        /// meanwhile, which have no parent any more.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (IsHandleCreated && !e.Cancel)
                base.OnFormClosing(e);
        }

        /// <summary>
        /// Once a 24-bit picture has been drawn, libgdiplus keeps a drawing surface on its pixels, and
        /// turning the picture by 90, 180 or 270 degrees in place then frees those pixels twice.
        /// Selecting the active frame again lets the surface go first.
        /// </summary>
        private static void ReleaseDrawingSurface(Bitmap bmp)
        {
            bmp.SelectActiveFrame(new FrameDimension(bmp.FrameDimensionsList[0]), 0);
        }
    }
}
