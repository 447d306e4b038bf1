/*
 * Edits language and general preferences for a PreferencePanel host. Assigning Setting fills the
 * language combo box from ResourceService.SupportedCultures and preselects a culture. OnLoad reads
 * the current state of the startup shortcut and the message-suppression state. SyncSetting writes
 * the panel back into that state: the chosen culture goes to the LanguageSettings, a
 * Startup-folder shortcut is created or deleted, and suppressed messages are reset.
 * MessageNotificationSetting has to be assigned before the panel loads, because OnLoad and
 * SyncSetting read it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BranoZa.Components.Core {
	public class LanguageSettingsPanel : PreferencePanel {
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label langLabel;
		private System.Windows.Forms.ComboBox langComboBox;
		private System.Windows.Forms.Button languageSettingButton;
		protected System.Windows.Forms.CheckBox addToStartUpCheckBox;
		private System.Windows.Forms.CheckBox suppressAppMessageCheckBox;

		public List<CultureInfo> SupportCultureInfos {
			get;
			set;
		}

		/// <summary>
		/// Assigning a value also rebuilds the language list. Values that are not LanguageSettings
		/// leave the combo box unchanged.
		/// </summary>
		public override Setting Setting {
			set {
				base.Setting = value;
				UpdateLanguageSetting(value);
			}
			get {
				return base.Setting;
			}
		}

		public MessageNotificationSetting MessageNotificationSetting {
			get;
			set;
		}

		public LanguageSettingsPanel() {
			SupportCultureInfos = new List<CultureInfo>();
			SupportCultureInfos.Add(CultureInfo.CurrentCulture);
			InitializeComponent();
			// The suppress-message box starts hidden. OnLoad still sets its state, and SyncSetting
			// still reads it.
			suppressAppMessageCheckBox.Visible = false;
		}

		public override void Localize() {
			Name = ResourceService.GetString("PreferenceForm_GeneralTab");
			langLabel.Text = ResourceService.GetString("PreferenceForm_Language");
			languageSettingButton.Text = ResourceService.GetString("PreferenceForm_LanguageSetting");
			addToStartUpCheckBox.Text = ResourceService.GetString("PreferenceForm_AddToStartup");
			suppressAppMessageCheckBox.Text = ResourceService.GetString("PreferenceForm_SuppressMessage");
			base.Localize();
		}

		public override void SyncSetting() {
			base.SyncSetting();
			LanguageSettings setting = this.setting as LanguageSettings;
			// If nothing is selected, the culture becomes null. The added-culture list is always
			// emptied.
			setting.CultureInfo = (langComboBox.SelectedItem as DisplayCultureInfo)?.Item;
			setting.AddedCultureInfos.Clear();
			string shortcutPath = GetStartupShortcutPath();
			// Checked means the shortcut is written again with "-minimized" each time. Unchecked
			// means any existing shortcut is removed, and a failed delete is ignored.
			if (addToStartUpCheckBox.Checked) {
				IWshRuntimeLibrary.IWshShortcut shortcut = null;
				IWshRuntimeLibrary.IWshShell wShell = null;
				try {
					wShell = new IWshRuntimeLibrary.WshShellClass();
					shortcut = (IWshRuntimeLibrary.IWshShortcut)wShell.CreateShortcut(shortcutPath);
					shortcut.TargetPath = Application.ExecutablePath;
					shortcut.Arguments = "-minimized";
					shortcut.Save();
				} finally {
					if (shortcut != null)
						Marshal.ReleaseComObject(shortcut);
					if (wShell != null)
						Marshal.ReleaseComObject(wShell);
				}
			} else {
				if (File.Exists(shortcutPath)) {
					try {
						File.Delete(shortcutPath);
					} catch (Exception) { }
				}
			}
			SyncSetting_SuppressMessage();
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// The checkbox reflects whether the shortcut currently exists, not any stored setting.
			addToStartUpCheckBox.Checked = File.Exists(GetStartupShortcutPath());
			InitializeSuppressMessageCheckBox();
		}

		/// <summary>
		/// Example: an executable named Foo.exe gives "Foo.lnk" in the user's Startup folder.
		/// </summary>
		private static string GetStartupShortcutPath() {
			var startupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
			var shortcutName = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".lnk";
			return Path.Combine(startupFolder, shortcutName);
		}

		/// <summary>
		/// Starts checked only when some message is marked DoNotNotify. Otherwise the box is
		/// unchecked and disabled, so SyncSetting has nothing to reset.
		/// </summary>
		private void InitializeSuppressMessageCheckBox() {
			suppressAppMessageCheckBox.Checked = false;
			if (MessageNotificationSetting.ContainsValue(MessageNotification.DoNotNotify)) {
				suppressAppMessageCheckBox.Checked = true;
				return;
			}
			suppressAppMessageCheckBox.Checked = false;
			suppressAppMessageCheckBox.Enabled = false;
		}

		private void SyncSetting_SuppressMessage() {
			// Unchecking the box sets every DoNotNotify entry to NotifyAgain, so suppressed
			// messages show again.
			if (!suppressAppMessageCheckBox.Checked) {
				foreach (string key in MessageNotificationSetting.Keys) {
					if (MessageNotificationSetting[key] == MessageNotification.DoNotNotify)
						MessageNotificationSetting[key] = MessageNotification.NotifyAgain;
				}
			}
		}

		private void UpdateLanguageSetting(Setting value) {
			var langSetting = value as LanguageSettings;
			if (langSetting == null)
				return;
			langComboBox.Items.Clear();
			var cultureInfo = langSetting.CultureInfo;

			// A null or empty supported list leaves the combo box cleared with no selection.
			if ((ResourceService.SupportedCultures?.Length ?? 0) != 0) {
				var currentLangIndex = -1;
				var enIndex = -1;

				foreach (var item in ResourceService.SupportedCultures) {
					var i = langComboBox.Items.Add(new DisplayCultureInfo(item));
					// Matching is by LCID, and the first match wins. Example: supported [ja-JP,
					// en-US] with current fr-FR finds no LCID match, so index 1 (English) is
					// selected.
					if (currentLangIndex == -1 && item.CompareInfo.LCID == cultureInfo.CompareInfo.LCID) {
						currentLangIndex = i;
					}
					if (enIndex == -1 && item.TwoLetterISOLanguageName == "en") {
						enIndex = i;
					}
				}
				if (currentLangIndex != -1) {
					langComboBox.SelectedIndex = currentLangIndex;
				} else if (enIndex != -1) {
					langComboBox.SelectedIndex = enIndex;
				} else if (langComboBox.Items.Count > 0) {
					langComboBox.SelectedIndex = 0;
				}
			}
		}

		class DisplayCultureInfo {
			public CultureInfo Item {
				get;
			}

			public DisplayCultureInfo(CultureInfo ci) {
				Item = ci;
			}

			/// <summary>
			/// English and Japanese show localized resource names. Any other culture shows its
			/// culture name, such as "fr-FR".
			/// </summary>
			public override string ToString() {
				switch (Item.TwoLetterISOLanguageName) {
					case "en":
						return ResourceService.GetString("Language_English");
					case "ja":
						return ResourceService.GetString("Language_Japanese");
					default:
						return Item.ToString();
				}
			}
		}

		#region Dispose
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region ???????????????? Windows Form ????????
		private void InitializeComponent() {
			this.langLabel = new System.Windows.Forms.Label();
			this.langComboBox = new System.Windows.Forms.ComboBox();
			this.languageSettingButton = new System.Windows.Forms.Button();
			this.addToStartUpCheckBox = new System.Windows.Forms.CheckBox();
			this.suppressAppMessageCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// langLabel
			// 
			this.langLabel.AutoSize = true;
			this.langLabel.Location = new System.Drawing.Point(9, 9);
			this.langLabel.Name = "langLabel";
			this.langLabel.Size = new System.Drawing.Size(52, 12);
			this.langLabel.TabIndex = 0;
			this.langLabel.Text = "language:";
			// 
			// langComboBox
			// 
			this.langComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.langComboBox.FormattingEnabled = true;
			this.langComboBox.Location = new System.Drawing.Point(88, 6);
			this.langComboBox.Name = "langComboBox";
			this.langComboBox.Size = new System.Drawing.Size(203, 20);
			this.langComboBox.TabIndex = 1;
			// 
			// languageSettingButton
			// 
			this.languageSettingButton.Location = new System.Drawing.Point(11, 172);
			this.languageSettingButton.Name = "languageSettingButton";
			this.languageSettingButton.Size = new System.Drawing.Size(127, 23);
			this.languageSettingButton.TabIndex = 8;
			this.languageSettingButton.Text = "language setting";
			this.languageSettingButton.UseVisualStyleBackColor = true;
			this.languageSettingButton.Visible = false;
			// 
			// addToStartUpCheckBox
			// 
			this.addToStartUpCheckBox.AutoSize = true;
			this.addToStartUpCheckBox.Location = new System.Drawing.Point(11, 37);
			this.addToStartUpCheckBox.Name = "addToStartUpCheckBox";
			this.addToStartUpCheckBox.Size = new System.Drawing.Size(100, 16);
			this.addToStartUpCheckBox.TabIndex = 9;
			this.addToStartUpCheckBox.Text = "Add to startup.";
			this.addToStartUpCheckBox.UseVisualStyleBackColor = true;
			// 
			// suppressAppMessageCheckBox
			// 
			this.suppressAppMessageCheckBox.AutoSize = true;
			this.suppressAppMessageCheckBox.Location = new System.Drawing.Point(11, 62);
			this.suppressAppMessageCheckBox.Name = "suppressAppMessageCheckBox";
			this.suppressAppMessageCheckBox.Size = new System.Drawing.Size(212, 16);
			this.suppressAppMessageCheckBox.TabIndex = 10;
			this.suppressAppMessageCheckBox.Text = "アプリケーションメッセージを再表示しない";
			this.suppressAppMessageCheckBox.UseVisualStyleBackColor = true;
			// 
			// LanguageSettingsPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.suppressAppMessageCheckBox);
			this.Controls.Add(this.addToStartUpCheckBox);
			this.Controls.Add(this.languageSettingButton);
			this.Controls.Add(this.langComboBox);
			this.Controls.Add(this.langLabel);
			this.Name = "LanguageSettingsPanel";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
