using System;
using System.Collections;
using System.Collections.Generic;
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

    }
}
