/*
 * Describes one display: a read-only device name and native size, plus an editable use flag,
 * target width and height, and four offsets with their own checked flag.
 */
namespace Trainer.App.Editor.Interfaces;

public interface IScreenViewModel
{
    string DeviceName { get; }
    int ScreenWidth { get; }
    int ScreenHeight { get; }
    bool IsChecked { get; set; }
    bool IsOffsetChecked { get; set; }

    public int Width { get; set; }
    public int Height { get; set; }
    public int LeftOffset { get; set; }
    public int TopOffset { get; set; }
    public int WidthOffset { get; set; }
    public int HeightOffset { get; set; }
}
