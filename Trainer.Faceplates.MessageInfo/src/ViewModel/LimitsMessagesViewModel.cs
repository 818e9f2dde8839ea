using System;
using System.Globalization;

using Shared.MvvmHelpers;

using Trainer.Alarm.Storage;
using Trainer.Alarm.Storage.Interfaces;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI сообщений о достижении уставок по входному сигналу.
/// Основан на реализации <see cref="LimitsMessages"/> достигнутой уставки.
/// </summary>
public sealed class LimitsMessagesViewModel : ViewModelBase
{
  private readonly LimitsMessages _model;

  /// <summary>
  /// Сообщение для достижения уставки HiHi.
  /// </summary>
  public MessageViewInfoViewModel HiHiMessage { get; init; }

  /// <summary>
  /// Сообщение для достижения уставки Hi.
  /// </summary>
  public MessageViewInfoViewModel HiMessage { get; init; }

  /// <summary>
  /// Сообщение для достижения уставки Lo.
  /// </summary>
  public MessageViewInfoViewModel LoMessage { get; init; }

  /// <summary>
  /// Сообщение для достижения уставки LoLo.
  /// </summary>
  public MessageViewInfoViewModel LoLoMessage { get; init; }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса LimitsMessagesViewModel.
  /// </summary>
  /// <param name="model">
  /// Реализация информации по достижениям уставок.
  /// <see cref="LimitsMessages"/>
  /// </param>
  public LimitsMessagesViewModel(LimitsMessages model)
  {
    _model = model ?? throw new ArgumentNullException(
      "LimitsMessagesViewModel argument model is null.");

    HiHiMessage = new MessageViewInfoViewModel("HiHi", _model.HiHiMessage);
    HiMessage = new MessageViewInfoViewModel("Hi", _model.HiMessage);
    LoMessage = new MessageViewInfoViewModel("Lo", _model.LoMessage);
    LoLoMessage = new MessageViewInfoViewModel("LoLo", _model.LoLoMessage);
  }

  /// <summary>
  /// Настроить информационное сообщение в соответствии с режимом достигнутой уставки.
  /// </summary>
  /// <param name="message">Сообщение типа AlarmItem для сохранения в базе.</param>
  /// <param name="fields">Интерфейс для получения данных класса ValveControlDO.</param>
  public void MessageConfigure(AlarmItem message, ILimitFieldsMessage fields)
  {
    switch (message.Condition)
    {
      case AlarmCondition.HiHi:
        MessageConfigure(message, fields, HiHiMessage);
        break;
      case AlarmCondition.Hi:
        MessageConfigure(message, fields, HiMessage);
        break;
      case AlarmCondition.Lo:
        MessageConfigure(message, fields, LoMessage);
        break;
      case AlarmCondition.LoLo:
        MessageConfigure(message, fields, LoLoMessage);
        break;
    }
  }

  private void MessageConfigure(AlarmItem message, ILimitFieldsMessage fields, MessageViewInfoViewModel messageInfo)
  {
    var eventInfo = messageInfo.Message;

    if (fields.TripValue is not null)
    {
      var tripValue = Format(fields.TripValue, fields.Binding.Scale?.Format) + " " + fields.Binding.Scale?.MeasureUnit;

      eventInfo = eventInfo + " (" + tripValue + ")";
      message.ActionValue = tripValue;
    }

    message.Message = $"{fields.Name} {fields.Description}. {eventInfo}";
    message.EventInfo = eventInfo;
    message.BackgroundColor = messageInfo.BackgroundColor;
    message.ForegroundColor = messageInfo.ForegroundColor;
  }

  private string Format(object value, string format)
  {
    // formatting double/object to specified format
    if (!string.IsNullOrEmpty(format))
    {
      if (value is double valueDouble)
      {
        return valueDouble.ToString(format, CultureInfo.InvariantCulture);
      }
      else if (value is float valueFloat)
      {
        return valueFloat.ToString(format, CultureInfo.InvariantCulture);
      }
    }

    return value.ToString();
  }
}
