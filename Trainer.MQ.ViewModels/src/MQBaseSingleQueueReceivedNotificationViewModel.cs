/*
 * View model for a queue that receives notifications, generic over the queued message type T and a
 * second message type U. The constructor passes the queue down the base chain, which exposes the
 * queue limit, timing settings, run state and connection details.
 */
namespace Trainer.MQ
{
    using System;
    using Trainer.MQ.Messages;

    public abstract class MQBaseSingleQueueReceivedNotificationViewModel<T, U> : MQBaseSingleQueueViewModel<T> where T : MQMessage where U : MQMessage
    {
        private MQBaseSingleQueue<T> _mqBaseSingleQueueReceivedNotification;


        public MQBaseSingleQueueReceivedNotificationViewModel(MQBaseSingleQueueReceivedNotification<T, U> mqBaseSingleQueueReceivedNotification)
            : base (mqBaseSingleQueueReceivedNotification)
        {
            // A null argument is already rejected by the MQBaseViewModel constructor, because it
            // runs before this check.
            if (mqBaseSingleQueueReceivedNotification == null)
                throw new ArgumentNullException ($"{nameof (MQBaseSingleQueueReceivedNotificationViewModel<T, U>)} argument '{nameof (mqBaseSingleQueueReceivedNotification)}' must be not null");
            this._mqBaseSingleQueueReceivedNotification = mqBaseSingleQueueReceivedNotification;
        }
    }
}
