using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace BranoZa_Updater
{
    public partial class UpdaterMainForm
    {
        /// <summary>
        /// The update panel starts the updater as "-silent -bootFileName "&lt;Welsalio BranoZa.exe&gt;"
        /// [-language xx]"; started by hand, it has no arguments. What the arguments leave open, the
        /// install folder and the language, comes from the settings of Welsalio BranoZa, else the
        /// folder is chosen in the form and the system's language shows.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Run from the folder the update panel downloads it to, the updater has none of the
            // assemblies that read its resources beside it: they are loaded from its own copies.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string name = new System.Reflection.AssemblyName(e.Name).Name;
                // Loaded once: a second copy's types would not be the first one's.
                foreach (System.Reflection.Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (loaded.GetName().Name == name) return loaded;
                }
                using (Stream stream = typeof(UpdaterMainForm).Assembly.GetManifestResourceStream(name + ".dll"))
                {
                    if (stream == null) return null;
                    var data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    return System.Reflection.Assembly.Load(data);
                }
            };
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool silent = Array.IndexOf(args, "-silent") >= 0;
            string bootFileName = ArgumentValue(args, "-bootFileName");
            XmlDocument settings = LoadWelsalioBranoZaSettings();
            string installPath = bootFileName != null ? Path.GetDirectoryName(bootFileName) : ElementText(settings, TAG_NAME_INSTALL_PATH) ?? "";
            string language = ArgumentValue(args, "-language") ?? ElementText(settings, TAG_NAME_CULTURE_INFO) ?? Application.CurrentCulture.TwoLetterISOLanguageName;
            var resourceManager = MultiLanguageResourceManager.GetInstance(language);

            // The silent update starts as Welsalio BranoZa exits, so only a start by hand asks
            // whether it runs.
            var mutex = new Mutex(false, "Welsalio BranoZa Mutex");
            bool acquired;
            try
            {
                acquired = silent || mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                acquired = true;
            }
            if (!acquired)
            {
                MessageBox.Show(resourceManager[MultiLanguageResourceManager.StringTag.MessageBox_BranoZaIsRuning], Application.ProductName);
                return;
            }
            if (silent && !File.Exists(bootFileName))
            {
                MessageBox.Show(resourceManager[MultiLanguageResourceManager.StringTag.MessageBox_BranoZaNotInstalled], Application.ProductName);
                return;
            }

            var form = new UpdaterMainForm(installPath, language);
            if (silent)
            {
                form.UpdateWelsalioBranoZaSync();
            }
            else
            {
                Application.Run(form);
                mutex.ReleaseMutex();
            }
        }

        static string ArgumentValue(string[] args, string name)
        {
            int index = Array.IndexOf(args, name);
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        }

        /// <summary>
        /// The settings file in Welsalio BranoZa's ApplicationData folder, plain or encoded; null when
        /// there is none.
        /// </summary>
        static XmlDocument LoadWelsalioBranoZaSettings()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), WELSALIO_BRANOZA_APPLICATIONDATA_NAME);
            var rcfUtility = new RcfUtility();
            rcfUtility.Initialize();
            try
            {
                return rcfUtility.LoadRcfOrPlain(Path.Combine(folder, WELSALIO_BRANOZA_SETTING_FILE_NAME));
            }
            finally
            {
                rcfUtility.Terminate();
            }
        }

        static string ElementText(XmlDocument document, string tagName)
        {
            XmlNodeList elements = document?.GetElementsByTagName(tagName);
            return elements != null && elements.Count != 0 ? elements[0].InnerText : null;
        }
    }
}
