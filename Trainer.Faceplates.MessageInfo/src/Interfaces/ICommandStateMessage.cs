using Trainer.Model.Valves;

namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates задвижки получить данные для формирования
/// информационных сообщений команд.
/// </summary>
public interface ICommandStateMessage : INameMessage
{
  /// <summary>
  /// Текущая команда задвижки.
  /// </summary>
  ValveCommands CurrentCommand { get; }
}
