/*
 * Shows integers as text with zero blanked out, and parses edited text back into an integer. Empty
 * or unparsable input becomes zero, so 0 and an empty box map to each other in both directions.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows.Data;

    /// <summary>
    /// 数値格納用のコンバーターです。0以外の値を　Stringに変換する。
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class NoZeroConverter : IValueConverter
    {
        /// <summary>
        /// Source側の型から指定された型に戻る型変換を行います。
        /// </summary>
        /// <returns>値が0の場合は空文字。それ以外は値を文字列に変換します。</returns>
        /// <param name="value">型変換するデータ。</param>
        /// <param name="targetType">Bindingのターゲット プロパティの型。</param>
        /// <param name="parameter">使用する変換処理。</param>
        /// <param name="culture">ターゲットで使用するカルチャ。</param>
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // int型へ変換
            var val = (int)value;

            // For example, 0 becomes an empty string and 42 becomes "42".
            if (val == 0)
                return string.Empty;
            else
                return val.ToString();
        }

        /// <summary>
        /// ターゲット側の型からSource側の型に戻る型変換を行います。
        /// </summary>
        /// <returns>コンバートに成功した場合は変換した値。失敗した場合は0を返却する。</returns>
        /// <param name="value">ターゲットのBindingによって生成された値。</param>
        /// <param name="targetType">コンバートする型。</param>
        /// <param name="parameter">使用する変換処理。</param>
        /// <param name="culture">ターゲットで使用するカルチャ。</param>
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here because ToString is called on it. An empty string returns 0
            // without parsing.
            if (string.IsNullOrEmpty(value.ToString()))
                return 0;

            int conNum = 0;

            // TryParse uses the current culture, not the culture argument. "12" gives 12, while
            // "abc" or a number beyond the int range gives 0.
            if (int.TryParse(value.ToString(), out conNum))
                return conNum;
            else
                return 0;
        }       
    }
}
