/*
 * Sample values for an image-selection item: a 75 by 25 gray item, uniform stretch in both
 * directions, an observable list of PicItemViewModelDesign entries and an optional selection. The
 * add command is always enabled, while the clear command is enabled only when the list has
 * entries. Both handlers are empty, so these commands leave the list unchanged.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Shared.MvvmHelpers;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.SelectPic.ViewModel.Design;

public sealed class SelectPicViewModelDesign : BaseFormItemViewModel
{
    public ObservableCollection<PicItemViewModelDesign> ImageSources { get; }
    
    public PicItemViewModelDesign? SelectedImage { get; set; }
    
    public Stretch ImageStretch { get; set; }
    
    public StretchDirection ImageStretchDirection { get; set; }
    
    public ICommand AddImageCommand { get; set; }
    
    public ICommand ClearImagesCommand { get; set; }

    public SelectPicViewModelDesign()
    {
        ItemWidth = 75;
        ItemHeight = 25;
        ImageStretch = Stretch.Uniform;
        // StretchDirection.Both lets the image be scaled up or down to fit.
        ImageStretchDirection = StretchDirection.Both;
        ItemColor = Colors.Gray;
        ImageSources = new ObservableCollection<PicItemViewModelDesign>();
        AddImageCommand = new ViewCommand(ExecuteAddImage, _ => true);
        // The predicate reads the live count each time it is queried: with 0 entries clearing is
        // disabled, with 1 or more it is enabled.
        ClearImagesCommand = new ViewCommand(ExecuteClearImages, _ => ImageSources.Count > 0);
    }

    public override string ToString() => "SelectPic";

    private void ExecuteAddImage(object parameter)
    {
    }

    private void ExecuteClearImages(object parameter)
    {
    }
}
