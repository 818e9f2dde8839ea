using System;
using System.Text.RegularExpressions;

using DataAccess.CommonBinding.ViewModel;

using Shared.MvvmHelpers;

using Trainer.Alarm.Storage;
using Trainer.Faceplates.MessageInfo.Interfaces;

namespace Trainer.Faceplates.MessageInfo.ViewModel;

/// <summary>
/// Класс для представления в GUI информационного сообщения.
/// Основан на реализации <see cref="MessageViewInfo"/> информационного сообщения.
/// </summary>
public sealed class MessageViewInfoViewModel : ViewModelBase
{
  private readonly MessageViewInfo _model;

  /// <summary>
  /// Название информационного сообщения.
  /// Используется в списке информационных сообщений для пользовательского сообщения.
  /// </summary>
  public string MessageName { get; }

  /// <summary>
  /// Информационное сообщение.
  /// </summary>
  public string Message
  {
    get
      => _model.Message;
    set
    {
      _model.Message = value;

      OnPropertyChanged(nameof(Message));
    }
  }

  /// <summary>
  /// Цвет фона, в котором будет показано информационное сообщение.
  /// </summary>
  public string BackgroundColor
  {
    get
      => _model.BackgroundColor;
    set
    {
      _model.BackgroundColor = value;

      OnPropertyChanged(nameof(BackgroundColor));
    }
  }

  /// <summary>
  /// Цвет текста, в котором будет показано информационное сообщение.
  /// </summary>
  public string ForegroundColor
  {
    get
      => _model.ForegroundColor;
    set
    {
      _model.ForegroundColor = value;

      OnPropertyChanged(nameof(ForegroundColor));
    }
  }

  /// <summary>
  /// Конструктор по умолчанию для инициализации класса MessageViewInfoViewModel.
  /// </summary>
  /// <param name="messageName">Название информационного сообщения.</param>
  /// <param name="model">
  /// Реализация информации по пользовательским сообщениям.
  /// <see cref="MessageViewInfo"/>
  /// </param>
  public MessageViewInfoViewModel(string messageName, MessageViewInfo model)
  {
    _model = model ?? throw new ArgumentNullException(
      "MessageViewInfoViewModel argument model is null.");

    MessageName = messageName;
  }

  /// <summary>
  /// Настроить информационное сообщение.
  /// </summary>
  /// <param name="message">Сообщение типа <see cref="AlarmItem"/> для сохранения в базе.</param>
  /// <param name="faceplate">Интерфейс для получения данных.</param>
  /// <param name="messageBinding">Сигнал для отображения в информационном сообщении.</param>
  public void MessageConfigure(AlarmItem message, ISetValueMessage faceplate, TagBindingViewModel messageBinding)
  {
    var info = GetMessage(message, faceplate, messageBinding);

    message.EventInfo = info;
    message.Message = faceplate.Description + ". " + info;
    message.BackgroundColor = BackgroundColor;
    message.ForegroundColor = ForegroundColor;
  }

  private string GetMessage(AlarmItem message, ISetValueMessage faceplate, TagBindingViewModel messageBinding)
  {
    var info = Message;
    var infoMatches = Regex.Matches(Message, @"{\w+}");

    if (infoMatches.Count > 0)
    {
      foreach (Match match in infoMatches)
      {
        var binding = faceplate.GetBindingByTemplate(match.Value);

        if (binding is not null)
        {
          if (binding == messageBinding)
          {
            // действие оператора форматировано, поэтому его добавляем в как есть
            info = info.Replace(match.Value, message.ActionValue);
          }
          else
          {
            // взять значение сигнала в виде строки с учетом измерительной шкалы
            // и нормализации данных из-за возможного ухода измеренного значения за пределы
            var value = binding.ToEUFormattedString();

            info = info.Replace(match.Value, value);
          }
        }
      }

      return info;
    }
    
    return Message + message.ActionValue;
  }
}
