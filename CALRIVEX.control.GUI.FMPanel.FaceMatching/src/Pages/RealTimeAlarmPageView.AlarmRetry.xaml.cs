/*
 * Keeps a queue of real-time alarms whose fetch must be retried, and drives the retries with a
 * timer. Each tick stops the timer and hands the queue head back to the m_lstAalarm work list,
 * dropping it from the queue after more than three tries. StartRetryAlarm takes alarm data that
 * came back, removes the queued alarms it matches, and restarts the timer only when no RTAlarm is
 * left in the work list. The queue, work list and retry counter are shared under m_objSync.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Server;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// RealTimeAlarmPageView interaction logic
    /// </summary>
    public partial class RealTimeAlarmPageView : ucDateTimeContain
    {
        private delegate bool AlarmDelete_Delegate(string svid, string matching_id);

        private delegate ArrayList ArrayListDelegate();

        private delegate object ObjectDelegate();

        private delegate string StringDelegate();

        private delegate void VoidDelegate(object data, ArrayList cameraList);

        private delegate void VoidDelegate_Camera(object data, Hashtable cam);

        private delegate void VoidDelegate_CautionFace(RTAlarmDataList[] cautionData);

        /// <summary>
        /// 取得待ち行列に追加
        /// </summary>
        /// <param name="alarm"></param>
        private void AddRetryAlarm(ClsRTAlarmListner.RTAlarm alarm)
        {
            try
            {
                // Duplicates are not checked, so the same alarm can be queued twice, and each
                // RemoveRetryAlarm call clears only one copy.
                _lstRetryAlarms.Add(alarm);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
        /// <summary>
        /// 取得待ち行列を削除
        /// </summary>
        /// <param name="alarm"></param>
        private void RemoveRetryAlarm(ClsRTAlarmListner.RTAlarm alarm)
        {
            try
            {
                // Remove drops only the first equal entry, and an absent alarm changes nothing.
                if (_lstRetryAlarms.Contains(alarm))
                {
                    _lstRetryAlarms.Remove(alarm);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
        /// <summary>
        /// リトライアラーム開始
        /// </summary>
        /// <param name="alarms"></param>
        /// <param name="execAlarm"></param>
        private void StartRetryAlarm(RTAlarmDataList[] alarms, ClsRTAlarmListner.RTAlarm execAlarm)
        {
            try
            {
                // The same lock guards the tick handler, so matching, removal and the restart
                // decision cannot interleave with a retry.
                lock (m_objSync)
                {
                    if (alarms != null)
                    {
                        foreach (RTAlarmDataList alarm in alarms)
                        {
                            ClsRTAlarmListner.RTAlarm? result;
                            // Each returned alarm clears at most one queued entry: the first one
                            // whose fmPath its URI contains.
                            if (IsAlarmContains(alarm, out result))
                            {
                                RemoveRetryAlarm(result.Value);
                            }
                        }
                    }
                    #region リリース確認
                    // Any RTAlarm still waiting in m_lstAalarm keeps the timer stopped, so no new
                    // retry is handed over while an earlier alarm is pending.
                    bool blnExist = false;
                    foreach (var item in m_lstAalarm)
                    {
                        if (item is ClsRTAlarmListner.RTAlarm)
                        {
                            blnExist = true;
                            break;
                        }
                    }
                    #endregion
                    if (!blnExist && _lstRetryAlarms.Count > 0)
                    {
                        // The counter belongs to the queue head. It is kept when execAlarm is
                        // still the head and will be retried again, and reset when the head has
                        // changed, so each alarm gets its own count.
                        if (!execAlarm.Equals(_lstRetryAlarms[0]))
                        { 
                                _intGetAlarmRetryCount = 0;
                        }
                        AlarmRetryTimerStart();
                        CommonUtil.Log("StartRetryAlarm", CommonUtil.Level.Error, "AlarmRetryTimerStart=" + _lstRetryAlarms[0].fmPath);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
        /// <summary>
        /// 対象アラームが取得待ち行列に存在するチェック
        /// </summary>
        /// <param name="alarm"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        private bool IsAlarmContains(RTAlarmDataList alarm, out ClsRTAlarmListner.RTAlarm? target)
        {
            bool result = false;
            target = null;
            try
            {
                string url = alarm.matchingFaceUri;
                int iDaiBaseAddressIndex = url.IndexOf(':');
                if (iDaiBaseAddressIndex > 0) iDaiBaseAddressIndex = url.IndexOf(':', iDaiBaseAddressIndex + 1);
                // Without a second ':' the URI is matched unchanged. A port with no '/' after it
                // makes Substring throw, and the method then logs the exception and returns false.
                if (iDaiBaseAddressIndex > 0)
                {
                    int endIndex = url.IndexOf('/', iDaiBaseAddressIndex);
                    string strHost = url.Substring(iDaiBaseAddressIndex, endIndex - iDaiBaseAddressIndex);
                    url = url.Replace(strHost, "");
                }
                var matchAlarm = _lstRetryAlarms.Where(e => url.Contains(e.fmPath)).ToArray();
                if (matchAlarm != null && matchAlarm.Length > 0)
                {
                    // Only the first match is returned, even if several queued fmPath values occur
                    // in the URI.
                    target = matchAlarm[0];
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
            return result;
        }
        /// <summary>
        /// リトライアラームタイマー開始
        /// </summary>
        private void AlarmRetryTimerStart()
        {
            try
            {
                if (_tmrGetAlarm != null)
                {
                    _tmrGetAlarm.Start();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
        /// <summary>
        /// リトライアラームタイマー停止
        /// </summary>
        private void AlarmRetryTimerStop()
        {
            try
            {
                if (_tmrGetAlarm != null)
                {
                    _tmrGetAlarm.Stop();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
        /// <summary>
        /// 画像取得リトライタイマー処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _tmrGetAlarm_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped first so each retry fires once; StartRetryAlarm restarts it
                // after the work list is clear.
                AlarmRetryTimerStop();
                lock (m_objSync)
                {
                    if (_lstRetryAlarms.Count > 0)
                    {
                        ClsRTAlarmListner.RTAlarm alarm = _lstRetryAlarms[0];
                        // Ticks 1 to 3 re-add the head and keep it queued. Tick 4 raises the count
                        // to 4 and ends its retries.
                        _intGetAlarmRetryCount++;//リトライカウンターカウントアップ

                        if (_intGetAlarmRetryCount > 3)//リトライオーバの場合
                        {
                            // Removing the alarm and resetting the count lets the next queued
                            // alarm start from zero, yet this alarm is still handed over one last
                            // time.
                            RemoveRetryAlarm(alarm);
                            _intGetAlarmRetryCount = 0;
                            CommonUtil.Log("_tmrGetAlarm_Tick", CommonUtil.Level.Error, "RetryOut:Alarm=" + alarm.fmPath);
                            m_lstAalarm.Add(alarm);
                        }
                        else
                        {
                            // The head stays queued, so a later StartRetryAlarm match can remove
                            // it or the next tick can retry it.
                            m_lstAalarm.Add(alarm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
    }
}
