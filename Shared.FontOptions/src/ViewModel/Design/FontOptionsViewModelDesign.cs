/*
 * Exposes the same four font properties as FontOptionsViewModel, but as typed WPF values stored
 * directly, without a model or change notification. It starts with the same defaults as
 * FontOptionsModel.
 */
using System.Windows;
using System.Windows.Media;

namespace Shared.FontOptions.ViewModel.Design {
    //-----------------------------------------------------------------
    public sealed class FontOptionsViewModelDesign {
//-----------------------------------------------------------------

public FontFamily FamilyName { set; get; }
public double Size { set; get; }
public FontWeight Weight { set; get; }
public FontStyle Style { set; get; }

/// <summary>
/// These values match the FontOptionsModel constructor, so this object shows what a newly created
/// model would look like.
/// </summary>
public FontOptionsViewModelDesign() {
    FamilyName = new FontFamily("Segoe UI");
    Size = 12;
    Weight = FontWeights.SemiBold;
    Style = FontStyles.Normal;
}

    //-----------------------------------------------------------------
    }
    //-----------------------------------------------------------------
}
