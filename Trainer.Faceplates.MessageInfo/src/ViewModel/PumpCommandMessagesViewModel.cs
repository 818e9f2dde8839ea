using System;

using Shared.MvvmHelpers;

using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Model.Valves;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI сообщений команд насоса.
/// Основан на реализации <see cref="PumpCommandMessages"/> информации по сообщениям команд насоса.
/// </summary>
public sealed class PumpCommandMessagesViewModel : ViewModelBase
{
  private readonly PumpCommandMessages _model;

  /// <summary>
  /// Сообщение для команды Пуск.
  /// </summary>
  public MessageViewInfoViewModel CmdRunMessage { get; }

  /// <summary>
  /// Сообщение для отсутствующей команды.
  /// </summary>
  public MessageViewInfoViewModel NoCmdMessage { get; }

  /// <summary>
  /// Сообщение для команды Стоп.
  /// </summary>
  public MessageViewInfoViewModel CmdStopMessage { get; }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса PumpCommandMessagesViewModel.
  /// </summary>
  /// <param name="model">
  /// Реализация информации по сообщениям команд насоса.
  /// <see cref="PumpCommandMessages"/>
  /// </param>
  public PumpCommandMessagesViewModel(PumpCommandMessages model)
  {
    _model = model ?? throw new ArgumentNullException(
      "PumpCommandMessagesViewModel argument model is null.");

    CmdRunMessage = new MessageViewInfoViewModel("Пуск", _model.CmdRunMessage);
    NoCmdMessage = new MessageViewInfoViewModel("Нет команды", _model.NoCmdMessage);
    CmdStopMessage = new MessageViewInfoViewModel("Стоп", _model.CmdStopMessage);
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с командой насоса.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="commandState">
  /// Интерфейс для получения данных класса <see cref="PumpCommandMessages"/>.
  /// </param>
  public void MessageConfigure(AlarmItem message, ICommandStateMessage commandState)
  {
    switch (commandState.CurrentCommand)
    {
      case ValveCommands.Run:
        MessageConfigure(message, commandState, CmdRunMessage);
        break;

      case ValveCommands.NoCommand:
        MessageConfigure(message, commandState, NoCmdMessage);
        break;

      case ValveCommands.Stop:
        MessageConfigure(message, commandState, CmdStopMessage);
        break;
    }
  }

  /// <summary>
  /// Настроить информационное сообщение.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="commandState">Интерфейс для получения данных класса PumpCommandMessages.</param>
  /// <param name="messageInfo">Информационное сообщение состояния насоса</param>
  public void MessageConfigure(AlarmItem message, ICommandStateMessage commandState, MessageViewInfoViewModel messageInfo)
  {
    message.Message = commandState.Description + ". " + messageInfo.Message;
    message.EventInfo = messageInfo.Message;
    message.BackgroundColor = messageInfo.BackgroundColor;
    message.ForegroundColor = messageInfo.ForegroundColor;
  }
}
