using Trainer.Model;

namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates задвижки получить данные для формирования
/// информационных сообщений состояний.
/// </summary>
public interface ISwitchStateMessage : INameMessage
{
  /// <summary>
  /// Состояние переключателя.
  /// </summary>
  SwitchState CurrentSwitchState { get; }
}
