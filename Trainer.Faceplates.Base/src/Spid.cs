/*
 * Holds the configuration of a control process faceplate that extends BaseControlProcess with two
 * tag sources, field captions, the display row of each value, input switches, message templates
 * and a display button. The constructor fills all of these with defaults, including three
 * operating modes coded 0, 1 and 2. GetAllBindings adds the two tag sources after the bindings the
 * base class reports. Copy builds a new instance: it copies these members, makes separate copies
 * of the message and button objects, and then hands the new instance to CopyTo for the inherited
 * state.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DataAccess.CommonBinding.Extensions;
using Trainer.CustomAttributes;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo;
using Trainer.Model.ViewModel;

namespace Trainer.Faceplates.Base
{
    [Serializable]
    public sealed class SPID : BaseControlProcess
    {
        public const string DESCRIPTION = "SPID";

        /// <summary>
        /// Both tag sources carry the Tag attribute, and GetAllBindings turns each one into a
        /// binding.
        /// </summary>
        [XLSheetColumn(42, Header = "MVCAS")]
        [Tag]
        public string MVCASSource { get; set; }

        [XLSheetColumn(43, Header = "CV")]
        [Tag]
        public string CVSource { get; set; }

        [XLSheetColumn(44, Header = "Подпись поля PV")]
        public string PVText { get; set; }

        [XLSheetColumn(45, Header = "Подпись поля SP")]
        public string SPText { get; set; }

        [XLSheetColumn(46, Header = "Подпись поля MV")]
        public string MVText { get; set; }

        [XLSheetColumn(47, Header = "Подпись поля CV")]
        public string CVText { get; set; }

        /// <summary>
        /// This and BottomButtonText have no XLSheetColumn attribute, unlike the members around
        /// them.
        /// </summary>
        public bool ShowBottomButton { get; set; }

        public string BottomButtonText { get; set; }

        /// <summary>
        /// The eight view rows get distinct defaults from 0 to 7 in the constructor, and Copy
        /// carries them over unchanged.
        /// </summary>
        [XLSheetColumn(48, Header = "Строка представления поля PVMaximum")]
        public int PVMaximumViewRow { get; set; }

        [XLSheetColumn(49, Header = "Строка представления поля PVValue")]
        public int PVValueViewRow { get; set; }

        [XLSheetColumn(50, Header = "Строка представления поля SPValue")]
        public int SPValueViewRow { get; set; }

        [XLSheetColumn(51, Header = "Строка представления поля PVMinimum")]
        public int PVMinimumViewRow { get; set; }

        [XLSheetColumn(52, Header = "Строка представления поля MVMaximum")]
        public int MVMaximumViewRow { get; set; }

        [XLSheetColumn(53, Header = "Строка представления поля CVValue")]
        public int CVValueViewRow { get; set; }

        [XLSheetColumn(54, Header = "Строка представления поля MVValue")]
        public int MVValueViewRow { get; set; }

        [XLSheetColumn(55, Header = "Строка представления поля MVMinimum")]
        public int MVMinimumViewRow { get; set; }


        [XLSheetColumn(56, Header = "Включить ввод величины MV")]
        public bool IsEnabledMvInput { get; set; }

        [XLSheetColumn(57, Header = "Включить ввод величины CV")]
        public bool IsEnabledCvInput { get; set; }

        /// <summary>
        /// The message and button objects below may be null, because Copy reaches them through the
        /// null-conditional Copy call.
        /// </summary>
        public ModeMessages ModeMessages { get; set; }

        public MessageViewInfo SetMVMessage { get; set; }

        public MessageViewInfo SetCVMessage { get; set; }

        public MessageViewInfo SetSPMessage { get; set; }

        public FaceplateDisplayButton PidFaceplateDisplayButton { get; set; }
        /// <summary>
        /// Путь к лицевой панели MonAnS
        /// </summary>
        [XLSheetColumn(58, Header = "Путь к лицевой панели MonAnS")]
        public string MonAnSItemPath { get; set; }
        /// <summary>
        /// The setter stores the project and then passes it on to the display button, so both refer
        /// to the same project. If the button is null, that step is skipped.
        /// </summary>
        [XmlIgnore]
        public override BaseViewModel Project
        {
            get => _project;
            set
            {
                _project = value;
                if (PidFaceplateDisplayButton != null)
                {
                    PidFaceplateDisplayButton.Project = value;
                }
            }
        }

        /// <summary>
        /// These two fixed overrides mark every instance as a real SPID process.
        /// </summary>
        [XmlIgnore]
        public override bool IsNone => false;

        [XmlIgnore]
        public override bool IsSPID => true;

        public SPID()
        {
            // Name must be set before BottomButtonText = Name further down, so the button text
            // defaults to "SPID".
            Name = DESCRIPTION;
            Description = DESCRIPTION;
            GroupIndicator.IsPidIndicator = true;

            // The mode codes run 0, 1, 2 for manual, automatic and cascade, and all three modes
            // start enabled.
            MANMode = new TextDiscreteState { IsEnabled = true, Text = "Ручной", Code = 0 };
            AUTOMode = new TextDiscreteState { IsEnabled = true, Text = "Автоматический", Code = 1 };
            CASMode = new TextDiscreteState { IsEnabled = true, Text = "Каскадный", Code = 2 };

            PVText = "(PV) Параметр";
            SPText = "(SP) Задание";
            MVText = "(MV) Положение";
            CVText = "(CV) Команда";
            ShowBottomButton = true;
            BottomButtonText = Name;

            PVMaximumViewRow = 0;
            PVValueViewRow = 1;
            SPValueViewRow = 2;
            PVMinimumViewRow = 3;
            MVMaximumViewRow = 4;
            CVValueViewRow = 5;
            MVValueViewRow = 6;
            MVMinimumViewRow = 7;

            // Value changes default to percentage steps, with the step limit at 2.5. MV input
            // starts enabled and CV input starts disabled.
            MaxPercentageStepInChangeValuePanel = 2.5;
            IsPercentageChangeValuePanel = true;
            IsEnabledMvInput = true;
            IsEnabledCvInput = false;
            ModeMessages = new ModeMessages();
            // Each template holds a placeholder in braces ({MV}, {CV}, {SP}) for the value it
            // reports.
            SetMVMessage = MessageViewInfo.EventDefault("Контроль - {MV}");
            SetCVMessage = MessageViewInfo.EventDefault("Выход - {CV}");
            SetSPMessage = MessageViewInfo.EventDefault("Задание - {SP}");

            // The button is created here so that the Project setter has something to pass the
            // project to.
            PidFaceplateDisplayButton = new FaceplateDisplayButton();
        }

        /// <summary>
        /// Starts from the list the base class returns and appends two entries, the MVCAS binding
        /// and then the CV binding, so they always come last in the list.
        /// </summary>
        public override List<DataAccess.CommonBinding.TagBinding> GetAllBindings()
        {
            List<DataAccess.CommonBinding.TagBinding> result = base.GetAllBindings();

            result.Add(MVCASSource.GetBinding());
            result.Add(CVSource.GetBinding());

            return result;
        }

        public override BaseControlProcess Copy()
        {
            // The constructor runs first and sets its defaults, and the initializer then
            // overwrites the SPID members. Reference members are copied through their own Copy so
            // the new instance shares none of them with this one, and a null stays null.
            SPID process = new SPID
            {
                MVCASSource = MVCASSource,
                CVSource = CVSource,

                PVText = PVText,
                SPText = SPText,
                MVText = MVText,
                CVText = CVText,
                ShowBottomButton = ShowBottomButton,
                BottomButtonText = BottomButtonText,
                PVMaximumViewRow = PVMaximumViewRow,
                PVValueViewRow = PVValueViewRow,
                SPValueViewRow = SPValueViewRow,
                PVMinimumViewRow = PVMinimumViewRow,
                MVMaximumViewRow = MVMaximumViewRow,
                CVValueViewRow = CVValueViewRow,
                MVValueViewRow = MVValueViewRow,
                MVMinimumViewRow = MVMinimumViewRow,
                IsEnabledMvInput = IsEnabledMvInput,
                IsEnabledCvInput = IsEnabledCvInput,
                ModeMessages = ModeMessages?.Copy(),
                SetMVMessage = SetMVMessage?.Copy(),
                SetCVMessage = SetCVMessage?.Copy(),
                SetSPMessage = SetSPMessage?.Copy(),
                PidFaceplateDisplayButton = PidFaceplateDisplayButton?.Copy(),
                MonAnSItemPath = MonAnSItemPath
            };

            // CopyTo runs after the initializer and fills in the state inherited from
            // BaseControlProcess on the new instance.
            CopyTo(process);

            return process;
        }

        /// <summary>
        /// Returns the constant whatever Name has been set to.
        /// </summary>
        public override string ToString() => DESCRIPTION;
    }
}
