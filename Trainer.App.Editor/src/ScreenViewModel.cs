/*
 * Exposes one monitor's window size and offsets for the viewer, backed by a ScreenSettings entry
 * inside a TrainerViewerSettings object shared with other instances. Every setter follows the same
 * path: it checks the value, writes it into the entry, raises a property change and saves the
 * whole settings object at once. The constructor finds the entry whose DeviceName matches the
 * monitor's name, or creates one and appends it to the shared list.
 */
using System.Linq;
using System.Windows.Input;
using Shared.MvvmHelpers;
using Trainer.App.Editor.Interfaces;
using Trainer.Settings;
using Screen = System.Windows.Forms.Screen;

namespace Trainer.App.Editor;

/// <summary>
/// ViewModel экрана
/// </summary>
public sealed class ScreenViewModel : ViewModelBase, IScreenViewModel
{
    private TrainerViewerSettings _settings;
    private ScreenSettings _screenSettings;
    private Screen _screen = null;

    /// <summary>
    /// These null-tolerant getters give null or 0 when no screen is held.
    /// </summary>
    public string DeviceName => _screen?.DeviceName;

    public int ScreenWidth => _screen?.Bounds.Width ?? 0;
    public int ScreenHeight => _screen?.Bounds.Height ?? 0;

    public bool IsChecked
    {
        get => _screenSettings.IsChecked;
        set
        {
            // Saving only on an actual change avoids a write when a binding pushes back the same
            // value.
            if (_screenSettings.IsChecked != value)
            {
                _screenSettings.IsChecked = value;
                OnPropertyChanged(nameof(IsChecked));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }

    public int Width
    {
        get => _screenSettings.MainWindowWidth;
        set
        {
            // Accepts widths above 640 up to the monitor's width; on a 1920-wide screen, 640 and
            // 1921 are ignored without notification, while 1920 is stored. Unlike IsChecked, an
            // in-range value equal to the current one is still saved.
            if (value > 640 && value <= _screen.Bounds.Width)
            {
                _screenSettings.MainWindowWidth = value;
                OnPropertyChanged(nameof(Width));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }
    public int Height
    {
        get => _screenSettings.MainWindowHeight;
        set
        {
            // Same rule as Width with a lower bound of 320, so 320 is rejected and 321 is
            // accepted.
            if (value > 320 && value <= _screen.Bounds.Height)
            {
                _screenSettings.MainWindowHeight = value;
                OnPropertyChanged(nameof(Height));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }

    public bool IsOffsetChecked
    {
        get => _screenSettings.IsOffsetChecked;
        set
        {
            if (_screenSettings.IsOffsetChecked != value)
            {
                _screenSettings.IsOffsetChecked = value;
                OnPropertyChanged(nameof(IsOffsetChecked));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }

    public int LeftOffset
    {
        get => _screenSettings.MainWindowLeftOffset;
        set
        {
            // Inclusive range of -25 to 25; values outside it are dropped silently.
            if (value is >= -25 and <= 25)
            {
                _screenSettings.MainWindowLeftOffset = value;
                OnPropertyChanged(nameof(LeftOffset));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }
    public int TopOffset
    {
        get => _screenSettings.MainWindowTopOffset;
        set
        {
            if (value is >= -25 and <= 25)
            {
                _screenSettings.MainWindowTopOffset = value;
                OnPropertyChanged(nameof(TopOffset));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }

    public int WidthOffset
    {
        get => _screenSettings.MainWindowWidthOffset;
        set
        {
            // The size offsets allow twice the range of the position offsets: -50 to 50 inclusive.
            if (value is >= -50 and <= 50)
            {
                _screenSettings.MainWindowWidthOffset = value;
                OnPropertyChanged(nameof(WidthOffset));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }
    public int HeightOffset
    {
        get => _screenSettings.MainWindowHeightOffset;
        set
        {
            if (value is >= -50 and <= 50)
            {
                _screenSettings.MainWindowHeightOffset = value;
                OnPropertyChanged(nameof(HeightOffset));

                TrainerViewerSettings.Save(_settings);
            }
        }
    }

    public ICommand SetSizeToMaxCommand { get; private set; }

    public ScreenViewModel(Screen screen, TrainerViewerSettings settings)
    {
        _screen = screen;
        _settings = settings;

        SetSizeToMaxCommand = new ViewCommand(SetSizeToMax, CanSetSizeToMax);

        // Match is by device name, and the first entry wins. A newly created entry joins the
        // shared list but is written to disk only when some setter later saves.
        _screenSettings = _settings.ViewerOnScreens.FirstOrDefault(e => e.DeviceName.Equals(screen.DeviceName));
        if (_screenSettings == null)
        {
            _screenSettings = new ScreenSettings() { DeviceName = screen.DeviceName };

            _settings.ViewerOnScreens.Add(_screenSettings);
        }
    }

    private void SetSizeToMax(object parameter)
    {
        // Both assignments go through the setters, so they pass their range checks (the upper
        // bound is inclusive) and each one saves the settings.
        Width = _screen.Bounds.Width;
        Height = _screen.Bounds.Height;
    }
    private bool CanSetSizeToMax(object parameter)
    {
        // Enabled while either dimension differs from the monitor's bounds; e.g. a stored 1280x720
        // on a 1920x1080 screen enables it.
        return _screen.Bounds.Width != Width ||
               _screen.Bounds.Height != Height;
    }
}
