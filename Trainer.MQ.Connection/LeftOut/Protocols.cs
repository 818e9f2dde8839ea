namespace Trainer.MQ.Connection
{
    /// <summary>
    /// Defines protocols for MQ communication channel
    /// </summary>
    public enum Protocols
    {
        TCP
    }
}
