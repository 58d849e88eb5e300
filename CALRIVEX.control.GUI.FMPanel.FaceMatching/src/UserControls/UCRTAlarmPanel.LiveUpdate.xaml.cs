/*
 * DispPanel turns a search result's sect_result entries into RTAlarmDataList rows and merges them
 * into the first UCRTAlarmParts child of RTAlarmDock. Each result gets its area and detect status
 * first, and only results whose matching image is not already listed are built into rows. New rows
 * are merged with the part's existing allDataList, then de-duplicated, sorted by timestamp,
 * filtered by the similarity slider and paged. The merged list is capped at MAXALMQUENUM, and
 * dropped rows are exposed through ReleaseAlarm. When auto mail is on, each new row is also queued
 * under alarmLock for a thread waiting on that lock. Failures are recorded in
 * BetweenThreadVariable instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        /// <summary>
        /// 右パネルに内容を表示する。
        /// </summary>
        /// <param name="data">アラーム一覧. </param>
        /// <param name="cam">カメラ一覧. </param>
        public void DispPanel(object data, System.Collections.Hashtable cam)
        {
            // Any exception in the whole method ends up in the catch at the bottom, which records
            // it for another thread and returns normally.
            try
            {
                // 表示パーツ
                UCRTAlarmParts partControl = null;

                // Only the first child of the dock is used as the part control; the loop breaks
                // right after the first cast.
                foreach (object child in this.RTAlarmDock.Children)
                {
                    partControl = (UCRTAlarmParts)child;
                    break;
                }

                // The list holds only the rows built in this call; rows already on screen come
                // from partControl.allDataList later.
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                Utilitys.JsonUtil JsonUtil = new Utilitys.JsonUtil();

                // 画像サイズ設定
                double imageSize = Utilitys.CommonUtil.GetRTAlarmListImageSize(this.m_blnRTAlarmMode);

                // dynamic型で検索結果を取得し、配列に変換する。
                object[] arrayData = ((object[])((dynamic)data).sect_result).ToArray();

                // 検索結果ごとに表示データを作成
                foreach (dynamic value in arrayData)
                {
                    // When true, the result's matching image is already in the part's list, so no
                    // new row is built for it.
                    bool dispSimilarity = false;

                    // アラームあり顔直近除外デフォルト値
                    if (partControl.allDataList != null)
                    {
                        // 顔直近除外対象判定
                        RTAlarmDataList[] hitAllList = partControl.allDataList.Where(e => e.matchingFaceUri.Equals(value.matching_img_binary)).ToArray();
                        // A hit means some listed row has a matchingFaceUri equal to this result's
                        // matching_img_binary; such a result still gets its area and detect_status
                        // set below but is not added again.
                        if (hitAllList != null)
                        {
                            if (hitAllList.Length != 0)
                            {
                                // 表示済みのため除外対象
                                dispSimilarity = true;
                            }
                        }
                    }

                    // Server info is fetched again for every result; both values decide whether
                    // area and detect status are taken from the server.
                    int iMaxWidth = 0; bool IsSvr20 = false;
                    Utilitys.CommonUtil.GetServerInfo(workspace.Sdk, out iMaxWidth, out IsSvr20);

                    // Only a server reporting a max width of at least 200 and IsSvr20 supplies
                    // area and detect status; any other server gets detect_status "0" and an empty
                    // area.
                    if (iMaxWidth >= 200 && IsSvr20) {
                        //エリア情報取得
                        value.area = this.GetAreaName(workspace.Sdk, value.guid);

                        // 検知状態が未設定の場合はアラームなしとする
                        if (value.IsDefined("detect_status") == false || string.IsNullOrEmpty(value.detect_status))
                        {
                            // A missing or empty detect_status is treated as "0", no alarm.
                            value.detect_status = "0";
                        }

                        // 検知状態が"1"の場合は人物情報をクリアする
                        if (value.detect_status == "1")
                        {
                            // With detect_status "1" the category, names and remarks are blanked
                            // before the row is built, so NameSetting and the stored names get
                            // empty strings.
                            value.category = "";
                            value.first_name = "";
                            value.last_name = "";
                            value.remarks = "";
                        }
                    } else {
                        value.detect_status = "0";
                        value.area = "";
                    }
                    

                    // 顔直近除外対象外だった場合のみ
                    if (!dispSimilarity)
                    {

                        // ConvUTCToLocalDateTime sets this flag by ref, and it picks format
                        // variant 1 or 0 for the received-date text.
                        bool watchlist_FLG = false;

                        // 撮影時刻をローカル時刻に変換
                        CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.IEngine watchLearningsSdk = workspace.Sdk;
                        DateTime captureTime = Utilitys.DateTimeUtil.ConvUTCToLocalDateTime(value.event_timestamp, watchLearningsSdk, value.guid, ref watchlist_FLG);

                        // Arguments are positional, so their order must match the RTAlarmDataList
                        // constructor. Age shows "-" when empty. Sex "0" and "1" map to STR_05_055
                        // and STR_05_056, anything else to STR_05_057. Race "0", "1" and "2" map
                        // to STR_05_067 to STR_05_069, anything else to STR_05_066. The camera is
                        // looked up by guid, and a Hashtable returns null for a missing key.
                        // Absent face coordinates become "".
                        RTAlarmDataList alarmData = new RTAlarmDataList(
                            // 顔検知エンティティUID
                            value.guid,

                            "0",

                            // アラーム受信日時
                            GetFormatedDateForAD(captureTime, watchlist_FLG ? 1 : 0),

                            // 撮影時刻
                            captureTime,

                            // 類似度
                            SimilaritySetting((string)value.degree_of_similarity, value.detect_status),

                            // マッチング顔画像
                            value.matching_img_binary,

                            // 登録顔画像
                            value.registered_img_binary,

                            null,

                            null,

                            // 氏名
                            NameSetting(value.first_name, value.last_name, value.detect_status),

                            // 年齢
                            string.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_053, string.IsNullOrEmpty(value.age) ? "-" : value.age),

                            // 性別
                            string.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_054, value.sex == "0" ? CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_055 : (value.sex == "1" ? CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_056 : CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_057)),

                            // 人種
                            string.Format(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_065, value.race == "0" ? CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_067 : (value.race == "1" ? CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_068 : (value.race == "2" ? CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_069 : CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_066))),

                            // 備考
                            value.remarks,

                            // ユーザーid
                            value.user_id,

                            // 姓
                            value.first_name,

                            // 名
                            value.last_name,

                            // 年齢(元値)
                            value.age,

                            // 性別(元値)
                            value.sex,

                            // 人種(元値)
                            value.race,

                            // カメラ情報
                            cam[value.guid],

                            // カテゴリ
                            value.category,

                            //エリア情報
                            value.area,

                            // アラームFLG
                            value.detect_status,

                            // 顔座標(x)
                            value.IsDefined("face_x") ? value.face_x : "",

                            // 顔座標(y)
                            value.IsDefined("face_y") ? value.face_y : "",

                            // 顔幅
                            value.IsDefined("face_w") ? value.face_w : "",

                            // 顔高さ
                            value.IsDefined("face_h") ? value.face_h : "");

                        // 座標情報がある場合のみ設定
                        if (value.IsDefined("right_x"))
                        {
                            // 右上座標(x)
                            alarmData.right_x = value.right_x;

                            // 右上座標(y)
                            alarmData.right_y = value.right_y;

                            // 左下座標(x)
                            alarmData.left_x = value.left_x;

                            // 左下座標(y)
                            alarmData.left_y = value.left_y;
                        }

                        // マッチング顔画像ID
                        alarmData.img_matching_id = value.IsDefined("img_matching_id") ? value.img_matching_id : "";

                        // サーバーID
                        alarmData.server_id = value.IsDefined("server_id") ? value.server_id : "1";

                        // そのほかのプロパティ

                        // プロパティ： 削除ボタンの表示・非表示
                        alarmData.AlmDelVisibility = GetAlmDelVisibility();

                        // プロパティ： メール送信ボタンの表示・非表示
                        alarmData.SendMailVisibility = GetSendMailVisibility();

                        // プロパティ： 画像サイズ
                        alarmData.RtAlarmListImageSize = imageSize;

                        // 顔画像チェックと表示
                        alarmData.CheckAndDispFaceFrame();

                        // レイアウト(表示サイズ等)
                        alarmData.categoryFontSize = uCRTAlarmPartsFontSize;
                        // Every text field of the row uses the same font size.
                        alarmData.timestampFontSize = uCRTAlarmPartsFontSize;
                        alarmData.placeFontSize = uCRTAlarmPartsFontSize;
                        alarmData.nameFontSize = uCRTAlarmPartsFontSize;
                        alarmData.remarksFontSize = uCRTAlarmPartsFontSize;
                        alarmData.similarityFontSize = uCRTAlarmPartsFontSize;
                        alarmData.areaFontSize = uCRTAlarmPartsFontSize;

                        // リストに詰める
                        list.Add(alarmData);

                        // アラーム通知メールを送信
                        if (Utilitys.CommonUtil.IsFaceAlarmSendMail && Utilitys.CommonUtil.IsAutoSendMail)
                        {
                            // Enqueue and PulseAll run under alarmLock. Exceptions inside are
                            // swallowed so that a mail failure cannot stop the display update.
                            try
                            {
                                Monitor.Enter(alarmLock);
                                // The check uses <=, so one more mail is still queued when Count
                                // equals MAXALMQUENUM. Beyond that the mail is dropped and logged,
                                // and waiting threads are pulsed in either case.
                                if (alarmQue.Count <= MAXALMQUENUM)
                                {
                                    alarmQue.Enqueue(alarmData.ToAlarmMail(Utilitys.CommonUtil.MailSettingInfo.WithImage));
                                }
                                else
                                {
                                    Utilitys.CommonUtil.Log("AutoSendMail", Utilitys.CommonUtil.Level.Error, "Over max queue");
                                }

                                // キューに情報が追加されたことを待つだけのスレッドにも通知する。
                                Monitor.PulseAll(alarmLock);
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                // The lock is released in finally even when enqueueing throws.
                                Monitor.Exit(alarmLock);
                            }
                        }
                    }
                }
                // With no new rows, rtaData and ReleaseAlarm are cleared and the part's displayed
                // list is left as it was.
                if (list.Count <= 0)
                {
                    this.rtaData = null;
                    this.ReleaseAlarm = null;
                    return;
                }
                // Each ToArray call yields its own array; AllData is reassigned below in both
                // branches.
                RTAlarmDataList[] dataList = (RTAlarmDataList[])list.ToArray(typeof(RTAlarmDataList));
                RTAlarmDataList[] AllData = (RTAlarmDataList[])list.ToArray(typeof(RTAlarmDataList));

                //読込時用変数へ投入
                rtaData = (RTAlarmDataList[])list.ToArray(typeof(RTAlarmDataList));

                // リアルタイムアラーム通知に張りこんだ値を、表示用アラーム通知リストに追加する。
                if (partControl.allDataList != null)
                {
                    // 表示中のデータと結合
                    AllData = new RTAlarmDataList[partControl.allDataList.Length + dataList.Length];
                    // Existing rows come first and new rows follow, so Distinct keeps the existing
                    // row when the comparer treats two rows as equal.
                    Array.Copy(partControl.allDataList, 0, AllData, 0, partControl.allDataList.Length);
                    Array.Copy(dataList, 0, AllData, partControl.allDataList.Length, dataList.Length);
                }
                else
                {
                    AllData = dataList;
                }
                // Enumerable.Distinct keeps the first element of each equal group, in sequence
                // order.
                AllData = AllData.Distinct(new RTAlarmDataList.Compare()).ToArray();

                //画面表示の並び順
                AllData = partControl.Sort(AllData, "timestamp", "2", true);

                //類似度の割合で表示を変更
                AllData = partControl.SimilarityChange(AllData, this.uCSliderbar1.SliderSimilarity);

                //比較用画像取得用
                partControl.tabRelatedInfo = new TabCommonInfo();

                // The current page is 1 when any row remains after filtering, otherwise 0.
                if (AllData.Length != 0)
                {
                    partControl.tabRelatedInfo.CurrentPageValue = 1;
                }
                else
                {
                    partControl.tabRelatedInfo.CurrentPageValue = 0;
                }

                // The decimal division rounds up a partial page. For example, with 45 rows and a
                // page size of 20, 2.25 becomes 3. MaxPage is based on the count before the
                // MAXALMQUENUM cap below.
                decimal pagecount = Math.Ceiling((decimal)AllData.Length / PageControlManage.PAGE_DATA_NO);
                partControl.tabRelatedInfo.MaxPage = pagecount;

                RTAlarmDataList[] setdata = null;
                // ReleaseAlarm is reset on every call that reaches this point, so it only
                // describes rows dropped by this call.
                this.ReleaseAlarm = null;
                // 上限件数を超えた分は解放対象とする
                if (AllData.Length > MAXALMQUENUM)
                {
                    // The first MAXALMQUENUM rows, in sorted and filtered order, are kept, and the
                    // rest go to removeData.
                    setdata = new RTAlarmDataList[MAXALMQUENUM];
                    Array.Copy(AllData, 0, setdata, 0, MAXALMQUENUM);

                    RTAlarmDataList[] removeData = new RTAlarmDataList[AllData.Length - MAXALMQUENUM];
                    List<RTAlarmDataList> ReleaseAlarmList = new List<RTAlarmDataList>();
                    Array.Copy(AllData, MAXALMQUENUM, removeData, 0, AllData.Length - MAXALMQUENUM);

                    foreach (RTAlarmDataList removedata in removeData)
                    {
                        // A dropped row is released only if no kept row shares its userId. If one
                        // user has one kept and one dropped alarm, the dropped one is not
                        // released.
                        RTAlarmDataList[] hit = setdata.Where(e => e.userId.Equals(removedata.userId)).ToArray();
                        if (hit == null || hit.Length == 0)
                        {
                            ReleaseAlarmList.Add(removedata);
                        }

                    }
                    this.ReleaseAlarm = ReleaseAlarmList.ToArray();

                }
                else
                {
                    // At or under the cap, every merged row is kept and nothing is released.
                    setdata = AllData;
                }

                // 顔登録・顔照合権限
                partControl.IsFaceReg = this.IsFaceReg;
                // Permissions are copied to the part before its data is bound.
                partControl.IsFaceSearch = this.IsFaceSearch;

                // Storing the capped set here makes it the list that the next call checks for
                // already displayed images.
                partControl.allDataList = setdata;
                // Binding uses the same capped array that was stored in allDataList.
                partControl.SetDataContext(setdata);

                // The panel is marked active and searched only after a successful bind.
                IsActive(true);
                searchedFlg = true;
            }
            catch (Exception ex)
            {
                // The wrapped exception is kept in a shared variable for another thread, and
                // nothing is rethrown.
                Utilitys.BetweenThreadVariable.IsException = true;
                Utilitys.BetweenThreadVariable.Exception = new Utilitys.FaceMatchingException(ex);
            }
        }
    }
}
