/*
 * Hosts a color editor control in a top-most dialog that belongs to a tree view. Each color change
 * is passed on to OnColorChanged subscribers, and the OK button is painted in the chosen color
 * with inverted text. The constructor takes the tree view's MDI child and that child's MDI parent,
 * whose registry key path holds the dialog's saved left and top under the current user. The
 * position is read at the first activation and written when the form closes, and closing also
 * clears the tree view's reference to the dialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SpecImage.cColorEditor;

namespace WinFormM
{
    public partial class ColorEditorDialog : Form
    {
        #region constants
        /// <summary>
        /// Prefix that is joined with Left or Top to form the two registry value names, such as
        /// WindowPositionColorDialogLeft.
        /// </summary>
        private const string m_cstrWindowPos = "WindowPositionColorDialog";
        private const string m_cstrWindowPosLeft = "Left";
        private const string m_cstrWindowPosTop = "Top";
        #endregion

        #region private variables
        private cTreeView m_cTreeView = null;
        private MdiChild1 m_cMdiChild1 = null;
        private MdiParent m_cMdiParent = null;
        #endregion

        public delegate void ColorChanged(object sender, Color cColor);
        public event ColorChanged OnColorChanged;
        internal void FireColorChanged(object sender, Color cColor)
        {
            // Returns without doing anything when no handler is attached.
            if (OnColorChanged == null) return;
            OnColorChanged(sender, cColor);
        }

        public ColorEditorDialog(cTreeView cTreeView)
        {
            m_cTreeView = cTreeView;
            m_cMdiChild1 = m_cTreeView.m_cMdiChild1;
            // The tree view's m_cMdiChild1 must already be set and its ParentForm must be an
            // MdiParent, or the constructor throws before the controls are built.
            m_cMdiParent = (MdiParent)m_cTreeView.m_cMdiChild1.ParentForm;

            InitializeComponent();
        }

        private void ColorEditorDialog_Load(object sender, EventArgs e)
        {
            this.colorEditorAlpha1.ShowEditor();
            this.colorEditorAlpha1.ColorChanged += new EventHandler(coloreditorEx_ColorChanged);
        }

        private void ColorEditorDialog_Activated(object sender, EventArgs e)
        {
            // Activated fires every time the dialog regains focus, so the saved position is read
            // at the first activation only; a move made since then stays.
            this.ReadWindowPositionFromRegistry();
            this.Activated -= new EventHandler(this.ColorEditorDialog_Activated);
        }

        private void ColorEditorDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.SaveWindowPositionToRegistry();

            // Clears the tree view's back-reference to this dialog once it closes.
            if (m_cTreeView.m_ColorEditorDialog != null)
                m_cTreeView.m_ColorEditorDialog = null;
        }

        private void coloreditorEx_ColorChanged(object sender, EventArgs e)
        {
            // Subscribers receive this dialog as sender, not the editor control that raised the
            // change.
            this.FireColorChanged(this, this.colorEditorAlpha1.Color);

            this.button1.BackColor = this.colorEditorAlpha1.Color;
            this.button1.ForeColor = this.colorInvert(this.button1.BackColor);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public void ColorSelected(object sender, System.Drawing.Color cColor)
        {
            this.colorEditorAlpha1.Color = cColor;

            this.button1.BackColor = this.colorEditorAlpha1.Color;
            this.button1.ForeColor = this.colorInvert(this.button1.BackColor);
        }

        /// <summary>
        /// Reads button1's BackColor instead of the argument, which gives the same result because
        /// both callers pass that value. Each channel is XORed with 0xff and alpha is forced to
        /// opaque, so (255,128,0) becomes (0,127,255).
        /// </summary>
        private Color colorInvert(Color cColor)
        {
            byte r, g, b;

            r = this.button1.BackColor.R;
            g = this.button1.BackColor.G;
            b = this.button1.BackColor.B;

            r = (byte)(r ^ 0xff);
            g = (byte)(g ^ 0xff);
            b = (byte)(b ^ 0xff);

            return Color.FromArgb(255, r, g, b);
        }

        internal string getRegistryKey
        {
            get
            {
                return this.m_cMdiParent.getRegistryKey;
            }
        }

        private void SaveWindowPositionToRegistry()
        {
            // CreateSubKey opens the key under HKEY_CURRENT_USER, or creates it if it is absent,
            // so saving works on first use.
            Microsoft.Win32.RegistryKey keyCurrentUser =
                 Microsoft.Win32.Registry.CurrentUser.CreateSubKey(this.getRegistryKey);

            keyCurrentUser.SetValue(ColorEditorDialog.m_cstrWindowPos + ColorEditorDialog.m_cstrWindowPosLeft, this.Left);
            keyCurrentUser.SetValue(ColorEditorDialog.m_cstrWindowPos + ColorEditorDialog.m_cstrWindowPosTop, this.Top);

            keyCurrentUser.Close();
        }

        private void ReadWindowPositionFromRegistry()
        {
            Microsoft.Win32.RegistryKey keyCurrentUser =
                 Microsoft.Win32.Registry.CurrentUser.OpenSubKey(this.getRegistryKey);

            // If the key doesn't exist yet, the designer position stays; if a single value is
            // missing, that coordinate falls back to 0.
            if (keyCurrentUser != null)
            {
                this.Left = (int)keyCurrentUser.GetValue(ColorEditorDialog.m_cstrWindowPos + ColorEditorDialog.m_cstrWindowPosLeft, 0);
                this.Top = (int)keyCurrentUser.GetValue(ColorEditorDialog.m_cstrWindowPos + ColorEditorDialog.m_cstrWindowPosTop, 0);

                keyCurrentUser.Close();
            }
        }
    }
}
