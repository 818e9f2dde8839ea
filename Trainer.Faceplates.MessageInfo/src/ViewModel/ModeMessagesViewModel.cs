using System;

using Shared.MvvmHelpers;
using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI сообщений режимов управления.
/// Основан на реализации <see cref="ModeMessages"/> информации по сообщениям режимов управления.
/// </summary>
public sealed class ModeMessagesViewModel : ViewModelBase
{
  private readonly ModeMessages _model;

  /// <summary>
  /// Сообщение для режима Ручной.
  /// </summary>
  public MessageViewInfoViewModel ManMessage { get; }

  /// <summary>
  /// Сообщение для режима Авто.
  /// </summary>
  public MessageViewInfoViewModel AutoMessage { get; }

  /// <summary>
  /// Сообщение для режима Кас.
  /// </summary>
  public MessageViewInfoViewModel CasMessage { get; }

  /// <summary>
  /// Сообщение для режима Дистанционный.
  /// </summary>
  public MessageViewInfoViewModel RemoteMessage { get; }

  /// <summary>
  /// Сообщение для режима Местный.
  /// </summary>
  public MessageViewInfoViewModel LocalMessage { get; }

  /// <summary>
  /// Сообщение для режима Отключить.
  /// </summary>
  public MessageViewInfoViewModel DetachMessage { get; }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса ModeMessagesViewModel.
  /// </summary>
  /// <param name="model">
  /// Реализация информации по сообщениям режимов управления.
  /// <see cref="ModeMessages"/>
  /// </param>
  public ModeMessagesViewModel(ModeMessages model)
  {
    _model = model ?? throw new ArgumentNullException(
      "ModeMessagesViewModel argument model is null.");

    ManMessage = new MessageViewInfoViewModel("Режим РУЧНОЙ", _model.ManMessage);
    AutoMessage = new MessageViewInfoViewModel("Режим АВТО", _model.AutoMessage);
    CasMessage = new MessageViewInfoViewModel("Режим КАС.", _model.CasMessage);
    RemoteMessage = new MessageViewInfoViewModel("Режим ДИСТ.", _model.RemoteMessage);
    LocalMessage = new MessageViewInfoViewModel("Режим МЕСТНЫЙ", _model.LocalMessage);
    DetachMessage = new MessageViewInfoViewModel("ОТКЛЮЧИТЬ", _model.DetachMessage);
  }

  /// <summary>
  /// Настроить информационное сообщение об отключении в соответствии с режимом.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="modeState">Интерфейс для получения данных класса <see cref="DiscreteControlDO"/>.</param>
  public void MessageConfigure(AlarmItem message, IModeStateMessage modeState)
  {
    if (modeState.IsManModeSelected)
    {
      MessageConfigure(message, modeState, ManMessage);
      return;
    }

    if (modeState.IsAutoModeSelected)
    {
      MessageConfigure(message, modeState, AutoMessage);
      return;
    }

    if (modeState.IsCasModeSelected)
    {
      MessageConfigure(message, modeState, CasMessage);
      return;
    }

    if (modeState.IsRemoteModeSelected)
    {
      MessageConfigure(message, modeState, RemoteMessage);
      return;
    }

    if (modeState.IsLocalModeSelected)
    {
      MessageConfigure(message, modeState, LocalMessage);
      return;
    }

    if (modeState.IsDetachModeSelected)
    {
      MessageConfigure(message, modeState, DetachMessage);
    }
  }

  private void MessageConfigure(AlarmItem message, IModeStateMessage modeState, MessageViewInfoViewModel messageInfo)
  {
    message.Message = modeState.Description + ". " + messageInfo.Message;
    message.EventInfo = messageInfo.Message;
    message.BackgroundColor = messageInfo.BackgroundColor;
    message.ForegroundColor = messageInfo.ForegroundColor;
  }
}
