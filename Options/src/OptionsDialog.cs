/*
 * Builds a tabbed options dialog whose eight option pages are created once and then trimmed to the
 * tabs that suit the running executable's file name. A click on the supplied menu item shows the
 * dialog modally in a loop. Each pass refreshes every page, shows the dialog, and saves every page
 * on OK or Apply; Apply then shows the dialog again, while OK or Cancel ends the loop. Tab
 * selection events turn the visible tab index back into the original page number, so the right
 * page handles them. Messages from the pages go through this dialog's OnMessage event, which
 * forwards to the handler given to the constructor.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using System.Resources;
using System.Runtime.InteropServices.ComTypes;

namespace Options
{
    public class OptionsDialog : Form
    {
        /// <summary>
        /// Shared settings object; its ProgramName decides which tabs stay, and it is passed to
        /// every page.
        /// </summary>
        private Options m_cParent;
        /// <summary>
        /// Page controls, one per tab, created in cOptionsInitialize; each is hosted inside the
        /// TabPage field of the same name below.
        /// </summary>
        internal OptionsTrace m_OptionsTrace;
        internal OptionsThumbs m_OptionsThumbs;
        internal OptionsAssign m_OptionsAssign;
        internal OptionsMusic m_OptionsMusic;
        internal OptionsFileMask m_OptionsFiles;
        internal OptionsChars m_OptionsChars;
        internal OptionsDatabaseCddb m_OptionsDatabaseCddb;
        internal OptionsDatabasePlan m_OptionsDatabasePlan;
        private System.Windows.Forms.Button btnOkay;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Disabled before each showing and after each Apply; internal, so other classes in the
        /// assembly can reach it.
        /// </summary>
        internal System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Tab hosts; their order in tabControl1 (0 to 7, set in InitializeComponent) is the
        /// numbering used by RemoveProgramTabPages and DetermineProgramTabPage.
        /// </summary>
        private System.Windows.Forms.TabPage OptionsTrace;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage OptionsThumbs;
        private System.Windows.Forms.TabPage OptionsAssign;
        private System.Windows.Forms.TabPage OptionsMusic;
        private System.Windows.Forms.TabPage OptionsFiles;
        private System.Windows.Forms.TabPage OptionsChars;
        private System.Windows.Forms.TabPage OptionsDatabaseCddb;
        private System.Windows.Forms.TabPage OptionsDatabasePlan;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Reached only through the public constructor's this() chain, so designer controls exist
        /// before any page is attached.
        /// </summary>
        private OptionsDialog()
        {
            InitializeComponent();
        }

        public OptionsDialog(Options cParent,
                             ToolStripMenuItem menuOptions,
                             Options.MessageHandler OnMessage)
            : this()
        {
            // The dialog is only shown from this menu click, never by the constructor.
            menuOptions.Click += new EventHandler(menuOptions_Click);

            // Binds the caller's handler's Invoke, so the handler must not be null; this must run
            // before cOptionsInitialize, which reads OnMessage.Invoke.
            this.OnMessage += new MessageHandler(OnMessage.Invoke);

            this.m_cParent = cParent;

            Options.writeTrace(4, "ExecutablePath " + Path.GetFileNameWithoutExtension(Application.ExecutablePath));
            // The title suffix uses ProgramName as it was before the assignment below.
            if (Path.GetFileNameWithoutExtension(Application.ExecutablePath) == "WinAuthM")
                if (this.m_cParent.ProgramName != "")
                    this.Text += " - " + this.m_cParent.ProgramName;
            // Both branches leave ProgramName equal to the executable's file name; a running
            // WinAuthM always ends up with "WinAuthM".
            if (Path.GetFileNameWithoutExtension(Application.ExecutablePath) == "WinAuthM" && this.m_cParent.ProgramName == "")
                this.m_cParent.ProgramName = "WinAuthM";
            else
                this.m_cParent.ProgramName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            Options.writeTrace(4, "Program " + this.m_cParent.ProgramName);

            // Pages are not built when the form is being designed.
            if (!this.DesignMode)
                cOptionsInitialize();
        }

        /// <summary>
        /// Creates the eight pages, each with this dialog, the shared settings object, and its own
        /// delegate into OnMessage. Tab trimming comes last because it needs ProgramName, which the
        /// constructor has already set.
        /// </summary>
        private void cOptionsInitialize()
        {
            m_OptionsTrace = new OptionsTrace(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            m_OptionsTrace.Parent = this.OptionsTrace;

            this.m_OptionsThumbs = new OptionsThumbs(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            this.m_OptionsThumbs.Parent = OptionsThumbs;

            this.m_OptionsAssign = new OptionsAssign(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            this.m_OptionsAssign.Parent = OptionsAssign;

            this.m_OptionsMusic = new OptionsMusic(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            this.m_OptionsMusic.Parent = OptionsMusic;

            this.m_OptionsFiles = new OptionsFileMask(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            this.m_OptionsFiles.Parent = OptionsFiles;

            this.m_OptionsChars = new OptionsChars(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            this.m_OptionsChars.Parent = OptionsChars;

            this.m_OptionsDatabaseCddb = new OptionsDatabaseCddb(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            this.m_OptionsDatabaseCddb.Parent = OptionsDatabaseCddb;

            this.m_OptionsDatabasePlan = new OptionsDatabasePlan(this, m_cParent, new MessageHandler(OnMessage.Invoke));
            this.m_OptionsDatabasePlan.Parent = OptionsDatabasePlan;

            RemoveProgramTabPages();
        }

        #region Events
        /// <summary>
        /// Each menu click runs one full display loop; the bool result of cOptionsDisplay is not
        /// used here.
        /// </summary>
        private void menuOptions_Click(object sender, EventArgs e)
        {
            // Do application logic...
            StartPosition = FormStartPosition.CenterParent;
            btnApply.Enabled = false;   // must be set before dialog displays
            cOptionsDisplay();
        }

        #endregion Events

        #region Options
        /// <summary>
        /// Returns false on Cancel and true on OK. The Apply button's DialogResult is Yes, so Yes
        /// means save and show again with Apply disabled. Any other result loops without saving.
        /// Closing the window from its title bar also yields Cancel.
        /// </summary>
        private bool cOptionsDisplay()
        {
            while (true) {
                // Every page reloads its controls before each showing, including after an Apply,
                // so no page shows stale values.
                m_OptionsTrace.cTabPageSelected();
                m_OptionsThumbs.cTabPageSelected();
                m_OptionsAssign.cTabPageSelected();
                m_OptionsMusic.cTabPageSelected();
                m_OptionsFiles.cTabPageSelected();
                m_OptionsChars.cTabPageSelected();
                m_OptionsDatabaseCddb.cTabPageSelected();
                m_OptionsDatabasePlan.cTabPageSelected();
                m_OptionsTrace.Select();  // force tray into focus
                DialogResult sDialogResult = ShowDialog();
                if (sDialogResult == DialogResult.Cancel)
                    return false;
                if (sDialogResult == DialogResult.OK || sDialogResult == DialogResult.Yes) {
                    m_OptionsTrace.cTabPageSaveOptions();
                    m_OptionsThumbs.cTabPageSaveOptions();
                    m_OptionsAssign.cTabPageSaveOptions();
                    m_OptionsMusic.cTabPageSaveOptions();
                    m_OptionsFiles.cTabPageSaveOptions();
                    m_OptionsChars.cTabPageSaveOptions();
                    m_OptionsDatabaseCddb.cTabPageSaveOptions();
                    m_OptionsDatabasePlan.cTabPageSaveOptions();
                }
                if (sDialogResult == DialogResult.OK)
                    return true;
                if (sDialogResult == DialogResult.Yes)
                    btnApply.Enabled = false;
            }
        }
        #endregion Options

        #region Events

        /// <summary>
        /// No code is needed here: the button's DialogResult of OK closes the dialog, and
        /// cOptionsDisplay does the saving.
        /// </summary>
        private void btnOkay_Click(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Runs before the Cancel DialogResult closes the dialog; Esc reaches it too, because
            // btnCancel is the form's CancelButton.
            cBtnCancelClicked();
        }

        private void cBtnCancelClicked()
        {
            
            // Close the CDDB Database
            string err;
            // A failed close only shows a warning with the returned text; the dialog still closes
            // as Cancel.
            if (!Options.CloseCddbDatabase(out err))    MessageBox.Show(err, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion Events

        #region Tabs

        /// <summary>
        /// e.TabPageIndex counts only visible tabs, so it is mapped back to the original page
        /// number first. For example, in WinCddbM visible tab 1 is page 3, Music.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            switch (DetermineProgramTabPage(e.TabPageIndex)) {
                case 0:
                    m_OptionsTrace.Select();  // force tray into focus
                    m_OptionsTrace.cTabPageSelected();
                    break;
                case 1:
                    m_OptionsThumbs.Select();  // force tray into focus
                    m_OptionsThumbs.cTabPageSelected();
                    break;
                case 2:
                    m_OptionsAssign.Select();  // force tray into focus
                    m_OptionsAssign.cTabPageSelected();
                    break;
                case 3:
                    m_OptionsMusic.Select();  // force tray into focus
                    m_OptionsMusic.cTabPageSelected();
                    break;
                case 4:
                    m_OptionsFiles.Select();  // force tray into focus
                    m_OptionsFiles.cTabPageSelected();
                    break;
                case 5:
                    m_OptionsChars.Select();  // force tray into focus
                    m_OptionsChars.cTabPageSelected();
                    break;
                case 6:
                    m_OptionsDatabaseCddb.Select();  // force tray into focus
                    m_OptionsDatabaseCddb.cTabPageSelected();
                    break;
                case 7:
                    m_OptionsDatabasePlan.Select();  // force tray into focus
                    m_OptionsDatabasePlan.cTabPageSelected();
                    break;
            }
        }

        /// <summary>
        /// Uses the same index mapping as tabControl1_Selected, so the page being left gets its
        /// deselect call.
        /// </summary>
        private void tabControl1_Deselected(object sender, TabControlEventArgs e)
        {
            switch (DetermineProgramTabPage(e.TabPageIndex)) {
                case 0:
                    m_OptionsTrace.cTabPageDeselected();
                    break;
                case 1:
                    m_OptionsThumbs.cTabPageDeselected();
                    break;
                case 2:
                    m_OptionsAssign.cTabPageDeselected();
                    break;
                case 3:
                    m_OptionsMusic.cTabPageDeselected();
                    break;
                case 4:
                    m_OptionsFiles.cTabPageDeselected();
                    break;
                case 5:
                    m_OptionsChars.cTabPageDeselected();
                    break;
                case 6:
                    m_OptionsDatabaseCddb.cTabPageDeselected();
                    break;
                case 7:
                    m_OptionsDatabasePlan.cTabPageDeselected();
                    break;
            }
        }

        /// <summary>
        /// Removes tabs from the highest index down, so earlier indices do not shift mid-removal.
        /// Kept pages: WinBrowseM, WinFileM and WinPlayerM keep only 0; WinCddbM keeps 0, 3, 4, 5
        /// and 6; WinFormM keeps 0 to 2; WinPlanM keeps 0 and 7. Any other name keeps all eight.
        /// </summary>
        private void RemoveProgramTabPages()
        {
            TabControl.TabPageCollection pages = tabControl1.TabPages;

            if (this.m_cParent.ProgramName == "WinAuthM") {
                // All tabs shown
            }
            else if (this.m_cParent.ProgramName == "WinBrowseM") {
                pages.RemoveAt(7);
                pages.RemoveAt(6);
                pages.RemoveAt(5);
                pages.RemoveAt(4);
                pages.RemoveAt(3);
                pages.RemoveAt(2);
                pages.RemoveAt(1);
            }
            else if (this.m_cParent.ProgramName == "WinCddbM") {
                pages.RemoveAt(7);
                pages.RemoveAt(2);
                pages.RemoveAt(1);
            }
            else if (this.m_cParent.ProgramName == "WinFileM") {
                pages.RemoveAt(7);
                pages.RemoveAt(6);
                pages.RemoveAt(5);
                pages.RemoveAt(4);
                pages.RemoveAt(3);
                pages.RemoveAt(2);
                pages.RemoveAt(1);
            }
            else if (this.m_cParent.ProgramName == "WinFormM") {
                pages.RemoveAt(7);
                pages.RemoveAt(6);
                pages.RemoveAt(5);
                pages.RemoveAt(4);
                pages.RemoveAt(3);
            }
            else if (this.m_cParent.ProgramName == "WinPlayerM") {
                pages.RemoveAt(7);
                pages.RemoveAt(6);
                pages.RemoveAt(5);
                pages.RemoveAt(4);
                pages.RemoveAt(3);
                pages.RemoveAt(2);
                pages.RemoveAt(1);
            }
            else if (this.m_cParent.ProgramName == "WinPlanM") {
                pages.RemoveAt(6);
                pages.RemoveAt(5);
                pages.RemoveAt(4);
                pages.RemoveAt(3);
                pages.RemoveAt(2);
                pages.RemoveAt(1);
            }
        }

        /// <summary>
        /// Reverses RemoveProgramTabPages: where the kept pages after 0 form one run, adding a
        /// fixed offset restores the original number. Programs that keep a prefix of the pages need
        /// no offset.
        /// </summary>
        private int DetermineProgramTabPage(int nSelected)
        {
            if (this.m_cParent.ProgramName == "WinAuthM") {
                // All tabs shown
            }
            else if (this.m_cParent.ProgramName == "WinBrowseM") {
            }
            else if (this.m_cParent.ProgramName == "WinCddbM") {
                // WinCddbM: visible 1 to 4 become pages 3 to 6; visible 0 stays Trace.
                nSelected += nSelected > 0 ? 2 : 0;
            }
            else if (this.m_cParent.ProgramName == "WinFileM") {
            }
            else if (this.m_cParent.ProgramName == "WinFormM") {
            }
            else if (this.m_cParent.ProgramName == "WinPlayerM") {
            }
            else if (this.m_cParent.ProgramName == "WinPlanM") {
                // WinPlanM: visible 1 becomes page 7, DatabasePlan.
                nSelected += nSelected > 0 ? 6 : 0;
            }
            return nSelected;
        }
        #endregion Tabs
        #region Dispose/Managed and Unmanaged Resources

        /// <summary>
        /// Disposes the designer container, which owns imageList1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose/Managed and Unmanaged Resources
        #region Windows Form Designer generated code
        /// <summary>
        /// Tab insertion order fixes page indices 0 to 7. The Apply button's DialogResult of Yes is
        /// what cOptionsDisplay tests for, and AcceptButton makes Enter act as OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.btnOkay = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnApply = new System.Windows.Forms.Button();
            this.OptionsTrace = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.OptionsThumbs = new System.Windows.Forms.TabPage();
            this.OptionsAssign = new System.Windows.Forms.TabPage();
            this.OptionsMusic = new System.Windows.Forms.TabPage();
            this.OptionsFiles = new System.Windows.Forms.TabPage();
            this.OptionsChars = new System.Windows.Forms.TabPage();
            this.OptionsDatabaseCddb = new System.Windows.Forms.TabPage();
            this.OptionsDatabasePlan = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // btnOkay
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            this.btnOkay.UseVisualStyleBackColor = true;
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
            // btnCancel
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // imageList1
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "OptionsTrace.bmp");
            this.imageList1.Images.SetKeyName(1, "OptionsThumbs.bmp");
            this.imageList1.Images.SetKeyName(2, "OptionsAssign.bmp");
            this.imageList1.Images.SetKeyName(3, "OptionsMusic.bmp");
            this.imageList1.Images.SetKeyName(4, "OptionsFiles.bmp");
            this.imageList1.Images.SetKeyName(5, "OptionsChars.bmp");
            this.imageList1.Images.SetKeyName(6, "OptionsDatabaseCddb.bmp");
            this.imageList1.Images.SetKeyName(7, "OptionsDatabasePlan.bmp");
            // btnApply
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // OptionsTrace
            resources.ApplyResources(this.OptionsTrace, "OptionsTrace");
            this.OptionsTrace.Name = "OptionsTrace";
            this.OptionsTrace.UseVisualStyleBackColor = true;
            // tabControl1
            this.tabControl1.Controls.Add(this.OptionsTrace);
            this.tabControl1.Controls.Add(this.OptionsThumbs);
            this.tabControl1.Controls.Add(this.OptionsAssign);
            this.tabControl1.Controls.Add(this.OptionsMusic);
            this.tabControl1.Controls.Add(this.OptionsFiles);
            this.tabControl1.Controls.Add(this.OptionsChars);
            this.tabControl1.Controls.Add(this.OptionsDatabaseCddb);
            this.tabControl1.Controls.Add(this.OptionsDatabasePlan);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            this.tabControl1.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Deselected);
            // OptionsThumbs
            resources.ApplyResources(this.OptionsThumbs, "OptionsThumbs");
            this.OptionsThumbs.Name = "OptionsThumbs";
            this.OptionsThumbs.UseVisualStyleBackColor = true;
            // OptionsAssign
            resources.ApplyResources(this.OptionsAssign, "OptionsAssign");
            this.OptionsAssign.Name = "OptionsAssign";
            this.OptionsAssign.UseVisualStyleBackColor = true;
            // OptionsMusic
            resources.ApplyResources(this.OptionsMusic, "OptionsMusic");
            this.OptionsMusic.Name = "OptionsMusic";
            this.OptionsMusic.UseVisualStyleBackColor = true;
            // OptionsFiles
            resources.ApplyResources(this.OptionsFiles, "OptionsFiles");
            this.OptionsFiles.Name = "OptionsFiles";
            this.OptionsFiles.UseVisualStyleBackColor = true;
            // OptionsChars
            resources.ApplyResources(this.OptionsChars, "OptionsChars");
            this.OptionsChars.Name = "OptionsChars";
            this.OptionsChars.UseVisualStyleBackColor = true;
            // OptionsDatabaseCddb
            resources.ApplyResources(this.OptionsDatabaseCddb, "OptionsDatabaseCddb");
            this.OptionsDatabaseCddb.Name = "OptionsDatabaseCddb";
            this.OptionsDatabaseCddb.UseVisualStyleBackColor = true;
            // OptionsDatabasePlan
            resources.ApplyResources(this.OptionsDatabasePlan, "OptionsDatabasePlan");
            this.OptionsDatabasePlan.Name = "OptionsDatabasePlan";
            this.OptionsDatabasePlan.UseVisualStyleBackColor = true;
            // OptionsDialog
            this.AcceptButton = this.btnOkay;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOkay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Trailing flags are passed as params; the private FireMessage helpers forward only the
        /// first one.
        /// </summary>
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);

        public event MessageHandler OnMessage;

        /// <summary>
        /// Callers must pass at least one bNonRemovable flag, since element 0 is read
        /// unconditionally. No message is raised when nothing is subscribed.
        /// </summary>
        private void FireMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            if (OnMessage != null)
                OnMessage(sender, strMessage, bError, bNonRemovable[0]);
        }

        private void FireMessage(string strMessage, bool bError, params bool[] bNonRemovable)
        {
            // Sends with this dialog as sender; the same one-flag minimum applies.
            FireMessage(this, strMessage, bError, bNonRemovable[0]);
        }
    }
}
