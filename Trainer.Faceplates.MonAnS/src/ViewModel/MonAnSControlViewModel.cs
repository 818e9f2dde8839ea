/*
 * Runs the faceplate view model for a monitored analog value. It exposes scale, limit and
 * server-address settings kept in MonAnSControl, builds one TagBindingViewModel per address and,
 * in the viewer only, registers those bindings for reading and writing. Self alarms start from PV
 * reads: Processing compares the value with the enabled limits, and PvProcess sends the resulting
 * condition either to the shared history storage or to a private LocalAlarmStorage, depending on
 * IsEnabledAlarmsLog. Events from either storage flow back through UpdateAlarm or UpdateLocalAlarm
 * into Alarm and into a group code that ExportAlarm writes to the Alm tag. Outer alarms arrive the
 * other way: codes read from the Alm tag are mapped to conditions and stored in the same way.
 * Acknowledgement goes through the AckCmd tag, and imitation, switched by a tag or internally,
 * decides which binding feeds PvProcess.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Shared.MvvmHelpers;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Interfaces;
using DataAccess.Service;
using Trainer.Alarm.Controls.Interfaces;
using Trainer.Alarm.Controls.ViewModel;
using Trainer.Alarm.GroupState;
using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.AmbientContext;
using Trainer.Alarm.Storage.Internal;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Faceplates.MessageInfo.ViewModel;
using Trainer.GroupIndicator;
using Trainer.Helpers;
using Trainer.Model.ViewModel;
using Trainer.Pcs7Trends.ViewModel;
using Trainer.Settings.Common;

namespace Trainer.Faceplates.MonAnS.ViewModel
{
    /// <summary>
    /// Виртуальный класс модели отображения аналогового сигнала.
    /// </summary>
    public sealed class MonAnSControlViewModel : BaseControlProcessViewModel, IImitationMessage, INameMessage
    {
        /// <summary>
        ///  Код включеного состояния.
        /// </summary>
        private const int IMITATION_ENABLED = 1;
        /// <summary>
        ///  Код выключенного состояния.
        /// </summary>
        private const int IMITATION_DISABLED = 0;
        /// <summary>
        /// Модель системы отображения аналогового сигнала.
        /// </summary>
        private readonly MonAnSControl _monAnSValueModel;
        /// <summary>
        /// Хранилище сообщений об алармах.
        /// </summary>
        private LocalAlarmStorage _alarmStorage;
        /// <summary>
        /// Состояние алармов.
        /// </summary>
        private int _selfAlarmsCode;
        /// <summary>
        /// Флаг ухода в ошибку внешней аларм-группы.
        /// </summary>
        private bool _isOuterFailed;
        /// <summary>
        /// Флаг режима имитации системы отображения.
        /// </summary>
        private bool _isImitationMode;

        #region IAnalog

        /// <summary>
        /// Разрешать ли открытие страницы задания предельных значений.
        /// </summary>
        public override bool IsAllowedLimitsPage
        {
            get
            {
                // Always allowed for this faceplate. The limits page edits HiHi, Hi, Lo, LoLo and
                // the scale through the properties below.
                return true;
            }
        }

        /// <summary>
        /// Разрешать ли открытие страницы задания параметров системы отображения.
        /// </summary>
        public override bool IsAllowedParametersPage
        {
            get
            {
                // Always allowed, like the limits page; the parameters page works on the same
                // model.
                return true;
            }
        }

        /// <summary>
        /// Разрешать ли открытие страницы трендов.
        /// </summary>
        public override bool IsAllowedTrendsPage
        {
            get
            {
                // Always allowed; the trend collection itself is built only in the viewer by the
                // constructor.
                return true;
            }
        }

        #endregion

        #region Limits

        /// <summary>
        /// Верхняя граница диапазона измерений.
        /// </summary>
        public double Maximum
        {
            get
            {
                // The scale lives on PVBinding, not in the model, so this property and the binding
                // that carries the PV read the same object.
                var scaleViewModel = PVBinding.Scale;
                return scaleViewModel.Maximum;
            }
            // Updates the local scale first and notifies the view. The server write happens only
            // in the viewer, and WriteMaximumToServer also needs IsEnabledSendThresholds and a set
            // MaximumBinding, so in the editor the change stays local.
            set
            {
                var scaleViewModel = PVBinding.Scale;
                scaleViewModel.Maximum = value;
                OnPropertyChanged(nameof(Maximum));
                if (BaseViewModel.UsedInViewer)
                {
                    WriteMaximumToServer();
                }
            }
        }

        /// <summary>
        /// Предельные значения во ВВЕРХ для параметра.
        /// </summary>
        public double HiHi
        {
            get
            {
                var limitsViewModel = PVBinding.Limits;
                return limitsViewModel.HiHi;
            }
            // Processing reads HiHi on each PV evaluation, so a new value takes effect at the next
            // PV read. It is pushed to the HiHi tag only in the viewer with sending enabled.
            set
            {
                var limitsViewModel = PVBinding.Limits;
                limitsViewModel.HiHi = value;
                OnPropertyChanged(nameof(HiHi));
                if (BaseViewModel.UsedInViewer)
                {
                    WriteHiHiToServer();
                }
            }
        }

        /// <summary>
        /// Предельные значения вверх первого уровня для параметра.
        /// </summary>
        public double Hi
        {
            get
            {
                var limitsViewModel = PVBinding.Limits;
                return limitsViewModel.Hi;
            }
            // Same pattern as HiHi: the local limit changes first, then the optional server write
            // through WriteHiToServer.
            set
            {
                var limitsViewModel = PVBinding.Limits;
                limitsViewModel.Hi = value;
                OnPropertyChanged(nameof(Hi));
                if (BaseViewModel.UsedInViewer)
                {
                    WriteHiToServer();
                }
            }
        }

        /// <summary>
        /// Предельные значения вниз первого уровня для параметра.
        /// </summary>
        public double Lo
        {
            get
            {
                var limitsViewModel = PVBinding.Limits;
                return limitsViewModel.Lo;
            }
            // Same pattern as HiHi. Processing compares with Lo inclusively, so a PV equal to Lo
            // counts as a Lo condition.
            set
            {
                var limitsViewModel = PVBinding.Limits;
                limitsViewModel.Lo = value;
                OnPropertyChanged(nameof(Lo));
                if (BaseViewModel.UsedInViewer)
                {
                    WriteLoToServer();
                }
            }
        }

        /// <summary>
        /// Предельные значения вниз для параметра.
        /// </summary>
        public double LoLo
        {
            get
            {
                var limitsViewModel = PVBinding.Limits;
                return limitsViewModel.LoLo;
            }
            // Same pattern as HiHi. Processing checks LoLo right after HiHi and before Hi and Lo.
            set
            {
                var limitsViewModel = PVBinding.Limits;
                limitsViewModel.LoLo = value;
                OnPropertyChanged(nameof(LoLo));
                if (BaseViewModel.UsedInViewer)
                {
                    WriteLoLoToServer();
                }
            }
        }

        /// <summary>
        /// Нижняя граница диапазона измерений.
        /// </summary>
        public double Minimum
        {
            get
            {
                var scaleViewModel = PVBinding.Scale;
                return scaleViewModel.Minimum;
            }
            // Mirrors Maximum: the lower scale bound on PVBinding.Scale, written to the server
            // only in the viewer and only when sending is enabled.
            set
            {
                var scaleViewModel = PVBinding.Scale;
                scaleViewModel.Minimum = value;
                OnPropertyChanged(nameof(Minimum));
                if (BaseViewModel.UsedInViewer)
                {
                    WriteMinimumToServer();
                }
            }
        }

        #endregion

        #region Alarms

        /// <summary>
        /// Включены ли собственные аларм-группы.
        /// </summary>
        public bool IsEnabledSelfAlarms
        {
            // The constructor reads this once to decide whether to attach the PV and imitated-PV
            // handlers, while the handlers and ExportAlarm read it on every call. Within this
            // class, toggling it after construction doesn't add or remove those subscriptions.
            get
            {
                return _monAnSValueModel.IsEnabledSelfAlarms;
            }
            set
            {
                _monAnSValueModel.IsEnabledSelfAlarms = value;
                OnPropertyChanged(nameof(IsEnabledSelfAlarms));
            }
        }

        /// <summary>
        /// Включен ли экспорт собственных аларм-групп.
        /// </summary>
        public bool IsEnabledExportSelfAlarms
        {
            // Has an effect only together with IsEnabledSelfAlarms. Both must be true for the
            // constructor to register AlmBinding for writing and for ExportAlarm to push
            // _selfAlarmsCode.
            get
            {
                return _monAnSValueModel.IsEnabledExportSelfAlarms;
            }
            set
            {
                _monAnSValueModel.IsEnabledExportSelfAlarms = value;
                OnPropertyChanged(nameof(IsEnabledExportSelfAlarms));
            }
        }

        /// <summary>
        /// Подписка на сервер для команды квитирования.
        /// </summary>
        public TagBindingViewModel AckCmdBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для программного объекта сборки сообщения системы.
        /// </summary>
        public TagBindingViewModel AlmBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для верхней границы диапазона измерений.
        /// </summary>
        public TagBindingViewModel MaximumBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для предельных значений ВВЕРХ.
        /// </summary>
        public TagBindingViewModel HiHiBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для предельных значений вверх первого уровня.
        /// </summary>
        public TagBindingViewModel HiBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для предельных значений вниз первого уровня.
        /// </summary>
        public TagBindingViewModel LoBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для предельных значений вниз.
        /// </summary>
        public TagBindingViewModel LoLoBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для нижней границы диапазона измерений.
        /// </summary>
        public TagBindingViewModel MinimumBinding { get; set; }

        /// <summary>
        /// Адрес сигнала на сервере для команды квитирования.
        /// </summary>
        public string AckCmdSource
        {
            // The Source properties change only the model. Each binding is created from the
            // address at construction and writes later changes back here through its Subscribe
            // callback; nothing in this class passes a new address set here to the existing
            // binding.
            get
            {
                return _monAnSValueModel.AckCmdSource;
            }
            set
            {
                _monAnSValueModel.AckCmdSource = value;
                OnPropertyChanged(nameof(AckCmdSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для программного объекта сборки сообщения системы.
        /// </summary>
        public string AlmSource
        {
            // The Alm address may serve two directions at once: it is read for outer alarm codes
            // and written with the exported self alarm code.
            get
            {
                return _monAnSValueModel.AlmSource;
            }
            set
            {
                _monAnSValueModel.AlmSource = value;
                OnPropertyChanged(nameof(AlmSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для верхней границы диапазона измерений.
        /// </summary>
        public string MaximumSource
        {
            get
            {
                return _monAnSValueModel.MaximumSource;
            }
            set
            {
                _monAnSValueModel.MaximumSource = value;
                OnPropertyChanged(nameof(MaximumSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для предельных значений ВВЕРХ.
        /// </summary>
        public string HiHiSource
        {
            get
            {
                return _monAnSValueModel.HiHiSource;
            }
            set
            {
                _monAnSValueModel.HiHiSource = value;
                OnPropertyChanged(nameof(HiHiSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для предельных значений вверх первого уровня.
        /// </summary>
        public string HiSource
        {
            get
            {
                return _monAnSValueModel.HiSource;
            }
            set
            {
                _monAnSValueModel.HiSource = value;
                OnPropertyChanged(nameof(HiSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для предельных значений вниз первого уровня.
        /// </summary>
        public string LoSource
        {
            get
            {
                return _monAnSValueModel.LoSource;
            }
            set
            {
                _monAnSValueModel.LoSource = value;
                OnPropertyChanged(nameof(LoSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для предельных значений вниз.
        /// </summary>
        public string LoLoSource
        {
            get
            {
                return _monAnSValueModel.LoLoSource;
            }
            set
            {
                _monAnSValueModel.LoLoSource = value;
                OnPropertyChanged(nameof(LoLoSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для нижней границы диапазона измерений.
        /// </summary>
        public string MinimumSource
        {
            get
            {
                return _monAnSValueModel.MinimumSource;
            }
            set
            {
                _monAnSValueModel.MinimumSource = value;
                OnPropertyChanged(nameof(MinimumSource));
            }
        }

        /// <summary>
        /// Включены ли внешние аларм-группы.
        /// </summary>
        public bool IsEnabledOuterAlarms
        {
            // When true, PVBindingReadedHandler, PVImitationBindingReadedHandler and
            // ForcePvProcess skip self alarm evaluation, so the Alm tag becomes the only alarm
            // source. Every outer alarm method also returns early when this is false.
            get
            {
                return _monAnSValueModel.IsEnabledOuterAlarms;
            }
            set
            {
                _monAnSValueModel.IsEnabledOuterAlarms = value;
                OnPropertyChanged(nameof(IsEnabledOuterAlarms));
            }
        }

        /// <summary>
        /// Код внешней аларм-группы нормы.
        /// </summary>
        public int NROuter
        {
            // Forms the leading digits of the exported group code and is the whole code when no
            // alarm is active. See GetGroupAlarmCode.
            get
            {
                return _monAnSValueModel.NROuter;
            }
            set
            {
                _monAnSValueModel.NROuter = value;
                OnPropertyChanged(nameof(NROuter));
            }
        }

        /// <summary>
        /// Код внешней аларм-группы предельного значения ВВЕРХ.
        /// </summary>
        public int HiHiOuter
        {
            // Appended to the exported code while a HiHi alarm is active, and matched against read
            // Alm codes in GetAlarmCondition. Both uses need HiHiOuterEnabled.
            get
            {
                return _monAnSValueModel.HiHiOuter;
            }
            set
            {
                _monAnSValueModel.HiHiOuter = value;
                OnPropertyChanged(nameof(HiHiOuter));
            }
        }

        /// <summary>
        /// Код внешней аларм-группы предельного значения вверх первого уровня.
        /// </summary>
        public int HiOuter
        {
            // Used like HiHiOuter for the Hi group. It is appended second in the exported code,
            // after HiHi.
            get
            {
                return _monAnSValueModel.HiOuter;
            }
            set
            {
                _monAnSValueModel.HiOuter = value;
                OnPropertyChanged(nameof(HiOuter));
            }
        }

        /// <summary>
        /// Код внешней аларм-группы предельного значения вниз первого уровня.
        /// </summary>
        public int LoOuter
        {
            // Used like HiHiOuter for the Lo group. It is appended last in the exported code.
            get
            {
                return _monAnSValueModel.LoOuter;
            }
            set
            {
                _monAnSValueModel.LoOuter = value;
                OnPropertyChanged(nameof(LoOuter));
            }
        }

        /// <summary>
        /// Код внешней аларм-группы предельного значения вниз.
        /// </summary>
        public int LoLoOuter
        {
            // Used like HiHiOuter for the LoLo group. It is appended third in the exported code,
            // before Lo.
            get
            {
                return _monAnSValueModel.LoLoOuter;
            }
            set
            {
                _monAnSValueModel.LoLoOuter = value;
                OnPropertyChanged(nameof(LoLoOuter));
            }
        }

        /// <summary>
        /// Разрешенные предельных значений ВВЕРХ для внешней аларм-группы.
        /// </summary>
        public bool HiHiOuterEnabled
        {
            // Gates both directions: when false, GetGroupAlarmCode ignores HiHi alarms and
            // GetAlarmCondition ignores HiHi codes.
            get
            {
                return _monAnSValueModel.HiHiOuterEnabled;
            }
            set
            {
                _monAnSValueModel.HiHiOuterEnabled = value;
                OnPropertyChanged(nameof(HiHiOuterEnabled));
            }
        }

        /// <summary>
        /// Разрешенные предельные значения вверх первого уровня для внешней аларм-группы.
        /// </summary>
        public bool HiOuterEnabled
        {
            get
            {
                return _monAnSValueModel.HiOuterEnabled;
            }
            set
            {
                _monAnSValueModel.HiOuterEnabled = value;
                OnPropertyChanged(nameof(HiOuterEnabled));
            }
        }

        /// <summary>
        /// Разрешенные предельные значения вниз первого уровня для внешней аларм-группы.
        /// </summary>
        public bool LoOuterEnabled
        {
            get
            {
                return _monAnSValueModel.LoOuterEnabled;
            }
            set
            {
                _monAnSValueModel.LoOuterEnabled = value;
                OnPropertyChanged(nameof(LoOuterEnabled));
            }
        }

        /// <summary>
        /// Разрешенные предельные значения вниз для внешней аларм-группы.
        /// </summary>
        public bool LoLoOuterEnabled
        {
            get
            {
                return _monAnSValueModel.LoLoOuterEnabled;
            }
            set
            {
                _monAnSValueModel.LoLoOuterEnabled = value;
                OnPropertyChanged(nameof(LoLoOuterEnabled));
            }
        }

        /// <summary>
        /// Включена ли возможность отправки пределов на сервер.
        /// </summary>
        public bool IsEnabledSendThresholds
        {
            // Checked in the constructor to register the six limit and scale bindings for writing,
            // and again in each Write*ToServer method. Turning it off later therefore stops the
            // writes, although this class leaves the bindings registered.
            get
            {
                return _monAnSValueModel.IsEnabledSendThresholds;
            }
            set
            {
                _monAnSValueModel.IsEnabledSendThresholds = value;
                OnPropertyChanged(nameof(IsEnabledSendThresholds));
            }
        }

        /// <summary>
        /// Разрешено ли пользоваться имитацией, которая запускается внешним сигналом.
        /// </summary>
        public bool OuterImitationGranted
        {
            // With outer imitation the switch state lives in the Imitation tag and the imitated
            // value in the PVImitation tag. ImitationOn and ImitationOff only write the tag, and
            // IsImitationMode follows when the tag is read back.
            get
            {
                return _monAnSValueModel.OuterImitationGranted;
            }
            set
            {
                _monAnSValueModel.OuterImitationGranted = value;
                OnPropertyChanged(nameof(OuterImitationGranted));
            }
        }

        #endregion

        #region IImitation

        /// <summary>
        /// Подписка на сервер для переключателя имитации.
        /// </summary>
        public TagBindingViewModel ImitationBinding { get; set; }

        /// <summary>
        /// Подписка на сервер для значения имитации.
        /// </summary>
        public TagBindingViewModel PVImitationBinding { get; set; }

        /// <summary>
        /// Адрес переключателя имитации на сервере.
        /// </summary>
        public string ImitationSource
        {
            get
            {
                return _monAnSValueModel.ImitationSource;
            }
            set
            {
                _monAnSValueModel.ImitationSource = value;
                OnPropertyChanged(nameof(ImitationSource));
            }
        }

        /// <summary>
        /// Адрес сигнала на сервере для значения имитации.
        /// </summary>
        public string PVImitationSource
        {
            get
            {
                return _monAnSValueModel.PVImitationSource;
            }
            set
            {
                _monAnSValueModel.PVImitationSource = value;
                OnPropertyChanged(nameof(PVImitationSource));
            }
        }

        /// <summary>
        /// Внутренняя имитация: разрешена ли пользоваться имитацией, реализованной внутри ПО.
        /// </summary>
        public bool InnerImitationGranted
        {
            // Inner imitation needs no server tags. IsImitationMode is set directly and
            // PVBinding's current binding is put into imitation mode, so edited values pass
            // through the normal PV handler.
            get
            {
                return _monAnSValueModel.InnerImitationGranted;
            }
            set
            {
                _monAnSValueModel.InnerImitationGranted = value;
                OnPropertyChanged(nameof(InnerImitationGranted));
            }
        }
        #endregion

        #region IndicatorMode

        /// <summary>
        /// Код состояния неисправности.
        /// </summary>
        public int FailCode
        {
            get
            {
                return IndicatorStateCodes.FAIL_CODE;
            }
        }

        /// <summary>
        /// Код состояния непрвтвержденных квитированием алармов.
        /// </summary>
        public int UnacknowledgedCode
        {
            get
            {
                // This is also the value ResetOuterToUnacknowledged writes to the AckCmd tag.
                // GetAckCmdState treats any other read value as acknowledged.
                return IndicatorStateCodes.UNACKNOWLEDGED_CODE;
            }
        }

        /// <summary>
        /// Код состояния квитированных алармов.
        /// </summary>
        public int AcknowledgedCode
        {
            get
            {
                // The value the Acknowledge command writes to the AckCmd tag. Reading it back
                // triggers AcknowledgeInStorage.
                return IndicatorStateCodes.ACKNOWLEDGED_CODE;
            }
        }

        /// <summary>
        /// Код включеного состояния.
        /// </summary>
        public int ImitationEnabled
        {
            get
            {
                // ImitationReadedHandler turns imitation on only for a read value equal to this
                // code. Any other integer turns it off, not only ImitationDisabled; for example, a
                // read of 2 counts as off.
                return IMITATION_ENABLED;
            }
        }

        /// <summary>
        /// Код выключенного состояния.
        /// </summary>
        public int ImitationDisabled
        {
            get
            {
                return IMITATION_DISABLED;
            }
        }

        /// <summary>
        /// Флаг ухода в ошибку внешней аларм-группы.
        /// </summary>
        public bool IsOuterFailed
        {
            get
            {
                return _isOuterFailed;
            }
            // Set only by AlmReadedHandler and AlmFailedHandler. The Alarm setter reads it to
            // choose the failed branch when the alarm is cleared.
            set
            {
                _isOuterFailed = value;
                OnPropertyChanged(nameof(IsOuterFailed));
            }
        }

        /// <summary>
        /// Максимально важное аварийное сообщение об алармах, сформированных в системе и действующих в данной момент.
        /// При внешнем алермах переопределяется для исключения ошибок.
        /// </summary>
        public override IAlarmItemViewModel Alarm
        {
            get
            {
                return _alarm;
            }
            set
            {
                // The field is updated before the callbacks run, so ResetOuterToUnacknowledged and
                // the OnAlarmChanged callbacks see the new alarm.
                SetValue(ref _alarm, value);
                // Null means no active alarm in the storage. Whether that shows as failed or
                // normal depends on the outcome of the last Alm read, not on the PV.
                if (value == null)
                {
                    if (IsOuterFailed)
                    {
                        OnAlarmChangedToFailed();
                    }
                    else
                    {
                        OnAlarmChangedToNormal();
                    }
                }
                else
                {
                    // A new unacknowledged alarm writes UnacknowledgedCode to the AckCmd tag
                    // before the change callback, so the outer acknowledgement signal is re-armed
                    // for each new alarm.
                    ResetOuterToUnacknowledged();
                    OnAlarmChanged(value);
                }
            }
        }

        #endregion

        #region IProcessControl

        /// <summary>
        /// Флаг режима имитации системы отображения аналогового параметра.
        /// </summary>
        public bool IsImitationMode
        {
            get
            {
                return _isImitationMode;
            }
            set
            {
                // Acts only on a real change, so repeated reads of the same switch value neither
                // call OnValueReaded again nor resend the inner imitation flag.
                if (_isImitationMode != value)
                {
                    _isImitationMode = value;
                    OnPropertyChanged(nameof(IsImitationMode));
                    // Under outer imitation the accepted value source swaps: OnValueReaded is
                    // called on PVImitationBinding when entering and on PVBinding when leaving.
                    // That is the binding whose reads the handlers accept in the new mode.
                    if (OuterImitationGranted)
                    {
                        if (_isImitationMode)
                        {
                            if (PVImitationBinding.CurrentBinding != null)
                            {
                                PVImitationBinding.CurrentBinding.OnValueReaded();
                            }
                        }
                        else
                        {
                            if (PVBinding.CurrentBinding != null)
                            {
                                PVBinding.CurrentBinding.OnValueReaded();
                            }
                        }
                    }
                    // Inner imitation puts the PV binding itself into imitation mode. The outer
                    // and inner blocks are independent, so both run when both grants are set.
                    if (InnerImitationGranted)
                    {
                        if (PVBinding.CurrentBinding != null)
                        {
                            PVBinding.CurrentBinding.IsImitationMode = _isImitationMode;
                        }
                    }
                }
            }
        }
        #endregion

        #region Messages

        /// <summary>
        /// Информация для сообщений об алармах системы аналогового параметра.
        /// </summary>
        public LimitsMessagesViewModel LimitsMessages { get; }

        /// <summary>
        /// Информация для сообщений об выбора состояния имитации.
        /// </summary>
        public SwitchMessagesViewModel ImitationMessages { get; }

        #endregion

        #region ViewCommand

        /// <summary>
        /// Разрешен ли просмотр аналоговых систем.
        /// </summary>
        public override bool IsAnalogControl
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Команда просмотра списка алармов.
        /// </summary>
        public ICommand ShowAlarmsCommand { get; }

        /// <summary>
        /// Команда просмотра истории.
        /// </summary>
        public ICommand ShowHistoryCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Конструктор аналогового объекта системы отображения аналогового сигнала.
        /// </summary>
        /// <param name="monAnSValueModel">Модель данных системы отображения аналогового сигнала.</param>
        /// <param name="eventsBus">Шина событий приложения.</param>
        public MonAnSControlViewModel(MonAnSControl monAnSValueModel, WeakEventsBus eventsBus)
            : base(monAnSValueModel, eventsBus)
        {
            // A missing model is rejected at once, because every property of this class reads
            // through it.
            _monAnSValueModel = monAnSValueModel ?? throw new ArgumentNullException(
                "MonAnSControlViewModel argument monAnSValueModel is null.");

            // Clamping is enabled only for the PV and imitated-PV bindings. Each Subscribe
            // callback stores a changed address back into the model, which keeps the Source
            // properties in step with the bindings.
            PVBinding = new TagBindingViewModel(PVSource)
            {
                IsEnabledClampLimits = true,
                IsEnabledClampScale = true
            }.Subscribe((source) => { PVSource = source; });
            AckCmdBinding = new TagBindingViewModel(AckCmdSource).Subscribe((source) => { AckCmdSource = source; });
            AlmBinding = new TagBindingViewModel(AlmSource).Subscribe((source) => { AlmSource = source; });
            MaximumBinding = new TagBindingViewModel(MaximumSource).Subscribe((source) => { MaximumSource = source; });
            HiHiBinding = new TagBindingViewModel(HiHiSource).Subscribe((source) => { HiHiSource = source; });
            HiBinding = new TagBindingViewModel(HiSource).Subscribe((source) => { HiSource = source; });
            LoBinding = new TagBindingViewModel(LoSource).Subscribe((source) => { LoSource = source; });
            LoLoBinding = new TagBindingViewModel(LoLoSource).Subscribe((source) => { LoLoSource = source; });
            MinimumBinding = new TagBindingViewModel(MinimumSource).Subscribe((source) => { MinimumSource = source; });
            ImitationBinding = new TagBindingViewModel(ImitationSource).Subscribe((source) => { ImitationSource = source; });
            PVImitationBinding = new TagBindingViewModel(PVImitationSource)
            {
                IsEnabledClampLimits = true,
                IsEnabledClampScale = true
            }.Subscribe((source) => { PVImitationSource = source; });

            // Title is fixed at construction from the Name value at that moment.
            Title = Name + "/MonAnS";

            ShowAlarmsCommand = new ViewCommand(ShowAlarms, CanShowAlarms);
            ShowHistoryCommand = new ViewCommand(ShowHistory, CanShowHistory);
            // These message view models wrap the model's message settings.
            // LimitsMessages.MessageConfigure is later passed into every BlankAlarmItem built
            // here.
            LimitsMessages = new LimitsMessagesViewModel(_monAnSValueModel.LimitsMessages);
            ImitationMessages = new SwitchMessagesViewModel("Имитация", _monAnSValueModel.ImitationMessages);
            // Server access and alarm keeping are set up only in the viewer. In the editor the
            // bindings just receive fixed preview values in the else branch.
            if (BaseViewModel.UsedInViewer)
            {
                // The private storage serves the mode in which IsEnabledAlarmsLog is off, and its
                // events drive UpdateLocalAlarm. It stays null outside the viewer; each method
                // that uses it is either guarded by UsedInViewer or reached only from its own
                // events.
                _alarmStorage = new LocalAlarmStorage();
                _alarmStorage.AddItemEvent += AddLocalItemEventHandler;
                _alarmStorage.UpdateItemEvent += UpdateLocalItemEventHandler;
                _alarmStorage.UpdateItemsEvent += UpdateLocalItemsEventHandler;
                _alarmStorage.RemovedItemsEvent += RemovedLocalItemsEventHandler;

                // This class attaches only a handler to the PV binding, and only when self alarms
                // are on at this moment. Registration of the PV binding with the provider isn't
                // done here.
                if (PVBinding.IsSet && IsEnabledSelfAlarms)
                {
                    PVBinding.ValueReaded += PVBindingReadedHandler;
                }
                // The AckCmd tag is both read, to detect acknowledgement, and written, by
                // Acknowledge and ResetOuterToUnacknowledged.
                if (AckCmdBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(AckCmdBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(AckCmdBinding.CurrentBinding);
                    AckCmdBinding.ValueReaded += AckCmdReadedHandler;
                }
                // The Alm tag is read only for outer alarms and written only for exported self
                // alarms. With both enabled, the same binding is registered both ways.
                if (AlmBinding.IsSet)
                {
                    if (IsEnabledOuterAlarms)
                    {
                        ServiceContext.DataAccessProvider.AddReadBinding(AlmBinding.CurrentBinding);
                        AlmBinding.ValueReaded += AlmReadedHandler;
                        AlmBinding.FailedReaded += AlmFailedHandler;
                    }
                    if (IsEnabledSelfAlarms && IsEnabledExportSelfAlarms)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(AlmBinding.CurrentBinding);
                    }
                }

                // Each limit and scale tag is registered for writing only if its address is set. A
                // later Write*ToServer call checks IsSet again before writing.
                if (IsEnabledSendThresholds)
                {
                    if (MaximumBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(MaximumBinding.CurrentBinding);
                    }
                    if (HiHiBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(HiHiBinding.CurrentBinding);
                    }
                    if (HiBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(HiBinding.CurrentBinding);
                    }
                    if (LoBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(LoBinding.CurrentBinding);
                    }
                    if (LoLoBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(LoLoBinding.CurrentBinding);
                    }
                    if (MinimumBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.AddWriteBinding(MinimumBinding.CurrentBinding);
                    }
                }

                // The imitation tags are registered only for outer imitation. The imitated-PV
                // handler is attached only if self alarms would use its values.
                if (OuterImitationGranted && ImitationBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(ImitationBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(ImitationBinding.CurrentBinding);
                    ImitationBinding.ValueReaded += ImitationReadedHandler;
                }
                if (OuterImitationGranted && PVImitationBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(PVImitationBinding.CurrentBinding);
                    ServiceContext.DataAccessProvider.AddWriteBinding(PVImitationBinding.CurrentBinding);
                    if(IsEnabledSelfAlarms)
                    {
                        PVImitationBinding.ValueReaded += PVImitationBindingReadedHandler;
                    }
                }
            }
            else
            {
                // Outside the viewer the bindings get fixed clamp values instead of server data.
                // The switch is shown as disabled.
                AckCmdBinding.SetClampValue(0);
                AlmBinding.SetClampValue(0);
                ImitationBinding.SetClampValue(IMITATION_DISABLED);
                PVImitationBinding.SetClampValue(8.9);
            }
            if (BaseViewModel.UsedInViewer)
            {
                // Trends are built only in the viewer; in the editor Trend keeps whatever value
                // the base class gives it.
                Trend = new Pcs7TrendCollectionViewModel(GetTrendItems());
            }

            // SelectedVariant is the entry whose id equals the model's Variant. If none matches,
            // FirstOrDefault leaves it null.
            Variants = GetVariants();
            SelectedVariant = Variants.FirstOrDefault((variant) => variant.Variant == Variant);
        }
        #endregion

        #region Alarms

        /// <summary>
        /// Обновление информации об алармах.
        /// </summary>
        private void UpdateLocalAlarm()
        {
            // Works on a snapshot of the local storage. The most important active item becomes
            // Alarm and the group code is rebuilt from all items; if the storage is empty or has
            // no active item, Alarm is cleared and the code falls back to NROuter. Example: only
            // an active Hi item, NROuter 0, HiOuter 2 with HiOuterEnabled gives text "02", so code
            // 2.
            var tempList = _alarmStorage.Get().ToList();

            if (tempList.Any())
            {
                var alarmItem = AlarmItem.GetMostImportantActiveAlarmItem(tempList);
                if (alarmItem != null)
                {
                    Alarm = new AlarmItemViewModel(alarmItem);
                    _selfAlarmsCode = GetGroupAlarmCode(tempList);
                    return;
                }
            }

            Alarm = null;
            _selfAlarmsCode = NROuter;
        }

        /// <summary>
        /// Обновление информации об алармах.
        /// </summary>
        protected override void UpdateAlarm()
        {
            // An item without a full name updates nothing, so Alarm and _selfAlarmsCode keep their
            // previous values.
            if (!string.IsNullOrEmpty(ItemFullName))
            {
                var itemFullName = ItemFullName;
           
                // Reads only this item's entries from the shared storage, keyed by its full name.
                IEnumerable<AlarmItem> tempList = AlarmStorageContext.Storage.Get(itemFullName);

                if (tempList.Any())
                {
                    var alarmItem = AlarmItem.GetMostImportantActiveAlarmItem(tempList);
                    if (alarmItem != null)
                    {
                        Alarm = new AlarmItemViewModel(alarmItem);
                        _selfAlarmsCode = GetGroupAlarmCode(tempList);
                        return;
                    }
                }
                Alarm = null;
                _selfAlarmsCode = NROuter;
            }
        }

        /// <summary>
        /// Получение кода состояния системы для внешней аларм-группы.
        /// </summary>
        /// <param name="alarms">Список состояний алармов</param>
        /// <returns>Код состояния внешней аларм-группы.</returns>
        private int GetGroupAlarmCode(IEnumerable<AlarmItem> alarms)
        {
            // Builds the code as decimal text: NROuter, followed by the codes of the active
            // groups, always in the order HiHi, Hi, LoLo, Lo, and then parses it. Example: NROuter
            // 1, HiHiOuter 3, LoOuter 5, with HiHi and Lo alarms active, gives "135", so 135. Each
            // group's code appears at most once, however many items match.
            string groupAlarmCommand = NROuter.ToString();

            bool isAddHiHiCommand = false;
            bool isAddHiCommand = false;
            bool isAddLoLoCommand = false;
            bool isAddLoCommand = false;

            foreach (var alarm in alarms)
            {
                // Only active, unshelved items count. Acknowledgement state isn't checked, so an
                // acknowledged but still active alarm still contributes its group.
                if (alarm.Status == AlarmStatus.Active && alarm.Shelve == AlarmShelve.Unshelved)
                {
                    // The else-if chain puts each item into at most one group, but different items
                    // can set several flags.
                    if (HiHiOuterEnabled && alarm.Condition == AlarmCondition.HiHi)
                    {
                        isAddHiHiCommand = true;
                    }
                    else if (LoLoOuterEnabled && alarm.Condition == AlarmCondition.LoLo)
                    {
                        isAddLoLoCommand = true;
                    }
                    else if (HiOuterEnabled && alarm.Condition == AlarmCondition.Hi)
                    {
                        isAddHiCommand = true;
                    }
                    else if (LoOuterEnabled && alarm.Condition == AlarmCondition.Lo)
                    {
                        isAddLoCommand = true;
                    }
                }
            }
            if (isAddHiHiCommand)
            {
                groupAlarmCommand += HiHiOuter.ToString();
            }
            if (isAddHiCommand)
            {
                groupAlarmCommand += HiOuter.ToString();
            }
            if (isAddLoLoCommand)
            {
                groupAlarmCommand += LoLoOuter.ToString();
            }
            if (isAddLoCommand)
            {
                groupAlarmCommand += LoOuter.ToString();
            }
            // Int32.Parse throws if the joined text falls outside the Int32 range, which several
            // long codes can cause.
            return Int32.Parse(groupAlarmCommand);
        }

        /// <summary>
        /// Создание внешнего аларма.
        /// </summary>
        /// <param name="almCode">Код аларм-группы.</param>
        /// <param name="tripTicks">Количество тиков даты/времени срабатывания аларма.</param>
        private void CreateOuterAlarm(int almCode, long tripTicks)
        {
            // IsEnabledAlarmsLog picks the shared history storage or the private local one. Each
            // target method re-checks the flag in the opposite sense, so at most one of them acts.
            if (IsEnabledAlarmsLog)
            {
                CreateOuterAlarmInHistory(almCode, tripTicks);
            }
            else
            {
                CreateOuterLocalAlarm(almCode, tripTicks);
            }
        }

        /// <summary>
        /// Создание внешнего аларма в истории.
        /// </summary>
        /// <param name="almCode">Код аларм-группы.</param>
        /// <param name="tripTicks">Количество тиков даты/времени срабатывания аларма.</param>
        private void CreateOuterAlarmInHistory(int almCode, long tripTicks)
        {
            // Acts only in the viewer with outer alarms and the alarms log both enabled.
            if (!BaseViewModel.UsedInViewer || !IsEnabledOuterAlarms || !IsEnabledAlarmsLog)
            {
                return;
            }

            // GetAlarmCondition maps the read code using the current outer codes and enable flags.
            // A code matching no enabled group gives Reset.
            var alarmCondition = GetAlarmCondition(almCode, GetStateCodes());

            if (alarmCondition == AlarmCondition.Reset)
            {
                // On Reset only a current limit alarm is deactivated, at both High and Medium
                // priority for its condition. Other alarm kinds are left as they are.
                if (Alarm != null)
                {
                    if (Alarm.Condition == AlarmCondition.Hi || Alarm.Condition == AlarmCondition.Lo || Alarm.Condition == AlarmCondition.HiHi || Alarm.Condition == AlarmCondition.LoLo)
                    {
                        // Alarm is held in a local so that both Inactive calls use the same
                        // condition, even if the first call ends up changing Alarm.
                        var deactivate = Alarm;
                        AlarmStorageContext.Storage.Inactive(
                            ItemFullName, PVBinding.Source, AlarmPriority.High, deactivate.Condition);
                        AlarmStorageContext.Storage.Inactive(
                            ItemFullName, PVBinding.Source, AlarmPriority.Medium, deactivate.Condition);
                    }
                }
                return;
            }

            // An outer alarm has no measured value, so TripValue stays null. The trip time is the
            // Alm tag's read timestamp.
            var alarm = new AlarmItem(true)
            {
                ItemFullName = ItemFullName,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Location,
                Source = PVBinding.Source,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                FaceplateType = _monAnSValueModel.GetFaceplateType().ToString()
            };
            var blankAlarm = new BlankAlarmItem(alarm)
            {
                HiHiEnabled = PVBinding.Limits.HiHiEnabled,
                HiEnabled = PVBinding.Limits.HiEnabled,
                LoEnabled = PVBinding.Limits.LoEnabled,
                LoLoEnabled = PVBinding.Limits.LoLoEnabled,
                Name = Name,
                Description = Description,
                TripValue = null,
                Binding = PVBinding.CurrentBinding,
                MessageConfigure = LimitsMessages.MessageConfigure
            };
            // Only a change of condition is stored. Repeated reads of the same code while the
            // alarm stands add nothing.
            if (Alarm == null || alarmCondition != Alarm.Condition)
            {
                AlarmStorageContext.Storage.AddChangeStateTo(alarmCondition, blankAlarm);
            }
        }
        
        /// <summary>
        /// Создание внешнего локального аларма.
        /// </summary>
        /// <param name="almCode">Код аларм-группы.</param>
        /// <param name="tripTicks">Количество тиков даты/времени срабатывания аларма.</param>
        private void CreateOuterLocalAlarm(int almCode, long tripTicks)
        {
            // Local counterpart of CreateOuterAlarmInHistory. It acts only when the alarms log is
            // off and uses the private storage.
            if (!BaseViewModel.UsedInViewer || !IsEnabledOuterAlarms || IsEnabledAlarmsLog)
            {
                return;
            }

            var alarmCondition = GetAlarmCondition(almCode, GetStateCodes());

            if (alarmCondition == AlarmCondition.Reset)
            {
                if (Alarm != null)
                {
                    if (Alarm.Condition == AlarmCondition.Hi || Alarm.Condition == AlarmCondition.Lo || Alarm.Condition == AlarmCondition.HiHi || Alarm.Condition == AlarmCondition.LoLo)
                    {
                        // The local storage deactivates by priority alone, without a name or
                        // condition, because it holds only this control's items.
                        _alarmStorage.Inactive(AlarmPriority.High);
                        _alarmStorage.Inactive(AlarmPriority.Medium);
                    }
                }
                return;
            }

            var alarm = new AlarmItem(true)
            {
                ItemFullName = ItemFullName,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Location,
                Source = PVBinding.Source,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                FaceplateType = _monAnSValueModel.GetFaceplateType().ToString()
            };
            var blankAlarm = new BlankAlarmItem(alarm)
            {
                HiHiEnabled = PVBinding.Limits.HiHiEnabled,
                HiEnabled = PVBinding.Limits.HiEnabled,
                LoEnabled = PVBinding.Limits.LoEnabled,
                LoLoEnabled = PVBinding.Limits.LoLoEnabled,
                Name = Name,
                Description = Description,
                TripValue = null,
                Binding = PVBinding.CurrentBinding,
                MessageConfigure = LimitsMessages.MessageConfigure
            };
            // As in the history variant, a new entry is processed only when the condition differs
            // from the one shown.
            if (Alarm == null || alarmCondition != Alarm.Condition)
            {
                _alarmStorage.ProcessChangeStateTo(alarmCondition, blankAlarm);
            }
        }

        /// <summary>
        /// Инактивация внешнего аларма.
        /// </summary>
        private void FailOuterAlarm()
        {
            // Called when the Alm tag can't be read or parsed. It only deactivates a standing
            // limit alarm; IsOuterFailed, set by the callers, drives the failed display.
            if (IsEnabledAlarmsLog)
            {
                InactiveOuterAlarmInHistory();
            }
            else
            {
                InactiveOuterLocalAlarm();
            }
        }

        /// <summary>
        /// Инактивация внешнего аларма в истории.
        /// </summary>
        private void InactiveOuterAlarmInHistory()
        {
            // Same guards as CreateOuterAlarmInHistory. Without a current limit alarm it does
            // nothing.
            if (!BaseViewModel.UsedInViewer || !IsEnabledOuterAlarms || !IsEnabledAlarmsLog)
            {
                return;
            }

            if (Alarm != null)
            {
                if (Alarm.Condition == AlarmCondition.Hi || Alarm.Condition == AlarmCondition.Lo || Alarm.Condition == AlarmCondition.HiHi || Alarm.Condition == AlarmCondition.LoLo)
                {
                    var deactivate = Alarm;
                    AlarmStorageContext.Storage.Inactive(
                        ItemFullName, PVBinding.Source, AlarmPriority.High, deactivate.Condition);
                    AlarmStorageContext.Storage.Inactive(
                        ItemFullName, PVBinding.Source, AlarmPriority.Medium, deactivate.Condition);
                }
            }
        }

        /// <summary>
        /// Инактивация внешнего локального аларма.
        /// </summary>
        private void InactiveOuterLocalAlarm()
        {
            // Same guards as CreateOuterLocalAlarm, and the same High and Medium deactivation as
            // its Reset branch.
            if (!BaseViewModel.UsedInViewer || !IsEnabledOuterAlarms || IsEnabledAlarmsLog)
            {
                return;
            }

            if (Alarm != null)
            {
                if (Alarm.Condition == AlarmCondition.Hi || Alarm.Condition == AlarmCondition.Lo || Alarm.Condition == AlarmCondition.HiHi || Alarm.Condition == AlarmCondition.LoLo)
                {
                    _alarmStorage.Inactive(AlarmPriority.High);
                    _alarmStorage.Inactive(AlarmPriority.Medium);
                }
            }
        }

        #endregion

        #region Setpoints

        /// <summary>
        /// Запись уставки верхнего предела флага HiHi на сервер.
        /// </summary>
        private void WriteHiHiToServer()
        {
            // Writes the current HiHi taken from PVBinding.Limits. Without the send flag or a HiHi
            // address it does nothing.
            if (IsEnabledSendThresholds)
            {
                if (HiHiBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(HiHiBinding.CurrentBinding, HiHi);
                }
            }
        }

        /// <summary>
        /// Запись уставки верхнего предела флага Hi1 на сервер.
        /// </summary>
        private void WriteHiToServer()
        {
            // Same as WriteHiHiToServer for the Hi tag.
            if (IsEnabledSendThresholds)
            {
                if (HiBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(HiBinding.CurrentBinding, Hi);
                }
            }
        }

        /// <summary>
        /// Запись уставки нижнего предела флага Lo1 на сервер.
        /// </summary>
        private void WriteLoToServer()
        {
            // Same as WriteHiHiToServer for the Lo tag.
            if (IsEnabledSendThresholds)
            {
                if (LoBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(LoBinding.CurrentBinding, Lo);
                }
            }
        }

        /// <summary>
        /// Запись уставки нижнего предела флага LoLo на сервер.
        /// </summary>
        private void WriteLoLoToServer()
        {
            // Same as WriteHiHiToServer for the LoLo tag.
            if (IsEnabledSendThresholds)
            {
                if (LoLoBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(LoLoBinding.CurrentBinding, LoLo);
                }
            }
        }

        /// <summary>
        /// Запись верхней границы диапазона измерений на сервер.
        /// </summary>
        private void WriteMaximumToServer()
        {
            // Reads PVBinding.Scale.Maximum directly. That is the same value the Maximum property
            // returns.
            if (IsEnabledSendThresholds)
            {
                if (MaximumBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(MaximumBinding.CurrentBinding, PVBinding.Scale.Maximum);
                }
            }
        }

        /// <summary>
        /// Запись нижней границы диапазона измерений на сервер.
        /// </summary>
        private void WriteMinimumToServer()
        {
            // Same as WriteMaximumToServer for the lower scale bound.
            if (IsEnabledSendThresholds)
            {
                if (MinimumBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(MinimumBinding.CurrentBinding, PVBinding.Scale.Minimum);
                }
            }
        }

        #endregion

        /// <summary>
        /// Запись уставок на сервер.
        /// </summary>
        public override void WriteSetpointsToServer()
        {
            // Pushes all six values in this order. It doesn't check UsedInViewer itself, but each
            // write is still skipped without IsEnabledSendThresholds or an address.
            WriteMaximumToServer();
            WriteHiHiToServer();
            WriteHiToServer();
            WriteLoToServer();
            WriteLoLoToServer();
            WriteMinimumToServer();
        }

        #region Process

        /// <summary>
        /// Определение состояния аларма системы для входного значения и пределов срабатывания.
        /// </summary>
        /// <param name="value">Входное значение.</param>
        /// <returns>Состояние аларма системы.</returns>
        private AlarmCondition Processing(Double value)
        {
            // In maintenance mode every value is Reset, which clears a standing limit alarm.
            // Otherwise the checks run HiHi, LoLo, Hi, Lo, each only when enabled; the bounds are
            // inclusive and the first match wins. Example with HiHi 90, Hi 80, all enabled: 85
            // gives Hi and 90 gives HiHi. A NaN fails every comparison and gives Reset.
            if (!_isMaintenanceMode)
            {
                if (PVBinding.Limits.HiHiEnabled)
                {
                    if (value >= HiHi)
                    {
                        return AlarmCondition.HiHi;
                    }
                }
                if (PVBinding.Limits.LoLoEnabled)
                {
                    if (value <= LoLo)
                    {
                        return AlarmCondition.LoLo;
                    }
                }
                if (PVBinding.Limits.HiEnabled)
                {
                    if (value >= Hi)
                    {
                        return AlarmCondition.Hi;
                    }
                }
                if (PVBinding.Limits.LoEnabled)
                {
                    if (value <= Lo)
                    {
                        return AlarmCondition.Lo;
                    }
                }
            }
            return AlarmCondition.Reset;
        }

        /// <summary>
        /// Создание аларма для собственного блока в истории.
        /// </summary>
        /// <param name="tripValue">Значение, перепадом которого вызвано срабатывание аларма.</param>
        /// <param name="tripTicks">Количество тиков даты/времени срабатывания аларма.</param>
        /// <param name="newAlarmCondition">Текущий статус корректности работы программного блока.</param>
        private void CreateAlarmInHistory(object tripValue, long tripTicks, AlarmCondition newAlarmCondition)
        {
            // Acts only in the viewer with self alarms and the alarms log both enabled. Otherwise
            // CreateLocalAlarm handles the value.
            if (!BaseViewModel.UsedInViewer || !IsEnabledSelfAlarms || !IsEnabledAlarmsLog)
            {
                return;
            }

            // Reset with a standing limit alarm deactivates it. With no alarm at all, it refreshes
            // from storage and exports, so a normal value still writes the current group code to
            // the Alm tag.
            if (newAlarmCondition == AlarmCondition.Reset)
            {
                if (Alarm != null)
                {
                    if (Alarm.Condition == AlarmCondition.Hi || Alarm.Condition == AlarmCondition.Lo || Alarm.Condition == AlarmCondition.HiHi || Alarm.Condition == AlarmCondition.LoLo)
                    {
                        var deactivate = Alarm;
                        AlarmStorageContext.Storage.Inactive(
                            ItemFullName, PVBinding.Source, AlarmPriority.High, deactivate.Condition);
                        AlarmStorageContext.Storage.Inactive(
                            ItemFullName, PVBinding.Source, AlarmPriority.Medium, deactivate.Condition);
                    }
                }
                else
                {
                    UpdateAlarm();
                    ExportAlarm();
                }
                return;
            }
            // Unlike outer alarms, TripValue carries the PV that caused the condition.
            var alarm = new AlarmItem(true)
            {
                ItemFullName = ItemFullName,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Location,
                Source = PVBinding.Source,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                FaceplateType = _monAnSValueModel.GetFaceplateType().ToString()
            };
            var blankAlarm = new BlankAlarmItem(alarm)
            {
                HiHiEnabled = PVBinding.Limits.HiHiEnabled,
                HiEnabled = PVBinding.Limits.HiEnabled,
                LoEnabled = PVBinding.Limits.LoEnabled,
                LoLoEnabled = PVBinding.Limits.LoLoEnabled,
                Name = Name,
                Description = Description,
                TripValue = tripValue,
                Binding = PVBinding.CurrentBinding,
                MessageConfigure = LimitsMessages.MessageConfigure
            };
            // A new entry is added only when the condition differs from the one shown. A PV
            // staying above Hi therefore adds one entry, not one per read, while a rise from Hi to
            // HiHi adds a new change.
            if (Alarm == null || newAlarmCondition != Alarm.Condition)
            {
                AlarmStorageContext.Storage.AddChangeStateTo(newAlarmCondition, blankAlarm);
            }
        }

        /// <summary>
        /// Создание аларма для собственного блока локально.
        /// </summary>
        /// <param name="tripValue">Значение, перепадом которого вызвано срабатывание аларма.</param>
        /// <param name="tripTicks">Количество тиков даты/времени срабатывания аларма.</param>
        /// <param name="newAlarmCondition">Текущий статус корректности работы программного блока.</param>
        private void CreateLocalAlarm(object tripValue, long tripTicks, AlarmCondition newAlarmCondition)
        {
            // Local counterpart of CreateAlarmInHistory, acting only when the alarms log is off.
            // Its Reset branch refreshes via UpdateLocalAlarm instead of UpdateAlarm.
            if (!BaseViewModel.UsedInViewer || !IsEnabledSelfAlarms || IsEnabledAlarmsLog)
            {
                return;
            }

            if (newAlarmCondition == AlarmCondition.Reset)
            {
                if (Alarm != null)
                {
                    if (Alarm.Condition == AlarmCondition.Hi || Alarm.Condition == AlarmCondition.Lo || Alarm.Condition == AlarmCondition.HiHi || Alarm.Condition == AlarmCondition.LoLo)
                    {
                        _alarmStorage.Inactive(AlarmPriority.High);
                        _alarmStorage.Inactive(AlarmPriority.Medium);
                    }
                }
                else
                {
                    UpdateLocalAlarm();
                    ExportAlarm();
                }
                return;
            }

            var alarm = new AlarmItem(true)
            {
                ItemFullName = ItemFullName,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Location,
                Source = PVBinding.Source,
                TripTicks = tripTicks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                FaceplateType = _monAnSValueModel.GetFaceplateType().ToString()
            };
            var blankAlarm = new BlankAlarmItem(alarm)
            {
                HiHiEnabled = PVBinding.Limits.HiHiEnabled,
                HiEnabled = PVBinding.Limits.HiEnabled,
                LoEnabled = PVBinding.Limits.LoEnabled,
                LoLoEnabled = PVBinding.Limits.LoLoEnabled,
                Name = Name,
                Description = Description,
                TripValue = tripValue,
                Binding = PVBinding.CurrentBinding,
                MessageConfigure = LimitsMessages.MessageConfigure
            };
            if (Alarm == null || newAlarmCondition != Alarm.Condition)
            {
                _alarmStorage.ProcessChangeStateTo(newAlarmCondition, blankAlarm);
            }
        }

        /// <summary>
        /// Экспорт аларма.
        /// </summary>
        private void ExportAlarm()
        {
            // Writes whatever _selfAlarmsCode holds at the time. Every caller runs UpdateAlarm or
            // UpdateLocalAlarm first, so the code reflects the storage.
            if (IsEnabledSelfAlarms && IsEnabledExportSelfAlarms)
            {
                if (AlmBinding.IsSet)
                {
                    ServiceContext.DataAccessProvider.Write(AlmBinding.CurrentBinding, _selfAlarmsCode);
                }
            }
        }
    
        /// <summary>
        /// Квитирование в хранилище алармов.
        /// </summary>
        private void AcknowledgeInStorage()
        {
            // Acts only when the shown alarm is unacknowledged and only in the viewer. With the
            // log on, it acknowledges this item by full name in the shared storage; otherwise it
            // calls Acknowledge on the local storage.
            if (Alarm == null)
            {
                return;
            }
            if (BaseViewModel.UsedInViewer)
            {
                if (Alarm.State == AlarmState.Unacknowledged)
                {
                    if (IsEnabledAlarmsLog)
                    {
                        if (!string.IsNullOrEmpty(ItemFullName))
                        {
                            AlarmStorageContext.Storage.Acknowledge(ItemFullName);
                        }
                    }
                    else
                    {
                        _alarmStorage.Acknowledge();
                    }
                }
            }
        }

        /// <summary>
        /// Сброс значения внешнего аларма в не квитированное состояние.
        /// </summary>
        private void ResetOuterToUnacknowledged()
        {
            // Writes only for a present, unacknowledged alarm in the viewer with an AckCmd
            // address. Otherwise the tag keeps its value.
            if (Alarm != null)
            {
                if (BaseViewModel.UsedInViewer)
                {
                    if (Alarm.State == AlarmState.Unacknowledged)
                    {
                        if (AckCmdBinding.IsSet)
                        {
                            ServiceContext.DataAccessProvider.Write(AckCmdBinding.CurrentBinding, UnacknowledgedCode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Принудительный процесс обработки последнего значения.
        /// </summary>
        private void ForcePvProcess()
        {
            // Re-evaluates the last PV under the same conditions as PVBindingReadedHandler, but
            // only if PVBinding reports it has been checked. A value that can't be converted, or a
            // missing timestamp, ends in the catch and nothing changes.
            if (IsEnabledSelfAlarms && !IsEnabledOuterAlarms)
            {
                if (PVBinding.IsChecked)
                {
                    try
                    {
                        var value = PVBinding.ToDouble();
                        PvProcess(value, PVBinding.Ticks.Value);
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Процесс определения статуса аларма для значения.
        /// </summary>
        /// <param name="pv">Входное значение.</param>
        /// <param name="pvTicks">Количество тиков даты/времени обработки.</param>
        private void PvProcess(Double pv, Int64 pvTicks)
        {
            // The target methods re-check UsedInViewer and IsEnabledSelfAlarms, so calling this in
            // the editor has no effect.
            var alarmCondition = Processing(pv);
            if (IsEnabledAlarmsLog)
            {
                CreateAlarmInHistory(pv, pvTicks, alarmCondition);
            }
            else
            {
                CreateLocalAlarm(pv, pvTicks, alarmCondition);
            }
        }

        /// <summary>
        /// Перевод системы в режим тех. обслуживания.
        /// </summary>
        protected override void MOSActivate()
        {
            // The previous flag is captured before the base changes it, so the PV is re-processed
            // only on a real transition. Processing then returns Reset and a standing limit alarm
            // is deactivated.
            var prevIsMOS = _isMaintenanceMode;
            base.MOSActivate();
            if (!prevIsMOS)
            {
                ForcePvProcess();
            }
        }

        /// <summary>
        /// Перевод системы в рабочее состояние.
        /// </summary>
        protected override void MOSInactivate()
        {
            // On leaving maintenance the last PV is checked again, so an out-of-limit value raises
            // its alarm without waiting for the next read.
            var prevIsMOS = _isMaintenanceMode;
            base.MOSInactivate();
            if (prevIsMOS)
            {
                ForcePvProcess();
            }
        }
        #endregion

        #region IImitation
        /// <summary>
        /// Включение режима имитации.
        /// </summary>
        public void ImitationOn()
        {
            // Outer imitation only sends the request to the Imitation tag; IsImitationMode changes
            // when ImitationReadedHandler reads it back. Inner imitation switches at once and logs
            // a message to the shared storage.
            if (BaseViewModel.UsedInViewer)
            {
                if (OuterImitationGranted)
                {
                    if (ImitationBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(ImitationBinding.CurrentBinding, ImitationEnabled);
                    }
                }
                if (InnerImitationGranted)
                {
                    IsImitationMode = true;
                    AddImitationMessage();
                }
            }
        }

        /// <summary>
        /// Выключение режима имитации.
        /// </summary>
        public void ImitationOff()
        {
            // Mirror of ImitationOn: it writes ImitationDisabled for outer imitation and clears
            // the mode directly for inner imitation.
            if (BaseViewModel.UsedInViewer)
            {
                if (OuterImitationGranted)
                {
                    if (ImitationBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(ImitationBinding.CurrentBinding, ImitationDisabled);
                    }
                }
                if (InnerImitationGranted)
                {
                    IsImitationMode = false;
                    AddImitationMessage();
                }
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Добавления сообщения.
        /// </summary>
        /// <param name="controlCommandType">Тип команды.</param>
        /// <param name="value">Значение вызвавшее команду.</param>
        /// <param name="tripTicks">Количество тиков даты/времени обработки команды или события.</param>
        /// <param name="binding">Вызвавший событие сигнал.</param>
        protected override void AddMessage(
            ControlCommandTypes controlCommandType, IComparable value,
            Int64 tripTicks, TagBindingViewModel binding)
        {
            // Starts from the base blank message for this binding and shows the binding's
            // formatted value as the action value. Known command types are worded by their message
            // view models, and any other type gets a plain "type = value" text. The message always
            // goes to the shared storage.
            var message = CreateBlankMessage(tripTicks, binding);
            message.ActionValue = binding.ToEUFormattedString();
            switch (controlCommandType)
            {
                case ControlCommandTypes.ImitationModeChange:
                    ImitationMessages.MessageConfigure(message, (IImitationMessage)this);
                    break;
                case ControlCommandTypes.BlockCommandVariantChange:
                    BlockCommandMessages.MessageConfigure(message, (IBlockCommandMessage)this);
                    break;
                case ControlCommandTypes.PowerModeChange:
                    PowerMessages.MessageConfigure(message, (IPowerMessage)this);
                    break;
                default:
                    {
                        message.SetDefault($@"{controlCommandType} = {value}");
                    }
                    break;
            }
            AlarmStorageContext.Storage.Add(message);
        }

        /// <summary>
        /// Добавления сообщения об имитации.
        /// </summary>
        private void AddImitationMessage()
        {
            // Built directly rather than through CreateBlankMessage. It carries Low priority, the
            // ToSet condition and the local clock time, and it is added to the shared storage
            // whatever IsEnabledAlarmsLog says.
            var message = new AlarmItem
            {
                ItemFullName = ItemFullName,
                Priority = AlarmPriority.Low,
                State = AlarmState.Unacknowledged,
                Status = AlarmStatus.Active,
                Shelve = AlarmShelve.Unshelved,
                Location = Location,
                Condition = AlarmCondition.ToSet,
                TripTicks = DateTime.Now.Ticks,
                Username = CommonSettings.Username,
                Name = Name,
                Description = Description,
                FaceplateType = _monAnSValueModel.GetFaceplateType().ToString()
            };
            ImitationMessages.MessageConfigure(message, (IImitationMessage)this);

            AlarmStorageContext.Storage.Add(message);
        }
        #endregion

        public override string ToString()
        {
            // A fixed label, independent of Name.
            return $@"Analog Control";
        }

        #region Commands

        /// <summary>
        /// Квитировать.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        protected override void Acknowledge(object parameter)
        {
            // The command doesn't touch the storage directly. It writes AcknowledgedCode to the
            // AckCmd tag, and AckCmdReadedHandler acknowledges in storage when the tag is read
            // back; without an AckCmd address nothing happens.
            if (Alarm == null)
            {
                return;
            }
            if (BaseViewModel.UsedInViewer)
            {
                if (Alarm.State == AlarmState.Unacknowledged)
                {
                    if (AckCmdBinding.IsSet)
                    {
                        ServiceContext.DataAccessProvider.Write(AckCmdBinding.CurrentBinding, AcknowledgedCode);
                    }
                }
            }
        }

        /// <summary>
        /// Выполнение команды задания значения.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        protected override void ExecuteChangeValue(object parameter)
        {
            // Only the "PV" parameter opens a value panel, and only in imitation mode in the
            // viewer. Outer imitation takes precedence: when both grants are set, the panel edits
            // PVImitationBinding.
            if (IsImitationMode && BaseViewModel.UsedInViewer)
            {
                var param = parameter as String;
                if (param != null && param.Equals("PV"))
                {
                    if (OuterImitationGranted)
                    {
                        CloseAllChangePanels();

                        ChangeValue = new OriginChangeValueViewModel("Значение", PVImitationBinding, this);
                    }
                    else
                    {
                        if (InnerImitationGranted)
                        {
                            CloseAllChangePanels();

                            // Inner imitation edits PVBinding itself, whose current binding
                            // IsImitationMode put into imitation mode.
                            ChangeValue = new MonAnSInnerImitationChangeValueViewModel("Значение", PVBinding, this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Определение выполнимости команды задания значения.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        /// <returns>Истина, если команда выполнима.</returns>
        protected override bool CanChangeValue(object parameter)
        {
            // Enabled in imitation mode while no change-value panel is open.
            if (IsImitationMode)
            {
                if (!IsChangeValueState)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Выполнение команды задания режима имитации.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        protected override void ChangeImitationMode(object parameter)
        {
            // Closes any open panels before opening the imitation switch, so only one change panel
            // is shown at a time.
            if (BaseViewModel.UsedInViewer)
            {
                CloseAllChangePanels();

                Switch = new MonAnSImitationSwitchViewModel(this);
            }
        }

        /// <summary>
        /// Определение выполнимости команды задания режима имитации.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        /// <returns>Истина, если команда выполнима.</returns>
        protected override bool CanChangeImitationMode(object parameter)
        {
            // Enabled while no switch panel is open and at least one kind of imitation is granted.
            if (!IsSwitchState)
            {
                if (OuterImitationGranted || InnerImitationGranted)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Просмотр алармов.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        private void ShowAlarms(object parameter)
        {

        }

        /// <summary>
        /// Определение выполнимости команды просмотра состояния алармов.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        /// <returns>Истина, если команда выполнима.</returns>
        private bool CanShowAlarms(object parameter)
        {
            return false;
        }

        /// <summary>
        /// Просмотр истории.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        private void ShowHistory(object parameter)
        {

        }

        /// <summary>
        /// Определение выполнимости команды просмотра истории.
        /// </summary>
        /// <param name="parameter">Дополнительный параметр.</param>
        /// <returns>Истина, если команда выполнима.</returns>
        private bool CanShowHistory(object parameter)
        {
            return false;
        }

        #endregion

        #region Storage Handlers

        /// <summary>
        /// Обработчик добавления сообщения в хранилище алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void AddItemEventHandler(Object sender, AlarmItemEventArgs e)
        {
            // The shared storage raises events for every item, so only events for this
            // ItemFullName update the indicator, Alarm and the exported code.
            if (e.Alarm.ItemFullName.Equals(ItemFullName))
            {
                GroupIndicator.SetGroupState(e.GroupState);
                UpdateAlarm();
                ExportAlarm();
            }
        }

        /// <summary>
        /// Обработчик обновления сообщения в хранилище алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void UpdateItemEventHandler(Object sender, AlarmItemEventArgs e)
        {
            // Same name filter and refresh sequence as AddItemEventHandler.
            if (e.Alarm.ItemFullName.Equals(ItemFullName))
            {
                GroupIndicator.SetGroupState(e.GroupState);
                UpdateAlarm();
                ExportAlarm();
            }
        }

        /// <summary>
        /// Обработчик события пакетного обновления сообщения в хранилище алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void UpdateItemsEventHandler(Object sender, AlarmItemsEventArgs e)
        {
            // A batch can hold many items. GetLastItemArgs returns this item's entry or null, and
            // nothing is refreshed when it is null.
            var item = e.GetLastItemArgs(ItemFullName);
            if (item != null)
            {
                GroupIndicator.SetGroupState(item.GroupState);
                UpdateAlarm();
                ExportAlarm();
            }
        }

        /// <summary>
        /// Обработчик события пакетного удаления сообщения в хранилище алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void RemovedItemsEventHandler(Object sender, AlarmItemsEventArgs e)
        {
            // Same handling as UpdateItemsEventHandler, for batch removals.
            var item = e.GetLastItemArgs(ItemFullName);
            if (item != null)
            {
                GroupIndicator.SetGroupState(item.GroupState);
                UpdateAlarm();
                ExportAlarm();
            }
        }

        /// <summary>
        /// Обработчик события устаревания состояния индикатора.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void UndefinedStateItemEventHandler(Object sender, UndefinedStateItemEventArgs e)
        {
            // Compares names with == rather than Equals, then refreshes in the same order as the
            // other shared handlers.
            if (e.ItemFullName == ItemFullName)
            {
                GroupIndicator.SetGroupState(e.GroupState);
                UpdateAlarm();
                ExportAlarm();
            }
        }

        /// <summary>
        /// Обработчик добавления сообщения в локальное хранилище истории алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void AddLocalItemEventHandler(Object sender, AlarmItemEventArgs e)
        {
            // The local storage holds only this control's items, so no name filter is needed.
            GroupIndicator.SetGroupState(e.GroupState);
            UpdateLocalAlarm();
            ExportAlarm();
        }

        /// <summary>
        /// Обработчик обновления сообщения в локальном хранилище истории алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void UpdateLocalItemEventHandler(Object sender, AlarmItemEventArgs e)
        {
            // Same sequence as AddLocalItemEventHandler: group state, then Alarm and code, then
            // export.
            GroupIndicator.SetGroupState(e.GroupState);
            UpdateLocalAlarm();
            ExportAlarm();
        }

        /// <summary>
        /// Обработчик события пакетного обновления сообщений в локальном хранилище алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void UpdateLocalItemsEventHandler(Object sender, AlarmItemsEventArgs e)
        {
            // The group state is applied only when the batch has an entry for this name, but Alarm
            // and the exported code are refreshed on every batch.
            var item = e.GetLastItemArgs(ItemFullName);
            if (item != null)
            {
                GroupIndicator.SetGroupState(item.GroupState);
            }
            UpdateLocalAlarm();
            ExportAlarm();
        }

        /// <summary>
        /// Обработчик события пакетного удаления сообщений в локальном хранилище алармов.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void RemovedLocalItemsEventHandler(Object sender, AlarmItemsEventArgs e)
        {
            // Same as UpdateLocalItemsEventHandler, for batch removals.
            var item = e.GetLastItemArgs(ItemFullName);
            if (item != null)
            {
                GroupIndicator.SetGroupState(item.GroupState);
            }
            UpdateLocalAlarm();
            ExportAlarm();
        }
        #endregion

        #region Events

        /// <summary>
        /// Обработчик события считывания значения сигнала команды квитирования.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="args">Аргументы события.</param>
        private void AckCmdReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
        {
            // Any read of the AckCmd tag other than UnacknowledgedCode acknowledges.
            // AcknowledgeInStorage skips when there is no alarm or it is already acknowledged, so
            // repeated reads change nothing, and a value that isn't an integer ends in the catch.
            try
            {
                var valueInt32 = args.ToInt();
                var state = GetAckCmdState(valueInt32);
                if (state == AlarmState.Acknowledged)
                {
                    AcknowledgeInStorage();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Обработчик события считывания значения сигнала аларм-группы.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="args">Аргументы события.</param>
        private void AlmReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
        {
            // A successful read first clears IsOuterFailed, then maps the code and stores any
            // change of condition.
            if (IsEnabledOuterAlarms)
            {
                IsOuterFailed = false;
                try
                {
                    var almCode = args.ToInt();
                    CreateOuterAlarm(almCode, args.Ticks);
                }
                catch (Exception)
                {
                    // IsOuterFailed is set before FailOuterAlarm, so if the deactivation clears
                    // Alarm, the setter already takes the failed branch.
                    IsOuterFailed = true;
                    FailOuterAlarm();
                }
            }
        }

        /// <summary>
        /// Обработчик события обработки ошибки чтения сигнала аларм-группы.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="e">Аргументы события.</param>
        private void AlmFailedHandler(object sender, Trainer.CustomEventArgs.FailedReadedEventArgs e)
        {
            // A read failure is treated like an unreadable value: failed flag first, then
            // deactivation of a standing limit alarm.
            if (IsEnabledOuterAlarms)
            {
                IsOuterFailed = true;
                FailOuterAlarm();
            }
        }

        /// <summary>
        /// Обработчик события считывания значения сигнала значения измеренного параметра.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="args">Аргументы события.</param>
        private void PVBindingReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
        {
            // Under outer imitation PV reads are ignored, because PVImitationBindingReadedHandler
            // supplies the values. Under inner imitation PVBinding carries the imitated values and
            // is processed here.
            if (IsImitationMode)
            {
                if(!InnerImitationGranted)
                {
                    return;
                }
            }
            // Self alarms are evaluated only when outer alarms are off, so the Alm tag and the PV
            // never both drive Alarm.
            if (IsEnabledSelfAlarms && !IsEnabledOuterAlarms)
            {
                try
                {
                    var value = args.ToDouble();
                    PvProcess(value, args.Ticks);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Обработчик события считывания значения сигнала переключателя имитации.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="args">Аргументы события.</param>
        private void ImitationReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
        {
            // The mode follows the tag value; the setter ignores reads that don't change it. A
            // message is added only with the alarms log on, even when the value is unchanged.
            try
            {
                var value = args.ToInt();
                IsImitationMode = (value == ImitationEnabled);
                if (IsEnabledAlarmsLog)
                    AddMessage(ControlCommandTypes.ImitationModeChange, value, args.Ticks, ImitationBinding);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Обработчик события считывания значения сигнала измеренного параметра в режиме имитации.
        /// </summary>
        /// <param name="sender">Вызвавший объект.</param>
        /// <param name="args">Аргументы события.</param>
        private void PVImitationBindingReadedHandler(object sender, Trainer.CustomEventArgs.ValueReadedEventArgs args)
        {
            // Accepts imitated values only while outer imitation is active. The remaining
            // conditions match PVBindingReadedHandler.
            if (IsImitationMode && OuterImitationGranted)
            {
                if (IsEnabledSelfAlarms && !IsEnabledOuterAlarms)
                {
                    try
                    {
                        var pv = args.ToDouble();
                        PvProcess(pv, args.Ticks);
                    }
                    catch
                    {

                    }
                }
            }
        }
        #endregion

        #region Additional logic
        /// <summary>
        /// Получение списка вариантов отображения.
        /// </summary>
        /// <returns>Список вариантов.</returns>
        public override List<VariantViewModel> GetVariants()
        {
            // Two fixed variants with ids 1 and 2. The constructor selects the one whose id equals
            // the model's Variant.
            return new List<VariantViewModel>()
            {
                new VariantViewModel(1, "Обычный"),
                new VariantViewModel(2, "УПН")
            };
        }

        /// <summary>
        /// Получение модели данных.
        /// </summary>
        /// <returns>Модель данных.</returns>
        public override BaseControlProcess GetModel()
        {
            return _monAnSValueModel;
        }

        /// <summary>
        /// Получение состояния квитирования для программного объекта.
        /// </summary>
        /// <param name="stateOuterCode">Код состояния квитирования.</param>
        /// <returns>Состояние квитирования.</returns>
        private AlarmState GetAckCmdState(int stateOuterCode)
        {
            // Only UNACKNOWLEDGED_CODE maps to Unacknowledged. Every other value, including codes
            // with no meaning here, maps to Acknowledged.
            if (stateOuterCode == IndicatorStateCodes.UNACKNOWLEDGED_CODE)
            {
                return AlarmState.Unacknowledged;
            }
            else
            {
                return AlarmState.Acknowledged;
            }
        }

        /// <summary>
        /// Получение статуса аларма для кода аларм-группы.
        /// </summary>
        /// <param name="almCode">Код аларм-группы.</param>
        /// <param name="codes">Состояние кодов обработки.</param>
        /// <returns>Статус аларма.</returns>
        private AlarmCondition GetAlarmCondition(int almCode, IndicatorStateCodes codes)
        {
            // Checks run HiHi, Hi, Lo, LoLo and the first enabled match wins, so if two groups
            // share a code the earlier one is chosen. UpOuter and LowOuter are also accepted for
            // HiHi and LoLo; GetStateCodes doesn't set them, so they keep whatever
            // IndicatorStateCodes gives them. Example: with HiOuter 2 enabled, a read of 2 gives
            // Hi.
            if (codes.HiHiOuterEnabled)
            {
                if (almCode == codes.UpOuter || almCode == codes.HiHiOuter)
                {
                    return AlarmCondition.HiHi;
                }
            }
            if (codes.HiOuterEnabled)
            {
                if (almCode == codes.HiOuter)
                {
                    return AlarmCondition.Hi;
                }
            }
            if (codes.LoOuterEnabled)
            {
                if (almCode == codes.LoOuter)
                {
                    return AlarmCondition.Lo;
                }
            }
            if (codes.LoLoOuterEnabled)
            {
                if (almCode == codes.LowOuter || almCode == codes.LoLoOuter)
                {
                    return AlarmCondition.LoLo;
                }
            }
            return AlarmCondition.Reset;
        }

        /// <summary>
        /// Получение кодов состояния системы.
        /// </summary>
        /// <returns>Коды состояния.</returns>
        private IndicatorStateCodes GetStateCodes()
        {
            // Builds a fresh snapshot of the model's outer codes and enable flags on each call, so
            // edits to them apply from the next Alm read.
            return new IndicatorStateCodes()
            {
                NROuter = NROuter,
                HiHiOuter = HiHiOuter,
                HiOuter = HiOuter,
                LoOuter = LoOuter,
                LoLoOuter = LoLoOuter,
                HiHiOuterEnabled = HiHiOuterEnabled,
                HiOuterEnabled = HiOuterEnabled,
                LoOuterEnabled = LoOuterEnabled,
                LoLoOuterEnabled = LoLoOuterEnabled
            };
        }
        #endregion
    }
}
