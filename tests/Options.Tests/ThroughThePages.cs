using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Opt = global::Options.Options;

namespace Options.Tests
{
    /// <summary>What the options' tests share: the program's registry key, and the dialog's pages as the user reaches them.</summary>
    internal static class ThroughThePages
    {
        internal static string RegistryPath()
        {
            Opt o = new Opt();
            return o.RegistryKey + @"\" + o.ProgramName;
        }

        internal static void DeleteValues(params string[] names)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath()))
                foreach (string strName in names)
                    key.DeleteValue(strName, false);
        }

        /// <summary>The options as a host builds them, with a message handler that does nothing.</summary>
        internal static Opt NewOptions(ToolStripMenuItem menu)
        {
            return new Opt(menu, (sender, strMessage, bError, bNonRemovable) => { });
        }

        /// <summary>The trace level and folder saved as the Trace page saves them.</summary>
        internal static void SaveTrace(int nLevel, string strDir)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath()))
            {
                key.SetValue("TraceLevel", nLevel, RegistryValueKind.DWord);
                key.SetValue("TracePath", strDir, RegistryValueKind.String);
            }
        }

        /// <summary>The database choice saved as the database pages save it; a null name is not written.</summary>
        internal static void SaveDatabase(int nId, string strName, string strFile)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath()))
            {
                key.SetValue("DatabaseId", nId, RegistryValueKind.DWord);
                if (strName != null)
                    key.SetValue("DatabaseName", strName, RegistryValueKind.String);
                key.SetValue("DatabaseFile", strFile, RegistryValueKind.String);
            }
        }

        /// <summary>The empty database that the build puts in Data beside Options.dll.</summary>
        internal static string TemplateDatabase()
        {
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(Opt).Assembly.CodeBase).LocalPath), "Data", "OptionsDatabase.mdb");
        }

        internal static T Field<T>(object o, string strName)
        {
            return (T)o.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        internal static Form Dialog(Opt o)
        {
            return Field<Form>(o, "cOptionsDlg");
        }

        internal static Control Page(Opt o, string strPage)
        {
            return Field<Control>(Dialog(o), strPage);
        }

        /// <summary>Clicks a button of the page the way the user does, through its Click event.</summary>
        internal static void Click(Control page, string strButton)
        {
            Control btn = page.Controls.Find(strButton, true).Single();
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(btn, new object[] { EventArgs.Empty });
        }
    }
}
