/*
 * Contract for the grid of top screens: the screens themselves, checking a screen by form name,
 * listing and finding screens, and finding the neighbour to the left, above, below or right of a
 * named screen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Trainer.Model.Project.Interface
{
    public interface ITopScreensPanelViewModel
    {
        ObservableCollection<ITopScreenViewModel> Screens { get; set; }
        void CheckScreen(string formName);
        void UncheckAllScreens();
        IEnumerable<ViewModel.BaseScreenViewModel> GetAllScreens();
        ViewModel.BaseScreenViewModel GetScreen(string formName);
        IBaseScreenViewModel GetLeftScreen(string formName);
        IBaseScreenViewModel GetUpScreen(string formName);
        IBaseScreenViewModel GetDownScreen(string formName);
        IBaseScreenViewModel GetRightScreen(string formName);
    }
}
