/*
 * Root of the view model chain. It holds the MQ object and exposes its idle pause, heartbeat
 * interval, running flag and completion flag, and each property reads straight through to that
 * object. The writable settings pass their assignment to SetValue as a lambda.
 */
namespace Trainer.MQ
{
    using System;
    using ZENBERA.Shared.Wpf.Mvvm;

    public abstract class MQBaseViewModel : NotifyPropertyChanged
    {
        private MQBase _mqBase;


        public int NoTasksSuspendInMilliseconds
        {
            get { return this._mqBase.NoTasksSuspendInMilliseconds; }
            set { SetValue (() => { this._mqBase.NoTasksSuspendInMilliseconds = value; }); }
        }

        public int HearthbeatPeriodInMilliseconds
        {
            get { return this._mqBase.HearthbeatPeriodInMilliseconds; }
            set { SetValue (() => { this._mqBase.HearthbeatPeriodInMilliseconds = value; }); }
        }

        /// <summary>
        /// These two flags are read-only here because they are state the MQ object owns.
        /// </summary>
        public bool IsHandleMessagesCompleted { get { return this._mqBase.IsHandleMessagesCompleted; } }

        public bool IsRun { get { return this._mqBase.IsRun; } }
        

        public MQBaseViewModel (MQBase mqBase) 
        {
            if (mqBase == null)
                throw new ArgumentNullException ($"{nameof (MQBaseViewModel)} argument '{nameof (mqBase)}' must be not null");

            this._mqBase = mqBase;
        }
    }
}
