// Stand-in for the outside library Images.GetResource: GetResourceCursor, a cursor read from an embedded
// .cur resource (the two selection cursors of the marching ants are embedded in this assembly).
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Images
{
    public static class GetResource
    {
        /// <summary>
        /// The cursor in the embedded resource whose name ends with the given name, looked up in this
        /// assembly, then in the calling and the entry assembly. Without such a resource, or when it
        /// cannot be read, the cross cursor.
        /// </summary>
        public static Cursor GetResourceCursor(string name)
        {
            Assembly[] assemblies = { typeof(GetResource).Assembly, Assembly.GetCallingAssembly(), Assembly.GetEntryAssembly() };
            foreach (Assembly assembly in assemblies)
            {
                if (assembly == null) continue;
                foreach (string resource in assembly.GetManifestResourceNames())
                {
                    if (!resource.EndsWith(name, StringComparison.OrdinalIgnoreCase)) continue;
                    try
                    {
                        using (Stream stream = assembly.GetManifestResourceStream(resource))
                        {
                            // The Cursor reads the whole stream in its constructor.
                            return new Cursor(stream);
                        }
                    }
                    catch (Exception)
                    {
                        return Cursors.Cross;
                    }
                }
            }
            return Cursors.Cross;
        }
    }
}
