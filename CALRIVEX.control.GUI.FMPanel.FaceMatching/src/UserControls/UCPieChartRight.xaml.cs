/*
 * Draws the same doughnut chart as UCPieChartLeft, but passes an X index, updateValue, to the
 * controller's value methods. The index starts as ChartParam.SelectedXValueIndex. For ChartKind 3
 * and 4 with SelectDate in calendarDate, it is replaced by the position of that date among
 * ChartParam.TotalXValues, the raw X values that UCColumnChart.UpdateChart stores. The chart and
 * totalLabel are cleared first and stay empty when SelectDate isn't in calendarDate. Clicks are
 * forwarded through ChartClick, and CleanUp disposes the chart, lbl and host.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

using System.Drawing;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCPieChartRight.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPieChartRight : UserControl
    {
        /// <summary>
        /// Handler type for ChartClick, which receives the chart's own click sender and arguments.
        /// </summary>
        public delegate void ChartClickEventHandler(Object sender, EventArgs e);
        public event ChartClickEventHandler ChartClick;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCPieChartRight()
        {
            InitializeComponent();
        }

        /// <summary>
        /// グラフ更新
        /// </summary>
        public void UpdateChart(Dictionary<int, Dictionary<String, double>> chartData, ChartParameter chartParam, ChartParts chartParts, String reportKind, ArrayList calendarDate)
        {
            // Any exception is rethrown wrapped in FaceMatchingException, including a null
            // TotalXValues or a SelectDate shorter than 10 characters in the date lookup.
            try
            {
                // SelectedXValueIndex can be -1 when the column chart found no non-zero column and
                // no click has been recorded.
                int updateValue = chartParam.SelectedXValueIndex;
                //特定日セットによるグラフ更新時の特定日時間帯合せ
                if (chartParam.ChartKind == 3 ||
                   chartParam.ChartKind == 4)
                {
                    if (calendarDate.Contains(chartParam.SelectDate))
                    {
                        // Substring(5, 5) takes characters 5–9 of SelectDate; for a yyyy/MM/dd
                        // value that is the MM/dd part, the form the column chart parses for kinds
                        // 3 and 4. The first equal raw X value sets updateValue. With no match,
                        // updateValue keeps SelectedXValueIndex.
                        for (int i = 0; i < chartParam.TotalXValues.Length; i++)
                        {
                            var _date = chartParam.SelectDate.Substring(5, 5);
                            if (chartParam.TotalXValues[i] == _date)
                            {
                                updateValue = i;
                                break;
                            }
                        }
                    }
                }

                //WinformsHostの配置が異なるため、配置にあわせて名称チェック処理追加
                Chart myChart = this.FindName("MyWinformChart") as Chart;


                // Clearing series, areas and label first means a date outside calendarDate leaves
                // a blank chart instead of the previous one.
                myChart.Series.Clear();
                myChart.ChartAreas.Clear();
                totalLabel.Text = string.Empty;

                //特定日セットにより、セットする値が異なるため条件設定
                if (calendarDate.Contains(chartParam.SelectDate))
                {
                    //項目リストとセット
                    Dictionary<int, Tuple<int, String, Color>> chartItemSet = chartParts.ColumnChartSet;

                    //グラフ表示可否情報とセット 
                    Dictionary<int, Boolean> visibleKind = chartParam.VisibleKind;

                    //legendから非表示項目分を削除した
                    ArrayList legendList = chartParts.GetLegendStringRemove(chartItemSet);

                    //ChartAreaの作成
                    ChartArea outrCa = new ChartArea();
                    outrCa.Name = "outerArea";
                    myChart.ChartAreas.Add(outrCa);
                    outrCa.BackColor = System.Drawing.Color.Transparent;
                    outrCa.Position.Height = 100;
                    outrCa.Position.Width = 100;

                    //CharSeriesの作成
                    Series outrSeries = new Series();


                    // Unlike UCPieChartLeft, both Y-value lookups below take updateValue, so the
                    // rings depend on the selected X index.
                    ChartController controller = new ChartController();


                    //選択した項目の合計値取得
                    double[] outrYvalue = controller.GetOuterSelectYValue(chartData, visibleKind, updateValue);

                    //XYの値をセット
                    outrSeries.Points.DataBindXY(controller.GetOuterXValue(chartParam, legendList, outrYvalue), outrYvalue);

                    //項目カラーの読み込み
                    int loopPoint = chartItemSet.Count - 1;//カウント下から(outer)

                    // Colours are assigned in reverse, so the first ColumnChartSet entry colours
                    // the last point; with three entries, entries 0, 1 and 2 colour points 2, 1
                    // and 0. The series needs at least that many points or the indexer throws.
                    foreach (KeyValuePair<int, Tuple<int, String, Color>> item in chartItemSet)
                    {
                        outrSeries.Points[loopPoint].Color = item.Value.Item3;
                        loopPoint--;
                    }


                    // The series finds its area by this name, which has to match outrCa.Name.
                    outrSeries.ChartArea = "outerArea";
                    myChart.Series.Add(outrSeries);

                    //円グラフ合計値
                    double total = 0;


                    //ドーナツグラフ生成(内側性別/外側年齢)
                    if (reportKind == ChartParameter.MODE_AGEANDGENDER)
                    {
                        //属性　外枠のセッティング
                        outrSeries.ChartType = SeriesChartType.Doughnut;  //ドーナツ
                        // For age-and-gender the outer ring uses DoughnutRadius 40 so the inner
                        // area fits inside it; both rings start at 270 degrees.
                        outrSeries.CustomProperties = "DoughnutRadius=40,PieStartAngle=270,PieDrawingStyle=Concave";
                        outrSeries.BorderWidth = 10;

                        //グラフエリア生成
                        ChartArea inrCa = new ChartArea();
                        inrCa.Name = "innerArea";
                        myChart.ChartAreas.Add(inrCa);
                        inrCa.BackColor = System.Drawing.Color.Transparent;
                        // The inner area is 64 percent square and offset 18 percent on each side,
                        // centred in the outer area (18 + 64 + 18 = 100).
                        inrCa.Position.Height = 64f;
                        inrCa.Position.Width = 64f;
                        inrCa.Position.X = 18f;
                        inrCa.Position.Y = 18f;

                        //属性　内枠のセッティング
                        Series inrSeries = new Series();
                        inrSeries.ChartType = SeriesChartType.Doughnut;//ドーナツ
                        inrSeries.CustomProperties = "DoughnutRadius=52,PieStartAngle=270,PieDrawingStyle=Concave";
                        inrSeries.BorderWidth = 10;


                        //項目リストとセット
                        Dictionary<int, Tuple<int, String, Color>> chartItemSet2 = chartParts.PieChartSet;

                        //選択した項目の合計値取得
                        double[] inrYvalue = controller.GetInnerSelectYValue(chartData, chartItemSet, visibleKind, updateValue);

                        //XYの値をセット
                        inrSeries.Points.DataBindXY(controller.GetInnerXValue(chartParam, chartItemSet2, inrYvalue), inrYvalue);

                        // The inner ring is coloured in the same reversed order, from PieChartSet.
                        int loopPoint2 = chartItemSet2.Count - 1;//カウント下から(inner)
                        //項目カラーの読み込み
                        foreach (KeyValuePair<int, Tuple<int, String, Color>> item in chartItemSet2)
                        {
                            inrSeries.Points[loopPoint2].Color = item.Value.Item3;
                            loopPoint2--;
                        }

                        inrSeries.ChartArea = "innerArea";
                        myChart.Series.Add(inrSeries);

                        //合計値の更新
                        total = controller.GetTotalValue(inrYvalue);
                    }
                    else
                    {
                        //ドーナツグラフ生成(外枠のみの表示セッティング)
                        outrSeries.ChartType = SeriesChartType.Doughnut;//ドーナツ
                        // Without an inner ring the single ring uses DoughnutRadius 70.
                        outrSeries.CustomProperties = "DoughnutRadius=70,PieStartAngle=270,PieDrawingStyle=Concave";
                        outrSeries.BorderWidth = 10;

                        //合計値の更新
                        total = controller.GetTotalValue(outrYvalue);
                    }

                    //合計値が0の時は非表示
                    if (total != 0)
                    {
                        // A total of exactly 0 leaves the label empty; otherwise the label holds
                        // the resource caption with the total on a second line.
                        totalLabel.Text = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_039 + "\n" + total;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// クリーンアップ
        /// </summary>
        public void CleanUp()
        {
            // Exceptions are only written to trace output, so a failure in one step skips the
            // remaining steps without reaching the caller.
            try
            {
                Chart myChart = this.FindName("MyWinformChart") as Chart;
                if (myChart != null)
                {
                    for (int i = 0; i < myChart.Series.Count; i++)
                    {
                        if (myChart.Series[i].Points != null)
                        {
                            myChart.Series[i].Points.Clear();
                        }
                    }
                    if (myChart.Series != null)
                    {
                        myChart.Series.Clear();
                    }

                    if (myChart.ChartAreas != null)
                    {
                        myChart.ChartAreas.Clear();
                    }
                    // The Click handler is removed before Dispose so the disposed chart keeps no
                    // reference to this control.
                    myChart.Click -= new System.EventHandler(this.MyWinformChart_Click);
                    myChart.Dispose();
                }

                // ラベルをクリーンアップする
                this.lbl.Child = null;
                this.lbl.Dispose();

                // ホストをクリーンアップする
                this.host.Child = null;
                // host is disposed last, after its child has been detached.
                this.host.Dispose();
            }
            catch (Exception ex)
            {
                // アウトプットにログ記録
                System.Diagnostics.Trace.WriteLine("UCPieChartRight::CleanUp() Exception=" + ex.Message);
            }
        }

        /// <summary>
        /// 円グラフクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyWinformChart_Click(object sender, EventArgs e)
        {
            // The null check skips the call when nothing is subscribed to ChartClick.
            if (this.ChartClick != null)
            {
                this.ChartClick(sender, e);
            }
        }
    }
}
