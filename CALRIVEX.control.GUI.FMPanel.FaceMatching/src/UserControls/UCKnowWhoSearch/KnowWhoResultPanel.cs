/*
 * Holds the result list of a person search for binding, plus layout values (column count,
 * alternation count, font size and image size), each raising a change notification when set.
 * Filling and clearing are called from a worker thread. Every touch of the collection and of
 * SelectedItem is marshalled onto UIDispatcher with a synchronous Invoke, so UIDispatcher must be
 * set before either method runs. SetKnowWhoResult always clears first, then adds up to 100 entries
 * in batches of ten and selects the first. Exceptions inside the dispatched actions are stored in
 * BetweenThreadVariable rather than thrown back across threads.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public class KnowWhoResultPanel : KnowWhoResultBase
    {
        #region Private Fields

        /// <summary>
        /// Null until the setter or ClearKnowWhoResult assigns a collection; after a successful
        /// clear it is always a fresh, empty one.
        /// </summary>
        private ObservableCollection<KnowWhoData> _colKnowWhoData;
        /// <summary>
        /// The defaults keep AlternationNum at twice ColumCount (2 gives 4), the same rule the
        /// ColumCount setter applies.
        /// </summary>
        private int _intColumCount = 2;
        private int _intAlternationNum = 4;
        private int _intListFontSize = 15;
        private int _intListImageSize = 150;
        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// The setter replaces the instance and raises KnowWhoDataList, so bindings follow the new
        /// collection that ClearKnowWhoResult assigns.
        /// </summary>
        public ObservableCollection<KnowWhoData> KnowWhoDataList
        {
            get { return _colKnowWhoData; }
            set
            {
                _colKnowWhoData = value;
                this.RaisePropertyChanged("KnowWhoDataList");
            }
        }

        public int ColumCount
        {
            get { return _intColumCount; }
            set
            {
                _intColumCount = value;
                this.RaisePropertyChanged("ColumCount");
                // Setting ColumCount also resets AlternationNum to twice its value, e.g. 3 columns
                // give 6. Setting AlternationNum directly afterwards can break that ratio.
                this.AlternationNum = _intColumCount * 2;
            }
        }

        public int AlternationNum
        {
            get { return _intAlternationNum; }
            set
            {
                _intAlternationNum = value;
                this.RaisePropertyChanged("AlternationNum");
            }
        }


        public int ListFontSize
        {
            get { return _intListFontSize; }
            set
            {
                _intListFontSize = value;
                this.RaisePropertyChanged("ListFontSize");
            }
        }

        public int ListImageSize
        {
            get { return _intListImageSize; }
            set
            {
                _intListImageSize = value;
                this.RaisePropertyChanged("ListImageSize");
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Both steps go through UIDispatcher.Invoke, which blocks until the action has run, so the
        /// list is empty when this returns. Failures of the Invoke calls themselves, such as a null
        /// UIDispatcher, go to ExceptionAfterProc.
        /// </summary>
        public void ClearKnowWhoResult()
        {
            try
            {
                // First pass, at Send priority: if there are items, the selection is set to null
                // and then moved to the first item.
                Action humanfaceAction2 = () =>
                {
                    try
                    {
                        if (this.KnowWhoDataList != null && this.KnowWhoDataList.Count > 0)
                        {
                            this.SelectedItem = null;
                            this.SelectedItem = this.KnowWhoDataList[0];
                        }
                    }
                    catch (Exception bex)
                    {
                        // The exception is parked in BetweenThreadVariable instead of escaping
                        // through Invoke to the calling thread.
                        BetweenThreadVariable.IsException = true;
                        BetweenThreadVariable.Exception = new FaceMatchingException(bex);
                    }

                };
                this.UIDispatcher.Invoke(DispatcherPriority.Send, humanfaceAction2);
                Action humanfaceAction = new Action(() =>
                    {
                        try
                        {
                            if (this.KnowWhoDataList != null
                                && this.KnowWhoDataList.Count > 0)
                            {
                                // Each item's pending image fetch is cancelled before the item is
                                // dropped from the list.
                                foreach (KnowWhoData kwData in this.KnowWhoDataList)
                                {
                                    kwData.CancelGetImage();
                                }
                                this.KnowWhoDataList.Clear();
                            }
                            // A new collection replaces the cleared one, so after this step
                            // KnowWhoDataList is not null and the Add calls in SetKnowWhoResult
                            // have a target.
                            this.KnowWhoDataList = new ObservableCollection<KnowWhoData>();
                            this.SelectedItem = null;
                        }
                        catch (Exception ex)
                        {
                            BetweenThreadVariable.IsException = true;
                            BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                        }
                    });

                this.UIDispatcher.Invoke(DispatcherPriority.Render, humanfaceAction);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// data is the parsed server answer: its sect_result entries are read in order, and
        /// search_info_id is passed to every item. Exceptions raised outside the dispatched actions
        /// end in the empty catch.
        /// </summary>
        public void SetKnowWhoResult(dynamic data)
        {
            try
            {
                this.ClearKnowWhoResult();
                int cnt = 0;
                // Buffer shared by the closures below; it is read and written only inside
                // UIDispatcher actions, so all of its use happens on the UI thread.
                List<KnowWhoData> lstKnowWhoData = new List<KnowWhoData>();
                // Flush action: appends the buffered items to the bound list, then empties the
                // buffer so no item is added twice.
                Action humanfaceActionAdd = new Action(() =>
                {
                    try
                    {
                        foreach (KnowWhoData kwd in lstKnowWhoData)
                        {
                            this.KnowWhoDataList.Add(kwd);
                        }
                        lstKnowWhoData.Clear();
                    }
                    catch (Exception ex)
                    {
                        BetweenThreadVariable.IsException = true;
                        BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                    }
                });

                // Example: 25 entries flush at cnt 10 and 20 inside the loop, and the last 5 after
                // it. With 150 entries the loop stops after the 100th, whose flush has already
                // emptied the buffer, so the final flush is skipped.
                foreach (dynamic kwData_dyn in data.sect_result)
                {
                    cnt++;
                    Action humanfaceAction = () =>
                    {
                        try
                        {
                            // Each KnowWhoData is built on the UI thread and receives
                            // UIDispatcher.
                            lstKnowWhoData.Add(new KnowWhoData(kwData_dyn, (string)data.search_info_id, this.UIDispatcher));
                        }
                        catch (Exception ex)
                        {
                            BetweenThreadVariable.IsException = true;
                            BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                        }
                    };
                    this.UIDispatcher.Invoke(DispatcherPriority.Render, humanfaceAction);

                    // Every tenth item the buffer is pushed into the list at Send priority, so the
                    // shown result grows in steps of ten.
                    if (cnt % 10 == 0)
                    {
                        this.UIDispatcher.Invoke(DispatcherPriority.Send, humanfaceActionAdd);
                    }

                    // No more than 100 entries are taken, however many the server returns.
                    if (cnt >= 100)
                    {
                        break;
                    }
                }
                // Flushes the remainder that did not fill a batch of ten.
                if (lstKnowWhoData.Count > 0)
                {
                    this.UIDispatcher.Invoke(DispatcherPriority.Send, humanfaceActionAdd);
                }

                Action humanfaceAction2 = () =>
                {
                    try
                    {
                        if (this.KnowWhoDataList != null && this.KnowWhoDataList.Count > 0)
                        {
                            // A non-empty result always starts with its first person selected.
                            this.SelectedItem = this.KnowWhoDataList[0];
                        }
                    }
                    catch (Exception ex)
                    {
                        BetweenThreadVariable.IsException = true;
                        BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                    }
                };
                this.UIDispatcher.Invoke(DispatcherPriority.Render, humanfaceAction2);
            }
            catch
            {

            }
        }

        #endregion Public Methods
    }
}
