namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates задвижки получить данные для формирования
/// информационных сообщения.
/// Предоставляет определение обнаружения состояния Имитации.
/// </summary>
public interface IImitationMessage : INameMessage
{
  /// <summary>
  /// Флаг, определяющий состояния задвижки имитации.
  /// </summary>
  bool IsImitationMode { get; }
}
