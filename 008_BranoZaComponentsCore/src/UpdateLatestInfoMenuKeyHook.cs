/*
 * Installs a keyboard hook through HookFunction that watches for the one key given at
 * construction. It raises KeyHooked when that key goes down and swallows the key's messages; Hook
 * and Unhook install and remove the hook.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public class UpdateLatestInfoMenuKeyHook
    {
        private Keys _targetKey;
        public event EventHandler KeyHooked;

        /// <summary>
        /// Created with level Off, so its traces are discarded unless the switch level is changed.
        /// </summary>
        private TraceSource _tracer = new TraceSource("F5 Hook", SourceLevels.Off);    // アプリケーション本体に依存しないようにローカルに用意します…

        private HookFunction _hooker = new HookFunction();

        public UpdateLatestInfoMenuKeyHook(Keys key)
        {
            _targetKey = key;
        }

        public bool Hook()
        {
            return _hooker.Hook(HookFunction.HookType.WH_KEYBOARD, new HookFunction.HookProc(LocalKeyboardCallback));
        }

        public bool Unhook()
        {
            return _hooker.Unhook();
        }

        protected int LocalKeyboardCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A nonzero code returns 0 without the message being inspected.
            if (nCode != 0)
                return 0;

            HookFunction.KeystrokeMessage message = new HookFunction.KeystrokeMessage(wParam, lParam);
            _tracer.TraceInformation("キー入力 {0} now:{1} prev:{2}", message.KeyCode, message.TransitionState, message.PreviousKeyState);

            // キー確認
            if (message.KeyCode == _targetKey)
            {
                // Only the down transition raises the event, but both down and up messages for the
                // target key return 1.
                if (message.TransitionState == HookFunction.KeystrokeMessage.KeyState.Down)
                {
                    _tracer.TraceInformation("RaiseKeyHooked");
                    // キーが押下されたタイミングで、イベント発火依頼
                    this.RaiseKeyHooked();
                }

                // 対象キーはブロックして下位のプロシージャに渡さないようにします
                return 1;
            }

            return 0;
        }

        protected void RaiseKeyHooked()
        {
            var handler = KeyHooked;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
