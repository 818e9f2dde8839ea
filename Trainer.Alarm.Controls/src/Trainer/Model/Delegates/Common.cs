/*
 * Declares a callback type that receives TransitionToItemEventArgs.
 */
using Trainer.CustomEventArgs;

namespace Trainer.Model.Delegates;

public delegate void TransitionToItemHandlerDelegate(TransitionToItemEventArgs args);
