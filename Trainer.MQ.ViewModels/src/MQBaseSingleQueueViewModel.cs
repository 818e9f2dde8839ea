/*
 * Adds the queue length limit of one typed queue to the single-connection view model. The limit is
 * read from and written to the wrapped queue object.
 */
namespace Trainer.MQ
{
    using System;
    using Trainer.MQ.Messages;

    public abstract class MQBaseSingleQueueViewModel<T> : MQBaseSingleViewModel where T : MQMessage
    {
        private MQBaseSingleQueue<T> _mqBaseSingleQueue;


        public int QueueLimit 
        { 
            // The value is read from the queue on every access, so this class holds no copy that
            // could go stale.
            get { return this._mqBaseSingleQueue.QueueLimit; }
            set { SetValue (() => { this._mqBaseSingleQueue.QueueLimit = value; }); }
        }


        public MQBaseSingleQueueViewModel (MQBaseSingleQueue<T> mqBaseSingleQueue) : base (mqBaseSingleQueue)
        {
            if (mqBaseSingleQueue == null)
                throw new ArgumentNullException ($"{nameof (MQBaseSingleQueueViewModel<T>)} argument '{nameof (mqBaseSingleQueue)}' must be not null");
            this._mqBaseSingleQueue = mqBaseSingleQueue;
        }
    }
}
