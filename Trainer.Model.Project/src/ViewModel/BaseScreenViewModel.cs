using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Trainer.CustomAttributes.Attributes;
using Trainer.Model.Interface;
using Trainer.Model.Project.Interface;
using Trainer.Model.Project.ViewModel;
using DataAccess.Service;
using DataAccess.Interfaces;
using Trainer.Model.Form.Interface;
using Trainer.Model.ViewModel;
using Shared.MvvmHelpers;
using Trainer.GroupIndicator.Interfaces;
using DataAccess.CommonBinding.Behaviors;
using DataAccess.CommonBinding.Extensions;
using System.Collections.ObjectModel;
using Trainer.GroupIndicator.ViewModels;
using Trainer.Helpers;

namespace Trainer.Model.Project.ViewModel
{
#if LINECURVE
    [PresentationName(@"Ширма", @"Ширмы")]
#else
    [PresentationName(@"Экран", @"Экраны")]
#endif
    public class BaseScreenViewModel : BaseViewModel, IBaseScreenViewModel
    {
        private readonly BaseScreenModel _model;
        private readonly ProjectViewModel _project;
        private WeakEventsBus _eventsBus;
        private bool _isChecked;
        private IFormViewModel _currentScreenForm;
        private string _formDescription = String.Empty;
        private BaseScreenViewModel _owner;
        protected TopScreensPanelViewModel _container;

        [PresentationName(@"Имя формы", @"")]
        public string FormName
        {
            get { return _model.FormName; }
            set
            {
                _model.FormName = value;
                OnPropertyChanged("FormName");

                FormNameChangedHandler();
                RebuildCurrentScreen();
            }
        }

        public IFormViewModel CurrentScreenForm
        {
            get { return _currentScreenForm; }
            set
            {
                if (_currentScreenForm != value)
                {
                    if (_currentScreenForm != null)
                    {
                        if (UsedInViewer) { _currentScreenForm.GroupIndicator = null; }
                        FormDescription = null;
                        _container?.RemoveScreenFromIndex(this);
                    }

                    _currentScreenForm = value;
                    _model.FormName = _currentScreenForm?.Name;
                    OnPropertyChanged("FormName");

                    if (_currentScreenForm != null)
                    {
                        if (UsedInViewer) { _currentScreenForm.GroupIndicator = GroupIndicator; }
                        FormDescription = _currentScreenForm.Description;
                        _container?.AddScreenToIndex(this);
                    }

                     if (FormDescription.Nothing()) { FormDescription = FormName;}

                    RebuildCurrentScreen();
                    OnPropertyChanged("CurrentScreenForm");
                }
            }
        }

        public string FormDescription
        {
            get { return _formDescription; }
            set
            {
                _formDescription = value;
                OnPropertyChanged("FormDescription");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (value != _isChecked)
                {
                    SetValue(ref _isChecked, value, "IsChecked");

                    if(_isChecked)
                    {
                        Checked();

                        if (!String.IsNullOrEmpty(this.FormName))
                        {
                            _eventsBus.OnTransitionToFormEvent(this, 
                                new Trainer.CustomEventArgs.TransitionToFormEventArgs(this.FormName));
                        }

                    }
                }
            }
        }

        public bool IsEnabled { get; private set; }

        public IGroupIndicatorViewModel GroupIndicator { get; set; }

        [PresentationName(@"Список форм, с которыми формируется связь", @"")]
        public ObservableCollection<BaseScreenViewModel> NavigationalHierarchy { get; private set; }

        public ObservableCollection<IFormViewModel> CurrentScreen { get; private set; }

        public ObservableCollection<BaseViewModel> FreeScreens => _container?.FreeScreens;

        public BaseScreenViewModel RootOwner => _owner?.RootOwner ?? this;

        private BaseScreenModel Model => _model;

        public TopScreensPanelViewModel Container => _container;

        public ICommand AddScreenCommand { get; private set; }
        public ICommand RemoveCommand { get; private set; }
        public ICommand ResetFormCommand { get; private set; }

        public BaseScreenViewModel(BaseScreenViewModel owner, TopScreensPanelViewModel container, BaseScreenModel model, ProjectViewModel project, WeakEventsBus eventsBus)
        {
            _owner = owner;
            _container = container;
            _model = model ?? throw new ArgumentNullException("BaseScreenViewModel argument model is null.");
            _project = project;
            _eventsBus = eventsBus;

            AddScreenCommand = new ViewCommand(AddScreen, CanAddScreen);
            RemoveCommand = new ViewCommand(Remove, CanRemove);
            ResetFormCommand = new ViewCommand(ResetForm, CanResetForm);

            this.GroupIndicator = new GroupIndicatorViewModel(_model.GroupIndicator, _eventsBus);

            CurrentScreen = new ObservableCollection<IFormViewModel>();
            CurrentScreenForm = _project.GetForm(FormName) as IFormViewModel;

            NavigationalHierarchy = new ObservableCollection<BaseScreenViewModel>();
            foreach (var screen in _model.NavigationalHierarchy)
            {
                if (!UsedInViewer || !String.IsNullOrEmpty(screen.FormName))
                {
                    NavigationalHierarchy.Add(new BaseScreenViewModel(this, _container, screen, _project, _eventsBus));
                }
            }

            RebuildCurrentScreen();
            if (UsedInViewer)
            {
                RebuildFormOwnHierarchy();

                IsEnabled = FormName.Exists();
            }

            if (UsedInEditor) { IsEnabled = true; }
            Expanded = true;

            _container?.AddScreenToIndex(this);
        }

        private void FormNameChangedHandler()
        {
            if (FormName.Exists())
            {
                if (UsedInViewer && _currentScreenForm != null)
                {
                    _currentScreenForm.GroupIndicator = null;
                    _container?.RemoveScreenFromIndex(this);
                }
                FormDescription = null;
                _currentScreenForm = _project.GetForm(FormName) as IFormViewModel;
                if (_currentScreenForm != null)
                {
                    if (UsedInViewer) { _currentScreenForm.GroupIndicator = GroupIndicator; }
                    FormDescription = _currentScreenForm.Description;
                    _container?.AddScreenToIndex(this);
                }
                if (FormDescription.Nothing()) { FormDescription = FormName; }
            }
            else
            {
                if (UsedInViewer && _currentScreenForm != null)
                {
                    _currentScreenForm.GroupIndicator = null;
                    _container?.RemoveScreenFromIndex(this);
                }
                _currentScreenForm = null;
                FormDescription = null;
            }
            OnPropertyChanged("CurrentScreenForm");
        }

        private void Remove(BaseScreenViewModel screen)
        {
            if (screen != null)
            {
                _model.Remove(screen.Model);

                this.NavigationalHierarchy.Remove(screen);

                if (_container != null && _container.SelectedScreen == screen)
                {
                    var first = this.NavigationalHierarchy.FirstOrDefault();
                    if (first != null){ first.IsChecked = true; } 
                    else { IsChecked = true; }
                }
            }
        }


        protected virtual void Checked()
        {
            _container.Checked(this);
        }

        public BaseScreenViewModel GetLeftScreen()
        {
            if (_owner != null)
            {
                int position = _owner.NavigationalHierarchy.IndexOf(this);
                if (position > 0)
                {
                    return _owner.NavigationalHierarchy[position - 1];
                }
            }
            return null;
        }

        public BaseScreenViewModel GetUpScreen()
        {
            return _owner;
        }

        public BaseScreenViewModel GetDownScreen()
        {
            return this.NavigationalHierarchy.FirstOrDefault();
        }

        public BaseScreenViewModel GetRightScreen()
        {
            if (_owner != null)
            {
                int position = _owner.NavigationalHierarchy.IndexOf(this);
                if (position < _owner.NavigationalHierarchy.Count - 1)
                {
                    return _owner.NavigationalHierarchy[position + 1];
                }
            }
            return null;
        }

        private void RebuildCurrentScreen()
        {
            CurrentScreen.Clear();

            if (CurrentScreenForm != null)
            {
                CurrentScreen.Add(CurrentScreenForm);
            }
        }

        private void RebuildFormOwnHierarchy()
        {
            if (CurrentScreenForm != null)
            {
                CurrentScreenForm.Owner = _owner?.CurrentScreenForm;

                CurrentScreenForm.OwnHierarchy.Clear();

                foreach (var screen in NavigationalHierarchy)
                {
                    if (screen.CurrentScreenForm != null)
                    {
                        CurrentScreenForm.OwnHierarchy.Add(screen.CurrentScreenForm);
                    }
                }
            }
        }

        private bool CanAddScreen(object parameter) => true;
        private void AddScreen(object parameter)
        {
            BaseScreenModel screen = _model.AddScreen();
            if (screen != null)
            {
                NavigationalHierarchy.Add(new BaseScreenViewModel(this, _container, screen, _project, _eventsBus));
            }
        }

        protected virtual bool CanRemove(object parameter) => true;
        private void Remove(object parameter)
        {
            _container?.RemoveScreenFromIndex(this);

            if (_owner != null) { _owner.Remove(this); }
        }

        private bool CanResetForm(object parameter) => this.CurrentScreenForm != null;
        private void ResetForm(object parameter)
        {
            this.CurrentScreenForm = null;
        }
    }
}
