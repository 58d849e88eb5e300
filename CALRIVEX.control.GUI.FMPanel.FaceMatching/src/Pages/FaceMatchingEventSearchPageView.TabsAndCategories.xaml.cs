/*
 * Drives the search page's mode tabs, result paging and search-category controls for face-matching
 * event search. When the mode tab changes, the newly shown result panel takes the other panel's
 * slider and ethnicity settings. If only one of the timeline and alarm-list panels has been
 * searched and no search is running, the handler sets the search flags and page "1" and calls
 * Search so the other panel is filled too. Page-change events from either panel read the pager
 * value into searchPage and call Search, with IsSearching raised around the call. Whether search
 * categories are enabled depends on the area check, the registered/unregistered checkboxes, the
 * category count and f_flg, and is worked out again whenever one of these changes.
 */
#pragma warning disable CA1416
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
#pragma warning restore CA1416

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    public partial class FaceMatchingEventSearchPageView : ucDateTimeContain, ISearchProcess, ISearchCancel
    {
        /// <summary>
        /// Reads user_id through dynamic binding. If the member is missing or its value cannot be
        /// assigned to a string, the caught exception makes the result null.
        /// </summary>
        public string GetUserID(dynamic item)
        {
            string userid="";
            try
            {
                userid = item.user_id;
            }
            catch(Exception e)
            {
                userid = null;
            }
            
            return userid;
        }

        /// <summary>
        /// Returns true when data has a page_num member and, if that member is a string, it parses
        /// as an int. For example "3" gives true, "abc" gives false through the FormatException,
        /// and a missing member gives false through the binder exception. A non-string value, null
        /// included, only has to exist.
        /// </summary>
        private bool CheckPagenumExist( dynamic data)
        {
            bool ret = false;
            try
            {
                // The parsed number is discarded; only whether parsing succeeds matters.
                if (data.page_num is string)
                    int.Parse(data.page_num);
                else
                {
                    var pagenum = data.page_num;
                }
                ret =  true;

            }
            catch
            {

                ret =  false;
            }
            return ret;
        }

        private void ModeTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged also bubbles up from selectors nested inside the tabs, so only
                // a TabControl named ModeTab is handled. Nothing runs until both result panels are
                // non-null.
                if (e.OriginalSource.GetType() == typeof(TabControl) &&
                ((TabControl)e.OriginalSource).Name == "ModeTab" &&
                uCTimelinePanel1 != null && uCRTAlarmPanel1 != null)
                {
                    // Records which tab is now shown, whichever branch follows.
                    if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "AlarmListTab")
                    {
                        IsAlarmListSelected = true;
                    }
                    else
                    {
                        IsAlarmListSelected = false;
                    }
                    // Case: the timeline has results and the alarm list does not, and no search is
                    // running. Only the alarm list is searched, from page 1.
                    if (IsSearching == false && uCRTAlarmPanel1.searchedFlg == false
                        && uCTimelinePanel1.searchedFlg == true) {
                        string tabItemName = ((TabControl)e.OriginalSource).Name;

                        searchTimeline = false;
                        searchAlarmList = true;
                        searchOfSaveCond = true;
                        searchPage = "1";

                        if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "AlarmListTab")
                        {
                            // The alarm panel takes the timeline's threshold, similarity and
                            // ethnicity before the search. Setting its searchedFlg means both
                            // panels count as searched, so later tab switches fall to the
                            // copy-only branch.
                            uCRTAlarmPanel1.uCSliderbar1.SliderCurrentValue = uCTimelinePanel1.uCSliderbar1.SliderCurrentValue;
                            uCRTAlarmPanel1.uCSliderbar1.SliderSimilarity = uCTimelinePanel1.uCSliderbar1.SliderSimilarity;
                            uCRTAlarmPanel1.uCEthnicity.EthnicityCombo = uCTimelinePanel1.uCEthnicity.EthnicityCombo;
                            uCRTAlarmPanel1.uCEthnicity.EthnicityComboBox.SelectedIndex = uCTimelinePanel1.uCEthnicity.EthnicityComboBox.SelectedIndex;
                            uCRTAlarmPanel1.searchedFlg = true;
                        }
                        else if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
                        {

                            // For PlaceTimeTab the copy runs the other way. The timeline panel's
                            // searchedFlg is not changed here.
                            uCTimelinePanel1.uCSliderbar1.SliderCurrentValue = uCRTAlarmPanel1.uCSliderbar1.SliderCurrentValue;
                            uCTimelinePanel1.uCSliderbar1.SliderSimilarity = uCRTAlarmPanel1.uCSliderbar1.SliderSimilarity;
                            uCTimelinePanel1.uCEthnicity.EthnicityCombo = uCRTAlarmPanel1.uCEthnicity.EthnicityCombo;
                            uCTimelinePanel1.uCEthnicity.EthnicityComboBox.SelectedIndex = uCRTAlarmPanel1.uCEthnicity.EthnicityComboBox.SelectedIndex;
                        }
                        Search();
                    }
                    else if (IsSearching == false && uCTimelinePanel1.searchedFlg == false
                        && uCRTAlarmPanel1.searchedFlg == true)
                    {
                        // Mirror case: the alarm list has results and the timeline does not. Only
                        // the timeline is searched, from page 1, with the same copying by selected
                        // tab.
                        string tabItemName = ((TabControl)e.OriginalSource).Name;

                        searchTimeline = true;
                        searchAlarmList = false;
                        searchOfSaveCond = true;
                        searchPage = "1";
                        if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "AlarmListTab")
                        {
                            uCRTAlarmPanel1.uCSliderbar1.SliderCurrentValue = uCTimelinePanel1.uCSliderbar1.SliderCurrentValue;
                            uCRTAlarmPanel1.uCSliderbar1.SliderSimilarity = uCTimelinePanel1.uCSliderbar1.SliderSimilarity;
                            uCRTAlarmPanel1.uCEthnicity.EthnicityCombo = uCTimelinePanel1.uCEthnicity.EthnicityCombo;
                            uCRTAlarmPanel1.uCEthnicity.EthnicityComboBox.SelectedIndex = uCTimelinePanel1.uCEthnicity.EthnicityComboBox.SelectedIndex;
                            uCRTAlarmPanel1.searchedFlg = true;
                        }
                        else if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
                        {

                            uCTimelinePanel1.uCSliderbar1.SliderCurrentValue = uCRTAlarmPanel1.uCSliderbar1.SliderCurrentValue;
                            uCTimelinePanel1.uCSliderbar1.SliderSimilarity = uCRTAlarmPanel1.uCSliderbar1.SliderSimilarity;
                            uCTimelinePanel1.uCEthnicity.EthnicityCombo = uCRTAlarmPanel1.uCEthnicity.EthnicityCombo;
                            uCTimelinePanel1.uCEthnicity.EthnicityComboBox.SelectedIndex = uCRTAlarmPanel1.uCEthnicity.EthnicityComboBox.SelectedIndex;
                        }
                        Search();
                    }
                    else
                    {
                        // Reached when both or neither panel has been searched, or when a search
                        // is running. Settings are copied to the shown panel and no search starts.
                        if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
                        {

                            uCTimelinePanel1.uCSliderbar1.SliderCurrentValue = uCRTAlarmPanel1.uCSliderbar1.SliderCurrentValue;
                            uCTimelinePanel1.uCSliderbar1.SliderSimilarity = uCRTAlarmPanel1.uCSliderbar1.SliderSimilarity;
                            uCTimelinePanel1.uCEthnicity.EthnicityCombo = uCRTAlarmPanel1.uCEthnicity.EthnicityCombo;
                            uCTimelinePanel1.uCEthnicity.EthnicityComboBox.SelectedIndex = uCRTAlarmPanel1.uCEthnicity.EthnicityComboBox.SelectedIndex;
                        }
                        else if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "AlarmListTab")
                        {
                            uCRTAlarmPanel1.uCSliderbar1.SliderCurrentValue = uCTimelinePanel1.uCSliderbar1.SliderCurrentValue;
                            uCRTAlarmPanel1.uCSliderbar1.SliderSimilarity = uCTimelinePanel1.uCSliderbar1.SliderSimilarity;
                            uCRTAlarmPanel1.uCEthnicity.EthnicityCombo = uCTimelinePanel1.uCEthnicity.EthnicityCombo;
                            uCRTAlarmPanel1.uCEthnicity.EthnicityComboBox.SelectedIndex = uCTimelinePanel1.uCEthnicity.EthnicityComboBox.SelectedIndex;
                        }
                    }
                }

                // Marking the event handled stops it bubbling to outer selectors. Any exception
                // above is rethrown wrapped in FaceMatchingException.
                e.Handled = true;

            }
            catch (Exception exp)
            {
                throw new FaceMatchingException(exp);
            }
        }

        private void uCTimelinePanel1_PageChangeClickEvent(object sender, EventArgs e)
        {
            // IsSearching is true while Search runs, so a tab change during the call cannot start
            // the catch-up search. It is cleared once Search returns.
            IsSearching = true;
            searchTimeline = true;
            searchOfSaveCond = true;
            // The requested page comes from the timeline pager and is passed to Search as a
            // string.
            searchPage = uCTimelinePanel1.uCPageControler1.CurrentPageValue.ToString();
            Search();
            IsSearching = false;
        }

        private void uCRTAlarmPanel1_PageChangeClickEvent(object sender, EventArgs e)
        {
            IsSearching = true;
            // Only searchAlarmList is set here; searchTimeline keeps its previous value.
            searchAlarmList = true;
            searchOfSaveCond = true;
            searchPage = uCRTAlarmPanel1.uCPageControler1.CurrentPageValue.ToString();
            Search();
            IsSearching = false;
        }

        public void InitCalendar()
        {
            // Calendar setup is delegated to the timestamp control.
            uCEventTimeStamp1.InitCalendar();
        }
        public void SetDispCategory(List<string> categoryItem)
        {
            // Stores the given list reference itself as Category.
            Category = categoryItem;
        }

        private void AlarmListGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // On each resize the alarm panel is given the grid's current actual width.
            uCRTAlarmPanel1.AdjustWidth(AlarmListGrid.ActualWidth);
        }

        public RTAlarmDataList[] GetSearchResult()
        {

            CommonUtil.Log("FaceMatching", CommonUtil.Level.Debug, "GetSearchResult() ： 検索結果取得処理");
            // Returns the alarm panel's rtaData array reference, so callers share that array with
            // the panel.
            return uCRTAlarmPanel1.rtaData;
        }

        private void ShowSearchCategory()
        {
            try
            {
                // Visibility follows the FM unit selected in the camera tree. Any exception is
                // swallowed, which leaves the current visibility unchanged.
                if (CommonUtil.IsEnableSearchCategory(uCCameraTreeView1.GetSelectedFMUnit()))
                {
                    uCRtSearchCategory1.Visibility = Visibility.Visible;
                }
                else
                {
                    uCRtSearchCategory1.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {

            }
        }

        private void Cmb_FaceUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowSearchCategory();
        }

        private void CommonUtil_CategoryListChanged(object sender, EventArgs e)
        {
            // The category list is rebuilt before its enable state and visibility are worked out
            // again.
            uCRtSearchCategory1.InitFaceCategoryList();
            SetCateEnableByCheckSts();
            ShowSearchCategory();
        }
        private void ChkRegist_CheckChanged(object sender, RoutedEventArgs e)
        {
            SetCateEnableByCheckSts();
        }


        //登録「なし」選択で検索カテゴリ指定無効
        private void SetCateEnableByCheckSts()
        {
            try
            {
                // Worked example: with the area check enabled, chkRegist checked, chkUnRegist
                // unchecked, two categories and f_flg false, categories are enabled. Checking
                // chkUnRegist as well disables them. With the area check disabled, the checkboxes
                // are ignored and the flag starts true.
                bool boolCatOnRegist = false;
                if (!CommonUtil.IsEnableArea(Sdk))
                {
                    boolCatOnRegist = true;
                }
                else
                {
                    if (uCRtPersonSearchView1.uCRtSearchControl1.chkRegist.IsChecked == true
                        && uCRtPersonSearchView1.uCRtSearchControl1.chkUnRegist.IsChecked == false)
                    {
                        boolCatOnRegist = true;
                    }
                }

                // An empty category list disables selection, whatever the checkboxes say.
                if (CommonUtil.CategoryList.Count <= 0)
                {
                    boolCatOnRegist = false;
                }

                // A set f_flg also disables category selection, overriding the steps above.
                if (boolCatOnRegist && uCRtPersonSearchView1.uCRtSearchControl1.f_flg)
                {
                    boolCatOnRegist = false;
                }

                // Any exception before this line leaves the enable state unchanged, because the
                // catch is empty.
                uCRtSearchCategory1.SetIsEnable(boolCatOnRegist);
            }
            catch
            {
            }
        }

        private void UCRtSearchControl1_AlarmCondImageUpdateEvent(object sender, EventArgs e)
        {
            // After an alarm-condition image update the category enable state is recomputed, since
            // f_flg is one of its inputs.
            SetCateEnableByCheckSts();
        }
    }
}
#pragma warning restore CA1416
