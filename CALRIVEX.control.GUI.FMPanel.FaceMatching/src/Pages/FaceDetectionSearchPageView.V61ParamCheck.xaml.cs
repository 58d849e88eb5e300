/*
 * Checks face-search parameters with an FM unit whose interface version is 601 or later before a
 * search runs. It builds the same search JSON the search uses, posts it to the unit's
 * parameter-check endpoint, and on failure updates the panel and shows an error dialog. It also
 * has date-time helpers that read fixed-position timestamp strings and either drop or round up the
 * fraction. The search and cancel callbacks switch the execute button through the Dispatcher, and
 * the cancel callback posts a cancel request to the selected unit.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using System.Windows.Threading;

using CALRIVEX.control.GUI.FMPanel.Genetec;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

using Properties = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages {
	public partial class FaceDetectionSearchPageView
		: ucDateTimeContain
		, UserControls.ISearchProcess
		, UserControls.ISearchCancel {

		// V6.1
		private Boolean CheckSearchParamForV61(out Boolean fV61) {
			// Starts false so a caller can tell a skipped check from one that ran.
			fV61 = false;
			// Get FM information
			FMUnit ulist = uCCameraTreeView1.GetSelectedFMUnit();
			// ver6 ? yes : no
			if (ulist.InterfaceVersion < 601 || searchOfSaveCond) {
				return true;
			}

			fV61 = true;

			// Declared dynamic so response fields such as result and sect_warning_info can be read
			// by name.
			dynamic testresult = null;
			var testDispth = this.Dispatcher;

			// Genetec用
			var cams = uCCameraTreeView1.GetSelectedCameraData();
			// Only the guid of each selected camera goes into the request.
			var cameraIdList = new ArrayList();
			foreach (TreeInfo camData in cams) {
				cameraIdList.Add(camData.guid);
			}
			string sdate = uCEventTimeStamp1.GetStartDate();
			string edate = uCEventTimeStamp1.GetEndDate();
			string gender = uCPersonSearchView1.GetGender();
			string ageMin = uCPersonSearchView1.GetAgeMin();
			string ageMax = uCPersonSearchView1.GetAgeMax();
			BitmapImage personImage1 = uCPersonSearchView1.GetImage1();
			BitmapImage personImage2 = uCPersonSearchView1.GetImage2();

			string imgName1 = uCPersonSearchView1.GetImage1Uri();
			string imgName2 = uCPersonSearchView1.GetImage2Uri();
			string searchSim = uCPersonSearchView1.GetSim();
			string img1_x = uCPersonSearchView1.GetFace1_X();
			string img1_y = uCPersonSearchView1.GetFace1_Y();
			string img1_w = uCPersonSearchView1.GetFace1_W();
			string img1_h = uCPersonSearchView1.GetFace1_H();
			string img2_x = uCPersonSearchView1.GetFace2_X();
			string img2_y = uCPersonSearchView1.GetFace2_Y();
			string img2_w = uCPersonSearchView1.GetFace2_W();
			string img2_h = uCPersonSearchView1.GetFace2_H();

			// Stays null unless the FM version check passes, so older units get no mask-face
			// value.
			string maskface = null;
			if (CommonUtil.IsOverFMVer5_00()) {
				maskface = uCPersonSearchView1.GetMaskFace();
			}
			if (CommonUtil.IsEnableArea(Sdk)) {
				uCCameraTreeView1.GetAreaTreeName();
			}
			// make root data
			string viewing_flag = "1";
			// A pending searchPage value from a similarity or timeline search becomes the viewing
			// flag and is cleared, so it is used once; otherwise the flag is "1".
			if (searchSimilarity || searchTimeline) {
				viewing_flag = searchPage;
				searchPage = null;
			}

			// 実行処理命令
			JsonUtil ju = new JsonUtil();
			string reqRootJson = "";
			// The flag before searchSim works out to IsTimelineSelected or no person image. For
			// example, with no timeline and image 1 set, it is "0".
			reqRootJson = ju.CreateJsonForFaceSearch(viewing_flag, sdate, edate, gender, ageMin, ageMax,
				personImage1, personImage2, imgName1, imgName2, img1_x, img1_y, img1_w, img1_h, img2_x, img2_y, img2_w, img2_h,
				maskface, cameraIdList,
				(IsTimelineSelected || (!IsTimelineSelected && (personImage1 == null && personImage2 == null))) ? "1" : "0",
				searchSim, search_info_id, false);
			string requestUrl = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_FACIAL_PARAM_CHECK_6_1, ulist.IPAddr, ulist.Port);

			var testheader = new InterfaceHeader();
			// The post call fills testheader, whose status is checked before the body is trusted.
			testresult = ju.JsonToDynamicData(ju.PostJsonFaceSearch(requestUrl, reqRootJson, testheader, x_Mddb_Session_id, false));

			// The transport status is checked first. On failure the panel shows the unit name with
			// a prefix, the slider is disabled, and the error dialog is built from the header.
			if (FaceMatchingConst.RES_OK != testheader.XStatus[0]) {

				DisplayV61NextPrev();
				DBGWrite("Error Ans:testheader.XStatus[0]=" + testheader.XStatus[0]);
				SetMyFMUnitName(Properties.Resources.STR_01_075 + ":" + ulist.Name);
				SetUCSliderbarEnabled(false);

				CommonUtil.ShowErrorDialog(new ErrResult(ulist.LogicalId, testheader), null);
				return false;
			}

			bool fdefined = false;
			int testres = 0;
			string testerrkind = string.Empty, testerrdesc = string.Empty;
			// The result may come as a string or a number. Any non-zero value fails, and warning
			// kind and description are read only if that section exists.
			try {
				if (testresult.result is string) {
					testres = int.Parse(testresult.result);
				} else {
					testres = (int)testresult.result;
				}
				if (0 != testres) {
					fdefined = true;
					if (testresult.IsDefined("sect_warning_info")) {
						var tWInfo = testresult.sect_warning_info;
						testerrkind = (string)tWInfo.warning_kind;
						testerrdesc = (string)tWInfo.warning_description;
					}
				}
			} catch {
				// Any failure to read the response, such as a missing or non-numeric result, is
				// treated as a rejected check with empty warning text.
				fdefined = true;
			}

			if (fdefined) {
				DisplayV61NextPrev();
				DBGWrite("Error respresult=" + testres + " warn_kind=" + testerrkind + " warn_desc=" + testerrdesc);
				SetMyFMUnitName(Properties.Resources.STR_01_075 + ":" + ulist.Name);
				SetUCSliderbarEnabled(false);

				CommonUtil.ShowErrorDialog(new ErrResult(FaceMatchingConst.REG_FACE_PARAM_CHK_ERROR, testerrkind, testerrdesc), null);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Has no body, so the messages built by callers go nowhere.
		/// </summary>
		private void DBGWrite(string msg) {
		}

		// convert truncated
		private string TruncateDateTime(string srcDttm) {
			string cvtDttm = srcDttm;

			try {
				if (string.IsNullOrEmpty(srcDttm)
					|| srcDttm.Length < "YYYY-MM-DD HH:MM:SS.F".Length) {
					cvtDttm = cvtDttm.Replace("-", "/");
					return cvtDttm;
				}
				DateTime tmpDttm = GetDateTimeWithMSec(srcDttm);
				tmpDttm = new DateTime(tmpDttm.Year, tmpDttm.Month, tmpDttm.Day, tmpDttm.Hour, tmpDttm.Minute, tmpDttm.Second, 0);
				cvtDttm = tmpDttm.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			} catch {
			}
			return cvtDttm;
		}

		// Up(+1sec)
		private string RoundUpDateTime(string srcDttm) {
			string cvtDttm = srcDttm;

			try {
				if (string.IsNullOrEmpty(srcDttm)
					|| srcDttm.Length < "YYYY-MM-DD HH:MM:SS.F".Length) {
					cvtDttm = cvtDttm.Replace("-", "/");
					return cvtDttm;
				}

				DateTime tmpDttm = GetDateTimeWithMSec(srcDttm);
				if (0 < tmpDttm.Millisecond) {
					tmpDttm = new DateTime(tmpDttm.Year, tmpDttm.Month, tmpDttm.Day, tmpDttm.Hour, tmpDttm.Minute, tmpDttm.Second, 0);
					tmpDttm = tmpDttm.AddSeconds(1);
				} else {
					tmpDttm = new DateTime(tmpDttm.Year, tmpDttm.Month, tmpDttm.Day, tmpDttm.Hour, tmpDttm.Minute, tmpDttm.Second, 0);
				}
				cvtDttm = tmpDttm.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			} catch {
			}
			return cvtDttm;
		}

		/// <summary>
		/// Fields are read at fixed offsets and everything after position 20 is taken as
		/// milliseconds, capped at 999, so ".5" gives 5 ms rather than 500; a result of 0 still
		/// rounds up. Any parse failure returns DateTime.MinValue instead of throwing.
		/// </summary>
		private DateTime GetDateTimeWithMSec(string srcDttm) {
			DateTime dttm = DateTime.MinValue;
			try {
				// Offsets assume the layout "YYYY-MM-DD HH:MM:SS.F". The separator characters are
				// never checked.
				int Year = CommonUtil.GetInt(srcDttm.Substring(0, 4), 0);
				int Month = CommonUtil.GetInt(srcDttm.Substring(5, 2), 0);
				int Day = CommonUtil.GetInt(srcDttm.Substring(8, 2), 0);
				int Hour = CommonUtil.GetInt(srcDttm.Substring(11, 2), 0);
				int Min = CommonUtil.GetInt(srcDttm.Substring(14, 2), 0);
				int Sec = CommonUtil.GetInt(srcDttm.Substring(17, 2), 0);
				int MSec = Math.Min(CommonUtil.GetInt(srcDttm.Substring(20), 0), 999);

				dttm = new DateTime(Year, Month, Day, Hour, Min, Sec, MSec);
			} catch {
			}
			return dttm;
		}

		#region ISearchProcess メンバ

		public void ResultDisp(object data) {
		}

		/// <summary>
		/// Dispatcher.Invoke runs the button update on the UI thread. The button is enabled only
		/// when the similarity panel holds toData.
		/// </summary>
		public void CompleteProcess() {
			// 実行ボタン解除
			this.Dispatcher.Invoke(new SetButtonEnabledDelegate(SetButtonEnable), uCSimilarityPanel1.toData != null);
		}
		#endregion


		#region ISearchCancel メンバ

		/// <summary>
		/// Sends an auth-only request to the selected unit's cancel endpoint and ignores the
		/// response. Any exception is wrapped in FaceMatchingException; otherwise it returns true.
		/// </summary>
		public bool ExecCancel() {

			try {
				// 選択中のFMUnitを取得
				FMUnit ulist = uCCameraTreeView1.GetSelectedFMUnit();

				BetweenThreadVariable.CheckException();

				// 実行処理命令
				JsonUtil ju = new JsonUtil();
				string reqRootJson = ju.CreateJsonOnlyAuth();

				string requestUrl = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_CANCEL_CROSS_SEARCH,
					ulist.IPAddr, ulist.Port);

				ju.PostJson(requestUrl, reqRootJson, new InterfaceHeader(), false);

			} catch (Exception ex) {
				throw new FaceMatchingException(ex);
			}

			return true;
		}

		/// <summary>
		/// The execute button is disabled after a cancel, on the UI thread.
		/// </summary>
		public void CompleteCancel() {
			// ボタン切替え
			this.Dispatcher.Invoke(new SetButtonEnabledDelegate(SetButtonEnable), false);
		}
		#endregion


		#region set MyFMUnitName regardless of status
		private void SetMyFMUnitName(string FMName) {
			// Writes the WPF label directly, so it must run on the UI thread.
			lblFMName.Content = FMName;
		}
		#endregion
	}
}
