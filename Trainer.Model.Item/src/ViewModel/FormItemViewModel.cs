/*
 * Wraps one form item model for both the editor and the runtime viewer; most properties read and
 * write straight through to the model and raise a change notification. In the editor, the mouse
 * and arrow commands move and resize the item in form units, and the Selected setter keeps the
 * shared selection state on EditorMainViewModel consistent. In the viewer, the constructor
 * registers the item's tag bindings with the data access provider, and InitAlarms registers an
 * alarm owner and subscribes to storage events whose handlers recompute the attention and alarm
 * signs. Changing the faceplate or acknowledgement type swaps the attached object, keeping
 * replaced instances so that switching back reuses them, and weak kind-change handlers keep their
 * view models current. CommandHandler dispatches the configured custom command to the event bus,
 * the parent, a dialog or a tag write.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Shared.MvvmHelpers;
using Shared.Reflection.Helpers;
using DataAccess.Service;
using DataAccess.CommonBinding.ViewModel;
using Trainer.Model.ViewModel;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.Base;
using Trainer.Acks.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Acks.Base.ViewModels;
using Trainer.Acks.Integrate;
using Trainer.Faceplates.Integrate;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Settings;
using Trainer.CustomEventArgs;
using Trainer.CustomAttributes;
using Trainer.Settings.Common;
using Trainer.Pano.View;
using Trainer.Acks.Integrate.View;
using Trainer.Faceplates.Integrate.View;
using AmbientContext = Trainer.Alarm.Storage.AmbientContext;

namespace Trainer.Model.Item.ViewModel
{
    /// <summary>
    /// Members used here but not declared here, such as _selected, UsedInViewer, ItemFullName,
    /// FormZoom, IsGlobalLockedItems, GroupState, AckOperatorViewModel and _settings, are inherited
    /// from BaseFormItemViewModel or its ancestors.
    /// </summary>
    public class FormItemViewModel : BaseFormItemViewModel
    {
        #region Fields

        /// <summary>
        /// Model
        /// </summary>
        protected readonly ModelFormItem _modelItem;

        /// <summary>
        /// Backing value for Catched; nothing in this class reads it apart from the property
        /// getter.
        /// </summary>
        private bool _catched;

        /// <summary>
        /// Value identifies to attention on item
        /// </summary>
        protected bool _attentionValue;

        /// <summary>
        /// Read by the ViewImageSource and PlayerSource setters when they call ConvertPath; change
        /// it only through UsingFullPaths so the stored paths are rewritten in the new form.
        /// </summary>
        protected bool _usingFullPaths;

        /// <summary>
        /// Backing values for ShowAlarmBorder and HideAlarm; both live only in the view model and
        /// are not written to the model.
        /// </summary>
        private bool _showAlarmBorder;
        private bool _hideAlarm;

        /// <summary>
        /// Kept in the view model rather than the model, so it starts at DefaultColors.DefaultColor
        /// for every new instance; GetTrendItem passes it as the trend color.
        /// </summary>
        protected Color _itemColor = DefaultColors.DefaultColor;

        /// <summary>
        /// Viewer-side selection flag, separate from the editor's Selected; ExecuteCustomCommand
        /// uses it to decide whether a click selects the item or runs its command.
        /// </summary>
        private bool _selectedView;

        /// <summary>
        /// Containing form or group; the Selected setter, the Group command and most commands
        /// delegate to it.
        /// </summary>
        private BaseViewModel _parent;
        /// <summary>
        /// Last cursor position, relative to the main window, during a drag; non-null only between
        /// mouse down and mouse up, and the move handler does nothing while it is null.
        /// </summary>
        private Point? _movePoint;

        /// <summary>
        /// Same role as _movePoint, one per edge being dragged; each is set by its edge's
        /// mouse-down handler and cleared by its mouse-up handler.
        /// </summary>
        private Point? _resizeLeftPoint;
        private Point? _resizeTopPoint;
        private Point? _resizeRightPoint;
        private Point? _resizeBottomPoint;

        /// <summary>
        /// Type of the current faceplate; the constructor fills it from the existing ControlProcess
        /// directly, so loading an item does not trigger the swap logic in SelectedFaceplate.
        /// </summary>
        private FaceplateTypes _selectedFaceplate;
        /// <summary>
        /// Type of the current acknowledgement operator; filled the same way from AckOperator in
        /// the constructor.
        /// </summary>
        private AckTypes _selectedAck;

        /// <summary>
        /// Faceplates that were replaced by a type change; GetFaceplate looks here first, so
        /// switching from one type to another and back restores the earlier instance with its
        /// settings instead of a fresh one.
        /// </summary>
        private List<BaseControlProcess> _configuredFaceplates = new List<BaseControlProcess>();
        /// <summary>
        /// Acknowledgement operators replaced by a type change, reused by GetAck in the same way as
        /// the faceplate list.
        /// </summary>
        private List<AckBase> _configuredAcks = new List<AckBase>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Renaming through this setter also calls OnParentChanged, the same hook the Parent setter
        /// calls, after the change notification.
        /// </summary>
        public override string Name
        {
            get => _modelItem.Name;
            set
            {
                _modelItem.Name = value;
                this.OnPropertyChanged(nameof(Name));
                this.OnParentChanged();
            }
        }

        /// <summary>
        /// Deselecting only clears the flag and removes the item from SelectedEntities. Selecting
        /// takes one of three paths: add to an existing multi-selection, pass selection up to a
        /// containing group, or make this the single selection.
        /// </summary>
        public override bool Selected
        {
            get => _selected;
            set
            {
                if (_selected != value)
                {
                    if (value)
                    {
                        // Multi-select only extends the selection when the current selected entity
                        // is an item with the same parent; an item from another form or group
                        // falls through to the single-selection path.
                        if (EditorMainViewModel.IsMultiSelected && EditorMainViewModel.SelectedEntity != null &&
                            EditorMainViewModel.SelectedEntity.IsItem && ReferenceEquals(EditorMainViewModel.SelectedEntity.Parent, this.Parent))
                        {
                            this.SetValue(ref _selected, value, nameof(Selected));

                            if (!EditorMainViewModel.SelectedEntities.Contains(this))
                            {
                                EditorMainViewModel.SelectedEntities.Add(this);
                            }

                            EditorMainViewModel.SelectedEntity = this;

                            // The opened form is the parent itself for an item on a form, or the
                            // group's parent for an item inside a group.
                            if (Parent.IsForm)
                            {
                                EditorMainViewModel.SetOpenedForm(Parent);
                            }
                            else if (Parent.IsGroup)
                            {
                                EditorMainViewModel.SetOpenedForm(Parent.Parent);
                            }
                        }
                        else
                        {
                            // An item inside a group is not selected on its own here: the group is
                            // selected instead and this item's flag stays false.
                            if (Parent.IsGroup)
                            {
                                Parent.Selected = true;
                            }
                            else
                            {
                                // The loops work on ToArray snapshots because deselecting an item
                                // removes it from SelectedEntities, which would otherwise change
                                // the collection while it is enumerated.
                                this.SetValue(ref _selected, value, nameof(Selected));

                                foreach (var entity in EditorMainViewModel.SelectedEntities.ToArray())
                                {
                                    entity.Selected = false;
                                }

                                foreach (var group in EditorMainViewModel.SelectedGroups.ToArray())
                                {
                                    group.Selected = false;
                                }

                                if (!EditorMainViewModel.SelectedEntities.Contains(this))
                                {
                                    EditorMainViewModel.SelectedEntities.Add(this);
                                }

                                EditorMainViewModel.SelectedEntity = this;

                                // Unlike the multi-select path, this path passes Parent directly,
                                // because Parent here is not a group.
                                EditorMainViewModel.SetOpenedForm(Parent);
                            }
                        }
                    }
                    else
                    {
                        // SelectedEntity is not changed on deselection; only the flag and the
                        // SelectedEntities list are updated.
                        this.SetValue(ref _selected, value, nameof(Selected));
                        EditorMainViewModel.SelectedEntities.Remove(this);
                    }
                }
            }
        }

        public override string ItemName => _modelItem.ItemName;

        public override bool Catched
        {
            get => _catched;
            set
            {
                this.SetValue(ref _catched, value, "Catched");
            }
        }

        /// <summary>
        /// No range checks here; limits exist only in the arrow commands' CanExecute methods and
        /// the minimum width and height in the resize handlers.
        /// </summary>
        public override double X
        {
            get => _modelItem.Position.X;
            set
            {
                _modelItem.Position.X = value;
                this.OnPropertyChanged("X");
            }
        }

        public override double Y
        {
            get => _modelItem.Position.Y;
            set
            {
                _modelItem.Position.Y = value;
                this.OnPropertyChanged("Y");
            }
        }

        /// <summary>
        /// Written by the left and right resize handlers, which keep the value above 1.
        /// </summary>
        public override double ItemWidth
        {
            get => _modelItem.ItemSize.Width;
            set
            {
                _modelItem.ItemSize.Width = value;
                this.OnPropertyChanged("ItemWidth");
            }
        }

        public override double ItemHeight
        {
            get => _modelItem.ItemSize.Height;
            set
            {
                _modelItem.ItemSize.Height = value;
                this.OnPropertyChanged("ItemHeight");
            }
        }

        /// <summary>
        /// Stored only on the view model; HideAlarm raises a change notification for this property
        /// too, so bindings that combine color and alarm state refresh.
        /// </summary>
        public override Color ItemColor
        {
            get => _itemColor;
            set { this.SetValue(ref _itemColor, value, "ItemColor"); }
        }

        public override int ZIndex
        {
            get => _modelItem.ZIndex;
            set
            {
                _modelItem.ZIndex = value;
                this.OnPropertyChanged("ZIndex");
            }
        }

        public override double Angle
        {
            get => _modelItem.Angle;
            set { _modelItem.Angle = value; this.OnPropertyChanged("Angle"); }
        }

        public override double XTransform
        {
            get => _modelItem.RenderTransformItem.X;
            set
            {
                _modelItem.RenderTransformItem.X = value;
                this.OnPropertyChanged("XTransform");
            }
        }

        public override double YTransform
        {
            get => _modelItem.RenderTransformItem.Y;
            set
            {
                _modelItem.RenderTransformItem.Y = value;
                this.OnPropertyChanged("YTransform");
            }
        }

        /// <summary>
        /// Replaces the whole transform point, while XTransform and YTransform change one
        /// coordinate; each raises only its own notification.
        /// </summary>
        public override Point RenderTransformItem
        {
            get => _modelItem.RenderTransformItem;
            set
            {
                _modelItem.RenderTransformItem = value;
                this.OnPropertyChanged("RenderTransformItem");
            }
        }

        /// <summary>
        /// Target form for TransitionToForm and CloseAndTransitionToForm in CommandHandler and for
        /// TransitionToFormCommand; an empty value makes those do nothing.
        /// </summary>
        public override string TransitionToFormName
        {
            get => _modelItem.TransitionToFormName;
            set
            {
                _modelItem.TransitionToFormName = value;
                this.OnPropertyChanged("TransitionToFormName");
            }
        }

        /// <summary>
        /// The current faceplate is cached before it is replaced, then the new one comes from the
        /// cache or a new instance. Example: going from Pump01 to SPID and back to Pump01 restores
        /// the same Pump01 object with its earlier bindings.
        /// </summary>
        public FaceplateTypes SelectedFaceplate
        {
            get => _selectedFaceplate;
            set
            {
                if (_selectedFaceplate != value)
                {
                    _selectedFaceplate = value;
                    this.AddConfiguredFaceplate(ControlProcess);
                    ControlProcess = this.GetFaceplate(_selectedFaceplate);
                    OnPropertyChanged("SelectedFaceplate");
                }
            }
        }

        /// <summary>
        /// Keeps exactly one FaceplateKindChanged subscription on the current process's view model.
        /// Assigning null only raises the notifications; assigning a process makes sure it has a
        /// view model and gets the model's Project.
        /// </summary>
        public override BaseControlProcess ControlProcess
        {
            get => _modelItem.ControlProcess;
            set
            {
                if (_modelItem.ControlProcess != value)
                {
                    if (ControlProcess != null && ControlProcess.ViewModel != null)
                    {
                        // The old view model is unsubscribed before the model changes, because
                        // after the assignment ControlProcess returns the new process.
                        WeakEventManager<BaseControlProcessViewModel, EventArgs>.RemoveHandler(ControlProcess.ViewModel, "FaceplateKindChanged", FaceplateKindChangedHandler);
                    }

                    _modelItem.ControlProcess = value;

                    if (ControlProcess != null)
                    {
                        if (ControlProcess.ViewModel == null)
                        {
                            // A cached faceplate reused from _configuredFaceplates already has a
                            // view model and keeps it; only a process without one gets a new view
                            // model here.
                            ControlProcess.ViewModel = FaceplatesViewModelManager.GetViewModel(value, _modelItem.EventsBus);
                        }

                        this.OnPropertyChanged("ControlProcess");
                        this.OnPropertyChanged("ControlProcessViewModel");

                        if (ControlProcess.ViewModel != null)
                        {
                            // Removing before adding keeps a single subscription when a reused
                            // view model was already subscribed.
                            WeakEventManager<BaseControlProcessViewModel, EventArgs>.RemoveHandler(ControlProcess.ViewModel, "FaceplateKindChanged", FaceplateKindChangedHandler);
                            WeakEventManager<BaseControlProcessViewModel, EventArgs>.AddHandler(ControlProcess.ViewModel, "FaceplateKindChanged", FaceplateKindChangedHandler);
                        }

                        // Each process assigned here gets the model's Project.
                        _modelItem.ControlProcess.Project = _modelItem.Project;
                    }
                    else
                    {
                        this.OnPropertyChanged("ControlProcess");
                        this.OnPropertyChanged("ControlProcessViewModel");
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same cache-then-fetch order as SelectedFaceplate. The null-coalescing line
        /// only builds a view model if the AckOperator setter left none, for example when the
        /// fetched operator is the one already assigned, so that setter changed nothing.
        /// </summary>
        public AckTypes SelectedAck
        {
            get => _selectedAck;
            set
            {
                if (_selectedAck != value)
                {
                    _selectedAck = value;
                    this.AddConfiguredAck(AckOperator);
                    AckOperator = this.GetAck(_selectedAck);
                    AckOperatorViewModel = AckOperatorViewModel ?? AcksViewModelManager.GetViewModel(AckOperator, _modelItem.EventsBus);
                    this.OnPropertyChanged("SelectedAck");
                    this.OnPropertyChanged("AckOperatorViewModel");
                }
            }
        }

        /// <summary>
        /// Unlike faceplates, the acknowledgement view model is held on this class rather than on
        /// the operator. The old one is dropped whenever the operator changes, so every operator
        /// assigned here, cached or new, gets a view model from AcksViewModelManager again.
        /// </summary>
        public override AckBase AckOperator
        {
            get => _modelItem.AckOperator;
            set
            {
                if (_modelItem.AckOperator != value)
                {
                    // Clearing AckOperatorViewModel here is what makes the null check below
                    // request a view model for the new operator.
                    if (AckOperator != null && AckOperatorViewModel != null)
                    {
                        WeakEventManager<AckBaseViewModel, EventArgs>.RemoveHandler(AckOperatorViewModel, "AckKindChanged", AckKindChangedHandler);
                        AckOperatorViewModel = null;
                    }

                    _modelItem.AckOperator = value;

                    if (AckOperator != null)
                    {
                        if (AckOperatorViewModel == null)
                        {
                            AckOperatorViewModel = AcksViewModelManager.GetViewModel(value, _modelItem.EventsBus);
                        }

                        this.OnPropertyChanged("AckOperator");
                        this.OnPropertyChanged("AckOperatorViewModel");

                        if (AckOperatorViewModel != null)
                        {
                            // Remove-then-add keeps a single AckKindChanged subscription on the
                            // current view model.
                            WeakEventManager<AckBaseViewModel, EventArgs>.RemoveHandler(AckOperatorViewModel, "AckKindChanged", AckKindChangedHandler);
                            WeakEventManager<AckBaseViewModel, EventArgs>.AddHandler(AckOperatorViewModel, "AckKindChanged", AckKindChangedHandler);
                        }
                    }
                    else
                    {
                        this.OnPropertyChanged("AckOperator");
                        this.OnPropertyChanged("AckOperatorViewModel");
                    }
                }
            }
        }

        /// <summary>
        /// Also raises notifications for IsShowControlWindowCommand and IsSelectedShowAckWindow,
        /// which are not defined in this class but depend on the command type, so the UI parts
        /// bound to them refresh.
        /// </summary>
        public override CustomCommand CustomCommandType
        {
            get => _modelItem.CustomCommandType;
            set
            {
                _modelItem.CustomCommandType = value;
                this.OnPropertyChanged("CustomCommandType");
                this.OnPropertyChanged("IsShowControlWindowCommand");
                this.OnPropertyChanged("IsSelectedShowAckWindow");
            }
        }

        /// <summary>
        /// Created in the constructor from MainSource; in the viewer it is read for ValueReaded
        /// events, and InitAlarms and GetTrendItem use its CurrentBinding.
        /// </summary>
        public override TagBindingViewModel MainBinding { get; set; }

        /// <summary>
        /// Source string of the main tag; the MainBinding callback writes a newly chosen source
        /// back through this setter, so the model and the notification stay in step.
        /// </summary>
        public string MainSource
        {
            get => _modelItem.MainSource;
            set
            {
                _modelItem.MainSource = value;
                this.OnPropertyChanged("MainSource");
            }
        }

        public override bool BorderAttention
        {
            get => _modelItem.BorderAttention;
            set
            {
                _modelItem.BorderAttention = value;
                this.OnPropertyChanged("BorderAttention");
            }
        }

        public override double AttentionBorderThickness
        {
            get => _modelItem.AttentionBorderThickness;
            set
            {
                _modelItem.AttentionBorderThickness = value;
                this.OnPropertyChanged("AttentionBorderThickness");
            }
        }

        /// <summary>
        /// Read side of CopyingValueFromOneToAnother; its Value is what CopyValueFromOneToAnother
        /// writes to the destination.
        /// </summary>
        public override TagBindingViewModel SettingSourceBinding { get; set; }

        public string SettingSourceSource
        {
            get => _modelItem.SettingSourceSource;
            set
            {
                _modelItem.SettingSourceSource = value;
                this.OnPropertyChanged("SettingSourceSource");
            }
        }

        /// <summary>
        /// Value written to the destination tag by SetConstantValueToVariable.
        /// </summary>
        public override double SettingConstantValue
        {
            get => _modelItem.SettingConstantValue;
            set
            {
                _modelItem.SettingConstantValue = value;
                this.OnPropertyChanged("SettingConstantValue");
            }
        }

        /// <summary>
        /// Write target for both SetConstantValueToVariable and CopyValueFromOneToAnother; the
        /// viewer registers it as a write binding.
        /// </summary>
        public override TagBindingViewModel SettingDestinationBinding { get; set; }

        public string SettingDestinationSource
        {
            get => _modelItem.SettingDestinationSource;
            set
            {
                _modelItem.SettingDestinationSource = value;
                this.OnPropertyChanged("SettingDestinationSource");
            }
        }

        /// <summary>
        /// Set by EvaluateAttentionValue to whether the alarm storage holds an unacknowledged
        /// active alarm for this item.
        /// </summary>
        public override bool AttentionValue
        {
            get => _attentionValue;
            set
            {
                this.SetValue(ref _attentionValue, value, "AttentionValue");
            }
        }

        public bool HideAlarm
        {
            get => _hideAlarm;
            set
            {
                if (_hideAlarm != value)
                {
                    // ItemColor is notified as well, so anything bound to the color is evaluated
                    // again when alarms are hidden or shown.
                    this.SetValue(ref _hideAlarm, value, "HideAlarm");
                    this.OnPropertyChanged("ItemColor");
                }
            }
        }

        public bool ShowAlarmBorder
        {
            get => _showAlarmBorder;
            set
            {
                if (_showAlarmBorder != value)
                {
                    this.SetValue(ref _showAlarmBorder, value, "ShowAlarmBorder");
                }
            }
        }

        /// <summary>
        /// The getter expands the stored path with GetFullPath, while the setter stores
        /// ConvertPath's result, so the model may hold a different form of the path than the one
        /// bound in the UI.
        /// </summary>
        public string ViewImageSource
        {
            get => GetFullPath(_modelItem.ViewImageSource);
            set
            {
                _modelItem.ViewImageSource = ConvertPath(value, UsingFullPaths);
                this.OnPropertyChanged("ViewImageSource");
            }
        }

        /// <summary>
        /// Stored and converted exactly like ViewImageSource.
        /// </summary>
        public string PlayerSource
        {
            get => GetFullPath(_modelItem.PlayerSource);
            set
            {
                _modelItem.PlayerSource = ConvertPath(value, UsingFullPaths);
                this.OnPropertyChanged("PlayerSource");
            }
        }

        /// <summary>
        /// Set at runtime by VisibilityBindingReadedHandler when the visibility tag matches
        /// VisibleValue or InvisibleValue.
        /// </summary>
        public override bool IsVisible
        {
            get => _modelItem.IsVisible;
            set
            {
                _modelItem.IsVisible = value;
                this.OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Является видимым или невидимым
        /// </summary>
        public override TagBindingViewModel VisibilityBinding { get; set; }

        /// <summary>
        /// Source string for VisibilityBinding, written back by its Subscribe callback in the
        /// constructor.
        /// </summary>
        public string VisibilitySource
        {
            get => _modelItem.VisibilitySource;
            set
            {
                _modelItem.VisibilitySource = value;
                this.OnPropertyChanged("VisibilitySource");
            }
        }

        /// <summary>
        /// Tag value that makes the item visible; compared with the integer read from
        /// VisibilityBinding.
        /// </summary>
        public override int VisibleValue
        {
            get => _modelItem.VisibleValue;
            set
            {
                _modelItem.VisibleValue = value;
                this.OnPropertyChanged("VisibleValue");
            }
        }

        /// <summary>
        /// Tag value that hides the item; any read value equal to neither VisibleValue nor
        /// InvisibleValue leaves IsVisible unchanged.
        /// </summary>
        public override int InvisibleValue
        {
            get => _modelItem.InvisibleValue;
            set
            {
                _modelItem.InvisibleValue = value;
                this.OnPropertyChanged("InvisibleValue");
            }
        }

        public override Color HighlightColor
        {
            get => _modelItem.HighlightColor;
            set
            {
                _modelItem.HighlightColor = value;
                this.OnPropertyChanged("HighlightColor");
            }
        }

        public override bool ShowHoverBorder
        {
            get => _modelItem.ShowHoverBorder;
            set
            {
                _modelItem.ShowHoverBorder = value;
                this.OnPropertyChanged("ShowHoverBorder");
            }
        }

        public override double HoverBorderThickness
        {
            get => _modelItem.HoverBorderThickness;
            set
            {
                _modelItem.HoverBorderThickness = value;
                this.OnPropertyChanged("HoverBorderThickness");
            }
        }

        public override bool ShowSelectedBorder
        {
            get => _modelItem.ShowSelectedBorder;
            set
            {
                _modelItem.ShowSelectedBorder = value;
                this.OnPropertyChanged("ShowSelectedBorder");
            }
        }

        public override double SelectedBorderThickness
        {
            get => _modelItem.SelectedBorderThickness;
            set
            {
                _modelItem.SelectedBorderThickness = value;
                this.OnPropertyChanged("SelectedBorderThickness");
            }
        }

        public bool FlipHorizontal
        {
            get => _modelItem.FlipHorizontal;
            set
            {
                _modelItem.FlipHorizontal = value;
                this.OnPropertyChanged("FlipHorizontal");
            }
        }

        public bool FlipVertical
        {
            get => _modelItem.FlipVertical;
            set
            {
                _modelItem.FlipVertical = value;
                this.OnPropertyChanged("FlipVertical");
            }
        }

        /// <summary>
        /// Set by ExecuteCustomCommand on the first click of an item that shows a selected border;
        /// Parent.UnselectItems runs first so other items on the form are cleared.
        /// </summary>
        public override bool SelectedView
        {
            get => _selectedView;
            set
            {
                if (_selectedView != value)
                {
                    this.SetValue(ref _selectedView, value, nameof(SelectedView));
                }
            }
        }

        /// <summary>
        /// Needs a faceplate, its view model, and a faceplate type other than IsNone;
        /// ShowFaceplate, CanCopyFaceplateSettings, GetTrendItem and CommandHandler all rely on it.
        /// </summary>
        public override bool IsSelfShowFaceplateAvailable => ControlProcess != null && ControlProcess.ViewModel != null && !ControlProcess.IsNone;

        /// <summary>
        /// Assigning each path to itself runs the getter, which returns the full path, and then the
        /// setter, which stores it again through ConvertPath with the new flag. Empty paths are
        /// left as they are.
        /// </summary>
        public override bool UsingFullPaths
        {
            get => _usingFullPaths;
            set
            {
                _usingFullPaths = value;

                if (!string.IsNullOrEmpty(_modelItem.ViewImageSource))
                {
                    ViewImageSource = ViewImageSource;
                }

                if (!string.IsNullOrEmpty(_modelItem.PlayerSource))
                {
                    PlayerSource = PlayerSource;
                }
            }
        }

        /// <summary>
        /// Passes straight through to the model without a change notification.
        /// </summary>
        public override string FileName
        {
            get => _modelItem.FileName;
            set => _modelItem.FileName = value;
        }

        /// <summary>
        /// Changing the parent calls OnParentChanged, the same hook the Name setter uses.
        /// </summary>
        public override BaseViewModel Parent
        {
            get => _parent;
            set
            {
                _parent = value;
                this.OnParentChanged();
            }
        }

        /// <summary>
        /// The Selected setter reads IsItem on SelectedEntity to decide whether multi-selection can
        /// extend from it.
        /// </summary>
        public override bool IsItem => true;

        /// <summary>
        /// Открыть форму в новой вкладке
        /// </summary>
        public ICommand OpenTabFormCommand { get; set; }

        /// <summary>
        /// Копировать
        /// </summary>
        public ICommand CopyCommand { get; set; }

        /// <summary>
        /// Копировать настройки
        /// </summary>
        public ICommand CopySettingsCommand { get; set; }

        /// <summary>
        /// Копировать настройки подложки
        /// </summary>
        public ICommand CopyFaceplateSettingsCommand { get; private set; }

        /// <summary>
        /// Открыть изображение идентификации
        /// </summary>
        public ICommand OpenViewImageCommand { get; set; }

        /// <summary>
        /// Открыть проигрыватель изображений
        /// </summary>
        public ICommand OpenPlayerCommand { get; set; }

        /// <summary>
        /// Команда нажатия левой кнопки мыши
        /// </summary>
        public ICommand MouseDownCommand { get; set; }

        /// <summary>
        /// Команда движения мыши
        /// </summary>
        public ICommand MouseMoveCommand { get; set; }

        /// <summary>
        /// Команда отжатия левой кнопки мыши
        /// </summary>
        public ICommand MouseUpCommand { get; set; }

        /// <summary>
        /// Команда нажатия левой кнопки мыши, когда курсор находиться на левой кромке
        /// </summary>
        public ICommand ResizeLeftMouseDownCommand { get; set; }

        /// <summary>
        /// Команда движения мыши, когда курсор находиться на левой кромке
        /// </summary>
        public ICommand ResizeLeftMouseMoveCommand { get; set; }

        /// <summary>
        /// Команда отжатия левой кнопки мыши, когда курсор находиться на левой кромке
        /// </summary>
        public ICommand ResizeLeftMouseUpCommand { get; set; }

        /// <summary>
        /// Команда нажатия левой кнопки мыши, когда курсор находиться на верхней кромке
        /// </summary>
        public ICommand ResizeTopMouseDownCommand { get; set; }

        /// <summary>
        /// Команда движения мыши, когда курсор находиться на верхней кромке
        /// </summary>
        public ICommand ResizeTopMouseMoveCommand { get; set; }

        /// <summary>
        /// Команда отжатия левой кнопки мыши, когда курсор находиться на верхней кромке
        /// </summary>
        public ICommand ResizeTopMouseUpCommand { get; set; }

        /// <summary>
        /// Команда нажатия левой кнопки мыши, когда курсор находиться на правой кромке
        /// </summary>
        public ICommand ResizeRightMouseDownCommand { get; set; }

        /// <summary>
        /// Команда движения мыши, когда курсор находиться на правой кромке
        /// </summary>
        public ICommand ResizeRightMouseMoveCommand { get; set; }

        /// <summary>
        /// Команда отжатия левой кнопки мыши, когда курсор находиться на правой кромке
        /// </summary>
        public ICommand ResizeRightMouseUpCommand { get; set; }

        /// <summary>
        /// Команда нажатия левой кнопки мыши, когда курсор находиться на нижней кромке
        /// </summary>
        public ICommand ResizeBottomMouseDownCommand { get; set; }

        /// <summary>
        /// Команда движения мыши, когда курсор находиться на нижней кромке
        /// </summary>
        public ICommand ResizeBottomMouseMoveCommand { get; set; }

        /// <summary>
        /// Команда отжатия левой кнопки мыши, когда курсор находиться на нижней кромке
        /// </summary>
        public ICommand ResizeBottomMouseUpCommand { get; set; }

        /// <summary>
        /// Перейти к форме
        /// </summary>
        public ICommand TransitionToFormCommand { get; set; }

        /// <summary>
        /// Сгруппировать
        /// </summary>
        public ICommand GroupCommand { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="modelItem">Модель</param>
        public FormItemViewModel(ModelFormItem modelItem)
        {
            // The model is assigned first, because the binding setup below reads the source
            // properties from it.
            _modelItem = modelItem ?? throw new ArgumentNullException("FormItemViewModel argument modelItem is null.");

            #region Creating TagBindingViewModel's

            // Each binding starts from the source stored in the model, and its callback writes a
            // newly chosen source back through the matching property.
            MainBinding = new TagBindingViewModel(MainSource).Subscribe(source => { MainSource = source; });
            SettingSourceBinding = new TagBindingViewModel(SettingSourceSource).Subscribe(source => { SettingSourceSource = source; });
            SettingDestinationBinding = new TagBindingViewModel(SettingDestinationSource).Subscribe(source => { SettingDestinationSource = source; });
            VisibilityBinding = new TagBindingViewModel(VisibilitySource).Subscribe(source => { VisibilitySource = source; });

            #endregion Creating TagBindingViewModel's

            RemoveCommand = new ViewCommand(ExecuteRemoveCommand);
            // The four arrow commands move the item by one unit, and their CanExecute methods stop
            // movement at fixed bounds.
            UpCommand = new ViewCommand(ExecuteUpCommand, CanExecuteUpCommand);
            RightCommand = new ViewCommand(ExecuteRightCommand, CanExecuteRightCommand);
            DownCommand = new ViewCommand(ExecuteDownCommand, CanExecuteDownCommand);
            LeftCommand = new ViewCommand(ExecuteLeftCommand, CanExecuteLeftCommand);

            MouseDownCommand = new ViewCommand(ExecuteMouseDownCommand);
            MouseMoveCommand = new ViewCommand(ExecuteMouseMoveCommand);
            MouseUpCommand = new ViewCommand(ExecuteMouseUpCommand);

            ResizeLeftMouseDownCommand = new ViewCommand(ExecuteResizeLeftMouseDownCommand);
            ResizeLeftMouseMoveCommand = new ViewCommand(ExecuteResizeLeftMouseMoveCommand);
            ResizeLeftMouseUpCommand = new ViewCommand(ExecuteResizeLeftMouseUpCommand);

            ResizeTopMouseDownCommand = new ViewCommand(ExecuteResizeTopMouseDownCommand);
            ResizeTopMouseMoveCommand = new ViewCommand(ExecuteResizeTopMouseMoveCommand);
            ResizeTopMouseUpCommand = new ViewCommand(ExecuteResizeTopMouseUpCommand);

            ResizeRightMouseDownCommand = new ViewCommand(ExecuteResizeRightMouseDownCommand);
            ResizeRightMouseMoveCommand = new ViewCommand(ExecuteResizeRightMouseMoveCommand);
            ResizeRightMouseUpCommand = new ViewCommand(ExecuteResizeRightMouseUpCommand);

            ResizeBottomMouseDownCommand = new ViewCommand(ExecuteResizeBottomMouseDownCommand);
            ResizeBottomMouseMoveCommand = new ViewCommand(ExecuteResizeBottomMouseMoveCommand);
            ResizeBottomMouseUpCommand = new ViewCommand(ExecuteResizeBottomMouseUpCommand);

            OpenTabFormCommand = new ViewCommand(ExecuteOpenTabFormCommand);
            RenameCommand = new ViewCommand(ExecuteRenameCommand);
            CopyCommand = new ViewCommand(ExecuteCopyCommand);
            CopySettingsCommand = new ViewCommand(ExecuteCopySettingsCommand);
            CopyFaceplateSettingsCommand = new ViewCommand(CopyFaceplateSettings, CanCopyFaceplateSettings);
            OpenViewImageCommand = new ViewCommand(ExecuteOpenViewImageCommand);
            OpenPlayerCommand = new ViewCommand(ExecuteOpenPlayerCommand);
            UserCustomCommand = new ViewCommand(ExecuteCustomCommand);
            TransitionToFormCommand = new ViewCommand(ExecuteTransitionToFormCommand, CanExecuteTransitionToFormCommand);
            GroupCommand = new ViewCommand(ExecuteGroupCommand, CanExecuteGroupCommand);

            #region Using in UsedInViewer;

            // Tag registration happens only in the viewer, and only for bindings that are set; the
            // editor creates the bindings but registers nothing.
            if (UsedInViewer)
            {
                // Регистрация проверяемых переменных
                if (!MainBinding.IsNotSet)
                {
                    // The main tag is registered for reading and its ValueReaded event goes to
                    // MainBindingReadedHandler, which subclasses can override.
                    ServiceContext.DataAccessProvider.AddReadBinding(MainBinding.CurrentBinding);
                    MainBinding.ValueReaded += MainBindingReadedHandler;
                }

                if (!SettingSourceBinding.IsNotSet)
                {
                    // Registered for reading so that SettingSourceBinding.Value has a read source
                    // when CopyValueFromOneToAnother writes it out.
                    ServiceContext.DataAccessProvider.AddReadBinding(SettingSourceBinding.CurrentBinding);
                }

                if (!SettingDestinationBinding.IsNotSet)
                {
                    // The destination is registered as a write binding, the target of both
                    // SetConstantValueToVariable and CopyValueFromOneToAnother.
                    ServiceContext.DataAccessProvider.AddWriteBinding(SettingDestinationBinding.CurrentBinding);
                }

                if (!VisibilityBinding.IsNotSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(VisibilityBinding.CurrentBinding);
                    // Visibility reads drive IsVisible through VisibilityBindingReadedHandler.
                    VisibilityBinding.ValueReaded += VisibilityBindingReadedHandler;
                }
            }

            // Создание связи подложки с ViewModel подложки
            if (ControlProcess != null)
            {
                // The field is set directly instead of through SelectedFaceplate, so loading an
                // existing faceplate does not cache or replace it.
                _selectedFaceplate = ControlProcess.GetFaceplateType();

                // The FaceplateKindChanged handler is attached only when the constructor creates
                // the view model itself.
                if (ControlProcess.ViewModel == null)
                {
                    ControlProcess.ViewModel = FaceplatesViewModelManager.GetViewModel(ControlProcess, _modelItem.EventsBus);

                    if (ControlProcess.ViewModel != null)
                    {
                        WeakEventManager<BaseControlProcessViewModel, EventArgs>.AddHandler(ControlProcess.ViewModel, "FaceplateKindChanged", FaceplateKindChangedHandler);
                    }
                }
            }

            // Создание связи подтверждения с ViewModel подтверждения
            if (AckOperator != null)
            {
                // Set directly for the same reason as _selectedFaceplate, so the existing operator
                // is kept as loaded.
                _selectedAck = AckOperator.GetAckType();

                // As with the faceplate, AckKindChanged is subscribed only when a view model is
                // created here.
                if (AckOperatorViewModel == null)
                {
                    AckOperatorViewModel = AcksViewModelManager.GetViewModel(AckOperator, _modelItem.EventsBus);

                    if (AckOperatorViewModel != null)
                    {
                        WeakEventManager<AckBaseViewModel, EventArgs>.AddHandler(AckOperatorViewModel, "AckKindChanged", AckKindChangedHandler);
                    }
                }
            }

            #endregion Using in UsedInViewer;
        }

        #endregion Constructor

        #region MainMethods

        /// <summary>
        /// Инициализация сигналов тревоги
        /// </summary>
        public override void InitAlarms()
        {
            // Alarms exist only in the viewer; in the editor this method returns before touching
            // the alarm storage.
            if (!UsedInViewer)
            {
                return;
            }

            // The full name is computed once from the item's path in the project and then used as
            // the key for storage lookups, acknowledgement and event filtering.
            if (string.IsNullOrEmpty(ItemFullName))
            {
                ItemFullName = GetPathInsideProject().Trim();
            }

            // The owner collects every binding whose alarms belong to this item: the main tag,
            // plus all bindings of the faceplate and the acknowledgement operator when they have
            // view models.
            AlarmOwner alarmOwner = new AlarmOwner()
            {
                ItemFullName = ItemFullName
            };

            alarmOwner.Add(MainBinding.CurrentBinding);

            if (ControlProcess != null && ControlProcess.ViewModel != null)
            {
                // The faceplate view model gets the same ItemFullName and the parent's location,
                // tying what the faceplate shows to this item's alarm entry.
                ControlProcess.ViewModel.ItemFullName = ItemFullName;
                ControlProcess.ViewModel.Location = Parent.GetLocation();

                alarmOwner.AddRange(ControlProcess.GetAllBindings());
            }

            if (AckOperator != null && AckOperatorViewModel != null)
            {
                AckOperatorViewModel.ItemFullName = ItemFullName;
                AckOperatorViewModel.Location = Parent.GetLocation();

                alarmOwner.AddRange(AckOperator.GetAllBindings());
            }

            // Storage registration and the event subscriptions happen only when at least one
            // collected binding is set. The handlers receive events for every item and filter them
            // by ItemFullName.
            if (alarmOwner.IsAnySet)
            {
                AmbientContext.AlarmStorageContext.Storage.AddStorage(alarmOwner);
                AmbientContext.AlarmStorageContext.Storage.AddItemEvent += AddItemEventHandler;
                AmbientContext.AlarmStorageContext.Storage.AddItemsEvent += AddItemsEventHandler;
                AmbientContext.AlarmStorageContext.Storage.UpdateItemEvent += UpdateItemEventHandler;
                AmbientContext.AlarmStorageContext.Storage.UpdateItemsEvent += UpdateItemsEventHandler;
                AmbientContext.AlarmStorageContext.Storage.RemovedItemsEvent += RemovedItemsEventHandler;
                AmbientContext.AlarmStorageContext.Storage.UndefinedStateItemEvent += UndefinedStateItemEventHandler;
            }
        }

        /// <summary>
        /// Переименовать
        /// </summary>
        /// <param name="itemName">Имя</param>
        public override void Rename(string itemName)
        {
            // Name keeps only the file name without its extension, while the model's Rename gets
            // the argument unchanged; for "Valve.item", Name becomes "Valve".
            Name = Path.GetFileNameWithoutExtension(itemName);
            _modelItem.Rename(itemName);
        }

        /// <summary>
        /// Добавить модель
        /// </summary>
        /// <param name="items">Список элементов</param>
        public override void AddModelTo(List<ModelFormItem> items)
        {
            // Adds the same model instance this view model edits, so later changes through this
            // view model show up in that list's entry.
            items.Add(_modelItem);
        }

        /// <summary>
        /// Удалить модель
        /// </summary>
        /// <param name="items">Список элементов</param>
        public override void RemoveModelFrom(List<ModelFormItem> items)
        {
            // Removes this view model's model instance from the given list.
            items.Remove(_modelItem);
        }

        /// <summary>
        /// Подтвердить всё!
        /// </summary>
        public override void AcknowledgeAll()
        {
            // Acknowledgement is keyed by ItemFullName, so before InitAlarms has set the name this
            // does nothing.
            if (UsedInViewer && !string.IsNullOrEmpty(ItemFullName))
            {
                AmbientContext.AlarmStorageContext.Storage.Acknowledge(ItemFullName);
            }
        }

        /// <summary>
        /// Определить признаки внимания
        /// </summary>
        public override void EvaluateAttentionValue()
        {
            // All three signs come from the stored alarm items for this item. When the storage
            // returns none, the previous values stay as they are and no evaluated event is raised.
            if (UsedInViewer && !string.IsNullOrEmpty(ItemFullName))
            {
                var alarmItems = AmbientContext.AlarmStorageContext.Storage.Get(ItemFullName);

                if (alarmItems.Any())
                {
                    AttentionValue = AlarmItem.HasUnacknowledgedActiveAlarmItem(alarmItems);
                    HasAlarm = AlarmItem.HasActiveAlarmItem(alarmItems);
                    MostImportantActiveAlarm = AlarmItem.GetMostImportantActiveAlarmItem(alarmItems);
                    // Raised only after AttentionValue, HasAlarm and MostImportantActiveAlarm are
                    // all updated, so listeners see a consistent set.
                    OnEvaluatedAlarmSignsEvent();
                }
            }
        }

        #endregion MainMethods

        #region VariablesMethods

        /// <summary>
        /// Virtual so subclasses can change what the constant command writes; by default it writes
        /// SettingConstantValue to the destination tag.
        /// </summary>
        protected virtual void SetConstantValueToVariable()
        {
            ServiceContext.DataAccessProvider.Write(SettingDestinationBinding.CurrentBinding, SettingConstantValue);
        }

        protected void CopyValueFromOneToAnother()
        {
            // Writes the source binding's current Value, which holds whatever was last read for
            // the source tag.
            ServiceContext.DataAccessProvider.Write(SettingDestinationBinding.CurrentBinding, SettingSourceBinding.Value);
        }

        #endregion VariablesMethods

        #region TrendMethods

        /// <summary>
        /// Получить элемент для тренда
        /// </summary>
        /// <returns></returns>
        public override Pcs7Trend GetTrendItem()
        {
            // A trend is produced only when the main binding is checked and has a scale; otherwise
            // the result is null and callers must handle it.
            if (MainBinding.IsChecked && MainBinding.Scale != null)
            {
                var itemDescription = string.Empty;
                // The description comes from the faceplate only when one is available; otherwise
                // the trend gets an empty description.
                if (IsSelfShowFaceplateAvailable)
                {
                    itemDescription = ControlProcess.Description;
                }

                return new Pcs7Trend(MainBinding.CurrentBinding, itemDescription, ItemColor);
            }
            else
            {
                return null;
            }
        }

        #endregion TrendMethods

        #region Execute

        private void ExecuteRemoveCommand(object parameter)
        {
            // Nothing changes unless the user confirms; the model is removed first and then the
            // parent is told so it can drop this view model.
            if (MessageBox.Show(Application.Current.MainWindow, "Удалить " + Name + "?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                _modelItem.Remove();
                Parent?.ItemRemovedHandler(this);
            }
        }

        private void ExecuteOpenTabFormCommand(object parameter)
        {
            Parent?.OpenTabFormHandler(this);
        }

        private void ExecuteRenameCommand(object parameter)
        {
            Parent?.RenameItemHandler(this);
        }

        private void ExecuteCopyCommand(object parameter)
        {
            // Copies the whole current selection, not just this item, as an array snapshot, so
            // later selection changes do not alter what was copied.
            CopyService.ItemCopies = EditorMainViewModel.SelectedItems.ToArray();
        }

        private void ExecuteCopySettingsCommand(object parameter)
        {
            _modelItem.Project.ShowCopyItemSettings(this);
        }

        private void ExecuteOpenViewImageCommand(object parameter)
        {
            // The dialog starts from the last image chosen; a result is accepted only if it names
            // an existing file, which then becomes the new starting point saved in the editor
            // settings.
            var result = WindowsDialogs.SelectFileToOpen(_settings.LastOpenedViewImage, string.Empty, "Images|*.bmp;*.gif;*.jpg;*.png", 1);

            if (!string.IsNullOrEmpty(result) && File.Exists(result))
            {
                ViewImageSource = result;
                _settings.LastOpenedViewImage = result;
                TrainerEditorSettings.Save(_settings);
            }
        }

        private void ExecuteOpenPlayerCommand(object parameter)
        {
            // Same flow as the image picker, restricted to executables and remembered in the
            // ImagePlayerExecutable setting.
            var result = WindowsDialogs.SelectFileToOpen(_settings.ImagePlayerExecutable, string.Empty, "Исполняемый файл Image Player|*.exe", 1);

            if (!string.IsNullOrEmpty(result) && File.Exists(result))
            {
                PlayerSource = result;
                _settings.ImagePlayerExecutable = result;
                TrainerEditorSettings.Save(_settings);
            }
        }

        /// <summary>
        /// In the viewer, an item that shows a selected border needs two clicks: the first
        /// unselects the other items and selects this one, and a click while it is selected runs
        /// the command. Without the border option the command runs at once. The editor ignores this
        /// command.
        /// </summary>
        public override void ExecuteCustomCommand(object parameter)
        {
            if (!UsedInViewer)
            {
                return;
            }

            if (!SelectedView && ShowSelectedBorder)
            {
                Parent?.UnselectItems();
                SelectedView = true;
            }
            else
            {
                CommandHandler();
            }
        }

        public override void CommandHandler()
        {
            // Command types without a case here do nothing.
            switch (CustomCommandType)
            {
                case CustomCommand.TransitionToForm:
                    if (!string.IsNullOrEmpty(TransitionToFormName))
                    {
                        _modelItem.EventsBus.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(TransitionToFormName));
                    }
                    break;

                case CustomCommand.CloseAndTransitionToForm:
                    // The window is closed before the transition or write is raised, in both
                    // close-and-act variants.
                    Parent.CloseWindowForm();
                    if (!string.IsNullOrEmpty(TransitionToFormName))
                    {
                        _modelItem.EventsBus.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(TransitionToFormName));
                    }
                    break;

                case CustomCommand.ShowControlWindow:
                    // The control window opens only when a faceplate with a view model and a type
                    // other than IsNone exists.
                    if (IsSelfShowFaceplateAvailable)
                    {
                        ShowFaceplate();
                    }
                    break;

                case CustomCommand.AckTheForm:
                    // Acknowledging the whole form is left to whoever handles the AckTheForm
                    // event.
                    OnAckTheFormEvent();
                    break;

                case CustomCommand.BackwardToForm:
                    _modelItem.EventsBus.OnBackwardToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.ForwardToForm:
                    _modelItem.EventsBus.OnForwardToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.PreviousToForm:
                    _modelItem.EventsBus.OnPreviousToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.NextToForm:
                    _modelItem.EventsBus.OnNextToFormEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.AcknowledgeAll:
                    _modelItem.EventsBus.OnAcknowledgeAllEvent(this, EventArgs.Empty);
                    break;

                case CustomCommand.SettingConstantValueToVariable:
                    // Runs the virtual write, so a subclass override also applies here.
                    SetConstantValueToVariable();
                    break;

                case CustomCommand.CloseAndSettingConstantValueToVariable:
                    Parent.CloseWindowForm();
                    SetConstantValueToVariable();
                    break;

                case CustomCommand.CopyingValueFromOneToAnother:
                    CopyValueFromOneToAnother();
                    break;

                case CustomCommand.ViewImage:
                    // Passes the expanded full path from the ViewImageSource getter, not the
                    // stored form.
                    PanoDialogView.Show(ViewImageSource);
                    break;

                case CustomCommand.CloseWindowForm:
                    Parent.CloseWindowForm();
                    break;

                case CustomCommand.ShowAckWindow:
                    ShowAck();
                    break;
            }
        }

        private void CopyFaceplateSettings()
        {
            _modelItem.Project.ShowCopyFaceplateSettings(this);
        }

        /// <summary>
        /// The copy-faceplate-settings command is enabled under the same conditions that allow
        /// showing the faceplate.
        /// </summary>
        private bool CanCopyFaceplateSettings()
        {
            return IsSelfShowFaceplateAvailable;
        }

        protected virtual bool CanExecuteTransitionToFormCommand(object parameter)
        {
            // Stricter than the execute method: the button is enabled only when the target name is
            // also a key in SharedForms.FormsDictionary.
            return !string.IsNullOrEmpty(TransitionToFormName) && SharedForms.FormsDictionary.ContainsKey(TransitionToFormName);
        }

        protected virtual void ExecuteTransitionToFormCommand(object parameter)
        {
            if (!string.IsNullOrEmpty(TransitionToFormName))
            {
                _modelItem.EventsBus.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(TransitionToFormName));
            }
        }

        private bool CanExecuteGroupCommand(object parameter)
        {
            // Grouping is offered only for items placed directly on a form, not for items already
            // inside a group.
            return Parent.IsForm;
        }

        private void ExecuteGroupCommand(object parameter)
        {
            Parent?.Grouping();
        }

        private bool CanExecuteUpCommand(object parameter)
        {
            // Moving up needs Y above 1: at Y = 1.5 the move is allowed and gives 0.5, at Y = 1
            // the command is disabled.
            return Y > 1;
        }

        private void ExecuteUpCommand(object parameter)
        {
            Y -= 1;
        }

        private bool CanExecuteRightCommand(object parameter)
        {
            // Keeps the right edge below 1919: with X = 1800 and width 118 the edge is 1918, so
            // one more step is allowed and then the command is disabled.
            return X + ItemWidth < 1919;
        }

        private void ExecuteRightCommand(object parameter)
        {
            X += 1;
        }

        private bool CanExecuteDownCommand(object parameter)
        {
            // Same rule for the bottom edge against 1079: with Y = 1000 and height 78 one more
            // step is allowed.
            return Y + ItemHeight < 1079;
        }

        private void ExecuteDownCommand(object parameter)
        {
            Y += 1;
        }

        private bool CanExecuteLeftCommand(object parameter)
        {
            // Mirrors the up rule for X.
            return X > 1;
        }

        private void ExecuteLeftCommand(object parameter)
        {
            X -= 1;
        }

        private void ExecuteMouseDownCommand(object parameter)
        {
            // Only left-button presses start a drag: the start point is recorded relative to the
            // main window and the element captures the mouse, so move and up events keep arriving
            // after the cursor leaves it.
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Pressed)
            {
                _movePoint = args.GetPosition(Application.Current.MainWindow);
                element.CaptureMouse();

                // With multi-select on, each press toggles this item's selection; otherwise the
                // press selects it through the Selected setter.
                if (EditorMainViewModel.IsMultiSelected)
                {
                    Selected = !Selected;
                }
                else
                {
                    Selected = true;
                }
            }
        }

        protected virtual void ExecuteMouseMoveCommand(object parameter)
        {
            // While items are globally locked, drags are ignored but the stored point is kept, so
            // unlocking in the middle of a drag continues from the last point.
            if (IsGlobalLockedItems)
            {
                return;
            }

            if (_movePoint.HasValue)
            {
                if (parameter is MouseEventArgs args && args.LeftButton == MouseButtonState.Pressed)
                {
                    var movePoint = args.GetPosition(Application.Current.MainWindow);
                    // The window-pixel delta is divided by FormZoom to get form units: at zoom 2,
                    // a 10-pixel cursor move gives 5 units.
                    var difference = movePoint - (Vector)_movePoint.Value;
                    difference = new Point(difference.X / FormZoom, difference.Y / FormZoom);

                    // The parent moves its content by the delta instead of this item changing X
                    // and Y itself.
                    Parent?.MoveCanvasContent(difference);
                    // The stored point advances on every move, so each event applies only the
                    // movement since the previous one.
                    _movePoint = movePoint;
                }
            }
        }

        private void ExecuteMouseUpCommand(object parameter)
        {
            // Releasing the left button ends the drag and frees the capture taken on mouse down.
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Released)
            {
                _movePoint = null;
                element.ReleaseMouseCapture();
            }
        }

        private void ExecuteResizeLeftMouseDownCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Pressed)
            {
                // Records where the left edge drag starts and captures the mouse, as in the move
                // handler.
                _resizeLeftPoint = args.GetPosition(Application.Current.MainWindow);
                element.CaptureMouse();
            }
        }

        private void ExecuteResizeLeftMouseMoveCommand(object parameter)
        {
            if (IsGlobalLockedItems)
            {
                return;
            }

            if (_resizeLeftPoint.HasValue)
            {
                if (parameter is MouseEventArgs args && args.LeftButton == MouseButtonState.Pressed)
                {
                    var resizePoint = args.GetPosition(Application.Current.MainWindow);
                    var difference = resizePoint - (Vector)_resizeLeftPoint.Value;
                    difference = new Point(difference.X / FormZoom, difference.Y / FormZoom);

                    // Dragging the left edge moves X and shrinks the width by the same amount, so
                    // the right edge stays still. At zoom 1 with width 100, a move of -20 gives X
                    // - 20 and width 120. A change that would leave width at 1 or less is skipped.
                    var width = ItemWidth - difference.X;
                    if (width > 1)
                    {
                        X += difference.X;
                        ItemWidth = width;
                    }

                    // The point advances even when the change was skipped, so the rejected part of
                    // the drag is dropped rather than applied later.
                    _resizeLeftPoint = resizePoint;
                }
            }
        }

        private void ExecuteResizeLeftMouseUpCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Released)
            {
                _resizeLeftPoint = null;
                element.ReleaseMouseCapture();
            }
        }

        private void ExecuteResizeTopMouseDownCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Pressed)
            {
                _resizeTopPoint = args.GetPosition(Application.Current.MainWindow);
                element.CaptureMouse();
            }
        }

        private void ExecuteResizeTopMouseMoveCommand(object parameter)
        {
            if (IsGlobalLockedItems)
            {
                return;
            }

            if (_resizeTopPoint.HasValue)
            {
                if (parameter is MouseEventArgs args && args.LeftButton == MouseButtonState.Pressed)
                {
                    var resizePoint = args.GetPosition(Application.Current.MainWindow);
                    var difference = resizePoint - (Vector)_resizeTopPoint.Value;
                    difference = new Point(difference.X / FormZoom, difference.Y / FormZoom);

                    // Same as the left edge on the vertical axis: Y moves with the cursor and the
                    // height shrinks or grows by the opposite amount, keeping the bottom edge
                    // still.
                    var height = ItemHeight - difference.Y;
                    if (height > 1)
                    {
                        Y += difference.Y;
                        ItemHeight = height;
                    }

                    // Advances even when the resize was rejected, as on the left edge.
                    _resizeTopPoint = resizePoint;
                }
            }
        }

        private void ExecuteResizeTopMouseUpCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Released)
            {
                _resizeTopPoint = null;
                element.ReleaseMouseCapture();
            }
        }

        private void ExecuteResizeRightMouseDownCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Pressed)
            {
                _resizeRightPoint = args.GetPosition(Application.Current.MainWindow);
                element.CaptureMouse();
            }
        }

        private void ExecuteResizeRightMouseMoveCommand(object parameter)
        {
            if (IsGlobalLockedItems)
            {
                return;
            }

            if (_resizeRightPoint.HasValue)
            {
                if (parameter is MouseEventArgs args && args.LeftButton == MouseButtonState.Pressed)
                {
                    var resizePoint = args.GetPosition(Application.Current.MainWindow);
                    var difference = resizePoint - (Vector)_resizeRightPoint.Value;
                    difference = new Point(difference.X / FormZoom, difference.Y / FormZoom);

                    // Only the width changes for the right edge, since X stays put; at zoom 2, a
                    // 30-pixel move adds 15 units.
                    var width = ItemWidth + difference.X;
                    if (width > 1)
                    {
                        ItemWidth = width;
                    }

                    _resizeRightPoint = resizePoint;
                }
            }
        }

        private void ExecuteResizeRightMouseUpCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Released)
            {
                _resizeRightPoint = null;
                element.ReleaseMouseCapture();
            }
        }

        private void ExecuteResizeBottomMouseDownCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Pressed)
            {
                _resizeBottomPoint = args.GetPosition(Application.Current.MainWindow);
                element.CaptureMouse();
            }
        }

        private void ExecuteResizeBottomMouseMoveCommand(object parameter)
        {
            if (IsGlobalLockedItems)
            {
                return;
            }

            if (_resizeBottomPoint.HasValue)
            {
                if (parameter is MouseEventArgs args && args.LeftButton == MouseButtonState.Pressed)
                {
                    var resizePoint = args.GetPosition(Application.Current.MainWindow);
                    var difference = resizePoint - (Vector)_resizeBottomPoint.Value;
                    difference = new Point(difference.X / FormZoom, difference.Y / FormZoom);

                    // Only the height changes for the bottom edge, with the same limit of more
                    // than 1.
                    var height = ItemHeight + difference.Y;
                    if (height > 1)
                    {
                        ItemHeight = height;
                    }

                    _resizeBottomPoint = resizePoint;
                }
            }
        }

        private void ExecuteResizeBottomMouseUpCommand(object parameter)
        {
            if (parameter is MouseButtonEventArgs args && args.Source is IInputElement element && args.LeftButton == MouseButtonState.Released)
            {
                _resizeBottomPoint = null;
                element.ReleaseMouseCapture();
            }
        }

        protected override bool CanExecuteGoToCommand(object parameter)
        {
            // Always enabled for items, regardless of the parent's state.
            return true;
        }

        protected override void ExecuteGoToCommand(object parameter)
        {
            // Requests a transition to the form named by the parent's Name.
            _modelItem.EventsBus.OnTransitionToFormEvent(this, new TransitionToFormEventArgs(Parent.Name));
        }

        #endregion Execute

        #region EventHandlers

        /// <summary>
        /// Empty hook for subclasses; in the viewer it is subscribed only when the main binding is
        /// set.
        /// </summary>
        protected virtual void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
        }

        protected virtual void VisibilityBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            // The read value is converted to an integer and compared with VisibleValue first: with
            // VisibleValue 1 and InvisibleValue 0, a read of 1 shows the item, 0 hides it and 5
            // changes nothing. If both settings are equal, the visible branch wins.
            var value = args.ToInt();

            if (value == VisibleValue)
            {
                IsVisible = true;
            }
            else if (value == InvisibleValue)
            {
                IsVisible = false;
            }
        }

        /// <summary>
        /// When the faceplate kind changes, the view model is rebuilt for the same process. The
        /// handler moves from the old view model to the new one so later kind changes are still
        /// caught.
        /// </summary>
        private void FaceplateKindChangedHandler(object sender, EventArgs e)
        {
            if (sender is BaseControlProcessViewModel && ControlProcess != null && ControlProcess.ViewModel != null)
            {
                WeakEventManager<BaseControlProcessViewModel, EventArgs>.RemoveHandler(ControlProcess.ViewModel, "FaceplateKindChanged", FaceplateKindChangedHandler);

                ControlProcess.ViewModel = FaceplatesViewModelManager.GetViewModel(ControlProcess, _modelItem.EventsBus);

                this.OnPropertyChanged("ControlProcessViewModel");

                if (ControlProcess.ViewModel != null)
                {
                    WeakEventManager<BaseControlProcessViewModel, EventArgs>.AddHandler(ControlProcess.ViewModel, "FaceplateKindChanged", FaceplateKindChangedHandler);
                }
            }
        }

        /// <summary>
        /// Rebuilds the acknowledgement view model when its kind changes, moving the subscription
        /// to the new view model as the faceplate handler does.
        /// </summary>
        private void AckKindChangedHandler(object sender, EventArgs e)
        {
            if (sender is AckBaseViewModel && AckOperator != null && AckOperatorViewModel != null)
            {
                WeakEventManager<AckBaseViewModel, EventArgs>.RemoveHandler(AckOperatorViewModel, "AckKindChanged", AckKindChangedHandler);

                AckOperatorViewModel = AcksViewModelManager.GetViewModel(AckOperator, _modelItem.EventsBus);

                this.OnPropertyChanged("AckOperatorViewModel");

                if (AckOperatorViewModel != null)
                {
                    WeakEventManager<AckBaseViewModel, EventArgs>.AddHandler(AckOperatorViewModel, "AckKindChanged", AckKindChangedHandler);
                }
            }
        }

        /// <summary>
        /// Storage events cover every item, so only events whose alarm carries this ItemFullName
        /// update GroupState and the attention signs.
        /// </summary>
        protected virtual void AddItemEventHandler(object sender, AlarmItemEventArgs e)
        {
            if (e.Alarm.ItemFullName == ItemFullName)
            {
                GroupState = e.GroupState;
                EvaluateAttentionValue();
            }
        }

        protected virtual void AddItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
            // GetLastItemArgs returns the arguments for this item from the batch, or null when the
            // batch does not concern it.
            var args = e.GetLastItemArgs(ItemFullName);

            if (args != null)
            {
                GroupState = args.GroupState;
                EvaluateAttentionValue();
            }
        }

        protected virtual void UpdateItemEventHandler(object sender, AlarmItemEventArgs e)
        {
            if (e.Alarm.ItemFullName == ItemFullName)
            {
                GroupState = e.GroupState;
                EvaluateAttentionValue();
            }
        }

        protected virtual void UpdateItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
            var args = e.GetLastItemArgs(ItemFullName);

            if (args != null)
            {
                GroupState = args.GroupState;
                EvaluateAttentionValue();
            }
        }

        /// <summary>
        /// Removals refresh the signs too, so attention can clear once an item's alarms leave the
        /// storage, provided Get still returns items.
        /// </summary>
        protected virtual void RemovedItemsEventHandler(object sender, AlarmItemsEventArgs e)
        {
            var args = e.GetLastItemArgs(ItemFullName);

            if (args != null)
            {
                GroupState = args.GroupState;
                EvaluateAttentionValue();
            }
        }

        protected virtual void UndefinedStateItemEventHandler(object sender, UndefinedStateItemEventArgs e)
        {
            // Undefined-state events carry the full name directly rather than inside an alarm, but
            // are filtered the same way.
            if (e.ItemFullName == ItemFullName)
            {
                GroupState = e.GroupState;
                EvaluateAttentionValue();
            }
        }

        public override void EachPulseAction(System.Timers.ElapsedEventArgs e)
        {
            // Forwards each timer pulse to the faceplate's group indicator; items without a
            // faceplate view model ignore it.
            if (ControlProcess != null && ControlProcess.ViewModel != null)
            {
                ControlProcess.ViewModel.GroupIndicator.EachPulseAction(e);
            }
        }

        #endregion EventHandlers

        #region IPropertiesAccess

        public override List<System.Reflection.MemberInfo> GetMembers()
        {
            // Reflection works on the model, not this view model, so edits through SetMemberValue
            // change the model without raising this class's property notifications.
            return Members.GetMembers(_modelItem);
        }

        public override object GetMemberValue(System.Reflection.MemberInfo memberInfo)
        {
            return memberInfo.GetValue<object>(_modelItem);
        }

        public override void SetMemberValue(System.Reflection.MemberInfo memberInfo, object value)
        {
            // Writes the value straight into the model member.
            memberInfo.SetValue(_modelItem, value);
        }

        #endregion IPropertiesAccess

        #region FaceplateMethods

        private void AddConfiguredFaceplate(BaseControlProcess faceplate)
        {
            // Null and duplicate faceplates are not stored, so the list holds at most one
            // reference per instance.
            if (faceplate != null && !_configuredFaceplates.Contains(faceplate))
            {
                _configuredFaceplates.Add(faceplate);
            }
        }

        private BaseControlProcess GetConfiguredFaceplate(FaceplateTypes faceplateType)
        {
            // Each type maps to the matching flag on a cached faceplate and the first match is
            // returned; any type without a case looks for a cached IsNone faceplate. A type with
            // nothing cached returns null.
            switch (faceplateType)
            {
                case FaceplateTypes.MonAnS:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsAnalog);

                case FaceplateTypes.ElectroValve01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsElectroValve01);

                case FaceplateTypes.ElectroValve02:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsElectroValve02);

                case FaceplateTypes.RegValve01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsRegValve01);

                case FaceplateTypes.RegValve02:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsRegValve02);

                case FaceplateTypes.RegValve03:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsRegValve03);

                case FaceplateTypes.SPID:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsSPID);

                case FaceplateTypes.Pump01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsPump01);

                case FaceplateTypes.Pump02:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsPump02);

                case FaceplateTypes.Pump03:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsPump03);

                case FaceplateTypes.AVO01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsAVO01);

                case FaceplateTypes.CustomValve01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsCustomValve01);

                case FaceplateTypes.Louvers01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsLouvers01);

                case FaceplateTypes.Louvers02:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsLouvers02);

                case FaceplateTypes.Dso01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsDso01);

                case FaceplateTypes.Safe01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsSafe01);

                case FaceplateTypes.Dso02:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsDso02);

                case FaceplateTypes.PulseValve01:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsPulseValve01);

                default:
                    return _configuredFaceplates.FirstOrDefault(e => e.IsNone);
            }
        }

        private BaseControlProcess GetFaceplate(FaceplateTypes faceplateType)
        {
            // A cached instance is preferred; only when none matches is a new faceplate created
            // for the type.
            var controlProcess = GetConfiguredFaceplate(faceplateType);

            if (controlProcess == null)
            {
                controlProcess = BaseControlProcess.GetFaceplate(faceplateType);
            }

            return controlProcess;
        }

        public override void ShowFaceplate()
        {
            // An open window for this faceplate view model is brought forward if possible; a new
            // dialog opens only when activation reports failure.
            if (IsSelfShowFaceplateAvailable && !FaceplateWindowSlot.ActivateFaceplate(ControlProcess.ViewModel))
            {
                GeneralDialogView.Show(ControlProcess.ViewModel);
            }
        }

        public override ViewModelBase GetFaceplate()
        {
            // Returns null when there is no faceplate.
            return ControlProcess?.ViewModel;
        }

        #endregion FaceplateMethods

        #region AckMethods

        private void AddConfiguredAck(AckBase ack)
        {
            // Null and duplicate operators are skipped, as for faceplates.
            if (ack != null && !_configuredAcks.Contains(ack))
            {
                _configuredAcks.Add(ack);
            }
        }

        private AckBase GetConfiguredAck(AckTypes ackType)
        {
            // Deblock and turn-off types match their flags; every other type looks for a cached
            // IsNone operator.
            switch (ackType)
            {
                case AckTypes.DeblockAck:
                    return _configuredAcks.FirstOrDefault(e => e.IsDeblockAck);

                case AckTypes.TurnOffAck:
                    return _configuredAcks.FirstOrDefault(e => e.IsTurnOffAck);

                default:
                    return _configuredAcks.FirstOrDefault(e => e.IsNone);
            }
        }

        private AckBase GetAck(AckTypes ackType)
        {
            // A cached operator is preferred over a new one from AckBase.GetAck.
            AckBase ackOperator = GetConfiguredAck(ackType);

            if (ackOperator == null)
            {
                ackOperator = AckBase.GetAck(ackType);
            }

            return ackOperator;
        }

        public override void ShowAck()
        {
            // Opens the acknowledgement dialog for the current AckOperatorViewModel;
            // CommandHandler calls it for ShowAckWindow.
            CommonAckView.Show(AckOperatorViewModel);
        }

        #endregion AckMethods
    }
}
