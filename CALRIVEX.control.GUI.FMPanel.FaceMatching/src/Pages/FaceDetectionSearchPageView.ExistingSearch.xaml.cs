/*
 * Runs one face search against the selected FM unit and shows the result, meant to run off the UI
 * thread, so every control read and update goes through the control's Dispatcher. It first takes
 * the conditions either from the screen or, when a saved condition is being replayed, from the
 * stored searchCondition. It then posts them as JSON to the unit's facial cross search interface
 * and parses the reply. A long-search status triggers one resend with a warning shown, and a busy
 * or NG status ends with an ErrResult. Otherwise the hits go to the timeline or similarity panel.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System.Web;
using System.Windows.Media.Animation;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// FaceDetectionSearchPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceDetectionSearchPageView : CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.ucDateTimeContain, ISearchProcess, ISearchCancel
    {
        /// <summary>
        /// 検索処理
        /// </summary>
        /// <returns></returns>
        public object ExecProcessExisting()
        {
            // Holds the parsed response, which is returned to the caller on success; on busy or NG
            // an ErrResult is returned instead.
            dynamic retObj;

            //FMユニット＆カメラツリー情報取得
            System.Windows.Threading.Dispatcher dispatcher1;
            System.Collections.ArrayList lstTreeTUid;
            FMUnit SelecteFMUnit;

            dispatcher1 = this.Dispatcher;
            // Each dispatched read in this method, except the mask face and area reads, is
            // followed by BetweenThreadVariable.CheckException().
            lstTreeTUid = dispatcher1.Invoke(new ArrayListDelegate(uCCameraTreeView1.GetSelectedCameraData)) as System.Collections.ArrayList; BetweenThreadVariable.CheckException();
            SelecteFMUnit = dispatcher1.Invoke(new ObjectDelegate(uCCameraTreeView1.GetSelectedFMUnit)) as CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.FMUnit; BetweenThreadVariable.CheckException();
            // Receives only the guid of each selected camera tree entry; it is sent in the request
            // JSON and passed into the built conditions.
            ArrayList list = new ArrayList();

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
            // Starts as null so that, below FM version 5.00 or when a stored condition has none,
            // no mask face value is sent.
            string maskface = null;

            /////////////////////////
            // ここから通常検索
            /////////////////////////
            if (!searchOfSaveCond)
            {
                // カメラ情報
                foreach (TreeInfo item in lstTreeTUid)
                {
                    list.Add(item.guid);
                }
                // 開始終了時刻
                startDate = dispatcher1.Invoke(new StringDelegate(uCEventTimeStamp1.GetStartDate)) as string; BetweenThreadVariable.CheckException();
                endDate = dispatcher1.Invoke(new StringDelegate(uCEventTimeStamp1.GetEndDate)) as string; BetweenThreadVariable.CheckException();

                // 性別
                gender = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetGender)) as string; BetweenThreadVariable.CheckException();
                // 年齢
                ageMin = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetAgeMin)) as string; BetweenThreadVariable.CheckException();
                ageMax = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetAgeMax)) as string; BetweenThreadVariable.CheckException();
                // 顔画像
                image1 = dispatcher1.Invoke(new BitmapImageDelegate(uCPersonSearchView1.GetImage1)) as BitmapImage; BetweenThreadVariable.CheckException();
                image2 = dispatcher1.Invoke(new BitmapImageDelegate(uCPersonSearchView1.GetImage2)) as BitmapImage; BetweenThreadVariable.CheckException();
                image1Uri = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetImage1Uri)) as string; BetweenThreadVariable.CheckException();
                image2Uri = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetImage2Uri)) as string; BetweenThreadVariable.CheckException();
                // 類似度
                sim = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetSim)) as string; BetweenThreadVariable.CheckException();

                face1_x = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_X)) as string; BetweenThreadVariable.CheckException();
                face1_y = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_Y)) as string; BetweenThreadVariable.CheckException();
                face1_w = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_W)) as string; BetweenThreadVariable.CheckException();
                face1_h = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace1_H)) as string; BetweenThreadVariable.CheckException();
                face2_x = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_X)) as string; BetweenThreadVariable.CheckException();
                face2_y = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_Y)) as string; BetweenThreadVariable.CheckException();
                face2_w = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_W)) as string; BetweenThreadVariable.CheckException();
                face2_h = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetFace2_H)) as string; BetweenThreadVariable.CheckException();

                if (CommonUtil.IsOverFMVer5_00())
                {
                    maskface = dispatcher1.Invoke(new StringDelegate(uCPersonSearchView1.GetMaskFace)) as string;
                }

                // Stays empty unless the area feature is enabled for the current Sdk.
                string arealist = "";

                if (CommonUtil.IsEnableArea(Sdk))
                {
                    arealist = dispatcher1.Invoke(new ObjectDelegate(uCCameraTreeView1.GetAreaTreeName)) as string;
                }

                // Replaces the stored condition, which later calls reuse when searchOfSaveCond is
                // set.
                searchCondition = new SearchCondition(SelecteFMUnit, lstTreeTUid, list,
                    startDate, endDate, gender, ageMin, ageMax, image1, image2, image1Uri, image2Uri,
                    face1_x, face1_y, face1_w, face1_h, face2_x, face2_y, face2_w, face2_h, maskface, arealist);

                // autoReload用
                x_Mddb_Session_id = null;
                // Clearing the session and search info ids makes this a fresh search rather than a
                // continuation of an earlier one.
                search_info_id = null;

                // The similarity threshold is set after construction because the constructor takes
                // no similarity argument.
                searchCondition.Sim = sim;

                // HTML作成用の条件
                _htmlsearchCondition = new SearchCondition(SelecteFMUnit, lstTreeTUid, list,
                    // ローカル時間を確実に反映（↓他のパラメータと同じ参照するメンバの方法では、画面で日時を変えるApply前に呼ばれる事を防ぐのが難しく、Applyボタン押下時のイベントでここに来るので、それに対しApplyボタン押下時のイベントの処理が完全に終わるのを待つのは難しい）
                    dispatcher1.Invoke(new StringDelegate(uCEventTimeStamp1.GetLocalStartDate)) as string,
                    dispatcher1.Invoke(new StringDelegate(uCEventTimeStamp1.GetLocalEndDate)) as string,

                    gender, ageMin, ageMax
                    , image1, image2, image1Uri, image2Uri
                    , face1_x, face1_y, face1_w, face1_h, face2_x, face2_y, face2_w, face2_h, maskface, arealist);

                _htmlsearchCondition.Sim = sim;
            }
            else
            {
                // Camera guids always come from the current tree selection, even when the other
                // conditions come from the stored condition.
                foreach (TreeInfo item in lstTreeTUid)
                {
                    list.Add(item.guid);
                }

                startDate = searchCondition.startDate;
                endDate = searchCondition.endDate;
                gender = searchCondition.gender;
                ageMin = searchCondition.ageMin;
                ageMax = searchCondition.ageMax;
                image1 = searchCondition.image1;
                image2 = searchCondition.image2;
                image1Uri = searchCondition.image1Uri;
                image2Uri = searchCondition.image2Uri;
                // The stored unit replaces the one just read from the tree, so the request goes to
                // the saved unit's address.
                SelecteFMUnit = searchCondition.FMUnit;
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

            // In the saved-condition branch _htmlsearchCondition is not rebuilt, so the HTML
            // creator keeps the condition from the last normal search.
            uCSimilarityPanel1.uCFaceHTMLCreate1.SetSearch(_htmlsearchCondition, Sdk);

            // Defaults to the first page; a pending page number is used only for similarity or
            // timeline paging requests.
            string page = "1";

            if ((searchSimilarity) || (searchTimeline))
            {
                page = searchPage;
                // Cleared so the page is used once; e.g. searchPage "3" with searchTimeline set
                // sends page "3", and a later plain search sends "1" again.
                searchPage = null;
            }

            JsonUtil ju = new JsonUtil();
            string jsonstring = "";

            // The mode argument reduces to IsTimelineSelected or both images null; e.g. similarity
            // mode with image1 set and image2 null sends "0", with neither image set sends "1".
            jsonstring = ju.CreateJsonForFaceSearch(page, startDate, endDate, gender, ageMin, ageMax,
                image1, image2, image1Uri, image2Uri, face1_x, face1_y, face1_w, face1_h,
                face2_x, face2_y, face2_w, face2_h, maskface, list,
                // ユーザがタイムラインモードにしたか、類似度モードで比較画像が設定されていない場合はタイムラインで検索
                IsTimelineSelected || ( !IsTimelineSelected && image1 == null && image2 == null ) ? "1" : "0",
                sim, search_info_id, false);

            string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_FACIAL_CROSS_SEARCH, SelecteFMUnit.IPAddr, SelecteFMUnit.Port);

            string resString = "";
            InterfaceHeader iHeader = new InterfaceHeader();
            // Fills iHeader from the response, including the status and the session id used below.
            resString = ju.PostJsonFaceSearch(url, jsonstring, iHeader, x_Mddb_Session_id, false);
            retObj = ju.JsonToDynamicData(resString);

            // 長時間検索の場合
            if (FaceMatchingConst.RES_LONG_SEARCH == iHeader.XStatus[0])
            {
                // Shows the long-search warning before the second request, which can take a while.
                dispatcher1.Invoke(new VoidWarningDelegate(sdm.SetWarnigText));
                // Same request except for the final true argument; the resend happens once, and
                // its status is what the busy and NG check below looks at.
                jsonstring = ju.CreateJsonForFaceSearch(page, startDate, endDate, gender, ageMin, ageMax,
                    image1, image2, image1Uri, image2Uri, face1_x, face1_y, face1_w, face1_h,
                    face2_x, face2_y, face2_w, face2_h, maskface, list,
                    IsTimelineSelected || ( !IsTimelineSelected && image1 == null && image2 == null ) ? "1" : "0",
                    sim, search_info_id, true);

                resString = ju.PostJsonFaceSearch(url, jsonstring, iHeader, x_Mddb_Session_id, false);
                retObj = ju.JsonToDynamicData(resString);
            }

            // ビジーまたはNGの場合
            if ((FaceMatchingConst.RES_BUSY == iHeader.XStatus[0])
                || (FaceMatchingConst.RES_NG == iHeader.XStatus[0])
                )
            {
                // The unit name label is still updated and the slider disabled before the error
                // result is returned.
                dispatcher1.Invoke(new VoidDelegateParaStr(SetMyFMUnitName), new object[] { Properties.Resources.STR_01_075 + ":" + SelecteFMUnit.Name });
                dispatcher1.Invoke(new VoidDelegateParaBool(SetUCSliderbarEnabled), new object[] { false });
                return new ErrResult(SelecteFMUnit.LogicalId, iHeader);
            }
            // The similarity slider is usable only when the condition holds at least one face
            // image; in both branches these images match the ones sent.
            bool isEnable = (searchCondition.image1 != null) || (searchCondition.image2 != null);
            dispatcher1.Invoke(new VoidDelegateParaBool(SetUCSliderbarEnabled), new object[] { isEnable });
            // 取得件数チェック
            {
                ThumbnailObjectClass[] data = null;
                // Converts the response hits into thumbnails, tagged with the session id from the
                // response header.
                data = EditTimeLineData(retObj, iHeader.XMddbSessionId[0]);

                SimilarityCameraListObj[] cameraList;
                // Camera entries come from the stored condition's camera list, not from the local
                // guid list.
                cameraList = EditCameraData(searchCondition.cameraList);

                // Int32.Parse throws if data_count is not an integer string.
                int dataCount = Int32.Parse(retObj.data_count.ToString());
                // At 25600 or more hits only a limit message is added; the returned data is still
                // displayed below.
                if (dataCount >= 25600)
                {
                    // データ数制限超過表示
                    dispatcher1.Invoke(new VoidDelegateParaStr(SetErrorMessage), string.Format(Properties.Resources.STR_09_004, "25600"));
                }
                if (IsTimelineSelected)
                {
                    // The timeline panel always gets true as its third argument, while the
                    // similarity panel gets the image-based isEnable.
                    dispatcher1.Invoke(new VoidDelegate3(uCTimelinePanel1.DispPanel), new object[] { data, cameraList, true });
                    BetweenThreadVariable.CheckException();
                }
                else
                {
                    dispatcher1.Invoke(new VoidDelegate(uCSimilarityPanel1.DispPanel), new object[] { data, cameraList, isEnable });
                    BetweenThreadVariable.CheckException();
                }
            }
            // ここから下はBetweenThread使わないこと
            dispatcher1.Invoke(new VoidDelegateParaStr(SetMyFMUnitName), new object[] { Properties.Resources.STR_01_075 + ":" + SelecteFMUnit.Name });
            // Passes the threshold actually sent, either from the screen or from the stored
            // condition.
            dispatcher1.Invoke(new VoidDelegateParaStr(SetSimilarityMinValue), new object[] { sim });
            // CheckAccess avoids a Dispatcher.Invoke when the method is already on the UI thread;
            // both page text boxes end read-only either way.
            if (this.Dispatcher.CheckAccess())
            {
                uCTimelinePanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
                uCSimilarityPanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
            }
            else
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    uCTimelinePanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
                    uCSimilarityPanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
                }));
            }

            // Callers get the parsed response here or an ErrResult above, so the declared result
            // is object.
            return retObj;
        }
    }
}
