/*
 * Tests the main window's menus, status bar, tray behaviour, language choice and saved window
 * position, each driven through BehindTheCheck's reflection helpers (Call, Get, Answering) on a
 * main window created per test. The constructor and Dispose clear the same registry values, so
 * every test starts from defaults and leaves none behind. The one test of the start itself runs
 * the program in a child process, where the licence dialog really appears. Dialog tests open a
 * modal form while a timer inspects and closes it, so the call that showed it can return.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static WinFormM.Tests.BehindTheCheck;

namespace WinFormM.Tests
{
    /// <summary>
    /// The main window's jobs, tried behind the licence check (BehindTheCheck). The start itself,
    /// check included, runs in a child process.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Every registry value these tests can write under ProgramKey; the constructor and Dispose
        /// both delete exactly these.
        /// </summary>
        private static readonly string[] s_values = { "Language", "OptionsScan", "WindowPositionLeft", "WindowPositionTop",
            "WindowPositionWidth", "WindowPositionHeight", "WindowStateMinimized" };
        /// <summary>
        /// A new main window for each test, since xUnit builds a new instance of the class per
        /// test; Dispose closes it.
        /// </summary>
        private readonly MdiParent m_main;

        public MainWindowTests()
        {
            // Old values are deleted before the window is built, so its start reads defaults, for
            // example scanning options on and no saved position.
            DeleteValues(ProgramKey, s_values);
            English();
            m_main = NewMainWindow();
        }

        public void Dispose()
        {
            Close(m_main);
            DeleteValues(ProgramKey, s_values);
            English();
        }

        /// <summary>
        /// Reads one value under the current user's ProgramKey, so a test can check what a handler
        /// stored there.
        /// </summary>
        private static object Registered(string strName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ProgramKey))
                return key.GetValue(strName);
        }

        /// <summary>
        /// Runs a non-public method of this test's main window by name.
        /// </summary>
        private object Call(string strMethod, params object[] args)
        {
            return BehindTheCheck.Call(m_main, strMethod, args);
        }

        /// <summary>
        /// With a menu name, the handler receives that menu item as sender, which is how
        /// menuArrangeWindows_Click tells the four layouts apart; without one, the sender is null.
        /// </summary>
        private void Click(string strHandler, string strMenu = null)
        {
            Call(strHandler, strMenu == null ? null : Field<object>(strMenu), EventArgs.Empty);
        }

        private T Field<T>(string strName)
        {
            return Get<T>(m_main, strName);
        }

        /// <summary>Runs action while a timer looks for the modal dialog it opens; returns what inspect saw.</summary>
        private static string WithDialog(Action action, Func<Form, string> inspect)
        {
            // Closing the form inside the callback ends the modal dialog, so the action that
            // opened it can return to the test.
            return Answering(action, f => { string seen = inspect(f); f.Close(); return seen; });
        }

        [Fact]
        public void Start_ShowsTheLicenceDialog_AndCancelEndsTheProgram()
        {
            // A fresh home folder for the child, deleted in the finally block even when an
            // assertion fails.
            string home = NewFolder("winformm-tests");
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + typeof(StartHost).Assembly.Location + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                // The child sees this empty folder as its home rather than the test user's.
                psi.EnvironmentVariables["HOME"] = home;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process child = Process.Start(psi))
                {
                    // Both pipes are drained asynchronously while the loop below waits, so a full
                    // pipe cannot block the child.
                    System.Threading.Tasks.Task<string> error = child.StandardError.ReadToEndAsync();
                    System.Threading.Tasks.Task<string> standard = child.StandardOutput.ReadToEndAsync();
                    // The test host keeps its message loop running meanwhile: it may own the X clipboard
                    // from an earlier test, and the program asks that owner for its contents.
                    DateTime end = DateTime.Now.AddSeconds(60);
                    // Polls every 50 ms for at most 60 seconds; DoEvents lets this process answer
                    // the child's clipboard request in the meantime.
                    while (!child.HasExited && DateTime.Now < end)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    Assert.True(child.HasExited, "the program did not end");
                    child.WaitForExit();
                    // The two streams are joined, so each marker may appear in either one.
                    string output = standard.Result + error.Result;
                    // The licence dialog must have opened over the main window, and ALIVE must
                    // never appear, so the program ended on cancel rather than carrying on; it
                    // must also exit with code 0.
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
            ToolStrip toolStrip = Field<ToolStrip>("toolStrip");
            int nTools = toolStrip.Items.Count;
            // Each click opens one thumbnail child window, so two clicks give the two children
            // checked below.
            Click("menuThumbnails_Click");
            Click("menuThumbnails_Click");
            Form[] children = m_main.MdiChildren;
            Assert.Equal(2, children.Length);
            foreach (Form child in children)
                child.WindowState = FormWindowState.Normal;
            // The parent of an MDI child is the MdiClient, so this is the area that the tiling
            // assertions divide.
            Size client = children[0].Parent.ClientSize;

            // choosing the first window from the Window list merges its own tool bar
            Field<ToolStripMenuItem>("menuFenster").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.EndsWith(" " + children[0].Text)).PerformClick();
            Assert.Same(children[0], m_main.ActiveMdiChild);
            Assert.Same(toolStrip, Get<ToolStripItem>(children[0], "tstb").GetCurrentParent());

            // Cascading must leave the two windows at different places but the same size.
            Click("menuArrangeWindows_Click", "menuUeberlappend");
            Assert.NotEqual(children[0].Location, children[1].Location);
            Assert.Equal(children[0].Size, children[1].Size);

            // Stacked: both windows span the full width, and their heights add up to the client
            // height.
            Click("menuArrangeWindows_Click", "menuUebereinander");
            Assert.All(children, c => Assert.Equal(client.Width, c.Width));
            Assert.Equal(client.Height, children.Sum(c => c.Height));

            // Side by side: both windows span the full height, and their widths add up to the
            // client width.
            Click("menuArrangeWindows_Click", "menuNebeneinander");
            Assert.All(children, c => Assert.Equal(client.Height, c.Height));
            Assert.Equal(client.Width, children.Sum(c => c.Width));

            Click("menuArrangeWindows_Click", "menuAnordnen");
            Assert.All(children, c => Assert.Equal(FormWindowState.Minimized, c.WindowState));

            // Closes only the active child; the remaining one's tool bar must then be merged into
            // the main tool bar.
            Click("menuSchliessen_Click");
            Application.DoEvents();
            Assert.Single(m_main.MdiChildren);
            Assert.Same(toolStrip, Get<ToolStripItem>(m_main.MdiChildren[0], "tstb").GetCurrentParent());
            // with the last one closed, the Window menu is off and the child's tool bar is taken out again
            Click("menuSchliessen_Click");
            Application.DoEvents();
            Assert.Empty(m_main.MdiChildren);
            Assert.False(Field<ToolStripMenuItem>("menuFenster").Enabled);
            // The item count must be back to what it was before any child opened, so nothing
            // merged is left behind.
            Assert.Equal(nTools, toolStrip.Items.Count);
        }

        [Fact]
        public void Language_SwitchesTheMenus_AndTheChoiceIsKeptForTheNextStart()
        {
            ToolStripMenuItem menuDatei = Field<ToolStripMenuItem>("menuDatei");
            // Switching to German retranslates the existing menus at once, checks the German item,
            // stores de-DE and applies to windows opened later.
            Click("mnuGerman_Click");
            Assert.Equal("&Datei", menuDatei.Text);
            Assert.True(Field<ToolStripMenuItem>("menuGerman").Checked);
            Assert.Equal("de-DE", Registered("Language"));
            Assert.Equal("Bild speichern", SaveImageTip());

            // The culture is reset to English before the second window is built, so German there
            // can only come from the stored Language value.
            English();
            using (MdiParent next = NewMainWindow())
            {
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("&Datei", Get<ToolStripMenuItem>(next, "menuDatei").Text);
            }

            Click("mnuEnglish_Click");
            Assert.Equal("&File", menuDatei.Text);
            Assert.Equal("en-US", Registered("Language"));
            Assert.Equal("Save image", SaveImageTip());
        }

        /// <summary>The "Save image" tool tip of a new image window.</summary>
        private string SaveImageTip()
        {
            // The image window is built only to read its tooltip and is disposed straight away.
            using (MdiChild1 image = (MdiChild1)Call("newMdiChild1"))
                return Get<ToolStripButton>(image, "tsbtnBildSpeichern").ToolTipText;
        }

        [Fact]
        public void Help_AMissingHelpFileIsReported()
        {
            // Opening the Help menu looks for the help file; with none found, Help is disabled and
            // the status bar reports it.
            Call("menuHilfe_DropDownOpening", null, EventArgs.Empty);
            Assert.False(Field<ToolStripMenuItem>("menuHelp").Enabled);
            // Line breaks become spaces so a message that wraps still matches, e.g. the program
            // file's name followed by en.chm, then not found.
            string text = Field<ToolStripStatusLabel>("tslblMessage").Text.Replace("\n", " ");
            Assert.True(text.Contains(Path.GetFileNameWithoutExtension(Application.ExecutablePath) + "en.chm"), text);
            Assert.EndsWith("not found", text);
        }

        [Theory]
        [InlineData("menuInfo_Click", "cAbout", "Version 1.0.0.0")]
        [InlineData("menuDisclainer_Click", "cDisclaimer", "without warranty")]
        public void InfoAndDisclaimer_ShowTheirDialog(string strHandler, string strDialog, string strText)
        {
            // The dialog is reduced to its type name plus the texts of its controls joined by
            // bars, so one string shows both which dialog opened and what it says.
            string seen = WithDialog(() => Click(strHandler), f => f.GetType().Name + ":" + string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text)));
            Assert.StartsWith(strDialog + ":", seen);
            Assert.Contains(strText, seen);
        }

        [Fact]
        public void ScanningOptions_ToggleIsKeptInTheRegistry()
        {
            ToolStripMenuItem menu = Field<ToolStripMenuItem>("mnuScanningOptions");
            // The values are deleted before each test, so this read yields the default, which must
            // be on.
            menu.Checked = (bool)Call("ReadScanningOptionsFromRegistry");
            Assert.True(menu.Checked);

            Click("mnuScanningOptions_Click");
            Assert.False(menu.Checked);
            // Switching the option off stores 0, and reading it back now gives false; a second
            // click turns it on again.
            Assert.Equal(0, Registered("OptionsScan"));
            Assert.False((bool)Call("ReadScanningOptionsFromRegistry"));

            Click("mnuScanningOptions_Click");
            Assert.True((bool)Call("ReadScanningOptionsFromRegistry"));
        }

        [Fact]
        public void StatusBar_ShowsMessages_KeepsStickyErrors_AndClearsAfterTenSeconds()
        {
            ToolStripStatusLabel label = Field<ToolStripStatusLabel>("tslblMessage");

            // This overload takes sender, text, error flag and bool array; a plain message sets
            // the text and an image.
            Call("OnMessage", m_main, "Saved", false, new bool[0]);
            Assert.Equal("Saved", label.Text);
            Assert.NotNull(label.Image);

            // An error, passed with the extra int argument, doubles its ampersand so the tool
            // strip shows a literal & instead of a mnemonic, and it stays while later plain
            // messages arrive.
            Call("OnMessage", m_main, "Broken & bent", true, -1, new bool[0]);
            Assert.Equal("Broken && bent", label.Text);
            Call("OnMessage", m_main, "ignored while the error stands", false, new bool[0]);
            Assert.Equal("Broken && bent", label.Text);

            // Backdating the message time by 11 s makes the next tick see more than ten seconds
            // passed, so it clears the text, errors included, and updates the date label.
            typeof(MdiParent).GetField("m_daMessageTime", Any).SetValue(m_main, DateTime.Now.AddSeconds(-11));
            Call("timMessage_Tick", null, EventArgs.Empty);
            Assert.Equal("", label.Text);
            Assert.Contains(DateTime.Now.ToLongDateString(), Field<ToolStripStatusLabel>("tslblDate").Text);
        }

        [Fact]
        public void Minimise_HidesToTheTray_AndDoubleClickRestores()
        {
            m_main.Show();
            NotifyIcon tray = Field<NotifyIcon>("notifyIcon1");
            // The minimise command is fed straight to WndProc, so the test does not depend on a
            // window manager minimising the form.
            Message minimise = Message.Create(m_main.Handle, 0x0112, (IntPtr)0xF020, IntPtr.Zero);
            Call("WndProc", minimise);
            Assert.False(m_main.Visible);
            Assert.True(tray.Visible);
            // Hiding to the tray stores 1; a double click on the tray icon shows the window again
            // and stores 0.
            Assert.Equal(1, Registered("WindowStateMinimized"));

            Call("notifyIcon1_DoubleClick", null, EventArgs.Empty);
            Assert.True(m_main.Visible);
            Assert.Equal(0, Registered("WindowStateMinimized"));
        }

        [Fact]
        public void WindowPosition_IsKeptForTheNextStart()
        {
            m_main.Show();
            // Setting bounds does not raise ResizeEnd, so the handler is called directly to store
            // the position.
            m_main.Bounds = new Rectangle(40, 50, 700, 500);
            Call("MdiParent_ResizeEnd", null, EventArgs.Empty);
            // The bounds are taken after the handler runs, so any adjustment the platform makes to
            // the requested rectangle is compared as well.
            Rectangle saved = m_main.Bounds;

            using (MdiParent next = NewMainWindow())
            {
                BehindTheCheck.Call(next, "ReadWindowPositionFromRegistry");
                Assert.Equal(saved, next.Bounds);
            }
        }

        [Fact]
        public void OptionsMenu_OpensTheOptionsDialogWithItsPages()
        {
            // The program joins the options part as MdiParent_CheckOptions does, there through
            // Options.Dll in its own folder (the test host runs from another folder).
            MethodInfo onMessage = typeof(MdiParent).GetMethods(Any).First(m => m.Name == "OnMessage" && m.GetParameters().Length == 4);
            // Building Options with the menu item is what makes that item open the options dialog,
            // as the click below shows.
            new global::Options.Options(Field<ToolStripMenuItem>("menuProgrammOptionen"),
                (global::Options.Options.MessageHandler)Delegate.CreateDelegate(typeof(global::Options.Options.MessageHandler), m_main, onMessage));
            string seen = WithDialog(() => Field<ToolStripMenuItem>("menuProgrammOptionen").PerformClick(),
                f => string.Join("|", f.Controls.Find("tabControl1", true).Cast<TabControl>().SelectMany(t => t.TabPages.Cast<TabPage>()).Select(p => p.Text)));
            // The tab captions are joined in order; the first three must be Trace, Thumbs and
            // Assign.
            Assert.StartsWith("Trace|Thumbs|Assign", seen);
        }
    }
}
