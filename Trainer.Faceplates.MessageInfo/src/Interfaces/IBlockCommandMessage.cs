namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates задвижки получить данные для формирования
/// информационных сообщения.
/// Предоставляет определение команды блокировки программами системы.
/// </summary>
public interface IBlockCommandMessage : INameMessage
{
  /// <summary>
  /// Флаг, определяющий команду блокировки программами системы.
  /// </summary>
  bool HasBlockCommand { get; }
}
