/*
 * Rebuilds the real-time alarm list the first time it is shown, from a batch of search results.
 * DispPanel_FirstTime gathers every nested sect_result entry and keeps only those whose camera
 * guid is in the camera table. It then takes the newest MAXALMQUENUM of them and turns each into
 * an RTAlarmDataList, reusing decoded face images already held by the dock's first UCRTAlarmParts.
 * The list is then sorted, filtered by the similarity slider and bound to that same parts control.
 * Errors are not rethrown but recorded in BetweenThreadVariable.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRTAlarmPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {

        /// <summary>
        /// The data rows are dynamic objects whose sect_result holds the alarm entries, and cam
        /// maps a camera guid to the value stored on each alarm; the panel's earlier allDataList is
        /// read for image reuse and then replaced.
        /// </summary>
        public void DispPanel_FirstTime(dynamic data, Hashtable cam)
        {
            // Any exception, including a missing parts control or a failed cast of a dynamic
            // field, ends the method here and lands in the catch block.
            try
            {
                UCRTAlarmParts item = null;

                // Only the first child of RTAlarmDock is used. With no child, item stays null, and
                // the call on it below throws into the catch block.
                foreach (UCRTAlarmParts uc in RTAlarmDock.Children)
                {
                    item = uc;
                    break;
                }
                item.AlarmDeleteSetting();
                ArrayList alarmList = new ArrayList();

                // データ作成
                RTAlarmDataList RTAlarm;
                RTAlarmDataList[] AlarmDatas;
                dynamic[] OrderedDatas = new dynamic[] { };

                // 最大表示件数を超えた場合には、古いデータ順にカットする。
                foreach (var row in data)
                {
                    if (row.sect_result != null)
                    {
                        // Casting to object[] fails into the catch block when sect_result is not
                        // an object array.
                        object[] sectres = ((object[])row.sect_result).ToArray();
                        if (sectres != null)
                        {
                            // OrderedDatas starts as an empty array, so the first batch replaces
                            // it and later batches are appended; rows with 3 and 2 results give 5
                            // entries.
                            if (OrderedDatas != null && OrderedDatas.Length > 0)
                            {
                                OrderedDatas = OrderedDatas.Concat(sectres).ToArray();
                           
                            }
                            else
                            {
                                OrderedDatas = sectres;
                            }
                        }
                    }
                        
                }
                // Entries from cameras missing in cam are dropped, the rest are ordered newest
                // first by local event time and capped; from 5 entries with 1 unknown camera and a
                // cap of 3, the 3 newest of the remaining 4 survive.
                OrderedDatas = OrderedDatas.Where(e => cam.ContainsKey(e.guid)).OrderByDescending(e => DateTimeUtil.ConvUTCToLocalDateTime((e.event_timestamp))).Take(MAXALMQUENUM).ToArray();

                
                // The list image size depends only on the panel mode, so it is read once for all
                // alarms.
                double ListImageSize = CommonUtil.GetRTAlarmListImageSize(m_blnRTAlarmMode);
                foreach (var thisdata in OrderedDatas)
                {
                    RTAlarmDataList RTAlarmFromList = null;

                    // The previous list is searched so that images and original sizes already
                    // decoded for the same matching image are carried over instead of left null.
                    if (item.allDataList != null)
                    {
                        var Selection = item.allDataList.Where(
                                e => e.matchingFaceUri == thisdata.matching_img_binary).ToArray();
                        if (Selection != null && Selection.Length > 0)
                        {
                            RTAlarmFromList = Selection[0];

                        }
                    }

                    // アラームサーバの接続状態を取得する。
                    int prcssStatus = 0;
                    Boolean isConnection = false;
                    // The server state is queried again for every alarm, so a connection change
                    // during the loop affects only the alarms after it.
                    CommonUtil.GetServerInfo(workspace.Sdk, out prcssStatus, out isConnection);

                    // サーバが接続されている場合には、処理する。
                    if (prcssStatus >= 200 && isConnection)
                    {
                        // Area lookup happens only while the server is connected with a status of
                        // 200 or more; otherwise the area is blank.
                        thisdata.area = GetAreaName(workspace.Sdk, thisdata.guid);

                        // A missing or empty detect_status is normalised to "0", so later
                        // comparisons and the setting helpers always get a value.
                        if (thisdata.IsDefined("detect_status"))
                        {
                            if (String.IsNullOrEmpty((string)thisdata.detect_status))
                            {
                                thisdata.detect_status = "0";
                            }
                        }
                        else
                        {
                            thisdata.detect_status = "0";
                        }

                        // For detect status "1", category, names and remarks are blanked before
                        // they are passed into the alarm record.
                        if (thisdata.detect_status == "1")
                        {
                            thisdata.category = "";
                            thisdata.first_name = "";
                            thisdata.last_name = "";
                            thisdata.remarks = "";
                        }
                    }
                    else
                    {
                        // Without a usable server connection the alarm is treated as status "0"
                        // and keeps its name fields as received.
                        thisdata.detect_status = "0";
                        thisdata.area = "";
                    }

                    Boolean isUTC = false;
                    // isUTC is set by the conversion and passed on as 1 or 0 to choose the
                    // displayed date format.
                    DateTime eveTime = DateTimeUtil.ConvUTCToLocalDateTime(thisdata.event_timestamp, workspace.Sdk, thisdata.guid, ref isUTC);

                    // Zero marks that no earlier entry exists, and the checks further down leave
                    // the constructor's size in place in that case.
                    int resizeImgW = RTAlarmFromList != null ? RTAlarmFromList.matching_face_org_size_w : 0;
                    int resizeImgH = RTAlarmFromList != null ? RTAlarmFromList.matching_face_org_size_h : 0;



                    // The registered face image is reused only when the earlier entry's registered
                    // URI equals the new one; the matching face is reused whenever a match was
                    // found by matching image.
                    RTAlarm = new RTAlarmDataList(
                        thisdata.guid,
                        "0",
                        GetFormatedDateForAD(eveTime, isUTC ? 1 : 0),
                        eveTime,
                        SimilaritySetting((string)thisdata.degree_of_similarity, thisdata.detect_status),
                        thisdata.matching_img_binary,
                        thisdata.registered_img_binary,
                        RTAlarmFromList != null ? RTAlarmFromList.matchingFace : null,
                        (RTAlarmFromList != null && RTAlarmFromList.registeredFaceUri.Equals(thisdata.registered_img_binary)) ? RTAlarmFromList.registeredFace : null,
                        NameSetting(thisdata.first_name, thisdata.last_name, thisdata.detect_status),
                        string.Format(Properties.Resources.STR_05_053, (string.IsNullOrEmpty(thisdata.age) ? "-" : thisdata.age)),
                        string.Format(Properties.Resources.STR_05_054, (((string)thisdata.sex == "0") ? Properties.Resources.STR_05_055 : ( ((string)thisdata.sex == "1") ? Properties.Resources.STR_05_056 : Properties.Resources.STR_05_057))),
                        string.Format(Properties.Resources.STR_05_065, (((string)thisdata.race == "0") ? Properties.Resources.STR_05_067 :(((string)thisdata.race =="1") ? Properties.Resources.STR_05_068 :(((string)thisdata.race =="2") ? Properties.Resources.STR_05_069 :Properties.Resources.STR_05_066) )) ),
                        thisdata.remarks,

                        thisdata.user_id,
                        thisdata.first_name,
                        thisdata.last_name,
                        thisdata.age,
                        thisdata.sex,
                        thisdata.race,
                        cam[thisdata.guid],
                        thisdata.category,
                        thisdata.area,
                        thisdata.detect_status,

                        (thisdata.IsDefined("face_x") ? thisdata.face_x : ""),
                        (thisdata.IsDefined("face_y") ? thisdata.face_y : ""),
                        (thisdata.IsDefined("face_w") ? thisdata.face_w : ""),
                        (thisdata.IsDefined("face_h") ? thisdata.face_h : "")
                        );

                    // 表示枠のための値を設定する
                    if (thisdata.IsDefined("right_x"))
                    {
                        // The eye coordinates are copied only when right_x exists, and the other
                        // three are assumed to be present alongside it.
                        RTAlarm.right_x = thisdata.right_x;
                        RTAlarm.right_y = thisdata.right_y;
                        RTAlarm.left_x = thisdata.left_x;
                        RTAlarm.left_y = thisdata.left_y;
                    }
                    RTAlarm.img_matching_id = (thisdata.IsDefined("img_matching_id") ? thisdata.img_matching_id : "");
                    // Entries without a server_id are attributed to server "1", and a missing
                    // img_matching_id becomes an empty string.
                    RTAlarm.server_id = (thisdata.IsDefined("server_id") ? thisdata.server_id : "1");

                    RTAlarm.AlmDelVisibility = GetAlmDelVisibility();
                    RTAlarm.SendMailVisibility = GetSendMailVisibility();
                    RTAlarm.RtAlarmListImageSize = ListImageSize;

                    if (resizeImgW != 0)
                    {
                        RTAlarm.matching_face_org_size_w = resizeImgW;
                    }
                    if (resizeImgH != 0)
                    {
                        RTAlarm.matching_face_org_size_h = resizeImgH;
                    }

                    // Runs after the frame coordinates and the carried-over original sizes are
                    // assigned, so it sees their final values.
                    RTAlarm.CheckAndDispFaceFrame();

                    RTAlarm.categoryFontSize = uCRTAlarmPartsFontSize;
                    RTAlarm.timestampFontSize = uCRTAlarmPartsFontSize;
                    RTAlarm.placeFontSize = uCRTAlarmPartsFontSize;
                    RTAlarm.nameFontSize = uCRTAlarmPartsFontSize;
                    RTAlarm.remarksFontSize = uCRTAlarmPartsFontSize;
                    RTAlarm.similarityFontSize = uCRTAlarmPartsFontSize;
                    RTAlarm.areaFontSize = uCRTAlarmPartsFontSize;

                    alarmList.Add(RTAlarm);

                }

                // 引数で設定された一致スコアのデータだけを作成する。
                AlarmDatas = (RTAlarmDataList[])alarmList.ToArray(typeof(RTAlarmDataList));
                // rtaData keeps the full list in build order, before the timestamp sort and the
                // similarity filter below narrow AlarmDatas.
                rtaData = (RTAlarmDataList[])alarmList.ToArray(typeof(RTAlarmDataList));
                AlarmDatas = item.Sort(AlarmDatas, "timestamp", "2", true);
              
                // Only alarms that pass the current slider similarity stay in the displayed list.
                AlarmDatas = item.SimilarityChange(AlarmDatas, uCSliderbar1.SliderSimilarity);

                item.tabRelatedInfo = new TabCommonInfo();
                ReleaseAlarm = null;


                item.IsFaceReg = IsFaceReg;
                item.IsFaceSearch = IsFaceSearch;

                // The filtered list becomes allDataList, which is what the next call searches when
                // reusing images.
                item.allDataList = AlarmDatas;
                item.SetDataContext(AlarmDatas);
                
                IsActive(true);

                searchedFlg = true;
            }
            catch (Exception er)
            {
                //例外が発生した場合には、第１引数にtrue、第２引数に作成したFaceMatchingExceptionクラスを設定する。
                BetweenThreadVariable.IsException = true;
                // The exception is wrapped and stored rather than rethrown, so the method returns
                // normally and the flag has to be checked elsewhere.
                BetweenThreadVariable.Exception = new FaceMatchingException(er);
            }
        }

    }
}
