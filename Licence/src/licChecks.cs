using System;

namespace Licence
{
    /// <summary>
    /// Bits of LicenceString.licCheck: each set bit binds the licence to one property of the
    /// computer, or to the expiry dates in licDateFeatures.
    /// </summary>
    [Flags]
    public enum licChecks : uint
    {
        Hdd = 1,
        Computer = 2,
        Organization = 4,
        User = 8,
        Serial = 16,
        Date = 32
    }
}
