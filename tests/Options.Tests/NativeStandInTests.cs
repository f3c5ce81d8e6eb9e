/*
 * Checks the trace page's Delete files button and the default music folder through options built
 * with a menu item and a message callback that records every message with its error flag. Each
 * test saves its values in the registry before building the options, uses its own temporary
 * folder, and has its saved values and folder removed by Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Opt = global::Options.Options;
using static Options.Tests.ThroughThePages;

namespace Options.Tests
{
    /// <summary>
    /// The shell calls of the options (SHFileOperation, SHGetFolderPath), reached through the pages
    /// as the user reaches them: the options built with a menu item from the values in the registry.
    /// </summary>
    public class NativeStandInTests : IDisposable
    {
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "OptionsNativeTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Item2 is the error flag of each message. The tests check only the last message.
        /// </summary>
        private readonly List<Tuple<string, bool>> m_messages = new List<Tuple<string, bool>>();

        public NativeStandInTests()
        {
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            DeleteValues("TraceLevel", "TracePath", "MusicPath");
            Directory.Delete(m_strDir, true);
        }

        private Opt OpenOptions()
        {
            return new Opt(new ToolStripMenuItem(), (sender, strMessage, bError, bNonRemovable) => m_messages.Add(Tuple.Create(strMessage, bError)));
        }

        [Fact]
        public void TraceDeleteFiles_RemovesOnlyThisProgramsTraceFiles()
        {
            // Saved before OpenOptions, because the options read the trace level and folder when
            // they are built.
            SaveTrace(0, m_strDir);   // Off
            Opt o = OpenOptions();
            // Only the first two names are this program's trace files. The others differ in the
            // program prefix or in the part after "_Trace_", and both must stay.
            string[] traces = { o.ProgramName + "_Trace_20260101_120000_0001.txt", o.ProgramName + "_Trace_20260102_080000_00A3.txt" };
            string[] others = { "Other_Trace_20260101_120000_0001.txt", o.ProgramName + "_Trace_notes.log" };
            foreach (string strName in traces.Concat(others))
                File.WriteAllText(Path.Combine(m_strDir, strName), "trace");

            Click(Page(o, "m_OptionsTrace"), "btnDeleteFiles");

            // Both lists are sorted, so the order in which GetFiles returns files does not matter.
            Assert.Equal(others.OrderBy(s => s), Directory.GetFiles(m_strDir).Select(Path.GetFileName).OrderBy(s => s));
            Assert.False(m_messages.Last().Item2);
        }

        [Fact]
        public void TraceDeleteFiles_TraceFolderGone_ReportsError()
        {
            // This folder is never created, so deleting in it must end in an error message.
            SaveTrace(0, Path.Combine(m_strDir, "gone"));   // Off
            Opt o = OpenOptions();

            Click(Page(o, "m_OptionsTrace"), "btnDeleteFiles");

            Assert.True(m_messages.Last().Item2);
        }

        [Fact]
        public void MusicPage_NoSavedFolder_UsesTheUsersMusicFolder()
        {
            // With no saved value, MusicPath must fall back to the user's MyMusic special folder,
            // and that folder must exist afterwards.
            DeleteValues("MusicPath");

            OpenOptions();

            string strMusic = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            Assert.Equal(strMusic, Opt.MusicPath());
            Assert.True(Directory.Exists(strMusic));
        }
    }
}
