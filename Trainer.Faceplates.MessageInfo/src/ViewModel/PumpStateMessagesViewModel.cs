using System;

using Shared.MvvmHelpers;

using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Model.Pumps;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI сообщений состояний насоса.
/// Основан на реализации <see cref="PumpStateMessages"/> информации по сообщениям состояний насоса.
/// </summary>
public sealed class PumpStateMessagesViewModel : ViewModelBase
{
  private readonly PumpStateMessages _model;

  /// <summary>
  /// Сообщение для состояния Запущен.
  /// </summary>
  public MessageViewInfoViewModel WorkingMessage { get; }

  /// <summary>
  /// Сообщение для состояния Остановлен.
  /// </summary>
  public MessageViewInfoViewModel StoppedMessage { get; }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса PumpStateMessagesViewModel.
  /// </summary>
  /// <param name="model">
  /// Реализация информации по сообщениям состояний насоса.
  /// <see cref="PumpStateMessages"/>
  /// </param>
  public PumpStateMessagesViewModel(PumpStateMessages model)
  {
    _model = model ?? throw new ArgumentNullException(
      "PumpStateMessagesViewModel argument model is null.");

    WorkingMessage = new MessageViewInfoViewModel("Состояние Запущен", _model.WorkingMessage);
    StoppedMessage = new MessageViewInfoViewModel("Состояние Остановлен", _model.StoppedMessage);
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с состояния насоса.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="pumpState">Интерфейс для получения данных класса PumpStateMessages.</param>
  public void MessageConfigure(AlarmItem message, IPumpStateMessage pumpState)
  {
    switch(pumpState.CurrentState)
    {
      case PumpStates.Stopped:
        MessageConfigure(message, pumpState, StoppedMessage);
        break;

      case PumpStates.Working:
        MessageConfigure(message, pumpState, WorkingMessage);
        break;
    }
  }

  /// <summary>
  /// Настроить информационное сообщение.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="pumpState">Интерфейс для получения данных класса PumpStateMessages.</param>
  /// <param name="messageInfo">Информационное сообщение состояния насоса.</param>
  public void MessageConfigure(AlarmItem message, IPumpStateMessage pumpState, MessageViewInfoViewModel messageInfo)
  {
    message.Message = pumpState.Description + ". " + messageInfo.Message;
    message.EventInfo = messageInfo.Message;
    message.BackgroundColor = messageInfo.BackgroundColor;
    message.ForegroundColor = messageInfo.ForegroundColor;
  }
}
