using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.DataMng;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using Milestone.Plugins.FaceMatching.Common.DataMng;
using System.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using System.Web;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls.Types;



namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// FaceMatchingEventSearchPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceMatchingEventSearchPageView : ucDateTimeContain, ISearchProcess, ISearchCancel
    {

        /// <summary>
        /// 【実装】検索処理を行います。
        /// </summary>
        /// <returns>
        /// 【成功】jsonオブジェクト
        /// 【失敗】エラーオブジェクト
        /// </returns>
        public object ExecProcess()
        {
            dynamic ret = null;

            try
            {
                // Clears the exception state shared between this worker thread and the UI thread,
                // so that a failure from an earlier search is not rethrown by the CheckException
                // calls below.
                BetweenThreadVariable.Initialize();

                // The worker thread takes the page's culture so that date strings and resource
                // texts match what the UI thread would produce.
                if (System.Threading.Thread.CurrentThread.CurrentCulture != _curCulture)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = _curCulture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = _curUICulture;
                }

                //UIスレッドで取得したいデータ
                System.Windows.Threading.Dispatcher dispatcher = this.Dispatcher;
                // Control values must be read on the UI thread through the dispatcher. Any error
                // raised there is only recorded, and CheckException rethrows it here on the worker
                // thread.
                ArrayList selectCameraInfo = dispatcher.Invoke(new ArrayListDelegate(this.uCCameraTreeView1.GetSelectedCameraData), null) as ArrayList;
                BetweenThreadVariable.CheckException();
                FMUnit myFMUnit = dispatcher.Invoke(new ObjectDelegate(this.uCCameraTreeView1.GetSelectedFMUnit), null) as FMUnit;
                BetweenThreadVariable.CheckException();

                // The server version is set globally from the queried server for this search, and
                // the previous value is kept in myVersion so it can be put back later.
                int myVersion = CommonUtil.SettingNotifyItem.FMUnitVersion;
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

                // The area name is read only when areas are enabled. Otherwise it stays an empty
                // string.
                if (CommonUtil.IsEnableArea(this.Sdk))
                {
                    AreaName = dispatcher.Invoke(new ObjectDelegate(this.uCCameraTreeView1.GetAreaTreeName), null) as string;
                }

                bool bDelAlmContain = false;
                // A new search reads every filter from the controls. A page or view change reuses
                // the saved searchCondition instead.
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

                    // When the server cannot search by category, both category values are null
                    // rather than empty.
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

                    // searchCondition holds the dates used in the request. _htmlsearchCondition
                    // below holds the local dates, which are used only for the HTML output.
                    searchCondition = new SearchConditionRT(myFMUnit, cameraList, startDate, endDate, 
                        userid, category, AreaName, detectStatus,selCategoryID,selCategoryName);

                    // The checkbox has to be read on the UI thread. An exception is stored rather
                    // than thrown, so the CheckException that follows can raise it on this thread.
                    dispatcher.Invoke(
                        new System.Action(
                        delegate()
                        {
                            try
                            {
                                bDelAlmContain     = chk_DeletedAlmContain.IsChecked.Value;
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

                    _htmlsearchCondition.IsDelAlmContain = searchCondition.IsDelAlmContain;

                    // A new search drops the session id and search info id, so the server starts a
                    // fresh search instead of continuing the previous one.
                    x_Mddb_Session_id = null;
                    search_info_id = null;
                }
                else
                {
                    // Saved conditions keep TreeInfo objects, but the request only needs their
                    // guids.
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

                // The first page is requested unless this call is a page request from the alarm
                // list or timeline. searchPage is used once and then cleared.
                string page = "1";
                if (searchAlarmList || searchTimeline)
                {
                    page = searchPage;
                    searchPage = null;
                }

                JsonUtil jsonUtil = new JsonUtil();
                InterfaceHeader returnHeader = new InterfaceHeader();
                // search_info_id and x_Mddb_Session_id are null on a new search. On later pages
                // they carry the values stored from the previous response.
                string requestArgument = jsonUtil.CreateJsonForRTAlarm(page, startDate, endDate, userid, search_info_id, selCategoryID, bDelAlmContain, detectStatus,guidList);

                //Get Url path of transmission destination
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_HISTORY_CROSS_SEARCH, myFMUnit.IPAddr, myFMUnit.Port);
                ret = jsonUtil.JsonToDynamicData(jsonUtil.PostJsonStandardWaitTime(url, requestArgument, returnHeader, x_Mddb_Session_id));

                // When the server answers busy or NG, the server name is still shown. The caller
                // then gets an ErrResult instead of the JSON data.
                if (FaceMatchingConst.RES_BUSY == returnHeader.XStatus[0] || FaceMatchingConst.RES_NG == returnHeader.XStatus[0])
                {
                    object[] args = { Properties.Resources.STR_01_075 + ":" + myFMUnit.Name };
                    dispatcher.Invoke(new VoidDelegateParaStr(this.SetMyFMUnitName), args);
                    return new ErrResult(myFMUnit.LogicalId, returnHeader);
                }

                //検索結果なしだと hitCountが「文字列/空白」
                dynamic hitCount = ret.data_count is string ? int.Parse(ret.data_count) : ret.data_count;
                if (ret != null && hitCount != 0)
                {
                    // These values are stored so that later page requests continue the same search
                    // on the server.
                    x_Mddb_Session_id = returnHeader.XMddbSessionId[0];
                    search_info_id = ret.search_info_id;
                    // The key is derived from the unit's encryption key. When the result is empty,
                    // the personal fields are left as they were received.
                    string encryptKey = jsonUtil.createEncryptKey(myFMUnit.EncryptionKey);
                    foreach (dynamic srcRet in ret.sect_result)
                    {
                        if (!string.IsNullOrEmpty(encryptKey))
                        {
                            // Each field is decrypted in place, and only when it is present and
                            // not null, because records may omit any of them.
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

                    // The page box is locked on the UI thread, either directly or through Invoke,
                    // depending on which thread is running this method.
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

                    // The alarm list takes the raw JSON together with the camera list. The
                    // timeline takes converted thumbnail and camera objects, and the third
                    // argument is true.
                    object[] subArgs = { ret, searchCondition.guidList };
                    ThumbnailObjectClass[] dispData = this.EditRTTimeLineData(ret);
                    SimilarityCameraListObj[] CameraList = EditCameraData(searchCondition.guidList);
                    object[] args2 = { dispData, CameraList, true };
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

                    object[] args = { Properties.Resources.STR_01_075 + ":" + myFMUnit.Name };
                    dispatcher.Invoke(new VoidDelegateParaStr(this.SetMyFMUnitName), args);

                    // The alarm list width is matched to the grid's current width after the panel
                    // has been filled.
                    if (this.Dispatcher.CheckAccess())
                    {
                        this.uCRTAlarmPanel1.AdjustWidth(this.AlarmListGrid.ActualWidth);
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new System.Action(delegate()
                        {
                            uCRTAlarmPanel1.AdjustWidth(AlarmListGrid.ActualWidth);
                        }));
                    }
                    // Puts back the server version that was saved before this search.
                    CommonUtil.SettingNotifyItem.FMUnitVersion = myVersion;
                }
            }
            catch (Exception e)
            {
                // Every failure, including an exception rethrown by CheckException, reaches the
                // caller as a FaceMatchingException.
                throw new FaceMatchingException(e);
            }

            return ret;
        }
    }
}
