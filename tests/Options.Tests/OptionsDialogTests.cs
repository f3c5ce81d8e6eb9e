/*
 * Drives the options dialog end to end from xUnit. Each test builds an Options instance on a fresh
 * menu item and clicks the item to open the modal dialog. Show then runs one step per showing,
 * from a forms timer inside the dialog's message loop. Steps find page controls by name, raise the
 * protected event methods a user's action would raise, and leave with a button. Results are read
 * from the current user's registry, from the static accessors of Options, or from trace files in a
 * per-instance temporary folder. Reset runs in both the constructor and Dispose, so the registry
 * values, page statics and trace listener, all shared through static state, start every test at
 * the same defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Opt = global::Options.Options;
using static Options.Tests.ThroughThePages;

namespace Options.Tests
{
    /// <summary>
    /// The options dialog as a host uses it: new Options(menuItem, handler), a click on the menu item
    /// opens the modal dialog, the user edits pages and leaves with OK, Apply or Cancel. The edits and
    /// button clicks run from a timer inside the dialog's message loop.
    /// </summary>
    public class OptionsDialogTests : IDisposable
    {
        /// <summary>
        /// Every registry value name a test may write. Reset deletes all of them, and
        /// Cancel_AfterEdits_SavesNothing checks that each is still absent, so a value that a page
        /// newly saves has to be listed here too.
        /// </summary>
        private static readonly string[] s_values = { "TraceLevel", "TracePath", "ThumbSize", "IncludeSubFolder",
            "ShellFileTypes", "FileMask", "useCD", "useDB", "useDBoverwrite", "DatabaseId", "DatabaseFile", "CharsOrig", "CharsRepl" };
        /// <summary>
        /// A new folder per test instance, named from a GUID in "N" form, so one test's trace files
        /// never show up in another test's Directory.GetFiles(...).Single().
        /// </summary>
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "OptionsDialogTests_" + Guid.NewGuid().ToString("N"));

        public OptionsDialogTests()
        {
            Directory.CreateDirectory(m_strDir);
            // Reset also runs before the first test, since a value left in the registry would
            // change what NewOptions starts from.
            Reset();
        }

        public void Dispose()
        {
            // Reset comes first because it removes and closes the trace listener, which may still
            // hold a file in the folder that the recursive Delete then removes.
            Reset();
            Directory.Delete(m_strDir, true);
        }

        /// <summary>No saved values, statics at their defaults, no trace file listener left by another test.</summary>
        private static void Reset()
        {
            DeleteValues(s_values);
            // Listeners are matched by type name, so the tests need no reference to the listener
            // type. ToArray copies the matches before any are removed, because removing from
            // Trace.Listeners while enumerating it would break the enumeration.
            foreach (TraceListener l in Trace.Listeners.Cast<TraceListener>().Where(l => l.GetType().Name == "OptionsTraceListener").ToArray()) {
                Trace.Listeners.Remove(l);
                l.Close();
            }
            // The defaults every test starts from: trace level 0, thumb size 1, sub folders and
            // shell file types off, and the character pair "/:" to "--", two strings of equal
            // length.
            SetStatic("OptionsTrace", "m_nLevel", 0);
            SetStatic("OptionsThumbs", "m_nThumbSize", 1);
            SetStatic("OptionsThumbs", "m_bIncludeSubFolder", false);
            SetStatic("OptionsAssign", "m_bShellFileTypes", false);
            SetStatic("OptionsChars", "m_strCharsOrig", "/:");
            SetStatic("OptionsChars", "m_strCharsRepl", "--");
        }

        private static void SetStatic(string strClass, string strField, object value)
        {
            // GetField with only a name searches public instance and static fields. Each field
            // named here must therefore be public, or this gives null and a
            // NullReferenceException. The private connection field further down is read with
            // explicit NonPublic | Static flags.
            typeof(Opt).Assembly.GetType("Options." + strClass).GetField(strField).SetValue(null, value);
        }

        private static object Saved(string strName)
        {
            // A missing key gives null, the same as a missing value, so a test can assert Null for
            // anything never saved. Numbers come back boxed as int, which is why checked boxes are
            // compared with 1.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath()))
                return key == null ? null : key.GetValue(strName);
        }

        private static T Find<T>(Control parent, string strName) where T : Control
        {
            // Searches all nested controls. Single throws when the name is missing or appears
            // twice, so a renamed or duplicated control fails the test at once.
            return (T)parent.Controls.Find(strName, true).Single();
        }

        /// <summary>Raises a control event the way a user's action does (OnScroll, OnSelectionChangeCommitted, ...).</summary>
        private static void Raise(Control c, string strOnEvent)
        {
            // Looks up the non-public instance method that takes one EventArgs and invokes it with
            // EventArgs.Empty. Setting SelectedIndex or Value from code raises the changed events,
            // but not SelectionChangeCommitted or Scroll, so those are raised here by hand.
            c.GetType().GetMethod(strOnEvent, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(EventArgs) }, null)
                .Invoke(c, new object[] { EventArgs.Empty });
        }

        private static void Press(Form dlg, string strButton)
        {
            // A step that names a missing button throws here, and Show then cancels the dialog and
            // reports the step.
            Find<Button>(dlg, strButton).PerformClick();
        }

        /// <summary>The user picks the folder in the folder dialog that the Trace page's button opens.</summary>
        private static void PickFolder(Form dlg, Control page, string strDir)
        {
            // Field reads the page's own FolderBrowserDialog, so the path set below is on the
            // object the page uses after the browser returns.
            FolderBrowserDialog fbd = Field<FolderBrowserDialog>(page, "fbd");
            // The browser is modal and blocks inside Press. Its close therefore has to come from
            // this second timer, which polls every 50 ms within the browser's own message loop.
            Timer pick = new Timer { Interval = 50 };
            pick.Tick += (s, e) => {
                // The browser is taken to be the first open modal form other than the options
                // dialog. Until it shows, the tick returns and polling goes on.
                Form browser = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dlg && f.Modal);
                if (browser == null) return;
                // Stopped first, so a later tick cannot set the path or close a form a second
                // time.
                pick.Stop();
                fbd.SelectedPath = strDir;
                // Setting DialogResult ends the browser's modal loop. The path was set just
                // before, so it is in place when the page's button handler continues.
                browser.DialogResult = DialogResult.Cancel;
            };
            pick.Start();
            Press(dlg, "btnSelectDirectory");
            // Press returns only after the browser has closed, so the timer has already stopped by
            // the time it is disposed.
            pick.Dispose();
        }

        /// <summary>The text of a trace file that the listener may still hold open.</summary>
        private static string ReadTrace(string strFile)
        {
            // FileShare.ReadWrite lets the file be read while the trace listener still has it open
            // for writing; without it the open fails with a sharing error.
            using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(fs).ReadToEnd();
        }

        /// <summary>
        /// Clicks the menu item and runs one step for each showing of the modal dialog; a step ends by
        /// pressing OK, Apply or Cancel. Returns the number of showings.
        /// </summary>
        private static int Show(Opt o, ToolStripMenuItem menu, params Action<Form>[] steps)
        {
            // Dialog gives the form that the menu click will show, so the handler can be attached
            // before the dialog opens.
            Form dlg = Dialog(o);
            // nShown counts showings seen through VisibleChanged, and nDone counts steps started.
            // A step runs only while nDone lags behind nShown, so each showing gets exactly one
            // step although the timer ticks many times while it is open.
            int nShown = 0, nDone = 0;
            EventHandler onVisible = (s, e) => { if (dlg.Visible) nShown++; };
            dlg.VisibleChanged += onVisible;
            // A Windows Forms timer ticks on the UI thread from whatever message loop is running,
            // here the modal dialog's own loop, so steps can touch controls directly.
            Timer timer = new Timer { Interval = 50 };
            Exception error = null;
            timer.Tick += (s, e) => {
                // Nothing to do before the dialog is visible, or once this showing's step has run.
                // For example, on a second showing nShown becomes 2 while nDone is still 1, and
                // the next tick runs the second step.
                if (!dlg.Visible || nDone == nShown)
                    return;
                // Counted before the step runs, so a showing that starts during the step's own
                // button press cannot start the same step again.
                nDone++;
                try {
                    if (nDone > steps.Length)
                        throw new InvalidOperationException("dialog shown more often than expected");
                    steps[nDone - 1](dlg);
                }
                catch (Exception ex) {
                    // Only the first error is kept; later ones follow from the cancel and would
                    // hide the cause.
                    error = error ?? ex;
                    // Cancelling closes the dialog, so menu.PerformClick returns instead of
                    // leaving the test stuck on a modal dialog.
                    dlg.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            try {
                menu.PerformClick();
            }
            finally {
                // Stopped and detached even when the click throws, so no later tick or showing
                // reaches a finished test.
                timer.Stop();
                timer.Dispose();
                dlg.VisibleChanged -= onVisible;
            }
            if (error != null)
                throw new Exception("step " + nDone + " failed", error);
            return nShown;
        }

        [Fact]
        public void Trace_NewLevelAndFolderOk_SavedAndWriteTraceWritesFileThere()
        {
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);
            Control page = Page(o, "m_OptionsTrace");

            Show(o, menu, dlg => {
                ComboBox cmbLevel = Find<ComboBox>(page, "cmbLevel");
                cmbLevel.SelectedIndex = 3;   // Info
                Raise(cmbLevel, "OnSelectionChangeCommitted");
                PickFolder(dlg, page, m_strDir);
                Press(dlg, "btnOkay");
            });

            // The level and folder are written on OK, and the static TraceLevel returns the new
            // level without a restart.
            Assert.Equal(3, Saved("TraceLevel"));
            Assert.Equal(m_strDir, Saved("TracePath"));
            Assert.Equal(3, Opt.TraceLevel());
            // At level 3, a level 3 line is written and a level 4 line is not. The file is named
            // after the executable without its extension, followed by _Trace_ and a part matched
            // by the wildcard. Single requires exactly one such file in the fresh folder.
            Opt.writeTrace(3, "job trace line");
            Opt.writeTrace(4, "verbose line above the level");
            string strText = ReadTrace(Directory.GetFiles(m_strDir, Path.GetFileNameWithoutExtension(Application.ExecutablePath) + "_Trace_*.txt").Single());
            Assert.Contains("job trace line", strText);
            Assert.DoesNotContain("verbose line above the level", strText);
        }

        [Fact]
        public void Thumbs_SizeAndSubFolderApply_SavedDialogReopensAndReadBack()
        {
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);
            Control page = Page(o, "m_OptionsThumbs");
            // Starts true, so the assertion also fails if the second step never runs.
            bool bApplyEnabledOnReopen = true;

            int nShown = Show(o, menu,
                dlg => {
                    TrackBar tb = Find<TrackBar>(page, "tbThumbnailSize");
                    tb.Value = 7;
                    // Value is set to 7 from code, and Scroll is raised by hand so the page takes
                    // the new size.
                    Raise(tb, "OnScroll");
                    Click(page, "cbIncludeSubfolder");
                    Press(dlg, "btnApply");
                },
                dlg => {
                    bApplyEnabledOnReopen = Find<Button>(dlg, "btnApply").Enabled;
                    Press(dlg, "btnOkay");
                });

            // The test expects Apply to end the first showing, and the dialog to come up a second
            // time with Apply disabled.
            Assert.Equal(2, nShown);
            Assert.False(bApplyEnabledOnReopen);
            Assert.Equal(7, Saved("ThumbSize"));
            // The checked box is stored as 1.
            Assert.Equal(1, Saved("IncludeSubFolder"));
            // a new start of the host reads them back
            SetStatic("OptionsThumbs", "m_nThumbSize", 1);
            SetStatic("OptionsThumbs", "m_bIncludeSubFolder", false);
            // Only construction runs here, with no dialog, so 7 and true can only come from the
            // registry.
            NewOptions(new ToolStripMenuItem());
            Assert.Equal(7, Opt.ThumbSize());
            Assert.True(Opt.IncludeSubFolder());
        }

        [Fact]
        public void Cancel_AfterEdits_SavesNothing()
        {
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);

            Show(o, menu, dlg => {
                TrackBar tb = Find<TrackBar>(Page(o, "m_OptionsThumbs"), "tbThumbnailSize");
                tb.Value = 4;
                Raise(tb, "OnScroll");
                Click(Page(o, "m_OptionsAssign"), "cbShellFileTypes");
                Press(dlg, "btnCancel");
            });

            // Every name must still be missing, so Cancel writes no value at all, not even an
            // unedited one.
            foreach (string strName in s_values)
                Assert.Null(Saved(strName));
        }

        [Fact]
        public void MenuClick_OtherProgram_ShowsAllEightPages()
        {
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);
            string[] pages = null;

            Show(o, menu, dlg => {
                pages = Find<TabControl>(dlg, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Name).ToArray();
                Press(dlg, "btnCancel");
            });

            // This host keeps all eight pages in design order, the same list that
            // ProgramTabs_KeptTabsMapToTheirPages maps indexes into.
            Assert.Equal(new[] { "OptionsTrace", "OptionsThumbs", "OptionsAssign", "OptionsMusic", "OptionsFiles",
                "OptionsChars", "OptionsDatabaseCddb", "OptionsDatabasePlan" }, pages);
        }

        [Fact]
        public void Assign_CheckedOk_SavedAndAssignmentReadBack()
        {
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);

            Show(o, menu, dlg => {
                Click(Page(o, "m_OptionsAssign"), "cbShellFileTypes");
                Press(dlg, "btnOkay");
            });

            Assert.Equal(1, Saved("ShellFileTypes"));
            // The static is cleared, so Assignment can only be true if the new Options reads the
            // value back.
            SetStatic("OptionsAssign", "m_bShellFileTypes", false);
            NewOptions(new ToolStripMenuItem());
            Assert.True(Opt.Assignment());
        }

        /// <summary>The lengths match once, then the last edit decides: a pair of other lengths is not saved.</summary>
        [Theory]
        [InlineData("txtOrig", "/:*?", null)]
        [InlineData("txtRepl", "--", null)]
        [InlineData("txtRepl", "-+_", "-+_")]
        public void Chars_LengthsMatchedThenEditedOk_SavesOnlyAnEqualLengthPair(string strBox, string strText, string strSavedRepl)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);
            Control page = Page(o, "m_OptionsChars");

            // Both boxes are first set to three characters, then one box changes. Row one gives
            // four characters against three, and row two gives two against three, so neither pair
            // is saved. Row three keeps three against three and saves "/:*" with "-+_".
            Show(o, menu, dlg => {
                Find<TextBox>(page, "txtOrig").Text = "/:*";
                Find<TextBox>(page, "txtRepl").Text = "--_";
                Find<TextBox>(page, strBox).Text = strText;
                Press(dlg, "btnOkay");
            });

            // When nothing may be saved, both values must be absent rather than left at the
            // defaults.
            Assert.Equal(strSavedRepl == null ? null : "/:*", Saved("CharsOrig"));
            Assert.Equal(strSavedRepl, Saved("CharsRepl"));
        }

        [Fact]
        public void Trace_LevelOffOk_StopsWritingToTheFile()
        {
            // SaveTrace stores the level and path before the Options is built, so construction
            // alone starts tracing into m_strDir.
            SaveTrace(4, m_strDir);
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);   // level 4 from the registry: the trace file is opened

            Show(o, menu, dlg => {
                ComboBox cmbLevel = Find<ComboBox>(Page(o, "m_OptionsTrace"), "cmbLevel");
                cmbLevel.SelectedIndex = 0;   // Off
                Raise(cmbLevel, "OnSelectionChangeCommitted");
                Press(dlg, "btnOkay");
            });
            // Written at level 0 after Off. The file must still hold the note on the level change,
            // but not this line.
            Opt.writeTrace(0, "line after Off");

            Assert.Equal(0, Saved("TraceLevel"));
            // Single: turning tracing off opens no second file.
            string strText = ReadTrace(Directory.GetFiles(m_strDir).Single());
            Assert.Contains("TraceLevel set to 0", strText);
            Assert.DoesNotContain("line after Off", strText);
        }

        [Fact]
        public void Trace_NewFolderOkWhileTracing_LaterLinesGoToTheNewFolder()
        {
            // Two subfolders, so Single can check that each holds exactly one trace file.
            string strOld = Path.Combine(m_strDir, "old"), strNew = Path.Combine(m_strDir, "new");
            Directory.CreateDirectory(strOld);
            Directory.CreateDirectory(strNew);
            SaveTrace(3, strOld);
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);   // level 3 from the registry: the trace file is opened in the old folder

            Show(o, menu, dlg => {
                PickFolder(dlg, Page(o, "m_OptionsTrace"), strNew);
                Press(dlg, "btnOkay");
            });
            // Written after OK, so it must land in the new folder's file and not in the old one.
            Opt.writeTrace(3, "line after the move");

            Assert.Equal(strNew, Saved("TracePath"));
            Assert.Contains("line after the move", ReadTrace(Directory.GetFiles(strNew).Single()));
            Assert.DoesNotContain("line after the move", ReadTrace(Directory.GetFiles(strOld).Single()));
        }

        /// <summary>A line written with Trace.Write, not through writeTrace, is written with the method that wrote it.</summary>
        [Fact]
        public void Trace_PlainTraceWrite_WrittenWithItsCaller()
        {
            SaveTrace(3, m_strDir);
            NewOptions(new ToolStripMenuItem());   // level 3 from the registry: the trace file is opened

            Trace.Write("plain trace line");

            // The expected text is this test method's name followed by "(): ". That shows the
            // listener finds the method that called Trace.Write itself.
            Assert.Contains("Trace_PlainTraceWrite_WrittenWithItsCaller(): plain trace line", ReadTrace(Directory.GetFiles(m_strDir).Single()));
        }

        [Fact]
        public void Cancel_ClosesTheCddbConnection()
        {
            string strFile = Path.Combine(m_strDir, "cddb.mdb");
            File.Copy(TemplateDatabase(), strFile);
            // The copied file is stored as the database before NewOptions reads the settings.
            SaveDatabase(0, null, strFile);
            ToolStripMenuItem menu = new ToolStripMenuItem();
            Opt o = NewOptions(menu);
            string s;
            // s carries the error text if the statement fails, and the assert shows it.
            Assert.True(Opt.CddbExecSQL("CREATE TABLE T (N INTEGER)", out s), s);   // leaves the connection open
            // The private static connection is read by reflection to check its state; ADO reports
            // State 0 when a connection is closed.
            ADODB.Connection adCON = (ADODB.Connection)typeof(Opt).Assembly.GetType("Options.OptionsDatabaseCddb")
                .GetField("m_adCON", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.NotEqual(0, adCON.State);

            // Nothing is edited, so closing the connection can only come from Cancel.
            Show(o, menu, dlg => Press(dlg, "btnCancel"));

            Assert.Equal(0, adCON.State);
        }

        /// <summary>
        /// The programs keep only some tabs; a visible tab index must map back to the page shown in
        /// that tab, or selecting a tab drives another page.
        /// </summary>
        [Theory]
        [InlineData("WinFormM", new[] { "OptionsTrace", "OptionsThumbs", "OptionsAssign" })]
        [InlineData("WinCddbM", new[] { "OptionsTrace", "OptionsMusic", "OptionsFiles", "OptionsChars", "OptionsDatabaseCddb" })]
        [InlineData("WinPlanM", new[] { "OptionsTrace", "OptionsDatabasePlan" })]
        public void ProgramTabs_KeptTabsMapToTheirPages(string strProgram, string[] expected)
        {
            // The full tab order as designed. DetermineProgramTabPage must turn a visible tab
            // index into an index of this array.
            string[] design = { "OptionsTrace", "OptionsThumbs", "OptionsAssign", "OptionsMusic", "OptionsFiles",
                "OptionsChars", "OptionsDatabaseCddb", "OptionsDatabasePlan" };
            Opt o = NewOptions(new ToolStripMenuItem());
            Form dlg = Dialog(o);
            // ProgramName is restored in finally, so a failing assert does not leave the instance
            // set to another program.
            string strOwn = o.ProgramName;
            try {
                o.ProgramName = strProgram;
                // Called directly, without showing the dialog.
                dlg.GetType().GetMethod("RemoveProgramTabPages", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, null);
                MethodInfo map = dlg.GetType().GetMethod("DetermineProgramTabPage", BindingFlags.NonPublic | BindingFlags.Instance);
                TabControl.TabPageCollection tabs = Find<TabControl>(dlg, "tabControl1").TabPages;

                Assert.Equal(expected, tabs.Cast<TabPage>().Select(p => p.Name).ToArray());
                // For example, with WinCddbM visible tab 1 is OptionsMusic and must map to 3, its
                // place in design; mapping it to 1 would drive OptionsThumbs.
                for (int i = 0; i < tabs.Count; i++)
                    Assert.Equal(tabs[i].Name, design[(int)map.Invoke(dlg, new object[] { i })]);
            }
            finally {
                o.ProgramName = strOwn;
            }
        }
    }
}
