/*
 * Wraps an acknowledgement model in a view model chosen by its flags: deblock or turn-off,
 * otherwise the base view model, which the template selectors later match by type.
 */
using Trainer.Acks.Base;
using Trainer.Acks.Base.ViewModels;
using Trainer.Acks.Deblock;
using Trainer.Acks.Deblock.ViewModels;
using Trainer.Acks.TurnOff;
using Trainer.Acks.TurnOff.ViewModels;
using Trainer.Helpers;

namespace Trainer.Acks.Integrate;

public static class AcksViewModelManager
{
    public static AckBaseViewModel GetViewModel(AckBase ackModel, WeakEventsBus eventsBus)
    {
        // Deblock is checked first, so it wins if both flags are set.
        if (ackModel.IsDeblockAck)
        {
            return new DeblockAckViewModel(ackModel as DeblockAck, eventsBus);
        }

        if (ackModel.IsTurnOffAck)
        {
            return new TurnOffAckViewModel(ackModel as TurnOffAck, eventsBus);
        }

        return new AckBaseViewModel(ackModel, eventsBus);
    }
}
