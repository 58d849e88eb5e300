/*
 * A WPF user control that stores one face-search condition and, when its output button is clicked,
 * hands that condition to a FaceOutputDialog for HTML output. SetSearch copies the condition
 * fields and the engine, and must run before the click, since the click handler reads only those
 * stored fields. SetDayFormat replaces the timestamp format sent along with them. The dialog
 * updates _sfdInitSetFlag by reference, so its value carries over from one click to the next.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections;


using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries;
using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using System.Windows.Forms.DataVisualization.Charting;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// Interaction logic for UCFaceHTMLCreate.xaml
    /// </summary>
    public partial class UCFaceHTMLCreate : UserControl
    {
        public DelegateGetFaceSearchResultEvent GetFaceSearchResult;

        public FaceOutputDialog _dialog = null;
        /// <summary>
        /// Becomes true once the dialog is shown, and returns to false only if the closed dialog
        /// reports OutputFlag as false.
        /// </summary>
        public bool DialogOpenFlag
        {
            get
            {
                return _dialogOpenFlag;
            }
        }
        public bool _dialogOpenFlag = false;
        // SFD초기화완료주소설정체크
        private bool _sfdInitSetFlag = false;

        private int _langType;
        public int LangType
        {
            set { _langType = value; }
            get { return _langType; }
        }

        // 登録情報
        private FMUnit _server = null;

        // 登録情報
        private IEngine _sdk = null;

        // カメラリスト
        private ArrayList _cameraList = null;

        //エリア
        string _areaName;

        // カメラ
        private string _cameraName;

        // 期間
        private string _startDate;

        // 期間
        private string _endDate;

        // 対象画像パス
        private string _targetFaceImagePath1;

        // 対象画像パス
        private string _targetFaceImagePath2;

        // 類似度
        private string _similarity;

        /// <summary>
        /// Used until SetDayFormat is called; it is the same string that dayType 1 with timeType 0
        /// produces.
        /// </summary>
        private string _strDayFormat = "dd/MMM/yyyy HH:mm:ss";

        public UCFaceHTMLCreate()
        {
            InitializeComponent();
        }

        public void SetSearch(SearchCondition search, IEngine sdk)
        {
            _server = search.FMUnit;
            _sdk = sdk;
            // ArrayList.Clone makes a shallow copy, so adding or removing cameras in the caller's
            // list later does not change this control's list.
            _cameraList = (ArrayList)search.cameraList.Clone();
            _startDate = search.startDate;
            _endDate = search.endDate;
            _targetFaceImagePath1 = search.image1Uri;
            _targetFaceImagePath2 = search.image2Uri;
            _similarity = search.Sim;
            _areaName = search.area;
        }

        // 日付フォーマット設定
        public void SetDayFormat(int dayType, int timeType)
        {
            string strDay = GetDateFormat(dayType);
            string strTime = GetTimeFormat(timeType);
            // For example, dayType 4 and timeType 1 give "yyyy/MM/dd hh:mm:ss tt". An unknown code
            // yields an empty part, so dayType 9 with timeType 0 gives " HH:mm:ss".
            _strDayFormat = strDay + " " + strTime;
        }
        // 日付フォーマット取得
        protected string GetDateFormat(int dayType)
        {
            string dateFormat = "";
            switch (dayType)
            {
                case 0:
                    dateFormat = "dd/MM/yyyy";
                    break;
                case 1:
                    dateFormat = "dd/MMM/yyyy";
                    break;
                case 2:
                    dateFormat = "MM/dd/yyyy";
                    break;
                case 3:
                    dateFormat = "MMM/dd/yyyy";
                    break;
                case 4:
                    dateFormat = "yyyy/MM/dd";
                    break;
                default:
                    break;
            }
            return dateFormat;
        }
        // 時間フォーマット取得
        protected string GetTimeFormat(int timeType)
        {
            string timeFormat = "";
            switch (timeType)
            {
                case 0:
                    timeFormat = "HH:mm:ss";
                    break;
                case 1:
                    timeFormat = "hh:mm:ss tt";
                    break;
                default:
                    break;
            }
            return timeFormat;
        }

        private void btnHTMLOutput_Click(object sender, RoutedEventArgs e)
        {
            _dialog = new FaceOutputDialog();
            // Passes the same result callback on, so the dialog obtains search results through
            // whatever this control was given.
            _dialog.GetFaceSearchResult = GetFaceSearchResult;
            
            // The dialog is shown only when OutputThread returns true. Passing the flag by ref
            // lets the dialog's change to _sfdInitSetFlag stay in this control.
            if (_dialog.OutputThread(_server, _sdk, _cameraList, _cameraName, _startDate, _endDate, _targetFaceImagePath1, _targetFaceImagePath2, _similarity, _strDayFormat, _langType, _areaName, ref _sfdInitSetFlag)) {

                _dialogOpenFlag = true;
                _dialog.AddMessage(Properties.Resources.STR_OUTPUT_TITLE, 0, false);
                _dialog.ShowDialog();
                // After the modal dialog closes, a true OutputFlag makes the handler call the
                // dialog's cancel handler with null arguments, and _dialogOpenFlag is left true.
                if (_dialog.OutputFlag) {
                    _dialog.buttonCancel_Click(null, null);
                }
                else {
                    _dialogOpenFlag = false;
                }
            }
            // Runs whether or not the dialog was shown.
            _dialog.Dispose();
        }
    }
}
