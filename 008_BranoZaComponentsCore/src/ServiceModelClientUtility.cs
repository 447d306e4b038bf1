/*
 * Builds WCF BasicHttpBinding and EndpointAddress objects for a service URL. The URL scheme sets
 * the security mode, and the proxy mode comes from network settings. The settings come from a
 * static NetworkSettingsComponent shared by every instance and are read again on each access to
 * NetworkSettings, so proxy changes affect bindings created afterwards.
 */
using System;
using System.Net;
using System.ServiceModel;

namespace BranoZa.Components.Core
{
    public class ServiceModelClientUtility
    {
        /// <summary>
        /// 参照する通信設定コンポーネント
        /// <para>実行のタイミングで改めて参照する。
        /// 既存のソースコードで利用するために インスタンス生成の部分をコードフローから移譲することは出来ないので、
        /// 設定できるプロパティのみを用意する。</para>
        /// </summary>
        public static NetworkSettingsComponent NetworkSettingsComponent { get; set; }

        public virtual NetworkSettings NetworkSettings
        {
            // Returns null when no component is set or when its Setting is not a NetworkSettings.
            get
            {
                //タイミングに委ねるのは、外部からのゾンビオブジェクトを排除する。
                return NetworkSettingsComponent != null ? NetworkSettingsComponent.Setting as NetworkSettings : null;
            }
        }

        public virtual BasicHttpBinding CreateBasicHttpBinding(string url)
        {
            // Security mode is chosen first, so a URL with an unsupported scheme throws before any
            // proxy setting is read.
            var basic = new BasicHttpBinding(SelectBasicHttpSecurityMode(url));

            ApplyProxy(url, basic);

            return basic;
        }

        public virtual BasicHttpSecurityMode SelectBasicHttpSecurityMode(string svcUrl)
        {
            BasicHttpSecurityMode result;
            var uri = new Uri(svcUrl);
            if (uri.Scheme == Uri.UriSchemeHttp)
            {
                result = BasicHttpSecurityMode.None;
            }
            else if (uri.Scheme == Uri.UriSchemeHttps)
            {
                result = BasicHttpSecurityMode.Transport;
            }
            else
            {
                throw new NotSupportedException(string.Format("Not Supprted Binding..({0})", uri.Scheme));
            }
            return result;
        }

        /// <summary>
        /// プロキシモードに応じたプロキシ設定を行う。
        /// </summary>
        /// <param name="svcUrl"></param>
        /// <param name="binding"></param>
        /// <remarks>NetworkSettingsComponentが設定されていない場合はApplyされない。</remarks>
        public virtual void ApplyProxy(string svcUrl, BasicHttpBinding binding)
        {
            // With no settings, the binding keeps its default proxy behaviour.
            if (NetworkSettings == null) return;
            
            switch (NetworkSettings.NetworkProxyType)
            {
                case NetworkProxyType.Direct:
                {
                    // Direct only disables the system default proxy; ProxyAddress stays as the
                    // binding already had it.
                    binding.UseDefaultWebProxy = false;
                    break;
                }
                case NetworkProxyType.AutoDetect:
                {
                    binding.ProxyAddress = null;
                    binding.UseDefaultWebProxy = true;
                    break;
                }
                case NetworkProxyType.Manual:
                {
                    Uri proxyAddress;
                    try
                    {
                        proxyAddress = new UriBuilder(NetworkSettings.ProxyAddress)
                        {
                            Port = NetworkSettings.Port
                        }.Uri;
                    }
                    catch (Exception)
                    {
                        proxyAddress = null;
                    }
                    binding.ProxyAddress = proxyAddress;
                    binding.UseDefaultWebProxy = false;
                    break;
                }

                default:
                    // Any other proxy type is rejected rather than silently ignored.
                    throw new NotSupportedException(NetworkSettings.NetworkProxyType.ToString());
            }
        }

        /// <summary>
        /// Marked obsolete with the error flag set, so any call to it fails to compile.
        /// </summary>
        [Obsolete("このメソッドは AutoDetect 設定では使用できません。", true)]
        public virtual Uri CreateProxyAddress(string svcUrl)
        {
            Uri proxyAddress = null;

            switch (NetworkSettings.NetworkProxyType)
            {
                case NetworkProxyType.AutoDetect:
                {
                    try
                    {
                        proxyAddress = WebRequest.GetSystemWebProxy().GetProxy(new Uri(svcUrl));
                    }
                    catch (Exception)
                    {
                        proxyAddress = null;
                    }
                    break;
                }
                case NetworkProxyType.Manual:
                {
                    try
                    {
                        proxyAddress = new UriBuilder(NetworkSettings.ProxyAddress)
                                       {
                                           Port = NetworkSettings.Port
                                       }.Uri;
                    }
                    catch (Exception)
                    {
                        proxyAddress = null;
                    }
                    break;
                }
                case NetworkProxyType.Direct:
                default:
                    break;
            }

            return proxyAddress;
        }

        public virtual EndpointAddress CreateEndpointAddress(string url)
        {
            // The URL is used as given; no scheme check or proxy logic applies here.
            return new EndpointAddress(url);
        }
    }
}
