/*
 * Shows statistical report charts for the checked cameras as a set of tabs: eight camera slots
 * plus one tab holding all of the data joined. DispPanel drives it. It splits the data per camera
 * through GraphUtil, builds the tabs on its first call and afterwards only moves the pages' dates,
 * fills the tabs, and blacks out calendar days that have no data. Chart settings pass through the
 * parent page's ParentChartParam. The selected page's controls are read into it,
 * SetChartParamFromParent copies it into ChartParam, and SetReportMain writes it back onto a page.
 * DispPanel subscribes the tab and calendar handlers, so it must run first.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCStatisticalReportPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class UCStatisticalReportPanel : ucDateTimeContain
    {
        public UCStatisticalReportPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Compared with ChartParameter.MODE_AGEANDGENDER in DispPanel; any other value is handled
        /// as the waiting-time report.
        /// </summary>
        public string ReportKind { get; set; }
        /// <summary>
        /// Parsed with the current culture in DispPanel and rewritten as a yyyy/MM/dd key, the
        /// format in which calendar day keys are matched.
        /// </summary>
        public string SelectDate { get; set; }
        /// <summary>
        /// Must parse as an integer: DispPanel adds this many months to the start day to size the
        /// calendar range, and a non-number ends DispPanel in its catch.
        /// </summary>
        public string SelectMonth { get; set; }
        /// <summary>
        /// Set by DispPanel on its first call; both event handlers read it, so they rely on
        /// DispPanel having run.
        /// </summary>
        public ChartParameter ChartParam { get; set; }
        /// <summary>
        /// Supplies the shared ParentChartParam, the report calendar and the set of day keys that
        /// have data (CalendarDate); DispPanel uses it without a null check.
        /// </summary>
        public ReportPageViewBase parentControl { get; set; }

        /// <summary>
        /// 005-001-001 言語(文化圏情報)設定
        /// </summary>
        /// <param name="langType"></param>
        public new void SetCulture(int langType)
        {
            base.SetCulture(langType);
            try
            {
                // Only the first TabControl in the dock is visited, because the loop breaks after
                // it, and each of its pages gets the language. Before DispPanel has built the tabs
                // the loop does nothing. The catch drops any failure, such as a dock child that is
                // not a TabControl.
                foreach (TabControl tabControl in AgeReportDock.Children)
                {
                    for (int i = 0; i < tabControl.Items.Count; i++)
                    {
                        ((UCStatisticalReportMain)((TabItem)tabControl.Items[i]).Content).SetCulture(langType);
                    }
                    break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 005-001-001 表示月表記(前後)設定
        /// </summary>
        /// <param name="dayType"></param>
        /// <param name="timeType"></param>
        public new void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            try
            {
                // Same walk as SetCulture: only the pages of the first TabControl get the format,
                // and failures are ignored.
                foreach (TabControl tabControl in AgeReportDock.Children)
                {
                    for (int i = 0; i < tabControl.Items.Count; i++)
                    {
                        ((UCStatisticalReportMain)((TabItem)tabControl.Items[i]).Content).SetDayFormat(dayType, timeType);
                    }
                    break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 005-001-001 各レポートパネル表示
        /// </summary>
        /// <param name="data">年齢性別・待ち時間データ</param>
        /// <param name="cameraList">チェックされたカメラリスト</param>
        /// <param name="sdk">sdk</param>
        public void DispPanel(object data, ArrayList cameraList, IEngine sdk)
        {
            try
            {
                string reportKind = this.ReportKind;
                GraphUtil Util = new GraphUtil();
                ChartParts charts = new ChartParts();
                //DividedGuid分割済みデータ取得
                Dictionary<string, object[]> divData = new Dictionary<string, object[]>();
                // Age/gender reports get column and pie chart parts; the waiting-time branch sets
                // only column parts, so PieChartSet keeps its initial value.
                if (reportKind == ChartParameter.MODE_AGEANDGENDER)
                {
                    divData = Util.DivideGuidData(GraphUtil.KIND_AGE_GENDER, data, cameraList, SelectDate, SelectMonth, sdk);
                    charts.ColumnChartSet = charts.GetAgeColumnParts();
                    charts.PieChartSet = charts.GetAgePieParts();
                }
                else
                {
                    divData = Util.DivideGuidData(GraphUtil.KIND_ELAPSED_TIME, data, cameraList, SelectDate, SelectMonth, sdk);
                    charts.ColumnChartSet = charts.GetWaitingColumnParts();
                }
                // Both report kinds use the same total chart parts.
                charts.TotalChartSet = charts.GetTotalParts();

                // A SelectDate parsed under the current culture becomes an invariant yyyy/MM/dd
                // string, the same format used for the CalendarDate lookups below and passed to
                // every page.
                string DateKey = DateTime.Parse(this.SelectDate).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                string Month = this.SelectMonth;
                // First call only: builds the nine tabs and subscribes to the calendar. On later
                // calls the tabs already exist and only their date and month count are updated.
                if (AgeReportDock.Children.Count <= 0)
                {
                    // The new parameter takes chart kind and stack mode from the parent;
                    // SetChartParamFromParent then copies the other shared flags and stores it as
                    // ChartParam.
                    ChartParameter parentChartParam = new ChartParameter(reportKind, this.parentControl.ParentChartParam.ChartKind, DateKey, this.parentControl.ParentChartParam.StackButtonMode);
                    SetChartParamFromParent(parentChartParam);
                    this.ChartParam = parentChartParam;
                    // Subscribed inside the first-call branch, so the handler is attached once per
                    // panel.
                    this.parentControl.CalenderDateSelect += new AgeReportPageView.CalenderDateSelectEventHandler(Calender_DateChange);

                    TabControl cameraTabs = new TabControl();
                    // Also fires when selector controls inside the pages change selection, because
                    // WPF SelectionChanged is a bubbling routed event.
                    cameraTabs.SelectionChanged += new SelectionChangedEventHandler(CameraTabs_SelectionChanged);
                    AgeReportDock.LastChildFill = true;
                    int fontSize = 12;
                    // Creates nine tabs. Indices 0 to 7 are camera slots with placeholder headers;
                    // index 8 carries the STR_07_039 header and later the joined data. All of them
                    // start hidden with empty data.
                    for (int i = 0; (8 + 1) > i; i++)
                    {
                        var tabItem = new TabItem();
                        tabItem.Style = this.FindResource("MainTabStyle") as Style;
                        tabItem.FontSize = fontSize;
                        string dispName = "Dummy" + i.ToString();
                        if (8 == i)
                        {
                            dispName = Properties.Resources.STR_07_039;
                        }
                        tabItem.Header = dispName;

                        UCStatisticalReportMain page = new UCStatisticalReportMain(new object[] { }, parentChartParam, "Dummy" + i.ToString(), reportKind, charts, DateKey, Month, this.parentControl);
                        // Each new page gets the panel's current language and day/time format,
                        // because SetCulture and SetDayFormat only reach pages that already exist.
                        page.SetCulture(m_intLangtype);
                        page.SetDayFormat(m_intDayType, m_intTimeType);
                        tabItem.Visibility = Visibility.Hidden;
                        page.Visibility = Visibility.Hidden;
                        tabItem.Content = page;

                        cameraTabs.Items.Add(tabItem);
                    }
                    // The whole tab set stays hidden until the filling below finds at least one
                    // camera.
                    cameraTabs.Visibility = Visibility.Hidden;
                    AgeReportDock.Children.Add(cameraTabs);
                }
                else
                {
                    // Later calls keep the built pages and only hand them the new date key and
                    // month count; any child that is not a TabItem holding a
                    // UCStatisticalReportMain is skipped.
                    foreach (var childrenElement in AgeReportDock.Children)
                    {
                        TabControl tabContorller = childrenElement as TabControl;
                        if (tabContorller != null && tabContorller.Items != null)
                        {
                            foreach (var tabItemElement in tabContorller.Items)
                            {
                                TabItem tabItem = tabItemElement as TabItem;
                                if (tabItem != null && tabItem.Content != null)
                                {
                                    UCStatisticalReportMain page = tabItem.Content as UCStatisticalReportMain;
                                    if (page != null)
                                    {
                                        page.UpdateSelectDate(DateKey, Month);
                                    }
                                }
                            }
                        }
                    }
                }

                // The blackouts and selection of an earlier search go before the tabs are filled,
                // because a tab selects the search's start day, which may be one of them.
                parentControl.reportCalendar.SelectedDate = null;
                parentControl.reportCalendar.BlackoutDates.Clear();

                // i2 counts the camera tabs filled so far and is also the index of the next tab to
                // fill.
                int i2 = 0;
                bool isFirst = true;
                // Takes the first dock child as the tab set; a child of another type throws here
                // and ends DispPanel in its catch.
                TabControl cameraTabs2 = (TabControl)AgeReportDock.Children[0];
                if (cameraTabs2 != null)
                {
                    // Reads the chart settings of the selected page back into the parent's shared
                    // parameter before the tabs are refilled, so the new data is drawn with the
                    // user's last choices. Only the first selected tab is read.
                    foreach (var tabElement in cameraTabs2.Items)
                    {
                        if (tabElement != null && ((TabItem)tabElement).IsSelected)
                        {
                            UCStatisticalReportMain page = (UCStatisticalReportMain)((TabItem)tabElement).Content;
                            if (page != null)
                            {
                                try
                                {
                                    parentControl.ParentChartParam.ChartKind = page.reportCombo.SelectedIndex;
                                    // Casting the nullable IsChecked throws on an indeterminate
                                    // check box. The catch then stops reading, leaving the
                                    // remaining fields unread, and skips the copy into ChartParam.
                                    parentControl.ParentChartParam.ManButtonMode = (bool)page.manCheck.IsChecked;
                                    parentControl.ParentChartParam.WomenButtonMode = (bool)page.womanCheck.IsChecked;
                                    parentControl.ParentChartParam.UnknownButtonMode = (bool)page.unknownCheck.IsChecked;
                                    parentControl.ParentChartParam.StackButtonMode = (bool)page.stackButton.IsChecked;
                                    parentControl.ParentChartParam.GenderButtonMode = (bool)page.genderButton.IsChecked;
                                    // Stored as SetReportMain reads it: 0 title, 1 counting, 2 ratio.
                                    if (page.titleRadioButton.IsChecked == true)
                                    {
                                        parentControl.ParentChartParam.RatioChartKind = 0;
                                    }
                                    else if (page.countingRadioButton.IsChecked == true)
                                    {
                                        parentControl.ParentChartParam.RatioChartKind = 1;
                                    }
                                    else if (page.ratioRadioButton.IsChecked == true)
                                    {
                                        parentControl.ParentChartParam.RatioChartKind = 2;
                                    }
                                    // Pushes the updated parent settings into ChartParam, which
                                    // every page below is drawn with.
                                    SetChartParamFromParent(ChartParam);
                                }
                                catch
                                {
                                    break;
                                }
                                break;
                            }
                        }
                    }

                    // The camera at position i goes to tab i in list order, and the loop stops
                    // after eight cameras, so any further cameras are not shown. A TreeInfo whose
                    // guid is missing from divData throws and ends DispPanel in its catch.
                    foreach (var treeInfo in cameraList) //camera length
                    {
                        TabItem tabItem1 = (TabItem)cameraTabs2.Items[i2++];
                        if (tabItem1 != null)
                        {
                            // Names under 20 characters are shown whole. Longer ones are cut to 17
                            // characters plus "...": a 25-character name shows as 20 characters,
                            // with the full name in the tooltip.
                            if (((TreeInfo)treeInfo).dispName.Length < 20)
                            {
                                tabItem1.Header = ((TreeInfo)treeInfo).dispName;
                                tabItem1.ToolTip = ((TreeInfo)treeInfo).dispName;
                            }
                            else
                            {
                                tabItem1.Header = ((TreeInfo)treeInfo).dispName.Substring(0, 17) + "...";
                                tabItem1.ToolTip = ((TreeInfo)treeInfo).dispName;
                            }
                            object[] tabData;
                            if (divData != null)
                            {
                                tabData = divData[((TreeInfo)treeInfo).guid];
                            }
                            else
                            {
                                tabData = new object[] { };
                            }
                            UCStatisticalReportMain page1 = (UCStatisticalReportMain)tabItem1.Content;
                            if (page1 != null)
                            {
                                page1.ShowGraphData(tabData, ((TreeInfo)treeInfo).dispName, DateKey, Month, charts, ChartParam);
                                page1.Visibility = Visibility.Visible;
                            }
                            tabItem1.Visibility = Visibility.Visible;
                            // Selects the first filled tab, which raises SelectionChanged and so
                            // applies the shared settings to that page.
                            if (isFirst)
                            {
                                isFirst = false;
                                tabItem1.IsSelected = true;
                            }
                        }
                        if (i2 >= 8)
                        {
                            break;
                        }
                    }

                    // Slots after the last camera get empty data and are hidden; with three
                    // cameras, tabs 3 to 7 are hidden.
                    for (int index = i2; index < 8; index++)
                    {
                        TabItem tabItem1 = (TabItem)cameraTabs2.Items[index];
                        if (tabItem1 != null)
                        {
                            tabItem1.Header = "";
                            tabItem1.ToolTip = "";
                            var tabData = new object[] { };
                            var page1 = (UCStatisticalReportMain)tabItem1.Content;
                            if (page1 != null)
                            {
                                page1.ShowGraphData(tabData, "", DateKey, Month, charts, ChartParam);
                                page1.Visibility = Visibility.Hidden;
                            }
                            tabItem1.Visibility = Visibility.Hidden;
                        }
                    }

                    // Tab 8 is shown with ConcatDivideArray's result over all divided data when at
                    // least one camera was placed. With no cameras, this tab and the whole tab set
                    // are hidden.
                    var tabItem = (TabItem)cameraTabs2.Items[8];
                    if (tabItem != null)
                    {
                        if (i2 > 0)
                        {
                            object[] tabData = new object[] { };
                            if (divData != null)
                            {
                                tabData = Util.ConcatDivideArray(divData);
                            }
                            var page1 = (UCStatisticalReportMain)tabItem.Content;
                            if (page1 != null)
                            {
                                page1.ShowGraphData(tabData, Properties.Resources.STR_07_039, DateKey, Month, charts, ChartParam);
                                page1.Visibility = Visibility.Visible;
                            }
                            tabItem.Visibility = Visibility.Visible;
                            cameraTabs2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            var page = (UCStatisticalReportMain)tabItem.Content;
                            if (page != null)
                            {
                                page.Visibility = Visibility.Hidden;
                            }
                            tabItem.Visibility = Visibility.Hidden;
                            cameraTabs2.Visibility = Visibility.Hidden;
                        }
                    }
                }

                // The calendar range spans whole months. With a start on the 15th and Month 2,
                // SelectEndDate is the 15th two months later and endDate the 14th of that month.
                // month_last is then the last day of that month, and month_first the 1st of the
                // start month.
                DateTime SelectStartDate = DateTime.Parse(DateKey, CultureInfo.InvariantCulture);
                DateTime SelectEndDate = SelectStartDate.AddMonths(int.Parse(Month));
                DateTime endDate = SelectEndDate.AddDays(-1);
                DateTime month_last = new DateTime(endDate.Year, endDate.Month, DateTime.DaysInMonth(endDate.Year, endDate.Month));
                DateTime month_first = new DateTime(SelectStartDate.Year, SelectStartDate.Month, 1);

                bool isFind = false;
                DateTime? findDate = null;
                // Each day in the range is blacked out unless its yyyy/MM/dd key is in
                // CalendarDate; the earliest day with data is kept for selection.
                if (parentControl.CalendarDate != null)
                {
                    for (var dt = month_first; dt <= month_last; dt = dt.AddDays(1))
                    {
                        string key = dt.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                        if (!parentControl.CalendarDate.Contains(key))
                        {
                            parentControl.reportCalendar.BlackoutDates.Add(new CalendarDateRange(new DateTime(dt.Year, dt.Month, dt.Day)));
                        }
                        else
                        {
                            if (!isFind)
                            {
                                isFind = true;
                                findDate = new DateTime(dt.Year, dt.Month, dt.Day);
                            }
                        }
                    }
                }
                else
                {
                    // Without day data, only the span from the start day to month_last is blacked
                    // out, so days of the first month before the start day stay open.
                    parentControl.reportCalendar.BlackoutDates.Add(new CalendarDateRange(SelectStartDate, month_last));
                }

                // Selects the earliest day with data; when none is found, the selection stays as
                // the steps above left it.
                if (isFind && findDate != null)
                {
                    parentControl.reportCalendar.SelectedDate = findDate;
                }

            }
            catch (Exception exp)
            {
                // Errors are not rethrown here: they are traced and stored in
                // BetweenThreadVariable as a FaceMatchingException with the flag set.
                Trace.WriteLine("UCStatisticalReportPanel::DispPanel() Exepction=" + exp.Message);
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// 005-001-001 レポートパネル各種ボタン更新
        /// </summary>
        /// <param name="statisticalReport"></param>
        /// <param name="chartParam"></param>
        private void SetReportMain(UCStatisticalReportMain statisticalReport, ChartParameter chartParam)
        {
            try
            {
                // Writes the shared settings onto one page's controls, the reverse of the
                // read-back in DispPanel.
                statisticalReport.reportCombo.SelectedIndex = chartParam.ChartKind;
                // Stack and ratio buttons form a pair. The one chosen by the flag is checked; if
                // it was Hidden it is made visible and the other is collapsed, while an already
                // Collapsed button is left collapsed.
                if (chartParam.StackButtonMode)
                {
                    statisticalReport.stackButton.IsChecked = true;
                    if (statisticalReport.stackButton.Visibility == Visibility.Hidden)
                    {
                        statisticalReport.stackButton.Visibility = Visibility.Visible;
                        statisticalReport.ratioButton.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    statisticalReport.ratioButton.IsChecked = true;
                    if (statisticalReport.ratioButton.Visibility == Visibility.Hidden)
                    {
                        statisticalReport.ratioButton.Visibility = Visibility.Visible;
                        statisticalReport.stackButton.Visibility = Visibility.Collapsed;
                    }
                }
                // A RatioChartKind outside 0 to 2 leaves the radio buttons as they are.
                if (chartParam.RatioChartKind == 0)
                {
                    if (statisticalReport.titleRadioButton.IsChecked == false)
                    {
                        statisticalReport.titleRadioButton.IsChecked = true;
                    }
                }
                else if (chartParam.RatioChartKind == 1)
                {
                    if (statisticalReport.countingRadioButton.IsChecked == false)
                    {
                        statisticalReport.countingRadioButton.IsChecked = true;
                    }
                }
                else if (chartParam.RatioChartKind == 2)
                {
                    if (statisticalReport.ratioRadioButton.IsChecked == false)
                    {
                        statisticalReport.ratioRadioButton.IsChecked = true;
                    }
                }
                // Selects the parameter's day on the calendar only when the page has data for that
                // day; otherwise the selection is cleared.
                if (statisticalReport.CalendarDate.Contains(chartParam.SelectDate))
                {
                    DateTime findDate = DateTime.Parse(chartParam.SelectDate, CultureInfo.InvariantCulture);
                    statisticalReport.parentControl.reportCalendar.SelectedDate = findDate;
                }
                else
                {
                    statisticalReport.parentControl.reportCalendar.SelectedDate = null;
                }

                // Re-enabled on every call so that the disabling below depends only on the current
                // flags.
                if (statisticalReport.totalButton.IsEnabled == false)
                {
                    statisticalReport.totalButton.IsEnabled = true;
                }
                if (chartParam.ReportKind == ChartParameter.MODE_AGEANDGENDER)
                {
                    if (chartParam.GenderButtonMode)
                    {
                        statisticalReport.genderButton.IsChecked = new System.Nullable<bool>(true);
                        if (statisticalReport.genderButton.Visibility == System.Windows.Visibility.Hidden)
                        {
                            statisticalReport.genderButton.Visibility = System.Windows.Visibility.Visible;
                            statisticalReport.totalButton.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        statisticalReport.totalButton.IsChecked = new System.Nullable<bool>(true);
                        if (statisticalReport.totalButton.Visibility == System.Windows.Visibility.Hidden)
                        {
                            statisticalReport.totalButton.Visibility = System.Windows.Visibility.Visible;
                            statisticalReport.genderButton.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        // With neither gender split nor stack mode, the total button is shown
                        // checked but disabled.
                        if (chartParam.StackButtonMode == false)
                        {
                            statisticalReport.totalButton.IsEnabled = false;
                        }
                    }

                    statisticalReport.unknownCheck.IsChecked = new System.Nullable<bool>(chartParam.UnknownButtonMode);
                    statisticalReport.manCheck.IsChecked = new System.Nullable<bool>(chartParam.ManButtonMode);
                    statisticalReport.womanCheck.IsChecked = new System.Nullable<bool>(chartParam.WomenButtonMode);
                }
                else
                {
                    // Waiting-time reports map VisibleKind entries to WaitingCheckBox by position,
                    // so the checkbox list must hold at least as many entries. Otherwise the index
                    // error is wrapped and rethrown.
                    int index = 0;
                    foreach (var item in chartParam.VisibleKind)
                    {
                        if (!item.Value)
                        {
                            statisticalReport.WaitingCheckBox[index].IsChecked = new System.Nullable<bool>(false);
                        }
                        else
                        {
                            statisticalReport.WaitingCheckBox[index].IsChecked = new System.Nullable<bool>(true);
                        }
                        index++;
                    }
                }
            }
            catch (Exception exp)
            {
                // Wrapped and rethrown, so the event handlers' catches pass it to
                // ExceptionAfterProc.
                throw new FaceMatchingException(exp);
            }
        }

        /// <summary>
        /// 005-001-001 レポートページ間ChartParamデータ共有
        /// </summary>
        /// <param name="cp"></param>
        private void SetChartParamFromParent(ChartParameter cp)
        {
            // ChartParam is replaced by cp and then overwritten with the parent's seven shared
            // flags, while the SelectDate, ReportKind and VisibleKind of cp are kept. Passing
            // ChartParam itself only refreshes those flags in place.
            this.ChartParam = cp;
            this.ChartParam.ChartKind = this.parentControl.ParentChartParam.ChartKind;
            this.ChartParam.StackButtonMode = this.parentControl.ParentChartParam.StackButtonMode;
            this.ChartParam.GenderButtonMode = this.parentControl.ParentChartParam.GenderButtonMode;
            this.ChartParam.ManButtonMode = this.parentControl.ParentChartParam.ManButtonMode;
            this.ChartParam.WomenButtonMode = this.parentControl.ParentChartParam.WomenButtonMode;
            this.ChartParam.UnknownButtonMode = this.parentControl.ParentChartParam.UnknownButtonMode;
            this.ChartParam.RatioChartKind = this.parentControl.ParentChartParam.RatioChartKind;
        }

        /// <summary>
        /// 005-001-002 カメラタブ選択イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CameraTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Acts on the first TabControl that has selected content. It refreshes ChartParam
                // from the parent, writes it onto the selected page, sets ColumnChangeFlag and
                // redraws the page from its own GraphData.
                foreach (TabControl tabControl in AgeReportDock.Children)
                {
                    if (tabControl.SelectedContent != null)
                    {
                        SetChartParamFromParent(ChartParam);
                        ChartParameter chartParam = this.ChartParam;
                        UCStatisticalReportMain report = (UCStatisticalReportMain)((TabItem)tabControl.SelectedItem).Content;
                        SetReportMain(report, chartParam);
                        report.ColumnChangeFlag = true;
                        report.UpdateView(report.GraphData, chartParam, true);
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                // Marks the event handled after ExceptionAfterProc so the failed event does not
                // bubble further.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 005-001-002 日付変更イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="SelectDate"></param>
        private void Calender_DateChange(Object sender, SelectionChangedEventArgs e, string SelectDate)
        {
            try
            {
                // Runs only when the day has actually changed and a previous day is set; otherwise
                // no page is touched.
                if (SelectDate != this.ChartParam.SelectDate && this.ChartParam.SelectDate != null)
                {
                    this.ChartParam.SelectDate = SelectDate;

                    SetChartParamFromParent(ChartParam);
                    ChartParameter chartParam = this.ChartParam;
                    // Every page of the first tab set gets the new settings and is redrawn, hidden
                    // pages included.
                    foreach (TabControl tabControl in AgeReportDock.Children)
                    {
                        for (int i = 0; i < tabControl.Items.Count; i++)
                        {
                            var page = (UCStatisticalReportMain)((TabItem)tabControl.Items[i]).Content;
                            SetReportMain(page, chartParam);
                            page.ColumnChangeFlag = true;
                            page.UpdateView(page.GraphData, chartParam, true);
                        }
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
                e.Handled = true;
            }
        }
    }
}
