using System;
using Microsoft.Win32;

namespace Licence
{
    /// <summary>
    /// The version of the running system and the registry key under which it keeps its
    /// registration: Windows NT under "Windows NT\CurrentVersion", Windows 9x under
    /// "Windows\CurrentVersion".
    /// </summary>
    public class OsVersionInfo
    {
        private PlatformID m_platform;

        private OsVersionInfo(OperatingSystem os)
        {
            m_platform = os.Platform;
        }

        public static OsVersionInfo GetOsVersionInfo()
        {
            return new OsVersionInfo(Environment.OSVersion);
        }

        private string RegistryKey
        {
            get
            {
                if (m_platform == PlatformID.Win32Windows)
                    return @"SOFTWARE\Microsoft\Windows\CurrentVersion";
                return @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
            }
        }

        internal string GetRegistryValue(string strName)
        {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(RegistryKey);
            if (regKey == null)
                return "";
            try
            {
                object value = regKey.GetValue(strName, "");
                return (value == null) ? "" : value.ToString();
            }
            finally
            {
                regKey.Close();
            }
        }
    }
}
