/*
 * Picks one of two bound texts using a boolean. values[0] is the flag, values[1] is the text for
 * true and values[2] is the text for false. If the chosen text is null or empty, a resource string
 * for that state is used instead.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows.Data;

    [ValueConversion(typeof(bool), typeof(string))]
    public class SwitchConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Fewer than three values throws an index error. Non-bool or non-string entries throw
            // on these casts.
            var flg = (bool)values[0];
            var onVal = (string)values[1];
            var offVal = (string)values[2];

            if (flg)
            {
                if (string.IsNullOrEmpty(onVal))
                {                    
                    return CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties.Resources.COMMON_0003;
                }
                else
                {
                    return onVal;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(offVal))
                {
                    return CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties.Resources.COMMON_0004;
                }
                else
                {
                    return offVal;
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
