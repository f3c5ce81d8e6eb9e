using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The tests build windows and share the program's registry values: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinFormM.Tests
{
    /// <summary>
    /// What the tests of the main window's jobs share. They run behind the licence check: the main
    /// window is built as Program.Main builds it, without its Load handler (the path that runs the check;
    /// a refused check ends the process), and the windows' handlers are called as the menus call them.
    /// </summary>
    internal static class BehindTheCheck
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>The program's registry key, as the main window makes it.</summary>
        internal static string ProgramKey
        {
            get { return @"Software\Local Applications\" + Path.GetFileNameWithoutExtension(Application.ExecutablePath); }
        }

        /// <summary>A new folder for the test's files, named for the test.</summary>
        internal static string NewFolder(string strName)
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), strName + "_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        internal static void English()
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        }

        /// <summary>The main window as Main builds it, with the Load handler (licence check) removed.</summary>
        internal static MdiParent NewMainWindow(params string[] args)
        {
            // as Program.Main does first (it may be called more than once)
            Acrobat.MonoClipboard.CarryBitmaps();
            MdiParent main = new MdiParent(args);
            EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", Any).GetValue(main, null);
            FieldInfo load = typeof(Form).GetField("LoadEvent", BindingFlags.Static | BindingFlags.NonPublic)
                          ?? typeof(Form).GetField("EVENT_LOAD", BindingFlags.Static | BindingFlags.NonPublic);
            events.RemoveHandler(load.GetValue(null), events[load.GetValue(null)]);
            return main;
        }

        /// <summary>The recent files menu, as MdiParent_Initialise makes it.</summary>
        internal static void RecentFiles(MdiParent main)
        {
            typeof(MdiParent).GetField("mruMenu", Any).SetValue(main, new MruMenu.MruStripMenuInline(Get<ToolStripMenuItem>(main, "menuDatei"),
                Get<ToolStripMenuItem>(main, "menuRecent"), (MruMenu.MruStripMenu.ClickedHandler)Delegate.CreateDelegate(typeof(MruMenu.MruStripMenu.ClickedHandler), main, typeof(MdiParent).GetMethod("OnMruFile", Any)),
                main.getRegistryKey + @"\Recent File List", true, 16));
        }

        /// <summary>Disposes the main window's child windows, then the main window, and deletes its recent files.</summary>
        internal static void Close(MdiParent main)
        {
            foreach (Form child in main.MdiChildren)
                child.Dispose();
            main.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(main.getRegistryKey + @"\Recent File List", false);
        }

        internal static void DeleteValues(string strKey, params string[] names)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strKey))
                foreach (string strName in names)
                    key.DeleteValue(strName, false);
        }

        /// <summary>A property or else a field of o, private ones included.</summary>
        internal static T Get<T>(object o, string strName)
        {
            PropertyInfo p = o.GetType().GetProperty(strName, Any);
            return (T)(p != null ? p.GetValue(o, null) : o.GetType().GetField(strName, Any).GetValue(o));
        }

        internal static object Call(object o, string strMethod, params object[] args)
        {
            return o.GetType().GetMethods(Any).First(m => m.Name == strMethod && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        /// <summary>Calls the event handler as its menu item or button calls it.</summary>
        internal static object Click(object o, string strHandler)
        {
            return Call(o, strHandler, null, EventArgs.Empty);
        }

        /// <summary>Saves a picture of one colour; a dpi of 0 leaves the resolution unset.</summary>
        internal static string Picture(string strFile, int nWidth, int nHeight, Color color, ImageFormat format, float dpi = 0,
            PixelFormat pixels = PixelFormat.Format32bppArgb, Action<Bitmap> draw = null)
        {
            using (Bitmap bmp = new Bitmap(nWidth, nHeight, pixels))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(color);
                if (draw != null)
                    draw(bmp);
                if (dpi != 0)
                    bmp.SetResolution(dpi, dpi);
                bmp.Save(strFile, format);
            }
            return strFile;
        }

        /// <summary>The controls of c, theirs included.</summary>
        internal static IEnumerable<Control> All(Control c)
        {
            foreach (Control k in c.Controls)
            {
                yield return k;
                foreach (Control kk in All(k))
                    yield return kk;
            }
        }

        /// <summary>A dialog's texts: a message box keeps its text in a field, a dialog in its controls.</summary>
        internal static string Texts(Form dialog)
        {
            return string.Join("|", dialog.GetType().GetFields(Any).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(dialog))
                                    .Concat(dialog.Controls.Cast<Control>().Select(c => c.Text)));
        }

        /// <summary>Closes the dialog and returns its texts.</summary>
        internal static string TextsAndClose(Form dialog)
        {
            string seen = Texts(dialog);
            dialog.Close();
            return seen;
        }

        /// <summary>
        /// Answers a dialog: a path is typed into a file dialog, which is confirmed; any other answer
        /// is the button clicked. Returns the dialog's texts.
        /// </summary>
        internal static Func<Form, string> Answer(string answer)
        {
            return dialog =>
            {
                string seen = Texts(dialog);
                if (answer.Contains("/"))
                {
                    All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = answer;
                    All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
                }
                else
                    All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
                return seen;
            };
        }

        internal static string Answering(Action action, params string[] answers)
        {
            return Answering(action, answers.Select(Answer).ToArray());
        }

        /// <summary>
        /// Runs action while a timer looks for the modal dialogs it opens: each goes to the next of
        /// answers, which closes it. Returns what they returned, a line each (null: no dialog opened).
        /// </summary>
        internal static string Answering(Action action, params Func<Form, string>[] answers)
        {
            StringBuilder seen = null;
            List<Form> done = new List<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !done.Contains(f));
                    if (dialog == null || done.Count == answers.Length)
                        return;
                    done.Add(dialog);
                    (seen = seen ?? new StringBuilder()).Append(answers[done.Count - 1](dialog)).Append('\n');
                };
                timer.Start();
                action();
            }
            return seen == null ? null : seen.ToString();
        }
    }
}
