/*
 * Design-time view model for an on/off switch panel with fixed captions and header. The enabled
 * option starts out checked, so applying the command is allowed from the start.
 */
namespace Trainer.Faceplates.Base.ViewModel.Design
{
    /// <summary>
    /// Класс-обертка. Используется для определения свойств VMs, представляющих дискретные сигналы, которые представлены в виде тумблеров. 
    /// </summary>
    public class SwitchViewModelDesign : CommandBaseViewModelDesign
    {
        public string Header { get; protected set; }

        public bool IsEnabledChecked { get; set; }
        public bool IsDisabledChecked { get; set; }

        /// <summary>
        /// The selected flags are constant and ignore the checked flags: disabled always reports
        /// selected, enabled never does.
        /// </summary>
        public bool IsEnabledSelected => false;
        public bool IsDisabledSelected => true;

        public string OnButtonText { get; set; }
        public string OffButtonText { get; set; }

        public SwitchViewModelDesign():base()
        {
            OnButtonText  = "Вкл.";
            OffButtonText = "Откл.";

            Header = "Имитация";

            this.IsEnabledChecked = true;
        }

        /// <summary>
        /// Applying is allowed while either option is checked and refused when both are false.
        /// </summary>
        protected override bool CanApplyCommand(object parameter)
        {
            return this.IsEnabledChecked || this.IsDisabledChecked;
        }
    }
}
