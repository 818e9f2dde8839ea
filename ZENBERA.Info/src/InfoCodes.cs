/*
 * Lists the info codes DaInfo carries; each member's LocalizableDescription key repeats its own
 * name, and DaInfo reads it by reflection.
 */
using ZENBERA.Localization.Info;

namespace ZENBERA.Info
{
    /// <summary>
    /// Members are implicitly numbered 0 through 8.
    /// </summary>
    public enum InfoCodes
    {
        [LocalizableDescription("DAI0001")]
        DAI0001,
        [LocalizableDescription("DAI0002")]
        DAI0002,
        [LocalizableDescription("DAI0003")]
        DAI0003,
        [LocalizableDescription("DAI0004")]
        DAI0004,
        [LocalizableDescription("DAI0005")]
        DAI0005,
        [LocalizableDescription("DAI0006")]
        DAI0006,
        [LocalizableDescription("DAI0007")]
        DAI0007,
        [LocalizableDescription("DAI0008")]
        DAI0008,
        [LocalizableDescription("DAI0009")]
        DAI0009
    }
}
