/*
 * Clears the Silverlight storage that components recorded in their own settings files.
 * DeleteAllComponentStorages builds a table of settings file names and XPath locations. For each
 * of those files present in the application data folder, it loads the file as plain XML and
 * selects each location. For every Folder child with a Name attribute and non-empty text, it
 * empties the parent of the folder that the text names. Errors are traced rather than thrown: a
 * broken file skips to the next component, and a failed entry skips to the next entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace BranoZaInit
{
// ReSharper disable InconsistentNaming

	/// <summary>
	/// いわゆるShowMeNC上で動くコンポーネントが設置したSilverlight用のストレージ領域を削除します。
	/// </summary>
	public class SilverlightStorageCleaner
	{
		/// <summary>
		/// Silverlight用のストレージの削除に必要なコンポーネント情報を表します。
		/// </summary>
		public class ComponentStorageInfo : Dictionary<string, string[]> { }

		/// <summary>
		/// コンポーネントが設定用として作る.settings(XMLの予約拡張子)からSilverlight用のストレージ領域の位置を見つけ出し、
		/// ストレージ削除の準備をします。
		/// </summary>
		/// <param name="applicationDataPath">コンポーネントの設定ファイルが置かれているフォルダを表すパスを表します。<pre>XMLの位置情報を参照しながら、データ削除を行います。</pre></param>
		public SilverlightStorageCleaner(string applicationDataPath)
		{
			this.ApplicationDataPath = applicationDataPath;
		}

		/// <summary>
		/// コンポーネントが設定用として作る.settings(XMLの予約拡張子)が置かれているフォルダを表すパスを取得または設定します。
		/// </summary>
		public string ApplicationDataPath { get; set; }

		/// <summary>
		/// コンポーネントが設置しているSilverlight用のストレージ領域をすべて削除します。<pre>削除対象は、いわゆるShowMeNC上で動くコンポーネントのみです。</pre>
		/// </summary>
		/// <param name="applicationDataPath">コンポーネントの設定ファイルが置かれているフォルダを表すパスを表します。<pre>XMLの位置情報を参照しながら、データ削除を行います。</pre></param>
		public static void DeleteAllComponentStorages(string applicationDataPath)
		{
			var info = SilverlightStorageCleaner.CreateComponentStorageInfo();
			var cleaner = new SilverlightStorageCleaner(applicationDataPath);
			cleaner.DeleteComponentStorage(info);
		}

		/// <summary>
		/// 各コンポーネントから作られたSilverlightストレージ部分を削除するための情報を作成します。
		/// </summary>
		public static ComponentStorageInfo CreateComponentStorageInfo()
		{
			// Keys are file names relative to ApplicationDataPath and values are the XPaths to
			// read in each file; adding one entry here makes another component's storage get
			// cleaned.
			var info = new ComponentStorageInfo();

			// ここでは削除するコンポーネントと、設定ファイル付き分のXPathを定義します。
			info["Component.History.settings"] = new[] { "/HistoryComponent/HistoryPanelStatus/SilverlightStorageDirectory" };
			info["Component.Statistics.settings"] = new[] { "/StatisticsComponent/StatisticsPanelStatus/SilverlightStorageDirectory" };

			return info;
		}

		/// <summary>
		/// 各コンポーネントから作られたSilverlightストレージ部分を削除します。
		/// </summary>
		/// <param name="info">情報</param>
		public void DeleteComponentStorage(ComponentStorageInfo info)
		{
			foreach (var componentSettingPair in info)
			{
				DeleteComponentStorage(componentSettingPair.Key, componentSettingPair.Value);
			}
		}

		/// <summary>
		/// コンポーネントごとのSilverlightストレージ部分を削除します。
		/// </summary>
		/// <param name="settingName">コンポーネント情報を出力したファイル名を表します。</param>
		/// <param name="xpathList">Silverlightストレージの位置情報を表します。</param>
		public void DeleteComponentStorage(string settingName, IEnumerable<string> xpathList)
		{
			Trace.WriteLine("");
			Trace.WriteLine("■DeleteComponentStorage：" + settingName);

			// Anything thrown while loading or deleting, such as malformed XML, is traced and
			// swallowed, so the remaining components are still processed.
			try
			{
				var path = System.IO.Path.Combine(this.ApplicationDataPath, settingName);
				// A component whose settings file does not exist is skipped.
				if (File.Exists(path) == false)
					return;

				var doc = Load(path);

				foreach (var xpath in xpathList)
				{
					Delete(doc, xpath);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("例外発生：" + e.Message);
			}
		}

		/// <summary>
		/// ファイル名を指定してコンポーネント情報を表すXMLをロードします。
		/// </summary>
		/// <param name="filename">ファイル名を表します。</param>
		/// <returns>コンポーネント情報。</returns>
		protected XmlDocument Load(string filename)
		{
			var doc = new XmlDocument();
			doc.Load(filename);
			return doc;
		}

		/// <summary>
		/// コンポーネント情報から特定のXPathで得られるフォルダを削除します。
		/// </summary>
		/// <param name="doc">コンポーネント情報。</param>
		/// <param name="xpath">XPathを表します。</param>
		protected void Delete(XmlDocument doc, string xpath)
		{
			Trace.WriteLine("XPath: " + string.Format("{0}", xpath));

			// A location that selects nothing leaves that component untouched.
			var parent = doc.SelectSingleNode(xpath);
			if (parent == null)
				return;

			// Entries without a Name attribute or with empty text are ignored.
			foreach (XmlNode child in parent.SelectNodes("Folder"))
			{
				var attribute = child.Attributes["Name"];
				if (attribute != null)
				{
					var path = child.InnerText;

					Trace.WriteLine(" [" + string.Format("{0}", attribute.Value) + "] " + path);

					if (string.IsNullOrEmpty(path) == false)
					{
						var dirInfo = new DirectoryInfo(path);
						// The parent is emptied, not the named folder: for the text "C:\s\a\b",
						// everything inside "C:\s\a" is removed, siblings of "b" included.
						DeleteAllContents(dirInfo.Parent);
					}
				}
			}
		}

		/// <summary>
		/// ディレクトリの内容を削除します。
		/// </summary>
		/// <param name="dirInfo">ディレクトリを指し示す情報</param>
		protected void DeleteAllContents(DirectoryInfo dirInfo)
		{
			Trace.WriteLine(" " + dirInfo.FullName);
			// The directory itself stays; only its entries are deleted, and subfolders are deleted
			// recursively.
			if (dirInfo.Exists == false)
				return;

			// A failure to list the directory is swallowed without a trace line.
			try
			{
				foreach (var fileSystemInfo in dirInfo.GetFileSystemInfos())
				{
					try
					{
						Trace.WriteLine("  " + string.Format("{0}", fileSystemInfo.Name));

						var info = fileSystemInfo as DirectoryInfo;
						if (info != null)
							info.Delete(true);
						else
							fileSystemInfo.Delete();
					}
					catch (Exception e)
					{
						// A failed entry is traced, and the loop moves on to the next one.
						Trace.WriteLine("  例外発生：" + e.Message);
					}
				}
			}
			catch (Exception)
			{
				// ここでは例外を投げない
			}
		}

		/// <summary>
		/// ディレクトリを削除します。
		/// </summary>
		/// <param name="path">パスを表します。</param>
		protected void DeleteDirectory(string path)
		{
			// Null, empty or missing paths are ignored, and a failed recursive delete is only
			// traced.
			if (string.IsNullOrEmpty(path))
				return;

			if (Directory.Exists(path) == false)
				return;

			try
			{
				Directory.Delete(path, true);
			}
			catch (Exception e)
			{
				Trace.WriteLine("  例外発生：" + e.Message);
			}
		}
	}
// ReSharper restore InconsistentNaming
}
