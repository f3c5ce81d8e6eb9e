using System;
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
