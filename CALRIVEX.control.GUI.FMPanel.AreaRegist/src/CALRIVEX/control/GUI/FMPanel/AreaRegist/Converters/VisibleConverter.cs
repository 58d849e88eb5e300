/*
 * Shows the element for true. For false the parameter decides: any non-null parameter hides it and
 * keeps its space, and a null parameter collapses it. Non-boolean values throw.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class VisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            var isVisibility = (bool)value;

            if (isVisibility)
                return Visibility.Visible;
            else if (parameter != null)
                return Visibility.Hidden;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
