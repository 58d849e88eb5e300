/*
 * Builds a stacked column chart in a WinForms Chart hosted in WPF, keeps it in step with a shared
 * ChartParameter, and reports column clicks. UpdateChart replaces the hosted chart on every call.
 * It formats the X labels by ChartKind, adds one series per data item plus an optional total line,
 * picks a column to zoom to, and writes the chosen index and the raw X values back into
 * ChartParam. A click on a data point stores its index in ChartParam, sets ColumnChartFlg and
 * raises ColumnChartChanged, so the next UpdateChart zooms to that column instead of the first
 * non-empty one. CleanUp disposes the host and the chart and clears ChartParam.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections;
using System.Drawing;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// A column of the chart was clicked (the selected X point is in ChartParam.SelectedXValueIndex).
    /// </summary>
    public delegate void ColumnChartChangedHandler(object sender, System.Windows.Forms.MouseEventArgs e);

    /// <summary>
    /// UCColumnChart.xaml の相互作用ロジック
    /// </summary>
    public partial class UCColumnChart : UserControl
    {
        /// <summary>
        /// The chart built by the latest UpdateChart; the mouse handler hit-tests against it and
        /// CleanUp clears and disposes it.
        /// </summary>
        public Chart ClumnChart { get; set; }

        /// <summary>
        /// The same ChartParameter object passed to the latest UpdateChart, not a copy; this
        /// control writes TotalXValues, SelectedXValueIndex and ColumnChartFlg into it, so the
        /// caller sees those changes.
        /// </summary>
        public ChartParameter ChartParam { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCColumnChart()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the mouse handler only after a data point was hit and SelectedXValueIndex was
        /// updated; the sender is the clicked chart.
        /// </summary>
        public event ColumnChartChangedHandler ColumnChartChanged;

        /// <summary>
        /// chartData is read by item index from 0 to Count - 1, and chartParts.ColumnChartSet and
        /// chartParam.VisibleKind are read with the same index, so all three need those keys. Any
        /// exception, including a ParseExact failure on an X value, is rethrown wrapped in
        /// FaceMatchingException.
        /// </summary>
        public void UpdateChart(Dictionary<int, Dictionary<String, double>> chartData, ChartParameter chartParam, ChartParts chartParts, String reportKind, ArrayList calendarDate, string timeFormat)
        {
            try
            {
                Chart myChart = new Chart();
                // A fresh Chart replaces the host's child on each call, so no series, areas or
                // MouseDown subscriptions carry over from the previous call.
                this.host.Child = myChart;

                myChart.Series.Clear();
                myChart.ChartAreas.Clear();
                this.ChartParam = chartParam;

                this.ClumnChart = myChart;

                this.ClumnChart.MouseDown += ColumnChart_MouseDown;

                //ChartAreaの作成
                ChartArea ca = new ChartArea();
                ca.Name = "ChartArea";
                myChart.ChartAreas.Add(ca);
                ca.AxisX.Minimum = 0;
                ca.AxisX.Interval = 0.5;
                ca.AxisX.IsLabelAutoFit = false;//-45度の表示に変更する為、falseに設定
                ca.AxisX.LabelStyle.Angle = -45;//X軸の目盛り言語 -45度に変更
                ca.AxisX.ScaleView.MinSize = 1;

                //凡例の作成
                Legend legend = new Legend();
                myChart.Legends.Add(legend);

                //項目リストとセット
                Dictionary<int, Tuple<int, string, Color>> chartItemSet = chartParts.ColumnChartSet;

                //グラフ表示可否情報とセット 
                Dictionary<int, bool> visibleKind = chartParam.VisibleKind;

                //X軸の値を取得(日付、時間)
                ChartController controller = new ChartController();
                // The unformatted X values are kept in ChartParam.TotalXValues before any
                // formatting; UCPieChartRight compares a date against these raw strings.
                String[] columnXValue = controller.GetXValue(chartData);

                //GetXValueで取得したX軸値を格納
                this.ChartParam.TotalXValues = columnXValue;

                //フォーマット変更されたX軸値を格納
                String[] formatColumnXValue = new string[columnXValue.Length];

                for (int i = 0; i < columnXValue.Length; i++)
                {
                    string _xValue = columnXValue[i];
                    DateTime columnDate = DateTime.MinValue;
                    // X values for ChartKind 0–2 parse as HH:mm, for 3–4 as MM/dd and for 5 as
                    // yyyy/MM, and each is rewritten with timeFormat in the invariant culture. Any
                    // other kind keeps the raw string. Example: kind 1 with "09:00" and timeFormat
                    // "h tt" gives "9 AM". A value that doesn't match its pattern makes ParseExact
                    // throw.
                    switch (ChartParam.ChartKind)
                    {
                        case 0:
                        case 1:
                        case 2:
                            columnDate = DateTime.ParseExact(_xValue, "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                            _xValue = columnDate.ToString(timeFormat, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case 3:
                        case 4:
                            columnDate = DateTime.ParseExact(_xValue, "MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                            _xValue = columnDate.ToString(timeFormat, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case 5:
                            columnDate = DateTime.ParseExact(_xValue, "yyyy/MM", System.Globalization.CultureInfo.InvariantCulture);
                            _xValue = columnDate.ToString(timeFormat, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                    }
                    formatColumnXValue[i] = _xValue;
                }

                //各項目データのSeriesを作成
                Boolean hasDataFlg = false;
                // Series was cleared above, so the series added in pass i sits at index i, which
                // the Series[i] lookups rely on.
                for (int i = 0; i < chartData.Count; i++)
                {
                    int grp = chartItemSet[i].Item1;
                    //シリーズ作成
                    Series series = new Series();

                    //項目名
                    string _name = chartItemSet[i].Item2;
                    series.Name = _name;

                    //作成したSeriesをchart colckに追加
                    myChart.Series.Add(series);

                    //グラフ形状を指定
                    if (chartParam.StackButtonMode)
                    {

                        // In stack mode the columns stack absolute values.
                        myChart.Series[i].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn;

                        //0608性年代男女合算対応
                        if (reportKind == ChartParameter.MODE_AGEANDGENDER && chartParam.GenderButtonMode)
                        {
                            // For the age-and-gender report with the gender button on, series with
                            // the same ColumnChartSet Item1 share a StackedGroupName. Each group
                            // then forms its own stack at every X point; for example, Item1 values
                            // 0 and 1 give "Group0" and "Group1".
                            myChart.Series[_name]["StackedGroupName"] = "Group" + grp;   // 同じグループ名でそれぞれスタックする
                        }

                    }
                    else
                    {
                        // Outside stack mode each column is scaled to 100 percent, so the series
                        // show shares.
                        myChart.Series[i].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn100;
                    }

                    //項目データ取得 
                    myChart.Series[i].Points.DataBindXY(formatColumnXValue, controller.GetColumnYValue(chartData, i));
                    //項目カラーの読み込み
                    Color _color = chartItemSet[i].Item3;
                    myChart.Series[i].Color = _color;

                    // データポイントの選出
                    DataPoint _targetDp = myChart.Series[i].Points.FindMaxByValue();

                    //サンプルデータあり時、表示項目にデータがあるかどうかの判定取得
                    if (_targetDp != null)
                    {
                        // hasDataFlg turns true only for a visible series whose largest value is
                        // above zero; hidden series and all-zero series don't count.
                        if (!hasDataFlg && visibleKind[i] && _targetDp.YValues[0] > 0)
                        {
                            hasDataFlg = true;
                        }
                    }
                }

                // グラフを非表示状態に変更する
                Boolean stackChkFlg = controller.SetVisibleChart(myChart, visibleKind);

                int selectXIndex = 0;
                //YValueをセット(Y軸最大値チェック用)
                double[] colYvalue = controller.GetTotalYValue(chartData, visibleKind);
                // With no click recorded, the first column whose GetTotalYValue entry is non-zero
                // is chosen. Example: totals [0, 0, 5, 3] stop at i = 2, so selectXIndex becomes
                // 3, SelectedXValueIndex is saved as 2 and selectXIndex drops back to 2. If all
                // totals are 0, SelectedXValueIndex is saved as -1 and selectXIndex is clamped to
                // 0. This method never clears ColumnChartFlg, so after a click later updates keep
                // the clicked index.
                if (!chartParam.ColumnChartFlg)
                {
                    for (int i = 0; i < colYvalue.Length; i++)
                    {
                        if (colYvalue[i] != 0)
                        {
                            selectXIndex = i + 1;//更新番号に変換
                            break;
                        }
                    }

                    // 自動で選択した項目を保存
                    chartParam.SelectedXValueIndex = selectXIndex - 1;//内部の番号に戻して保存
                    selectXIndex = Math.Max(selectXIndex - 1, 0);

                }
                else
                {
                    // After a click, SelectedXValueIndex holds the zero-based point index from the
                    // hit test, the same base the automatic path uses for the zoom.
                    selectXIndex = chartParam.SelectedXValueIndex;
                }

                //Y軸調整
                int yMaxVal = 0;
                // In stack mode yMaxVal is the largest total, truncated to int. Below 4 the Y
                // interval is forced to 1, so a maximum of 3 still gets a step at every integer.
                // yMaxVal stays 0 outside stack mode.
                if (chartParam.StackButtonMode)
                {
                    for (int i = 0; i < colYvalue.Length; i++)
                    {
                        if (colYvalue[i] != 0 && colYvalue[i] > yMaxVal)
                        {
                            yMaxVal = (int)colYvalue[i];
                        }
                    }
                    if (yMaxVal < 4)
                    {
                        //表示が見えない対応
                        ca.AxisY.Interval = 1;
                    }
                }

                //各グラフの選択したX軸位置に合わせて、グラフを拡大する 
                if ((int)chartParam.ChartKind <= 2)
                {

                    //左に拡大する幅を揃えるためシフトカウント×0.5して引いた値を拡大開始点とする
                    int yShiftCount = colYvalue.Length - 12;
                    // For ChartKind 0–2 the view shows 12 columns from the selected one, with the
                    // start clamped to Length - 12 so the window ends at the last column. The
                    // string X values sit at category positions 1, 2, 3 and so on. Example: with
                    // 24 columns and selection 18, yShiftCount is 12, the start becomes 12, and
                    // Zoom(12.5, 24.5) shows positions 13–24. With fewer than 12 columns
                    // yShiftCount is negative and becomes the start; 8 columns give Zoom(-3.5,
                    // 8.5).
                    if (yShiftCount <= selectXIndex)
                    {
                        selectXIndex = yShiftCount;
                    }

                    //基本の拡大領域幅は-0.5～12.5の14、シフト加算後
                    ca.AxisX.ScaleView.Zoom(0.5 + selectXIndex, 12.5 + selectXIndex);

                    // The scrollbar buttons move the zoomed view in small steps.
                    ca.AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.SmallScroll;
                }
                else
                {
                    // Other kinds show every column unzoomed.
                    ca.AxisX.ScaleView.ZoomReset();
                }

                //グラフ内に合算値を表示
                if (chartParam.StackButtonMode && stackChkFlg)
                {

                    // 横折れ線用のシリーズ作成
                    Series ser = new Series();
                    Dictionary<int, Tuple<string, Color>> totalDic = chartParts.TotalChartSet;
                    // The total line is added after all item series, so its index equals
                    // chartData.Count.
                    int yKey = chartData.Count;

                    // 項目名
                    String name = totalDic[0].Item1;
                    ser.Name = name;

                    //作成したSeriesをchart clockに追加
                    myChart.Series.Add(ser);

                    // グラフ形状を指定
                    myChart.Series[yKey].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;

                    // Empty points of the total line are drawn as a solid 1-pixel line in the
                    // total colour, and EmptyPointValue = ZERO treats them as zero.
                    myChart.Series[yKey].EmptyPointStyle.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;

                    //0表示用カスタムプロパティ追加
                    myChart.Series[yKey].EmptyPointStyle.CustomProperties = "EmptyPointValue = ZERO";

                    myChart.Series[yKey].EmptyPointStyle.BorderWidth = 1;

                    // 項目の色を取得
                    myChart.Series[yKey].EmptyPointStyle.Color = totalDic[0].Item2;

                    // 値表示ON 数値ラベル表示には必要
                    myChart.Series[yKey].IsValueShownAsLabel = true;

                    // 項目のデータを取得
                    myChart.Series[yKey].Points.DataBindXY(formatColumnXValue, controller.CastYValue(colYvalue));

                    //0～10%のラベルのみ右、十文字エリア側に表示する。
                    //6総数スタック縦棒グラフ修正
                    for (int i = 0; i < myChart.Series[yKey].Points.Count - 1; i++)
                    {
                        // Totals above 0 and up to 10 percent of yMaxVal get LabelStyle Auto, and
                        // all others get Right. Example: with yMaxVal 50, a total of 5 gets Auto,
                        // and totals of 20 or 0 get Right. The loop stops before the last point,
                        // which keeps the series default.
                        if (myChart.Series[yKey].Points[i].YValues[0] > 0
                            && myChart.Series[yKey].Points[i].YValues[0] <= yMaxVal * 0.1)
                        {
                            // 数値ラベルスタイル
                            myChart.Series[yKey].Points[i]["LabelStyle"] = "Auto";
                        }
                        else
                        {
                            // 数値ラベルスタイル
                            myChart.Series[yKey].Points[i]["LabelStyle"] = "Right";
                        }
                    }

                    myChart.Series[yKey].Color = totalDic[0].Item2;

                    // データポイントの選出
                    DataPoint _targetDp = myChart.Series[yKey].Points.FindMaxByValue();

                    //サンプルデータあり時、表示項目にデータがあるかどうかの判定取得
                    if (_targetDp != null)
                    {
                        // Here any positive total counts as data, without a visibleKind check.
                        if (!hasDataFlg && _targetDp.YValues[0] > 0)
                        {
                            hasDataFlg = true;
                        }
                    }
                }

                // When nothing positive was found, the Y maximum is pinned to 1 in stack mode or
                // 100 otherwise. If no total line was added, a transparent series named with
                // spaces is also added.
                if (!hasDataFlg)
                {
                    //スタックで総数値表示が非表示の場合
                    if (!chartParam.StackButtonMode || !stackChkFlg)
                    {
                        // 空の項目データ
                        Series emptySer = new Series();

                        // 項目名
                        String emptyName = "       ";
                        emptySer.Name = emptyName;

                        if (chartParam.StackButtonMode)
                        {
                            emptySer.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn;
                        }
                        else
                        {
                            emptySer.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn100;
                        }

                        emptySer.EmptyPointStyle.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;

                        //0表示用カスタムプロパティ追加
                        emptySer.EmptyPointStyle.CustomProperties = "EmptyPointValue = ZERO";

                        emptySer.EmptyPointStyle.BorderWidth = 1;

                        // 色透明:なし
                        emptySer.EmptyPointStyle.Color = System.Drawing.Color.Transparent;

                        // 値表示ON 数値ラベル表示には必要
                        emptySer.IsValueShownAsLabel = false;

                        // 数値ラベルスタイル
                        emptySer["LabelStyle"] = "Right";

                        // 項目の色
                        Double?[] value = new Double?[formatColumnXValue.Length];

                        // Every value is null, so each point is empty; the series carries the
                        // formatted X labels but draws no column.
                        emptySer.Points.DataBindXY(formatColumnXValue, value);
                        emptySer.Color = System.Drawing.Color.Transparent;

                        // 作成したSeriesをchart clockに追加
                        myChart.Series.Add(emptySer);
                    }

                    if (chartParam.StackButtonMode)
                    {
                        //Y軸を「1」で固定する
                        ca.AxisY.Maximum = 1;
                    }
                    else
                    {
                        // Y軸を「100」で固定する
                        ca.AxisY.Maximum = 100;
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
            // CleanUp detaches and disposes the host first, then releases ChartParam and the
            // chart; any exception is written to trace output and not rethrown.
            try
            {
                this.host.Child = null;
                this.host.Dispose();

                if (this.ChartParam != null)
                {
                    // TotalXValues is cleared on the shared object itself, so other holders of
                    // this ChartParameter see null afterwards.
                    this.ChartParam.TotalXValues = null;
                    this.ChartParam = null;
                }

                if (this.ClumnChart != null)
                {
                    for (int i = 0; i < ClumnChart.Series.Count; i++)
                    {
                        if (this.ClumnChart.Series[i].Points != null)
                        {
                            this.ClumnChart.Series[i].Points.Clear();
                        }
                    }
                    if (this.ClumnChart.Series != null)
                    {
                        this.ClumnChart.Series.Clear();
                    }

                    if (this.ClumnChart.ChartAreas != null)
                    {
                        this.ClumnChart.ChartAreas.Clear();
                    }

                    if (this.ClumnChart.Legends != null)
                    {
                        this.ClumnChart.Legends.Clear();
                    }
                    // The handler is removed before Dispose, so the disposed chart holds no
                    // reference to this control's handler.
                    this.ClumnChart.MouseDown -= ColumnChart_MouseDown;
                    this.ClumnChart.Dispose();
                }
                this.ClumnChart = null;
            }
            catch (Exception ex)
            {
                // アウトプットにログ記録
                System.Diagnostics.Trace.WriteLine("UCColumnChart::CleanUp() Exception=" + ex.Message);
            }
        }

        /// <summary>
        /// マウスダウンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColumnChart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                ChartController controller = new ChartController();
                ChartParameter _chartParam = this.ChartParam;
                System.Windows.Forms.DataVisualization.Charting.HitTestResult objHitTest = this.ClumnChart.HitTest(e.X, e.Y);

                // Only a hit on a data point changes the selection; clicks on axes, the legend or
                // empty space do nothing. PointIndex is zero-based within the clicked series, the
                // same base that UpdateChart reads back when ColumnChartFlg is set.
                if (objHitTest.ChartElementType == System.Windows.Forms.DataVisualization.Charting.ChartElementType.DataPoint)
                {
                    _chartParam.SelectedXValueIndex = objHitTest.PointIndex;
                    _chartParam.ColumnChartFlg = true;
                    //「ChartBarClickChanged」イベント発火
                    ColumnChartChanged(sender, e);
                }


            }
            catch (System.Exception ex)
            {

                // Exceptions from the click path go to ExceptionAfterProc rather than out of the
                // WinForms event.
                ExceptionAfterProc.AfterProc(ex);

            }

        }

    }
}
