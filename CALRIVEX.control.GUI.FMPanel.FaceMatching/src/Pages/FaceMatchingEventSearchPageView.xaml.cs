/*
 * Runs a face-event history search against a face server and shows the hits in the alarm list tab
 * or the timeline tab. Initialize must run first: it sets Sdk, the display formats and the
 * controls. The search button clears the page and tab flags and calls Search, which opens
 * SearchDialogManager with this page as both process and cancel target, so ExecProcess runs under
 * that dialog. ExecProcess either reads the controls through the Dispatcher to build a new
 * searchCondition, or reuses the saved one when searchOfSaveCond is set, and then posts the
 * request. It stores the server's paging ids for later page requests. Errors raised inside
 * dispatched delegates go through BetweenThreadVariable and are rethrown by CheckException.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using System.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using System.Web;



namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// FaceMatchingEventSearchPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceMatchingEventSearchPageView : ucDateTimeContain, ISearchProcess, ISearchCancel
    {
        #region field
        /// <summary>SDKインタフェース (null until Initialize)</summary>
        private IEngine Sdk { get; set; }

        /// <summary>画面スレッドのカルチャ (the search thread takes the same)</summary>
        private System.Globalization.CultureInfo _curCulture;
        /// <summary>
        /// The constructor captures this culture together with _curCulture. ExecProcess copies both
        /// onto its own thread, so resource strings such as STR_01_075 and the date formats match
        /// the screen.
        /// </summary>
        private System.Globalization.CultureInfo _curUICulture;

        /// <summary>検索条件 (the request's dates) and the same with local dates for the HTML output</summary>
        private SearchConditionRT searchCondition = null;
        /// <summary>
        /// Built only on a new search. A page or tab change keeps the previous object and passes it
        /// again to uCHTMLCreate1.SetSearch.
        /// </summary>
        private SearchConditionRT _htmlsearchCondition = null;

        /// <summary>true: search again with searchCondition (page or tab change), false: read the controls</summary>
        private bool searchOfSaveCond = false;
        /// <summary>A page or tab change of the alarm list / the timeline asks for searchPage.</summary>
        private bool searchAlarmList = false;
        private bool searchTimeline = false;
        /// <summary>
        /// ExecProcess reads searchPage only when one of the two flags above is set, then resets it
        /// to null. In every other case it requests page "1".
        /// </summary>
        private string searchPage = null;
        /// <summary>True while a page change searches, so that a tab switch does not search too.</summary>
        private bool IsSearching = false;
        /// <summary>The alarm list tab (first tab) is shown; false: the timeline tab.</summary>
        private bool IsAlarmListSelected = true;

        /// <summary>顔サーバのページ送り情報 (search_info_id / X-Mddb-Session-Id)</summary>
        private string search_info_id = null;
        /// <summary>
        /// Both ids are taken from a response that has hits, and both are cleared at the start of
        /// each new search.
        /// </summary>
        private string x_Mddb_Session_id = null;

        /// <summary>表示するカテゴリ (SetDispCategory)</summary>
        public List<string> Category { get; set; }

        /// <summary>映像再生の依頼 (handed to the host by the page)</summary>
        public event VideoControlEventHandler VideoControl;
        #endregion

        public FaceMatchingEventSearchPageView()
        {
            InitializeComponent();
            // Captured here because the constructor runs on the UI thread, whose culture the
            // worker thread must copy.
            _curCulture = Thread.CurrentThread.CurrentCulture;
            _curUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// 初期化: the host's engine, the display formats and the controls of the page.
        /// </summary>
        /// <param name="workspace">ワークスペースインスタンス</param>
        public void Initialize(Workspace workspace)
        {
            try
            {
                // Assigned first, because every following step reads LangType, DayType, TimeType
                // or the engine itself from Sdk.
                Sdk = SetHostFormat(workspace);

                // 言語・日時表示形式
                int langType = Sdk.LangType, dayType = Sdk.DayType, timeType = Sdk.TimeType;
                uCRtPersonSearchView1.SetCulture(langType);
                uCRtPersonSearchView1.SetDayFormat(dayType, timeType);
                uCRTAlarmPanel1.SetCulture(langType);
                uCRTAlarmPanel1.uCHTMLCreate1.SetCulture(langType);
                uCTimelinePanel1.SetCulture(langType);
                uCTimelinePanel1.SetDayFormat(dayType, timeType);

                // 顔登録・顔照合の項目を表示する (set before the rows are built)
                uCRtPersonSearchView1.IsFaceReg = true;
                uCRtPersonSearchView1.IsFaceSearch = true;
                uCRTAlarmPanel1.IsFaceReg = true;
                uCRTAlarmPanel1.IsFaceSearch = true;
                uCTimelinePanel1.IsFaceReg = true;
                uCTimelinePanel1.IsFaceSearch = true;

                // The camera tree gets the engine so it can build the selectable cameras that
                // ExecProcess later reads with GetSelectedCameraData and GetSelectedFMUnit.
                uCCameraTreeView1.Initialize(Sdk, UCCameraTreeView.MODE_EVENT_SEARCH);
                uCRTAlarmPanel1.Initialize(workspace, false);
                uCRTAlarmPanel1.SetDayFormat(dayType, timeType);
                uCTimelinePanel1.Initialize(true);
                uCRtPersonSearchView1.uCRtSearchControl1.Initialize(Sdk);
                uCRtSearchCategory1.InitFaceCategoryList();

                // HTML出力は表示中のアラーム一覧を出力する
                uCRTAlarmPanel1.uCHTMLCreate1.GetSearchResult = GetSearchResult;
                // The HTML output button starts disabled.
                SetButtonEnable(false);

                // 検索カテゴリは登録あり・カテゴリありの時だけ指定できる
                uCRtPersonSearchView1.uCRtSearchControl1.chkRegist.Checked += ChkRegist_CheckChanged;
                uCRtPersonSearchView1.uCRtSearchControl1.chkRegist.Unchecked += ChkRegist_CheckChanged;
                uCRtPersonSearchView1.uCRtSearchControl1.chkUnRegist.Checked += ChkRegist_CheckChanged;
                uCRtPersonSearchView1.uCRtSearchControl1.chkUnRegist.Unchecked += ChkRegist_CheckChanged;
                uCRtPersonSearchView1.uCRtSearchControl1.AlarmCondImageUpdateEvent += UCRtSearchControl1_AlarmCondImageUpdateEvent;
                CommonUtil.CategoryListChanged += CommonUtil_CategoryListChanged;
                // Called once here so the starting check state and category list take effect
                // without waiting for a first event.
                SetCateEnableByCheckSts();
                ShowSearchCategory();

                InitCalendar();
            }
            catch (Exception ex)
            {
                // Wrapping gives callers a single exception type for any failure during setup.
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 検索ボタン: 画面の入力から検索する
        /// </summary>
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With all three flags false, ExecProcess reads the controls, asks for page 1 and
                // clears the paging ids.
                searchAlarmList = false;
                searchTimeline = false;
                searchOfSaveCond = false;
                // A new search leaves the other tab to be searched when it is shown.
                uCRTAlarmPanel1.searchedFlg = false;
                uCTimelinePanel1.searchedFlg = false;
                Search();
            }
            catch (Exception ex)
            {
                // The error is reported here and the routed event is marked handled, so it does
                // not travel further up the tree.
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 人物画像受取／Drop時: the dropped face becomes the search condition's image.
        /// </summary>
        private void uCRtPersonSearchView1_ImageDropEvent(object sender, DragEventArgs e)
        {
            try
            {
                // GetData returns null when the drop carries no DropInfo, and in that case the
                // search image is left unchanged.
                DropInfo dinfo = (DropInfo)e.Data.GetData(typeof(DropInfo));
                if (dinfo != null && dinfo.p_info != null)
                {
                    // faceImageUri is passed both as the second and as the last argument.
                    uCRtPersonSearchView1.SetImg(dinfo.p_info.faceImage, dinfo.p_info.faceImageUri
                                                , dinfo.p_info.userId, dinfo.p_info.Category, dinfo.p_info.faceImageUri);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// アラーム一覧・タイムラインの「この時刻を再生」: raises VideoControl for the host.
        /// </summary>
        private void ThisTimePlayClick(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                // With no subscriber the click does nothing.
                if (VideoControl != null)
                {
                    VideoControl(this, clsVideoControlEventArgs.ForThisTime(Sdk, e));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>検索処理: runs ExecProcess under the search dialog.</summary>
        private void Search()
        {
            try
            {
                // An input error only stops a search from the user's inputs; a page or tab change
                // searches again with the saved condition.
                if ((uCCameraTreeView1.SearchCndErrFlg || uCEventTimeStamp1.SearchCndErrFlg) && !searchOfSaveCond)
                {
                    return;
                }

                // ShowDialog blocks until the dialog closes. The dialog is given this page through
                // ISearchProcess to run ExecProcess and through ISearchCancel to stop it.
                SearchDialogManager sdm = new SearchDialogManager();
                sdm.SetCancel(this);
                sdm.SetProcess(this);
                sdm.ShowDialog();

                // Errors raised on the worker thread are rethrown here once the dialog has closed.
                BetweenThreadVariable.CheckException();

                // An ErrResult comes back when the server answered busy or NG. Any other result
                // needs nothing more here, because the panels were filled during ExecProcess.
                if (sdm.GetData() != null && sdm.GetData().GetType() == typeof(ErrResult))
                {
                    CommonUtil.ShowErrorDialog((ErrResult)sdm.GetData(), null);
                }
            }
            catch (Exception ex)
            {
                // Rethrown wrapped, so the caller's handler sees one exception type.
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>Html出力ボタンのEnableを指定する</summary>
        private void SetButtonEnable(bool enable)
        {
            uCRTAlarmPanel1.uCHTMLCreate1.btnHTMLOutput.IsEnabled = enable;
        }


        /// <summary>
        /// 【実装】検索処理を行います。
        /// </summary>
        /// <returns>
        /// 【成功】jsonオブジェクト
        /// 【失敗】エラーオブジェクト
        /// </returns>
        public object ExecProcess()
        {
            // dynamic because the parsed JSON response is read by field name (data_count,
            // search_info_id) further down.
            dynamic ret = null;
            // Saved before the server version is overwritten, so the finally block can put it
            // back.
            int myVersion = CommonUtil.SettingNotifyItem.FMUnitVersion;

            try
            {
                // Clears the state left by an earlier run, so CheckException only reports failures
                // of this search.
                BetweenThreadVariable.Initialize();

                // The dialog's thread may start with another culture. Both cultures are copied
                // together so formatting and resources stay consistent.
                if (System.Threading.Thread.CurrentThread.CurrentCulture != _curCulture)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _curCulture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = _curUICulture;
                }

                //UIスレッドで取得したいデータ
                System.Windows.Threading.Dispatcher dispatcher = this.Dispatcher;
                // Controls may only be read on the UI thread, so each value is fetched through
                // Dispatcher.Invoke and followed by CheckException.
                ArrayList selectCameraInfo = dispatcher.Invoke(new ArrayListDelegate(this.uCCameraTreeView1.GetSelectedCameraData), null) as ArrayList;
                BetweenThreadVariable.CheckException();
                FMUnit myFMUnit = dispatcher.Invoke(new ObjectDelegate(this.uCCameraTreeView1.GetSelectedFMUnit), null) as FMUnit;
                BetweenThreadVariable.CheckException();

                // The server version is set globally from the queried server for this search, and
                // the previous value, kept in myVersion, is put back in the finally below.
                CommonUtil.SettingNotifyItem.FMUnitVersion = CommonUtil.GetServerVersion(myFMUnit.IPAddr, myFMUnit.Port);

                string startDate = "";
                string endDate = "";
                string userid = "";
                ArrayList guidList = null;
                ArrayList cameraList = null;
                string detectStatus = null;
                
                string AreaName = "";                
                string selCategoryID = "";
                string selCategoryName = "";

                // The area name is read only when areas are enabled. Otherwise it stays "".
                if (CommonUtil.IsEnableArea(this.Sdk))
                {
                    AreaName = dispatcher.Invoke(new ObjectDelegate(this.uCCameraTreeView1.GetAreaTreeName), null) as string;
                }

                bool bDelAlmContain = false;
                // New search: every condition is read from the controls.
                if (!searchOfSaveCond)
                {
                    cameraList = new ArrayList();
                    guidList = new ArrayList();

                    //Get data for searching for the destination server and data for the cross server search
                    foreach (TreeInfo myTree in selectCameraInfo)
                    {
                        cameraList.Add(myTree);
                        guidList.Add(myTree.guid);
                    }

                    startDate = dispatcher.Invoke(new StringDelegate(this.uCEventTimeStamp1.GetStartDate), null) as string; ;
                    BetweenThreadVariable.CheckException();
                    endDate = dispatcher.Invoke(new StringDelegate(this.uCEventTimeStamp1.GetEndDate), null) as string; ;
                    BetweenThreadVariable.CheckException();
                    userid = dispatcher.Invoke(new StringDelegate(this.uCRtPersonSearchView1.GetUserId), null) as string;
                    List<string> category = dispatcher.Invoke(new ListDelegate(this.uCRtPersonSearchView1.GetCategory), null) as List<string>;

                    // The category selection is read only when the unit supports search
                    // categories. Otherwise both values become null instead of the "" default.
                    if (CommonUtil.IsEnableSearchCategory(myFMUnit))
                    {
                        selCategoryID = dispatcher.Invoke(new StringDelegate(this.uCRtSearchCategory1.GetStrSelCategoryID), null) as string;
                        selCategoryName = dispatcher.Invoke(new StringDelegate(this.uCRtSearchCategory1.GetSelCategoryName), null) as string;                        
                    }
                    else
                    {
                        selCategoryID = null;
                        selCategoryName = null;
                    }

                    detectStatus = dispatcher.Invoke(new StringDelegate(this.uCRtPersonSearchView1.GetDetectStatus), null) as string;
                    BetweenThreadVariable.CheckException();

                    // searchCondition gets the dates from GetStartDate and GetEndDate, which are
                    // the ones sent to the server. The HTML copy below uses the local-date getters
                    // instead.
                    searchCondition = new SearchConditionRT(myFMUnit, cameraList, startDate, endDate, 
                        userid, category, AreaName, detectStatus,selCategoryID,selCategoryName);

                    // The checkbox is read inside a UI delegate. Instead of throwing, the delegate
                    // records any error in BetweenThreadVariable, and the CheckException after the
                    // call rethrows it on this thread.
                    dispatcher.Invoke(
                        new System.Action(
                        delegate()
                        {
                            try
                            {
                                bDelAlmContain     = chk_DeletedAlmContain.IsChecked.Value;
                                // IsChecked is bool?, and .Value throws when it is null. The catch
                                // records that failure.
                                searchCondition.IsDelAlmContain = chk_DeletedAlmContain.IsChecked.Value;
                            }
                            catch (Exception e)
                            {
                                BetweenThreadVariable.IsException = true;
                                BetweenThreadVariable.Exception = new FaceMatchingException(e);
                            }
                        }));

                    BetweenThreadVariable.CheckException();

                    _htmlsearchCondition = new SearchConditionRT(myFMUnit, cameraList,
                        dispatcher.Invoke(new StringDelegate(this.uCEventTimeStamp1.GetLocalStartDate), null) as string,
                        dispatcher.Invoke(new StringDelegate(this.uCEventTimeStamp1.GetLocalEndDate), null) as string,
                        userid, category, AreaName, detectStatus,selCategoryID,selCategoryName);

                    // Copied so the HTML report states the same deleted-alarm option as the
                    // request.
                    _htmlsearchCondition.IsDelAlmContain = searchCondition.IsDelAlmContain;

                    // A new search starts without paging ids, so the server opens a fresh search
                    // session.
                    x_Mddb_Session_id = null;
                    search_info_id = null;
                }
                else
                {
                    // Page or tab change: the saved condition is replayed, so later edits to the
                    // controls do not change the paged query.
                    guidList = new ArrayList();
                    foreach (TreeInfo treeInfo in searchCondition.guidList)
                    {
                        guidList.Add(treeInfo.guid);
                    }
                    startDate = searchCondition.startDate;
                    endDate = searchCondition.endDate;
                    userid = searchCondition.userid;
                    myFMUnit = searchCondition.FMUnit;
                    bDelAlmContain = searchCondition.IsDelAlmContain;                    
                    detectStatus = searchCondition.detectStatus;
                    selCategoryID = searchCondition.selCategory;
                    selCategoryName = searchCondition.selCategoryName;                    
                }

                //Get information for images
                string ImageUrl = dispatcher.Invoke(new ObjectDelegate(this.uCRtPersonSearchView1.uCRtSearchControl1.GetImgURI), null) as string;
                uCRTAlarmPanel1.uCHTMLCreate1.SetSearch(_htmlsearchCondition, ImageUrl, this.Sdk);

                // Example: a new search asks for "1". An alarm-list page change with searchPage
                // "3" asks for "3", and searchPage is cleared so a later search does not reuse it.
                string page = "1";
                if (searchAlarmList || searchTimeline)
                {
                    page = searchPage;
                    searchPage = null;
                }

                InterfaceHeader returnHeader = new InterfaceHeader();

                //Get Url path of transmission destination
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_HISTORY_CROSS_SEARCH, myFMUnit.IPAddr, myFMUnit.Port);
                // search_info_id and x_Mddb_Session_id are null on a new search. On later pages
                // they carry the values stored from the previous response. The answer comes back
                // with the personal fields decrypted.
                ret = searchCondition.SearchHistory(url, page, search_info_id, x_Mddb_Session_id, returnHeader);

                // Busy or NG: the unit's name label is still updated, then an ErrResult is
                // returned. The response and the paging ids are left unused.
                if (FaceMatchingConst.RES_BUSY == returnHeader.XStatus[0] || FaceMatchingConst.RES_NG == returnHeader.XStatus[0])
                {
                    object[] args = { Properties.Resources.STR_01_075 + ":" + myFMUnit.Name };
                    dispatcher.Invoke(new VoidDelegateParaStr(this.SetMyFMUnitName), args);
                    return new ErrResult(myFMUnit.LogicalId, returnHeader);
                }

                //検索結果なしだと hitCountが「文字列/空白」
                dynamic hitCount = ret.data_count is string ? (string.IsNullOrWhiteSpace(ret.data_count) ? 0 : int.Parse(ret.data_count)) : ret.data_count;
                if (ret != null && hitCount != 0)
                {
                    // The paging ids are updated only when there are hits. A zero-hit page leaves
                    // the stored values unchanged.
                    x_Mddb_Session_id = returnHeader.XMddbSessionId[0];
                    search_info_id = ret.search_info_id;

                    // CheckAccess is true only on the UI thread. The same assignments run directly
                    // there and through Invoke from any other thread.
                    if (this.Dispatcher.CheckAccess())
                    {
                        this.uCTimelinePanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
                        this.uCRTAlarmPanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
                    }
                    else
                    {
                        this.Dispatcher.Invoke(
                            new System.Action(
                            delegate()
                            {
                                this.uCTimelinePanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
                                this.uCRTAlarmPanel1.uCPageControler1.textCurrentPage.IsReadOnly = true;
                            }));
                    }

                    // The alarm panel takes the raw response and the camera list. The timeline
                    // takes converted thumbnails, camera data and true.
                    object[] subArgs = { ret, searchCondition.guidList };
                    ThumbnailObjectClass[] dispData = this.EditRTTimeLineData(ret);
                    SimilarityCameraListObj[] CameraList = EditCameraData(searchCondition.guidList);
                    object[] args2 = { dispData, CameraList, true };
                    // Only the visible tab is filled. The other tab keeps searchedFlg false, as
                    // the search button left it.
                    if (IsAlarmListSelected)
                    {
                        dispatcher.Invoke(new VoidDelegate(this.uCRTAlarmPanel1.DispPanel), subArgs);
                        BetweenThreadVariable.CheckException();
                    }
                    else
                    {
                        dispatcher.Invoke(new VoidDelegate2(this.uCTimelinePanel1.DispPanel), args2);
                        BetweenThreadVariable.CheckException();
                    }

                    // Shows the queried unit's name, prefixed by the resource text, once the
                    // results are on screen.
                    object[] args = { Properties.Resources.STR_01_075 + ":" + myFMUnit.Name };
                    dispatcher.Invoke(new VoidDelegateParaStr(this.SetMyFMUnitName), args);

                    if (this.Dispatcher.CheckAccess())
                    {
                        // Column widths are fitted to the grid's current width after the new rows
                        // are shown.
                        this.uCRTAlarmPanel1.AdjustWidth(this.AlarmListGrid.ActualWidth);
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new System.Action(delegate()
                        {
                            uCRTAlarmPanel1.AdjustWidth(AlarmListGrid.ActualWidth);
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
            finally
            {
                // Runs on success and on failure alike, so the global server version never stays
                // set to this search's server.
                CommonUtil.SettingNotifyItem.FMUnitVersion = myVersion;
            }

            // Returns the response on success, including zero hits. Search only acts on an
            // ErrResult.
            return ret;
        }
    }
}
