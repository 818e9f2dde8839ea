/*
 * Presents one stored form to the editor and the viewer as a bindable object, writing every
 * persisted setting straight into the wrapped ModelForm and raising change notices for the
 * properties derived from it. The constructor builds view models for the form's groups and loose
 * items and files them into Groups, Items, CanvasItems and TreeItems. It wires each one through
 * InitFormItem, registers the form in SharedForms and creates the commands. In the viewer it also
 * subscribes four tag bindings whose read values become the form's own group indicator state.
 * Items report alarm changes upward: EvaluateAttentionValue aggregates them, updates
 * GroupIndicator and the Owner, and raises the form's own event. The editor commands (new, remove,
 * rename, copy, paste, group, ungroup) keep the view-model collections and _modelForm.Items and
 * _modelForm.Groups in step.
 */
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Interfaces.Model;
using DataAccess.Interfaces.Service;
using DataAccess.Service;
using Shared.Helpers;
using Shared.MvvmHelpers;
using Shared.MvvmHelpers.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Trainer.Alarm.GroupState;
using Trainer.Alarm.Storage;
using Trainer.CustomAttributes;
using Trainer.CustomEventArgs;
using Trainer.GroupIndicator.Interfaces;
using Trainer.Helpers;
using Trainer.InputDialogs.InputStringDialog.ViewModel;
using Trainer.InputDialogs.InputStringItemDialog.ViewModel;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Model.Form.Interface;
using Trainer.Model.GroupItems;
using Trainer.Model.GroupItems.ViewModel;
using Trainer.Model.Item;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.AlarmsListView.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.Settings;

namespace Trainer.Model.Form.ViewModel;

/// <summary>
/// Most state lives in _modelForm; only the zoom, the path mode and the four last-read tag codes
/// are held on the view model itself.
/// </summary>
public class FormViewModel : BaseFormViewModel
{
    /// <summary>
    /// Backing model for every persisted property; getters and setters go to it directly, so no
    /// value is cached here.
    /// </summary>
    private readonly ModelForm _modelForm;
    /// <summary>
    /// Passed to ConvertPath when the background image path is stored, and pushed down to every
    /// group and canvas item.
    /// </summary>
    private bool _usingFullPaths;
    /// <summary>
    /// Project and bus are handed to each model item and group view model, and reused for new,
    /// copied and pasted items.
    /// </summary>
    private BaseViewModel _project;
    private WeakEventsBus? _eventsBus;

    /// <summary>
    /// Last integer read from each of the four tag bindings; null until the first successful read,
    /// which leaves the matching part of GetGroupIndicatorState unset.
    /// </summary>
    private int? _alarmCode;
    private int? _warningCode;
    private int? _ackAlarmCode;
    private int? _ackWarningCode;

    /// <summary>
    /// 1 is the starting zoom; a new value is forwarded to every canvas item.
    /// </summary>
    private double _formZoom = 1;
    private IGroupIndicatorViewModel? _groupIndicator;

    #region PropertyChanged properties

    [Description("Описание формы")]
    [DescriptionLocalize("Form_Description")]
    [Category("Текст")]
    [CategoryLocalize("CategoryText")]
    public override string Description
    {
        get => _modelForm.Description;
        // Besides the property notice, the description-changed event is raised for listeners that
        // do not use property binding.
        set
        {
            _modelForm.Description = value;
            OnPropertyChanged("Description");
            OnDescriptionChangedEvent();
        }
    }

    [Description("Цвет фона")]
    [DescriptionLocalize("Form_FormColor")]
    [Category("Внешний вид")]
    [CategoryLocalize("CategoryView")]
    public override Color FormColor
    {
        get => _modelForm.FormColor;
        // FormBackgroundBrush is also notified because, when no image is shown, the brush is built
        // from this colour.
        set
        {
            _modelForm.FormColor = value;
            OnPropertyChanged();
            OnPropertyChanged("FormBackgroundBrush");
        }
    }

    [Description("Ширина")]
    [DescriptionLocalize("Form_FormWidth")]
    [Category("Размер")]
    [CategoryLocalize("CategorySize")]
    public override double FormWidth
    {
        // The model's FormSize must be set before width or height is read or written; the
        // null-forgiving access throws otherwise.
        get => _modelForm.FormSize!.Width;
        set
        {
            _modelForm.FormSize!.Width = value;
            OnPropertyChanged();
        }
    }

    [Description("Высота")]
    [DescriptionLocalize("Form_FormHeight")]
    [Category("Размер")]
    [CategoryLocalize("CategorySize")]
    public override double FormHeight
    {
        get => _modelForm.FormSize!.Height;
        set
        {
            _modelForm.FormSize!.Height = value;
            OnPropertyChanged();
        }
    }

    [Description("Имя формы")]
    [DescriptionLocalize("Tag_FormName")]
    [Category("Конфигурация")]
    [CategoryLocalize("CategoryConfiguration")]
    public override string Name
    {
        get => _modelForm.Name;
        // After the rename, every canvas item, including group members, gets OnParentChanged so
        // that values it derives from its parent form are refreshed.
        set
        {
            _modelForm.Name = value;
            OnPropertyChanged();

            foreach (IFormItemViewModel formItemViewModel in CanvasItems)
            {
                ((BaseViewModel)formItemViewModel).OnParentChanged();
            }
        }
    }

    [Browsable(false)]
    [DescriptionLocalize("Tag_Select")]
    [Category("Конфигурация")]
    [CategoryLocalize("CategoryConfiguration")]
    public override bool Selected
    {
        get => _selected;
        // Only a real change does anything. Selecting the form clears every other selection and
        // makes the form the single selected, expanded and opened entity; deselecting just removes
        // it from SelectedEntities.
        set
        {
            if (_selected != value)
            {
                SetValue(ref _selected, value);

                if (_selected)
                {
                    // Iterating over a copy is needed because setting Selected to false on an
                    // entity can remove it from SelectedEntities, and changing a collection while
                    // enumerating it would throw.
                    IEnumerable<BaseViewModel> copy = EditorMainViewModel.SelectedEntities.ToArray();
                    foreach (BaseViewModel entity in copy)
                    {
                        entity.Selected = false;
                    }

                    BaseViewModel[] baseViewModels = EditorMainViewModel.SelectedGroups.ToArray();
                    foreach (BaseViewModel group in baseViewModels)
                    {
                        group.Selected = false;
                    }

                    // Cleared again after the loop so that entries not removed by their own
                    // setters do not remain selected together with the form.
                    EditorMainViewModel.SelectedEntities.Clear();

                    EditorMainViewModel.Expand(this);
                    EditorMainViewModel.SelectedEntities.Add(this);
                    EditorMainViewModel.SelectedEntity = this;
                    EditorMainViewModel.SetOpenedForm(this);
                }
                else
                {
                    EditorMainViewModel.SelectedEntities.Remove(this);
                }
            }
        }
    }

    [Description("Картинка фона")]
    [DescriptionLocalize("Form_FormImage")]
    [Category("Внешний вид")]
    [CategoryLocalize("CategoryView")]
    [FileNameEditor]
    public override string BackgroundImageFilePath
    {
        // The getter returns the resolved full path, while the setter stores the ConvertPath form
        // of the value for the current UsingFullPaths mode.
        get => GetFullPath(_modelForm.BackgroundImageFilePath);
        set
        {
            _modelForm.BackgroundImageFilePath = ConvertPath(value, UsingFullPaths);
            OnPropertyChanged();
            OnPropertyChanged("ShowBackgroundImageAvailable");
            OnPropertyChanged("FormBackgroundBrush");
        }
    }

    [Description("Показывать картинку фона")]
    [DescriptionLocalize("Form_ShowBackgroundImage")]
    [Category("Внешний вид")]
    [CategoryLocalize("CategoryView")]
    public override bool ShowBackgroundImage
    {
        get => _modelForm.ShowBackgroundImage;
        set

        {
            _modelForm.ShowBackgroundImage = value;
            OnPropertyChanged();
            OnPropertyChanged("ShowBackgroundImageAvailable");
            OnPropertyChanged("FormBackgroundBrush");
        }
    }

    /// <summary>
    /// Checked on every read, including a File.Exists call, so a missing image file makes the brush
    /// fall back to FormColor without any flag changing.
    /// </summary>
    [Browsable(false)]
    public override bool ShowBackgroundImageAvailable => ShowBackgroundImage && !string.IsNullOrEmpty(BackgroundImageFilePath) && File.Exists(BackgroundImageFilePath);

    [Browsable(false)]
    public override bool UsingFullPaths
    {
        get => _usingFullPaths;
        // Setting this re-encodes the stored background path and passes the mode on to every
        // canvas item.
        set
        {
            _usingFullPaths = value;
            if (!string.IsNullOrEmpty(_modelForm.BackgroundImageFilePath))
            {
                // Assigning the path to itself runs the full path from the getter through
                // ConvertPath with the new mode, which rewrites the stored form; this is skipped
                // when no path is stored.
                BackgroundImageFilePath = BackgroundImageFilePath;
            }

            foreach (IFormItemViewModel formItemViewModel in CanvasItems)
            {
                formItemViewModel.UsingFullPaths = UsingFullPaths;
            }
        }
    }

    [DescriptionLocalize("Form_FormZoom")]
    [Browsable(false)]
    public double FormZoom
    {
        get => _formZoom;
        set
        {
            // The zoom is applied to every canvas item, group members included, after the form's
            // own value changes.
            SetValue(ref _formZoom, value);

            foreach (IFormItemViewModel formItemViewModel in CanvasItems)
            {
                formItemViewModel.FormZoom = FormZoom;
            }
        }
    }

    [Description("Оконная форма")]
    [DescriptionLocalize("Form_IsWindowForm")]
    [Category("Внешний вид")]
    [CategoryLocalize("CategoryView")]
    public override bool IsWindowForm
    {
        get => _modelForm.IsWindowForm;
        set
        {
            _modelForm.IsWindowForm = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The four binding wrappers are the grid editors for the hidden Source strings below; the
    /// constructor subscribes each one to copy a newly chosen source into its string.
    /// </summary>
    [Description("Источник условия события для аварии")]
    [DescriptionLocalize("Form_AlarmCondition")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [CommonBindingIndicator]
    public TagBindingViewModel AlarmConditionBinding { get; set; }

    [Description("Источник условия события для предупреждения")]
    [DescriptionLocalize("Form_WarningCondition")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [CommonBindingIndicator]
    public TagBindingViewModel WarningConditionBinding { get; set; }

    [Description("Источник подтверждение аварии")]
    [DescriptionLocalize("Form_AckAlarm")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [CommonBindingIndicator]
    public TagBindingViewModel AckAlarmBinding { get; set; }

    [Description("Источник подтверждение предупреждения")]
    [DescriptionLocalize("Form_AckWarning")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [CommonBindingIndicator]
    public TagBindingViewModel AckWarningBinding { get; set; }

    /// <summary>
    /// Hidden from the grid and persisted in the model; it is edited through AlarmConditionBinding.
    /// </summary>
    [Description("Источник условия события для аварии")]
    [DescriptionLocalize("Form_AlarmCondition")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [Browsable(false)]
    public string AlarmConditionSource
    {
        get => _modelForm.AlarmConditionSource;
        set
        {
            _modelForm.AlarmConditionSource = value;
            OnPropertyChanged();
        }
    }

    [Description("Источник условия события для предупреждения")]
    [DescriptionLocalize("Form_WarningCondition")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [Browsable(false)]
    public string WarningConditionSource
    {
        get => _modelForm.WarningConditionSource;
        set
        {
            _modelForm.WarningConditionSource = value;
            OnPropertyChanged();
        }
    }

    [Description("Источник подтверждение аварии")]
    [DescriptionLocalize("Form_AckAlarm")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [Browsable(false)]
    public string AckAlarmSource
    {
        get => _modelForm.AckAlarmSource;
        set
        {
            _modelForm.AckAlarmSource = value;
            OnPropertyChanged();
        }
    }

    [Description("Источник подтверждение предупреждения")]
    [DescriptionLocalize("Form_AckWarning")]
    [Category("Теги")]
    [CategoryLocalize("CategoryTags")]
    [Browsable(false)]
    public string AckWarningSource
    {
        get => _modelForm.AckWarningSource;
        set
        {
            _modelForm.AckWarningSource = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// When true, EvaluateAttentionValue combines the group states of the items and of OwnHierarchy
    /// into this form's indicator and re-evaluates the Owner.
    /// </summary>
    [Description("Использовать состояние группы себя")]
    [DescriptionLocalize("Form_UseSelfGroupState")]
    [Category("Видимое")]
    [CategoryLocalize("CategoryInvisible")]
    public bool UseSelfGroupState
    {
        get => _modelForm.UseSelfGroupState;
        set
        {
            _modelForm.UseSelfGroupState = value;
            OnPropertyChanged();
        }
    }

    [Browsable(false)]
    public override Brush FormBackgroundBrush
    {
        // A new brush is created on every read: an image brush from the resolved path when the
        // image is available, otherwise a solid brush of FormColor.
        get
        {
            if (ShowBackgroundImageAvailable)
            {
                return new ImageBrush(new BitmapImage(new Uri(BackgroundImageFilePath)));
            }

            return new SolidColorBrush(FormColor);
        }
    }

    /// <summary>
    /// Can be null; the tag read handlers and EvaluateAttentionValue leave the state untouched when
    /// it is.
    /// </summary>
    [Browsable(false)]
    public override IGroupIndicatorViewModel GroupIndicator
    {
        get => _groupIndicator;
        set => SetValue(ref _groupIndicator, value);
    }

    /// <summary>
    /// These three are written by EvaluateAttentionValue from the current states of the
    /// alarm-capable canvas items.
    /// </summary>
    [Browsable(false)]
    public override bool AttentionValue { get; protected set; }
    [Browsable(false)]
    public override bool HasAlarm { get; protected set; }
    [Browsable(false)]
    public override AlarmItem? MostImportantActiveAlarm { get; protected set; }

    #endregion

    [Browsable(false)]
    public override bool IsForm => true;

    [Browsable(false)]
    public override string FileName => _modelForm.FileName;

    #region Commands

    public ICommand OpenBackgroundImageCommand { get; set; }
    public ICommand CopyCommand { get; set; }
    public ICommand SetDefaultSizeCommand { get; set; }

    #endregion

    public FormViewModel(ModelForm modelForm, BaseViewModel project, WeakEventsBus eventsBus)
        : base(eventsBus)
    {
        // A null model is rejected at once, because every property reads through it.
        _modelForm = modelForm ?? throw new ArgumentNullException("FormViewModel argument modelForm is null.");
        _project = project;
        _eventsBus = eventsBus;

        #region Init bindings

        // Each binding starts from the source stored in the model and writes any later change back
        // through the matching Source property.
        AlarmConditionBinding = new TagBindingViewModel(AlarmConditionSource)
            .Subscribe(source =>
        {
            AlarmConditionSource = source;
        });

        WarningConditionBinding = new TagBindingViewModel(WarningConditionSource)
            .Subscribe(source =>
            {
                WarningConditionSource = source;
            });

        AckAlarmBinding = new TagBindingViewModel(AckAlarmSource)
            .Subscribe(source =>
            {
                AckAlarmSource = source;
            });

        AckWarningBinding = new TagBindingViewModel(AckWarningSource)
            .Subscribe(source =>
            {
                AckWarningSource = source;
            });

        #endregion Init bindings

        // Model items get the bus and project before any of their view models are read below.
        foreach (ModelFormItem modelItem in modelForm.Items)
        {
            modelItem.EventsBus = _eventsBus;
            modelItem.Project = _project;
        }
        // ToArray runs GetViewModel once per group, so Groups, TreeItems and the loop below share
        // the same instances.
        IEnumerable<GroupViewModel> groups = modelForm.Groups
            .Select(e => e.GetViewModel(_project, _eventsBus))
            .ToArray();

        Groups = new ObservableCollection<GroupViewModel>(groups);
        TreeItems = new ObservableCollection<BaseViewModel>(groups);

        // Group members go onto the canvas but are parented to their group rather than the form,
        // and they are not added to Items or TreeItems, where the group stands for them.
        foreach (GroupViewModel group in groups)
        {
            group.UsingFullPaths = UsingFullPaths;
            group.Parent = this;

            foreach (IFormItemViewModel groupItem in group.Items)
            {
                CanvasItems.Add(groupItem);
                groupItem.Parent = group;

                InitFormItem(groupItem);
            }
        }

        // Items holds only the ungrouped items; grouped ones are reached through their group.
        Items = new ObservableCollection<IFormItemViewModel>();

        // Index of the item whose view model last threw. If item 3 fails, the user is warned, i
        // stays at 3 and the item is retried. If it fails again at the same index, a second
        // warning is shown and i moves on, so the item is skipped. If the retry succeeds, the item
        // is added as usual. A null view model is skipped without a warning.
        int failedIndex = -1;
        for (int i = 0; i < modelForm.Items.Count;)
        {
            ModelFormItem formItem = modelForm.Items[i];

            try
            {
                IFormItemViewModel? viewModel = formItem.ViewModel;

                if (viewModel != null)
                {
                    Items.Add(viewModel);
                }

                i++;
            }
            catch (Exception e)
            {
                bool reload = failedIndex != i;
                string message = reload ? $"{e.GetType()}{Environment.NewLine}Будет выполнена повторная загрузка" : $"{e.GetType()}";
                string caption = $"Загрузка {formItem.Name}";

                MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                failedIndex = i;
                if (!reload)
                {
                    i++;
                }
            }
        }

        // Loose items are added only after loading finishes, so a retried item never reaches the
        // collections twice.
        foreach (IFormItemViewModel formItemViewModel in Items)
        {
            CanvasItems.Add(formItemViewModel);
            TreeItems.Add(formItemViewModel as BaseViewModel);
            formItemViewModel.Parent = this;
            InitFormItem(formItemViewModel);
        }

        // Registered under the current Name; Rename and the remove command update this
        // registration.
        SharedForms.AddOrUpdate(this);

        #region Init commands

        NewItemCommand = new ViewCommand(ExecuteNewItemCommand);
        RemoveCommand = new ViewCommand(ExecuteRemoveCommand);
        OpenBackgroundImageCommand = new ViewCommand(ExecuteOpenBackgroundImageCommand);
        RenameCommand = new ViewCommand(ExecuteRenameCommand);
        CopyCommand = new ViewCommand(ExecuteCopyCommand);
        PasteCommand = new ViewCommand(ExecutePasteCommand, CanExecutePasteCommand);
        SetDefaultSizeCommand = new ViewCommand(ExecuteSetDefaultSizeCommand);

        #endregion

        // Tag reads are subscribed only in the viewer and only for bindings that are set; the
        // codes of unset bindings stay null.
        if (UsedInViewer)
        {
            if (AlarmConditionBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(AlarmConditionBinding.CurrentBinding);
                AlarmConditionBinding.ValueReaded += AlarmConditionReadedHandler;
            }
            if (WarningConditionBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(WarningConditionBinding.CurrentBinding);
                WarningConditionBinding.ValueReaded += WarningConditionReadedHandler;
            }
            if (AckAlarmBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(AckAlarmBinding.CurrentBinding);
                AckAlarmBinding.ValueReaded += AckAlarmReadedHandler;
            }
            if (AckWarningBinding.IsSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(AckWarningBinding.CurrentBinding);
                AckWarningBinding.ValueReaded += AckWarningReadedHandler;
            }
        }
    }

    /// <summary>
    /// Every item gets the form's path mode and its alarms initialised. In the viewer it also gets
    /// the alarm and acknowledge subscriptions, and its full name is recorded once. In the editor
    /// an alarms list is sized to the form.
    /// </summary>
    private void InitFormItem(IFormItemViewModel viewModel)
    {
        viewModel.UsingFullPaths = UsingFullPaths;
        viewModel.InitAlarms();

        if (UsedInViewer)
        {
            // Only items configured with the AckTheForm command can acknowledge the whole form.
            if (viewModel.CustomCommandType == CustomCommand.AckTheForm)
            {
                viewModel.AckTheFormEvent += AckTheFormEventHandler;
            }

            viewModel.EvaluatedAlarmSignsEvent += EvaluatedAlarmSignsEventHandler;

            // The Contains check keeps each non-empty full name in _itemsHash at most once, even
            // when several items share it.
            if (!string.IsNullOrEmpty(viewModel.ItemFullName) && !_itemsHash.Contains(viewModel.ItemFullName))
            {
                _itemsHash.Add(viewModel.ItemFullName);
            }
        }

        if (UsedInEditor)
        {
            if (viewModel is AlarmsListViewModel al)
            {
                al.ArrangeSize(FormWidth, FormHeight);
            }
        }
    }

    /// <summary>
    /// Assigns file paths only; nothing is written here except by group.Save. With project file
    /// C:\P\proj.prj and form Main, the form becomes C:\P\Main\Main.form and an item Pump becomes
    /// C:\P\Main\Pump.item. An empty project file name changes nothing.
    /// </summary>
    public override void Save(string projectFileName)
    {
        if (!string.IsNullOrEmpty(projectFileName))
        {
            string projectFolder = Path.GetDirectoryName(projectFileName);
            string folder = Path.Combine(projectFolder, Name);
            _modelForm.FileName = Path.Combine(folder, Name + ".form");

            foreach (GroupViewModel group in Groups)
            {
                group.Save(folder);
            }

            foreach (ModelFormItem item in _modelForm.Items)
            {
                item.FileName = Path.Combine(folder, item.Name + ".item");
            }
        }
    }

    public override BaseFormViewModel? Copy()
    {
        // The model is copied and given a fresh view model with the same project and bus; the
        // result is null if that view model is not a BaseFormViewModel.
        return _modelForm.Copy().GetViewModel(_project, _eventsBus!) as BaseFormViewModel;
    }

    public void Rename(string formName)
    {
        // The SharedForms entry is removed under the old name before Name changes, then re-added
        // under the new one.
        SharedForms.Remove(Name);

        string oldName = Name;

        // The view model keeps the bare name ("Pump.form" becomes "Pump"), while the model
        // receives the full file name.
        Name = Path.GetFileNameWithoutExtension(formName);
        _modelForm.Rename(formName);
        OnRenamedEvent(oldName, Name);

        SharedForms.AddOrUpdate(this);
    }

    public override void AddModelTo(List<ModelForm> forms)
    {
        forms.Add(_modelForm);
    }

    public override void RemoveModelFrom(List<ModelForm> forms)
    {
        forms.Remove(_modelForm);
    }

    public override void Acknowledge()
    {
        // Acknowledges every canvas item, including the members of groups.
        foreach (IFormItemViewModel formItemViewModel in CanvasItems)
        {
            formItemViewModel.AcknowledgeAll();
        }
    }

    /// <summary>
    /// Runs only in the viewer. The form's flags and most important alarm are derived from the
    /// items that can alarm, and when UseSelfGroupState is set their group states are folded into
    /// the indicator. The form's own evaluated event is raised in both cases, so its parent can
    /// re-evaluate.
    /// </summary>
    public override void EvaluateAttentionValue()
    {
        if (UsedInViewer)
        {
            // Snapshot of the alarm-capable items, which are queried several times below.
            var items = new List<IFormItemViewModel>(CanvasItems.Where(e => e.CanAlarm));

            AttentionValue = items.Any(e => e.AttentionValue);
            HasAlarm = items.Any(e => e.HasAlarm);

            var activeAlarmItems = items
                .Where(e => e.MostImportantActiveAlarm is not null)
                .Select(e => e.MostImportantActiveAlarm!);
            MostImportantActiveAlarm = AlarmItem.GetMostImportantActiveAlarmItem(activeAlarmItems);

            if (UseSelfGroupState)
            {
                List<GroupIndicatorState> indicatorStates = new List<GroupIndicatorState>();
                indicatorStates.AddRange(items.Where(e => e.GroupState is not null).Select(e => e.GroupState!));
                indicatorStates.AddRange(OwnHierarchy.Where(e => e.GroupIndicator?.GroupState is not null).Select(e => e.GroupIndicator!.GroupState!));

                // The states are folded from left to right: with s0, s1 and s2 the result is
                // Concat(Name, Concat(Name, s0, s1), s2). With no states at all, the indicator
                // keeps its previous state.
                GroupIndicatorState? state = indicatorStates.FirstOrDefault();
                if (state is not null)
                {
                    for (var i = 1; i < indicatorStates.Count; ++i)
                    {
                        state = GroupIndicatorState.Concat(Name, state, indicatorStates[i]);
                    }

                    GroupIndicator?.SetGroupState(state);
                }

                // The Owner is re-evaluated so that the combined state moves up the hierarchy.
                Owner?.EvaluateAttentionValue();
            }

            OnEvaluatedAlarmSignsEvent();
        }
    }

    public override void CreateMiniTrend(IFormItemViewModel itemViewModel)
    {
    }

    public override void MoveCanvasContent(Point offset)
    {
        // Moves only the selected canvas items, group members included. An offset of (5, -2) moves
        // an item at (10, 10) to (15, 8).
        foreach (IFormItemViewModel canvasItem in CanvasItems.Where(e => e.Selected))
        {
            canvasItem.X = canvasItem.X + offset.X;
            canvasItem.Y = canvasItem.Y + offset.Y;
        }
    }

    public override void CloseWindowForm()
    {
        // The window to close is found from the mouse position, not from this view model; nothing
        // happens when no window is found.
        Window? window = WindowsHelper.GetWindowFromMousePosition();

        window?.Close();
    }

    public override void UnselectItems()
    {
        // Clears SelectedView on ungrouped items only.
        foreach (IFormItemViewModel item in Items)
        {
            item.SelectedView = false;
        }
    }

    public override List<BaseViewModel> GetGroups()
    {
        return Groups.OfType<BaseViewModel>().ToList();
    }

    public override void RemoveCanvasItem(BaseViewModel viewModel)
    {
        // Only the canvas changes; Items, TreeItems and the model are left as they are.
        CanvasItems.Remove(viewModel as IFormItemViewModel);
    }

    public override void AddCanvasItem(BaseViewModel viewModel)
    {
        CanvasItems.Add(viewModel as IFormItemViewModel);
    }

    public override void Grouping()
    {
        // CreateGroup returns null when the name prompt is cancelled, and then nothing is
        // regrouped.
        ModelGroup? group = CreateGroup();

        if (group is not null)
        {
            // ToArray is needed because Items is changed inside the loop. The moved items stay in
            // CanvasItems, since they are still drawn, now as group members.
            IEnumerable<BaseFormItemViewModel> childrenItems = Items.Where(e => e.Selected).OfType<BaseFormItemViewModel>().ToArray();
            foreach (BaseFormItemViewModel childrenItem in childrenItems)
            {
                Items.Remove(childrenItem);
                TreeItems.Remove(childrenItem);
                childrenItem.RemoveModelFrom(_modelForm.Items);
                childrenItem.AddModelTo(group.Items);
                group.ViewModel.Items.Add(childrenItem);
                childrenItem.Parent = group.ViewModel;
            }

            _modelForm.MoveItemsToGroup(group, childrenItems);
            // The group is selected in place of its items, which are selected through it from now on.
            group.ViewModel.Selected = true;
        }
    }

    public override void Ungroup(object group)
    {
        // Anything other than a ModelGroup is ignored. Members return to Items, TreeItems and the
        // model's items, and are reparented to the form; CanvasItems already holds them.
        if (group is ModelGroup modelGroup)
        {
            foreach (ModelFormItem item in modelGroup.Items)
            {
                Items.Add(item.ViewModel);
                TreeItems.Add(item.ViewModel as BaseViewModel);
                _modelForm.Items.Add(item);
                item.ViewModel.Parent = this;
            }

            _modelForm.MoveItemsFromGroup(modelGroup);

            // The group is removed from the view collections and the model only after its members
            // have been moved out.
            Groups.Remove(modelGroup.ViewModel);
            TreeItems.Remove(modelGroup.ViewModel);
            _modelForm.Groups.Remove(modelGroup);
            modelGroup.Items.Clear();
            modelGroup.Remove();
        }
    }

    public override void ItemRemovedHandler(object sender)
    {
        // A removed item leaves all three view collections and the model; a removed group leaves
        // Groups and TreeItems, its members leave the canvas, and its model leaves
        // _modelForm.Groups.
        if (sender is BaseFormItemViewModel formItemViewModel)
        {
            Items.Remove(formItemViewModel);
            CanvasItems.Remove(formItemViewModel);
            TreeItems.Remove(formItemViewModel);
            formItemViewModel.RemoveModelFrom(_modelForm.Items);
        }
        else if (sender is GroupViewModel groupViewModel)
        {
            Groups.Remove(groupViewModel);

            foreach (IFormItemViewModel item in groupViewModel.Items)
            {
                CanvasItems.Remove(item);
            }
            TreeItems.Remove(groupViewModel);

            groupViewModel.RemoveModelFrom(_modelForm.Groups);
        }
    }

    public override void OpenTabFormHandler(object sender)
    {
        // Only a sender that is a form item triggers the event, and the form itself is passed on
        // as the sender.
        if (sender is IFormItemViewModel)
        {
            _eventsBus.OnOpenTabFormEvent(this, EventArgs.Empty);
        }
    }

    public override void RenameItemHandler(object sender)
    {
        // Names must be unique among the ungrouped items only. A cancelled or empty entry leaves
        // the item unchanged; otherwise ".item" is appended before Rename.
        IFormItemViewModel formItemViewModel = sender as IFormItemViewModel;

        if (formItemViewModel is not null)
        {
            string newName = new InputStringViewModel("Item")
            {
                ForbiddenStrings = Items.Select(e => e.Name).ToList(),
                Text = formItemViewModel.Name,
            }.GetString();

            if (!string.IsNullOrEmpty(newName))
            {
                string newFileName = newName + ".item";

                formItemViewModel.Rename(newFileName);
            }
        }
    }

    private void ExecuteNewItemCommand(object parameter)
    {
        // The dialog supplies both the name and the item type; a new item is created only when
        // both are given.
        var viewModel = new InputStringItemViewModel(_eventsBus, _project)
        {
            ForbiddenStrings = Items.Select(e => e.Name).ToList()
        };
        string newName = viewModel.GetString();

        if (!string.IsNullOrEmpty(newName))
        {
            string newFileName = newName + ".item";

            if (viewModel.SelectedItem != null)
            {
                // The new item is created from the form's file name, so it is placed next to the
                // form.
                ModelFormItem item = viewModel.SelectedItem.NewItem(_modelForm.FileName, newFileName);

                item.EventsBus = _eventsBus;
                item.Project = _project;
                Items.Add(item.ViewModel);
                CanvasItems.Add(item.ViewModel);
                TreeItems.Add(item.ViewModel as BaseViewModel);
                _modelForm.Items.Add(item);
                item.ViewModel.UsingFullPaths = UsingFullPaths;
                item.ViewModel.Parent = this;
            }
        }
    }

    private void ExecuteRemoveCommand(object parameter)
    {
        // After confirmation, the model is removed, the removed event and the tab close are
        // raised, and the form is dropped from SharedForms.
        if (MessageBox.Show(Application.Current.MainWindow, "Удалить " + Name + "?", "Удаление", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            _modelForm.Remove();

            OnRemovedEvent();
            _eventsBus!.OnFormCloseTabEvent(this, EventArgs.Empty);

            SharedForms.Remove(Name);
        }
    }

    private void ExecuteOpenBackgroundImageCommand(object parameter)
    {
        // The last chosen image is remembered in the editor settings. After a pick, the form is
        // resized to the image's pixel size, and the bitmap is disposed by the using declaration.
        string file = WindowsDialogs.SelectFileToOpen(_settings.LastOpenedImage, string.Empty, "Images|*.bmp;*.gif;*.jpg;*.png", 1);

        if (!string.IsNullOrEmpty(file) && File.Exists(file))
        {
            BackgroundImageFilePath = file;
            _settings.LastOpenedImage = file;
            TrainerEditorSettings.Save(_settings);

            using var bitmap = new System.Drawing.Bitmap(file);
            FormWidth = bitmap.Width;
            FormHeight = bitmap.Height;
        }
    }

    private void ExecuteRenameCommand(object parameter)
    {
        // The name must differ from every form in the project; ".form" is appended before Rename.
        string newName = new InputStringViewModel("Form")
        {
            ForbiddenStrings = ProjectForms.Select(e => e.Name).ToList(),
            Text = Name
        }.GetString();

        if (!string.IsNullOrEmpty(newName))
        {
            string newFileName = newName + ".form";

            Rename(newFileName);
        }
    }

    private void ExecuteCopyCommand(object parameter)
    {
        // Puts this whole form on the copy slot; paste on a form handles only item and group
        // copies.
        CopyService.Copy = this;
    }

    /// <summary>
    /// True when ItemCopies is non-null and holds only form items, otherwise true when GroupCopies
    /// is non-null and holds only groups, and false when both are null. Because All is true for an
    /// empty sequence, an empty non-null list also enables paste.
    /// </summary>
    private bool CanExecutePasteCommand(object parameter)
    {
        if (CopyService.ItemCopies == null || !CopyService.ItemCopies.All(e => e is IFormItemViewModel))
        {
            if (CopyService.GroupCopies != null)
            {
                return CopyService.GroupCopies.All(e => e is GroupViewModel);
            }

            return false;
        }

        return true;
    }

    private void ExecutePasteCommand(object parameter)
    {
        // Groups are pasted first and saved into the form's folder. Each copy gets a unique name
        // and the form's path mode, and its members go onto the canvas.
        if (CopyService.GroupCopies != null)
        {
            foreach (BaseViewModel baseViewModel in CopyService.GroupCopies)
            {
                GroupViewModel copy = (GroupViewModel)baseViewModel;
                GroupViewModel group = copy.Copy();
                SetCopyName(group);
                group.Save(Path.GetDirectoryName(_modelForm.FileName));
                Groups.Add(group);
                TreeItems.Add(group);
                group.AddModelTo(_modelForm.Groups);
                group.UsingFullPaths = UsingFullPaths;
                group.Parent = this;
                foreach (IFormItemViewModel item in group.Items)
                {
                    CanvasItems.Add(item);
                    item.UsingFullPaths = UsingFullPaths;
                }
            }
        }

        // Each item copy gets a unique name, a file name in the form's folder, and is added to all
        // three collections and to the model.
        if (CopyService.ItemCopies != null)
        {
            foreach (BaseViewModel baseViewModel in CopyService.ItemCopies)
            {
                BaseFormItemViewModel copy = (BaseFormItemViewModel)baseViewModel;
                BaseFormItemViewModel item = copy.Copy();
                SetCopyName(item);
                item.FileName = Path.Combine((Path.GetDirectoryName(_modelForm.FileName)), item.Name + ".item");
                Items.Add(item);
                CanvasItems.Add(item);
                TreeItems.Add(item);
                item.AddModelTo(_modelForm.Items);
                item.UsingFullPaths = UsingFullPaths;
                item.Parent = this;
            }
        }
    }

    private void ExecuteSetDefaultSizeCommand(object parameter)
    {
        // The current model size becomes the editor's default size and is saved at once.
        _settings.DefaultSize = _modelForm.FormSize;
        TrainerEditorSettings.Save(_settings);
    }

    protected override bool CanExecuteGoToCommand(object parameter)
    {
        return true;
    }

    protected override void ExecuteGoToCommand(object parameter)
    {
        // The transition is requested by form name.
        _eventsBus!.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(Name));
    }

    private void AckTheFormEventHandler(object sender, EventArgs args)
    {
        Acknowledge();
    }

    private void EvaluatedAlarmSignsEventHandler(object sender, EventArgs args)
    {
        EvaluateAttentionValue();
    }

    /// <summary>
    /// Runs only while an indicator exists. If the conversion or the state update throws, the
    /// exception is dropped; a failed conversion leaves the previous code in place.
    /// </summary>
    private void AlarmConditionReadedHandler(object sender, ValueReadedEventArgs args)
    {
        if (GroupIndicator != null)
        {
            try
            {
                _alarmCode = args.ToInt();
                GroupIndicator?.SetGroupState(GetGroupIndicatorState());
            }
            catch (Exception)
            {
            }
        }
    }

    private void WarningConditionReadedHandler(object sender, ValueReadedEventArgs args)
    {
        if (GroupIndicator != null)
        {
            try
            {
                _warningCode = args.ToInt();
                GroupIndicator?.SetGroupState(GetGroupIndicatorState());
            }
            catch (Exception)
            {
            }
        }
    }

    private void AckAlarmReadedHandler(object sender, ValueReadedEventArgs args)
    {
        if (GroupIndicator != null)
        {
            try
            {
                _ackAlarmCode = args.ToInt();
                GroupIndicator?.SetGroupState(GetGroupIndicatorState());
            }
            catch (Exception)
            {
            }
        }
    }

    private void AckWarningReadedHandler(object sender, ValueReadedEventArgs args)
    {
        if (GroupIndicator != null)
        {
            try
            {
                _ackWarningCode = args.ToInt();
                GroupIndicator?.SetGroupState(GetGroupIndicatorState());
            }
            catch (Exception)
            {
            }
        }
    }

    private ModelGroup? CreateGroup()
    {
        // Group names must be unique among this form's groups. On success, the new group is added
        // to the view and model collections and parented to the form; on cancel, null is returned.
        string newName = new InputStringViewModel("Group")
        {
            ForbiddenStrings = Groups.Select(e => e.Name).ToList()
        }.GetString();

        if (!string.IsNullOrEmpty(newName))
        {
            string newFileName = newName + ".group";
            ModelGroup group = _modelForm.NewGroup(newFileName);
            GroupViewModel groupViewModel = group.GetViewModel(_project, _eventsBus);
            Groups.Add(groupViewModel);
            TreeItems.Add(groupViewModel);
            _modelForm.Groups.Add(group);
            group.ViewModel.Parent = this;
            group.ViewModel.UsingFullPaths = UsingFullPaths;

            return group;
        }

        return null;
    }

    /// <summary>
    /// Always appends a number, even when the base name is free: with "Pump" and "Pump [1]" already
    /// present, a copy named "Pump" becomes "Pump [2]", and into an empty form it becomes "Pump
    /// [1]".
    /// </summary>
    private void SetCopyName(GroupViewModel copy)
    {
        string possibleName = copy.Name;

        for (int i = 1; i <= int.MaxValue; i++)
        {
            possibleName = $"{copy.Name} [{i}]";

            if (Groups.All(e => e.Name != possibleName))
            {
                copy.Name = possibleName;
                return;
            }
        }
    }

    /// <summary>
    /// Same numbering, checked against ungrouped item names only.
    /// </summary>
    private void SetCopyName(BaseFormItemViewModel copy)
    {
        string possibleName = copy.Name;

        for (int i = 1; i <= int.MaxValue; i++)
        {
            possibleName = $"{copy.Name} [{i}]";

            if (Items.All(e => e.Name != possibleName))
            {
                copy.Name = possibleName;
                return;
            }
        }
    }

    /// <summary>
    /// A code of 1 means active or acknowledged. Any other alarm or warning code, or none, means no
    /// indicator, while any other acknowledge code means unacknowledged and null stays null. For
    /// example, alarm 1, warning 0, acknowledge-alarm 0 and acknowledge-warning unread give (Name,
    /// A, null, Unacknowledged, null).
    /// </summary>
    private GroupIndicatorState GetGroupIndicatorState()
    {
        ProcessIndicators? innerAlarm = null;
        ProcessIndicators? innerWarning = null;
        AlarmState? alarmAckState = null;
        AlarmState? warningAckState = null;

        if (_alarmCode.HasValue && _alarmCode.Value == 1)
        {
            innerAlarm = ProcessIndicators.A;
        }
        if (_warningCode.HasValue && _warningCode.Value == 1)
        {
            innerWarning = ProcessIndicators.W;
        }

        if (_ackAlarmCode.HasValue)
        {
            alarmAckState = _ackAlarmCode.Value == 1 ? AlarmState.Acknowledged : AlarmState.Unacknowledged;
        }
        if (_ackWarningCode.HasValue)
        {
            warningAckState = _ackWarningCode.Value == 1 ? AlarmState.Acknowledged : AlarmState.Unacknowledged;
        }

        return new GroupIndicatorState(Name, innerAlarm, innerWarning, alarmAckState, warningAckState);
    }
}
