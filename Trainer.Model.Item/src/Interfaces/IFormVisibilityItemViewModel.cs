/*
 * Combines the form item and base view model contracts and adds a readable, writable Attention
 * flag.
 */
using Trainer.Model.Interface;
namespace Trainer.Model.Item.Interfaces
{
    public interface IFormVisibilityItemViewModel: IFormItemViewModel, IBaseViewModel
    {
        bool Attention { get; set; }
    }
}
