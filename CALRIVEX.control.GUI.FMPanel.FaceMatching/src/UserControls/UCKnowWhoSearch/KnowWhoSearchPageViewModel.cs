/*
 * A partial view model for a face-search screen: it holds the command handlers (Execute/CanExecute
 * pairs) and raises events that hand data to the surrounding UI. The detail and per-item HTML
 * commands start a background thread guarded by _isThreading. That thread fetches person details
 * through SendPersonDetails, builds a KnowWhoDetailsViewModel on the UI thread through
 * UIDispatcher, and raises an event carrying the result or an ErrResult. The register and filter
 * commands fetch the selected item's full-size image inside a dispatcher block, and exceptions
 * raised there are carried back through BetweenThreadVariable. The other-tab commands pack a
 * timeline icon or an alarm into PersonImageEventArgs.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// KnowWho検索画面ViewModel。
    /// </summary>
    public partial class KnowWhoSearchPageViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// 顔認証検索時に使用するサーバ情報
        /// </summary>
        private KnowWhoSearchInfoPanel _objSearchPanel = new KnowWhoSearchInfoPanel();

        /// <summary>
        /// 顔認証一覧画面に返す値
        /// </summary>
        private KnowWhoResultPanel _objResultPanel = new KnowWhoResultPanel();

        /// <summary>
        /// Only its Count is read in this part, by the two SetFaceImage CanExecute handlers. Those
        /// handlers return true only when a server is selected and this list holds at least one
        /// entry.
        /// </summary>
        private ObservableCollection<FMUnit> _lstServerInfo = new ObservableCollection<FMUnit>();

        /// <summary>
        /// 詳細ボタン、HTML出力ボタンの処理の共通部分。KnowWho用データ作成
        /// </summary>
        /// <param name="err">エラー</param>
        /// <returns>KnowWho用データ</returns>        
        private KnowWhoDetailsViewModel GetDetailsViewModel(out ErrResult err)
        {
            // Stays null when the fetch reports an error or the build on the UI thread throws;
            // callers still raise the event when err holds an error, so that error is passed on.
            KnowWhoDetailsViewModel viewModel = null;
            // err is cleared first so that it is null whenever the fetch succeeds, because callers
            // test it against null.
            err = null;

            try
            {
                // BetweenThreadVariable is the shared channel through which the dispatcher block
                // and CheckException pass an exception back to this thread, so it is set up before
                // any step writes into it.
                BetweenThreadVariable.Initialize();
                // socket通信、json変換
                dynamic data = null;
                // data is left dynamic, and its shape is read only later by the KnowWhoDtlData
                // constructor inside the UI-thread block.
                SendPersonDetails(out data, out err);

                // When the fetch reports an error, the UI-thread build is skipped entirely, so the
                // method returns null and err travels back to the caller.
                if (err == null)
                {
                    // UIスレッドで、後処理modで取得した値、表示に必要な値をviewModelに追加
                    UIDispatcher.Invoke((Action)(() =>
                        {
                            // Exceptions are caught inside the block rather than left to escape on
                            // the UI thread; they are stored in BetweenThreadVariable for the
                            // CheckException call after Invoke, which relies on the block having
                            // already run.
                            try
                            {
                                // viewModel is a captured local, assigned here on the UI thread
                                // and read back by the outer method after Invoke returns.
                                viewModel = new KnowWhoDetailsViewModel();
                                // 一覧画面データ
                                viewModel.DataSetting = _objResultPanel.DataSetting;
                                // DataSetting, the detail and search settings, SelectedItem and
                                // ServerInfo are taken as they stand on _objResultPanel when the
                                // block runs.
                                viewModel.DtlSetting = _objResultPanel.DtlSetting;
                                viewModel.DtlSetting = _objResultPanel.DtlSetting;
                                viewModel.SearchInfo = _objResultPanel.SearchInfo;
                                viewModel.SearchSetting = _objResultPanel.SearchSetting;
                                viewModel.SelectedItem = _objResultPanel.SelectedItem;
                                viewModel.ServerInfo = _objResultPanel.ServerInfo;

                                // KnowWho詳細画面デザイン
                                viewModel.DtlFontSize = CommonUtil.GetAsInt("KnowWhoDtlFontSize");
                                // The font size and image size are read from configuration by key
                                // each time details are built, so a changed setting applies to the
                                // next detail view.
                                viewModel.ImageSize = CommonUtil.GetAsInt("KnowWhoDtlImageSize");

                                // HTML出力ボタン可否
                                viewModel.HtmlOutVisibility = this._visHtmlOut;

                                // KnowWho詳細データ
                                viewModel.DtlData = new KnowWhoDtlData(data);
                            }
                            catch (Exception ex)
                            {
                                // The flag is set before the exception object, and CheckException
                                // rethrows from this recorded state on the worker thread.
                                BetweenThreadVariable.IsException = true;
                                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                            }
                        })
                    );

                    // Rethrows the exception recorded on the UI thread, so it reaches the outer
                    // catch, where a viewModel that may already have been assigned is cleared.
                    BetweenThreadVariable.CheckException();
                }
            }
            catch (Exception ex)
            {
                // Handles every failure here and falls through to return null,
                // so callers never see an exception from this method.
                viewModel = null;
                // This is reached by fetch-side exceptions and by the rethrown UI-thread exception
                // alike; both end in a null return.
                ExceptionAfterProc.AfterProc(ex);
            }

            // The possible results are a built view model with err null, null with err set when
            // the fetch failed, or null with err null after an exception.
            return viewModel;
        }

        /// <summary>
        /// 詳細ボタン押下イベント処理。KnowWho詳細画面用UserControlを表示させるイベント呼び出し
        /// </summary>
        private void ShowKnowWhoDetailsWindow()
        {
            // Runs on the worker thread started by ShowDtlEventExecute.
            try
            {
                // KnowWho用データ作成
                ErrResult err = null;
                // err is only ever non-null when viewModel is null; the check below still raises
                // the event in that case, so the event args carry the error.
                KnowWhoDetailsViewModel viewModel = this.GetDetailsViewModel(out err);

                // The event is skipped only when both values are null, which happens after an
                // exception was handled inside GetDetailsViewModel.
                if (this.ShowDtlEvent != null && (viewModel != null || err != null))
                {
                    // detail画面表示
                    this.ShowDtlEvent(this, new KnowWhoDetailsEventArgs(viewModel, err));
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions thrown by event subscribers, which run on this worker thread.
                ExceptionAfterProc.AfterProc(ex);
            }
            finally
            {
                // Clearing the flag in finally lets the detail and HTML commands start again even
                // after a failure, and lets their CanExecute handlers return true again. The flag
                // is set before the thread starts.
                this._isThreading = false;
            }
        }

        /// <summary>
        /// HTML出力処理
        /// </summary>
        private void OutPutHtmlThreadExec()
        {
            // Runs on the worker thread started by OutPutHtmlExecute and follows the same build
            // path as the detail display; the two differ only in which event receives the result.
            try
            {
                // KnowWho用データ作成
                ErrResult err = null;
                KnowWhoDetailsViewModel viewModel = this.GetDetailsViewModel(out err);

                // As with the detail event, a null view model paired with a non-null err is still
                // delivered, so the subscriber can report the error.
                if (this.OutPutHtmlEvent != null && (viewModel != null || err != null))
                {
                    // HTML出力
                    this.OutPutHtmlEvent(this, new KnowWhoDetailsEventArgs(viewModel, err));
                }

            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
            finally
            {
                // This shares _isThreading with the detail command, so neither command can start
                // until this clears the flag.
                this._isThreading = false;
            }
        }

        /// <summary>
        /// 一覧部で選択した顔画像を取得する処理
        /// </summary>
        /// <param name="parameter"></param>
        private void SetFaceImageFromListExecute(object parameter)
        {
            try
            {
                // The event args constructor parses parameter as an integer; a parameter that is
                // not a numeric string throws there, and the event is not raised.
                if (SetFaceImageFromList != null)
                {
                    // The current language, day and time type fields travel with the image number;
                    // for example, the parameter "3" becomes ImageNum 3.
                    SetFaceImageFromList(this, new SetFaceImageEventArgs(_intLangtype, _intDayType, _intTimeType, parameter));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 一覧部で選択した顔画像を取得できるかどうか
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool SetFaceImageFromListCanExecute(object parameter)
        {
            try
            {
                // サーバ情報から参照を受け取ったかどうか
                int count = 0;
                // count stays 0 without a selected server, so the result is false even when
                // _lstServerInfo has entries. With a selected server and two entries, count is 2
                // and the method returns true.
                if (this._objSelectedServer != null)
                {
                    count = this._lstServerInfo.Count;
                }

                return (0 < count);
            }
            catch
            {
                // Any exception disables the command rather than propagating out of CanExecute.
                return false;
            }
        }

        /// <summary>
        /// スナップショット部で選択した顔画像を取得する処理
        /// </summary>
        /// <param name="parameter"></param>
        private void SetFaceImageFromSnapExecute(object parameter)
        {
            // This is the same as the list variant except that SetFaceImageFromSnap is raised; the
            // same int.Parse rule applies to parameter.
            try
            {
                if (SetFaceImageFromSnap != null)
                {
                    SetFaceImageFromSnap(this, new SetFaceImageEventArgs(_intLangtype, _intDayType, _intTimeType, parameter));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// スナップショット部で選択した顔画像を取得できるかどうか
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool SetFaceImageFromSnapCanExecute(object parameter)
        {
            try
            {
                // サーバ情報から参照を受け取ったかどうか
                int count = 0;
                if (this._objSelectedServer != null)
                {
                    // This check is identical to SetFaceImageFromListCanExecute, so both image
                    // sources are enabled and disabled together.
                    count = this._lstServerInfo.Count;
                }

                return (0 < count);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 詳細ボタン押下イベント処理。処理をスレッドに譲る
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowDtlEventExecute(object parameter)
        {
            try
            {
                // 二重起動対策
                if (!_isThreading)
                {
                    // The flag is set before the thread is created and cleared only in the
                    // worker's finally, so a second press during a run does nothing.
                    _isThreading = true;
                    // thread処理
                    _thdSending = new Thread(new ThreadStart(ShowKnowWhoDetailsWindow));
                    // A background thread does not keep the process alive when the application
                    // shuts down.
                    _thdSending.IsBackground = true; // バックグラウンド扱いで
                    _thdSending.Start();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// KnowWho詳細ボタンが押せる条件
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool ShowDtlEventCanExecute(object parameter)
        {
            try
            {
                return (null != this._objResultPanel.SelectedItem) && (!this._isThreading);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// HTML出力ボタン押下イベント処理（一覧画面から）。処理をスレッドに譲る
        /// </summary>
        /// <param name="parameter"></param>
        private void OutPutHtmlExecute(object parameter)
        {
            try
            {
                // 二重起動対策
                if (!this._isThreading)
                {
                    // This uses the same flag and _thdSending field as the detail command, so an
                    // HTML export and a detail fetch never overlap.
                    this._isThreading = true;

                    // thread処理
                    _thdSending = new Thread(new ThreadStart(OutPutHtmlThreadExec));
                    _thdSending.IsBackground = true; // バックグラウンド扱いで
                    _thdSending.Start();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// HTML出力ボタン押下イベント処理（検索一覧全件から）
        /// </summary>
        /// <param name="parameter"></param>
        private void ListOutPutHtmlExecute(object parameter)
        {
            try
            {
                // This runs synchronously on the calling thread with no _isThreading guard, and it
                // passes empty EventArgs; subscribers handle the whole-list export themselves.
                if (this.ListOutPutHtmlEvent != null)
                {
                    // HTML出力
                    this.ListOutPutHtmlEvent(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 一覧画面のHTML出力ボタンが押せる条件
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool OutPutHtmlCanExecute(object parameter)
        {
            try
            {
                // This matches ShowDtlEventCanExecute: a selected row is required and no worker
                // may be running.
                return (null != _objResultPanel.SelectedItem) && (!_isThreading);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// この人のみ表示ボタンが押された際の処理
        /// </summary>
        /// <param name="parameter"></param>
        private void SetFaceFilterEventExecute(object parameter)
        {
            try
            {
                // img and err are captured locals, filled inside the dispatcher block and read
                // afterwards on this thread.
                BitmapImage img = null;
                ErrResult err = null;
                UIDispatcher.Invoke((Action)(() =>
                {
                    // バイナリ取得
                    try
                    {
                        // With no selected item, this throws inside the block; the exception is
                        // recorded, rethrown by CheckException and handled by the outer catch, so
                        // the event is not raised.
                        _objResultPanel.SelectedItem.GetOriginalSizeImage(out img, out err);
                    }
                    catch (Exception ex)
                    {
                        BetweenThreadVariable.IsException = true;
                        BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                    }
                }));
                BetweenThreadVariable.CheckException();

                if (SetFaceFilterEvent != null)
                {
                    // parameter is cast to string and becomes Num, and the selected item is passed
                    // as Data. A non-string parameter throws here and the event is not raised.
                    SetFaceFilterEvent(this, new PersonImageEventArgs(img, err, (string)parameter, _objResultPanel.SelectedItem));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 新規登録ボタンが押された際の処理
        /// </summary>
        /// <param name="parameter"></param>
        private void NewRegistEventExecute(object parameter)
        {
            try
            {
                BitmapImage img = null;
                ErrResult err = null;
                UIDispatcher.Invoke((Action)(() =>
                {
                    // バイナリ取得
                    try
                    {
                        // This image fetch is the same as in SetFaceFilterEventExecute; only the
                        // raised event and the missing Num differ.
                        _objResultPanel.SelectedItem.GetOriginalSizeImage(out img, out err);
                    }
                    catch (Exception ex)
                    {
                        BetweenThreadVariable.IsException = true;
                        BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                    }
                }));
                BetweenThreadVariable.CheckException();

                if (NewRegistEvent != null)
                {
                    // This uses the three-argument constructor, so Num stays null in the args.
                    NewRegistEvent(this, new PersonImageEventArgs(img, err, _objResultPanel.SelectedItem));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 選択リストに登録ボタンが押された際の処理
        /// </summary>
        /// <param name="parameter"></param>
        private void AddRegistEventExecute(object parameter)
        {
            try
            {
                BitmapImage img = null;
                ErrResult err = null;
                UIDispatcher.Invoke((Action)(() =>
                {
                    // バイナリ取得
                    try
                    {
                        _objResultPanel.SelectedItem.GetOriginalSizeImage(out img, out err);
                    }
                    catch (Exception ex)
                    {
                        BetweenThreadVariable.IsException = true;
                        BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                    }
                }));
                BetweenThreadVariable.CheckException();

                if (AddRegistEvent != null)
                {
                    // This is identical to NewRegistEventExecute except that AddRegistEvent is
                    // raised.
                    AddRegistEvent(this, new PersonImageEventArgs(img, err,_objResultPanel.SelectedItem));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// この人のみ表示ボタンが押せる条件
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool SetFaceFilterEventCanExecute(object parameter)
        {
            try
            {
                // Like the detail and HTML conditions, this is false while a background detail or
                // HTML run holds _isThreading.
                return (null != _objResultPanel.SelectedItem) && (!_isThreading);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 他機能タブにフィルタ条件を設定する処理(検索条件１)
        /// </summary>
        /// <param name="parameter"></param>
        private void SetFilter1ByOtherTabEventExecute(object parameter)
        {
            try
            {
                PersonImageEventArgs arg = null;

                // Only timeline icons and alarms are accepted; for any other parameter, arg stays
                // null and no event is raised.
                if (parameter is UCTimeLineIcon)
                {
                    UCTimeLineIcon icon = (UCTimeLineIcon)parameter;
                    // The face rectangle is copied from the icon, so the receiving tab gets both
                    // the thumbnail and the face region.
                    KnowWhoData data = new KnowWhoData(icon.face_x, icon.face_y, icon.face_w, icon.face_h);
                    // The three other-tab handlers differ only in the Num string passed here and
                    // for alarms ("5", "6" and "7"), and each raises KnowWhoTabSelectEvent.
                    arg = new PersonImageEventArgs(icon, "5", data);
                }
                else if (parameter is RTAlarmDataList)
                {
                    // Alarm args carry the matching face image and URI but no face rectangle, so
                    // Data stays null.
                    arg = new PersonImageEventArgs((RTAlarmDataList)parameter, "5");
                }

                if (KnowWhoTabSelectEvent != null && arg != null)
                {
                    KnowWhoTabSelectEvent(this, arg);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 他機能タブにフィルタ条件を設定する処理(検索条件２)
        /// </summary>
        /// <param name="parameter"></param>
        private void SetFilter2ByOtherTabEventExecute(object parameter)
        {
            try
            {
                PersonImageEventArgs arg = null;

                if (parameter is UCTimeLineIcon)
                {
                    UCTimeLineIcon icon = (UCTimeLineIcon)parameter;
                    KnowWhoData data = new KnowWhoData(icon.face_x, icon.face_y, icon.face_w, icon.face_h);
                    arg = new PersonImageEventArgs(icon, "6", data);
                }
                else if (parameter is RTAlarmDataList)
                {
                    arg = new PersonImageEventArgs((RTAlarmDataList)parameter, "6");
                }

                if (KnowWhoTabSelectEvent != null && arg != null)
                {
                    KnowWhoTabSelectEvent(this, arg);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 他機能タブにフィルタ条件を設定する処理(クイック検索１)
        /// </summary>
        /// <param name="parameter"></param>
        private void QuickSearchEventExecute(object parameter)
        {
            try
            {
                PersonImageEventArgs arg = null;

                if (parameter is UCTimeLineIcon)
                {
                    UCTimeLineIcon icon = (UCTimeLineIcon)parameter;
                    KnowWhoData data = new KnowWhoData(icon.face_x, icon.face_y, icon.face_w, icon.face_h);
                    arg = new PersonImageEventArgs(icon, "7", data);
                }
                else if (parameter is RTAlarmDataList)
                {
                    arg = new PersonImageEventArgs((RTAlarmDataList)parameter, "7");
                }

                if (KnowWhoTabSelectEvent != null && arg != null)
                {
                    KnowWhoTabSelectEvent(this, arg);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 他機能タブにフィルタ条件を設定する条件
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool SetFilterByOtherTabEventCanExecute(object parameter)
        {
            try
            {
                // サーバが利用可能かどうか
                return CommonUtil.IsKnowWhoServerEnabled;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 人物画像イベント引数
        /// </summary>
        public class PersonImageEventArgs : EventArgs
        {
            /// <summary>
            /// 人物画像
            /// </summary>
            public BitmapImage Image { get; private set; }

            /// <summary>
            /// URL[Snapshot]
            /// </summary>
            public string Url { get; private set; }

            /// <summary>
            /// エラー[List]
            /// </summary>
            public ErrResult Error { get; private set; }

            /// <summary>
            /// ナンバー数
            /// </summary>
            public string Num { get; private set; }

            /// <summary>
            /// 顔矩形座標
            /// </summary>
            public KnowWhoData Data { get; private set; }

            /// <summary>
            /// KnowWho詳細イベント(List)
            /// </summary>
            /// <param name="img"></param>
            /// <param name="err"></param>
            public PersonImageEventArgs(BitmapImage img, ErrResult err, string num, KnowWhoData data)
            {
                // This List-side constructor leaves Url null.
                this.Image = img;
                this.Error = err;
                this.Num = num;
                this.Data = data;
            }

            /// <summary>
            /// KnowWho詳細イベント(Snapshot)
            /// </summary>
            /// <param name="icon"></param>
            public PersonImageEventArgs(UCTimeLineIcon icon, string num, KnowWhoData data)
            {
                // The thumbnail and its URI come from the icon; Error is left null.
                this.Image = icon.Thumbnail;
                this.Url = icon.thumbnailUri;
                this.Num = num;
                this.Data = data;
            }

            /// <summary>
            /// アラーム(アラーム、FREナビタブ用)
            /// </summary>
            /// <param name="alarm"></param>
            public PersonImageEventArgs(RTAlarmDataList alarm, string num)
            {
                // Alarm args leave both Error and Data null.
                this.Image = alarm.matchingFace;
                this.Url = alarm.matchingFaceUri;
                this.Num = num;
            }

            /// <summary>
            /// KnowWho詳細イベント(Snapshot)(起動時のみ)
            /// </summary>
            /// <param name="img"></param>
            public PersonImageEventArgs(BitmapImage img, ErrResult err, KnowWhoData data)
            {
                // Num and Url stay null here; NewRegistEventExecute and AddRegistEventExecute use
                // this form.
                this.Image = img;
                this.Error = err;
                this.Data = data;
            }
        }

        /// <summary>
        /// 設定された取得先の画像を取得する処理のイベント引数
        /// </summary>
        public class SetFaceImageEventArgs : EventArgs
        {
            /// <summary>
            /// プロパティ
            /// </summary>            
            public int LangType { get; private set; }
            /// <summary>
            /// DayType and TimeType are copied from the view model's _intDayType and _intTimeType
            /// at the moment the event is raised.
            /// </summary>
            public int DayType { get; private set; }
            public int TimeType { get; private set; }
            public int ImageNum { get; private set; }

            public SetFaceImageEventArgs(int lang, int day, int time, object imgNum)
            {
                this.LangType = lang;
                this.DayType = day;
                this.TimeType = time;
                // A non-string imgNum throws InvalidCastException, and null or non-numeric text
                // makes int.Parse throw. Either way the event is not raised, because the caller
                // catches the exception.
                this.ImageNum = int.Parse((String)imgNum);
            }
        }

        /// <summary>
        /// 詳細ボタン、HTML出力ボタンの処理の共通部分。KnowWho用データ作成。EventArgs
        /// </summary>
        public class KnowWhoDetailsEventArgs : EventArgs
        {
            /// <summary>
            /// Either property may be null: the view model is null when the fetch reported an
            /// error, and Error is null on success.
            /// </summary>
            public KnowWhoDetailsViewModel DtlViewModel { get; private set; }
            public ErrResult Error { get; private set; }
            public KnowWhoDetailsEventArgs(KnowWhoDetailsViewModel vm, ErrResult err)
            {
                this.DtlViewModel = vm;
                this.Error = err;
            }
        }
    }
}
