using System.Windows.Media;
using Trainer.Alarm.Storage;

namespace Trainer.Faceplates.MessageInfo.ViewModel.Design;

/// <summary>
/// Класс для представления в GUI информационного сообщения.
/// Содержит заранее назначенные данные для картинки информационного сообщения и
/// показа в режиме редактирования внешнего вида экрана.
/// </summary>
public sealed class MessageViewInfoViewModelDesign
{
  /// <summary>
  /// Название информационного сообщения.
  /// Используется в списке информационных сообщений для пользовательского сообщения.
  /// </summary>
  public string MessageName { get; }

  /// <summary>
  /// Информационное сообщение.
  /// </summary>
  public string Message { get; set; }

  /// <summary>
  /// Цвет фона, в котором будет показано информационное сообщение.
  /// </summary>
  public string BackgroundColor { get; set; }

  /// <summary>
  /// Цвет текста, в котором будет показано информационное сообщение.
  /// </summary>
  public string ForegroundColor { get; set; }

  /// <summary>
  /// Конструктор для инициализации класса MessageViewInfoViewModelDesign.
  /// </summary>
  public MessageViewInfoViewModelDesign()
  {
    MessageName = "Включение";
    Message = "СРАБАТЫВАНИЕ";
    BackgroundColor = Colors.Red.ToString();
    ForegroundColor = Colors.White.ToString();
  }

  /// <summary>
  /// Конструктор для инициализации класса MessageViewInfoViewModelDesign.
  /// </summary>
  /// <param name="messageName">Название информационного сообщения.</param>
  /// <param name="message">Информационное сообщение.</param>
  public MessageViewInfoViewModelDesign(string messageName, string message)
    : this(messageName, message, Colors.Teal.ToString(), Colors.White.ToString())
  {
  }

  /// <summary>
  /// Конструктор для инициализации класса MessageViewInfoViewModelDesign.
  /// </summary>
  /// <param name="messageName">Название информационного сообщения.</param>
  /// <param name="message">Информационное сообщение.</param>
  /// <param name="backgroundColor">Цвет фона информационного сообщения.</param>
  /// <param name="foregroundColor">Цвет текста информационного сообщения.</param>
  public MessageViewInfoViewModelDesign(string messageName, string message, string backgroundColor, string foregroundColor)
  {
    MessageName = messageName;
    Message = message;
    BackgroundColor = backgroundColor;
    ForegroundColor = foregroundColor;
  }

  /// <summary>
  /// Конструктор для инициализации класса MessageViewInfoViewModelDesign.
  /// </summary>
  /// <param name="message">Информационное сообщение.</param>
  /// <param name="backgroundColor">Цвет фона информационного сообщения.</param>
  /// <param name="foregroundColor">Цвет текста информационного сообщения.</param>
  public MessageViewInfoViewModelDesign(string message, string backgroundColor, string foregroundColor)
  {
    MessageName = message;
    Message = message;
    BackgroundColor = backgroundColor;
    ForegroundColor = foregroundColor;
  }
}
