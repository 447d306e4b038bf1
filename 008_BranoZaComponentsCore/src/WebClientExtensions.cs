/*
 * Extension methods that set the Accept-Language request header on any WebClient, from a culture
 * or from language settings. They also classify a WebException by whether the server was reached
 * at all.
 */
using BranoZa.Components.Core;
using System;
using System.Collections.Generic;
using System.Net;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// System.Net.WebClientに対する拡張メソッド
    /// </summary>
    public static class WebClientExtensions
    {
        /// <summary>
        /// 結果を取得したいWebServerが得意とする言語
        /// </summary>
        /// <param name="webClient"></param>
        /// <param name="ci"></param>
        public static void SetAcceptLanguage(this WebClient webClient, System.Globalization.CultureInfo ci)
        {
            // A null culture leaves any existing header unchanged.
            if (null == ci)
            {
                return;
            }
            // Only the language part is sent, for example "ja" for ja-JP.
            string acceptLanguage = ci.TwoLetterISOLanguageName;
            webClient.Headers[HttpRequestHeader.AcceptLanguage] = acceptLanguage;

        }

        public static void SetAcceptLanguage(this WebClient webClient, LanguageSettings languageSettings)
        {
            if (null == languageSettings)
            {
                return;
            }
            // Added cultures take precedence, and when none are listed the single CultureInfo is
            // used. A new local list is built for that case, so the settings' own collection is
            // not changed.
            var cis = languageSettings.AddedCultureInfos;
            string acceptLanguage = "";
            if (cis.Count == 0)
            {
                cis = new List<System.Globalization.CultureInfo>();
                cis.Add(languageSettings.CultureInfo);
            }
            foreach (var i in cis)
            {
                // Example: en-US and ja-JP give "en-US,ja-JP". No quality values are added, and
                // the trailing comma is trimmed below.
                acceptLanguage += i.CompareInfo.Name + ",";
            }
            acceptLanguage = acceptLanguage.TrimEnd(',');
            webClient.Headers[HttpRequestHeader.AcceptLanguage] = acceptLanguage;

        }

        /// <summary>
        /// HTTP層以下の通信が成功しているならtrue
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool IsServerConnectionSucceed(this WebException exception)
        {
            bool result = false;
            switch (exception.Status)
            {
                // ProtocolError means the server answered with an error status, so the connection
                // itself worked. Timeouts, name-resolution and connect failures fall to the
                // default case.
                case WebExceptionStatus.ProtocolError:
                case WebExceptionStatus.Success:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// HTTP層以下の通信が成功していないならtrue
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool IsServerConnectionError(this WebException exception)
        {
            return !IsServerConnectionSucceed(exception);
        }
    }
}
