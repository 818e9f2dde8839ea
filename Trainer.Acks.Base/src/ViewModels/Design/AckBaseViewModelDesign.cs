/*
 * Plain class that mirrors the view model's bindable properties without a model or event bus, so
 * it can be built with no arguments. Its kind flags report the none kind.
 */
namespace Trainer.Acks.Base.ViewModels.Design
{
    public class AckBaseViewModelDesign
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool IsEnabledMessagesLog { get; set; }
        public string ItemFullName { get; set; }
        public string Location { get; set; }
        public virtual bool IsNone => true;
        public virtual bool IsDeblockAck => false;
        public virtual bool IsTurnOffAck => false;

        /// <summary>
        /// Uses the same defaults as the AckBase constructor, so it shows the same values as a new
        /// base acknowledgement.
        /// </summary>
        public AckBaseViewModelDesign()
        {
            Name = AckBase.DESCRIPTION;
            Title = "Подтверждение";
            Description = AckBase.DESCRIPTION;
            IsEnabledMessagesLog = true;
        }

        public override string ToString()
        {
            return AckBase.DESCRIPTION;
        }
    }
}
