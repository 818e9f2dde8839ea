/*
 * A base project view model whose IProjectViewModel members are plain virtual properties, so this
 * class just stores values in memory until a subclass overrides them. It also provides the
 * observable form and function-key collections and no-op defaults for the extension, paste and
 * message hooks.
 */
using System.Collections.ObjectModel;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.MongoDb.Connection.Wpf.ViewModel;
using DataAccess.OpcConnection.Wpf.ViewModel;
using DataAccess.OpcUA.OpcUAConnection.Wpf.ViewModel;
using Shared.Format;
using Trainer.Model.Form.Interface;
using Trainer.Model.Interface;
using Trainer.Model.Project.Interface;
using Trainer.Model.ViewModel;
using Trainer.MQ.Connection.Wpf.ViewModel;

namespace Trainer.Model.Project.ViewModel
{
    /// <summary>
    /// Default implementation of IProjectViewModel. The hook methods do nothing here.
    /// </summary>
    public class BaseProjectViewModel : BaseViewModel, IProjectViewModel
    {
        #region Properties

        #region IProjectViewModel

        public virtual bool UsingFullPaths { get; set; }
        public virtual float Pulse { get; set; }
        public virtual byte MaxShowedFaceplates { get; set; }
        public virtual byte MaxPinnedFaceplates { get; set; }
        public virtual bool IsEnabledTrend { get; set; }
        public virtual bool IsEnabledFlushTrendOnQuit { get; set; }
        public virtual uint TrendDuration { get; set; }
        public virtual uint AlarmsDepthStorage { get; set; }
        public virtual bool IsEnabledOfLoadingLogics { get; set; }
        public virtual bool ShowOnlyUnacknowledgedAlarms { get; set; }
        public virtual bool IsLockedItems { get; set; }

        public virtual TagBindingViewModel ModelPreparationFlagBinding { get; set; }
        public virtual TagBindingViewModel UserTaskBinding { get; set; }
        public virtual TagBindingViewModel CurrentTaskTimeSecondsBinding { get; set; }
        public virtual TagBindingViewModel ClearMessagesInvokerBinding { get; set; }

        public virtual NumberDecimalSeparators NumberDecimalSeparator { get; set; }
        /// <summary>
        /// Get-only and not overridden here, so FileName and Title stay null in the base class.
        /// </summary>
        public virtual string FileName { get; }
        /// <summary>
        /// Only this class or a subclass can set it.
        /// </summary>
        public virtual long ElapsedTimeOfReadProcessInMs { get; protected set; }

        public virtual string Title { get; }
        public virtual OpcConnectionDetailsViewModel OpcConnection { get; set; }
        public virtual MqConnectionDetailsViewModel MqConnection { get; set; }
        public virtual OpcUAConnectionDetailsViewModel OpcUAConnection { get; set; }
        public virtual DataAccessEngineType ConnectionType { get; set; }

        public virtual bool UseLocalFileDbForMessages { get; set; }
        public virtual MongoDbConnectionDetailsViewModel MessagesDbConnection { get; set; }

        public virtual int ReadInterval { get; set; }
        public virtual int TrendStorageMaximumSizeInMb { get; set; }
        public virtual int MaximumMessagesCount { get; set; }
        /// <summary>
        /// The only interface property here that is not virtual, so subclasses cannot override it.
        /// </summary>
        public ITopScreensPanelViewModel TopScreens { get; set; }
        public virtual string LogoFilePath { get; set; }
        #endregion





        /// <summary>
        /// Created inline so these collections are never null unless a subclass replaces them
        /// through the protected setters.
        /// </summary>
        public ObservableCollection<IFormViewModel> Forms { get; protected set; } = new ObservableCollection<IFormViewModel>();
        public ObservableCollection<IFormViewModel> NoWindowForms { get; protected set; } = new ObservableCollection<IFormViewModel>();
        public ObservableCollection<FuncKeyViewModel> FuncKeys { get; protected set; } = new ObservableCollection<FuncKeyViewModel>();



        #endregion

        #region Constructor

        public BaseProjectViewModel()
        {
            // Expanded comes from BaseViewModel; the project node starts expanded.
            Expanded = true;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Empty by default, so calling it on this base class changes nothing.
        /// </summary>
        public virtual void ApplyExistedMessagesToItemStates()
        {

        }

        /// <summary>
        /// Returns null here, so callers have to handle a missing extension.
        /// </summary>
        public virtual ProjectExtension GetExtension() => null;

        /// <summary>
        /// Ignores the copy in this base class.
        /// </summary>
        public virtual void PasteForm(Form.ViewModel.BaseFormViewModel copy) { }

        /// <summary>
        /// Always returns "Project", whatever the project's name or file.
        /// </summary>
        public override string ToString()
        {
            return "Project";
        }


        #endregion
    }
}
