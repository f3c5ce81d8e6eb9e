// Stand-in for the outside library Images.GetResource: GetResourceCursor, a cursor read from an embedded
// .cur resource (the two selection cursors of the marching ants are embedded in this assembly).
using System;
using System.IO;
using System.Windows.Forms;

namespace Images
{
    public static class GetResource
    {
        /// <summary>
        /// The cursor in the embedded resource of this assembly with the given manifest name. Without
        /// such a resource, or when it cannot be read, the cross cursor.
        /// </summary>
        public static Cursor GetResourceCursor(string name)
        {
            using (Stream stream = typeof(GetResource).Assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                    return Cursors.Cross;
                try
                {
                    // The Cursor reads the whole stream in its constructor.
                    return new Cursor(stream);
                }
                catch (Exception)
                {
                    return Cursors.Cross;
                }
            }
        }
    }
}
