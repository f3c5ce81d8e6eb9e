/*
 * Runs the image editing commands of MdiChild1 on a known picture and checks the pixels, sizes and
 * status bar text they leave. The constructor builds the main window and draws a 200 x 150 picture
 * of four coloured quarters. It opens the picture through OnMruFile and keeps the active child
 * that results. Each test clicks tool strip and menu items by name. Saved writes the current
 * bitmap through the program's own save routine and reads it back, so a test checks what would
 * reach a file, while Picture is the bitmap in memory. Most edits are undone before the next one,
 * so each starts from the original quarters.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// The image window's edit jobs (issue 10), tried behind the licence check (BehindTheCheck): the
    /// main window is built without its Load handler, an image of four coloured quarters is opened as
    /// the program opens a recent file, and the edits run through their menu items and tool bar buttons.
    /// </summary>
    public class EditTests : IDisposable
    {
        /// <summary>
        /// Fills the bottom right quarter. Its three different channels, 128, 64 and 32, show how a
        /// filter changed each of them.
        /// </summary>
        private static readonly Color Brown = Color.FromArgb(128, 64, 32);
        private readonly string m_dir = NewFolder("EditTests");
        private readonly MdiParent m_main;
        private readonly MdiChild1 m_child;

        public EditTests()
        {
            English();
            m_main = NewMainWindow();
            RecentFiles(m_main);
            m_main.Show();

            // Quarters of 100 x 75 on a red ground: top left red, top right lime, bottom left
            // blue, bottom right brown. The points (10,10), (150,10), (10,100) and (150,100) each
            // fall in one quarter.
            string strFile = BehindTheCheck.Picture(Path.Combine(m_dir, "quarters.png"), 200, 150, Color.Red, ImageFormat.Png, 96, PixelFormat.Format24bppRgb, bmp =>
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.FillRectangle(Brushes.Lime, 100, 0, 100, 75);
                    g.FillRectangle(Brushes.Blue, 0, 75, 100, 75);
                    using (SolidBrush brush = new SolidBrush(Brown))
                        g.FillRectangle(brush, 100, 75, 100, 75);
                }
            });
            // Index -1 with a path opens the file the way the main window opens a recent file, and
            // the new window becomes the active MDI child.
            Call(m_main, "OnMruFile", -1, strFile);
            m_child = (MdiChild1)m_main.ActiveMdiChild;
            // Runs pending messages so the new window has finished showing before a test starts.
            Application.DoEvents();
        }

        public void Dispose()
        {
            Close(m_main);
            Directory.Delete(m_dir, true);
        }

        private Bitmap Picture
        {
            // Read on every use, so a test always sees the bitmap after the latest edit.
            get { return m_child.CurrentBmp; }
        }

        private void Click(string strItem)
        {
            Get<ToolStripItem>(m_child, strItem).PerformClick();
        }

        /// <summary>The picture as the program saves it, read back.</summary>
        private Bitmap Saved()
        {
            string strFile = Path.Combine(m_dir, "saved.png"), strResult = "";
            // On failure SaveImage returns false and fills strResult, which the assert then shows.
            Assert.True(GdiPlusLib.Gdip.SaveImage(Picture, strFile, ref strResult), strResult);
            // A Bitmap made from a file keeps that file open. Copying into a new Bitmap and
            // disposing the first lets the next call overwrite saved.png.
            using (Bitmap bmp = new Bitmap(strFile))
                return new Bitmap(bmp);
        }

        private static string Rgb(Bitmap bmp, int x, int y)
        {
            Color c = bmp.GetPixel(x, y);
            // Alpha is left out, so only colour is compared.
            return c.R + "," + c.G + "," + c.B;
        }

        /// <summary>Opens the dialog through strItem, sets its first number field and clicks OK.</summary>
        private void Dialog(string strItem, decimal value)
        {
            Answering(() => Click(strItem), dialog =>
            {
                // The first NumericUpDown among the dialog's direct controls gets the value, and
                // the accept button confirms it as OK would.
                dialog.Controls.OfType<NumericUpDown>().First().Value = value;
                ((IButtonControl)dialog.AcceptButton).PerformClick();
                return null;
            });
        }

        private string Status
        {
            // Size and bit depth joined by a space, for example "60 x 40 24 bpp".
            get { return Get<ToolStripStatusLabel>(m_main, "tslblSize").Text + " " + Get<ToolStripStatusLabel>(m_main, "tslblBpp").Text; }
        }

        [Fact]
        public void MouseSelection_CopyPasteAndCrop()
        {
            MdiChild1Panel2 panel = m_child.MdiChild1Panel2;
            panel.Refresh();
            Rectangle draw = Get<Rectangle>(panel, "m_drawRect");
            double zoom = m_child.Zoom;
            // Picture coordinates become panel coordinates through the drawn rectangle's origin
            // and the zoom; picture points (20,20) to (80,60) select a 60 x 40 area.
            Point from = new Point(draw.X + (int)Math.Round(20 * zoom), draw.Y + (int)Math.Round(20 * zoom));
            Point to = new Point(draw.X + (int)Math.Round(80 * zoom), draw.Y + (int)Math.Round(60 * zoom));
            // the selection's own events, as the window raises them for a left-button drag
            Call(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Call(panel, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, to.X, to.Y, 0));
            // The expected rectangle holds the start corner (20,20) and the end corner (80,60),
            // not a size: the copy below is 60 x 40.
            Assert.Equal(new Rectangle(20, 20, 80, 60), panel.selectedRectangle);
            Assert.True(Get<ToolStripItem>(m_child, "menuKopieren").Enabled);

            Click("menuKopieren");
            Application.DoEvents();
            // DoEvents runs pending messages before the clipboard is read back.
            Assert.Equal(new Size(60, 40), Clipboard.GetImage().Size);
            Click("menuEinfuegen");
            // Paste opens a new window that becomes active, a different object from the source
            // window.
            MdiChild1 pasted = (MdiChild1)m_main.ActiveMdiChild;
            Assert.NotSame(m_child, pasted);
            Assert.Equal(new Size(60, 40), pasted.CurrentBmp.Size);
            // the pasted picture is edited as any other: cut through its own menu items
            Get<ToolStripItem>(pasted, "menuAlleMarkieren").PerformClick();
            Get<ToolStripItem>(pasted, "menuAusschneiden").PerformClick();
            // Select all and Cut on the pasted picture leave white at (30,20), inside its 60 x 40.
            Assert.Equal("255,255,255", Rgb(pasted.CurrentBmp, 30, 20));
            pasted.Dispose();

            panel.selectedRectangle = new Rectangle(20, 20, 80, 60);
            // The selection is set directly, then MdiChild1_SetMenuButtonStatus brings the menu
            // items in line with it before Crop is clicked.
            Call(m_child, "MdiChild1_SetMenuButtonStatus");
            Click("menuBeschneiden");
            Bitmap saved = Saved();
            Assert.Equal(new Size(60, 40), saved.Size);
            // Pixel (59,39) of the crop is picture pixel (79,59), inside the red quarter, which
            // ends at x 100 and y 75.
            Assert.Equal("255,0,0", Rgb(saved, 59, 39));
            Assert.Equal("60 x 40 24 bpp", Status);
            Click("tsbtnUndo");
            Assert.Equal(new Size(200, 150), Picture.Size);
        }

        [Fact]
        public void SelectAll_CutUndoRedo()
        {
            Click("menuAlleMarkieren");
            Assert.Equal(new Rectangle(0, 0, 200, 150), m_child.MdiChild1Panel2.selectedRectangle);
            Click("menuAusschneiden");
            // (150,100) lies in the brown quarter; after Cut it is white in the saved file, and
            // the window counts as changed.
            Assert.Equal("255,255,255", Rgb(Saved(), 150, 100));
            Assert.True(Get<bool>(m_child, "ImgContentsChanged"));

            Click("tsbtnUndo");
            // Undo restores brown and keeps the 96 dpi of the opened file.
            Assert.Equal("128,64,32", Rgb(Picture, 150, 100));
            Assert.Equal(96f, Picture.HorizontalResolution);
            Click("tsbtnRedo");
            Assert.Equal("255,255,255", Rgb(Picture, 150, 100));
            Click("tsbtnUndo");
            // a new edit drops what could be redone
            Click("tsbtnMirror");
            Assert.False(Get<ToolStripItem>(m_child, "tsbtnRedo").Enabled);

            // The test expects a second Select all to clear the selection, which disables Cut.
            Click("menuAlleMarkieren");
            Click("menuAlleMarkieren");
            Assert.False(Get<ToolStripItem>(m_child, "menuAusschneiden").Enabled);
        }

        [Fact]
        public void RotateFlipMirror_UndoSeveralSteps()
        {
            Click("tsbtnRotateR90");
            Bitmap saved = Saved();
            // A right turn of 90 degrees swaps width and height to 150 x 200 and brings the bottom
            // left quarter, blue, to the top left.
            Assert.Equal(new Size(150, 200), saved.Size);
            Assert.Equal("0,0,255", Rgb(saved, 0, 0));
            Assert.Equal("150 x 200 24 bpp", Status);
            Click("tsbtnRotateR180");
            // 90 + 180 + 270 is 540, a half turn, so the top left pixel comes from the bottom
            // right quarter, brown.
            Click("tsbtnRotateR270");
            Assert.Equal("128,64,32", Rgb(Picture, 0, 0));

            ToolStripDropDownButton undo = Get<ToolStripDropDownButton>(m_child, "tsbtnUndo");
            // Item 2 of the undo drop down undoes three steps at once: red is back, and all three
            // steps sit in the redo list. The click handler is called directly, as a click in the
            // drop down would call it.
            undo.DropDownItems[2].Select();
            Call(m_child, "tsbtnUndo_DropDownItemClicked", undo, new ToolStripItemClickedEventArgs(undo.DropDownItems[2]));
            Assert.Equal("255,0,0", Rgb(Picture, 0, 0));
            Assert.Equal(3, Get<ToolStripDropDownButton>(m_child, "tsbtnRedo").DropDownItems.Count);

            // On the unturned picture, Flip brings blue to the top left, and Mirror then brings
            // brown. Flip therefore turns top to bottom and Mirror left to right.
            Click("tsbtnFlip");
            Assert.Equal("0,0,255", Rgb(Saved(), 0, 0));
            Click("tsbtnMirror");
            Assert.Equal("128,64,32", Rgb(Saved(), 0, 0));
        }

        [Fact]
        public void RotateByDegrees_StartsFromTheUnturnedPicture()
        {
            // Each value set in the angle box turns the original picture, not the last turned one.
            Click("tsbtnRotateDegree");
            NumericUpDown degrees = Get<ToolStripNumericUpDown.ToolStripNumericUpDown>(m_child, "tsudRotateDegree").NumericUpDownControl;
            degrees.Value = 30;
            Size turned = Picture.Size;
            degrees.Value = 45;
            // 45 degrees on 200 x 150 gives about 350 × 0.707, so 247 in both directions. The
            // corner (2,2) lies outside the turned picture and is white.
            Assert.Equal(new Size(247, 247), Picture.Size);
            Assert.Equal("255,255,255", Rgb(Saved(), 2, 2));
            // The whole series of angles stays a single undo step.
            Assert.Single(Get<ToolStripDropDownButton>(m_child, "tsbtnUndo").DropDownItems.Cast<ToolStripItem>());
            // a zoom between two steps leaves the unturned picture their start
            Click("tsbtnZoomIn");
            degrees.Value = 30;
            // Had 30 been added to the 45 already applied, the size would differ from the one
            // measured at 30 before.
            Assert.Equal(turned, Picture.Size);
            Assert.Single(Get<ToolStripDropDownButton>(m_child, "tsbtnUndo").DropDownItems.Cast<ToolStripItem>());
            Click("tsbtnUndo");
            Assert.Equal(new Size(200, 150), Picture.Size);
        }

        [Fact]
        public void GreyAndBlackWhite()
        {
            Click("tsbtnGrayScale");
            Assert.Equal("54,54,54", Rgb(Saved(), 10, 10));
            Click("tsbtnUndo");
            // Black and white turns red to black and lime to white, and the status shows 1 bpp.
            Click("tsbtnBlackWhite");
            Bitmap saved = Saved();
            Assert.Equal("0,0,0", Rgb(saved, 10, 10));
            Assert.Equal("255,255,255", Rgb(saved, 150, 10));
            Assert.Equal("200 x 150 1 bpp", Status);
            Click("tsbtnUndo");
            Assert.Equal("255,0,0", Rgb(Picture, 10, 10));
        }

        [Fact]
        public void FilterDialogs()
        {
            // A value of 100 gives 100 x 75, so the height follows the width: 150 × 100 / 200 =
            // 75.
            Dialog("tsbtnResize", 100);
            Assert.Equal(new Size(100, 75), Saved().Size);
            Assert.Equal("100 x 75 24 bpp", Status);
            Click("tsbtnUndo");
            Dialog("tsbtnBrightness", 50);
            // Brightness 50 adds 50 to each channel of brown: 128,64,32 becomes 178,114,82.
            Assert.Equal("178,114,82", Rgb(Saved(), 150, 100));
            Click("tsbtnUndo");
            Dialog("tsbtnContrast", 50);
            Assert.NotEqual("128,64,32", Rgb(Saved(), 150, 100));
            Click("tsbtnUndo");
            // Saturation -100 turns red into a grey of 128.
            Dialog("tsbtnSaturation", -100);
            Assert.Equal("128,128,128", Rgb(Saved(), 10, 10));
            Click("tsbtnUndo");
            // A hue shift of 240 moves red, at 0, to blue.
            Dialog("tsbtnHueModifier", 240);
            Assert.Equal("0,0,255", Rgb(Saved(), 10, 10));
            Click("tsbtnUndo");
            Dialog("tsbtnGamma", 2);
            Assert.NotEqual("128,64,32", Rgb(Saved(), 150, 100));
            Click("tsbtnUndo");
            Dialog("tsbtnHSLFiltering", 30);
            // hues from 30 on are kept, red (0) becomes black
            Bitmap saved = Saved();
            Assert.Equal("0,0,0", Rgb(saved, 10, 10));
            // Lime at (150,10) has a hue of 120 and is kept.
            Assert.Equal("0,255,0", Rgb(saved, 150, 10));
            Click("tsbtnUndo");
            // After the last Undo brown is back, so every dialog's change was one undo step.
            Assert.Equal("128,64,32", Rgb(Picture, 150, 100));
        }

        [Fact]
        public void HslColourSpace_LiveAndCancel()
        {
            ToolStripSplitButton button = Get<ToolStripSplitButton>(m_child, "tsbtnHSLColorSpace");
            foreach (string strAnswer in new[] { "Cancel", "OK" })
            {
                string strLive = null;
                // Answering returns the dialog's type name with a newline, which shows the
                // callback ran on the HSL dialog.
                Assert.Equal(typeof(HSLColorSpaceForm).Name + "\n", Answering(button.PerformButtonClick, dialog =>
                {
                    dialog.Controls.OfType<TrackBar>().First().Value = 120;
                    // Read while the dialog is still open: hue 120 already shows red as green
                    // before OK or Cancel.
                    strLive = Rgb(Picture, 10, 10);
                    (strAnswer == "OK" ? (IButtonControl)dialog.AcceptButton : dialog.CancelButton).PerformClick();
                    return dialog.GetType().Name;
                }));
                Assert.Equal("0,255,0", strLive);
                Assert.Equal(strAnswer == "OK" ? "0,255,0" : "255,0,0", Rgb(Saved(), 10, 10));
            }
            // One Undo is enough: the cancelled run left no step, and the accepted run left one.
            Click("tsbtnUndo");
            Assert.Equal("255,0,0", Rgb(Picture, 10, 10));
        }
    }
}
