/*
 * Runs the face-matching search page: it collects search conditions from the camera tree, the
 * person-image panel and the date/time control, then runs a search through a modal
 * SearchDialogManager that calls back into ExecProcess. ExecProcess queries the face-matching
 * unit's server version and chooses the V6.1 path for 601 or above, or the older path otherwise.
 * Two tabs, timeline (PlaceTimeTab) and similarity list (SimilaryTab), share one searchCondition,
 * so date/time and condition snapshots are kept per tab and swapped on tab change. The flags
 * searchTimeline, searchSimilarity, searchOfSaveCond and IsSearching, set before each Search call,
 * tell the search which tab to fill and whether to reuse the saved conditions.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
	/// <summary>
	/// FaceDetectionSearchPageView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaceDetectionSearchPageView : UserControls.ucDateTimeContain
		, UserControls.ISearchProcess, UserControls.ISearchCancel
	{
		#region V6.1用

        /// <summary>V6.1対応 - 【共通】タブコントロールで選択変更された際の内包処理(変更前)</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModeTab_SelectionChangedExisting(object sender, SelectionChangedEventArgs e)
		{
			UserControls.UCTimelinePanel tlPanel = this.uCTimelinePanel1;
			UserControls.UCSimilarityPanel smPanel = this.uCSimilarityPanel1;
			if (tlPanel != null && smPanel != null)
			{
				// Each tab's searchedFlg is cleared for the tab being entered. So the first branch
				// below can only fire when the similarity tab is entered after a timeline search,
				// and the second only when the timeline tab is entered after a similarity search.
				if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
				{
					IsTimelineSelected = true;
					//タイムラインタブの検索実行済みフラグをクリアする。
					tlPanel.searchedFlg = false;
					//類似度検索で使用した情報をクリアする。
					x_Mddb_Session_id = null;
					search_info_id = null;
				}
				else
				{
					IsTimelineSelected = false;
					//類似度タブの検索実行済みフラグをクリアする。
					smPanel.searchedFlg = false;
					//タイムライン検索で使用した情報をクリアする。
					x_Mddb_Session_id = null;
					search_info_id = null;
				}

				//メイン処理起動中・タブ初期表示以外で使用する処理
				if (IsSearching == false && smPanel.searchedFlg == false && tlPanel.searchedFlg == true)			//汎地検索タブ→類似度検索タブ
				{
					string objectName = ((TabControl)e.OriginalSource).Name;
					searchTimeline = false;
					searchSimilarity = true;
					searchOfSaveCond = true;
					// Both tab-switch searches restart at page "1" and reuse the saved conditions
					// (searchOfSaveCond), so the input-error check in Search does not stop them.
					searchPage = "1";
					if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "SimilaryTab")
					{
						// The slider and ethnicity settings are copied from the tab being left to
						// the tab being entered, so both tabs keep filtering with the same values.
						smPanel.uCSliderbar1.SliderCurrentValue = tlPanel.uCSliderbar1.SliderCurrentValue;
						smPanel.uCSliderbar1.SliderSimilarity = tlPanel.uCSliderbar1.SliderSimilarity;
						smPanel.uCEthnicity.EthnicityCombo = tlPanel.uCEthnicity.EthnicityCombo;
						smPanel.uCEthnicity.EthnicityComboBox.SelectedIndex = tlPanel.uCEthnicity.EthnicityComboBox.SelectedIndex;
					}
					else if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
					{
						tlPanel.uCSliderbar1.SliderCurrentValue = smPanel.uCSliderbar1.SliderCurrentValue;
						tlPanel.uCSliderbar1.SliderSimilarity = smPanel.uCSliderbar1.SliderSimilarity;
						tlPanel.uCEthnicity.EthnicityCombo = smPanel.uCEthnicity.EthnicityCombo;
						tlPanel.uCEthnicity.EthnicityComboBox.SelectedIndex = smPanel.uCEthnicity.EthnicityComboBox.SelectedIndex;
					}
					Search();
				}
				else if (IsSearching == false && smPanel.searchedFlg == true && tlPanel.searchedFlg == false)		//類似度検索→汎地検索タブ
				{
					string objectName = ((TabControl)e.OriginalSource).Name;
					searchTimeline = true;
					searchSimilarity = false;
					searchOfSaveCond = true;
					searchPage = "1";
					if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "SimilaryTab")
					{
						smPanel.uCSliderbar1.SliderCurrentValue = tlPanel.uCSliderbar1.SliderCurrentValue;
						smPanel.uCSliderbar1.SliderSimilarity = tlPanel.uCSliderbar1.SliderSimilarity;
						smPanel.uCEthnicity.EthnicityCombo = tlPanel.uCEthnicity.EthnicityCombo;
						smPanel.uCEthnicity.EthnicityComboBox.SelectedIndex = tlPanel.uCEthnicity.EthnicityComboBox.SelectedIndex;
					}
					else if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
					{
						tlPanel.uCSliderbar1.SliderCurrentValue = smPanel.uCSliderbar1.SliderCurrentValue;
						tlPanel.uCSliderbar1.SliderSimilarity = smPanel.uCSliderbar1.SliderSimilarity;
						tlPanel.uCEthnicity.EthnicityCombo = smPanel.uCEthnicity.EthnicityCombo;
						tlPanel.uCEthnicity.EthnicityComboBox.SelectedIndex = smPanel.uCEthnicity.EthnicityComboBox.SelectedIndex;
					}
					Search();
				}
				else																		//最初にタブ遷移
				{
					// Reached when neither tab has searched, both have, or a search is running:
					// the settings are copied without searching, and the panel's similarity
					// handler is called directly so its display follows the copied slider value.
					if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
					{
						tlPanel.uCSliderbar1.SliderCurrentValue = smPanel.uCSliderbar1.SliderCurrentValue;
						tlPanel.uCSliderbar1.SliderSimilarity = smPanel.uCSliderbar1.SliderSimilarity;
						tlPanel.uCEthnicity.EthnicityCombo = smPanel.uCEthnicity.EthnicityCombo;
						tlPanel.uCEthnicity.EthnicityComboBox.SelectedIndex = smPanel.uCEthnicity.EthnicityComboBox.SelectedIndex;
						tlPanel.uCSliderbar1_SimilarityChanged(null, null);
						//検索結果が件数ゼロでなければ、
						string dispCount = (string)tlPanel.uCPageControler1.textDataCount.Content;
						// The slider is only enabled when the entered tab shows a non-zero result
						// count and a face image is set; with "0" or an empty count its state is
						// left unchanged.
						if (!String.IsNullOrEmpty(dispCount) && dispCount != "0")
						{
							if (searchCondition.image1 != null || searchCondition.image2 != null)
							{
								SetUCSliderbarEnabled(true);
							}
							else
							{
								SetUCSliderbarEnabled(false);
							}
						}
					}
					else if(((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "SimilaryTab")
					{
						smPanel.uCSliderbar1.SliderCurrentValue = tlPanel.uCSliderbar1.SliderCurrentValue;
						smPanel.uCSliderbar1.SliderSimilarity = tlPanel.uCSliderbar1.SliderSimilarity;
						smPanel.uCEthnicity.EthnicityCombo = tlPanel.uCEthnicity.EthnicityCombo;
						smPanel.uCEthnicity.EthnicityComboBox.SelectedIndex = tlPanel.uCEthnicity.EthnicityComboBox.SelectedIndex;
						smPanel.uCSliderbar1_SimilarityChanged(null, null);
						//検索結果が件数ゼロでなければ、
						string dispCount = (string)smPanel.uCPageControler1.textDataCount.Content;
						if (!String.IsNullOrEmpty(dispCount) && dispCount != "0")
						{
							if (searchCondition.image1 != null || searchCondition.image2 != null)
							{
								SetUCSliderbarEnabled(true);
							}
							else
							{
								SetUCSliderbarEnabled(false);
							}
						}
					}
				}
			}
		}

		/// <summary>V6.1対応 - 【共通】タブコントロールで選択変更された際の内包処理(変更後)</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ModeTab_SelectionChangedV61(object sender, SelectionChangedEventArgs e)
		{
			// The date/time fields are shared by both tabs. On entering the timeline tab, the
			// current values are saved into the list slot, because they belong to the tab being
			// left, and the timeline slot is restored; the else branch mirrors this.
			if (((TabItem)((TabControl)e.OriginalSource).SelectedItem).Name == "PlaceTimeTab")
			{
				// タイムラインタブ

				// 旧タブの保存
				IsTimelineSelected = true;
				SaveSearchCondDttm(ref _saveCondDttmList);

				// 検索条件日時の復帰
				RestoreSearchCondDttm(_saveCondDttmTL);

				// 検索条件の復帰
				RestoreSearchCond(searchConditionTL);
			}
			else
			{
				// 類似度検索タブ

				// 旧タブの保存
				IsTimelineSelected = false;
				SaveSearchCondDttm(ref _saveCondDttmTL);

				// 検索条件日時の復帰
				RestoreSearchCondDttm(_saveCondDttmList);

				// 検索条件の復帰
				RestoreSearchCond(searchConditionList);
			}

			// 検索情報IDはクリアする
			x_Mddb_Session_id = null;
			// The session and search-info IDs belong to the previous tab's server search, so they
			// are dropped to make the next search start a new one.
			search_info_id = null;
		}

		/// <summary>現在の検索条件を保存する</summary>
		/// <param name="scond">コピー先パラメータ</param>
		private void SaveSearchCond(ref SearchCondition scond)
		{
			// A copy is made so that later edits to searchCondition do not change the saved
			// snapshot. When searchCondition is null, scond keeps its old value, and exceptions
			// are only logged.
			try
			{
				if (searchCondition != null)
					scond = new SearchCondition(searchCondition);
			}
			catch (Exception ex)
			{
				DBGWrite("Exception:" + ex.ToString());
			}
		}

		/// <summary>保存してあった検索条件で入力項目を上書きする</summary>
		/// <param name="scond">コピー元パラメータ</param>
		private void RestoreSearchCond(SearchCondition scond)
		{
			try
			{
				// A null snapshot leaves the current searchCondition untouched.
				if (scond != null)
					searchCondition = new SearchCondition(scond);
			}
			catch (Exception ex)
			{
				DBGWrite("Exception:" + ex.ToString());
			}
		}

		/// <summary>現在の検索条件日時を保存する</summary>
		/// <param name="condDttm">コピー先パラメータ</param>
		private void SaveSearchCondDttm(ref SearchCondDatetimeSave condDttm)
		{
			// Only the two checkbox states and the four picker values are captured; the calendar
			// enabled/overlay state is rebuilt from the checkbox in RestoreSearchCondDttm.
			condDttm = new SearchCondDatetimeSave()
			{
				startChecked = uCEventTimeStamp1.startCheckBox.IsChecked,
				endChecked = uCEventTimeStamp1.endCheckBox.IsChecked,
				startDatePic = uCEventTimeStamp1.StartDate_DateTimePicker.Value,
				startTimePic = uCEventTimeStamp1.StartTime_DateTimePicker.Value,
				endDatePic = uCEventTimeStamp1.EndDate_DateTimePicker.Value,
				endTimePic = uCEventTimeStamp1.EndTime_DateTimePicker.Value
			};
		}

		/// <summary>保存してあった検索条件日時で入力項目を上書きする</summary>
		/// <param name="condDttm">コピー元パラメータ</param>
		private void RestoreSearchCondDttm(SearchCondDatetimeSave condDttm)
		{
			// 後は保存してある日時等で上書きする
			if (condDttm == null)
				return;

			// The checkbox is set first, and the calendar's enabled state and its Activate overlay
			// are rebuilt from it. A checked box hides the overlay and the alert icon; an
			// unchecked box disables the calendar and shows the overlay, leaving the alert icon as
			// it was.
			uCEventTimeStamp1.startCheckBox.IsChecked = condDttm.startChecked;
			if (uCEventTimeStamp1.startCheckBox.IsChecked.Value)
			{
				uCEventTimeStamp1.calendorControl1.IsEnabled = true;
				uCEventTimeStamp1.calendorControl1.Activate.Visibility = Visibility.Hidden;
				uCEventTimeStamp1.alertImg.Visibility = Visibility.Hidden;
			}
			else
			{
				uCEventTimeStamp1.calendorControl1.IsEnabled = false;
				uCEventTimeStamp1.calendorControl1.Activate.Visibility = Visibility.Visible;
			}

			uCEventTimeStamp1.endCheckBox.IsChecked = condDttm.endChecked;
			if (uCEventTimeStamp1.endCheckBox.IsChecked.Value)
			{
				uCEventTimeStamp1.calendorControl2.IsEnabled = true;
				uCEventTimeStamp1.calendorControl2.Activate.Visibility = Visibility.Hidden;
				uCEventTimeStamp1.alertImg.Visibility = Visibility.Hidden;
			}
			else
			{
				uCEventTimeStamp1.calendorControl2.IsEnabled = false;
				uCEventTimeStamp1.calendorControl2.Activate.Visibility = Visibility.Visible;
			}

			// Picker values are written after the checkbox handling, so a disabled calendar still
			// keeps its saved value.
			uCEventTimeStamp1.StartDate_DateTimePicker.Value = condDttm.startDatePic;
			uCEventTimeStamp1.StartTime_DateTimePicker.Value = condDttm.startTimePic;
			uCEventTimeStamp1.EndDate_DateTimePicker.Value = condDttm.endDatePic;
			uCEventTimeStamp1.EndTime_DateTimePicker.Value = condDttm.endTimePic;
		}
		#endregion

		/// <summary>TimelinePanelのコンテキストボタンを押下した際のイベント</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ThisFaceClick(object sender, TimelineIconContextMenuEventArgs e)
		{
			try
			{
				// All three flags are cleared, so Search reads fresh conditions from the user
				// controls and aborts on input errors instead of reusing the saved condition.
				uCPersonSearchView1.SetImgInstance(e.ThumbnailImg, e.ThumbnailUri);

				searchTimeline = false;		//one of 類似
				searchSimilarity = false;	//one of 汎地
				searchOfSaveCond = false;	//save of Image

				Search();

				// The similarity tab is selected only after Search returns, which in turn fires
				// the tab-change handlers.
				SimilaryTab.IsSelected = true;		//onlly one Tab selected
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
				e.Handled = true;
				return;
			}

		}

		/// <summary>TimelinePanelのコンテキストボタンを押下した際のイベント</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ThisFaceTo1Click(object sender, TimelineIconContextMenuEventArgs e)
		{
			try
			{
				// Image 1 is set together with its face rectangle, and the date/time field is
				// moved to the frame's play time. The new date/time is then snapshotted into the
				// current tab's slot, so switching tabs and back restores it instead of an older
				// value.
				uCPersonSearchView1.SetImg1(e.ThumbnailImg, e.ThumbnailUri
										, e.face_x, e.face_y, e.face_w, e.face_h);
				uCEventTimeStamp1.SetDateTime(e.PlayDateTime);
                // 日時フィールドはキャンセルにより変化させる必要はないが、今後の拡張を見据えて
                // ここで日時フィールドの値は保存しておく。
                if (IsTimelineSelected)	// タイムラインタブ
					SaveSearchCondDttm(ref _saveCondDttmTL);
				else                        // 類似度検索タブ
					SaveSearchCondDttm(ref _saveCondDttmList);
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
				e.Handled = true;
				return;
			}
		}

		/// <summary>TimelinePanelのコンテキストボタンを押下した際のイベント</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ThisFaceTo2Click(object sender, TimelineIconContextMenuEventArgs e)
		{
			try
			{
				// Same as ThisFaceTo1Click, but fills image slot 2.
				uCPersonSearchView1.SetImg2(e.ThumbnailImg, e.ThumbnailUri
										, e.face_x, e.face_y, e.face_w, e.face_h);
				uCEventTimeStamp1.SetDateTime(e.PlayDateTime);

				// 日時フィールドはキャンセルにより変化させる必要はないが、今後の拡張を見据えて
				// ここで日時フィールドの値は保存しておく。
				if (IsTimelineSelected)	// タイムラインタブ
					SaveSearchCondDttm(ref _saveCondDttmTL);
				else                        // 類似度検索タブ
					SaveSearchCondDttm(ref _saveCondDttmList);
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
				e.Handled = true;
				return;
			}
		}

		/// <summary>TimelinePanelのコンテキストボタンを押下した際のイベント</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ThisTimePlayClick(object sender, TimelineIconContextMenuEventArgs e)
		{
			try
			{
                // Playback is delegated to whoever handles VideoControl; with no subscriber the
                // click does nothing.
                if (VideoControl != null)
				{
					VideoControl(this, clsVideoControlEventArgs.ForThisTime(Sdk, e));
				}
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
				e.Handled = true;
				return;
			}
		}

		/// <summary>検索処理</summary>
		private void Search()
		{
			try
			{
				// An input error in the camera tree, the person panel or the date/time control
				// stops only user-started searches; searches that reuse saved conditions (paging,
				// tab switch) carry on.
				if (uCCameraTreeView1.SearchCndErrFlg || uCPersonSearchView1.SearchCndErrFlg || uCEventTimeStamp1.SearchCndErrFlg)
				{
					//ユーザー操作なので中止
					if (searchOfSaveCond == false)
						return;
				}

				Boolean v61Flag = false;
				// On a failed parameter check, the tab control is re-enabled so the user is not
				// left unable to switch tabs.
				if (!CheckSearchParamForV61(out v61Flag))
				{
					if (ModeTab.IsEnabled == false)
						ModeTab.IsEnabled = true;

					return;
				}

				// The page acts as both the process and the cancel handler for the dialog, so
				// ExecProcess and the ISearchCancel members of this class are what the dialog
				// runs.
				sdm = new UserControls.SearchDialogManager();
				sdm.SetCancel(this);
				sdm.SetProcess(this);
				if (v61Flag)
                {
                    // サーバーバージョンが0.6.1以上の場合と6.2以上の場合の進捗バー表示指定
                    sdm.DispProgressBar(true);
                }
				sdm.ShowDialog();

				// CheckException is called after the dialog to surface any error recorded by the
				// search work.
				BetweenThreadVariable.CheckException();

				if (sdm.GetData() != null)
				{
					// An ErrResult returned by the search is shown as an error dialog. This return
					// skips re-enabling ModeTab below.
					if (sdm.GetData().GetType() == typeof(ErrResult))
					{
						CommonUtil.ShowErrorDialog((ErrResult)sdm.GetData(), null);
						return;
					}
				}

				//正常終了し中断した時のみ実行
				if (ModeTab.IsEnabled == false)
					ModeTab.IsEnabled = true;

			}
			catch (Exception ex)
			{
				// Every failure, including one raised by CheckException, is rethrown wrapped in
				// FaceMatchingException, so callers handle a single exception type.
				throw new Utilitys.FaceMatchingException(ex);
			}
		}

		/// <summary>[共通] 画面内カメラツリービューをダブルクリックした時のイベント</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TreeCamera_CameraDoubleClickEvent(object sender, MouseEventArgs e)
		{
			try
			{
				// The selected tree item is a GUID that is resolved to a Camera through the SDK
				// and sent as a Live video request carrying the camera's logical ID, server
				// equipment ID, GUID string and Item.
				Guid guid = uCCameraTreeView1._tree.SelectedItem;
				Camera camera = (Camera)Sdk.GetEntity(guid);
				if (VideoControl != null)
				{
					VideoControl(this, new clsVideoControlEventArgs(((Entity)camera).LogicalId.ToString()
																				, null
																				, clsVideoControlEventArgs.ControlTypes.Live
																				, camera.ServerEquipmentId
																				, guid.ToString()
																				, camera.Item));
				}
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
				e.Handled = true;
				return;
			}
		}

		#region V6.1用

		/// <summary>【類似度】 PageNext Btn Click</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SimilarityPanel_BtnPageNext_Click(object sender, RoutedEventArgs e)
		{
			//次ページ表示 (画面表示/ページマネージャ/searchCondition/他項目更新)
			if (_pageContMgrList != null)
			{
				// With ReverseDirection set, the Next button moves the display backward and Prev
				// moves it forward. A false return means there is no page in that direction, and
				// no search is run.
				if (_pageContMgrList.ReverseDirection == true)
				{
					if (_pageContMgrList.MoveDispPrev() == false)
						return;
				}
				else
				{
					if (_pageContMgrList.MoveDispNext() == false)
						return;
				}

				// searchSimilarity marks the similarity list as the target of the search that
				// PrevNextCommonV61 starts.
				searchSimilarity = true;
				PrevNextCommonV61();
			}
		}

		/// <summary>【類似度】 PagePrev Btn Click</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SimilarityPanel_BtnPagePrev_Click(object sender, RoutedEventArgs e)
		{
			//前ページ表示 (画面表示/ページマネージャ/searchCondition/他項目更新)
			if (_pageContMgrList != null)
			{
				if (_pageContMgrList.ReverseDirection == true)
				{
					if (_pageContMgrList.MoveDispNext() == false)
						return;
				}
				else
				{
					if (_pageContMgrList.MoveDispPrev() == false)
						return;
				}
				searchSimilarity = true;
				PrevNextCommonV61();
			}
		}

		/// <summary>【タイムライン】 PageNext Btn Click</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TimelinePanel_BtnPageNext_Click(object sender, RoutedEventArgs e)
		{
			//次ページ表示 (画面表示/ページマネージャ/searchCondition/他項目更新)
			if (_pageContMgrTL != null)
			{
				if (_pageContMgrTL.ReverseDirection == true)
				{
					if (_pageContMgrTL.MoveDispPrev() == false)
						return;
				}
				else
				{
					if (_pageContMgrTL.MoveDispNext() == false)
						return;
				}

				// searchTimeline marks the timeline panel as the target of the search that
				// PrevNextCommonV61 starts.
				searchTimeline = true;
				PrevNextCommonV61();
			}
		}

		/// <summary>【タイムライン】 PagePrev Btn Click</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TimelinePanel_BtnPagePrev_Click(object sender, RoutedEventArgs e)
		{
			//前ページ表示 (画面表示/ページマネージャ/searchCondition/他項目更新)
			if (_pageContMgrTL != null)
			{
				if (_pageContMgrTL.ReverseDirection == true)
				{
					if (_pageContMgrTL.MoveDispNext() == false)
						return;
				}
				else
				{
					if (_pageContMgrTL.MoveDispPrev() == false)
						return;
				}
				searchTimeline = true;
				PrevNextCommonV61();
			}
		}

		/// <summary>V6.1対応 - ページ送り/戻りイベントの入口 </summary>
		private void PrevNextCommonV61()
		{
			try
			{
				// IsSearching keeps the tab-change handler from searching again, and
				// searchOfSaveCond makes Search use the saved conditions and ignore current input
				// errors. Because exceptions are caught here, IsSearching is reset after both
				// success and failure.
				IsSearching = true;
				searchOfSaveCond = true;
				Search();
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
			}
			IsSearching = false;
		}
		#endregion

		/// <summary>【タイムライン】 ページ変更イベント (V6.1未満)</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void uCTimelinePanel1_PageChangeClickEvent(object sender, EventArgs e)
		{
			// Older-server paging passes the page number as text: for example, page 3 in the page
			// controller gives searchPage "3".
			IsSearching = true;
			searchTimeline = true;
			searchOfSaveCond = true;
			searchPage = uCTimelinePanel1.uCPageControler1.CurrentPageValue.ToString();
			Search();
			IsSearching = false;
		}

		/// <summary>【類似度】 ページ変更イベント (V6.1未満)</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void uCSimilarityPanel1_CurrentPageValueChanged(object sender, EventArgs e)
		{
			// Same as the timeline handler, but for the similarity list's page controller.
			IsSearching = true;
			searchSimilarity = true;
			searchOfSaveCond = true;
			searchPage = uCSimilarityPanel1.uCPageControler1.CurrentPageValue.ToString();
			Search();
			IsSearching = false;
		}

		/// <summary>[共通]外部プラグインからの呼び出し用のSetImage01</summary>
		/// <param name="image"></param>
		/// <param name="imgUri"></param>
		/// <param name="face_x"></param>
		/// <param name="face_y"></param>
		/// <param name="face_w"></param>
		/// <param name="face_h"></param>
		public void SetImage01(System.Windows.Media.Imaging.BitmapImage image, string imgUri
                             , string face_x, string face_y, string face_w, string face_h)
		{
			try
			{
				// Thin wrapper that rethrows any failure as FaceMatchingException, for external
				// callers.
				uCPersonSearchView1.SetImg1(image, imgUri, face_x, face_y, face_w, face_h);
			}
			catch (Exception ex)
			{
				throw new Utilitys.FaceMatchingException(ex);
			}
		}

		/// <summary>[共通]外部プラグインからの呼び出し用のSetImage02</summary>
		/// <param name="image"></param>
		/// <param name="imgUri"></param>
		/// <param name="face_x"></param>
		/// <param name="face_y"></param>
		/// <param name="face_w"></param>
		/// <param name="face_h"></param>
		public void SetImage02(System.Windows.Media.Imaging.BitmapImage image, string imgUri
                             , string face_x, string face_y, string face_w, string face_h)
		{
			try
			{
				uCPersonSearchView1.SetImg2(image, imgUri, face_x, face_y, face_w, face_h);
			}
			catch (Exception ex)
			{
				throw new Utilitys.FaceMatchingException(ex);
			}
		}

		/// <summary>[共通]外部プラグインからの呼び出し用のSetImage01</summary>
		/// <param name="image"></param>
		/// <param name="imgUri"></param>
		public void SetImage01AndGo(System.Windows.Media.Imaging.BitmapImage image, string imgUri)
		{
			try
			{
				// Works like ThisFaceClick, with two differences: the timeline tab is selected
				// afterwards, and failures are rethrown to the caller instead of being reported
				// here.
				uCPersonSearchView1.SetImgInstance(image, imgUri);

				searchTimeline = false;		//one of 類似
				searchSimilarity = false;	//one of 汎地
				searchOfSaveCond = false;	//save of Image

				Search();

				PlaceTimeTab.IsSelected = true;		//onlly one Tab selected
			}
			catch (Exception ex)
			{
				throw new Utilitys.FaceMatchingException(ex);
			}
		}

		/// <summary>[共通]カレンダー初期化</summary>
		public void InitCalendar()
		{
			// Both tab slots get the same freshly initialised snapshot, so whichever tab is
			// entered next restores these calendar values.
			uCEventTimeStamp1.InitCalendar();

			// 検索時日時は保存する（２回目の検索降り返しをタイムラインタブで行う場合を想定）
			SaveSearchCondDttm(ref _saveCondDttmTL);

			//タイムラインタブでプラグイン呼び出し検索実行した後に別タブでも検索実行すると
			//検索条件がリストバインディング反映されずソート順を変更した一覧が表示されてしまうため
			SaveSearchCondDttm(ref _saveCondDttmList);
		}

		/// <summary>[共通]画面起動した際に検索条件をクリアする</summary>
		public void ClearSearchCondition()
		{
			// Clears the saved conditions and both tabs' searched flags, so the next search must
			// come from user input and no tab switch triggers an automatic search.
			searchOfSaveCond = false;	//検索条件次はユーザー操作から取得する

			//検索条件を破棄
			searchCondition = null;
			_htmlsearchCondition = null;
			searchTimeline = false;	//デフォルトは顔一覧検索とする
			searchSimilarity = false;	//デフォルトは類似検索とする

			//検索フラグをクリアする
			uCTimelinePanel1.searchedFlg = false;
			uCSimilarityPanel1.searchedFlg = false;

			//人物検索パネルの内容をクリアする
			uCPersonSearchView1.uCSearchControl1.ClearSearchCondition();
		}

		/// <summary>[共通]人物画像受取１／Drop時</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dropArea1_Drop(object sender, System.Windows.DragEventArgs e)
		{
			// D&D Drop時
			try
			{
				// The drop is ignored unless the drag data carries a DropInfo with person info.
				// The date/time is then taken from its video info and snapshotted for the current
				// tab.
				DropInfo dinfo = (DropInfo)e.Data.GetData(typeof(DropInfo));
				if (dinfo != null && dinfo.p_info != null)
				{
					//画面最終更新時刻、左、右の各検索条件に表示用画像、URL、カメラ情報を表示する
					SetImage01(dinfo.p_info.faceImage, dinfo.p_info.faceImageUri
                              , dinfo.p_info.face_x, dinfo.p_info.face_y, dinfo.p_info.face_w, dinfo.p_info.face_h);
					uCEventTimeStamp1.SetDateTime(dinfo.v_info.playDateTime);

					// 日時フィールドはキャンセルにより変化させる必要はないが、今後の拡張を見据えて
					// ここで日時フィールドの値は保存しておく。
					if (IsTimelineSelected)	// タイムラインタブ
						SaveSearchCondDttm(ref _saveCondDttmTL);
					else                        // 類似度検索タブ
						SaveSearchCondDttm(ref _saveCondDttmList);
				}
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
				e.Handled = true;
				return;
			}
		}

		/// <summary>[共通]人物画像受取２／Drop時</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dropArea2_Drop(object sender, System.Windows.DragEventArgs e)
		{
			// D&D Drop時
			try
			{
				// Same as dropArea1_Drop, but fills image slot 2.
				DropInfo dinfo = (DropInfo)e.Data.GetData(typeof(DropInfo));
				if (dinfo != null && dinfo.p_info != null)
				{
					//画面最終更新時刻、左、右の各検索条件に表示用画像、URL、カメラ情報を表示する
					SetImage02(dinfo.p_info.faceImage, dinfo.p_info.faceImageUri
                              , dinfo.p_info.face_x, dinfo.p_info.face_y, dinfo.p_info.face_w, dinfo.p_info.face_h);
					uCEventTimeStamp1.SetDateTime(dinfo.v_info.playDateTime);

					// 日時フィールドはキャンセルにより変化させる必要はないが、今後の拡張を見据えて
					// ここで日時フィールドの値は保存しておく。
					if (IsTimelineSelected)	// タイムラインタブ
						SaveSearchCondDttm(ref _saveCondDttmTL);
					else                        // 類似度検索タブ
						SaveSearchCondDttm(ref _saveCondDttmList);
				}
			}
			catch (Exception ex)
			{
				ExceptionAfterProc.AfterProc(ex);
				e.Handled = true;
				return;
			}
		}

		/// <summary>Html出力ボタンのEnableを指定する</summary>
		/// <param name="enable"></param>
		private void SetButtonEnable(Boolean enable)
		{
			// Only the similarity panel's HTML output button is affected.
			uCSimilarityPanel1.uCFaceHTMLCreate1.btnHTMLOutput.IsEnabled = enable;
		}

		/// <summary>具体的な検索処理を記述する</summary>
		/// <returns></returns>
		public object ExecProcess()
		{
			object rt;
			try
			{
				// The shared error state is reset first, so CheckException below reports only
				// errors from this run.
				BetweenThreadVariable.Initialize();

				//カルチャを本スレッドと同じにする
				if (_curCulture != Thread.CurrentThread.CurrentCulture)
				{
					Thread.CurrentThread.CurrentCulture = _curCulture;
					Thread.CurrentThread.CurrentUICulture = _curUICulture;
				}

				Dispatcher dispather = this.Dispatcher;

				// Controls are read through Dispatcher.Invoke, so this method can run on a thread
				// other than the one that owns the controls. CheckException after each call picks
				// up errors recorded during those calls.
				dispather.Invoke(new VoidDelegateParaStr(SetErrorMessage), "");
				dispather.Invoke(new ArrayListDelegate(uCCameraTreeView1.GetSelectedCameraData));
				BetweenThreadVariable.CheckException();	//本スレッドにエラーで終了した場合対応

				FMUnit fmUnit = dispather.Invoke(new ObjectDelegate(uCCameraTreeView1.GetSelectedFMUnit)) as FMUnit;
				BetweenThreadVariable.CheckException();	//本スレッドにエラーで終了した場合対応
				// Reused-condition searches (paging, tab switch) query the unit stored in the
				// saved searchCondition instead of the tree's current selection.
				if (searchOfSaveCond)
					fmUnit = searchCondition.FMUnit;

				//ここでバージョン疎通を行い、サーバのバージョンを
				int SaveNotifyFMUnitVersion = CommonUtil.SettingNotifyItem.FMUnitVersion;
				// A version of 0 or below is treated as unknown and falls back to the stored
				// setting. For example, with a stored 600 and a server reply of 0, the older path
				// runs; a reply of 602 runs the V6.1 path with 602.
				int serverversion = CommonUtil.GetServerVersion(fmUnit.IPAddr, fmUnit.Port);
				if (serverversion <= 0)
					serverversion = SaveNotifyFMUnitVersion;

				DisplayFacePageControler(serverversion);

				//NotifyItemに現在のバージョンを格納する
				CommonUtil.SettingNotifyItem.FMUnitVersion = serverversion;
				try
				{
					if (serverversion >= 601)
					{
						rt = ExecProcessV61(serverversion);
					}
					else
					{
						rt = ExecProcessExisting();
					}
				}
				finally
				{
					//NotifyItemのバージョンを戻す
					CommonUtil.SettingNotifyItem.FMUnitVersion = SaveNotifyFMUnitVersion;
				}
			}
			catch (Exception ex)
			{
				throw new Utilitys.FaceMatchingException(ex);
			}
			return rt;
		}
	}
}
