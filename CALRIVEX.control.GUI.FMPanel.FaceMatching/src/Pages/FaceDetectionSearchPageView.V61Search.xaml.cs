/*
 * Runs one face search against the selected face-matching unit for either the list view or the
 * timeline view. It runs off the UI thread and reads every control value through the page's
 * Dispatcher. A fresh search reads the criteria from the screen, stores them in searchCondition,
 * clears search_info_id and the session id, and creates a new PageControlManage for the active
 * view. A repeat search (searchOfSaveCond) reuses the stored searchCondition and the existing page
 * manager. A loop then asks the page manager which page and date window to request, posts the JSON
 * search, feeds section data back into the manager and collects thumbnails until the manager needs
 * no further request. The collected thumbnails go to the timeline or similarity panel, and the
 * method returns the last response, or an ErrResult on a busy or failed status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Web;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using System.Dynamic;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.Windows.Interop;
using System.IO.Compression;
using Microsoft.Win32;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.Map;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Scripting.Conditions;
using System.Xml.Linq;
using System.Windows.Controls.Primitives;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// FaceDetectionSearchPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceDetectionSearchPageView : ucDateTimeContain, UserControls.ISearchProcess, UserControls.ISearchCancel
    {
        /// <summary>
        /// IFバージョン6.1
        /// 顔検索結果を検索した画面上（リストもしくはタイムライン）に表示し、検索した戻り値を渡す
        /// </summary>
        /// <returns>検索結果のJSONデータ（エラー時はErrResult）</returns>
        public object ExecProcessV61(int IFVersion)
        {
            // Holds the most recent main search response. It stays null, and null is returned,
            // when no page manager exists and the paging loop is skipped.
            dynamic dynJson = null;
            // The page's own Dispatcher; every control read and panel update in this method goes
            // through it.
            Dispatcher disp = this.Dispatcher;
            // Page manager for the active view. A fresh search replaces it below; only a repeat
            // search keeps the existing one.
            PageControlManage pgContMgr = null;

            // The progress bar is shown before any request; SetProgValue inside the loop advances
            // it.
            sdm.DispProgressBar(true);
            // CheckException follows most Dispatcher calls throughout this method, so
            // BetweenThreadVariable is consulted before the value just read is used.
            BetweenThreadVariable.CheckException();
            //カメラリストの"Thumb"タグを取得する
            ArrayList cameraList = disp.Invoke(new ArrayListDelegate(uCCameraTreeView1.GetSelectedCameraData)) as ArrayList;
            // cameraList holds TreeInfo items for the selected cameras; both search paths copy
            // their guid values into areaList.
            BetweenThreadVariable.CheckException();
            //ユニットIDを取得する
            FMUnit FMUnit = disp.Invoke(new ObjectDelegate(uCCameraTreeView1.GetSelectedFMUnit)) as FMUnit;
            // On a repeat search this unit is replaced by the one stored in searchCondition, so
            // requests go to the unit of the saved search.
            BetweenThreadVariable.CheckException();

            // Filled from the current camera selection in both branches and sent as the area list
            // of every request.
            ArrayList areaList = new ArrayList();

            //検索条件を作る
            string startDate;
            string endDate;
            string gender;
            string ageMin;
            string ageMax;
            BitmapImage image1;
            BitmapImage image2;
            string image1Uri;
            string image2Uri;
            string sim;
            string face1_x;
            string face1_y;
            string face1_w;
            string face1_h;
            string face2_x;
            string face2_y;
            string face2_w;
            string face2_h;
            // Stays null on a fresh search when the interface version is below FMVER_INT_VER5_00;
            // a repeat search takes whatever value was stored.
            string maskface = null;

            //リストとタイムラインで処理分け
            if (IsTimelineSelected)
            {
                pgContMgr = _pageContMgrTL;
            }
            else
            {
                pgContMgr = _pageContMgrList;
            }
            //検索処理
            if (!searchOfSaveCond)
            {
                // Fresh search: every criterion below is read from the screen controls.
                foreach (TreeInfo treeInfo in cameraList)
                {
                    areaList.Add(treeInfo.guid);
                }

                //visualで宣言したDispatcherをスレッド内で取る。引数はデリゲートを使って渡す
                startDate = disp.Invoke(new StringDelegate(uCEventTimeStamp1.GetStartDate)) as string;
                BetweenThreadVariable.CheckException();
                endDate = disp.Invoke(new StringDelegate(uCEventTimeStamp1.GetEndDate)) as string;
                BetweenThreadVariable.CheckException();
                gender = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetGender)) as string;
                BetweenThreadVariable.CheckException();
                ageMin = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetAgeMin)) as string;
                BetweenThreadVariable.CheckException();
                ageMax = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetAgeMax)) as string;
                BetweenThreadVariable.CheckException();
                image1 = disp.Invoke(new BitmapImageDelegate(uCPersonSearchView1.GetImage1)) as BitmapImage;
                BetweenThreadVariable.CheckException();
                image2 = disp.Invoke(new BitmapImageDelegate(uCPersonSearchView1.GetImage2)) as BitmapImage;
                BetweenThreadVariable.CheckException();
                image1Uri = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetImage1Uri)) as string;
                BetweenThreadVariable.CheckException();
                image2Uri = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetImage2Uri)) as string;
                BetweenThreadVariable.CheckException();
                // sim is not a SearchCondition constructor argument; it is attached through the
                // Sim property after the condition is built.
                sim = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetSim)) as string;
                BetweenThreadVariable.CheckException();

                // Face rectangles stay strings (x, y, width and height for each of the two
                // reference images) and go unchanged into the JSON builder.
                face1_x = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_X)) as string;
                BetweenThreadVariable.CheckException();
                face1_y = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_Y)) as string;
                BetweenThreadVariable.CheckException();
                face1_w = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_W)) as string;
                BetweenThreadVariable.CheckException();
                face1_h = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_H)) as string;
                BetweenThreadVariable.CheckException();
                face2_x = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_X)) as string;
                BetweenThreadVariable.CheckException();
                face2_y = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_Y)) as string;
                BetweenThreadVariable.CheckException();
                face2_w = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_W)) as string;
                BetweenThreadVariable.CheckException();
                face2_h = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_H)) as string;
                BetweenThreadVariable.CheckException();

                if (IFVersion >= CommonUtil.FMVER_INT_VER5_00)
                {
                    //バージョン 5.0.0 の場合
                    maskface = disp.Invoke(new StringDelegate(uCPersonSearchView1.GetMaskFace)) as string;
                }
                string areaTreePath = "";
                // Without the area feature, areaTreePath stays an empty string rather than null.
                if (FaceMatching.Utilitys.CommonUtil.IsEnableArea(Sdk) == true)
                {
                    areaTreePath = disp.Invoke(new ObjectDelegate(uCCameraTreeView1.GetAreaTreeName)) as string;
                }

                // 各画面上で検索した検索条件を始点に作成する。
                searchCondition = new SearchCondition(FMUnit, cameraList, areaList,
                                             startDate, endDate, gender, ageMin, ageMax, image1, image2,
                                             image1Uri, image2Uri, face1_x, face1_y, face1_w, face1_h, face2_x, face2_y,
                                             face2_w, face2_h, maskface,
                                             areaTreePath);
                //X-Mddb-Session-id と search_info_id をクリアする
                this.x_Mddb_Session_id = null;
                // With both ids cleared, the first request of the new search is sent with a null
                // search_info_id and no session id.
                this.search_info_id = null;
                //最終検索条件保存用の検索現在の条件をセット 
                searchCondition.Sim = sim;
                //ここに来る場合、searchOfSaveCond は false であり、最終検索条件等は更新の対象です。
                if (IsTimelineSelected)
                {
                    // The condition is saved through SaveSearchCond into the field for the active
                    // view only, so the list and timeline views each keep their own last
                    // condition.
                    SaveSearchCond(ref searchConditionTL);
                }
                else
                {
                    SaveSearchCond(ref searchConditionList);
                }

                // 最終検索結果保存用のハンドラを作成する。
                if (IsTimelineSelected)
                {
                    //timelineをクリックして検索したときは、type=timeline のIFを実行
                    bool isTimeLineSearch = true;
                    // Replacing the manager discards any paging state from an earlier timeline
                    // search, so paging restarts from the new date range.
                    _pageContMgrTL = new PageControlManage(startDate, endDate, isTimeLineSearch);
                    pgContMgr = _pageContMgrTL;
                }
                else
                {
                    //リストをクリックして検索した時は、type=face のIFを実行
                    bool isTimeLineSearch = false;
                    _pageContMgrList = new PageControlManage(startDate, endDate, isTimeLineSearch);
                    pgContMgr = _pageContMgrList;
                    // The list view also keeps a second condition built from the local-time start
                    // and end dates. It is given only to the HTML creator below, while requests
                    // use searchCondition.
                    _htmlsearchCondition = new SearchCondition(FMUnit, cameraList, areaList,
                                         (string)disp.Invoke(new StringDelegate(uCEventTimeStamp1.GetLocalStartDate)),
                                         (string)disp.Invoke(new StringDelegate(uCEventTimeStamp1.GetLocalEndDate)),
                                         gender, ageMin, ageMax, image1, image2,
                                         image1Uri, image2Uri, face1_x, face1_y, face1_w, face1_h, face2_x, face2_y,
                                         face2_w, face2_h, maskface, areaTreePath);
                    // The HTML condition gets the same similarity value as searchCondition.
                    _htmlsearchCondition.Sim = sim;
                }
            }
            else
            {
                //保存されていた検索条件を始点に検索を行う。
                foreach (TreeInfo treeInfo in cameraList)
                {
                    // Repeat search: the camera selection still comes from the tree as it is now.
                    // All other criteria, including the unit, come from the stored
                    // searchCondition.
                    areaList.Add(treeInfo.guid);
                }
                // These are the stored dates; the loop may still replace them with the manager's
                // window for each request.
                startDate = searchCondition.startDate;
                endDate = searchCondition.endDate;
                gender = searchCondition.gender;
                ageMin = searchCondition.ageMin;
                ageMax = searchCondition.ageMax;
                image1 = searchCondition.image1;
                image2 = searchCondition.image2;
                image1Uri = searchCondition.image1Uri;
                image2Uri = searchCondition.image2Uri;
                FMUnit = searchCondition.FMUnit;
                sim = searchCondition.Sim;
                face1_x = searchCondition.face1_x;
                face1_y = searchCondition.face1_y;
                face1_w = searchCondition.face1_w;
                face1_h = searchCondition.face1_h;
                face2_x = searchCondition.face2_x;
                face2_y = searchCondition.face2_y;
                face2_w = searchCondition.face2_w;
                face2_h = searchCondition.face2_h;
                maskface = searchCondition.maskface;
            }

            // Every list-view run hands _htmlsearchCondition to the HTML creator. A repeat search
            // passes the one built by the last fresh list search.
            if (!IsTimelineSelected)
            {
                uCSimilarityPanel1.uCFaceHTMLCreate1.SetSearch(_htmlsearchCondition, Sdk);
            }

            //ページ前後ボタンの状態を設定する
            DisplayV61NextPrev();
            BetweenThreadVariable.CheckException();

            // searchPage is taken once and then cleared, and only when a similarity or timeline
            // search is pending.
            string pageNo = "1";
            if (searchSimilarity || searchTimeline)
            {
                //最終検索パラメータからページを取得
                pageNo = searchPage;
                searchPage = null;
            }
            // Camera rows for the result panels come from the stored condition's camera list, not
            // from the current selection.
            SimilarityCameraListObj[] dgSimilarityDisplay = EditCameraData(searchCondition.cameraList);

            ThumbnailObjectClass[] thumbObj = null;
            bool image_on = false;
            // Backward paging pushes onto this stack. In ToArray, items pushed by a later request
            // come out ahead of those pushed by an earlier one.
            Stack<ThumbnailObjectClass> stackTumb = new Stack<ThumbnailObjectClass>();
            // Forward paging appends here in request order.
            List<ThumbnailObjectClass> listTumb = new List<ThumbnailObjectClass>();
            // Without a manager the loop is skipped, so thumbObj and dynJson both stay null when
            // handed on.
            if (pgContMgr != null)
            {
                //カウントが足りるまでループ
                int putCount = 0;
                // Each pass sends one main request. The loop ends through break when the manager
                // needs no more requests, or through the error returns.
                while (true)
                {
                    // Zero when the reply is missing or reports no data or no page size; otherwise
                    // the thumbnail count. It feeds the debug output.
                    int rcvDataCount = 0;
                    // Set when the reply marks its section as finished or carries no section info.
                    // It stops the empty-reply progress nudge below.
                    bool in_sect_end_flag = false;

                    //リクエストを送る準備
                    pgContMgr.DumpReq();

                    // startDate is reset from the stored condition on every pass before the
                    // manager's replacement window is applied.
                    startDate = searchCondition.startDate;

                    // A repeat search, or a pass after an empty reply, may ask for a page beyond 1
                    // without a usable search_info_id. This branch can therefore first fetch page
                    // 1 to obtain one.
                    if (searchOfSaveCond || pgContMgr.fLastZeroRecv)
                    {
                        //保存された検索条件で検索、または一件もなかったので前に戻る
                        pageNo = pgContMgr.ReqPageNumber.ToString();

                        // A non-empty replacement window from the manager overrides the
                        // condition's dates for this request only.
                        if (!String.IsNullOrEmpty(pgContMgr.ReplaceStartDttm))
                        {
                            startDate = pgContMgr.ReplaceStartDttm;
                        }
                        if (!String.IsNullOrEmpty(pgContMgr.ReplaceEndDttm))
                        {
                            endDate = pgContMgr.ReplaceEndDttm;
                        }

                        //1ページ目のリクエストを先に送る必要があるかどうか
                        bool sessionChk = false;

                        //前回利用したsearch_info_idを使えるかどうか
                        if (!pgContMgr.UseBeforeSearchInfoId)
                        {
                            this.x_Mddb_Session_id = null;
                            this.search_info_id = null;

                            //1ページ目でなければ、先に1ページ目を取得する。
                            if (FaceMatching.Utilitys.CommonUtil.GetInt(pageNo, 0) != 1)
                            {
                                // Example: ReqPageNumber 3 with the ids discarded sets sessionChk,
                                // so page 1 is fetched first. ReqPageNumber 1 needs no priming,
                                // because the main request is page 1 itself.
                                sessionChk = true;
                            }
                        }
                        else if (String.IsNullOrEmpty(this.search_info_id))
                        {
                            // The manager allows reuse but no id is held yet, so page 1 is fetched
                            // to obtain one.
                            sessionChk = true;
                        }

                        //検索開始・終了時刻を丸める
                        startDate = TruncateDateTime(startDate);

                        // The flag is "1" for the timeline, or for a list search without reference
                        // images, and "0" for a list search with at least one image. "0" sends the
                        // end time through TruncateDateTime; "1" sends it through RoundUpDateTime.
                        // The same flag goes into every JSON request below.
                        if (((IsTimelineSelected || //Listでかつ個人検索条件の画像の設定がない場合
                             (!IsTimelineSelected && image1 == null && image2 == null)
                             ) ? "1" : "0") == "0")
                        {
                            endDate = TruncateDateTime(endDate);
                        }
                        else
                        {
                            endDate = RoundUpDateTime(endDate);
                        }

                        //1ページ目を取得してレスポンスを捨てる
                        if (sessionChk)
                        {
                            // The priming request asks for page 1 with the same criteria and dates
                            // as the main request that follows.
                            string pageNo1st = "1";

                            DBGWrite("-------- REQUEST 1st Page and Discard response  --------");
                            DBGWrite("# pageNo1st=" + pageNo1st + " startDate=" + startDate + " endDate=" + endDate + " search_info_id=" + search_info_id);

                            JsonUtil jsonUtilp1 = new JsonUtil();
                            string jsonDatap1 = "";
                            jsonDatap1 = jsonUtilp1.CreateJsonForFaceSearch(pageNo1st, startDate, endDate, 
                                gender, ageMin, ageMax, image1, image2, image1Uri, image2Uri,
                                face1_x, face1_y, face1_w, face1_h, face2_x, face2_y, face2_w,
                                face2_h, maskface, areaList, (IsTimelineSelected || //Listでかつ個人検索条件の画像の設定がない場合
                             (!IsTimelineSelected && image1 == null && image2 == null)
                             ) == true ? "1" : "0",
                                sim, this.search_info_id, false);

                            //Jsonを利用する時の処理
                            string webAPIp1 = FaceMatching.Utilitys.CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_FACIAL_CROSS_SEARCH, FMUnit.IPAddr, FMUnit.Port, IFVersion);
                            InterfaceHeader headerp1 = new InterfaceHeader(); // HTTPヘッダ取得用
                            // The session id sent is the current x_Mddb_Session_id, which is null
                            // when the ids were discarded above.
                            dynamic dynJsonp1 = jsonUtilp1.JsonToDynamicData(jsonUtilp1.PostJsonFaceSearch(webAPIp1, jsonDatap1, headerp1, this.x_Mddb_Session_id, false));

                            // On the long-search status, a warning is shown and page 1 is
                            // requested again with the builder's last argument set to true.
                            // headerp1 is reused, so the next status check reads the second reply.
                            if (FaceMatchingConst.RES_LONG_SEARCH == headerp1.XStatus[0])
                            {
                                disp.Invoke(new VoidWarningDelegate(sdm.SetWarnigText));

                                jsonDatap1 = jsonUtilp1.CreateJsonForFaceSearch(pageNo1st, startDate, endDate, 
                                    gender, ageMin, ageMax, image1, image2, image1Uri, image2Uri,
                                    face1_x, face1_y, face1_w, face1_h, face2_x, face2_y, face2_w,
                                    face2_h, maskface, areaList, (IsTimelineSelected || //Listでかつ個人検索条件の画像の設定がない場合
                                 (!IsTimelineSelected && image1 == null && image2 == null)
                                 ) == true ? "1" : "0",
                                    sim, this.search_info_id, true);

                                //Jsonを利用する時の処理
                                dynJsonp1 = jsonUtilp1.JsonToDynamicData(jsonUtilp1.PostJsonFaceSearch(webAPIp1, jsonDatap1, headerp1, this.x_Mddb_Session_id, false));
                            }

                            //検索中または、通信エラーが発生時
                            if (FaceMatchingConst.RES_BUSY == headerp1.XStatus[0] || FaceMatchingConst.RES_NG == headerp1.XStatus[0])
                            {
                                //リクエストの返答が帰ってこなかったとき戻れないように修正
                                if (searchOfSaveCond && pgContMgr != null)
                                {
                                    // For a repeat search, BackToLastContSts runs before the
                                    // buttons are redrawn, so DisplayV61NextPrev sees the
                                    // manager's restored state.
                                    pgContMgr.BackToLastContSts();
                                }

                                if (pgContMgr != null)
                                {
                                    // Clearing fLastZeroRecv keeps the next run from entering the
                                    // empty-reply branch because of this failed attempt.
                                    pgContMgr.fLastZeroRecv = false;
                                }

                                DisplayV61NextPrev();

                                DBGWrite("Error Ans:header.XStatus[0]=" + headerp1.XStatus[0]);
                                // Even on failure, the unit name label is set and the slider is
                                // disabled before returning.
                                object[] objMFUname = new object[1] { Properties.Resources.STR_01_075 + ":" + FMUnit.Name };
                                disp.Invoke(new VoidDelegateParaStr(SetMyFMUnitName), objMFUname);

                                object[] objSbEnable = new object[1] { false };
                                disp.Invoke(new VoidDelegateParaBool(SetUCSliderbarEnabled), objSbEnable);

                                // The result panels are left untouched on this path; ErrResult
                                // carries the unit's LogicalId and the failing header.
                                return new ErrResult(FMUnit.LogicalId, headerp1); //Jsonの処理が終わったので返す。
                            }

                            //1ページ目の検索結果があれば、search_info_id と X-Mddb-Session-id を引き継ぐ
                            if (dynJsonp1 != null && CheckPagenumExist(dynJsonp1))
                            {
                                // data_count may arrive as a string or a number; the string form
                                // goes through int.Parse, which throws on non-numeric text.
                                dynamic dataCount1st = dynJsonp1.data_count is string ? int.Parse(dynJsonp1.data_count) : dynJsonp1.data_count;
                                // Only a page 1 with at least one hit hands over its
                                // search_info_id and session header. With zero hits both ids stay
                                // as they were, and the main request goes out with them.
                                if (dataCount1st != 0)
                                {
                                    this.search_info_id = dynJsonp1.search_info_id;
                                    this.x_Mddb_Session_id = headerp1.XMddbSessionId[0];
                                }
                            }
                            // The session id is written only as *** so its value stays out of the
                            // debug log.
                            DBGWrite("Receive and discard the response. search_info_id=" + search_info_id + " x_Mddb_Session_id=" + (String.IsNullOrEmpty(x_Mddb_Session_id) ? "" : "***"));
                        }

                    }
                    else
                    {
                        // Normal paging: the manager supplies the page number and window directly,
                        // and no priming request is sent.
                        pageNo = pgContMgr.ReqPageNumber.ToString();

                        if (!string.IsNullOrEmpty(pgContMgr.ReplaceStartDttm))
                        {
                            startDate = pgContMgr.ReplaceStartDttm;
                        }
                        if (!string.IsNullOrEmpty(pgContMgr.ReplaceEndDttm))
                        {
                            endDate = pgContMgr.ReplaceEndDttm;
                        }

                        //前回利用したsearch_info_idを使えるかどうか
                        if (!pgContMgr.UseBeforeSearchInfoId)
                        {
                            //先頭ページ移動のとき
                            this.x_Mddb_Session_id = null;
                            // When the manager disallows reuse, both ids are dropped and this
                            // request is sent without them.
                            this.search_info_id = null;
                        }

                        //検索開始・終了時刻を丸める
                        startDate = TruncateDateTime(startDate);

                        if (((IsTimelineSelected || //Listでかつ個人検索条件の画像の設定がない場合
                             (!IsTimelineSelected && image1 == null && image2 == null)
                             ) ? "1" : "0") == "0")
                        {
                            // Same end-time rule as the repeat branch: a list search with images
                            // truncates, and every other case rounds up.
                            endDate = TruncateDateTime(endDate);
                        }
                        else
                        {
                            endDate = RoundUpDateTime(endDate);
                        }
                    }

                    DBGWrite("-------- REQUEST --------");
                    DBGWrite("# pageNo=" + pageNo + " startDate=" + startDate + " endDate=" + endDate + " search_info_id=" + search_info_id);

                    // 無条件で送る直前に呼ぶ
                    pgContMgr.NotifyToSendReq();

                    //Json用にパラメータを作成する。
                    JsonUtil jsonUtil = new JsonUtil();
                    string jsonData = "";
                    // The main request uses the page number chosen above and the current
                    // search_info_id, which may be the one just taken from the priming reply.
                    jsonData = jsonUtil.CreateJsonForFaceSearch(pageNo, startDate, endDate, 
                        gender, ageMin, ageMax, image1, image2, image1Uri, image2Uri,
                        face1_x, face1_y, face1_w, face1_h, face2_x, face2_y, face2_w,
                        face2_h, maskface, areaList, (IsTimelineSelected || //Listでかつ個人検索条件の画像の設定がない場合
                             (!IsTimelineSelected && image1 == null && image2 == null)
                             ) == true ? "1" : "0", 
                        sim, this.search_info_id, false);

                    //Jsonを利用する時の処理
                    string webAPI = FaceMatching.Utilitys.CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_FACIAL_CROSS_SEARCH, FMUnit.IPAddr, FMUnit.Port, IFVersion);
                    InterfaceHeader header = new InterfaceHeader(); // HTTPヘッダ取得用
                    dynJson = jsonUtil.JsonToDynamicData(jsonUtil.PostJsonFaceSearch(webAPI, jsonData, header, this.x_Mddb_Session_id, false));

                    // Same long-search retry as for the priming request: a warning is shown and
                    // the request is resent with the last builder argument true, reusing header.
                    if (FaceMatchingConst.RES_LONG_SEARCH == header.XStatus[0])
                    {
                        disp.Invoke(new VoidWarningDelegate(sdm.SetWarnigText));

                        jsonData = jsonUtil.CreateJsonForFaceSearch(pageNo, startDate, endDate, 
                            gender, ageMin, ageMax, image1, image2, image1Uri, image2Uri,
                            face1_x, face1_y, face1_w, face1_h, face2_x, face2_y, face2_w,
                            face2_h, maskface, areaList, (IsTimelineSelected || //Listでかつ個人検索条件の画像の設定がない場合
                                 (!IsTimelineSelected && image1 == null && image2 == null)
                                 ) == true ? "1" : "0", 
                            sim, this.search_info_id, true);

                        //Jsonを利用する時の処理
                        dynJson = jsonUtil.JsonToDynamicData(jsonUtil.PostJsonFaceSearch(webAPI, jsonData, header, this.x_Mddb_Session_id, false));
                    }

                    //検索中または、通信エラーが発生時
                    if (FaceMatchingConst.RES_BUSY == header.XStatus[0] || FaceMatchingConst.RES_NG == header.XStatus[0])
                    {
                        //リクエストの返答が帰ってこなかったとき戻れないように修正
                        if (searchOfSaveCond && pgContMgr != null)
                        {
                            // Same failure handling as for the priming request: the manager is
                            // restored for a repeat search, fLastZeroRecv is cleared, the buttons
                            // are redrawn, the labels are set and an ErrResult is returned.
                            pgContMgr.BackToLastContSts();
                        }

                        if (pgContMgr != null)
                        {
                            pgContMgr.fLastZeroRecv = false;
                        }

                        DisplayV61NextPrev();

                        DBGWrite("Error Ans:header.XStatus[0]=" + header.XStatus[0]);
                        object[] objMFUname = new object[1] { Properties.Resources.STR_01_075 + ":" + FMUnit.Name };
                        disp.Invoke(new VoidDelegateParaStr(SetMyFMUnitName), objMFUname);

                        object[] objSbEnable = new object[1] { false };
                        disp.Invoke(new VoidDelegateParaBool(SetUCSliderbarEnabled), objSbEnable);

                        return new ErrResult(FMUnit.LogicalId, header); //Jsonの処理が終わったので返す。
                    }

                    //検索条件に画像が設定されているかどうかをスライダーバーに伝える
                    image_on = (searchCondition.image1 != null || searchCondition.image2 != null);
                    // image_on comes from the stored condition, so a repeat search enables the
                    // slider according to its saved images, not the current screen.
                    disp.Invoke(new VoidDelegateParaBool(SetUCSliderbarEnabled), new object[1] { image_on });

                    // The session id from this reply's header is handed to EditTimeLineData
                    // together with the parsed JSON.
                    thumbObj = EditTimeLineData(dynJson, header.XMddbSessionId[0]);

                    int countPerPage = 0;
                    int dataCount = 0;
                    if (dynJson != null)
                    {
                        // Both counts accept string or numeric JSON values; the string form is
                        // parsed with int.Parse.
                        dataCount = dynJson.data_count is string ? int.Parse(dynJson.data_count) : (int)dynJson.data_count;
                        countPerPage = dynJson.page_data_no is string ? int.Parse(dynJson.page_data_no) : (int)dynJson.page_data_no;

                        //data_countかpage_data_noが0以下の場合は受信件数0とする
                        if (countPerPage <= 0 || dataCount <= 0)
                        {
                            // Example: data_count 120 with page_data_no 0 gives rcvDataCount 0
                            // even when thumbnails were built.
                            rcvDataCount = 0;
                        }
                        else
                        {
                            rcvDataCount = thumbObj.Count();
                        }

                        DBGWrite("After EditTimeLineData() thumObj.Count=" + thumbObj.Count().ToString() + " dataCount=" + dataCount + " countPerPage=" + countPerPage + " rcvDataCount =" + rcvDataCount);
                    }
                    else
                    {
                        rcvDataCount = 0;
                        DBGWrite("After EditTimeLineData() data==null thumObj.Count=" + thumbObj.Count().ToString() + " rcvDataCount=" + rcvDataCount);
                    }

                    // The reply's section is recorded through AddPageContItem only when the
                    // manager asks for it.
                    if (pgContMgr.fNextAdded)
                    {
                        //次ページをリストに足してほしい場合
                        DBGWrite("--- Need Add data to page control");
                        // Any parse or member error while reading the section info is logged and
                        // ignored. The loop then continues, and the manager may not have been
                        // updated for this reply.
                        try
                        {
                            if (dynJson != null)
                            {
                                string startDttm = string.Empty;
                                string endDttm = string.Empty;
                                DBGWrite("Recv dataCount=" + dataCount.ToString() + " countPerPage=" + countPerPage.ToString());
                                if (dynJson.IsDefined("sect_search_info"))
                                {
                                    dynamic sectSearch = dynJson.sect_search_info;
                                    // data_end_flag equal to 1 marks the end of the section; any
                                    // other value leaves in_sect_end_flag false.
                                    int sectEndFlag = sectSearch.data_end_flag is string ? int.Parse(sectSearch.data_end_flag) : (int)sectSearch.data_end_flag;
                                    if (sectEndFlag == 1)
                                    {
                                        in_sect_end_flag = true;
                                    }
                                    startDttm = sectSearch.start_date;
                                    endDttm = sectSearch.end_date;
                                    // The manager receives the total count, the page size, the
                                    // section's start and end dates and the end flag.
                                    pgContMgr.AddPageContItem(dataCount, countPerPage, startDttm, endDttm, in_sect_end_flag);
                                }
                                else
                                {
                                    //区間検索情報がない場合は区間終了とする
                                    in_sect_end_flag = true;

                                    // With no sect_search_info, the item is added with empty dates
                                    // and the end flag set.
                                    pgContMgr.AddPageContItem(dataCount, countPerPage, startDttm, endDttm, in_sect_end_flag);
                                }
                            }
                        }

                        catch (Exception e)
                        {
                            DBGWrite("Exception:" + e.Message);
                        }


                    }

                    //ページ生成要求
                    int addCount = pgContMgr.GetAddCount();
                    // addCount and addType select how many of this reply's thumbnails are taken
                    // and from which end, as the index ranges below show.
                    PageControlManage.E_AddType addType = pgContMgr.GetAddType();

                    // Progress example: with CountPerPage 50 and putCount 44 (88%), an empty reply
                    // adds 2 to reach 46. At 46 (92%) further empty replies add nothing, and a
                    // section end stops the nudge at any level. A non-empty reply adds addCount
                    // instead.
                    if (thumbObj.Count() <= 0)
                    {
                        //取得件数が0件の場合、進捗が90%以下かつ区間終了でなければ進捗を進める
                        if (!((((float)putCount / (float)pgContMgr.CountPerPage) * 100.0f) > 90.0f)
                            && !in_sect_end_flag)
                        {
                            putCount += 2;
                        }
                    }
                    else
                    {
                        putCount += addCount;
                    }

                    // Progress is reported as putCount out of the manager's CountPerPage.
                    sdm.SetProgValue(putCount, pgContMgr.CountPerPage, 1);

                    BetweenThreadVariable.CheckException();
                    //プログレスバーを更新するため
                    Thread.Sleep(10);

                    // The direction last recorded by the manager decides whether thumbnails are
                    // appended to the list or pushed onto the stack.
                    if (pgContMgr.LastDirection == PageControlManage.E_DIRECTION.MOVE_NEXT)
                    {
                        //次ページに移動して行った時用
                        DBGWrite("After NEXT Page:addcount=" + addCount.ToString() + " thumObj.Count=" + thumbObj.Count().ToString() + " rcvDataCount=" + rcvDataCount);
                        int fromIdx = 0;
                        // Example with 20 thumbnails and addCount 5: FROM_TOP takes indices 0 to
                        // 4, FROM_END takes 15 to 19, and ADDALL takes 0 to 19.
                        int toIdx = (thumbObj.Count() - 1);

                        //追加モードにより変更
                        switch (addType)
                        {
                            case PageControlManage.E_AddType.FROM_TOP:
                                toIdx = (addCount - 1);
                                break;

                            case PageControlManage.E_AddType.FROM_END:
                                fromIdx = thumbObj.Count() - addCount;
                                break;

                            case PageControlManage.E_AddType.ADDALL:
                                //今回は変更なし
                                break;
                        }

                        // An index past the end stops the copy, so a range larger than the reply
                        // is cut at the last thumbnail.
                        for (int idx = fromIdx; idx <= toIdx; idx++)
                        {
                            //要素数を超えてしまった場合抜ける
                            if (idx > (thumbObj.Count() - 1))
                            {
                                break;
                            }

                            //一ページ分を取得
                            listTumb.Add(thumbObj[idx]);
                        }
                        DBGWrite("After NEXT Page:listTumb.Count=" + listTumb.Count);

                        //リクエストが必要か判定
                        if (pgContMgr.IsNeedNextReq())
                        {
                            //リクエストを送る必要ある
                            continue;
                        }
                        else
                        {
                            DBGWrite("After NEXT Page:Finish.");
                            //リクエスト送る必要なし
                            break;
                        }
                    }
                    else
                    {
                        // Same index range as in the forward case, but walked from toIdx down to
                        // fromIdx.
                        int fromIdx = 0;
                        int toIdx = (thumbObj.Count() - 1);

                        //追加モードにより変更
                        switch (addType)
                        {
                            case PageControlManage.E_AddType.FROM_TOP:
                                toIdx = (addCount - 1);
                                break;

                            case PageControlManage.E_AddType.FROM_END:
                                fromIdx = thumbObj.Count() - addCount;
                                break;

                            case PageControlManage.E_AddType.ADDALL:
                                //今回は変更なし
                                break;
                        }

                        // Walking downward and pushing leaves fromIdx on top. Example: pushing 4,
                        // 3, 2, 1, 0 gives ToArray order 0, 1, 2, 3, 4, so each request's part
                        // stays ascending.
                        for (int idx = toIdx; idx >= fromIdx; idx--)
                        {
                            //要素外判定
                            if (idx > (thumbObj.Count() - 1))
                            {
                                // Indices above the end are skipped rather than ending the walk,
                                // because the walk starts at the high end.
                                continue;
                            }

                            //前ページ分をStackに積む
                            stackTumb.Push(thumbObj[idx]);
                        }

                        // When the manager still needs an earlier part, the loop body ends without
                        // break and the next pass sends another request.
                        DBGWrite("After PREV Page:stackTumb.Count=" + stackTumb.Count());

                        //リクエストが必要か判定
                        if (!pgContMgr.IsNeedPrevReq())
                        {
                            DBGWrite("After PREV Page:Finish.");
                            //リクエスト送る必要なし
                            break;
                        }
                    }
                }

                //ページ前後ボタンの状態を設定する
                DisplayV61NextPrev();

                // The direction recorded by the manager picks which collection becomes the final
                // page of thumbnails.
                if (pgContMgr.LastDirection == PageControlManage.E_DIRECTION.MOVE_NEXT)
                {
                    //次方向へめくっていた場合はListにためたものを採用
                    thumbObj = listTumb.ToArray();
                }
                else
                {
                    //前方向へめくっていた場合はpopしていった順にthumbObjに詰めなおす
                    thumbObj = stackTumb.ToArray();
                }

            }
            //検索結果を表示する
            if (IsTimelineSelected)
            {
                object[] objArray = new object[3] { thumbObj, dgSimilarityDisplay, true };
                disp.Invoke(new VoidDelegate3(uCTimelinePanel1.DispPanel), objArray); BetweenThreadVariable.CheckException();
            }
            else
            {
                // The timeline panel always receives true as its third argument, while the list
                // panel receives image_on.
                object[] objArray = new object[3] { thumbObj, dgSimilarityDisplay, image_on };

                disp.Invoke(new VoidDelegate(uCSimilarityPanel1.DispPanel), objArray); BetweenThreadVariable.CheckException();
            }

            // The count display and labels are updated after the panels, whichever view was
            // searched.
            DispFaceSearchCountV61();

            // FMユニット名と類似度を画面に設定
            object[] objMFU = new object[1] { Properties.Resources.STR_01_075 + ":" + FMUnit.Name };
            disp.Invoke(new VoidDelegateParaStr(SetMyFMUnitName), objMFU);

            // The slider minimum is set from sim, which comes from the screen on a fresh search
            // and from the stored condition on a repeat search.
            object[] objSbMinEnable = new object[1] { sim };
            disp.Invoke(new VoidDelegateParaStr(SetSimilarityMinValue), objSbMinEnable);

            // Only the last main reply is returned; priming replies and earlier replies gathered
            // for the same page are not.
            return dynJson;
        }

    }
}
