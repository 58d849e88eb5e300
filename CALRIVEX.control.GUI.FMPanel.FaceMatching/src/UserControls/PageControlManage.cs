using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// ページ表示管理 (IF 6.1 face search).
    /// The face server searches the requested period section by section: each answer holds one
    /// server page of one section (data_count hits in the section, page_data_no per page) and the
    /// section's period (sect_search_info); data_end_flag 1 marks the last section. The hits of all
    /// sections, in order, are shown in display pages of CountPerPage. This class keeps the sections
    /// found so far, the display page shown, and which server page the next request asks for; the
    /// caller sends the requests and takes from each answer what GetAddCount/GetAddType say.
    /// </summary>
    public class PageControlManage
    {
        /// <summary>追加種別: which part of an answer belongs to the display page</summary>
        public enum E_AddType
        {
            /// <summary>the first GetAddCount() hits</summary>
            FROM_TOP,
            /// <summary>the last GetAddCount() hits</summary>
            FROM_END,
            /// <summary>every hit</summary>
            ADDALL,
        }

        /// <summary>ページ移動方向</summary>
        public enum E_DIRECTION
        {
            /// <summary>later page: answers are requested and added front to back</summary>
            MOVE_NEXT,
            /// <summary>earlier page: answers are requested and added back to front</summary>
            MOVE_PREV,
        }

        /// <summary>サーバーのページ件数 (the step of the request's page offset)</summary>
        public const int PAGE_DATA_NO = 256;

        /// <summary>区間情報</summary>
        private class PageContItem
        {
            public int DataCount;
            public string StartDttm;
            public string EndDttm;
            public bool SectEnd;
        }

        private readonly string _startDttm;
        private readonly string _endDttm;
        private readonly bool _isTimeLineSearch;
        private readonly List<PageContItem> _items = new List<PageContItem>();

        /// <summary>表示ページ先頭の通し番号</summary>
        private int _dispTop;
        /// <summary>要求する区間 (== _items.Count: the section after the last one known)</summary>
        private int _reqSect;
        /// <summary>要求するページ (1-based, within the section)</summary>
        private int _reqPage;
        /// <summary>前回要求した区間 (-1: none, the caller holds no search_info_id)</summary>
        private int _lastReqSect = -1;
        /// <summary>表示ページに取り込んだ件数</summary>
        private int _collected;
        /// <summary>今回の応答から取り込む件数 (-1: not worked out yet)</summary>
        private int _addCount = -1;
        private E_AddType _addType = E_AddType.ADDALL;

        // State before the last page move, for BackToLastContSts.
        private int _lastDispTop;
        private E_DIRECTION _lastDirection;

        /// <summary>
        /// コンストラクタ: a new search of the period (either end may be null: open), showing page 1.
        /// </summary>
        public PageControlManage(string startDate, string endDate, bool isTimeLineSearch)
        {
            _startDttm = startDate;
            _endDttm = endDate;
            _isTimeLineSearch = isTimeLineSearch;
            CountPerPage = PAGE_DATA_NO;
            LastDirection = E_DIRECTION.MOVE_NEXT;
            _lastDispTop = 0;
            _lastDirection = E_DIRECTION.MOVE_NEXT;
            ResetCursor();
        }

        #region 状態

        /// <summary>表示ページの件数 (the server's page_data_no once known)</summary>
        public int CountPerPage { get; private set; }

        /// <summary>最後のページ移動方向</summary>
        public E_DIRECTION LastDirection { get; private set; }

        /// <summary>
        /// Whether the display runs against the request order, so the Next/Prev buttons swap roles.
        /// Sections are searched oldest first and both panels show them in that order: false.
        /// </summary>
        public bool ReverseDirection { get; private set; }

        /// <summary>The next request is for a section not known yet: add its answer with AddPageContItem.</summary>
        public bool fNextAdded
        {
            get { return _reqSect >= _items.Count; }
        }

        /// <summary>
        /// The last answer gave nothing to show and the next request starts anew (another section,
        /// or the page before after the search ran out): the caller may have to ask for page 1 first.
        /// </summary>
        public bool fLastZeroRecv { get; set; }

        /// <summary>要求ページ番号 (1-based, within the section asked for)</summary>
        public int ReqPageNumber
        {
            get { return _reqPage; }
        }

        /// <summary>要求する開始日時: the start of the section asked for (the search's own for the first)</summary>
        public string ReplaceStartDttm
        {
            get
            {
                if (_reqSect == 0)
                {
                    return _startDttm;
                }
                if (_reqSect < _items.Count && !string.IsNullOrEmpty(_items[_reqSect].StartDttm))
                {
                    return _items[_reqSect].StartDttm;
                }
                // a section starts where the one before it ended
                return _items[_reqSect - 1].EndDttm;
            }
        }

        /// <summary>要求する終了日時: always the search's own, the server cuts the section</summary>
        public string ReplaceEndDttm
        {
            get { return _endDttm; }
        }

        /// <summary>The search_info_id of the last answer still holds: the request stays in its section.</summary>
        public bool UseBeforeSearchInfoId
        {
            get { return _reqSect == _lastReqSect; }
        }

        /// <summary>検索済み件数 (all sections found so far)</summary>
        public int TotalCount
        {
            get
            {
                int total = 0;
                foreach (PageContItem item in _items)
                {
                    total += item.DataCount;
                }
                return total;
            }
        }

        /// <summary>There is a page before the one shown.</summary>
        public bool PrevButtonEnable
        {
            get { return _dispTop > 0; }
        }

        /// <summary>There are hits after the page shown, or sections not searched yet.</summary>
        public bool NextButtonEnable
        {
            get { return _dispTop + CountPerPage < TotalCount || !IsSearchEnd; }
        }

        /// <summary>The last section has been found.</summary>
        private bool IsSearchEnd
        {
            get { return _items.Count > 0 && _items[_items.Count - 1].SectEnd; }
        }

        /// <summary>
        /// 検索済み終了日時: the latest section end found so far ("" before any).
        /// </summary>
        public string GetMaxEnddate()
        {
            string max = string.Empty;
            foreach (PageContItem item in _items)
            {
                if (!string.IsNullOrEmpty(item.EndDttm) && string.CompareOrdinal(item.EndDttm, max) > 0)
                {
                    max = item.EndDttm;
                }
            }
            return max;
        }

        #endregion

        #region ページ移動

        /// <summary>次ページへ: false (nothing changes) when there is none.</summary>
        public bool MoveDispNext()
        {
            if (!NextButtonEnable)
            {
                return false;
            }
            SaveContSts();
            _dispTop += CountPerPage;
            LastDirection = E_DIRECTION.MOVE_NEXT;
            ResetCursor();
            return true;
        }

        /// <summary>前ページへ: false (nothing changes) when there is none.</summary>
        public bool MoveDispPrev()
        {
            if (!PrevButtonEnable)
            {
                return false;
            }
            SaveContSts();
            _dispTop = Math.Max(0, _dispTop - CountPerPage);
            LastDirection = E_DIRECTION.MOVE_PREV;
            ResetCursor();
            return true;
        }

        /// <summary>Goes back to the page shown before the last move (its answer never came).</summary>
        public void BackToLastContSts()
        {
            _dispTop = _lastDispTop;
            LastDirection = _lastDirection;
            ResetCursor();
        }

        private void SaveContSts()
        {
            _lastDispTop = _dispTop;
            _lastDirection = LastDirection;
        }

        #endregion

        #region 要求・応答

        /// <summary>Writes the request about to be sent to the debug output.</summary>
        public void DumpReq()
        {
            Debug.WriteLine(string.Format("PageControlManage: timeline={0} dir={1} top={2} sect={3}/{4} page={5} collected={6} total={7}",
                _isTimeLineSearch, LastDirection, _dispTop, _reqSect, _items.Count, _reqPage, _collected, TotalCount));
        }

        /// <summary>Called right before each request is sent.</summary>
        public void NotifyToSendReq()
        {
            _lastReqSect = _reqSect;
            _addCount = -1;
        }

        /// <summary>
        /// 区間情報追加: the answer to a request for a new section (fNextAdded).
        /// </summary>
        /// <param name="dataCount">data_count (hits in the section)</param>
        /// <param name="countPerPage">page_data_no</param>
        /// <param name="startDttm">sect_search_info.start_date</param>
        /// <param name="endDttm">sect_search_info.end_date</param>
        /// <param name="sectEnd">the last section (data_end_flag 1, or no section info)</param>
        public void AddPageContItem(int dataCount, int countPerPage, string startDttm, string endDttm, bool sectEnd)
        {
            if (!fNextAdded)
            {
                return;
            }
            if (_items.Count == 0 && countPerPage > 0)
            {
                CountPerPage = countPerPage;
            }
            _items.Add(new PageContItem
            {
                DataCount = Math.Max(0, dataCount),
                StartDttm = startDttm,
                EndDttm = endDttm,
                SectEnd = sectEnd,
            });
        }

        /// <summary>今回の応答から表示ページに取り込む件数</summary>
        public int GetAddCount()
        {
            WorkOutAdd();
            return _addCount;
        }

        /// <summary>今回の応答のどこを取り込むか</summary>
        public E_AddType GetAddType()
        {
            WorkOutAdd();
            return _addType;
        }

        /// <summary>
        /// After an answer on a move to a later page (or a new search): true when the page needs
        /// another request, which is then set up.
        /// </summary>
        public bool IsNeedNextReq()
        {
            WorkOutAdd();
            fLastZeroRecv = false;
            if (_collected >= CountPerPage || _reqSect >= _items.Count)
            {
                return Finish();
            }

            if (_reqPage * CountPerPage < _items[_reqSect].DataCount)
            {
                _reqPage++;
                _addCount = -1;
                return true;
            }

            // the section is used up: on to the next one with hits (known) or not searched yet
            bool searchEnd = _items[_reqSect].SectEnd;
            int next = _reqSect + 1;
            while (!searchEnd && next < _items.Count && _items[next].DataCount == 0)
            {
                searchEnd = _items[next].SectEnd;
                next++;
            }
            if (!searchEnd)
            {
                fLastZeroRecv = (_addCount == 0);
                _reqSect = next;
                _reqPage = 1;
                _addCount = -1;
                return true;
            }
            if (_collected == 0 && _dispTop > 0)
            {
                // the search ran out before this page: show the page before again
                _dispTop = Math.Max(0, _dispTop - CountPerPage);
                ResetCursor();
                fLastZeroRecv = true;
                return true;
            }
            return Finish();
        }

        /// <summary>
        /// After an answer on a move to an earlier page: true when the page needs another request
        /// (an earlier server page), which is then set up.
        /// </summary>
        public bool IsNeedPrevReq()
        {
            WorkOutAdd();
            if (_collected >= CountPerPage || _reqSect >= _items.Count
                || GetSectTop(_reqSect) + (_reqPage - 1) * CountPerPage <= _dispTop)
            {
                return Finish();
            }

            if (_reqPage > 1)
            {
                _reqPage--;
            }
            else
            {
                // sections before the page shown are all known, and none is empty-only on the way
                do
                {
                    _reqSect--;
                } while (_reqSect > 0 && _items[_reqSect].DataCount == 0);
                _reqPage = Math.Max(1, (_items[_reqSect].DataCount + CountPerPage - 1) / CountPerPage);
            }
            _addCount = -1;
            return true;
        }

        /// <summary>The page is complete: a later search with the same conditions asks for it again.</summary>
        private bool Finish()
        {
            ResetCursor();
            return false;
        }

        /// <summary>Aims the request at the server page holding the display page's first (next) or last (prev) hit.</summary>
        private void ResetCursor()
        {
            _collected = 0;
            _addCount = -1;
            int index = _dispTop;
            if (LastDirection == E_DIRECTION.MOVE_PREV)
            {
                index = Math.Min(_dispTop + CountPerPage, TotalCount) - 1;
            }
            int sect = 0;
            int top = 0;
            while (sect < _items.Count && index >= top + _items[sect].DataCount)
            {
                top += _items[sect].DataCount;
                sect++;
            }
            _reqSect = sect;
            _reqPage = (sect < _items.Count && index >= top) ? (index - top) / CountPerPage + 1 : 1;
        }

        /// <summary>通し番号 of a section's first hit</summary>
        private int GetSectTop(int sect)
        {
            int top = 0;
            for (int i = 0; i < sect && i < _items.Count; i++)
            {
                top += _items[i].DataCount;
            }
            return top;
        }

        /// <summary>How much of the answer to the request just sent falls in the display page.</summary>
        private void WorkOutAdd()
        {
            if (_addCount >= 0)
            {
                return;
            }
            _addCount = 0;
            _addType = E_AddType.ADDALL;
            if (_reqSect >= _items.Count)
            {
                return;
            }
            int pageTop = GetSectTop(_reqSect) + (_reqPage - 1) * CountPerPage;
            int pageEnd = pageTop + Math.Max(0, Math.Min(CountPerPage, _items[_reqSect].DataCount - (_reqPage - 1) * CountPerPage));
            int from = Math.Max(pageTop, _dispTop);
            int to = Math.Min(pageEnd, _dispTop + CountPerPage);
            if (to <= from)
            {
                return;
            }
            _addCount = to - from;
            _collected += _addCount;
            if (from == pageTop && to == pageEnd)
            {
                _addType = E_AddType.ADDALL;
            }
            else if (from == pageTop)
            {
                _addType = E_AddType.FROM_TOP;
            }
            else
            {
                _addType = E_AddType.FROM_END;
            }
        }

        #endregion
    }
}
