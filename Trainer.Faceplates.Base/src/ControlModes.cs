namespace Trainer.Faceplates.Base
{
    /// <summary>
    /// Тип блока арматуры с электроприводом (имя идёт в заголовок фейсплейта).
    /// </summary>
    public enum VlvPType
    {
        VlvMotL
    }

    /// <summary>
    /// Коды режимов MAN/AUTO (совпадают с кодами BaseControlProcess.MANMode/AUTOMode).
    /// </summary>
    public enum EditorModes
    {
        Manual = 1,
        Auto = 2
    }

    /// <summary>
    /// Коды режимов MAN/AUTO регулирующей арматуры.
    /// </summary>
    public enum ManualAutomaticRemoteMode
    {
        Manual = 1,
        Automatic = 2
    }
}
