using System;
using System.Runtime.InteropServices;

namespace Licence
{
    /// <summary>
    /// The licence record as it is encrypted: 768 bytes packed, a multiple of the 32-byte cipher
    /// block. Strings are ANSI and null-terminated within their fixed length.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1, Size = 768)]
    public struct LicenceString
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string licLicenceKey;
        public UInt32 licProduct;
        public UInt32 licFeatures; // bit k: FunctionNames[k] is licensed
        public UInt32 licCheck;    // licChecks
        public UInt32 unused;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string licLicensee;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string licBootDriveSerial;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string licComputer;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string licOrganization;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string licUsername;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string licWindowsSerial;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public licDateCount[] licDateFeatures; // index k: expiry and count of FunctionNames[k]

        /// <summary>
        /// An empty licence that binds to the checks in uiCheck. It licenses no product and no
        /// function, so the licence check refuses it.
        /// </summary>
        public LicenceString(uint uiCheck)
        {
            licLicenceKey = "";
            licProduct = 0;
            licFeatures = 0;
            licCheck = uiCheck;
            unused = 0;
            licLicensee = "";
            licBootDriveSerial = "";
            licComputer = "";
            licOrganization = "";
            licUsername = "";
            licWindowsSerial = "";
            licDateFeatures = new licDateCount[32];
        }

        public static byte[] RawSerialize(object anything)
        {
            int rawsize = Marshal.SizeOf(anything);
            byte[] rawdata = new byte[rawsize];
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            try
            {
                // zero the buffer first, so the unused tail of the record is written as zeros
                Marshal.Copy(rawdata, 0, buffer, rawsize);
                Marshal.StructureToPtr(anything, buffer, false);
                Marshal.Copy(buffer, rawdata, 0, rawsize);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return rawdata;
        }

        public static object RawDeserialize(byte[] rawdata)
        {
            int rawsize = Marshal.SizeOf(typeof(LicenceString));
            if (rawdata.Length != rawsize)
                throw new ArgumentException("The licence data has " + rawdata.Length + " bytes instead of " + rawsize + ".");

            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            try
            {
                Marshal.Copy(rawdata, 0, buffer, rawsize);
                return Marshal.PtrToStructure(buffer, typeof(LicenceString));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public static string getCurrentComputer()
        {
            return Environment.MachineName;
        }

        public static string getCurrentUser()
        {
            return Environment.UserName;
        }

        // The registered organisation and the product id of the installed system, from the
        // registry key of its version; "" where the system keeps none.
        public static string getOrganization(OsVersionInfo osInfo)
        {
            return osInfo.GetRegistryValue("RegisteredOrganization");
        }

        public static string getProductId(OsVersionInfo osInfo)
        {
            return osInfo.GetRegistryValue("ProductId");
        }
    }
}
