/*
 * Hosts an MDI main window for image documents. It opens image and XML files from menus, drag and
 * drop, the recent-file list and the command line, pastes clipboard images, and scans pages
 * through a TWAIN source, each time creating an MdiChild1 or MdiChild2 and closing it again when
 * its loader returns false. Children report back through delegates bound to OnMessage, OnProgress,
 * OnCursor and the recent-file callbacks, which drive the status strip and the MRU menu. A
 * one-second timer refreshes the clock and the paste state and clears old status messages. Window
 * bounds, tray state, language, scan option and confirm-delete flag persist under a current-user
 * registry key derived from the executable name, and minimizing hides the window behind a
 * notification icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GdiPlusLib;
using Language;
using MruMenu;
using Options;
using TwainLib;

namespace WinFormM
{
	public partial class MdiParent : Form, IMessageFilter
	{
		/// <summary>
		/// Static, so every instance and getConfirmDelete see the same value; it starts true and is
		/// changed only by SaveConfirmDeleteToRegistry, not by reading the registry.
		/// </summary>
		private static bool m_bConfirmDelete = true;
		 /// <summary>
		 /// The parameterless constructor runs first, so culture, components and TWAIN are set up
		 /// before the arguments are stored; they are processed later in MdiParent_Shown.
		 /// </summary>
		 public MdiParent(string[] args) : this()
		{
			m_args=args;
		}

		private IContainer components;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem menuDatei;
		private ToolStripMenuItem menuFenster;
		private ToolStripMenuItem menuBildScannen;
		private ToolStripMenuItem menuAnordnung;
		private ToolStripMenuItem menuUeberlappend;
		private ToolStripMenuItem menuUebereinander;
		private ToolStripMenuItem menuNebeneinander;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem menuBeenden;
		private ToolStripMenuItem menuAnordnen;
		private ToolStripMenuItem menuSchliessen;
		/// <summary>
		/// Time the current status message was set; timMessage_Tick measures from it to decide when
		/// to clear the message.
		/// </summary>
		private DateTime m_daMessageTime=DateTime.Now;
		/// <summary>
		/// Time of the last marquee step in OnProgress, used to pace the manual Value increments.
		/// </summary>
		private DateTime m_daProgressTime=DateTime.Now;
		/// <summary>
		/// Shared counter for the names of pasted, thumbnail and scanned documents; it rises on
		/// each attempt, even when the new child is closed again.
		/// </summary>
		private int documentCounter;
		/// <summary>
		/// Command-line tokens, either switch and file pairs or plain paths; MdiParent_PrepareArgs
		/// rebuilds it from a message string.
		/// </summary>
		private string[] m_args;
		private ToolStripMenuItem menuBildOeffnen;
		/// <summary>
		/// Set on WM_QUERYENDSESSION in WndProc so that OnClosing lets the close go through.
		/// </summary>
		private bool systemShutdown;
		private bool applicationClosing;
		private ToolStripMenuItem menuHilfe;
		private ToolStripMenuItem menuInfo;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel tslblMessage;
		private ToolStripProgressBar tspb;
		private ToolStripStatusLabel tslblDate;
		/// <summary>
		/// When true, the timer clears the status message after its timeout; false keeps the
		/// message until it is replaced.
		/// </summary>
		private bool m_blnClearMessage;
		/// <summary>
		/// Set when the window is restored from the tray; the next timer tick hides the
		/// notification icon and resets it.
		/// </summary>
		private bool m_blnClearTrayIcon;
		/// <summary>
		/// -1 marks a sticky error set through OnMessage label -1, which blocks ordinary messages
		/// until the value is reset to 0.
		/// </summary>
		private int m_nMessageSeverity;
		private System.Windows.Forms.Timer timMessage;
		private ToolStrip toolStrip;
		private ToolStripButton tsbtnBildScannen;
		private ToolStripButton tsbtnBildOeffnen;
		private ToolStripButton tsbtnInfo;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem menuRecent;
		private ToolStripSeparator toolStripSeparator2;
		private MruMenu.MruStripMenuInline mruMenu;
        internal DialogResult m_drDialogResult=DialogResult.Yes;
		private NotifyIcon notifyIcon1;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem toolStripMenuItem2;
		private ToolStripMenuItem toolStripMenuItem3;
		private ToolStripMenuItem toolStripMenuItem4;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem menuSelect;
        internal ToolStripStatusLabel tslblZoom;
        internal ToolStripStatusLabel tslblBpp;
        internal ToolStripStatusLabel tslblByte;
        public  ToolStripStatusLabel tslblSize;
        internal ToolStripStatusLabel tslblPosition;
        internal ToolStripStatusLabel tslblColor;
        internal ToolStripStatusLabel tslblDpi;
        internal ImageList statusStripLabel1ImageList;
		private ToolStripMenuItem menuOptionen;
		private ToolStripMenuItem menuSprache;
		private ToolStripMenuItem menuProgrammOptionen;
		private ToolStripMenuItem mnuScanningOptions;
		/// <summary>
		/// Registry value names are built by concatenation, e.g. m_cstrWindowPos +
		/// m_cstrWindowPosLeft gives WindowPositionLeft.
		/// </summary>
		private const string m_cstrWindowPos="WindowPosition";
		private const string m_cstrWindowPosLeft="Left";
		private const string m_cstrWindowPosTop="Top";
		private const string m_cstrWindowPosWidth="Width";
        private const string m_cstrWindowPosHeight = "Height";

		/// <summary>
		/// Combined to WindowStateMinimized, a DWORD that is nonzero when the window was last
		/// hidden to the tray.
		/// </summary>
		private const string m_cstrWindowState="WindowState";
		private const string m_cstrWindowStateMinimized="Minimized";

		private const string m_cstrScanningOptions="OptionsScan";
		private const string m_cstrConfirmDelete="ConfirmDelete";

        private ToolStripMenuItem menuEnglish;
        private ToolStripMenuItem menuGerman;
		private ToolStripMenuItem menuBearbeiten;
		internal ToolStripMenuItem menuEinfuegen;
		private ToolStripButton tsbtnThumbnails;
        private ToolStripMenuItem menuThumbnails;
        /// <summary>
        /// True while this form is registered as an application message filter for a scan; it stops
        /// the filter being added twice and tells EndingScan to remove it.
        /// </summary>
        private bool msgfilter=false;
        private ToolStripMenuItem menuDisclainer;
        private ToolStripMenuItem menuProgrammLizenzierung;
        private Language.CultureManager cultureManager1;
        private ToolStripMenuItem menuHelp;
        /// <summary>
        /// TWAIN wrapper bound to this form, created and initialised in the constructor after the
        /// window handle exists.
        /// </summary>
        private Twain tw=null;
        private const string m_cstrLanguage="Language";
        /// <summary>
        /// Set once scan values were sent to the source; while true, PreFilterMessage shows the
        /// wait cursor on every message.
        /// </summary>
        private bool bScanningValuesSet=false;

        /// <summary>
        /// The timer, notify icon, context menu, image list and culture manager are all created
        /// with this.components as their container, so disposing components releases them too.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds menus, status strip, toolbar and tray menu from the form's resources for the
		/// current UI culture, so the culture must already be set when this runs. Several items
		/// share handlers: scan menu and button both call menuAquire_Click, the four arrange items
		/// call menuArrangeWindows_Click, and the tray menu reuses notifyIcon1_DoubleClick,
		/// menuInfo_Click and menuBeenden_Click. menuFenster serves as the MDI window list, and the
		/// image list entries 0 to 3 are the icons OnMessage picks by index.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MdiParent));
			this.components = new System.ComponentModel.Container();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuDatei = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBildScannen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBildOeffnen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuThumbnails = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuSelect = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuRecent = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuBeenden = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBearbeiten = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEinfuegen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOptionen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuProgrammOptionen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuProgrammLizenzierung = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuScanningOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFenster = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAnordnung = new System.Windows.Forms.ToolStripMenuItem();
			this.menuUeberlappend = new System.Windows.Forms.ToolStripMenuItem();
			this.menuUebereinander = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNebeneinander = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAnordnen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSchliessen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSprache = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEnglish = new System.Windows.Forms.ToolStripMenuItem();
			this.menuGerman = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHilfe = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDisclainer = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.tslblMessage = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslblPosition = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslblColor = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslblZoom = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslblSize = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslblBpp = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslblDpi = new System.Windows.Forms.ToolStripStatusLabel();
			this.tslblByte = new System.Windows.Forms.ToolStripStatusLabel();
			this.tspb = new System.Windows.Forms.ToolStripProgressBar();
			this.tslblDate = new System.Windows.Forms.ToolStripStatusLabel();
			this.timMessage = new System.Windows.Forms.Timer(this.components);
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.tsbtnBildScannen = new System.Windows.Forms.ToolStripButton();
			this.tsbtnBildOeffnen = new System.Windows.Forms.ToolStripButton();
			this.tsbtnThumbnails = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbtnInfo = new System.Windows.Forms.ToolStripButton();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStripLabel1ImageList = new System.Windows.Forms.ImageList(this.components);
			this.cultureManager1 = new Language.CultureManager(this.components);
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.AccessibleDescription = null;
			this.menuStrip1.AccessibleName = null;
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.BackgroundImage = null;
			this.menuStrip1.Font = null;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDatei,
            this.menuBearbeiten,
            this.menuOptionen,
            this.menuFenster,
            this.menuSprache,
            this.menuHilfe});
			this.menuStrip1.MdiWindowListItem = this.menuFenster;
			this.menuStrip1.Name = "menuStrip1";
			// 
			// menuDatei
			// 
			this.menuDatei.AccessibleDescription = null;
			this.menuDatei.AccessibleName = null;
			resources.ApplyResources(this.menuDatei, "menuDatei");
			this.menuDatei.BackgroundImage = null;
			this.menuDatei.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBildScannen,
            this.menuBildOeffnen,
            this.menuThumbnails,
            this.toolStripSeparator3,
            this.menuSelect,
            this.toolStripMenuItem1,
            this.menuRecent,
            this.toolStripSeparator2,
            this.menuBeenden});
			this.menuDatei.Name = "menuDatei";
			this.menuDatei.ShortcutKeyDisplayString = null;
			// 
			// menuBildScannen
			// 
			this.menuBildScannen.AccessibleDescription = null;
			this.menuBildScannen.AccessibleName = null;
			resources.ApplyResources(this.menuBildScannen, "menuBildScannen");
			this.menuBildScannen.BackgroundImage = null;
			this.menuBildScannen.Name = "menuBildScannen";
			this.menuBildScannen.ShortcutKeyDisplayString = null;
			this.menuBildScannen.Click += new System.EventHandler(this.menuAquire_Click);
			// 
			// menuBildOeffnen
			// 
			this.menuBildOeffnen.AccessibleDescription = null;
			this.menuBildOeffnen.AccessibleName = null;
			resources.ApplyResources(this.menuBildOeffnen, "menuBildOeffnen");
			this.menuBildOeffnen.BackgroundImage = null;
			this.menuBildOeffnen.Name = "menuBildOeffnen";
			this.menuBildOeffnen.ShortcutKeyDisplayString = null;
			this.menuBildOeffnen.Click += new System.EventHandler(this.menuBildOeffnen_Click);
			// 
			// menuThumbnails
			// 
			this.menuThumbnails.AccessibleDescription = null;
			this.menuThumbnails.AccessibleName = null;
			resources.ApplyResources(this.menuThumbnails, "menuThumbnails");
			this.menuThumbnails.BackgroundImage = null;
			this.menuThumbnails.Name = "menuThumbnails";
			this.menuThumbnails.ShortcutKeyDisplayString = null;
			this.menuThumbnails.Click += new System.EventHandler(this.menuThumbnails_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.AccessibleDescription = null;
			this.toolStripSeparator3.AccessibleName = null;
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			// 
			// menuSelect
			// 
			this.menuSelect.AccessibleDescription = null;
			this.menuSelect.AccessibleName = null;
			resources.ApplyResources(this.menuSelect, "menuSelect");
			this.menuSelect.BackgroundImage = null;
			this.menuSelect.Name = "menuSelect";
			this.menuSelect.ShortcutKeyDisplayString = null;
			this.menuSelect.Click += new System.EventHandler(this.menuSelect_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.AccessibleDescription = null;
			this.toolStripMenuItem1.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			// 
			// menuRecent
			// 
			this.menuRecent.AccessibleDescription = null;
			this.menuRecent.AccessibleName = null;
			resources.ApplyResources(this.menuRecent, "menuRecent");
			this.menuRecent.BackgroundImage = null;
			this.menuRecent.Name = "menuRecent";
			this.menuRecent.ShortcutKeyDisplayString = null;
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.AccessibleDescription = null;
			this.toolStripSeparator2.AccessibleName = null;
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			// 
			// menuBeenden
			// 
			this.menuBeenden.AccessibleDescription = null;
			this.menuBeenden.AccessibleName = null;
			resources.ApplyResources(this.menuBeenden, "menuBeenden");
			this.menuBeenden.BackgroundImage = null;
			this.menuBeenden.Name = "menuBeenden";
			this.menuBeenden.ShortcutKeyDisplayString = null;
			this.menuBeenden.Click += new System.EventHandler(this.menuBeenden_Click);
			// 
			// menuBearbeiten
			// 
			this.menuBearbeiten.AccessibleDescription = null;
			this.menuBearbeiten.AccessibleName = null;
			resources.ApplyResources(this.menuBearbeiten, "menuBearbeiten");
			this.menuBearbeiten.BackgroundImage = null;
			this.menuBearbeiten.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEinfuegen});
			this.menuBearbeiten.Name = "menuBearbeiten";
			this.menuBearbeiten.ShortcutKeyDisplayString = null;
			// 
			// menuEinfuegen
			// 
			this.menuEinfuegen.AccessibleDescription = null;
			this.menuEinfuegen.AccessibleName = null;
			resources.ApplyResources(this.menuEinfuegen, "menuEinfuegen");
			this.menuEinfuegen.BackgroundImage = null;
			this.menuEinfuegen.Name = "menuEinfuegen";
			this.menuEinfuegen.ShortcutKeyDisplayString = null;
			this.menuEinfuegen.Click += new System.EventHandler(this.menuEinfügen_Click);
			// 
			// menuOptionen
			// 
			this.menuOptionen.AccessibleDescription = null;
			this.menuOptionen.AccessibleName = null;
			resources.ApplyResources(this.menuOptionen, "menuOptionen");
			this.menuOptionen.BackgroundImage = null;
			this.menuOptionen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuProgrammOptionen,
            this.menuProgrammLizenzierung,
            this.mnuScanningOptions});
			this.menuOptionen.Name = "menuOptionen";
			this.menuOptionen.ShortcutKeyDisplayString = null;
			// 
			// menuProgrammOptionen
			// 
			this.menuProgrammOptionen.AccessibleDescription = null;
			this.menuProgrammOptionen.AccessibleName = null;
			resources.ApplyResources(this.menuProgrammOptionen, "menuProgrammOptionen");
			this.menuProgrammOptionen.BackgroundImage = null;
			this.menuProgrammOptionen.Name = "menuProgrammOptionen";
			this.menuProgrammOptionen.ShortcutKeyDisplayString = null;
			// 
			// menuProgrammLizenzierung
			// 
			this.menuProgrammLizenzierung.AccessibleDescription = null;
			this.menuProgrammLizenzierung.AccessibleName = null;
			resources.ApplyResources(this.menuProgrammLizenzierung, "menuProgrammLizenzierung");
			this.menuProgrammLizenzierung.BackgroundImage = null;
			this.menuProgrammLizenzierung.Name = "menuProgrammLizenzierung";
			this.menuProgrammLizenzierung.ShortcutKeyDisplayString = null;
			// 
			// mnuScanningOptions
			// 
			this.mnuScanningOptions.AccessibleDescription = null;
			this.mnuScanningOptions.AccessibleName = null;
			resources.ApplyResources(this.mnuScanningOptions, "mnuScanningOptions");
			this.mnuScanningOptions.BackgroundImage = null;
			this.mnuScanningOptions.Name = "mnuScanningOptions";
			this.mnuScanningOptions.ShortcutKeyDisplayString = null;
			this.mnuScanningOptions.Click += new System.EventHandler(this.mnuScanningOptions_Click);
			// 
			// menuFenster
			// 
			this.menuFenster.AccessibleDescription = null;
			this.menuFenster.AccessibleName = null;
			resources.ApplyResources(this.menuFenster, "menuFenster");
			this.menuFenster.BackgroundImage = null;
			this.menuFenster.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAnordnung,
            this.menuSchliessen});
			this.menuFenster.Name = "menuFenster";
			this.menuFenster.ShortcutKeyDisplayString = null;
			// 
			// menuAnordnung
			// 
			this.menuAnordnung.AccessibleDescription = null;
			this.menuAnordnung.AccessibleName = null;
			resources.ApplyResources(this.menuAnordnung, "menuAnordnung");
			this.menuAnordnung.BackgroundImage = null;
			this.menuAnordnung.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUeberlappend,
            this.menuUebereinander,
            this.menuNebeneinander,
            this.menuAnordnen});
			this.menuAnordnung.Name = "menuAnordnung";
			this.menuAnordnung.ShortcutKeyDisplayString = null;
			// 
			// menuUeberlappend
			// 
			this.menuUeberlappend.AccessibleDescription = null;
			this.menuUeberlappend.AccessibleName = null;
			resources.ApplyResources(this.menuUeberlappend, "menuUeberlappend");
			this.menuUeberlappend.BackgroundImage = null;
			this.menuUeberlappend.Name = "menuUeberlappend";
			this.menuUeberlappend.ShortcutKeyDisplayString = null;
			this.menuUeberlappend.Click += new System.EventHandler(this.menuArrangeWindows_Click);
			// 
			// menuUebereinander
			// 
			this.menuUebereinander.AccessibleDescription = null;
			this.menuUebereinander.AccessibleName = null;
			resources.ApplyResources(this.menuUebereinander, "menuUebereinander");
			this.menuUebereinander.BackgroundImage = null;
			this.menuUebereinander.Name = "menuUebereinander";
			this.menuUebereinander.ShortcutKeyDisplayString = null;
			this.menuUebereinander.Click += new System.EventHandler(this.menuArrangeWindows_Click);
			// 
			// menuNebeneinander
			// 
			this.menuNebeneinander.AccessibleDescription = null;
			this.menuNebeneinander.AccessibleName = null;
			resources.ApplyResources(this.menuNebeneinander, "menuNebeneinander");
			this.menuNebeneinander.BackgroundImage = null;
			this.menuNebeneinander.Name = "menuNebeneinander";
			this.menuNebeneinander.ShortcutKeyDisplayString = null;
			this.menuNebeneinander.Click += new System.EventHandler(this.menuArrangeWindows_Click);
			// 
			// menuAnordnen
			// 
			this.menuAnordnen.AccessibleDescription = null;
			this.menuAnordnen.AccessibleName = null;
			resources.ApplyResources(this.menuAnordnen, "menuAnordnen");
			this.menuAnordnen.BackgroundImage = null;
			this.menuAnordnen.Name = "menuAnordnen";
			this.menuAnordnen.ShortcutKeyDisplayString = null;
			this.menuAnordnen.Click += new System.EventHandler(this.menuArrangeWindows_Click);
			// 
			// menuSchliessen
			// 
			this.menuSchliessen.AccessibleDescription = null;
			this.menuSchliessen.AccessibleName = null;
			resources.ApplyResources(this.menuSchliessen, "menuSchliessen");
			this.menuSchliessen.BackgroundImage = null;
			this.menuSchliessen.Name = "menuSchliessen";
			this.menuSchliessen.ShortcutKeyDisplayString = null;
			this.menuSchliessen.Click += new System.EventHandler(this.menuSchliessen_Click);
			// 
			// menuSprache
			// 
			this.menuSprache.AccessibleDescription = null;
			this.menuSprache.AccessibleName = null;
			resources.ApplyResources(this.menuSprache, "menuSprache");
			this.menuSprache.BackgroundImage = null;
			this.menuSprache.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEnglish,
            this.menuGerman});
			this.menuSprache.Name = "menuSprache";
			this.menuSprache.ShortcutKeyDisplayString = null;
			// 
			// menuEnglish
			// 
			this.menuEnglish.AccessibleDescription = null;
			this.menuEnglish.AccessibleName = null;
			resources.ApplyResources(this.menuEnglish, "menuEnglish");
			this.menuEnglish.BackgroundImage = null;
			this.menuEnglish.Name = "menuEnglish";
			this.menuEnglish.ShortcutKeyDisplayString = null;
			this.menuEnglish.Click += new System.EventHandler(this.mnuEnglish_Click);
			// 
			// menuGerman
			// 
			this.menuGerman.AccessibleDescription = null;
			this.menuGerman.AccessibleName = null;
			resources.ApplyResources(this.menuGerman, "menuGerman");
			this.menuGerman.BackgroundImage = null;
			this.menuGerman.Name = "menuGerman";
			this.menuGerman.ShortcutKeyDisplayString = null;
			this.menuGerman.Click += new System.EventHandler(this.mnuGerman_Click);
			// 
			// menuHilfe
			// 
			this.menuHilfe.AccessibleDescription = null;
			this.menuHilfe.AccessibleName = null;
			resources.ApplyResources(this.menuHilfe, "menuHilfe");
			this.menuHilfe.BackgroundImage = null;
			this.menuHilfe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelp,
            this.menuInfo,
            this.menuDisclainer});
			this.menuHilfe.Name = "menuHilfe";
			this.menuHilfe.ShortcutKeyDisplayString = null;
			this.menuHilfe.DropDownOpening += new System.EventHandler(this.menuHilfe_DropDownOpening);
			// 
			// menuHelp
			// 
			this.menuHelp.AccessibleDescription = null;
			this.menuHelp.AccessibleName = null;
			resources.ApplyResources(this.menuHelp, "menuHelp");
			this.menuHelp.BackgroundImage = null;
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.ShortcutKeyDisplayString = null;
			this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
			// 
			// menuInfo
			// 
			this.menuInfo.AccessibleDescription = null;
			this.menuInfo.AccessibleName = null;
			resources.ApplyResources(this.menuInfo, "menuInfo");
			this.menuInfo.BackgroundImage = null;
			this.menuInfo.Name = "menuInfo";
			this.menuInfo.ShortcutKeyDisplayString = null;
			this.menuInfo.Click += new System.EventHandler(this.menuInfo_Click);
			// 
			// menuDisclainer
			// 
			this.menuDisclainer.AccessibleDescription = null;
			this.menuDisclainer.AccessibleName = null;
			resources.ApplyResources(this.menuDisclainer, "menuDisclainer");
			this.menuDisclainer.BackgroundImage = null;
			this.menuDisclainer.Name = "menuDisclainer";
			this.menuDisclainer.ShortcutKeyDisplayString = null;
			this.menuDisclainer.Click += new System.EventHandler(this.menuDisclainer_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.AccessibleDescription = null;
			this.statusStrip1.AccessibleName = null;
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.BackgroundImage = null;
			this.statusStrip1.Font = null;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslblMessage,
            this.tslblPosition,
            this.tslblColor,
            this.tslblZoom,
            this.tslblSize,
            this.tslblBpp,
            this.tslblDpi,
            this.tslblByte,
            this.tspb,
            this.tslblDate});
			this.statusStrip1.Name = "statusStrip1";
			// 
			// tslblMessage
			// 
			this.tslblMessage.AccessibleDescription = null;
			this.tslblMessage.AccessibleName = null;
			resources.ApplyResources(this.tslblMessage, "tslblMessage");
			this.tslblMessage.BackgroundImage = null;
			this.tslblMessage.Name = "tslblMessage";
			this.tslblMessage.Spring = true;
			// 
			// tslblPosition
			// 
			this.tslblPosition.AccessibleDescription = null;
			this.tslblPosition.AccessibleName = null;
			resources.ApplyResources(this.tslblPosition, "tslblPosition");
			this.tslblPosition.BackgroundImage = null;
			this.tslblPosition.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tslblPosition.Name = "tslblPosition";
			// 
			// tslblColor
			// 
			this.tslblColor.AccessibleDescription = null;
			this.tslblColor.AccessibleName = null;
			resources.ApplyResources(this.tslblColor, "tslblColor");
			this.tslblColor.BackgroundImage = null;
			this.tslblColor.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tslblColor.Name = "tslblColor";
			// 
			// tslblZoom
			// 
			this.tslblZoom.AccessibleDescription = null;
			this.tslblZoom.AccessibleName = null;
			resources.ApplyResources(this.tslblZoom, "tslblZoom");
			this.tslblZoom.BackgroundImage = null;
			this.tslblZoom.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tslblZoom.Name = "tslblZoom";
			// 
			// tslblSize
			// 
			this.tslblSize.AccessibleDescription = null;
			this.tslblSize.AccessibleName = null;
			resources.ApplyResources(this.tslblSize, "tslblSize");
			this.tslblSize.BackgroundImage = null;
			this.tslblSize.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tslblSize.Name = "tslblSize";
			// 
			// tslblBpp
			// 
			this.tslblBpp.AccessibleDescription = null;
			this.tslblBpp.AccessibleName = null;
			resources.ApplyResources(this.tslblBpp, "tslblBpp");
			this.tslblBpp.BackgroundImage = null;
			this.tslblBpp.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tslblBpp.Name = "tslblBpp";
			// 
			// tslblDpi
			// 
			this.tslblDpi.AccessibleDescription = null;
			this.tslblDpi.AccessibleName = null;
			resources.ApplyResources(this.tslblDpi, "tslblDpi");
			this.tslblDpi.BackgroundImage = null;
			this.tslblDpi.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tslblDpi.Name = "tslblDpi";
			// 
			// tslblByte
			// 
			this.tslblByte.AccessibleDescription = null;
			this.tslblByte.AccessibleName = null;
			resources.ApplyResources(this.tslblByte, "tslblByte");
			this.tslblByte.BackgroundImage = null;
			this.tslblByte.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.tslblByte.Name = "tslblByte";
			// 
			// tspb
			// 
			this.tspb.AccessibleDescription = null;
			this.tspb.AccessibleName = null;
			resources.ApplyResources(this.tspb, "tspb");
			this.tspb.Name = "tspb";
			// 
			// tslblDate
			// 
			this.tslblDate.AccessibleDescription = null;
			this.tslblDate.AccessibleName = null;
			resources.ApplyResources(this.tslblDate, "tslblDate");
			this.tslblDate.BackgroundImage = null;
			this.tslblDate.Name = "tslblDate";
			// 
			// timMessage
			// 
			this.timMessage.Interval = 1000;
			this.timMessage.Tick += new System.EventHandler(this.timMessage_Tick);
			// 
			// toolStrip
			// 
			this.toolStrip.AccessibleDescription = null;
			this.toolStrip.AccessibleName = null;
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.BackgroundImage = null;
			this.toolStrip.Font = null;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnBildScannen,
            this.tsbtnBildOeffnen,
            this.tsbtnThumbnails,
            this.toolStripSeparator1,
            this.tsbtnInfo});
			this.toolStrip.Name = "toolStrip";
			// 
			// tsbtnBildScannen
			// 
			this.tsbtnBildScannen.AccessibleDescription = null;
			this.tsbtnBildScannen.AccessibleName = null;
			resources.ApplyResources(this.tsbtnBildScannen, "tsbtnBildScannen");
			this.tsbtnBildScannen.BackgroundImage = null;
			this.tsbtnBildScannen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbtnBildScannen.Name = "tsbtnBildScannen";
			this.tsbtnBildScannen.Click += new System.EventHandler(this.menuAquire_Click);
			// 
			// tsbtnBildOeffnen
			// 
			this.tsbtnBildOeffnen.AccessibleDescription = null;
			this.tsbtnBildOeffnen.AccessibleName = null;
			resources.ApplyResources(this.tsbtnBildOeffnen, "tsbtnBildOeffnen");
			this.tsbtnBildOeffnen.BackgroundImage = null;
			this.tsbtnBildOeffnen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbtnBildOeffnen.Name = "tsbtnBildOeffnen";
			this.tsbtnBildOeffnen.Click += new System.EventHandler(this.menuBildOeffnen_Click);
			// 
			// tsbtnThumbnails
			// 
			this.tsbtnThumbnails.AccessibleDescription = null;
			this.tsbtnThumbnails.AccessibleName = null;
			resources.ApplyResources(this.tsbtnThumbnails, "tsbtnThumbnails");
			this.tsbtnThumbnails.BackgroundImage = null;
			this.tsbtnThumbnails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbtnThumbnails.Name = "tsbtnThumbnails";
			this.tsbtnThumbnails.Click += new System.EventHandler(this.menuThumbnails_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AccessibleDescription = null;
			this.toolStripSeparator1.AccessibleName = null;
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// tsbtnInfo
			// 
			this.tsbtnInfo.AccessibleDescription = null;
			this.tsbtnInfo.AccessibleName = null;
			resources.ApplyResources(this.tsbtnInfo, "tsbtnInfo");
			this.tsbtnInfo.BackgroundImage = null;
			this.tsbtnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbtnInfo.Name = "tsbtnInfo";
			this.tsbtnInfo.Click += new System.EventHandler(this.menuInfo_Click);
			// 
			// notifyIcon1
			// 
			resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.AccessibleDescription = null;
			this.contextMenuStrip1.AccessibleName = null;
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.contextMenuStrip1.BackgroundImage = null;
			this.contextMenuStrip1.Font = null;
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.AccessibleDescription = null;
			this.toolStripMenuItem2.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			this.toolStripMenuItem2.BackgroundImage = null;
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.ShortcutKeyDisplayString = null;
			this.toolStripMenuItem2.Click += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.AccessibleDescription = null;
			this.toolStripMenuItem3.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
			this.toolStripMenuItem3.BackgroundImage = null;
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.ShortcutKeyDisplayString = null;
			this.toolStripMenuItem3.Click += new System.EventHandler(this.menuInfo_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.AccessibleDescription = null;
			this.toolStripMenuItem4.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			this.toolStripMenuItem4.BackgroundImage = null;
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.ShortcutKeyDisplayString = null;
			this.toolStripMenuItem4.Click += new System.EventHandler(this.menuBeenden_Click);
			// 
			// statusStripLabel1ImageList
			// 
			this.statusStripLabel1ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("statusStripLabel1ImageList.ImageStream")));
			this.statusStripLabel1ImageList.TransparentColor = System.Drawing.Color.White;
			this.statusStripLabel1ImageList.Images.SetKeyName(0, "MessagesEmpty.bmp");
			this.statusStripLabel1ImageList.Images.SetKeyName(1, "MessagesInfo.bmp");
			this.statusStripLabel1ImageList.Images.SetKeyName(2, "MessagesWarning.bmp");
			this.statusStripLabel1ImageList.Images.SetKeyName(3, "MessagesError.bmp");
			// 
			// cultureManager1
			// 
			this.cultureManager1.ManagedControl = this;
			// 
			// MdiParent
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Font = null;
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MdiParent";
			this.Load += new System.EventHandler(this.MdiParent_Load);
			this.Shown += new System.EventHandler(this.MdiParent_Shown);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MdiParent_DragDrop);
			this.MdiChildActivate += new System.EventHandler(this.MdiParent_MdiChildActivate);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MdiParent_DragEnter);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MdiParent_FormClosing);
			this.ResizeEnd += new System.EventHandler(this.MdiParent_ResizeEnd);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region animation

		// Structure contain information about the rectangles used.
		// The recct structure specifies the coordinates of the top-left and 
		// bottom-right corners of a rectangle.
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode )]
			public struct RECT 
		{			
			/// <summary>
			/// Field order must stay Left, Top, Right, Bottom: the struct is passed by reference to
			/// user32, and sequential layout maps it onto the native rectangle.
			/// </summary>
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		// Finds a window by searching a child list of a parent window. 
		// Returns a handle to the specified window
		[DllImport( "user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr FindWindowEx( IntPtr hwndParent, IntPtr hwndChildAfter, [MarshalAs( UnmanagedType.LPTStr)] string lpszClass, [MarshalAs( UnmanagedType.LPTStr)] string lpszWindow);

		// Animates the caption of a window to indicate the opening of an  icon or 
		// the minimizing or maximizing of a window.
		[ DllImport("user32.dll", CharSet = CharSet.Auto) ]
		private static extern bool DrawAnimatedRects( IntPtr hwnd, int idAni, ref RECT lprcFrom, ref RECT lprcTo);

		// Retrieves the dimensions of the bounding rectangle of the specified window. 
		// The dimensions are given in screen coordinates that are relative to the 
		// upper-left corner of the screen.
		[ DllImport("user32.dll", CharSet = CharSet.Auto) ]
		private static extern bool GetWindowRect( IntPtr hwnd, ref RECT lpRect);

		// animate const
		private const int IDANI_CAPTION=3; // animates the caption. nice one.

		// called by OnClosing()
		// animates the window size to the rect of the notification area
		private void AnimateWindowToTray()
		{
			// Draws the caption animation from the window's screen rectangle to the notification
			// area's rectangle; nothing is drawn when the user setting is off, the tray window is
			// not found or its rectangle cannot be read.
			if( AnimationEnabled ) 
			{
				// window rectangle
				RECT rcWindow = new RECT(); 
				GetWindowRect(this.Handle, ref rcWindow);
				
				// Tray rectangle
				RECT rcTray = new RECT();
				IntPtr hwndTray = GetNotificationAreaHandle();
				if( hwndTray != IntPtr.Zero ) 
				{
					// only if we could get handle on Tray window
					if( GetWindowRect(hwndTray, ref rcTray)) 
					{
						// the animation
						DrawAnimatedRects( this.Handle, IDANI_CAPTION , ref rcWindow, ref rcTray);
					}
				}
			}
		}

		// Get the notification area handle
		private IntPtr GetNotificationAreaHandle() 
		{
			// Find the handle of Tray window by searching the window list.
			IntPtr hwndTray = FindWindowEx( IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", null );
			// Find the notification area.
			hwndTray = FindWindowEx( hwndTray, IntPtr.Zero, "TrayNotifyWnd", null );
			// It's under the status bar
			hwndTray = FindWindowEx( hwndTray, IntPtr.Zero, "SysPager", null );
			// Each FindWindowEx call searches the children of the previous result, from the
			// taskbar down to the pager; callers treat IntPtr.Zero as not found.
			return hwndTray;
		}

		// animation enabled?
		private bool AnimationEnabled 
		{
			// Reads MinAnimate under the current user's WindowMetrics key; only a value that
			// converts to 1 enables the tray animation.
			get 
			{
				// the default state
				Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop\\WindowMetrics");
				// MinAnimate is stored as a string, so it is converted through ToString. A missing key
				// or value counts as 0, and animation is off.
				object returnObj=0;
				if (rk != null) returnObj = rk.GetValue("MinAnimate",returnObj); // "0"= off, "1" =on
				if (rk != null) rk.Close();


				// check it the setting is 1
				if (Convert.ToInt32(returnObj.ToString()) == 1) return true;
				return false;
			}
		}

		#endregion

		#region initialise/constructor
		//-----------------------------------------------------------------------
		// MdiParent
		//-----------------------------------------------------------------------
		public MdiParent()
		{
            // get previously stored culture (language) and initialize with that culture
            try
            {
                // The stored name is the one written by SaveLanguageToRegistry; a missing key or
                // value returns an empty name.
                string lang = ReadLanguageFromRegistry();

                // An unknown culture name makes the CultureInfo constructor throw; the catch then
                // overwrites the stored value with the current culture name, so the next start
                // reads a valid one.
                System.Globalization.CultureInfo co = new CultureInfo(lang);
                // A culture without a name leaves both thread cultures unchanged. Otherwise
                // CurrentCulture and CurrentUICulture are set before InitializeComponent, so
                // ApplyResources loads the texts for that culture.
                if(co.Name!="")
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = co;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = co;
                }
            }
            catch
            {
                // any issue with registry store the values from installer
                SaveLanguageToRegistry(Thread.CurrentThread.CurrentCulture.Name);
            }

            InitializeComponent();
            // Needs the menus built by InitializeComponent, because it hooks the culture change
            // event and sets the language checkmarks at once.
            InitializeCultureManager();

            // Reading Handle in tw.Init forces the window handle to exist, and TWAIN uses it as
            // the owner window for its messages.
            tw = new Twain(this);
            //Init the twain library with our appliction handle
            tw.Init(Handle);
            
		}



		/// <summary>
		/// When the form starts minimized it is first made Normal and hidden, so the restored
		/// bounds apply to a normal window; after initialisation it is minimized again.
		/// </summary>
		private void MdiParent_Load( object sender, EventArgs e )
		{
			FormWindowState fws=WindowState;
			// temporarily set Normal such that SaveWindowPositionToRegistry() can record normal Top/Left/Width/Height 
			if (fws == FormWindowState.Minimized) 
			{
				WindowState = FormWindowState.Normal;
				Visible=false;
				this.notifyIcon1.Visible=true;
			}

            // first, restore any saved preferences
			ReadWindowPositionFromRegistry();

            // Initialisation may end the process with exit code 1, 2 or 3 when it, the licence
            // check or the options check fails.
            MdiParent_Initialise();
			
			if (fws == FormWindowState.Minimized) 
			{
				WindowState = FormWindowState.Minimized;
				Visible=false;
				this.notifyIcon1.Visible=true;
			}

			// Attached only here, so the size changes made while restoring the saved bounds above
			// do not write back to the registry during load.
			this.ClientSizeChanged += new System.EventHandler(this.MdiParent_ClientSizeChanged);
		}

		private void MdiParent_Shown( object sender, EventArgs e )
		{
			// Writes the current bounds at once, which also creates the registry key and its
			// values on the first start.
			SaveWindowPositionToRegistry();
			//Is there a command line param?
			MdiParent_ProcessArgs();

			// now set the final state of the window minimized/normal
			if (ReadWindowStateFromRegistry()) 
			{
				// The minimized flag saved when the user hid the window to the tray is applied
				// here: the form is hidden and only the notification icon stays.
				this.notifyIcon1.Visible=true;
				Visible=false;
				Hide();
			}
		}

		/// <summary>
		/// Stores the bounds after each user move or resize ends, so the next start restores them.
		/// </summary>
		private void MdiParent_ResizeEnd(object sender, EventArgs e)
		{
			SaveWindowPositionToRegistry();
		}

		/// <summary>
		/// Also fires for size changes not made by dragging, such as maximizing, and keeps the
		/// stored size current.
		/// </summary>
		private void MdiParent_ClientSizeChanged(object sender, EventArgs e)
		{
			SaveWindowPositionToRegistry();
		}

		private void MdiParent_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		//-----------------------------------------------------------------------
		// OnClosing
		//-----------------------------------------------------------------------
		protected override void OnClosing(CancelEventArgs e)
		{
            // The flag comes from WM_QUERYENDSESSION in WndProc; during a session end the close is
            // never cancelled.
            if (systemShutdown) 
			{
				// let Windows do its job
				e.Cancel = false;
				return;
			}

			// When applicationClosing is set, the close is cancelled and only the tray animation
			// runs; the flag is cleared, so a following close is not cancelled by this branch.
			if (applicationClosing) 
			{
				// user pressed Close button. cancel and minimize to tray.
				e.Cancel = true;
				AnimateWindowToTray();
				applicationClosing = false;
			}
		}

		//-----------------------------------------------------------------------
		// MdiParent_MdiChildActivate
		//-----------------------------------------------------------------------
		private void MdiParent_MdiChildActivate(object sender, EventArgs e)
		{
			// With no active child the merged toolbar is reverted and the Window menu is disabled;
			// the open handlers enable it again after a successful load.
			if (ActiveMdiChild==null)
			{
				RevertMergedToolStrip();
				this.menuFenster.Enabled=false;
				return;
			}

			Type objType=ActiveMdiChild.GetType();
			// Children are told apart by their type name, not by a type check, so a child type
			// with any other name matches neither branch and its toolbar is not merged into
			// this.toolStrip.
			if (objType.Name.Equals("MdiChild1"))
			{
				RevertMergedToolStrip();
				ToolStripManager.Merge((((MdiChild1)ActiveMdiChild).toolStrip1), this.toolStrip);
				return;
			}

			if (objType.Name.Equals("MdiChild2"))
			{
				RevertMergedToolStrip();
				ToolStripManager.Merge((((MdiChild2)ActiveMdiChild).toolStrip2), this.toolStrip);
				return;
			}
		}

		#endregion

		#region startup
		//-----------------------------------------------------------------------
		// MdiParent_Initialise
		//-----------------------------------------------------------------------
		private void MdiParent_Initialise()
		{
			// attach MRU handler to MDI File menu
            mruMenu = new MruStripMenuInline(menuDatei, menuRecent, new MruStripMenu.ClickedHandler(this.OnMruFile), getRegistryKey + "\\Recent File List", true, 16);
			// The checkmark reflects the stored scan option, which defaults to true when no value
			// exists.
			mnuScanningOptions.Checked=ReadScanningOptionsFromRegistry();
			// The paste item follows the clipboard content here and is checked again on every
			// timer tick.
			menuEinfuegen.Enabled=Clipboard.ContainsImage();
	
			// Fills the clock and empties the message label before the timer's first tick.
			OnTime(DateTime.Now);
			OnMessage(this,"",false);
			// start a timer to manage messages & elapsed time display
			//
			timMessage.Enabled=true;

			//
			try
			{
				// check the authorization status and if the authorization is up to date concerning this program
				//
				MdiParent_CheckAuthorization();

						
				// check the options
				//
				MdiParent_CheckOptions();
			}
			catch (Exception e)
			{
				// Any failure not handled by the checks themselves is shown, traced with its stack
				// and ends the process with exit code 1.
				OnMessage(this,e.Message,true);
				Options.Options.writeTrace(Options.OptionsTrace.debug,e.Message);
                Options.Options.writeTrace(Options.OptionsTrace.debug, e.StackTrace);
				System.Environment.Exit(1);
			}
		}
		#endregion

		#region check functions

		/// <summary>
		/// Loads Licence.Dll from the startup folder by path, finds the class Licence.Licence among
		/// its types and calls its constructor with the licensing menu item and OnMessage; the
		/// instance is not kept. Without such a type the method returns with no effect, and a null
		/// constructor lookup makes Invoke throw into the catch.
		/// </summary>
		private void MdiParent_CheckAuthorization()
		{
			try
			{
				// Licence.Dll is loaded from the startup folder the same way as Options.Dll. The
				// licence dialog ends the program itself when no valid licence is present.
				string strPath              = new FileInfo(System.Windows.Forms.Application.StartupPath + "\\" + "Licence.Dll").FullName;
				Assembly objDll				= Assembly.LoadFile(strPath);
				Type[] objTypes             = objDll.GetTypes();
				ConstructorInfo objClass    = null;
				foreach (Type objType in objTypes)
				{
					if (objType.FullName == "Licence.Licence" & objType.IsClass)
					{
						objClass = objType.GetConstructor(new Type[] { typeof(ToolStripMenuItem), typeof(Licence.Licence.MessageHandler) });
						Licence.Licence objLicence  = (Licence.Licence)objClass.Invoke(new object[] { menuProgrammLizenzierung, new Licence.Licence.MessageHandler(OnMessage) });
						break;
					}
				}
			}
			catch (Exception e)
			{
				// Any failure here ends the process with exit code 2.
				OnMessage(this,e.Message,true);
				System.Environment.Exit(2);
			}
		}

		/// <summary>
		/// Same pattern as the licence check, with Options.Dll, the class Options.Options,
		/// menuProgrammOptionen, and exit code 3 on any failure.
		/// </summary>
		private void MdiParent_CheckOptions()
		{
			try
			{
				string strPath              = new FileInfo(System.Windows.Forms.Application.StartupPath + "\\" + "Options.Dll").FullName;
				Assembly objDll				= Assembly.LoadFile(strPath);
				Type[] objTypes             = objDll.GetTypes();
				ConstructorInfo objClass    = null;
				foreach (Type objType in objTypes)
				{
					if (objType.FullName == "Options.Options" & objType.IsClass)
					{
						objClass = objType.GetConstructor(new Type[] { typeof(ToolStripMenuItem), typeof(Options.Options.MessageHandler) });
						Options.Options objOptions  = (Options.Options)objClass.Invoke(new object[] { menuProgrammOptionen, new Options.Options.MessageHandler(OnMessage) });
						break;
					}
				}
			}
			catch (Exception e)
			{
				OnMessage(this,e.Message,true);
				System.Environment.Exit(3);
			}
		}
		#endregion

		#region MdiParent_PrepareArgs, MdiParent_ProcessArgs



		//-----------------------------------------------------------------------
		// MdiParent_PrepareArgs
		//-----------------------------------------------------------------------
		private void MdiParent_PrepareArgs(string msg)
		{
			string[] fileName, filePath;
			string strToTrim;

			// Each switch must be followed by a space to act as a separator; a switch at the very
			// end without one stays inside the text.
			string[] separator = {"-f ","/f ","-x ","/x " };

			// Splitting on the switches leaves the file names, and splitting the message on those
			// names leaves the switches. Example: msg -f "C:\a.png" gives fileName holding
			// "C:\a.png" with its quotes and filePath holding "-f ", which after trimming become
			// m_args ["-f", "C:\a.png"]; MdiParent_ProcessArgs then opens that file through
			// OnMruFile.
			fileName=msg.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			filePath=msg.Split(fileName,StringSplitOptions.RemoveEmptyEntries);
			// Both spaces and double quotes are trimmed from the ends of each token.
			strToTrim=" \"";

			// Pairs are built only up to the shorter array, so m_args always has an even length,
			// with the switch at 2*i and the file at 2*i+1.
			m_args = new string[2*Math.Min(fileName.Length,filePath.Length)];
			for ( int i=0; i<m_args.Length/2; i++ ) 
			{
				m_args[2*i]=filePath[i].Trim(strToTrim.ToCharArray());
				m_args[2*i+1]=fileName[i].Trim(strToTrim.ToCharArray());
	
			}


			MdiParent_ProcessArgs();
		}

		//-----------------------------------------------------------------------
		// MdiParent_ProcessArgs
		//-----------------------------------------------------------------------
		private void MdiParent_ProcessArgs()
		{
            string strFilter;
            string[] aryFilters;
			// Null when the program started without arguments; then nothing is opened.
			if (m_args!=null)
			{
				for ( int i=0; i<m_args.Length; i++ ) 
				{
					// -f parameter Bild angeben
					//
					if (m_args[i].ToLower()=="/f" | m_args[i].ToLower()=="-f")
					{
						if (m_args.Length>i+1) OnMruFile(-1,m_args[++i]);
					}
					else
					{
						// Datei-Parameter [*.*] oder [%*]
						//
						MdiChild1 objNewMdiChild1=null;
						bool bAktiv=false;
						// Any other token is treated as a file and opened only when its extension
						// appears in the XML filter; other files are skipped without a message.
						string strFile=m_args[i];
						string strExt=Path.GetExtension(strFile);

                        #region file extensions and choice
                        //nur *.xml
                        strFilter = Resourcen.strFileDialogFilterXml;
                        // Filters have the file-dialog layout
                        // description|patterns|description|patterns, so odd indexes hold semicolon
                        // lists of patterns such as *.xml; the comparison is lower-cased, so A.XML
                        // matches *.xml.
                        aryFilters = strFilter.Split('|');
                        for (int a = 0; a < aryFilters.Length; a += 2)
                        {
                            string[] aryExtensions = aryFilters[a + 1].Split(';');
                            foreach (string strExtension in aryExtensions)
                            {
                                if (strExtension.ToLower() == "*" + strExt.ToLower())
                                {
                                    objNewMdiChild1 = newMdiChild1();
                                    // A failed load closes the child and the search goes on with
                                    // the next filter pair; a successful one enables the Window
                                    // menu and ends the search.
                                    bAktiv = objNewMdiChild1.dateiXmlOeffnen(strFile);
                                    if (bAktiv)
                                    {
                                        menuFenster.Enabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        objNewMdiChild1.Close();
                                        break;
                                    }
                                }
                            }
                            if (bAktiv == true)
                            {
                                break;
                            }
                        }
						
						#endregion
						
					} 
				} 
			} 
		}

		#endregion

		#region file handlers

		//-----------------------------------------------------------------------
		// menuBildOeffnen_Click
		//-----------------------------------------------------------------------
		private void menuBildOeffnen_Click(object sender, EventArgs e)
		{
			// The child's own menuBildOeffnen does the opening; when it returns false the empty
			// child is closed again, the same pattern every opening path in this form follows.
			WaitCursor(true);
		MdiChild1 objNewMdiChild1 = newMdiChild1();
			if (objNewMdiChild1.menuBildOeffnen(sender,e)) 
			{
			menuFenster.Enabled=true;
			}
			else 
			{
				objNewMdiChild1.Close();
			}
			WaitCursor(false);
		}

		//-----------------------------------------------------------------------
		// OnMruFile
		//-----------------------------------------------------------------------
		private void OnMruFile(int nNumber, String strFilename)
		{
			WaitCursor(true);
			Type objType=null;
			// objType stays null without an active child; the check below tests ActiveMdiChild
			// first, so objType is not used in that case.
			if (ActiveMdiChild!=null)
			{
				objType=ActiveMdiChild.GetType();
			}

			// activate the document if its already loaded
			//
			if (ActiveMdiChild!=null && objType.Name=="MdiChild2")
			{
				((MdiChild2)ActiveMdiChild).dateiLaden(strFilename);
			}
			else
			{
				// An MdiChild1 that already shows the same path is activated instead of opening a
				// second copy; the comparison is an exact, case-sensitive string match.
				Form[] mdichilds=MdiChildren;
				foreach (Form mdichild in mdichilds)
				{
					MdiChild1 objMdiChild1=mdichild as MdiChild1;
					if (objMdiChild1!=null && strFilename==objMdiChild1.ImgFile)
					{
						objMdiChild1.Activate();
						// The cursor is reset here because the early return skips the reset at the
						// end.
						WaitCursor(false);
						return;
					}
				}

				// open and Mru file
				//
				if (nNumber!=-1) mruMenu.SetFirstFile(nNumber);

				// Before this, an index other than -1 from an MRU click moves that entry to the
				// top; -1 from the command line leaves the list order alone. A failed load closes
				// the new child.
				MdiChild1 objNewMdiChild1 = newMdiChild1();
				if (objNewMdiChild1.dateiOeffnen(strFilename))
				{
					menuFenster.Enabled=true;
				}
				else 
				{
					objNewMdiChild1.Close();
				}
			}

			WaitCursor(false);
		}

		#endregion

		#region new mdi child

		//-----------------------------------------------------------------------
		// MdiChild1
		//-----------------------------------------------------------------------
		private MdiChild1 newMdiChild1()
		{
			MdiChild1 objNewMdiChild1;
			// Every child gets the same five callbacks, so status text, progress, cursor and
			// recent-file changes from any child end up in this form.
			objNewMdiChild1=new MdiChild1(this,new MdiChild1.MessageHandler(this.OnMessage),new MdiChild1.ProgressBar(this.OnProgress),new MdiChild1.WaitCursor(this.OnCursor),new MdiChild1.AddToRecentFileList(this.OnAddToRecentFileList),new MdiChild1.RemoveFromRecentFileList(this.OnRemoveFromRecentFileList));
			return objNewMdiChild1;
		}

		//-----------------------------------------------------------------------
		// MdiChild1 with new content
		//-----------------------------------------------------------------------
		private MdiChild1 newMdiChild1(IntPtr img,TwainLib.TwImageInfo imgInfo)
		{
			// Used for scanned pages: the child is built from the transferred image handle, then
			// its bitmap gets the horizontal and vertical resolution reported by the TWAIN source,
			// narrowed to Single.
			MdiChild1 objNewMdiChild1=newMdiChild1();
			objNewMdiChild1.MdiChild1_Init(img);
			objNewMdiChild1.CurrentBmp.SetResolution((Single)imgInfo.XResolution,(Single)imgInfo.YResolution);
			return objNewMdiChild1;
		}

		//-----------------------------------------------------------------------
		// MdiChild2
		//-----------------------------------------------------------------------
		private MdiChild2 newMdiChild2()
		{
			MdiChild2 objNewMdiChild2;
			// MdiChild2 gets the same callback set as MdiChild1.
			objNewMdiChild2=new MdiChild2(this,new MdiChild2.MessageHandler(this.OnMessage),new MdiChild2.ProgressBar(this.OnProgress),new MdiChild2.WaitCursor(this.OnCursor),new MdiChild2.AddToRecentFileList(this.OnAddToRecentFileList),new MdiChild2.RemoveFromRecentFileList(this.OnRemoveFromRecentFileList));
			return objNewMdiChild2;
		}
		#endregion

		#region document handlers

		//-----------------------------------------------------------------------
		// Einfügen
		//-----------------------------------------------------------------------
		internal void menuEinfügen_Click(object sender, EventArgs e)
		{
			WaitCursor(true);
			MdiChild1 newMdi = newMdiChild1();
            // Counted before the attempt, so the first paste is named Resourcen.strUnnamed
            // followed by 1, and a failed paste still uses up a number.
            documentCounter++;
			if (newMdi.menuBildEinfuegen_Click(Resourcen.strUnnamed + documentCounter))
			{
				menuFenster.Enabled=true;
			}
			else 
			{
				newMdi.Close();
			}
			WaitCursor(false);
		}

		//-----------------------------------------------------------------------
		// menuThumbnails_Click
		//-----------------------------------------------------------------------
		private void menuThumbnails_Click(object sender, EventArgs e)
		{
			WaitCursor(true);
			MdiChild2 newMdi=newMdiChild2();
			// Shares documentCounter with paste and scan, e.g. a paste named with 1 followed by a
			// thumbnail window named with 2.
			documentCounter++;
			if (newMdi.MdiChild2_New(Resourcen.strUnnamed + documentCounter))
			{
				menuFenster.Enabled=true;
			}
			else 
			{
				newMdi.Close();
			}
			WaitCursor(false);
		}

		#endregion

		#region general handlers

		//-----------------------------------------------------------------------
		// menuBeenden_Click
		//-----------------------------------------------------------------------
		private void menuBeenden_Click(object sender, EventArgs e)
		{
			// Used by the tray menu's exit item too; the close goes through OnClosing.
			Close();
		}

		//-----------------------------------------------------------------------
		// menuScanningOptions_Click
		//-----------------------------------------------------------------------
		private void mnuScanningOptions_Click(object sender, EventArgs e)
		{
			// The toggled state is stored at once; menuAquire_Click reads the flag back from the
			// registry on each scan, not from this checkmark.
			mnuScanningOptions.Checked=!mnuScanningOptions.Checked;
			SaveScanningOptionsToRegistry(mnuScanningOptions.Checked);
		}

		//-----------------------------------------------------------------------
		// menuArrangeWindows_Click
		//-----------------------------------------------------------------------
		private void menuArrangeWindows_Click(object sender, EventArgs e)
		{
			// Reference comparison of the sender against the four arrange items selects the
			// layout.
			if (sender==menuUeberlappend)
			{
				LayoutMdi(MdiLayout.Cascade);
				return;
			}

			if (sender==menuUebereinander)
			{
				LayoutMdi(MdiLayout.TileHorizontal);
				return;
			}

			if (sender==menuNebeneinander)
			{
				LayoutMdi(MdiLayout.TileVertical);
				return;
			}

			if (sender==menuAnordnen)
			{
				// ArrangeIcons lines up only minimized children, so every child is minimized
				// first.
				Form[] mdichilds=MdiChildren;
				foreach (Form mdichild in mdichilds)
				{
					mdichild.WindowState=FormWindowState.Minimized;
				}

				LayoutMdi(MdiLayout.ArrangeIcons);
			}
		}

		//-----------------------------------------------------------------------
		// menuSchliessen_Click
		//-----------------------------------------------------------------------
		private void menuSchliessen_Click(object sender, EventArgs e)
		{
			// The Window menu holding this item is disabled by MdiParent_MdiChildActivate whenever
			// no child is active.
			ActiveMdiChild.Close();
		}

		//-----------------------------------------------------------------------
		// menuHilfe_DropDownOpening
		//-----------------------------------------------------------------------
		private void menuHilfe_DropDownOpening(object sender, EventArgs e)
		{
			// Runs each time the Help menu opens, so the help item follows whether the file exists
			// at that moment; a missing file is reported as an error in the status strip.
			string strFile=LookupHelpFile();
			FileInfo objFile=new FileInfo(strFile);
			menuHelp.Enabled=objFile.Exists;
			if (objFile.Exists==false)
			{
				OnMessage(this,Resourcen.strFile + strFile + " " + Resourcen.strNotFound,true);
			}
		}

		//-----------------------------------------------------------------------
		// menuHilfe_Click
		//-----------------------------------------------------------------------
		private void menuHelp_Click(object sender, EventArgs e)
		{
			string strFile=LookupHelpFile();
			FileInfo objFile=new FileInfo(strFile);
			// Existence is checked again at click time before Help.ShowHelp opens the compiled
			// help file.
			if (objFile.Exists)
			{
				Help.ShowHelp(this,strFile);
			}
			else
			{
				OnMessage(this,Resourcen.strFile + strFile + " " + Resourcen.strNotFound,true);
			}
		}

		//-----------------------------------------------------------------------
		// LookupHelpFile
		//-----------------------------------------------------------------------
		private string LookupHelpFile()
		{
			// The language part comes from the application UI culture's two-letter name, so
			// switching the language also switches the help file.
			CultureInfo ci = Language.CultureManager.ApplicationUICulture;

			string strFile=Path.GetFileNameWithoutExtension(Application.ExecutablePath);
			string strFileName = strFile + ci.TwoLetterISOLanguageName + ".chm";
			string strFileFull = "";

			// lookup in App_Dir
            string strDir = Application.StartupPath;
			string[] arrDir=strDir.Split('\\');
			int intDir=arrDir.Length;
			// When run from bin\Debug or bin\Release, the file is taken from a HelpXX folder two
			// levels up instead of the program folder. Example: startup C:\App\bin\Debug,
			// executable Viewer.exe, culture en: strFileName becomes HelpEN\Vieweren.chm and
			// intDir 2, giving C:\App\HelpEN\Vieweren.chm. From C:\Prog the result is
			// C:\Prog\Vieweren.chm.
			if (arrDir[arrDir.Length-1]=="Debug" || arrDir[arrDir.Length-1]=="Release")
			{
				if (arrDir[arrDir.Length-2]=="bin")
				{
					strFileName="Help" + ci.TwoLetterISOLanguageName.ToUpper() + "\\" + strFileName;
					intDir=arrDir.Length-2;
				}
			}

			// Rejoins the kept directory parts, each followed by a backslash, then appends the
			// file name.
			for ( int i=0; i<intDir; i++ ) 
			{
				strFileFull+=arrDir[i];
				strFileFull+="\\";
			}

			strFileFull+=strFileName;
			return strFileFull;
		}

		//-----------------------------------------------------------------------
		// menuInfo_Click
		//-----------------------------------------------------------------------
		private void menuInfo_Click(object sender, EventArgs e)
		{
            // Shown modally; the main window stays blocked until the dialog closes.
            cAbout f = new cAbout();
            f.ShowDialog();
		}
       
		//-----------------------------------------------------------------------
		// menuDisclainer_Click
		//-----------------------------------------------------------------------
        private void menuDisclainer_Click(object sender, EventArgs e)
        {
            cDisclaimer f = new cDisclaimer();
            f.ShowDialog();
        }

		//-----------------------------------------------------------------------
		// DragDrop handler
		//-----------------------------------------------------------------------
		private void MdiParent_DragDrop(object sender, DragEventArgs e)
		{			
			// Each dropped file is handled on its own, so one drop can open several children, and
			// files with unlisted extensions are skipped without a message.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[]FileNames=(string[])e.Data.GetData(DataFormats.FileDrop,true);
				for (int i=0; i<FileNames.Length; i++)
				{
					bool bFlag=false;
					string strFile=FileNames[i];
					string strExt=Path.GetExtension(strFile);

					MdiChild1 objNewMdiChild=null;
                    // First pass: image formats from GdiPlusLib plus PCX and PDF, opened with
                    // dateiOeffnen. The concatenated string must keep the description|patterns
                    // pair layout for the a+1 indexing to hit pattern lists.
                    string strFilter = GdiPlusLib.Gdip.imgExtensionsOpen + Resourcen.strFileDialogFilterPcx + Resourcen.strFileDialogFilterPdf;
					string[] aryFilters=strFilter.Split('|');
					
					for (int a=0; a<aryFilters.Length; a+=2)
					{
						string[] aryExtensions=aryFilters[a+1].Split(';');
						foreach (string strExtension in aryExtensions)
						{
							// A match tries the load; a failed load closes the child and leaves
							// only the inner loop, so an extension also listed in a later pair is
							// tried again there.
							if (strExtension.ToLower()=="*" + strExt.ToLower())
							{
								objNewMdiChild=newMdiChild1();
								bFlag=objNewMdiChild.dateiOeffnen(strFile);
								if (bFlag)
								{
									menuFenster.Enabled=true;
									break;
								}
								else
								{
									objNewMdiChild.Close();
									break;
								}
							}
						}
						if (bFlag==true)
						{
							break;
						}
					}
					

					// The second pass runs only when no image load succeeded: XML files go through
					// dateiXmlOeffnen with the same match and close rules.
					if (!bFlag)
					{
                        //nur *.xml
                        strFilter = Resourcen.strFileDialogFilterXml;
                        aryFilters = strFilter.Split('|');

                        for (int a = 0; a < aryFilters.Length; a += 2)
                        {
                            string[] aryExtensions = aryFilters[a + 1].Split(';');
                            foreach (string strExtension in aryExtensions)
                            {
                                if (strExtension.ToLower() == "*" + strExt.ToLower())
                                {
                                    objNewMdiChild = newMdiChild1();
                                    bFlag = objNewMdiChild.dateiXmlOeffnen(strFile);
                                    if (bFlag)
                                    {
                                        menuFenster.Enabled = true;
                                        break;
                                    }
                                    else
                                    {
                                        objNewMdiChild.Close();
                                        break;
                                    }
                                }
                            }
                            if (bFlag == true)
                            {
                                break;
                            }
                        }
					}
					
					
				}
			}
		}
						
		private void MdiParent_DragEnter(object sender, DragEventArgs e)
		{
			// Starts as None, so drops without any listed extension are refused; one matching file
			// makes the whole drop a Copy. The filter joins image, PCX, PDF and XML patterns, the
			// union of both DragDrop passes.
			e.Effect=DragDropEffects.None;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[]FileNames=(string[])e.Data.GetData(DataFormats.FileDrop,true);
				foreach (string strFile in FileNames)
				{
					string strExt=Path.GetExtension(strFile);
                    string strFilter = GdiPlusLib.Gdip.imgExtensionsOpen + Resourcen.strFileDialogFilterPcx + Resourcen.strFileDialogFilterPdf + "|" + Resourcen.strFileDialogFilterXml;
					string[] aryFilters=strFilter.Split('|');
					for (int i=0; i<aryFilters.Length; i+=2)
					{
						string[] aryExtensions=aryFilters[i+1].Split(';');
						foreach (string strExtension in aryExtensions)
						{
							if (strExtension.ToLower()=="*" + strExt.ToLower())
							{
								e.Effect=DragDropEffects.Copy;
							}
						}
					}
				}
			}
		}
		#endregion

		#region Scan TWAIN32


		//-----------------------------------------------------------------------
		// menuSelect_Click
		//-----------------------------------------------------------------------
		private void menuSelect_Click(object sender,EventArgs e)
		{
			// open the device selection dialog
            tw.Select();
		}

		//-----------------------------------------------------------------------
		// menuAquire_Click
		//-----------------------------------------------------------------------
        private void menuAquire_Click(object sender, EventArgs e)
        {
            //disable the main windows: TWAIN requires that a single windows
            //not continue to process message once it is disabled
            if(this.msgfilter==false)
            {
                // The form is disabled and added as a message filter only once; msgfilter keeps a
                // second click from adding the filter again, and EndingScan undoes both steps.
                this.Enabled = false;
                this.msgfilter = true;
                // required to trap our TranferReady message
                Application.AddMessageFilter(this);
            }
            this.WaitCursor(true);

            //Open the source manager
            bool fRet = tw.PreAcquire();
            if (fRet)
            {
                // The stored scan-option flag is passed to SetScanningValues; bAuto comes back
                // from it and suppresses the error box below when true.
                bool bRes = this.ReadScanningOptionsFromRegistry();
                bool bAuto = false;

                bool bValueSet = tw.SetScanningValues(bRes, out bAuto);
                // Set even when SetScanningValues fails; EndingScan clears it again in that path.
                this.bScanningValuesSet = true;

                if (!bValueSet)
                {
                    if (!bAuto)
                    {
                        MessageBox.Show(Resourcen.strErrorScanParameter, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Every failure path restores the form through EndingScan before closing the
                    // source.
                    EndingScan();
                    tw.CloseSrc();
                }
                else
                {
                    //this kicks off the Acquire
                    bool fOk = tw.Acquire();
                    // On success nothing more happens here: the images arrive later as
                    // TransferReady through PreFilterMessage.
                    if (!fOk)
                    {
                        MessageBox.Show(Resourcen.strErrorScannerStart, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        EndingScan();
                        tw.CloseSrc();
                    }
                }
            }
            else
            {
                MessageBox.Show(Resourcen.strErrorScannerNotOnline, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                EndingScan();
                tw.CloseSrc();
            }
            // The cursor is reset right after starting; PreFilterMessage sets the wait cursor
            // again on each message while bScanningValuesSet is true.
            this.WaitCursor(false);
        }

        //-----------------------------------------------------------------------
        // IMessageFilter members
        //-----------------------------------------------------------------------
        // intercepts all messages bfore message processing ; parameter are the origin: hwnd,Message,wParam,lParam
        bool System.Windows.Forms.IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (this.bScanningValuesSet)
            {
                this.WaitCursor(true); 
            }

            // Every application message is offered to the TWAIN wrapper. Not means it is no TWAIN
            // message, and returning false lets normal dispatch handle it; for any other command
            // true is returned, which removes the message from further processing.
            TwainCommand cmd = tw.PassMessage(ref m);
            if (cmd == TwainCommand.Not) return false;
            switch (cmd)
            {
                case TwainCommand.CloseRequest:
                    {
                        // A close request and a close confirmation from the source end the scan
                        // the same way: filter removed, form enabled, source closed.
                        EndingScan();
                        tw.CloseSrc();
                        break;
                    }
                case TwainCommand.CloseOk:
                    {
                        EndingScan();
                        tw.CloseSrc();
                        break;
                    }
                case TwainCommand.DeviceEvent:
                    {
                        // Device events are consumed without any action.
                        break;
                    }
                case TwainCommand.TransferReady:
                    {
                        TwImageInfo ii = new TwImageInfo();

                        // ii is filled by TransferPictures, and its one resolution is applied to
                        // every picture of the batch.
                        ArrayList pics = tw.TransferPictures(ref ii);
                        // The scan is ended before the children are built, so the form is enabled
                        // and the filter removed while they load.
                        EndingScan();
                        tw.CloseSrc();
                        // One number per batch: with documentCounter at 2 and two pictures, the
                        // children are named Scan3_Img1 and Scan3_Img2.
                        documentCounter++;
                        for (int i = 0; i < pics.Count; i++)
                        {
                            // Each list entry is an image handle passed to the MdiChild1 overload
                            // that takes TWAIN data; a child whose MdiChild1_New fails is closed.
                            IntPtr img = (IntPtr)pics[i];
                            MdiChild1 objNewMdiChild1 = newMdiChild1(img, ii);
                            if (objNewMdiChild1.MdiChild1_New("Scan" + documentCounter + "_Img" + (i + 1)))
                            {
                                menuFenster.Enabled = true;
                            }
                            else
                            {
                                objNewMdiChild1.Close();
                            }
                        }

                        break;
                    }
            }
            return true;
        }

        private void EndingScan()
        {
            // Only a scan that installed the filter removes it and re-enables the form, so a
            // second call, or a call with no scan running, only resets the flag and the cursor.
            if (msgfilter)
            {
                Application.RemoveMessageFilter(this);
                this.msgfilter = false;
                this.Enabled = true;
                this.Activate();
            }
            this.bScanningValuesSet = false;
            this.WaitCursor(false);
        }
        #endregion scan Twain32

		#region window message handler
		//-----------------------------------------------------------------------
		// WndProc
		//-----------------------------------------------------------------------
		protected override void WndProc(ref Message message)
		{
			// Handles two messages itself and passes all others to the base class.
			switch (message.Msg)
			{
				case WM_QUERYENDSESSION:    // Windows shutdown
					// The message still reaches the base handler, so the form answers the query as
					// usual; the flag only changes OnClosing.
					systemShutdown = true;
					base.WndProc(ref message);
					break;

				case WM_SYSCOMMAND:     // minimize
					// A minimize command is not passed on: the form is hidden behind the
					// notification icon, animated to the tray, and the minimized state is stored
					// for the next start. Other system commands run as usual.
					if (message.WParam == (IntPtr)SC_MINIMIZE) 
					{
						notifyIcon1.Visible=true;
						Visible = false;
						AnimateWindowToTray();
                        SaveWindowStateToRegistry(true);
					} 
					else 
					{
						base.WndProc(ref message);
					}
					break;
				default:
					base.WndProc(ref message);
					break;
			}
		}

		// for debug purposes
		private void WinMsgTrace(Message message)
		{
			// Builds one trace line with the message number in hex and decimal and wParam and
			// lParam in hex, e.g. WM_SYSCOMMAND gives "message.Msg = 0112 (274)", and writes it to
			// the debug trace through Options.
			StringBuilder sb=new StringBuilder(72); // alloc one time instead of 3 times
			sb.Append("message.Msg = ");
			int i=message.Msg;
			sb.Append(i.ToString("X4"));
			sb.Append(" (");
			sb.Append(i);
			sb.Append(")");
			sb.Append(" message.WPARAM = ");
			i=(int)message.WParam;
			sb.Append(i.ToString("X4"));
			sb.Append(" message.LPARAM = ");
			i=(int)message.LParam;
			sb.Append(i.ToString("X4"));
			Options.Options.writeTrace(Options.OptionsTrace.debug,sb.ToString());
		}

		/// <summary>
		/// Win32 message and system-command codes compared in WndProc.
		/// </summary>
		private const int WM_QUERYENDSESSION = 0x11;
		private const int WM_SYSCOMMAND=274;
		private const int SC_MINIMIZE=0xF020;
		private const int SC_CLOSE=0xF060;
		#endregion

		#region tray handlers
		//-----------------------------------------------------------------------
		// notifyIcon1_DoubleClick
		//-----------------------------------------------------------------------
		private void notifyIcon1_DoubleClick(object sender, EventArgs e)
		{
			// Restoring from the tray shows and focuses the form, stores the not-minimized state,
			// and sets m_blnClearTrayIcon so that the next timer tick hides the icon.
			if (!this.Visible) 
			{
				Visible=true;
				Activate();
				BringToFront();
				Focus();
				this.m_blnClearTrayIcon=true;
				SaveWindowStateToRegistry(false);
			}

			// A form still in the Minimized state, as set in MdiParent_Load, is returned to
			// Normal.
			if (WindowState==FormWindowState.Minimized) 
			{
				WindowState=FormWindowState.Normal;
			}
		}
		#endregion

		#region message bar
		//-----------------------------------------------------------------------
		// OnMessage
		//-----------------------------------------------------------------------
		private void OnMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
		{
            // Label index 0 selects the default branch, which is the main message label.
            OnMessage(sender, strMessage, bError, 0, bNonRemovable); 
		}

		private void OnMessage(object sender, string strMessage, bool bError, int nLabel, params bool[] bNonRemovable)
		{
            // nLabel picks the target: 1 to 7 fill the position, color, zoom, size, bpp, dpi and
            // byte labels, -1 sets a sticky error, -2 lifts that lock, and any other value goes to
            // the message label. Each & is doubled because tool strip labels treat a single & as a
            // mnemonic prefix, so "A & B" must be passed as "A && B" to show as written.
            switch (nLabel)
            {
                case 7:
                    tslblByte.Text = strMessage.Replace("&", "&&");
                    break;
                case 6:
                    tslblDpi.Text = strMessage.Replace("&", "&&");
                    break;
                case 5:
                    tslblBpp.Text = strMessage.Replace("&", "&&");
                    break;
                case 4:
                    tslblSize.Text = strMessage.Replace("&", "&&");
                    break;
                case 3:
                    tslblZoom.Text = strMessage.Replace("&", "&&");
                    break;
                case 2:
                    tslblColor.Text = strMessage.Replace("&", "&&");
                    break;
                case 1:
                    tslblPosition.Text = strMessage.Replace("&", "&&");
                    break;

                // A -1 error always shows with the error icon and blocks ordinary messages through
                // m_nMessageSeverity until a -2 call or the timer resets it; the timer still
                // clears it after the timeout.
                case -1:
                    tslblMessage.Text = strMessage.Replace("&", "&&");
                    tslblMessage.Image = statusStripLabel1ImageList.Images[3];
                    tslblMessage.Text = MeasureAndSplitString(tslblMessage.Text, tslblMessage.Size);
                    m_nMessageSeverity = -1;
                    m_blnClearMessage = true;
                    m_daMessageTime = DateTime.Now;
                    break;

                // Only unlocks ordinary messages; the error text stays until the next message.
                case -2:
                    m_nMessageSeverity = 0;
                    break;

                default:
                    // While a sticky error is shown, ordinary messages are dropped, not queued.
                    if (m_nMessageSeverity != -1)
                    {
                        tslblMessage.Text = strMessage.Replace("&", "&&");
                        tslblMessage.Text = MeasureAndSplitString(tslblMessage.Text, tslblMessage.Size);
                        // The icon follows the message: empty text gets entry 0, errors entry 3
                        // together with a system beep, and any other text entry 1.
                        if (strMessage == "")
                        {
                            tslblMessage.Image = statusStripLabel1ImageList.Images[0];
                        }
                        else if (bError)
                        {
                            tslblMessage.Image = statusStripLabel1ImageList.Images[3];
                            MessageBeep(-1);
                        }
                        else
                        {
                            tslblMessage.Image = statusStripLabel1ImageList.Images[1];
                        }

                        // An optional first bNonRemovable value of true keeps the message until it
                        // is replaced; otherwise any non-empty message is cleared by the timer,
                        // and an empty one needs no clearing.
                        if (bNonRemovable.Length > 0)
                        {
                            if (bNonRemovable[0])
                            {
                                m_blnClearMessage = false;
                            }
                            else
                            {
                                m_blnClearMessage = (strMessage != "");
                            }
                        }
                        else
                        {
                            m_blnClearMessage = (strMessage != "");
                        }

                        m_daMessageTime = DateTime.Now;
                    }
                    break;
            }

			// Refresh repaints at once, so the message shows even while a long operation keeps the
			// message loop busy.
			statusStrip1.Refresh();
			return;
		}

		[ DllImport("user32.dll") ]
		public static extern int MessageBeep( int wType );

		/// <summary>
		/// Breaks a message into lines until it fits the label width, in up to three steps: after
		/// each ". ", then after each ": ", then once at the first space from the middle on.
		/// Example: a 40-character text without periods or colons that is still too wide gets a
		/// line break at the first space at index 20 or later; with no such space it is returned
		/// unchanged.
		/// </summary>
		private string MeasureAndSplitString(string strMessage, Size szMessage)
		{
			Graphics g=this.CreateGraphics();
			if (g.MeasureString(strMessage,this.Font).Width>szMessage.Width)
			{
				strMessage=strMessage.Replace(". ",".\n");
			}
			if (g.MeasureString(strMessage,this.Font).Width>szMessage.Width)
			{
				strMessage=strMessage.Replace(": ",":\n");
			}
			if (g.MeasureString(strMessage,this.Font).Width>szMessage.Width)
			{
				int i=strMessage.Length/2;
				int j=strMessage.IndexOf(" ",i);
				if (j>-1)
				{
					strMessage=strMessage.Insert(j,"\n");
				}
			}
			g.Dispose();
			return strMessage;
		}
		#endregion

		#region progress bar
		//-----------------------------------------------------------------------
		// OnProgress
		//-----------------------------------------------------------------------
        private void OnProgress(object sender, bool bMarquee, int nPercent)
        {
            // Marquee mode steps Value by hand, at most one step per MarqueeAnimationSpeed
            // milliseconds since the last step, and wraps to Minimum at Maximum; nPercent is
            // ignored in this mode.
            if (bMarquee)
            {
                tspb.Style = ProgressBarStyle.Marquee;
                if (tspb.Value == tspb.Maximum)
                {
                    tspb.Value = tspb.Minimum;
                }
                if (DateTime.Now.Subtract(m_daProgressTime).TotalMilliseconds > tspb.MarqueeAnimationSpeed)
                {
                    tspb.Value++;
                    m_daProgressTime = DateTime.Now;
                }
                return;
            }
            // Block mode resets the range to 0..100, so nPercent must lie in that range or setting
            // Value throws.
            tspb.Style = ProgressBarStyle.Blocks;
            tspb.Minimum = 0;
            tspb.Maximum = 100;
            tspb.Value = nPercent;
            return;
        }
		#endregion

        #region timer
		//-----------------------------------------------------------------------
		// OnTime
		//-----------------------------------------------------------------------
		private void OnTime(DateTime daTemp)
		{
			// Long date and long time in the current culture.
			string strTime=daTemp.ToLongDateString() + " " + daTemp.ToLongTimeString();
			tslblDate.Text=strTime;
			return;
		}

		//-----------------------------------------------------------------------
		// timMessage_Tick
		//-----------------------------------------------------------------------
		private void timMessage_Tick(object sender, EventArgs e)
		{
			// Each tick, every 1000 ms, rechecks the clipboard and enables paste in the parent
			// and, when an image is there, in every MdiChild1.
			menuEinfuegen.Enabled=Clipboard.ContainsImage();

			if (menuEinfuegen.Enabled)
			{
				Form[] mdichilds=MdiChildren;
				foreach (Form mdichild in mdichilds)
				{
					Type objType=mdichild.GetType();
					if (objType.Name=="MdiChild1")
					{
						MdiChild1 objMdiChild1=(MdiChild1) mdichild;
						objMdiChild1.menuEinfuegen.Enabled=true;
					}
				}
			}
			
			DateTime daTemp=DateTime.Now;
			OnTime(daTemp);
			
			if (m_blnClearTrayIcon)
			{
				// The pause runs on the UI thread and blocks it for 300 ms before the icon left
				// from the tray restore is hidden.
				Thread.Sleep(300);
				notifyIcon1.Visible=false;
				m_blnClearTrayIcon=false;
			}

			if (m_blnClearMessage)
			{
				// A clearable message is cleared once the Seconds part of the time since it was
				// set passes 10; the severity is reset first so a sticky error is cleared as well.
				TimeSpan t=daTemp.Subtract(m_daMessageTime);
				if (t.Seconds>10)
				{
					m_nMessageSeverity=0;
					OnMessage(sender,"",false);
				}
			}
		}
		#endregion

		#region wait cursor
		//-----------------------------------------------------------------------
		// WaitCursor
		//-----------------------------------------------------------------------
		private void WaitCursor(bool bWait)
		{	
			// Routes to OnCursor, the same method the children reach through their WaitCursor
			// delegate.
			OnCursor(bWait);
		}

		//-----------------------------------------------------------------------
		// OnCursor
		//-----------------------------------------------------------------------
		private void OnCursor(bool bWait)
		{	
			if (bWait)
			{
				// Cursor.Current holds only until the next mouse message resets the cursor; it is
				// not a lasting form setting.
				Cursor.Current=Cursors.WaitCursor;
			}
			else
			{
				Cursor.Current=Cursors.Default;
			}
		}
		#endregion

		#region recent files
		//-----------------------------------------------------------------------
		// OnAddToRecentFileList
		//-----------------------------------------------------------------------
		private void OnAddToRecentFileList(string strFile)
		{
			// Each change is saved at once under the Recent File List subkey set up in
			// MdiParent_Initialise.
			mruMenu.AddFile(strFile);
			mruMenu.SaveToRegistry();
		}

		//-----------------------------------------------------------------------
		// OnRemoveFromRecentFileList
		//-----------------------------------------------------------------------
		private void OnRemoveFromRecentFileList(string strFile)
		{
			mruMenu.RemoveFile(strFile);
			mruMenu.SaveToRegistry();
		}
		#endregion

		private void SaveWindowPositionToRegistry()
		{
			// CreateSubKey opens the key or creates it; the four bounds are stored as DWORD values
			// named like WindowPositionLeft.
			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.CreateSubKey(getRegistryKey);
			objKey.SetValue(m_cstrWindowPos+m_cstrWindowPosLeft,this.Left);
			objKey.SetValue(m_cstrWindowPos+m_cstrWindowPosTop,this.Top);
			objKey.SetValue(m_cstrWindowPos+m_cstrWindowPosWidth,this.Size.Width);
			objKey.SetValue(m_cstrWindowPos+m_cstrWindowPosHeight,this.Size.Height);
			objKey.Close();
		}

		private void ReadWindowPositionFromRegistry()
		{
			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(getRegistryKey);
			if (objKey!=null)
			{
				// Each stored value replaces the current bound, and an absent value keeps the
				// current one; the cast expects the DWORD values written by
				// SaveWindowPositionToRegistry.
				this.Left=(int) objKey.GetValue(m_cstrWindowPos+m_cstrWindowPosLeft,this.Left);
				this.Top=(int) objKey.GetValue(m_cstrWindowPos+m_cstrWindowPosTop,this.Top);
				this.Width=(int) objKey.GetValue(m_cstrWindowPos+m_cstrWindowPosWidth,this.Width);
				this.Height=(int) objKey.GetValue(m_cstrWindowPos+m_cstrWindowPosHeight,this.Height);
				objKey.Close();
			}
		}

		private void SaveWindowStateToRegistry(bool bMinimized)
		{
			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.CreateSubKey(getRegistryKey);
			// The bool is written as a DWORD, true as 1 and false as 0, which
			// ReadWindowStateFromRegistry reads back as an int.
			objKey.SetValue(m_cstrWindowState+m_cstrWindowStateMinimized,bMinimized, Microsoft.Win32.RegistryValueKind.DWord);
			objKey.Close();
		}

		private bool ReadWindowStateFromRegistry()
		{
			int intMinimized=0;
			bool returnValue=false;

			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(getRegistryKey);
			if (objKey!=null)
			{
				// A missing key or value reads as 0, meaning not minimized.
				intMinimized=(int)objKey.GetValue(m_cstrWindowState+m_cstrWindowStateMinimized,intMinimized);
				objKey.Close();
			}
			returnValue=intMinimized==0?false:true;

			return returnValue;
		}

		private void SaveScanningOptionsToRegistry(bool bScanningOptions)
		{
			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.CreateSubKey(getRegistryKey);
			objKey.SetValue(m_cstrScanningOptions,bScanningOptions, Microsoft.Win32.RegistryValueKind.DWord);
			objKey.Close();
		}

		internal bool ReadScanningOptionsFromRegistry()
		{
			// Defaults to true when no value was stored, so scans use the option until the user
			// turns it off.
			int intScanningOptions=1;
			bool returnValue=true;

			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(getRegistryKey);
			if (objKey!=null)
			{
				intScanningOptions=(int)objKey.GetValue(m_cstrScanningOptions,intScanningOptions);
				objKey.Close();
			}
			returnValue=intScanningOptions==0?false:true;

			return returnValue;
		}

		private void SaveConfirmDeleteToRegistry(bool bConfirmDelete)
		{
			// Updates the static field read by getConfirmDelete as well as the registry value.
			m_bConfirmDelete=bConfirmDelete;
			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.CreateSubKey(getRegistryKey);
			objKey.SetValue(m_cstrConfirmDelete,bConfirmDelete, Microsoft.Win32.RegistryValueKind.DWord);
			objKey.Close();
		}

		private bool ReadConfirmDeleteFromRegistry()
		{
			// A missing key or value gives false.
			int intConfirmDelete=0;
			bool returnValue=true;

			Microsoft.Win32.RegistryKey objKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(getRegistryKey);
			if (objKey!=null)
			{
				intConfirmDelete=(int)objKey.GetValue(m_cstrConfirmDelete,intConfirmDelete);
				objKey.Close();
			}
			returnValue=intConfirmDelete==0?false:true;

			return returnValue;
		}

        //<Summary>
        //Method to automatically catch an active Form control and retrieve its resource. 
        //InitializeCultureManager is called by the constructor of the form
        //after InitializeComponent.
        //</Summary>
        private void InitializeCultureManager()
        {
            // Keeps the language checkmarks in step with each culture change reported by the
            // culture manager.
            cultureManager1.UICultureChanged += new CultureManager.CultureChangedHandler(this.cultureManager_UICultureChanged);
            this.UpdateLanguageMenus();
        }

        //Event Handler for the CultureManager object to determine if the UICulture
        //has changed. If it does changed, do any additional UI Culture - 
        //specific tasks here.
        private void cultureManager_UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            this.UpdateLanguageMenus();
        }

        private void UpdateLanguageMenus()
        {
            System.Globalization.CultureInfo ci = CultureManager.ApplicationUICulture;
            // Checks only the two-letter language, so any English or German region sets the mark.
            menuEnglish.Checked = ci.TwoLetterISOLanguageName == "en";
            menuGerman.Checked = ci.TwoLetterISOLanguageName == "de";
        }

        private void mnuEnglish_Click(object sender, EventArgs e)
        {
            // The saved name is the thread's CurrentCulture name, which the constructor reads at
            // the next start to set both thread cultures.
            CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("en-us");
            SaveLanguageToRegistry(Thread.CurrentThread.CurrentCulture.Name);
        }

        private void mnuGerman_Click(object sender, EventArgs e)
        {
            CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("de-de");
            SaveLanguageToRegistry(Thread.CurrentThread.CurrentCulture.Name);
        }

        private string ReadLanguageFromRegistry()
        {
            string returnValue = "";
            Microsoft.Win32.RegistryKey objKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(getRegistryKey);
            if (objKey != null)
            {
                // Returns the stored string, or an empty one when the key or value is missing.
                returnValue = (string)objKey.GetValue(m_cstrLanguage, "");
                objKey.Close();
            }

            return returnValue;
        }

        private void SaveLanguageToRegistry(string strLanguage)
        {
            Microsoft.Win32.RegistryKey objKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(getRegistryKey);
            objKey.SetValue(m_cstrLanguage, strLanguage, Microsoft.Win32.RegistryValueKind.String);
            objKey.Close();
        }

		internal static bool getConfirmDelete
		{
			get {return m_bConfirmDelete;}
		}

		/// <Summary>
		/// returns Registrykey of Application
		/// </Summary>
		internal string getRegistryKey
		{
			// Built from the executable name, so every registry method here uses Software\Local
			// Applications\viewer under the current user for a program named viewer.exe, and a
			// renamed program gets a separate key.
			get 
			{
				//z.B.: "Software\\Local Applications\\scancrop"
                string strExePath = "Software\\Local Applications\\" + Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
				return strExePath;
			}
		}
	}
}
