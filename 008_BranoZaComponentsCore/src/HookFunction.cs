/*
 * Wraps the Win32 SetWindowsHookEx API so that one managed callback can be installed as a hook on
 * the calling thread. Hook registers a private forwarder, OnHooking, which calls the user callback
 * and passes the event on to the next hook only when the callback returns zero; Unhook removes it.
 * KeystrokeMessage decodes a keyboard hook's wParam and lParam into a key code and key states.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// Windowのフック処理クラスです。
    /// </summary>
    public class HookFunction
    {
        /// <summary>
        ///  WindowsのHookType定数
        /// </summary>
        public enum HookType
        {
            WH_CALLWNDPROC = 4,
            WH_KEYBOARD    = 2,
            WH_MOUSE       = 7,
            
            WH_KEYBOARD_LL = 0x0d,
            WH_MOUSE_LL    = 0x0e,
        };

        /// <summary>
        /// System Events for Keyboard related system events
        /// </summary>
        public enum KeyboardMessage
        {
            /// <summary>
            /// WM_KEYDOWN
            /// </summary>
            WM_KEYDOWN    = 256,
            /// <summary>
            /// WM_KEYUP
            /// </summary>
            WM_KEYUP      = 257,
            /// <summary>
            /// WM_SYSKEYDOWN
            /// </summary>
            WM_SYSKEYDOWN = 260,
            /// <summary>
            /// WM_SYSKEYUP
            /// </summary>
            WM_SYSKEYUP   = 261
        };
        
        /// <summary>
        /// Windowsのフックコード定数
        /// </summary>
        public static class HookCodes
        {
            /// <summary>
            /// Hook codes arrive as nCode; HC_ACTION (0) means the event carries data to process.
            /// </summary>
            public const int HC_ACTION    = 0;
            public const int HC_GETNEXT   = 1;
            public const int HC_SKIP      = 2;
            public const int HC_NOREMOVE  = 3;
            public const int HC_NOREM     = HC_NOREMOVE;
            public const int HC_SYSMODALON  = 4;
            public const int HC_SYSMODALOFF = 5;
        };

        /// <summary>
        /// フック処理に使用するdelegate
        /// </summary>
        /// <param name="nCode"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 現在のスレッドのIDを取り出します。
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();
        
        /// <param name="hookType"></param>
        /// <param name="callback"></param>
        /// <param name="hMod"></param>
        /// <param name="dwThreadId"></param>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SetWindowsHookEx(
            HookType hookType,
            HookProc callback,
            IntPtr hMod,
            uint dwThreadId);

        /// <summary>
        /// フックを解除します。
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);
        
        /// <summary>
        /// フック処理を実行します。
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        public class KeystrokeMessage
        {
            public enum KeyState
            {
                Up   = 0,
                Down = 1
            };

            /// <summary>
            /// Bit masks for the high word of lParam: 0x4000 is the previous-key-state bit and
            /// 0x8000 the transition bit.
            /// </summary>
            const ushort KF_PREV_DOWN   = 0x4000;
            const ushort KF_UP          = 0x8000;

            /// <summary>
            /// Submitted key.
            /// </summary>
            public Keys KeyCode { get; private set; }

            public KeyState PreviousKeyState { get; private set; }
            public KeyState TransitionState  { get; private set; }
            
            public KeystrokeMessage(IntPtr wParam, IntPtr lParam)
            {
                KeyCode = (Keys)(int)wParam;
                
                // The high 16 bits of lParam hold the flags. Example: high word 0xC000 sets both
                // bits, giving PreviousKeyState Down and TransitionState Up, a release of a key
                // that was held. The short cast makes 0x8000 negative, but the mask still yields
                // 0x8000, which is greater than 0.
                var param = (short)((int)lParam >> 16);
                var temp = param & KF_PREV_DOWN;
                PreviousKeyState = (temp > 0) ? KeyState.Down : KeyState.Up;

                temp = param & KF_UP;
                TransitionState = (temp > 0) ? KeyState.Up : KeyState.Down;
            }
        }

        /// <summary>
        /// Holds the handle returned by SetWindowsHookEx. IntPtr.Zero means no hook is installed,
        /// which Unhook relies on.
        /// </summary>
        IntPtr _prevProc = IntPtr.Zero;
        /// <summary>
        /// Keeps the forwarder delegate referenced while the hook is installed, so the garbage
        /// collector cannot reclaim a delegate that native code still calls.
        /// </summary>
        HookProc _onHookingProc;
        HookProc _callback;
        
        /// <summary>
        /// A nonzero return from the user callback consumes the event and skips the rest of the
        /// hook chain. Zero forwards the event through CallNextHookEx and returns that result.
        /// </summary>
        protected int OnHooking(int nCode, IntPtr wParam, IntPtr lParam)
        {
            var result = _callback(nCode, wParam, lParam);
            if (result == 0) result = CallNextHookEx(_prevProc, nCode, wParam, lParam);
            return result;
        }

        /// <summary>
        /// Installs the hook for the current thread only. Returns false when SetWindowsHookEx
        /// fails, and in that case the callback is not stored.
        /// </summary>
        public bool Hook(HookType type, HookProc callback)
        {
            _onHookingProc = new HookProc(OnHooking);
            var threadId = GetCurrentThreadId();
            _prevProc = SetWindowsHookEx(type, _onHookingProc, IntPtr.Zero, threadId);
            if (_prevProc == IntPtr.Zero) return false;

            _callback = callback;
            return true;
        }
        /// <summary>
        /// Returns true without doing anything when no hook is installed. Fields are cleared only
        /// when UnhookWindowsHookEx succeeds, so a failed call leaves the hook state intact for a
        /// retry.
        /// </summary>
        public bool Unhook()
        {
            if (_prevProc == IntPtr.Zero) return true;
            
            bool result = UnhookWindowsHookEx(_prevProc);
            if (result)
            {
                _onHookingProc = null;
                _prevProc = IntPtr.Zero;
                _callback = null;
            }
            return result;
        }
    }
}
