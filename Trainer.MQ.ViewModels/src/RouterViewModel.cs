/*
 * Wraps a Router in a view model whose base class, given RouterMessage for both type arguments,
 * supplies the bindable received-notification properties; the constructor hands the router to that
 * base and then keeps its own reference to it.
 */
using System;
using Trainer.MQ.Messages;

namespace Trainer.MQ
{
    /// <summary>
    /// Represents the view model for the Router, providing access to the bindable properties exposed via MQBaseSingleQueueReceivedNotificationViewModel.
    /// This class extends MQBaseSingleQueueReceivedNotificationViewModel for RouterMessage types.
    /// </summary>
    public sealed partial class RouterViewModel : MQBaseSingleQueueReceivedNotificationViewModel<RouterMessage, RouterMessage>
    {
        private Router _router;

        /// <summary>
        /// Initializes a new instance of the RouterViewModel class.
        /// </summary>
        /// <param name="router">The Router instance associated with this view model.</param>
        /// <exception cref="ArgumentNullException">Thrown if the router parameter is null.</exception>
        public RouterViewModel(Router router) : base(router)
        {
            // The base(router) initializer has already run when this check executes, so the base
            // receives the argument before it is tested.
            if (router == null)
            {
                throw new ArgumentNullException($"{nameof(RouterViewModel)} argument '{nameof(router)}' must be not null");
            }

            // Reached only for a non-null router, so _router is never null once construction
            // succeeds.
            _router = router;
        }
    }
}
