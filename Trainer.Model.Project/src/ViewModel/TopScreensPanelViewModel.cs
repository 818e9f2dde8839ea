/*
 * Panel view model that lays out top screens on a grid of PanelRows by PanelColumns, tracks the
 * selection, and keeps an index of screens by form name. Grid size, row height, cell width,
 * indicator width and fonts are read from and written to the project model. Changing rows or
 * columns rebuilds the visible screens from the project's TopScreenModel list. Callers register
 * screens through AddScreenToIndex and RemoveScreenFromIndex, and FreeScreens is recomputed as
 * every shared form not in that index. The move commands swap the selected top screen with its
 * neighbour.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Shared.FontOptions.ViewModel;
using Shared.MvvmHelpers;
using Trainer.Helpers;
using Trainer.Model.Project.Interface;
using Trainer.Model.Project.View;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Project.ViewModel
{
    public sealed class TopScreensPanelViewModel: BaseViewModel, ITopScreensPanelViewModel
    {
        /// <summary>
        /// Size of the default grid seeded into an empty project: 5 by 5, or 25 models.
        /// </summary>
        private const int MaximumRows = 5;
        private const int MaximumColumns = 5;
        private readonly ProjectViewModel _project;
        private ITopScreenViewModel _selectedTopScreen;
        private BaseScreenViewModel _selectedScreen;
        private WeakEventsBus _eventsBus;
        private ScreensNavigatorWindow _currentNavigator;

        /// <summary>
        /// Maps form name to screen. The first screen registered under a name keeps that name, and
        /// FreeScreens is derived from the keys.
        /// </summary>
        private Dictionary<string, BaseScreenViewModel> _screensIndex;

        public ObservableCollection<ITopScreenViewModel> Screens { get; set; }

        public ITopScreenViewModel SelectedTopScreen
        {
            get
            {
                return _selectedTopScreen;
            }
            set
            {
                if (value != _selectedTopScreen)
                {
                    SetValue(ref _selectedTopScreen, value);
                }
            }
        }

        public BaseScreenViewModel SelectedScreen
        {
            get
            {
                return _selectedScreen;
            }
            set
            {
                // Unchecks the previously selected screen before storing the new one, so switching
                // the selection clears the old screen's check. Setting the same screen again does
                // nothing.
                if (value != _selectedScreen)
                {
                    if (_selectedScreen != null)
                    {
                        _selectedScreen.IsChecked = false;
                    }
                    SetValue(ref _selectedScreen, value);
                }
            }
        }

        /// <summary>
        /// Stored on the project model. A change rebuilds the grid, so cells outside the new size
        /// drop out of Screens and cells inside it reappear.
        /// </summary>
        public int PanelRows
        {
            get
            {
                return _project.Project.TopScreensRows;
            }
            set
            {
                if (_project.Project.TopScreensRows != value)
                {
                    _project.Project.TopScreensRows = value;
                    OnPropertyChanged(nameof(PanelRows));
                    RebuildGrid();
                }
            }
        }

        public int PanelColumns
        {
            get
            {
                return _project.Project.TopScreensColumns;
            }
            set
            {
                if (_project.Project.TopScreensColumns != value)
                {
                    _project.Project.TopScreensColumns = value;
                    OnPropertyChanged(nameof(PanelColumns));
                    RebuildGrid();
                }
            }
        }

        public FontOptionsViewModel Font { get; }

        public FontOptionsViewModel GroupIndicatorFont { get; }

        /// <summary>
        /// Row height, cell width and indicator width are also stored on the project model, but
        /// unlike rows and columns they do not rebuild the grid.
        /// </summary>
        public int RowHeight
        {
            get
            {
                return _project.Project.TopScreensRowHeight;
            }
            set
            {
                if (_project.Project.TopScreensRowHeight != value)
                {
                    _project.Project.TopScreensRowHeight = value;
                    OnPropertyChanged(nameof(RowHeight));
                }
            }
        }

        public int CellWidth
        {
            get
            {
                return _project.Project.TopScreensCellWidth;
            }
            set
            {
                if (_project.Project.TopScreensCellWidth != value)
                {
                    _project.Project.TopScreensCellWidth = value;
                    OnPropertyChanged(nameof(CellWidth));
                }
            }
        }

        public int IndicatorWidth
        {
            get
            {
                return _project.Project.TopScreensIndicatorWidth;
            }
            set
            {
                if (_project.Project.TopScreensIndicatorWidth != value)
                {
                    _project.Project.TopScreensIndicatorWidth = value;
                    OnPropertyChanged(nameof(IndicatorWidth));
                }
            }
        }

        /// <summary>
        /// Shared forms not yet placed in the index, refilled by RebuildFreeScreens.
        /// </summary>
        public ObservableCollection<BaseViewModel> FreeScreens { get; private set; }
        public ICommand UpCommand { get; private set; }
        public ICommand RightCommand { get; private set; }
        public ICommand DownCommand { get; private set; }
        public ICommand LeftCommand { get; private set; }

        public TopScreensPanelViewModel(ProjectViewModel project, WeakEventsBus eventsBus)
        {
            if (project == null)
            {
                throw new ArgumentNullException("TopScreensPanelViewModel argument project is null.");
            }
            _project = project;
            _eventsBus = eventsBus;

            UpCommand = new ViewCommand(Up, CanUp);
            RightCommand = new ViewCommand(Right, CanRight);
            DownCommand = new ViewCommand(Down, CanDown);
            LeftCommand = new ViewCommand(Left, CanLeft);

            Font = new FontOptionsViewModel(_project.Project.TopScreensFont);
            GroupIndicatorFont = new FontOptionsViewModel(_project.Project.TopScreensGroupIndicatorFont);

            Screens = new ObservableCollection<ITopScreenViewModel>();
            // An empty project gets a full 5 by 5 grid of models, each with Row i and Column j,
            // added to the project itself so the seeded layout is kept with it.
            if (_project.Project.TopScreens.Count == 0)
            {
                for (int i = 0; i < MaximumRows; i++)
                {
                    for (int j = 0; j < MaximumColumns; j++)
                    {
                        TopScreenModel model = new()
                        {
                            Row = i,
                            Column = j
                        };
                        _project.Project.TopScreens.Add(model);
                    }
                }
            }

            // The index is empty at this point, so the first RebuildFreeScreens lists every shared
            // form.
            _screensIndex = new();
            FreeScreens = new ObservableCollection<BaseViewModel>();
            RebuildFreeScreens();
            RebuildGrid();

            // In the editor only, this checks the first cell that has a form name. It also follows
            // changes to the shared form names through a weak event handler, so FreeScreens stays
            // current without that collection keeping this panel alive.
            if (BaseViewModel.UsedInEditor)
            {
                var screen = Screens.FirstOrDefault(screen => !string.IsNullOrEmpty(screen.FormName));
                if (screen != null)
                {
                    screen.IsChecked = true;
                }
                CollectionChangedEventManager.AddHandler(SharedForms.ProjectFormsNames, ProjectFormsNamesChangedHandler);
            }
        }

        public void AddScreenToIndex(BaseScreenViewModel screen)
        {
            // Ignores screens with a null or empty name and names already indexed; only an actual
            // addition rebuilds FreeScreens.
            if (!string.IsNullOrEmpty(screen.FormName) && !_screensIndex.ContainsKey(screen.FormName))
            {
                _screensIndex.Add(screen.FormName, screen);
                RebuildFreeScreens();
            }
        }

        public void RemoveScreenFromIndex(BaseScreenViewModel screen)
        {
            // Dictionary.Remove returns false for an absent name, so FreeScreens is rebuilt only
            // when something was removed.
            if (!string.IsNullOrEmpty(screen.FormName)
                && _screensIndex.Remove(screen.FormName))
            {
                RebuildFreeScreens();
            }
        }

        /// <summary>
        /// Clears and refills from SharedForms.FormsDictionary in its enumeration order, keeping
        /// forms whose Name is not indexed. For example, with forms A, B and C and B indexed,
        /// FreeScreens becomes A and C.
        /// </summary>
        private void RebuildFreeScreens()
        {
            FreeScreens.Clear();
            foreach (var form in SharedForms.FormsDictionary.Values)
            {
                if (!_screensIndex.ContainsKey(form.Name))
                {
                    FreeScreens.Add(form);
                }
            }
        }

        /// <summary>
        /// Creates fresh TopScreenViewModel instances for every project model inside the current
        /// size; models outside it stay in the project. With PanelRows 3 and PanelColumns 5, the
        /// models in rows 3 and 4 are skipped and 15 of the 25 cells are shown.
        /// </summary>
        private void RebuildGrid()
        {
            Screens.Clear();
            foreach (TopScreenModel model in _project.Project.TopScreens)
            {
                if (model.Row < PanelRows && model.Column < PanelColumns)
                {
                    Screens.Add(new TopScreenViewModel(this, model, _project, _eventsBus));
                }
            }
        }

        /// <summary>
        /// Checks the indexed screen for formName. For an unknown name it unchecks the selected top
        /// screen instead, leaving nothing newly checked.
        /// </summary>
        public void CheckScreen(string formName)
        {
            BaseScreenViewModel screen = GetScreen(formName);
            if (screen != null)
            {
                screen.IsChecked = true;
            }
            else
            {
                if (SelectedTopScreen != null)
                {
                    SelectedTopScreen.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Only indexed screens are unchecked; a screen without a form name is never indexed, so it
        /// is left as it is.
        /// </summary>
        public void UncheckAllScreens()
        {
            foreach (var screen in _screensIndex.Values)
            {
                screen.IsChecked = false;
            }
        }

        /// <summary>
        /// Returns the dictionary's live values view, which reflects later changes to the index.
        /// </summary>
        public IEnumerable<BaseScreenViewModel> GetAllScreens()
        {
            return _screensIndex.Values;
        }

        /// <summary>
        /// When a top screen is checked, it becomes both the top-level selection and the current
        /// selection.
        /// </summary>
        public void CheckedTop(TopScreenViewModel checkedTopScreen)
        {
            SelectedTopScreen = checkedTopScreen;
            SelectedScreen = checkedTopScreen;
        }

        /// <summary>
        /// When a nested screen is checked, the top-level selection is cleared, so the move
        /// commands stay disabled until a top screen is checked again.
        /// </summary>
        public void Checked(BaseScreenViewModel checkedTopScreen)
        {
            SelectedTopScreen = null;
            SelectedScreen = checkedTopScreen;
        }

        /// <summary>
        /// Closes any navigator this panel opened before showing the new one, so the panel tracks
        /// at most one at a time.
        /// </summary>
        public void ShowScreensNavigatorWindow(TopScreenViewModel topScreen)
        {
            _currentNavigator?.Close();
            _currentNavigator = ScreensNavigatorWindow.Show(topScreen);
            _currentNavigator.Show();
        }
     
        /// <summary>
        /// A null formName is not accepted, because Dictionary.ContainsKey throws
        /// ArgumentNullException for it. An unknown name gives null.
        /// </summary>
        public BaseScreenViewModel GetScreen(string formName)
        {
            if (_screensIndex.ContainsKey(formName))
            {
                return _screensIndex[formName];
            }
            return null;
        }

        /// <summary>
        /// Each neighbour lookup returns null when the name is not indexed.
        /// </summary>
        public IBaseScreenViewModel GetLeftScreen(string formName)
        {
            return GetScreen(formName)?.GetLeftScreen();
        }

        public IBaseScreenViewModel GetUpScreen(string formName)
        {
            return GetScreen(formName)?.GetUpScreen();
        }

        public IBaseScreenViewModel GetDownScreen(string formName)
        {
            return GetScreen(formName)?.GetDownScreen();
        }

        public IBaseScreenViewModel GetRightScreen(string formName)
        {
            return GetScreen(formName)?.GetRightScreen();
        }

        /// <summary>
        /// Moving up is allowed from row 1 downward; row 0 is the top edge.
        /// </summary>
        private bool CanUp(object parameter)
        {
            return SelectedTopScreen != null && SelectedTopScreen.Row > 0;
        }

        /// <summary>
        /// Swaps rows with the screen directly above in the same column. The neighbour takes the
        /// old row first, then the selected row is decreased. For example, selected at row 2,
        /// column 1 and neighbour at row 1: the neighbour moves to row 2 and the selected screen to
        /// row 1. Decreasing first would leave both at row 1. If no cell is there, nothing moves.
        /// </summary>
        private void Up(object parameter)
        {
            if (CanUp(parameter))
            {
                var exchangeScreen = Screens.FirstOrDefault(screen => screen.Row == SelectedTopScreen.Row - 1
                && screen.Column == SelectedTopScreen.Column);
                if (exchangeScreen != null)
                {
                    exchangeScreen.Row = SelectedTopScreen.Row;
                    SelectedTopScreen.Row--;
                }
            }
        }

        private bool CanRight(object parameter)
        {
            // With PanelColumns 5, columns 0 to 3 can move right, and column 4 is the right edge.
            // With 0 columns the limit is -1, so nothing can move right.
            return SelectedTopScreen != null && SelectedTopScreen.Column < PanelColumns - 1;
        }

        /// <summary>
        /// Works like Up along the column axis: the neighbour takes the old column, then the
        /// selected column grows by one.
        /// </summary>
        private void Right(object parameter)
        {
            if (CanRight(parameter))
            {
                var exchangeScreen = Screens.FirstOrDefault(screen => screen.Column == SelectedTopScreen.Column + 1
                && screen.Row == SelectedTopScreen.Row);
                if (exchangeScreen != null)
                {
                    exchangeScreen.Column = SelectedTopScreen.Column;
                    SelectedTopScreen.Column++;
                }
            }
        }

        private bool CanDown(object parameter)
        {
            // Moving down is allowed until the last row, PanelRows - 1.
            return SelectedTopScreen != null && SelectedTopScreen.Row < PanelRows - 1;
        }

        private void Down(object parameter)
        {
            if (CanDown(parameter))
            {
                var exchangeScreen = Screens.FirstOrDefault(screen => screen.Row == SelectedTopScreen.Row + 1
                && screen.Column == SelectedTopScreen.Column);
                if (exchangeScreen != null)
                {
                    exchangeScreen.Row = SelectedTopScreen.Row;
                    SelectedTopScreen.Row++;
                }
            }
        }

        private bool CanLeft(object parameter)
        {
            return SelectedTopScreen != null && SelectedTopScreen.Column > 0;
        }

        private void Left(object parameter)
        {
            if (CanLeft(parameter))
            {
                var exchangeScreen = Screens.FirstOrDefault(screen => screen.Column == SelectedTopScreen.Column - 1
                && screen.Row == SelectedTopScreen.Row);
                if (exchangeScreen != null)
                {
                    exchangeScreen.Column = SelectedTopScreen.Column;
                    SelectedTopScreen.Column--;
                }
            }
        }

        /// <summary>
        /// Subscribed only in the editor; any change to the shared form names rebuilds FreeScreens.
        /// </summary>
        private void ProjectFormsNamesChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildFreeScreens();
        }
    }
}
