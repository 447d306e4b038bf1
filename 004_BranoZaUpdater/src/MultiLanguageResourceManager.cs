/*
 * Supplies the updater's UI strings in English or Japanese, chosen by a two-letter ISO language
 * name. The single instance is built on the first GetInstance call, and its constructor fills one
 * tag-to-text dictionary per language key ("", "en", "ja"). The indexer looks up the stored
 * language and falls back to the "" dictionary for any other name. LinkTextPositionAndLength gives
 * the start and length of the clickable part of the update-info link text, which must match the
 * Label_UpdateInfo string for the same language.
 */
using System.Collections.Generic;


namespace BranoZa_Updater
{
    /// <summary>
    /// 多言語文字列リソースを管理するクラス
    /// シングルトンで実装
    /// </summary>
    public class MultiLanguageResourceManager
    {
        #region 定数列挙型
        /// <summary>
        /// 文字列リソースと対応したタグ（識別子）
        /// </summary>
        public enum StringTag
        {
            /// <summary>
            /// Every tag needs an entry in all three dictionaries built in the constructor, or the
            /// indexer throws KeyNotFoundException for that tag.
            /// </summary>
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
        #endregion 定数列挙型

        /// <summary>
        /// アプリケーション共通のMultiLanguageResourceManagerクラスのインスタンス
        /// </summary>
        private static MultiLanguageResourceManager instance = null;
        /// <summary>
        /// The argument is used only on the first call, and later calls return that same instance
        /// whatever name they pass. Two threads making the first call together could each build an
        /// instance.
        /// </summary>
        public static MultiLanguageResourceManager GetInstance(string twoLetterISOLanguageName)
        {
            if (null == instance)
            {
                instance = new MultiLanguageResourceManager(twoLetterISOLanguageName);
            }
            return instance;
        }

        //リファレンスURLをローカライズ
        public List<int> LinkTextPositionAndLength()
        {
            // Holds two values: index 0 is the link start and index 1 its length in characters. A
            // new list is built on every call.
            List<int> linknum = new List<int>();

            // This is an exact, case-sensitive match, so "en", "JA" and any other name get the
            // second pair. For "ja", start 5 and length 3 cover "こちら" in "更新情報はこちら。".
            if (this.twoLetterISOLanguageName == "ja")
            {
                linknum.Add(5);
                linknum.Add(3);
            }
            else
            {
                linknum.Add(21);
                linknum.Add(4);
            }
            return linknum;
        }



        /// <summary>
        /// 文字列リソースのリストクラスのインスタンス
        /// </summary>
        Dictionary<string, Dictionary<StringTag, string>> multiLanguageStringResourceList = null;
        /// <summary>
        /// 指定したタグと対応する多言語文字列リソースを返す
        /// インデクサ使用
        /// </summary>
        /// <param name="tag">取り出す文字列と対応するタグ</param>
        /// <returns>多言語対応された文字列</returns>
        public string this[StringTag tag]
        {
            get
            {
                // An unknown language name, including the empty default, falls back to the ""
                // dictionary. Example: "de" is not a key, so the English texts stored under "" are
                // returned.
                if (this.multiLanguageStringResourceList.ContainsKey(this.twoLetterISOLanguageName))
                {
                    return this.multiLanguageStringResourceList[this.twoLetterISOLanguageName][tag];
                }
                else
                {
                    return this.multiLanguageStringResourceList[""][tag];
                }
            }
        }

        /// <summary>
        /// Set once by the constructor and never changed, so every later lookup uses the first
        /// caller's language.
        /// </summary>
        private string twoLetterISOLanguageName = "";

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private MultiLanguageResourceManager(string twoLetterISOLanguageName_)
        {
            // Construction order matters only in that the dictionaries below must be complete
            // before the instance is handed out by GetInstance.
            this.twoLetterISOLanguageName = twoLetterISOLanguageName_;

            //---------------------多言語対応辞書作成---------------------
            // 指定した言語で出力されるUIに対応する多言語対応辞書を作成する
            // MultiLanguageResourceManager に定義された StringTag と text の対応
            //-----------------------------------------------------------
            this.multiLanguageStringResourceList = new Dictionary<string, Dictionary<StringTag, string>>();
            // Filled with the same texts as en and stored under the empty key, so it is the
            // fallback for every language other than "en" and "ja".
            Dictionary<StringTag, string> default_ = new Dictionary<StringTag, string>(); // 日本語以外の場合
            Dictionary<StringTag, string> ja = new Dictionary<StringTag, string>();  // 日本語の場合
            Dictionary<StringTag, string> en = new Dictionary<StringTag, string>();  // 英語の場合


            default_.Add(StringTag.Label_UpdateMessage, "This program updates Welsalio BranoZa.\nClick Cancel to exit.");
            en.Add(StringTag.Label_UpdateMessage, "This program updates Welsalio BranoZa.\nClick Cancel to exit.");
            ja.Add(StringTag.Label_UpdateMessage, "Welsalio BranoZa の更新を実行します。\n更新を行わない場合はキャンセルしてください。");

            default_.Add(StringTag.Label_UpdateInfo, "Update infomation is here.");
            en.Add(StringTag.Label_UpdateInfo, "Update infomation is here.");
            ja.Add(StringTag.Label_UpdateInfo, "更新情報はこちら。");

            // A path relative to the application folder, not display text. linkLabel_LinkClicked
            // appends it directly to the startup path, so it must keep its leading backslash.
            default_.Add(StringTag.LinkLabel_UpdateInfoLink, @"\HTML\BranoZa_en.mht");
            en.Add(StringTag.LinkLabel_UpdateInfoLink, @"\HTML\BranoZa_en.mht");
            ja.Add(StringTag.LinkLabel_UpdateInfoLink, @"\HTML\BranoZa_ja.mht");

            default_.Add(StringTag.Button_Update, "Update");
            en.Add(StringTag.Button_Update, "Update");
            ja.Add(StringTag.Button_Update, "更新");

            default_.Add(StringTag.Button_Cancel, "Cancel");
            en.Add(StringTag.Button_Cancel, "Cancel");
            ja.Add(StringTag.Button_Cancel, "キャンセル");

            default_.Add(StringTag.Label_Progressing, "Progressing...");
            en.Add(StringTag.Label_Progressing, "Progressing...");
            ja.Add(StringTag.Label_Progressing, "更新中");

            default_.Add(StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath, "Select Welsalio BranoZa install folder.");
            en.Add(StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath, "Select Welsalio BranoZa install folder.");
            ja.Add(StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath, "Welsalio BranoZa のインストールされているフォルダを選択して下さい。");

            default_.Add(StringTag.MessageBox_BranoZaIsRuning, "BranoZa application is running.\nThis application will be closed.");
            en.Add(StringTag.MessageBox_BranoZaIsRuning, "BranoZa application is running.\nThis application will be closed.");
            ja.Add(StringTag.MessageBox_BranoZaIsRuning, "他のBranoZaアプリケーションが起動しています。\nアプリケーションを終了します。");

            default_.Add(StringTag.Label_InstallPath, "Install folder :");
            en.Add(StringTag.Label_InstallPath, "Install folder :");
            ja.Add(StringTag.Label_InstallPath, "インストールフォルダ :");

            default_.Add(StringTag.MessageBox_BranoZaNotInstalled, "Welsalio BranoZa is not installed. Exit this application.");
            en.Add(StringTag.MessageBox_BranoZaNotInstalled, "Welsalio BranoZa is not installed. Exit this application.");
            ja.Add(StringTag.MessageBox_BranoZaNotInstalled, "Welsalio BranoZa がインストールされていません。アプリケーションを終了します。");

            // Dictionary.Add throws ArgumentException on a repeated key, so each language key and
            // each tag may be added only once.
            this.multiLanguageStringResourceList.Add("", default_);
            this.multiLanguageStringResourceList.Add("en", en);
            this.multiLanguageStringResourceList.Add("ja", ja);
            //---------------------多言語対応辞書作成---------------------
        }
    }
}
