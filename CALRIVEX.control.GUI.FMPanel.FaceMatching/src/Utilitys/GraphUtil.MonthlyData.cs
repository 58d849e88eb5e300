/*
 * Builds twelve months of per-class headcount totals for a chart, starting at the month of a given
 * date. Input rows outside that window are dropped, and the rest are summed by year-month and
 * class code. Each class code from GetClassCodeArray then gets a month-by-month series, with zero
 * for months that have no rows. The result is keyed by the numeric class code in ascending order,
 * and any failure is rethrown as FaceMatchingException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    internal partial class GraphUtil
    {
        /// <summary>
        /// 指定月から12ヶ月分のデータを取得する
        /// </summary>
        /// <param name="kind">種別</param>
        /// <param name="ymd">yyyy/MM/dd</param>
        /// <param name="data">データ</param>
        /// <returns>yyyy/MMごとのヘッドカウント合計値が格納されたDictionary</returns>
        public Dictionary<int, Dictionary<string, Double>> Get1monthData(string kind, string ymd, dynamic[] data)
        {
            try
            {
                DateTime targetDate = DateTime.Parse(ymd, System.Globalization.CultureInfo.InvariantCulture);     // 対象日
                DateTime startDate = new DateTime(targetDate.Year, targetDate.Month, 1);                            // 編集開始日
                DateTime workDate = targetDate.AddMonths(11);
                // The window runs from the first day of the target month to the last day of the
                // month eleven months later, e.g. "2024/04/15" gives 2024/04/01 to 2025/03/31.
                DateTime endDate = new DateTime(workDate.Year, workDate.Month, System.DateTime.DaysInMonth(workDate.Year, workDate.Month));       // 編集終了日
                // The query is lazy, so it runs again over all of data for each class code below,
                // and every row in the window needs a parseable aggregation_date and headcount.
                var grouped = from res in data
                              where (DateTime.Parse(res.aggregation_date, System.Globalization.CultureInfo.InvariantCulture) >= startDate &&
                                     DateTime.Parse(res.aggregation_date, System.Globalization.CultureInfo.InvariantCulture) <= endDate)
                              group res by new
                              {
                                  // Formatting as yyyy/MM puts all days of a month into one group
                                  // per class code, and matches the labels built below.
                                  aggregation_date = DateTime.Parse(res.aggregation_date, System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy/MM", System.Globalization.CultureInfo.InvariantCulture),
                                  class_code = res.class_code
                              } into grouping
                              select new
                              {
                                  Key = grouping.Key,
                                  Summary = grouping.Sum(p => int.Parse(p.headcount)) // 人数を算出する
                              };

                Dictionary<int, Dictionary<string, Double>> dataList = new Dictionary<int, Dictionary<string, Double>>();
                String[] classCodeArray = GetClassCodeArray(kind);
                string[] chartStringArray = new string[12];
                int idx = 0;
                // Because endDate is the last day of the twelfth month, this loop fills exactly
                // twelve labels, from the start month onward.
                for (DateTime date = startDate; date <= endDate; date = date.AddMonths(1))
                {
                    // 指定期間の配列を作る
                    chartStringArray[idx] = date.ToString("yyyy/MM", System.Globalization.CultureInfo.InvariantCulture);
                    idx++;
                }
                foreach (var classCode in classCodeArray)
                {
                    // クラスコード毎に処理を行う
                    var grouping = grouped.Where(grp => grp.Key.class_code == classCode).ToList();
                    Dictionary<string, double> chartData = new Dictionary<string, double>();
                    foreach (string ymonth in chartStringArray)
                    {
                        // 指定期間内に処理を行う
                        dynamic[] values = grouping.Where(cls => cls.Key.aggregation_date == ymonth).ToArray();
                        // Each pair of month and class code forms at most one group, so values
                        // holds zero or one element.
                        if (chartData != null && values.Length != 0 && values[0] != null)
                        {
                            // 取得できていれば値を表示
                            chartData.Add(ymonth, double.Parse(values[0].Summary.ToString(), System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            // 取得してできていなければ「０」を表示
                            chartData.Add(ymonth, 0);
                        }
                    }
                    // A class code that repeats or is not an integer makes this throw, and the
                    // catch below wraps the exception.
                    dataList.Add(int.Parse(classCode), chartData);
                }

                // Passing through SortedDictionary puts the entries in ascending class code order
                // before they are copied into a plain Dictionary.
                var mydic = new SortedDictionary<int, Dictionary<string, Double>>(dataList);
                var sorteddic = mydic.ToDictionary(p => p.Key, p => p.Value);
                return sorteddic;
            }
            catch (Exception ex)
            {
                // Parse errors, missing dynamic members and duplicate keys all surface as a
                // FaceMatchingException that wraps the original exception.
                throw new FaceMatchingException(ex);
            }
        }
    }
}
