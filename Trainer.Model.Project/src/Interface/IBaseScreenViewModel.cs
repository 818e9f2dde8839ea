/*
 * Contract shared by screen view models: the form a screen shows, its description, its checked
 * state and its group indicator.
 */
using Trainer.GroupIndicator.Interfaces;

namespace Trainer.Model.Project.Interface
{
    public interface IBaseScreenViewModel
    {
        string FormName { get; set; }
        string FormDescription { get; set; }
        bool IsChecked { get; set; }
        IGroupIndicatorViewModel GroupIndicator { get; set; }

    }
}
