namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из различных Faceplates получить данные для формирования
/// информационных сообщения.
/// Предоставляет состояния выбранного режима задвижек.
/// </summary>
public interface IModeStateMessage : INameMessage
{
  /// <summary>
  /// Флаг, определяющий выбор режима.
  /// </summary>
  bool IsManModeSelected { get; }

  /// <summary>
  /// Флаг, определяющий выбор режима.
  /// </summary>
  bool IsAutoModeSelected { get; }

  /// <summary>
  /// Флаг, определяющий выбор режима.
  /// </summary>
  bool IsCasModeSelected { get; }

  /// <summary>
  /// Флаг, определяющий выбор режима.
  /// </summary>
  bool IsRemoteModeSelected { get; }

  /// <summary>
  /// Флаг, определяющий выбор режима.
  /// </summary>
  bool IsLocalModeSelected { get; }

  /// <summary>
  /// Флаг, определяющий выбор режима.
  /// </summary>
  bool IsDetachModeSelected { get; }
}
