using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// What the statistics report pages (AgeReportPageView, WaitingTimeReportPageView) share with
    /// their UCStatisticalReportPanel and its UCStatisticalReportMain tabs: the chart settings kept
    /// across searches, the report calendar with its Today button, and the days that hold data.
    /// </summary>
    public class ReportPageViewBase : UserControl
    {
        /// <summary>
        /// A day picked on the report calendar (SelectDate: yyyy/MM/dd).
        /// </summary>
        public delegate void CalenderDateSelectEventHandler(Object sender, SelectionChangedEventArgs e, string SelectDate);

        public event CalenderDateSelectEventHandler CalenderDateSelect;

        public event RoutedEventHandler TodayButtonClick;

        private Button m_todayButton;

        protected ReportPageViewBase()
        {
            // The report buttons start on 15 minutes, stacked, by gender, every sex shown, names.
            this.ParentChartParam = new ChartParameter(null, 0, null, true);
        }

        /// <summary>
        /// Chart settings the user chose last; new report tabs start from them.
        /// </summary>
        public ChartParameter ParentChartParam { get; set; }

        /// <summary>
        /// Days with data (yyyy/MM/dd) of the reports shown.
        /// </summary>
        public ArrayList CalendarDate { get; set; }

        public System.Windows.Controls.Calendar reportCalendar { get; private set; }

        /// <summary>
        /// Puts today's date on the Today button.
        /// </summary>
        public void SetTodayDateforTodayButton()
        {
            this.m_todayButton.Content = DateTime.Today.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Joins the view's calendar and Today button (called once after InitializeComponent).
        /// </summary>
        protected void SetReportCalendar(System.Windows.Controls.Calendar calendar, Button today)
        {
            this.reportCalendar = calendar;
            this.m_todayButton = today;
            calendar.SelectedDatesChanged += ReportCalendar_SelectedDatesChanged;
            today.Click += TodayButton_Click;
        }

        private void ReportCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (a day without data) is no date to show.
            if (this.reportCalendar.SelectedDate != null && this.CalenderDateSelect != null)
            {
                this.CalenderDateSelect(sender, e, this.reportCalendar.SelectedDate.Value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
            }
        }

        private void TodayButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.TodayButtonClick != null)
            {
                this.TodayButtonClick(sender, e);
            }
        }
    }
}
