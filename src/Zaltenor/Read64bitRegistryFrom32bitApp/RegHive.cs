/*
 * Holds two native registry root-key handle values in static, non-readonly UIntPtr fields.
 */
using System;

namespace Zaltenor.Read64bitRegistryFrom32bitApp;

public static class RegHive
{
    public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
    
    public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
}
