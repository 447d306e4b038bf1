using System;
using BranoZa.Components.DeviceSetting;

namespace BranoZa.Components.EventMail {
	/// <summary>
	/// 送信メールキューが変更された時のイベント引数
	/// </summary>
	public class SendMailQueueChangedEventArgs : EventArgs {
		/// <summary>
		/// 送信メールキューを持つ機器情報
		/// </summary>
		public CombinedDeviceInfo CombinedDeviceInfo { get; private set; }
		/// <summary>
		/// メール送信情報
		/// </summary>
		public EventMailInfo EventMailInfo { get; private set; }

		/// <summary>
		/// 送信メールキューが変更された時のイベント引数
		/// </summary>
		/// <param name="deviceInfo">対象機器</param>
		/// <param name="mailInfo">既存のメール送信情報</param>
		public SendMailQueueChangedEventArgs(CombinedDeviceInfo deviceInfo, EventMailInfo mailInfo) {
			// The EventMailInfo passed here is the live object, not a snapshot, so handlers see
			// later changes to the queue.
			CombinedDeviceInfo = deviceInfo;
			EventMailInfo = mailInfo;
		}
	}
}
