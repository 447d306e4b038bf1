/*
 * Keeps one EventMailInfo per combined device and stores each one as EventMailInfo.xml inside that
 * device's working folder under the history folder. Assigning CombinedDeviceInfoList passes the
 * new list to Displace with a creator that makes an empty EventMailInfo. LoadAll and SaveAll then
 * walk the current keys. A device is skipped when it has no entry or an invalid working folder
 * name. Loading also skips missing files, and saving skips missing folders, so this class never
 * creates a folder.
 */
using System;
using System.IO;

using BranoZa.Components.DeviceSetting;
using BranoZa.Components.Core;

namespace BranoZa.Components.EventMail
{
	/// <summary>
	/// メール送信情報を管理するクラス
	/// </summary>
	public class EventMailInfoList : CombinedDeviceInfoDictionary<EventMailInfo>
	{
		/// <summary>
		/// This is the per-device file name joined under each working folder by MakeFilePath.
		/// </summary>
		const string FileName = "EventMailInfo.xml";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// 
		/// <param name="deviceHistoryFolderPath">デバイス履歴フォルダへのパス</param>
		public EventMailInfoList( string deviceHistoryFolderPath )
		{
			// The path is stored unchecked and serves as the parent folder for every load and
			// save.
			this.deviceHistoryFolderPath = deviceHistoryFolderPath;
		}

		string deviceHistoryFolderPath;

		CombinedDeviceInfoList combinedDeviceInfoList;

		/// <summary>
		/// デバイス設定情報管理クラス
		/// </summary>
		public CombinedDeviceInfoList CombinedDeviceInfoList
		{
			get
			{
				return combinedDeviceInfoList;
			}
			set
			{
				combinedDeviceInfoList = value;

				// The creator ignores the device it receives; every device added this way starts
				// with default state.
				Func<CombinedDeviceInfo, EventMailInfo> creator = (combDevInfo) => {
					return new EventMailInfo();
				};

				//デバイス設定情報管理クラス内デバイス差し替えが発生していたらこのリストも反映
				Displace( value, creator );
			}
		}

		/// <summary>
		/// 適用されている設定名を変更する
		/// </summary>
		/// <param name="oldName">古い設定名</param>
		/// <param name="newName">新しい設定名</param>
		public void RenameAppliedSettingName( string oldName, string newName )
		{
			// Only exact, case-sensitive matches are renamed, and several devices may share one
			// name and all change together.
			foreach( var info in Values ) {
				if( info.AppliedSettingName == oldName ) {
					info.AppliedSettingName = newName;
				}
			}
		}

		/// <summary>
		/// デバイス履歴フォルダから履歴ファイルの全読み込み
		/// </summary>
		public void LoadAll()
		{
			//デバイス履歴フォルダのパス
			var dataFolderPath = deviceHistoryFolderPath;

			//キーリストから
			foreach( var key in Keys ) {
				//読み込み処理
				Load( dataFolderPath, key );
			}
		}

		/// <summary>
		/// デバイス履歴フォルダから履歴ファイルの読み込み
		/// </summary>
		/// 
		/// <param name="combDevInfo">読み込み対象のデバイス</param>
		public void Load( string dataFolderPath, CombinedDeviceInfo combDevInfo )
		{
			//対象のデバイスを取得
			EventMailInfo info = null;
			// TryGetValue leaves info null when the device is not a key, which triggers the early
			// return below.
			this.TryGetValue( combDevInfo, out info );

			//デバイスが見つからない場合は早期終了
			if( info == null ) {
				return;
			}

			//パスを生成
			string path = MakeFilePath( dataFolderPath, combDevInfo );

			//パスが不正な場合には早期終了
			if( string.IsNullOrEmpty( path ) ) {
				// An empty path comes only from MakeFilePath when the device's working folder name
				// is invalid.
				return;
			}

			//履歴ファイルが存在するか
			if( File.Exists( path ) ) {
				//履歴ファイルから読み込みます
				info.Load( path );
			}
		}

		/// <summary>
		/// デバイス履歴フォルダに履歴ファイルを全保存
		/// </summary>
		public void SaveAll()
		{
			//デバイス履歴フォルダのパス
			var dataFolderPath = deviceHistoryFolderPath;

			//キーリストから
			foreach( var key in Keys ) {
				//保存処理
				Save( dataFolderPath, key );
			}
		}

		/// <summary>
		/// デバイス履歴フォルダに履歴ファイルを保存
		/// </summary>
		/// 
		/// <param name="combDevInfo">保存対象のデバイスまたはnull</param>
		public void Save( CombinedDeviceInfo combDevInfo )
		{
			//null対策
			if( combDevInfo == null ) {
				// Unlike the protected overload, this public entry point accepts null and simply
				// ignores it.
				return;
			}

			// This overload always uses the history folder given to the constructor.
			Save( deviceHistoryFolderPath, combDevInfo );
		}

		/// <summary>
		/// ファイルを書き出す
		/// </summary>
		/// 
		/// <param name="dataFolderPath">親のフォルダへのパス</param>
		/// <param name="combDevInfo">保存対象のデバイス</param>
		protected void Save( string dataFolderPath, CombinedDeviceInfo combDevInfo )
		{
			//対象のデバイスを取得
			EventMailInfo info = null;
			TryGetValue( combDevInfo, out info );

			//デバイスが見つからない場合は早期終了
			if( info == null ) {
				// A device that is not a key saves nothing, the same as in Load.
				return;
			}

			//パスを生成
			string path = MakeFilePath( dataFolderPath, combDevInfo );

			//パスが不正な場合には早期終了
			if( string.IsNullOrEmpty( path ) ) {
				return;
			}

			//ファイルパス内のフォルダが存在するかを詳しく判断するため
			//生成したファイルパスからディレクトリパスだけをきりだす
			var directoryPath = Path.GetDirectoryName( path );

			//フォルダが無い場合はセーブしない。
			if( Directory.Exists( directoryPath ) ) {
				//上のif文の条件が成立しているので、親フォルダは必ず存在しているので、Directory.CreateDirectory()関数は呼ばれずにSave関数を呼ぶ
				info.Save( path );
			}
		}

		/// <summary>
		/// パスを生成
		/// </summary>
		/// 
		/// <param name="dataFolderPath">親のフォルダパス</param>
		/// <param name="combDevInfo">パスを生成する対象のデバイス</param>
		/// 
		/// <returns>ファイルパス</returns>
		string MakeFilePath( string dataFolderPath, CombinedDeviceInfo combDevInfo )
		{
			//デバイス設定情報クラスで規定したフォルダ名が正しくないなら
			if( !combDevInfo.IsWorkingFolderNameValid ) {
				//ファイル生成パスを返さない
				return string.Empty;
			}

			// For example, a history folder C:\Hist with a working folder Dev1 gives the path
			// C:\Hist\Dev1\EventMailInfo.xml.
			var folderPath = Path.Combine( dataFolderPath, combDevInfo.WorkingFolderName );
			var filePath = Path.Combine( folderPath, FileName );

			return filePath;
		}


	}
}
