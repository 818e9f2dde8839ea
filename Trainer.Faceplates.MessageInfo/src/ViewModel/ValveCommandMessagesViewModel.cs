using System;

using Shared.MvvmHelpers;

using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Model.Valves;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI сообщений команд задвижки.
/// Основан на реализации <see cref="ValveCommandMessages"/> информации по сообщениям команд задвижки.
/// </summary>
public sealed class ValveCommandMessagesViewModel : ViewModelBase
{
  private readonly ValveCommandMessages _model;

  /// <summary>
  /// Сообщение для команды Открыть.
  /// </summary>
  public MessageViewInfoViewModel CmdOpenMessage { get; }

  /// <summary>
  /// Сообщение для команды Закрыть.
  /// </summary>
  public MessageViewInfoViewModel CmdCloseMessage { get; }

  /// <summary>
  /// Сообщение для команды Стоп.
  /// </summary>
  public MessageViewInfoViewModel CmdStopMessage { get; }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса ValveCommandMessagesViewModel.
  /// </summary>
  /// <param name="model">
  /// Реализация информации по сообщениям команд задвижки.
  /// <see cref="ValveCommandMessages"/>
  /// </param>
  public ValveCommandMessagesViewModel(ValveCommandMessages model)
  {
    _model = model ?? throw new ArgumentNullException(
      "ValveCommandMessagesViewModel argument model is null.");

    CmdOpenMessage = new MessageViewInfoViewModel("Открыть", _model.CmdOpenMessage);
    CmdCloseMessage = new MessageViewInfoViewModel("Закрыть", _model.CmdCloseMessage);
    CmdStopMessage = new MessageViewInfoViewModel("Стоп", _model.CmdStopMessage);
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с командой задвижки.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="commandState">
  /// Интерфейс для получения данных класса <see cref="ValveCommandMessages"/>.
  /// </param>
  public void MessageConfigure(AlarmItem message, ICommandStateMessage commandState)
  {
    switch (commandState.CurrentCommand)
    {
      case ValveCommands.Open:
        MessageConfigure(message, commandState, CmdOpenMessage);
        break;

      case ValveCommands.Close:
        MessageConfigure(message, commandState, CmdCloseMessage);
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
  /// <param name="commandState">Интерфейс для получения данных класса ValveCommandMessages.</param>
  /// <param name="messageInfo">Информационное сообщение состояния задвижки</param>
  public void MessageConfigure(AlarmItem message, ICommandStateMessage commandState, MessageViewInfoViewModel messageInfo)
  {
    message.Message = commandState.Description + ". " + messageInfo.Message;
    message.EventInfo = messageInfo.Message;
    message.BackgroundColor = messageInfo.BackgroundColor;
    message.ForegroundColor = messageInfo.ForegroundColor;
  }
}
