using System;

using Shared.MvvmHelpers;

using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;
using Trainer.Model;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI сообщений срабатывания дискретного переключателя.
/// Основан на реализации <see cref="SwitchMessages"/> информации по сообщениям для срабатывания дискретного переключателя.
/// </summary>
public sealed class SwitchMessagesViewModel : ViewModelBase
{
  private readonly SwitchMessages _model;

  /// <summary>
  /// Заголовок для информации по дискретному переключателю
  /// </summary>
  public string HeaderName { get; init; }

  /// <summary>
  /// Сообщение для включения.
  /// </summary>
  public MessageViewInfoViewModel OnMessage { get; init; }

  /// <summary>
  /// Сообщение для выключения.
  /// </summary>
  public MessageViewInfoViewModel OffMessage { get; init; }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса SwitchMessagesViewModel с заголовком информации.
  /// </summary>
  /// <param name="headerName">Заголовок информации дискретного переключателя.</param>
  /// <param name="model">
  /// Реализация информации по сообщениям для срабатывания дискретного переключателя.
  /// <see cref="SwitchMessages"/>
  /// </param>
  public SwitchMessagesViewModel(string headerName, SwitchMessages model) : this(model)
  {
    HeaderName = headerName;
  }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса SwitchMessagesViewModel.
  /// </summary>
  /// <param name="model">
  /// Реализация информации по сообщениям для срабатывания дискретного переключателя.
  /// <see cref="SwitchMessages"/>
  /// </param>
  public SwitchMessagesViewModel(SwitchMessages model)
  {
    _model = model ?? throw new ArgumentNullException(
      "SwitchMessagesViewModel argument model is null.");

    HeaderName = "Срабатывание дискретного переключателя";
    OnMessage = new MessageViewInfoViewModel("ON", _model.OnMessage);
    OffMessage = new MessageViewInfoViewModel("OFF", _model.OffMessage);
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с состояния переключателя.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="switchState">Интерфейс для получения данных класса SwitchMessages.</param>
  public void MessageConfigure(AlarmItem message, ISwitchStateMessage switchState)
  {
    switch(switchState.CurrentSwitchState)
    {
      case SwitchState.Off:
        MessageConfigure(message, switchState, OffMessage);
        break;

      case SwitchState.On:
        MessageConfigure(message, switchState, OnMessage);
        break;
    }
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с требуемой командой переключателя.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="switchCommand">Интерфейс для получения данных класса SwitchMessages.</param>
  public void MessageConfigure(AlarmItem message, ISwitchCommandMessage switchCommand)
  {
    switch (switchCommand.CurrentSwitchCommand)
    {
      case SwitchCommand.Off:
        MessageConfigure(message, switchCommand, OffMessage);
        break;

      case SwitchCommand.On:
        MessageConfigure(message, switchCommand, OnMessage);
        break;
    }
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с режимом переключателя.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="mode">Интерфейс для получения данных класса SwitchMessages.</param>
  public void MessageConfigure(AlarmItem message, ISwitchModeMessage mode)
  {
    switch (mode.CurrentSwitchMode)
    {
      case SwitchMode.Normal:
        MessageConfigure(message, mode, OffMessage);
        break;

      case SwitchMode.ForceOn:
        MessageConfigure(message, mode, OnMessage);
        break;
    }
  }

  /// <summary>
  /// Настроить информационное сообщение имитации.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="imitation">Интерфейс для получения данных класса <see cref="ValveControlDO"/>.</param>
  public void MessageConfigure(AlarmItem message, IImitationMessage imitation)
  {
    if (imitation.IsImitationMode)
    {
      MessageConfigure(message, imitation, OnMessage);
    }
    else
    {
      MessageConfigure(message, imitation, OffMessage);
    }
  }

  /// <summary>
  /// Настроить информационное сообщение команды блокировки программами системы.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="blockCommand">Интерфейс для получения данных класса DiscreteControlDO.</param>
  public void MessageConfigure(AlarmItem message, IBlockCommandMessage blockCommand)
  {
    if (blockCommand.HasBlockCommand)
    {
      MessageConfigure(message, blockCommand, OnMessage);
    }
    else
    {
      MessageConfigure(message, blockCommand, OffMessage);
    }
  }

  /// <summary>
  /// Настроить информационное сообщение о наличии питания на регуляторе.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="power">Интерфейс для получения данных класса ValveControlDO или DiscreteControlDO.</param>
  public void MessageConfigure(AlarmItem message, IPowerMessage power)
  {
    if (power.HasPower)
    {
      MessageConfigure(message, power, OnMessage);
    }
    else
    {
      MessageConfigure(message, power, OffMessage);
    }
  }

  private void MessageConfigure(AlarmItem message, INameMessage switchState, MessageViewInfoViewModel messageInfo)
  {
    message.Message = switchState.Description + ". " + messageInfo.Message;
    message.EventInfo = messageInfo.Message;
    message.BackgroundColor = messageInfo.BackgroundColor;
    message.ForegroundColor = messageInfo.ForegroundColor;
  }
}
