/*
 * Wraps a single-connection MQ object and builds a connection details view model from its
 * Connection property when constructed.
 */
namespace Trainer.MQ
{
    using System;
    using Trainer.MQ.Connection;

    public abstract class MQBaseSingleViewModel : MQBaseViewModel
    {
        private MQBaseSingle _mqBaseSingle;
        

        public ConnectionDetailsViewModel Connection { get; protected set; }


        public MQBaseSingleViewModel(MQBaseSingle mqBaseSingle): base (mqBaseSingle) 
        {
            if (mqBaseSingle == null)
                throw new ArgumentNullException ($"{nameof (MQBaseSingleViewModel)} argument '{nameof (mqBaseSingle)}' must be not null");

            this._mqBaseSingle = mqBaseSingle;
            // This is created only once, so if the object's Connection is replaced later, this
            // view model does not follow the change.
            this.Connection = new ConnectionDetailsViewModel (this._mqBaseSingle.Connection);
        }
    }
}
