/*
 * Runs a caller-supplied search on a background thread while a modal searching dialog blocks the
 * UI thread, then records how the search ended. ShowDialog starts Exec on the background thread,
 * hooks the dialog's cancel event to ChangeStateCancel and blocks in the dialog. Exec runs the
 * search, hides the cancel button on a usable result, sets the state and closes the windows
 * through the dialog's dispatcher. ChangeStateCancel aborts the web client and the thread, asks
 * the cancel handler for the outcome and closes the dialog. SetProcess and SetCancel must be
 * called before ShowDialog, and errors are stored in BetweenThreadVariable instead of being
 * rethrown.
 */
using System;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using System.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using System.Windows.Threading;
using System.Windows;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public class SearchDialogManager
    {

        #region Variable
        /// <summary>
        /// process
        /// </summary>
        private Thread threadSearch;
        /// <summary>
        /// current state
        /// </summary>
        private static volatile SearchDialogState state = SearchDialogState.INIT;
        /// <summary>
        /// process result
        /// </summary>
        private Object resData;
        /// <summary>
        /// cancel process
        /// </summary>
        private ISearchCancel execCancel;
        /// <summary>
        /// process 
        /// </summary>
        private ISearchProcess execProcess;
        /// <summary>
        /// searching dialog
        /// </summary>
        private UCSearchDialog dialog = new UCSearchDialog();

        #endregion

        #region public Method

        /// <summary>
        /// Constractor
        /// </summary>
        public SearchDialogManager()
        {

        }
        /// <summary>
        /// set process
        /// </summary>
        /// <param name="execProcess"></param>
        public void SetProcess(ISearchProcess execProcess)
        {
            this.execProcess = execProcess;
        }

        /// <summary>
        /// set cancelprocess
        /// </summary>
        /// <param name="execCancel"></param>
        public void SetCancel(ISearchCancel execCancel)
        {
            this.execCancel = execCancel;
        }
        /// <summary>
        /// get searching state
        /// </summary>
        /// <returns></returns>
        public SearchDialogState GetState()
        {
            // The state field is static, so this returns the last state written by any manager
            // instance; it reads INIT only until the first dialog is shown.
            return state;
        }

        /// <summary>
        /// get process result
        /// </summary>
        /// <returns></returns>
        public Object GetData()
        {
            return resData;
        }

        /// <summary>
        /// show searching dialog
        /// </summary>
        public void ShowDialog()
        {
            try
            {
                // The search thread starts before the modal dialog opens; IsBackground lets the
                // process exit without waiting for it.
                threadSearch = new Thread(Exec);
                threadSearch.IsBackground = true;
                threadSearch.Start();
                dialog.SearchCancelClick += new UCSearchDialog.CancelOKClick(ChangeStateCancel);
                state = SearchDialogState.SHOW;
                dialog.Owner = CommonUtil.MyWindow;
                // Blocks the UI thread in the modal loop until Exec or ChangeStateCancel closes
                // the dialog.
                dialog.ShowDialog();
            }
            catch (Exception e)
            {
                // Failures are not rethrown; they are flagged in BetweenThreadVariable for other
                // code to check.
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }

        }

        /// <summary>
        /// set searching warning
        /// </summary>
        public void SetWarnigText()
        {
            try
            {
                // Unlike the progress methods, this does not marshal through the dispatcher; a
                // call from another thread makes WPF throw, and the catch records it.
                dialog.label2.Text = Resources.STR_SEARCH_LONGTIME;
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }
        }
        /// <summary>
        /// dispplay percent state
        /// </summary>
        /// <param name="fShow">flag</param>
        public void DispProgressBar(bool fShow)
        {
            // Safe to call from the search thread: a call off the dialog's UI thread is re-run
            // synchronously there through Invoke and then returns.
            if (!dialog.Dispatcher.CheckAccess())
            {
                dialog.Dispatcher.Invoke(new Action(() => { DispProgressBar(fShow); }));
                return;
            }
            {
                if (fShow)
                {
                    dialog.progressSearch.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    dialog.progressSearch.Visibility = System.Windows.Visibility.Collapsed;
                }
                return;

            }

        }

        /// <summary>
        /// set progress bar value 
        /// </summary>
        /// <param name="progvalue">ate</param>
        public void SetProgValue(int progvalue, int max, int min)
        {
            if (!dialog.Dispatcher.CheckAccess())
            {
                // Same marshalling as DispProgressBar, so the search thread can report progress
                // directly.
                dialog.Dispatcher.Invoke(new Action(() => { SetProgValue(progvalue, max, min); }));
                return;
            }
            {

                // The first value switches the bar from its indeterminate animation to a
                // determinate bar.
                if (dialog.progressSearch.IsIndeterminate)
                {
                    dialog.progressSearch.IsIndeterminate = false;
                    DoEvents();
                }
                // Normalises the range and clamps the value, e.g. min 10 and max 5 give a range of
                // 10 to 10, and value 50 with min 0 and max 20 shows 20.
                if (min > max)
                {
                    max = min;
                }

                dialog.progressSearch.Minimum = min;
                dialog.progressSearch.Maximum = max;
                if (progvalue < min)
                {
                    progvalue = min;
                }
                if (progvalue > max)
                {
                    progvalue = max;
                }

                dialog.progressSearch.Value = progvalue;
                // Lets the bar repaint before control goes back to the caller.
                DoEvents();
                return;

            }

        }
        #endregion
        #region UtilMethod

        /// <summary>
        /// Wraps Window.Close so it can be passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void DialogCloseDelegate();
        /// <summary>
        /// Pushes a nested dispatcher frame that ends only when a Background-priority callback
        /// runs, so queued work of higher priority, such as layout and rendering, is processed
        /// first; any failure is ignored.
        /// </summary>
        private void DoEvents()
        {
            try
            {
                var frame = new DispatcherFrame();
                var callback = new DispatcherOperationCallback((objData) =>
                {
                    ((DispatcherFrame)objData).Continue = false;
                    return null;
                });

                // CurrentDispatcher is the calling thread's dispatcher; SetProgValue reaches this
                // only on the dialog thread after marshalling.
                Dispatcher.CurrentDispatcher.BeginInvoke(
                    DispatcherPriority.Background, callback, frame);

                Dispatcher.PushFrame(frame);
            }
            catch { }
        }

        /// <summary>
        /// terminate 
        /// </summary>
        private void ChangeStateCancel()
        {
            try
            {

                // Any pending search web client is aborted and cleared from CommonUtil before the
                // search thread is aborted.
                if (CommonUtil.SearchWebClient != null)
                {

                    CommonUtil.SearchWebClient.Abort();
                    CommonUtil.SearchWebClient = null;
                }

                // The abort raises ThreadAbortException in Exec, whose catch returns early because
                // AbortRequested is set, so a cancel is not recorded as an error.
                threadSearch.Abort();
                threadSearch = null;
                // Without a cancel handler, the state is left as it was, normally SHOW.
                if (execCancel != null)
                {
                    if (execCancel.ExecCancel())
                    {
                        state = SearchDialogState.CLOSE;
                    }
                    else
                    {
                        state = SearchDialogState.ERROR;
                    }
                }

                // Closing the dialog lets ShowDialog return; CompleteCancel runs only after that.
                dialog.Close();
                if (execCancel != null)
                {
                    execCancel.CompleteCancel();
                }
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }
        }

        private void Exec()
        {
            try
            {
                // Marks a search as running for other code; the finally block clears the flag on
                // every exit path.
                CommonUtil.IsSearchTheadStarting = true;
                if (execProcess != null)
                {
                    resData = execProcess.ExecProcess();
                    // Only a non-null result that is not ErrResult counts as usable: any open
                    // confirmation is closed, the cancel button is hidden, and ResultDisp is
                    // called.
                    if (resData != null && !(resData is ErrResult))
                    {
                        if (dialog.IsSearchCanceldialogShown == true)
                        {
                            dialog.Dispatcher.Invoke(new DialogCloseDelegate(dialog.dialog.Close));
                        }
                        Action sendMethod = () =>
                        {
                            try
                            {
                                dialog.cancel.Visibility = Visibility.Collapsed;
                            }
                            catch
                            {

                            }
                        };
                        // Send priority puts this ahead of other queued work, and Invoke waits
                        // until the button is collapsed, so cancel cannot be clicked while
                        // ResultDisp runs.
                        dialog.Dispatcher.Invoke(
                                     DispatcherPriority.Send,
                                    sendMethod);
                        // ResultDisp runs on this background thread, so an implementation must
                        // marshal its own UI updates.
                        execProcess.ResultDisp(resData);
                    }
                    // Only null gives ERROR; an ErrResult skips ResultDisp but is still recorded
                    // as SUCCESS.
                    if (resData != null)
                    {
                        state = SearchDialogState.SUCCESS;
                    }
                    else
                    {
                        state = SearchDialogState.ERROR;
                    }
                }
                // If the confirmation window is still open, it is closed before the searching
                // dialog so that both modal loops end.
                if (dialog.IsSearchCanceldialogShown == false)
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
                    execProcess.CompleteProcess();
                }

            }
            catch (Exception e)
            {
                // キャンセルによる中断は例外として記録しない
                if ((Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) != 0)
                {
                    // An abort requested by ChangeStateCancel lands here, and returning skips
                    // error recording because the cancel path has already set the state.
                    return;
                }
                // Any other failure is flagged, and the dialog is closed so that ShowDialog
                // returns; the state keeps its last value.
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
                dialog.Dispatcher.Invoke(new DialogCloseDelegate(dialog.Close));
                if (threadSearch != null)
                {
                    threadSearch.Abort();
                    threadSearch = null;
                }
            }
            finally
            {
                // Runs on every exit, including an abort.
                CommonUtil.IsSearchTheadStarting = false;
            }

        }

        #endregion

    }
}
