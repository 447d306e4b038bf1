/*
 * Serves as the object a WebBrowser page's script can call into, and lets host code call the
 * page's script functions. Setting WebBrowser registers the instance as the browser's
 * ObjectForScripting. Script calls such as ModuleIsReady or RequestRegistryString run an optional
 * host handler, return its result and then schedule a matching ...Completed script function
 * through DelayInvoke. DelayInvoke needs SynchronizingObject to be set, since it marshals the call
 * onto that control's thread.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BranoZa.Windows.Browser;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// HTML向けのスクリプトブリッジクラス
    /// </summary>
    [ComVisible(true)]
    public abstract class HtmlBridge
    {
        /// <summary>
        /// HTMLから呼び出し可能なメソッド
        /// </summary>
        [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
        public sealed class ScriptableMemberAttribute : Attribute
        {
            public ScriptableMemberAttribute()
                : base()
            {
            }
        }

        public HtmlBridge()
        {
            // Tracing is off by default and named after the runtime type, so each subclass gets
            // its own source that configuration can switch on.
            tracer = new TraceSource(GetType().Name, SourceLevels.Off);
        }

        public HtmlBridge(WebBrowser browser, Control syncInvoker)
            : this()
        {
            WebBrowser = browser;
            SynchronizingObject = syncInvoker;
        }

        protected TraceSource tracer;
        protected WebBrowser webBrowser;
        virtual public WebBrowser WebBrowser
        {
            get { return webBrowser; }
            // Assigning the browser goes through Setup, which both stores it and makes this object
            // the page's window.external target.
            protected set { Setup(value); }
        }

        virtual public Control SynchronizingObject { get; set; }

#region Event Handler

        /// <remarks>
        /// 非同期実行されるが、加えて引き数が複数有るためデリゲートを直接参照できず
        /// Func(Of String, String, Boolean)とした。
        /// </remarks>
        public Func<string, string, bool> ModuleIsReadyHandler;

        /// <summary>
        /// Supplies the string that RequestRegistryString returns to script, and that
        /// RequestRegistryStringE returns after encryption.
        /// </summary>
        public Func<string> RequestRegistryStringHandler;

        public Action DataTransferIsReadyHandler;

        /// <summary>
        /// スクリプトから画面更新完了通知を受信すると呼び出される。
        /// </summary>
        public Action RequestUpdateViewCompletedHandler;
        #endregion

        #region 初期化処理
        protected virtual void Setup(WebBrowser webBrowser)
        {
            this.webBrowser = webBrowser;
            this.webBrowser.ObjectForScripting = this;
        }

        public virtual object InvokeScript(string scriptName)
        {
            return WebBrowser.Document.InvokeScript(scriptName);
        }

        /// <summary>
        /// スクリプトの呼び出し
        /// <para><see cref="WebBrowser"/>.<see cref="WebBrowser.Document"/>.InvokeScript(string, object[])をラップしているだけです。</para>
        /// </summary>
        /// <param name="scriptName"></param>
        /// <param name="args"></param>
        public virtual object InvokeScript(string scriptName, params object[] args)
        {
            // Copies args into a fresh array before passing it to the document, so the array
            // handed to script is not the caller's.
            int len = args.Length;
            object[] parameter = new object[len];
            for (int i = 0; i < len; i++) parameter[i] = args[i];
            return WebBrowser.Document.InvokeScript(scriptName, parameter);
        }

        public virtual void InvokeScriptDelay(string scriptName)
        {
            var method = new Action(() => { this.InvokeScript(scriptName); });
            DelayInvoke(method);
        }

        public virtual void InvokeScriptDelay(string scriptName, params object[] args)
        {
            var method = new Action(() => { this.InvokeScript(scriptName, args); });
            DelayInvoke(method);
        }

        /// <summary>
        /// The worker thread only calls Control.Invoke, which runs the delegate on the control's
        /// thread and blocks the worker until it finishes. Because that thread is busy with the
        /// current script call, the delayed script runs after that call has returned to the page.
        /// </summary>
        protected void DelayInvoke(Delegate method)
        {
            var bgw = new System.ComponentModel.BackgroundWorker();
            bgw.DoWork += new System.ComponentModel.DoWorkEventHandler((s, e) =>
                                                                       {
                                                                           SynchronizingObject.Invoke(method);
                                                                       });
            bgw.RunWorkerAsync();
        }
        #endregion
        #region HTML(ローカル)から呼び出し可能なメンバ群
        [ScriptableMember]
        virtual public bool ModuleIsReady(string markName, string folderName)
        {
            tracer.TraceInformation("ModuleIsReady({0},{1})", markName, folderName);
            bool result = false;
            if (ModuleIsReadyHandler != null)
            {
                result = ModuleIsReadyHandler(markName, folderName);
            }
            // The Completed notification is queued even when no handler is set. It reaches the
            // script after this method's return value has been delivered.
            InvokeScriptDelay("ModuleIsReadyCompleted");
            return result;
        }

        [ScriptableMember]
        virtual public string RequestRegistryString()
        {
            tracer.TraceInformation("RequestRegistryString()");
            var result = string.Empty;
            if (RequestRegistryStringHandler != null)
            {
                result = RequestRegistryStringHandler();
            }
            InvokeScriptDelay("RequestRegistryStringCompleted", result);
            return result;
        }

        [ScriptableMember]
        virtual public string RequestRegistryStringE()
        {
            tracer.TraceInformation("RequestRegistryStringE()");
            var result = string.Empty;
            if (RequestRegistryStringHandler != null)
            {
                // When no handler is set, the empty string is sent as is, without passing through
                // Encrypt.
                result = HtmlBridgeCryptoConverter.Encrypt(RequestRegistryStringHandler());
            }
            InvokeScriptDelay("RequestRegistryStringECompleted", result);
            return result;
        }

        [ScriptableMember]
        virtual public void DataTransferIsReady()
        {
            tracer.TraceInformation("DataTransferIsReady()");
            if (DataTransferIsReadyHandler != null) DataTransferIsReadyHandler();
        }
        #endregion

#region RequestUpdateView

        /// <summary>
        /// 画面更新
        /// </summary>
        /// <remarks>
        /// Form1.Load→Form1.Show→Form1.WebBrowser.Navigate→RequestUpdateView
        /// </remarks>
        virtual public void RequestUpdateView()
        {
            tracer.TraceInformation("RequestUpdateView()");
            // Runs synchronously. The page can report completion by calling
            // RequestUpdateViewCompleted, which runs RequestUpdateViewCompletedHandler.
            InvokeScript("RequestUpdateView");
        }

        [ScriptableMember]
        virtual public void RequestUpdateViewCompleted()
        {
            tracer.TraceInformation("RequestUpdateViewCompleted()");
            if (RequestUpdateViewCompletedHandler != null) RequestUpdateViewCompletedHandler();
        }
        #endregion
    }
}
