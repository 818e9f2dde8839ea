/*
 * View model for one cell of the top screens grid, wrapping a TopScreenModel. Row and Column read
 * and write the model directly, so moving a screen changes its stored position and raises a change
 * for that property. Checking the screen is reported to the panel as a top-level selection. The
 * hierarchy navigator can open only when the screen has nested screens.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.Helpers;
using Trainer.Model.Project.Interface;

namespace Trainer.Model.Project.ViewModel
{
    public sealed class TopScreenViewModel : BaseScreenViewModel, ITopScreenViewModel
    {
        private readonly TopScreenModel _model;

        public int Row
        {
            get
            {
                return _model.Row;
            }
            set
            {
                _model.Row = value;
                OnPropertyChanged(nameof(Row));
            }
        }

        public int Column
        {
            get
            {
                return _model.Column;
            }
            set
            {
                _model.Column = value;
                OnPropertyChanged(nameof(Column));
            }
        }

        public ObservableCollection<TopScreenViewModel> NavigationalHierarchyWrapper { get; private set; }

        public ICommand OpenHierarchicalScreensNavigatorCommand { get; private set; }

        public TopScreenViewModel(TopScreensPanelViewModel container, TopScreenModel model, ProjectViewModel project, WeakEventsBus eventsBus)
            : base(null, container, model, project, eventsBus)
        {
            if (model == null)
            {
                throw new ArgumentNullException("TopScreenViewModel argument model is null.");
            }
            _model = model;

            OpenHierarchicalScreensNavigatorCommand = new ViewCommand(OpenHierarchicalScreensNavigator, CanOpenHierarchicalScreensNavigator);

            // A one-item collection holding this screen, so bindings get a collection whose single
            // root is the top screen.
            NavigationalHierarchyWrapper = new ObservableCollection<TopScreenViewModel> { this };
        }

        protected override void Checked()
        {
            // Routed to CheckedTop, which sets both SelectedTopScreen and SelectedScreen on the
            // panel.
            _container.CheckedTop(this);
        }

        private bool CanOpenHierarchicalScreensNavigator(object parameter)
        {
            return NavigationalHierarchy.Count > 0;
        }

        private void OpenHierarchicalScreensNavigator(object parameter)
        {
            _container?.ShowScreensNavigatorWindow(this);
        }

        protected override bool CanRemove(object parameter)
        {
            return false;
        }
    }
}
