/*
 * Drives a statistical report view made of a column chart, two pie charts and a title, all drawn
 * from one set of raw graph records. UpdateView aggregates the records through GraphUtil according
 * to ChartParam.ChartKind, hands the result to the three charts and rebuilds the title labels. The
 * full constructor or ShowGraphData loads the data, sets which series are visible, fills the
 * calendar and only then calls UpdateView, because the title and charts read the CalendarDate list
 * that SetReportCalendar builds. The parent page's ParentChartParam keeps the interval, toggle and
 * radio choices so a new instance can restore them; its calendar, date list and Today event are
 * also driven from here. The handlers update ChartParam, mirror changes into the parent and
 * redraw, and CleanUp detaches them and empties the shared collections.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Microsoft.Win32;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCStatisticalReportMain.xaml の相互作用ロジック
    /// </summary>
    public partial class UCStatisticalReportMain : ucDateTimeContain
    {
        /// <summary>
        /// Start date text as given to the constructor or UpdateSelectDate. Only
        /// CsvexportButton_Click reads it, as the start of the export range, so it stays put while
        /// ChartParam.SelectDate follows calendar and Today clicks.
        /// </summary>
        private string _InitialSelectedDate;
        /// <summary>
        /// Month count as text, paired with _InitialSelectedDate. The CSV export parses it with
        /// int.TryParse to find the end of the export range.
        /// </summary>
        private string _InitialSelectedMonth;

        /// <summary>コンストラクタ</summary>
        public UCStatisticalReportMain()
        {
            // Builds only the XAML parts. parentControl, ChartParam and the data properties stay
            // null, and SetCulture, SetReportCalendar and several handlers dereference
            // parentControl, so it has to be assigned before any of them runs.
            this.InitializeComponent();
        }

        /// <summary>コンストラクタ</summary>
        public UCStatisticalReportMain(object[] graphData, ChartParameter chartParam, string cameraName, string reportKind,
                                       ChartParts chartParts, string selectedDate, string selectedMonth, ReportPageViewBase parent)
        {
            // Any failure while building the view comes out as a FaceMatchingException, the same
            // wrapping the other setup methods use.
            try
            {
                this.InitializeComponent();

                // On a freshly built instance parentControl is null, so this always runs here. The
                // TodayButton_Click subscription is the one CleanUp removes; without that removal
                // the parent would keep calling into a released control.
                if (this.parentControl == null)
                {
                    this.parentControl = parent;
                    parent.TodayButtonClick += TodayButton_Click;
                    parent.reportCalendar.Visibility = Visibility.Visible;
                }

                // Kept apart from ChartParam so the CSV export range does not move when the user
                // picks another day.
                this._InitialSelectedDate = selectedDate;
                this._InitialSelectedMonth = selectedMonth;

                // ChartParam and the chartParam argument are the same object from here on, so
                // later writes through either name, such as VisibleKind in SetAgeVisibleKind, are
                // seen by both.
                this.GraphData = graphData;
                this.CameraName = cameraName;
                this.ReportKind = reportKind;
                this.ChartParts = chartParts;
                this.ChartParam = chartParam;

                // The age-and-gender report uses the gender and stack buttons and the man, woman
                // and unknown boxes, so the generated waiting check box panel is hidden.
                if (reportKind == ChartParameter.MODE_AGEANDGENDER)
                {
                    this.waitingChBoxPanel.Visibility = Visibility.Hidden;

                    // Six display choices are copied from the parent's ParentChartParam so that a
                    // newly created view starts with the same gender, stack, series and ratio
                    // settings as the one it replaces.
                    chartParam.GenderButtonMode = this.parentControl.ParentChartParam.GenderButtonMode;
                    chartParam.UnknownButtonMode =this.parentControl.ParentChartParam.UnknownButtonMode;
                    chartParam.ManButtonMode = this.parentControl.ParentChartParam.ManButtonMode;
                    chartParam.WomenButtonMode =  this.parentControl.ParentChartParam.WomenButtonMode;
                    chartParam.StackButtonMode = this.parentControl.ParentChartParam.StackButtonMode;
                    chartParam.RatioChartKind =  this.parentControl.ParentChartParam.RatioChartKind;

                    // This overload reads the man, woman and unknown check boxes, not the modes
                    // just copied, and writes the result into this.ChartParam.VisibleKind, which
                    // is why ChartParam is assigned above first.
                    this.SetAgeVisibleKind(chartParts);
                    // SetRadioButton overwrites the RatioChartKind just copied whenever one of the
                    // three radios is checked; only if none is checked does the copied value stay.
                    this.SetRadioButton(chartParam);
                }
                else
                {
                    // Reports other than age-and-gender hide the gender and stack button panel and
                    // instead get one generated check box per column series.
                    this.buttonPanel.Visibility = Visibility.Hidden;
                    this.SetWaitingCheckBox(chartParts);
                }

                // Cleared before the first draw, as ShowGraphData and ReportCombo_SelectionChanged
                // also do before they redraw.
                this.ChartParam.ColumnChartFlg = false;

                // The interval combo mirrors the interval kept by the parent. If this raises
                // SelectionChanged, ReportCombo_SelectionChanged redraws only when the index
                // differs from ChartParam.ChartKind.
                this.reportCombo.SelectedIndex = parentControl.ParentChartParam.ChartKind;

                // Must come before UpdateView: it fills CalendarDate, which UpdateChartTitle calls
                // Contains on and which every chart receives; with CalendarDate still null the
                // title update would throw.
                this.SetReportCalendar(chartParam, selectedDate, selectedMonth);
                // With the flag set, UpdateView redraws the column chart as well as both pie
                // charts.
                this.ColumnChangeFlag = true;
                this.UpdateView(graphData, chartParam, this.ColumnChangeFlag);
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }
        #region プロパティ
        /// <summary>
        /// グラフ用データ
        /// </summary>
        public object[] GraphData { get; set; }

        /// <summary>
        /// カメラ名
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// レポート種別
        /// </summary>
        public string ReportKind { get; set; }

        /// <summary>
        /// ステータスバー表示用パラメータ
        /// </summary>
        public ChartParameter ChartParam { get; set; }

        /// <summary>
        /// 年齢性別レポート用データ
        /// </summary>
        public Dictionary<int, Dictionary<string, double>> ChartData { get; set; }

        /// <summary>
        /// View用データ
        /// </summary>
        public ChartParts ChartParts { get; set; }

        /// <summary>
        /// 有効日付リスト
        /// </summary>
        public ArrayList CalendarDate { get; set; }

        /// <summary>
        /// 待ち時間レポート用チェックボックス
        /// </summary>
        public CheckBox[] WaitingCheckBox { get; set; }

        /// <summary>
        /// When true, UpdateView also redraws the column chart. Every path in this class that sets
        /// it sets true; RadioButton_Unchecked passes on whatever value it holds.
        /// </summary>
        public bool ColumnChangeFlag { get; set; }

        /// <summary>
        /// Parent report page. Its ParentChartParam keeps choices across instances, its
        /// reportCalendar is configured from here, its CalendarDate list collects dates from every
        /// search, and its TodayButtonClick event calls TodayButton_Click.
        /// </summary>
        public ReportPageViewBase parentControl { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// // 0:ENG 1=CHN 2:JPN 3:GER 4:ESP 5:FRA 6:ITA 7:RUS 8:THA
        /// </summary>
        /// <param name="langType"></param>
        public new void SetCulture(int langType)
        {
            // The switch reads the base field m_intLangtype after the base call, not the langType
            // argument. Codes 0 to 8 map to culture tags; any other value leaves lang as
            // string.Empty.
            base.SetCulture(langType);

            string lang=string.Empty;
            switch (m_intLangtype)
            {
                case 0: // ENG
                    lang = "en-US";
                    break;

                case 1: // CHN
                    lang = "zh-cn";
                    break;

                case 2: // JPN
                    lang = "ja-JP";
                    break;

                case 3: // GER
                    lang = "de";
                    break;

                case 4: // ESP
                    lang = "es";
                    break;

                case 5: // FRA
                    lang = "fr";
                    break;

                case 6: // ITA
                    lang = "it";
                    break;

                case 7: // RUS
                    lang = "ru";
                    break;

                case 8: // THA
                    lang = "th";
                    break;
            }
            // Uses parentControl without a null check. The same code-to-culture table appears in
            // SetReportCalendar, so a new language has to be added in both places.
            parentControl.reportCalendar.Language = XmlLanguage.GetLanguage(lang);
        }

        /// <summary>
        /// 年月日の表示形式を設定する
        /// </summary>
        /// <param name="dayType"></param>
        /// <param name="timeType"></param>
        public new void SetDayFormat(int dayType, int timeType)
        {
            // Redraws only once a ChartParam exists; before data is loaded there is nothing to
            // aggregate and UpdateView would fail on the null parameter.
            base.SetDayFormat(dayType, timeType);

            if (this.ChartParam != null)
            {
                // Setting the flag makes the column chart redraw too, so its axis labels take up
                // the new day or time format.
                this.ColumnChangeFlag = true;
                this.UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
            }
        }

        /// <summary>
        /// 年月日表示形式取得する（日を含まない）
        /// </summary>
        /// <returns></returns>
        protected string GetDateFormat_WithoutDay()
        {
            // Month-and-year format for the monthly interval, kind 5, used for the column chart
            // axis and the right-hand label. Day types 0 and 2 give "MM/yyyy", 1 and 3 give
            // "MMM/yyyy", and 4 puts the year first as "yyyy/MM".
            string dateFormat = "";

            switch (m_intDayType)
            {
                case 0: // 日/月/年
                    dateFormat = "MM/yyyy";
                    break;

                case 1: // 日/月(MMM)/年
                    dateFormat = "MMM/yyyy";
                    break;

                case 2: // 月/日/年
                    dateFormat = "MM/yyyy";
                    break;

                case 3: // 月(MMM)/日/年
                    dateFormat = "MMM/yyyy";
                    break;

                case 4: // 年/月/日
                    dateFormat = "yyyy/MM";
                    break;
            }
            return dateFormat;
        }

        /// <summary>
        /// 月日表示形式を取得する(年を含まない)
        /// </summary>
        /// <returns></returns>
        protected string GetDateFormat_WithoutYear()
        {
            // Day-and-month format for the daily and weekday intervals, kinds 3 and 4. With type 0
            // the 5th of March prints as "05/03", with type 2 or type 4 as "03/05".
            string dateFormat = "";

            switch (m_intDayType)
            {
                case 0: // 日/月/年
                    dateFormat = "dd/MM";
                    break;

                case 1: // 日/月(MMM)/年
                    dateFormat = "dd/MMM";
                    break;

                case 2: // 月/日/年
                    dateFormat = "MM/dd";
                    break;

                case 3: // 月(MMM)/日/年
                    dateFormat = "MMM/dd";
                    break;

                case 4: // 年/月/日
                    dateFormat = "MM/dd";
                    break;
            }
            return dateFormat;
        }

        /// <summary>
        /// 時間表示形式を取得する(秒を含まない)
        /// </summary>
        /// <returns></returns>
        protected string GetTimeFormat_WithoutSecond()
        {
            // Hour-and-minute format for the intraday intervals, kinds 0 to 2. Type 1 gives the
            // 12-hour clock with the "tt" designator, so 14:30 prints as "02:30 PM" under the
            // invariant culture.
            string timeFormat = "";

            switch (m_intTimeType)
            {
                case 0: // HH:mm:ss
                    timeFormat = "HH:mm";
                    break;

                case 1: // hh:mm:ss TT
                    timeFormat = "hh:mm tt";
                    break;
            }
            return timeFormat;
        }

        /// <summary>
        /// 集計区分に応じたデータを取得してグラフとタイトルを更新する
        /// </summary>
        public void UpdateView(object[] graphData, ChartParameter chartParam, bool mainChartChangeFlag)
        {
            // Takes its interval and date from the chartParam argument. Only the column chart
            // depends on the ColumnChangeFlag property; both pie charts and the title are rebuilt
            // on every call.
            try
            {
                // 集合グラフデータ取得
                GraphUtil graphUtil = new GraphUtil();
                string reportKind = chartParam.ReportKind;
                string selectDate = chartParam.SelectDate;
                int chartKind = chartParam.ChartKind;

                // Stays an empty dictionary when chartKind is outside 0 to 5, and the charts are
                // then given no series.
                Dictionary<int, Dictionary<string, double>> data = new Dictionary<int, Dictionary<string, double>>();
                // Each interval kind has its own GraphUtil aggregator: 0 Get15minData, 1
                // Get30minData, 2 Get1hourData, 3 Get1dayData, 4 GetDayOfTheWeekData, 5
                // Get1monthData, each taking the report kind and selected date.
                if (chartKind == 0)
                {
                    data = graphUtil.Get15minData(reportKind, selectDate, graphData);
                }
                else if (chartKind == 1)
                {
                    data = graphUtil.Get30minData(reportKind, selectDate, graphData);
                }
                else if (chartKind == 2)
                {
                    data = graphUtil.Get1hourData(reportKind, selectDate, graphData);
                }
                else if (chartKind == 3)
                {
                    data = graphUtil.Get1dayData(reportKind, selectDate, graphData);
                }
                else if (chartKind == 4)
                {
                    data = graphUtil.GetDayOfTheWeekData(reportKind, selectDate, graphData);
                }
                else if (chartKind == 5)
                {
                    data = graphUtil.Get1monthData(reportKind, selectDate, graphData);
                }

                // Cached so ColumnChart_Changed can redraw the right pie chart from the same
                // aggregation without running GraphUtil again.
                this.ChartData = data;

                ChartParts chartSet = this.ChartParts;

                if (this.ColumnChangeFlag)
                {
                    // The time format is the default for kinds 0 to 2. Kinds 3 and 4 switch to
                    // day-and-month, and kind 5 to month-and-year, the same choice
                    // UpdateChartTitle makes for the right-hand label.
                    string dateFormat = GetTimeFormat_WithoutSecond();
                    switch (chartKind)
                    {
                        case 3:
                        case 4:
                            dateFormat = GetDateFormat_WithoutYear();
                            break;

                        case 5:
                            dateFormat = GetDateFormat_WithoutDay();
                            break;
                    }
                    this.uCColumnChart.UpdateChart(data, chartParam, chartSet, reportKind, CalendarDate, dateFormat);
                }
                this.uCPieChartLeft.UpdateChart(data, chartParam, chartSet, reportKind, CalendarDate);
                this.uCPieChartRight.UpdateChart(data, chartParam, chartSet, reportKind, CalendarDate);
                // The title comes last and reads chartParam.SelectedXValueIndex and CalendarDate,
                // so CalendarDate must already be set.
                this.UpdateChartTitle(chartParam);
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// Maps the checked radio to RatioChartKind: title 0, counting 1, ratio 2. The first
        /// checked one in that order wins; if none is checked the previous value is kept.
        /// </summary>
        public void SetRadioButton(ChartParameter chartParam)
        {
            try
            {
                if (this.titleRadioButton.IsChecked == true)
                {
                    chartParam.RatioChartKind = 0;
                }
                else if (this.countingRadioButton.IsChecked == true)
                {
                    chartParam.RatioChartKind = 1;
                }
                else if (this.ratioRadioButton.IsChecked == true)
                {
                    chartParam.RatioChartKind = 2;
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// Releases charts, parent links, data and handlers, each step null-guarded. A failure
        /// anywhere is only traced, so the remaining steps are skipped and the method never throws.
        /// </summary>
        public void CleanUp()
        {
            try
            {
                //棒グラフの解放
                if (uCColumnChart != null)
                {
                    // Each child chart is cleaned up, then unhooked from this control's handler,
                    // then dropped, so later events cannot call back into this released view.
                    uCColumnChart.CleanUp();
                    uCColumnChart.ColumnChartChanged -= ColumnChart_Changed;
                    uCColumnChart = null;
                }
                //左円グラフの解放
                if (uCPieChartLeft != null)
                {
                    uCPieChartLeft.CleanUp();
                    uCPieChartLeft.ChartClick -= uCPieChart_ChartClick;
                    uCPieChartLeft = null;
                }

                //右円グラフの解放
                if (uCPieChartRight != null)
                {
                    uCPieChartRight.CleanUp();
                    uCPieChartRight.ChartClick -= uCPieChart_ChartClick;
                    uCPieChartRight = null;
                }

                if (parentControl != null)
                {
                    // Removes the subscription made in the full constructor, so the parent's Today
                    // button stops reaching this instance.
                    parentControl.TodayButtonClick -= TodayButton_Click;

                    // The parent's date list is built up across searches by SetReportCalendar.
                    // Clearing it here gives the next view a fresh list.
                    if (parentControl.CalendarDate != null)
                    {
                        parentControl.CalendarDate.Clear();
                        parentControl.CalendarDate = null;
                    }

                    parentControl = null;
                }

                this.CameraName = null;
                this.ReportKind = null;

                // These collections belong to the ChartParts object the caller passed in, so
                // clearing them empties them for every other holder of that object too.
                if (this.ChartParts != null)
                {
                    if (this.ChartParts.ColumnChartSet != null)
                    {
                        this.ChartParts.ColumnChartSet.Clear();
                        this.ChartParts.ColumnChartSet = null;
                    }

                    if (this.ChartParts.PieChartSet != null)
                    {
                        this.ChartParts.PieChartSet.Clear();
                        this.ChartParts.PieChartSet = null;
                    }

                    if (this.ChartParts.TotalChartSet != null)
                    {
                        this.ChartParts.TotalChartSet.Clear();
                        this.ChartParts.TotalChartSet = null;
                    }

                    this.ChartParts = null;
                }

                if (ChartParam != null)
                {
                    this.ChartParam = null;
                }

                // This list is the one GetStartDate built, a separate ArrayList from the parent's
                // CalendarDate, which only received copies of its entries.
                if (CalendarDate != null)
                {
                    this.CalendarDate.Clear();
                    this.CalendarDate = null;
                }

                if (ChartData != null)
                {
                    this.ChartData.Clear();
                    this.ChartData = null;
                }

                // Removing the content detaches the child charts and panels from this control's
                // visual tree.
                this.Content = null;

                this.GraphData = null;

                // The handler is unhooked before Items.Clear, so a selection change caused by
                // clearing does not reach ReportCombo_SelectionChanged while ChartParam is already
                // null.
                if (reportCombo != null)
                {
                    reportCombo.SelectionChanged -= ReportCombo_SelectionChanged;
                    reportCombo.Items.Clear();
                }
                // stackButton and ratioButton share one handler, as do genderButton and
                // totalButton. Each gender check box has both Checked and Unchecked attached, and
                // all of those come off here.
                stackButton.Click -= StackButton_Unchecked;
                ratioButton.Click -= StackButton_Unchecked;
                genderButton.Click -= GenderButton_Unchecked;
                totalButton.Click -= GenderButton_Unchecked;
                manCheck.Checked -= ManButton_Click;
                manCheck.Unchecked -= ManButton_Click;
                womanCheck.Checked -= WomenButton_Click;
                womanCheck.Unchecked -= WomenButton_Click;
                unknownCheck.Unchecked -= UnknownButton_Click;
                unknownCheck.Checked -= UnknownButton_Click;
                csvexportButton.Click -= CsvexportButton_Click;
                titleRadioButton.Unchecked -= RadioButton_Unchecked;
                countingRadioButton.Unchecked -= RadioButton_Unchecked;
                ratioRadioButton.Unchecked -= RadioButton_Unchecked;
            }
            catch (Exception ex)
            {
                // Only the message goes to the trace output; the exception is not rethrown.
                System.Diagnostics.Trace.WriteLine("UCStatisticalReportMain::CleanUp() Exception=" + ex.Message);
            }
        }

        /// <summary>
        /// タイトル部を更新する
        /// </summary>
        /// <param name="chartParam"></param>
        private void UpdateChartTitle(ChartParameter chartParam)
        {
            // The left label is always rebuilt from the interval kind. The right label is filled
            // only when the selected date has data and an x point is selected.
            try
            {
                // Both labels are blanked first, so the right one stays empty when no point is
                // selected or the date has no data.
                this.PercentageLeft.Content = string.Empty;
                this.PercentageRight.Content = string.Empty;

                // 表示対象データの選択日付
                string selectedDate = chartParam.SelectDate;

                // 表示対象データの集計区分
                int chartKind = chartParam.ChartKind;

                switch (chartKind)
                {
                    case 0:
                    case 1:
                    case 2:
                        {
                            // Kinds 0 to 2 need SelectDate exactly as "yyyy/MM/dd"; any other text
                            // makes ParseExact throw a FormatException, which surfaces wrapped in
                            // FaceMatchingException. The date is shown in the base class's full
                            // date format.
                            DateTime dt = DateTime.ParseExact(selectedDate, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                            this.PercentageLeft.Content = String.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_028, dt.ToString(GetDateFormat(), CultureInfo.InvariantCulture));
                        }
                        break;

                    case 3:
                        {
                            // Daily and monthly views, kinds 3 and 5, show a fixed resource text
                            // in the left label instead of a date.
                            this.PercentageLeft.Content = String.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_028, CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_036);
                        }
                        break;

                    case 4:
                        {
                            // The weekday view parses SelectDate leniently with DateTime.Parse and
                            // shows the resource text for that date's weekday, STR_07_029 for
                            // Monday through STR_07_035 for Sunday. Since every weekday has a
                            // case, the initial value is always replaced.
                            DateTime dt = DateTime.Parse(selectedDate, CultureInfo.InvariantCulture);
                            string dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_029;
                            switch (dt.DayOfWeek)
                            {
                                case DayOfWeek.Monday:
                                    dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_029;
                                    break;

                                case DayOfWeek.Tuesday:
                                    dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_030;
                                    break;

                                case DayOfWeek.Wednesday:
                                    dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_031;
                                    break;

                                case DayOfWeek.Thursday:
                                    dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_032;
                                    break;

                                case DayOfWeek.Friday:
                                    dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_033;
                                    break;

                                case DayOfWeek.Saturday:
                                    dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_034;
                                    break;

                                case DayOfWeek.Sunday:
                                    dayOfWeek = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_035;
                                    break;
                            }
                            this.PercentageLeft.Content = String.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_028, dayOfWeek);
                        }
                        break;

                    case 5:
                        {
                            this.PercentageLeft.Content = String.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_028, CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_037);
                        }
                        break;
                }

                // Contains needs CalendarDate to be non-null. The right label only appears for
                // dates that have data.
                if (this.CalendarDate.Contains(selectedDate))
                {
                    // 表示対象データのX軸ポイントの選択状態
                    int selectedXValueIndex = chartParam.SelectedXValueIndex;

                    // X軸ポイントが選択されている状態
                    if (0 <= selectedXValueIndex)
                    {
                        //右円グラフは全部データのX軸で表示だから、当日ならDaysPassedを加算するため
                        //それを計算する
                        if ((chartParam.ChartKind == 3) || (chartParam.ChartKind == 4))
                        {
                            // Characters 5 to 9 of a "yyyy/MM/dd" string are its "MM/dd" part,
                            // which is compared against each TotalXValues entry. On a match the
                            // index is replaced by that position; otherwise the column chart's
                            // index is used unchanged. A SelectDate shorter than ten characters
                            // makes Substring throw.
                            for (int i = 0; i < chartParam.TotalXValues.Length; i++)
                            {
                                string temp = selectedDate.Substring(5, 5);
                                if (chartParam.TotalXValues[i] == temp)
                                {
                                    selectedXValueIndex = i;
                                    break;
                                }

                            }
                        }

                        // The label text must match the interval: "HH:mm" for kinds 0 to 2,
                        // "MM/dd" for 3 and 4, "yyyy/MM" for 5. Anything else makes ParseExact
                        // throw. Each is reparsed only to be reprinted in the user's chosen
                        // format.
                        string dateString = chartParam.GetPieRightLabel(selectedXValueIndex);
                        DateTime dt = DateTime.MinValue;

                        // 右円グラフの表示対象がX軸で選択されているポイント
                        switch (chartKind)
                        {
                            case 0:
                            case 1:
                            case 2:
                                // Parsing a bare time fills in the current date; only the time
                                // part is printed again.
                                dt = DateTime.ParseExact(dateString, "HH:mm", CultureInfo.InvariantCulture);
                                dateString = dt.ToString(GetTimeFormat_WithoutSecond(), CultureInfo.InvariantCulture);
                                break;

                            case 3:
                            case 4:
                                // Without a year the current year is assumed. Only day and month
                                // are printed back.
                                dt = DateTime.ParseExact(dateString, "MM/dd", CultureInfo.InvariantCulture);
                                dateString = dt.ToString(GetDateFormat_WithoutYear(), CultureInfo.InvariantCulture);
                                break;

                            case 5:
                                dt = DateTime.ParseExact(dateString, "yyyy/MM", CultureInfo.InvariantCulture);
                                dateString = dt.ToString(GetDateFormat_WithoutDay(), CultureInfo.InvariantCulture);
                                break;
                        }

                        // The right label uses the same resource pattern as the left one, filled
                        // with the reformatted point label.
                        this.PercentageRight.Content = String.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_07_028, dateString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        #region 左部のCSVデータからビュー用のデータクラスChartPartsに格納

        /// <summary>
        /// Calendarの設定
        /// </summary>
        /// <param name="data"></param>
        private void SetReportCalendar(ChartParameter chartParam, string selectedDate, string selectedMonth)
        {
            // Localises the parent's calendar, collects the dates that have data, adds them to the
            // parent's list, and limits the calendar to whole months from the selected date's
            // month onward.
            try
            {
                string lang = string.Empty;
                switch (m_intLangtype)
                {
                    case 0: // ENG
                        lang = "en-US";
                        break;

                    case 1: // CHN
                        lang = "zh-cn";
                        break;

                    case 2: // JPN
                        lang = "ja-JP";
                        break;

                    case 3: // GER
                        lang = "de";
                        break;

                    case 4: // ESP
                        lang = "es";
                        break;

                    case 5: // FRA
                        lang = "fr";
                        break;

                    case 6: // ITA
                        lang = "it";
                        break;

                    case 7: // RUS
                        lang = "ru";
                        break;

                    case 8: // THA
                        lang = "th";
                        break;
                }
                // parentControl must already be set; the same language table as in SetCulture is
                // used.
                parentControl.reportCalendar.Language = XmlLanguage.GetLanguage(lang);

                // カレンダーのTodayボタン部は使わない
                parentControl.reportCalendar.IsTodayHighlighted = false;
                this.parentControl.SetTodayDateforTodayButton();

                // This assignment is what later makes UpdateChartTitle and TodayButton_Click work,
                // since both read CalendarDate.
                ArrayList calendarStartDates = GetStartDate(this.GraphData);
                this.CalendarDate = calendarStartDates;

                // 初期化時は一番日時の早いものを取得
                var initialDate = string.Empty;
                // selectedDate must parse under the invariant culture or the whole setup fails
                // with a wrapped exception. This value is the fallback display date when the data
                // has no dates.
                var dt = DateTime.Parse(selectedDate, CultureInfo.InvariantCulture);
                // With no dates in the data, the parent's list and the calendar selection are left
                // alone.
                if (calendarStartDates.Count != 0)
                {
                    initialDate = (string)calendarStartDates[0];
                    //flagmode&refreshmode対応のためにparentControl.CalendarDateに取得したカレンダーの日付を格納する
                    for (int i = 0; i < calendarStartDates.Count; i++)
                    {
                        // The parent list is created on the first date and later only gets dates
                        // it lacks, so repeated searches build up the union of all their dates
                        // without duplicates.
                        if (parentControl.CalendarDate == null)
                        {
                            parentControl.CalendarDate = new ArrayList();
                            parentControl.CalendarDate.Add((string)calendarStartDates[i]);
                        }
                        else
                        {
                            if (!parentControl.CalendarDate.Contains((string)calendarStartDates[i]))
                            {
                                parentControl.CalendarDate.Add((string)calendarStartDates[i]);
                            }
                        }
                    }

                    // The calendar selection moves only when the earliest date with data equals
                    // the requested date; otherwise the previous selection is kept.
                    if (initialDate == selectedDate)
                    {
                        dt = DateTime.Parse(initialDate, CultureInfo.InvariantCulture);
                        parentControl.reportCalendar.SelectedDate = dt;
                    }
                }
                // In both branches dt holds the requested date, so the calendar opens on that
                // date's month.
                parentControl.reportCalendar.DisplayDate = new DateTime(dt.Year, dt.Month, dt.Day);

                // カレンダー上で表示・選択可能な日付の範囲
                var selecteddttime = DateTime.Parse(selectedDate, CultureInfo.InvariantCulture);
                // The visible range runs from the first day of the selected month to the last day
                // of the month that holds selected date + selectedMonth months − 1 day. A selected
                // 15th of January with "2" gives an end of 14 March, widened to 31 March.
                // int.Parse throws on non-numeric month text.
                var StartDatetime = new DateTime(selecteddttime.Year, selecteddttime.Month, 1);    
                parentControl.reportCalendar.DisplayDateStart = new DateTime(StartDatetime.Year, StartDatetime.Month, 1);
                var EndDatetime = selecteddttime.AddMonths(int.Parse(selectedMonth)).AddDays(-1);
                var LastDatetinme = new DateTime(EndDatetime.Year, EndDatetime.Month, DateTime.DaysInMonth(EndDatetime.Year, EndDatetime.Month));
                parentControl.reportCalendar.DisplayDateEnd = new DateTime(LastDatetinme.Year,LastDatetinme.Month,LastDatetinme.Day);
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }
            
        /// <summary>
        /// グラフ用データから集計日付の一覧を昇順で取得する
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private ArrayList GetStartDate(object[] data)
        {
            // Lists each distinct aggregation_date in the records once, in ascending order. Every
            // record must have an aggregation_date member or the dynamic access throws. Callers
            // cast the entries to string, and for "yyyy/MM/dd" strings ascending string order is
            // date order.
            try
            {
                ArrayList calendarStartDates = new ArrayList();

                // 集計日付ごとにまとめて昇順に並べる
                var query = data
                            .GroupBy(date => ((dynamic)date).aggregation_date)
                            .Select(group => new
                            {
                                aggregation_date = group.Key,
                            })
                            .OrderBy(group => group.aggregation_date);

                foreach (var group in query)
                {
                    calendarStartDates.Add(group.aggregation_date);
                }
                return calendarStartDates;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 年齢区分に表示設定情報を設定(初期化時)
        /// </summary>
        /// <param name="chartParts"></param>
        private void SetAgeVisibleKind(ChartParts chartParts)
        {
            try
            {
                // ColumnChartSet keys must run 0 to Count − 1, because the loop looks entries up
                // by position. Item1 is the series' gender code: 0 man, 1 woman, 2 unknown.
                Dictionary<int, Tuple<int, string, System.Drawing.Color>> columnChart = chartParts.ColumnChartSet;
                Boolean[] booleancheck = new bool[columnChart.Count];

                // A series is visible when the check box for its code is ticked. Codes [0, 0, 1,
                // 2] with man and unknown ticked and woman not give VisibleKind {0: true, 1: true,
                // 2: false, 3: true}.
                for (int i = 0; i < columnChart.Count; i++)
                {
                    int columntemp = columnChart[i].Item1;
                    if ((unknownCheck.IsChecked == true) && (columntemp == 2))
                    {
                        booleancheck[i] = true;
                    }
                    
                    else if ((womanCheck.IsChecked == true) && (columntemp == 1))
                    {
                        booleancheck[i] = true;
                    }
                    
                    else if ((manCheck.IsChecked == true) && (columntemp == 0))
                    {
                        booleancheck[i] = true;
                    }
                }

                Dictionary<int, bool> Collectcheck = new Dictionary<int, bool>();

                for (int i = 0; i < booleancheck.Length; i++)
                {
                    Collectcheck.Add(i, booleancheck[i]);
                }
                // The result goes to this.ChartParam, not to an argument, so ChartParam must
                // already be assigned when this runs.
                this.ChartParam.VisibleKind = Collectcheck;

            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 年齢区分に表示設定情報を設定(保持しているChartParamから取得する)
        /// </summary>
        /// <param name="chartParts"></param>
        private void SetAgeVisibleKind(ChartParts chartParts, ChartParameter chartParam)
        {
            // Same mapping as the other overload, but the man, woman and unknown flags come from
            // the given ChartParameter's modes instead of the check boxes. ShowGraphData uses this
            // one.
            try
            {
                Dictionary<int, Tuple<int, string, System.Drawing.Color>> columnChart = chartParts.ColumnChartSet;
                Boolean[] booleancheck = new bool[columnChart.Count];

                for (int i = 0; i < columnChart.Count; i++)
                {
                    int columntemp = columnChart[i].Item1;
                    if ((chartParam.UnknownButtonMode) && (columntemp == 2))
                    {
                        booleancheck[i] = true;
                    }

                    else if ((chartParam.WomenButtonMode) && (columntemp == 1))
                    {
                        booleancheck[i] = true;
                    }

                    else if ((chartParam.ManButtonMode) && (columntemp == 0))
                    {
                        booleancheck[i] = true;
                    }
                }

                Dictionary<int, bool> Collectcheck = new Dictionary<int, bool>();

                for (int i = 0; i < booleancheck.Length; i++)
                {
                    Collectcheck.Add(i, booleancheck[i]);
                }
                this.ChartParam.VisibleKind = Collectcheck;

            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 待ち時間のチェックボックス更新
        /// </summary>
        private void SetWaitingVisibleKind()
        {
            // Rebuilds VisibleKind from the generated check boxes. Boxes were created from the
            // last ColumnChartSet entry backwards, so the index is reversed: with three boxes, box
            // 0 is stored under key 2 and box 2 under key 0.
            try
            {
                CheckBox[] waitingCheckBox = this.WaitingCheckBox;

                Dictionary<int, bool> Collectcheck = new Dictionary<int, bool>();

                int Dictionarynum = waitingCheckBox.Length - 1;
                for (int i = 0; i < waitingCheckBox.Length; i++)
                {
                    // IsChecked.Value throws if a box ever has a null state; the generated boxes
                    // start out checked.
                    Collectcheck.Add(Dictionarynum, waitingCheckBox[i].IsChecked.Value);
                    Dictionarynum--;
                }

                this.ChartParam.VisibleKind = Collectcheck;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 待ち時間のチェックボックスを設定
        /// </summary>
        private void SetWaitingCheckBox(ChartParts chartParts)
        {
            // Builds one check box per column series, labelled with the series name in Item2 and
            // ticked, and makes every series visible.
            try
            {
                Dictionary<int, Tuple<int, string, System.Drawing.Color>> columnChart = this.ChartParts.ColumnChartSet;
                Dictionary<int, bool> Collectcheck = new Dictionary<int, bool>();

                CheckBox[] waitingCheckBox = new CheckBox[columnChart.Count];

                int temp = 0;

                // Each search calls this again: the boxes of the previous one go first.
                this.waitingChBoxPanel.Children.Clear();

                // Enumerable.Reverse walks the series from last to first, so the first box on the
                // panel belongs to the last series. SetWaitingVisibleKind relies on this reversed
                // order.
                foreach (var Chart in columnChart.Reverse())
                {
                    CheckBox checkbox = new CheckBox();
                    checkbox.Content = Chart.Value.Item2;
                    checkbox.IsChecked = true;
                    checkbox.Margin = new Thickness(4, 1, 0, 0);
                    checkbox.FontSize = 10;
                    checkbox.Foreground = Brushes.Black;
                    // Names are positional, waitingCheck0 upward in panel order, not series keys.
                    checkbox.Name = "waitingCheck" + temp;
                    // These handlers are created here on every call and are not part of the list
                    // CleanUp removes.
                    checkbox.Click += WaitingCheckBox_Click;

                    waitingCheckBox[temp] = checkbox;
                    this.waitingChBoxPanel.Children.Add(checkbox);
                    // Keys here follow panel position; since every value starts true, this order
                    // and the reversed one SetWaitingVisibleKind uses give the same map until a
                    // box is clicked.
                    Collectcheck.Add(temp, true);
                    temp++;
                }
                this.WaitingCheckBox = waitingCheckBox;
                this.ChartParam.VisibleKind = Collectcheck;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        #endregion

        /// <summary>
        /// 初期データ表示
        /// </summary>
        /// <param name="graphData"></param>
        /// <param name="cameraName"></param>
        /// <param name="selectedDate"></param>
        /// <param name="chartParts"></param>
        public void ShowGraphData(object[] graphData, string cameraName, string selectedDate, string selectedMonth, ChartParts chartParts, ChartParameter chartParam)
        {
            // Reloads an existing view with new data. Unlike the full constructor it leaves
            // ReportKind, the parent subscription and the CSV export dates alone, and it takes the
            // gender flags from chartParam rather than the check boxes.
            try
            {
                this.GraphData = graphData;
                this.CameraName = cameraName;
                this.ChartParts = chartParts;
                this.ChartParam = chartParam;

                // The existing ReportKind decides the layout, because this method has no report
                // kind argument.
                if (this.ReportKind == ChartParameter.MODE_AGEANDGENDER)
                {
                    this.waitingChBoxPanel.Visibility = Visibility.Hidden;
                    this.SetAgeVisibleKind(this.ChartParts, ChartParam);
                    this.SetRadioButton(ChartParam);
                }
                else
                {
                    this.buttonPanel.Visibility = Visibility.Hidden;
                    this.SetWaitingCheckBox(this.ChartParts);
                }

                // Same order as the constructor: visibility map, interval combo, calendar, then a
                // full redraw.
                this.ChartParam.ColumnChartFlg = false;

                this.reportCombo.SelectedIndex = parentControl.ParentChartParam.ChartKind;

                this.SetReportCalendar(ChartParam, selectedDate, selectedMonth);
                this.ColumnChangeFlag = true;
                UpdateView(graphData, ChartParam, this.ColumnChangeFlag);
            }
            catch (Exception ex)
            {
                // Traced as well as wrapped, so the message is in the trace output even if a
                // caller discards the exception.
                System.Diagnostics.Trace.WriteLine("UCStatisticalReportMain::ShowGraphData() Exepction=" + ex.Message);
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// Only the values read by the CSV export change here; nothing is redrawn and the calendar
        /// is not touched.
        /// </summary>
        public void UpdateSelectDate(string selectedDate, string selectedMonth)
        {
            this._InitialSelectedDate = selectedDate;
            this._InitialSelectedMonth = selectedMonth;
        }

        /// <summary>
        /// 集計区分の変更:
        /// 選択された集計区分(ChartParam.ChartKind)を変更して、
        /// 再描画処理を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ReportCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Redraws only on a real change, so setting SelectedIndex from code to the current
                // kind, as the constructor does, costs nothing.
                if (this.reportCombo.SelectedIndex != this.ChartParam.ChartKind)
                {
                    this.ChartParam.ChartKind = this.reportCombo.SelectedIndex;
                    //KindとDayそのものの表示を分けるために保持しておく
                    this.parentControl.ParentChartParam.ChartKind = this.reportCombo.SelectedIndex;
                    this.ChartParam.ColumnChartFlg = false;
                    this.ColumnChangeFlag = true;
                    UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to ExceptionAfterProc and the event is marked handled so it
                // does not go any further; the other handlers do the same.
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 表示日付の変更:
        /// 日付(ChartParam.SelectDate)を変更して再描画をする。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ReportCalendar_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e, string SelectDate)
        {
            // Takes the new date as an extra argument instead of reading it from the event
            // arguments. A null current SelectDate blocks every update, and picking the date
            // already shown does nothing.
            try
            {
                if (SelectDate != this.ChartParam.SelectDate && this.ChartParam.SelectDate != null)
                {
                    this.ChartParam.SelectDate = SelectDate;
                    this.ColumnChangeFlag = true;
                    UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// カレンダーのTodayボタンを押したら呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TodayButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The date is printed with the current culture, whose date separator replaces each
                // '/' in the format, so a match against the stored "yyyy/MM/dd" strings needs a
                // '/' separator. Contains rather than equality is used for the comparison.
                var today = DateTime.Now;
                ArrayList calendarStartDates = this.CalendarDate;
                var changeDate = string.Empty;
                foreach (string dt in calendarStartDates)
                {
                    var t=today.ToString("yyyy/MM/dd");
                    if (dt.Contains(t))
                    {
                        // When today has data, the calendar display, its selection and
                        // ChartParam.SelectDate all move to today together.
                        parentControl.reportCalendar.DisplayDate = new DateTime(today.Year, today.Month, today.Day);
                        this.ChartParam.SelectDate = t;
                        changeDate = t;
                        var initialDate = DateTime.Parse(changeDate, CultureInfo.InvariantCulture);
                        parentControl.reportCalendar.SelectedDate = initialDate;
                        break;
                    }
                }

                // When today has no data nothing changes and no redraw happens.
                if (changeDate != string.Empty)
                {
                    this.ColumnChangeFlag = true;
                    UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// stackButton and ratioButton form a pair with one shown at a time; clicking the shown one
        /// swaps to the other. Moving to ratio forces the total view and disables totalButton, and
        /// moving back to stack enables it again.
        /// </summary>
        private void StackButton_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.stackButton.Visibility == Visibility.Hidden)
                {
                    this.stackButton.Visibility = Visibility.Visible;
                    this.ratioButton.Visibility = Visibility.Hidden;
                    stackButton.IsChecked = true;
                    // The parent keeps the choice so the next view built by the constructor starts
                    // in the same mode.
                    this.parentControl.ParentChartParam.StackButtonMode = true;
                    if (this.totalButton.IsEnabled == false)
                    {
                        this.totalButton.IsEnabled = true;
                    }
                }
                else if (this.ratioButton.Visibility == Visibility.Hidden)
                {
                    this.ratioButton.Visibility = Visibility.Visible;
                    this.stackButton.Visibility = Visibility.Hidden;
                    this.ratioButton.IsChecked = true;
                    this.parentControl.ParentChartParam.StackButtonMode = false;
                    // When the gender view is shown at the switch to ratio, it is changed to total
                    // in the parent and in ChartParam before totalButton is locked.
                    if (this.totalButton.Visibility == Visibility.Hidden)
                    {
                        this.totalButton.Visibility = Visibility.Visible;
                        this.genderButton.Visibility = Visibility.Hidden;
                        this.totalButton.IsChecked = true;
                        this.parentControl.ParentChartParam.GenderButtonMode = false;
                        this.ChartParam.GenderButtonMode = (bool)genderButton.IsChecked;
                    }
                    this.totalButton.IsEnabled = false;
                }
                // The casts need IsChecked to be non-null, which holds for two-state buttons.
                this.ChartParam.StackButtonMode = (bool)stackButton.IsChecked;
                this.ColumnChangeFlag = true;
                UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same pair scheme as the stack buttons: genderButton and totalButton take turns being
        /// visible, and the choice is stored in the parent and then in ChartParam.
        /// </summary>
        private void GenderButton_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.genderButton.Visibility == Visibility.Hidden)
                {
                    this.genderButton.Visibility = Visibility.Visible;
                    this.totalButton.Visibility = Visibility.Hidden;
                    genderButton.IsChecked = true;
                    this.parentControl.ParentChartParam.GenderButtonMode = true;
                }
                else if (this.totalButton.Visibility == Visibility.Hidden)
                {
                    this.totalButton.Visibility = Visibility.Visible;
                    this.genderButton.Visibility = Visibility.Hidden;
                    totalButton.IsChecked = true;
                    this.parentControl.ParentChartParam.GenderButtonMode = false;
                }
                this.ChartParam.GenderButtonMode = (bool)genderButton.IsChecked;
                this.ColumnChangeFlag = true;
                UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Attached to both Checked and Unchecked. Events that come while ChartParam is still null,
        /// before the constructor or ShowGraphData assigns it, are ignored; parentControl is used
        /// without a check.
        /// </summary>
        private void ManButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ChartParam != null)
                {
                    this.ChartParam.ManButtonMode = (bool)manCheck.IsChecked;
                    this.parentControl.ParentChartParam.ManButtonMode = (bool)manCheck.IsChecked;
                    // Recomputes the whole visibility map from all three boxes, not just the one
                    // that changed.
                    this.SetAgeVisibleKind(this.ChartParts);
                    this.ColumnChangeFlag = true;
                    UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same steps as ManButton_Click for the woman series, code 1.
        /// </summary>
        private void WomenButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ChartParam != null)
                {
                    this.ChartParam.WomenButtonMode = (bool)womanCheck.IsChecked;
                    this.parentControl.ParentChartParam.WomenButtonMode = (bool)womanCheck.IsChecked;
                    this.SetAgeVisibleKind(this.ChartParts);
                    this.ColumnChangeFlag = true;
                    UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same steps as ManButton_Click for the unknown series, code 2.
        /// </summary>
        private void UnknownButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ChartParam != null)
                {
                    this.ChartParam.UnknownButtonMode = (bool)unknownCheck.IsChecked;
                    this.parentControl.ParentChartParam.UnknownButtonMode = (bool)unknownCheck.IsChecked;
                    this.SetAgeVisibleKind(this.ChartParts);
                    this.ColumnChangeFlag = true;
                    UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// SetRadioButton reads whichever radio is checked when this fires. The redraw uses the
        /// current ColumnChangeFlag instead of setting it.
        /// </summary>
        private void RadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetRadioButton(this.ChartParam);
                UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rebuilds the visibility map from every generated box, then redraws all charts.
        /// </summary>
        private void WaitingCheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetWaitingVisibleKind();
                this.ColumnChangeFlag = true;
                UpdateView(GraphData, ChartParam, this.ColumnChangeFlag);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A column chart mouse event refreshes only the title and the right pie chart, using the
        /// cached ChartData, so nothing is aggregated again. Mouse event arguments have no Handled
        /// flag, so errors are only reported.
        /// </summary>
        void ColumnChart_Changed(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                UpdateChartTitle(this.ChartParam);
                this.uCPieChartRight.UpdateChart(ChartData, ChartParam, this.ChartParts, this.ReportKind, CalendarDate);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        private void CsvexportButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The range shown on the calendar is read first, then replaced: the start by
                // _InitialSelectedDate and the end by start + _InitialSelectedMonth months.
                // int.TryParse sets selectmonth to 0 when the text is not a number.
                CsvExport csv = new CsvExport();
                // カレンダー上で表示・選択可能な日付の範囲
                var startdate = parentControl.reportCalendar.DisplayDateStart.Value.Date;
                var enddate = parentControl.reportCalendar.DisplayDateEnd.Value.Date;

                DateTime.TryParse(_InitialSelectedDate, out startdate);

                int selectmonth = 1;
                int.TryParse(_InitialSelectedMonth, out selectmonth);
                enddate = startdate.AddMonths(selectmonth);
                //最終日の場合、次日指定ではないため、強制的に次日を指定する
                if (enddate.AddDays(1).Day == 1)
                {
                    enddate = enddate.AddDays(1);
                }
                // Both ends go to ReportCsvExport as six-digit "yyMMdd" text, together with all
                // loaded records and the camera name.
                string startdt = startdate.ToString("yyMMdd");
                string enddt = enddate.ToString("yyMMdd");

                csv.ReportCsvExport(this.GraphData, this.CameraName,startdt,enddt);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 円グラフをクリックしたら比率のラジオボタンをクリックする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uCPieChart_ChartClick(object sender, EventArgs e)
        {
            // Each pie click moves to the next radio in the cycle title, counting, ratio, back to
            // title, and stores that kind (0, 1, 2) in the parent. ChartParam and the redraw are
            // left to the radios' Unchecked handler.
            if (this.titleRadioButton.IsChecked == true)
            {
                this.countingRadioButton.IsChecked = true;
                this.parentControl.ParentChartParam.RatioChartKind = 1;
            }
            else if (this.countingRadioButton.IsChecked == true)
            {
                this.ratioRadioButton.IsChecked = true;
                this.parentControl.ParentChartParam.RatioChartKind = 2;
            }
            else if (this.ratioRadioButton.IsChecked == true)
            {
                this.titleRadioButton.IsChecked = true;
                this.parentControl.ParentChartParam.RatioChartKind = 0;
            }
        }
        #endregion
    }
}
