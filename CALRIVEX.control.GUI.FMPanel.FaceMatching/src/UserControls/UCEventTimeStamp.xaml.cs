using System;
using System.Globalization;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using DateTimePicker = System.Windows.Forms.DateTimePicker;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>UCCalendorControl: the calendar icon was clicked.</summary>
    public delegate void CalendarIconClick(object sender, EventArgs e);

    /// <summary>UCCalendorControl: its date or time picker changed (the picker is the sender).</summary>
    public delegate void ChangeDateTime(object sender, EventArgs e);

    /// <summary>
    /// UCEventTimeStamp.xaml の相互作用ロジック: the search period, a start and an end each with
    /// a check box (unchecked: open) and a date and a time picker.
    /// </summary>
    public partial class UCEventTimeStamp : ucDateTimeContain
    {
        /// <summary>検索日時の書式 (what the face server and the result output read)</summary>
        private const string SEARCH_DATE_FORMAT = "yyyy/MM/dd HH:mm:ss";

        public UCEventTimeStamp()
        {
            InitializeComponent();
            calendorControl1.ChangeDateTimeEvent += Calendor_ChangeDateTimeEvent;
            calendorControl2.ChangeDateTimeEvent += Calendor_ChangeDateTimeEvent;
        }

        /// <summary>検索条件エラー状態が変わった時のイベント</summary>
        public event EventHandler SearchCondErrChkEvent;

        /// <summary>検索条件エラー: the start is after the end.</summary>
        public bool SearchCndErrFlg { get; private set; }

        /// <summary>開始日付</summary>
        public DateTimePicker StartDate_DateTimePicker
        {
            get { return calendorControl1.SrhDate.Child as DateTimePicker; }
        }

        /// <summary>開始時刻</summary>
        public DateTimePicker StartTime_DateTimePicker
        {
            get { return calendorControl1.SrhTime.Child as DateTimePicker; }
        }

        /// <summary>終了日付</summary>
        public DateTimePicker EndDate_DateTimePicker
        {
            get { return calendorControl2.SrhDate.Child as DateTimePicker; }
        }

        /// <summary>終了時刻</summary>
        public DateTimePicker EndTime_DateTimePicker
        {
            get { return calendorControl2.SrhTime.Child as DateTimePicker; }
        }

        /// <summary>
        /// カレンダー初期化: today 00:00 to now, both ends on.
        /// </summary>
        public void InitCalendar()
        {
            SetPickerFormat();
            DateTime start = new DateTime();
            DateTime end = new DateTime();
            CommonUtil.GetStartTimeDate(ref start, ref end);
            SetPeriod(start, end);
        }

        /// <summary>
        /// 日時設定: the day of a face's shot (local time), 00:00:00 to 23:59:59, both ends on.
        /// </summary>
        public void SetDateTime(DateTime dateTime)
        {
            SetPeriod(dateTime.Date, dateTime.Date.AddDays(1).AddSeconds(-1));
        }

        /// <summary>表示形式設定</summary>
        public override void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            SetPickerFormat();
        }

        /// <summary>検索開始日時 (UTC; null when the start is off)</summary>
        public string GetStartDate()
        {
            return ToSearchDate(startCheckBox, StartDate_DateTimePicker, StartTime_DateTimePicker, true);
        }

        /// <summary>検索終了日時 (UTC; null when the end is off)</summary>
        public string GetEndDate()
        {
            return ToSearchDate(endCheckBox, EndDate_DateTimePicker, EndTime_DateTimePicker, true);
        }

        /// <summary>検索開始日時 (local time, for the result output; null when the start is off)</summary>
        public string GetLocalStartDate()
        {
            return ToSearchDate(startCheckBox, StartDate_DateTimePicker, StartTime_DateTimePicker, false);
        }

        /// <summary>検索終了日時 (local time, for the result output; null when the end is off)</summary>
        public string GetLocalEndDate()
        {
            return ToSearchDate(endCheckBox, EndDate_DateTimePicker, EndTime_DateTimePicker, false);
        }

        private static DateTime Combine(DateTimePicker date, DateTimePicker time)
        {
            return date.Value.Date + time.Value.TimeOfDay;
        }

        private static string ToSearchDate(System.Windows.Controls.CheckBox check, DateTimePicker date, DateTimePicker time, bool utc)
        {
            try
            {
                if (check.IsChecked != true)
                {
                    return null;
                }
                DateTime dttm = Combine(date, time);
                if (utc)
                {
                    dttm = dttm.ToUniversalTime();
                }
                return dttm.ToString(SEARCH_DATE_FORMAT, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                // called through the dispatcher from the search thread, which checks this
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }
            return null;
        }

        private void SetPickerFormat()
        {
            StartDate_DateTimePicker.CustomFormat = GetDateFormat();
            EndDate_DateTimePicker.CustomFormat = GetDateFormat();
            StartTime_DateTimePicker.CustomFormat = GetTimeFormat();
            EndTime_DateTimePicker.CustomFormat = GetTimeFormat();
        }

        private void SetPeriod(DateTime start, DateTime end)
        {
            StartDate_DateTimePicker.Value = start;
            StartTime_DateTimePicker.Value = start;
            EndDate_DateTimePicker.Value = end;
            EndTime_DateTimePicker.Value = end;
            startCheckBox.IsChecked = true;
            endCheckBox.IsChecked = true;
            CheckSearchCondition();
        }

        /// <summary>An end that is off disables its pickers and shows the inactive cover.</summary>
        private void SetActive(UCCalendorControl calendor, bool active)
        {
            calendor.IsEnabled = active;
            calendor.Activate.Visibility = active ? Visibility.Hidden : Visibility.Visible;
        }

        private void CheckSearchCondition()
        {
            bool err = startCheckBox.IsChecked == true && endCheckBox.IsChecked == true
                && Combine(StartDate_DateTimePicker, StartTime_DateTimePicker) > Combine(EndDate_DateTimePicker, EndTime_DateTimePicker);
            alertImg.Visibility = err ? Visibility.Visible : Visibility.Hidden;
            if (err != SearchCndErrFlg)
            {
                SearchCndErrFlg = err;
                if (SearchCondErrChkEvent != null)
                {
                    SearchCondErrChkEvent(this, EventArgs.Empty);
                }
            }
        }

        private void CheckBox_CheckChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                SetActive(sender == startCheckBox ? calendorControl1 : calendorControl2, ((System.Windows.Controls.CheckBox)sender).IsChecked == true);
                CheckSearchCondition();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void Calendor_ChangeDateTimeEvent(object sender, EventArgs e)
        {
            try
            {
                CheckSearchCondition();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
    }
}
