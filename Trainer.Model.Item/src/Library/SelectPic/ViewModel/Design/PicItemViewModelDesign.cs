/*
 * Holds a sample entry for one image in a picture list: an image path, a trigger number, an
 * availability flag that is always true, and two commands. Title has no setter and no assignment
 * here, so it keeps its default null.
 */
using System.Windows.Input;
using Shared.MvvmHelpers;

namespace Trainer.Model.Item.Library.SelectPic.ViewModel.Design;

public sealed class PicItemViewModelDesign
{
    public string Title { get; }
    
    public string ImageSource { get; set; }
    
    public int Trigger { get; set; }

    public bool ImageAvailable => true;
    
    public ICommand OpenImageCommand { get; set; }
    
    public ICommand RemoveCommand { get; set; }

    public PicItemViewModelDesign()
    {
        // Both commands can always execute, and their handlers are empty, so invoking them changes
        // nothing.
        OpenImageCommand = new ViewCommand(ExecuteOpenImageCommand, _ => true);
        RemoveCommand = new ViewCommand(ExecuteRemove, _ => true);
    }

    private void ExecuteOpenImageCommand(object parameter)
    {
    }

    private void ExecuteRemove(object parameter)
    {
    }
}
