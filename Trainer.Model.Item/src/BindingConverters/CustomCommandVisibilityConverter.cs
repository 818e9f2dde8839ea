/*
 * Maps a CustomCommand binding value to Visible or Collapsed by comparing it with the
 * CustomCommand given as the converter parameter. Equal commands give Visible and different ones
 * give Collapsed; the conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Trainer.Model.Item.BindingConverters
{
    // Конвертер видимости для контрола управления по выбранному по таб-контролу значению
    [ValueConversion(typeof(CustomCommand), typeof(Visibility))]
    public class CustomCommandVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CustomCommand itemCommandType)
            {
                if (parameter is CustomCommand controlCommandType)
                {
                    if (itemCommandType == controlCommandType)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
            // This is reached when the value or the parameter is not a CustomCommand, including
            // null or a parameter written as plain text, so the control stays shown.
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
