using System;
using System.Management;
using System.Runtime.InteropServices;

namespace Licence
{
    /// <summary>
    /// The serial number of the drive the system starts from.
    /// </summary>
    public class SystemDrive
    {
        // statvfs of the C library (Linux, 64 bit): the filesystem id f_fsid is the 9th field.
        [DllImport("libc", SetLastError = true)]
        private static extern int statvfs(string path, byte[] buf);
        private const int STATVFS_SIZE = 112;
        private const int STATVFS_FSID = 64;

        /// <summary>
        /// On Windows the volume serial of %SystemDrive% as WMI gives it (e.g. "1A2B3C4D"). Elsewhere
        /// the id of the root filesystem stands for it (ext4 derives it from the volume's UUID), as
        /// 16 hex digits; "" when neither can be read.
        /// </summary>
        public static string getSystemDriveSerial()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT || Environment.OSVersion.Platform == PlatformID.Win32Windows)
            {
                string strDrive = Environment.GetEnvironmentVariable("SystemDrive");
                using (ManagementObject disk = new ManagementObject("Win32_LogicalDisk.DeviceID=\"" + strDrive + "\""))
                {
                    disk.Get();
                    object serial = disk["VolumeSerialNumber"];
                    return (serial == null) ? "" : serial.ToString();
                }
            }

            byte[] buf = new byte[STATVFS_SIZE + 144];
            if (statvfs("/", buf) != 0)
                return "";
            // as `stat -f -c %i /` shows it: the two 32-bit words of the id, the first one first
            return BitConverter.ToUInt32(buf, STATVFS_FSID).ToString("x8") + BitConverter.ToUInt32(buf, STATVFS_FSID + 4).ToString("x8");
        }
    }
}
