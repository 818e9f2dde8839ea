/*
 * Wraps one PicItem for editing. The path is stored through BaseViewModel's conversion, in either
 * full or converted form depending on UsingFullPaths, and is always returned as a full path. The
 * title is numbered by the item's position in the owner's list. The open command picks a file,
 * stores it, and saves the choice as the last opened image in editor settings. The remove command
 * hands the item back to the owning SelectPicViewModel, which updates both its own list and the
 * model list.
 */
using System;
using System.IO;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.InputDialogs.StandartDialogs;
using Trainer.Model.ViewModel;
using Trainer.Settings;

namespace Trainer.Model.Item.Library.SelectPic.ViewModel
{
    public sealed class PicItemViewModel : ViewModelBase
    {
        #region "Properties"

        private readonly PicItem _picItem;
        private bool _usingFullPaths;
        /// <summary>
        /// Settings are opened once for each view model and saved again after each successful file
        /// choice.
        /// </summary>
        private readonly TrainerEditorSettings _settings = TrainerEditorSettings.Open();
        private SelectPicViewModel _owner;

        public string Title
        {
            get
            {
                if (_owner != null)
                {
                    // The number comes from the item's current position, so the third picture
                    // shows as "3. name.png"; if the item is not in the owner's list, IndexOf
                    // returns -1 and the title starts with "0.".
                    return ImageAvailable
                        ? $"{_owner.ImageSources.IndexOf(this) + 1}. {Path.GetFileName(ImageSource)}"
                        : $"{_owner.ImageSources.IndexOf(this) + 1}. [Файл не выбран]";
                }

                // With no owner there is no position to show, so only the file name or the
                // placeholder appears.
                return ImageAvailable 
                    ? Path.GetFileName(ImageSource) ?? ""
                    : "[Файл не выбран]";
            }
        }

        public string ImageSource
        {
            // The stored path may not be in full form; reads always expand it, so Title and
            // ImageAvailable work with a full path.
            get => BaseViewModel.GetFullPath(_picItem.ImageSource);
            set
            {
                // Stored in the form selected by UsingFullPaths; ImageAvailable and Title derive
                // from the path, so they are raised too.
                _picItem.ImageSource = BaseViewModel.ConvertPath(value, UsingFullPaths);

                OnPropertyChanged();
                OnPropertyChanged(nameof(ImageAvailable));
                OnPropertyChanged(nameof(Title));
            }
        }

        public int Trigger
        {
            get => _picItem.Trigger;
            set
            {
                _picItem.Trigger = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Checks the disk on every read, so a file deleted after it was chosen makes this false
        /// without any notification.
        /// </summary>
        public bool ImageAvailable => !string.IsNullOrEmpty(ImageSource) && File.Exists(ImageSource);

        public bool UsingFullPaths
        {
            get => _usingFullPaths;
            set
            {
                _usingFullPaths = value;

                // Reassigning the full path through the setter rewrites the stored value in the
                // newly selected form; empty paths are left alone.
                if (!string.IsNullOrEmpty(_picItem.ImageSource))
                {
                    ImageSource = ImageSource;
                }
            }
        }
        
        public ICommand OpenImageCommand { get; set; }

        public ICommand RemoveCommand { get; set; }

        #endregion

        /// <exception cref="ArgumentNullException">PicItemViewModel argument picItem is null.</exception>
        public PicItemViewModel(PicItem picItem, SelectPicViewModel owner)
        {
            _picItem = picItem ?? throw new ArgumentNullException("PicItemViewModel argument picItem is null.");

            _owner = owner;

            OpenImageCommand = new ViewCommand(ExecuteOpenImageCommand, _ => true);

            // Removal needs an owner to update the lists, so the command is disabled without one.
            RemoveCommand = new ViewCommand(ExecuteRemove, _ => _owner != null);
        }

        private void ExecuteOpenImageCommand(object parameter)
        {
            // The dialog opens at the last image chosen in any picture item, as remembered in the
            // settings.
            string fileName = WindowsDialogs.SelectFileToOpen(_settings.LastOpenedItemImage, defaultExt: string.Empty, filter: "Images|*.bmp;*.gif;*.jpg;*.png");

            // A cancelled dialog or a missing file leaves the item and the settings unchanged.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) return;

            ImageSource = fileName;

            _settings.LastOpenedItemImage = fileName;

            TrainerEditorSettings.Save(_settings);
        }


        private void ExecuteRemove(object parameter)
        {
            if (_owner != null)
                _owner.RemovePicItem(_picItem, this);
        }
    }
}
