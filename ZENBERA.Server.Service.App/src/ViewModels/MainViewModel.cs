/*
 * Drives the main window of the server control panel. It wires menu commands to structure file
 * operations, mirrors the status and tag values pushed by the interactive service connection, and
 * manages the Windows service through a ServiceController. The constructor pulls the service
 * connection, the settings view model and the options from the app's service provider, subscribes
 * to connection events, builds the commands and the recent list, hooks static callbacks on item
 * and group view models, and then opens the stored structure path. Creating, opening and importing
 * a structure all end in the same sequence: reset static DAItem state, stop the OPC provider,
 * build a new DaStructureViewModel under suppression, and restart the provider. Tag values arrive
 * through GetValueResponseReceived for the variables registered when a group is selected, while a
 * one-second timer re-reads the service controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Input;
using System.Xml;

using ZENBERA.Localization.Settings;
using ZENBERA.Server.Service.App.Views;
using ZENBERA.Server.Service.Interactive;
using ZENBERA.Server.Settings.Wpf.ViewModel;
using ZENBERA.Shared.Data;
using ZENBERA.Shared.JsonHelpers;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Requests;
using ZENBERA.Shared.Services.ChangedMonitor;
using ZENBERA.Shared.Services.RecentList;
using ZENBERA.Shared.StandardDialogs;
using ZENBERA.Shared.Structure;
using ZENBERA.Shared.Structure.Wpf.ViewModel.Server;
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;

using Microsoft.Extensions.Options;

using Timer = System.Timers.Timer;

namespace ZENBERA.Server.Service.App.ViewModels {
    public sealed class MainViewModel : NotifyPropertyChanged {
        #region Поля

        /// <summary>
        /// View model tree built from _group; it is replaced each time a structure is created,
        /// opened or imported.
        /// </summary>
        private DaStructureViewModel _structure;

        private DAServerGroup _group;

        private int _acceptedClientsNumber;

        private bool _isRunServer;

        private DAServerSettingsViewModel _serverSettings;

        /// <summary>
        /// Connection to the server; its GetValueRequestManagerInstance holds the variables whose
        /// values are requested and updated here.
        /// </summary>
        private readonly DAServerServiceInteractive _service;

        private readonly ServerSettings _appSettings;

        /// <summary>
        /// Null when no service controller is found; the timer refreshes it every second, so the
        /// run, stop, create and remove checks follow the latest lookup.
        /// </summary>
        private ServiceController? _serviceController;

        /// <summary>
        /// Path of the service executable beside the app; _serviceBinIsExist is fixed at
        /// construction and gates creating the service.
        /// </summary>
        private readonly string _serviceBinPath = string.Empty;

        private readonly bool _serviceBinIsExist;

        private Timer _timer;

        #endregion

        #region Свойства

        /// <summary>
        /// Gives the app name followed by " [C:\a.struct]" when a path is set, or the bare name
        /// when the path is empty; the path setter does not raise this property, so callers do.
        /// </summary>
        public string Title => string.IsNullOrEmpty(this.StructurePath) ?
                Strings.DAServer : Strings.DAServer + " [" + this.StructurePath + "]";

        /// <summary>
        /// Backed directly by the options object, so changing it alters what SaveSettingsCommand
        /// writes. Every set, including the empty string from a new structure, is passed to
        /// AddRecentFile and rebuilds RecentList.
        /// </summary>
        public string StructurePath {
            get => this._appSettings.StructurePath;
            set {
                this.SetValue(
                    () => {
                        this._appSettings.StructurePath = value;
                    },
                    nameof(this.StructurePath));

                this._appSettings.AddRecentFile(value);
                this.RefreshRecentList();
            }
        }

        public ObservableCollection<RecentItemViewModel> RecentList { get; private set; }

        public DAServerSettingsViewModel ServerSettings {
            get => this._serverSettings;
            private set => this.SetValue(
                    () => { this._serverSettings = value; },
                    nameof(this.ServerSettings));
        }

        public DaStructureViewModel Structure {
            get => this._structure;
            private set => this.SetValue(ref this._structure, value);
        }

        public DAServerGroup Group {
            get => this._group;
            set => this.SetValue(ref this._group, value);
        }

        public int AcceptedClientsNumber {
            get => this._acceptedClientsNumber;
            set => this.SetValue(ref this._acceptedClientsNumber, value);
        }

        public bool IsRunServer {
            get => this._isRunServer;
            set => this.SetValue(ref this._isRunServer, value);
        }

        public Action? CloseAction { get; set; }

        public Action? PropertiesViewCloseCallback { get; set; }

        #endregion

        #region Команды

        public ICommand NewStructureCommand { get; private set; }

        public ICommand OpenStructureCommand { get; private set; }

        public ICommand SaveStructureCommand { get; private set; }

        public ICommand SaveAsStructureCommand { get; private set; }

        public ICommand OpenServerSettingsCommand { get; private set; }

        public ICommand ImportCommand { get; private set; }

        public ICommand ShutdownCommand { get; private set; }

        public ICommand BrowseStructureCommand { get; private set; }

        public ICommand SaveSettingsCommand { get; private set; }

        public ICommand RunServiceCommand { get; private set; }

        public ICommand StopServiceCommand { get; private set; }

        public ICommand CreateServiceCommand { get; private set; }

        public ICommand RemoveServiceCommand { get; private set; }

        #endregion

        #region Конструктор
        /// <summary>
        /// Each required service is fetched from App.Current, and a missing one throws
        /// InvalidOperationException, so the window cannot be built without the host's
        /// registrations. Event handlers are attached before Run is called.
        /// </summary>
        public MainViewModel() {
            DAServerServiceInteractive? serviceInteractive = App.Current.GetService<DAServerServiceInteractive>();
            if(serviceInteractive is null) {
                throw new InvalidOperationException("_service is null");
            }
            this._service = serviceInteractive;
            this._service.GetStatusResponseReceived += this.GetStatusHandler;
            this._service.GetValueResponseReceived += this.GetValueResponseReceivedHandler;
            this._service.Disconnected += this.DisconnectedHandler;
            this._service.Run();

            DAServerSettingsViewModel? serverSettings = App.Current.GetService<DAServerSettingsViewModel>();
            if(serverSettings is null) {
                throw new InvalidOperationException("_serverSettings is null");
            }
            this._serverSettings = serverSettings;

            IOptions<ServerSettings>? appServerSettings = App.Current.GetService<IOptions<ServerSettings>>();
            if(appServerSettings == null) {
                throw new InvalidOperationException("appSettings is null");
            }
            this._appSettings = appServerSettings.Value;

            this.NewStructureCommand = new DelegateCommand(this.ExecuteNewStructure, this.CanNewStructure);
            this.OpenStructureCommand = new DelegateCommand(this.ExecuteOpenStructure, this.CanOpenStructure);
            this.SaveStructureCommand = new DelegateCommand(this.ExecuteSaveStructure, this.CanSaveStructure);
            this.SaveAsStructureCommand = new DelegateCommand(this.ExecuteSaveAsStructure, this.CanSaveAsStructure);
            this.OpenServerSettingsCommand = new DelegateCommand(this.ExecuteOpenServerSettings, this.CanOpenServerSettings);
            this.ImportCommand = new DelegateCommand(this.ExecuteImport, this.CanImport);
            this.ShutdownCommand = new DelegateCommand(this.ShutdownExecute, this.CanShutdown);
            this.BrowseStructureCommand = new DelegateCommand(this.BrowseStructureCommandExecute, this.BrowseStructureCommandCanExecute);
            this.SaveSettingsCommand = new DelegateCommand(this.SaveSettingsCommandExecute, this.SaveSettingsCommandCanExecute);
            this.RunServiceCommand = new DelegateCommand(this.RunServiceCommandExecute, this.RunServiceCommandCanExecute);
            this.StopServiceCommand = new DelegateCommand(this.StopServiceCommandExecute, this.StopServiceCommandCanExecute);
            this.CreateServiceCommand = new DelegateCommand(this.CreateServiceCommandExecute, this.CreateServiceCommandCanExecute);
            this.RemoveServiceCommand = new DelegateCommand(this.RemoveServiceCommandExecute, this.RemoveServiceCommandCanExecute);

            // Starts as a snapshot of the settings list; later changes arrive through
            // RefreshRecentList.
            this.RecentList = new ObservableCollection<RecentItemViewModel>(
                this._appSettings.RecentList.Select(e => new RecentItemViewModel(e)));

            // Static hooks shared by every recent item: it can offer to save unsaved changes and
            // open a file through OpenStructure.
            RecentItemViewModel.CheckChanged = this.CheckChanged;
            RecentItemViewModel.Open = this.OpenStructure;

            // Static hook: selecting any group view model routes to SelectedGroupHandler, which
            // replaces the set of polled variables.
            DaGroupViewModel.SelectedGroupHandler = this.SelectedGroupHandler;

            this._serviceController = DAServerServiceInteractive.GetServiceController();

            // Runs only after the settings and commands exist, because OpenStructure reads
            // StructurePath from the settings and executes SaveSettingsCommand. An empty or
            // missing path leaves the window without a structure.
            this.OpenStructure(this.StructurePath);

            this._serviceBinPath = Path.Combine(AppContext.BaseDirectory, "DA.Server.Service.exe");
            this._serviceBinIsExist = File.Exists(this._serviceBinPath);

            // System.Timers.Timer raises Elapsed on a thread-pool thread once every 1000 ms until
            // Stop is called.
            this._timer = new Timer {
                Interval = 1000
            };
            this._timer.Elapsed += this._timer_Elapsed;
            this._timer.Start();
        }
        #endregion

        #region Private members

        /// <summary>
        /// Asks only when ChangedCollector reports changes. A Yes answer saves only if
        /// SaveStructureCommand can run, which needs a non-empty StructurePath and a Group, so with
        /// no path the answer saves nothing. In every case the caller continues afterwards.
        /// </summary>
        private void CheckChanged() {
            if(ChangedCollector.Instance.HasChanged) {
                if(MessageBox.Show("Имеются несохраненные изменения. Сохранить?", "Сохранить",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes
                    && this.SaveStructureCommand.CanExecute(null)) {
                    this.SaveStructureCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Halts the controller polling first, then stops the service connection started in the
        /// constructor.
        /// </summary>
        public void Stop() {
            this._timer.Stop();
            this._service.Stop();
        }

        /// <summary>
        /// Clears every registered variable and then registers each item of the newly selected
        /// group with the argument 500. Only that group's models are then updated by
        /// GetValueResponseReceivedHandler.
        /// </summary>
        private void SelectedGroupHandler(DaGroupViewModel groupViewModel) {
            if(this._service is not null) {
                this._service.GetValueRequestManagerInstance.Clear();
                foreach(DaItemViewModel variable in groupViewModel.Items) {
                    this._service.GetValueRequestManagerInstance.AddVariable(500, variable.Model);
                }
            }
        }

        /// <summary>
        /// Rebuilds the collection from the settings list in its stored order instead of patching
        /// it, so the UI always matches the result of AddRecentFile.
        /// </summary>
        private void RefreshRecentList() {
            this.RecentList.Clear();
            foreach(string e in this._appSettings.RecentList) {
                this.RecentList.Add(new RecentItemViewModel(e));
            }
        }

        /// <summary>
        /// Builds an empty root group with a fixed name. CheckChanged runs first so pending edits
        /// can be saved before the group is replaced.
        /// </summary>
        private void ExecuteNewStructure(object parameter) {
            this.CheckChanged();

            this.Group = new DAServerGroup {
                Name = "Структура"
            };

            // Static DAItem state is cleared and reseeded from the new group's items before any
            // view model is built.
            DAItem.Clear();
            DAItem.InitIdService(this.Group.GetAllItems());

            // The OPC provider is stopped while the tree is rebuilt and restarted only after
            // StartSuppression is cleared; OpenStructure and ImportStructure repeat this sequence.
            OpcProvider.Stop();
            OpcServer.StartSuppression = true;

            this.Structure = new(this.Group);

            OpcServer.StartSuppression = false;
            OpcProvider.Start();

            // An empty path makes Save unavailable until Save As picks a file; Title is raised
            // here because the setter does not raise it.
            this.StructurePath = string.Empty;
            this.OnPropertyChanged(nameof(this.Title));

            // Change tracking restarts from a clean state and the new tree is registered, so later
            // edits set HasChanged.
            ChangedCollector.Instance.Reset();
            ChangedCollector.Instance.Add(this.Structure);
        }

        private bool CanNewStructure(object parameter) {
            return true;
        }

        /// <summary>
        /// OpenStructure ignores an empty or nonexistent file name, so the current structure stays
        /// loaded in that case.
        /// </summary>
        private void ExecuteOpenStructure(object parameter) {
            this.CheckChanged();

            string file = WindowsDialogs.SelectFileToOpen(this.StructurePath, string.Empty, "Файл структуры|*.struct", 1);
            this.OpenStructure(file);
        }

        private bool CanOpenStructure(object parameter) {
            return true;
        }

        /// <summary>
        /// Overwrites the file at the current path with the group serialized as DAGroup, then
        /// clears the changed flag; nothing happens without a path or a group.
        /// </summary>
        private void ExecuteSaveStructure(object parameter) {
            if(!string.IsNullOrEmpty(this.StructurePath) && this.Group is not null) {
                JsonSerializator.Serialize<DAGroup>(this.Group, this.StructurePath);
                ChangedCollector.Instance.Reset();
            }
        }

        private bool CanSaveStructure(object parameter) {
            return !string.IsNullOrEmpty(this.StructurePath) && this.Group is not null;
        }

        /// <summary>
        /// The path, Title and settings are updated only when the file exists after serializing,
        /// but the changed flag is cleared whenever a non-empty file name was returned. Saving the
        /// settings here writes the new path to ServerSettings.json.
        /// </summary>
        private void ExecuteSaveAsStructure(object parameter) {
            string file = WindowsDialogs.SelectFilePathToSave(string.Empty, "struct", "Файл структуры|*.struct", 1);
            if(!string.IsNullOrEmpty(file) && this.Group is not null) {
                JsonSerializator.Serialize<DAGroup>(this.Group, file);
                if(File.Exists(file)) {
                    this.StructurePath = file;
                    this.OnPropertyChanged(nameof(this.Title));

                    if(this.SaveSettingsCommand != null && this.SaveSettingsCommand.CanExecute(null)) {
                        this.SaveSettingsCommand.Execute(null);
                    }
                }
                ChangedCollector.Instance.Reset();
            }
        }

        private bool CanSaveAsStructure(object parameter) {
            return this.Group is not null;
        }

        private void ExecuteOpenServerSettings(object parameter) {
            ServerSettingsWindow.ShowSettings(this._serverSettings);
        }

        private bool CanOpenServerSettings(object parameter) {
            return true;
        }

        /// <summary>
        /// Offers to save first, then reads an XML export; ImportStructure ignores an empty or
        /// missing file.
        /// </summary>
        private void ExecuteImport(object parameter) {
            this.CheckChanged();

            string file = WindowsDialogs.SelectFileToOpen(this.StructurePath, string.Empty, "Файл xml|*.xml", 1);
            this.ImportStructure(file);
        }

        private bool CanImport(object parameter) {
            return true;
        }

        private void ShutdownExecute(object parameter) {
            this.CloseAction?.Invoke();
        }

        private bool CanShutdown(object parameter) {
            return this.CloseAction is not null;
        }

        /// <summary>
        /// Only records an existing file as the current path and recent entry; it neither loads the
        /// structure nor raises Title.
        /// </summary>
        private void BrowseStructureCommandExecute(object parameter) {
            string filePath = WindowsDialogs.SelectFileToOpen(this.StructurePath, string.Empty, "Файл структуры|*.struct", 1);
            if(!string.IsNullOrEmpty(filePath)) {
                if(File.Exists(filePath)) {
                    this.StructurePath = filePath;
                }
            }
        }

        private bool BrowseStructureCommandCanExecute(object parameter) {
            return true;
        }

        /// <summary>
        /// Writes the whole options object, including StructurePath and the recent list, to
        /// ServerSettings.json.
        /// </summary>
        private void SaveSettingsCommandExecute(object parameter) {
            JsonSerializator.SerializeWrapper(this._appSettings, "ServerSettings.json");
        }

        private bool SaveSettingsCommandCanExecute(object parameter) {
            return this._appSettings is not null;
        }

        /// <summary>
        /// Start is followed by a wait of up to five seconds for Running; a timeout or a start
        /// failure is caught and shown in an error box. Refresh updates the cached status so
        /// CanStop reflects the new state.
        /// </summary>
        private void RunServiceCommandExecute(object parameter) {
            try {
                this._serviceController?.Start();
                this._serviceController?.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(5));
                this._serviceController?.Refresh();
            } catch(Exception ex) {
                MessageBox.Show(ex.Message, "Ошибка запуска", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// CanStop is true only for a running service that accepts stop requests, so Run is offered
        /// when a controller exists but is not stoppable, and Stop in the opposite case.
        /// </summary>
        private bool RunServiceCommandCanExecute(object parameter) {
            return this._serviceController is not null && !this._serviceController.CanStop;
        }

        private void StopServiceCommandExecute(object parameter) {
            try {
                this._serviceController?.Stop();
                this._serviceController?.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(5));
                this._serviceController?.Refresh();
            } catch(Exception ex) {
                MessageBox.Show(ex.Message, "Ошибка останова", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private bool StopServiceCommandCanExecute(object parameter) {
            return this._serviceController is not null && this._serviceController.CanStop;
        }

        /// <summary>
        /// Registers the service with sc.exe through the shell using the runas verb, which requests
        /// elevation, and awaits the process exit. A refused elevation surfaces as an exception
        /// shown in a message box. Because the method is async void, this catch is the only place
        /// its errors are handled.
        /// </summary>
        private async void CreateServiceCommandExecute(object parameter) {
            try {
                if(this._serviceController is null) {
                    string arguments = $"create \"{DAServerServiceInteractive.ServiceName}\" start= auto binpath= \"{this._serviceBinPath}\"";
                    using Process? process = Process.Start(new ProcessStartInfo("sc.exe", arguments) {
                        CreateNoWindow = true,
                        UseShellExecute = true,
                        WindowStyle = ProcessWindowStyle.Normal,
                        Verb = "runas"
                    });
                    if(process != null) {
                        await process.WaitForExitAsync();
                    }
                }
            } catch(Exception ex) {
                MessageBox.Show(ex.Message, "Ошибка создания службы", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Offered only when no service controller is found and the executable exists beside the
        /// app.
        /// </summary>
        private bool CreateServiceCommandCanExecute(object parameter) {
            return this._serviceController is null && this._serviceBinIsExist;
        }

        /// <summary>
        /// Deletes the service with the same elevated sc.exe call pattern, awaiting the process
        /// exit and showing any exception in a message box.
        /// </summary>
        private async void RemoveServiceCommandExecute(object parameter) {
            try {
                if(this._serviceController is not null) {
                    string arguments = $"delete \"{DAServerServiceInteractive.ServiceName}\"";
                    using Process? process = Process.Start(new ProcessStartInfo("sc.exe", arguments) {
                        CreateNoWindow = true,
                        UseShellExecute = true,
                        WindowStyle = ProcessWindowStyle.Normal,
                        Verb = "runas"
                    });
                    if(process != null) {
                        await process.WaitForExitAsync();
                    }
                }
            } catch(Exception ex) {
                MessageBox.Show(ex.Message, "Ошибка удаления службы", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private bool RemoveServiceCommandCanExecute(object parameter) {
            return this._serviceController is not null;
        }

        /// <summary>
        /// Copies the client count and the run flag from each status response.
        /// </summary>
        private void GetStatusHandler(object? sender, GetStatusRequest e) {
            this.AcceptedClientsNumber = e.AcceptedClientsNumber;
            this.IsRunServer = e.IsRun;
        }

        /// <summary>
        /// When the connection is lost, the displayed state falls back to zero clients and a
        /// stopped server.
        /// </summary>
        private void DisconnectedHandler(object? sender, EventArgs e) {
            this.AcceptedClientsNumber = 0;
            this.IsRunServer = false;
        }

        /// <summary>
        /// Each returned value is matched by Id to the DAItem models registered in
        /// SelectedGroupHandler. Several models can share one Id, and each of them receives the
        /// value. A failing SetValue is swallowed for that model so the remaining ones still
        /// update.
        /// </summary>
        private void GetValueResponseReceivedHandler(object? sender, GetValueRequest e) {
            if(e.Response is not null && this._service is not null) {
                foreach(var value in e.Response) {
                    if(value is not null) {
                        List<DAItem>? variables = this._service.GetValueRequestManagerInstance.GetVariables(value.Id);
                        if(variables is not null) {
                            foreach(DAItem variable in variables) {
                                try {
                                    variable.Value.SetValue(value);
                                } catch { }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-reads the controller on each tick and replaces the instance used by the service
        /// commands.
        /// </summary>
        private void _timer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e) {
            this._serviceController = DAServerServiceInteractive.GetServiceController();
        }

        /// <summary>
        /// The path, Title and settings are updated before deserializing, so the path is remembered
        /// even when Deserialize returns null; in that case no new tree is built and only the
        /// changed flag is reset.
        /// </summary>
        private void OpenStructure(string? filePath) {
            if(!string.IsNullOrEmpty(filePath) && File.Exists(filePath)) {
                this.StructurePath = filePath;
                this.OnPropertyChanged(nameof(this.Title));

                if(this.SaveSettingsCommand != null && this.SaveSettingsCommand.CanExecute(null)) {
                    this.SaveSettingsCommand.Execute(null);
                }

                this.Group = JsonSerializator.Deserialize<DAServerGroup>(filePath, DABaseItem.SharedKnownTypes);
                if(this.Group is not null) {
                    DAItem.Clear();
                    DAItem.InitIdService(this.Group.GetAllItems());

                    OpcProvider.Stop();
                    OpcServer.StartSuppression = true;

                    this.Structure = new(this.Group);

                    OpcServer.StartSuppression = false;
                    OpcProvider.Start();
                }

                ChangedCollector.Instance.Reset();
            }
        }

        /// <summary>
        /// Walks the XML once with a forward-only reader. A Channel becomes the root, each Device a
        /// child group of it, each TagGroup a group under the device or the previous TagGroup, and
        /// each Tag a DAItem in the current group. Example: Channel C &gt; Device D &gt; TagGroup A
        /// &gt; Tag T gives C containing D containing A holding T; closing A sets group back to
        /// prevGroup, which is null here, and closing D clears both.
        /// </summary>
        private void ImportStructure(string? filePath) {
            if(!string.IsNullOrEmpty(filePath) && File.Exists(filePath)) {
                using XmlReader reader = XmlReader.Create(filePath);
                DAServerGroup? channel = null;
                DAServerGroup? plc = null;
                DAServerGroup? group = null;
                DAServerGroup? prevGroup = null;
                while(reader.Read()) {
                    switch(reader.NodeType) {
                        case XmlNodeType.Element:
                            // The name helpers read ahead inside the element, so the nodes they
                            // pass over are never seen by this loop; a Channel's name comes from
                            // the first Name element after its start tag.
                            if(reader.LocalName.Equals("Channel")) {
                                channel = new DAServerGroup() {
                                    Name = this.GetNameElement(reader)
                                };
                            } else if(reader.LocalName.Equals("Device")) {
                                plc = new DAServerGroup() {
                                    Name = this.GetNameElement(reader)
                                };
                                if(channel is not null) {
                                    channel.Groups.Add(plc);
                                }
                            } else if(reader.LocalName.Equals("TagGroup")) {
                                prevGroup = group;
                                group = new DAServerGroup() {
                                    Name = this.GetNameElement(reader)
                                };
                                if(prevGroup is not null) {
                                    prevGroup.Groups.Add(group);
                                } else if(plc is not null) {
                                    plc.Groups.Add(group);
                                }
                            } else if(reader.LocalName.Equals("Tag")) {
                                DAItem item = new DAItem() {
                                    Name = this.GetNameElement(reader),
                                    Value = this.GetValueElement(reader)
                                };
                                if(group is not null) {
                                    group.Items.Add(item);
                                }
                            }
                            break;
                        case XmlNodeType.EndElement:
                            if(reader.LocalName.Equals("Device")) {
                                prevGroup = null;
                                group = null;
                            } else if(reader.LocalName.Equals("TagGroup")) {
                                group = prevGroup;
                            }
                            break;
                    }
                }
                // Only the last Channel read becomes Group; a file with no Channel element sets
                // Group to null.
                this.Group = channel;
                // The imported tree has no file yet: Save asks for one instead of overwriting the last.
                this.StructurePath = string.Empty;
                this.OnPropertyChanged(nameof(this.Title));
            } else {
                return;
            }

            // Runs when a file was read and Group is non-null, rebuilding the tree with the
            // same stop, suppress and restart sequence as OpenStructure and registering it for
            // change tracking.
            if(this.Group is not null) {
                DAItem.Clear();
                DAItem.InitIdService(this.Group.GetAllItems());

                OpcProvider.Stop();
                OpcServer.StartSuppression = true;

                this.Structure = new(this.Group);

                OpcServer.StartSuppression = false;
                OpcProvider.Start();

                ChangedCollector.Instance.Reset();
                ChangedCollector.Instance.Add(this.Structure);
            }
        }

        /// <summary>
        /// Advances to the next Name element and returns its text, leaving the reader on that text
        /// node. An empty Name element, or reaching the end of the document, gives an empty string.
        /// </summary>
        private string GetNameElement(XmlReader reader) {
            while(reader.Read()) {
                if(reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("Name")) {
                    reader.Read();
                    if(reader.NodeType == XmlNodeType.Text) {
                        return reader.Value;
                    } else {
                        return string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Called right after GetNameElement for a Tag, so the DataType element must follow Name.
        /// Byte maps to DaByteValue, Long to DaIntValue, DWord to DaUIntValue, LLong to
        /// DaLongValue, and Float, Double and String to their matching types. An empty DataType
        /// element, or no DataType at all, yields DaStringValue.
        /// </summary>
        private DABaseValue GetValueElement(XmlReader reader) {
            while(reader.Read()) {
                if(reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("DataType")) {
                    reader.Read();
                    if(reader.NodeType == XmlNodeType.Text) {
                        if(reader.Value.Equals("Byte")) {
                            return new DaByteValue();
                        } else if(reader.Value.Equals("Long")) {
                            return new DaIntValue();
                        } else if(reader.Value.Equals("DWord")) {
                            return new DaUIntValue();
                        } else if(reader.Value.Equals("LLong")) {
                            return new DaLongValue();
                        } else if(reader.Value.Equals("Float")) {
                            return new DaFloatValue();
                        } else if(reader.Value.Equals("Double")) {
                            return new DaDoubleValue();
                        } else if(reader.Value.Equals("String")) {
                            return new DaStringValue();
                        }
                    } else {
                        return new DaStringValue();
                    }
                }
            }
            return new DaStringValue();
        }

        #endregion
    }
}
