/*
 * Shows an element only when the bound value's text equals the converter parameter's text.
 * Otherwise it hides the element but keeps its layout space.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    [ValueConversion(typeof(object), typeof(Visibility))]
    public class EqualVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The comparison uses ToString, so 5 and "5" match. A null value or a null parameter
            // throws.
            if (value.ToString() == parameter.ToString())
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
