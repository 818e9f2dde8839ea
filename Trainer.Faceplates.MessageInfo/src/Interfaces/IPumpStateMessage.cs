using Trainer.Model.Pumps;

namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates насоса получить данные для формирования
/// информационных сообщений состояний.
/// </summary>
public interface IPumpStateMessage: INameMessage
{
  /// <summary>
  /// Текущее состояние насоса.
  /// </summary>
  PumpStates CurrentState { set; get; }
}
