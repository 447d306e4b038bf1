/*
 * Event data raised by a device terminal. The base class holds a success flag that is fixed when
 * it is built, plus a Tag the receiver may set freely. The success branch always passes true. The
 * failure class passes false and carries the exception, and optionally the command bytes that were
 * being handled. The close and send events are success events that can take an initial tag.
 */
using System;
using System.Diagnostics;

namespace Jaltavel.Device {
    #region " base "

    /// <summary>
    /// デバイス端末接続クラスのイベントデータのベースクラス
    /// </summary>
    public abstract class DeviceTerminalEventArgs : EventArgs {
        /// <summary>
        /// Success has no setter, so it keeps the constructor's value. The tag starts null.
        /// </summary>
        public DeviceTerminalEventArgs(bool success) {
            this.success = success;
            this.tag = null;
        }

        /// <summary>
        /// タスクの実行が成功したかどうか。
        /// </summary>
        public bool Success {
            get {
                return this.success;
            }
        }

        /// <summary>
        /// ユーザ自由に使用することが出来るパラメータ。
        /// </summary>
        public object Tag {
            get {
                return this.tag;
            }
            set {
                this.tag = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool success;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected object tag;
    }

    /// <summary>
    /// デバイス端末接続クラスのイベントデータのベースクラス
    /// </summary>
    public abstract class DeviceTerminalSuccessEventArgs : DeviceTerminalEventArgs {
        /// <summary>
        /// Every derived class reports Success as true without taking an argument.
        /// </summary>
        public DeviceTerminalSuccessEventArgs() : base(true) { }
    }
    #endregion

    #region " Failure "
    /// <summary>
    /// デバイス端末接続クラスのイベント（タスクの実行失敗時）のデータ。
    /// </summary>
    public class DeviceTerminalFailureEventArgs : DeviceTerminalEventArgs {

        /// <summary>
        /// Leaves Command null, for failures not tied to a particular command.
        /// </summary>
        public DeviceTerminalFailureEventArgs(Exception e) : base(false) {
            this.command = null;
            this.e = e;
        }
        /// <summary>
        /// The byte array is stored as given, not copied, so later changes by the caller show
        /// through Command.
        /// </summary>
        public DeviceTerminalFailureEventArgs(byte[] command, Exception e) : base(false) {
            this.command = command;
            this.e = e;
        }

        /// <summary>
        /// タスク処理の実行中に発生した例外
        /// </summary>
        public Exception Exception {
            get {
                return this.e;
            }
        }
        public byte[] Command {
            get {
                return this.command;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Exception e;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected byte[] command;
    }
    #endregion

    #region " Device Terminal Close Event Args "
    /// <summary>
    /// デバイス端末をクローズリクエストの実行を通知するイベントのデータクラスのする
    /// </summary>
    public class DeviceTerminalCloseEventArgs : DeviceTerminalSuccessEventArgs {
        /// <summary>
        /// Stores the given tag. The parameterless form keeps the null set by the base constructor.
        /// </summary>
        public DeviceTerminalCloseEventArgs(object tag) {
            this.tag = tag;
        }
        public DeviceTerminalCloseEventArgs() {
       
        }
    }
    #endregion

    #region " Device Terminal Send Event Args "
    /// <summary>
    /// データ送信完了時のイベントデータ
    /// </summary>
    public class DeviceTerminalSendEventArgs : DeviceTerminalSuccessEventArgs {
        /// <summary>
        /// Same tag handling as the close event: the tag is stored as given, and the parameterless
        /// form leaves it null.
        /// </summary>
        public DeviceTerminalSendEventArgs(object tag) {
            this.tag = tag;
        }
        public DeviceTerminalSendEventArgs() {

        }
    }
    #endregion
}
