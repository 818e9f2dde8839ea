/*
 * Root type of every form item: it holds position, size, rotation, command, visibility, binding
 * and border settings, and it persists each item as its own XML file named by FileName. New builds
 * an unsaved item with a file path, Open reads one back, and Save, Rename and Remove write, move
 * and delete that file. Errors in Save, Remove and Rename are shown in message boxes instead of
 * being thrown, but Open lets deserialization errors through. CopyTo and the abstract Copy
 * duplicate items, and GetAllBindings collects the tag bindings an item uses, with family classes
 * extending both.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using DataAccess.CommonBinding.Extensions;
using Trainer.Acks.Base;
using Trainer.CustomAttributes;
using Trainer.Faceplates.Base;
using Trainer.Helpers;
using Trainer.Model.Item.Library.AlarmForm;
using Trainer.Model.Item.Library.BlockArrow;
using Trainer.Model.Item.Library.BlockArrowAnalog;
using Trainer.Model.Item.Library.Arrow;
using Trainer.Model.Item.Library.AlarmLabelSwitch;
using Trainer.Model.Item.Library.AlarmsListView;
using Trainer.Model.Item.Library.AnalogValue003;
using Trainer.Model.Item.Library.BorderState;
using Trainer.Model.Item.Library.Blower;
using Trainer.Model.Item.Library.Blower02;
using Trainer.Model.Item.Library.Button;
using Trainer.Model.Item.Library.ClassicButton;
using Trainer.Model.Item.Library.Compressor001;
using Trainer.Model.Item.Library.Compressor002;
using Trainer.Model.Item.Library.CustomValve01;
using Trainer.Model.Item.Library.DateTimeLabel;
using Trainer.Model.Item.Library.ElectroValve01;
using Trainer.Model.Item.Library.ElectroValve02;
using Trainer.Model.Item.Library.Ellipse;
using Trainer.Model.Item.Library.EllipseState;
using Trainer.Model.Item.Library.EllipseSwitch;
using Trainer.Model.Item.Library.FormSwitchItems.BlockI;
using Trainer.Model.Item.Library.FormSwitchItems.BlockS;
using Trainer.Model.Item.Library.GroupIndicator;
using Trainer.Model.Item.Library.Image;
using Trainer.Model.Item.Library.Inputs;
using Trainer.Model.Item.Library.LineAnalogState;
using Trainer.Model.Item.Library.NavigationClassicButton;
using Trainer.Model.Item.Library.Pump001;
using Trainer.Model.Item.Library.Progress;
using Trainer.Model.Item.Library.ProtectValve001;
using Trainer.Model.Item.Library.ProtectValveM;
using Trainer.Model.Item.Library.ProtectValveM90;
using Trainer.Model.Item.Library.ProtectionTimer;
using Trainer.Model.Item.Library.RectangleState;
using Trainer.Model.Item.Library.Rectangle;
using Trainer.Model.Item.Library.RegValve01;
using Trainer.Model.Item.Library.SelectPic;
using Trainer.Model.Item.Library.SignalingDevice01;
using Trainer.Model.Item.Library.StartupTimer;
using Trainer.Model.Item.Library.SwitchButton;
using Trainer.Model.Item.Library.SwitchPID;
using Trainer.Model.Item.Library.TextLabel;
using Trainer.Model.Item.Library.TextLabelDiscrete;
using Trainer.Model.Item.Library.TextLabelSwitch;
using Trainer.Model.Item.Library.Valve;
using Trainer.Model.Item.Library.Valve002;
using Trainer.Model.Item.Library.ValueInput;
using Trainer.Model.Item.Library.ValueBorderLabel;
using Trainer.Model.Item.Library.ValueLabel;
using Trainer.Model.ViewModel;
using Trainer.Faceplates.MessageInfo;
using System;
using Trainer.Model.Item.Interfaces;
using Shared.Other;

namespace Trainer.Model.Item
{
    // An XmlSerializer created for ModelFormItem can only write and read derived types it is told
    // about. This list names the concrete item types, so a new concrete type must be added here
    // before it can round-trip through Save and Open.
    [Serializable]
    [XmlInclude(typeof(AnalogValue003Item))]
    [XmlInclude(typeof(ElectroValve01Item))]
    [XmlInclude(typeof(RegValve01Item))]
    [XmlInclude(typeof(ElectroValve02Item))]
    [XmlInclude(typeof(CustomValve01Item))]
    [XmlInclude(typeof(ValueLabelItem))]
    [XmlInclude(typeof(ValueBorderLabelItem))]
    [XmlInclude(typeof(ArrowItem))]
    [XmlInclude(typeof(ValveItem))]
    [XmlInclude(typeof(LineAnalogStateItem))]
    [XmlInclude(typeof(Valve002Item))]
    [XmlInclude(typeof(TextLabelItem))]
    [XmlInclude(typeof(RectangleItem))]
    [XmlInclude(typeof(RectangleStateItem))]
    [XmlInclude(typeof(EllipseItem))]
    [XmlInclude(typeof(EllipseStateItem))]
    [XmlInclude(typeof(BlockArrowItem))]
    [XmlInclude(typeof(ButtonItem))]
    [XmlInclude(typeof(ClassicButtonItem))]
    [XmlInclude(typeof(ImageItem))]
    [XmlInclude(typeof(InputsItem))]
    [XmlInclude(typeof(ProtectValve001Item))]
    [XmlInclude(typeof(ProtectValveMItem))]
    [XmlInclude(typeof(ProtectValveM90Item))]
    [XmlInclude(typeof(BlowerItem))]
    [XmlInclude(typeof(Blower02Item))]
    [XmlInclude(typeof(Pump001Item))]
    [XmlInclude(typeof(EllipseSwitchItem))]
    [XmlInclude(typeof(ProgressItem))]
    [XmlInclude(typeof(SignalingDevice01Item))]
    [XmlInclude(typeof(NavigationClassicButtonItem))]
    [XmlInclude(typeof(TextLabelSwitchItem))]
    [XmlInclude(typeof(TextLabelDiscreteItem))]
    [XmlInclude(typeof(BorderStateItem))]
    [XmlInclude(typeof(Compressor001Item))]
    [XmlInclude(typeof(Compressor002Item))]
    [XmlInclude(typeof(BlockArrowAnalogItem))]
    [XmlInclude(typeof(AlarmFormItem))]
    [XmlInclude(typeof(SwitchButtonItem))]
    [XmlInclude(typeof(AlarmLabelSwitchItem))]
    [XmlInclude(typeof(ProtectionTimerItem))]
    [XmlInclude(typeof(BlockSItem))]
    [XmlInclude(typeof(BlockIItem))]
    [XmlInclude(typeof(SwitchPIDItem))]
    [XmlInclude(typeof(StartupTimerItem))]
    [XmlInclude(typeof(GroupIndicatorItem))]
    [XmlInclude(typeof(SelectPicItem))]
    [XmlInclude(typeof(DateTimeLabelItem))]
    [XmlInclude(typeof(ValueInputItem))]
    [XmlInclude(typeof(AlarmsListViewItem))]
    [Order(0, "Базовый (Все)")]
    public abstract class ModelFormItem
    {
        // Backing field for Project; it exists only at run time and is reached through the Project
        // setter.
        [XmlIgnore] 
        private BaseViewModel _project;
        
        [XLSheetColumn(2, Header = "Элемент")]
        public string Name { get; set; }
        // Position, ItemSize and RenderTransformItem are public fields rather than properties.
        // They are still copied by CopyTo and set by the constructor like the other settings.
        public Point Position;
        public Size ItemSize;
        public int ZIndex { get; set; }
        public double Angle { get; set; }
        public Point RenderTransformItem;
        [XLSheetColumn(3, Header = "Команда")]
        public CustomCommand CustomCommandType { get; set; }
        [XLSheetColumn(4, Header = "Форма для перехода")]
        public string TransitionToFormName { get; set; }
        
        [XLSheetColumn(5, Header = "Мигание рамки")]
        public bool BorderAttention { get; set; }
        public double AttentionBorderThickness { get; set; }
        
        [XLSheetColumn(6, Header = "Привязка")]
        [Tag]
        public string MainSource { get; set; }
        
        [XLSheetColumn(7, Header = "Команда установки значения. Переменная-источник")]
        [Tag]
        public string SettingSourceSource { get; set; }
        
        [XLSheetColumn(8, Header = "Команда установки значения. Константа")]
        public double SettingConstantValue { get; set; }
        
        [XLSheetColumn(9, Header = "Команда установки значения. Переменная-приемник")]
        [Tag]
        public string SettingDestinationSource { get; set; }
        
        [XLSheetColumn(10, Header = "Видимость")]
        public bool IsVisible { get; set; }
        [XLSheetColumn(11, Header = "Привязка видимости")]
        [Tag]
        public string VisibilitySource { get; set; }
        [XLSheetColumn(12, Header = "Значение видимости")]
        public int VisibleValue { get; set; }
        [XLSheetColumn(13, Header = "Значение невидимости")]
        public int InvisibleValue { get; set; }

        
        public string ViewImageSource { get; set; }
        public string PlayerSource { get; set; }

        public Color HighlightColor { get; set; }
        
        // The range attribute with IsLastColumnsRange marks this panel object as a block of
        // columns after the single-column properties, which use indices 2 to 13 here and from 14
        // upward in the family classes.
        [XLSheetColumnsRange(1, Header = "Панель", IsLastColumnsRange = true)]
        public BaseControlProcess ControlProcess { get; set; }
        
        public AckBase AckOperator { get; set; }

        public bool ShowHoverBorder { get; set; }
        public double HoverBorderThickness { get; set; }
        public bool ShowSelectedBorder { get; set; }
        public double SelectedBorderThickness { get; set; }
        
        public bool FlipHorizontal { get; set; }
        public bool FlipVertical { get; set; }

        // Runtime-only members below are excluded from XML, so after Open they hold their defaults
        // until set again; FileName is restored by Open itself.
        [XmlIgnore]
        public abstract IFormItemViewModel ViewModel { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }
        [XmlIgnore]
        public virtual bool CanExport => true;
        [XmlIgnore]
        public abstract string ItemName { get; }

        [XmlIgnore]
        public WeakEventsBus EventsBus { get; set; }
        // Setting Project also pushes it into the current ControlProcess, if there is one. A
        // ControlProcess assigned after Project does not receive it from this setter, so the order
        // of the two assignments matters.
        [XmlIgnore]
        public BaseViewModel Project
        {
            get => _project;
            set
            {
                _project = value;
                if (ControlProcess != null)
                {
                    ControlProcess.Project = value;
                }
            }
        }
        
        // Defaults for a new item: name "Item", position (10, 10), size 100 by 100, transform
        // point (0.5, 0.5), a fresh panel and acknowledgment object, visible with VisibleValue 1
        // and InvisibleValue left at 0, attention border 4, hover border shown at 2, selected
        // border hidden at 2.
        protected ModelFormItem()
        {
            Name = @"Item";
            Position = new Point(10, 10);
            ItemSize = new Size(100, 100);
            RenderTransformItem = new Point(0.5, 0.5);
            ControlProcess = new BaseControlProcess();
            AckOperator = new AckBase();
            AttentionBorderThickness = 4;
            IsVisible = true;
            VisibleValue = 1;
            HighlightColor = (Color)ColorConverter.ConvertFromString(@"#cfcfcf");

            ShowHoverBorder = true;
            HoverBorderThickness = 2;
            ShowSelectedBorder = false;
            SelectedBorderThickness = 2;
        }
        
        // canceled is false unless the write fails and the user picks Cancel. With a null or empty
        // FileName nothing is written, and the call still reports success.
        public void Save(out bool canceled)
        {
            canceled = false;
            if (!string.IsNullOrEmpty(FileName))
            {
                try
                {
                    // Passes ModelFormItem as the type, so the derived type's data goes through
                    // the XmlInclude list above.
                    SerializeHelperXML.Serialize(this, typeof(ModelFormItem), FileName);
                }
                catch (Exception e)
                {
                    // On failure the user sees the message twice: once as a plain warning, then
                    // with an OK/Cancel question. Only Cancel on the second box sets canceled; the
                    // exception is not rethrown.
                    MessageBox.Show(e.Message ?? $"", $"Запись {FileName}", MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    if (MessageBox.Show(e.Message + Environment.NewLine + "Продолжить?", $"Запись {FileName}", MessageBoxButton.OKCancel,
                            MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                    {
                        canceled = true;
                    }
                }
            }
        }

        // Deletes the item's file if it exists. A failure is shown and swallowed, and FileName
        // keeps pointing at the path either way.
        public void Remove()
        {
            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    System.IO.File.Delete(FileName);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, $"Удаление {FileName}", MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
            }
        }

        // itemName is a file name with extension, joined to formPath for FileName, while Name
        // drops the extension. For example, formPath "forms" and itemName "Pump.xml" give Name
        // "Pump" and FileName "forms\Pump.xml" on Windows. Nothing is written until Save.
        public static ModelFormItem New<T>(string formPath, string itemName)
            where T : ModelFormItem, new()
        {
            var itemNew = System.IO.Path.GetFileNameWithoutExtension(itemName);
            var item = new T() { Name = itemNew };

            item.FileName = System.IO.Path.Combine(formPath, itemName);

            return item;
        }

        // Returns null for a null or empty filename, or when the file does not deserialize to a
        // ModelFormItem. Exceptions from deserialization are not caught here.
        public static ModelFormItem Open(string filename, Shared.CustomProgress.ViewModel.ProgressViewModel progressViewModel)
        {
            ModelFormItem itemToReturn = null;
            if (!string.IsNullOrEmpty(filename))
            {
                if (SerializeHelperXML.Deserialize(typeof(ModelFormItem), filename) is ModelFormItem loadedItem)
                {
                    // FileName is XML-ignored, so it has to be restored from the path the item was
                    // read from.
                    loadedItem.FileName = filename;
                    itemToReturn = loadedItem;
                    // Progress advances only for items that loaded successfully.
                    progressViewModel.IncrementProgress();
                }
            }
            return itemToReturn;
        }
        
        // Copies every settable member except ViewModel and FileName, so a copy has no view and no
        // file until the caller assigns them. Family classes override this to copy their own
        // properties and then call it.
        public virtual void CopyTo(ModelFormItem item)
        {
            item.Name = Name;
            item.Position = Position;
            item.ItemSize = ItemSize;
            item.ZIndex = ZIndex;
            item.Angle = Angle;
            item.RenderTransformItem = RenderTransformItem;
            item.TransitionToFormName = TransitionToFormName;
            // The panel and acknowledgment objects are duplicated through their own Copy methods
            // instead of sharing the reference; a null stays null.
            item.ControlProcess = ControlProcess?.Copy();
            item.AckOperator = AckOperator?.Copy();
            item.CustomCommandType = CustomCommandType;
            item.MainSource = MainSource;
            item.BorderAttention = BorderAttention;
            item.AttentionBorderThickness = AttentionBorderThickness;
            item.SettingSourceSource = SettingSourceSource;
            item.SettingDestinationSource = SettingDestinationSource;
            item.SettingConstantValue = SettingConstantValue;
            item.ViewImageSource = ViewImageSource;
            item.PlayerSource = PlayerSource;
            item.IsVisible = IsVisible;
            item.VisibilitySource = VisibilitySource;
            item.VisibleValue = VisibleValue;
            item.InvisibleValue = InvisibleValue;
            item.HighlightColor = HighlightColor;
            item.ShowHoverBorder = ShowHoverBorder;
            item.HoverBorderThickness = HoverBorderThickness;
            item.ShowSelectedBorder = ShowSelectedBorder;
            item.SelectedBorderThickness = SelectedBorderThickness;
            // EventsBus and Project are shared with the source, not duplicated.
            item.EventsBus = EventsBus;
            // Project is assigned after ControlProcess, so the setter hands the project to the
            // newly copied panel object.
            item.Project = Project;
            item.FlipHorizontal = FlipHorizontal;
            item.FlipVertical = FlipVertical;
        }

        public abstract ModelFormItem Copy();

        // itemName is a full file name placed in the current file's directory. Rename changes only
        // FileName and the file on disk; Name stays as it was.
        public void Rename(string itemName)
        {
            try
            {
                string filebase = System.IO.Path.GetDirectoryName(FileName);

                if (System.IO.File.Exists(FileName))
                {
                    // Saves first so the moved file holds the current state. A canceled save is
                    // ignored and the move still happens.
                    Save(out _);

                    string fileNewName = System.IO.Path.Combine(filebase, itemName);

                    // If the move throws, for example because the target already exists, the catch
                    // below reports it and FileName keeps the old path.
                    System.IO.File.Move(FileName, fileNewName);
                    FileName = fileNewName;
                }
                else
                {
                    // With no file on disk yet, only the path is updated, and only when the old
                    // path had a directory part; otherwise FileName is left unchanged.
                    if (!string.IsNullOrEmpty(filebase))
                    {
                        FileName = System.IO.Path.Combine(filebase, itemName);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, $"Переименование {FileName}", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }
        
        // Builds the list in a fixed order: main, destination, source and visibility bindings,
        // then those of the panel and the acknowledgment object. No de-duplication is done, so a
        // tag used by two properties can appear twice. Family classes can override this to add
        // their own bindings.
        public virtual List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            List<DataAccess.CommonBinding.TagBinding> bindingList = new List<DataAccess.CommonBinding.TagBinding>();

            if (MainSource.Exists())
            {
                bindingList.Add(MainSource.GetBinding());
            }
            
            if (SettingDestinationSource.Exists())
            {
                bindingList.Add(SettingDestinationSource.GetBinding());
            }
            
            if (SettingSourceSource.Exists())
            {
                bindingList.Add(SettingSourceSource.GetBinding());
            }
            
            if (VisibilitySource.Exists())
            {
                bindingList.Add(VisibilitySource.GetBinding());
            }

            // The panel and acknowledgment objects add bindings only when present and not marked
            // IsNone; both checks are the same, just written in two styles.
            if (ControlProcess != null && !ControlProcess.IsNone)
            {
                bindingList.AddRange(ControlProcess.GetAllBindings());
            }

            if (AckOperator is { IsNone: false })
            {
                bindingList.AddRange(AckOperator.GetAllBindings());
            }

            return bindingList;
        }
    }
}
