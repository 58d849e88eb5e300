using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Server
{
    /// <summary>
    /// One message received by ClsRTAlarmListner.
    /// </summary>
    public class RTAlarmEventArgs : EventArgs
    {
        /// <summary>A ClsRTAlarmListner.RTAlarm or a ClsRTAlarmListner.RTAlarmDel.</summary>
        public object Alarm { get; private set; }

        public RTAlarmEventArgs(object alarm)
        {
            Alarm = alarm;
        }
    }
}
