/*
 * Hosts one extension in a browser panel. Initialize names the panel, gives it the extension icon
 * and exposes a RemoteObject to the page's scripts. Loading the extension waits until the panel is
 * first activated. From then on, every navigation hands the new page document to the RemoteObject,
 * so its asynchronous results reach scripts on the current page.
 */
using System.Reflection;
using System.Windows.Forms;
using BranoZa.Components.Core;
using System;

namespace BranoZa.Components.Extension
{
    public class BrowserExtensionComponent : ExtensionComponent
    {
        #region 非公開フィールド

        /// <summary>
        /// 拡張機能パネル
        /// </summary>
        private BrowserExtensionPanel panel = new BrowserExtensionPanel();

        /// <summary>
        /// スクリプト用定義
        /// </summary>
        private RemoteObject remoteobj = new RemoteObject();

        /// <summary>
        /// 初回アクティブ判定フラグ
        /// </summary>
        private bool first = true;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BrowserExtensionComponent()
        {

        }

        #endregion

        #region ExtensionComponentのオーバーライド

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="owner"></param>
        public override void Initialize(Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            //　パネルの初期化
            panel.Image = Icon;
            panel.Text = Name;
            // Scripts on the page reach the RemoteObject through this assignment. The Invoker set
            // next lets the RemoteObject's worker threads marshal results back to the panel's UI
            // thread.
            panel.WebBrowser.ObjectForScripting = remoteobj;
            remoteobj.Invoker = panel;

            panel.ActiveChanged += new EventHandler((sender, e) =>
            {
                // アクティブ化時の遅延表示
                if (panel.Active && first)
                {
                    // Cleared before navigating, so later activations neither load the page again
                    // nor add a second Navigated handler.
                    first = false;

                    panel.WebBrowser.Navigated += new WebBrowserNavigatedEventHandler((s, ee) =>
                    {
                        // 画面遷移時のインジェクション
                        remoteobj.Document = panel.WebBrowser.Document;
                    });

                    panel.WebBrowser.Navigate(DocumentRoot);
                }
            });
        }

        public override void Terminate()
        {
            base.Terminate();
        }

        #endregion

        #region 抽象プロパティのオーバーライド

        public override ControlPanel Panel
        {
            get { return panel; }
        }
        #endregion
    }
}
