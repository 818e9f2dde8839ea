/*
 * Root of the faceplate hierarchy: it holds the settings every control-process faceplate shares.
 * These include the name, tag-binding strings for PV, SV, MV, MD, MOS, RMode, OUT, BlockCommand
 * and Power, the mode states, the command colours and texts, and the value-panel options. A set of
 * virtual Is* flags identifies each subclass. GetFaceplateType reads those flags to produce a
 * FaceplateTypes value, and GetFaceplate turns such a value back into a new instance, so the two
 * switches must stay in step when a type is added. Copy and CopyTo duplicate the same list of
 * shared properties, and derived Copy overrides call CopyTo.
 */
using DataAccess.CommonBinding.Extensions;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.GroupIndicator;
using Trainer.Model.ViewModel;
using Shared.Reflection.Helpers;
using Shared.Helpers;
using System.Windows.Media;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Faceplates.Base
{
    /// <summary>
    /// XmlSerializer can only read and write derived objects held through a BaseControlProcess
    /// reference when their types appear in these XmlInclude attributes. A new subclass that is
    /// missing here cannot be serialized through the base type.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(MonAnSControl))]
    [XmlInclude(typeof(ElectroValve01Control))]
    [XmlInclude(typeof(ElectroValve02Control))]
    [XmlInclude(typeof(RegValve01Control))]
    [XmlInclude(typeof(RegValve02Control))]
    [XmlInclude(typeof(RegValve03Control))]
    [XmlInclude(typeof(SPID))]
    [XmlInclude(typeof(Pump01Faceplate))]
    [XmlInclude(typeof(Pump02Faceplate))]
    [XmlInclude(typeof(Pump03Faceplate))]
    [XmlInclude(typeof(AVO01Faceplate))]
    [XmlInclude(typeof(CustomValve01Faceplate))]
    [XmlInclude(typeof(Louvers01Faceplate))]
    [XmlInclude(typeof(Louvers02Faceplate))]
    [XmlInclude(typeof(Dso01Faceplate))]
    [XmlInclude(typeof(Safe01Faceplate))]
    [XmlInclude(typeof(Dso02Faceplate))]
    [XmlInclude(typeof(PulseValve01Faceplate))]
    public class BaseControlProcess
    {
        #region Fields

        /// <summary>
        /// Backing store for the virtual Project property. It is excluded from XML and is not
        /// carried over by Copy or CopyTo.
        /// </summary>
        [XmlIgnore]
        protected BaseViewModel _project;

        #endregion

        #region Properties

        /// <summary>
        /// Each number gives the property's place in the sheet column sequence. The base uses 1 to
        /// 41, and subclasses continue from 42.
        /// </summary>
        [XLSheetColumnAttribute(1, Header = "Наименование")]
        public string Name { get; set; }

        [XLSheetColumnAttribute(2, Header = "Описание")]
        public string Description { get; set; }

        public GroupIndicatorModel GroupIndicator { get; set; }

        [XLSheetColumnAttribute(3, Header = "Включить Mode")]
        public bool IsModeChangable { get; set; }

        [XLSheetColumnAttribute(4, Header = "Включить запись алармов")]
        public bool IsEnabledAlarmsLog { get; set; }

        [XLSheetColumnAttribute(5, Header = "PV")]
        [Tag]
        public string PVSource { get; set; }

        [XLSheetColumnAttribute(6, Header = "SV")]
        [Tag]
        public string SVSource { get; set; }

        [XLSheetColumnAttribute(7, Header = "MV")]
        [Tag]
        public string MVSource { get; set; }

        [XLSheetColumnAttribute(8, Header = "MD")]
        [Tag]
        public string MDSource { get; set; }

        [XLSheetColumnAttribute(9, Header = "MOS")]
        [Tag]
        public string MOSSource { get; set; }

        /// <summary>
        /// The second arguments, 10, 13, 16, 27, 30 and 33, rise in steps of three. The
        /// single-column attributes skip the numbers in between.
        /// </summary>
        [XLSheetColumnsRangeAttribute(2, 10, Header = "MAN")]
        public TextDiscreteState MANMode { get; set; }

        [XLSheetColumnsRangeAttribute(3, 13, Header = "AUTO")]
        public TextDiscreteState AUTOMode { get; set; }

        [XLSheetColumnsRangeAttribute(4, 16, Header = "CAS")]
        public TextDiscreteState CASMode { get; set; }

        [XLSheetColumnAttribute(19, Header = "Цвет при команде Открыть")]
        public Color OpenCommandColor { get; set; }

        [XLSheetColumnAttribute(20, Header = "Цвет при команде Закрыть")]
        public Color CloseCommandColor { get; set; }

        [XLSheetColumnAttribute(21, Header = "Цвет при команде Стоп")]
        public Color StopCommandColor { get; set; }

        [XLSheetColumnAttribute(22, Header = "Цвет при команде Отключить")]
        public Color DetachCommandColor { get; set; }

        [XLSheetColumnAttribute(23, Header = "Текст при открытии")]
        public string OpeningText { get; set; }

        [XLSheetColumnAttribute(24, Header = "Текст при закрытии")]
        public string ClosingText { get; set; }

        [XLSheetColumnAttribute(25, Header = "Текст при останове")]
        public string StoppingText { get; set; }

        [XLSheetColumnAttribute(26, Header = "Привязка RMode")]
        [Tag]
        public string RModeSource { get; set; }

        [XLSheetColumnsRangeAttribute(5, 27, Header = "RemoteMode")]
        public TextDiscreteState RemoteMode { get; set; }

        [XLSheetColumnsRangeAttribute(6, 30, Header = "LocalMode")]
        public TextDiscreteState LocalMode { get; set; }

        [XLSheetColumnsRangeAttribute(6, 33, Header = "DetachMode")]
        public TextDiscreteState DetachMode { get; set; }

        [XLSheetColumnAttribute(36, Header = "Привязка OUT")]
        [Tag]
        public string OutSource { get; set; }

        [XLSheetColumnAttribute(37, Header = "Максимальный процентный шаг в панели ввода величины")]
        public double MaxPercentageStepInChangeValuePanel { get; set; }

        [XLSheetColumnAttribute(38, Header = "Процентная панель ввода величины")]
        public bool IsPercentageChangeValuePanel { get; set; }

        [XLSheetColumnAttribute(39, Header = "Привязка BlockCommand")]
        [Tag]
        public string BlockCommandSource { get; set; }

        [XLSheetColumnAttribute(40, Header = "Привязка Power")]
        [Tag]
        public string PowerSource { get; set; }

        public SwitchMessages BlockCommandMessages { get; set; }

        public SwitchMessages PowerMessages { get; set; }

        [XLSheetColumnAttribute(41, Header = "Вариант представления")]
        public int Variant { get; set; }

        /// <summary>
        /// Runtime-only link. It is not serialized, and neither Copy nor CopyTo sets it on the
        /// duplicate.
        /// </summary>
        [XmlIgnore]
        public BaseControlProcessViewModel ViewModel { get; set; }

        [XmlIgnore]
        public virtual BaseViewModel Project { get => _project; set => _project = value; }

        /// <summary>
        /// The base reports IsNone as true and every other flag as false. Each subclass overrides
        /// the flag for its own kind, and GetFaceplateType checks them in a fixed order.
        /// </summary>
        [XmlIgnore]
        public virtual bool IsNone => true;

        [XmlIgnore]
        public virtual bool IsSPID => false;

        [XmlIgnore]
        public virtual bool IsAnalog => false;

        [XmlIgnore]
        public virtual bool IsElectroValve01 => false;

        [XmlIgnore]
        public virtual bool IsElectroValve02 => false;

        [XmlIgnore]
        public virtual bool IsRegValve01 => false;

        [XmlIgnore]
        public virtual bool IsRegValve02 => false;

        [XmlIgnore]
        public virtual bool IsRegValve03 => false;

        [XmlIgnore]
        public virtual bool IsDiscrete => false;

        [XmlIgnore]
        public virtual bool IsPump01 => false;

        [XmlIgnore]
        public virtual bool IsPump02 => false;

        [XmlIgnore]
        public virtual bool IsPump03 => false;

        [XmlIgnore]
        public virtual bool IsAVO01 => false;

        [XmlIgnore]
        public virtual bool IsCustomValve01 => false;

        [XmlIgnore]
        public virtual bool IsLouvers01 => false;

        [XmlIgnore]
        public virtual bool IsLouvers02 => false;

        [XmlIgnore]
        public virtual bool IsDso01 => false;

        [XmlIgnore]
        public virtual bool IsSafe01 => false;

        [XmlIgnore]
        public virtual bool IsDso02 => false;

        [XmlIgnore]
        public virtual bool IsPulseValve01 => false;
        #endregion Properties

        #region Constructors

        /// <summary>
        /// The defaults below apply to every subclass, because derived constructors run after this
        /// one and can only replace them.
        /// </summary>
        public BaseControlProcess()
        {
            GroupIndicator = new GroupIndicatorModel();
            IsModeChangable = true;
            IsEnabledAlarmsLog = true;

            MANMode = new TextDiscreteState { IsEnabled = true, Text = "MAN", Code = 1 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "AUTO", Code = 2 };
            // CAS is the only mode created disabled. The mode codes are MAN 1, AUTO 2 and CAS 3.
            CASMode = new TextDiscreteState { IsEnabled = false, Text = "CAS", Code = 3 };
            OpenCommandColor = Colors.Green;
            CloseCommandColor = Colors.Black;
            StopCommandColor = Colors.Gray;
            DetachCommandColor = Colors.LightGray;

            OpeningText = "Открытие";
            ClosingText = "Закрытие";
            StoppingText = "Останов";

            // The remote, local and detach states use codes 0, 1 and 3, which are separate from
            // the MAN, AUTO and CAS codes above.
            RemoteMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Дист",
                Code = 0
            };
            LocalMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Местный",
                Code = 1
            };
            DetachMode = new TextDiscreteState
            {
                IsEnabled = true,
                Text = "Откл. из техпроц",
                Code = 3
            };

            MaxPercentageStepInChangeValuePanel = 2.5;
            BlockCommandMessages = SwitchMessages.BlockCommandMessages();
            PowerMessages = SwitchMessages.PowerMessages();
            Variant = 1;
        }

        #endregion

        #region Methods

        public virtual List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            // Builds a new list on every call, so an override can append its own bindings without
            // affecting other callers. It always holds nine entries in the order written, one per
            // base binding string, whatever each string contains.
            return new List<DataAccess.CommonBinding.TagBinding>(new[]
            {
            PVSource.GetBinding(),
            SVSource.GetBinding(),
            MVSource.GetBinding(),
            MDSource.GetBinding(),
            MOSSource.GetBinding(),
            RModeSource.GetBinding(),
            OutSource.GetBinding(),
            BlockCommandSource.GetBinding(),
            PowerSource.GetBinding()
            });
        }

        /// <summary>
        /// Builds a sample instance of each type that Types.GetAllSubclassOf reports. A result from
        /// Types.GetInstanceOf is added only if it is a BaseControlProcess; anything else is
        /// skipped.
        /// </summary>
        public static List<BaseControlProcess> GetAllControlProcessTypes()
        {
            var types = new List<BaseControlProcess>();
            foreach (var item in Types.GetAllSubclassOf(typeof(BaseControlProcess)))
            {
                if (Types.GetInstanceOf(item) is BaseControlProcess faceplate)
                {
                    types.Add(faceplate);
                }
            }
            return types;
        }

        /// <summary>
        /// Always returns a plain BaseControlProcess, so a subclass must override this method to
        /// keep its own type. Strings and Color structs are assigned directly. The group indicator
        /// and mode states go through their own Copy methods, and the two message sets do so only
        /// when they are not null.
        /// </summary>
        public virtual BaseControlProcess Copy()
        {
            return new BaseControlProcess
            {
                Name = this.Name,
                Description = this.Description,
                GroupIndicator = GroupIndicator.Copy(),
                IsModeChangable = this.IsModeChangable,
                IsEnabledAlarmsLog = this.IsEnabledAlarmsLog,
                PVSource = PVSource,
                SVSource = SVSource,
                MVSource = MVSource,
                MDSource = MDSource,
                MOSSource = MOSSource,
                MANMode = MANMode.Copy(),
                AUTOMode = AUTOMode.Copy(),
                CASMode = CASMode.Copy(),
                OpenCommandColor = OpenCommandColor,
                CloseCommandColor = CloseCommandColor,
                StopCommandColor = StopCommandColor,
                DetachCommandColor = DetachCommandColor,
                OpeningText = OpeningText,
                ClosingText = ClosingText,
                StoppingText = StoppingText,
                RModeSource = RModeSource,
                RemoteMode = RemoteMode.Copy(),
                LocalMode = LocalMode.Copy(),
                DetachMode = DetachMode.Copy(),
                OutSource = OutSource,
                MaxPercentageStepInChangeValuePanel = MaxPercentageStepInChangeValuePanel,
                IsPercentageChangeValuePanel = IsPercentageChangeValuePanel,
                BlockCommandSource = BlockCommandSource,
                PowerSource = PowerSource,
                BlockCommandMessages = BlockCommandMessages?.Copy(),
                PowerMessages = PowerMessages?.Copy(),
                Variant = Variant
            };
        }

        /// <summary>
        /// Writes the same property set as Copy onto an existing instance, which is how derived
        /// Copy overrides fill in the shared part. A new base property has to be added both here
        /// and in Copy.
        /// </summary>
        public virtual void CopyTo(BaseControlProcess faceplate)
        {
            faceplate.Name = this.Name;
            faceplate.Description = this.Description;
            faceplate.GroupIndicator = GroupIndicator.Copy();
            faceplate.IsModeChangable = this.IsModeChangable;
            faceplate.IsEnabledAlarmsLog = this.IsEnabledAlarmsLog;
            faceplate.PVSource = PVSource;
            faceplate.SVSource = SVSource;
            faceplate.MVSource = MVSource;
            faceplate.MDSource = MDSource;
            faceplate.MOSSource = MOSSource;
            faceplate.MANMode = MANMode.Copy();
            faceplate.AUTOMode = AUTOMode.Copy();
            faceplate.CASMode = CASMode.Copy();
            faceplate.OpenCommandColor = OpenCommandColor;
            faceplate.CloseCommandColor = CloseCommandColor;
            faceplate.StopCommandColor = StopCommandColor;
            faceplate.DetachCommandColor = DetachCommandColor;
            faceplate.OpeningText = OpeningText;
            faceplate.ClosingText = ClosingText;
            faceplate.StoppingText = StoppingText;
            faceplate.RModeSource = RModeSource;
            faceplate.RemoteMode = RemoteMode.Copy();
            faceplate.LocalMode = LocalMode.Copy();
            faceplate.DetachMode = DetachMode.Copy();
            faceplate.OutSource = OutSource;
            faceplate.MaxPercentageStepInChangeValuePanel = MaxPercentageStepInChangeValuePanel;
            faceplate.IsPercentageChangeValuePanel = IsPercentageChangeValuePanel;
            faceplate.BlockCommandSource = BlockCommandSource;
            faceplate.PowerSource = PowerSource;
            faceplate.BlockCommandMessages = BlockCommandMessages?.Copy();
            faceplate.PowerMessages = PowerMessages?.Copy();
            faceplate.Variant = Variant;
        }

        public static BaseControlProcess GetFaceplate(FaceplateTypes faceplateType)
        {
            // Each enum member creates the matching subclass through its parameterless
            // constructor, so the new object carries that type's defaults and no bindings.
            switch (faceplateType)
            {
                case FaceplateTypes.MonAnS:
                    return new MonAnSControl();
                case FaceplateTypes.ElectroValve01:
                    return new ElectroValve01Control();
                case FaceplateTypes.ElectroValve02:
                    return new ElectroValve02Control();
                case FaceplateTypes.RegValve01:
                    return new RegValve01Control();
                case FaceplateTypes.RegValve02:
                    return new RegValve02Control();
                case FaceplateTypes.RegValve03:
                    return new RegValve03Control();
                case FaceplateTypes.SPID:
                    return new SPID();
                case FaceplateTypes.Pump01:
                    return new Pump01Faceplate();
                case FaceplateTypes.Pump02:
                    return new Pump02Faceplate();
                case FaceplateTypes.Pump03:
                    return new Pump03Faceplate();
                case FaceplateTypes.AVO01:
                    return new AVO01Faceplate();
                case FaceplateTypes.CustomValve01:
                    return new CustomValve01Faceplate();
                case FaceplateTypes.Louvers01:
                    return new Louvers01Faceplate();
                case FaceplateTypes.Louvers02:
                    return new Louvers02Faceplate();
                case FaceplateTypes.Dso01:
                    return new Dso01Faceplate();
                case FaceplateTypes.Safe01:
                    return new Safe01Faceplate();
                case FaceplateTypes.Dso02:
                    return new Dso02Faceplate();
                case FaceplateTypes.PulseValve01:
                    return new PulseValve01Faceplate();
                default:
                    // FaceplateTypes.None and any value without its own case end up here and get a
                    // base instance.
                    return new BaseControlProcess();
            }
        }

        /// <summary>
        /// The first true flag wins, checked in the order written. For an AVO01Faceplate, every
        /// check before IsAVO01 is false, so the result is FaceplateTypes.AVO01, and
        /// GetFaceplate(AVO01) returns to that same type.
        /// </summary>
        public FaceplateTypes GetFaceplateType()
        {
            if (IsAnalog)
            {
                return FaceplateTypes.MonAnS;
            }
            else if (IsElectroValve01)
            {
                return FaceplateTypes.ElectroValve01;
            }
            else if (IsElectroValve02)
            {
                return FaceplateTypes.ElectroValve02;
            }
            else if (IsRegValve01)
            {
                return FaceplateTypes.RegValve01;
            }
            else if (IsRegValve02)
            {
                return FaceplateTypes.RegValve02;
            }
            else if (IsRegValve03)
            {
                return FaceplateTypes.RegValve03;
            }
            else if (IsSPID)
            {
                return FaceplateTypes.SPID;
            }
            else if (IsPump01)
            {
                return FaceplateTypes.Pump01;
            }
            else if (IsPump02)
            {
                return FaceplateTypes.Pump02;
            }
            else if (IsPump03)
            {
                return FaceplateTypes.Pump03;
            }
            else if (IsAVO01)
            {
                return FaceplateTypes.AVO01;
            }
            else if (IsCustomValve01)
            {
                return FaceplateTypes.CustomValve01;
            }
            else if (IsLouvers01)
            {
                return FaceplateTypes.Louvers01;
            }
            else if (IsLouvers02)
            {
                return FaceplateTypes.Louvers02;
            }
            else if (IsDso01)
            {
                return FaceplateTypes.Dso01;
            }
            else if (IsSafe01)
            {
                return FaceplateTypes.Safe01;
            }
            else if (IsDso02)
            {
                return FaceplateTypes.Dso02;
            }
            else if (IsPulseValve01)
            {
                return FaceplateTypes.PulseValve01;
            }
            else
            {
                // The base class reaches this branch because all of its flags are false.
                return FaceplateTypes.None;
            }
        }

        public override string ToString()
        {
            // The interpolated string has no placeholders, so the result is always the literal
            // text.
            return $"Base";
        }
        #endregion Methods
    }
}
