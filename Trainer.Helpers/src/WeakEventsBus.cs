/*
 * Central bus of navigation, alarm and faceplate events shared by components that hold the same
 * instance. A component raises an event by calling the matching On method, and every subscriber to
 * that event receives the given sender and arguments unchanged. Raising an event with no
 * subscribers does nothing, because of the null-conditional invoke. These are ordinary events, so
 * the bus keeps each subscriber referenced until it unsubscribes.
 */
using System;
using Trainer.CustomEventArgs;

namespace Trainer.Helpers
{
    public sealed class WeakEventsBus
    {
        /// <summary>
        /// Events typed with plain EventArgs carry no payload; the three events with custom
        /// argument types carry their data in those types.
        /// </summary>
        public event EventHandler<EventArgs> FormCloseTabEvent;
        public event EventHandler<EventArgs> OpenTabFormEvent;
        public event EventHandler<TransitionToFormEventArgs> TransitionToFormEvent;
        public event EventHandler<TransitionToItemEventArgs> TransitionToItemEvent;
        public event EventHandler<EventArgs> BackwardToFormEvent;
        public event EventHandler<EventArgs> ForwardToFormEvent;
        public event EventHandler<EventArgs> PreviousToFormEvent;
        public event EventHandler<EventArgs> NextToFormEvent;
        public event EventHandler<EventArgs> AcknowledgeAllEvent;
        public event EventHandler<EventArgs> ToAssociatedFormEvent;
        public event EventHandler<TransitionToAlarmsEventArgs> TransitionToAlarmsEvent;
        public event EventHandler<EventArgs> FaceplateVariantChangedEvent;

        /// <summary>
        /// Handlers run synchronously on the caller's thread in subscription order; a handler that
        /// throws stops the remaining ones, and the exception reaches the caller.
        /// </summary>
        public void OnFormCloseTabEvent(object sender, EventArgs args) => FormCloseTabEvent?.Invoke(sender, args);
        public void OnOpenTabFormEvent(object sender, EventArgs args) => OpenTabFormEvent?.Invoke(sender, args);
        public void OnTransitionToFormEvent(object sender, TransitionToFormEventArgs args) => TransitionToFormEvent?.Invoke(sender, args);
        public void OnTransitionToItemEvent(object sender, TransitionToItemEventArgs args) => TransitionToItemEvent?.Invoke(sender, args);
        public void OnBackwardToFormEvent(object sender, EventArgs args) => BackwardToFormEvent?.Invoke(sender, args);
        public void OnForwardToFormEvent(object sender, EventArgs args) => ForwardToFormEvent?.Invoke(sender, args);
        public void OnPreviousToFormEvent(object sender, EventArgs args) => PreviousToFormEvent?.Invoke(sender, args);
        public void OnNextToFormEvent(object sender, EventArgs args) => NextToFormEvent?.Invoke(sender, args);
        public void OnAcknowledgeAllEvent(object sender, EventArgs args) => AcknowledgeAllEvent?.Invoke(sender, args);
        public void OnToAssociatedFormEvent(object sender, EventArgs args) => ToAssociatedFormEvent?.Invoke(sender, args);
        public void OnTransitionToAlarmsEvent(object sender, TransitionToAlarmsEventArgs args) => TransitionToAlarmsEvent?.Invoke(sender, args);
        public void OnFaceplateVariantChangedEvent(object sender, EventArgs args) => FaceplateVariantChangedEvent?.Invoke(sender, args);
    }
}
