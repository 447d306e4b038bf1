/*
 * Text produced on each read, either by looking a resource key up in ResourceService or by calling
 * a supplied delegate, so it follows the current language whenever it is read again.
 */
using System;
using System.Text;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// ローカライズ用の文字列クラス
    /// </summary>
    public class LocalizableString
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LocalizableString(string resourceKey)
        {
            this.resourceKey = resourceKey;
            // Key-based instances look the key up on every Text read instead of caching the
            // string.
            this.getString = GetStringInternal;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LocalizableString(Func<string> getText)
        {
            // resourceKey keeps its empty default here and is not used by this instance.
            this.getString = getText;
        }

        /// <summary> ローカライズ対象の文字列 </summary>
        public string Text
        {
            get { return getString(); }
        }

        /// <summary> リソースキー </summary>
        private string resourceKey = String.Empty;
        /// <summary> 文字列取得メソッド所有元 </summary>
        private Func<string> getString;

        private string GetStringInternal()
        {
            return ResourceService.GetString(resourceKey);
        }

    }
}
