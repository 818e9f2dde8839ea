using Trainer.Model;

namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates переключателя получить данные для формирования
/// информационных сообщений команд.
/// </summary>
public interface ISwitchCommandMessage : INameMessage
{

  /// <summary>
  /// Команда переключателя.
  /// </summary>
  SwitchCommand CurrentSwitchCommand { get; }
}
