/*
 * A user control around a date-time picker that forwards each value change to the subscribers of
 * ChangeDateTimeEvent. Any exception thrown by a subscriber is passed to ExceptionAfterProc
 * instead of escaping the picker's event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCCalendorControl.xaml の相互作用ロジック
    /// </summary>
    public partial class UCCalendorControl : ucDateTimeContain
    {
        public UCCalendorControl()
        {
            InitializeComponent();
        }

        public event CalendarIconClick CalendarIconClickEvent;
        public event ChangeDateTime ChangeDateTimeEvent;

        private void DateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Without this check, raising the event with no subscribers would throw
                // NullReferenceException.
                if (ChangeDateTimeEvent != null)
                {
                    ChangeDateTimeEvent(sender, e);
                }
            }
            catch (Exception ep)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ep);
            }
        }

    }
}
