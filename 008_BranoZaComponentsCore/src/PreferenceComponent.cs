/*
 * Adds an Edit-category menu entry that opens the preference dialog, and applies accepted changes
 * across the application. Each dialog call builds a new PreferenceForm from an array snapshot of
 * the owner's preferences. On OK it saves settings, reapplies the network proxy and switches the
 * culture from the language setting. ShowDialog then raises PreferenceSettingChanged and calls the
 * main form's refresh delegate captured in Initialize, while ShowDialogWithoutNotify skips both
 * steps.
 */
using System;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// 環境設定表示機構を表します。
    /// </summary>
    public class PreferenceComponent : DialogComponent
    {
        #region Static Fields

        const int DEFAULT_ORDER = 2100;

        #endregion

        #region Fields

        /// <summary>
        /// Holds a form only while a dialog call is running. Both dialog methods reset it to null
        /// afterwards, so at other times Dialog returns null.
        /// </summary>
        PreferenceForm form;
        ToolStripItem[] menus;

        /// <summary>
        /// Stays null when the owner's main form is not an ApplicationForm; ShowDialog then skips
        /// the refresh call.
        /// </summary>
        UpdateLatestInformationHandler updateLatestInformationHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// <see cref="PreferenceComponent"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public PreferenceComponent()
        {
            // プロパティの初期化。
            order = DEFAULT_ORDER;
            // The menu item is built once here and returned by MenuItems on every get. A click
            // opens the dialog with no start page.
            PreferenceMenuItem preferenceMenuItem = new PreferenceMenuItem();
            preferenceMenuItem.Click += menu_Click;
            menus = new ToolStripItem[] { preferenceMenuItem };
        }

        #endregion

        #region Events

        /// <summary>
        /// 環境設定が変更された際に発生します。
        /// </summary>
        public event EventHandler PreferenceSettingChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the reference read from the owner's application settings during Initialize, and is
        /// null before that.
        /// </summary>
        public MessageNotificationSetting MessageNotificationSetting { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// このプログラムの要素を初期化します。
        /// </summary>
        /// <param name="assembly">プログラムが含まれているアセンブリ。</param>
        /// <param name="owner">このプログラムの所有者。</param>
        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            var baseForm = owner.MainForm as ApplicationForm;
            if (baseForm != null)
            {
                // Binding the method group stores a delegate bound to that form instance, so
                // ShowDialog can refresh it later without looking the form up again.
                updateLatestInformationHandler = baseForm.UpdateLatestInformation;
            }
            MessageNotificationSetting = owner.ApplicationSettings.MessageNotificationSetting;
        }

        /// <summary>
        /// メニューのクリックイベント。
        /// </summary>
        /// <param name="sender">イベント送信元のオブジェクト。</param>
        /// <param name="e">イベント情報。</param>
        private void menu_Click(object sender, EventArgs e)
        { ShowDialog(); }

        /// <summary>
        /// 対話ボックスを表示し、処理を実行します。
        /// </summary>
        /// <returns>対話ボックスの処理結果。</returns>
        public override DialogResult ShowDialog()
        { return ShowDialog(null); }

        /// <summary>
        /// 対話ボックスを表示し、処理を実行します。
        /// </summary>
        /// <param name="startPage">選択した状態にする設定項目の型。</param>
        /// <returns>対話ボックスの処理結果。</returns>
        public DialogResult ShowDialog(Type startPage)
        {
            form = new PreferenceForm();

            // オブジェクト初期化。
            form.Preference = owner.Preferences.ToArray();
            // The preferences are assigned before Localize and StartPage, so both act on the
            // snapshot. startPage is null when the call comes through the parameterless
            // ShowDialog.
            form.Localize();
            form.StartPage = startPage;

            // フォームを表示して結果を返す。
            DialogResult dialogResult = form.ShowDialog();
            // Only OK triggers saving and reapplying. Any other result, such as Cancel, returns
            // with nothing saved by this method.
            if (dialogResult == DialogResult.OK)
            {
                owner.SaveSetting();

                // ネットワークに関するものは適用しなおす。
                NetworkSettingsComponent networkSettingsProgram = owner.Components.Find<NetworkSettingsComponent>();
                if (networkSettingsProgram != null)
                { networkSettingsProgram.ApplyDefaultWebProxy(); }

                // 言語格納時の間は多言語化基盤の関係上ここで変えとかないといけない。
                // 反映はしてあり次第。
                var langSetting = owner.Preferences.Find(typeof(LanguageSettings));
                if (langSetting != null)
                {
                    var langSet = langSetting.Setting as LanguageSettings;
                    if (langSet != null)
                    {
                        // The culture comes from the entry found through its setting type. If no
                        // entry is found, or its Setting is not a LanguageSettings, the current
                        // culture stays.
                        owner.Culture = langSet.CultureInfo;
                    }
                }

                // イベントを発生させる。
                if (PreferenceSettingChanged != null)
                { PreferenceSettingChanged(this, EventArgs.Empty); }

                // Listeners of PreferenceSettingChanged run before the main form refresh.
                if (updateLatestInformationHandler != null)
                {
                    updateLatestInformationHandler();
                }
            }

            // 後始末。
            form = null;

            return dialogResult;
        }

        /// <summary>
        /// 対話ボックスを表示し、変更の通知を行わずに処理を実行します。
        /// </summary>
        /// <param name="parent">対話ボックスの親ウィンドウ。</param>
        /// <returns>対話ボックスの処理結果。</returns>
        public DialogResult ShowDialogWithoutNotify(IWin32Window parent)
        {
            form = new PreferenceForm();

            // オブジェクト初期化。
            form.Preference = owner.Preferences.ToArray();
            form.Localize();
            form.StartPage = null;

            // フォームを表示して結果を返す。
            DialogResult dialogResult = form.ShowDialog(parent);
            if (dialogResult == DialogResult.OK)
            {
                owner.SaveSetting();

                // ネットワークに関するものは適用しなおす。
                NetworkSettingsComponent networkSettingsProgram = owner.Components.Find<NetworkSettingsComponent>();
                if (networkSettingsProgram != null)
                { networkSettingsProgram.ApplyDefaultWebProxy(); }

                // 言語格納時の間は多言語化基盤の関係上ここで変えとかないといけない。
                // 反映はしてあり次第。
                var langSetting = owner.Preferences.Find(typeof(LanguageSettings));
                if (langSetting != null)
                {
                    var langSet = langSetting.Setting as LanguageSettings;
                    if (langSet != null)
                    {
                        owner.Culture = langSet.CultureInfo;
                    }
                }
            }

            // 後始末。
            form = null;

            return dialogResult;
        }

        #endregion

        #region DialogComponent メンバー

        /// <summary>
        /// 対話ボックスを表す <see cref="Dialog"/> オブジェクトを取得します。
        /// </summary>
        public override Dialog Dialog => form;

        /// <summary>
        /// メニュー項目として使用される <see cref="ToolStripItem"/> の配列を取得します。
        /// </summary>
        public override ToolStripItem[] MenuItems => menus;

        /// <summary>
        /// メニューのカテゴリを取得します。
        /// </summary>
        public override MenuCategory MenuCategory => MenuCategory.Edit;

        #endregion
    }
}
