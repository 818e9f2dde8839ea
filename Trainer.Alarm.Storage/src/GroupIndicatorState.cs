/*
 * Holds the alarm indicator state of one group in two independent channels: a main channel fed by
 * HiHi/LoLo (AH/AL) and a second channel fed by Hi/Lo (WH/WL), each with an indicator, an
 * AlarmState and optionally the AlarmItem behind it. Constructors fill the channels directly, from
 * a list of alarm items, or from a numeric alarm code matched against IndicatorStateCodes. Concat
 * builds a new object by choosing each channel from one of two states, while ChangeTo mutates an
 * existing object in place. SimplifySecondProcessIndicator reduces the second channel to a
 * direction-only value.
 */
using System;
using System.Collections.Generic;
using Trainer.Alarm.GroupState;

namespace Trainer.Alarm.Storage {
    /// <summary>
    /// Хранит состояния всех уставок одного айтема
    /// </summary>
    public sealed class GroupIndicatorState {
        /// <summary>
        /// Полное имя группы, к которой относится состояние
        /// </summary>
        public String ItemFullName { get; private set; }

        /// <summary>
        /// Сигнал главной уставки
        /// </summary>
        public AlarmItem MainProcessAlarm { get; private set; }

        /// <summary>
        /// Сигнал второй уставки
        /// </summary>
        public AlarmItem SecondProcessAlarm { get; private set; }

        /// <summary>
        /// Текущее состояние сигнализации по главной уставки
        /// </summary>
        public ProcessIndicators? MainProcessIndicator { get; private set; }

        /// <summary>
        /// Текущее состояние сигнализации по дополнительной уставки
        /// </summary>
        public ProcessIndicators? SecondProcessIndicator { get; private set; }

        /// <summary>
        /// Текущее состояние сигналов по главной уставке
        /// </summary>
        public AlarmState? MainProcessIndicatorState { get; private set; }

        /// <summary>
        /// Текущее состояние сигналов по дополнительной уставке
        /// </summary>
        public AlarmState? SecondProcessIndicatorState { get; private set; }

        /// <summary>
        /// Конструктор объекта класса <see cref="GroupIndicatorState"/>
        /// </summary>
        /// <param name="itemFullName">Полное имя группы, к которой относится состояние</param>
        /// <param name="mainProcessIndicator">Текущее состояние сигнализации по главной уставки</param>
        /// <param name="secondProcessIndicator">Текущее состояние сигнализации по дополнительной уставки</param>
        /// <param name="mainProcessIndicatorState">Текущее состояние сигналов по главной уставке</param>
        /// <param name="secondProcessIndicatorState">Текущее состояние сигналов по дополнительной уставке</param>
        public GroupIndicatorState(
            String itemFullName, 
            ProcessIndicators? mainProcessIndicator, 
            ProcessIndicators? secondProcessIndicator,
            AlarmState? mainProcessIndicatorState,
            AlarmState? secondProcessIndicatorState)
        {
            // This constructor leaves MainProcessAlarm and SecondProcessAlarm null, so callers
            // relying on the alarm items must use the seven-argument overload.
            ItemFullName = itemFullName;
            MainProcessIndicator = mainProcessIndicator;
            SecondProcessIndicator = secondProcessIndicator;
            MainProcessIndicatorState = mainProcessIndicatorState;
            SecondProcessIndicatorState = secondProcessIndicatorState;
        }

        /// <summary>
        /// Конструктор объекта класса <see cref="GroupIndicatorState"/>
        /// </summary>
        /// <param name="itemFullName">Полное имя группы, к которой относится состояние</param>
        /// <param name="mainProcessIndicator">Текущее состояние сигнализации по главной уставки</param>
        /// <param name="secondProcessIndicator">Текущее состояние сигнализации по дополнительной уставки</param>
        /// <param name="mainProcessIndicatorState">Текущее состояние сигналов по главной уставке</param>
        /// <param name="secondProcessIndicatorState">Текущее состояние сигналов по дополнительной уставке</param>
        /// <param name="mainProcessAlarm">Сигнал для главной уставки</param>
        /// <param name="secondProcessAlarm">Сигнал для второй уставки</param>
        public GroupIndicatorState(
            String itemFullName,
            ProcessIndicators? mainProcessIndicator,
            ProcessIndicators? secondProcessIndicator,
            AlarmState? mainProcessIndicatorState,
            AlarmState? secondProcessIndicatorState,
            AlarmItem mainProcessAlarm,
            AlarmItem secondProcessAlarm) {
            ItemFullName = itemFullName;
            MainProcessIndicator = mainProcessIndicator;
            SecondProcessIndicator = secondProcessIndicator;
            MainProcessIndicatorState = mainProcessIndicatorState;
            SecondProcessIndicatorState = secondProcessIndicatorState;
            MainProcessAlarm = mainProcessAlarm;
            SecondProcessAlarm = secondProcessAlarm;
        }
        /// <summary>
        /// Конструктор объекта класса <see cref="GroupIndicatorState"/>
        /// </summary>
        public GroupIndicatorState(String itemFullName, IEnumerable<AlarmItem> alarms) {
            // Channels that no alarm matches stay null, so an empty sequence yields a state with
            // only the name set; a null sequence throws when foreach enumerates it.
            ItemFullName = itemFullName;

            foreach (var alarm in alarms) {
                // Alarms that are not Active or are shelved are skipped entirely and cannot set or
                // replace any channel.
                if (alarm.Status == AlarmStatus.Active && alarm.Shelve == AlarmShelve.Unshelved) {
                    if (alarm.Condition == AlarmCondition.HiHi) {
                        // HiHi and LoLo share the main channel, so they compete. Once it is set, a
                        // later alarm replaces it only when the held state is Acknowledged and the
                        // new alarm is Normal; otherwise the first one stays. Example: HiHi
                        // Unacknowledged then LoLo Normal gives AH Unacknowledged, because the
                        // held state is not Acknowledged.
                        if (MainProcessIndicatorState != null) {
                            if (MainProcessIndicatorState.Value != AlarmState.Acknowledged || alarm.State != AlarmState.Normal)
                                continue;
                        }

                        // Indicator, state and alarm are written together so the three
                        // main-channel properties always describe the same alarm.
                        MainProcessIndicator = ProcessIndicators.AH;
                        MainProcessIndicatorState = alarm.State;
                        MainProcessAlarm = alarm;
                    } else if (alarm.Condition == AlarmCondition.LoLo) {
                        if (MainProcessIndicatorState != null) {
                            if (MainProcessIndicatorState.Value != AlarmState.Acknowledged || alarm.State != AlarmState.Normal)
                                continue;
                        }

                        MainProcessIndicator = ProcessIndicators.AL;
                        MainProcessIndicatorState = alarm.State;
                        MainProcessAlarm = alarm;
                    } else if (alarm.Condition == AlarmCondition.Hi) {
                        // The second channel follows the same replacement rule, with Hi and Lo
                        // competing for it independently of the main channel.
                        if (SecondProcessIndicatorState != null) {
                            if (SecondProcessIndicatorState.Value != AlarmState.Acknowledged || alarm.State != AlarmState.Normal)
                                continue;
                        }

                        SecondProcessIndicator = ProcessIndicators.WH;
                        SecondProcessIndicatorState = alarm.State;
                        SecondProcessAlarm = alarm;
                    } else if (alarm.Condition == AlarmCondition.Lo) {
                        if (SecondProcessIndicatorState != null) {
                            if (SecondProcessIndicatorState.Value != AlarmState.Acknowledged || alarm.State != AlarmState.Normal)
                                continue;
                        }

                        SecondProcessIndicator = ProcessIndicators.WL;
                        SecondProcessIndicatorState = alarm.State;
                        SecondProcessAlarm = alarm;
                    }
                }
            }
        }
        /// <summary>
        /// Конструктор объекта класса <see cref="GroupIndicatorState"/>
        /// </summary>
        public GroupIndicatorState(
            String itemFullName,
            int almCode,
            IndicatorStateCodes codes) {
            // Checks run in a fixed priority order and return on the first match, so at most one
            // channel is set, always Unacknowledged, and both alarm properties stay null.
            ItemFullName = itemFullName;

            // UpOuter counts as a main-channel AH only when HiHiOuterEnabled is true. Otherwise it
            // falls through to the Hi check below and becomes WH. Example: almCode equals UpOuter
            // with HiHiOuterEnabled false gives SecondProcessIndicator WH.
            if (codes.HiHiOuterEnabled) {
                if (almCode == codes.HiHiOuter || almCode == codes.UpOuter) {
                    MainProcessIndicator = ProcessIndicators.AH;
                    MainProcessIndicatorState = AlarmState.Unacknowledged;
                    return;
                }
                
            }
            // LowOuter is handled the same way: main-channel AL only when LoLoOuterEnabled,
            // otherwise the Lo check below turns it into WL.
            if (codes.LoLoOuterEnabled) {
                if (almCode == codes.LoLoOuter || almCode == codes.LowOuter) {
                    MainProcessIndicator = ProcessIndicators.AL;
                    MainProcessIndicatorState = AlarmState.Unacknowledged;
                    return;
                }
                
            }
            if (almCode == codes.HiOuter || almCode == codes.UpOuter) {
                SecondProcessIndicator = ProcessIndicators.WH;
                SecondProcessIndicatorState = AlarmState.Unacknowledged;
                return;
            }
            // If the code matches none of the checks, both channels remain null.
            if (almCode == codes.LoOuter || almCode == codes.LowOuter) {
                SecondProcessIndicator = ProcessIndicators.WL;
                SecondProcessIndicatorState = AlarmState.Unacknowledged;
            }
        }

        /// <summary>
        /// Maps the second-channel indicator to TH for the high values AH, WH and TH, and to TL for
        /// AL, WL and TL. Any other value, or null, is returned unchanged. Example: WL returns TL.
        /// The stored property is not modified.
        /// </summary>
        public ProcessIndicators? SimplifySecondProcessIndicator() {
            if (SecondProcessIndicator != null) {
                switch (SecondProcessIndicator.Value) {
                    case ProcessIndicators.AH:
                    case ProcessIndicators.WH:
                    case ProcessIndicators.TH:
                        return ProcessIndicators.TH;
                    
                    case ProcessIndicators.AL:
                    case ProcessIndicators.WL:
                    case ProcessIndicators.TL:
                        return ProcessIndicators.TL;

                    default:
                        return SecondProcessIndicator;
                }
            }

            return SecondProcessIndicator;
        }

        /// <summary>
        /// Both inputs must be non-null because their properties are read without checks. Each
        /// channel is chosen separately. When only one side has an indicator, that side is used.
        /// When both do, the smaller enum value wins. Indicator, state and alarm are always copied
        /// together from the chosen side.
        /// </summary>
        public static GroupIndicatorState Concat(String itemFullName, GroupIndicatorState first, GroupIndicatorState second) {
            ProcessIndicators? mainProcessIndicator = null;
            ProcessIndicators? secondProcessIndicator = null;
            AlarmState? mainIndicatorState = null;
            AlarmState? secondIndicatorState = null;
            AlarmItem mainProcessAlarm = null;
            AlarmItem secondProcessAlarm = null;

            if (first.MainProcessIndicator != null) {
                if (second.MainProcessIndicator != null) {
                    // The comparison uses the underlying enum values, so the outcome depends on
                    // the declaration order of ProcessIndicators.
                    if (first.MainProcessIndicator.Value < second.MainProcessIndicator.Value) {
                        mainProcessIndicator = first.MainProcessIndicator;
                        mainIndicatorState = first.MainProcessIndicatorState;
                        mainProcessAlarm = first.MainProcessAlarm;
                    } else if (first.MainProcessIndicator.Value > second.MainProcessIndicator.Value) {
                        mainProcessIndicator = second.MainProcessIndicator;
                        mainIndicatorState = second.MainProcessIndicatorState;
                        mainProcessAlarm = second.MainProcessAlarm;
                    } else {
                        // For equal indicators, second wins only when first is Acknowledged and
                        // second is Normal, the same replacement rule the alarm-list constructor
                        // applies. Example: AH Acknowledged with AH Normal gives second; AH
                        // Unacknowledged with AH Normal keeps first.
                        if (first.MainProcessIndicatorState == AlarmState.Acknowledged && second.MainProcessIndicatorState == AlarmState.Normal) {
                            mainProcessIndicator = second.MainProcessIndicator;
                            mainIndicatorState = second.MainProcessIndicatorState;
                            mainProcessAlarm = second.MainProcessAlarm;
                        } else {
                            mainProcessIndicator = first.MainProcessIndicator;
                            mainIndicatorState = first.MainProcessIndicatorState;
                            mainProcessAlarm = first.MainProcessAlarm;
                        }
                    }
                } else {
                    mainProcessIndicator = first.MainProcessIndicator;
                    mainIndicatorState = first.MainProcessIndicatorState;
                    mainProcessAlarm = first.MainProcessAlarm;
                }
            } else if (second.MainProcessIndicator != null) {
                mainProcessIndicator = second.MainProcessIndicator;
                mainIndicatorState = second.MainProcessIndicatorState;
                mainProcessAlarm = second.MainProcessAlarm;
            }

            if (first.SecondProcessIndicator != null) {
                if (second.SecondProcessIndicator != null) {
                    if (first.SecondProcessIndicator.Value < second.SecondProcessIndicator.Value) {
                        secondProcessIndicator = first.SecondProcessIndicator;
                        secondIndicatorState = first.SecondProcessIndicatorState;
                        secondProcessAlarm = first.SecondProcessAlarm;
                    } else if (first.SecondProcessIndicator.Value > second.SecondProcessIndicator.Value) {
                        secondProcessIndicator = second.SecondProcessIndicator;
                        secondIndicatorState = second.SecondProcessIndicatorState;
                        secondProcessAlarm = second.SecondProcessAlarm;
                    } else {
                        if (first.SecondProcessIndicatorState == AlarmState.Acknowledged && second.SecondProcessIndicatorState == AlarmState.Normal) {
                            secondProcessIndicator = second.SecondProcessIndicator;
                            secondIndicatorState = second.SecondProcessIndicatorState;
                            secondProcessAlarm = second.SecondProcessAlarm;
                        } else {
                            secondProcessIndicator = first.SecondProcessIndicator;
                            secondIndicatorState = first.SecondProcessIndicatorState;
                            secondProcessAlarm = first.SecondProcessAlarm;
                        }
                    }
                } else {
                    secondProcessIndicator = first.SecondProcessIndicator;
                    secondIndicatorState = first.SecondProcessIndicatorState;
                    secondProcessAlarm = first.SecondProcessAlarm;
                }
            } else if (second.SecondProcessIndicator != null) {
                secondProcessIndicator = second.SecondProcessIndicator;
                secondIndicatorState = second.SecondProcessIndicatorState;
                secondProcessAlarm = second.SecondProcessAlarm;
            }

            // The result takes its name from the itemFullName argument, not from either input.
            return new GroupIndicatorState(
                itemFullName,
                mainProcessIndicator,
                secondProcessIndicator,
                mainIndicatorState, 
                secondIndicatorState,
                mainProcessAlarm,
                secondProcessAlarm);
        }

        /// <summary>
        /// A null argument is ignored. A channel whose incoming indicator is null keeps its current
        /// value. An incoming indicator equal to the current one changes nothing, so the current
        /// state is kept. A different indicator is adopted and its state is forced to
        /// Unacknowledged, whatever state groupState carries. The alarm item properties are never
        /// updated here. Example: current AH Acknowledged with incoming AL Normal becomes AL
        /// Unacknowledged.
        /// </summary>
        public void ChangeTo(GroupIndicatorState groupState) {
            if (groupState == null)
                return;

            if (groupState.MainProcessIndicator != null) {
                if (MainProcessIndicator == null || groupState.MainProcessIndicator.Value != MainProcessIndicator.Value) {
                    MainProcessIndicator = groupState.MainProcessIndicator;
                    MainProcessIndicatorState = AlarmState.Unacknowledged;
                }
            }

            // The second channel is updated by the same rule, independently of whether the main
            // channel changed.
            if (groupState.SecondProcessIndicator != null) {
                if (SecondProcessIndicator == null || groupState.SecondProcessIndicator.Value != SecondProcessIndicator.Value) {
                    SecondProcessIndicator = groupState.SecondProcessIndicator;
                    SecondProcessIndicatorState = AlarmState.Unacknowledged;
                }
            }
        }
    }
}
