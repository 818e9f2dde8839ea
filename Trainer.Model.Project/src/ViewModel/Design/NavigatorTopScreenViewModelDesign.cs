/*
 * Design-time navigator sample whose only hierarchy root is the first top screen of a freshly
 * built sample panel, together with its three nested child screens.
 */
using System.Collections.ObjectModel;

namespace Trainer.Model.Project.ViewModel.Design
{
    public sealed class NavigatorTopScreenViewModelDesign: TopScreenViewModelDesign
    {
        public NavigatorTopScreenViewModelDesign()
        {
            TopScreensPanelViewModelDesign panelDesign = new TopScreensPanelViewModelDesign();
            NavigationalHierarchyWrapper = new ObservableCollection<TopScreenViewModelDesign> { panelDesign.SelectedTopScreen };
        }
    }
}
