/*
 * Resets the application's per-user data under the roaming AppData folder named by the subclass.
 * SetupCulture reads the UI language from the settings file and must run before any
 * ResourceManager.GetString call. Run asks the user to confirm, then StartInitialize clears
 * component Silverlight storage first and empties the work folder second. The settings file is not
 * deleted with the other files; it is rewritten without its ApplicationStatus and Preference
 * sections. Any exception ends the remaining steps and is shown in a failure dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using BranoZa.Components.Core.Cryptography;

namespace BranoZaInit
{
	public abstract class Initializer
	{
		public abstract string ApplicationFolderName { get; }

		/// <summary>
		/// Roaming AppData plus the folder name, e.g. "%APPDATA%\Welsalio BranoZa".
		/// </summary>
		public string ApplicationDataPath
		{
			get { return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), ApplicationFolderName); }
		}

		public string ApplicationSettingFileName
		{
			get { return ApplicationFolderName + ".settings"; }
		}

		public string ApplicationSettingFilePath
		{
			get { return System.IO.Path.Combine(ApplicationDataPath, ApplicationSettingFileName); }
		}

		public virtual void SetupCulture()
		{
			var doc = LoadApplicationSettingFile();

			// The UI culture is left unchanged when the settings file loads as null, has no
			// CultureInfo element, or names no known language; only the first CultureInfo element
			// counts.
			if (doc != null)
			{
				var elements = doc.GetElementsByTagName("CultureInfo");

				if (elements.Count != 0)
				{
					var lang = elements[0].InnerText;

					foreach (var culture in System.Globalization.CultureInfo.GetCultures(
						System.Globalization.CultureTypes.AllCultures))
					{
						// The element text is compared with each culture's two-letter code, such
						// as "ja", and the first culture in GetCultures order that matches becomes
						// the UI culture.
						if (culture.TwoLetterISOLanguageName == lang)
						{
							System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
							break;
						}
					}
				}
			}

			// This is set in every case, because GetString(key) reads the culture's language code
			// from this property and would fail on null.
			ResourceManager.CurrentCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
		}

		public virtual void Run()
		{
			var appName = System.Windows.Forms.Application.ProductName;

			var answer = System.Windows.Forms.MessageBox.Show(ResourceManager.GetString("Message_AskingInitializeApplication"),
				appName, System.Windows.Forms.MessageBoxButtons.YesNo);
			// Any answer other than Yes shows the cancel message and changes nothing.
			if (answer != System.Windows.Forms.DialogResult.Yes)
			{
				System.Windows.Forms.MessageBox.Show(ResourceManager.GetString("Message_IntializeCanceled"), appName);
				return;
			}

			// An exception from any step stops the steps after it, and its message goes to the
			// failure form instead of the success message.
			try
			{
				StartInitialize();
			}
			catch (System.Exception err)
			{
				ShowFailedMessage(err.Message);
				return;
			}

			System.Windows.Forms.MessageBox.Show(ResourceManager.GetString("Message_InitializeSucceeded"), appName);
		}

		protected virtual void ShowFailedMessage(string errorMessage)
		{
			var form = new InitFailForm(errorMessage);
			form.ShowDialog();
		}

		protected virtual void StartInitialize()
		{
			// This runs before the folder is emptied, because the cleaner reads the component
			// settings files in ApplicationDataPath to find the storage folders.
			InitializeSilverlightStorage();

			InitializeWorkFolder();
		}

		protected virtual void InitializeSilverlightStorage() 
		{
			SilverlightStorageCleaner.DeleteAllComponentStorages(this.ApplicationDataPath);
		}

		protected virtual void InitializeWorkFolder()
		{
			if (System.IO.Directory.Exists(ApplicationDataPath) == false)
				return;

			// Both listings are taken in full before anything is deleted. Only top-level files go
			// through DeleteFile; each subfolder is removed with all its contents.
			var files = new List<string>(System.IO.Directory.GetFiles(ApplicationDataPath));
			var directories = new List<string>(System.IO.Directory.GetDirectories(ApplicationDataPath));

			foreach (var file in files)
			{
				DeleteFile(file);
			}

			foreach (var directory in directories)
			{
				DeleteDirectory(directory);
			}
		}

		/// <summary>
		/// Rewrites the settings file. The BranoZa root keeps its Version and Edition attributes
		/// (dropped when empty) and every child except ApplicationStatus and Preference.
		/// </summary>
		protected virtual void RemoveDataWelsalioBranoZaSettings(string path)
		{
			var doc = LoadApplicationSettingFile();

			// Matches only a root element named BranoZa. Any other root leaves the file
			// untouched.
			var welsalioBranoZa = doc.SelectSingleNode("BranoZa");
			if (welsalioBranoZa == null)
				return;

			var version = string.Empty;
			var versionAttribute = welsalioBranoZa.Attributes["Version"];
			if (versionAttribute != null)
				version = versionAttribute.InnerText;

			var edition = string.Empty;
			var editionAttribute = welsalioBranoZa.Attributes["Edition"];
			if (editionAttribute != null)
				edition = editionAttribute.InnerText;

			// Kept nodes are collected before the file is deleted and the document is replaced.
			// Text or comment children also pass the filter. For example, <BranoZa Version="3"
			// Edition=""><ApplicationStatus/><History/></BranoZa> becomes <BranoZa
			// Version="3"><History/></BranoZa>, and any other root attributes are dropped.
			var list = new List<XmlNode>();

			foreach (XmlNode node in welsalioBranoZa.ChildNodes)
			{
				if (node.Name == "ApplicationStatus" || node.Name == "Preference")
					continue;

				list.Add(node);
			}

			File.Delete(path);

			doc = new XmlDocument();
			var dec = doc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
			doc.AppendChild(dec);

			welsalioBranoZa = doc.CreateElement("BranoZa");
			doc.AppendChild(welsalioBranoZa);

			if (string.IsNullOrEmpty(version) == false)
			{
				versionAttribute = doc.CreateAttribute("Version");
				versionAttribute.InnerText = version;
				welsalioBranoZa.Attributes.Append(versionAttribute);
			}

			if (string.IsNullOrEmpty(edition) == false)
			{
				editionAttribute = doc.CreateAttribute("Edition");
				editionAttribute.InnerText = edition;
				welsalioBranoZa.Attributes.Append(editionAttribute);
			}

			foreach (var node in list)
			{
				// ImportNode makes a deep copy owned by the new document, because nodes of the old
				// document cannot be appended to it directly.
				var child = doc.ImportNode(node, true);
				welsalioBranoZa.AppendChild(child);
			}

			this.SaveApplicationSettingFile(doc);
		}

		protected virtual XmlDocument LoadApplicationSettingFile()
		{
			return RcfCodecFile.LoadRcfOrPlain(ApplicationSettingFilePath);
		}

		protected virtual void SaveApplicationSettingFile(XmlDocument doc)
		{
			RcfCodecFile.Save(ApplicationSettingFilePath, doc);
		}

		protected virtual void DeleteFile(string file)
		{
			try
			{
				// Only the file named like the settings file after RcfCodecFile.AddExtensionSuffix
				// is rewritten; every other file is deleted.
				var filename = RcfCodecFile.AddExtensionSuffix(this.ApplicationSettingFileName);
				if (Path.GetFileName(file) == filename)
				{
					RemoveDataWelsalioBranoZaSettings(file);
				}
				else
				{
					File.Delete(file);
				}
			}
			catch (Exception exception)
			{
				Trace.WriteLine("DeleteFile: " + file);
				Trace.WriteLine(exception.Message);
				// The failure is traced and rethrown, so Run reports it and the remaining
				// deletions stop. DeleteDirectory follows the same rule.
				throw;
			}
		}

		protected virtual void DeleteDirectory(string directory)
		{
			if (Directory.Exists(directory) == false)
				return;

			try
			{
				Directory.Delete(directory, true);
			}
			catch (Exception exception)
			{
				Trace.WriteLine("DeleteDirectory: " + directory);
				Trace.WriteLine(exception.Message);
				throw;
			}
		}
	}
}
