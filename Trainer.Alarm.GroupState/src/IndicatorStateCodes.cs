/*
 * Holds numeric codes for an alarm group: fixed fail and acknowledgement constants, a settable
 * level and enable switch for each limit, and two codes derived from the limit pairs.
 */
namespace Trainer.Alarm.GroupState;

public sealed record IndicatorStateCodes
{
    public const int FAIL_CODE        = -1;
    public const int UNACKNOWLEDGED_CODE = 0;
    public const int ACKNOWLEDGED_CODE   = 1;

    public int NROuter { get; set; }            = 0;

    public int HiHiOuter { get; set; }          = 4;
    public int HiOuter   { get; set; }          = 3;
    public int LoOuter   { get; set; }          = 2;
    public int LoLoOuter { get; set; }          = 1;

    public bool HiHiOuterEnabled { get; set; }  = true;
    public bool HiOuterEnabled   { get; set; }  = true;
    public bool LoOuterEnabled   { get; set; }  = true;
    public bool LoLoOuterEnabled { get; set; }  = true;
    
    /// <summary>
    /// Joins both levels as decimal text, so the defaults 4 and 3 give 43, and LowOuter gives 12 in
    /// the same way.
    /// </summary>
    public int UpOuter  => int.Parse(HiHiOuter.ToString() + HiOuter.ToString());
    public int LowOuter => int.Parse(LoLoOuter.ToString() + LoOuter.ToString());
}
