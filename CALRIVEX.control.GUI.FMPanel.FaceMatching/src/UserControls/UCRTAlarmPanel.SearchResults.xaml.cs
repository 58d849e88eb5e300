/*
 * Builds the real-time alarm list from a search result held in a dynamic object. It clears the
 * dock, creates a new UCRTAlarmParts wired to this panel's handlers, and turns each entry of
 * sect_result into an RTAlarmDataList row. The rows are then sorted by timestamp, filtered by the
 * slider's similarity value, and bound to the parts control. The page controller's count, maximum
 * page and current page are filled from the result's count and page_num. Any exception is stored
 * in BetweenThreadVariable rather than rethrown.
 */
using A9EKM_SME_XT02;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using Microsoft.Win32;
using System.Collections;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRTAlarmPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        public void DispPanel(object data, ArrayList cameraList)
        {
            try
            {

                // Clearing first keeps a single parts control in the dock, so repeated searches do
                // not stack lists.
                RTAlarmDock.Children.Clear();
                RTAlarmDock.LastChildFill = true;

                JsonUtil jUtil = new JsonUtil();

                ArrayList array = new ArrayList();

                // A new parts control is made on every call and added to the dock before any rows
                // are built, so a failure further down leaves an empty list on screen.
                UCRTAlarmParts parts = new UCRTAlarmParts(workspace, false);
                parts.FrozenRowCount = 0;
                parts.SortPageChangeEvent += new UCRTAlarmParts.SortPageChange(parts_SortPageChangeEvent);
                parts.ImageDoubleClickEvent += new UCRTAlarmParts.ImageDoubleClick(MathcingFace_MouseDoubleClick);
                parts.ThisFaceClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisFace_Click);
                parts.ThisFaceTo1ClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisFaceTo1_Click);
                parts.ThisFaceTo2ClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisFaceTo2_Click);
                parts.ThisTimePlayClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisTimePlay_Click);
                parts.ThisFaceToAlarmSearchEvent += new UCRTAlarmParts.ContextMenuSelection(parts_ThisFaceToAlarmSearchEvent);
                parts.IsFaceReg = IsFaceReg;
                parts.IsFaceSearch = IsFaceSearch;
                parts.AlarmDeleteSetting();
                parts.OnFaceRegistWindowClosed += FaceRegistWindowClosed;
                RTAlarmDock.Children.Add(parts);
                
                // sect_result must really be an object[]; any other type makes the cast throw,
                // which lands in the catch below.
                object[] sect_result = ((object[])((dynamic)data).sect_result).ToArray();

                // RT·ALARMペインの画像サイズ取得
                double rtAlarmListImageSize = CommonUtil.GetRTAlarmListImageSize(m_blnRTAlarmMode);
                foreach (dynamic sect in sect_result)
                {
                    // XMLにカメラが存在しているか確認
                    TreeInfo treeData = null;
                    // This is a linear search on guid where the first match wins; when no camera
                    // matches, treeData stays null and the row's place name becomes an empty
                    // string.
                    foreach (TreeInfo list in cameraList)
                    {
                        if (list.guid == sect.guid)
                        {
                            treeData = list;
                            break;
                        }
                    }
                    int serverType = 0;
                    Boolean isStandbySystem = false;
                    // サーバ情報取得
                    CommonUtil.GetServerInfo(workspace.Sdk, out serverType, out isStandbySystem);
                    // レプリケーションシステムの場合
                    if (serverType >= 200 && isStandbySystem)
                    {
                        // Only a standby system with a server type of 200 or more keeps
                        // detect_status and gets an area name; a missing or empty status defaults
                        // to "0".
                        sect.area = GetAreaName(workspace.Sdk, sect.guid);
                        if (sect.IsDefined("detect_status") == false || string.IsNullOrEmpty(sect.detect_status)) { sect.detect_status = "0"; }
                        // A status of "1" blanks the category, names and remarks before the row is
                        // built, so NameSetting and the row both see empty strings.
                        if (sect.detect_status == "1")
                        {
                            sect.category = "";
                            sect.first_name = "";
                            sect.last_name = "";
                            sect.remarks = "";
                        }
                    }
                    else
                    {
                        // On every other system the incoming status and area are ignored and
                        // forced to "0" and empty.
                        sect.detect_status = "0";
                        sect.area = "";
                    }

                    bool bolFlg = false;
                    // The conversion sets bolFlg by reference, and that flag chooses date format
                    // variant 1 or 0 for the displayed timestamp.
                    DateTime evtTimestamp = DateTimeUtil.ConvUTCToLocalDateTime(sect.event_timestamp, workspace.Sdk, sect.guid, ref bolFlg);

                    // An empty age shows "-". Sex "0" and "1" each map to their own resource, and
                    // any other value uses STR_05_057. Race "0", "1" and "2" map to their own
                    // resources, and anything else uses STR_05_066. Missing face box fields become
                    // empty strings.
                    var data1 = new RTAlarmDataList(
                        sect.guid,
                        "0",
                        GetFormatedDateForAD(evtTimestamp, bolFlg == true ? 1 : 0),
                        evtTimestamp,
                        SimilaritySetting((string)sect.degree_of_similarity, sect.detect_status),
                        sect.matching_img_binary,
                        sect.registered_img_binary,
                        null,
                        null,
                        NameSetting(sect.first_name, sect.last_name, sect.detect_status),
                        string.Format(Properties.Resources.STR_05_053, (string.IsNullOrEmpty(sect.age)) ? "-" : sect.age),
                        string.Format(Properties.Resources.STR_05_054, (sect.sex == "0") ? Properties.Resources.STR_05_055 : ((sect.sex == "1") ? Properties.Resources.STR_05_056 : Properties.Resources.STR_05_057)),
                        string.Format(Properties.Resources.STR_05_065, (sect.race == "0") ? Properties.Resources.STR_05_067 : ((sect.race == "1") ? Properties.Resources.STR_05_068 : ((sect.race == "2") ? Properties.Resources.STR_05_069 : Properties.Resources.STR_05_066))),
                        sect.remarks,
                        sect.user_id,
                        sect.first_name,
                        sect.last_name,
                        sect.age,
                        sect.sex,
                        sect.race,
                        treeData != null ? treeData.dispName : string.Empty,
                        sect.category,
                        sect.area,
                        sect.detect_status,
                        sect.IsDefined("face_x") ? sect.face_x : "",
                        sect.IsDefined("face_y") ? sect.face_y : "",
                        sect.IsDefined("face_w") ? sect.face_w : "",
                        sect.IsDefined("face_h") ? sect.face_h : ""
                    );

                    // Only right_x is checked, so the other three eye coordinates must be present
                    // whenever it is, or the dynamic access throws.
                    if (sect.IsDefined("right_x"))
                    {
                        data1.right_x = sect.right_x;
                        data1.right_y = sect.right_y;
                        data1.left_x = sect.left_x;
                        data1.left_y = sect.left_y;
                    }
                    data1.img_matching_id = sect.IsDefined("img_matching_id") ? sect.img_matching_id : "";
                    // A missing server_id defaults to "1", just as a missing notification_status
                    // defaults to "0" below.
                    data1.server_id = sect.IsDefined("server_id") ? sect.server_id : "1";

                    // 削除可能かどうかを設定する
                    data1.AlmDelVisibility = GetAlmDelVisibility();
                    // メール送信情報を設定部分。
                    data1.SendMailVisibility = GetSendMailVisibility();
                    // 削除済みかどうかを設定する
                    data1.SetDeletedAlarmVisibility(sect.IsDefined("notification_status") ? sect.notification_status : "0");



                    //通知一覧
                    data1.RtAlarmListImageSize = rtAlarmListImageSize;
                    data1.CheckAndDispFaceFrame();
                    // All seven font sizes take the same uCRTAlarmPartsFontSize value.
                    data1.categoryFontSize = uCRTAlarmPartsFontSize;
                    data1.timestampFontSize = uCRTAlarmPartsFontSize;
                    data1.placeFontSize = uCRTAlarmPartsFontSize;
                    data1.nameFontSize = uCRTAlarmPartsFontSize;
                    data1.remarksFontSize = uCRTAlarmPartsFontSize;
                    data1.similarityFontSize = uCRTAlarmPartsFontSize;
                    data1.areaFontSize = uCRTAlarmPartsFontSize;
                    
                    array.Add(data1);
                }

                RTAlarmDataList[] dataList = (RTAlarmDataList[])array.ToArray(typeof(RTAlarmDataList));
                // allDataList receives the full list in arrival order, while SetDataContext below
                // receives the sorted and similarity-filtered list.
                parts.allDataList = dataList;

                if (array.Count != 0)
                {
                    // rtaData is a separate array copy of the unsorted rows, and it is null when
                    // the result had no entries.
                    this.rtaData = (RTAlarmDataList[])array.ToArray(typeof(RTAlarmDataList));
                }
                else
                {
                    this.rtaData = null;
                }

                // ソート処理
                dataList = parts.Sort(dataList, "timestamp", "2", true);
                // The similarity filter can drop rows, so the fallback count below counts only the
                // rows that pass the slider threshold.
                dataList = parts.SimilarityChange(dataList, this.uCSliderbar1.SliderSimilarity);

                parts.tabRelatedInfo = new TabCommonInfo();

                // A non-empty string from IsDataCountExist is used as the total hit count;
                // otherwise the filtered row count is used.
                string count = IsDataCountExist(data);
                if (count != "")
                {

                    uCPageControler1.textDataCount.Content = count;

                }
                else
                {
                    int cnt = dataList.Length;
                    count = cnt.ToString();
                    uCPageControler1.textDataCount.Content = dataList.Length;
                }

                object pageNum;

                // 何かの理由で文字列になるケースへの対応
                if (!(((dynamic)data).page_num is string))
                {
                    pageNum = ((dynamic)data).page_num;
                }
                else
                {
                    // 数値型として取得
                    pageNum = int.Parse(((dynamic)data).page_num);
                }

                // This turns page_num into a one-based page number. With a PAGE_DATA_NO of 50, a
                // page_num of 0 gives (0 + 50) / 50 = 1, and 100 gives (100 + 50) / 50 = 3,
                // truncating when page_num is an integer.
                pageNum = ((dynamic)pageNum + PageControlManage.PAGE_DATA_NO) / PageControlManage.PAGE_DATA_NO;


                // The page count rounds up: with 50 per page, a count of 101 gives 3 pages, and a
                // count of 0 gives 0. A count that is not numeric makes decimal.Parse throw.
                decimal v = Math.Ceiling(decimal.Parse(count) / PageControlManage.PAGE_DATA_NO);

                decimal i = Decimal.Parse(pageNum.ToString());

                // This overwrites the numeric Content set earlier, so the label always shows the
                // count string.
                uCPageControler1.textDataCount.Content = count;
                uCPageControler1.MaxPageValue = v;
                uCPageControler1.IsEvent = false;
                uCPageControler1.CurrentPageValue = i;

                parts.SetDataContext(dataList);

                // The panel is activated and searchedFlg is set only when every step above
                // succeeded.
                IsActive(true);
                searchedFlg = true;
            }
            catch (Exception er)
            {
                // 例外エラー
                BetweenThreadVariable.IsException = true;
                // The exception is wrapped and left for another thread to pick up instead of being
                // rethrown, so the caller returns normally with the panel possibly half filled.
                BetweenThreadVariable.Exception = new FaceMatchingException(er);
            }
        }
    }
}
