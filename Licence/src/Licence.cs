/*
 * Holds the registry path and list of function names shared by the program family, and exposes
 * them as read-only properties. Its constructor hands itself, the menu item and the message
 * callback to a new LicenceDialog. The dialog can therefore use this component's properties while
 * it is being built.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Licence
{
    /// <summary>
    /// The licence part of the program family: created once at the program's start, it builds the
    /// licensing dialog, which wires the menu item and runs the licence check at once.
    /// </summary>
    [ToolboxItem(true)]
    public class Licence : Component
    {
        // Registry Path, shared by the program family as in Options; the licence lies in its
        // subkey Lic (HKLM, else HKCU), the functions' settings in its subkey Settings.
        private static string _strRegistryKey = @"Software\Local Applications";
        // The program family as named by the Options dialog's tab list. The index of a name is
        // its feature bit in licFeatures and its entry in licDateFeatures.
        private static string[] _strFunctionNames = new string[] {
            "WinAuthM", "WinBrowseM", "WinCddbM", "WinFileM", "WinFormM", "WinPlayerM", "WinPlanM" };
        // MessageHandler types
        public delegate void MessageHandler(object sender, string strMessage, bool bError, params bool[] bNonRemovable);

        /// <summary>
        /// Created once in the constructor and kept for the lifetime of the component; no other
        /// member of this class reads it.
        /// </summary>
        private LicenceDialog cLicenceDlg;

        // ------------------------------------------------------------------
        // Dispose
        // ------------------------------------------------------------------ 
        protected override void Dispose(bool disposing)
        {
            // components is set only by InitializeComponent, and it is released only on an
            // explicit Dispose, not when called from the finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base Component cleanup always happens.
            base.Dispose(disposing);
        }

        // ------------------------------------------------------------------
        // Component Designer generated code
        // ------------------------------------------------------------------ 
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        // ------------------------------------------------------------------
        // variables
        // ------------------------------------------------------------------
        private System.ComponentModel.IContainer components = null;

        // ------------------------------------------------------------------
        // ctors
        // ------------------------------------------------------------------
        /// <summary>
        /// The dialog runs the licence check in its constructor: without a valid licence it shows
        /// itself, and when the licence is still not valid it ends the program.
        /// </summary>
        public Licence(ToolStripMenuItem menuLizenzierung, MessageHandler OnMessage)
        {
            // Builds the container first, so it exists before the dialog receives this component.
            InitializeComponent();
            // The values behind RegistryKey and FunctionNames are static fields with initializers,
            // so they are already set when the dialog's constructor runs.
            cLicenceDlg = new LicenceDialog(this, menuLizenzierung, OnMessage);
        }

        // -------------------------------------------------------------------------
        // properties
        // -------------------------------------------------------------------------
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("gets the Registry Key of the Licence.")]
        [System.ComponentModel.Browsable(true)]
        public string RegistryKey
        {
            get
            {
                // Every instance returns the same static string.
                return _strRegistryKey;
            }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("gets the names of the licensed functions.")]
        [System.ComponentModel.Browsable(true)]
        public string[] FunctionNames
        {
            get
            {
                // Returns the static array itself, not a copy, so writing into it changes the
                // names, and the name-to-index mapping, for every instance.
                return _strFunctionNames;
            }
        }
    }
}
