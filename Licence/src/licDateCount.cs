using System;
using System.Runtime.InteropServices;

namespace Licence
{
    /// <summary>
    /// The record is 8 bytes packed: three date bytes, a pad byte, then licCount at offset 4.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1, Size = 8)]
    public struct licDateCount
    {
        // datetime is not usable as a binary format
        public byte licDateYY;
        public byte licDateMM;
        public byte licDateDD;
        public byte unused; // this makes it easier to read in a cpp app
        // or easier in a 64big binary (4 byte aligned)
        public UInt32 licCount;
    }
}
