/*
 * Design-time sample screen view model that gives XAML previews fixed data without a project. The
 * constructor fills twenty free forms and one current form, then enables and expands the screen.
 * AddScreen builds child screens that copy the parent's RootOwner and Container, so a top screen
 * and all of its nested children point back to the same root and panel. The three commands can
 * always run, but running them does nothing.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.GroupIndicator.Interfaces;
using Trainer.GroupIndicator.ViewModels.Design;
using Trainer.Model.Form.Interface;
using Trainer.Model.Form.ViewModel;
using Trainer.Model.Project.Interface;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Project.ViewModel.Design
{
    public class BaseScreenViewModelDesign : IBaseScreenViewModel
    {
        public string FormName { get; set; }
        public IFormViewModel CurrentScreenForm { get; set; }
        public string FormDescription { get; set; }
        public bool IsChecked { get; set; }
        public bool IsEnabled { get; private set; }

        public IGroupIndicatorViewModel GroupIndicator { get; set; }

        public ObservableCollection<BaseScreenViewModelDesign> NavigationalHierarchy { get; private set; }
        public ObservableCollection<IFormViewModel> CurrentScreen { get; private set; }
        public ObservableCollection<BaseViewModel> FreeScreens { get; private set; }
        public TopScreenViewModelDesign RootOwner { get; set; }
        public bool Selected { get; set; }
        public bool Expanded { get; set; }
        public TopScreensPanelViewModelDesign Container { get; set; }
        public ICommand AddScreenCommand { get; private set; }
        public ICommand RemoveCommand { get; private set; }
        public ICommand ResetFormCommand { get; private set; }
        public BaseScreenViewModelDesign()
        {
            AddScreenCommand = new ViewCommand(AddScreen, CanAddScreen);
            RemoveCommand = new ViewCommand(Remove, CanRemove);
            ResetFormCommand = new ViewCommand(ResetForm, CanResetForm);
            GroupIndicator = new GroupIndicatorViewModelDesign();
            NavigationalHierarchy = new ObservableCollection<BaseScreenViewModelDesign>();
            FreeScreens = new ObservableCollection<BaseViewModel>();
            // Twenty sample free forms, named Form 1 to Form 20 because each name uses i + 1.
            for (int i = 0; i < 20; i++)
            {
                FreeScreens.Add(new BaseFormViewModel
                {
                    Name = $"Form {i + 1}",
                    Description = $"Форма {i + 1}"
                });
            }
            // A single sample form serves as the current screen.
            CurrentScreen = new ObservableCollection<IFormViewModel>();
            CurrentScreen.Add(new BaseFormViewModel
            {
                Name = "CurrentForm",
                Description = "Текущая форма"
            });
            IsEnabled = true;
            Expanded = true;
        }

        /// <summary>
        /// Creates a child with a derived description and copies RootOwner and Container so the
        /// child stays tied to the same root and panel. It appends the child to
        /// NavigationalHierarchy and returns the child, not this, so chained calls nest deeper:
        /// a.AddScreen("x").AddScreen("y") puts y under x.
        /// </summary>
        public BaseScreenViewModelDesign AddScreen(string screenName)
        {
            BaseScreenViewModelDesign newScreen = new BaseScreenViewModelDesign
            {
                FormName = screenName,
                FormDescription = "Desc_" + screenName,
                RootOwner = RootOwner,
                Container = Container
            };
            NavigationalHierarchy.Add(newScreen);
            return newScreen;
        }

        /// <summary>
        /// The command handlers below are inert: each CanX returns true and each action is empty.
        /// </summary>
        private bool CanAddScreen(object parameter)
        {
            return true;
        }

        private void AddScreen(object parameter)
        {
        }

        /// <summary>
        /// Virtual so that top screens can refuse removal; TopScreenViewModelDesign overrides it to
        /// return false.
        /// </summary>
        protected virtual bool CanRemove(object parameter)
        {
            return true;
        }

        private void Remove(object parameter)
        {
        }

        private bool CanResetForm(object parameter)
        {
            return true;
        }

        private void ResetForm(object parameter)
        {
        }
    }
}
