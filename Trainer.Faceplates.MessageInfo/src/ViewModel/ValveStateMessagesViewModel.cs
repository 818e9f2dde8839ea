using System;

using Shared.MvvmHelpers;

using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Model.Valves;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI сообщений состояний задвижки.
/// Основан на реализации <see cref="ValveStateMessages"/> информации по сообщениям состояний задвижки.
/// </summary>
public sealed class ValveStateMessagesViewModel : ViewModelBase
{
  private readonly ValveStateMessages _model;

  /// <summary>
  /// Сообщение для состояния Открыт.
  /// </summary>
  public MessageViewInfoViewModel OpenedMessage { get; }

  /// <summary>
  /// Сообщение для состояния Промежуточный.
  /// </summary>
  public MessageViewInfoViewModel IntermediateMessage { get; }

  /// <summary>
  /// Сообщение для состояния Закрыт.
  /// </summary>
  public MessageViewInfoViewModel ClosedMessage { get; }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса ValveStateMessagesViewModel.
  /// </summary>
  /// <param name="model">
  /// Реализация информации по сообщениям состояний задвижки.
  /// <see cref="ValveStateMessages"/>
  /// </param>
  public ValveStateMessagesViewModel(ValveStateMessages model)
  {
    _model = model ?? throw new ArgumentNullException(
      "ValveStateMessagesViewModel argument model is null.");

    OpenedMessage = new MessageViewInfoViewModel("Состояние Открыт", _model.OpenedMessage);
    IntermediateMessage = new MessageViewInfoViewModel("Состояние Промежуточное", _model.IntermediateMessage);
    ClosedMessage = new MessageViewInfoViewModel("Состояние Закрыт", _model.ClosedMessage);
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с состояния задвижки.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="valveState">Интерфейс для получения данных класса <see cref="ValveStateMessages"/>.</param>
  public void MessageConfigure(AlarmItem message, IValveStateMessage valveState)
  {
    switch(valveState.CurrentState)
    {
      case ValveStates.Opened:
        MessageConfigure(message, valveState, OpenedMessage);
        break;

      case ValveStates.Intermediate:
        MessageConfigure(message, valveState, IntermediateMessage);
        break;

      case ValveStates.Closed:
        MessageConfigure(message, valveState, ClosedMessage);
        break;
    }
  }

  /// <summary>
  /// Настроить информационное сообщение.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="valveState">Интерфейс для получения данных класса ValveStateMessages.</param>
  /// <param name="messageInfo">Информационное сообщение состояния задвижки.</param>
  public void MessageConfigure(AlarmItem message, IValveStateMessage valveState, MessageViewInfoViewModel messageInfo)
  {
    message.Message = valveState.Description + ". " + messageInfo.Message;
    message.EventInfo = messageInfo.Message;
    message.BackgroundColor = messageInfo.BackgroundColor;
    message.ForegroundColor = messageInfo.ForegroundColor;
  }
}
