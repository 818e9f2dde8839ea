/*
 * Holds a trainer project's settings, which are written to one XML project file, and its forms,
 * which are kept in sub-folders beside that file. New creates a project, and OpenAsync reads the
 * XML, opens tag bindings and then, if allowed, loads each form from its folder. Save and
 * SaveAsync both stamp the running app version into Extension before writing the XML and then each
 * form. GetViewModel must run before ViewModel is read. Extension verification hashes chosen
 * settings and compares the result with the stored ids, using the byte and hex helpers in
 * HelperExtensions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DataAccess.CommonBinding;
using DataAccess.MongoDb.Connection;
using DataAccess.OpcConnection;
using DataAccess.OpcUA.OpcUAConnection;
using DataAccess.ViewService;
using Shared.CustomProgress.ViewModel;
using Shared.Format;
using Shared.FontOptions;
using Shared.Other;
using Trainer.Helpers;
using Trainer.Model.Form;
using Trainer.Model.Project.Interface;
using Trainer.Model.Project.ViewModel;
using Trainer.MQ.Connection;

namespace Trainer.Model.Project
{
    /// <summary>
    /// Project root object. Fields marked XmlIgnore exist only at runtime, and everything else is
    /// stored in the project file.
    /// </summary>
    [Serializable]
    public class ModelProject
    {
        /// <summary>
        /// Set only by GetViewModel. The ViewModel getter throws while this is still null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private IProjectViewModel _viewModel;

        #region ImmutableData

        /// <summary>
        /// Read once per process from the assembly that contains this code. Save stamps it into
        /// Extension.Version, and ProjectExtension compares it against a loaded project's version.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private static readonly string _appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        #endregion
        #region Properties
        public string Name { get; set; }
        public bool UsingFullPaths { get; set; }
        public float Pulse { get; set; }
        public byte MaxShowedFaceplates { get; set; }
        public byte MaxPinnedFaceplates { get; set; }
        public bool IsEnabledTrend { get; set; }
        public bool IsEnabledFlushTrendOnQuit { get; set; }
        public uint TrendDuration { get; set; }
        public uint AlarmsDepthStorage { get; set; }
        public List<FuncKey> FuncKeys { get; set; }
        public bool IsEnabledOfLoadingLogics { get; set; }
        public bool ShowOnlyUnacknowledgedAlarms { get; set; }

        public bool IsLockedItems { get; set; }

        [Trainer.CustomAttributes.Tag]
        public string ModelPreparationFlagSource { get; set; }
        [Trainer.CustomAttributes.Tag]
        public string UserTaskSource { get; set; }
        [Trainer.CustomAttributes.Tag]
        public string CurrentTaskTimeSecondsSource { get; set; }
        [Trainer.CustomAttributes.Tag]
        public string ClearMessagesInvokerSource { get; set; }

        public NumberDecimalSeparators NumberDecimalSeparator { get; set; }
        public OpcConnectionDetails OpcConnection { get; set; }
        public MqConnectionDetails MqConnection { get; set; }
        public OpcUAConnectionDetails OpcUAConnection { get; set; }
        public DataAccessEngineType ConnectionType { get; set; }

        public bool UseLocalFileDbForMessages { get; set; }
        public MongoDBConnectionDetails MessagesDbConnection { get; set; }

        public int ReadInterval { get; set; }
        public int TrendStorageMaximumSizeInMb { get; set; }
        public int MaximumMessagesCount { get; set; }
        public List<TopScreenModel> TopScreens { get; set; }
        public int TopScreensRows { get; set; }
        public int TopScreensColumns { get; set; }
        public FontOptionsModel TopScreensFont { get; set; }
        public FontOptionsModel TopScreensGroupIndicatorFont { get; set; }
        public int TopScreensRowHeight { get; set; }
        public int TopScreensCellWidth { get; set; }
        public int TopScreensIndicatorWidth { get; set; }
        public ProjectExtension Extension { get; set; }
        public string LogoFilePath { get; set; }




        /// <summary>
        /// Forms are written to their own files by Save and read back by OpenForms, not stored in
        /// the project XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<ModelForm> Forms { get; set; }

        /// <summary>
        /// Throws InvalidOperationException until GetViewModel has been called at least once.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual IProjectViewModel ViewModel
        {
            get
            {
                if (_viewModel == null)
                {
                    throw new InvalidOperationException("ModelProject ViewModel is null.");
                }
                return _viewModel;
            }
        }

        /// <summary>
        /// Full path of the project file. It is set by New and OpenAsync, and its directory is the
        /// root that holds the form folders.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FileName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public static string AppVersion
        {
            get { return _appVersion; }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Sets the defaults for a new project. For example, ReadInterval is 1000 and the
        /// top-screen grid is 5 × 5 cells, 330 wide and 21 high.
        /// </summary>
        private ModelProject()
        {
            Name = "Project";
            Forms = new List<ModelForm>();
            Pulse = 2;
            MaxShowedFaceplates = 4;
            MaxPinnedFaceplates = 6;
            IsEnabledTrend = true;
            IsEnabledFlushTrendOnQuit = true;
            TrendDuration = 5;
            AlarmsDepthStorage = 240;
            ReadInterval = 1000;
            TrendStorageMaximumSizeInMb = 1024;
            MaximumMessagesCount = 2000;
            FuncKeys = new List<FuncKey>();
            ShowOnlyUnacknowledgedAlarms = true;


            OpcConnection = new OpcConnectionDetails();
            MqConnection = new MqConnectionDetails();
            OpcUAConnection = new OpcUAConnectionDetails();
            ConnectionType = DataAccessEngineType.OPC;
            UseLocalFileDbForMessages = true;
            MessagesDbConnection = new MongoDBConnectionDetails();


            TopScreens = new List<TopScreenModel>();
            TopScreensRows = 5;
            TopScreensColumns = 5;
            // The font weight is stored as text, so the XML holds "Bold" rather than a WPF struct.
            TopScreensFont = new FontOptionsModel { Size = 14, Weight = FontWeights.Bold.ToString() };
            TopScreensGroupIndicatorFont = new FontOptionsModel { Size = 14, Weight = FontWeights.Bold.ToString() };
            TopScreensRowHeight = 21;
            TopScreensCellWidth = 330;
            TopScreensIndicatorWidth = 21;
            Extension = new ProjectExtension();
            LogoFilePath = string.Empty;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Each call builds a new ProjectViewModel over this model and replaces the cached one, so
        /// earlier view models are no longer returned by ViewModel.
        /// </summary>
        public IProjectViewModel GetViewModel(WeakEventsBus eventsBus)
        {
            _viewModel = new ProjectViewModel(this, eventsBus);
            return _viewModel;
        }
        /// <summary>
        /// Writes the project XML and then each form synchronously. A failed XML write is shown in
        /// a message box and does not stop the form saves.
        /// </summary>
        public void Save()
        {
            // Stamping the version first puts the current app version into the written file, which
            // IsVersionCompatibility checks when the project is loaded again.
            Extension.VersionUpdate();
            // Основной файл проекта
            if (!string.IsNullOrEmpty(FileName))
            {
                try
                {
                    SerializeHelperXML.Serialize(this, typeof(ModelProject), FileName);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Запись " + FileName, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            // Файлы форм
            foreach (ModelForm form in Forms)
            {
                // A form can report cancel, which stops the remaining forms from being saved.
                // Forms already saved stay written.
                form.Save(out bool cancel);
                if (cancel)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Does the same as Save, but also saves tag-binding containers and runs each form save as
        /// a long-running task while it reports progress. It is awaited form by form, so forms are
        /// still saved one at a time and in order.
        /// </summary>
        public async Task SaveAsync(ProgressViewModel progressViewModel)
        {
            Extension.VersionUpdate();
            // Основной файл проекта
            if (!string.IsNullOrEmpty(FileName))
            {
                try
                {
                    SerializeHelperXML.Serialize(this, typeof(ModelProject), FileName);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Запись " + FileName, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            // Binding containers are saved after the project XML and before any form.
            TagBindingFactory.SaveBindingContainers();
            // Файлы форм
            progressViewModel.Progress = 0;
            // The progress maximum is one step per form, and each form's Save is given the
            // progress object to advance it.
            progressViewModel.Maximum = Forms.Count;
            progressViewModel.ShowProgress = true;
            foreach (ModelForm form in Forms)
            {
                await Task.Factory.StartNew(() =>
                        {
                            form.Save(progressViewModel);
                        },
                    TaskCreationOptions.LongRunning
                );

                // Cancellation is checked only between forms, so a form already being saved
                // finishes first.
                if (progressViewModel.Canceled)
                {
                    break;
                }
            }

            // Runs on normal completion and on cancel, but not if a form save throws.
            progressViewModel.ShowProgress = false;
        }
        /// <summary>
        /// Creates the project inside a new folder named after the file. For example,
        /// "dir\Plant.prj" becomes "dir\Plant\Plant.prj" and the project gets the name "Plant". It
        /// then fills the twelve default function keys and saves at once, so the file exists on
        /// disk.
        /// </summary>
        public static ModelProject New(string filename)
        {
            var project = new ModelProject();
            string path = Path.GetDirectoryName(filename);
            string name = Path.GetFileNameWithoutExtension(filename);
            string directory = Path.Combine(path, name);
            // CreateDirectory does nothing if the folder already exists, so an existing folder is
            // reused.
            Directory.CreateDirectory(directory);
            string newFileName = Path.Combine(directory, Path.GetFileName(filename));
            project.FileName = newFileName;
            project.Name = name;
            project.InitFuncKeys();
            project.Save();
            return project;
        }
        /// <summary>
        /// Returns null when filename is empty or the file does not deserialize as a ModelProject.
        /// Bindings are opened whenever the XML loads, and forms load only when the Forms flag is
        /// set.
        /// </summary>
        public static async Task<ModelProject> OpenAsync(string filename, ProgressViewModel progressViewModel, OpenStages openStagesAllowed = OpenStages.OpenBinding | OpenStages.Forms)
        {
            ModelProject project = null;
            if (!string.IsNullOrEmpty(filename))
            {

                var result = SerializeHelperXML.Deserialize(typeof(ModelProject), filename) as ModelProject;
                if (result != null)
                {
                    // A zero read from the file is replaced with 240. This is not the constructor
                    // default of 5.
                    if (result.TrendDuration == 0)
                        result.TrendDuration = 240;

                    if (result.AlarmsDepthStorage == 0)
                        result.AlarmsDepthStorage = 240;

                    // FileName is XmlIgnore, so it is restored from the path that was opened.
                    result.FileName = filename;
                    project = result;

                    TagBindingFactory.OpenBindings();

                    if (openStagesAllowed.HasFlag(OpenStages.Forms))
                    {
                        await project.OpenFormsAsync(progressViewModel, openStagesAllowed);
                    }
                }
            }
            return project;
        }
        /// <summary>
        /// Creates the form next to the project file. It is not added to Forms here.
        /// </summary>
        public ModelForm NewForm(string formName)
        {
            return ModelForm.New(Path.GetDirectoryName(FileName), formName);
        }
        /// <summary>
        /// Opens every form on a long-running task while the caller awaits it. The progress maximum
        /// is the file count from GetCountFiles.
        /// </summary>
        public async Task OpenFormsAsync(ProgressViewModel progressViewModel, OpenStages openStagesAllowed = OpenStages.OpenBinding | OpenStages.Forms)
        {
            progressViewModel.Progress = 0;
            progressViewModel.Maximum = GetCountFiles();
            progressViewModel.ShowProgress = true;

            await Task.Factory.StartNew(() =>
                    {
                        OpenForms(progressViewModel, openStagesAllowed);
                    },
                TaskCreationOptions.LongRunning);

            progressViewModel.ShowProgress = false;
        }
        /// <summary>
        /// Treats each direct sub-folder of the project directory as a possible form folder. A
        /// folder counts only if it holds a ".form" file with the same base name, for example
        /// "Pump\Pump.form". Other folders are skipped.
        /// </summary>
        public void OpenForms(ProgressViewModel progressViewModel, OpenStages openStagesAllowed = OpenStages.OpenBinding | OpenStages.Forms)
        {
            string projectDirectory = Path.GetDirectoryName(FileName);
            var directories = Directory.EnumerateDirectories(projectDirectory);
            foreach (var directory in directories)
            {
                var dirName = Path.GetFileName(directory);
                // The extension test uses exact string comparison, so ".FORM" would not match.
                var formName = Directory.EnumerateFiles(directory)
                    .Where(e => Path.GetExtension(e) == ".form")
                    .FirstOrDefault(e => dirName == Path.GetFileNameWithoutExtension(e));
                if (!string.IsNullOrEmpty(formName))
                {
                    var form = ModelForm.Open(formName, progressViewModel, openStagesAllowed);
                    // A form that ModelForm.Open returns as null is left out without an error.
                    if (form != null)
                    {
                        Forms.Add(form);
                    }
                }
                // Cancellation is checked after each folder, so the forms opened so far stay in
                // Forms.
                if (progressViewModel.Canceled)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Returns true only if the project directory holds a sub-folder named formFilename that
        /// contains "formFilename.form". Both names are compared with exact, case-sensitive
        /// equality.
        /// </summary>
        public static bool IsExistFormFile(string projectPath, string formFilename)
        {
            var projectDirectory = Path.GetDirectoryName(projectPath);
            var formDirectoryPath = Directory.EnumerateDirectories(projectDirectory)
                .FirstOrDefault(formPath => Path.GetFileName(formPath) == formFilename);
            if (!string.IsNullOrEmpty(formDirectoryPath))
            {
                string formFilenameWithExtension = formFilename + ".form";
                return Directory.EnumerateFiles(formDirectoryPath).Any(e => Path.GetFileName(e) == formFilenameWithExtension);
            }
            return false;
        }

        /// <summary>
        /// Matches by base name with any extension, so "logo" matches "logo.png". Returns false
        /// when the directory does not exist.
        /// </summary>
        public static bool IsExistImageFile(string imageDirectoryPath, string imageFilename)
        {
            if (!Directory.Exists(imageDirectoryPath))
            {
                return false;
            }
            return Directory.EnumerateFiles(imageDirectoryPath).Any(e => Path.GetFileNameWithoutExtension(e) == imageFilename);
        }
        /// <summary>
        /// Counts the files the open step walks through: ".form" and ".item" files in each form
        /// folder, plus ".group" and ".item" files one level deeper. For example, a form folder
        /// holding 1 form, 3 items and a group folder with 1 group and 2 items gives 7. Deeper
        /// levels are not counted.
        /// </summary>
        private int GetCountFiles()
        {
            int count = 0;
            var directories = Directory.EnumerateDirectories(Path.GetDirectoryName(FileName));
            foreach (var directory in directories)
            {
                count += Directory.EnumerateFiles(directory)
                    .Where(e => Path.GetExtension(e) == ".form" || Path.GetExtension(e) == ".item")
                    .Count();

                var groupDirectories = Directory.EnumerateDirectories(directory);
                foreach (var groupDirectory in groupDirectories)
                {
                    count += Directory.EnumerateFiles(groupDirectory)
                        .Where(e => Path.GetExtension(e) == ".group" || Path.GetExtension(e) == ".item")
                        .Count();
                }
            }
            return count;
        }

        /// <summary>
        /// Clearing first means repeated calls always leave exactly F1–F12. F2, F7 and F8 get
        /// preset commands, and the other keys keep FuncKey's default command.
        /// </summary>
        public void InitFuncKeys()
        {
            FuncKeys.Clear();
            var keyF1 = new FuncKey() { KeyValue = Key.F1 };
            var keyF2 = new FuncKey() { KeyValue = Key.F2, CustomCommandType = CustomCommand.AckAlarm };
            var keyF3 = new FuncKey() { KeyValue = Key.F3 };
            var keyF4 = new FuncKey() { KeyValue = Key.F4 };
            var keyF5 = new FuncKey() { KeyValue = Key.F5 };
            var keyF6 = new FuncKey() { KeyValue = Key.F6 };
            var keyF7 = new FuncKey() { KeyValue = Key.F7, CustomCommandType = CustomCommand.InterviewAll };
            var keyF8 = new FuncKey() { KeyValue = Key.F8, CustomCommandType = CustomCommand.SetDefaultValues };
            var keyF9 = new FuncKey() { KeyValue = Key.F9 };
            var keyF10 = new FuncKey() { KeyValue = Key.F10 };
            var keyF11 = new FuncKey() { KeyValue = Key.F11 };
            var keyF12 = new FuncKey() { KeyValue = Key.F12 };
            FuncKeys.Add(keyF1);
            FuncKeys.Add(keyF2);
            FuncKeys.Add(keyF3);
            FuncKeys.Add(keyF4);
            FuncKeys.Add(keyF5);
            FuncKeys.Add(keyF6);
            FuncKeys.Add(keyF7);
            FuncKeys.Add(keyF8);
            FuncKeys.Add(keyF9);
            FuncKeys.Add(keyF10);
            FuncKeys.Add(keyF11);
            FuncKeys.Add(keyF12);
        }

        /// <summary>
        /// Recomputes the hash of the current settings and requires an exact string match with
        /// Extension.Id. Changing any hashed field, such as Name or grid size, makes the check fail
        /// until Id is recomputed.
        /// </summary>
        public bool ExtensionIdVerificationIsSuccess()
        {
            return Extension.GetCode(this).Equals(Extension.Id);
        }

        /// <summary>
        /// Encodes (long.MaxValue − current ticks) as uppercase hex. This value decreases as time
        /// passes, so the check succeeds only while it still sorts after SecondId under string
        /// CompareTo. An empty SecondId sorts first.
        /// </summary>
        public bool ExtensionSecondIdVerificationIsSuccess()
        {
            return (long.MaxValue - DateTime.Now.Ticks).ToString("X").CompareTo(Extension.SecondId) > 0;
        }

        /// <summary>
        /// Shows Lifetime and the results of both checks in a single informational message box.
        /// </summary>
        public void ShowExtensionInfo()
        {
            string newLine = Environment.NewLine;
            string idVerification = ExtensionIdVerificationIsSuccess() ? "Success" : "NOT Success";
            string secondIdVerification = ExtensionSecondIdVerificationIsSuccess() ? "Success" : "NOT Success";
            MessageBox.Show($"{nameof(Extension.Lifetime)} = {Extension.Lifetime}{newLine}Id verification - {idVerification}{newLine}SecondId verification - {secondIdVerification}",
                "Extension", MessageBoxButton.OK, MessageBoxImage.Information);
        }


        /// <summary>
        /// Registers every tag source reported by the active connection with TagBindingFactory. Any
        /// exception, from fetching or from adding, is shown in a message box and not rethrown, and
        /// sources added before the failure remain.
        /// </summary>
        public async Task AddAllBindingsToFactoryAsync()
        {
            try
            {
                var sources = await FetchAllDataAccessSourcesAsync();
                foreach (var source in sources)
                {
                    TagBindingFactory.Add(source);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
        }

        /// <summary>
        /// Chooses the connection details that match ConnectionType. Any other engine type yields
        /// an empty list, so nothing is registered.
        /// </summary>
        private async Task<List<string>>  FetchAllDataAccessSourcesAsync()
        {
            switch (ConnectionType)
            {
                case DataAccessEngineType.OPC:
                    return await ViewServiceContext.FetchAllDataAccessSourcesAsync(OpcConnection);
                case DataAccessEngineType.MessageQueue:
                    return await ViewServiceContext.FetchAllDataAccessSourcesAsync(MqConnection);
                case DataAccessEngineType.OPCUA:
                    return await ViewServiceContext.FetchAllDataAccessSourcesAsync(OpcUAConnection);
                default:
                    return new List<string>();
            }
        }

        #endregion


    }

    public static class HelperExtensions
    {
        /// <summary>
        /// Appends the text's bytes with no separator or length prefix. The bytes depend on
        /// Encoding.Default on the running runtime.
        /// </summary>
        public static void AddString(this List<byte> buffer, string field)
        {
            byte[] sourceBytes = System.Text.Encoding.Default.GetBytes(field);
            buffer.AddRange(sourceBytes);
        }
        /// <summary>
        /// Writes two hex digits per byte, for example {0x0A, 0xFF} gives "0aff", or "0AFF" when
        /// lowerCase is false. Null input returns null, and an empty array returns an empty string.
        /// </summary>
        public static string ToHex(this byte[] bytes, bool lowerCase = true)
        {
            if (bytes == null)
            {
                return null;
            }
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            string type = lowerCase ? "x2" : "X2";
            for (int i = 0; i < bytes.Length; i++)
            {
                stringBuilder.Append(bytes[i].ToString(type));
            }
            return stringBuilder.ToString();
        }
    }
}
