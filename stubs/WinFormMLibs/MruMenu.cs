// Stand-in for the outside library MruMenu: the list of recently used files as menu items, kept in the
// registry under HKEY_CURRENT_USER (values File1..FileN of the given key).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MruMenu
{
    /// <summary>
    /// Recent files shown as items of a drop-down menu. Entry 0 is the most recent one; its item reads
    /// "&amp;1 path". A click calls the handler with the entry's number and full file name.
    /// </summary>
    public class MruStripMenu
    {
        /// <summary>Called when an entry is clicked: its number (0 = most recent) and its file.</summary>
        public delegate void ClickedHandler(int number, string filename);

        protected readonly List<string> m_Files = new List<string>();
        protected readonly ClickedHandler m_Clicked;
        protected readonly string m_RegistryKey;
        protected readonly int m_MaxEntries;
        protected readonly int m_MaxShortenLength = 60;

        protected MruStripMenu(ClickedHandler clickedHandler, string registryKey, int maxEntries)
        {
            m_Clicked = clickedHandler;
            m_RegistryKey = registryKey;
            m_MaxEntries = Math.Max(1, maxEntries);
        }

        /// <summary>
        /// Shortens a path to at most maxLength characters by replacing leading folders after the root
        /// with "...", e.g. C:\a\b\c\d.png → C:\...\c\d.png. A file name that alone is too long keeps its end.
        /// </summary>
        public static string ShortenPathname(string pathname, int maxLength)
        {
            if (pathname == null || pathname.Length <= maxLength) return pathname;
            const string ellipsis = "...";

            char separator = pathname.IndexOf('\\') >= 0 ? '\\' : '/';
            int rootLength = 0;
            if (pathname.StartsWith("\\\\"))
            {
                // \\server\share\ is the root of a UNC path
                int server = pathname.IndexOf('\\', 2);
                int share = server < 0 ? -1 : pathname.IndexOf('\\', server + 1);
                rootLength = share < 0 ? 0 : share + 1;
            }
            else if (pathname.Length > 2 && pathname[1] == ':' && (pathname[2] == '\\' || pathname[2] == '/'))
            {
                rootLength = 3;
            }
            else if (pathname[0] == '/' || pathname[0] == '\\')
            {
                rootLength = 1;
            }
            string root = pathname.Substring(0, rootLength);
            string rest = pathname.Substring(rootLength);

            // drop leading folders of the rest until root + "..." + separator + tail fits
            int cut = rest.IndexOfAny(new char[] { '\\', '/' });
            while (cut >= 0)
            {
                string tail = rest.Substring(cut + 1);
                string candidate = root + ellipsis + separator + tail;
                if (candidate.Length <= maxLength) return candidate;
                cut = rest.IndexOfAny(new char[] { '\\', '/' }, cut + 1);
            }

            // the file name alone is too long: keep its end
            string name = rest.Substring(rest.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            if (maxLength <= ellipsis.Length) return name.Substring(Math.Max(0, name.Length - maxLength));
            return ellipsis + name.Substring(name.Length - (maxLength - ellipsis.Length));
        }

        /// <summary>Puts the file at the top of the list (moving it if it is already there).</summary>
        public void AddFile(string filename)
        {
            if (string.IsNullOrEmpty(filename)) return;
            int index = IndexOf(filename);
            if (index >= 0) m_Files.RemoveAt(index);
            m_Files.Insert(0, filename);
            while (m_Files.Count > m_MaxEntries) m_Files.RemoveAt(m_Files.Count - 1);
            RebuildMenu();
        }

        /// <summary>Removes the file from the list.</summary>
        public void RemoveFile(string filename)
        {
            int index = IndexOf(filename);
            if (index < 0) return;
            m_Files.RemoveAt(index);
            RebuildMenu();
        }

        /// <summary>Moves entry number (0 = most recent) to the top.</summary>
        public void SetFirstFile(int number)
        {
            if (number <= 0 || number >= m_Files.Count) return;
            string filename = m_Files[number];
            m_Files.RemoveAt(number);
            m_Files.Insert(0, filename);
            RebuildMenu();
        }

        /// <summary>Writes the list as File1..FileN under the registry key and deletes older surplus values.</summary>
        public void SaveToRegistry()
        {
            if (string.IsNullOrEmpty(m_RegistryKey)) return;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_RegistryKey))
            {
                if (key == null) return;
                for (int i = 0; i < m_Files.Count; i++)
                {
                    key.SetValue("File" + (i + 1), m_Files[i]);
                }
                foreach (string name in key.GetValueNames())
                {
                    int n;
                    if (name.StartsWith("File") && int.TryParse(name.Substring(4), out n) && n > m_Files.Count)
                    {
                        key.DeleteValue(name, false);
                    }
                }
            }
        }

        /// <summary>Reads File1..FileN from the registry key.</summary>
        protected void LoadFromRegistry()
        {
            m_Files.Clear();
            if (!string.IsNullOrEmpty(m_RegistryKey))
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(m_RegistryKey))
                {
                    if (key != null)
                    {
                        for (int i = 1; i <= m_MaxEntries; i++)
                        {
                            string filename = key.GetValue("File" + i) as string;
                            if (string.IsNullOrEmpty(filename)) break;
                            if (IndexOf(filename) < 0) m_Files.Add(filename);
                        }
                    }
                }
            }
            RebuildMenu();
        }

        protected int IndexOf(string filename)
        {
            StringComparison comparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (int i = 0; i < m_Files.Count; i++)
            {
                if (string.Equals(m_Files[i], filename, comparison)) return i;
            }
            return -1;
        }

        /// <summary>Menu text of entry number: its number as mnemonic (1-9, then 0, then none) and the shortened path.</summary>
        protected string EntryText(int number)
        {
            string filename = ShortenPathname(m_Files[number], m_MaxShortenLength).Replace("&", "&&");
            int shown = number + 1;
            if (shown < 10) return "&" + shown + " " + filename;
            if (shown == 10) return "1&0 " + filename;
            return shown + " " + filename;
        }

        protected void OnEntryClick(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            int number = (int)item.Tag;
            if (number < m_Files.Count && m_Clicked != null)
            {
                m_Clicked(number, m_Files[number]);
            }
        }

        protected virtual void RebuildMenu()
        {
        }
    }

    /// <summary>
    /// The recent files as items of the owner menu, in the place of the placeholder item. The placeholder
    /// shows (disabled) only while the list is empty.
    /// </summary>
    public class MruStripMenuInline : MruStripMenu
    {
        private readonly ToolStripMenuItem m_Owner;
        private readonly ToolStripMenuItem m_Placeholder;
        private readonly List<ToolStripMenuItem> m_Items = new List<ToolStripMenuItem>();

        public MruStripMenuInline(ToolStripMenuItem owningMenu, ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, bool loadFromRegistry, int maxEntries)
            : base(clickedHandler, registryKeyName, maxEntries)
        {
            m_Owner = owningMenu;
            m_Placeholder = recentFileMenuItem;
            m_Placeholder.Enabled = false;
            if (loadFromRegistry)
            {
                LoadFromRegistry();
            }
            else
            {
                RebuildMenu();
            }
        }

        protected override void RebuildMenu()
        {
            ToolStripItemCollection items = m_Owner.DropDownItems;
            foreach (ToolStripMenuItem item in m_Items)
            {
                items.Remove(item);
                item.Dispose();
            }
            m_Items.Clear();

            int index = items.IndexOf(m_Placeholder);
            for (int i = 0; i < m_Files.Count; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(EntryText(i));
                item.Tag = i;
                item.ToolTipText = m_Files[i];
                item.Click += new EventHandler(OnEntryClick);
                m_Items.Add(item);
                if (index >= 0)
                {
                    items.Insert(index + 1 + i, item);
                }
                else
                {
                    items.Add(item);
                }
            }
            m_Placeholder.Available = m_Files.Count == 0;
        }
    }
}
