namespace ZENBERA.Agents.App.Models;

/// <summary>
/// Состояние подключения.
/// </summary>
public enum ConnectionState
{
    /// <summary>
    /// Подключен.
    /// </summary>
    Connected,
    /// <summary>
    /// Отключен.
    /// </summary>
    Disconnected,
    /// <summary>
    /// Сервер не найден.
    /// </summary>
    ServerNotFound
}
