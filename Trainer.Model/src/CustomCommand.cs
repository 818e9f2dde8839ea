using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Trainer.Model
{
    /// <summary>
    /// Перечисление пользовательских команд.
    /// </summary>
    [Serializable]
    public enum CustomCommand
    {
        /// <summary>
        /// Не задано
        /// </summary>
        [EnumMember]
        [Description("Не задано")]
        None = 0,

        /// <summary>
        /// Переход на форму
        /// </summary>
        [EnumMember]
        [Description("Переход на форму")]
        TransitionToForm = 1,

        /// <summary>
        /// Открыть панельку
        /// </summary>
        [EnumMember]
        [Description("Открыть панельку")]
        ShowControlWindow = 2,

        /// <summary>
        /// Подтвердить тревоги формы
        /// </summary>
        [EnumMember]
        [Description("Подтвердить тревоги формы")]
        AckTheForm = 3,

        /// <summary>
        /// Предыдущая форма в истории
        /// </summary>
        [EnumMember]
        [Description("Предыдущая форма в истории")]
        BackwardToForm,

        /// <summary>
        /// Следующая форма в истории
        /// </summary>
        [EnumMember]
        [Description("Следующая форма в истории")]
        ForwardToForm,

        /// <summary>
        /// Следующая форма
        /// </summary>
        [EnumMember]
        [Description("Следующая форма")]
        NextToForm,

        /// <summary>
        /// Предыдущая форма
        /// </summary>
        [EnumMember]
        [Description("Предыдущая форма")]
        PreviousToForm,

        /// <summary>
        /// Смена статуса ручной запорной арматуры
        /// </summary>
        [EnumMember]
        [Description("Смена статуса ручной запорной арматуры")]
        ChangeStatusManualValve,

        /// <summary>
        /// Подтвердить все тревоги
        /// </summary>
        [EnumMember]
        [Description("Подтвердить все тревоги")]
        AcknowledgeAll,

        /// <summary>
        /// Копирование из одной переменной в другую
        /// </summary>
        [EnumMember]
        [Description("Копирование из одной переменной в другую")]
        CopyingValueFromOneToAnother,

        /// <summary>
        /// Запись значения в переменную
        /// </summary>
        [EnumMember]
        [Description("Запись значения в переменную")]
        SettingConstantValueToVariable,

        /// <summary>
        /// Просмотр изображений
        /// </summary>
        [EnumMember]
        [Description("Просмотр изображений")]
        ViewImage,

        /// <summary>
        /// Переход на связанную форму
        /// </summary>
        [EnumMember]
        [Description("Переход на связанную форму")]
        ToAssociatedForm,

        /// <summary>
        /// Бинарное переключение
        /// </summary>
        [EnumMember]
        [Description("Бинарное переключение")]
        BinarySwitch,

        /// <summary>
        /// Показать панель журнала тревог
        /// </summary>
        [EnumMember]
        [Description("Показать панель журнала тревог")]
        ShowAlarms = 15,

        /// <summary>
        /// Закрыть форму
        /// </summary>
        [EnumMember]
        [Description("Закрыть форму")]
        CloseWindowForm = 16,

        /// <summary>
        /// Закрыть и перейти на форму
        /// </summary>
        [EnumMember]
        [Description("Закрыть и перейти на форму")]
        CloseAndTransitionToForm = 19,

        /// <summary>
        /// Закрыть и записать значение в переменную
        /// </summary>
        [EnumMember]
        [Description("Закрыть и записать значение в переменную")]
        CloseAndSettingConstantValueToVariable = 20,

        /// <summary>
        /// Окно подтверждения
        /// </summary>
        [EnumMember]
        [Description("Окно подтверждения")] 
        ShowAckWindow = 21,
        [Description("Полное управление задвижкой")]
        [EnumMember]
        ValveFullControl,
        [Description("Цвет рамки и внимание")]
        [EnumMember]
        BorderColorAndAttentionControl,
        [Description("Отображение команды формы")]
        [EnumMember]
        DisplayFormCommandView,
        [Description("Тренд")]
        [EnumMember]
        Pcs7TrendCommand,
        [Description("Сброс АВО")]
        [EnumMember]
        CmdAVOReset,
        [Description("Включить АВО")]
        [EnumMember]
        CmdAVOSetOn,
        [Description("Компрессор")]
        [EnumMember]
        Compressor,
        [Description("Инвертор")]
        [EnumMember]
        Invertor,
        [Description("Двойная стрелка влево-вправо")]
        [EnumMember]
        DoubleArrowLeftRight,
        [Description("Открыть или закрыть")]
        [EnumMember]
        OpenOrCloseSwitch,
        [Description("Переключатель")]
        [EnumMember]
        ToggleSwitch,
        [Description("Записать 0")]
        [EnumMember]
        SetValue0,
        [Description("Записать 2")]
        [EnumMember]
        SetValue2,
        [Description("Выполнить")]
        [EnumMember]
        Perform,
        [Description("Анимация вида")]
        [EnumMember]
        SubViewAnimation,
        [Description("Подтвердить тревогу")]
        [EnumMember]
        AckAlarm,
        [Description("Опросить все")]
        [EnumMember]
        InterviewAll,
        [Description("Значения по умолчанию")]
        [EnumMember]
        SetDefaultValues,
    }
}
