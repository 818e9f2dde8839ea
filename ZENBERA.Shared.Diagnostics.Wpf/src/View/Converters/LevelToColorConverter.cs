/*
 * Converts a Serilog severity into a fixed display colour for bindings, one colour for each of the
 * six levels and transparent for anything else. The conversion runs one way only, and converting
 * back throws.
 */
using ZENBERA.Shared.Diagnostics.Wpf.ViewModel;
using Serilog.Events;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace ZENBERA.Shared.Diagnostics.Wpf.View.Converters;

[ValueConversion(typeof(LogEventLevel), typeof(Color))]
public class LevelToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The cast requires the bound value to be a LogEventLevel. A null or a value of another
        // type throws here and never reaches the default branch.
        var level = (LogEventLevel)value;
        switch (level)
        {
            case LogEventLevel.Information:
                {
                    return Colors.Green;
                }            
            case LogEventLevel.Error:
                {
                    return Colors.Red;
                }            
            case LogEventLevel.Warning:
                {
                    return Colors.OrangeRed;
                }            
            case LogEventLevel.Debug:
                {
                    return Colors.SkyBlue;
                }            
            case LogEventLevel.Verbose:
                {
                    return Colors.Blue;
                }            
            case LogEventLevel.Fatal:
                {
                    return Colors.DarkRed;
                }
            // Reached only by numeric values outside the named levels, for example
            // (LogEventLevel)42.
            default:
                {
                    return Colors.Transparent;
                }
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
