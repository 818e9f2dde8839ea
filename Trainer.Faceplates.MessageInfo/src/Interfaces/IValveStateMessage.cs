using Trainer.Model.Valves;

namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates регулятора получить данные для формирования
/// информационных сообщений состояний.
/// </summary>
public interface IValveStateMessage : INameMessage
{
  /// <summary>
  /// Текущее состояние регулятора.
  /// </summary>
  ValveStates CurrentState { set; get; }
}
