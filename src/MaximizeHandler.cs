/*
 * Installs a thread-local Windows CBT hook on the thread that owns the monitored window and vetoes
 * maximize requests for that window. The constructor resolves the window's thread, registers
 * CBTProc there, and subscribes an internal handler. CBTProc raises MaximizeClicked and blocks the
 * change. The finalizer removes the hook.
 */
using System;
using System.Runtime.InteropServices;

namespace DiscardMaximize
{
    public class MaximizeHandler
    {
        public event EventHandler MaximizeClicked;
        private const int WH_CBT = 5;
        private const int HCBT_MINMAX = 1;
        private const int SW_MAXIMIZE = 3;
        private int hHook;
        private int WHandleToMonitor;

        private delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable and is not
        /// garbage-collected while the hook is installed.
        /// </summary>
        HookProc CBTProcedure;

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd,
           out uint lpdwProcessId);

        public MaximizeHandler(int WinHandle)
        {
            WHandleToMonitor = WinHandle;

            CBTProcedure = new HookProc(CBTProc);

            uint ChwndProcID;
            uint ChwndThreadID = GetWindowThreadProcessId((IntPtr)WHandleToMonitor, out ChwndProcID);

            // A zero module handle with a specific thread ID scopes the hook to the window's own
            // thread only.
            hHook = SetWindowsHookEx(WH_CBT, CBTProcedure, IntPtr.Zero, (int)ChwndThreadID);

            if (hHook == 0)
            {
                return;
            }
            else
            {
                // Guarantees MaximizeClicked has at least one subscriber, so the Invoke in CBTProc
                // never runs on a null event.
                this.MaximizeClicked += new EventHandler(MaximizeHandler_MaximizeClicked);
            }
        }

        ~MaximizeHandler()
        {
            // Only a successful unhook clears the stored handle.
            if (UnhookWindowsHookEx(hHook))
            {
                hHook = 0;
            }
        }

        void MaximizeHandler_MaximizeClicked(object sender, EventArgs e)
        {
            
        }

        private int CBTProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == HCBT_MINMAX)
            {
                if (wParam.ToInt32() == WHandleToMonitor)
                {
                    // The low byte of lParam carries the show command; for example 0x0003 & 0xFF
                    // gives 3, matching SW_MAXIMIZE.
                    if ((lParam.ToInt32() & 0xFF) == SW_MAXIMIZE)
                    {
                        this.MaximizeClicked.Invoke(new object(), new EventArgs());
                        // For HCBT_MINMAX, a nonzero return prevents the window from being
                        // maximized, while 0 lets it proceed.
                        return 1;
                    }
                    else
                    {
                        return CallNextHookEx(hHook, nCode, wParam, lParam);
                    }
                }
                else
                {
                    return CallNextHookEx(hHook, nCode, wParam, lParam);
                }
            }
            else
            {
                return CallNextHookEx(hHook, nCode, wParam, lParam);
            }
        }
    }
}
