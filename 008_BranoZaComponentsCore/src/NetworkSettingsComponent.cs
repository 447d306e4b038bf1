/*
 * Exposes the network settings and their panel as a preference entry, and turns the stored proxy
 * mode into a live proxy. Initialize sets the process-wide WebRequest proxy from whatever values
 * the setting holds at that moment. PreferenceComponent calls ApplyDefaultWebProxy again after its
 * dialog is accepted. ApplyInternetProxy changes the system-wide Internet connection setting
 * instead and runs only when called explicitly.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Reflection;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// ネットワークに関する環境設定項目の管理プログラムを表します。このクラスは継承できません。
    /// </summary>
    public sealed class NetworkSettingsComponent : Component, IPreference
    {
        /// <summary>
        /// Used both as the component order and as PreferenceOrder. CompareTo subtracts these
        /// values, so 3300 sorts ahead of an entry whose order is 4000.
        /// </summary>
        const int DEFAULT_ORDER = 3300;

        /// <summary>
        /// Both objects are created once per component, and the Setting and PreferencePanel getters
        /// return these same instances every time.
        /// </summary>
        NetworkSettings setting = new NetworkSettings();
        NetworkSettingsPanel panel = new NetworkSettingsPanel();

        /// <summary>
        /// <see cref="NetworkSettingsComponent"/> クラスのインスタンスを初期化します。
        /// </summary>
        public NetworkSettingsComponent()
        {
            order = DEFAULT_ORDER;
        }

        /// <summary>
        /// このプログラムの要素を初期化および実行します。
        /// </summary>
        /// <param name="assembly">プログラムが含まれているアセンブリ。</param>
        /// <param name="owner">このプログラムの所有者。</param>
        public override void Initialize(Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            ApplyDefaultWebProxy();
        }

        /// <summary>
        /// このプログラムで使用するテキスト情報をリソースに基づき初期化します。
        /// </summary>
        public override void Localize()
        {
            if (panel != null)
            { panel.Localize(); }
        }

        /// <summary>
        /// 環境設定項目を表す <see cref="Setting"/> を取得します。
        /// </summary>
        public Setting Setting
        {
            get { return setting; }
        }

        /// <summary>
        /// 環境設定項目の画面を表す <see cref="PreferencePanel"/> を取得します。
        /// </summary>
        public PreferencePanel PreferencePanel
        {
            get { return panel; }
        }

        /// <summary>
        /// 環境設定項目とは異なる情報が指定された場合の環境設定項目の並び順を取得します。
        /// </summary>
        public int PreferenceOrder
        {
            get { return order; }
        }

        /// <summary>
        /// システムのデフォルトのプロキシサーバーを ネットワークに関する環境設定項目に基づいて適用します。
        /// </summary>
        public bool ApplyDefaultWebProxy()
        {
            IWebProxy proxy;

            // Direct clears the default proxy so WebRequest connects without one. AutoDetect takes
            // the system proxy, and Manual builds a proxy from the stored host and port.
            switch (setting.NetworkProxyType)
            {
                case NetworkProxyType.Direct:
                    proxy = null;
                    break;

                case NetworkProxyType.AutoDetect:
                    proxy = WebRequest.GetSystemWebProxy();
                    break;

                case NetworkProxyType.Manual:
                    string address = setting.ProxyAddress;
                    int port = setting.Port;
                    try
                    {
                        proxy = new WebProxy(address, port);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        return false;
                    }
                    break;

                default:
                    // An undefined mode also returns false without touching DefaultWebProxy.
                    return false;
            }

            WebRequest.DefaultWebProxy = proxy;
            return true;
        }

        /// <summary>
        /// ネットワークに関する環境設定項目に基づいて、システム全体で使用されるインターネットの接続方法を変更します。
        /// </summary>
        /// <returns>設定が正常に完了した場合は true。それ以外の場合は false。</returns>
        /// <remarks>
        /// Internet Options API は、アプリケーションが必要になく、
        /// セキュリティ上の理由によって破棄される場合もある項目ですので、自動での呼び出しは行わないでください。
        /// このメソッドは、Internet Options API が使用する COM コンポーネントで
        /// STA を要求することにより、メソッド呼び出し時に /STAThread オプションが必要になります。
        /// </remarks>
        public bool ApplyInternetProxy()
        {
            // For AutoDetect this reports success without calling InternetOption, so the
            // system-wide setting is left as it is.
            if (setting.NetworkProxyType == NetworkProxyType.AutoDetect)
            { return true; }

            try
            {
                InternetOption.ProxyType proxyType;
                switch (setting.NetworkProxyType)
                {
                    case NetworkProxyType.Direct:
                        proxyType = InternetOption.ProxyType.Direct;
                        break;

                    case NetworkProxyType.AutoDetect:
                        proxyType = InternetOption.ProxyType.PreConfig;
                        break;

                    case NetworkProxyType.Manual:
                        proxyType = InternetOption.ProxyType.Proxy;
                        break;

                    default:
                        return false;
                }
                // The address and port are passed for every mode. Any exception from this call
                // becomes a false result instead of propagating.
                InternetOption.SetInternetProxy(proxyType, setting.ProxyAddress, setting.Port);
            }
            catch (Exception)
            {
                // 操作に失敗したため、falseを返す。
                return false;
            }

            return true;
        }

        #region IPreference メンバ

        public int CompareTo(IPreference other)
        {
            return PreferenceOrder - other.PreferenceOrder;
        }

        #endregion
    }
}
