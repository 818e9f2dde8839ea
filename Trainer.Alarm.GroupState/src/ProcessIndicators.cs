/*
 * Lists the process indicator kinds, which have no explicit values and so run from 0 for A to 8
 * for TL.
 */
using System;

namespace Trainer.Alarm.GroupState;

[Flags]
public enum ProcessIndicators
{
        A, AH, AL, W, WH, WL, T, TH, TL
}
