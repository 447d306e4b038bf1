/*
 * Loads a fixed set of mail settings once, on first use of the class, from an encoded resource
 * embedded in the assembly. DecodeData writes the resource bytes to a temporary file, decodes it
 * with Rcf.Decode and reads the result as UTF-8 XML. LoadMailSettings then builds one MailSettings
 * per /SakuraMailSettings/MailSettings element. An exception in either step escapes the static
 * initializer, so first access to the class throws TypeInitializationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using BranoZa.Components.EventMail.Properties;
using BranoZa.InkColors;
using Jaltavel.RcfCodec;

namespace BranoZa.Components.EventMail {
	/// <summary>
	/// さくらメールの設定情報
	/// </summary>
	static class SakuraMailSettings {
		/// <summary>
		/// メール設定
		/// </summary>
		public static MailSettings[] MailSettings { get { return mailSettings; } }

		/// <summary>
		/// メール設定
		/// </summary>
		private static MailSettings[] mailSettings = LoadMailSettings();

		/// <summary>
		/// RcfにてエンコードされたMailSettingsデータを読み込みます。
		/// </summary>
		/// <returns>デフォルトメール設定</returns>
		private static MailSettings[] LoadMailSettings() {
			List<MailSettings> ret = new List<MailSettings>();
			try {
				// The decoded text is parsed and then reloaded into an XmlDocument, because
				// MailSettings.Load takes an XmlNode.
				XElement settingsEl = XElement.Parse(DecodeData(), LoadOptions.None);

				#region XElementをXmlNodeに変換
				// メール設定に使うので、ノード変換して使う。
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(settingsEl.ToString());
				#endregion
				// If no elements match, the result is an empty array rather than an error.
				foreach (XmlNode mailSettingNode in doc.SelectNodes("/SakuraMailSettings/MailSettings")) {
					MailSettings settings = new MailSettings();
					settings.Load(mailSettingNode);
					ret.Add(settings);
				}
			}
			catch (OutOfMemoryException) {
				throw;
			}
			catch (Exception) {
				throw;
			}
			return ret.ToArray();
		}

		/// <summary>
		/// 符号化されたSakuraMailSettingsXmlData.enc ファイルの内容を解読します
		/// </summary>
		/// <returns></returns>
		private static string DecodeData() {
			string ret = null;
			string tempFullPath = System.IO.Path.GetTempFileName();

			try {
				// テンポラリにリソースデータを書き込んで、デコードしてから消す
				// スレッドセーフじゃないけど、テンポラリは衝突しにくいから大丈夫っす。
				byte[] encData = Resources.SakuraMailSettings;
				System.IO.File.WriteAllBytes(tempFullPath, encData);

				byte[] decData; string extData;
				// The decoder is given a file path, which is why the resource bytes were written
				// to a temporary file first.
				Rcf.Decode(tempFullPath, out decData, out extData);

				ret = System.Text.Encoding.UTF8.GetString(decData);
			}
			catch (OutOfMemoryException) {
				throw;
			}
			catch (Exception) {
				throw;
			}
			finally {
				// 成功、失敗に関わらず、テンポラリは削除を試みる
				try {
					// Cleanup runs on success and failure alike, and any error while deleting is
					// swallowed so it cannot replace the decode result or the original exception.
					if (System.IO.File.Exists(tempFullPath)) {
						System.IO.File.Delete(tempFullPath);
					}
				}
				catch (Exception) {
				}
			}
			return ret;
		}
	}
}
