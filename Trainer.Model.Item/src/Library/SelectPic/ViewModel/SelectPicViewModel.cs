/*
 * View model for SelectPicItem in both the editor and the viewer. ImageSources mirrors the model's
 * picture list in the same order, and adding, removing and clearing always update both lists
 * together. In the editor the first picture starts selected. In the viewer, each value read from
 * the main binding selects the picture whose trigger matches it. A change to UsingFullPaths is
 * passed down to every child, so that all stored paths switch form.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Shared.MvvmHelpers;
using Trainer.CustomEventArgs;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.SelectPic.ViewModel
{
    public sealed class SelectPicViewModel : FormItemViewModel
    {
        #region "Properties"

        private readonly SelectPicItem _selectPicItem;
        private PicItemViewModel _selectedImage;

        /// <summary>
        /// Kept in the same order as the model list; child titles number themselves from their
        /// index here.
        /// </summary>
        public ObservableCollection<PicItemViewModel> ImageSources { get; }

        public PicItemViewModel SelectedImage
        {
            get => _selectedImage;
            set
            {
                // Notifies only on a real change, so repeated reads of the same value do not
                // refresh the view.
                if (_selectedImage != value)
                {
                    _selectedImage = value;
                    OnPropertyChanged();
                }
            }
        }
        
        public Stretch ImageStretch
        {
            get => _selectPicItem.ImageStretch;
            set
            {
                _selectPicItem.ImageStretch = value;
                OnPropertyChanged();
            }
        }

        public StretchDirection ImageStretchDirection
        {
            get => _selectPicItem.ImageStretchDirection;
            set
            {
                _selectPicItem.ImageStretchDirection = value;
                OnPropertyChanged();
            }
        }

        public override bool UsingFullPaths
        {
            get => _usingFullPaths;
            set
            {
                _usingFullPaths = value;

                // Each child rewrites its own stored path in the new form when its flag changes.
                foreach (var item in ImageSources)
                {
                    item.UsingFullPaths = value;
                }
            }
        } 

        public ICommand AddImageCommand { get; set; }

        public ICommand ClearImagesCommand { get; set; }
        
        #endregion

        /// <exception cref="ArgumentNullException">SelectPicViewModel argument selectPicItem is null.</exception>
        public SelectPicViewModel(SelectPicItem selectPicItem) : base(selectPicItem)
        {
            _selectPicItem = selectPicItem ?? throw new ArgumentNullException("SelectPicViewModel argument selectPicItem is null.");

            ImageSources = new ObservableCollection<PicItemViewModel>();

            foreach (var item in _selectPicItem.ImageSources)
            {
                // Passing this as owner enables each child's remove command and numbered title.
                ImageSources.Add(new PicItemViewModel(item, this));
            }

            // In the viewer nothing is selected until the first value is read from the binding.
            if (!UsedInViewer)
            {
                SelectedImage = ImageSources.FirstOrDefault();
            }
    
            AddImageCommand = new ViewCommand(ExecuteAddImage, _ => true);

            // Clearing is enabled only while there is at least one picture.
            ClearImagesCommand = new ViewCommand(ExecuteClearImages, _ => ImageSources.Count > 0);
        }

        public override BaseFormItemViewModel Copy()
        {
            // Deep-copies the model, and the constructor rebuilds children and selection for the
            // copy.
            return new SelectPicViewModel(_selectPicItem.Copy() as SelectPicItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return New<SelectPicItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public void RemovePicItem(PicItem model, PicItemViewModel viewModel)
        {
            // Removes the entry from both lists so they stay parallel.
            ImageSources.Remove(viewModel);

            _selectPicItem.ImageSources.Remove(model);

            if (SelectedImage == viewModel)
            {
                SelectedImage = null;
            }

            // Later items move up one place, so their numbers change: removing item 2 of 3 turns
            // the old "3." into "2.".
            foreach (var i in ImageSources)
            {
                i.OnPropertyChanged(nameof(PicItemViewModel.Title));
            }
        }

        public override string ToString()
        {
            return _selectPicItem.ItemName;
        }

        private void ExecuteAddImage(object parameter)
        {
            PicItem picItem = new();

            _selectPicItem.ImageSources.Add(picItem);

            // The new child takes the current path mode, so its path is stored in the same form as
            // the others.
            ImageSources.Add(new PicItemViewModel(picItem, this) { UsingFullPaths = UsingFullPaths });
        }

        private void ExecuteClearImages(object parameter)
        {
            ImageSources.Clear();

            // Clears the model list as well, so the saved item keeps no pictures.
            _selectPicItem.ImageSources.Clear();

            SelectedImage = null;
        }

        protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            int switchValue = args.ToInt();

            // If several pictures share a trigger, the last one wins: with triggers [-1, 0, 5, 5],
            // a read of 5 selects the fourth picture. A value with no match clears the selection.
            SelectedImage = ImageSources.LastOrDefault(e => e.Trigger == switchValue);
        }
        
    }
}
