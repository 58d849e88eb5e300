/*
 * A window that hosts a UCCalendorUtility and closes as soon as a date is picked, keeping that
 * date in date for the caller to read afterwards. Format and culture settings go both to the
 * window base and to the embedded calendar, so the two stay in step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup.Primitives;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCCalendorWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UCCalendorWindow : ucDateTimeContainWindow
    {
        public UCCalendorWindow()
        {
            InitializeComponent();
        }
        public string date
        {
            get;
            set;
        }

        public void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            this.calendarUtility1.SetDayFormat(dayType, timeType);
        }

        public void SetCulture(int langType)
        {
            base.SetCulture(langType);
            this.calendarUtility1.SetCulture(langType);
        }
        private void calendarUtility1_CalendarChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
            // This runs inside the calendar's own handler, after it has set its date, so the
            // copied value is the new selection.
            date = calendarUtility1.date;
            // A single pick ends the window. If it is closed any other way, date keeps whatever it
            // held before, null by default.
            this.Close();
            }
            catch (Exception ex)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
