/*
 * Design-time sample of the top screens panel that fills a 5 by 5 grid so XAML previews have
 * content. Each cell is a TopScreenViewModelDesign named after its row and column, with a
 * three-level chain of child screens, and both selections start on the first cell. Layout values
 * are fixed: bold fonts of size 14, row height and indicator width of 21, and cell width of 330.
 * Every lookup finds nothing, and every move command is disabled and empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Shared.FontOptions.ViewModel.Design;
using Shared.MvvmHelpers;
using Trainer.Model.Project.Interface;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Project.ViewModel.Design
{
    public sealed class TopScreensPanelViewModelDesign : ITopScreensPanelViewModel
    {
        public ObservableCollection<ITopScreenViewModel> Screens { get; set; }
        public TopScreenViewModelDesign SelectedTopScreen { get; set; }
        public BaseScreenViewModelDesign SelectedScreen { get; set; }

        public int PanelRows { get; set; }
        public int PanelColumns { get; set; }
        public FontOptionsViewModelDesign Font { get; set; }
        public FontOptionsViewModelDesign GroupIndicatorFont { get; set; }
        public int RowHeight { get; set; }
        public int CellWidth { get; set; }
        public int IndicatorWidth { get; set; }
        public ICommand UpCommand { get; private set; }
        public ICommand RightCommand { get; private set; }
        public ICommand DownCommand { get; private set; }
        public ICommand LeftCommand { get; private set; }
        public TopScreensPanelViewModelDesign()
        {
            UpCommand = new ViewCommand(Up, CanUp);
            RightCommand = new ViewCommand(Right, CanRight);
            DownCommand = new ViewCommand(Down, CanDown);
            LeftCommand = new ViewCommand(Left, CanLeft);

            Screens = new ObservableCollection<ITopScreenViewModel>();
            PanelColumns = 5;
            PanelRows = 5;
            Font = new FontOptionsViewModelDesign
            {
                Size = 14,
                Weight = System.Windows.FontWeights.Bold
            };
            GroupIndicatorFont = new FontOptionsViewModelDesign
            {
                Size = 14,
                Weight = System.Windows.FontWeights.Bold
            };
            RowHeight = 21;
            CellWidth = 330;
            IndicatorWidth = 21;

            // Cells are filled row by row, with i as the row and j as the column, so Screens runs
            // Form_0_0, Form_0_1, and so on to Form_4_4, 25 in all.
            for (int i = 0; i < PanelRows; i++)
            {
                for (int j = 0; j < PanelColumns; j++)
                {
                    // Container = this is set before AddScreen runs, so every child copies the
                    // panel; the screen's own constructor has already set RootOwner to the screen.
                    TopScreenViewModelDesign screen = new TopScreenViewModelDesign
                    {
                        Column = j,
                        Row = i,
                        FormName = $"Form_{i}_{j}",
                        FormDescription = $"Desc_{i}_{j}",
                        Container = this
                    };
                    // Each AddScreen returns the new child, so this nests rather than lists:
                    // Form_0_0 holds Form_0_0 01, which holds Form_0_0 02, which holds Form_0_0
                    // 03. All three names use the top screen's FormName, not the child's.
                    screen.AddScreen(screen.FormName + " 01")
                        .AddScreen(screen.FormName + " 02")
                        .AddScreen(screen.FormName + " 03");
                    Screens.Add(screen);
                }
            }
            // Both selections point at the first screen, the one at row 0, column 0;
            // FirstOrDefault would give null only for an empty grid.
            SelectedTopScreen = Screens.OfType<TopScreenViewModelDesign>().FirstOrDefault();
            SelectedScreen = Screens.OfType<TopScreenViewModelDesign>().FirstOrDefault();
        }

        public void CheckScreen(string formName)
        {

        }

        public void UncheckAllScreens()
        {

        }

        public IEnumerable<BaseScreenViewModel> GetAllScreens()
        {
            return Array.Empty<BaseScreenViewModel>();
        }

        /// <summary>
        /// Always returns null, so the four neighbour lookups below also return null through the ?.
        /// operator.
        /// </summary>
        public BaseScreenViewModel GetScreen(string formName)
        {
            return null;
        }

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
        /// The move commands are always disabled and do nothing.
        /// </summary>
        private bool CanUp(object parameter)
        {
            return false;
        }

        private void Up(object parameter)
        {

        }

        private bool CanRight(object parameter)
        {
            return false;
        }

        private void Right(object parameter)
        {

        }

        private bool CanDown(object parameter)
        {
            return false;
        }

        private void Down(object parameter)
        {

        }

        private bool CanLeft(object parameter)
        {
            return false;
        }

        private void Left(object parameter)
        {

        }
    }
}
