/*
 * Holds the core state and entry points of the face detection search page, and the two small data
 * classes and the progress window it works with. Initialize hooks the view to the workspace's
 * engine and applies its language and date/time formats to the panels. It then sets up the camera
 * tree and timeline, links the HTML output to the view, and clears the saved conditions. Searches
 * run through Search() under three flags: a button search clears all three so that the inputs are
 * used, and paging or a tab switch can use a saved SearchCondition. A tab switch is routed by the
 * selected unit's interface version, and the pager and date-range fields are kept per tab.
 * FaceDetectWindow tells its caller to re-enable itself when it closes, unless it was closed with
 * Close(false).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Web;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using System.Security.Policy;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    #region FaceMatchingCustomPageView

    /// <summary>
    /// デテクション検索 根幹部分
    /// </summary>
    public partial class FaceDetectionSearchPageView : UserControls.ucDateTimeContain, ISearchProcess, ISearchCancel
    {
        #region State

        /// <summary>The engine</summary>
        private IEngine Sdk { get; set; }

        /// <summary>The workspace</summary>
        private Genetec.Sdk.Workspace.Workspace Workspace { get; set; }

        /// <summary>Live or playback asked for (handed to the host by the page)</summary>
        public event VideoControlEventHandler VideoControl;

        /// <summary>The timeline tab is selected</summary>
        private bool IsTimelineSelected = false;
        /// <summary>A page turn is searching (the tab handler then starts no second search)</summary>
        private bool IsSearching = false;

        /// <summary>The last search condition (re-used when searchOfSaveCond)</summary>
        private SearchCondition searchCondition = null;
        /// <summary>V6.1: the last search condition of the similarity tab and of the timeline tab</summary>
        private SearchCondition searchConditionList = null;
        private SearchCondition searchConditionTL = null;
        /// <summary>The search condition of the HTML output (local start/end time)</summary>
        private SearchCondition _htmlsearchCondition = null;

        /// <summary>V6.1: the pagers of the similarity tab and of the timeline tab</summary>
        private PageControlManage _pageContMgrList = null;
        private PageControlManage _pageContMgrTL = null;
        /// <summary>V6.1: the date range of each tab</summary>
        private SearchCondDatetimeSave _saveCondDttmList = null;
        private SearchCondDatetimeSave _saveCondDttmTL = null;

        /// <summary>true: search with the saved condition (paging, tab switch); false: with the inputs</summary>
        private bool searchOfSaveCond = false;
        /// <summary>The page number a similarity or timeline search uses once</summary>
        private string searchPage = null;
        /// <summary>
        /// Like searchOfSaveCond, these are cleared by the search button, so a search from the
        /// button is never handled as a page turn or a tab re-run.
        /// </summary>
        private bool searchSimilarity = false;
        private bool searchTimeline = false;

        /// <summary>The face server's paging keys (search_info_id / X-Mddb-Session-Id)</summary>
        private string search_info_id = null;
        private string x_Mddb_Session_id = null;

        /// <summary>The search progress dialog</summary>
        private SearchDialogManager sdm = null;

        /// <summary>The UI thread's cultures (the search thread takes the same)</summary>
        private System.Globalization.CultureInfo _curCulture;
        private System.Globalization.CultureInfo _curUICulture;

        #endregion

        /// <summary>
        /// Runs on the thread that builds the control, so the cultures captured below are those of
        /// that UI thread.
        /// </summary>
        public FaceDetectionSearchPageView()
        {
            InitializeComponent();
            _curCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _curUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The pager handler is subscribed only here, once per view. Subscribing it again
            // elsewhere would run each page change twice.
            uCSimilarityPanel1.uCPageControler1.CurrentPageValueChanged += new EventHandler<EventArgs>(uCSimilarityPanel1_CurrentPageValueChanged);
        }

        /// <summary>
        /// Binds the view to the workspace
        /// </summary>
        /// <param name="workspace">the workspace</param>
        public void Initialize(Genetec.Sdk.Workspace.Workspace workspace)
        {
            try
            {
                // Sdk has to be set before the next lines, because the language, day and time
                // types are read from it.
                Sdk = SetHostFormat(workspace);
                Workspace = workspace;

                // Language and date/time formats
                int langType = Sdk.LangType, dayType = Sdk.DayType, timeType = Sdk.TimeType;
                uCPersonSearchView1.SetCulture(langType);
                uCPersonSearchView1.SetDayFormat(dayType, timeType);
                uCTimelinePanel1.SetCulture(langType);
                uCTimelinePanel1.SetDayFormat(dayType, timeType);
                uCSimilarityPanel1.SetCulture(langType);
                uCSimilarityPanel1.SetDayFormat(dayType, timeType);
                // The HTML creator gets the language separately, because it is a child of the
                // similarity panel and not set through SetCulture.
                uCSimilarityPanel1.uCFaceHTMLCreate1.LangType = langType;

                // Camera tree
                uCCameraTreeView1.Initialize(Sdk, UCCameraTreeView.MODE_FACE_SEARCH);
                uCTimelinePanel1.Initialize(false);

                // The HTML output writes the results shown
                uCSimilarityPanel1.uCFaceHTMLCreate1.GetFaceSearchResult = GetFaceSearchResult;
                // The buttons start disabled until the rest of the setup has run.
                SetButtonEnable(false);

                InitCalendar();
                // Runs last, after the calendar is set up, so no saved condition from earlier use
                // remains.
                ClearSearchCondition();
            }
            catch (Exception ex)
            {
                // Any failure during setup reaches the caller as a FaceMatchingException that
                // wraps the original exception.
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// Tab switch: with a V6.1 server each tab keeps its own condition; with an older one the
        /// search of the other tab is run again
        /// </summary>
        private void ModeTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged bubbles up from the selectors inside the tabs (lists, combo
                // boxes); only ModeTab's own change is a tab switch.
                if (e.OriginalSource != ModeTab || uCTimelinePanel1 == null || uCSimilarityPanel1 == null)
                {
                    return;
                }
                // For example, a unit reporting 601 or higher takes the V6.1 path and 600 takes
                // the older path. If reading the unit throws, the catch below handles it.
                if (uCCameraTreeView1.GetSelectedFMUnit().InterfaceVersion >= 601)
                {
                    ModeTab_SelectionChangedV61(sender, e);
                }
                else
                {
                    ModeTab_SelectionChangedExisting(sender, e);
                }
                // Marking the switch handled stops the same event from bubbling on to any outer
                // selector.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // Errors are passed to AfterProc and are not rethrown, so a failed tab switch
                // leaves the tab selected.
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// Search button: searches with the inputs
        /// </summary>
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // All three flags are cleared before Search(), so the search reads the current
                // inputs rather than a saved condition or a stored page.
                searchTimeline = false;
                searchSimilarity = false;
                searchOfSaveCond = false;
                Search();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                // Handled is set only when the search threw. A normal click keeps routing.
                e.Handled = true;
            }
        }

        private delegate ArrayList ArrayListDelegate();
        private delegate BitmapImage BitmapImageDelegate();
        private delegate object ObjectDelegate();
        private delegate void SetButtonEnabledDelegate(bool enable);
        private delegate string StringDelegate();

        private delegate void VoidDelegate(
           ThumbnailObjectClass[] ItemDataList,
           SimilarityCameraListObj[] CameraList,
           bool sortBySimilarity
        );
        private delegate void VoidDelegate2(
            ThumbnailObjectClass[] ItemDataList,
            int tabIdx,
            bool sortBySimilarity
         );
        private delegate void VoidDelegate3(
            ThumbnailObjectClass[] ItemDataList,
            SimilarityCameraListObj[] CameraList,
            bool flg
         );
        private delegate void VoidDelegate4(object data, ArrayList cameraList);

        private delegate void VoidDelegateParaBool(bool value);

        private delegate void VoidWarningDelegate();

        private delegate void VoidDelegateParaStr(string mstr);
    }
    #endregion FaceMatchingCustomPageView

    #region 検索
    /// <summary>
    /// 検索条件
    /// </summary>
    public class SearchCondition
    {
        /// <summary>
        /// A plain holder of one search's inputs. Ages, dates, similarity and face boxes are kept
        /// as strings, exactly as they were entered or received.
        /// </summary>
        public FMUnit FMUnit { get; set; }
        public ArrayList cameraList { get; set; }
        public ArrayList guidList { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string gender { get; set; }
        public string ageMin { get; set; }
        public string ageMax { get; set; }
        public BitmapImage image1 { get; set; }
        public BitmapImage image2 { get; set; }
        public string image1Uri { get; set; }
        public string image2Uri { get; set; }
        public string Sim { get; set; }

        /// <summary>
        /// The face box of each image, given as x, y, width and height strings. The 1 fields go
        /// with image1 and the 2 fields with image2.
        /// </summary>
        public string face1_x { get; set; }
        public string face1_y { get; set; }
        public string face1_w { get; set; }
        public string face1_h { get; set; }
        public string face2_x { get; set; }
        public string face2_y { get; set; }
        public string face2_w { get; set; }
        public string face2_h { get; set; }
        public string maskface { get; set; }
        public string area { get; set; }

        /// <summary>
        /// Sim is not a parameter here, so it stays null until it is set after construction.
        /// </summary>
        public SearchCondition(FMUnit fmunit, ArrayList cameraList, ArrayList guidList, string startDate, string endDate, string gender, string ageMin, string ageMax, BitmapImage image1, BitmapImage image2, string image1Uri, string image2Uri, string face1_x, string face1_y, string face1_w, string face1_h, string face2_x, string face2_y, string face2_w, string face2_h, string maskface, string area)
        {
            FMUnit = fmunit;
            this.cameraList = cameraList;
            this.guidList = guidList;
            this.startDate = startDate;
            this.endDate = endDate;
            this.gender = gender;
            this.ageMin = ageMin;
            this.ageMax = ageMax;
            this.image1 = image1;
            this.image2 = image2;
            this.image1Uri = image1Uri;
            this.image2Uri = image2Uri;
            this.face1_x = face1_x; 
            this.face1_y = face1_y;
            this.face1_w = face1_w;
            this.face1_h = face1_h;
            this.face2_x = face2_x;
            this.face2_y = face2_y;
            this.face2_w = face2_w;
            this.face2_h = face2_h;
            this.maskface = maskface;
            this.area = area;

        }

        /// <summary>
        /// Copies field by field. The ArrayLists and BitmapImages are references, so the copy
        /// shares them with src: a camera added to src.cameraList also appears in the copy.
        /// </summary>
        public SearchCondition(SearchCondition src)
        {
            FMUnit = src.FMUnit;
            cameraList = src.cameraList;
            guidList = src.guidList;
            startDate = src.startDate;
            endDate = src.endDate;
            gender = src.gender;
            ageMin = src.ageMin;
            ageMax = src.ageMax;
            image1 = src.image1;
            image2 = src.image2;
            image1Uri = src.image1Uri;
            image2Uri = src.image2Uri;
            Sim = src.Sim;

            face1_x = src.face1_x;
            face1_y = src.face1_y;
            face1_w = src.face1_w;
            face1_h = src.face1_h;
            face2_x = src.face2_x;
            face2_y = src.face2_y;
            face2_w = src.face2_w;
            face2_h = src.face2_h;
            maskface = src.maskface;
            area = src.area;
        }

    }

    /// <summary>
    /// Keeps one tab's date range as separate date and time values for start and end, along with
    /// whether each end was checked.
    /// </summary>
    public class SearchCondDatetimeSave
    {
        public bool? startChecked { get; set; }
        public bool? endChecked { get; set; }

        public DateTime startDatePic { get; set; }
        public DateTime startTimePic { get; set; } 
        public DateTime endDatePic { get; set; } 
        public DateTime endTimePic { get; set; } 

    }
    #endregion 検索

    #region FaceDetectWindow

    /// <summary>
    /// Sets the calling screen enabled or not when FaceDetectWindow closes
    /// </summary>
    public delegate void MainFormEnableSetDelegate(bool enable);

    public partial class FaceDetectWindow : Window
    {
        /// <summary>
        /// Called by Cancel with false when the window closes and the flag allows it.
        /// </summary>
        public MainFormEnableSetDelegate MainFormEnableSet = null;
        /// <summary>
        /// Starts true, so every way of closing except Close(false) runs MainFormEnableSet(false).
        /// </summary>
        private bool _additionalProcessFlag = true;

        public FaceDetectWindow()
        {
            this.InitializeComponent();
            CancelButton.Focus();
        }

        /// <summary>
        /// The flag is stored before base.Close(), because Window_Closing calls Cancel, which reads
        /// the flag during that close.
        /// </summary>
        public void Close(bool additionalProcessFlag)
        {
            _additionalProcessFlag = additionalProcessFlag;
            base.Close();
        }

        /// <summary>
        /// Called from Window_Closing on every close, whether by button, key, the × button or code.
        /// </summary>
        private void Cancel()
        {
            if (_additionalProcessFlag)
            {
                MainFormEnableSet(false);
            }
        }

        ///<summary>キャンセルボタン</summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The plain Close() keeps the current flag, so the caller is called back unless
            // Close(false) was used earlier.
            this.Close();
        }

        ///<summary>×クリック処理</summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Cancel();
        }

        ///<summary>Enterキー</summary>
        private void CancelButton_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return and Escape both close the window the same way as the cancel button. Other
            // keys are ignored.
            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
                case System.Windows.Input.Key.Escape:
                    this.Close();
                    break;
            }
        }
    }
    #endregion FaceDetectWindow



}
