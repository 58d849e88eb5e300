/*
 * A user control around a WPF Calendar. Each change in the selection stores the selected date as
 * text in date and then raises CalendarChanged. Errors from that path, including those thrown by
 * subscribers, go to ExceptionAfterProc, and the routed event is marked handled. SetDayFormat and
 * SetCulture only pass through to the base class.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCCalendorUtility.xaml の相互作用ロジック
    /// </summary>
    public partial class UCCalendorUtility : ucDateTimeContain
    {
        public UCCalendorUtility()
        {
            InitializeComponent();
            // The calendar's display language is fixed to US English at construction.
            calendar1.Language = XmlLanguage.GetLanguage("en-US");
        }

        public string date
        {
            get;
            set;
        }

        public delegate void MySelectedDatesChangedHandler(object sender,  SelectionChangedEventArgs e);
        public event MySelectedDatesChangedHandler CalendarChanged;

        public void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
        }

        public void SetCulture(int langType)
        {
            base.SetCulture(langType);
        }
        private void calendar1_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // date is stored before CalendarChanged fires, so subscribers such as
                // UCCalendorWindow read the new value inside their handler. SelectedDate is
                // nullable, and its text uses the current culture.
                this.date = calendar1.SelectedDate.ToString();
                if (CalendarChanged != null)
                {
                    CalendarChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
