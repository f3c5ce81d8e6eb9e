/*
 * Runs as the child process and reports everything the parent test matches as lines on stdout:
 * messages from the licence callback, "EXCEPTION", a "DIALOG" line, each job's findings and
 * "ALIVE". The constructor starts a 300 ms polling timer and then builds the Licence on the menu
 * item; each tick looks for a newly shown LicenceDialog, prints its tab pages, runs the job named
 * by the first argument and presses the dialog's cancel button. A 3-second timer ends the message
 * loop if the process is still running, and Main then reports that as exit code 99.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Licence.Tests
{
    /// <summary>
    /// The program side of the tests, run as a child process ("mono Licence.Tests.exe job"): a main
    /// window with the Licensing menu item creates the licence part as WinFormM does, and a timer
    /// works the licensing dialog while it is shown. Every finding is a line on stdout.
    /// Exit codes: 98 the licence part threw, 99 the program kept running after the dialog closed.
    /// </summary>
    public class ChildHost : Form
    {
        /// <summary>
        /// Key typed in the second and third tries of LoadJob; the load test expects all three
        /// tries to be refused.
        /// </summary>
        internal const string Key = "refused key";
        private readonly string m_job;
        private readonly ToolStripMenuItem m_menu = new ToolStripMenuItem("Licensing");
        private readonly Timer m_timer = new Timer();

        [STAThread]
        public static int Main(string[] args)
        {
            // Without an argument the job is "start", which only reports the dialog and cancels
            // it. Run returns only when the message loop ends, for example through the 3-second
            // timer's Application.Exit.
            Application.Run(new ChildHost(args.Length > 0 ? args[0] : "start"));
            Console.WriteLine("ALIVE");
            return 99;
        }

        private ChildHost(string job)
        {
            m_job = job;
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(m_menu);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // The timer is started before the Licence is built. A WinForms timer ticks in whatever
            // message loop is pumping this thread, so the ticks still arrive if the licence part
            // shows its dialog modally inside its constructor.
            m_timer.Interval = 300;
            m_timer.Tick += OnTick;
            m_timer.Start();
            try
            {
                // The instance is not kept. Only its effects are observed: messages, the dialog
                // and the exit code.
                new Licence(m_menu, OnMessage);
            }
            catch (Exception e)
            {
                Console.WriteLine("EXCEPTION " + e.GetType().Name + ": " + e.Message);
                // Environment.Exit ends the process at once, so Application.Run in Main is never
                // reached and no ALIVE line follows.
                Environment.Exit(98);
            }
            // still running after the check: give up after a while
            Timer end = new Timer();
            end.Interval = 3000;
            end.Tick += (s, e) => Application.Exit();
            end.Start();
        }

        private static void OnMessage(object sender, string strMessage, bool bError, params bool[] bNonRemovable)
        {
            Console.WriteLine((bError ? "ERROR " : "INFO ") + strMessage);
        }

        /// <summary>
        /// The last dialog already handled. A tick that finds the same form still visible, for
        /// example before the cancel click has hidden it, does nothing, so a job never runs twice
        /// on one dialog.
        /// </summary>
        private Form m_dialog;

        private void OnTick(object sender, EventArgs e)
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is LicenceDialog && f.Visible);
            if (dialog == null || dialog == m_dialog)
                return;
            m_dialog = dialog;
            // The dialog must have a control named tabControl1, because [0] throws if Find returns
            // nothing. Each page is printed as title:count of its direct child controls, for
            // example "Licence data:1|Load licence:1|Functions:1".
            TabControl tabs = (TabControl)dialog.Controls.Find("tabControl1", true)[0];
            Console.WriteLine("DIALOG " + string.Join("|", tabs.TabPages.Cast<TabPage>().Select(p => p.Text + ":" + p.Controls.Count)));

            if (m_job == "load")
                LoadJob(dialog, tabs);
            else if (m_job == "data")
                DataJob(dialog, tabs);
            ((IButtonControl)dialog.CancelButton).PerformClick();
        }

        /// <summary>
        /// Searches all nested controls, with searchAllChildren set to true, and returns the first
        /// control with that name.
        /// </summary>
        private static Control Find(Form dialog, string name)
        {
            return dialog.Controls.Find(name, true)[0];
        }

        private void LoadJob(Form dialog, TabControl tabs)
        {
            tabs.SelectedIndex = 1;
            // The seed 1 gives the same 768 bytes on every run. The first try pairs a wrong key
            // with all 768 bytes, which is 1024 Base64 characters. The second uses the first 100
            // bytes, which is 136 Base64 characters (34 groups of 4). The third is text that is
            // not Base64 at all.
            byte[] random = new byte[768];
            new Random(1).NextBytes(random);
            string[][] tries = {
                new[] { "wrong key", Convert.ToBase64String(random) },
                new[] { Key, Convert.ToBase64String(random, 0, 100) },
                new[] { Key, "no base64 !" } };
            foreach (string[] t in tries)
            {
                Find(dialog, "textBoxKey").Text = t[0];
                Find(dialog, "textBoxData").Text = t[1];
                ((Button)Find(dialog, "btnLoad")).PerformClick();
            }
            // Prints whether the key exists under HKLM and under HKCU. The load test expects
            // "STORED False False", meaning no try wrote anything.
            Console.WriteLine("STORED " + (Registry.LocalMachine.OpenSubKey(@"Software\Local Applications\Lic") != null)
                + " " + (Registry.CurrentUser.OpenSubKey(@"Software\Local Applications\Lic") != null));
        }

        private void DataJob(Form dialog, TabControl tabs)
        {
            tabs.SelectedIndex = 0;
            // Brackets around each Text make an empty box visible as "[]".
            foreach (string name in new[] { "textBoxLicensee", "textBoxFeatures", "textBoxChecks", "textBoxComputerNow", "textBoxUserNow" })
                Console.WriteLine(name + " [" + Find(dialog, name).Text + "]");
        }
    }
}
