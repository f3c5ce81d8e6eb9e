using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace WinFormM.Tests
{
    /// <summary>
    /// The main window's jobs, tried behind the licence check: each test builds the main window
    /// itself without its Load handler (the path that runs the check) and calls the handlers that
    /// the menus call. The start itself, check included, runs in a child process.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        private static readonly string[] s_values = { "Language", "OptionsScan", "WindowPositionLeft", "WindowPositionTop",
            "WindowPositionWidth", "WindowPositionHeight", "WindowStateMinimized" };
        private readonly MdiParent m_main;

        public MainWindowTests()
        {
            Reset();
            CultureInfo(new System.Globalization.CultureInfo("en-US"));
            m_main = NewMainWindow();
        }

        public void Dispose()
        {
            foreach (Form child in m_main.MdiChildren)
                child.Dispose();
            m_main.Dispose();
            Reset();
            CultureInfo(new System.Globalization.CultureInfo("en-US"));
        }

        private static void CultureInfo(System.Globalization.CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        private static string RegistryPath
        {
            get { return @"Software\Local Applications\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath); }
        }

        private static void Reset()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
                foreach (string strName in s_values)
                    key.DeleteValue(strName, false);
        }

        private static object Registered(string strName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
                return key.GetValue(strName);
        }

        /// <summary>The main window as Main builds it, with the Load handler (licence check) removed.</summary>
        internal static MdiParent NewMainWindow()
        {
            MdiParent main = new MdiParent(new string[0]);
            EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main, null);
            FieldInfo field = typeof(Form).GetField("LoadEvent", BindingFlags.Static | BindingFlags.NonPublic)
                           ?? typeof(Form).GetField("EVENT_LOAD", BindingFlags.Static | BindingFlags.NonPublic);
            object key = field.GetValue(null);
            events.RemoveHandler(key, events[key]);
            return main;
        }

        private object Call(string strMethod, params object[] args)
        {
            MethodInfo m = typeof(MdiParent).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == strMethod && x.GetParameters().Length == args.Length);
            return m.Invoke(m_main, args);
        }

        private void Click(string strHandler, string strMenu = null)
        {
            Call(strHandler, strMenu == null ? null : Field(strMenu), EventArgs.Empty);
        }

        private object Field(string strName)
        {
            return typeof(MdiParent).GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(m_main);
        }

        private T Field<T>(string strName)
        {
            return (T)Field(strName);
        }

        /// <summary>Runs action while a timer looks for the modal dialog it opens; returns what inspect saw.</summary>
        private static string WithDialog(Action action, Func<Form, string> inspect)
        {
            string seen = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                seen = inspect(dialog);
                dialog.Close();
            };
            timer.Start();
            action();
            timer.Dispose();
            return seen;
        }

        [Fact]
        public void Start_ShowsTheLicenceDialog_AndCancelEndsTheProgram()
        {
            string home = Path.Combine(Path.GetTempPath(), "winformm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(StartHost).Assembly.Location + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.EnvironmentVariables["HOME"] = home;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process child = Process.Start(psi))
                {
                    System.Threading.Tasks.Task<string> error = child.StandardError.ReadToEndAsync();
                    string output = child.StandardOutput.ReadToEnd() + error.Result;
                    Assert.True(child.WaitForExit(60000), "the program did not end");
                    Assert.Contains("OPEN MdiParent|LicenceDialog", output);
                    Assert.DoesNotContain("ALIVE", output);
                    Assert.Equal(0, child.ExitCode);
                }
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void WindowMenu_ArrangesAndClosesTheChildWindows()
        {
            m_main.Show();
            Click("menuThumbnails_Click");
            Click("menuThumbnails_Click");
            Form[] children = m_main.MdiChildren;
            Assert.Equal(2, children.Length);
            foreach (Form child in children)
                child.WindowState = FormWindowState.Normal;
            Size client = children[0].Parent.ClientSize;

            Click("menuArrangeWindows_Click", "menuUeberlappend");
            Assert.NotEqual(children[0].Location, children[1].Location);
            Assert.Equal(children[0].Size, children[1].Size);

            Click("menuArrangeWindows_Click", "menuUebereinander");
            Assert.All(children, c => Assert.Equal(client.Width, c.Width));
            Assert.Equal(client.Height, children.Sum(c => c.Height));

            Click("menuArrangeWindows_Click", "menuNebeneinander");
            Assert.All(children, c => Assert.Equal(client.Height, c.Height));
            Assert.Equal(client.Width, children.Sum(c => c.Width));

            Click("menuArrangeWindows_Click", "menuAnordnen");
            Assert.All(children, c => Assert.Equal(FormWindowState.Minimized, c.WindowState));

            Click("menuSchliessen_Click");
            Application.DoEvents();
            Assert.Single(m_main.MdiChildren);
        }

        [Fact]
        public void Language_SwitchesTheMenus_AndTheChoiceIsKeptForTheNextStart()
        {
            ToolStripMenuItem menuDatei = Field<ToolStripMenuItem>("menuDatei");
            Click("mnuGerman_Click");
            Assert.Equal("&Datei", menuDatei.Text);
            Assert.True(Field<ToolStripMenuItem>("menuGerman").Checked);
            Assert.Equal("de-DE", Registered("Language"));

            CultureInfo(new System.Globalization.CultureInfo("en-US"));
            using (MdiParent next = NewMainWindow())
            {
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("&Datei", ((ToolStripMenuItem)typeof(MdiParent).GetField("menuDatei", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(next)).Text);
            }

            Click("mnuEnglish_Click");
            Assert.Equal("&File", menuDatei.Text);
            Assert.Equal("en-US", Registered("Language"));
        }

        [Fact]
        public void Help_AMissingHelpFileIsReported()
        {
            Call("menuHilfe_DropDownOpening", null, EventArgs.Empty);
            Assert.False(Field<ToolStripMenuItem>("menuHelp").Enabled);
            string text = Field<ToolStripStatusLabel>("tslblMessage").Text.Replace("\n", " ");
            Assert.True(text.Contains(Path.GetFileNameWithoutExtension(Application.ExecutablePath) + "en.chm"), text);
            Assert.EndsWith("not found", text);
        }

        [Theory]
        [InlineData("menuInfo_Click", "cAbout")]
        [InlineData("menuDisclainer_Click", "cDisclaimer")]
        public void InfoAndDisclaimer_ShowTheirDialog(string strHandler, string strDialog)
        {
            string seen = WithDialog(() => Click(strHandler), f => f.GetType().Name + ":" + string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text)));
            Assert.StartsWith(strDialog + ":", seen);
            if (strDialog == "cAbout")
                Assert.Contains("Version 1.0.0.0", seen);
            else
                Assert.Contains("without warranty", seen);
        }

        [Fact]
        public void ScanningOptions_ToggleIsKeptInTheRegistry()
        {
            ToolStripMenuItem menu = Field<ToolStripMenuItem>("mnuScanningOptions");
            menu.Checked = (bool)Call("ReadScanningOptionsFromRegistry");
            Assert.True(menu.Checked);

            Click("mnuScanningOptions_Click");
            Assert.False(menu.Checked);
            Assert.Equal(0, Registered("OptionsScan"));
            Assert.False((bool)Call("ReadScanningOptionsFromRegistry"));

            Click("mnuScanningOptions_Click");
            Assert.True((bool)Call("ReadScanningOptionsFromRegistry"));
        }

        [Fact]
        public void StatusBar_ShowsMessages_KeepsStickyErrors_AndClearsAfterTenSeconds()
        {
            ToolStripStatusLabel label = Field<ToolStripStatusLabel>("tslblMessage");

            Call("OnMessage", m_main, "Saved", false, new bool[0]);
            Assert.Equal("Saved", label.Text);
            Assert.NotNull(label.Image);

            Call("OnMessage", m_main, "Broken & bent", true, -1, new bool[0]);
            Assert.Equal("Broken && bent", label.Text);
            Call("OnMessage", m_main, "ignored while the error stands", false, new bool[0]);
            Assert.Equal("Broken && bent", label.Text);

            typeof(MdiParent).GetField("m_daMessageTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m_main, DateTime.Now.AddSeconds(-11));
            Call("timMessage_Tick", null, EventArgs.Empty);
            Assert.Equal("", label.Text);
            Assert.Contains(DateTime.Now.ToLongDateString(), Field<ToolStripStatusLabel>("tslblDate").Text);
        }

        [Fact]
        public void Minimise_HidesToTheTray_AndDoubleClickRestores()
        {
            m_main.Show();
            NotifyIcon tray = Field<NotifyIcon>("notifyIcon1");
            Message minimise = Message.Create(m_main.Handle, 0x0112, (IntPtr)0xF020, IntPtr.Zero);
            typeof(MdiParent).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_main, new object[] { minimise });
            Assert.False(m_main.Visible);
            Assert.True(tray.Visible);
            Assert.Equal(1, Registered("WindowStateMinimized"));

            Call("notifyIcon1_DoubleClick", null, EventArgs.Empty);
            Assert.True(m_main.Visible);
            Assert.Equal(0, Registered("WindowStateMinimized"));
        }

        [Fact]
        public void WindowPosition_IsKeptForTheNextStart()
        {
            m_main.Show();
            m_main.Bounds = new Rectangle(40, 50, 700, 500);
            Call("MdiParent_ResizeEnd", null, EventArgs.Empty);
            Rectangle saved = m_main.Bounds;

            using (MdiParent next = NewMainWindow())
            {
                typeof(MdiParent).GetMethod("ReadWindowPositionFromRegistry", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(next, null);
                Assert.Equal(saved, next.Bounds);
            }
        }

        [Fact]
        public void OptionsMenu_OpensTheOptionsDialogWithItsPages()
        {
            // The program joins the options part as MdiParent_CheckOptions does, there through
            // Options.Dll in its own folder (the test host runs from another folder).
            MethodInfo onMessage = typeof(MdiParent).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).First(m => m.Name == "OnMessage" && m.GetParameters().Length == 4);
            new global::Options.Options(Field<ToolStripMenuItem>("menuProgrammOptionen"),
                (global::Options.Options.MessageHandler)Delegate.CreateDelegate(typeof(global::Options.Options.MessageHandler), m_main, onMessage));
            string seen = WithDialog(() => Field<ToolStripMenuItem>("menuProgrammOptionen").PerformClick(),
                f => string.Join("|", f.Controls.Find("tabControl1", true).Cast<TabControl>().SelectMany(t => t.TabPages.Cast<TabPage>()).Select(p => p.Text)));
            Assert.StartsWith("Trace|Thumbs|Assign", seen);
        }
    }
}
