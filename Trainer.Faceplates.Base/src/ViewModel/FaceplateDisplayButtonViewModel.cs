/*
 * Wraps a FaceplateDisplayButton, passing ItemPath, Text and IsHide straight through to it and
 * raising a change notification on each set. Its command opens another item's faceplate by looking
 * up ItemPath in the button's Project.
 */
using System.Windows.Input;
using Shared.MvvmHelpers;

namespace Trainer.Faceplates.Base.ViewModel
{
    /// <summary>
    /// Кнопка открытия фейсплейта другого элемента (регулятора) по пути ItemPath.
    /// </summary>
    public class FaceplateDisplayButtonViewModel : ViewModelBase
    {
        private readonly FaceplateDisplayButton _button;

        public string ItemPath
        {
            get => _button.ItemPath;
            set { _button.ItemPath = value; OnPropertyChanged(nameof(ItemPath)); }
        }

        public string Text
        {
            get => _button.Text;
            set { _button.Text = value; OnPropertyChanged(nameof(Text)); }
        }

        public bool IsHide
        {
            get => _button.IsHide;
            set { _button.IsHide = value; OnPropertyChanged(nameof(IsHide)); }
        }

        public ICommand ShowFaceplateCommand { get; }

        public FaceplateDisplayButtonViewModel(FaceplateDisplayButton button)
        {
            _button = button;
            // Enabled only with a non-empty path and an attached Project; the lookup itself can
            // still find nothing.
            ShowFaceplateCommand = new ViewCommand(ShowFaceplate, () => !string.IsNullOrEmpty(ItemPath) && _button.Project != null);
        }

        private void ShowFaceplate()
        {
            // If the path resolves to no item, nothing opens and no error is raised.
            _button.Project?.GetItem(ItemPath)?.ShowFaceplate();
        }
    }
}
