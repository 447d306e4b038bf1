using System;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// コンテンツ状態が変更したときに発生する <see cref="ApplicationForm.ContentStatusChanged"/> イベントのデータを提供します。
    /// </summary>
    public class ContentStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// <see cref="ContentStatusChangedEventArgs"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="contentStatus">コンテンツ状態を示す列挙値。</param>
        public ContentStatusChangedEventArgs(ContentStatus contentStatus)
        { this.ContentStatus = contentStatus; }

        /// <summary>
        /// <see cref="ContentStatusChangedEventArgs"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="contentStatus">コンテンツ状態を示す列挙値。</param>
        /// <param name="contentId">コンテンツ状態を示すコンテンツ情報。</param>
        public ContentStatusChangedEventArgs(ContentStatus contentStatus, object contentId)
            : this(contentStatus)
        { ContentId = contentId; }

        /// <summary>
        /// コンテンツ状態を示す列挙値を取得します。
        /// </summary>
        public ContentStatus ContentStatus { get; protected set; }


        /// <summary>
        /// コンテンツ状態を示すコンテンツ情報を取得または設定します。
        /// </summary>
        public object ContentId { get; set; }
    }
}
