/*
 * Holds one device's mail state: the applied setting name, the watch status, an ink-remain state
 * context, and a queue of mails waiting to be sent. Load and Save read and write the name, the
 * status and the queue as XML; the ink context is not part of that XML. Queue edits, Load and Save
 * all lock the instance so they do not interleave. Load appends entries to whatever the queue
 * already holds and never clears it first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml;

using BranoZa.Components.Core;
using BranoZa.Components.EventMail.StateMachine;

namespace BranoZa.Components.EventMail
{
	/// <summary>
	/// 送信メール情報を保持するクラス
	/// </summary>
	public class EventMailInfo : IXmlIO
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EventMailInfo()
		{
			AppliedSettingName = string.Empty;
			WatchStatus = EventMail.WatchStatus.Stop;
			// Each instance starts with its own empty context and an empty queue, so neither is
			// null after construction.
			InkRemainStateMachineContext = new InkRemainStateMachine.Context();
			SendMailQueue = new List<MailEntry>();
		}

		/// <summary>
		/// 設定完了時に適用された設定名
		/// </summary>
		public string AppliedSettingName
		{
			get;
			set;
		}

		/// <summary>
		/// Event Mailが監視をしているかどうか
		/// </summary>
		public WatchStatus WatchStatus
		{
			get;
			set;
		}

		/// <summary>
		/// インク残量状態を保持するクラス
		/// </summary>
		public InkRemainStateMachine.Context InkRemainStateMachineContext
		{
			get;
			set;
		}

		/// <summary>
		/// 送信待ちリストを保持
		/// </summary>
		public List<MailEntry> SendMailQueue
		{
			get;
			set;
		}

		/// <summary>
		/// メールを追加
		/// </summary>
		public void AddMail( MailEntry entry )
		{
			lock(this) {
				SendMailQueue.Add( entry );
			}
		}

		/// <summary>
		/// メールを除去
		/// </summary>
		public void RemoveMail( MailEntry entry )
		{
			lock( this ) {
				SendMailQueue.Remove( entry );
			}
		}

		/// <summary>
		/// 送信待ちのメールを除去
		/// </summary>
		public void ClearQueuingMail()
		{
			lock( this ) {
				SendMailQueue.Clear();
			}
		}

		/// <summary>
		/// 設定情報を読み込みます
		/// </summary>
		public void Load( XmlNode node )
		{
			lock( this ) {
				AppliedSettingName = XmlIOHelper.ReadNode( node, "AppliedSettingName" );
				var watchStatusString = XmlIOHelper.ReadNode( node, "WatchStatus" );
				try {
					// Enum.Parse throws on a missing or unknown name, and the catch then keeps the
					// value WatchStatus already had.
					WatchStatus = (WatchStatus)Enum.Parse( typeof( WatchStatus ), watchStatusString );
				} catch( Exception ) {
					//指定した文字列が無い場合には工場出荷時の値（Stop）を設定
					//WatchStatusにはすでにデフォルト値が設定されているのでここでは実行しません。
					//Enumの宣言文の最初の項目がデフォルト値となるように実装しています。
				}

				//送信待ちメールリストを読み込み
				var sendMailQueueNode = node.SelectSingleNode( "SendMailQueue" );
				// If there is no SendMailQueue element, the queue is left unchanged.
				if( sendMailQueueNode != null ) {
					var entry = new MailEntry(); //rootNodeStringを使用したかったため、インスタンス生成
					// The first entry exists only to supply the element name; child nodes with any
					// other name are skipped.
					foreach( XmlNode childNode in sendMailQueueNode.SelectNodes( entry.RootNodeString ) ) {
						entry = new MailEntry();
						entry.Load( childNode );
						SendMailQueue.Add( entry );
					}
				}
			}
		}

		/// <summary>
		/// 設定情報を保存します
		/// </summary>
		public XmlNode Save( XmlDocument document )
		{
			// The element name is the runtime type name, so a subclass writes and expects its own
			// element name.
			var node = document.CreateElement( RootNodeString );

			lock( this ) {
				// The Version attribute is written, but Load does not read it.
				XmlIOHelper.AppendAttribute( node, "Version", "1.0.0.0" );
				XmlIOHelper.AppendChild( node, "AppliedSettingName", AppliedSettingName );
				XmlIOHelper.AppendChild( node, "WatchStatus", WatchStatus.ToString() );

				//送信待ちメール
				var sendMailQueueNode = document.CreateElement( "SendMailQueue" );
				// The SendMailQueue element is always written, even when the queue is empty, and
				// each entry serializes itself into it.
				node.AppendChild( sendMailQueueNode );
				foreach( MailEntry entry in SendMailQueue ) {
					var childNode = entry.Save( document );
					sendMailQueueNode.AppendChild( childNode );
				}
			}
			return node;
		}

		/// <summary>
		/// Xmlのルート文字列を返す
		/// </summary>
		public string RootNodeString
		{
			get
			{
				return GetType().Name;
			}
		}

	}
}
