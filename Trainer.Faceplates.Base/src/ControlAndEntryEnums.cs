using System;
using System.Runtime.Serialization;

namespace Trainer.Faceplates.Base
{
    public enum ControlCommandTypes
    {
        // Тип числового значения аналогового SP
        PV, // for pid - integer value. не путать с аналоговым сигналом серии К101.* and К71.*!
        MV, // for pid - percent value
        CV, // for pid - managed value
        SV, // for pid - setpoint value
        OP, // if pid
        // Которое определяет, что конкретно будет формироваться в CommandSignal.
        MODE, // Для трехпозиционной StacHandControl.
        NOCMD, // без команды - аварийное включение выключение.
        CMDON,
        CMDOFF,
        CMDRUN,
        CMDSTOP,
        MVCMD,
        CMDSET,
        IMITATION,
        STT,
        BLOCK,
        POWER,
        IMPULSE,
        // Имена, под которыми панели пишут те же типы команд.
        ChangeMode = MODE, WRITE_SELECTED_MODE = MODE, Mode = MODE, ModeDiscreteStateChanged = MODE, ChangeControlMode = MODE, MD = MODE, SwitchMode = MODE, ChangeModeTo = MODE, SafeModeSwitch = MODE,
        Command = MVCMD, WRITE_NEW_COMMAND = MVCMD, ValveCommandChanged = MVCMD, ControlActionCommand = MVCMD, Order = MVCMD, CommandSetPointValue = MVCMD, SetOpen = MVCMD,
        CommandWriteOpen = CMDON, WRITE_BIN_VALVE_OPEN = CMDON, ControlActionCommandOn = CMDON, OrderBit = CMDON, CommandOn = CMDON,
        CommandWriteClose = CMDOFF, WRITE_BIN_VALVE_CLOSE = CMDOFF, ControlActionCommandOff = CMDOFF, CloseBit = CMDOFF, CommandOff = CMDOFF,
        CommandWriteStop = CMDSTOP, WRITE_VALVE_STOP_COMMAND = CMDSTOP, ControlActionCommandStop = CMDSTOP, StopBit = CMDSTOP, CommandStop = CMDSTOP,
        PumpCommandChange = CMDSET, CMD = CMDSET, CurrentSwitchCommand = CMDSET, SafeDeblock = CMDSET,
        PumpStateChange = STT, ValveState = STT, ValveStatus = STT, State = STT, StateChanged = STT, ChangeValveState = STT, ST = STT, WRITE_INTERMEDIATE_STATE = STT, SwitchState = STT, SafeAccessDeblockSwitch = STT,
        SetPowerChanged = MV, SetValueByUser = MV, SP = MV, SetPointValue = MV, SetMV = MV,
        CVValue = CV, SetCV = CV,
        SetSP = SV,
        BlockCommand = BLOCK, Block = BLOCK, AL = BLOCK, WRITE_BLOCK_COMMAND = BLOCK, ChangedBlockingCommand = BLOCK, BlockCommandVariantChange = BLOCK, BlockCommandChange = BLOCK, BlockCommandStateChanged = BLOCK,
        Power = POWER, PWR = POWER, WRITE_POWER_LEVEL = POWER, ChangedPower = POWER, PowerChange = POWER, PowerModeChange = POWER, PowerCommand = POWER, PowerStateChanged = POWER,
        ImitationModeChange = IMITATION,
        ImpulseParamChanged = IMPULSE,
    }

    /// <summary>
    /// Объединенный Enum для типов FaceplateType и PlcBlockType одного алгоритма. 
    /// Не представляется возможным для всех алгоритмов, так как идет замена V3, V4 и т.д. FaceplateType на PlcBlockType АПСами. 
    /// </summary>
    [Serializable]
    public enum FaceplateTypes
    {
        [EnumMember] None = 0,    // Нет данных.
        [EnumMember] MonAnS = 1,  // Аналоговый вход...
        [EnumMember] Discrete = 2,// Дискретная передача.
        [EnumMember] SPID = 3,    // PIDController
        [EnumMember] Pump01 = 4, // Насос
        [EnumMember] Pump02 = 5, // Насос
        [EnumMember] Pump03 = 7, // Насос
        [EnumMember] AVO01 = 6,  // Арматура с ЭП Отключающая.
        [EnumMember] RegValve01 = 11, // РК - регулирующий клапан с ЭП.
        [EnumMember] ElectroValve01 = 12,// РК - регулирующий клапан с ЭП.
        [EnumMember] RegValve02 = 13, // Арматура регулируемая
        [EnumMember] ElectroValve02 = 14,// Арматура регулируемая
        [EnumMember] CustomValve01 = 15, // Специализированные клапана - подпитка испарителя, противообледенительная защита
        [EnumMember] Louvers01 = 16, // Жалюзи
        [EnumMember] Louvers02 = 17, // Жалюзи
        [EnumMember] Dso01 = 18, // Дроссельно-отсечные клапаны
        [EnumMember] Safe01 = 19, // Предохранительный клапан
        [EnumMember] Dso02 = 20, // Дроссельно-отсечные клапаны
        [EnumMember] RegValve03 = 21, // РК - регулирующий клапан с ЭП.
        [EnumMember] PulseValve01 = 22 // РК - регулирующий клапан с ЭП.
    }  
}
