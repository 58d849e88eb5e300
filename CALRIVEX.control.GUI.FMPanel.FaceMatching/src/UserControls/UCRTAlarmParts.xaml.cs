/*
 * Shows face-matching alarm rows in two stacked ListViews: the first FrozenRowCount rows go into
 * LV1st and the rest into LV2nd, both fed from read-only wrappers over two private collections
 * that SetDataContext refills. Callers can prepare an array first with SimilarityChange (threshold
 * filter), Sort (ordering plus page-number stamping) and PageChange (page slice), then pass it to
 * SetDataContext. The two lists are kept aligned: header width changes are copied onto LV2nd's
 * columns, and horizontal scroll offsets are mirrored both ways under the m_fChangeByCode guard.
 * Menu, drag, double-click and icon handlers act on the row from GetCurrentSelectedItem or the
 * clicked element, then raise events for the host or open dialogs. The m_blnRTAlarm mode fixed in
 * the constructor changes header sorting, selection lookup, menu visibility, the magnifier and the
 * delete column.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Media = System.Windows.Media;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// this_face並び替え用
    /// </summary>
    public partial class UCRTAlarmParts : UserControl
    {
        /// <summary>
        /// 2段表示ヘッダ表示状態格納バッファ
        /// </summary>
        private bool f2ndHeaderVisible = false;

        /// <summary>
        /// ドラッグ有効/無効フラグ
        /// </summary>
        private bool m_isDragging = false;

        /// <summary>
        /// マウスボタン押下位置
        /// </summary>
        private System.Windows.Point m_lastMouseDown;

        /// <summary>
        /// 類似度列最小幅
        /// </summary>
        private const int SimilarityMinWidth = 60;

        /// <summary>
        /// カテゴリ列初期表示列幅
        /// </summary>
        private const int CategoryMinWidth = 100;

        /// <summary>
        /// 時刻列初期表示列幅
        /// </summary>
        private const int TimeStampMinWidth = 120;

        /// <summary>
        /// 削除アイコン列初期表示列幅
        /// </summary>
        private const int DeleteIconMinWidth = 55;

        /// <summary>
        /// Rows kept outside the two displayed lists; UpdateDateTime rewrites their display time as
        /// well. It enumerates this array directly, so it must be assigned before UpdateDateTime
        /// runs.
        /// </summary>
        public RTAlarmDataList[] allDataList { get; set; }
        /// <summary>
        /// Mode flag fixed by the constructor: true for the RT alarm view, false for the alarm
        /// search view, per the comments in GetCurrentSelectedItem. It turns off header sorting,
        /// lets the selection come from either list, hides the magnifier and gates the delete
        /// column and menu items.
        /// </summary>
        private bool m_blnRTAlarm;
        /// <summary>
        /// Read-only views over m_allDataList1st and m_allDataList2nd, created once in the
        /// constructor and assigned as DataContext by SetDataContext. They track their inner
        /// collections, so the Clear and Add calls in SetDataContext reach the ListViews without
        /// rebinding. UpdateDateTime casts each ListView's ItemsSource to this type.
        /// </summary>
        private ReadOnlyObservableCollection<RTAlarmDataList> AlarmDataList1st { get; set; }
        private ReadOnlyObservableCollection<RTAlarmDataList> AlarmDataList2nd { get; set; }
        /// <summary>
        /// Re-entrancy guard shared by ScrollChanged1st and ScrollChanged2nd. While one handler
        /// pushes its offset to the other list's ScrollViewer, the flag is true, so the other
        /// handler skips its own mirroring step instead of scrolling back.
        /// </summary>
        bool m_fChangeByCode = false;

        /// <summary>
        /// Splits items by position: rows 1 to FrozenRowCount go to the first list and the rest to
        /// the second. With FrozenRowCount 2 and five rows, rows 1–2 land in LV1st and rows 3–5 in
        /// LV2nd. With FrozenRowCount 0 or below, every row goes to LV2nd. It then binds both
        /// lists, hooks scroll mirroring and picks the header and separator layout. Any exception
        /// is only traced, so a failure part-way leaves the lists as far as they were filled.
        /// </summary>
        public void SetDataContext(RTAlarmDataList[] items)
        {
            try
            {
                // Both collections are emptied first, so each call replaces the whole display
                // rather than appending to it.
                m_allDataList1st.Clear();
                m_allDataList2nd.Clear();

                // The counter is incremented before the comparison, so it is 1-based and exactly
                // FrozenRowCount rows pass the test when enough items exist.
                int i = 0;
                foreach (RTAlarmDataList item in items)
                {
                    i++;
                    if (i <= FrozenRowCount)
                    {
                        m_allDataList1st.Add(item);
                    }
                    else
                    {
                        m_allDataList2nd.Add(item);
                    }
                }

                // The same wrapper objects are assigned on every call; only their contents change.
                this.LV1st.DataContext = this.AlarmDataList1st;
                this.LV2nd.DataContext = this.AlarmDataList2nd;

                // ScrollChanged bubbles up from the ScrollViewer inside each ListView, so handling
                // it on the ListView is enough to catch horizontal scrolls for mirroring.
                this.LV1st.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ScrollChanged1st));
                this.LV2nd.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ScrollChanged2nd));

                // LV1st has rows, so the pinned layout is used: LV2nd's header is switched off
                // with the "myHeaderStyle_Off" style and f2ndHeaderVisible is cleared, which
                // leaves LV1st's header above both lists and makes Disp1stHorizontalScrollBar
                // manage LV1st's scrollbar.
                if (LV1st.Items.Count > 0)
                {
                    LV1st.Visibility = Visibility.Visible;
                    var lv2nd_gridView = this.LV2nd.View as GridView;
                    if (lv2nd_gridView != null)
                    {
                        lv2nd_gridView.ColumnHeaderContainerStyle = FindResource("myHeaderStyle_Off") as Style;
                        f2ndHeaderVisible = false;
                    }
                    // The separator between the lists only makes sense when both have rows; with
                    // an empty LV2nd it is collapsed.
                    if (LV2nd.Items.Count <= 0)
                    {
                        sepBorder.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        sepBorder.Visibility = Visibility.Visible;
                        if (lv2nd_gridView != null)
                        {
                            try
                            {
                                // Finds the first LV2nd column whose header Tag is "dummy" and
                                // sets its width to the current width of LV1st's ScrollViewer. A
                                // header with a null Tag makes ToString throw, which lands in the
                                // trace-only catch below and ends the search.
                                foreach (GridViewColumn clm in lv2nd_gridView.Columns)
                                {
                                    var header = clm.Header as System.Windows.Controls.GridViewColumnHeader;
                                    if (header != null)
                                    {
                                        if (header.Tag.ToString() == "dummy")
                                        {
                                            // Reaches LV1st's ScrollViewer through its template:
                                            // the first visual child must be a Decorator wrapping
                                            // the ScrollViewer. Before the template is applied
                                            // GetChild throws, which the surrounding catch traces.
                                            var scrollViewer1st = ((VisualTreeHelper.GetChild(LV1st, 0) as Decorator).Child as ScrollViewer);

                                            clm.Width = scrollViewer1st.ActualWidth;
                                            break;

                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine("SetDataContext-ScrollViewerSetting: Error=" + ex.Message);
                            }
                        }
                    }
                }
                else
                {
                    // No pinned rows: LV1st and the separator collapse and LV2nd shows its own
                    // header with "myHeaderStyle_On". This is the same state the constructor sets
                    // up, so an empty first list always looks like the initial layout.
                    LV1st.Visibility = Visibility.Collapsed;
                    sepBorder.Visibility = Visibility.Collapsed;

                    var lv2nd_gridView = this.LV2nd.View as GridView;
                    if (lv2nd_gridView != null)
                    {
                        lv2nd_gridView.ColumnHeaderContainerStyle = FindResource("myHeaderStyle_On") as Style;
                        f2ndHeaderVisible = true;
                    }
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("SetDataContext: Error=" + ex.Message);
            }
        }
        /// <summary>
        /// Backing stores for the two ListViews, owned by this control. Only SetDataContext changes
        /// them; outside code sees them through the read-only wrappers.
        /// </summary>
        readonly ObservableCollection<RTAlarmDataList> m_allDataList1st = new ObservableCollection<RTAlarmDataList>();
        readonly ObservableCollection<RTAlarmDataList> m_allDataList2nd = new ObservableCollection<RTAlarmDataList>();

        /// <summary>
        /// 時刻等情報
        /// </summary>
        public TabCommonInfo tabRelatedInfo { get; set; }

        /// <summary>
        /// Genetecオブジェクト
        /// </summary>
        private Workspace workspace { get; set; }

        /// <summary>
        /// 最後に実行したソート順（列名）
        /// </summary>
        string sort_name { get; set; }

        /// <summary>
        /// 最後に実行したソート順（昇順かどうか）
        /// </summary>
        bool sort_asc { get; set; }

        /// <summary>
        /// ページスに切り替えイベント
        /// </summary>
        public event SortPageChange SortPageChangeEvent;
        /// <summary>
        /// Signature of SortPageChangeEvent. GridViewColumnHeader_Click passes the clicked header
        /// through unchanged as sender, so handlers can read the column from it.
        /// </summary>
        public delegate void SortPageChange(object sender, RoutedEventArgs e);

        /// <summary>
        /// 登録がマークされてるかどうか
        /// </summary>
        public bool IsFaceReg { get; set; }

        /// <summary>
        /// 探すがマークされてるかどうか
        /// </summary>
        public bool IsFaceSearch { get; set; }

        /// <summary>
        /// 固定行数
        /// </summary>
        public int FrozenRowCount { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCRTAlarmParts(Workspace workspace, bool rtAlarm)
        {
            // InitializeComponent has to run before anything else, because the calls below set
            // widths and visibility on columns and headers created from XAML.
            InitializeComponent();
            // The mode flag and workspace are stored before the column settings run, because
            // AreaVisibleSetting reads workspace.Sdk.
            m_blnRTAlarm = rtAlarm;
            this.workspace = workspace;

            // These run while f2ndHeaderVisible is still false. In the visible branches they
            // therefore update only the first list's similarity and area headers; LV2nd's
            // similarity column and area header keep their XAML state until the methods are called
            // again.
            SimilarityVisibleSetting();
            AreaVisibleSetting();

            // ListViewにそのCollectionをバインドする
            this.AlarmDataList1st = new ReadOnlyObservableCollection<RTAlarmDataList>(this.m_allDataList1st);
            // The wrappers are built once here; SetDataContext only refills the collections
            // beneath them.
            this.AlarmDataList2nd = new ReadOnlyObservableCollection<RTAlarmDataList>(this.m_allDataList2nd);
            // Starts in the empty-first-list layout: LV1st and the separator collapsed, LV2nd
            // shown with its own header. This matches SetDataContext's branch for no pinned rows.
            LV1st.Visibility = Visibility.Collapsed;
            sepBorder.Visibility = Visibility.Collapsed;

            var lv2nd_gridView = this.LV2nd.View as GridView;
            if (lv2nd_gridView != null)
            {
                lv2nd_gridView.ColumnHeaderContainerStyle = FindResource("myHeaderStyle_On") as Style;
                f2ndHeaderVisible = true;
            }
            LV2nd.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// アラーム削除の表示設定
        /// </summary>
        public void AlarmDeleteSetting()
        {
            // The delete-icon column is shown only in RT alarm mode with
            // CommonUtil.IsFaceAlarmDelete set; otherwise both lists hide it with a zero width and
            // a hidden header. AdjustWidthCommon checks head_AlmDel1st.Visibility, so this method
            // has to run before widths are adjusted for the column to keep its 55-pixel minimum.
            // The constructor does not call it.
            if (!m_blnRTAlarm || !CommonUtil.IsFaceAlarmDelete)
            {
                clm_AlmDel1st.Width = 0;
                clm_AlmDel2nd.Width = 0;
                head_AlmDel1st.Visibility = Visibility.Hidden;
                head_AlmDel2nd.Visibility = Visibility.Hidden;
            }
            else
            {
                clm_AlmDel1st.Width = DeleteIconMinWidth;
                clm_AlmDel2nd.Width = DeleteIconMinWidth;
                head_AlmDel1st.Visibility = Visibility.Visible;
                head_AlmDel2nd.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 類似度列非表示設定
        /// </summary>
        public void SimilarityVisibleSetting()
        {
            // The config value is compared as text with false.ToString(), which is "False". The
            // ordinal string comparison is case-sensitive, so only that exact text hides the
            // column; any other value, including a missing one, takes the visible branch.
            if (@XmlConfig.GetXmlConfigInfo(XmlConfig.SETTING_SIMILARITYVISIBLE) == false.ToString())
            {
                //クライアント設定で、類似度はnonVisible
                clm_Similarity.Width = 0;
                head_Similarity1st.Visibility = Visibility.Hidden;
                clm_Similarity2nd.Width = 0;
                head_Similarity2nd.Visibility = Visibility.Hidden;
            }
            else
            {
                //クライアント設定で、類似度はVisible
                clm_Similarity.Width = SimilarityMinWidth;
                head_Similarity1st.Visibility = Visibility.Visible;
                // LV2nd's similarity column is restored only when LV2nd shows its own header. In
                // the pinned layout its current width is left as it is.
                if (f2ndHeaderVisible)
                {
                    clm_Similarity2nd.Width = SimilarityMinWidth;
                    head_Similarity2nd.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// area列非表示設定
        /// </summary>
        public void AreaVisibleSetting()
        {
            // When the SDK check fails, both area columns drop to zero width and their headers
            // collapse. The visible branch does not restore column widths: AdjustWidthCommon gives
            // visible area columns their 30% share.
            if (!CommonUtil.IsEnableArea(workspace.Sdk))
            {
                clm_Area.Width = 0;
                this.head_Area1st.Visibility = Visibility.Collapsed;
                clm_Area2nd.Width = 0;
                this.head_Area2nd.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.head_Area1st.Visibility = Visibility.Visible;
                if (f2ndHeaderVisible)
                {
                    this.head_Area2nd.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// アラームページのソート順序に従って、指定リストを並べ替える
        /// </summary>
        /// <param name="items">対象リスト</param>
        /// <param name="targetName">並べ替え対象の列を表わすプロパティ名（nullなら、直前に実行した物と同じ条件を使う）</param>
        /// <param name="sortType">最後に実行したソート順(1　昇順／2　降順)</param>
        /// <returns>ソートされたリスト</returns>
        public RTAlarmDataList[] Sort(RTAlarmDataList[] items, string targetName, string sortType, bool pageNoFlg)
        {
            // The LINQ queries below are deferred. Sorting actually happens when the page-number
            // loop or ToArray enumerates ieList, and both passes give the same order because
            // pageNo is not a sort key.
            IEnumerable<RTAlarmDataList> ieList;
            try
            {
                // 並び替える列の名前を決定する（リサイズイベントから呼ばれている場合はtargetNameがnull）
                bool dispAsc = true;

                // The column and direction are resolved from four cases. (1) Both arguments empty:
                // repeat the last column and direction. (2) Only sortType: last column, with "1"
                // meaning ascending and "2" descending. (3) Only targetName: clicking the last
                // column again flips the direction; a different column starts ascending. (4) Both
                // given: that column, with the direction from sortType. Example: the last sort was
                // timestamp ascending; a click on timestamp gives descending, then a click on name
                // gives ascending. A sortType other than "1" or "2" leaves the default, ascending.
                if (string.IsNullOrEmpty(targetName) && string.IsNullOrEmpty(sortType))
                {
                    // コンボボックスの内容が変更された時
                    targetName = sort_name;
                    dispAsc = sort_asc;
                }
                else if (string.IsNullOrEmpty(targetName) && !string.IsNullOrEmpty(sortType))
                {
                    // ソート表示順序ドロップダウンリストによる指定
                    targetName = sort_name;
                    if ("1" == sortType)
                    {
                        dispAsc = true;
                    }
                    else if ("2" == sortType)
                    {
                        dispAsc = false;
                    }
                }
                else if (!string.IsNullOrEmpty(targetName) && string.IsNullOrEmpty(sortType))
                {
                    // 同じ列を再度押下した（並び順反転）
                    if (sort_name == targetName)
                    {
                        if (sort_asc == true)
                        {
                            dispAsc = false;
                        }
                        else
                        {
                            dispAsc = true;
                        }
                    }
                }
                else
                {
                    // ジャンプ
                    if ("1" == sortType)
                    {
                        dispAsc = true;
                    }
                    else if ("2" == sortType)
                    {
                        dispAsc = false;
                    }
                }

                // どのプロパティで並び替えを行うか
                switch (targetName)
                {
                    // Time is the primary key in the chosen direction; ties are broken by place,
                    // then higher similarity first, then userId, name and remarks ascending.
                    case "timestamp":
                        // TimeStamp
                        if (dispAsc == true)
                        {
                            ieList = from data in items
                                     orderby data.timestampDatetime ascending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        else
                        {
                            ieList = from data in items
                                     orderby data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        break;
                    // Rows with equal similarity are ordered newest first, then by place, userId,
                    // name and remarks.
                    case "similarity":
                        // Similarity
                        if (dispAsc == true)
                        {
                            ieList = from data in items
                                     orderby data.similarity ascending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        else
                        {
                            ieList = from data in items
                                     orderby data.similarity descending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        break;
                    // Rows with equal userId are ordered newest first, then by place, higher
                    // similarity, name and remarks.
                    case "userId":
                        // ID
                        if (dispAsc == true)
                        {
                            ieList = from data in items
                                     orderby data.userId ascending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        else
                        {
                            ieList = from data in items
                                     orderby data.userId descending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        break;
                    // Rows with equal name are ordered newest first, then by place, higher
                    // similarity, userId and remarks.
                    case "name":
                        // Name
                        if (dispAsc == true)
                        {
                            ieList = from data in items
                                     orderby data.name ascending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        else
                        {
                            ieList = from data in items
                                     orderby data.name descending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        break;
                    // Unlike the other columns, remarks ties are broken oldest first (time
                    // ascending), then by place, higher similarity, userId and name.
                    case "remarks":
                        // Remarks
                        if (dispAsc == true)
                        {
                            ieList = from data in items
                                     orderby data.remarks ascending,
                                             data.timestampDatetime ascending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending
                                     select data;
                        }
                        else
                        {
                            ieList = from data in items
                                     orderby data.remarks descending,
                                             data.timestampDatetime ascending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending
                                     select data;
                        }
                        break;
                    // Rows at the same place are ordered newest first, then by higher similarity,
                    // userId, name and remarks.
                    case "place":
                        // Camera
                        if (dispAsc == true)
                        {
                            ieList = from data in items
                                     orderby data.place ascending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        else
                        {
                            ieList = from data in items
                                     orderby data.place descending,
                                             data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        break;
                    // Covers null and unrecognised column names with the same ordering as
                    // "timestamp".
                    default:
                        // TimeStamp
                        if (dispAsc == true)
                        {
                            ieList = from data in items
                                     orderby data.timestampDatetime ascending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        else
                        {
                            ieList = from data in items
                                     orderby data.timestampDatetime descending,
                                             data.place ascending,
                                             data.similarity descending,
                                             data.userId ascending,
                                             data.name ascending,
                                             data.remarks ascending
                                     select data;
                        }
                        break;
                }

                // 状態を保持しておく
                sort_name = targetName;
                sort_asc = dispAsc;

                // ページ番号補正
                if (pageNoFlg == true)
                {
                    int n = 1;
                    foreach (RTAlarmDataList data in ieList)
                    {
                        data.pageNo = Math.Ceiling((decimal)n / PageControlManage.PAGE_DATA_NO).ToString();
                        n++;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions raised inside the try, including those from sorting while the page
                // loop enumerates, reach the caller wrapped in FaceMatchingException.
                throw new FaceMatchingException(e);
            }

            // A new array in sorted order is returned; the items array passed in keeps its
            // original order.
            return ieList.ToArray();
        }

        /// <summary>
        ///  就力度を変更する。
        /// </summary>
        /// <param name="items">対象リスト</param>
        /// <param name="similarity">類似度の値（選択されているもの＝表示スレッショルド）</param>
        /// <returns>ソートされたリスト</returns>
        public RTAlarmDataList[] SimilarityChange(RTAlarmDataList[] items, string similarity)
        {
            // The collection only buffers the rows that pass, in input order, before they are
            // copied into the returned array.
            ObservableCollection<RTAlarmDataList> ieAlarmData = new ObservableCollection<RTAlarmDataList>();
            try
            {
                // データをクリア
                ieAlarmData.Clear();

                // Rows with an empty similarity always pass. Other rows pass when their value,
                // parsed with the invariant culture (dot as the decimal separator), is at least
                // the threshold. With threshold "80", a row with "79.9" is dropped, one with "80"
                // is kept and one with "" is kept. A non-numeric threshold only fails once a row
                // with a non-empty similarity is reached; the resulting error is wrapped in
                // FaceMatchingException.
                foreach (RTAlarmDataList data in items)
                {
                    // 就力度を比較
                    if (data.similarity == "")
                    {
                        ieAlarmData.Add(data);
                    }
                    else if (double.Parse(data.similarity, CultureInfo.InvariantCulture) >= double.Parse(similarity, CultureInfo.InvariantCulture))
                    {
                        ieAlarmData.Add(data);
                    }
                }

                return ieAlarmData.ToArray();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        ///  ページを変更する。
        /// </summary>
        /// <param name="items">対象リスト</param>
        /// <param name="page">選ばれているページ番号</param>
        /// <returns>ソートされたリスト</returns>
        public RTAlarmDataList[] PageChange(RTAlarmDataList[] items, string page)
        {
            IEnumerable<RTAlarmDataList> ieDataList;
            try
            {
                // Keeps, in their existing order, the rows whose pageNo equals the requested page,
                // both parsed as integers. Page "2" returns the rows Sort numbered "2". Rows must
                // have been numbered by Sort with pageNoFlg set, because the query parses pageNo
                // on every row; the page string is parsed once per row as well.
                ieDataList = from data in items
                             where int.Parse(data.pageNo) == int.Parse(page)
                             select data;
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }

            return ieDataList.ToArray();
        }

        /// <summary>
        /// col_head_Click
        /// </summary>
        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            // In RT alarm mode a header click does nothing. In search mode it is forwarded to
            // SortPageChangeEvent, and the host decides how to re-sort.
            try
            {
                // RT Alarm ではソートは無効
                if (m_blnRTAlarm)
                {
                    return;
                }

                // A sender that is not a GridViewColumnHeader makes the cast throw; the catch then
                // reports the error and marks the event handled.
                var ch = (GridViewColumnHeader)sender;
                string clickedColumn = (string)ch.Tag;

                // ソートイベント
                if (this.SortPageChangeEvent != null)
                {
                    this.SortPageChangeEvent(sender, e);
                }

            }
            catch (Exception ex)
            {
                // エラー処理
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        /// <summary>
        /// 先頭アイテムを選択
        /// </summary>
        public void SelectFirstItem()
        {
            // The first list has priority: its first row is selected if it has any rows, otherwise
            // the second list's first row is. The selected row is scrolled into view. When both
            // lists are empty, nothing changes.
            try
            {
                // 選択アイテムが存在したら、戻り先アイテムを探す
                if (LV1st.Items.Count > 0)
                {
                    this.LV1st.SelectedIndex = 0;
                    LV1st.ScrollIntoView(LV1st.SelectedItem);
                }
                else if (LV2nd.Items.Count > 0)
                {
                    LV2nd.SelectedIndex = 0;
                    LV2nd.ScrollIntoView(LV2nd.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// This Face のメニュー選択イベント
        /// </summary>
        public event ContextMenuSelection ThisFaceClickEvent;
        public event ContextMenuSelection ThisFaceTo1ClickEvent;
        public event ContextMenuSelection ThisFaceTo2ClickEvent;
        public event ContextMenuSelection ThisTimePlayClickEvent;
        public event ContextMenuSelection ThisFaceToAlarmSearchEvent;
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);

        /// <summary>
        /// 顔登録ダイアログの親ウィンドウ
        /// </summary>
        public System.Windows.Window Owner { get; set; }

        public event OnFaceRegistWindowClosedDelegate OnFaceRegistWindowClosed;
        public delegate void OnFaceRegistWindowClosedDelegate();

        /// <summary>
        /// リスト上の時刻の表示を変更する
        /// </summary>
        /// <param name="dateTimeFormat"></param>
        /// <param name="cultureName"></param>
        public void UpdateDateTime(string dateTimeFormat, string cultureName)
        {
            //1st
            ReadOnlyObservableCollection<RTAlarmDataList> rdc1 = (ReadOnlyObservableCollection<RTAlarmDataList>)LV1st.ItemsSource;
            // Rebuilds the display string of each shown row from timestampDatetime with the given
            // format and culture. Refresh then regenerates the list's item views so the new text
            // is drawn. An empty list is skipped. An unknown culture name makes the CultureInfo
            // constructor throw, and this method has no catch.
            if (rdc1.Count > 0)
            {
                foreach (RTAlarmDataList alarmData in rdc1)
                {
                    alarmData.timestamp = alarmData.timestampDatetime.ToString(dateTimeFormat, new System.Globalization.CultureInfo(cultureName));
                }
                LV1st.Items.Refresh();
            }
            //2nd
            ReadOnlyObservableCollection<RTAlarmDataList> rdc2 = (ReadOnlyObservableCollection<RTAlarmDataList>)LV2nd.ItemsSource;
            if (rdc2.Count > 0)
            {
                foreach (RTAlarmDataList alarmData in rdc2)
                {
                    alarmData.timestamp = alarmData.timestampDatetime.ToString(dateTimeFormat, new System.Globalization.CultureInfo(cultureName));
                }
                LV2nd.Items.Refresh();
            }
            //リスト外
            foreach (RTAlarmDataList data in allDataList)
            {
                data.timestamp = data.timestampDatetime.ToString(dateTimeFormat, new System.Globalization.CultureInfo(cultureName));
            }
        }

        private void ThisFaceTo1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row comes from GetCurrentSelectedItem, so it is null when neither list has a
                // selection; in that case the field reads below throw once the event has a
                // subscriber, and the catch routes the error to ExceptionAfterProc.
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();

                if (ThisFaceTo1ClickEvent != null)
                {
                    // Passes the matching-face image and URI, the alarm time, the row guid and the
                    // matching_face x, y, w and h values. The final 0 is the slot that
                    // ThisTimePlay_Click fills with the server ID from a menu Tag.
                    ThisFaceTo1ClickEvent(sender
                        , new TimelineIconContextMenuEventArgs(
                              e.RoutedEvent
                            , data.matchingFace
                            , data.matchingFaceUri
                            , data.timestampDatetime
                            , data.guid, data.matching_face_x, data.matching_face_y, data.matching_face_w, data.matching_face_h, 0));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        ///  現在選択されているリストのアイテムを戻す
        /// </summary>
        /// <returns></returns>
        public object GetCurrentSelectedItem()
        {
            // Picks which list supplies the selected row. In RT alarm mode a selection in LV1st
            // wins over one in LV2nd; in search mode only LV2nd is consulted. The LostFocus
            // handlers clear one list's selection when both lists have rows, which keeps this
            // choice matching the list the user last worked in. Returns null when no relevant
            // selection exists.
            if (m_blnRTAlarm)
            {
                // RT alarm
                if (LV1st.SelectedIndex >= 0)
                {
                    return LV1st.SelectedItem;
                }
                else if (LV2nd.SelectedIndex >= 0)
                {
                    return LV2nd.SelectedItem;
                }
            }
            else
            {
                // Alarm Search
                if (LV2nd.SelectedIndex >= 0)
                {
                    return LV2nd.SelectedItem;
                }
            }

            return null;
        }

        private void ThisFaceTo2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds the same arguments as ThisFaceTo1_Click; only the event raised differs.
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();

                if (ThisFaceTo2ClickEvent != null)
                {
                    ThisFaceTo2ClickEvent(sender
                        , new TimelineIconContextMenuEventArgs(
                            e.RoutedEvent
                            , data.matchingFace
                            , data.matchingFaceUri
                            , data.timestampDatetime
                            , data.guid, data.matching_face_x, data.matching_face_y, data.matching_face_w, data.matching_face_h, 0));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        private void ThisFaceToAlarmFilter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This overload of the event arguments carries the whole selected row rather than
                // individual fields.
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();

                if (ThisFaceToAlarmSearchEvent != null)
                {
                    // 呼び出し元のウィンドウのハンドル
                    ThisFaceToAlarmSearchEvent(sender, new TimelineIconContextMenuEventArgs(e.RoutedEvent, data));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// メニュー選択（this_faceをアラームで使う）
        /// </summary>
        private void ThisFaceToAlm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //しきい値をオーバーしている場合
                string retMaxRegist = CommonUtil.IsRegistMaxOver();
                // The registration count is checked first: any result other than
                // REG_MAX_CHK_INRANGE is passed to the error dialog as its result code, and the
                // registration dialog is not opened.
                if (retMaxRegist != FaceMatchingConst.REG_MAX_CHK_INRANGE)
                {
                    // オーバーエラーを表示
                    CommonUtil.ShowErrorDialog(new ErrResult(retMaxRegist), Owner);
                }
                else
                {
                    // 選択されているアイテムを取得
                    RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();

                    // 顔登録ダイアログ画面を起動
                    UCRegistFaceImage.ShowEvaluation(this.Owner, data.matchingFace, data.matchingFaceUri, data.right_x, data.right_y,
                                                     data.left_x, data.left_y, data.upper_lip_x, data.upper_lip_y);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        ///  メニュー選択（this_faceを登録に追加する）
        /// </summary>
        private void ThisFaceAddToAlm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 顔登録ダイアログ画面を起動
                UCRegistFaceImage ucimage = new UCRegistFaceImage();
                // The dialog is configured, including its screenClass value and an empty
                // PersonData, before initializeWindow runs, because registFaces is read from the
                // initialised dialog just below.
                ucimage.screenClass = 3;

                PersonData personData = new PersonData();
                ucimage.personData = personData;

                // 選択されているアイテムを取得
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();
                ucimage.imgSrc = data.matchingFace;
                ucimage.uri = data.matchingFaceUri;
                ucimage.bFaceSelectList = true;

                ucimage.initializeWindow();

                // Below MAX_FACE_REGIST the dialog opens modally with the row's coordinates copied
                // in. At or above the limit, a message dialog built from three resource strings is
                // shown instead, with the same owner.
                if (ucimage.registFaces < UCRegistFaceImage.MAX_FACE_REGIST)
                {
                    ucimage.Owner = this.Owner;
                    ucimage.right_x = data.right_x;
                    ucimage.right_y = data.right_y;
                    ucimage.left_x = data.left_x;
                    ucimage.left_y = data.left_y;
                    ucimage.upper_lip_x = data.upper_lip_x;
                    ucimage.upper_lip_y = data.upper_lip_y;
                    ucimage.ShowDialog();
                }
                else
                {
                    UCDialog ucd = new UCDialog();
                    ucd.AddMessage(Properties.Resources.STR_03_035, false);
                    ucd.AddMessage(Properties.Resources.STR_03_036, false);
                    ucd.SetBtnName(Properties.Resources.STR_03_037);
                    ucd.Owner = this.Owner;
                    ucd.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// this_faceメニュー選択イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThisTimePlay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();

                if (ThisTimePlayClickEvent != null)
                {
                    // The server ID defaults to 0. When the clicked MenuItem has a Tag, it is
                    // unboxed as int, so a Tag of any other type throws and is reported through
                    // the catch. Submenu items get their Tag from VIServer.ID in
                    // viewData_ContextMenuOpening.
                    int num = 0;
                    // 起動するカメラ
                    MenuItem submenu = sender as MenuItem;
                    if (submenu != null)
                    {
                        if (submenu.Tag != null)
                        {
                            num = (int)submenu.Tag;
                        }
                    }

                    // 呼び出し元のウィンドウのハンドル
                    ThisTimePlayClickEvent(sender, new TimelineIconContextMenuEventArgs(
                        e.RoutedEvent, null, "", data.timestampDatetime, data.guid, null, null, null, null, num)
                        );
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        public event ImageDoubleClick ImageDoubleClickEvent;
        public delegate void ImageDoubleClick(object sender, MouseButtonEventArgs e);

        private void MathcingFace_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // 顔画像ドラッグ時再生起動処理は同じ
                if (ImageDoubleClickEvent != null)
                {
                    ImageDoubleClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                // エラー処理
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 画像ドラック開始
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The press point is stored relative to the element that was pressed, so
                // Image_MouseMove can measure how far the pointer has moved from it.
                m_lastMouseDown = e.GetPosition((IInputElement)sender);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 画像ドラック
        /// </summary>
        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // A drag starts only while the left button is held and the pointer has moved at
                // least the system drag distance on either axis. For a press at (10,10) and a move
                // to (10,15), the vertical distance is 5, which meets a 4-pixel minimum and starts
                // the drag.
                if (!m_isDragging)
                {
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        System.Windows.Point pt = e.GetPosition((IInputElement)sender);
                        if (Math.Abs(pt.X - m_lastMouseDown.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                             Math.Abs(pt.Y - m_lastMouseDown.Y) >= SystemParameters.MinimumVerticalDragDistance)
                        {
                            try
                            {
                                // DoDragDrop blocks until the drop finishes. The flag makes moves
                                // that arrive during that time skip a second drag, and the finally
                                // block clears it even if building the drop data throws.
                                m_isDragging = true;

                                // 選択データを取得
                                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();


                                // ドラッグ情報設定
                                DropInfo dropInfo = new DropInfo();
                                // ビデオ情報
                                VideoDropInfo v_info = new VideoDropInfo();
                                v_info.guid = data.guid;
                                // The play time is taken from the stored date value, so the
                                // display format or culture set through UpdateDateTime does not
                                // affect it.
                                v_info.playDateTime = data.timestampDatetime;
                                dropInfo.v_info = v_info;
                                // 顔情報
                                PersonDropInfo p_info = new PersonDropInfo();
                                // p_info is the person half, taken from the registered face rather
                                // than the matching face, along with name, age, gender code,
                                // remarks, userId and category.
                                p_info.faceImage = data.registeredFace;
                                p_info.faceImageUri = data.registeredFaceUri;
                                p_info.name = data.name;
                                p_info.age = data.age;
                                p_info.sex = data.genderCode;
                                p_info.remarks = data.remarks;
                                p_info.userId = data.userId;
                                p_info.Category = data.category;

                                // unregist is true only when detect_status is exactly "1"; null,
                                // empty and any other value give false.
                                p_info.unregist = (!string.IsNullOrEmpty(data.detect_status) && data.detect_status == "1") ? true : false;

                                dropInfo.p_info = p_info;

                                // ドラッグ&ドロップ
                                DragDrop.DoDragDrop(this, dropInfo, DragDropEffects.Link | DragDropEffects.Copy);
                            }
                            finally
                            {
                                m_isDragging = false;
                            }
                        }

                        // The move is marked handled whenever the left button is down, even when
                        // the distance threshold was not reached.
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        void viewData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event; marking it handled keeps selection
            // changes in these lists from reaching selector handlers further up the tree.
            e.Handled = true;
        }

        void viewData_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // Menu state is rebuilt on every opening. Items are identified by comparing their
                // Header text with resource strings, so a header that does not match one of these
                // resources falls into the final branch. When no row is selected, blnEnable is
                // false and most items are disabled.
                bool blnEnable = true;
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();

                if (data == null)
                {
                    blnEnable = false;
                }

                ListView lv = sender as ListView;
                if (lv != null)
                {
                    ContextMenu ctm = lv.ContextMenu;
                    if (ctm != null)
                    {
                        foreach (var i in ctm.Items)
                        {
                            // Item
                            if (i is MenuItem)
                            {
                                MenuItem mu = (MenuItem)i;

                                // ReferFaceをアラームで使用する
                                // ReferFaceをアラームで登録に追加する
                                // 削除
                                if ((string)mu.Header == Properties.Resources.STR_05_060 ||
                                     (string)mu.Header == Properties.Resources.STR_05_061 ||
                                     (string)mu.Header == Properties.Resources.STR_05_071)
                                {
                                    // This group is visible only when IsFaceSearch is set and
                                    // enabled only when a row is selected.
                                    mu.IsEnabled = blnEnable;
                                    if ((string)mu.Header == Properties.Resources.STR_05_071 && data != null)
                                    {
                                        // The STR_05_071 item is also disabled when the row's
                                        // detect_status is "1", the same value that sets unregist
                                        // in the drag data.
                                        mu.IsEnabled = blnEnable && data.detect_status != "1";
                                    }
                                    mu.Visibility = IsFaceSearch ? Visibility.Visible : Visibility.Collapsed;

                                }
                                // ReferFaceを登録に追加
                                else if ((string)mu.Header == Properties.Resources.STR_05_062 ||
                                     (string)mu.Header == Properties.Resources.STR_05_072)
                                {
                                    // Shown only when CommonUtil.FaceRegistPermission() returns
                                    // true and IsFaceReg is set; enabled only with a selected row.
                                    mu.IsEnabled = blnEnable;
                                    mu.Visibility = CommonUtil.FaceRegistPermission() && IsFaceReg ? Visibility.Visible : Visibility.Collapsed;  // 参照画像を登録に追加 >> 権限あり　and　登録マークが付いている場合
                                }
                                // 原寸表示
                                else if ((string)mu.Header == Properties.Resources.STR_01_081)
                                {
                                    mu.IsEnabled = blnEnable;
                                    // Shown only in the alarm search view.
                                    mu.Visibility = m_blnRTAlarm ? Visibility.Collapsed : Visibility.Visible;
                                }
                                // アラーム削除
                                else if ((string)mu.Header == Properties.Resources.STR_01_082)
                                {
                                    mu.IsEnabled = blnEnable;
                                    // Shown only in RT alarm mode with
                                    // CommonUtil.IsFaceAlarmDelete set, the same rule as the
                                    // delete-icon column in AlarmDeleteSetting.
                                    mu.Visibility = (m_blnRTAlarm && CommonUtil.IsFaceAlarmDelete) ? Visibility.Visible : Visibility.Collapsed;
                                }
                                //person_id検索
                                else if ((string)mu.Header == Properties.Resources.STR_09_007 ||
                                            (string)mu.Header == Properties.Resources.STR_09_008 ||
                                            (string)mu.Header == Properties.Resources.STR_09_009)
                                {
                                    mu.IsEnabled = blnEnable;
                                    // Visible only when CommonUtil.IsKnowWhoServerEnabled is set.
                                    mu.Visibility = CommonUtil.IsKnowWhoServerEnabled ? Visibility.Visible : Visibility.Collapsed;
                                }
                                // 動画を再生
                                else if ((string)mu.Header == Properties.Resources.STR_05_064)
                                {
                                    // Old subitems are cleared and the handler is detached first,
                                    // so reopening the menu neither piles up submenu entries nor
                                    // attaches ThisTimePlay_Click twice.
                                    mu.Items.Clear();
                                    mu.Click -= ThisTimePlay_Click;

                                    // IPアドレスからServer情報を取得
                                    List<VIInfo.VIServer> vs = VIInfo.GetServersFromCameraAddr(VIInfo.GetFaceCameraIPAddrFromGuid(new Guid(data.guid)));

                                    // 顔カメラが複数のServerにつながっている場合サブメニューに表示
                                    if (vs.Count >= 2)
                                    {
                                        foreach (VIInfo.VIServer v in vs)
                                        {
                                            MenuItem mnuS = new MenuItem();
                                            mnuS.Header = v.Name;
                                            mnuS.Click += ThisTimePlay_Click;
                                            mnuS.Tag = v.ID;
                                            mu.Items.Add(mnuS);
                                        }
                                    }
                                    else
                                    {
                                        mu.Click += ThisTimePlay_Click;
                                    }

                                }
                                // すべて選択、選択解除
                                else
                                {
                                    // Any other item only follows whether a row is selected.
                                    mu.IsEnabled = blnEnable;
                                }
                            }
                            // Separator
                            else if (i is Separator)
                            {
                                Separator sp = (Separator)i;

                                // Create(mnu_Separator1)
                                if (sp.Name.Equals("mnu_Separator1"))
                                {
                                    sp.Visibility = CommonUtil.FaceRegistPermission() && IsFaceReg ? Visibility.Visible : Visibility.Collapsed;  // 参照画像を登録に追加 >> 権限あり　and　Alarm Search
                                }
                                // 原寸表示(sep_ThumbOrgSize1)
                                else if (sp.Name.Equals("sep_ThumbOrgSize1"))
                                {
                                    sp.Visibility = m_blnRTAlarm ? Visibility.Collapsed : Visibility.Visible;
                                }
                                // アラーム削除(sep_AlmDel1)
                                else if (sp.Name.Equals("sep_AlmDel1"))
                                {
                                    sp.Visibility = (m_blnRTAlarm && CommonUtil.IsFaceAlarmDelete) ? Visibility.Visible : Visibility.Collapsed;  // アラーム削除＞＞カスタマ権限あり　and　RTアラーム
                                }
                                else if (sp.Name.Equals("sep_Search"))
                                {
                                    // The search separator is shown when either the IsFaceSearch
                                    // group or the server-flag group can be visible.
                                    sp.Visibility = IsFaceSearch || CommonUtil.IsKnowWhoServerEnabled ? Visibility.Visible : Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }

                // The cursor's screen position is stored in CommonUtil through the Windows Forms
                // Cursor, as img_Lupe_MouseLeftButtonUp does before it opens the thumbnail popup.
                CommonUtil.SetMousePosition(System.Windows.Forms.Cursor.Position.X,
                    System.Windows.Forms.Cursor.Position.Y);
            }
            catch (Exception)
            {
            }
        }

        private void ListViewItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {

                // Uses the row bound to the double-clicked item instead of the current selection,
                // so playback targets that row even when the other list holds the selection. The
                // server slot is fixed at 0.
                ListViewItem lvi = (ListViewItem)sender;
                if (lvi == null)
                {
                    return;
                }
                RTAlarmDataList data = (RTAlarmDataList)lvi.DataContext;
                if (data == null)
                {
                    return;
                }

                if (ThisTimePlayClickEvent != null)
                {
                    // 呼び出し元のウィンドウのハンドル
                    ThisTimePlayClickEvent(sender, new TimelineIconContextMenuEventArgs(
                        e.RoutedEvent, null, "", data.timestampDatetime, data.guid, null, null, null, null, 0)
                        );
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }


        private void LV1st_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both lists share one selection handler.
            viewData_SelectionChanged(sender, e);
        }

        private void LV1st_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            viewData_ContextMenuOpening(sender, e);
        }

        private void GridViewColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only width changes are handled. The LV2nd column whose header Tag matches the
            // resized header is set to that header's ActualWidth, so LV2nd's columns follow
            // LV1st's visible header in the pinned layout. A resize of an LV2nd header just writes
            // the same width back to its own column.
            if (e == null)
            {
                return;
            }
            if (!e.WidthChanged)
            {
                return;
            }

            var ch = e.Source as System.Windows.Controls.GridViewColumnHeader;
            if (ch == null)
            {
                return;
            }

            var lv2nd_gridView = this.LV2nd.View as GridView;
            if (lv2nd_gridView == null)
            {
                return;
            }

            foreach (GridViewColumn clm in lv2nd_gridView.Columns)
            {
                var header = clm.Header as System.Windows.Controls.GridViewColumnHeader;
                if (header != null)
                {
                    if (header.Tag.ToString() == ch.Tag.ToString())
                    {
                        try
                        {
                            // The first matching column ends the search, whether or not setting
                            // its width succeeds.
                            clm.Width = ch.ActualWidth;
                            break;
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
                }
            }
        }

        private void LV1st_LostFocus(object sender, RoutedEventArgs e)
        {
            // When both lists have rows, leaving LV1st clears its selection. In RT alarm mode this
            // lets GetCurrentSelectedItem, which checks LV1st first, return the row chosen in
            // LV2nd.
            if (LV1st.Items.Count > 0 && LV2nd.Items.Count > 0)
            {
                LV1st.SelectedIndex = -1;
            }
        }

        private void LV2nd_LostFocus(object sender, RoutedEventArgs e)
        {
            // The same rule for LV2nd: its selection is cleared on focus loss only when both lists
            // have rows.
            if (LV1st.Items.Count > 0 && LV2nd.Items.Count > 0)
            {
                LV2nd.SelectedIndex = -1;
            }
        }

        private void LV1st_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //コピー不要
        }

        private void LV2nd_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //コピー不要
        }

        private void LV2nd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // LV2nd uses the same shared handler as LV1st.
            viewData_SelectionChanged(sender, e);
        }

        private void LV2nd_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            viewData_ContextMenuOpening(sender, e);
        }

        private void Disp1stHorizontalScrollBar()
        {
            try
            {
                // Acts only in the pinned layout, where LV2nd's header is hidden. If LV2nd has no
                // rows, LV1st shows a scrollbar when needed; otherwise LV1st's scrollbar is hidden
                // and it follows LV2nd's offset through ScrollChanged2nd. The property is written
                // only when it differs, which avoids needless layout passes. A template not yet
                // applied makes the tree lookup throw, and the error is traced.
                var scrollViewer1st = ((VisualTreeHelper.GetChild(LV1st, 0) as Decorator).Child as ScrollViewer);
                if (!f2ndHeaderVisible)
                {
                    if (LV2nd.Items.Count <= 0)
                    {
                        if (scrollViewer1st.HorizontalScrollBarVisibility != ScrollBarVisibility.Auto)
                        {
                            scrollViewer1st.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                        }
                    }
                    else
                    {
                        if (scrollViewer1st.HorizontalScrollBarVisibility != ScrollBarVisibility.Hidden)
                        {
                            scrollViewer1st.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Disp1stHorizontalScrollBar: Error=" + ex.Message);
            }
        }

        private void ScrollChanged1st(object sender, ScrollChangedEventArgs e)
        {
            // The scrollbar decision runs before the early returns, so it is updated even when one
            // list is empty.
            Disp1stHorizontalScrollBar(); // 1stのスクロールバーを必要に応じて表示制御

            if (LV1st.Items.Count <= 0)
            {
                return;
            }

            if (LV2nd.Items.Count <= 0)
            {
                return;
            }

            // Only the horizontal offset is copied, as an absolute value: LV1st scrolled to 120
            // moves LV2nd to 120. Vertical scrolling in either list stays independent, though it
            // also raises ScrollChanged.
            if (!m_fChangeByCode)
            {
                m_fChangeByCode = true;

                try
                {
                    var scrollViewer2nd = ((VisualTreeHelper.GetChild(LV2nd, 0) as Decorator).Child as ScrollViewer);

                    scrollViewer2nd.ScrollToHorizontalOffset(e.HorizontalOffset);

                }
                catch (Exception ex)
                {
                    Trace.WriteLine("ScrollChanged1st: Error=" + ex.Message);
                }
                finally
                {
                    m_fChangeByCode = false;
                }
            }
        }

        /// <summary>
        /// Mirrors LV2nd's horizontal offset onto LV1st. Unlike ScrollChanged1st, the scrollbar
        /// update here runs only after both lists are known to have rows and no mirrored change is
        /// in progress.
        /// </summary>
        private void ScrollChanged2nd(object sender, ScrollChangedEventArgs e)
        {
            if (LV1st.Items.Count <= 0)
            {
                return;
            }

            if (LV2nd.Items.Count <= 0)
            {
                return;
            }

            if (!m_fChangeByCode)
            {
                Disp1stHorizontalScrollBar(); // 1stのスクロールバーを必要に応じて表示制御

                m_fChangeByCode = true;

                try
                {
                    var scrollViewer1st = ((VisualTreeHelper.GetChild(LV1st, 0) as Decorator).Child as ScrollViewer);

                    scrollViewer1st.ScrollToHorizontalOffset(e.HorizontalOffset);

                }
                catch (Exception ex)
                {
                    Trace.WriteLine("ScrollChanged2nd: Error=" + ex.Message);
                }
                finally
                {
                    m_fChangeByCode = false;
                }
            }
        }

        /// <summary>
        /// 可変幅をつける列以外の列幅に合わせた可変幅列の表示サイズを調整
        /// </summary>
        /// <param name="baseWidth"></param>
        public void AdjustWidth(double baseWidth)
        {
            // With pinned rows both views are sized from the same baseWidth, so their columns line
            // up. Without them only LV2nd is sized, because LV1st is collapsed.
            if (FrozenRowCount > 0)
            {
                AdjustWidthCommon(baseWidth, LV1st.View);
                AdjustWidthCommon(baseWidth, LV2nd.View);
            }
            else
            {
                AdjustWidthCommon(baseWidth, LV2nd.View);
            }
        }

        /// <summary>
        /// Two passes over the columns. The first gives each fixed column its minimum width and
        /// subtracts that from the budget. The second gives place, name, remarks and a shown area
        /// column each 30% of what remains; this is not a split of the remainder among them.
        /// Example: baseWidth 800, category 100, timestamp 120, similarity 60, two face columns at
        /// 64+22=86 each and delete 55 leave 293, so each flexible column gets 87.9. Columns with
        /// other tags are left alone.
        /// </summary>
        private void AdjustWidthCommon(double baseWidth, ViewBase vwBase)
        {
            var localBaseWidth = baseWidth;
            var lv_gridView = vwBase as GridView;
            if (lv_gridView != null)
            {
                foreach (GridViewColumn clm in lv_gridView.Columns)
                {
                    var header = clm.Header as System.Windows.Controls.GridViewColumnHeader;
                    if (header != null)
                    {
                        try
                        {
                            string tag = header.Tag.ToString();
                            double minWidth = 0;
                            if (tag == "category")
                            {
                                minWidth = CategoryMinWidth;
                            }
                            else if (tag == "timestamp")
                            {
                                minWidth = TimeStampMinWidth;
                            }
                            else if (tag == "similarity")
                            {
                                // The similarity column gets its minimum only when the config
                                // reads exactly "True"; otherwise minWidth stays 0, so the column
                                // is neither resized nor subtracted from the budget.
                                if (@XmlConfig.GetXmlConfigInfo(XmlConfig.SETTING_SIMILARITYVISIBLE) == true.ToString())
                                {
                                    minWidth = SimilarityMinWidth;
                                }
                            }
                            else if (tag == "matchface" || tag == "regface")
                            {
                                // The matching-face and registered-face columns both take the
                                // value from CommonUtil.GetRTAlarmListImageSize for the current
                                // mode, plus 22.
                                minWidth = (double)(CommonUtil.GetRTAlarmListImageSize(m_blnRTAlarm) + 22.0);
                            }
                            else if (tag == "almdel")
                            {
                                // The delete column's state is read from head_AlmDel1st for both
                                // views; AlarmDeleteSetting always sets the two headers together.
                                if (head_AlmDel1st.Visibility == Visibility.Visible)
                                {
                                    minWidth = DeleteIconMinWidth;
                                }
                            }

                            // A zero minimum leaves the column at its current width, which keeps
                            // hidden columns at the zero width set elsewhere.
                            if (minWidth > 0)
                            {
                                clm.Width = minWidth;
                                localBaseWidth -= minWidth;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                foreach (GridViewColumn clm in lv_gridView.Columns)
                {
                    var header = clm.Header as System.Windows.Controls.GridViewColumnHeader;
                    if (header != null)
                    {
                        try
                        {
                            // When the fixed columns use up the whole budget or more, the flexible
                            // columns keep their current widths.
                            if (localBaseWidth > 0)
                            {
                                string tag = header.Tag.ToString();
                                double calcWidth = 0;
                                if (tag == "place")
                                {
                                    calcWidth = localBaseWidth * 0.3;
                                }
                                else if (tag == "name")
                                {
                                    calcWidth = localBaseWidth * 0.3;
                                }
                                else if (tag == "remarks")
                                {
                                    calcWidth = localBaseWidth * 0.3;
                                }
                                else if (tag == "area")
                                {
                                    // The area column gets a share only when the SDK check passes;
                                    // otherwise it keeps the zero width from AreaVisibleSetting.
                                    if (CommonUtil.IsEnableArea(workspace.Sdk))
                                    {
                                        calcWidth = localBaseWidth * 0.3;
                                    }
                                    else
                                    {
                                        calcWidth = 0;
                                    }
                                }
                                if (calcWidth > 0)
                                {
                                    clm.Width = calcWidth;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.WriteLine("UCRTAlarmParts::AdjustWidthCommon(): AdjustWidthCommon Error=" + e.Message);
                        }
                    }
                }
            }
        }

        #region Lupe
        private void img_Lupe_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                RTAlarmDataList rt = (RTAlarmDataList)img.DataContext;

                // The row's LupeVisibility shows the magnifier on hover only in the search view;
                // in RT alarm mode it stays hidden.
                rt.LupeVisibility = (m_blnRTAlarm) ? Visibility.Hidden : Visibility.Visible;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void img_Lupe_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                RTAlarmDataList rt = (RTAlarmDataList)img.DataContext;

                // Leaving the image always hides the magnifier, in either mode.
                rt.LupeVisibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void img_Lupe_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // 消さないと変なドラッグ終了処理にとられて
                // 親のLVでドロップがでない。
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void img_Lupe_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // 消さないと変なドラッグ終了処理にとられて
                // 親のLVでドロップがでない。
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void img_Lupe_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                RTAlarmDataList rt = (RTAlarmDataList)img.DataContext;

                // The popup is opened for the row bound to the magnifier, with this control's
                // window as owner. The cursor position is stored first for CommonUtil, and the
                // click is marked handled so it does not also act on the row.
                if (rt != null)
                {
                    // マウス位置を保持
                    CommonUtil.SetMousePosition(System.Windows.Forms.Cursor.Position.X,
                        System.Windows.Forms.Cursor.Position.Y);

                    // 原寸より大きな画像を持つ画像をクリックした時
                    CommonUtil.ShowThumbPopUpWindow(Window.GetWindow(this), rt);

                    // クリックイベント終了
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        #endregion

        #region menu
        private void ThumbOrgSize_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the same popup as the magnifier click, but for the selected row; nothing
                // happens when no row is selected.
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();
                if (data != null)
                {
                    // 原寸より大きな画像を持つ画像をクリックした時
                    CommonUtil.ShowThumbPopUpWindow(Window.GetWindow(this), data);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void AlmDel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Uses the row bound to the clicked icon rather than the selection. The confirm
                // window gets the workspace and this control's window as owner, and is shown
                // modally.
                Image img = (Image)sender;
                RTAlarmDataList rt = (RTAlarmDataList)img.DataContext;

                if (rt != null)
                {
                    // アラーム削除ウィンドウを起動
                    RTAlarmDeleteCheckWindow rtADW = new RTAlarmDeleteCheckWindow(rt);
                    rtADW.WorkSpace = this.workspace;
                    rtADW.Owner = Window.GetWindow(this);
                    rtADW.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void AlmDel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu version opens the same modal confirm window for the selected row, and
                // does nothing without a selection.
                RTAlarmDataList data = (RTAlarmDataList)GetCurrentSelectedItem();

                if (data != null)
                {
                    // アラーム削除ウィンドウを起動
                    RTAlarmDeleteCheckWindow rtADW = new RTAlarmDeleteCheckWindow(data);
                    rtADW.WorkSpace = this.workspace;
                    rtADW.Owner = Window.GetWindow(this);
                    rtADW.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void MailSend_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                RTAlarmDataList rt = (RTAlarmDataList)img.DataContext;

                if (rt != null)
                {
                    #region メール情報作成
                    // Builds a mailto string from the first AlarmMailList entry whose Guid list
                    // contains the row's guid, matched exactly and case-sensitively. Recipients
                    // are joined with commas, so ["a","b"] gives "a,b". Subject and body follow as
                    // query parameters, and body lines end with %0D%0A, an encoded CRLF. If no
                    // entry matches, only the "MailTo:" prefix is passed to Process.Start.
                    string strMail;
                    string strCRLF;

                    strMail = "MailTo:";
                    strCRLF = "%0D%0A";//改行コード

                    bool blnMail = false;
                    foreach (AlarmSendMail cyretix in CommonUtil.AlarmMailList)
                    {
                        foreach (string strGuid in cyretix.Guid)
                        {
                            if (rt.guid.Equals(strGuid))
                            {
                                // To:
                                int lc = 1;
                                foreach (string arrMailTo in cyretix.Mailto)
                                {
                                    strMail += arrMailTo;
                                    // lc counts recipients from 1, so the comma is skipped only
                                    // after the last address.
                                    if (lc != cyretix.Mailto.Count)
                                    {
                                        strMail += ",";
                                    }
                                    lc++;
                                }

                                // 件名
                                strMail += "?subject=";
                                strMail += cyretix.Subject;

                                // 本文
                                strMail += "&body=";
                                strMail += Properties.Resources.STR_MAIL_DATE;
                                strMail += Properties.Resources.STR_MAIL_DELIMITER1;
                                strMail += rt.timestamp;
                                strMail += strCRLF;
                                strMail += Properties.Resources.STR_MAIL_CAMERA;
                                strMail += Properties.Resources.STR_MAIL_DELIMITER2;
                                strMail += rt.place;
                                strMail += strCRLF;
                                strMail += strCRLF;
                                strMail += Properties.Resources.STR_MAIL_REGISTEREDFACE;
                                strMail += strCRLF;
                                strMail += Properties.Resources.STR_MAIL_NAME;
                                strMail += Properties.Resources.STR_MAIL_DELIMITER2;
                                strMail += rt.name;
                                strMail += strCRLF;
                                strMail += Properties.Resources.STR_MAIL_REMARKS;
                                strMail += Properties.Resources.STR_MAIL_DELIMITER2;
                                strMail += rt.remarks;
                                strMail += strCRLF;
                                strMail += strCRLF;

                                // The entry's own body text follows the alarm time, camera place,
                                // name and remarks.
                                strMail += cyretix.Body;
                                strMail += strCRLF;
                                blnMail = true;
                                break;
                            }
                        }
                        // The outer loop stops after the first matching entry, so later entries
                        // for the same guid are never used.
                        if (blnMail)
                        {
                            break;
                        }
                    }
                    #endregion

                    // メール作成
                    System.Diagnostics.Process.Start(strMail);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        #endregion

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Grid grd = (Grid)sender;
                RTAlarmDataList rt = (RTAlarmDataList)grd.DataContext;

                // Same rule as the magnifier image, applied to the Grid: hovering the Grid shows
                // the row's magnifier in the search view only.
                rt.LupeVisibility = (m_blnRTAlarm) ? Visibility.Hidden : Visibility.Visible;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Grid grd = (Grid)sender;
                RTAlarmDataList rt = (RTAlarmDataList)grd.DataContext;

                // Leaving the Grid always hides the row's magnifier.
                rt.LupeVisibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
