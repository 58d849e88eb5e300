/*
 * Supplies WPF value converters that turn display settings and search values into brushes,
 * heights, visibility and text for bindings. Visibility states are compared with
 * KnowWhoDispSetting.DISP_STATE_FALSE, and DispValueConverter maps a sent value back to its label
 * through a KnowWhoDispValue list. The multi-value converters that do real work catch all
 * exceptions and return a default or a partly built result when inputs are missing or of the wrong
 * type. The two single-value converters and CommandParametersConverter have no such guard.
 * ConvertBack maps nothing back: the multi-value converters return null and the single-value ones
 * return 0.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// ボーダー色変換クラス
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(SolidColorBrush))]
    public class BorderColorConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // This default gray is used for columns in the second half and for any input that
            // fails the int casts.
            SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(0xff, 0xa0, 0xa0, 0xa0));
            try
            {
                int columnIndex = (int)values[0];
                int columnCount = (int)values[1];

                // Integer division picks the first half. With 5 columns, 5/2 is 2, so indexes 0
                // and 1 get the lighter gray and indexes 2 to 4 keep the default. With 1 column,
                // no index qualifies.
                if (columnIndex < (columnCount / 2))
                {
                    brush = new SolidColorBrush(Color.FromArgb(0xff, 0xb4, 0xb4, 0xb4));
                }
            }
            catch
            {
            }

            return brush;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 表示状態から粒度への変換クラス
    /// </summary>
    [ValueConversion(typeof(int), typeof(String))]
    public class IntToRowHeightConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The result is text, not a number: "0" when hidden, otherwise the ConverterParameter
            // string unchanged, so a parameter of "30" gives "30".
            String rowHeight = "0";
            // The value is boxed, so Equals matches only a boxed int 0. Any other value, including
            // a zero of another numeric type, counts as shown.
            if (!value.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
            {
                rowHeight = (String)parameter;
            }
            return rowHeight;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return 0;
        }
    }

    /// <summary>
    /// 表示状態からVisibilityへの変換クラス
    /// </summary>
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class IntToVisibilityConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Collapsed is used rather than Hidden, so a hidden item also gives up its layout
            // space.
            Visibility visibility = Visibility.Collapsed;
            if (!value.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
            {
                visibility = Visibility.Visible;
            }
            return visibility;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return 0;
        }
    }

    /// <summary>
    /// 表示値変換クラス
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(String))]
    public class DispValueConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            ObservableCollection<KnowWhoDispValue> dispValueList = null;
            String text = "";

            try
            {
                // Inputs are sorted by type, not by position. The last collection and the last
                // string seen are used, and inputs of any other type are ignored.
                foreach (var value in values)
                {
                    if (value is ObservableCollection<KnowWhoDispValue>)
                    {
                        dispValueList = (ObservableCollection<KnowWhoDispValue>)value;
                    }
                    else if (value is String)
                    {
                        text = (String)value;
                    }
                }

                try
                {
                    // If no collection is among the inputs, dispValueList is null and Where
                    // throws. The inner catch then returns the raw text unchanged, and the same
                    // happens when a compared entry has a null SendValue.
                    var values1 = dispValueList.Where(p => p.SendValue.Equals(text));

                    // Only the first match is used. For example, with entries {"1":"Male"} and
                    // {"2":"Female"}, text "2" gives "Female" and text "9" gives "-".
                    if (values1 != null && values1.Count() > 0)
                    {
                        text = values1.ToArray()[0].DispText;
                    }
                    else
                    {
                        text = "-";
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }

            return text;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 男性女性結果用詳細項目名変換クラス
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(String))]
    public class NameTextConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            String text = "";

            try
            {
                // Values 0 to 2 are three name parts, value 3 is the overall state and values 4 to
                // 6 are the states of the three parts. A part is added only if it is non-empty and
                // its own state is not hidden. A failed cast part way through keeps the parts
                // already joined.
                if (!((int)values[3]).Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                {
                    if (!String.IsNullOrEmpty((String)values[0]))
                    {
                        if (!((int)values[4]).Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                        {
                            text = (String)values[0];
                        }
                    }

                    if (!String.IsNullOrEmpty((String)values[1]))
                    {
                        if (!((int)values[5]).Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                        {
                            // Parts are joined by single spaces. For example, parts "A", "" and
                            // "C" with all states 1 give "A C", and the empty middle part adds no
                            // extra space.
                            if (!String.IsNullOrEmpty(text))
                            {
                                text += " ";
                            }
                            text += (String)values[1];
                        }
                    }

                    if (!String.IsNullOrEmpty((String)values[2]))
                    {
                        if (!((int)values[6]).Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                        {
                            if (!String.IsNullOrEmpty(text))
                            {
                                text += " ";
                            }
                            text += (String)values[2];
                        }
                    }
                }
            }
            catch
            {
            }

            return text;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 男性女性結果Visibility切替クラス
    /// </summary>
    [ValueConversion(typeof(int[]), typeof(String))]
    public class NameVisibilityConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            try
            {
                // Value 0 gates the rest. If it is hidden, the result stays Collapsed whatever the
                // others hold; otherwise any one of values 1 onward that is not hidden makes the
                // result Visible.
                if (!values[0].Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                {
                    for (int i = 1; i < values.Length; i++)
                    {
                        if (!values[i].Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                        {
                            visibility = Visibility.Visible;
                        }
                    }
                }
            }
            catch
            {
            }

            return visibility;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 男性女性結果表示域高さ変換クラス
    /// </summary>
    [ValueConversion(typeof(int[]), typeof(GridLength))]
    public class NameRowHeightConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            int rowHeight = 0;

            try
            {
                // This fixed height for the name line is added once, on top of the per-item
                // heights.
                int nameHeight = 28;
                if (!values[0].Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                {
                    for (int i = 1; i < values.Length; i++)
                    {
                        // Unlike the other converters, this one counts only a boxed int equal to
                        // exactly 1, so other non-zero states add no height.
                        if (values[i].Equals(1))
                        {
                            rowHeight += Int32.Parse((String)parameter);
                        }
                    }

                    // For example, parameter "24" with values [1, 1, 0, 1] gives 24 + 24 + 28 =
                    // 76. If no item counts, the row stays at 0 rather than 28. A parameter that
                    // is not an integer throws at the first match, and the result is 0.
                    if (!rowHeight.Equals(0))
                    {
                        rowHeight += nameHeight;
                    }
                }
            }
            catch
            {
            }

            return new GridLength(rowHeight);
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 表示値から表示用文字列への変換クラス
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(String))]
    public class ValueToDispTypeConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            String text = "";

            try
            {
                // Value 0 is the data type, value 1 is the value text and value 2 is an int array
                // of four pull-down settings. Text of any type other than "date" is returned as it
                // is, and a null value gives an empty string.
                if (values[1] != null)
                {
                    text = (String)values[1];
                    if (((String)values[0]).Equals("date"))
                    {
                        //yyyy/mm/dd
                        int start = ((int[])values[2])[0];//プルダウン開始年
                        int end = ((int[])values[2])[1];//プルダウン終了年
                        int type = ((int[])values[2])[2];//プルダウン種別
                        int order = ((int[])values[2])[3];//プルダウン表示順
                        // The date is parsed with the invariant culture, and the arguments are
                        // passed in the order order, end year, start year. If parsing or
                        // formatting fails, the catch returns the unformatted text already held in
                        // text.
                        text = DateTimeUtil.GetFormatedDay(DateTime.Parse(text, CultureInfo.InvariantCulture), order, end, start);
                    }
                }
            }
            catch
            {
            }

            return text;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    [ValueConversion(typeof(Object[]), typeof(Object[]))]
    public class CommandParametersConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // The ConverterParameter is appended after all bound values, so bound values a and b
            // with parameter "x" give [a, b, "x"] as one array.
            var parameters = new List<Object>(values) { parameter };
            return parameters.ToArray();
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
