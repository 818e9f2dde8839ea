/*
 * Enumerates three data access engine kinds: OPC, message queue and OPC UA.
 */
namespace Trainer.Model.Project
{
    public enum DataAccessEngineType
    {
        OPC,
        MessageQueue,
        OPCUA
    }
}
