/*
 * Lists the options of the alarm filter and sort dialogs; each member carries a
 * DescriptionAttribute with its display text.
 */
using System.ComponentModel;

namespace Trainer.Alarm.Controls.ViewModel;

/// <summary>
/// Members take implicit values from 0 in declaration order, which is also the order Enum.GetValues
/// returns them in.
/// </summary>
public enum ClassMessages
{
    [Description("Аварийные")]
    Alarm, 
    
    [Description("Предупредительные")]
    Warning,
    
    [Description("Отклонение")]
    Tolerance,
    
    [Description("ПЛК Неисправность")]
    PLCFailed,
    
    [Description("АРМ Неисправность")]
    PCFailed, 
    
    [Description("Процесс")]
    Process, 
    
    [Description("Действия оператора")]
    OperatorActions 
}

public enum StateMessages
{
    [Description("Пришедшие")]
    Incoming, 
    
    [Description("Ушедшие")]
    Outgoing,
    
    [Description("Подтверждённые")]
    Acknowledged 
}

/// <summary>
/// None is 0, the enum's default value, and is what a new sort part starts with in the design data.
/// </summary>
public enum AlarmFields
{
    [Description("нет")]
    None, 
    
    [Description("Дата")]
    Date, 
    
    [Description("Время")]
    Time, 
    
    [Description("Стат")]
    Status, 
    
    [Description("Участок")]
    Location,
    
    [Description("Сообщение")]
    Message, 
    
    [Description("Источник")]
    Source, 
}
