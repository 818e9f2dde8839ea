/*
 * Design-time sample top screen. It adds a grid row and column and makes itself both the RootOwner
 * and the only item of NavigationalHierarchyWrapper. The navigator command and removal are both
 * disabled.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Model.Project.Interface;

namespace Trainer.Model.Project.ViewModel.Design
{
    public class TopScreenViewModelDesign : BaseScreenViewModelDesign, ITopScreenViewModel
    {
        public int Row { get; set; }
        public int Column { get; set; }
        /// <summary>
        /// The protected setter lets NavigatorTopScreenViewModelDesign swap in a different root.
        /// </summary>
        public ObservableCollection<TopScreenViewModelDesign> NavigationalHierarchyWrapper { get; protected set; }

        public ICommand OpenHierarchicalScreensNavigatorCommand { get; private set; }

        public TopScreenViewModelDesign()
        {
            OpenHierarchicalScreensNavigatorCommand = new ViewCommand(OpenHierarchicalScreensNavigator, CanOpenHierarchicalScreensNavigator);
            // Set in the constructor, before any object initializer runs, so children made later
            // by AddScreen copy this screen as their RootOwner.
            RootOwner = this;
            NavigationalHierarchyWrapper = new ObservableCollection<TopScreenViewModelDesign> { this };
        }

        private bool CanOpenHierarchicalScreensNavigator(object parameter)
        {
            return false;
        }

        private void OpenHierarchicalScreensNavigator(object parameter)
        {

        }

        protected override bool CanRemove(object parameter)
        {
            return false;
        }
    }
}
