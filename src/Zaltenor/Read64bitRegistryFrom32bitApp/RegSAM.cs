using System;

namespace Zaltenor.Read64bitRegistryFrom32bitApp
{
    /// <summary>
    /// Access rights passed to RegOpenKeyEx: read values, and which registry view to open.
    /// </summary>
    [Flags]
    public enum RegSAM
    {
        QueryValue = 0x0001,
        WOW64_64Key = 0x0100,
        WOW64_32Key = 0x0200
    }
}
