/*
 * A user control that pairs a report date picker, hosted as the Windows Forms child of SrhDate,
 * with a month combo box. On construction it formats the picker and sets it to the first day of
 * the month before the client's current date, taken from CommonUtil.GetStartTimeDate, then seeds
 * month from the combo selection. GetDate returns the picker value as an invariant-culture
 * timestamp string, and GetMonth returns the last month recorded. Construction errors go to
 * ExceptionAfterProc instead of being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCAgeSexCalControl.xaml の相互作用ロジック
    /// </summary>
    public partial class UCAgeSexCalControl : ucDateTimeContain
    {
        private UCCalendorControl calControl = new UCCalendorControl();
        public int month
        {
            get;
            set;
        }
        public System.Windows.Forms.DateTimePicker ReportDateTimePicker
        {
            // The `as` cast yields null if SrhDate's child is not a DateTimePicker, and then every
            // member that reads CustomFormat or Value throws.
            get { return SrhDate.Child as System.Windows.Forms.DateTimePicker; }
        }
        public UCAgeSexCalControl()
        {
            try{
                InitializeComponent();
                InitCalendar();
            }
            catch (Exception ex)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ex);
            }
        }
        public void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            // The format is reapplied after the base call, so the picker follows what
            // GetDateFormat gives once the new day and time types are set.
            this.ReportDateTimePicker.CustomFormat = GetDateFormat();
        }

        public string GetDate()
        {
            // The invariant culture keeps the separators and digits fixed whatever the user's
            // regional settings are, with milliseconds padded to three digits.
            return ReportDateTimePicker.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }
        public int GetMonth()
        {
            return month;
        }
        

        private void monthBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The item's content must parse as an integer. No selection, or content that is
                // not a number, throws, gets reported, and leaves month at its previous value.
                month = Int32.Parse(((ComboBoxItem)monthBox.SelectedItem).Content.ToString());
            }
            catch (Exception ex)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        public void InitCalendar()
        {

            this.ReportDateTimePicker.CustomFormat = GetDateFormat();
            DateTime serverNow = new DateTime();
            DateTime clientNow = new DateTime();
            CommonUtil.GetStartTimeDate(ref serverNow, ref clientNow);
            // AddMonths(-1) handles the year rollover: a January client date yields December of
            // the previous year, and the day is then forced to 1.
            int year = clientNow.AddMonths(-1).Year;
            int mon = clientNow.AddMonths(-1).Month;
            int day = 1;
            DateTime re = new DateTime(year, mon, day);
            this.ReportDateTimePicker.Value = re;
            // Indexes 0 to 11 map to months 1 to 12. No selection (index -1) or any higher index
            // falls back to month 1.
            if (0 <= this.monthBox.SelectedIndex && this.monthBox.SelectedIndex < 12)
            {
            month = this.monthBox.SelectedIndex + 1;
            }
            else
            {
                month = 1;
            }
        }
    }
}
