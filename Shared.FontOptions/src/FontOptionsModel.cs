/*
 * Holds font settings as serializable plain values, keeping weight and style as the ToString text
 * of WPF values, which FontHelper turns back into typed values.
 */
using System;
using System.Windows;

namespace Shared.FontOptions {
    //-----------------------------------------------------------------
    [Serializable]
    public class FontOptionsModel {
//-----------------------------------------------------------------

public string FamilyName { set; get; }
public double Size { set; get; }
public string Weight { set; get; }
public string Style { set; get; }

/// <summary>
/// The defaults are Segoe UI at size 12, SemiBold and Normal.
/// </summary>
public FontOptionsModel() {
    FamilyName = "Segoe UI";
    Size = 12;
    Weight = FontWeights.SemiBold.ToString();
    Style = FontStyles.Normal.ToString();
}

    //-----------------------------------------------------------------
    }
    //-----------------------------------------------------------------
}
