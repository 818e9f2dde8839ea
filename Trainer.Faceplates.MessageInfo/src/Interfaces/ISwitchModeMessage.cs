using Trainer.Model;

namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates переключателя получить данные для формирования
/// информационных сообщений режим переключателя.
/// </summary>
public interface ISwitchModeMessage : INameMessage
{
  /// <summary>
  /// Режим переключателя.
  /// </summary>
  SwitchMode CurrentSwitchMode { get; }
}
