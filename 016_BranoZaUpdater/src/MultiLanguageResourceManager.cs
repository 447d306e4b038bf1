/*
 * Supplies the updater's user-interface strings in English or Japanese from one shared instance.
 * The private constructor fills one lookup table per language code plus a default table under the
 * empty key, and stores the language code it was given. The indexer looks up a tag in the table
 * for that code and falls back to the default table when the code has no table.
 * LinkTextPositionAndLength gives the character range of the clickable word inside the matching
 * Label_UpdateInfo text.
 */
using System;
using System.Collections.Generic;

namespace BranoZa_Updater {
    public class MultiLanguageResourceManager {
        #region シングルトン
        private static MultiLanguageResourceManager instance = null;
        /// <summary>
        /// Builds the three tables. Dictionary.Add throws on a duplicate tag, so each tag may
        /// appear only once per table.
        /// </summary>
        private MultiLanguageResourceManager(String twoLetterISOLanguageName_) {
            twoLetterISOLanguageName = twoLetterISOLanguageName_;
            multiLanguageStringResourceList = new Dictionary<string, Dictionary<StringTag, string>>();
            
            Dictionary<StringTag, string> defaultLanguageResourceList = new Dictionary<StringTag, string>();
            Dictionary<StringTag, string> jaLanguageResourceList = new Dictionary<StringTag, string>();
            Dictionary<StringTag, string> enLanguageResourceList = new Dictionary<StringTag, string>();
            // Every tag is added to all three tables. A tag missing from the table being read
            // would make the indexer throw KeyNotFoundException, so a new tag needs an entry in
            // each table.
            defaultLanguageResourceList.Add(StringTag.Label_UpdateMessage, "This program updates Welsalio BranoZa.\nClick Cancel to exit.");
            enLanguageResourceList.Add(StringTag.Label_UpdateMessage, "This program updates Welsalio BranoZa.\nClick Cancel to exit.");
            jaLanguageResourceList.Add(StringTag.Label_UpdateMessage, "Welsalio BranoZa の更新を実行します。\n更新を行わない場合はキャンセルしてください。");
            defaultLanguageResourceList.Add(StringTag.Label_UpdateInfo, "Update infomation is here.");
            enLanguageResourceList.Add(StringTag.Label_UpdateInfo, "Update infomation is here.");
            jaLanguageResourceList.Add(StringTag.Label_UpdateInfo, "更新情報はこちら。");
            // This value is a relative path with leading backslashes, not display text, and it
            // differs per language.
            defaultLanguageResourceList.Add(StringTag.LinkLabel_UpdateInfoLink, "\\HTML\\BranoZa_en.mht");
            enLanguageResourceList.Add(StringTag.LinkLabel_UpdateInfoLink, "\\HTML\\BranoZa_en.mht");
            jaLanguageResourceList.Add(StringTag.LinkLabel_UpdateInfoLink, "\\HTML\\BranoZa_ja.mht");
            defaultLanguageResourceList.Add(StringTag.Button_Update, "Update");
            enLanguageResourceList.Add(StringTag.Button_Update, "Update");
            jaLanguageResourceList.Add(StringTag.Button_Update, "更新");
            defaultLanguageResourceList.Add(StringTag.Button_Cancel, "Cancel");
            enLanguageResourceList.Add(StringTag.Button_Cancel, "Cancel");
            jaLanguageResourceList.Add(StringTag.Button_Cancel, "キャンセル");
            defaultLanguageResourceList.Add(StringTag.Label_Progressing, "Progressing...");
            enLanguageResourceList.Add(StringTag.Label_Progressing, "Progressing...");
            jaLanguageResourceList.Add(StringTag.Label_Progressing, "更新中");
            defaultLanguageResourceList.Add(StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath, "Select Welsalio BranoZa install folder.");
            enLanguageResourceList.Add(StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath, "Select Welsalio BranoZa install folder.");
            jaLanguageResourceList.Add(StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath, "Welsalio BranoZa のインストールされているフォルダを選択して下さい。");
            defaultLanguageResourceList.Add(StringTag.MessageBox_BranoZaIsRuning, "BranoZa application is running.\nThis application will be closed.");
            enLanguageResourceList.Add(StringTag.MessageBox_BranoZaIsRuning, "BranoZa application is running.\nThis application will be closed.");
            jaLanguageResourceList.Add(StringTag.MessageBox_BranoZaIsRuning, "他のBranoZaアプリケーションが起動しています。\nアプリケーションを終了します。");
            defaultLanguageResourceList.Add(StringTag.Label_InstallPath, "Install folder :");
            enLanguageResourceList.Add(StringTag.Label_InstallPath, "Install folder :");
            jaLanguageResourceList.Add(StringTag.Label_InstallPath, "インストールフォルダ :");
            defaultLanguageResourceList.Add(StringTag.MessageBox_BranoZaNotInstalled, "Welsalio BranoZa is not installed. Exit this application.");
            enLanguageResourceList.Add(StringTag.MessageBox_BranoZaNotInstalled, "Welsalio BranoZa is not installed. Exit this application.");
            jaLanguageResourceList.Add(StringTag.MessageBox_BranoZaNotInstalled, "Welsalio BranoZa がインストールされていません。アプリケーションを終了します。");

            // The empty key holds the default table that the indexer reads when the stored
            // language code has no table of its own, for example "fr".
            multiLanguageStringResourceList.Add("", defaultLanguageResourceList);
            multiLanguageStringResourceList.Add("en", enLanguageResourceList);
            multiLanguageStringResourceList.Add("ja", jaLanguageResourceList);
        }

        /// <summary>
        /// Only the first call's argument is used. Later calls return the existing instance and
        /// ignore their argument, so the language is fixed for the process.
        /// </summary>
        public static MultiLanguageResourceManager GetInstance(String twoLetterISOLanguageName) {
            if (instance == null) {
                instance = new MultiLanguageResourceManager(twoLetterISOLanguageName);
            }
            return instance;
        }
        #endregion

        private String twoLetterISOLanguageName = "";
        private Dictionary<String, Dictionary<StringTag, String>> multiLanguageStringResourceList;

        /// <summary>
        /// Returns a two-item list, start index then length. For "ja" the range (5, 3) covers "こちら"
        /// in "更新情報はこちら。". For any other code it is (21, 4), which covers "here" in "Update
        /// infomation is here.". That matches the default table, so unknown codes also get the
        /// right range.
        /// </summary>
        public List<int> LinkTextPositionAndLength() {
            List<int> linkTextPositionAndLength = new List<int>();
            if (twoLetterISOLanguageName == "ja") {
                linkTextPositionAndLength.Add(5);
                linkTextPositionAndLength.Add(3);
            } else {
                linkTextPositionAndLength.Add(21);
                linkTextPositionAndLength.Add(4);
            }
            return linkTextPositionAndLength;
        }

        public String this[StringTag tag] {
            get {
                // The stored code comes from the first GetInstance call. If it has no table, the
                // default table's English text is returned.
                if (multiLanguageStringResourceList.ContainsKey(twoLetterISOLanguageName)) {
                    return multiLanguageStringResourceList[twoLetterISOLanguageName][tag];
                } else {
                    return multiLanguageStringResourceList[""][tag];
                }
            }
        }

        /// <summary>
        /// Keys shared by all language tables. Each member needs an entry in every table built by
        /// the constructor.
        /// </summary>
        public enum StringTag {
            Label_UpdateMessage,
            Label_UpdateInfo,
            LinkLabel_UpdateInfoLink,
            Button_Update,
            Button_Cancel,
            Label_Progressing,
            FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath,
            MessageBox_BranoZaIsRuning,
            Label_InstallPath,
            MessageBox_BranoZaNotInstalled,
        }
    }
}
