using System;
using System.Net;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// WebClientExで発生する例外
    /// </summary>
    public class WebClientExException : WebException
    {
        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public WebClientExException()
        {
        }

        /// <summary>
        /// メッセージを指定して新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public WebClientExException(string message) : base(message)
        {
        }

        /// <summary>
        /// メッセージと内部例外を指定して新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="inner">内部例外</param>
        public WebClientExException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
