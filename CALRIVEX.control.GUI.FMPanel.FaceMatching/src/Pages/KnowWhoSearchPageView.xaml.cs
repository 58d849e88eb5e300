//****************************************************************************
// プロジェクト      FaceMatching
//
// ファイル名        KnowWhoSearchPageView.xaml.cs
//
// 機能概要        誰かも特定タブの画面codebehind
//
//****************************************************************************

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// 誰かも特定タブの画面
    /// </summary>
    public partial class KnowWhoSearchPageView : UserControl, ISearchProcess, ISearchCancel
    {
        /// <summary>
        /// Replaced by a new SearchDialogManager on every Search call, so it only ever refers to
        /// the most recent search dialog.
        /// </summary>
        private SearchDialogManager _objSrchDialogManager;
        private KnowWhoSearchPageViewModel _objViewModel;
        /// <summary>
        /// Captured in the constructor from the constructing thread; ExecProcess and ResultDisp put
        /// these cultures back on their thread when it holds a different CurrentCulture.
        /// </summary>
        private CultureInfo _curCulture;          // カレントカルチャー
        private CultureInfo _curUICulture;        // カレントUIカルチャー


        // イベント処理
        public event UCRTAlarmParts.ContextMenuSelection ThisFaceTo1ClickEvent;
        /// <summary>
        /// This event and ThisFaceTo1ClickEvent are raised only from vm_SetFaceFilterEvent, when
        /// the view model reports Num "2" or "1" respectively.
        /// </summary>
        public event UCRTAlarmParts.ContextMenuSelection ThisFaceTo2ClickEvent;
        /// <summary>
        /// Raised from vm_KnowWhoTabSelectEvent with the view model, not this page, as sender,
        /// before the selected image is applied.
        /// </summary>
        public event EventHandler<EventArgs> KnowWhoTabSelectEvent;

        /// <summary>
        /// サーバの数を取得
        /// </summary>
        public int ServerCount
        {
            get
            {
                // Counts whatever the view model's ServerInfoList holds, so it reflects the list
                // loaded through Initialize.
                return this._objViewModel.ServerInfoList.Count;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KnowWhoSearchPageView()
        {
            InitializeComponent();

            // The handler is attached before DataContext is assigned below, so that assignment
            // already fires it and wires the view model's events; attaching it afterwards would
            // leave the first view model unsubscribed.
            DataContextChanged += (o, e) =>
            {
                // A DataContext that is not a KnowWhoSearchPageViewModel, or null, is ignored and
                // no handlers are attached.
                KnowWhoSearchPageViewModel vm = DataContext as KnowWhoSearchPageViewModel;
                if (vm != null)
                {
                    vm.SetFaceImageFromList += vm_SetFaceImageFromList;
                    vm.SetFaceImageFromSnap += vm_SetFaceImageFromSnap;
                    vm.ShowDtlEvent += vm_ShowDtlEvent;
                    vm.OutPutHtmlEvent += vm_OutPutHtmlEvent;
                    vm.SetFaceFilterEvent += vm_SetFaceFilterEvent;
                    vm.KnowWhoTabSelectEvent += vm_KnowWhoTabSelectEvent;
                    vm.NewRegistEvent += vm_NewRegistEvent;
                    vm.AddRegistEvent += vm_AddRegistEvent;
                    vm.ListOutPutHtmlEvent += vm_ListOutPutHtmlEvent;
                }
            };

            this._objViewModel = new KnowWhoSearchPageViewModel();

            this.DataContext = _objViewModel;

            // Stored so that search work running on another thread can be switched back to the UI
            // thread's culture and format text the same way.
            this._curCulture = Thread.CurrentThread.CurrentCulture;
            this._curUICulture = Thread.CurrentThread.CurrentUICulture;
        }


        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="serverInfo">サーバ情報</param>
        public void Initialize(List<FMUnit> serverInfo)
        {
            try
            {
                // Set before the view model's Initialize so the dispatcher is already assigned
                // during that call; like the other setters here, failures are logged and not
                // rethrown.
                this._objViewModel.UIDispatcher = this.Dispatcher;
                this._objViewModel.Initialize(serverInfo);
            }
            catch(Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 言語セット
        /// </summary>
        /// <param name="langType">言語</param>
        public void SetCulture(int langType)
        {
            try
            {
                // Stored on the view model; the detail and HTML handlers copy LangType, DayType
                // and TimeType from it into each detail view model so those windows format like
                // this page.
                this._objViewModel.LangType = langType;
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 日付形式セット
        /// </summary>
        /// <param name="dayType">日付形式</param>
        /// <param name="timeType">時刻形式</param>
        public void SetDayFormat(int dayType, int timeType)
        {
            try
            {
                this._objViewModel.DayType = dayType;
                this._objViewModel.TimeType = timeType;
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 誰かも特定画面の表示画像設定
        /// </summary>
        /// <param name="img">顔画像</param>
        /// <param name="opeNo">操作番号</param>
        public void SetKnowWhoImage(BitmapImage img, int opeNo, KnowWhoData data)
        {
            try
            {
                // Passes an empty image path to the private overload, which also starts a search
                // when opeNo is 7.
                this.SetKnowWhoImage(img, opeNo, "", data);
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 誰かも特定検索
        /// </summary>
        /// <returns></returns>
        public object ExecProcess()
        {
            object returnObj = null;

            try
            {
                // Initialize runs before the view model call and CheckException after it,
                // bracketing only this search; unlike the UI handlers, any exception is wrapped in
                // FaceMatchingException and rethrown to the caller instead of being logged here.
                BetweenThreadVariable.Initialize();
                // CultureInfo does not overload !=, so this compares references; whenever the
                // thread holds another instance both cultures are reassigned, which leaves the
                // result unchanged when they match in content.
                if (_curCulture != Thread.CurrentThread.CurrentCulture)
                {
                    Thread.CurrentThread.CurrentCulture = _curCulture;
                    Thread.CurrentThread.CurrentUICulture = _curUICulture;
                }

                // Returns whatever the view model produced; null comes back only when the view
                // model itself returns null, since failures are thrown.
                returnObj = this._objViewModel.ExecProcess();

                // サーバーエラー確認
                BetweenThreadVariable.CheckException();
            }
            catch (Exception ex)
            {
                // エラーを上へスロー
                throw new FaceMatchingException(ex);
            }

            return returnObj;
        }


        /// <summary>
        /// 結果描画
        /// </summary>
        /// <param name="data"></param>
        public void ResultDisp(Object data)
        {
            // Same bracket and culture restore as ExecProcess, applied to drawing the result the
            // search returned.
            try
            {
                BetweenThreadVariable.Initialize();
                if (_curCulture != Thread.CurrentThread.CurrentCulture)
                {
                    Thread.CurrentThread.CurrentCulture = _curCulture;
                    Thread.CurrentThread.CurrentUICulture = _curUICulture;
                }

                // 検索結果を描画
                this._objViewModel.ResultDisp(data);

                // サーバーエラー確認
                BetweenThreadVariable.CheckException();
            }
            catch (Exception ex)
            {
                // エラーを上へスロー
                throw new FaceMatchingException(ex);
            }
        }


        /// <summary>
        /// 処理完了
        /// </summary>
        public void CompleteProcess()
        {
            // Completion hook with no work to do on this page.
            ;
        }


        /// <summary>
        /// 誰かも特定検索停止処理
        /// </summary>
        /// <returns></returns>
        public bool ExecCancel()
        {
            try
            {
                // ExceptionCheck
                BetweenThreadVariable.Initialize();

                // Any failure here or from CheckException surfaces as FaceMatchingException, so
                // the method returns true only when cancelling went through without an exception.
                this._objViewModel.ExecCancel();

                // サーバーエラー確認
                BetweenThreadVariable.CheckException();
            }
            catch (Exception ex)
            {
                // エラーを上へスロー
                throw new FaceMatchingException(ex);
            }
            return true;
        }


        /// <summary>
        /// 誰かも特定検索キャンセル処理
        /// </summary>
        /// <returns></returns>
        public void CompleteCancel()
        {
            // Cancel-completion hook with no work to do on this page.
            ;
        }


        /// <summary>
        /// 『Browse』ボタンクリック
        /// </summary>
        private void vm_SetFaceImageFromList(object sender, KnowWhoSearchPageViewModel.SetFaceImageEventArgs e)
        {
            try
            {
                UCRegisterFaceSelectWindow selectFaceImage = new UCRegisterFaceSelectWindow();
                selectFaceImage.SetCulture(e.LangType);
                selectFaceImage.SetDayFormat(e.DayType, e.TimeType);
                selectFaceImage.Owner = Window.GetWindow(this);
                selectFaceImage.ShowDialog();

                // DialogResult is a nullable bool; false or null, as when the window is closed
                // without confirming, leaves the current image untouched.
                if (selectFaceImage.DialogResult == true)
                {
                    // The saved face rectangle from the chosen entry is passed to KnowWhoData as
                    // stored, without conversion.
                    KnowWhoData tmpData = new KnowWhoData(selectFaceImage.saveData.s_face_x, selectFaceImage.saveData.s_face_y, selectFaceImage.saveData.s_face_w, selectFaceImage.saveData.s_face_h);

                    // Uses the private overload so the entry's stored image path travels with the
                    // image; for example ImageNum 3 gives opeNo 3 + 4 = 7, which makes
                    // SetKnowWhoImage start a search right away.
                    this.SetKnowWhoImage(((BitmapImage)selectFaceImage.selectImage.Source), e.ImageNum + 4, selectFaceImage.saveData.s_imagePath, tmpData);
                }
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 『SelectFromVideo』ボタンクリック
        /// </summary>
        private void vm_SetFaceImageFromSnap(object sender, KnowWhoSearchPageViewModel.SetFaceImageEventArgs e)
        {
            try
            {
                //リスト画像選択ダイアログを開く
                UCSelectFaceImage selectFaceImage = new UCSelectFaceImage();
                // The dialog receives the language and date formats carried in the event arguments
                // before it is shown.
                selectFaceImage.SetCulture(e.LangType);
                selectFaceImage.SetDayFormat(e.DayType, e.TimeType);
                selectFaceImage.Owner = Window.GetWindow(this);
                selectFaceImage.ShowDialog();

                // Only resOpe 1 applies the choice; any other value leaves the image unchanged.
                if (selectFaceImage.resOpe == 1)
                {
                    // The selected face rectangle values are turned into strings with ToString
                    // because this KnowWhoData constructor is fed string coordinates here.
                    KnowWhoData tmpData = new KnowWhoData
                        (
                        selectFaceImage.sel_face_x.ToString(),
                        selectFaceImage.sel_face_y.ToString(),
                        selectFaceImage.sel_face_w.ToString(),
                        selectFaceImage.sel_face_h.ToString()
                        );

                    // Goes through the public overload, so the image path stays empty; the same
                    // ImageNum + 4 mapping applies, and an opeNo of 7 starts a search.
                    this.SetKnowWhoImage(((BitmapImage)selectFaceImage.reSource), e.ImageNum + 4, tmpData);
                }

            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 検索ボタン選択時処理
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both operation logs are written before the search starts, so they are recorded
                // even if the search then fails.
                CommonUtil.SetOpeLog(CommonUtil.OpeType.PeopleSrh, string.Empty);

                CommonUtil.OpLog("OPE_LOG_KNOWWHO_START", "OPE_LOG_FORMNAME_FACEWINDOW");
                this.Search();
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
                // Search wraps its failures in FaceMatchingException; they end up here, are
                // logged, and the routed click event is marked handled so it does not travel
                // further up the tree.
                e.Handled = true;       //ルーティングイベント破棄 
            }
        }


        /// <summary>
        /// 詳細ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_ShowDtlEvent(object sender, KnowWhoSearchPageViewModel.KnowWhoDetailsEventArgs e)
        {
            try
            {
                // The whole body runs through Dispatcher.Invoke because it creates windows, which
                // must happen on this control's thread even when the view model raises the event
                // from another thread.
                Action uiDispatcher = () =>
                {
                    try
                    {
                        // A view model error ends the handler after the error dialog, and no
                        // detail window opens.
                        if (e.Error != null)
                        {
                            CommonUtil.ShowErrorDialog(e.Error);
                            return;
                        }

                        KnowWhoDetailsViewModel vm = e.DtlViewModel;
                        // The detail view model gets this page's date, time, summer and language
                        // settings so the detail window shows values in the same formats.
                        vm.DayType = _objViewModel.DayType;
                        vm.Summer = _objViewModel.Summer;
                        vm.TimeType = _objViewModel.TimeType;
                        vm.LangType = _objViewModel.LangType;

                        CommonUtil.SetOpeLog(CommonUtil.OpeType.PersonDtl, string.Empty);

                        CommonUtil.OpLog("OPE_LOG_KNOWWHO_DETAIL", "OPE_LOG_FORMNAME_FACEWINDOW");
                        KnowWhoDetailsWindow wnd = new KnowWhoDetailsWindow(vm);
                        wnd.Owner = Window.GetWindow(this);
                        // ShowDialog is modal, and Dispatcher.Invoke is synchronous, so the thread
                        // that raised the event waits until this window closes.
                        wnd.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        //エラーログ出力
                        ExceptionAfterProc.AfterProc(ex);
                    }
                };
                // The outer catch logs failures of Invoke itself; errors inside the action are
                // already logged by the inner catch.
                Dispatcher.Invoke(uiDispatcher);
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// HTML出力押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_OutPutHtmlEvent(object sender, KnowWhoSearchPageViewModel.KnowWhoDetailsEventArgs e)
        {
            try
            {
                Action uiDispatcher = () =>
                {
                    try
                    {
                        // On error only the dialog is shown and no HTML is produced.
                        if (e.Error != null)
                        {
                            CommonUtil.ShowErrorDialog(e.Error);
                            return;
                        }

                        // The same display settings as for the detail window are copied so the
                        // HTML output uses this page's formats; unlike the detail path, no
                        // operation log is written.
                        KnowWhoDetailsViewModel vm = e.DtlViewModel;
                        vm.DayType = _objViewModel.DayType;
                        vm.Summer = _objViewModel.Summer;
                        vm.TimeType = _objViewModel.TimeType;
                        vm.LangType = _objViewModel.LangType;

                        KnowWhoHTMLCreate knowWhoHTMLCreate = new KnowWhoHTMLCreate(vm);
                        knowWhoHTMLCreate.HTMLOutput();
                    }
                    catch (Exception ex)
                    {
                        //エラーログ出力
                        ExceptionAfterProc.AfterProc(ex);
                    }
                };
                Dispatcher.Invoke(uiDispatcher);
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }



        /// <summary>
        /// 一覧HTML出力押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_ListOutPutHtmlEvent(object sender, EventArgs e)
        {
            try
            {
                Action uiDispatcher = () =>
                {
                    try
                    {
                        // The sender is cast to the page view model because the list output reads
                        // the whole result list from it; a sender of another type throws and is
                        // logged by the inner catch.
                        KnowWhoListHTMLCreate knowWhoHTMLCreate = new KnowWhoListHTMLCreate((KnowWhoSearchPageViewModel)sender);
                        knowWhoHTMLCreate.HTMLOutput();
                    }
                    catch (Exception ex)
                    {
                        //エラーログ出力
                        ExceptionAfterProc.AfterProc(ex);
                    }
                };
                Dispatcher.Invoke(uiDispatcher);

            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        ///『特徴』押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_SetFaceFilterEvent(object sender, KnowWhoSearchPageViewModel.PersonImageEventArgs e)
        {
            try
            {
                Action uiDispatcher = () =>
                {
                    try
                    {
                        if (e.Error != null)
                        {
                            CommonUtil.ShowErrorDialog(e.Error);
                            return;
                        }

                        // Only the strings "1" and "2" pick a target; any other value falls
                        // through the switch and raises nothing.
                        switch (e.Num)
                        {
                            case "1":
                                // Each event is raised only when it has subscribers; the arguments
                                // carry the face image and the face rectangle from e.Data, with
                                // the remaining fields set to null, empty, default DateTime or 0.
                                if (this.ThisFaceTo1ClickEvent != null)
                                {
                                    this.ThisFaceTo1ClickEvent.Invoke(this, new TimelineIconContextMenuEventArgs(null, e.Image, "", new DateTime(), null, e.Data.face_x, e.Data.face_y, e.Data.face_w, e.Data.face_h, 0));
                                }
                                break;

                            case "2":
                                if (this.ThisFaceTo2ClickEvent != null)
                                {
                                    this.ThisFaceTo2ClickEvent.Invoke(this, new TimelineIconContextMenuEventArgs(null, e.Image, "", new DateTime(), null, e.Data.face_x, e.Data.face_y, e.Data.face_w, e.Data.face_h, 0));
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        //エラーログ出力
                        ExceptionAfterProc.AfterProc(ex);
                    }
                };
                Dispatcher.Invoke(uiDispatcher);

            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// ツリーを選択した場合のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_KnowWhoTabSelectEvent(object sender, KnowWhoSearchPageViewModel.PersonImageEventArgs e)
        {
            try
            {
                // External subscribers hear about the selection before the image is applied to
                // this page.
                if(this.KnowWhoTabSelectEvent != null)
                {
                    KnowWhoTabSelectEvent.Invoke(sender, e);
                }

                // Unlike the other view model handlers, this one does not go through
                // Dispatcher.Invoke; a non-numeric Num makes Int32.Parse throw, which is logged
                // and leaves the image unset, and a Num of "7" also starts a search.
                this.SetKnowWhoImage(e.Image, Int32.Parse(e.Num), e.Url, e.Data);
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 新規登録ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_NewRegistEvent(object sender, KnowWhoSearchPageViewModel.PersonImageEventArgs e)
        {
            try
            {
                Action uiDispatcher = () =>
                {
                    try
                    {
                        if (e.Error != null)
                        {
                            // Error dialogs here are owned by the page's window rather than shown
                            // without an owner.
                            CommonUtil.ShowErrorDialog(e.Error, Window.GetWindow(this));
                            return;
                        }

                        //mode_syncの人物数に上限に達していないか
                        string maxStr = CommonUtil.IsRegistMaxOver();
                        // Any result other than REG_MAX_CHK_INRANGE is treated as a message,
                        // wrapped in ErrResult and shown, and the registration window is not
                        // opened.
                        if (maxStr != FaceMatchingConst.REG_MAX_CHK_INRANGE)
                        {
                            CommonUtil.ShowErrorDialog(new ErrResult(maxStr), Window.GetWindow(this));
                            return;
                        }

                        KnowWhoData d = e.Data;

                        // 人物登録画面へ遷移
                        UCRegistFaceImage rfi = new UCRegistFaceImage();
                        // screenClass 0 is the mode this handler uses for a new person, whereas
                        // vm_AddRegistEvent uses 3.
                        rfi.screenClass = 0;
                        rfi.imgSrc = e.Image;
                        rfi.initializeWindow(); // 顔画像を検出してから呼ばないと正常に検出処理されない
                        rfi.evaluation = true;      //登録評価を行う

                        rfi.Owner = Window.GetWindow(this);
                        // The eye and upper-lip positions from the search result are handed to the
                        // registration window as they are.
                        rfi.right_x = d.right_eye_x_position;
                        rfi.right_y = d.right_eye_y_position;
                        rfi.left_x = d.left_eye_x_position;
                        rfi.left_y = d.left_eye_y_position;
                        rfi.upper_lip_x = d.center_upper_lip_x_position;
                        rfi.upper_lip_y = d.center_upper_lip_y_position;
                        // The face rectangle is set only when face_x is present; then y, w and h
                        // are parsed as well, and a non-numeric value throws, is logged, and the
                        // window does not open.
                        if (!String.IsNullOrEmpty(d.face_x))
                        {
                            rfi.facePos_x = Int32.Parse(d.face_x);
                            rfi.facePos_y = Int32.Parse(d.face_y);
                            rfi.facePos_w = Int32.Parse(d.face_w);
                            rfi.facePos_h = Int32.Parse(d.face_h);
                        }
                        rfi.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        //エラーログ出力
                        ExceptionAfterProc.AfterProc(ex);
                    }
                };
                Dispatcher.Invoke(uiDispatcher);

            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 人物に追加ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_AddRegistEvent(object sender, KnowWhoSearchPageViewModel.PersonImageEventArgs e)
        {
            try
            {
                Action uiDispatcher = () =>
                {
                    try
                    {
                        if (e.Error != null)
                        {
                            CommonUtil.ShowErrorDialog(e.Error, Window.GetWindow(this));
                            return;
                        }

                        //ローカル人物名取得・人物追加画面遷移
                        UCRegistFaceImage rfi = new UCRegistFaceImage();
                        // Mode 3 with an empty PersonData and bFaceSelectList set before
                        // initializeWindow, so that call runs with these values already in place.
                        rfi.screenClass = 3;
                        rfi.personData = new PersonData();
                        KnowWhoData d = e.Data;
                        rfi.imgSrc = e.Image;
                        rfi.bFaceSelectList = true;
                        rfi.initializeWindow();
                        // registFaces is read after initializeWindow has run; at or above
                        // MAX_FACE_REGIST the registration window is skipped and the limit message
                        // dialog is shown instead.
                        if (rfi.registFaces < UCRegistFaceImage.MAX_FACE_REGIST)
                        {
                            rfi.Owner = Window.GetWindow(this);
                            rfi.right_x = d.right_eye_x_position;
                            rfi.right_y = d.right_eye_y_position;
                            rfi.left_x = d.left_eye_x_position;
                            rfi.left_y = d.left_eye_y_position;
                            rfi.upper_lip_x = d.center_upper_lip_x_position;
                            rfi.upper_lip_y = d.center_upper_lip_y_position;
                            // Same rule as in new registration: the rectangle is applied only when
                            // face_x is non-empty, and all four values must parse as integers.
                            if (!String.IsNullOrEmpty(d.face_x))
                            {
                                rfi.facePos_x = Int32.Parse(d.face_x);
                                rfi.facePos_y = Int32.Parse(d.face_y);
                                rfi.facePos_w = Int32.Parse(d.face_w);
                                rfi.facePos_h = Int32.Parse(d.face_h);
                            }

                            rfi.ShowDialog();
                        }
                        else
                        {
                            // The message dialog is built from three resource strings, two message
                            // lines and the button caption, and is owned by the page's window.
                            UCDialog ucDialog = new UCDialog();
                            ucDialog.AddMessage(Properties.Resources.STR_03_035, false);
                            ucDialog.AddMessage(Properties.Resources.STR_03_036, false);
                            ucDialog.SetBtnName(Properties.Resources.STR_03_037);
                            ucDialog.Owner = Window.GetWindow(this);
                            ucDialog.ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        //エラーログ出力
                        ExceptionAfterProc.AfterProc(ex);
                    }
                };
                Dispatcher.Invoke(uiDispatcher);
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }


        /// <summary>
        /// 誰かも特定画面の表示画像設定
        /// </summary>
        /// <param name="img">顔画像</param>
        /// <param name="opeNo">操作番号</param>
        /// <param name="url">画像パス</param>
        private void SetKnowWhoImage(BitmapImage img, int opeNo, string url, KnowWhoData data)
        {
            try
            {
                // The view model stores the image first, so the search started below already sees
                // the new image.
                this._objViewModel.SetKnowWhoImage(img, opeNo, url, data);
                // Only opeNo 7 starts a search automatically; other numbers just set the image,
                // for example ImageNum 3 from either picker maps to 7 while ImageNum 1 maps to 5
                // and does not search.
                if (opeNo == 7)
                {
                    // Search throws FaceMatchingException on failure; here that exception is
                    // caught and logged rather than passed to the caller.
                    this.Search();
                }
            }
            catch (Exception ex)
            {
                //エラーログ出力
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        private void Search()
        {
            try
            {
                // A fresh manager is created per search and this page is registered as both the
                // cancel and the process handler, which is how ExecProcess, ResultDisp and
                // ExecCancel get called.
                this._objSrchDialogManager = new SearchDialogManager();
                this._objSrchDialogManager.SetCancel(this);
                this._objSrchDialogManager.SetProcess(this);
                // ShowDialog blocks until the search dialog closes, so the checks below see the
                // finished search.
                this._objSrchDialogManager.ShowDialog();

                // サーバーエラー確認
                BetweenThreadVariable.CheckException();

                // The exact-type comparison matches only ErrResult itself, not a subclass; any
                // other result, including null, shows no error dialog.
                if (this._objSrchDialogManager.GetData() != null && this._objSrchDialogManager.GetData().GetType() == typeof(ErrResult))
                {
                    // The error dialog is owned by CommonUtil.MyWindow, not by the window hosting
                    // this page.
                    CommonUtil.ShowErrorDialog((ErrResult)this._objSrchDialogManager.GetData(), CommonUtil.MyWindow);
                }
            }
            catch (Exception ex)
            {
                // エラーを上へスロー
                throw new FaceMatchingException(ex);
            }
        }
    }
}
