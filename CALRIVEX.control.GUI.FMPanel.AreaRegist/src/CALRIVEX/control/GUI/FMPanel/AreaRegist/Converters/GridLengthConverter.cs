/*
 * Sizes a grid row or column from a flag. True gives it one star share of the remaining space, and
 * false lets it shrink to fit its content.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    [ValueConversion(typeof(bool), typeof(GridLength))]
    public class GridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-boolean value throws on unboxing.
            var isVisibility = (bool)value;

            if (isVisibility)
                return new GridLength(1, GridUnitType.Star);
            else
                return GridLength.Auto;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
