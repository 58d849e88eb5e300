/*
 * WPF value converter that maps a bound value to a control height of 40, or to 0 when the value is
 * an int and CommonUtil.IsFMVerSupportAlmDel reports that the FM unit version does not support
 * deleted alarms, collapsing the area of the "deleted included" checkbox.
 */
using System;
using System.Windows.Data;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// FMユニットのバージョンにより削除済を含むコントロールの高さを変更する
    /// </summary>
    public class FMUnitVerToHeight : IValueConverter
    {
        /// <summary>
        /// FMユニットのバージョンにより削除済を含むコントロールの高さを返却する
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double height = (double)40;

            //サポートしているかどうか
            //（「削除済み」チェックボックスのイメージは、FMユニットのバージョンにより表示しない仕様となっているのでその回避策）
            if ((value is int) && !CommonUtil.IsFMVerSupportAlmDel())
            {
                // Only an int value with an unsupported version gets here; any other value, null
                // included, keeps 40.
                height = 0;
            }

            return height;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null, so this converter passes no value back to the binding source.
            return null;
        }
    }
}
