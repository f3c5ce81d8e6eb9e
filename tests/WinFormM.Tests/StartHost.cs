using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WinFormM.Tests
{
    /// <summary>
    /// The start as the program runs it, in a child process ("mono WinFormM.Tests.exe"): a timer
    /// watches the open windows while WinFormM's Main runs, reports them on stdout and cancels the
    /// licence dialog. Exit code 99: the program kept running after the dialog closed.
    /// </summary>
    public static class StartHost
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Timer timer = new Timer();
            timer.Interval = 300;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "LicenceDialog" && f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                Console.WriteLine("OPEN " + string.Join("|", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
                ((IButtonControl)dialog.CancelButton).PerformClick();
            };
            timer.Start();
            Type program = typeof(MdiParent).Assembly.GetType("WinFormM.Program");
            program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
            Console.WriteLine("ALIVE");
            return 99;
        }
    }
}
