/*
 * Runs a caller-supplied output process on a background thread while a modal progress dialog
 * blocks the calling thread, then closes that dialog from the worker through its Dispatcher.
 * SetProcess and SetCancel must be called before ShowDialog, and GetState and GetData are read
 * after it returns. The worker's result is kept in resData, and the outcome goes into a static
 * state field. A cancel-button click aborts the worker and any pending search web client, then
 * asks IOutputCancel whether the stop succeeded. Exceptions are never rethrown: they are stored in
 * BetweenThreadVariable for other code to check.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// The state field is static, so every instance shares it, and a second manager overwrites the
    /// outcome of the first; volatile makes writes from the worker thread visible to the UI thread.
    /// </summary>
    public class OutputDialogManager
    {
        // 終了State
        private static volatile OutputDialogState state = OutputDialogState.INIT;
        // スレッド
        private Thread threadOutput = null;
        // Progressダイアログ
        private UCOutputDialog dialog = new UCOutputDialog();
        // 戻り値
        private object resData = null;
        // キャンセルインターフェース
        private IOutputCancel execCancel = null;
        // 実行インターフェース
        private IOutputProcess execProcess = null;

        public OutputDialogManager()
        {
        }

        /// <summary>
        /// Progressダイアログクローズデリゲート
        /// </summary>
        private delegate void DialogCloseDelegate();

        /// <summary>
        /// 処理設定
        /// </summary>
        /// <param name="execProcess"></param>
        public void SetProcess(IOutputProcess execProcess)
        {
            this.execProcess = execProcess;
        }

        /// <summary>
        /// キャンセル設定
        /// </summary>
        /// <param name="execCancel"></param>
        public void SetCancel(IOutputCancel execCancel)
        {
            this.execCancel = execCancel;
        }

        /// <summary>
        /// 状態取得
        /// </summary>
        /// <returns>state</returns>
        public OutputDialogState GetState()
        {
            return state;
        }

        /// <summary>
        /// 戻り値
        /// </summary>
        /// <returns></returns>
        public object GetData()
        {
            return resData;
        }


        /// <summary>
        /// Output中ダイアログ表示
        /// </summary>
        public void ShowDialog()
        {
            try
            {
                // The worker starts before ShowDialog blocks, so Exec may already be running while
                // the dialog is still opening.
                threadOutput = new Thread(this.Exec);
                threadOutput.IsBackground = true;
                threadOutput.Start();

                // The handler is attached once for each ShowDialog call, so calling ShowDialog
                // again on the same instance adds a second handler to the same dialog.
                dialog.OutputCancelClick += new UCOutputDialog.CancelOKClick(ChangeStateCancel);

                state = OutputDialogState.SHOW;
                
                dialog.Owner = CommonUtil.MyWindow;

                // This blocks until Exec or ChangeStateCancel closes the dialog, so the state and
                // data are final only after this returns.
                dialog.ShowDialog();
                
            }
            catch (Exception ex)
            {
                // The failure is recorded instead of thrown, so the caller must check
                // BetweenThreadVariable.IsException after ShowDialog.
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
            }
        }


        /// <summary>
        /// Output中ダイアログ警告テキスト設定
        /// </summary>
        public void SetWarnigText()
        {
            try
            {
                // Unlike DispProgressBar, there is no Dispatcher check here, and any exception
                // from touching the control is only recorded.
                dialog.label2.Text = Properties.Resources.STR_SEARCH_LONGTIME;

            }
            catch (Exception ex)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
            }


        }

        /// <summary>
        /// プログレスバー表示指定
        /// </summary>
        public void DispProgressBar(bool fShow)
        {
            //UIスレッドからの操作でない場合はUIスレッドからの操作に切り替える
            if (!dialog.Dispatcher.CheckAccess())
            {
                // Invoke runs synchronously on the dialog's thread, and return stops this call
                // from also touching the control from the wrong thread.
                dialog.Dispatcher.Invoke(new Action(() => this.DispProgressBar(fShow)));
                return;
            }

            if (fShow == true)
            {
                dialog.progressOutput.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed keeps the bar's layout space, so the dialog does
                // not resize.
                dialog.progressOutput.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// プログレスバー進捗表示
        /// </summary>
        public void SetProgValue(int progvalue, int max, int min)
        {
            //UIスレッドからの操作でない場合はUIスレッドからの操作に切り替える
            if (!dialog.Dispatcher.CheckAccess())
            {
                dialog.Dispatcher.Invoke(new Action(() => this.SetProgValue(progvalue, max, min)));
                return;
            }

            if (dialog.progressOutput.IsIndeterminate == true)
            {
                // Setting a value is pointless while the bar is indeterminate, so it is switched
                // to determinate first and pumped once so the change renders.
                dialog.progressOutput.IsIndeterminate = false;
                DoEvents();
            }

            // An inverted range collapses to a single point: min 10 and max 5 becomes 10..10, and
            // every value is then clamped to 10.
            if (min > max)
            {
                max = min;
            }
            dialog.progressOutput.Minimum = min;
            dialog.progressOutput.Maximum = max;

            // The value is clamped into [min, max], so with min 0 and max 100 a value of 150 is
            // shown as 100 and -5 is shown as 0.
            if (progvalue < min)
            {
                progvalue = min;
            }
            if (progvalue > max)
            {
                progvalue = max;
            }
            dialog.progressOutput.Value = progvalue;
            DoEvents();
        }

        /// <summary>
        /// プログレスバーの更新
        /// </summary>
        /// <returns>なし</returns>
        private void DoEvents()
        {
            try
            {
                // A nested frame that exits when a Background-priority callback runs, so every
                // higher-priority item queued before it, such as rendering, is processed first.
                DispatcherFrame frame = new DispatcherFrame();
                DispatcherOperationCallback callback = (obj) =>
                {
                    ((DispatcherFrame)obj).Continue = false;
                    return null;
                };
                // CurrentDispatcher is the dialog's dispatcher here because SetProgValue only
                // reaches this call after switching to the UI thread.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, callback, frame);
                Dispatcher.PushFrame(frame);

            }
            catch
            {
                // メインスレッドでバックグラウンド処理しているため.
            }
        }


        /// <summary>
        /// キャンセルボタンDoユーザーコントロールイベントハンドラ
        /// </summary>
        /// <returns>なし</returns>
        private void ChangeStateCancel()
        {
            try
            {
                //顔画像検索結果非同期処理
                if (CommonUtil.SearchWebClient != null)
                {
                    // The shared client is nulled so no other code aborts or reuses a cancelled
                    // request.
                    CommonUtil.SearchWebClient.Abort();
                    CommonUtil.SearchWebClient = null;
                }

                //画像ビューワ表示用非同期処理
                threadOutput.Abort();
                // Aborting raises ThreadAbortException in Exec, which Exec swallows, so Exec's own
                // closing and CompleteProcess steps are skipped.
                threadOutput = null;


                // Without a cancel handler the state is not changed, so it stays SHOW after the
                // dialog closes.
                if (execCancel != null)
                {

                    if (execCancel.ExecCancel() == true)
                    {
                        state = OutputDialogState.CLOSE;
                    }
                    else
                    {
                        state = OutputDialogState.ERROR;
                    }
                }

                // Closing ends the blocked ShowDialog call, and CompleteCancel runs only after
                // that close.
                dialog.Close();

                if (execCancel != null)
                {
                    execCancel.CompleteCancel();
                }
            }
            catch (Exception ex)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 処理実行
        /// </summary>
        /// <param></param>
        /// <returns>なし</returns>
        private void Exec()
        {
            try
            {
                // The flag stays true for the whole run and is cleared in finally on every path,
                // including abort.
                CommonUtil.IsSearchTheadStarting = true;

                if (execProcess != null)
                {
                     // The result is stored before any checks, so GetData returns even an
                     // ErrResult or null.
                     resData = execProcess.ExecProcess();

                    if (resData != null)
                    {
                        //非同期処理に付加ダイアログで画像ビューワスレッドを起動する場合もあるため、メインダイアログ閉じる処理の前に行い、
                        //  メインダイアログをdialog.Dispatcher.Invokeで表示した後に記述する
                        if (resData != null && !(resData is ErrResult))
                        {
                            // If the nested cancel-confirmation dialog is open when the result
                            // arrives, it is closed so the user cannot cancel a finished run.
                            if (dialog.IsOutputCanceldialogShown)
                            {
                                dialog.Dispatcher.Invoke(new DialogCloseDelegate(dialog.dialog.Close));
                            }

                            //cancel
                            Action action = () =>
                            {
                                try
                                {
                                    dialog.cancel.Visibility = Visibility.Hidden;
                                }
                                catch { }
                            };
                            // The cancel button is hidden synchronously, at the highest priority,
                            // before ResultDisp runs, so a cancel cannot abort the thread during
                            // display.
                            dialog.Dispatcher.Invoke(DispatcherPriority.Send, action);

                            execProcess.ResultDisp(resData);

                        }


                        // An ErrResult also reaches SUCCESS here, but without ResultDisp; only a
                        // null result yields ERROR.
                        state = OutputDialogState.SUCCESS;
                    }
                    else
                    {
                        state = OutputDialogState.ERROR;
                    }
                }


                // When the confirmation dialog is open, it is closed before the progress dialog,
                // so the modal chain unwinds in order.
                if (!dialog.IsOutputCanceldialogShown)
                {
                    dialog.Dispatcher.Invoke(new DialogCloseDelegate(dialog.Close));
                }
                else
                {
                    dialog.Dispatcher.Invoke(new DialogCloseDelegate(dialog.dialog.Close));
                    dialog.Dispatcher.Invoke(new DialogCloseDelegate(dialog.Close));
                }

                if (execProcess != null)
                {
                    // This runs on the worker thread after the progress dialog has closed, so the
                    // UI thread may already have returned from ShowDialog.
                    execProcess.CompleteProcess();
                }


            }
            catch (ThreadAbortException)
            {
                // キャンセルによる中断は例外として記録しない
            }
            catch (Exception ex)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                // Closing the dialog here releases the blocked ShowDialog call even on failure,
                // leaving state at SHOW.
                dialog.Dispatcher.Invoke(new DialogCloseDelegate(dialog.Close));
                if (threadOutput != null)
                {
                    threadOutput.Abort();
                    threadOutput = null;
                }
                // The finally block still runs after this return, so the starting flag is cleared.
                return;
            }
            finally
            {
                CommonUtil.IsSearchTheadStarting = false;
            }
        }
    }

    /// <summary>
    /// Because the constructor is private, the only instances are the five static fields, which act
    /// as named constants compared through their label text.
    /// </summary>
    public class OutputDialogState
    {
        // 初期化状態
        internal static readonly OutputDialogState INIT = new OutputDialogState("init");
        // 成功
        internal static readonly OutputDialogState SUCCESS = new OutputDialogState("success");
        // ダイアログ表示状態
        internal static readonly OutputDialogState SHOW = new OutputDialogState("show");
        // 終了状態
        internal static readonly OutputDialogState CLOSE = new OutputDialogState("close");
        // 判定エラー
        internal static readonly OutputDialogState ERROR = new OutputDialogState("error");

        private string state;

        private OutputDialogState(string state)
        {
            this.state = state;

        }

        public string ToString()
        {
            // Returns the label given at construction, such as "close" for CLOSE.
            return state;
        }

        public bool Equals(System.Object obj)
        {
            // The as-cast yields null for null or any other type, which makes the comparison false
            // rather than throwing.
            OutputDialogState state = obj as OutputDialogState;

            if (state == null)
            {
                return false;
            }
            else
            {
                // Equality is by label string, so two instances with the same label compare equal.
                return this.state.Equals(state.ToString());
            }

        }

    }

    /// <summary>
    /// 出力処理 (run by OutputDialogManager on its worker thread)
    /// </summary>
    public interface IOutputProcess
    {
        /// <summary>出力処理: null counts as an error; an ErrResult ends the output without ResultDisp.</summary>
        object ExecProcess();

        /// <summary>出力結果の表示 (called with ExecProcess's result)</summary>
        void ResultDisp(object data);

        /// <summary>出力完了時処理 (after the dialog has closed)</summary>
        void CompleteProcess();
    }

    /// <summary>
    /// 出力のキャンセル処理
    /// </summary>
    public interface IOutputCancel
    {
        /// <summary>キャンセル処理: true when the output was stopped cleanly.</summary>
        bool ExecCancel();

        /// <summary>キャンセル完了時処理 (after the dialog has closed)</summary>
        void CompleteCancel();
    }
}
