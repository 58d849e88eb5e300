using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// KnowWho検索画面ViewModel: servers, display settings, the search itself and the commands.
    /// Every request goes to the selected face server's person-search interface: with the
    /// conditions (the search), or by ID with display_item=1 (the display settings when no ID is
    /// given, one person's details otherwise).
    /// </summary>
    public partial class KnowWhoSearchPageViewModel : NotifyPropertyChangedBase
    {
        #region イベント
        public event EventHandler<SetFaceImageEventArgs> SetFaceImageFromList;
        public event EventHandler<SetFaceImageEventArgs> SetFaceImageFromSnap;
        public event EventHandler<KnowWhoDetailsEventArgs> ShowDtlEvent;
        public event EventHandler<KnowWhoDetailsEventArgs> OutPutHtmlEvent;
        public event EventHandler<EventArgs> ListOutPutHtmlEvent;
        public event EventHandler<PersonImageEventArgs> SetFaceFilterEvent;
        public event EventHandler<PersonImageEventArgs> KnowWhoTabSelectEvent;
        public event EventHandler<PersonImageEventArgs> NewRegistEvent;
        public event EventHandler<PersonImageEventArgs> AddRegistEvent;
        #endregion

        #region フィールド
        /// <summary>詳細・HTML出力の取得スレッド実行中</summary>
        private bool _isThreading = false;
        private Thread _thdSending;

        private int _intLangtype;
        private int _intDayType;
        private int _intTimeType;

        /// <summary>検索先サーバ</summary>
        private FMUnit _objSelectedServer;

        /// <summary>HTML出力ボタンの表示 (setting FaceAlarmFileOutput)</summary>
        private Visibility _visHtmlOut = Visibility.Collapsed;

        /// <summary>選択サーバの一覧・詳細表示設定</summary>
        private KnowWhoDataSetting _objDataSetting;
        private KnowWhoDtlDataSetting _objDtlSetting;

        /// <summary>実行中の検索の条件とサーバ (handed to the result in ResultDisp)</summary>
        private KnowWhoSearchInfo _objSearchingInfo;
        private FMUnit _objSearchingServer;
        #endregion

        #region プロパティ
        /// <summary>人物検索に対応したサーバ</summary>
        public ObservableCollection<FMUnit> ServerInfoList
        {
            get { return _lstServerInfo; }
        }

        /// <summary>
        /// 検索先サーバ: a change loads that server's display settings.
        /// </summary>
        public FMUnit SelectedServer
        {
            get { return _objSelectedServer; }
            set
            {
                _objSelectedServer = value;
                this.RaisePropertyChanged("SelectedServer");
                LoadDisplaySetting();
                RaiseCommandStates();
            }
        }

        /// <summary>検索条件パネル</summary>
        public KnowWhoSearchInfoPanel SearchPanel
        {
            get { return _objSearchPanel; }
        }

        /// <summary>検索結果パネル</summary>
        public KnowWhoResultPanel ResultPanel
        {
            get { return _objResultPanel; }
        }

        public Visibility HtmlOutVisibility
        {
            get { return _visHtmlOut; }
        }

        public int LangType
        {
            get { return _intLangtype; }
            set { _intLangtype = value; this.RaisePropertyChanged("LangType"); }
        }

        public int DayType
        {
            get { return _intDayType; }
            set { _intDayType = value; this.RaisePropertyChanged("DayType"); }
        }

        public int TimeType
        {
            get { return _intTimeType; }
            set { _intTimeType = value; this.RaisePropertyChanged("TimeType"); }
        }

        /// <summary>サマータイム判定Flag (1: daylight saving time now)</summary>
        public int Summer
        {
            get { return DateTime.Now.IsDaylightSavingTime() ? 1 : 0; }
        }

        public ICommand SetFaceImageFromListCommand { get; private set; }
        public ICommand SetFaceImageFromSnapCommand { get; private set; }
        public ICommand ShowDtlCommand { get; private set; }
        public ICommand OutPutHtmlCommand { get; private set; }
        public ICommand ListOutPutHtmlCommand { get; private set; }
        public ICommand SetFaceFilterCommand { get; private set; }
        public ICommand NewRegistCommand { get; private set; }
        public ICommand AddRegistCommand { get; private set; }
        public ICommand SetFilter1ByOtherTabCommand { get; private set; }
        public ICommand SetFilter2ByOtherTabCommand { get; private set; }
        public ICommand QuickSearchCommand { get; private set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KnowWhoSearchPageViewModel()
        {
            SetFaceImageFromListCommand = new DelegateCommand { ExecuteHandler = SetFaceImageFromListExecute, CanExecuteHandler = SetFaceImageFromListCanExecute };
            SetFaceImageFromSnapCommand = new DelegateCommand { ExecuteHandler = SetFaceImageFromSnapExecute, CanExecuteHandler = SetFaceImageFromSnapCanExecute };
            ShowDtlCommand = new DelegateCommand { ExecuteHandler = ShowDtlEventExecute, CanExecuteHandler = ShowDtlEventCanExecute };
            OutPutHtmlCommand = new DelegateCommand { ExecuteHandler = OutPutHtmlExecute, CanExecuteHandler = OutPutHtmlCanExecute };
            // The list output needs a result too, which always has its first person selected.
            ListOutPutHtmlCommand = new DelegateCommand { ExecuteHandler = ListOutPutHtmlExecute, CanExecuteHandler = OutPutHtmlCanExecute };
            SetFaceFilterCommand = new DelegateCommand { ExecuteHandler = SetFaceFilterEventExecute, CanExecuteHandler = SetFaceFilterEventCanExecute };
            NewRegistCommand = new DelegateCommand { ExecuteHandler = NewRegistEventExecute, CanExecuteHandler = RegistEventCanExecute };
            AddRegistCommand = new DelegateCommand { ExecuteHandler = AddRegistEventExecute, CanExecuteHandler = RegistEventCanExecute };
            SetFilter1ByOtherTabCommand = new DelegateCommand { ExecuteHandler = SetFilter1ByOtherTabEventExecute, CanExecuteHandler = SetFilterByOtherTabEventCanExecute };
            SetFilter2ByOtherTabCommand = new DelegateCommand { ExecuteHandler = SetFilter2ByOtherTabEventExecute, CanExecuteHandler = SetFilterByOtherTabEventCanExecute };
            QuickSearchCommand = new DelegateCommand { ExecuteHandler = QuickSearchEventExecute, CanExecuteHandler = SetFilterByOtherTabEventCanExecute };

            // The result buttons follow the selected person.
            _objResultPanel.PropertyChanged += (o, e) =>
            {
                if (e.PropertyName == "SelectedItem")
                {
                    RaiseCommandStates();
                }
            };
        }

        #region 公開メソッド
        /// <summary>
        /// 初期化: keeps the servers whose licence allows the person search and selects the first.
        /// UIDispatcher must be set before.
        /// </summary>
        /// <param name="serverInfo">サーバ情報</param>
        public void Initialize(List<FMUnit> serverInfo)
        {
            _objResultPanel.UIDispatcher = this.UIDispatcher;
            _visHtmlOut = CommonUtil.IsFaceAlarmFileOutput ? Visibility.Visible : Visibility.Collapsed;
            this.RaisePropertyChanged("HtmlOutVisibility");

            _lstServerInfo.Clear();
            if (serverInfo != null)
            {
                foreach (FMUnit unit in serverInfo)
                {
                    if (unit != null && CommonUtil.GetPeopleServerSupport(unit.IPAddr, unit.Port))
                    {
                        _lstServerInfo.Add(unit);
                    }
                }
            }
            this.SelectedServer = (_lstServerInfo.Count > 0) ? _lstServerInfo[0] : null;
        }

        /// <summary>
        /// 検索用画像登録 (opeNo: KnowWhoSearchInfoPanelTypes.OpeNo)
        /// </summary>
        public void SetKnowWhoImage(BitmapImage img, int opeNo, string url, KnowWhoData data)
        {
            _objSearchPanel.SetKnowWhoImage(img, opeNo, url, data);
        }

        /// <summary>
        /// 検索 (worker thread): the answer of the selected server, or its ErrResult; null when no
        /// server is selected.
        /// </summary>
        public object ExecProcess()
        {
            FMUnit server = _objSelectedServer;
            if (server == null)
            {
                return null;
            }

            // The conditions and their images belong to the UI thread.
            KnowWhoSearchInfo info = null;
            string json = null;
            UIDispatcher.Invoke((Action)(() =>
            {
                try
                {
                    info = CopySearchInfo(_objSearchPanel.KnowWhoSearchInfo);
                    json = new JsonUtil().CreateJsonForKnowWhoSearch("1", info.ID, info.Name1, info.Name2, info.Name3,
                        info.IsGroupAllChecked ? null : info.CheckedGroup,
                        (info.SelectedGender == null) ? null : info.SelectedGender.SendValue,
                        info.SendFace1, info.Face1Uri, info.SendFace2, info.Face2Uri, null,
                        info.face1_x, info.face1_y, info.face1_w, info.face1_h,
                        info.face2_x, info.face2_y, info.face2_w, info.face2_h);
                }
                catch (Exception ex)
                {
                    BetweenThreadVariable.IsException = true;
                    BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                }
            }));
            BetweenThreadVariable.CheckException();

            _objResultPanel.ClearKnowWhoResult();

            ErrResult err;
            dynamic data = PostKnowWho(server, json, true, out err);
            if (err != null)
            {
                return err;
            }
            _objSearchingInfo = info;
            _objSearchingServer = server;
            return data;
        }

        /// <summary>
        /// 結果描画 (worker thread): the result takes the conditions, the server and the display
        /// settings it was searched with.
        /// </summary>
        public void ResultDisp(object data)
        {
            UIDispatcher.Invoke((Action)(() =>
            {
                _objResultPanel.ServerInfo = _objSearchingServer;
                _objResultPanel.SearchInfo = _objSearchingInfo;
                _objResultPanel.SearchSetting = _objSearchPanel.KnowWhoSearchSetting;
                _objResultPanel.DataSetting = _objDataSetting;
                _objResultPanel.DtlSetting = _objDtlSetting;
            }));
            _objResultPanel.SetKnowWhoResult(data);
        }

        /// <summary>
        /// 検索停止: the aborted search leaves no result.
        /// </summary>
        public void ExecCancel()
        {
            _objResultPanel.ClearKnowWhoResult();
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 詳細データ取得 (request by the selected person's ID and search id).
        /// </summary>
        private void SendPersonDetails(out dynamic data, out ErrResult err)
        {
            KnowWhoData item = _objResultPanel.SelectedItem;
            data = PostKnowWho(_objResultPanel.ServerInfo, new JsonUtil().CreateJsonForKnowWhoSearch_ByID(item.ID, item.SearchInfoId), false, out err);
        }

        /// <summary>
        /// 表示設定取得: the request by ID without an ID answers the captions and visibility of the
        /// search conditions (search_item), of the list (list_item) and of the details
        /// (detail_item). Without an answer there are no settings.
        /// </summary>
        private void LoadDisplaySetting()
        {
            dynamic data = null;
            try
            {
                if (_objSelectedServer != null)
                {
                    ErrResult err;
                    data = PostKnowWho(_objSelectedServer, new JsonUtil().CreateJsonForKnowWhoSearch_ByID(null, null), false, out err);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
            if (data == null)
            {
                _objSearchPanel.KnowWhoSearchSetting = null;
                _objDataSetting = null;
                _objDtlSetting = null;
                return;
            }
            // A list that is missing leaves every item of its setting hidden.
            _objSearchPanel.KnowWhoSearchSetting = new KnowWhoSearchSetting(data.IsDefined("search_item") ? data.search_item : null);
            _objDataSetting = new KnowWhoDataSetting(data.IsDefined("list_item") ? data.list_item : null);
            _objDtlSetting = new KnowWhoDtlDataSetting(data.IsDefined("detail_item") ? data.detail_item : null);
        }

        /// <summary>
        /// 人物検索要求 (the answer; null with err set when the server refuses or fails).
        /// </summary>
        private static dynamic PostKnowWho(FMUnit server, string json, bool longWait, out ErrResult err)
        {
            err = null;
            JsonUtil ju = new JsonUtil();
            InterfaceHeader header = new InterfaceHeader();
            string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_PERSON_SEARCH, server.IPAddr, server.Port);
            string res = longWait
                ? ju.PostJsonFaceSearch(url, json, header, CommonUtil.GetSessionId(), false)
                : ju.PostJsonStandardWaitTime(url, json, header, CommonUtil.GetSessionId());
            if (FaceMatchingConst.RES_OK != header.XStatus[0])
            {
                err = new ErrResult(server.LogicalId, header);
                return null;
            }
            return ju.JsonToDynamicData(res);
        }

        /// <summary>
        /// 検索条件の写し: later edits of the panel do not change a shown result's conditions.
        /// </summary>
        private static KnowWhoSearchInfo CopySearchInfo(KnowWhoSearchInfo src)
        {
            KnowWhoSearchInfo dst = new KnowWhoSearchInfo
            {
                Face1 = src.SendFace1, Face1Uri = src.Face1Uri, Face2 = src.SendFace2, Face2Uri = src.Face2Uri,
                Name1 = src.Name1, Name2 = src.Name2, Name3 = src.Name3, ID = src.ID,
                SelectedGender = src.SelectedGender, IsGroupAllChecked = src.IsGroupAllChecked,
                face1_x = src.face1_x, face1_y = src.face1_y, face1_w = src.face1_w, face1_h = src.face1_h,
                face2_x = src.face2_x, face2_y = src.face2_y, face2_w = src.face2_w, face2_h = src.face2_h
            };
            dst.CheckedGroup.AddRange(src.CheckedGroup);
            return dst;
        }

        /// <summary>
        /// 登録ボタンが押せる条件: registration permitted and a person selected.
        /// </summary>
        private bool RegistEventCanExecute(object parameter)
        {
            return CommonUtil.FaceRegistPermission() && SetFaceFilterEventCanExecute(parameter);
        }

        /// <summary>
        /// The commands' states are asked again (server or selection changed).
        /// </summary>
        private void RaiseCommandStates()
        {
            foreach (ICommand command in new ICommand[] { SetFaceImageFromListCommand, SetFaceImageFromSnapCommand, ShowDtlCommand,
                OutPutHtmlCommand, ListOutPutHtmlCommand, SetFaceFilterCommand, NewRegistCommand, AddRegistCommand })
            {
                ((DelegateCommand)command).RaiseCanExecuteChanged();
            }
        }
        #endregion
    }
}
