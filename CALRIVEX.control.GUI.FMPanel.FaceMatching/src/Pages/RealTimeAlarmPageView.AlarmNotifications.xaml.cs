/*
 * Feeds real-time alarm data from the listener into the page. RecvAlarmDetails resolves each
 * alarm's camera through the Sdk by its guid and raises NotifyAlarmDetailsEvent once per entry.
 * ExecProcess_RTAlarmDelete runs the panel's deletion on the UI thread, then releases the caution
 * face or reloads the alarm list depending on the result.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Server;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using WF = System.Windows.Forms;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// RealTimeAlarmPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class RealTimeAlarmPageView : ucDateTimeContain
    {
        /// <summary>
        /// 受信したアラーム詳細を通知する。
        /// </summary>
        public void RecvAlarmDetails(RTAlarmDataList[] cautionData)
        {
            try
            {
                // A null array is ignored; any exception in the loop is swallowed, so entries
                // after a failing one, such as a malformed guid, are not raised.
                if (cautionData == null)
                {
                    return;
                }
                foreach (RTAlarmDataList ad in cautionData)
                {
                    // The result is null when the entity is missing or not a Camera, and the event
                    // is still raised with it.
                    Camera cameraList = this.Sdk.GetEntity(new Guid(ad.guid)) as Camera;
                    UCFaceMatchingBase.AlarmNoticeEventArgs parameters
                        = new UCFaceMatchingBase.AlarmNoticeEventArgs(ad, cameraList);
                    if (NotifyAlarmDetailsEvent != null)
                    {
                        NotifyAlarmDetailsEvent(this, parameters);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 照合結果から抑止アラームを削除
        /// </summary>
        private void ExecProcess_RTAlarmDelete(ClsRTAlarmListner.RTAlarmDel almDel)
        {
            try
            {
                System.Windows.Threading.Dispatcher dispatcher = this.Dispatcher;
                // Dispatcher.Invoke runs synchronously on the UI thread and returns object, hence
                // the bool cast.
                bool isMatching = (bool)dispatcher.Invoke(new AlarmDelete_Delegate(
                    this.uCRTAlarmPanel1.FaceAlarmDelete), 
                    almDel.svid, almDel.matching_id);
                if (isMatching == true)
                {
                    // ReleaseAlarm is read after FaceAlarmDelete has run and is passed as the only
                    // argument.
                    object[] data = { this.uCRTAlarmPanel1.ReleaseAlarm };
                    dispatcher.Invoke(new VoidDelegate_CautionFace(FaceImageList.ReleaseCautionFace), data);
                }
                else if (isMatching == false)
                {
                    ReloadAlarmList();
                }
            }
            catch (Exception e)
            {
                // Failures, including those from either Invoke, reach the caller wrapped in
                // FaceMatchingException.
                throw new FaceMatchingException(e);
            }
        }
    }
}
