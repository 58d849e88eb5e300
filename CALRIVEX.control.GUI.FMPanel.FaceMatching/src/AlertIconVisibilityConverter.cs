/*
 * Shows the alert icon whenever the shared notify settings hold a face alarm deletion error
 * message, and hides it otherwise.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Windows;
using System.Windows.Data;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching
{
    public class AlertIconVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value is ignored, so a null or empty message alone leaves the icon Hidden.
            Visibility ret = Visibility.Hidden;
            if (!string.IsNullOrEmpty(CommonUtil.SettingNotifyItem.FaceAlarmDeleteErrorMessage))
            {
                ret = Visibility.Visible;
            }
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
