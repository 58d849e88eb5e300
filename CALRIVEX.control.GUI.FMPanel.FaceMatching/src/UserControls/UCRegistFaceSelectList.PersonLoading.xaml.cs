/*
 * Loads one page of registered face records from the broker server and binds them, sorted by name,
 * to registerListview. LoadPerson posts the same list request twice. The first request, at offset
 * 0, is read only for data_count, which sets TotalItemCount; the second asks for the page at an
 * offset clamped to the last existing page. Each returned record has its personal fields decrypted
 * with a key built from the broker's encryption key, its sex mapped to a localized label and its
 * area ids resolved to names through _allarea, which is refreshed beforehand when no SDK is set.
 * An NG status ends loading with a message dialog, while exceptions go to ExceptionAfterProc.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRegistFaceSelectList.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRegistFaceSelectList : ucDateTimeContain
    {

        /// <summary>
        /// 人物名を取得し、表示域の人物ダータを作成する。
        /// </summary>
        /// <param name="cond">検索条件</param>
        /// <param name="page"></param>
        public void LoadPerson(RegisteredImgCond cond = null, int page = 0)
        {
            // FM情報の設定
            int tempVersion = CommonUtil.SettingNotifyItem.FMUnitVersion;
            // Both network calls and all parsing sit in this try, so any exception reaches the
            // single handler below and the finally always runs.
            try
            {
                //表示域の人物ダータ
                ArrayList registered_img_list = new ArrayList();
                JsonUtil jsonUtil = new JsonUtil();
                XmlConfig.ServerInfo broker_node = XmlConfig.GetBrokerNode();

                #region 新しい機能
                // The server's version is written into the shared setting for the duration of this
                // load, because the IsOverFMVer5_00 checks below read it. The caller's value,
                // saved before the try block, is put back in its finally block.
                CommonUtil.SettingNotifyItem.FMUnitVersion = CommonUtil.GetServerVersion(broker_node.IpAddr, broker_node.Port);

                // isError stays false unless a response header reports NG; once set, the later
                // steps are skipped and the list is bound empty.
                string resQuestData = string.Empty;
                string resAnswerData = string.Empty;
                InterfaceHeader resHeader = null;
                bool isError = false;


                //FM上位版の場合
                if (this._sdk == null)
                {
                    // These outs are read only to decide whether the area list is fetched. When
                    // the test fails, or when an SDK is present, _allarea keeps whatever it held
                    // before, possibly null.
                    int httpStatus;
                    bool isOwnThread;
                    CommonUtil.GetServerInfo(broker_node.IpAddr, broker_node.Port, out httpStatus, out isOwnThread);

                    //HTTPステータスが200以上、かつ、独自スレッドで動く場合
                    if (httpStatus >= 200 && isOwnThread)
                    {
                        //エリア一覧取得
                        this._allarea = CommonUtil.GetAreaList(broker_node.IpAddr, broker_node.Port);
                    }
                }

                //条件未指定の場合
                if (null == cond)
                {
                    //FM5.00リリース以降
                    if (CommonUtil.IsOverFMVer5_00())
                    {
                        // On 5.00 or later the first request uses kind "3", otherwise "1". Either
                        // way it starts at offset 0, and its response is read only for data_count.
                        resQuestData = jsonUtil.CreateJsonForRegistFaceList("3", 0);
                    }
                    else
                    {
                        resQuestData = jsonUtil.CreateJsonForRegistFaceList("1", 0);
                    }
                }
                else
                {
                    //FM5.00リリース以降
                    if (CommonUtil.IsOverFMVer5_00())
                    {
                        resQuestData = jsonUtil.CreateJsonForRegistFaceList("3", cond, 0);
                    }
                    else
                    {
                        resQuestData = jsonUtil.CreateJsonForRegistFaceList("1", cond, 0);
                    }
                }

                // A new header is given to each post, and its XStatus is checked after the call.
                resHeader = new InterfaceHeader();
                // 顔登録候補一覧取得
                resAnswerData = jsonUtil.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_REGISTERED_IMG2,
                    broker_node.IpAddr, broker_node.Port),
                    resQuestData, resHeader, false);

                // Only the first XStatus entry is compared; an NG here skips both the count and
                // the page request.
                if (FaceMatchingConst.RES_NG == resHeader.XStatus[0])
                {
                    isError = true;
                }
                #endregion

                //登録された画像データの取得件数を取得する
                if (false == isError)
                {
                    //Jsonデータを取得
                    dynamic jsonData = jsonUtil.JsonToDynamicData(resAnswerData);

                    //Json構造体から登録データの件数を取得する
                    if (jsonData.data_count is string)
                    {
                        // The count may arrive as text or as a number; a non-numeric string makes
                        // Int32.Parse throw, which ends the load in the outer catch.
                        TotalItemCount = Int32.Parse(jsonData.data_count);
                    }
                    else
                    {
                        TotalItemCount = jsonData.data_count;
                    }
                }

                if (false == isError)
                {
                    //表示件数が UFM の 登録画像候補一覧情報の個数より大きい場合は、登録画像候補一覧情報の個数に合わせる。
                    int temp_cnt = page * ItemCountPerPage;
                    // Asking past the end falls back to the start of the last page. With
                    // ItemCountPerPage 20, 45 records and page 3 give 60, clamped to (44 / 20) *
                    // 20 = 40. 40 records and page 2 give 40, clamped to 20. 0 records give (-1 /
                    // 20) * 20 = 0, since integer division truncates toward zero.
                    if (TotalItemCount <= temp_cnt)
                    {
                        temp_cnt = ((TotalItemCount - 1) / ItemCountPerPage) * ItemCountPerPage;
                    }

                    //登録されたインスタンス取得リクエストのjsonリクエストを作成
                    if (cond == null)
                    {
                        // The page request always uses kind "1", whatever the server version,
                        // together with the clamped offset.
                        resQuestData = jsonUtil.CreateJsonForRegistFaceList("1", temp_cnt);
                    }
                    else
                    {
                        resQuestData = jsonUtil.CreateJsonForRegistFaceList("1", cond, temp_cnt);
                    }

                    resHeader = new InterfaceHeader();
                    // 顔登録候補一覧取得
                    resAnswerData = jsonUtil.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_REGISTERED_IMG2,
                        broker_node.IpAddr, broker_node.Port),
                        resQuestData, resHeader, false);

                    // An NG on this second request keeps TotalItemCount from the first response
                    // but binds an empty list.
                    if (FaceMatchingConst.RES_NG == resHeader.XStatus[0])
                    {
                        isError = true;
                    }

                    if (false == isError)
                    {
                        //Jsonデータを取得
                        dynamic jsonData = jsonUtil.JsonToDynamicData(resAnswerData);

                        //Json構造体から登録データの件数を取得する
                        dynamic dataCount;
                        if (jsonData.data_count is string)
                        {
                            dataCount = Int32.Parse(jsonData.data_count);
                        }
                        else
                        {
                            dataCount = jsonData.data_count;
                        }

                        // A zero count skips the loop, so nothing is added and the list view is
                        // cleared.
                        if (jsonData != null && dataCount != 0)
                        {
                            // The key is built once per response and reused for every record.
                            string SecretKey = jsonUtil.createEncryptKey(broker_node.EncryptionKey);

                            foreach (dynamic result in (IEnumerable)jsonData.sect_result)
                            {
                                // When the key is null or empty, the fields are used as received.
                                // Otherwise each present, non-null field is replaced by its
                                // decrypted text before anything below reads it, so the sex
                                // comparison and the name join work on the decrypted values.
                                if (!string.IsNullOrEmpty(SecretKey))
                                {
                                    if (result.IsDefined("last_name"))
                                        if (result.last_name != null)
                                            result.last_name = CryptgraphyAES.Decrypt(result.last_name, SecretKey);
                                    if (result.IsDefined("first_name"))
                                        if (result.first_name != null)
                                            result.first_name = CryptgraphyAES.Decrypt(result.first_name, SecretKey);
                                    if (result.IsDefined("age"))
                                        if (result.age != null)
                                            result.age = CryptgraphyAES.Decrypt(result.age, SecretKey);
                                    if (result.IsDefined("sex"))
                                        if (result.sex != null)
                                            result.sex = CryptgraphyAES.Decrypt(result.sex, SecretKey);
                                    if (result.IsDefined("remarks"))
                                        if (result.remarks != null)
                                            result.remarks = CryptgraphyAES.Decrypt(result.remarks, SecretKey);
                                }

                                string gender;
                                //性別の設定
                                if (FaceMatchingConst.MAN == result.sex)
                                {
                                    gender = Properties.Resources.STR_03_013; //"男";
                                }
                                else if (FaceMatchingConst.WOMAN == result.sex)
                                {
                                    gender = Properties.Resources.STR_03_014;//"女";
                                }
                                else if (FaceMatchingConst.UNKNOWN == result.sex)
                                {
                                    gender = Properties.Resources.STR_03_015; //"不明";
                                }
                                else
                                {
                                    gender = "";
                                }

                                // The raw image string is kept beside the converted image so that
                                // both reach the item.
                                string load_image_str = (string)result.registered_img_binary;
                                string S_AREA_NAME = "";

                                // S_AREA_NAME stays empty when the record has no area_group or
                                // none of its ids match a loaded area.
                                if (result.IsDefined("area_group"))
                                {
                                    //表示域ID配列の設定
                                    foreach (dynamic area in result.area_group)
                                    {
                                        //JSONで取得した表示域IDの設定
                                        try
                                        {
                                            int S_AREA_ID = 0;
                                            // String ids go through GetInt with -1 as its second
                                            // argument, while numeric ids are taken as they are;
                                            // any negative id is skipped by the check below.
                                            if (area.area_id is string)
                                            {
                                                S_AREA_ID = CommonUtil.GetInt(area.area_id, -1);
                                            }
                                            else
                                            {
                                                S_AREA_ID = area.area_id;
                                            }

                                            if (S_AREA_ID < 0)
                                            {
                                                // パターン（不正な抽出コードであった場合）
                                                continue;
                                            }
                                            if (this._allarea != null)
                                            {
                                                foreach (Entity entity in this._allarea)
                                                {
                                                    // Every entity whose LogicalId equals the id appends
                                                    // its name, so ids matching "Lobby" and then "Gate"
                                                    // give "Lobby,Gate".
                                                    if (entity.LogicalId == S_AREA_ID)
                                                    {
                                                        if (string.IsNullOrEmpty(S_AREA_NAME))
                                                        {
                                                            S_AREA_NAME = entity.Name;
                                                        }
                                                        else
                                                        {
                                                            S_AREA_NAME += "," + entity.Name;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure on one area is handed to
                                            // ExceptionAfterProc, and the loop moves on to the
                                            // next area, keeping the names already joined.
                                            ExceptionAfterProc.AfterProc(ex);
                                        }
                                    }
                                }

                                // The registration date is converted to local time twice: once
                                // formatted for display and once kept as a value. The age text
                                // uses "-" when age is null or empty, and the four face box values
                                // are null when their keys are absent.
                                RefferPersonData item = new RefferPersonData(
                                    result.user_id,
                                    jsonUtil.ConvUriToImage(result.registered_img_binary),
                                    load_image_str,
                                    GetFormatedDate(DateTimeUtil.ConvUTCToLocalDateTime(result.registration_date), 0),
                                    DateTimeUtil.ConvUTCToLocalDateTime(result.registration_date),
                                    result.first_name + " " + result.last_name,
                                    String.Format(Properties.Resources.STR_05_012, (string.IsNullOrEmpty(result.age)) ? "-" : result.age),
                                    result.age,
                                    gender,
                                    result.sex,
                                    result.remarks,
                                    result.category,
                                    S_AREA_NAME,
                                    result.threshold,
                                    (result.IsDefined("face_x")) ? result.face_x : null,
                                    (result.IsDefined("face_y")) ? result.face_y : null,
                                    (result.IsDefined("face_w")) ? result.face_w : null,
                                    (result.IsDefined("face_h")) ? result.face_h : null)
                                {
                                    Matching = result.matching_status
                                };

                                registered_img_list.Add(item);

                                // Records beyond ItemCountPerPage are ignored, even if the server
                                // sent more.
                                if (registered_img_list.Count >= ItemCountPerPage)
                                {
                                    break;
                                }
                            }
                        }

                        jsonData = null;
                    }
                }

                //表示域の人物ダータを人物名で整列する。
                IOrderedEnumerable<RefferPersonData> temp_result = registered_img_list.ToArray(typeof(RefferPersonData)).Cast<RefferPersonData>().OrderBy(p => p.name);

                //コントロールへ表示域の人物ダータを設定する。
                registerListview.DataContext = temp_result.ToArray();

                // Called after binding on every path that reaches it, including the empty list
                // left by an NG status.
                SetListDateTimeFormat();

                //取得データが画像サイズの大きい画像が有った場合はダイアログを表示する
                if (true == isError)
                {
                    // The dialog is shown only for an NG status, after the empty list has been
                    // bound. An exception skips it and goes to the catch instead.
                    var lastdialog = new UCDialog();
                    lastdialog.AddMessage(Properties.Resources.STR_01_056, false);
                    lastdialog.AddMessage(Properties.Resources.STR_01_057, false);
                    lastdialog.SetBtnName(Properties.Resources.STR_01_045);
                    lastdialog.ShowDialog();
                }

                temp_result = null;
            }
            catch (Exception ex)
            {
                // An exception thrown before DataContext is assigned leaves the list view showing
                // its previous data.
                ExceptionAfterProc.AfterProc(ex);
            }
            finally
            {
                //FM情報に戻す
                CommonUtil.SettingNotifyItem.FMUnitVersion = tempVersion;
            }
        }
    }
}
