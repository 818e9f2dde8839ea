/*
 * Extends the form item contract with settable on and off colours and adds no methods.
 */
using System.Windows.Media;
using Trainer.Faceplates.Base;
using Trainer.Faceplates.Base.ViewModel;
using Trainer.Model.Interface;

namespace Trainer.Model.Item.Interfaces
{
    public interface IFormSwitchItemViewModel : IFormItemViewModel, IBaseViewModel
    {
        Color OnColor { get; set; }

        Color OffColor { get; set; }
    }
}
