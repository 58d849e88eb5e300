using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// Turns the aggregated report data (GraphUtil: class code to X value to head count, class
    /// codes ascending) into the values and labels of the column and pie charts.
    /// Series i of the column chart is ChartParts.ColumnChartSet[i], whose entries run in the
    /// reverse order of the class codes: series i is the class at position Count - 1 - i. The pie
    /// charts' points follow the class codes themselves (their colours are set from the end).
    /// </summary>
    public class ChartController
    {
        /// <summary>
        /// X values of the column chart: the X keys every class shares.
        /// </summary>
        public string[] GetXValue(Dictionary<int, Dictionary<string, double>> chartData)
        {
            return chartData.Count == 0 ? new string[0] : chartData.First().Value.Keys.ToArray();
        }

        /// <summary>
        /// Head counts of one series, per X value.
        /// </summary>
        public double[] GetColumnYValue(Dictionary<int, Dictionary<string, double>> chartData, int series)
        {
            return chartData.ElementAt(chartData.Count - 1 - series).Value.Values.ToArray();
        }

        /// <summary>
        /// Shows or hides each series; true when at least one series is shown.
        /// </summary>
        public bool SetVisibleChart(Chart chart, Dictionary<int, bool> visibleKind)
        {
            bool shown = false;
            foreach (KeyValuePair<int, bool> kind in visibleKind)
            {
                chart.Series[kind.Key].Enabled = kind.Value;
                shown |= kind.Value;
            }
            return shown;
        }

        /// <summary>
        /// Sum of the shown series, per X value.
        /// </summary>
        public double[] GetTotalYValue(Dictionary<int, Dictionary<string, double>> chartData, Dictionary<int, bool> visibleKind)
        {
            double[] total = new double[GetXValue(chartData).Length];
            for (int i = 0; i < chartData.Count; i++)
            {
                if (visibleKind[i])
                {
                    double[] values = GetColumnYValue(chartData, i);
                    for (int x = 0; x < total.Length; x++)
                    {
                        total[x] += values[x];
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Values of the total line: a zero becomes an empty point, which carries no label.
        /// </summary>
        public double?[] CastYValue(double[] values)
        {
            return values.Select(v => v == 0 ? (double?)null : v).ToArray();
        }

        /// <summary>
        /// Left pie, outer ring: each class's head count over all X values (0 when hidden).
        /// </summary>
        public double[] GetOuterSelectYValue(Dictionary<int, Dictionary<string, double>> chartData, Dictionary<int, bool> visibleKind)
        {
            return GetOuterValues(chartData, visibleKind, values => values.Sum());
        }

        /// <summary>
        /// Right pie, outer ring: each class's head count at the selected X value (0 when hidden
        /// or when nothing is selected).
        /// </summary>
        public double[] GetOuterSelectYValue(Dictionary<int, Dictionary<string, double>> chartData, Dictionary<int, bool> visibleKind, int index)
        {
            return GetOuterValues(chartData, visibleKind, values => ValueAt(values, index));
        }

        /// <summary>
        /// Labels of the outer ring; legendList holds the item names in the ring's order.
        /// </summary>
        public string[] GetOuterXValue(ChartParameter chartParam, ArrayList legendList, double[] values)
        {
            return GetLabels(chartParam, legendList.Cast<string>().ToArray(), values);
        }

        /// <summary>
        /// Left pie, inner ring: head count per sex group (ColumnChartSet Item1: man, women,
        /// unknown) over all X values, of the shown series.
        /// </summary>
        public double[] GetInnerSelectYValue(Dictionary<int, Dictionary<string, double>> chartData, Dictionary<int, Tuple<int, string, Color>> chartItemSet, Dictionary<int, bool> visibleKind)
        {
            return GetInnerValues(chartData, chartItemSet, visibleKind, values => values.Sum());
        }

        /// <summary>
        /// Right pie, inner ring: head count per sex group at the selected X value.
        /// </summary>
        public double[] GetInnerSelectYValue(Dictionary<int, Dictionary<string, double>> chartData, Dictionary<int, Tuple<int, string, Color>> chartItemSet, Dictionary<int, bool> visibleKind, int index)
        {
            return GetInnerValues(chartData, chartItemSet, visibleKind, values => ValueAt(values, index));
        }

        /// <summary>
        /// Labels of the inner ring; point g is the sex group g, named by ChartParts.PieChartSet,
        /// whose entries run the other way.
        /// </summary>
        public string[] GetInnerXValue(ChartParameter chartParam, Dictionary<int, Tuple<int, string, Color>> pieChartSet, double[] values)
        {
            return GetLabels(chartParam, pieChartSet.OrderByDescending(p => p.Key).Select(p => p.Value.Item2).ToArray(), values);
        }

        public double GetTotalValue(double[] values)
        {
            return values.Sum();
        }

        private double[] GetOuterValues(Dictionary<int, Dictionary<string, double>> chartData, Dictionary<int, bool> visibleKind, Func<double[], double> pick)
        {
            double[] outer = new double[chartData.Count];
            for (int i = 0; i < chartData.Count; i++)
            {
                if (visibleKind[i])
                {
                    outer[chartData.Count - 1 - i] = pick(GetColumnYValue(chartData, i));
                }
            }
            return outer;
        }

        private double[] GetInnerValues(Dictionary<int, Dictionary<string, double>> chartData, Dictionary<int, Tuple<int, string, Color>> chartItemSet, Dictionary<int, bool> visibleKind, Func<double[], double> pick)
        {
            double[] inner = new double[chartItemSet.Values.Max(item => item.Item1) + 1];
            for (int i = 0; i < chartData.Count; i++)
            {
                if (visibleKind[i])
                {
                    inner[chartItemSet[i].Item1] += pick(GetColumnYValue(chartData, i));
                }
            }
            return inner;
        }

        private static double ValueAt(double[] values, int index)
        {
            return index < 0 ? 0 : values[index];
        }

        /// <summary>
        /// Pie labels by ChartParameter.RatioChartKind: 0 the name, 1 the count, 2 the share of
        /// the ring's total. An empty slice gets no label.
        /// </summary>
        private string[] GetLabels(ChartParameter chartParam, string[] names, double[] values)
        {
            double total = values.Sum();
            string[] labels = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == 0)
                {
                    labels[i] = string.Empty;
                }
                else if (chartParam.RatioChartKind == 1)
                {
                    labels[i] = values[i].ToString();
                }
                else if (chartParam.RatioChartKind == 2)
                {
                    labels[i] = string.Format("{0:0.0}%", values[i] * 100 / total);
                }
                else
                {
                    labels[i] = names[i];
                }
            }
            return labels;
        }
    }
}
