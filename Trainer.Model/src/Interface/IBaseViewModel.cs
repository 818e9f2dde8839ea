/*
 * Contract for named tree entities that track selection and expansion state.
 */
namespace Trainer.Model.Interface
{
    public interface IBaseViewModel
    {
        string Name { get; set; }
        bool Selected { get; set; }
        bool Expanded { get; set; }
        void Expand(IBaseViewModel viewModel);
    }
}
