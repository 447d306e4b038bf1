using System;

using BranoZa.Components.DeviceSetting.Event;
using BranoZa.InkColors;

namespace BranoZa.Components.EventMail
{
	/// <summary>
	/// インク残量通知メール
	/// </summary>
	public class InkRemainMailEntry : PreMailEntry
	{
		/// <summary>
		/// メール情報
		/// </summary>
		/// <param name="dateTime">確定日時</param>
		/// <param name="nickName">デバイスの識別名</param>
		/// <param name="colorList">インクカートリッジのインク情報のリスト</param>
		public InkRemainMailEntry( DateTime dateTime, string nickName, InkColor[] colorList )
			: base( dateTime, nickName )
		{
			// The array is kept by reference, so later changes by the caller show up in ToString.
			ColorList = colorList;
		}

		/// <summary>
		/// インクカートリッジのインク情報のリスト
		/// </summary>
		public InkColor[] ColorList
		{
			get;
			protected set;
		}

		/// <summary>
		/// オブジェクトを文字列で返します。
		/// </summary>
		public override string ToString()
		{
			string info = ""; // 文字列用
			// Every name gets a trailing comma, so C and M give "C,M," and an empty list gives "".
			// A null ColorList throws here.
			foreach( var ic in ColorList ) {
				info += ic.ToTwoLetterName() + ",";
			}

			return string.Format( "{0} InkRemain: Device = {1}, color = {2}", DateTime, NickName, info );
		}

	}
}
