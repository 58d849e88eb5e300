/*
 * Turns a bound boolean into a font weight, so a flag can make text bold. The reverse direction
 * returns null.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    [ValueConversion(typeof(bool), typeof(FontWeights))]
    public class BoldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing requires a bool, so a null or any other type throws. Bind only boolean
            // sources here.
            var b_flg = (bool)value;

            if (b_flg)
                return FontWeights.Bold;
            else
                return FontWeights.Regular;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
