/*
 * Stand-in for the few Windows API functions (advapi32, kernel32) that the program calls on its
 * start path and that Mono lacks on Linux. Mono reaches them through the dllmap entries of
 * MailViewer.exe.config. There is no Windows registry here: every key reads as absent, as on a
 * machine where the program's keys were never written. There are no Windows DLLs to load.
 */
#include <stdint.h>

#define ERROR_FILE_NOT_FOUND 2u

/* advapi32 RegOpenKeyEx: no key exists. */
uint32_t RegOpenKeyEx(uintptr_t hKey, const void *subKey, uint32_t options, int32_t sam, uintptr_t *result)
{
    if (result) *result = 0;
    return ERROR_FILE_NOT_FOUND;
}

/* advapi32 RegQueryValueEx: no value exists; the buffer stays empty. */
int32_t RegQueryValueEx(uintptr_t hKey, const void *name, int32_t reserved, uint32_t *type, void *data, uint32_t *size)
{
    if (size) *size = 0;
    return (int32_t)ERROR_FILE_NOT_FOUND;
}

/* advapi32 RegCloseKey: nothing was opened. */
uint32_t RegCloseKey(uintptr_t hKey)
{
    return 0;
}

/* kernel32 SetDllDirectory: the search path of native DLLs; there are none to find. */
int32_t SetDllDirectory(const void *path)
{
    return 1;
}

/* kernel32 LoadLibrary: no Windows DLL can be loaded. */
void *LoadLibrary(const void *path)
{
    return 0;
}
