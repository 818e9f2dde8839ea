/*
 * Converts a font weight or style name back into the matching predefined WPF value, so settings
 * stored as text can be applied to controls. Each method compares the name against the ToString
 * text of every predefined value in turn and returns Normal when nothing matches.
 */
using System.Windows;

namespace Shared.FontOptions {
    //--------------------------------------------------------------------------------
    public static class FontHelper {
    //--------------------------------------------------------------------------------

public static FontWeight GetFontWeight(string name)
{
    // Matching uses string equality, which is ordinal and case-sensitive, so a name that differs
    // from the stored text only in letter case is not matched.
    if (FontWeights.Normal.ToString() == name)
        return FontWeights.Normal;
    if (FontWeights.SemiBold.ToString() == name)
        return FontWeights.SemiBold;
    if (FontWeights.Bold.ToString() == name)
        return FontWeights.Bold;
    if (FontWeights.ExtraBold.ToString() == name)
        return FontWeights.ExtraBold;
    if (FontWeights.Thin.ToString() == name)
        return FontWeights.Thin;
    if (FontWeights.ExtraLight.ToString() == name)
        return FontWeights.ExtraLight;
    if (FontWeights.Light.ToString() == name)
        return FontWeights.Light;
    if (FontWeights.Medium.ToString() == name)
        return FontWeights.Medium;
    if (FontWeights.Black.ToString() == name)
        return FontWeights.Black;
    if (FontWeights.ExtraBlack.ToString() == name)
        return FontWeights.ExtraBlack;
    // Any name that is null, empty or unknown ends up here, so callers always get a usable weight.
    return FontWeights.Normal;
}

/// <summary>
/// Works like GetFontWeight, comparing against Normal, Italic and Oblique in turn.
/// </summary>
public static FontStyle GetFontStyle(string name)
{
    if (FontStyles.Normal.ToString() == name)
        return FontStyles.Normal;
    if (FontStyles.Italic.ToString() == name)
        return FontStyles.Italic;
    if (FontStyles.Oblique.ToString() == name)
        return FontStyles.Oblique;
    // An unmatched or null name falls back to Normal, the same default that FontOptionsModel uses.
    return FontStyles.Normal;
}

    //--------------------------------------------------------------------------------
    }
    //--------------------------------------------------------------------------------
}
