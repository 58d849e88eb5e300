/*
 * Handles the display side of the face search page. It checks that a dynamic result carries a
 * usable page number and turns camera tree entries into a sorted camera list. It keeps both
 * panels' sliders in step, sets the error text, and reapplies the requested similarity before
 * handing out results. It also switches between two paging controls by interface version. The
 * version-601 paging methods read the timeline and list paging managers to set next/previous
 * buttons and to show the total count and latest end date. Those three paging methods re-invoke
 * themselves on the dispatcher when called off the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Diagnostics;
using System.Web.Script.Serialization;
using System.Globalization;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using System.Collections;
using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// ページ表示管理
    /// </summary>
    public partial class FaceDetectionSearchPageView : ucDateTimeContain, ISearchProcess, ISearchCancel
    {
        #region '===単体テスト関連==='
        /// <summary>
        /// Returns true when page_num can be read: a string must parse as an int, and any other
        /// value, null included, is accepted as is. Any exception raised while reading or parsing
        /// the member gives false. For example, "12" gives true, "abc" gives false and null gives
        /// true.
        /// </summary>
        private bool CheckPagenumExist(dynamic data)
        {
            bool isReturn = false;
            try
            {
                if (data.page_num is string)
                {
                    // The parsed value is discarded; only whether parsing throws matters.
                    int.Parse(data.page_num);
                }
                else
                {
                    // Assigning the member forces the dynamic lookup, so an absent member still
                    // throws and lands in the catch.
                    object pageNum = data.page_num;
                }
                isReturn = true;
            }
            catch 
            {
                isReturn = false;
            }
            return isReturn;
        }
        #endregion

        /// <summary>
        /// Copies guid, display name, sort number and area name from each TreeInfo into a
        /// SimilarityCameraListObj. The result is sorted by OrderNum ascending, so sort numbers 3,
        /// 1, 2 come out as 1, 2, 3. Because OrderBy is stable, equal sort numbers keep their input
        /// order. An empty list gives an empty array, and an element that is not a TreeInfo fails
        /// the foreach cast and is rethrown as FaceMatchingException.
        /// </summary>
        private CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.SimilarityCameraListObj[] EditCameraData(ArrayList cameraList)
        {
            ArrayList tmpCameraList = new ArrayList();
            try
            {
                foreach (TreeInfo data in cameraList)
                {
                    CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.SimilarityCameraListObj tmpData = new CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.SimilarityCameraListObj();
                    tmpData.GUID = data.guid;
                    tmpData.CameraName = data.dispName;
                    tmpData.OrderNum = data.sortNum;
                    tmpData.AreaName = data.areaName;
                    tmpCameraList.Add(tmpData);
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            // ToArray with a type yields a typed array so LINQ ordering can read OrderNum.
            return ((CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.SimilarityCameraListObj[])tmpCameraList.ToArray(typeof(CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.SimilarityCameraListObj))).OrderBy(data => data.OrderNum).ToArray();
        }

        private void SearchCondErrChk(object sender, EventArgs e)
        {
        }

        #region '===表示ステートメント処理==='

        /// <summary>
        /// UCSliderBarの制御
        /// </summary>
        /// <param name="value"></param>
        private void SetUCSliderbarEnabled(bool value)
        {
            // Applies the same flag to the timeline and similarity sliders so the two views cannot
            // differ.
            uCTimelinePanel1.uCSliderbar1.IsEnabled = value;
            uCSimilarityPanel1.uCSliderbar1.IsEnabled = value;
        }

        /// <summary>
        /// 類似度設定の初期値設定
        /// </summary>
        /// <param name="value"></param>
        private void SetSimilarityMinValue(string value)
        {
            // Both sliders get the same starting similarity so switching views shows the same
            // threshold.
            uCTimelinePanel1.uCSliderbar1.SearchSimilarityValue = value;
            uCSimilarityPanel1.uCSliderbar1.SearchSimilarityValue = value;
        }

        /// <summary>
        /// エラーメッセージを表示する
        /// </summary>
        /// <param name="value"></param>
        private void SetErrorMessage(string value)
        {
            txt_Err.Text = value;
        }

        #endregion
        #region '===ExternalData用処理==='

        /// <summary>
        /// 検索結果情報を取得する
        /// </summary>
        /// <returns></returns>
        public UserControls.ThumbnailObjectClass[] GetFaceSearchResult()
        {
            CommonUtil.Log("FaceMatching", CommonUtil.Level.Debug, "GetFaceSearchResult() ： 検索結果取得処理");

            try
            {
                // Brings the similarity slider into line with the requested similarity before
                // results are read. An unparsable string makes TryParse yield 0, which is then
                // applied as the slider value.
                if (!string.IsNullOrEmpty(_htmlsearchCondition.Sim))
                {
                    double set_sim = 0;
                    double.TryParse(_htmlsearchCondition.Sim, out set_sim);
                    // Skips the update when the slider already holds the value, so the list is not
                    // refiltered needlessly.
                    if (set_sim != uCSimilarityPanel1.uCSliderbar1.SliderCurrentValue)
                    {
                        uCSimilarityPanel1.uCSliderbar1.SliderCurrentValue = set_sim;
                        // The change handler is called directly, with null sender and args, only
                        // once display items exist to refilter.
                        if (uCSimilarityPanel1.uCSimilarityParts1.DisplayItems != null)
                        {
                            uCSimilarityPanel1.uCSliderbar1_SimilarityChanged(null, null);
                        }
                    }
                }
            }
            catch
            {
            }

            // Any exception above is swallowed, so the panel's current data is returned in every
            // case.
            return uCSimilarityPanel1.toData;
        }

        #endregion

        #region '===ページ制御処理群==='

        /// <summary>
        /// IFバージョンが601以上かどうかで表示項目を切り替える
        /// </summary>
        /// <param name="ifver"></param>
        private void DisplayFacePageControler(int ifver)
        {
            // Calls from other threads are marshalled onto the UI thread, and this call returns
            // after the nested call has run.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action)(() => DisplayFacePageControler(ifver)));
                return;
            }

            // Version 601 or higher shows the V61 controller on both panels and hides the older
            // one; for example 600 shows the older one instead.
            if (ifver >= 601)
            {
                this.uCTimelinePanel1.uCPageControlerV61.Visibility = System.Windows.Visibility.Visible;
                this.uCSimilarityPanel1.uCPageControlerV61.Visibility = System.Windows.Visibility.Visible;
                this.uCTimelinePanel1.uCPageControler1.Visibility = System.Windows.Visibility.Collapsed;
                this.uCSimilarityPanel1.uCPageControler1.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.uCTimelinePanel1.uCPageControlerV61.Visibility = System.Windows.Visibility.Collapsed;
                this.uCSimilarityPanel1.uCPageControlerV61.Visibility = System.Windows.Visibility.Collapsed;
                this.uCTimelinePanel1.uCPageControler1.Visibility = System.Windows.Visibility.Visible;
                this.uCSimilarityPanel1.uCPageControler1.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// IFバージョンが601以上のときの次へ・前へボタンの状態を設定する
        /// </summary>
        private void DisplayV61NextPrev()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action)(() => DisplayV61NextPrev()));
                return;
            }

            // A missing timeline manager disables both buttons. With ReverseDirection set, the
            // manager's previous state drives the Next button and its next state drives Prev,
            // mirroring the on-screen direction.
            if (_pageContMgrTL == null)
            {
                this.uCTimelinePanel1.uCPageControlerV61.btnPageNext.IsEnabled = false;
                this.uCTimelinePanel1.uCPageControlerV61.btnPagePrev.IsEnabled = false;
            }
            else if (_pageContMgrTL.ReverseDirection)
            {
                this.uCTimelinePanel1.uCPageControlerV61.btnPageNext.IsEnabled = _pageContMgrTL.PrevButtonEnable;
                this.uCTimelinePanel1.uCPageControlerV61.btnPagePrev.IsEnabled = _pageContMgrTL.NextButtonEnable;
            }
            else
            {
                this.uCTimelinePanel1.uCPageControlerV61.btnPageNext.IsEnabled = _pageContMgrTL.NextButtonEnable;
                this.uCTimelinePanel1.uCPageControlerV61.btnPagePrev.IsEnabled = _pageContMgrTL.PrevButtonEnable;
            }

            // The similarity list panel follows the same rules using its own manager.
            if (_pageContMgrList == null)
            {
                this.uCSimilarityPanel1.uCPageControlerV61.btnPageNext.IsEnabled = false;
                this.uCSimilarityPanel1.uCPageControlerV61.btnPagePrev.IsEnabled = false;
            }
            else if (_pageContMgrList.ReverseDirection)
            {
                this.uCSimilarityPanel1.uCPageControlerV61.btnPageNext.IsEnabled = _pageContMgrList.PrevButtonEnable;
                this.uCSimilarityPanel1.uCPageControlerV61.btnPagePrev.IsEnabled = _pageContMgrList.NextButtonEnable;
            }
            else
            {
                this.uCSimilarityPanel1.uCPageControlerV61.btnPageNext.IsEnabled = _pageContMgrList.NextButtonEnable;
                this.uCSimilarityPanel1.uCPageControlerV61.btnPagePrev.IsEnabled = _pageContMgrList.PrevButtonEnable;
            }
        }

        /// <summary>
        /// 検索件数を表示します.
        /// </summary>
        private void DispFaceSearchCountV61()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((Action)(() => DispFaceSearchCountV61()));
                return;
            }

            string maxEndDate = string.Empty;
            string count = "0";

            // Reads the manager of whichever view is selected, timeline or list.
            PageControlManage pcnt = null;
            if (IsTimelineSelected)
            {
                pcnt = this._pageContMgrTL;
            }
            else
            {
                pcnt = this._pageContMgrList;
            }

            // With no manager the count stays "0" and the date stays empty, so the label shows
            // only the resource prefix.
            if (pcnt != null)
            {
                maxEndDate = pcnt.GetMaxEnddate();
                if (!string.IsNullOrEmpty(maxEndDate))
                {
                    DateTime date = DateTime.MinValue;
                    if (DateTime.TryParse(maxEndDate, out date))
                    {
                        // A parsable end date is converted to local time and formatted with the
                        // configured date and time patterns under the invariant culture. An
                        // unparsable one is shown as "-", and an empty one stays empty.
                        maxEndDate = date.ToLocalTime().ToString(GetDateFormat() + " " + GetTimeFormat(), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        maxEndDate = "-";
                    }
                }

                count = pcnt.TotalCount.ToString();
            }

            // Only the selected panel's labels are written; the other panel keeps its previous
            // text.
            if (IsTimelineSelected)
            {
                this.uCTimelinePanel1.uCPageControlerV61.lblSearchUntil.Content = Properties.Resources.STR_FACE_SEARCH_RESULT_UNTIL + maxEndDate;
                this.uCTimelinePanel1.uCPageControlerV61.textDataCount.Content = count;
            }
            else
            {
                this.uCSimilarityPanel1.uCPageControlerV61.lblSearchUntil.Content = Properties.Resources.STR_FACE_SEARCH_RESULT_UNTIL + maxEndDate;
                this.uCSimilarityPanel1.uCPageControlerV61.textDataCount.Content = count;
            }

        }
        #endregion

    }
}
