/*
 * Changes WinINet and urlmon settings for the running process through P/Invoke: it switches
 * WinINet between online and offline and sets the proxy that urlmon uses. Each method fills a
 * native-layout struct and copies it into a buffer from Marshal.AllocHGlobal. It then passes the
 * buffer to the native call and frees it in a finally block. It returns true only when the native
 * call reports success.
 */
using System;
using System.Runtime.InteropServices;

namespace BranoZa.Components.Core
{
    public static class InternetOption
    {
        /// <summary>
        /// A nonzero return means success. A null handle applies the option globally rather than to
        /// one connection.
        /// </summary>
        [DllImport("Wininet.dll", CharSet = CharSet.Auto)]
        static extern int InternetSetOption(IntPtr hInternet, uint dwOption, IntPtr lpBuffer, uint dwBufferLength);
        [DllImport("urlmon.dll", CharSet = CharSet.Auto)]
        private static extern uint UrlMkSetSessionOption(uint dwOption, IntPtr pBuffer, uint dwBufferLength, uint dwReserved);

        #region Constants
        private const UInt32 INTERNET_OPTION_CONNECTED_STATE = 50;
        private const UInt32 INTERNET_OPTION_PROXY = 38;
        private const UInt32 URLMON_OPTION_USERAGENT = 0x10000001;

        private const UInt32 INTERNET_STATE_CONNECTED = 0x00000001;
        private const UInt32 INTERNET_STATE_DISCONNECTED = 0x00000002;
        private const UInt32 INTERNET_STATE_DISCONNECTED_BY_USER = 0x00000010;
        private const UInt32 ISO_FORCE_DISCONNECTED = 0x00000001;

        private const int INTERNET_OPEN_TYPE_PRECONFIG = 0; // use registry configuration
        private const int INTERNET_OPEN_TYPE_DIRECT = 1; // direct to net
        private const int INTERNET_OPEN_TYPE_PROXY = 3; // via named proxy
        
        private const uint S_OK = 0x00000000;
        private const uint E_INVALIDARG = 0x80070057;
        #endregion
        #region Structures
        /// <summary>
        /// Field order and widths must match the native structures, since StructureToPtr copies
        /// them in this sequence.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct INTERNET_CONNECTED_INFO
        {
            public UInt32 dwConnectedState;
            public UInt32 dwFlags;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct INTERNET_PROXY_INFO
        {
            public UInt32 dwAccessType;
            public IntPtr lpszProxy;
            public IntPtr lpszProxyBypass;
        }
        #endregion
        #region パブリックメソッド

        /// <summary>
        /// Wininetに対してオンライン/オフラインを設定します
        /// </summary>
        /// <param name="connected">trueでオンライン、falseでオフライン</param>
        /// <remarks>.NET Framework 2.0 以上が必要</remarks>
        public static bool SetInternetState(bool connected)
        {
            bool bRet = false;

            INTERNET_CONNECTED_INFO ci = new INTERNET_CONNECTED_INFO();

            // Online clears the flags. Offline marks the state as disconnected by the user and
            // adds the force-disconnect flag.
            if (connected)
            {
                ci.dwConnectedState = INTERNET_STATE_CONNECTED;
                ci.dwFlags = 0;
            }
            else
            {
                ci.dwConnectedState = INTERNET_STATE_DISCONNECTED_BY_USER;
                ci.dwFlags = ISO_FORCE_DISCONNECTED;
            }
            
            IntPtr p = IntPtr.Zero;
            try
            {
                Int32 size = Marshal.SizeOf(typeof(INTERNET_CONNECTED_INFO));
                p = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(ci, p, false);
                // Exceptions from marshaling or from the call reach the caller after the finally
                // block frees the buffer.
                if (InternetSetOption(IntPtr.Zero, INTERNET_OPTION_CONNECTED_STATE, p, (UInt32)size) > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (p != IntPtr.Zero) Marshal.FreeHGlobal(p);
            }

            return bRet;
        }


        /// <summary>
        /// Wininetに対してプロキシ設定を行います
        /// </summary>
        /// <param name="type">ProxyType</param>
        /// <param name="host">ホスト名</param>
        /// <param name="port">ポート</param>
        /// <remarks>.NET Framework 2.0 以上が必要</remarks>
        public static bool SetInternetProxy(ProxyType type, string host, int port)
        {
            INTERNET_PROXY_INFO ipi = new INTERNET_PROXY_INFO();

            UInt32 size = (uint)Marshal.SizeOf(typeof(INTERNET_PROXY_INFO));

            // ProxyType values equal the INTERNET_OPEN_TYPE constants, so the enum value is
            // written straight into dwAccessType.
            ipi.dwAccessType    = (uint)type;
            ipi.lpszProxy       = IntPtr.Zero;
            ipi.lpszProxyBypass = IntPtr.Zero;

            // PreConfig and Direct need no proxy string, and Proxy gets "host:port": host proxy
            // and port 8080 give proxy:8080. Any other cast value throws ArgumentException before
            // native memory is allocated.
            if (type != ProxyType.PreConfig && type != ProxyType.Direct)
            {
                if (type == ProxyType.Proxy)
                {
                    var serverAndPort = string.Format("{0}:{1}", host, port);
                    // The string is ANSI native memory owned by this method. The finally block
                    // releases it together with the struct buffer.
                    ipi.lpszProxy = Marshal.StringToHGlobalAnsi(serverAndPort);
                }
                else
                {
                    throw new ArgumentException("internetOpenType");
                }
            }
                
            bool bRet = false;
            IntPtr p = IntPtr.Zero;
            try
            {
                p = Marshal.AllocHGlobal((Int32)size);
                Marshal.StructureToPtr(ipi, p, false);

                // The proxy option goes to urlmon rather than WinINet, and only S_OK counts as
                // success.
                var ret = UrlMkSetSessionOption(INTERNET_OPTION_PROXY, p, size, 0);
				if (ret == S_OK)
                {
                    bRet = true;
                }
            }
            catch (Exception)
            {
                // Do nothing.
            }
            finally
            {
                if (p != IntPtr.Zero) Marshal.FreeHGlobal(p);
                if ((ipi.lpszProxy != IntPtr.Zero)) Marshal.FreeHGlobal(ipi.lpszProxy);
            }

            // Any exception during marshaling or the call ends here as false. SetInternetState, by
            // contrast, rethrows.
            return bRet;
        }
        #endregion

        #region ProxyType
        public enum ProxyType : uint
        {
            /// <remarks>
            /// INTERNET_OPEN_TYPE_PRECONFIG
            /// レジストリ構成を使用します
            /// </remarks>
            PreConfig = 0,
            /// <remarks>
            /// INTERNET_OPEN_TYPE_DIRECT
            /// ダイレクトにネットに接続します
            /// </remarks>
            Direct = 1,
            /// <remarks>
            /// INTERNET_OPEN_TYPE_PROXY
            /// 指定したプロキシを使用します
            /// </remarks>
            Proxy = 3,
        }
        #endregion
    }
}
