/*
 * Reloads the real-time alarm list by posting one alarm cross-search request to every
 * face-matching unit and collecting each parsed response in order. Personal fields in each result
 * row are decrypted in place with that unit's key before the rows go anywhere. A camera
 * GUID-to-name table and the responses are then handed, through the dispatcher, to the alarm
 * panel, after which the caution-face list is cleared and reselected from the panel's data. Unit
 * failures either show a per-unit error right away or, when a display is reserved, one dialog at
 * the end.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// RealTimeAlarmPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class RealTimeAlarmPageView : ucDateTimeContain
    {
        /// <summary>
        /// リアルタイム警告表示用の一覧を再表示する
        /// </summary>
        private void ExecProcess_RTAlarmListReload()
        {
            try
            {
                // Every UI update below goes through this dispatcher's Invoke, which waits for
                // each delegate to finish before the next step runs.
                System.Windows.Threading.Dispatcher ctrlDispatcher = this.Dispatcher;

                // カメラ一覧の取得
                List<Entity> cams = Sdk.GetEntity(EntityType.Camera);
                // Keyed by camera GUID string; a duplicate GUID makes Hashtable.Add throw, which
                // the outer catch wraps.
                Hashtable camDisplayNames = new Hashtable();
                foreach (Camera e in cams)
                {
                    camDisplayNames.Add(e.Guid.ToString(), e.Name);
                }
                // データの取得
                JsonUtil json = new JsonUtil();
                // Both values are cleared before the body is built, so the same request body is
                // posted to every unit.
                x_Mddb_Session_id = null;
                search_info_id = null;
                string strLogContent = json.CreateJsonForRTAlarm("1", null, null, null, search_info_id, null, null);
                // Starts as OK and can only be set to NG, so one failing unit marks the whole
                // reload as failed.
                string result = FaceMatchingConst.RES_OK;
                // The shared unit version is overwritten per unit inside the loop so each request
                // is built for that unit's server version; it is restored after the loop, even if
                // the loop throws.
                int backup = CommonUtil.SettingNotifyItem.FMUnitVersion;
                List<Entity> fmunits = Sdk.GetEntity(EntityType.FMUnit);
                // Holds one parsed response per unit, in the order the units were returned.
                List<object> dataMain = new List<object>();
                try
                {
                    foreach (FMUnit u in fmunits)
                    {
                        CommonUtil.SettingNotifyItem.FMUnitVersion = CommonUtil.GetServerVersion(u.IPAddr, u.Port);
                        string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_ALARM_CROSS_SEARCH, u.IPAddr, u.Port);
                        InterfaceHeader header = new InterfaceHeader();
                        dataMain.Add(json.JsonToDynamicData(
                                        json.PostJsonStandardWaitTime(
                                            url, strLogContent, header, x_Mddb_Session_id, false)));
                        // The response just added for this unit.
                        dynamic resMessage = dataMain[dataMain.Count - 1];
                        // data_count may arrive as a string or a number; for example "0" is parsed
                        // to 0 and the rows are skipped, while a non-numeric string makes
                        // int.Parse throw.
                        if (dataMain != null && (resMessage.data_count is string ? int.Parse(resMessage.data_count) : resMessage.data_count) != 0)
                        {
                            // When this key comes back null or empty, the row fields are left
                            // exactly as received.
                            string key = json.createEncryptKey(u.EncryptionKey);
                            // 警告検索queryを画面表示用に切り分け
                            foreach (dynamic data in resMessage.sect_result)
                            {
                                if (!string.IsNullOrEmpty(key))
                                {
                                    // Each field is decrypted only if present and non-null, and is
                                    // written back into the object already stored in dataMain, so
                                    // the panel receives the decrypted text.
                                    if (data.IsDefined("last_name") && data.last_name != null)
                                    {
                                        data.last_name = CryptgraphyAES.Decrypt(data.last_name, key);
                                    }
                                    if (data.IsDefined("first_name") && data.first_name != null)
                                    {
                                        data.first_name = CryptgraphyAES.Decrypt(data.first_name, key);
                                    }
                                    if (data.IsDefined("age") && data.age != null)
                                    {
                                        data.age = CryptgraphyAES.Decrypt(data.age, key);
                                    }
                                    if (data.IsDefined("sex") && data.sex != null)
                                    {
                                        data.sex = CryptgraphyAES.Decrypt(data.sex, key);
                                    }
                                    if (data.IsDefined("remarks") && data.remarks != null)
                                    {
                                        data.remarks = CryptgraphyAES.Decrypt(data.remarks, key);
                                    }
                                }
                            }
                        }
                        // A response with no status header counts as a failure but shows no
                        // message.
                        if (header.XStatus == null)
                        {
                            result = FaceMatchingConst.RES_NG;
                        }
                        else if (header.XStatus[0] == FaceMatchingConst.RES_NG)
                        {
                            result = FaceMatchingConst.RES_NG;
                            // While a reserved display is pending, per-unit errors are held back
                            // in favour of the single dialog shown after the list is updated.
                            if (!ReserveShowErrDisp)
                            {
                                CommonUtil.MsgDisplayToOpe(new ErrResult(u.LogicalId, header));
                            }
                        }
                    }
                }
                finally
                {
                    CommonUtil.SettingNotifyItem.FMUnitVersion = backup;
                }
                object[] eary = { dataMain, camDisplayNames };
                // The panel receives the responses and the camera name table as two arguments.
                ctrlDispatcher.Invoke(new VoidDelegate_Camera(uCRTAlarmPanel1.DispPanel_FirstTime), eary);
                object[] ary = new object[1];
                // The one-element array holds null for the release call and is then reused to pass
                // the panel's alarm data to the selection call.
                ctrlDispatcher.Invoke(new VoidDelegate_CautionFace(FaceImageList.AllReleaseCautionFace), ary);
                ary[0] = uCRTAlarmPanel1.rtaData;
                ctrlDispatcher.Invoke(new VoidDelegate_CautionFace(FaceImageList.SelectCautionFace), ary);
                // Checks the shared exception flag that code run on the dispatcher sets when it
                // fails, as the dialog action below does.
                BetweenThreadVariable.CheckException();

                if (ReserveShowErrDisp)
                {
                    // Cleared whether or not the reload failed, so a reservation yields at most
                    // one dialog.
                    ReserveShowErrDisp = false;
                    // 通信失敗(予約表示)
                    if (result == FaceMatchingConst.RES_NG)
                    {
                        Action action = () =>
                        {
                            try
                            {
                                UCDialog dialog = new UCDialog();
                                dialog.AddMessage(Properties.Resources.STR_01_084, false);
                                dialog.AddMessage(Properties.Resources.STR_01_085, false);
                                dialog.SetBtnName(Properties.Resources.STR_01_045);
                                dialog.ShowDialog();
                            }
                            catch (Exception ex)
                            {
                                // A failure on the dispatcher thread is recorded instead of
                                // thrown, so the check after Invoke can report it on this thread.
                                BetweenThreadVariable.IsException = true;
                                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                            }
                        };
                        ctrlDispatcher.Invoke(action);
                        BetweenThreadVariable.CheckException();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a bad count or a duplicate camera, leaves this method
                // as a FaceMatchingException.
                throw new FaceMatchingException(ex);
            }
        }
    }
}
