using System;
using System.Collections;
using System.Collections.Generic;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// 検索リアルタイムの条件クラス
    /// </summary>
    public class SearchConditionRT
    {
        /// <summary>
        /// FMユニット
        /// </summary>
        public FMUnit FMUnit { get; set; }
        /// <summary>
        /// カメラリスト
        /// </summary>
        public System.Collections.ArrayList guidList { get; set; }
        /// <summary>
        /// 開始日時
        /// </summary>
        public String startDate { get; set; }
        /// <summary>
        /// 終了日時
        /// </summary>
        public String endDate { get; set; }
        /// <summary>
        /// ユーザID
        /// </summary>
        public String userid { get; set; }
        /// <summary>
        /// 削除済みを含むフラグ
        /// </summary>
        public bool IsDelAlmContain { get; set; }
        /// <summary>
        /// 種別リスト
        /// </summary>
        public List<string> category { get; set; }
        /// <summary>
        /// エリア番号
        /// </summary>
        public String area { get; set; }
        /// <summary>
        /// 処理状態
        /// </summary>
        public String detectStatus { get; set; }
        /// <summary>
        /// 種別（選択値）
        /// </summary>                
        public String selCategory { get; set; }
        /// <summary>
        /// 種別名（選択値）
        /// </summary>                
        public String selCategoryName { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fmunit">FMユニット</param>
        /// <param name="guidList">カメラリスト</param>
        /// <param name="startDate">開始日時</param>
        /// <param name="endDate">終了日時</param>
        /// <param name="userid">ユーザID</param>
        /// <param name="ctg">種別リスト</param>
        /// <param name="area">エリア番号</param>
        /// <param name="detectStatus">処理状態</param>
        public SearchConditionRT(FMUnit fmunit, System.Collections.ArrayList guidList, String startDate, String endDate, String userid,
                                List<string> ctg, String area, String detectStatus, String selcategory, String selcategoryname)
        {
            // Every argument is stored as given, with no copy and no null check, so the ArrayList
            // and the List are shared with the caller and later changes on either side are seen by
            // both.
            this.FMUnit = fmunit;
            this.guidList = guidList;
            this.startDate = startDate;
            this.endDate = endDate;
            this.userid = userid;
            this.category = ctg;
            this.area = area;
            this.detectStatus = detectStatus;
            // IsDelAlmContain is not set here and keeps its default of false until it is assigned
            // after construction. The constructor has no parameter for it, so every caller must
            // set it separately.
            this.selCategory = selcategory;
            this.selCategoryName = selcategoryname;            

        }

        /// <summary>
        /// アラーム履歴検索: sends this condition to the face server's alarm history search
        /// (GET_HISTORY_CROSS_SEARCH, pages of 256 alarms) and returns the answer. X-Status and the
        /// session id come back in returnHeader. When the server found alarms, the personal fields
        /// it sends AES-encrypted (last_name, first_name, age, sex, remarks) are decrypted in place
        /// with the key made from the unit's EncryptionKey; without a key they stay as received.
        /// </summary>
        /// <param name="url">URL of GET_HISTORY_CROSS_SEARCH on FMUnit</param>
        /// <param name="page">page, from 1</param>
        /// <param name="searchInfoId">search_info_id of the previous answer; null for a new search</param>
        /// <param name="sessionId">X-Mddb-Session-Id of the previous answer; null for a new search</param>
        /// <param name="returnHeader">receives the answer's headers</param>
        public dynamic SearchHistory(string url, string page, string searchInfoId, string sessionId, InterfaceHeader returnHeader)
        {
            // Saved conditions keep TreeInfo objects, but the request only needs their guids.
            ArrayList guids = new ArrayList();
            foreach (TreeInfo treeInfo in guidList)
            {
                guids.Add(treeInfo.guid);
            }
            JsonUtil jsonUtil = new JsonUtil();
            string requestArgument = jsonUtil.CreateJsonForRTAlarm(page, startDate, endDate, userid, searchInfoId, selCategory, IsDelAlmContain, detectStatus, guids);
            dynamic ret = jsonUtil.JsonToDynamicData(jsonUtil.PostJsonStandardWaitTime(url, requestArgument, returnHeader, sessionId));

            // A busy or NG answer is handed back as it came.
            if (ret == null || returnHeader.XStatus == null
                || FaceMatchingConst.RES_BUSY == returnHeader.XStatus[0] || FaceMatchingConst.RES_NG == returnHeader.XStatus[0])
            {
                return ret;
            }
            //検索結果なしだと hitCountが「文字列/空白」
            dynamic hitCount = ret.data_count is string ? (string.IsNullOrWhiteSpace(ret.data_count) ? 0 : int.Parse(ret.data_count)) : ret.data_count;
            string encryptKey = jsonUtil.createEncryptKey(FMUnit.EncryptionKey);
            if (hitCount != 0 && !string.IsNullOrEmpty(encryptKey))
            {
                foreach (dynamic srcRet in ret.sect_result)
                {
                    // Each field is decrypted in place, and only when it is present and not null,
                    // because records may omit any of them.
                    if (srcRet.IsDefined("last_name") && srcRet.last_name != null)
                    {
                        srcRet.last_name = CryptgraphyAES.Decrypt(srcRet.last_name, encryptKey); //dynamic
                    }
                    if (srcRet.IsDefined("first_name") && srcRet.first_name != null)
                    {
                        srcRet.first_name = CryptgraphyAES.Decrypt(srcRet.first_name, encryptKey); //dynamic
                    }
                    if (srcRet.IsDefined("age") && srcRet.age != null)
                    {
                        srcRet.age = CryptgraphyAES.Decrypt(srcRet.age, encryptKey); //dynamic
                    }
                    if (srcRet.IsDefined("sex") && srcRet.sex != null)
                    {
                        srcRet.sex = CryptgraphyAES.Decrypt(srcRet.sex, encryptKey); //dynamic
                    }
                    if (srcRet.IsDefined("remarks") && srcRet.remarks != null)
                    {
                        srcRet.remarks = CryptgraphyAES.Decrypt(srcRet.remarks, encryptKey); //dynamic
                    }
                }
            }
            return ret;
        }

    }
}
