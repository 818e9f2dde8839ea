/*
 * Models one client connection file: the connection details plus a root item group, written and
 * read as JSON. Only the members marked JsonProperty, Connection and Group, are stored. A static
 * constructor fills one known-types binder that MainViewModel passes when loading, and each
 * instance exposes that same binder through KnownTypes.
 */
using ZENBERA.Shared.KnownTypesBinder;
using ZENBERA.Shared.OPC;
using ZENBERA.Shared.Structure;
using Newtonsoft.Json;
using Trainer.MQ.Connection;
using ZENBERA.Shared.Data;

namespace ZENBERA.Agents.App.Models;

/// <summary>
/// Клиентское подключение.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public sealed class ConnectionClient : IDaSerializationBinder
{
    /// <summary>
    /// Соединение.
    /// </summary>
    [JsonProperty]
    public ConnectionDetails Connection { get; set; }
    /// <summary>
    /// Корневая группа.
    /// </summary>
    [JsonProperty]
    public DAAgentGroup Group { get; set; }

    /// <summary>
    /// One binder shared by all instances; it is filled once by the static constructor before the
    /// type is first used.
    /// </summary>
    public static JsonKnownTypesBinder SharedKnownTypes { get; }

    public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;

    static ConnectionClient()
    {
        SharedKnownTypes = new JsonKnownTypesBinder();
        SharedKnownTypes.AddType(typeof(ConnectionClient));
        SharedKnownTypes.AddType(typeof(ConnectionDetails));
        SharedKnownTypes.AddType(typeof(OpcBinding));
        SharedKnownTypes.SettingKnownTypes(typeof(DABaseItem), "DaStructure");
        SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");
    }

    /// <summary>
    /// Создает экземпляр с заданными соединением и корневой группой.
    /// </summary>
    /// <param name="connection">Соединение.</param>
    /// <param name="group">Корневая группа.</param>
    public ConnectionClient(ConnectionDetails connection, DAAgentGroup group)
    {
        Connection = connection;
        Group = group;
    }

    /// <summary>
    /// Создает экземпляр с заданными параметрами. Присваивает имя корневой группе по умолчанию.
    /// </summary>
    /// <param name="connection">Соединение.</param>
    public ConnectionClient(ConnectionDetails connection)
    {
        Connection = connection;
        Group = new DAAgentGroup { Name = "Структура" };
    }

    /// <summary>
    /// Создает экземпляр с соединением по умолчанию.
    /// </summary>
    public ConnectionClient()
    {
        // Newtonsoft.Json uses this public parameterless constructor when loading, then overwrites
        // Connection and Group with the stored values, so these defaults remain only where the
        // file lacks them.
        Connection = new ConnectionDetails(Protocols.WebSocket, "localhost", 17772);
        Group = new DAAgentGroup { Name = "Структура" };
    }
}
