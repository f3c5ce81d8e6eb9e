using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace Options
{
    /// <summary>
    /// Text listener that puts time, category, source file, line and calling method in front of
    /// every written message.
    /// </summary>
    class OptionsTraceListener : TextWriterTraceListener
    {
        public OptionsTraceListener(Stream stream, String name) : base(stream, name) { }
        private OptionsTraceListener(Stream stream) : base(stream) { }
        private OptionsTraceListener(String fileName, String name) : base(fileName, name) { }
        private OptionsTraceListener(String fileName) : base(fileName) { }
        private OptionsTraceListener(TextWriter writer, String name) : base(writer, name) { }
        private OptionsTraceListener(TextWriter writer) : base(writer) { }

        public override void Write(String strMessage)
        {
            base.Write(getMessagePrefix(" ") + strMessage);
        }
        public override void Write(String strMessage, String strCategory)
        {
            base.Write(getMessagePrefix(strCategory) + strMessage);
        }
        /// <summary>
        /// Locates the first frame outside the writeTrace methods and the Trace and Debug classes,
        /// i.e. the code that asked for the trace line.
        /// </summary>
        private String getMessagePrefix(String strCategory)
        {
            StringBuilder sbMessage = new StringBuilder();
            // true requests file and line information; without debug symbols file name and line
            // come back empty or 0.
            StackTrace cStackTrace = new StackTrace(true);
            StackFrame cStackFrame;
            int nFrame = 0;
            // First skips up to the first frame of writeTrace or of System.Diagnostics (Trace.Write
            // and what it calls), through which every line comes in; frame 0 is this method itself.
            do
            {
                nFrame++;
                cStackFrame = cStackTrace.GetFrame(nFrame);
                // Running off the end of the stack throws rather than producing a prefix from a
                // wrong frame.
                if (cStackFrame == null)
                    throw new Exception("StackFrame error");
            } while (!cStackFrame.GetMethod().Name.StartsWith("writeTrace") && cStackFrame.GetMethod().DeclaringType?.Namespace != "System.Diagnostics" && nFrame < cStackTrace.FrameCount);
            // Innherhalb von writeTrace-Aufrufen bis zum letzten Aufruf durchstöbern
            do
            {
                // Then skips past nested writeTrace frames (e.g. writeTrace(int) calling the
                // TraceLevel overload) and System.Diagnostics frames, landing on the caller.
                nFrame++;
                cStackFrame = cStackTrace.GetFrame(nFrame);
                if (cStackFrame == null)
                    throw new Exception("StackFrame error");
            } while ((cStackFrame.GetMethod().Name.StartsWith("writeTrace") || cStackFrame.GetMethod().DeclaringType?.Namespace == "System.Diagnostics") && nFrame < cStackTrace.FrameCount);
            // Example prefix: "05.03.2024 14:07:09.1234 4 OptionsTrace.cs 112 termTrace(): ".
            String strTimeName = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.ffff");
            String strFileName = Path.GetFileName(cStackFrame.GetFileName());
            String strLineNumber = cStackFrame.GetFileLineNumber().ToString("d");
            String strMethodName = cStackFrame.GetMethod().Name; // z.B.: ProcessMessageId
            sbMessage
                .Append(strTimeName)
                .Append(" ")
                .Append(strCategory)
                .Append(" ")
                .Append(strFileName)
                .Append(" ")
                .Append(strLineNumber)
                .Append(" ")
                .Append(strMethodName)
                .Append("(");
            MethodBase cMethodBase = cStackFrame.GetMethod();
            ParameterInfo[] cParameterInfo = cMethodBase.GetParameters();
            // Parameter types are listed, so overloads can be told apart, e.g.
            // "FireMessage(Object, String, Boolean, Boolean[])".
            for (int i = 0; i < cParameterInfo.Length; i++)
            {
                sbMessage.Append(cParameterInfo[i].ParameterType.Name);
                if ((i + 1) < cParameterInfo.Length)
                    sbMessage.Append(", ");
            }
            sbMessage.Append("): ");
            return sbMessage.ToString();
        }
    } // class OptionsTraceListener
} // Namespace Options
