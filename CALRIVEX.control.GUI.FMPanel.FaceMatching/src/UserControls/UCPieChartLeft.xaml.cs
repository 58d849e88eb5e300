/*
 * Draws a doughnut chart for ChartParam.SelectDate into the XAML-declared chart MyWinformChart and
 * shows its total in totalLabel. If calendarDate doesn't contain SelectDate, the chart and label
 * stay empty. Age-and-gender reports get two rings, outer from ColumnChartSet and inner from
 * PieChartSet; other reports get one wider ring. The label total comes from the inner ring or the
 * single ring. Clicks are forwarded through ChartClick, and CleanUp disposes the chart, lbl and
 * host.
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
    /// UCPieChartLeft.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPieChartLeft : UserControl
    {
        /// <summary>
        /// チャートクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ChartClickEventHandler(Object sender, EventArgs e);

        /// <summary>
        /// Raised by MyWinformChart_Click with the chart's own sender and arguments, only when a
        /// handler is attached.
        /// </summary>
        public event ChartClickEventHandler ChartClick;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCPieChartLeft()
        {
            InitializeComponent();
        }

        /// <summary>
        /// グラフ更新
        /// </summary>
        public void UpdateChart(Dictionary<int, Dictionary<String, double>> chartData, ChartParameter chartParam, ChartParts chartParts, String reportKind, ArrayList calendarDate)
        {
            // Any exception is rethrown wrapped in FaceMatchingException, including the one caused
            // when FindName doesn't return a Chart and myChart is null.
            try
            {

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
                    // The outer area fills the whole chart, 100 percent in each direction.
                    outrCa.Position.Height = 100;
                    outrCa.Position.Width = 100;

                    //CharSeriesの作成
                    Series outrSeries = new Series();


                    ChartController controller = new ChartController();


                    //選択した項目の合計値取得
                    double[] outrYvalue = controller.GetOuterSelectYValue(chartData, visibleKind);

                    //XYの値をセット
                    outrSeries.Points.DataBindXY(controller.GetOuterXValue(chartParam, legendList, outrYvalue), outrYvalue);

                    //項目カラーの読み込み
                    int loopPoint = chartItemSet.Count - 1;//カウント下から(outer)

                    // Colours are assigned in reverse, so the first ColumnChartSet entry colours
                    // the last point. Example: with three entries, entries 0, 1 and 2 colour
                    // points 2, 1 and 0. The bound series needs at least as many points as
                    // ColumnChartSet has entries, or the point indexer throws.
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
                        // so it is centred in the outer area (18 + 64 + 18 = 100).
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
                        double[] inrYvalue = controller.GetInnerSelectYValue(chartData, chartItemSet, visibleKind);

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
                // lbl and host each have their child detached before they are disposed.
                this.lbl.Dispose();

                // ホストをクリーンアップする
                this.host.Child = null;
                this.host.Dispose();
            }
            catch (Exception ex)
            {
                // アウトプットにログ記録
                System.Diagnostics.Trace.WriteLine("UCPieChartLeft::CleanUp() Exception=" + ex.Message);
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
