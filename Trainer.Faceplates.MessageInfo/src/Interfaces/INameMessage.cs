namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates объекta получить данные для формирования
/// информационных сообщения: название, описание объекта.
/// </summary>
public interface INameMessage
{
  /// <summary>
  /// Название объекта.
  /// </summary>
  string Name { get; }

  /// <summary>
  /// Описание объекта.
  /// </summary>
  string Description { get; }
}
