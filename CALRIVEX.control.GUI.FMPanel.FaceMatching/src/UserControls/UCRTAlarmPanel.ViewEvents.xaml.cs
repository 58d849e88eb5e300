/*
 * Keeps the real-time alarm panel's shared page control and similarity slider in step with the
 * alarm list controls docked in RTAlarmDock. It rebuilds their displayed rows by chaining each
 * part's PageChange, SimilarityChange and Sort over its allDataList, in an order that depends on
 * the trigger. Events raised by the list controls (double-click, context-menu actions, sort
 * clicks, face-registration close) are re-raised through this panel's own events. SetAlarmParts
 * creates and wires at most one list control and resets it to empty data. Smaller helpers toggle
 * controls, decide feature visibility and format name and similarity text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRTAlarmPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        /// <summary>
        /// Writes the page controller's max and current page into the selected tab's content, then
        /// loads the page values stored on the selected item's content back into the controller. It
        /// then rebuilds that tab's rows from the restored page.
        /// </summary>
        private void cameraTabs1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // OfType skips any dock child that is not a TabControl, unlike the other handlers,
                // which cast every child to UCRTAlarmParts.
                foreach (TabControl tabs in RTAlarmDock.Children.OfType<TabControl>())
                {
                    if (tabs.SelectedContent != null)
                    {
                        var parts = (UCRTAlarmParts)tabs.SelectedContent;

                        parts.tabRelatedInfo.MaxPage = uCPageControler1.MaxPageValue;
                        parts.tabRelatedInfo.CurrentPageValue = uCPageControler1.CurrentPageValue;

                        var selectedTab = (UCRTAlarmParts)((TabItem)tabs.SelectedItem).Content;
                        uCPageControler1.MaxPageValue = selectedTab.tabRelatedInfo.MaxPage;
                        uCPageControler1.CurrentPageValue = selectedTab.tabRelatedInfo.CurrentPageValue;

                        string pageValue = uCPageControler1.CurrentPage;
                        string sliderValue = uCSliderbar1.SliderSimilarity;
                        // Pipeline order: take the current page of allDataList, filter it by the
                        // slider's similarity value, then call Sort with null keys and false. The
                        // rows already chosen for the page are filtered and reordered, but no
                        // other rows are pulled in.
                        selectedTab.SetDataContext(selectedTab.Sort(selectedTab.SimilarityChange(selectedTab.PageChange(selectedTab.allDataList, pageValue), sliderValue), null, null, false));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                // Marks the routed event handled after the exception is processed, so it does not
                // travel further up the element tree.
                e.Handled = true;
            }
        }

        private void uCSliderbar1_SimilarityChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                string pageValue = uCPageControler1.CurrentPage;
                string sliderValue = uCSliderbar1.SliderSimilarity;

                // Every child is cast to UCRTAlarmParts, so a child of any other type throws here
                // and ends up in the catch below.
                foreach (UCRTAlarmParts parts in RTAlarmDock.Children)
                {
                    RTAlarmDataList[] oldDataList = (RTAlarmDataList[])parts.LV2nd.ItemsSource;
                    // Uses the same page, similarity, sort order as a tab change, so both paths
                    // yield the same rows for the same inputs.
                    RTAlarmDataList[] newDataList = parts.Sort(parts.SimilarityChange(parts.PageChange(parts.allDataList, pageValue), sliderValue), null, null, false);

                    // 前回のデータと異なる場合のみ更新を行う
                    if (!oldDataList.SequenceEqual(newDataList))
                    {
                        parts.LV2nd.ItemsSource = newDataList;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only relays page changes to subscribers, with the original sender and arguments.
        /// EventArgs has no Handled flag, so nothing is marked on failure.
        /// </summary>
        private void uCPageControler1_CurrentPageValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // ページが変更されたら通知する
                if (this.PageChangeClickEvent != null)
                {
                    PageChangeClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// Sender must be a GridViewColumnHeader whose Tag holds the sort kind string. Any other
        /// sender makes the cast throw, and the catch handles it.
        /// </summary>
        private void parts_SortPageChangeEvent(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // ソート表示時にページを最初に戻す
                uCPageControler1.CurrentPageValue = 1;
                // Read after the reset to 1, so pageValue refers to the first page.
                string pageValue = uCPageControler1.CurrentPage;
                string sliderValue = uCSliderbar1.SliderSimilarity;
                string sortKind = (string)((GridViewColumnHeader)sender).Tag;

                foreach (UCRTAlarmParts parts in RTAlarmDock.Children)
                {
                    // Parts whose allDataList is still null are skipped. SetAlarmParts avoids this
                    // by storing an empty array.
                    if (parts.allDataList != null)
                    {
                        // Unlike the slider and tab paths, the whole list is sorted first (flag
                        // true), then paged, then filtered by similarity. For example, sorting 250
                        // rows puts the top of the new order on page 1.
                        parts.LV2nd.ItemsSource = parts.SimilarityChange(parts.PageChange(parts.Sort(parts.allDataList, sortKind, null, true), pageValue), sliderValue);
                        // Stores page 1 in the tab's info so a later tab switch restores the page
                        // that is now shown.
                        parts.tabRelatedInfo.CurrentPageValue = uCPageControler1.CurrentPageValue;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reuses the first docked list control, or creates one if the dock is empty. Either way it
        /// clears the stored alarm data and returns the control to an empty state. Errors are
        /// wrapped in FaceMatchingException and rethrown rather than handled here.
        /// </summary>
        private void SetAlarmParts()
        {
            try
            {
                UCRTAlarmParts ucRealTimeAlarmParts = null;
                // The loop exits on its first pass; only the first child is ever reused.
                foreach (UCRTAlarmParts ucRealTimeAlarmParts2 in RTAlarmDock.Children)
                {
                    ucRealTimeAlarmParts = ucRealTimeAlarmParts2;
                    break;
                }
                if (ucRealTimeAlarmParts == null)
                {
                    // Event handlers are attached only when the control is created, so repeated
                    // calls do not subscribe the same handlers twice.
                    RTAlarmDock.LastChildFill = true;
                    ucRealTimeAlarmParts = new UCRTAlarmParts(workspace, true);
                    // The frozen row count comes from the configuration key RTAlarmFixCount.
                    ucRealTimeAlarmParts.FrozenRowCount = CommonUtil.GetAsInt("RTAlarmFixCount");
                    ucRealTimeAlarmParts.SortPageChangeEvent += new UCRTAlarmParts.SortPageChange(parts_SortPageChangeEvent);
                    ucRealTimeAlarmParts.ImageDoubleClickEvent += new UCRTAlarmParts.ImageDoubleClick(MathcingFace_MouseDoubleClick);

                    ucRealTimeAlarmParts.ThisFaceClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisFace_Click);
                    ucRealTimeAlarmParts.ThisFaceTo1ClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisFaceTo1_Click);
                    ucRealTimeAlarmParts.ThisFaceTo2ClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisFaceTo2_Click);
                    ucRealTimeAlarmParts.ThisTimePlayClickEvent += new UCRTAlarmParts.ContextMenuSelection(ThisTimePlay_Click);
                    ucRealTimeAlarmParts.ThisFaceToAlarmSearchEvent += new UCRTAlarmParts.ContextMenuSelection(parts_ThisFaceToAlarmSearchEvent);

                    ucRealTimeAlarmParts.OnFaceRegistWindowClosed += new UCRTAlarmParts.OnFaceRegistWindowClosedDelegate(FaceRegistWindowClosed);
                    // Owner is copied once at creation; a later change to this panel's Owner does
                    // not reach an existing list control.
                    ucRealTimeAlarmParts.Owner = this.Owner;
                    RTAlarmDock.Children.Add(ucRealTimeAlarmParts);
                }
                
                // The same zero-length array becomes both the full list and the display. Later
                // paging and filtering therefore work on an empty list instead of a null one.
                RTAlarmDataList[] epmtydata = new RTAlarmDataList[0];
                rtaData = null;
                this.ReleaseAlarm = null;
                // A fresh TabCommonInfo drops any max and current page values saved by earlier tab
                // switches.
                ucRealTimeAlarmParts.tabRelatedInfo = new TabCommonInfo();
                ucRealTimeAlarmParts.allDataList = epmtydata;
                ucRealTimeAlarmParts.SetDataContext(epmtydata);

                // Unlike the event wiring, these flags and the delete setting are reapplied on
                // every call.
                ucRealTimeAlarmParts.IsFaceReg = this.IsFaceReg;
                ucRealTimeAlarmParts.IsFaceSearch = this.IsFaceSearch;
                ucRealTimeAlarmParts.AlarmDeleteSetting();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        #region FaceMatchingImageの渡し
        /// <summary>
        /// FaceMatchingImageを渡すためのデリゲート
        /// </summary>
        public delegate void ImageDoubleClick(object sender, MouseButtonEventArgs e);
        /// <summary>
        /// Raised when a face image in a list control is double-clicked, carrying the list
        /// control's sender and arguments.
        /// </summary>
        public event ImageDoubleClick ImageDoubleClickEvent;

        private void MathcingFace_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.ImageDoubleClickEvent != null)
                {
                    ImageDoubleClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        #endregion

        #region 登録済み顔画像参照の渡し
        /// <summary>
        /// 登録済み顔との比較を渡すためのデリゲート
        /// </summary>
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);
        /// <summary>
        /// Each ContextMenuSelection event re-raises the same-purpose event from the list control
        /// unchanged. Subscribers receive the original sender and TimelineIconContextMenuEventArgs.
        /// </summary>
        public event ContextMenuSelection ThisFaceClickEvent;
        public event ContextMenuSelection ThisFaceTo1ClickEvent;
        public event ContextMenuSelection ThisFaceTo2ClickEvent;
        public event ContextMenuSelection ThisFaceToAlarmSearchEvent;
        public event ContextMenuSelection ThisTimePlayClickEvent;
        /// <summary>
        /// Handed to the list control when SetAlarmParts creates it.
        /// </summary>
        public Window Owner { get; set; }

        /// <summary>
        /// Same relay pattern as the handlers below: raise only if subscribed, and on failure
        /// process the exception and set e.Handled.
        /// </summary>
        private void ThisFace_Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (this.ThisFaceClickEvent != null)
                {
                    ThisFaceClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void ThisFaceTo1_Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (this.ThisFaceTo1ClickEvent != null)
                {
                    ThisFaceTo1ClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void ThisFaceTo2_Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (this.ThisFaceTo2ClickEvent != null)
                {
                    ThisFaceTo2ClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void parts_ThisFaceToAlarmSearchEvent(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (this.ThisFaceToAlarmSearchEvent != null)
                {
                    ThisFaceToAlarmSearchEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void ThisTimePlay_Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (this.ThisTimePlayClickEvent != null)
                {
                    ThisTimePlayClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// 現在選択されているタブからカレントセルのItemを取得。
        /// </summary>
        /// <returns>カレントセルのItem</returns>
        public RTAlarmDataList GetSelectedViewItem()
        {
            // Stays null when the dock has no children.
            RTAlarmDataList ret = null;

            try
            {
                foreach (UCRTAlarmParts parts in RTAlarmDock.Children)
                {
                    // Overwritten on each pass, so with several children the last child's
                    // selection wins.
                    ret = (RTAlarmDataList)parts.GetCurrentSelectedItem();
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Enables or disables the slider, page and ethnicity inputs together. The max-page box is
        /// always read-only, and the data-count labels are made visible whatever the value of
        /// active.
        /// </summary>
        private void IsActive(bool active)
        {
            uCSliderbar1.SimularityText.IsEnabled = active;
            uCSliderbar1.SimilaritySlider.IsEnabled = active;
            uCSliderbar1.LowButton.IsEnabled = active;
            uCSliderbar1.HighButton.IsEnabled = active;
            uCSliderbar1.UpButton.IsEnabled = active;
            uCSliderbar1.DownButton.IsEnabled = active;
            uCPageControler1.textMaxPage.IsEnabled = active;
            uCPageControler1.pageBoder.IsEnabled = active;


            uCPageControler1.textMaxPage.IsReadOnly = true;
            uCPageControler1.textMaxPage.IsEnabled = active;
            uCPageControler1.pageBoder.IsEnabled = active;

            uCEthnicity.EthnicityComboBox.IsEnabled = active;

            uCPageControler1.textDataCount.Visibility = Visibility.Visible;
            uCPageControler1.label1.Visibility = Visibility.Visible;
            uCPageControler1.label2.Visibility = Visibility.Visible;
            uCPageControler1.dataCntborder.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called by the list control when its face-registration window closes. It invokes
        /// CautionFaceSearch only if something is subscribed.
        /// </summary>
        private void FaceRegistWindowClosed()
        {
            //顔登録画面が閉じられた
            if (this.CautionFaceSearch != null)
            {
                CautionFaceSearch();
            }
        }

        /// <summary>
        /// 画面幅を調整する
        /// </summary>
        /// <param name="baseWidth"></param>
        public void AdjustWidth(double baseWidth)
        {
            // Passes the same base width to every docked list control; each control sizes itself.
            foreach (UCRTAlarmParts parts in RTAlarmDock.Children)
            {
                parts.AdjustWidth(baseWidth);
            }
        }

        /// <summary>
        /// 顔照合アラーム削除機能を表示するかどうかを取得する
        /// </summary>
        /// <returns>顔照合アラーム削除機能を表示可能な場合はVisible</returns>
        private Visibility GetAlmDelVisibility()
        {
            // Hidden keeps the element's layout space, unlike Collapsed. Any exception is logged,
            // and the default Hidden is returned.
            Visibility ret = Visibility.Hidden;
            try
            {
                // リアルタイムチェックをしていなければ表示はしない
                if (!m_blnRTAlarmMode)
                {
                    return ret;
                }

                // 顔照合アラーム削除機能を使用可能であれば表示する
                if (CommonUtil.IsFaceAlarmDelete)
                {
                    ret = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }

            return ret;
        }

        /// <summary>
        /// メール送信画面を表示するかどうかを取得する
        /// </summary>
        /// <returns>顔照合アラームのメール送信機能を表示可能な場合はVisible</returns>
        private Visibility GetSendMailVisibility()
        {
            // Visible only when all three hold: real-time mode is on, mail sending is enabled, and
            // automatic sending is off. For example, with automatic sending on, the manual send
            // screen stays Hidden.
            Visibility ret = Visibility.Hidden;
            try
            {
                // リアルタイムチェックをしていなければ表示はしない
                if (!m_blnRTAlarmMode)
                {
                    return ret;
                }

                // 顔照合アラームのメール送信機能を使用不可ならば表示しない
                if (!CommonUtil.IsFaceAlarmSendMail)
                {
                    return ret;
                }

                // 自動送信に設定されていれば表示しない
                if (CommonUtil.IsAutoSendMail)
                {
                    return ret;
                }

                // 上記条件に合致しない場合は、表示する
                ret = Visibility.Visible;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }

            return ret;
        }



        private string GetAreaName(IEngine sdk, string camera)
        {
            // Finds the first Folder entity whose hierarchical children include one whose
            // ToString() equals camera exactly. Matching is plain string equality, so formatting
            // differences in camera make it fail.
            Entity e = sdk.GetEntity(EntityType.Folder).Find(area => area.HierarchicalChildren.FindIndex(guid => (guid.ToString() == camera)) >= 0);
            if (e != null)
            {
                return e.Name;
            }
            // Returns an empty string, not null, when no folder contains the camera.
            return "";
        }

        public string SimilaritySetting(string degree_of_similarity, string detectstatus)
        {
            // A detect status of "1" blanks the similarity text. Any other value, including null,
            // is formatted by CommonUtil.
            if (detectstatus == "1")
            {
                return "";
            }
            else
            {
                return CommonUtil.GetSimilarityString(degree_of_similarity);
            }

        }

        public string NameSetting(string firstname, string lastname, string detectstatus)
        {
            if (detectstatus == "1")
            {
                return "";
            }
            else
            {
                // Null parts concatenate as empty strings, so ("A", null) gives "A " with a
                // trailing space.
                return firstname + " " + lastname;
            }
        }
    }
}
