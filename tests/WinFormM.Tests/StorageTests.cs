/*
 * Tests Gdip's image saving, the TIFF and JPEG storage options kept in the registry, and the
 * conversion of a packed DIB into a Bitmap. Each test gets its own temporary folder and a shown
 * main window; both come from field initialisers, which run before the constructor body shows the
 * window. Dispose removes the options subkeys and the saved dialog position, clears the static
 * m_jpg and deletes the folder, so no test can see another's options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GdiPlusLib;
using Microsoft.Win32;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// Saving an image: the format named by the file's extension, the storage options' encoder
    /// parameters, the TIFF option texts, and a scanned page (packed DIB) turned into a Bitmap.
    /// </summary>
    public class StorageTests : IDisposable
    {
        private readonly string m_strDir = NewFolder("StorageTests");
        private readonly MdiParent m_main = NewMainWindow();

        public StorageTests()
        {
            m_main.Show();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(m_main.getRegistryKey + @"\OptionsJpg", false);
            Registry.CurrentUser.DeleteSubKeyTree(m_main.getRegistryKey + @"\OptionsTif", false);
            DeleteValues(m_main.getRegistryKey, "WindowPositionStorageOptionsLeft", "WindowPositionStorageOptionsTop");
            // m_jpg is static and would otherwise carry one test's JPEG options into the next.
            typeof(StorageOptions).GetField("m_jpg", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            m_main.Dispose();
            Directory.Delete(m_strDir, true);
        }

        [Fact]
        public void TiffOptionTexts_TranslateToEncoderValuesAndBack()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StorageOptionsTif));
            StorageOptionsTranslation t = new StorageOptionsTranslation();
            // the combo's texts in the language chosen, as Language > German or English sets it
            foreach (string strCulture in new[] { "en-US", "de-DE" })
            {
                CultureInfo culture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(strCulture);
                foreach (string strCombo in new[] { "comboBox2.Items", "comboBox3.Items" })
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Windows Forms stores a combo's items under its key, then the key with 1,
                        // 2 and so on, so i = 0 takes the bare key.
                        string strText = resources.GetString(strCombo + (i == 0 ? "" : i.ToString()), culture);
                        long lValue = t.Format(strText);
                        // Items map to consecutive encoder values: for example the third
                        // compression item, i = 2, is CompressionLZW + 2, which is
                        // CompressionCCITT4.
                        long lFirst = strCombo == "comboBox2.Items" ? (long)EncoderValue.TransformRotate90 : (long)EncoderValue.CompressionLZW;
                        Assert.Equal(lFirst + i, lValue);
                        Assert.Equal(strText, t.Format(lValue));
                    }
                }
                // Zero must also survive the trip to text and back.
                Assert.Equal(0L, t.Format(t.Format(0L)));
            }
            English();
        }

        [Fact]
        public void StorageOptionsDialog_KeepsAMoveWhenActivatedAgain_AndItsColourDepthBoxTakesTextThatIsNoNumber()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_main.getRegistryKey))
            {
                key.SetValue("WindowPositionStorageOptionsLeft", 40);
                key.SetValue("WindowPositionStorageOptionsTop", 50);
            }
            MdiChild1 child = (MdiChild1)Call(m_main, "newMdiChild1");
            // The options button creates child.m_so, read on the next line.
            Click(child, "tsbtnOptions_Click");
            StorageOptions so = child.m_so;
            Call(so, "OnActivated", EventArgs.Empty);
            // On first activation the dialog takes the position stored in the registry.
            Assert.Equal(new Point(40, 50), so.Location);
            // moved by the user, another window activated, then the dialog again
            so.Location = new Point(300, 200);
            Call(so, "OnActivated", EventArgs.Empty);
            Assert.Equal(new Point(300, 200), so.Location);

            ComboBox colourDepth = Get<ComboBox>(StorageOptions.m_tif, "comboBox1");
            // Only the number is stored; the empty and non-numeric texts that follow must neither
            // throw nor replace the stored 24.
            colourDepth.Text = "24";
            colourDepth.Text = "";
            colourDepth.Text = "x";
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(m_main.getRegistryKey + @"\OptionsTif"))
                Assert.Equal(24, key.GetValue("ColorDepthValue"));
            so.Close();
        }

        private long SaveJpeg(Bitmap bmp, int nQuality)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_main.getRegistryKey + @"\OptionsJpg"))
            {
                key.SetValue("Quality", 1, RegistryValueKind.DWord);
                key.SetValue("QualityValue", nQuality, RegistryValueKind.DWord);
            }
            // Cleared after the registry is written so that the quality just set is the one in
            // force for this save.
            typeof(StorageOptions).GetField("m_jpg", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            // The upper-case .JPG extension must still select JPEG, which the RawFormat check
            // confirms.
            string strFile = Path.Combine(m_strDir, "q" + nQuality + ".JPG");
            string strResult = "";
            Assert.True(Gdip.SaveImage(bmp, strFile, ref strResult), strResult);
            using (Image saved = Image.FromFile(strFile))
                Assert.Equal(ImageFormat.Jpeg, saved.RawFormat);
            return new FileInfo(strFile).Length;
        }

        [Fact]
        public void SaveImage_UsesTheExtensionsFormat_WithTheJpegQualityOfTheStorageOptions()
        {
            using (Bitmap bmp = new Bitmap(200, 200, PixelFormat.Format24bppRgb))
            {
                // Seeded random noise barely compresses, so the file size depends strongly on
                // quality, and the run repeats exactly.
                Random r = new Random(1);
                for (int y = 0; y < 200; y++)
                    for (int x = 0; x < 200; x++)
                        bmp.SetPixel(x, y, Color.FromArgb(r.Next(256), r.Next(256), r.Next(256)));

                // At quality 5 the file must be less than half the size it is at quality 100.
                Assert.True(SaveJpeg(bmp, 5) * 2 < SaveJpeg(bmp, 100));

                string strResult = "";
                // An unknown extension fails, and the message names the file.
                Assert.False(Gdip.SaveImage(bmp, Path.Combine(m_strDir, "x.abc"), ref strResult));
                Assert.Contains("x.abc", strResult);
            }
        }

        [Fact]
        public void BitmapFromDIB_TurnsABottomUpPalettedPageUpright()
        {
            // 3 x 2 pixels, 8 bpp, two palette colours; rows are stored bottom-up, 4 bytes each.
            byte[] dib = new byte[40 + 2 * 4 + 2 * 4];
            BitConverter.GetBytes(40).CopyTo(dib, 0);
            BitConverter.GetBytes(3).CopyTo(dib, 4);
            BitConverter.GetBytes(2).CopyTo(dib, 8);
            BitConverter.GetBytes((short)1).CopyTo(dib, 12);
            BitConverter.GetBytes((short)8).CopyTo(dib, 14);
            // The header's pixels-per-metre fields: 11811 × 0.0254 ≈ 300 per inch, which the
            // resolution assertion expects.
            BitConverter.GetBytes(11811).CopyTo(dib, 24);
            BitConverter.GetBytes(11811).CopyTo(dib, 28);
            BitConverter.GetBytes(2).CopyTo(dib, 32);
            BitConverter.GetBytes(0x000000FF).CopyTo(dib, 40);   // 0: blue
            BitConverter.GetBytes(0x00FF0000).CopyTo(dib, 44);   // 1: red
            new byte[] { 0, 0, 0, 0 }.CopyTo(dib, 48);           // bottom row: blue
            new byte[] { 1, 0, 1, 0 }.CopyTo(dib, 52);           // top row: red blue red

            IntPtr p = Marshal.AllocHGlobal(dib.Length);
            try
            {
                Marshal.Copy(dib, 0, p, dib.Length);
                // p + 48 skips header and palette, so it points at the pixel rows.
                using (Bitmap bmp = Gdip.BitmapFromDIB(p, p + 48))
                {
                    Assert.Equal(new Size(3, 2), bmp.Size);
                    // Bottom-up storage puts the row stored second on top, so (0, 0) is red and
                    // (1, 0) blue, while the bottom row, y = 1, is all blue.
                    Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(1, 0).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(2, 1).ToArgb());
                    Assert.Equal(300, (int)Math.Round(bmp.HorizontalResolution));
                }
            }
            finally
            {
                // The unmanaged copy is freed even when an assertion fails.
                Marshal.FreeHGlobal(p);
            }
        }
    }
}
