/*
 * Abstract base for the event-mail state machines. It holds the current state and a TraceSource
 * named after the concrete type. Derived classes implement Dispatch and MachineContext and change
 * state through Shift, which logs the transition and then assigns it. Tracing is controlled by
 * TraceEnable, which switches that source between All and Off.
 */
using System;
using System.Linq;
using BranoZa.Components.DeviceSetting;
using System.Diagnostics;

namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// 状態機械であるよ！
    /// </summary>
    /// <typeparam name="TState"></typeparam>
    public abstract class StateMachine<TState>
        : IStateMachine
    {
        #region [Fields]  Field

        /// <summary>
        /// トレーサー
        /// </summary>
        TraceSource tracer;

        #endregion


        #region [Event]  Event

        #endregion
        #region [Event]  オンイベント

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateMachine()
        {
            // ここでトレースソースフレームを作る
            this.tracer = new TraceSource(this.GetType().Name);
        }

        #region [Public Property]  公開プロパティ
        /// <summary>
        /// Holds default(TState) until the first Shift, which for the enums used here is their
        /// first member, Unknown.
        /// </summary>
        public TState CurrentState
        {
            get;
            protected set;
        }

        /// <summary>
        /// コンテキスト（状態機械の復元を行う）
        /// </summary>
        public abstract IStateMachineContext MachineContext
        {
            get;
            set;
        }
        #endregion

        #region [Public Method]  公開メソッド

        /// <summary>
        /// ディスパッチ
        /// </summary>
        /// <param name="combinedDeviceInfo"></param>
        public abstract void Dispatch(CombinedDeviceInfo combinedDeviceInfo);

        /// <summary>
        /// シフト(遷移)
        /// </summary>
        /// <param name="state"></param>
        public virtual void Shift(TState state)
        {
            // The base performs no equality check. A shift to the same state still traces and
            // assigns.
            TracePrint("Shift: {0} -> {1}", this.CurrentState, state);
            this.CurrentState = state;
        }

        /// <summary>
        /// トレースの有効化
        /// </summary>
        public Boolean TraceEnable
        {
            set
            {
                // Only two levels are used: All when enabled and Off otherwise.
                SourceLevels level = (value) ? SourceLevels.All : SourceLevels.Off;
                this.tracer.Switch.Level = level;
            }
            get
            {
                // Reports true only when the level is exactly All. A level set elsewhere to
                // something in between reads as false.
                return (this.tracer.Switch.Level == SourceLevels.All);
            }
        }

        /// <summary>
        /// 文字列をトレースする
        /// </summary>
        /// <param name="message"></param>
        protected void TracePrint(String message)
        {
            // A call with a single string binds to this overload, so braces in the message are not
            // treated as format placeholders.
            this.tracer.TraceInformation(message);
        }

        /// <summary>
        /// 文字列を（書式指定できる感じに？）トレースする
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        protected void TracePrint(String format, params Object[] args)
        {
            this.tracer.TraceInformation(format, args);
        }
        #endregion

    }
}
