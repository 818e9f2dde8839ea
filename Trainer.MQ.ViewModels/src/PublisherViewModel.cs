/*
 * Exposes a publisher's send high-water mark for binding; the getter reads it from the wrapped
 * publisher each time, so the view model keeps no copy.
 */
using System;
using Trainer.MQ.Messages;

namespace Trainer.MQ;

public sealed class PublisherViewModel : MQBaseSingleQueueViewModel<MQMessage>
{
    private Publisher _publisher;
    
    public int SendHighWatermark
    {
        get => _publisher.SendHighWatermark;
        // The assignment is handed to SetValue as a delegate, along with the property name.
        set => SetValue(() => _publisher.SendHighWatermark = value, nameof(SendHighWatermark));
    }

    public PublisherViewModel(Publisher publisher)
        : base(publisher)
    {
        if (publisher == null)
        {
            throw new ArgumentNullException("PublisherViewModel argument 'publisher' must be not null");
        }
        
        _publisher = publisher;
    }
}
