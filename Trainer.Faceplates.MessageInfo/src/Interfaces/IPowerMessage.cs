namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates задвижки получить данные для формирования
/// информационных сообщения.
/// Предоставляет определение об отсутствии/наличии питания на регуляторе.
/// </summary>
public interface IPowerMessage : INameMessage
{
  /// <summary>
  /// Флаг, определяющий состояния питания регулятора.
  /// </summary>
  bool HasPower { get; }
}
