/*
 * Tracks each ink slot of a device across power cycles and decides which ink-remain notice mails
 * to queue. A baseline instance comes from Load or from a summary key, and each new reading comes
 * from a summary key. GetInkRemainPreMail compares the reading with the baseline slot by slot,
 * returns the ink codes that need a mail, and overwrites the baseline with the reading. The
 * mailAlreadyPosted flags limit each slot to one mail until its remain rises again. Save writes
 * the baseline back, but refuses while secondary power is off or no slots are known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Xml.Linq;


namespace BranoZa.Components.EventMail
{
	/// <summary>
	/// インクテンク状態データ
	/// </summary>
	public class InkStatus
	{
		/// <summary>
		/// インクスロットの状態
		/// </summary>
		enum InkCartridgeSlotStatus : byte
		{
			/// <summary>
			/// These values equal the raw InkTankStatus bytes cast in the constructor; any other
			/// byte reaches the default throw in GetInkRemainPreMail.
			/// </summary>
			InkEmpty = 0,	// インクあり（空検出）
			InkRemain = 1,	// インクあり
			SlotEmpty = 2,	// インクなし
		}

		//　INKIhD_EVENT_DATA.INK_HEAD[1=C,2=M,3=Y,4=K] に格納
		//　電源OFF/ONをまたいで保持する値を記憶
		int inkCount;       // インク本数
		/// <summary>
		/// Maps slot position i to an index into inkIndex, and its length sets inkCount.
		/// </summary>
		int[] headPositionIndexList;
		/// <summary>
		/// Holds the ink type codes that GetInkRemainPreMail returns as mail codes.
		/// </summary>
		ushort[] inkIndex;                  // インク種類
		InkCartridgeSlotStatus[] inkTankStatus;             // インクテン状態
		ushort[] inkCapacity;               // インク容量
		ushort[] inkRemain;                 // インク残量
		/// <summary>
		/// Holds one flag per slot; a set flag suppresses further mails for that slot until its
		/// remain rises.
		/// </summary>
		bool[] mailAlreadyPosted;			//メール送信済みフラグ

		//メール送信済みフラグ
		public bool[] MailAlreadyPosted
		{
			// Returns and accepts the array itself, not a copy, so caller changes affect this
			// instance.
			get { return this.mailAlreadyPosted; }
			set { this.mailAlreadyPosted = value; }
		}

		// 電源アイドルSLEEP状態（２次電源affが0）受信回数
		bool isSecondPowerOn;
		/// <summary>
		/// This version is written as the root attribute by Save; Load does not check it.
		/// </summary>
		readonly Version Version = new Version( "1.0.2.0" );

		public InkStatus( int[] headPositionIndexList )
		{
			this.headPositionIndexList = headPositionIndexList;
			// A null list throws here, and an empty list is replaced by a fixed eight-entry order.
			if( this.headPositionIndexList.Length == 0 ) {
				this.headPositionIndexList = new int[] { 6, 1, 5, 2, 3, 4, 7, 0 };
			}
		}

		/// <summary>
		/// インスタンス初期化時に与えたkey-valueを元にインクステータス情報の初期化を行います。
		/// </summary>
		/// <param name="summaryKey"></param>
		public InkStatus( int[] headPositionIndexList, Jaltavel.KeyObject summaryKey )
			: this( headPositionIndexList )
		{
			// If SecondaryPowerOff is absent, isSecondPowerOn keeps its false default.
			var secondPowerOff = summaryKey.GetValue<bool?>( "STATUS", "SecondaryPowerOff" );
			if( secondPowerOff.HasValue ) {
				isSecondPowerOn = !secondPowerOff.Value;
			}

			// StatusVersion 0 stores InkIndex as bytes, which are widened to ushort, and 1 stores
			// ushorts; any other version leaves inkIndex null, so the check at the end throws.
			byte statusVer = summaryKey.GetValue<byte>( "STATUS", "StatusVersion" );
			if( statusVer == 0 ) {
				this.inkIndex = summaryKey.GetValue<byte[]>( "STATUS", "InkIndex" ).Select( x => (ushort)x ).ToArray();
			} else if( statusVer == 1 ) {
				this.inkIndex = summaryKey.GetValue<ushort[]>( "STATUS", "InkIndex" );
			}

			if( this.inkIndex != null ) {
				// The slot count comes from the head-position list length, not from the lengths of
				// the arrays read here.
				inkCount = this.headPositionIndexList.Length;
			}

			// byte[n]型で保持する情報は、setAttributeの時点では、byte[n]の様に保持されてる。
			// 再度Key型でつないで送ってくれているので、取り出すときは、byte[n]型等で取得する必要あり。
			// byte[n] -> stringで取得する場合は、element.KeyDataPayloadに\0が入っていることがあるので、使用時は注意する事。

			var state = summaryKey.GetValue<byte[]>( "STATUS", "InkTankStatus" );
			if( state != null ) {
				inkTankStatus = new InkCartridgeSlotStatus[state.Length];
				for( int i = 0; i < state.Length; i++ ) {
					// Each raw byte is cast without a range check; unknown values are only
					// rejected later, in GetInkRemainPreMail.
					inkTankStatus[i] = (InkCartridgeSlotStatus)state[i];
				}
			}

			this.inkCapacity = summaryKey.GetValue<ushort[]>( "STATUS", "InkCapacity" );
			this.inkRemain = summaryKey.GetValue<ushort[]>( "STATUS", "InkRemain" );
			// A fresh reading starts with every slot unposted.
			this.mailAlreadyPosted = new bool[inkCount];

			// The constructor throws when any required array is missing, so no partly filled
			// instance is returned.
			if( this.inkIndex == null || this.inkTankStatus == null || this.inkCapacity == null || this.inkRemain == null ) {
				throw new InvalidDataException( "サマリーキーから必要なデータの取得ができませんでした。" );
			}
		}

		/// <summary>
		/// This path must be set before Save or Load, since both use it as the file location.
		/// </summary>
		public string InkStatusFilePath
		{
			get;
			set;
		}

		/// <summary>
		/// ２次電源がONかどうかを返します。
		/// 取得はout引数のため、値を直接変更不可
		/// </summary>
		public bool IsSecondPowerOn
		{
			get
			{
				return this.isSecondPowerOn;
			}
			set
			{
				this.isSecondPowerOn = value;
			}
		}

		/// <summary>
		/// インク残量がLowInkPercent以下になったら、メールを送信する。
		/// </summary>
		int lowInkPercent = 100;
		public int LowInkPercent
		{
			get
			{
				// The lock keeps reads and writes of the threshold from interleaving between
				// threads.
				lock( this ) {
					return this.lowInkPercent;
				}
			}
			set
			{
				lock( this ) {
					this.lowInkPercent = value;
				}
			}
		}

		/// <summary>
		/// ターゲット情報が取得できており使用可能であることを返します
		/// </summary>
		public bool IsSetupDone
		{
			get
			{
				// inkCount is set only by the summary-key constructor when inkIndex was read, or
				// by Load.
				return this.inkCount > 0;
			}
		}

		/// <summary>
		/// 現在の情報から、送信すべきメール情報を取得します。
		/// Statusから抜けるときに、送信すべきメールとして送られてきたCodeを返します。
		/// インクが空なった場合は、空になった一回のみメールを送信します。
		/// (already_posted_フラグにより、SlotIndexの送信がすでに行われていたら送信しない)
		/// インクが減ったときは、LOW_INK_PERCENT(90％)以下になったら、一回メールを送信します。
		/// その後は、半交換するまで送信しません。(already_posted_フラグを参照)
		/// </summary>
		/// <param name="currentInkStatus">現在のインク情報</param>
		/// <returns>送信すべきメールリストを返します(Mailerで理解できるコード)</returns>
		public ushort[] GetInkRemainPreMail( InkStatus currentInkStatus )
		{
			// Only the other instance's status, capacity and remain arrays are used; this
			// instance's flags, power state and threshold decide the result.
			return this.GetInkRemainPreMail( currentInkStatus.inkTankStatus, currentInkStatus.inkCapacity, currentInkStatus.inkRemain );
		}

		/// <summary>
		/// // インク残量による予告通知メール用コード取得
		/// 現在の情報から、送信すべきメール情報を取得します。
		/// Statusから抜けるときに、送信すべきメールとして送られてきたCodeを返します。
		/// インクが空なった場合は、空になった一回のみメールを送信します。
		/// (already_posted_フラグにより、SlotIndexの送信がすでに行われていたら送信しない)
		/// インクが減ったときは、LOW_INK_PERCENT(90％)以下になったら、一回メールを送信します。
		/// その後は、半交換するまで送信しません。(already_posted_フラグを参照)
		/// </summary>
		/// <returns>送信すべきメールリストを返します(Mailerで理解できるコード)</returns>
		ushort[] GetInkRemainPreMail( InkCartridgeSlotStatus[] currentInkTankStatus, ushort[] currentInkCapacity, ushort[] currentInkRemain )
		{
			// メール送信すべきインク種類
			var inkMailList = new List<ushort>();

			// If power relay not ON, not to send no-ink mail.
			if( !this.isSecondPowerOn )
				return inkMailList.ToArray();

			// メール送信の要否
			for( int i = 0; i < this.inkCount; i++ ) {
				// The loop runs over this.inkCount slots, so each current array needs at least
				// that many entries.
				switch( currentInkTankStatus[i] ) {
					case InkCartridgeSlotStatus.InkEmpty:  // インク空
						// If already send no-ink mail today, Suppress
						if( !this.mailAlreadyPosted[i] ) {
							// Queueing Ink No Mail
							inkMailList.Add( this.inkIndex[this.headPositionIndexList[i]] );
							this.mailAlreadyPosted[i] = true;
						}
						this.inkTankStatus[i] = InkCartridgeSlotStatus.InkEmpty;
						// Zeroing capacity and remain means any later nonzero reading counts as a
						// rise, which clears the flag.
						this.inkCapacity[i] = 0;
						this.inkRemain[i] = 0;
						break;
					case InkCartridgeSlotStatus.InkRemain: // インク残あり
						bool isNeedToSave = false;

						// When ink remain is over, Clear flags
						if( currentInkRemain[i] > this.inkRemain[i] ) {
							this.mailAlreadyPosted[i] = false;
							isNeedToSave = true;
						} else {
							// 前回が空以外のときに下記条件を判定する

							// Confirm old ink status is not empty
							if( this.inkTankStatus[i] != InkCartridgeSlotStatus.SlotEmpty ) {   // Is not first
								int lowInkPercent = this.LowInkPercent;
								// if last state is not LOW_INK
								if( !this.mailAlreadyPosted[i] ) {
									// The rate is truncated to an integer and compared with a
									// strict less-than. For example, 45 of 500 gives 9, which
									// queues a mail at a threshold of 10, while 50 of 500 gives
									// exactly 10 and does not. With the default of 100, any rate
									// below 100 queues a mail.
									int calculatedRate = (int)( (float)currentInkRemain[i] / (float)currentInkCapacity[i] * 100.0f );
									// インクが残り無くなった場合
									if( calculatedRate < lowInkPercent ) {
										// Queueing Low Ink Mail
										inkMailList.Add( this.inkIndex[this.headPositionIndexList[i]] );
										this.mailAlreadyPosted[i] = true;
									}
								}
							}
						}
						// The baseline takes the new reading only after the decision, so the next
						// call compares against this reading.
						this.inkTankStatus[i] = InkCartridgeSlotStatus.InkRemain;
						this.inkCapacity[i] = currentInkCapacity[i];
						this.inkRemain[i] = currentInkRemain[i];

						// Only the refill case saves here; other baseline changes, including newly
						// set flags, are persisted only when Save is called.
						if( isNeedToSave )
							this.Save();
						break;

					case InkCartridgeSlotStatus.SlotEmpty: // スロット空
						// Save Staus
						this.inkTankStatus[i] = InkCartridgeSlotStatus.SlotEmpty;
						break;

					default:
						throw new InvalidOperationException( "インクカートリッジの状態値が不正です。" );
				}
			}

			return inkMailList.ToArray();
		}

		// 電源OFF/ONをまたいで保持が必要な情報を保存します
		public bool Save()
		{
			string savePath = this.InkStatusFilePath;
			// Save returns false without writing when no slots are known or secondary power is
			// off.
			if( this.inkCount <= 0 ) {
				return false;
			}

			if( !this.isSecondPowerOn ) {
				return false;
			}

			try {
				var dirPath = Path.GetDirectoryName( savePath );
				if( !Directory.Exists( dirPath ) ) {
					Directory.CreateDirectory( dirPath );
				}
			} catch( Exception ) {
				return false;
			}

			XElement rootEl = new XElement( "InkStatus",
												new XAttribute( "Version", this.Version ) );
			XDocument doc = new XDocument(
					new XDeclaration( "1.0", "utf-8", null ),
				rootEl );

			try {
				XElement inkIdxList = new XElement( "InkIndexList" );
				foreach( var idx in this.inkIndex ) {
					// Codes are written as unpadded hex, for example 0x91 as "91", and Load parses
					// them back as hex.
					inkIdxList.Add( new XElement( "InkIndex", idx.ToString( "X" ) ) );
				}
				rootEl.Add( inkIdxList );

				for( int i = 0; i < this.inkCount; i++ ) {
					//上記にメール送信済みフラグを追加します。
					XElement inkElement = new XElement( "Ink" );
					var value = ( (byte)this.inkTankStatus[i] ).ToString( "X" );
					inkElement.Add( new XElement( "InkTankStatus", value ) );
					// Capacity and remain are written as four-digit hex, for example 500 as
					// "01F4".
					value = this.inkCapacity[i].ToString( "X4" );
					inkElement.Add( new XElement( "InkCapacity", value ) );
					value = this.inkRemain[i].ToString( "X4" );
					inkElement.Add( new XElement( "InkRemain", value ) );
					value = this.mailAlreadyPosted[i].ToString();
					// This element name must match the one Load reads, or the flags reload as
					// false.
					inkElement.Add( new XElement( "PreMailAlpreadyPosted", value ) );

					rootEl.Add( inkElement );
				}
			} catch( Exception ) {
				return false;
			}

			try {
				string dirPath = Path.GetDirectoryName( savePath );
				if( !Directory.Exists( dirPath ) ) {
					Directory.CreateDirectory( dirPath );
				}

				// Any failure in creating the folder or writing the file returns false instead of
				// throwing.
				doc.Save( savePath );
			} catch( Exception ) {
				return false;
			}

			return true;
		}

		// 電源OFF/ONをまたいで保持している情報を取得します
		public bool Load()
		{
			string fileFullPath = this.InkStatusFilePath;

			/// ファイルがなければ取得に失敗しているので
			/// falseを返す
			if( !File.Exists( fileFullPath ) ) {
				// A missing file leaves every field unchanged.
				return false;
			}
			else {
				// XDocument.Load is not inside a try, so a malformed file throws to the caller.
				XDocument doc = XDocument.Load( fileFullPath );

				var inkElements = doc.Root.Elements( "Ink" );

				//デフォルト値を設定しておく
				this.inkCount = this.headPositionIndexList.Length;				// インク本数
				this.inkIndex = new ushort[this.inkCount];					// インク種類
				this.inkTankStatus = new InkCartridgeSlotStatus[this.inkCount];		// インクテン状態
				this.inkCapacity = new ushort[this.inkCount];				// インク容量
				this.inkRemain = new ushort[this.inkCount];				// インク残量
				this.mailAlreadyPosted = new bool[this.inkCount];

				for( int i = 0; i < this.inkCount; i++ ) {
					this.inkTankStatus[i] = InkCartridgeSlotStatus.InkRemain;
				}

				// インク種類がないときは、デフォルトで埋める
				this.inkIndex = null;
				var inkIdxList = doc.Root.Element( "InkIndexList" );
				if( inkIdxList != null ) {
					var idxs = inkIdxList.Elements( "InkIndex" ).ToArray();
					if( idxs.Length > 0 ) {
						this.inkIndex = new ushort[idxs.Length];
						for( int i = 0; i < inkIndex.Length; i++ ) {
							inkIndex[i] = ushort.Parse( idxs[i].Value, System.Globalization.NumberStyles.HexNumber );
						}
					}
				} else {
					// Files without an InkIndexList get this fixed twelve-entry table.
					this.inkIndex = new ushort[] { 0x91, 0x91, 0x92, 0x92, 0x93, 0x93, 0x90, 0x90, 0x98, 0x98, 0x98, 0x98 };
				}

				int n = 0;
				// Ink elements map to slots in document order, and a missing child element keeps
				// the default set above.
				foreach( var inkElement in inkElements ) {
					var element = inkElement.Element( "InkTankStatus" );
					if( element != null ) {
						this.inkTankStatus[n] = (InkCartridgeSlotStatus)byte.Parse( element.Value, System.Globalization.NumberStyles.HexNumber );
					}
					element = inkElement.Element( "InkCapacity" );
					if( element != null ) {
						this.inkCapacity[n] = ushort.Parse( element.Value, System.Globalization.NumberStyles.HexNumber );
					}
					element = inkElement.Element( "InkRemain" );
					if( element != null ) {
						this.inkRemain[n] = ushort.Parse( element.Value, System.Globalization.NumberStyles.HexNumber );
					}
					element = inkElement.Element( "PreMailAlpreadyPosted" );
					if( element != null ) {
						this.mailAlreadyPosted[n] = bool.Parse( element.Value );
					}

					n++;
				}

				// Load returns true even when the file holds no Ink elements.
				return true;
			}
		}

		/// <summary>
		/// Calls to these dump methods are compiled in only when INKSTATUS_DEBUG is defined.
		/// </summary>
		[Conditional( "INKSTATUS_DEBUG" )]
		void Dump( string name, string s )
		{
			System.Diagnostics.Trace.WriteLine( name + s );
		}

		[Conditional( "INKSTATUS_DEBUG" )]
		void DumpArray<T>( string name, string format, T[] arr )
		{
			StringBuilder buf = new StringBuilder();
			buf.Append( name );
			if( arr != null ) {
				for( int i = 0; i < arr.Length; i++ ) {
					buf.AppendFormat( format, arr[i] );
				}
			} else {
				buf.Append( "null" );
			}
			System.Diagnostics.Trace.WriteLine( buf.ToString() );
		}

		[Conditional( "INKSTATUS_DEBUG" )]
		void DumpInkPercentage()
		{
			StringBuilder inkRemainBuf = new StringBuilder();
			inkRemainBuf.Append( "インク残量[%]：" );
			for( int i = 0; i < inkCount; i++ ) {
				// Prints each slot's remain as a percentage of its capacity with one decimal
				// place.
				inkRemainBuf.AppendFormat( "[{0}] {1:F1} ", i, (float)inkRemain[i] / inkCapacity[i] * 100 );
			}
			System.Diagnostics.Trace.WriteLine( inkRemainBuf.ToString() );
		}

	}
}
