/*
 * Extends the form item contract with four settable colours (on, off, switch-on and switch-off)
 * and no methods.
 */
using System.Windows.Media;
using Trainer.Model.Interface;

namespace Trainer.Model.Item.Interfaces
{
    public interface IFormSwitchStateItemViewModel : IFormItemViewModel, IBaseViewModel
    {
        Color ColorOn { get; set; }

        Color ColorOff { get; set; }

        Color ColorSwitchOn { get; set; }

        Color ColorSwitchOff { get; set; }
    }
}
