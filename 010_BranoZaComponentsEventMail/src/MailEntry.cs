/*
 * Holds one mail's destination string, title and body, with setters that are internal to the
 * assembly. The destination holds semicolon-separated addresses, parsed anew on each read of
 * DestinationAddressCollection with malformed ones dropped. ReplaceStrings fills placeholders in
 * both title and body. Only the title and body are written to and read from XML; the destination
 * is not persisted.
 */
using BranoZa.Components.Core;
using System;
using System.Net.Mail;
using System.Xml;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// メール送信の宛先、タイトル、本文を格納するデータ構造。
    /// </summary>
    public class MailEntry : IXmlIO
    {
        private string _DestinationAddress = "";
        /// <summary>メールの宛先を取得する。</summary>
        public string DestinationAddress
        {
            get { return this._DestinationAddress; }
            internal set { this._DestinationAddress = value; }
        }

        /// <summary>DestinationAddress の現在の値が表す MailAddress のコレクションを取得する。</summary>
        public MailAddressCollection DestinationAddressCollection
        {
            // A new collection is built on every read, so changes made to it never reach
            // DestinationAddress.
            get
            {
                MailAddressCollection retValue = new MailAddressCollection();
                if (string.IsNullOrEmpty(DestinationAddress))
                {
                    return retValue;
                }

                // アドレスはセミコロンで区切る
                foreach (string address in DestinationAddress.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    try
                    {
                        string destinationAddress = address.Trim();
                        // MailAddressCollection.Add parses the string and throws on a malformed
                        // address, which is why each add sits in its own try.
                        retValue.Add(destinationAddress);
                    }
                    catch
                    {
                        // 間違った形式は無視する
                    }
                }
                return retValue;
            }
        }

        private string _Title = "";
        /// <summary>メールのタイトルを取得する。</summary>
        public string Title
        {
            get
            {
                return this._Title;
            }
            internal set
            {
                this._Title = value;
            }
        }

        private string _Body = "";
        /// <summary>メールの本文を取得する。</summary>
        public string Body
        {
            get { return this._Body; }
            internal set { this._Body = value; }
        }

        /// <summary>メールの本文の指定されたキーを指定された値で置き換える。</summary>
        /// <param name="key">置き換えるキー。</param>
        /// <param name="value">置き換える値。</param>
        public void ReplaceStrings(string key, string value)
        {
            // Applies to both the title and the body. String.Replace throws on a null or empty
            // key, so callers must pass a non-empty one.
            this.Title = this.Title.Replace(key, value);
            this.Body = this.Body.Replace(key, value);
        }

        #region IXmlIO メンバ

        /// <summary>
        /// このオブジェクトの状態を表現する XML ノードを作成します。
        /// </summary>
        /// <param name="document">必要に応じて XML ノードを生成する親である XML ドキュメントを構築する XmlDocument。</param>
        /// <returns>構築した XML 要素ノード。</returns>
        public XmlNode Save(XmlDocument document)
        {
            // Only the title and body are written; the destination address is not saved.
            var node = document.CreateElement(this.RootNodeString);

            XmlIOHelper.AppendChild(node, "Title", this.Title);
            XmlIOHelper.AppendChild(node, "Body", this.Body);
            return node;
        }

        #endregion

        #region IXmlIO メンバ

        public string RootNodeString
        {
            get { return GetType().Name; }
        }

        #endregion

        #region IXmlIO メンバ

        public void Load(XmlNode node)
        {
            // Leaves DestinationAddress unchanged, since the XML carries only the title and body.
            this.Title = XmlIOHelper.ReadNode(node, "Title");
            this.Body = XmlIOHelper.ReadNode(node, "Body");
        }

        #endregion

    }
}
