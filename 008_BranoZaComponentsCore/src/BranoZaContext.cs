/*
 * Hosts a Windows Forms application context that finds plug-in components in DLLs, runs their
 * lifecycle and persists their settings. Initialize loads matching assemblies into a shared
 * Container and PreferencesStore, reads the settings file, has the subclass build the main form,
 * initializes each component with its source assembly, then applies the saved language. Assigning
 * MainForm hooks handlers that record window bounds into ApplicationStatus, and ApplicationExit
 * terminates components and writes settings back. ChangeCulture updates thread cultures, reloads
 * language resources, localizes components and raises CultureChanged. FingerPrint gathers
 * processor, network adapter and machine identifiers once per process for machine matching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BranoZa.Common;
using BranoZa.Common.ServerResources;
using System.Linq;
using BranoZa.Components.Core.Cryptography;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace BranoZa.Components.Core
{
  //サポートアプリケーション本体コンポーネント生成/コンテキスト処理共通
  public abstract class BranoZaContext : ApplicationContext
  {
    /// <summary>
    /// Neutral culture last passed to ChangeCulture; it is null until Initialize applies the first
    /// language, and the Culture setter always calls ChangeCulture while it is null.
    /// </summary>
    private CultureInfo cultureInfo;
    /// <summary>
    /// Holds window state such as main form bounds; when null, loading, saving, bounds restore and
    /// the form handlers all skip it.
    /// </summary>
    private ApplicationStatus applicationStatus;
    /// <summary>
    /// When null, it is skipped on both load and save.
    /// </summary>
    private ApplicationSettings applicationSettings;
    /// <summary>
    /// Set to 10 seconds by the constructor.
    /// </summary>
    public int ApplicationStartDelayTime_sec { get; set; }
    /// <summary>
    /// ServerResource reads through this, so it has to be assigned before that property is used.
    /// </summary>
    public InstallationAssistant InstallationAssistant { get; set; } = null;

    /// <summary>
    /// Every discovered or code-added component lives here; Initialize, Terminate, SortMenu and
    /// ChangeCulture all act on this one container.
    /// </summary>
    protected Container components = new Container();
    /// <summary>
    /// Components that also implement IPreference are added here too; its content is loaded from
    /// the Preference element of the settings file.
    /// </summary>
    private PreferencesStore preferences = new PreferencesStore();
    protected SizeType menuPanelSizeType = SizeType.Normal;

    public bool BootMinimized;
    private const string LANGUAGE_DIR_NAME = "Language";
    public const string ENV_VARIABLE_WELSALIO_DIR = "WELSALIO_ROOT_PATH";

    private const string COMPONENTS_DIR = "Components";
    private const string TAG_NAME_INSTALL_PATH = "InstallPath";
    /// <summary>
    /// Matches names such as BranoZa.Components.Network.dll: the fixed prefix, exactly one word
    /// segment, then dll. Because \w excludes dots, BranoZa.Components.A.B.dll does not match.
    /// </summary>
    private const string DLL_FILE_SYSBOL = @"^(BranoZa)\.Components\.\w+\.(dll)$";
    public const string BOOT_MINIMIZED_ARG = "-minimized";

    /// <summary>
    /// Root element and its attributes in the settings file; LoadSetting only accepts a file whose
    /// Edition equals EditionName.
    /// </summary>
    private const string XML_ROOT_NODE = "BranoZa";
    private const string XML_ROOT_VERIOSN_ATTR = "Version";
    private const string XML_ROOT_EDITION_ATTR = "Edition";

    /// <summary>
    /// Created once in the constructor and kept, so the MainForm setter detaches the same delegate
    /// instances it attached.
    /// </summary>
    private EventHandler MainFormSizeChanged = null;
    private CancelEventHandler MainFormClosing = null;
    private EventHandler MainFormClosed = null;

    #region constructor
    /// <summary>
    /// Creates the form handler delegates, hooks ApplicationExit and replaces the process-wide
    /// certificate validation callback, which then governs every HTTPS connection made through
    /// ServicePointManager in this process.
    /// </summary>
    protected BranoZaContext()
    {
      this.MainFormSizeChanged = new EventHandler(this.mainForm_SizeChanged);
      this.MainFormClosing = new CancelEventHandler(this.mainForm_Closing);
      this.MainFormClosed = new EventHandler(this.mainForm_Closed);

      // Terminate runs from this event, so components shut down and settings are written when the
      // application exits.
      Application.ApplicationExit += new EventHandler(this.Application_ApplicationExit);

      ApplicationStartDelayTime_sec = 10;

      // Validate the server certificate on https connections.
      ServicePointManager.ServerCertificateValidationCallback =
        new RemoteCertificateValidationCallback(OnRemoteCertificateValidation);
    }

    /// <summary>Remote side SSL certificate validation callback.</summary>
    private bool OnRemoteCertificateValidation(
      object sender,
      X509Certificate certificate,
      X509Chain chain,
      SslPolicyErrors sslPolicyErrors)
    {
      // A certificate is accepted only when no SslPolicyErrors flag is set; a name mismatch, chain
      // error or missing certificate rejects the connection.
      return sslPolicyErrors == SslPolicyErrors.None;
    }
    #endregion

    #region method
    /// <summary>
    /// Order matters: components are loaded before the network component is handed to
    /// ServiceModelClientUtility, settings are read before the main form is created so loaded
    /// bounds are ready when the MainForm setter applies them, and the form exists before
    /// components are initialized.
    /// </summary>
    public virtual void Initialize()
    {
      string[] componentsPath = new string[] {
        Path.Combine(System.Windows.Forms.Application.StartupPath, COMPONENTS_DIR),
        System.Windows.Forms.Application.StartupPath
      };

      // The table maps each loaded component to its source assembly, which InitializeComponents
      // passes on.
      Hashtable table = this.LoadLibrary(componentsPath);

      ServiceModelClientUtility.NetworkSettingsComponent = this.Components.Find<NetworkSettingsComponent>();

      //ディレクトリが無ければ作る
      if (!Directory.Exists(this.ApplicationDataPath))
      {
        Directory.CreateDirectory(this.ApplicationDataPath);
      }

      // Migrate to RCF format if needed
      RcfCodecFile.MigrateToRcf(SettingFileName);

      //設定読み込み
      this.LoadSetting(SettingFileName);

      //リソース読み込み
      ResourceService.InitializeService(this.LanguageDirectory);

      // If the subclass assigns its form through MainForm, this also attaches the bounds-tracking
      // handlers and restores saved bounds.
      this.CreateMainForm();

      InitializeComponents(table);

      //言語の初期設定
      IPreference preference = this.Preferences.Find(typeof(LanguageSettingsComponent));
      // A missing language preference, a setting that is not LanguageSettings, or an unsupported
      // culture all fall back to the neutral culture "en". A stored culture is passed to
      // ChangeCulture, which requires it to be neutral.
      if (preference != null)
      {
        if (preference.Setting is LanguageSettings setting)
        {
          if (ResourceService.IsSupportedCulture(setting.CultureInfo))
          {
            this.ChangeCulture(setting.CultureInfo);
          }
          else
          {
            this.ChangeCulture(new CultureInfo("en"));
          }
        }
        else
        {
          this.ChangeCulture(new CultureInfo("en"));
        }
      }
      else
      {
        this.ChangeCulture(new CultureInfo("en"));
      }

      // Touching FingerPrint first runs its static constructor, which already collects the IDs, so
      // this call makes that happen now rather than at first use.
      FingerPrint.Initialize();
    }

    /// <summary>
    ///	コンポーネントリストから必要な初期処理を行う
    /// </summary>
    protected virtual void InitializeComponents(Hashtable table)
    {
      // Only components that have a table entry whose value is an Assembly are initialized; device
      // panels also get the combined device info component found in the container.
      var device_info_base = components.Find<AbstractCombinedDeviceInfoComponent>();
      foreach (Component component in this.components)
      {
        if (table.ContainsKey(component))
        {
          if (table[component] is Assembly asm)
          {
            if (component is DevicePanelComponent)
            {
              (component as DevicePanelComponent).Initialize(asm, this,
                device_info_base);
            }
            else
            {
              component.Initialize(asm, this);
            }
          }
        }
      }
    }

    /// <summary>
    /// Settings are written only after every component's Terminate has returned.
    /// </summary>
    protected virtual void Terminate()
    {
      foreach (Component component in this.components)
      {
        component.Terminate();
      }

      this.SaveSetting(this.SettingFileName);
    }

    /// <summary>
    ///	設定読み込み
    /// </summary>
    private void LoadSetting(string filePath)
    {
      // Loads nothing when the document is null, the root element is missing, or its Edition
      // attribute is absent or differs from EditionName in a case-sensitive comparison. So a file
      // written under another edition name is ignored. Otherwise status, settings and preferences
      // are filled in that order.
      try
      {
        XmlDocument doc = new XmlDocument();
        doc = RcfCodecFile.LoadRcfOrPlain(filePath);

        if (doc == null)
        {
          return;
        }

        XmlNode rootNode = doc.SelectSingleNode(XML_ROOT_NODE);
        if (rootNode != null)
        {
          XmlAttribute editionAttribute = rootNode.Attributes[XML_ROOT_EDITION_ATTR];
          if (editionAttribute == null)
          {
            return;
          }

          if (string.Compare(editionAttribute.InnerText, this.EditionName, false) != 0)
          {
            return;
          }

          if (this.applicationStatus != null)
          {
            XmlNode node = rootNode.SelectSingleNode(this.applicationStatus.RootNodeString);
            if (node != null)
            {
              this.applicationStatus.Load(node);
            }
          }

          if (this.applicationSettings != null)
          {
            XmlNode node = rootNode.SelectSingleNode(this.applicationSettings.RootNodeString);
            if (node != null)
            {
              this.applicationSettings.Load(node);
            }
          }

          // Preferences are read from the fixed Preference element, not from a name the store
          // supplies.
          XmlNode prefNode = rootNode.SelectSingleNode("Preference");
          if (prefNode != null)
          {
            this.preferences.Load(prefNode);
          }
        }
      }
      catch (Exception ex)
      {
        // Cannot load settings
      }
    }

    /// <summary>
    ///	設定保存
    /// </summary>
    private void SaveSetting(string filePath)
    {
      // Builds a new document on each save: the root carries Version and EditionName, followed by
      // InstallPath, then the status, settings and preference nodes whose Save returned non-null.
      // The result is written through SaveAsRcf.
      try
      {
        XmlDocument doc = new XmlDocument();
        doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", ""));
        XmlNode rootNode = doc.CreateElement(XML_ROOT_NODE);
        XmlAttribute attribute = doc.CreateAttribute(XML_ROOT_VERIOSN_ATTR);
        // Version comes from the assembly that contains this class, not from the subclass's
        // Assembly property.
        attribute.InnerText = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        rootNode.Attributes.Append(attribute);
        attribute = doc.CreateAttribute(XML_ROOT_EDITION_ATTR);
        attribute.InnerText = this.EditionName;
        rootNode.Attributes.Append(attribute);

        XmlNode installPathNode = doc.CreateElement(TAG_NAME_INSTALL_PATH);
        // InstallPath is written here, but LoadSetting does not read it back.
        installPathNode.InnerText = System.Windows.Forms.Application.StartupPath;
        rootNode.AppendChild(installPathNode);

        if (this.applicationStatus != null)
        {
          XmlNode node = this.applicationStatus.Save(doc);
          if (node != null)
          {
            rootNode.AppendChild(node);
          }
        }
        if (this.applicationSettings != null)
        {
          XmlNode node = this.applicationSettings.Save(doc);
          if (node != null)
          {
            rootNode.AppendChild(node);
          }
        }
        if (this.preferences != null)
        {
          XmlNode node = this.preferences.Save(doc);
          if (node != null)
          {
            rootNode.AppendChild(node);
          }
        }
        doc.AppendChild(rootNode);

        doc.SaveAsRcf(filePath);
      }
      catch(Exception ex)
      {
        // Cannot Save settings
      }
    }

    /// <summary>
    ///	設定保存メソッド
    /// </summary>
    public virtual void SaveSetting()
    {
      this.SaveSetting(this.SettingFileName);
    }

    /// <summary>
    ///	プラグイン用DLL読み込みメソッド
    /// </summary>
    protected virtual Hashtable LoadLibrary(string[] dirPathList)
    {
      // For each existing folder, loads each matching DLL and instantiates its eligible types.
      // Each instance goes into the container, into the preference store if it implements
      // IPreference, and into the returned table keyed by component. A file whose load or type
      // listing throws, including ReflectionTypeLoadException, contributes no components at all.
      // Missing folders are ignored.
      Hashtable table = new Hashtable();
      foreach (string dllPath in dirPathList)
      {
        if (Directory.Exists(dllPath))
        {
          // Only names like "BranoZa.Components.X.dll" match, ignoring case. Both the Components
          // subfolder and the startup folder are scanned, in that order.
          IEnumerable<string> filePathList = from p in Directory.GetFiles(dllPath)
                                             where Regex.IsMatch(Path.GetFileName
                                             (p), DLL_FILE_SYSBOL,
                                             RegexOptions.IgnoreCase | RegexOptions.Compiled)
                                             select p;
          foreach (string path in filePathList)
          {
            Assembly asm = null;
            Type[] types = null;
            try
            {
              asm = Assembly.LoadFrom(path);
              types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
              types = null;
              foreach (Exception ex2 in ex.LoaderExceptions)
              {
              }
            }
            catch (Exception ex)
            {
              types = null;
            }
            if (types == null)
            {
              continue;
            }

            foreach (Type type in types)
            {
              Component component;
              if (TryCreateInstance(asm, type, this, out component))
              {
                this.components.Add(component);
                if (component is BranoZa.Components.Core.IPreference)
                {
                  this.preferences.Add(component as IPreference);
                }

                table.Add(component, asm);
              }
            }
          }
        }
      }

      // Sorting runs once, after every folder is scanned, so the final order comes from the
      // container's and store's Sort rather than from file order.
      this.SortMenu();

      return table;
    }

    /// <summary>
    /// Returns true only when an instance was created. Types marked with any other
    /// CreateInstanceType are skipped here. The type is located by its full name with case ignored.
    /// </summary>
    private static bool TryCreateInstance(Assembly asm, Type type, BranoZaContext owner,
      out Component component)
    {
      component = null;

      try
      {
        // A type is instantiated only if it is a public concrete Component subclass whose first
        // CreateInstanceAttribute has type System. This uses its parameterless constructor, and a
        // throwing constructor just skips the type.
        if (type.IsClass && type.IsPublic
          && !type.IsAbstract
          && type.IsSubclassOf(typeof(Component)))
        {
          // Passing true also finds the attribute when it is declared on a base class.
          object[] atts = type.GetCustomAttributes
            (typeof(CreateInstanceAttribute), true);
          if (atts.Length > 0)
          {
            if (atts[0] is CreateInstanceAttribute att)
            {
              if (att.Type == CreateInstanceType.System)
              {
                component = asm.CreateInstance(type.FullName, true, BindingFlags.Default, null, null, null, null)
                  as Component;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        component = null;
      }

      return component != null;
    }

    /// <summary>
    /// Registers a component built in code under this context's Assembly, so InitializeComponents
    /// treats it like a plug-in. It is not added to the preference store, even if it implements
    /// IPreference.
    /// </summary>
    protected void AddComponent(Hashtable table, Component component)
    {
      this.Components.Add(component);
      table.Add(component, this.Assembly);
    }

    /// <summary>
    /// Null is ignored. Otherwise the component is terminated first when asked, then removed from
    /// both the container and the table, so later InitializeComponents calls no longer see it.
    /// </summary>
    protected virtual void RemoveComponent(Hashtable table, Component component, bool useTerminate)
    {
      if (component == null)
      {
        return;
      }

      if (useTerminate)
      {
        component.Terminate();
      }

      this.Components.Remove(component);
      table.Remove(component);
    }

    protected virtual void SortMenu()
    {
      this.components.Sort();
      this.preferences.Sort();
    }

    protected virtual void OnCultureChanged(EventArgs e)
    {
      if (CultureChanged != null)
      {
        this.CultureChanged(this, e);
      }
    }
    #endregion

    #region property
    public event EventHandler CultureChanged;

    /// <summary>
    /// Called by Initialize after settings and language resources are loaded and before components
    /// are initialized.
    /// </summary>
    protected abstract void CreateMainForm();
    /// <summary>
    /// Stored in the Edition attribute on save and compared against that attribute on load.
    /// </summary>
    public abstract string EditionName { get; }

    /// <summary>
    ///	サポートアプリケーションエディションライセンス
    /// </summary>
    public BranoZaEdition Edition { get; protected set; }

    /// <summary>
    ///	デフォルトアセンブリ取得
    /// </summary>
    public virtual Assembly Assembly => Assembly.GetExecutingAssembly();

    /// <summary>
    ///	設定ファイルパス
    /// </summary>
    public virtual string SettingFileName
    {
      // Uses the startup folder only when it holds a file named like the executable without an
      // extension. For example, MyApp.exe checks for a file called MyApp there; otherwise the
      // settings go to ApplicationDataPath. Either way the file is MyApp.settings.
      get
      {
        string fileName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
        string path = Application.StartupPath;
        if (!File.Exists(Path.Combine(path, fileName)))
        {
          path = this.ApplicationDataPath;
        }
        return Path.Combine(path, fileName + ".settings");
      }
    }

    /// <summary>
    ///	アプリケーションデータパス取得
    /// </summary>
    public virtual string ApplicationDataPath
    {
      // The roaming application data folder combined with Application.ProductName; Initialize
      // creates it when missing.
      get
      {
        string path = string.Empty;
        while (string.IsNullOrEmpty(path))
        {
          path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            Application.ProductName);
        }

        return path;
      }
    }

    /// <summary>
    /// Machine-wide folder: the common application data folder, a fixed subfolder, then the product
    /// name.
    /// </summary>
    public virtual string CommonApplicationDataPath
    {
      get
      {
        return Path.Combine(Path.Combine(Environment.GetFolderPath
          (Environment.SpecialFolder.CommonApplicationData), "Welsalio"),
          Application.ProductName);
      }
    }

    /// <summary>
    /// Passed to ResourceService.InitializeService during Initialize.
    /// </summary>
    public virtual string LanguageDirectory => Path.Combine(Application.StartupPath,
      LANGUAGE_DIR_NAME);

    /// <summary>
    /// Component 管理オブジェクト
    /// </summary>
    public Container Components => this.components;

    /// <summary>
    /// The setter ignores null and calls ChangeCulture only when no culture is set yet or the
    /// CompareInfo LCID differs, so assigning "en" twice does nothing the second time.
    /// </summary>
    public virtual CultureInfo Culture
    {
      get
      {
        return this.cultureInfo;
      }
      set
      {
        if (this.cultureInfo == null)
        {
          if (value != null)
          {
            this.ChangeCulture(value);
          }
        }
        else
        {
          if (value != null)
          {
            if (this.cultureInfo.CompareInfo.LCID != value.CompareInfo.LCID)
            {
              this.ChangeCulture(value);
            }
          }
        }
      }
    }

    protected void ChangeCulture(CultureInfo cultureInfo)
    {
      // Only neutral cultures such as "en" or "zh-Hans" are accepted. A specific culture such as
      // "en-US" throws BranoZaException.
      if (!cultureInfo.IsNeutralCulture)
      {
        throw new BranoZaException(new ArgumentException("Curlture is not Neutral"));
      }

      // The neutral choice is mapped to a specific thread culture: zh-Hans and zh-CHS become
      // zh-CN, zh-Hant and zh-CHT become zh-TW, and any other culture goes through
      // CreateSpecificCulture, for example "de" to de-DE.
      this.cultureInfo = cultureInfo;

      CultureInfo nextCulture = null;
      if (this.cultureInfo.TwoLetterISOLanguageName == "zh")
      {
        if (this.cultureInfo.Name == "zh-CHS"
  || this.cultureInfo.Name == "zh-Hans")
        {
          nextCulture = new CultureInfo("zh-CN");
        }
        else if (this.cultureInfo.Name == "zh-CHT"
          || this.cultureInfo.Name == "zh-Hant")
        {
          nextCulture = new CultureInfo("zh-TW");
        }
        else
        {
          nextCulture = CultureInfo.CreateSpecificCulture(this.cultureInfo.Name);
        }
      }
      else
      {
        nextCulture = CultureInfo.CreateSpecificCulture(this.cultureInfo.Name);
      }

      // Only the calling thread changes; other threads keep their cultures.
      Thread.CurrentThread.CurrentCulture = nextCulture;
      Thread.CurrentThread.CurrentUICulture = nextCulture;

      // Resources are loaded by the neutral name, for example zh-Hans, not by the specific zh-CN.
      ResourceService.LoadLanguageResources(this.cultureInfo.Name);

      // Components localize before CultureChanged is raised, so subscribers see components that
      // are already updated.
      components.Localize();
      this.OnCultureChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Unlike Initialize, this has no English fallback: an unsupported stored culture goes straight
    /// to ChangeCulture, and a missing preference changes nothing.
    /// </summary>
    protected virtual void ChangePreferenceCulture()
    {
      IPreference preference = this.Preferences.Find(typeof(LanguageSettingsComponent));
      if (preference != null)
      {
        if (preference.Setting is LanguageSettings setting)
        {
          this.ChangeCulture(setting.CultureInfo);
        }
      }
    }

    public string StartupPath => Application.StartupPath;

    public PreferencesStore Preferences => this.preferences;

    /// <summary>
    /// Hides the base property, so assigning through an ApplicationContext reference bypasses this
    /// handler wiring. Handlers are detached from the old form only if it is an ApplicationForm.
    /// The new ApplicationForm gets the handlers, its saved bounds when status exists, and a
    /// reference back to this context.
    /// </summary>
    public new Form MainForm
    {
      get
      {
        return base.MainForm;
      }
      set
      {
        if (base.MainForm != null)
        {
          if (base.MainForm is ApplicationForm)
          {
            base.MainForm.SizeChanged -= this.MainFormSizeChanged;
            base.MainForm.Closing -= this.MainFormClosing;
            base.MainForm.Closed -= this.MainFormClosed;
          }
        }
        base.MainForm = value;
        if (base.MainForm != null && base.MainForm is ApplicationForm form)
        {
          form.SizeChanged += this.MainFormSizeChanged;
          form.Closing += this.MainFormClosing;
          form.Closed += this.MainFormClosed;
          if (form != null)
          {
            if (this.applicationStatus != null)
            {
              // Bounds are applied when the form first shows only if StartPosition is Manual.
              form.StartPosition = FormStartPosition.Manual;
              form.Bounds = this.applicationStatus.MainFormBounds;
            }
          }
          form.BranoZa = this;
        }
      }
    }

    public ApplicationStatus ApplicationStatus
    {
      get
      {
        return this.applicationStatus;
      }
      set
      {
        this.applicationStatus = value;
      }
    }

    public ApplicationSettings ApplicationSettings
    {
      get
      {
        return this.applicationSettings;
      }
      set
      {
        this.applicationSettings = value;
      }
    }

    public virtual BranoZa.Common.ServerResources.ServerResource
      ServerResource => this.InstallationAssistant.ServerResource;

    /// <summary>
    /// Bounds are recorded only while the form is not minimized, so the stored value keeps the last
    /// normal or maximized rectangle.
    /// </summary>
    protected virtual void mainForm_SizeChanged(object sender, EventArgs e)
    {
      if (this.applicationStatus != null && MainForm.WindowState != FormWindowState.Minimized)
      {
        this.applicationStatus.MainFormBounds = MainForm.Bounds;
      }
    }

    /// <summary>
    /// Captures bounds once more just before closing, so the value saved at exit matches the final
    /// window position.
    /// </summary>
    protected virtual void mainForm_Closing(object sender, CancelEventArgs e)
    {
      if (this.applicationStatus != null && MainForm.WindowState !=
              FormWindowState.Minimized)
      {
        this.applicationStatus.MainFormBounds = MainForm.Bounds;
      }
    }

    /// <summary>
    /// Ends the message loop run for this context once the main form has closed.
    /// </summary>
    protected virtual void mainForm_Closed(object sender, EventArgs e)
    {
      this.ExitThread();
    }

    private void Application_ApplicationExit(object sender, EventArgs e)
    {
      this.Terminate();
    }

    public SizeType MenuPanelSizeType
    {
      get
      {
        return this.menuPanelSizeType;
      }
      set
      {
        this.menuPanelSizeType = value;
      }
    }
    #endregion
  }

  public class BranoZaException : Exception
  {
    #region constructor
    public BranoZaException() : base()
    {
    }
    public BranoZaException(string message) : base(message)
    {
    }
    /// <summary>
    /// innerException must not be null, because its Message is read to build this exception's
    /// message.
    /// </summary>
    public BranoZaException(Exception innerException) : base
         (innerException.Message, innerException)
    {
    }
    #endregion
  }


  /// <summary>
  /// Machine identity made of the processor ID, an adapter MAC address and the machine name,
  /// collected once per process.
  /// </summary>
  public static class FingerPrint
  {
    public static string CpuID { get; private set; } = null;
    public static string MacAddress { get; private set; } = null;
    public static string MachineName => Environment.MachineName;
    private static bool initialized = false;

    /// <summary>
    /// Returns true when any single non-empty argument equals its stored value. For example, a
    /// matching machine name alone is enough even if the CPU ID and MAC differ. When all three
    /// arguments are null or empty, it returns false.
    /// </summary>
    public static bool IdentifyMachine(string cpuid, string macaddr, string machinename)
    {
      if (!string.IsNullOrEmpty(cpuid) && (cpuid == CpuID))
      {
        return true;
      }

      if (!string.IsNullOrEmpty(macaddr) && (macaddr == MacAddress))
      {
        return true;
      }

      if (!string.IsNullOrEmpty(machinename) && (machinename == MachineName))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Only instances whose flag property reads "True" are considered. The first such instance read
    /// without an exception decides the result and stops the loop. If its property is null, the
    /// result stays empty even when later instances have a value.
    /// </summary>
    private static string Identifier(string wmiClass, string wmiProperty, string wmiMustBeTrue)
    {
      string result = string.Empty;
      System.Management.ManagementClass mc = new
          System.Management.ManagementClass(wmiClass);
      System.Management.ManagementObjectCollection moc = mc.GetInstances();
      foreach (System.Management.ManagementObject mo in moc)
      {
        if (mo[wmiMustBeTrue] != null)
        {
          if (mo[wmiMustBeTrue].ToString() == "True")
          {
            //Only get the first one
            if (string.IsNullOrEmpty(result))
            {
              try
              {
                if (mo[wmiProperty] != null)
                {
                  result = mo[wmiProperty].ToString();
                }
                break;
              }
              catch (System.Exception ex)
              {
              }
            }
          }
        }
      }
      return result;

    }

    /// <summary>
    /// Same as the overload above, without the flag filter: the first instance read without an
    /// exception decides, so a null property there yields an empty string.
    /// </summary>
    private static string Identifier(string wmiClass, string wmiProperty)
    {
      string result = string.Empty;
      System.Management.ManagementClass mc = new
          System.Management.ManagementClass(wmiClass);
      System.Management.ManagementObjectCollection moc = mc.GetInstances();

      foreach (System.Management.ManagementObject mo in moc)
      {
        {
          //Only get the first one
          if (string.IsNullOrEmpty(result))
          {
            try
            {
              if (mo[wmiProperty] != null)
              {
                result = mo[wmiProperty].ToString();
              }
              break;
            }
            catch (System.Exception ex)
            {
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Runs before the first use of any member, so CpuID and MacAddress are already filled when
    /// read.
    /// </summary>
    static FingerPrint()
    {
      Initialize();
    }

    /// <summary>
    /// Later calls return at once because of the flag, and each ID is queried only while it is
    /// still empty.
    /// </summary>
    public static void Initialize()
    {
      if (initialized)
      {
        return;
      }

      if (string.IsNullOrEmpty(CpuID))
      {
        try
        {
          CpuID = Identifier("Win32_Processor", "UniqueId");
        }
        catch (NotImplementedException)
        {
          // WMI is missing on this host; the ID stays empty.
        }
      }

      if (string.IsNullOrEmpty(MacAddress))
      {
        try
        {
          MacAddress =
            Identifier("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled");
        }
        catch (NotImplementedException)
        {
          // WMI is missing on this host; the fallback below is used.
        }
        // If WMI gives nothing, the address of the first interface that is up is used.
        // PhysicalAddress.ToString gives uppercase hex digits with no separators, for example
        // 001A2B3C4D5E.
        if (string.IsNullOrEmpty(MacAddress))
        {
          var ni = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
            .Where(p => p.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up);
          if (ni.Count() > 0)
          {
            MacAddress = ni.ElementAt(0).GetPhysicalAddress().ToString();
          }
        }
      }

      // Set even when both lookups came back empty, so later calls never retry them.
      initialized = true;
    }
  }
}
