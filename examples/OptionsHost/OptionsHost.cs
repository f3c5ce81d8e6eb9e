using System;
using System.Drawing;
using System.Windows.Forms;

namespace OptionsHost
{
    /// <summary>
    /// Example host of Options.dll. Like WinFormM's MdiParent it hands its "Options..." menu item and
    /// a message handler to new Options.Options(menuItem, handler); the dialog then opens on a click
    /// of that item. The exe name OptionsHost is in no tab list of the dialog, so all eight pages show.
    /// The form shows the values that the static Options API returns and writes them to the trace.
    /// </summary>
    public class HostForm : Form
    {
        private MenuStrip menuStrip;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuOptions;
        private Label lblValues;
        private Label lblMessage;
        private Options.Options options;

        public HostForm()
        {
            Text = "Options example host";
            ClientSize = new Size(520, 200);

            menuStrip = new MenuStrip();
            mnuTools = new ToolStripMenuItem("&Tools");
            mnuOptions = new ToolStripMenuItem("&Options...");
            mnuTools.DropDownItems.Add(mnuOptions);
            menuStrip.Items.Add(mnuTools);

            lblValues = new Label();
            lblValues.Dock = DockStyle.Fill;
            lblValues.Font = new Font(FontFamily.GenericMonospace, 9f);
            lblMessage = new Label();
            lblMessage.Dock = DockStyle.Bottom;
            lblMessage.BorderStyle = BorderStyle.Fixed3D;

            Controls.Add(lblValues);
            Controls.Add(lblMessage);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;

            // Builds the dialog with its pages (each page reads its values from
            // HKCU\Software\Local Applications\OptionsHost) and hooks it to the menu item.
            options = new Options.Options(mnuOptions, new Options.Options.MessageHandler(OnMessage));
            // Added after the dialog's own handler, so it runs once the dialog has closed.
            mnuOptions.Click += new EventHandler(mnuOptions_Click);

            ShowValues();
        }

        private void OnMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            lblMessage.Text = (bError ? "Error: " : "") + strMessage;
        }

        private void mnuOptions_Click(object sender, EventArgs e)
        {
            ShowValues();
        }

        private void ShowValues()
        {
            string s = "TraceLevel       " + Options.Options.TraceLevel() + Environment.NewLine
                     + "TracePath        " + Options.Options.TracePath() + Environment.NewLine
                     + "ThumbSize        " + Options.Options.ThumbSize() + Environment.NewLine
                     + "IncludeSubFolder " + Options.Options.IncludeSubFolder() + Environment.NewLine
                     + "Assignment       " + Options.Options.Assignment() + Environment.NewLine
                     + "FileMask         " + Options.Options.FileMask();
            lblValues.Text = s;
            // Reaches the trace file when the trace level is 1 (Error) or higher.
            Options.Options.writeTrace(1, "OptionsHost: " + s.Replace(Environment.NewLine, "; "));
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new HostForm());
        }
    }
}
