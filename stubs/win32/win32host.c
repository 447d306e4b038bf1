/*
 * Stand-in for the few Windows system calls (user32, kernel32) that the program's own code
 * makes and that this host does not have. Mono maps them here through the <dllmap> entries in
 * BranoZa.Components.Core.dll.config.
 *
 * - SetWindowsHookEx / UnhookWindowsHookEx / CallNextHookEx: there is no Windows message hook
 *   here; a hook is accepted and given a handle, and no keystroke ever reaches it.
 * - GetCurrentThreadId: the calling thread's id.
 * - GetUserGeoID: the user's nation is not known on this host (GEOID_NOT_AVAILABLE).
 * - CoFreeUnusedLibraries (ole32): there are no COM libraries to free.
 * - InternetSetOption (wininet) / UrlMkSetSessionOption (urlmon): there is no WinINet session here
 *   whose online state or proxy could be set; the option is accepted and has no effect.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <unistd.h>
#include <sys/syscall.h>

static intptr_t next_hook = 0;

intptr_t SetWindowsHookEx(int hook_type, void *callback, intptr_t module, uint32_t thread_id)
{
    (void)hook_type; (void)module; (void)thread_id;
    return callback ? __sync_add_and_fetch(&next_hook, 1) : 0;
}

int UnhookWindowsHookEx(intptr_t hook)
{
    return hook != 0;
}

int CallNextHookEx(intptr_t hook, int code, intptr_t wparam, intptr_t lparam)
{
    (void)hook; (void)code; (void)wparam; (void)lparam;
    return 0;
}

uint32_t GetCurrentThreadId(void)
{
    return (uint32_t)syscall(SYS_gettid);
}

intptr_t GetUserGeoID(uint32_t geo_class)
{
    (void)geo_class;
    return -1;
}

void CoFreeUnusedLibraries(void)
{
}

int InternetSetOption(intptr_t internet, uint32_t option, void *buffer, uint32_t length)
{
    (void)internet; (void)option; (void)buffer; (void)length;
    return 1;
}

uint32_t UrlMkSetSessionOption(uint32_t option, void *buffer, uint32_t length, uint32_t reserved)
{
    (void)option; (void)buffer; (void)length; (void)reserved;
    return 0;
}
