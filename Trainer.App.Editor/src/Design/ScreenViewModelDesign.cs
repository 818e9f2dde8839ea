/*
 * Supplies an IScreenViewModel with fixed values for design-time views. It can copy a WinForms
 * Screen, or fill placeholder values for the designer. Both constructors check the screen, set the
 * target size to the full screen size, leave the offsets unchecked and zero, and bind
 * SetSizeToMaxCommand to the shared ViewCommand.ClampCan instance.
 */
using Shared.MvvmHelpers;
using System.Windows.Forms;
using System.Windows.Input;
using Trainer.App.Editor.Interfaces;

namespace Trainer.App.Editor.Design;

public sealed class ScreenViewModelDesign : IScreenViewModel
{
    public string DeviceName { get; }
    public int ScreenWidth { get; }
    public int ScreenHeight { get; }

    public bool IsChecked { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public bool IsOffsetChecked { get; set; }
    public int LeftOffset { get; set; }
    public int TopOffset { get; set; }
    public int WidthOffset { get; set; }
    public int HeightOffset { get; set; }

    public ICommand SetSizeToMaxCommand { get; private set; }

    public ScreenViewModelDesign(Screen screen)
    {
        SetSizeToMaxCommand = ViewCommand.ClampCan;

        DeviceName = screen.DeviceName;
        // Bounds is the screen's full pixel size, including any area a taskbar covers, unlike
        // WorkingArea.
        ScreenWidth = screen.Bounds.Width;
        ScreenHeight = screen.Bounds.Height;

        IsChecked = true;
        // The target size starts equal to the native size, so a 2560x1440 screen yields Width 2560
        // and Height 1440 with all offsets at 0.
        Width = screen.Bounds.Width;
        Height = screen.Bounds.Height;
        IsOffsetChecked = false;
        LeftOffset = 0;
        TopOffset = 0;
        WidthOffset = 0;
        HeightOffset = 0;
    }

    public ScreenViewModelDesign() //for designer
    {
        SetSizeToMaxCommand = ViewCommand.ClampCan;

        DeviceName = "DISPLAY";
        ScreenWidth = 1920;
        ScreenHeight = 1080;

        IsChecked = true;
        Width = 1920;
        Height = 1080;
        IsOffsetChecked = false;
        LeftOffset = 0;
        TopOffset = 0;
        WidthOffset = 0;
        HeightOffset = 0;
    }
}
