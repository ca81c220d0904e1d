/*
 * Plain stand-in for Windows' user32.dll on Linux, not Windows: tables of windows and of
 * thread-local hooks, with the calls that DiscardMaximize, its tests and its example make.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <unistd.h>
#include <sys/syscall.h>

typedef int (*HookProc)(int nCode, intptr_t wParam, intptr_t lParam);

/* A hook's handle is its place in hooks plus one. */
static struct { int threadId; HookProc proc; } hooks[64];
static struct { intptr_t hWnd; int threadId; int show; } windows[64];
static int hookCount, windowCount;

/* A window belongs to the thread that first names it; window 0 to none. */
static int Window(intptr_t hWnd)
{
    int i;
    for (i = 0; i < windowCount; i++)
    {
        if (windows[i].hWnd == hWnd)
        {
            return i;
        }
    }
    windows[i].hWnd = hWnd;
    windows[i].threadId = hWnd ? syscall(SYS_gettid) : 0;
    return windowCount++;
}

int SetWindowsHookEx(int idHook, HookProc lpfn, intptr_t hInstance, int threadId)
{
    // A global hook needs a module; there is none.
    if (threadId == 0)
    {
        return 0;
    }
    hooks[hookCount].threadId = threadId;
    hooks[hookCount].proc = lpfn;
    return ++hookCount;
}

int UnhookWindowsHookEx(int hhk)
{
    if (hhk < 1 || !hooks[hhk - 1].proc)
    {
        return 0;
    }
    hooks[hhk - 1].proc = 0;
    return 1;
}

uint32_t GetWindowThreadProcessId(intptr_t hWnd, uint32_t *processId)
{
    *processId = getpid();
    return windows[Window(hWnd)].threadId;
}

/* Asks a thread's next live hook below place i, else gives 0. */
static int Call(int i, int threadId, int nCode, intptr_t wParam, intptr_t lParam)
{
    while (--i >= 0 && !(hooks[i].proc && hooks[i].threadId == threadId))
    {
    }
    return i < 0 ? 0 : hooks[i].proc(nCode, wParam, lParam);
}

int CallNextHookEx(int hhk, int nCode, intptr_t wParam, intptr_t lParam)
{
    return Call(hhk - 1, hooks[hhk - 1].threadId, nCode, wParam, lParam);
}

/* Nonzero from the window's thread's hooks keeps its old show state. */
int ShowWindow(intptr_t hWnd, int nCmdShow)
{
    int w = Window(hWnd), old = windows[w].show;
    if (Call(hookCount, windows[w].threadId, 1, hWnd, nCmdShow) == 0)
    {
        windows[w].show = nCmdShow;
    }
    return old != 0;
}

int IsZoomed(intptr_t hWnd)
{
    return windows[Window(hWnd)].show == 3;
}
