/*
 * Presents a FontOptionsModel as typed WPF font values for binding. Each getter converts from the
 * model's stored text on every read, and each setter writes the converted text back to the model
 * and then raises a change notification. The model itself is the only state, so other code holding
 * the same model sees every change.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Shared.MvvmHelpers;

namespace Shared.FontOptions.ViewModel {
    //-----------------------------------------------------------------
    public sealed class FontOptionsViewModel : ViewModelBase {
//-----------------------------------------------------------------

FontOptionsModel _model;

public FontFamily FamilyName {
    set {
        _model.FamilyName = value.ToString();
        OnPropertyChanged(nameof(FamilyName));
    }
    get {
        // A new FontFamily is built on every read, so two reads return different instances.
        return new FontFamily(_model.FamilyName);
    }
}
public double Size {
    set {
        _model.Size = value;
        OnPropertyChanged(nameof(Size));
    }
    get {
        return _model.Size;
    }
}
public FontWeight Weight {
    set {
        // Only the text form is kept, and the getter turns it back into a weight through
        // FontHelper.
        _model.Weight = value.ToString();
        OnPropertyChanged(nameof(Weight));
    }
    get {
        // A stored name that FontHelper does not recognise reads as Normal, while the model keeps
        // the original text until the setter replaces it.
        return FontHelper.GetFontWeight(_model.Weight);
    }
}
public FontStyle Style {
    set {
        _model.Style = value.ToString();
        OnPropertyChanged(nameof(Style));
    }
    get {
        return FontHelper.GetFontStyle(_model.Style);
    }
}

public FontOptionsViewModel(FontOptionsModel model) {
    // A model is required, because every property reads and writes through it.
    _model = model ?? throw new ArgumentNullException("FontOptionsViewModel argument model is null.");
}

    //-----------------------------------------------------------------
    }
    //-----------------------------------------------------------------
}
