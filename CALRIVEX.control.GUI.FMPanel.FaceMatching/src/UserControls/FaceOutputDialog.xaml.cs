/*
 * Builds an HTML report of face-search results and drives the dialog that shows its progress and
 * outcome. OutputThread runs on the caller's thread: it asks for a save location, turns the rows
 * returned by GetFaceSearchResult into SearchResult records, and starts WriteHTML on a worker
 * thread with the output time. WriteHTML loads an external template or the built-in one and fills
 * the title, value and icon tokens. It also downloads face images into an Image folder next to the
 * report file and repeats the marked row once per result. Once the save dialog is confirmed, every
 * ending reaches CallbackMethod, which on failure or cancel removes what was written and then
 * either closes the window or shows a result prompt through AddMessage. The cancel flag, the error
 * flag and message, and the list of written image files are shared by both threads, and each
 * result row and the Cancel button are serialized on one lock object.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using System.Windows.Forms;
using Bitmap = System.Drawing.Bitmap;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using TextBlock = System.Windows.Controls.TextBlock;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
#endregion

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    ///     FaceOutputDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceOutputDialog
    {
        #region Constant data

        /// <summary>
        /// Mode values for AddMessage: 1 shows the message with Yes and No buttons, 2 shows it with
        /// only a Close button and the alert icon; 0, the default, is the progress view with
        /// Cancel.
        /// </summary>
        private int BTN_SET_SELECT = 1;
        private int BTN_SET_CLOSE = 2;  
        #region FaceMatchingアラーム履歴のHTML

        /// <summary>
        /// External template for reports without areas, read from an html folder next to the
        /// executing assembly; when the file is absent WriteHTML falls back to HTML_DEFAULT.
        /// </summary>
        private string _defaultHTMLFilePath =
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
            @"\html\FormatFaceHistory.html";            

        /// <summary>
        /// External template used instead when area support is enabled for the SDK; its fallback is
        /// HTML_AREA.
        /// </summary>
        private string _AreaHTMLFilePath =
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
            @"\html\FormatFaceHistoryArea.html";            

        /// <summary>
        ///     FaceMatchingアラーム履歴のHTML
        /// </summary>
        private string _HTMLFilePath = "";

        /// <summary>
        ///     FaceMatchingアラーム履歴のHTML
        /// </summary>
        private string _HTML_DEFAULT = "";

        /// <summary>
        /// Built-in report template. Tokens ending in _TITLE are replaced by localized resource
        /// text, tokens starting with H_ by search values, and BTN_MIN, BTN_MIDDLE and BTN_MAX by
        /// saved icon paths. The START1TARGET/END1TARGET and START2TARGET/END2TARGET comment pairs
        /// hold the one-image and two-image variants of the target cell, of which ImageWordChange
        /// keeps one, and the row between STARTLOOP and STOPLOOP is repeated once per result. The
        /// scale script resizes every img named Image, so only result thumbnails change when the
        /// 120, 160 or 200 button is pressed.
        /// </summary>
        private const string HTML_DEFAULT = "\r\n" +
                                            "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\r\n" +
                                            " \"http://www.w3.org/TR/html4/strict.dtd\">\r\n" +
                                            "  <head>\r\n" +
                                            "    <meta http-equiv=\"content-type\"\r\n" +
                                            "        content=\"text/html; charset=UTF_8\" />\r\n" +
                                            "    <title>FACEREPORT_TITLE</title>\r\n" +
                                            "    <script language=\"JavaScript\">\r\n" +
                                            "    \r\n" +
                                            "    function scale(size) {\r\n" +
                                            "\r\n" +
                                            "        width = size;\r\n" +
                                            "        height = size;\r\n" +
                                            "\r\n" +
                                            "        var elements = document.getElementsByName(\"Image\");\r\n" +
                                            "       \r\n" +
                                            "        for(var i = 0; i<elements.length;i++){\r\n" +
                                            "        \r\n" +
                                            "            elements.item(i).width = width;\r\n" +
                                            "            elements.item(i).height = height;\r\n" +
                                            "            \r\n" +
                                            "        }\r\n" +
                                            "    }\r\n" +
                                            "    </script>\r\n" +
                                            "  </head>\r\n" +
                                            "  <body>\r\n" +
                                            "    <dd>\r\n" +
                                            "     <p>FACEREPORT_TITLE<br>\r\n" +
                                            "     OUTPUTDATE_TITLE H_OUTPUTDATE</p>\r\n" +
                                            "     \r\n" +
                                            "     <p>SEARCHCONDITION_TITLE\r\n" +
                                            "      <table border=\"1\">\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>FACESERVERNAME_TITLE</td>\r\n" +
                                            "        <td>H_FACESERVERNAME</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>SEARCHSTARTDATE_TITLE</td>\r\n" +
                                            "        <td>H_SEARCHSTARTDATE</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>SEARCHENDDATE_TITLE</td>\r\n" +
                                            "        <td>H_SEARCHENDDATE</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>TARGETCAMERANAME_TITLE</td>\r\n" +
                                            "        <td>H_TARGETCAMERANAME</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>TARGETFACEIMAGE_TITLE</td>\r\n" +
                                            "        <!-- START1TARGET -->\r\n" +
                                            "        <td><center><img src=\"H_TARGETFACEIMAGE\"" +
                                            "width=\"120\" height=\"120\"></center></td>\r\n" +
                                            "        <!-- END1TARGET -->\r\n" +
                                            "        <!-- START2TARGET -->\r\n" +
                                            "        <td>\r\n" +
                                            "         <img style=\"float: left;\"" +
                                            " src=\"H_TARGETFACEIMAGE1\"width=\"120\" height=\"120\">\r\n" +
                                            "         <span style=\"float: left; line-height: 120px;\">" +
                                            "&nbsp;&nbsp;Or&nbsp;&nbsp;</span>\r\n" +
                                            "         <img style=\"float: left;\"" +
                                            " src=\"H_TARGETFACEIMAGE2\"width=\"120\" height=\"120\">\r\n" +
                                            "        </td>\r\n" +
                                            "        <!-- END2TARGET -->\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "         <td>SEARCHSIMILARITY_TITLE</td>\r\n" +
                                            "         <td>H_SEARCHSIMILARITY</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "      </table>\r\n" +
                                            "     </p>\r\n" +
                                            "\r\n" +
                                            "     <p align=\"right\">IMAGE_SIZE_TITLE\r\n" +
                                            "      <button onClick=\"scale(120)\">" +
                                            "<img src=\"BTN_MIN\" width=\"30\" height=\"30\"></button>\r\n" +
                                            "      <button onClick=\"scale(160)\">" +
                                            "<img src=\"BTN_MIDDLE\" width=\"30\" height=\"30\"></button>\r\n" +
                                            "      <button onClick=\"scale(200)\">" +
                                            "<img src=\"BTN_MAX\" width=\"30\" height=\"30\"></button>\r\n" +
                                            "     </p>\r\n" +
                                            "     \r\n" +
                                            "     <p>SEARCHRESULT_TITLE\r\n" +
                                            "      <table border=\"1\" id=\"tableNo\">\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>SEARCHRESULTTIME_TITLE</td>\r\n" +
                                            "        <td>SEARCHRESULTCAMERANAME_TITLE</td>\r\n" +
                                            "        <td>SEARCHFACEIMAGE_TITLE</td>\r\n" +
                                            "        <td>SEARCHRESULTSIMILARITY_TITLE</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <!--STARTLOOP-->\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>H_SEARCHRESULTTIME</td>\r\n" +
                                            "        <td>H_SEARCHRESULTCAMERANAME</td>\r\n" +
                                            "        <td><center><img src=\"H_SEARCHFACEIMAGE\"" +
                                            "width=\"120\" height=\"120\" name=\"Image\"></center></td>\r\n" +
                                            "        <td>H_SEARCHRESULTSIMILARITY</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <!--STOPLOOP-->\r\n" +
                                            "      </table>\r\n" +
                                            "     </p>\r\n" +
                                            "    </dd>\r\n" +
                                            "  </body>\r\n" +
                                            "</html>\r\n";
        /// <summary>
        /// Same layout as HTML_DEFAULT plus a target-area row in the conditions table and an area
        /// column in the results table, filled from H_TARGETAREANAME and H_SEARCHRESULTAREANAME.
        /// </summary>
        private const string HTML_AREA = "\r\n" +
                                            "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\r\n" +
                                            " \"http://www.w3.org/TR/html4/strict.dtd\">\r\n" +
                                            "  <head>\r\n" +
                                            "    <meta http-equiv=\"content-type\"\r\n" +
                                            "        content=\"text/html; charset=UTF_8\" />\r\n" +
                                            "    <title>FACEREPORT_TITLE</title>\r\n" +
                                            "    <script language=\"JavaScript\">\r\n" +
                                            "    \r\n" +
                                            "    function scale(size) {\r\n" +
                                            "\r\n" +
                                            "        width = size;\r\n" +
                                            "        height = size;\r\n" +
                                            "\r\n" +
                                            "        var elements = document.getElementsByName(\"Image\");\r\n" +
                                            "       \r\n" +
                                            "        for(var i = 0; i<elements.length;i++){\r\n" +
                                            "        \r\n" +
                                            "            elements.item(i).width = width;\r\n" +
                                            "            elements.item(i).height = height;\r\n" +
                                            "            \r\n" +
                                            "        }\r\n" +
                                            "    }\r\n" +
                                            "    </script>\r\n" +
                                            "  </head>\r\n" +
                                            "  <body>\r\n" +
                                            "    <dd>\r\n" +
                                            "     <p>FACEREPORT_TITLE<br>\r\n" +
                                            "     OUTPUTDATE_TITLE H_OUTPUTDATE</p>\r\n" +
                                            "     \r\n" +
                                            "     <p>SEARCHCONDITION_TITLE\r\n" +
                                            "      <table border=\"1\">\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>FACESERVERNAME_TITLE</td>\r\n" +
                                            "        <td>H_FACESERVERNAME</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>SEARCHSTARTDATE_TITLE</td>\r\n" +
                                            "        <td>H_SEARCHSTARTDATE</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>SEARCHENDDATE_TITLE</td>\r\n" +
                                            "        <td>H_SEARCHENDDATE</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>TARGETAREANAME_TITLE</td>\r\n" +
                                            "        <td>H_TARGETAREANAME</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>TARGETCAMERANAME_TITLE</td>\r\n" +
                                            "        <td>H_TARGETCAMERANAME</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>TARGETFACEIMAGE_TITLE</td>\r\n" +
                                            "        <!-- START1TARGET -->\r\n" +
                                            "        <td><center><img src=\"H_TARGETFACEIMAGE\"" +
                                            "width=\"120\" height=\"120\"></center></td>\r\n" +
                                            "        <!-- END1TARGET -->\r\n" +
                                            "        <!-- START2TARGET -->\r\n" +
                                            "        <td>\r\n" +
                                            "         <img style=\"float: left;\"" +
                                            " src=\"H_TARGETFACEIMAGE1\"width=\"120\" height=\"120\">\r\n" +
                                            "         <span style=\"float: left; line-height: 120px;\">" +
                                            "&nbsp;&nbsp;Or&nbsp;&nbsp;</span>\r\n" +
                                            "         <img style=\"float: left;\"" +
                                            " src=\"H_TARGETFACEIMAGE2\"width=\"120\" height=\"120\">\r\n" +
                                            "        </td>\r\n" +
                                            "        <!-- END2TARGET -->\r\n" +
                                            "       </tr>\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "         <td>SEARCHSIMILARITY_TITLE</td>\r\n" +
                                            "         <td>H_SEARCHSIMILARITY</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "      </table>\r\n" +
                                            "     </p>\r\n" +
                                            "\r\n" +
                                            "     <p align=\"right\">IMAGE_SIZE_TITLE\r\n" +
                                            "      <button onClick=\"scale(120)\">" +
                                            "<img src=\"BTN_MIN\" width=\"30\" height=\"30\"></button>\r\n" +
                                            "      <button onClick=\"scale(160)\">" +
                                            "<img src=\"BTN_MIDDLE\" width=\"30\" height=\"30\"></button>\r\n" +
                                            "      <button onClick=\"scale(200)\">" +
                                            "<img src=\"BTN_MAX\" width=\"30\" height=\"30\"></button>\r\n" +
                                            "     </p>\r\n" +
                                            "     \r\n" +
                                            "     <p>SEARCHRESULT_TITLE\r\n" +
                                            "      <table border=\"1\" id=\"tableNo\">\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>SEARCHRESULTTIME_TITLE</td>\r\n" +
                                            "        <td>SEARCHRESULTAREANAME_TITLE</td>\r\n" +
                                            "        <td>SEARCHRESULTCAMERANAME_TITLE</td>\r\n" +
                                            "        <td>SEARCHFACEIMAGE_TITLE</td>\r\n" +
                                            "        <td>SEARCHRESULTSIMILARITY_TITLE</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <!--STARTLOOP-->\r\n" +
                                            "       <tr align=\"left\">\r\n" +
                                            "        <td>H_SEARCHRESULTTIME</td>\r\n" +
                                            "        <td>H_SEARCHRESULTAREANAME</td>\r\n" +
                                            "        <td>H_SEARCHRESULTCAMERANAME</td>\r\n" +
                                            "        <td><center><img src=\"H_SEARCHFACEIMAGE\"" +
                                            "width=\"120\" height=\"120\" name=\"Image\"></center></td>\r\n" +
                                            "        <td>H_SEARCHRESULTSIMILARITY</td>\r\n" +
                                            "       </tr>\r\n" +
                                            "       <!--STOPLOOP-->\r\n" +
                                            "      </table>\r\n" +
                                            "     </p>\r\n" +
                                            "    </dd>\r\n" +
                                            "  </body>\r\n" +
                                            "</html>\r\n";
        #endregion
        #endregion

        #region Field

        #region Output HTML

        // 出力ファイルの書き込み
        private StreamWriter _writeHTMLFile;

        // 出力ファイルの読み込み
        private StreamReader _readHTMLFile;

        // 画像準備フォルダのパス
        private DirectoryInfo _imageSaveDirectory;

        // 保存フォルダのパス
        private string _mainFolderPath = "";

        // 出力ファイルのパス
        private string _outputFilePath = "";

        // 画像保存フォルダのパス
        private string _outputImageFolderPath = "";

        // 保存ダイアログ
        private SaveFileDialog _sfd;

        // 出力のキャンセル用フラグ
        private bool _outputCancelFlag;

        // 出力エラー用フラグ
        private bool _outputFailureFlag;

        // エラーメッセージ
        private string _errorMessage;

        // 言語リソースファイルのタイプ
        private int _langType;

        // 画像取得が失敗した時に使用するイメージ
        private Bitmap _bitmapFailse;

        // 画像取得が失敗した時に使用するイメージ
        private string _bitmapFailseFileName;

        /// <summary>
        /// ダイアログメッセージ
        /// </summary>
        private StringBuilder _dialogMsg = new StringBuilder();

        // サイズ変更アイコン
        #region  Icon

        private Bitmap _smallIcon;
        /// <summary>
        /// Bare file name taken from the resource URI; SaveBitmap writes the icon under this name
        /// in the Image folder, and the same name ends up in the report's src attribute.
        /// </summary>
        private string _smallFileName;


        /// <summary>
        /// The middle and large icons follow the same pattern and feed BTN_MIDDLE and BTN_MAX.
        /// </summary>
        private Bitmap _middleIcon;
        private string _middleFileName;

        private Bitmap _largeIcon;
        private string _largeFileName;

        #endregion

        #endregion

        #region OutputTread

        // 出力フラグ
        private bool _outputFlag;

        /// <summary>
        ///     スレッドオブジェクト、出力処理を行う
        /// </summary>
        private Thread _outputThread;

        // サーバー(出力ボタンを押す時にコンボボックスに選択のサーバー)
        private FMUnit _server;
        /// <summary>
        /// Selected camera nodes; every element is cast to TreeInfo when read, both to list camera
        /// names and to look up area names.
        /// </summary>
        private ArrayList _cameraList;
        /// <summary>
        /// Area shown in the conditions table; only the area template contains the token it fills.
        /// </summary>
        private string _areaName;

        /// <summary>
        ///     カメラ選択の有無
        /// </summary>
        private string _cameraName;

        // 検索開始日時
        private string _startDate;

        // 検索終了日時
        private string _endDate;

        // 顔画像パス
        private string _targetFaceImagePath1;
        /// <summary>
        /// Second target image; when both paths are set, the report shows the two images side by
        /// side with an Or between them.
        /// </summary>
        private string _targetFaceImagePath2;


        // 類似度
        private string _similarity;

        /// <summary>
        ///     検索結果
        /// </summary>
        private List<SearchResult> _resultList = new List<SearchResult>();

        /// <summary>
        ///     画像ダウンロードのパスリストデリート用
        /// </summary>
        private List<string> _getImagePathList = new List<string>();

        /// <summary>
        ///     検索結果
        /// </summary>
        private class SearchResult
        {
            // アラーム時間
            public string DateTime;

            // エリア名
            public string AreaName;
            // カメラ名
            public string CameraName;

            // DCT顔画像ファイルパス
            public string DCTFaceImagePath;

            //  類似度
            public string Similarity;
        }

        /// <summary>
        ///     HTML出力終了時のデリゲート
        /// </summary>
        private delegate void DelegateEndOutputEvent();

        /// <summary>
        ///     プログレスバー更新用のデリゲート
        /// </summary>
        /// <param name="val">現在の進行値</param>
        private delegate void UpdateProgressBarDelegate(double val);

        // 画像ダウンロードの成否フラグ
        private bool _getImageFlag = true;

        /// <summary>
        /// アラーム時間の形式
        /// </summary>
        private string _strDayFormat = "dd/MMM/yyyy HH:mm:ss";

        /// <summary>
        /// SDK handle used to resolve camera entities from result GUIDs and to decide whether the
        /// area template and area lookups apply.
        /// </summary>
        private IEngine _sdk;

        /// <summary>
        /// Shared by the worker loop in WriteHTML and buttonCancel_Click, so a cancel and its file
        /// deletion can only happen between two result rows, never while one is being built.
        /// </summary>
        private object _lockobj = new object();
        #endregion

        #endregion
        #region Property

        /// <summary>
        ///     終了フラグ
        /// </summary>
        public bool OutputFlag
        {
            // Set true when OutputThread starts and false in CallbackMethod, so it reads true
            // while a report is being prepared or written.
            get { return _outputFlag; }
        }

        /// <summary>
        /// HTML出力メソッド終了時のデリゲートイベント
        /// </summary>
        public DelegateGetFaceSearchResultEvent GetFaceSearchResult;

        /// <summary>
        ///     HTML出力メソッド終了時のデリゲートイベント
        /// </summary>
        private DelegateEndOutputEvent endOutputEvent;

        #endregion


        #region constructor

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public FaceOutputDialog()
        {
            InitializeComponent();
            // The placeholder image for failed downloads comes first, then the three size-button
            // icons. Each is converted once per dialog to a GDI+ Bitmap so SaveBitmap can write it
            // with System.Drawing, and its file name is the last URI segment, for example
            // picSmall.png.
            string u = "pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/downloadFalse.png";
            string s = "pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/picSmall.png";
            string m = "pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/picMiddle.png";
            string l = "pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/picLarge.png";
            _bitmapFailse = ConvertBitmapImageToBitmap(new BitmapImage(new Uri(u, UriKind.RelativeOrAbsolute)));
            _bitmapFailseFileName = GetFileName(u);
            _smallIcon = ConvertBitmapImageToBitmap(new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute)));
            _smallFileName = GetFileName(s);
            _middleIcon = ConvertBitmapImageToBitmap(new BitmapImage(new Uri(m, UriKind.RelativeOrAbsolute)));
            _middleFileName = GetFileName(m);
            _largeIcon = ConvertBitmapImageToBitmap(new BitmapImage(new Uri(l, UriKind.RelativeOrAbsolute)));
            _largeFileName = GetFileName(l);
        }
        #endregion
        /// <summary>
        ///     メッセージウィンドウに文字列を追加するメソッド
        /// </summary>
        /// <param name="msg">追加する文字列</param>
        public void AddMessage(string msg, int checkBtnSelect = 0,bool errorFlag = false)
        {
            // Replaces the dialog text with msg and switches the visible controls for the given
            // mode; any failure is rethrown wrapped in FaceMatchingException carrying the original
            // exception.
            try
            {
                // Because the builder is cleared first, the empty check below always succeeds, so
                // the dialog only ever shows the latest message.
                _dialogMsg.Clear();
                if (string.Empty.Equals(_dialogMsg.ToString()))
                {
                    _dialogMsg.Append(msg);
                }
                else
                {
                    _dialogMsg.Append(Environment.NewLine);
                    _dialogMsg.Append(msg);
                }
                // Mode 0 shows the progress grid with Cancel, mode 1 the message grid with Yes and
                // No, mode 2 the message grid with Close only. Any other value updates the builder
                // but changes nothing on screen.
                switch ( checkBtnSelect)
                {
                    case 0:
                        buttonCancel.Visibility = Visibility.Visible;
                        progressGrid.Visibility = Visibility.Visible;
                        buttonYes.Visibility = Visibility.Hidden;
                        buttonNo.Visibility = Visibility.Hidden;
                        buttonClose.Visibility = Visibility.Hidden;
                        massageGrid.Visibility = Visibility.Collapsed;
                        progressmessage.Text = _dialogMsg.ToString();
                        break;
                    case 1:
                        buttonYes.Visibility = Visibility.Visible;
                        buttonNo.Visibility = Visibility.Visible;
                        massageGrid.Visibility = Visibility.Visible;
                        buttonCancel.Visibility = Visibility.Hidden;
                        buttonClose.Visibility = Visibility.Hidden;
                        progressGrid.Visibility = Visibility.Collapsed;
                        dialogmessage.Text = _dialogMsg.ToString();
                        // In mode 1 the icon separates success from failure: the browser icon goes
                        // with the prompt to open the report, the alert icon with an error. Mode 2
                        // always uses the alert icon.
                        if(errorFlag!= true)
                        {
                        image.Source = new BitmapImage(new Uri(
                   "/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/browser.png",
                   UriKind.Relative));
                        }else{
                            image.Source = new BitmapImage(new Uri(
                   "/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/alert.png",
                   UriKind.Relative));

                        }
                        break;
                    case 2:
                        massageGrid.Visibility = Visibility.Visible;
                        buttonClose.Visibility = Visibility.Visible;
                        buttonYes.Visibility = Visibility.Hidden;
                        buttonNo.Visibility = Visibility.Hidden;
                        buttonCancel.Visibility = Visibility.Hidden;
                        progressGrid.Visibility = Visibility.Collapsed;
                        dialogmessage.Text = _dialogMsg.ToString();
                        image.Source = new BitmapImage(new Uri(
                   "/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/alert.png",
                   UriKind.Relative));
                        break;        
                    default:
                        break;
                }
                                              
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        ///     HTML出力スレッド
        /// </summary>
        /// <param name="server">サーバー</param>
        /// <param name="cameraList">カメラリスト</param>
        /// <param name="startDate">日時開始の文字</param>
        /// <param name="endDate">日時終了の文字</param>
        /// <param name="targetFaceImagePath1">対象の顔画像パス1</param>
        /// <param name="targetFaceImagePath2">対象の顔画像パス2</param>
        /// <param name="similarity">類似率</param>
        /// <param name="langType">言語リソースファイルの番号</param>
        /// <returns>成功or失敗</returns>
        public bool OutputThread(FMUnit server, IEngine sdk, ArrayList cameraList, string cameraName, string startDate,
            string endDate, string targetFaceImagePath1, string targetFaceImagePath2, string similarity, string strDayFormat, int langType, string areaName, ref bool sfdInitSetFlag)
        {
            // Returns true only when the worker thread was started; false means the user cancelled
            // the save dialog or a failure was already reported through CallbackMethod.
            try
            {
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug, "OutputThread() ： 出力スレッド構築");
                // フラグ初期化
                _mainFolderPath = "";
                // Paths are cleared so that FileCloseAndDelete, if reached before a new path is
                // chosen, finds no folder for the empty string and deletes nothing.
                _outputFilePath = "";
                _outputImageFolderPath = "";
                // Both flags must start false, since CallbackMethod reads them to choose between
                // the success, error and cancel endings.
                _outputCancelFlag = false;
                _outputFailureFlag = false;
                // ImageDownLoad sets this false whenever a download falls back to the placeholder
                // image.
                _getImageFlag = true;
                _outputFlag = true;
                // リスト初期化
                _resultList.Clear();
                // The list records every image file this run writes, and FileCloseAndDelete uses
                // it to tell its own files from others, so entries from a previous run must not
                // remain.
                _getImagePathList.Clear();

                progressBar.Value = 0;

                // One timestamp serves both the default file name and, passed to the worker, the
                // output date printed in the report.
                DateTime dtNow = DateTime.Now;
                // 引数で取得したデータを保持
                _server = server;
                // The arguments are kept in fields because WriteHTML reads them from there on the
                // worker thread; the camera list is stored by reference, not copied.
                _sdk = sdk;
                _cameraList = cameraList;
                _cameraName = cameraName;
                _startDate = startDate;
                _endDate = endDate;
                _targetFaceImagePath1 = targetFaceImagePath1;
                _targetFaceImagePath2 = targetFaceImagePath2;
                _similarity = similarity;
                _strDayFormat = strDayFormat;
                // 出力する言語の数字
                _langType = langType;
                _areaName = areaName;
                // 保存ダイアログを指定する
                _sfd = new SaveFileDialog();
                // The caller owns this flag, so only a call made while it is false starts the
                // dialog on the desktop; the flag is then set and later calls leave
                // InitialDirectory unset.
                if (!sfdInitSetFlag)
                {
                    _sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                    sfdInitSetFlag = true;
                }

                // Default name is face_ plus the current time as yyyyMMddHHmmss with a .htm
                // extension.
                _sfd.FileName = "face_" + dtNow.ToString("yyyyMMddHHmmss") + ".htm";
                _sfd.Filter = "(*.htm;*.html)|*.htm;*.html";
                // The built-in overwrite prompt is off because the report is not written at the
                // chosen path: _sfd_FileOk moves it into a subfolder named after the file and asks
                // about overwriting that path instead.
                _sfd.OverwritePrompt = false;
                // 保存確認メッセージの表示
                _sfd.FileOk += _sfd_FileOk;

                // 保存ダイアログ表示
                if (_sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // By now _sfd_FileOk has set _outputFilePath. DriveInfo is built from that
                    // path's drive, UNC paths starting with two backslashes skip the check, and
                    // free space is converted from bytes to megabytes; at 50 MB or less the output
                    // fails with the write error before any folder is created.
                    string filename = Path.GetFileName(_sfd.FileName);
                    // 空き容量をチェックする
                    DriveInfo cDriver = _outputFilePath.StartsWith(@"\\") ? null : new DriveInfo(_outputFilePath);
                    // 50MB以下なら処理を終了する
                    if (cDriver != null && ((cDriver.AvailableFreeSpace / 1024F) / 1024F) <= 50)
                    {
                        // 50MB以下の場合
                        _errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                        // Only the flag and message are set here; CallbackMethod then shows the
                        // error prompt and, with no worker created, opens the window itself.
                        _outputFailureFlag = true;
                        CallbackMethod();
                        return false;
                    }
                    // 画像保存のフォルダ作成
                    _outputImageFolderPath = _outputFilePath.Replace(filename, "Image");
                    _imageSaveDirectory = Directory.CreateDirectory(_outputImageFolderPath);
                    // With no result delegate attached, the result list stays empty and the report
                    // is written without result rows.
                    if (GetFaceSearchResult != null)
                    {
                        // 検索結果を取得
                        ThumbnailObjectClass[] result = GetFaceSearchResult();
                        // ロケールの取得
                        string culture = GetCultureNameStr();

                        // Each returned record becomes a SearchResult. The shot date is parsed
                        // with the invariant culture and re-formatted for the report language, and
                        // the camera is resolved through the SDK by its GUID. An empty thumbnail
                        // path is stored as null, so CreateResult prints a dash instead of
                        // downloading.
                        foreach (var item in result)
                        {
                            SearchResult resultData = new SearchResult();
                            // アラーム時間
                            DateTime dtTemp = DateTime.Parse(item.s_shot_date, CultureInfo.InvariantCulture);

                            resultData.DateTime = DateTimeToString(dtTemp, _strDayFormat, culture);
                            // カメラ共通情報取得
                            Camera camData = (Camera)GenetecSdkUtil.GetCameraEntity(_sdk, item.keyGUID);
                            // カメラ名        
                            resultData.CameraName = camData.Name;
                            // Area names are looked up only when areas are enabled; otherwise
                            // AreaName stays null.
                            if (CommonUtil.IsEnableArea(sdk))
                            {
                                resultData.AreaName = GetCamAreaName(camData.Guid);
                            }

                            // DCT顔画像


                            if (item.s_thumbnail_img_binary != null
                                && item.s_thumbnail_img_binary != String.Empty)
                            {
                                resultData.DCTFaceImagePath = item.s_thumbnail_img_binary;
                            }
                            else
                            {
                                resultData.DCTFaceImagePath = null;
                            }

                            // 類似度
                            resultData.Similarity = item.s_degree_of_similarity;

                            // 概要のリストに追加
                            _resultList.Add(resultData);
                        }
                    }

                    // HTML出力開始
                    _outputThread = new Thread(WriteHTML);
                    // HTML出力メソッド終了時のデリゲートイベント
                    endOutputEvent = CallbackMethod;

                    // スレッド呼出し
                    _outputThread.Start(dtNow);
                    // OKボタン
                    return true;
                }
                // キャンセルボタン
                return false;
            }
            catch (Exception ex)
            {
                // Any exception before the worker starts lands here, such as a failed date parse,
                // a failed camera lookup or a folder that cannot be created. It is reported as
                // FACE001 followed by the GetErrorCode value, for example FACE00100005 for
                // InvalidOperationException.
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug,
                    "OutputThreadException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                // その他エラー
                string code = GetErrorCode(ex.GetType().ToString());
                _errorMessage = Properties.Resources.STR_OTHER_ERROR + "(FACE001" + code + ")";
                _outputFailureFlag = true;
                // Called directly here because no worker thread exists yet to call it.
                CallbackMethod();
                // キャンセルボタン
                return false;
            }
        }

        /// <summary>
        ///     カメラのGUIDからエリア名を取得する
        /// </summary>
        /// <param name="camGuid">カメラのGUID</param>
        /// <returns>エリア名</returns>
        private string GetCamAreaName(Guid camGuid)
        {
            // Linear search of the selected camera nodes for the one whose guid string equals
            // camGuid.ToString(), the lowercase hyphenated form, so the comparison is case- and
            // format-sensitive. Returns null when nothing matches; any exception, such as an
            // element that is not a TreeInfo, is swallowed with the same null result.
            string camAreaName = null;
            try
            {
                foreach (TreeInfo child in _cameraList)
                {
                    if (child.guid == camGuid.ToString())
                    {
                        camAreaName = child.areaName;
                        break;
                    }
                }

            }
            catch
            {
            }
            return camAreaName;
        }

        /// <summary>
        ///     1行ずつファイルに書き込むメソッド
        /// </summary>
        /// <param name="line">読み込んだ行</param>
        /// <param name="date">現在時刻</param>
        private string WriteLine(string line, DateTime date)
        {
            // Receives the whole template text, not a single line, and fills every header token in
            // one pass. It saves the three size icons into the Image folder and downloads the
            // target images, but leaves the row tokens such as H_SEARCHRESULTTIME and
            // H_SEARCHFACEIMAGE for CreateResult. Returns null, with the error flag and message
            // set, when an icon or target image cannot be written.
            string _line = line;
            // ロケールの取得
            string culture = GetCultureNameStr();
            // _lineの置換処理
            WordChange("FACEREPORT_TITLE", Properties.Resources.STR_FACE_HTML_TITLE, ref _line);
            // No title token occurs inside any other token in the templates, so these plain
            // Replace calls do not disturb one another whatever their order.
            WordChange("OUTPUTDATE_TITLE", Properties.Resources.STR_OUTPUTDATE_TITLE, ref _line);
            WordChange("SEARCHCONDITION_TITLE", Properties.Resources.STR_SEARCHCONDITION_TITLE, ref _line);
            WordChange("FACESERVERNAME_TITLE", Properties.Resources.STR_FACESERVERNAME_TITLE, ref _line);
            WordChange("SEARCHSTARTDATE_TITLE", Properties.Resources.STR_SEARCHSTARTDATE_TITLE, ref _line);
            WordChange("SEARCHENDDATE_TITLE", Properties.Resources.STR_SEARCHENDDATE_TITLE, ref _line);
            WordChange("TARGETAREANAME_TITLE", Properties.Resources.STR_TARGETAREANAME_TITLE, ref _line);
            WordChange("TARGETCAMERANAME_TITLE", Properties.Resources.STR_TARGETCAMERANAME_TITLE, ref _line);
            WordChange("TARGETFACEIMAGE_TITLE", Properties.Resources.STR_FACE_TARGETFACEIMAGE_TITLE, ref _line);
            WordChange("SEARCHSIMILARITY_TITLE", Properties.Resources.STR_FACE_SEARCHSIMILARITY_TITLE, ref _line);
            WordChange("SEARCHRESULT_TITLE", Properties.Resources.STR_SEARCHRESULT_TITLE, ref _line);
            WordChange("SEARCHRESULTTIME_TITLE", Properties.Resources.STR_SEARCHRESULTTIME_TITLE, ref _line);
            WordChange("SEARCHRESULTAREANAME_TITLE", Properties.Resources.STR_SEARCHRESULTAREANAME_TITLE, ref _line);
            WordChange("SEARCHRESULTCAMERANAME_TITLE", Properties.Resources.STR_SEARCHRESULTCAMERANAME_TITLE, ref _line);
            WordChange("SEARCHFACEIMAGE_TITLE", Properties.Resources.STR_FACE_SEARCHFACEIMAGE_TITLE, ref _line);
            WordChange("SEARCHRESULTSIMILARITY_TITLE", Properties.Resources.STR_01_016, ref _line);
            WordChange("IMAGE_SIZE_TITLE", Properties.Resources.STR_IMAGE_SIZE, ref _line);

            #region ホームに画像保存

            // ボタン画像表示用予備項目
            string _smallPath;
            string _middlePath;
            string _largePath;

            // 小ボタン画像
            _smallPath = SaveBitmap(_smallIcon, _smallFileName);
            // SaveBitmap returns null only when the Image folder no longer exists, for example
            // after a cancel removed it, and the report is then abandoned with the file-not-found
            // message.
            if (_smallPath == null)
            {
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
                return null;
            }
            // Backslashes become forward slashes so the relative path works as an img src, for
            // example Image/picSmall.png, resolved against the report's own folder.
            WordChange("BTN_MIN", _smallPath.Replace("\\", "/"), ref _line);

            // 中ボタン画像
            _middlePath = SaveBitmap(_middleIcon, _middleFileName);
            if (_middlePath == null)
            {
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
                return null;
            }
            WordChange("BTN_MIDDLE", _middlePath.Replace("\\", "/"), ref _line);

            // 大ボタン画像
            _largePath = SaveBitmap(_largeIcon, _largeFileName);
            if (_largePath == null)
            {
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
                return null;
            }
            WordChange("BTN_MAX", _largePath.Replace("\\", "/"), ref _line);
            #endregion

            // 出力日時
            WordChange("H_OUTPUTDATE", DateTimeToString(date, _strDayFormat, culture), ref _line);
            // サーバー
            WordChange("H_FACESERVERNAME", _server.Name, ref _line);
            // 検索開始日時
            if (_startDate != null)    // 書式を整える場合
            {
                // The stored start string is parsed with the invariant culture and overwritten in
                // the report's format and language, daylight-saving star included; a null start is
                // printed as a dash by WordChange.
                DateTime dt = DateTime.Parse(_startDate, CultureInfo.InvariantCulture);
                _startDate = DateTimeToString(dt, _strDayFormat, culture);
            }
            WordChange("H_SEARCHSTARTDATE", _startDate, ref _line);

            // 検索終了日時
            if (_endDate != null)    // 書式を整える場合
            {
                DateTime dt = DateTime.Parse(_endDate, CultureInfo.InvariantCulture);
                _endDate = DateTimeToString(dt, _strDayFormat, culture);
            }
            WordChange("H_SEARCHENDDATE", _endDate, ref _line);

            // エリア
            WordChange("H_TARGETAREANAME", _areaName, ref _line);

            // カメラ選択の有無
            _cameraName = null;
            // Only the counts are compared. When the number of selected cameras differs from the
            // number of the server's child nodes, each display name is listed followed by <br>;
            // otherwise the all-cameras text is used. For example 2 of 5 cameras give
            // Front<br>Back<br>, and an empty selection under a server with children leaves the
            // name null, which prints as a dash.
            if(_server.HierarchicalChildren.Count != _cameraList.Count)
            {
                foreach (TreeInfo child in _cameraList)
                {
                    _cameraName = _cameraName + child.dispName + "<br>";
                }
            }
            else
            {
                _cameraName = Properties.Resources.STR_CAMERA_ALL_SELECT;
            }
            WordChange("H_TARGETCAMERANAME", _cameraName, ref _line);

            // 顔画像パスⅠ
            string imagePath1 = null;
            // 顔画像パスⅡ
            string imagePath2 = null;
            // 検索画像フラグ
            if (_targetFaceImagePath1 != null)
            {
                // A target path is downloaded only when given. A download error still yields the
                // placeholder image path, so null here means the Image folder has vanished, and
                // the whole output stops.
                imagePath1 = ImageDownLoad(_targetFaceImagePath1);
                // 画像がない場合
                if (imagePath1 == null)
                {
                    _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                    _outputFailureFlag = true;
                    return null;
                }
            }
            if (_targetFaceImagePath2 != null)
            {
                imagePath2 = ImageDownLoad(_targetFaceImagePath2);
                // 画像がない場合
                if (imagePath2 == null)
                {
                    _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                    _outputFailureFlag = true;
                    return null;
                }
            }

            // ImageWordChange picks the one-image or two-image variant of the target cell from
            // which paths are set; with neither, the single-image cell becomes a dash.
            ImageWordChange("H_TARGETFACEIMAGE", "H_TARGETFACEIMAGE1", "H_TARGETFACEIMAGE2", imagePath1, imagePath2, ref _line);

            // 検索画像と類似の場合
            WordChange("H_SEARCHSIMILARITY", _similarity, ref _line);

            // The returned text still contains the STARTLOOP/STOPLOOP markers and the row tokens,
            // which WriteHTML splits and fills per result.
            return _line;
        }

        /// <summary>
        ///     検索結果のファイルに書き込むメソッド
        /// </summary>
        /// <param name="line">読み込んだ行</param>
        /// <param name="resultData">検索結果</param>
        /// <returns></returns>
        private string CreateResult(string line, SearchResult resultData)
        {
            // Fills one copy of the row template for a single result. The date and similarity go
            // in as stored, while area and camera names are HTML-encoded and then passed through
            // the CSV escape helper. Returns null, with the error set, only when a thumbnail path
            // was given but its download came back null.
            string _line = line;

            // アラーム時間
            WordChange("H_SEARCHRESULTTIME", resultData.DateTime, ref _line);
            // エリア名
            WordChangeCSV("H_SEARCHRESULTAREANAME", System.Net.WebUtility.HtmlEncode(resultData.AreaName), ref _line);
            // カメラ名
            WordChangeCSV("H_SEARCHRESULTCAMERANAME", System.Net.WebUtility.HtmlEncode(resultData.CameraName), ref _line);

            // DCT顔画像パスを取得できない場合
            string imagePath1 = resultData.DCTFaceImagePath == null ? null : ImageDownLoad(resultData.DCTFaceImagePath);
            if (imagePath1 == null && resultData.DCTFaceImagePath != null)
            {
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
                return null;
            }
            else
            {
                // A null path takes WordChange's image branch, so the cell becomes <td>-</td>; a
                // downloaded path is relative with forward slashes, for example Image/abc.jpg.
                WordChange("H_SEARCHFACEIMAGE", imagePath1 == null ? null : imagePath1.Replace("\\", "/"), ref _line);
            }

            // 類似度
            WordChange("H_SEARCHRESULTSIMILARITY", resultData.Similarity, ref _line);

            return _line;
        }

        /// <summary>
        ///      ロケールをPCに保存したデータから取得する
        /// </summary>
        /// <returns>0 = en-US、1 = zh-cn、2 = ja-JP、3 = en-GB、その他 = en-GB</returns>
        private string GetCultureNameStr()
        {
            string culture = null;

            // With the default pattern dd/MMM/yyyy HH:mm:ss, the chosen culture decides the
            // abbreviated month name written for MMM.
            switch (_langType)
            {
                case 0:
                    culture = "en-US";
                    break;
                case 1:
                    culture = "zh-cn";
                    break;
                case 2:
                    culture = "ja-JP";
                    break;
                case 3:
                    culture = "en-GB";
                    break;
                default:
                    culture = "en-GB";
                    break;
            }

            return culture;
        }


        /// <summary>
        ///     サマータイムの場合にスペースを空けて*を付けて分かりやすくする処理
        /// </summary>
        /// <param name="dateTime">現在時刻</param>
        /// <returns>現在時刻("yyyy/MM/dd * HH:mm:ss")</returns>
        private string SummerTimeString(string dateTime)
        {
            // Splits on single spaces and rebuilds the string, appending a space and star right
            // after the first piece and one space between later pieces. Traced: "D T" becomes "D
            // *T", "D T Z" becomes "D *T Z", and a string without spaces gets " *" added at the
            // end.
            string[] dayTime = dateTime.Split(' ');
            string result = "";

            for (int i = 0; i < dayTime.Length; i++)
            {
                result += dayTime[i];
                if (i == 0)
                {
                    result += " *";
                }
                else if (i != dayTime.Length - 1)
                {
                    result += " ";
                }
            }
            return result;
        }

        /// <summary>
        ///     HTMLファイルの文章を変えるメソッド
        /// </summary>
        /// <param name="originWord">変えたい単語</param>
        /// <param name="changeWord">変換後の単語</param>
        /// <param name="line">変えたい前の文章</param>
        /// <returns>変えた後の文章</returns>
        private void WordChange(string originWord, string changeWord, ref string line)
        {
            // Does nothing when the token is absent; a non-null value replaces every occurrence of
            // the token.
            if (line.Contains(originWord))
            {
                if (changeWord != null)
                {
                    line = line.Replace(originWord, changeWord);
                }
                else
                {
                    // With a null value inside an img src attribute, everything between the
                    // nearest <td> before the token and the next </td> after it becomes a dash, so
                    // <td><center><img src="H_SEARCHFACEIMAGE" ...></center></td> turns into
                    // <td>-</td>. Only the text before the first occurrence and between the first
                    // and second is used, so the token is expected once in the line.
                    if (line.Contains("img src=\"" + originWord))
                    {
                        string[] temp = line.Split(new string[] { originWord }, StringSplitOptions.None);

                        // originWordの一番近いtdの開始タグを探す
                        int tdidx = temp[0].LastIndexOf("<td>");
                        // originWordの一番近いtdの終了タグを探す
                        int tdidx2 = temp[1].IndexOf("</td>");

                        // originWordまでの文字列
                        string tempstr1 = temp[0].Remove(tdidx + 4);
                        // originWordから後の文字列
                        string tempstr2 = temp[1].Remove(0, tdidx2);

                        line = tempstr1 + "-" + tempstr2;

                    }
                    else
                    {
                        // Outside an image, a null value prints as a dash at every occurrence.
                        line = line.Replace(originWord, "-");
                    }
                }
            }
        }

        /// <summary>
        ///     HTMLファイルの文章を変えるメソッド
        /// </summary>
        /// <param name="originWord">変えたい単語</param>
        /// <param name="changeWord">変換後の単語</param>
        /// <param name="line">変えたい前の文章</param>
        /// <returns>変えた後の文章</returns>
        private void ImageWordChange(string originWord, string originWord1, string originWord2, string changeWord1, string changeWord2, ref string line)
        {
            string[] temp = null;
            string[] temp2 = null;

            // Cuts out the one-image variant between START1TARGET and END1TARGET, then the
            // two-image variant between START2TARGET and END2TARGET. The markers must occur in
            // that order; if one is missing, temp[1] does not exist and the exception ends the
            // output through WriteHTML's general handler.
            temp = line.Split(new string[] { "<!-- START1TARGET -->" }, StringSplitOptions.None);
            temp2 = temp[1].Split(new string[] { "<!-- END1TARGET -->" }, StringSplitOptions.None);
            string tempstr1 = temp2[0];
     
            temp = line.Split(new string[] { "<!-- START2TARGET -->" }, StringSplitOptions.None);
            temp2 = temp[1].Split(new string[] { "<!-- END2TARGET -->" }, StringSplitOptions.None);
            string tempstr2 = temp2[0];

            // This third split keeps the text before START1TARGET and after END2TARGET, so both
            // variants and all four markers are removed and only the chosen variant is put back
            // between them.
            temp = line.Split(new string[] { "<!-- START1TARGET -->" }, StringSplitOptions.None);
            temp2 = temp[1].Split(new string[] { "<!-- END2TARGET -->" }, StringSplitOptions.None);
            string tempstr3 = "";

            // Both paths set gives the two-image variant with H_TARGETFACEIMAGE1 and
            // H_TARGETFACEIMAGE2 replaced. One path set gives the one-image variant with that
            // path. Neither gives the one-image cell turned into a dash by WordChange.
            if (changeWord1 != null && changeWord2 != null)
            {
                tempstr3 = tempstr2;
                // 置換
                WordChange(originWord1, changeWord1.Replace("\\", "/"), ref tempstr3);
                // 置換
                WordChange(originWord2, changeWord2.Replace("\\", "/"), ref tempstr3);
            }
            else
            {
                tempstr3 = tempstr1;
                if (changeWord1 != null)
                {
                    // 置換
                    WordChange(originWord, changeWord1.Replace("\\", "/"), ref tempstr3);
                }
                else if (changeWord2 != null)
                {
                    // 置換
                    WordChange(originWord, changeWord2.Replace("\\", "/"), ref tempstr3);
                }
                else
                {
                    // 置換
                    WordChange(originWord, null, ref tempstr3);
                }
            }

            line = temp[0] + tempstr3 + temp2[1];
        }
        /// <summary>
        ///     CSVファイルの文章を変えるメソッド
        /// </summary>
        /// <param name="originWord">変えたい単語</param>
        /// <param name="changeWord">変換後の単語</param>
        /// <param name="line">変えたい前の文章</param>
        /// <returns>変えた後の文章</returns>
        private void WordChangeCSV(string originWord, string orgChangeWord, ref string line)
        {
            // Same replacement rules as WordChange, but the value first goes through
            // CommonUtil.GetCSVEscapeString, and the null checks below apply to that helper's
            // result.
            string changeWord = CommonUtil.GetCSVEscapeString(orgChangeWord);
            if (line.Contains(originWord))
            {
                if (changeWord != null)
                {
                    line = line.Replace(originWord, changeWord);
                }
                else
                {
                    if (line.Contains("img src=\"" + originWord))
                    {
                        string[] temp = line.Split(new string[] { originWord }, StringSplitOptions.None);

                        // originWordの一番近いtdの開始タグを探す
                        int tdidx = temp[0].LastIndexOf("<td>");
                        // originWordの一番近いtdの終了タグを探す
                        int tdidx2 = temp[1].IndexOf("</td>");

                        // originWordまでの文字列 
                        string tempstr1 = temp[0].Remove(tdidx + 4);
                        // originWordから後の文字列
                        string tempstr2 = temp[1].Remove(0, tdidx2);

                        line = tempstr1 + "-" + tempstr2;

                    }
                    else
                    {
                        line = line.Replace(originWord, "-");
                    }
                }
            }
        }

        /// <summary>
        ///     1行削除するメソッド
        /// </summary>
        /// <param name="originWord">削除したい行にある単語</param>
        /// <param name="line">削除する前の文章</param>
        private void ListLineDelete(string originWord, ref string line)
        {
            // Removes the whole table cell around the token, from the nearest <td> before it
            // through the next </td> after it; the + 5 skips the five characters of </td>. Traced:
            // a<td>x TOKEN y</td>b becomes ab. Like WordChange, it uses only the first two split
            // pieces.
            string[] temp = line.Split(new string[] { originWord }, StringSplitOptions.None);

            // originWordの一番近いtdの開始タグを探す
            int tdidx1 = temp[0].LastIndexOf("<td>");

            // originWordの一番近いtdの終了タグを探す
            int tdidx2 = temp[1].IndexOf("</td>");

            // originWordまでの文字列 
            string tempstr1 = temp[0].Remove(tdidx1);
            // originWordから後の文字列
            string tempstr2 = temp[1].Remove(0, tdidx2 + 5);

            line = tempstr1 + tempstr2;
        }

        /// <summary>
        ///     DateTime型から文字列に変換するメソッド
        /// </summary>
        /// <param name="dt">変換するDateTime型データ</param>
        /// <param name="format">変換する型の形式</param>
        /// <param name="culture">変換するロケール</param>
        /// <returns></returns>
        private string DateTimeToString(DateTime dt, string format, string culture)
        {
            // Formats with the given pattern and culture, then marks daylight saving time with a
            // star through SummerTimeString. IsDaylightSavingTime judges by the local time zone,
            // so times parsed without an offset are treated as local.
            string result = dt.ToString(format, new CultureInfo(culture));

            // サマータイムの場合
            if (dt.IsDaylightSavingTime())
            {
                // 指定のロケールでのサマータイムのみ*を付ける
                result = SummerTimeString(result);
            }
            return result;
        }

        /// <summary>
        ///     顔画像ファイルをダウンロードする
        /// </summary>
        /// <param name="imagePath">WebAPIから取得した画像パス</param>
        /// <returns>ダウンロードしたパス</returns>
        private string ImageDownLoad(string imagePath)
        {
            // Downloads one image URL into the Image folder and returns its report-relative path,
            // Image\ plus the last URL segment. A network, decryption or write failure is logged,
            // clears _getImageFlag and returns the placeholder image path instead. Null comes back
            // only when the Image folder is missing, which callers treat as fatal.
            WebResponse webResponse = null;
            Stream myResponseStream = null;
            FileStream _fileWriteStream = null;
            HttpWebRequest httprq = null;

            // ダウンロードしたパス
            string result = "";
            // バックアップパス
            string tempPath = "";

            // The URI is parsed before the try block, so a malformed path throws to the caller
            // instead of falling back to the placeholder; its host selects the decryption key
            // below.
            Uri uri = new Uri(imagePath);

            // サーバに設定した顔画像暗号化キー
            string key = null;
            JsonUtil jutil = new JsonUtil();
            // 暗号化キーマスター情報シート分析
            IList<XmlConfig.ServerInfo> serverInfos = XmlConfig.GetAllServer();
            // Finds the configured server that owns the image host. A server with a non-empty node
            // list is matched only against those nodes: a hit builds the key and ends the search,
            // a miss moves on without checking that server's IpAddr. Other servers match on
            // IpAddr. With no match the key stays null and the bytes are saved as received.
            foreach (XmlConfig.ServerInfo serverInfo in serverInfos)
            {
                if (serverInfo.FMNodeList != null
                    && 0 < serverInfo.FMNodeList.Count)
                {
                    foreach (string node in serverInfo.FMNodeList)
                    {
                        if (node == uri.Host)
                        {
                            key = jutil.createEncryptKey(serverInfo.EncryptionKey);
                            break;
                        }

                    }
                    if (key == null)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                if (serverInfo.IpAddr == uri.Host)
                {
                    key = jutil.createEncryptKey(serverInfo.EncryptionKey);
                    break;
                }
            }

            try
            {
                Random rand = new Random();
                // The query adds the current UTC time to the millisecond plus a random number from
                // 0 to 999, so repeated requests for the same image use different URLs.
                httprq = (HttpWebRequest)WebRequest.Create(imagePath + "?thumb=" + DateTime.UtcNow.ToString("HHmmssfff") + rand.Next(1000) );
                httprq.Timeout = 5000;  // ミリ秒
                // A null Proxy makes the request bypass the default system proxy.
                httprq.Proxy = null;
                // 保存先のファイルパスを決める
                string[] path = imagePath.Split('/');
                // The local file is named after the last URL segment, so two URLs ending in the
                // same name share one file, and FileMode.Create lets the later download replace
                // the earlier one.
                tempPath = _outputImageFolderPath + "\\" + path[path.Length - 1];
                result = "Image" + "\\" + path[path.Length - 1];

                // データが返ってきた場合   
                webResponse = httprq.GetResponse();
                myResponseStream = webResponse.GetResponseStream();

                // With a key, the whole response is buffered in memory and replaced by the stream
                // CryptgraphyAES.Decrypt returns, rewound to the start before copying; without a
                // key the response is copied as received.
                if (!string.IsNullOrEmpty(key))
                {
                    using (var ms = new System.IO.MemoryStream())
                    {
                        myResponseStream.CopyTo(ms);
                        myResponseStream.Close();
                        myResponseStream = CryptgraphyAES.Decrypt(ms, key);
                        myResponseStream.Seek(0, SeekOrigin.Begin);
                    }
                }

                _fileWriteStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write);
                // Recorded as soon as the file is created, so even a partly written file counts as
                // this run's own when FileCloseAndDelete cleans up.
                _getImagePathList.Add(tempPath);

                byte[] buffer = new byte[1024];
                // Copies in 1 KB chunks until Read returns 0. The folder check on every chunk
                // stops the copy early when the Image folder has been removed, for example by
                // FileCloseAndDelete after a cancel, and the same check after the loop then
                // returns null.
                while (true)
                {
                    // ファイルパスがある場合
                    if (!Directory.Exists(_outputImageFolderPath))
                    {
                        break;
                    }
                    // 画像のサイズを取得
                    int size = myResponseStream.Read(buffer, 0, buffer.Length);

                    // 画像サイズが0の場合
                    if (size == 0)
                    {
                        break;
                    }

                    // 画像を指定のフォルダに保存する
                    _fileWriteStream.Write(buffer, 0, size);
                }
                // 画像がない場合
                if (!Directory.Exists(_outputImageFolderPath))
                {
                    return null;
                }
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug, "画像ダウンロード成功");
                buffer.Initialize();
            }
            catch (Exception)
            {
                // The placeholder image keeps a picture in the cell; whatever part of the download
                // was already written stays on disk and stays listed in _getImagePathList.
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug, "画像ダウンロード失敗");
                // 検索画像が失敗した場合
                _getImageFlag = false;
                // 顔画像を「読み込めない画像」を使用する
                result = SaveBitmap(_bitmapFailse, _bitmapFailseFileName);
            }
            finally
            {
                // HTTPWEBリクエストはこちらの生成
                if (httprq != null)
                {
                    // The finally block releases the request, the response and both streams on
                    // every path, including the early null return.
                    httprq.Abort();
                    httprq = null;
                }
                // WEBレスポンスの開放
                if (webResponse != null)
                {
                    webResponse.Close();
                    webResponse = null;
                }

                // ダウンロード元ストリーム
                if (myResponseStream != null)
                {
                    myResponseStream.Close();
                    myResponseStream.Dispose();
                    myResponseStream = null;
                }
                // ダウンロード先ストリーム
                if (_fileWriteStream != null)
                {
                    _fileWriteStream.Close();
                    _fileWriteStream.Dispose();
                    _fileWriteStream = null;
                }
            }
            return result;
        }

        /// <summary>
        /// WPFのイメージクラスをWindowFoamのイメージクラスに変換
        /// </summary>
        /// <param name="bitmapImage">WPFのイメージクラス</param>
        /// <returns>WindowFoamのイメージクラスに	</returns>
        private Bitmap ConvertBitmapImageToBitmap(BitmapImage bitmapImage)
        {
            // Re-encodes the WPF image as BMP into a memory stream and reads it back as a GDI+
            // Bitmap; a null input returns null.
            Bitmap bitmap = null;

            if (bitmapImage != null)
            {
                if (bitmapImage.CanFreeze != false)
                {
                    CommonUtil.Log("FaceMatching", CommonUtil.Level.Debug, "ConvertBitmapImageToBitmap() Frozen");
                    // Freezing makes the image read-only before it is handed to the encoder.
                    bitmapImage.Freeze();
                }

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(ms);
                // A GDI+ Bitmap needs its stream to stay open for the bitmap's lifetime. Here the
                // bitmap is copied so the stream can be closed right after.
                using (Bitmap temp = new Bitmap(ms))
                {
                    bitmap = new Bitmap(temp);
                }
                ms.Close();

                if (ms != null)
                {
                    ms.Close();
                    ms.Dispose();
                    ms = null;
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Returns the text after the last slash, for example picSmall.png from a pack URI; a
        /// string without a slash comes back whole.
        /// </summary>
        private string GetFileName(string filePath)
        {          
            string[] path = filePath.Split('/');
            return path[path.Length - 1];
        }

        /// <summary>
        /// Writes a copy of the bitmap into the Image folder under FileName and returns the
        /// report-relative path Image\ plus FileName. The format follows the extension (.jpg, .bmp
        /// or .png) and defaults to JPEG. Returns null only when the Image folder is missing; a
        /// null bitmap writes nothing but still returns the relative path. Every written file is
        /// added to _getImagePathList.
        /// </summary>
        private string SaveBitmap(Bitmap bitmap, string FileName)
        {
            if (bitmap != null)
            {
                Bitmap bitmap2 = new Bitmap(bitmap);
                if (Directory.Exists(_outputImageFolderPath))
                {
                    System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    if (FileName.EndsWith(@".jpg"))
                    {
                        imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    }
                    else if (FileName.EndsWith(@".bmp"))
                    {
                        imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    }
                    else if (FileName.EndsWith(@".png"))
                    {
                        imageFormat = System.Drawing.Imaging.ImageFormat.Png;
                    }
                    bitmap2.Save(_outputImageFolderPath + @"\" + FileName, imageFormat);
                    _getImagePathList.Add(_outputImageFolderPath + @"\" + FileName);
                }
                else
                {
                    return null;
                }
                bitmap2.Dispose();
            }
            return "Image" + "\\" + FileName;
        }

        /// <summary>
        /// Accepts a template only if every listed token appears somewhere as a substring. The area
        /// tokens and the STARTLOOP/STOPLOOP and target-variant markers are not checked, and
        /// H_TARGETFACEIMAGE is already satisfied by the text of H_TARGETFACEIMAGE1.
        /// </summary>
        private bool HTMLFormatCheck(string checktxt)
        {
            // html最低限必要タグ
            if(checktxt.Contains("FACEREPORT_TITLE")
                && checktxt.Contains("OUTPUTDATE_TITLE")
                && checktxt.Contains("H_OUTPUTDATE")
                && checktxt.Contains("SEARCHCONDITION_TITLE")
                && checktxt.Contains("FACESERVERNAME_TITLE")
                && checktxt.Contains("SEARCHSTARTDATE_TITLE")
                && checktxt.Contains("SEARCHENDDATE_TITLE")
                && checktxt.Contains("TARGETCAMERANAME_TITLE")
                && checktxt.Contains("TARGETFACEIMAGE_TITLE")
                && checktxt.Contains("SEARCHSIMILARITY_TITLE")
                && checktxt.Contains("H_FACESERVERNAME")
                && checktxt.Contains("H_SEARCHSTARTDATE")
                && checktxt.Contains("H_SEARCHENDDATE")
                && checktxt.Contains("H_TARGETCAMERANAME")
                && checktxt.Contains("H_TARGETFACEIMAGE1")
                && checktxt.Contains("H_TARGETFACEIMAGE2")
                && checktxt.Contains("H_TARGETFACEIMAGE")
                && checktxt.Contains("H_SEARCHSIMILARITY")
                && checktxt.Contains("SEARCHRESULT_TITLE")
                && checktxt.Contains("SEARCHRESULTTIME_TITLE")
                && checktxt.Contains("SEARCHRESULTCAMERANAME_TITLE")
                && checktxt.Contains("SEARCHFACEIMAGE_TITLE")
                && checktxt.Contains("SEARCHRESULTSIMILARITY_TITLE")
                && checktxt.Contains("H_SEARCHRESULTTIME")
                && checktxt.Contains("H_SEARCHRESULTCAMERANAME")
                && checktxt.Contains("H_SEARCHFACEIMAGE")
                && checktxt.Contains("H_SEARCHRESULTSIMILARITY")
                && checktxt.Contains("BTN_MIN")
                && checktxt.Contains("BTN_MIDDLE")
                && checktxt.Contains("BTN_MAX")
                && checktxt.Contains("IMAGE_SIZE_TITLE")
               )
            {
                return true;
            }
            return false;
        }

        #region HTML出力スレッド

        /// <summary>
        ///     HTML出力スレッド
        /// </summary>
        /// <param name="dtNow">出力日時</param>
        private void WriteHTML(object dtNow)
        {
            // Worker-thread body started by OutputThread with the output time boxed as its
            // argument.
            CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug, "HTML出力開始");
            try
            {
                // The area check sets both the external template path and the built-in fallback,
                // so the two always belong to the same layout.
                if (CommonUtil.IsEnableArea(_sdk))
                {
                    _HTML_DEFAULT = HTML_AREA;
                    _HTMLFilePath = _AreaHTMLFilePath;
                }
                else
                {
                    _HTML_DEFAULT = HTML_DEFAULT;
                    _HTMLFilePath = _defaultHTMLFilePath;
                }

                // The output file is created or truncated before the template is read, so even a
                // failed format check leaves an empty file for FileCloseAndDelete to remove.
                _writeHTMLFile = new StreamWriter(_outputFilePath, false, Encoding.GetEncoding("UTF-8"));
                DateTime dtNow1 = (DateTime)dtNow;

                // HTMLネームが存在するならば、読み込み
                string _writeStr = "";
                // HTMLネームが存在しないならば、デフォルトのHTMLから読み込み
                if (!File.Exists(_HTMLFilePath))
                {
                    // An external template, when present, replaces the built-in text completely
                    // and must pass the same format check.
                    _writeStr = _HTML_DEFAULT;
                }
                else
                {
                    _readHTMLFile = new StreamReader(_HTMLFilePath);
                    // The reader stays in _readHTMLFile so the finally block, FileCloseAndDelete
                    // or Dispose can close it.
                    _writeStr = _readHTMLFile.ReadToEnd();
                }

                // 必要なタグが含まれているかチェック
                if (!HTMLFormatCheck(_writeStr))
                {
                    _outputFailureFlag = true;
                    _errorMessage = Properties.Resources.STR_HTMLFILE_FORMAT_ERROR;
                    return;
                }
                // 1行ずつ書き込む
                string line = WriteLine(_writeStr, dtNow1);
                // Null means WriteLine already set the error flag and message.
                if (line == null)
                {
                    return;
                }
                // list[0] is everything before STARTLOOP, list2[0] the row template and list2[1]
                // everything after STOPLOOP; the markers themselves are dropped from the output.
                string[] list = line.Split(new string[] { "<!--STARTLOOP-->" }, StringSplitOptions.None);
                string[] list2 = list[1].Split(new string[] { "<!--STOPLOOP-->" }, StringSplitOptions.None);

                // StringBuilderのインスタンス化
                StringBuilder sb = new StringBuilder();

                // プログレスバー進行度
                double percentageProgress = 1d;
                // 検索結果がある場合
                foreach (SearchResult resultData in _resultList)
                {
                    // The lock is also taken by buttonCancel_Click, so the cancel flag is read and
                    // the row finished before any cleanup can run.
                    lock (_lockobj)
                    {

                        // キャンセルされていないかチェック
                        if (!_outputCancelFlag)
                        {
                            string csvLine = CreateResult(list2[0], resultData);
                            // なければ戻る
                            if (csvLine == null)
                            {
                                return;
                            }
                            sb.Append(csvLine);
                            // Progress is posted asynchronously to the UI thread as the fraction
                            // of rows done: with 4 results the bar receives 0.25, 0.5, 0.75 and 1.
                            progressBar.Dispatcher.BeginInvoke(new UpdateProgressBarDelegate(UpdateProgressBar),
                                percentageProgress / _resultList.Count);
                        }
                        else
                        {
                            return;
                        }
                        percentageProgress++;
                    }

                }
                // The whole report is written in one call only after every row succeeded; any
                // early return leaves the file empty.
                _writeHTMLFile.WriteLine(list[0] + sb.ToString() + list2[1]);

                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug, "HTML出力終了");
            }
            // 出力時のエラー処理
            #region
            catch (UnauthorizedAccessException ex)
            {
                // Access and security failures map to the write error and a missing directory to
                // the file-not-found error; anything else gets FACE002 plus the GetErrorCode
                // value, for example FACE00200018 for a type not in that table.
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug,
                    "FaceMatchingException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                _errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                _outputFailureFlag = true;
            }
            catch (SecurityException ex)
            {
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug,
                    "FaceMatchingException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                _errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                _outputFailureFlag = true;
            }
            catch (DirectoryNotFoundException ex)
            {
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug,
                    "FaceMatchingException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
            }
            catch (Exception ex)
            {
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug,
                    "FaceMatchingException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                // その他エラー
                string code = GetErrorCode(ex.GetType().ToString());
                _errorMessage = Properties.Resources.STR_OTHER_ERROR + "(FACE002" + code + ")";
                _outputFailureFlag = true;
            }
            #endregion
            finally
            {
                // The finally block runs on every exit, early returns included. It closes the
                // writer and reader first, so that CallbackMethod, invoked synchronously on the UI
                // thread at the end, can delete the output file when the run failed or was
                // cancelled.
                if (_writeHTMLFile != null)
                {
                    _writeHTMLFile.Close();
                    _writeHTMLFile.Dispose();
                    _writeHTMLFile = null;
                }

                if (_readHTMLFile != null)
                {
                    _readHTMLFile.Close();
                    _readHTMLFile.Dispose();
                    _readHTMLFile = null;
                }
                // ガベージコレクタの呼出
                GC.Collect();

                // 終了の処理(デリゲートを使用)
                Dispatcher.Invoke(new DelegateEndOutputEvent(endOutputEvent.Invoke));
            }
        }

        /// <summary>
        ///     終了処理用コールバックメソッド
        /// </summary>
        private void CallbackMethod()
        {
            // Runs through the dispatcher when called from WriteHTML, and on OutputThread's caller
            // thread otherwise. Success, with neither flag set, shows the Yes/No prompt to open
            // the report and writes the operation logs. A failure removes the partial output and
            // shows the error prompt, while a cancel removes it and closes the window.
            _outputFlag = false;
            if (!_outputFailureFlag && !_outputCancelFlag)
            {
                AddMessage(Properties.Resources.STR_HTML_RESULT_TITLE, BTN_SET_SELECT,_outputFailureFlag);
                CommonUtil.SetOpeLog(CommonUtil.OpeType.AlarmSrh, null);
                CommonUtil.OpLog("OPE_LOG_FACEMATCHING_ALARM_REPORT",
                    "OPE_LOG_FORMNAME_FACEWINDOW");
            }
            else
            {
                FileCloseAndDelete();
                if (!_outputCancelFlag)
                {
                    // The error prompt reuses the Yes/No layout; the details in _errorMessage
                    // appear only after Yes is pressed.
                    AddMessage(Properties.Resources.STR_OUTPUT_ERROR_TITLE, BTN_SET_SELECT,_outputFailureFlag);
                    // No worker thread has been created on this dialog when the failure came from
                    // OutputThread itself, so the window is opened here to show the prompt.
                    if (_outputThread == null)
                    {
                        ShowDialog();
                    }
                }
                else
                {
                    Close();
                }
            }
        }

        /// <summary>
        ///     プログレスバーを更新する
        /// </summary>
        /// <param name="val">現在の進行値</param>
        private void UpdateProgressBar(double val)
        {
            // Called through the dispatcher from WriteHTML; val runs from 1/count up to 1.
            progressBar.Value = val;
        }

        /// <summary>
        ///     ファイルを閉じる
        /// </summary>
        private void FileCloseAndDelete()
        {
            // Closes any open report streams first so their files can be deleted, then picks one
            // of three cleanups from what the report folder holds. Status 1 means the Image folder
            // has subfolders or files this run did not write. Status 2 means the report folder
            // holds anything besides the report file and the Image folder, and status 3 that it
            // holds nothing else. Nothing is touched when the report folder does not exist, for
            // example before a save path was chosen.
            if (_writeHTMLFile != null)
            {
                _writeHTMLFile.Close();
                _writeHTMLFile.Dispose();
                _writeHTMLFile = null;
            }

            if (_readHTMLFile != null)
            {
                _readHTMLFile.Close();
                _readHTMLFile.Dispose();
                _readHTMLFile = null;
            }

            int status = 0;
            string[] strDirs = null;
            string[] strFiles = null;
            if (Directory.Exists(_mainFolderPath))
            {
                if (Directory.Exists(_outputImageFolderPath))
                {
                    // 保存ファイルのパスの下にディレクトリがない場合
                    if (Directory.GetDirectories(_outputImageFolderPath).Length == 0)
                    {
                        // Paths from GetFiles are compared as exact strings with those recorded by
                        // SaveBitmap and ImageDownLoad, which were built from the same folder
                        // path.
                        strFiles = Directory.GetFiles(_outputImageFolderPath);
                        // ダウンロードした画像があるか
                        foreach (string path in strFiles)
                        {
                            if (_getImagePathList.Contains(path) == false)
                            {
                                status = 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        status = 1;
                    }
                }

                if (status == 0)
                {
                    strDirs = Directory.GetDirectories(_mainFolderPath);
                    // 保存ファイルパスの下に画像フォルダだけかどうか
                    foreach (string path in strDirs)
                    {
                        if (!path.Equals(_outputImageFolderPath))
                        {
                            status = 2;
                            break;
                        }
                    }

                    strFiles = Directory.GetFiles(_mainFolderPath);
                    // 保存ファイルパスの下にファイルがあるかどうか
                    foreach (string path in strFiles)
                    {
                        if (!path.Equals(_outputFilePath))
                        {
                            status = 2;
                            break;
                        }
                    }

                    if (status == 0)
                    {
                        status = 3;
                    }
                }

                // 顔画像ダウンロードのファイルを削除
                switch (status)
                {
                    // Case 1 deletes the report file and only the images this run recorded,
                    // leaving the Image folder and anything else in it.
                    case 1:
                        // HTMLファイルの削除
                        if (File.Exists(_outputFilePath))
                        {
                            File.Delete(_outputFilePath);
                        }
                        if (_imageSaveDirectory != null)
                        {
                            foreach (string path in _getImagePathList)
                            {
                                if (File.Exists(path))
                                {
                                    File.Delete(path);
                                }
                            }
                        }
                        break;
                    // Case 2 deletes the report file and the whole Image folder, which holds only
                    // this run's files, but keeps the report folder because it has other content.
                    case 2:
                        // HTMLファイルの削除
                        if (File.Exists(_outputFilePath))
                        {
                            File.Delete(_outputFilePath);
                        }

                        // 保存ファイルパスの下に画像フォルダだけの場合
                        if (Directory.Exists(_outputImageFolderPath))
                        {
                            Directory.Delete(_outputImageFolderPath, true);
                        }
                        break;
                    // Case 3 removes the report folder with everything in it. An IOException, such
                    // as a file still held open, gets one immediate retry, and a second failure is
                    // ignored, leaving the folder in place.
                    case 3:
                        // 保存ファイルパスの下に何もない場合
                        try
                        {
                            Directory.Delete(_mainFolderPath, true);
                        }
                        catch (IOException)
                        {
                            // ファイルを開いているみたい
                            try
                            {
                                Directory.Delete(_mainFolderPath, true);
                            }
                            catch (IOException)
                            {
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        ///     ファイルを開く
        /// </summary>
        private void FileOpen()
        {
            try
            {
                // The dialog closes only when Process.Start returns without throwing; otherwise
                // the open error is shown with a Close button.
                Process.Start(_outputFilePath);
                Close();
            }
            catch (Exception ex)
            {
                CommonUtil.Log("FaceOutputDialog", CommonUtil.Level.Debug,
                    "FaceMatchingException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                // HTMLファイルを開く時にエラーが発生(エラーPOP起動)
                AddMessage(Properties.Resources.STR_HTMLFILE_OPEN_ERROR,BTN_SET_CLOSE,false);
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        ///     Dispose用
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool disposing)メソッドの呼出し
            Dispose(true);

            // GC.SuppressFinalizeメソッドに渡し、呼出し
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Dispose用本処理
        /// </summary>
        /// <param name="disposing">falseの場合ファイナライザ呼び出し</param>
        protected virtual void Dispose(bool disposing)
        {
            // Releases the streams, the save dialog and the GDI+ bitmaps, then clears the lists
            // and drops the references; the same cleanup runs for either value of disposing.
            if (_writeHTMLFile != null)
            {
                _writeHTMLFile.Close();
                _writeHTMLFile.Dispose();
                _writeHTMLFile = null;
            }

            if (_readHTMLFile != null)
            {
                _readHTMLFile.Close();
                _readHTMLFile.Dispose();
                _readHTMLFile = null;
            }

            if (_sfd != null)
            {
                _sfd.Dispose();
                _sfd = null;
            }

            if (_bitmapFailse != null)
            {
                _bitmapFailse.Dispose();
                _bitmapFailse = null;
            }

            if (_smallIcon != null)
            {
                _smallIcon.Dispose();
                _smallIcon = null;
            }
            if (_middleIcon != null)
            {
                _middleIcon.Dispose();
                _middleIcon = null;
            }
            if (_largeIcon != null)
            {
                _largeIcon.Dispose();
                _largeIcon = null;
            }
            if (_imageSaveDirectory != null)
            {
                _imageSaveDirectory = null;
            }

            if (_resultList != null)
            {
                _resultList.Clear();
                _resultList = null;
            }

            if (_getImagePathList != null)
            {
                _getImagePathList.Clear();
                _getImagePathList = null;
            }

            if (_dialogMsg != null)
            {
                _dialogMsg.Clear();
                _dialogMsg = null;
            }

            if (_lockobj != null)
            {
                _lockobj = null;
            }

            if (_server != null)
            {
                _server = null;
            }

            if (_outputThread != null)
            {
                _outputThread = null;
            }

            if (_cameraList != null)
            {
                _cameraList = null;
            }
        }

        #endregion

        #region エラーコードチェック

        /// <summary>
        /// Maps the full type name of an exception to a five-digit code used in the FACE001 and
        /// FACE002 messages, and any name not listed gets 00018. The match is on the exact runtime
        /// type, so FileNotFoundException gets its own code 00014 rather than IOException's 00008.
        /// </summary>
        private string GetErrorCode(string ex)
        {
            string result = "";
            switch (ex)
            {
                case "System.ArgumentException":
                    result = "00001";
                    break;
                case "System.PlatformNotSupportedException":
                    result = "00002";
                    break;
                case "System.FormatException":
                    result = "00003";
                    break;
                case "System.ComponentModel.InvalidEnumArgumentException":
                    result = "00004";
                    break;
                case "System.InvalidOperationException":
                    result = "00005";
                    break;
                case "System.ArgumentNullException":
                    result = "00006";
                    break;
                case "System.UnauthorizedAccessException":
                    result = "00007";
                    break;
                case "System.IO.IOException":
                    result = "00008";
                    break;
                case "System.IO.PathTooLongException":
                    result = "00009";
                    break;
                case "System.IO.DirectoryNotFoundException":
                    result = "00010";
                    break;
                case "System.NotSupportedException":
                    result = "00011";
                    break;
                case "System.Threading.ThreadStateException":
                    result = "00012";
                    break;
                case "System.OutOfMemoryException":
                    result = "00013";
                    break;
                case "System.IO.FileNotFoundException":
                    result = "00014";
                    break;
                case "System.ArgumentOutOfRangeException":
                    result = "00015";
                    break;
                case "System.Runtime.InteropServices.ExternalException":
                    result = "00016";
                    break;
                case "System.ObjectDisposedException":
                    result = "00017";
                    break;
                default:
                    result = "00018";
                    break;
            }
            return result;
        }

        #endregion

        #region イベントハンドラ

        #region 保存ダイアログ

        /// <summary>
        ///     ファイル保存「はい」の時、ファイルの削除を行う
        /// </summary>
        /// <param name="sender">イベントの発行元オブジェクト</param>
        /// <param name="e">イベントアーギュメント</param>
        private void _sfd_FileOk(object sender, CancelEventArgs e)
        {
            // アルファベットと拡張子
            string fileName = Path.GetFileName(_sfd.FileName);
            // アルファベット前
            string tempPath = Path.GetDirectoryName(_sfd.FileName);
            // アルファベット
            string folderName = Path.GetFileNameWithoutExtension(_sfd.FileName);

            // Puts the report in a folder named after the file without its extension: choosing
            // D:\out\face_A.htm gives the folder D:\out\face_A and the report
            // D:\out\face_A\face_A.htm. The overwrite question is asked for that real path, and
            // answering Cancel keeps the save dialog open.
            _mainFolderPath = tempPath + "\\" + folderName;
            _outputFilePath = _mainFolderPath + "\\" + fileName;

            //既にファイルがあれば上書き確認メッセージ表示
            if (File.Exists(_outputFilePath))
            {
                // 上書きの場合
                if (
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(Properties.Resources.STR_OVERWRITE_SAVE_STRING, fileName),
                        Properties.Resources.STR_OVERWRITE_SAVE_TITLE, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0) ==
                    System.Windows.Forms.DialogResult.Cancel)
                {
                    // ファイルの保存を行わない
                    e.Cancel = true;
                }
            }
        }

        #endregion

        #region ボタン

        /// <summary>
        ///     ダイアログ(出力中)の「キャンセル」ボタンが押された時の処理
        /// </summary>
        /// <param name="sender">イベントの発行元オブジェクト</param>
        /// <param name="e">イベントアーギュメント</param>
        public void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Sets the cancel flag and removes the partial output while holding the row lock. The
            // worker sees the flag before its next row and returns, and its finally block calls
            // CallbackMethod, which cleans up again and closes the window.
            lock (_lockobj)
            {
                // 出力キャンセルフラグをTrueに
                _outputCancelFlag = true;
                // ファイルを削除する
                FileCloseAndDelete();
            }
        }

        /// <summary>
        ///     ダイアログ(出力完了)の「はい」ボタンが押された時の処理
        /// </summary>
        /// <param name="sender">イベントの発行元オブジェクト</param>
        /// <param name="e">イベントアーギュメント</param>
        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            // 出力エラーフラグをFalse
            if (!_outputFailureFlag)
            {
                // Yes opens the report after a success; after a failure the stored message
                // replaces the prompt, with Close as the only button.
                FileOpen();
            }
            else
            {
                AddMessage(_errorMessage,BTN_SET_CLOSE,_outputFailureFlag);
            }
        }
        /// <summary>
        ///     ダイアログ(出力完了,出力完了エラー)の「いいえ」ボタンが押された時の処理
        /// </summary>
        /// <param name="sender">イベントの発行元オブジェクト</param>
        /// <param name="e">イベントアーギュメント</param>
        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            // No closes the window from either prompt; after a success the report and its images
            // stay on disk.
            Close();
        }

        /// <summary>
        /// ダイアログのCloseが押された時の処理
        /// </summary>
        /// <param name="sender">イベントの発行元オブジェクト</param>
        /// <param name="e">イベントアーギュメント</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing the window by any means sets the cancel flag, so a worker still running
            // stops before its next row and, through CallbackMethod, deletes the partial output.
            _outputCancelFlag = true;
        }


        #endregion

        #endregion
    }
}
