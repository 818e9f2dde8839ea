/*
 * Extends the form item contract with four settable colours named for the normal, alarm, danger
 * and failure states.
 */
using System.Windows.Media;
using Trainer.Model.Interface;

namespace Trainer.Model.Item.Interfaces
{
    public interface IFormStateItemViewModel : IFormItemViewModel, IBaseViewModel
    {
        Color NormalColor { get; set; }

        Color AlarmColor { get; set; }

        Color DangerColor { get; set; }

        Color FailureColor { get; set; }
    }
}
