/*
 * A settings dialog that shows one options page per image format (bmp, tif, jpg, png, gif) in a
 * panel beside a tree, swapping the page when a tree node is selected. The pages and the GDI+
 * encoder for each format are held in static fields that other code can reach. The window position
 * is read from the registry under the parent form's key at first activation and written back on
 * close, and closing also resets the owning child's reference and button.
 */
using System;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace WinFormM
{
	public partial class StorageOptions : Form
	{
		private MdiChild1 m_cMdiChild1;
		private MdiParent m_cMdiParent;

		/// <summary>
		/// Each dialog initialization replaces these shared page instances with new ones built for
		/// the current parent.
		/// </summary>
		internal static StorageOptionsBmp m_bmp;
		internal static StorageOptionsTif m_tif;
		internal static StorageOptionsJpg m_jpg;
		internal static StorageOptionsPng m_png;
		internal static StorageOptionsGif m_gif;

		/// <summary>
		/// Static initializers run in textual order, so this array must stay above the GetCodecInfo
		/// fields, or the lookups would iterate a null array.
		/// </summary>
		private static ImageCodecInfo[] m_Codecs = ImageCodecInfo.GetImageEncoders();
		/// <summary>
		/// Null when the system has no encoder with this MIME type.
		/// </summary>
		internal static ImageCodecInfo m_BmpImageCodecInfo = GetCodecInfo("image/bmp");
		internal static ImageCodecInfo m_GifImageCodecInfo = GetCodecInfo("image/gif");
		internal static ImageCodecInfo m_JpgImageCodecInfo = GetCodecInfo("image/jpeg");
		internal static ImageCodecInfo m_PngImageCodecInfo = GetCodecInfo("image/png");
		internal static ImageCodecInfo m_TifImageCodecInfo = GetCodecInfo("image/tiff");
		/// <summary>
		/// Value names are the prefix plus a suffix, e.g. "WindowPositionStorageOptionsLeft".
		/// </summary>
		const string m_cstrWindowPos = "WindowPositionStorageOptions";
		const string m_cstrWindowPosLeft = "Left";
		const string m_cstrWindowPosTop = "Top";

		public StorageOptions(MdiChild1 cMdiChild1)
		{
			m_cMdiChild1 = cMdiChild1;
			// The cast fails if the child's parent form is not a MdiParent.
			m_cMdiParent = (MdiParent)cMdiChild1.ParentForm;
			InitializeComponent();

			if (!DesignMode)
				StorageOptions_Initialize();

		}

		private void StorageOptions_Initialize()
		{
			cCommon.SetSmallSystemImageList(treeView1);

			// Setting Parent adds the page to panel1, so all five pages sit there until the first
			// selection clears the panel.
			m_bmp = new StorageOptionsBmp(m_cMdiParent);
			m_bmp.Parent = panel1;
			// Node indexes 0 to 4 follow the resource order bmp, tif, jpg, png, gif.
			// Mono's TreeNode deserialization drops the resource's Name, which AfterSelect matches.
			string[] astrNames = { "bmp", "tif", "jpg", "png", "gif" };
			for (int i = 0; i < astrNames.Length; i++) treeView1.Nodes[i].Name = astrNames[i];
			// The wildcard pattern yields the system icon for that file type, and the selected
			// index matches it so the icon does not change when chosen.
			treeView1.Nodes[0].ImageIndex = cCommon.GetSmallIconIndex("*.bmp");
			treeView1.Nodes[0].SelectedImageIndex = treeView1.Nodes[0].ImageIndex;

			m_tif = new StorageOptionsTif(m_cMdiParent);
			m_tif.Parent = panel1;
			treeView1.Nodes[1].ImageIndex = cCommon.GetSmallIconIndex("*.tif");
			treeView1.Nodes[1].SelectedImageIndex = treeView1.Nodes[1].ImageIndex;

			m_jpg = new StorageOptionsJpg(m_cMdiParent);
			m_jpg.Parent = panel1;
			treeView1.Nodes[2].ImageIndex = cCommon.GetSmallIconIndex("*.jpg");
			treeView1.Nodes[2].SelectedImageIndex = treeView1.Nodes[2].ImageIndex;

			m_png = new StorageOptionsPng(m_cMdiParent);
			m_png.Parent = panel1;
			treeView1.Nodes[3].ImageIndex = cCommon.GetSmallIconIndex("*.png");
			treeView1.Nodes[3].SelectedImageIndex = treeView1.Nodes[3].ImageIndex;

			m_gif = new StorageOptionsGif(m_cMdiParent);
			m_gif.Parent = panel1;
			treeView1.Nodes[4].ImageIndex = cCommon.GetSmallIconIndex("*.gif");
			treeView1.Nodes[4].SelectedImageIndex = treeView1.Nodes[4].ImageIndex;
		}

		private void StorageOptions_Activated(object sender, EventArgs e)
		{
			// The saved position is read at the first activation only, so a move made while the
			// dialog is open stays when it is activated again; FormClosed saves it.
			Activated -= StorageOptions_Activated;
			ReadWindowPositionFromRegistry();
		}

		private void StorageOptions_FormClosed(object sender, FormClosedEventArgs e)
		{
			SaveWindowPositionToRegistry();
			// The reset runs only while the child still holds a reference, so its options button
			// is unchecked once.
			if (m_cMdiChild1.m_so != null)
			{
				m_cMdiChild1.m_so = null;
				m_cMdiChild1.tsbtnOptions.Checked = false;
			}
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Clear removes the pages without disposing them, so the static instances can be shown
			// again later.
			panel1.Controls.Clear();

			// A node whose Name matches none of these leaves the panel empty.
			if (e.Node.Name == "bmp")
			{
				panel1.Controls.Add(m_bmp);
			}

			if (e.Node.Name == "tif")
			{
				panel1.Controls.Add(m_tif);
			}

			if (e.Node.Name == "jpg")
			{
				panel1.Controls.Add(m_jpg);
			}

			if (e.Node.Name == "png")
			{
				panel1.Controls.Add(m_png);
			}

			if (e.Node.Name == "gif")
			{
				panel1.Controls.Add(m_gif);
			}
		}

		/// <summary>
		/// Linear search returning the first encoder whose MimeType equals the argument exactly.
		/// </summary>
		private static ImageCodecInfo GetCodecInfo(string mimeType)
		{
			foreach (ImageCodecInfo encoder in m_Codecs)
			{
				if (encoder.MimeType == mimeType)
				{
					return encoder;
				}
			}

			return null;
		}

		#region RegisryFunctions
		internal string getRegistryKey
		{
			get { return m_cMdiParent.getRegistryKey; }
		}

		private void SaveWindowPositionToRegistry()
		{
			// CreateSubKey creates the key if it is missing, so the first save succeeds.
			RegistryKey Keys = Registry.CurrentUser.CreateSubKey(getRegistryKey);

			Keys.SetValue(m_cstrWindowPos + m_cstrWindowPosLeft, Left);
			Keys.SetValue(m_cstrWindowPos + m_cstrWindowPosTop, Top);

			Keys.Close();
		}

		private void ReadWindowPositionFromRegistry()
		{
			RegistryKey Keys = Registry.CurrentUser.OpenSubKey(getRegistryKey);
			if (Keys != null)
			{
				// A missing value defaults to 0, placing the dialog at the screen's top-left edge.
				Left = (int)Keys.GetValue(m_cstrWindowPos + m_cstrWindowPosLeft, 0);
				Top = (int)Keys.GetValue(m_cstrWindowPos + m_cstrWindowPosTop, 0);
				Keys.Close();
			}
		}
		#endregion

	}
}
