/*
 * Shows a modal progress-and-result window that exports one face search result, and optionally its
 * search conditions, as an HTML report with JPEG images. OutputThread asks for a target through a
 * save dialog whose FileOk handler turns the chosen name into a subfolder and file path. It then
 * checks free space and starts WriteHTML on a worker thread. The worker loads a template, checks
 * its tokens, saves the face images, fills every token through WriteLine and WordChange, and
 * writes the file. It then runs CallbackMethod on the UI thread, which reports the result through
 * AddMessage or, after a cancel or error, deletes the partial output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System.Diagnostics;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch;
using System.Windows.Media;
using System.Globalization;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// KnowWhoOutputDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class KnowWhoOutputDialog : Window, IDisposable
    {
        /// <summary>
        /// Button layouts for AddMessage: 0 shows Cancel with the progress area, 1 shows Yes and No
        /// with the message area, and 2 shows Close with the message area. CallbackMethod and
        /// FileOpen pass the same values as the literals 1 and 2.
        /// </summary>
        private const int BTN_SET_CANCEL = 0;
        private const int BTN_SET_SELECT = 1;
        private const int BTN_SET_CLOSE = 2;

        /// <summary>
        /// Writer for the output HTML, opened only in WriteHTML. It is closed there, again in
        /// WriteHTML's finally block, in FileCloseAndDelete and in Dispose, and each of these sets
        /// it to null so a later close is skipped.
        /// </summary>
        private StreamWriter _writeHTMLFile = null;
        /// <summary>
        /// Reader for the template file in the html folder. It stays null when the built-in
        /// template constant is used instead of a file.
        /// </summary>
        private StreamReader _readHTMLFile = null;
        /// <summary>
        /// Save dialog created anew on each OutputThread call. Its FileOk handler reads FileName
        /// back from this field, so the field must be assigned before ShowDialog is called.
        /// </summary>
        private SaveFileDialog _sfd = null;

        /// <summary>
        /// Set by the Cancel button or by closing the window. CallbackMethod checks it after the
        /// worker finishes and, when it is set, deletes the output and closes the window instead of
        /// reporting a result.
        /// </summary>
        private bool _outputCancelFlag = false;
        /// <summary>
        /// Set on any failure before or during output. When it is set, CallbackMethod deletes the
        /// partial output and buttonYes_Click shows _errorMessage instead of opening the file.
        /// </summary>
        private bool _outputFailureFlag = false;
        /// <summary>
        /// Detail text for the failure, taken from a resource string. For unexpected exceptions a
        /// code from GetErrorCode is appended. It is shown with the Close layout when the user
        /// presses Yes on the error prompt.
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// Per-run holders filled by OutputThread and read by WriteLine, WriteHTML and
        /// FileCloseAndDelete. Dispose clears their members and then drops them.
        /// </summary>
        private KnowWhoResult _resultItem = null;
        private KnowWhoTitle _title = null;
        private KnowWhoSearch _search = null;

        /// <summary>
        /// GDI+ copy of the packaged downloadFalse.png image, decoded once in the constructor and
        /// released in Dispose. The string field below holds the last segment of its resource URI.
        /// </summary>
        private System.Drawing.Bitmap _bitmapFailse = null;
        private string _bitmapFailseFileName = "";

        /// <summary>
        /// True from the start of OutputThread until CallbackMethod runs, so callers can read
        /// through OutputFlag whether an export is still in progress.
        /// </summary>
        private bool _outputFlag = false;
        public bool OutputFlag
        {
            get { return _outputFlag; }
        }
        /// <summary>
        /// Display settings used by WriteLine. Index 0 picks the culture name, 1 the date format
        /// type and 2 the offset type, and the whole array is passed to ValueToDispTypeConverter
        /// for the detail values. It must hold at least three elements before an export starts.
        /// </summary>
        public int[] BaseSetting { get; set; }

        /// <summary>
        /// Template path under the application's startup folder. WriteHTML reassigns it on each run
        /// to the plain template or the with-condition template, as WithSearchCondition decides.
        /// </summary>
        private string _defaultHTMLFilePath = System.Windows.Forms.Application.StartupPath + "\\html\\PeopleSearch.html";

        /// <summary>
        /// Paths set by _sfd_FileOk and OutputThread. For a chosen D:\out\Report.html the main
        /// folder is D:\out\Report, the output file is D:\out\Report\Report.html and the image
        /// folder is D:\out\Report\Image.
        /// </summary>
        private string _mainFolderPath = "";
        private string _outputFilePath = "";
        private string _outputImageFolderPath = "";

        private bool _getImageFlag = true;

        /// <summary>
        /// Default timestamp pattern. OutputThread replaces it with the caller's strDayFormat on
        /// every run.
        /// </summary>
        private string _strDayFormat = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// Text shown in the dialog. AddMessage clears and refills it on each call.
        /// </summary>
        private System.Text.StringBuilder _dialogMsg = new StringBuilder();

        /// <summary>
        /// Worker thread running WriteHTML. It stays referenced after it finishes. CallbackMethod
        /// uses that to tell whether a worker was ever created, and buttonCancel_Click uses it to
        /// tell whether one is still alive.
        /// </summary>
        private Thread _outputThread = null;

        /// <summary>
        /// Lock object for the cancel flag and the cleanup in buttonCancel_Click. Dispose sets it
        /// to null.
        /// </summary>
        private object _lockobj = new object();

        /// <summary>
        /// 【コンストラクタ】
        /// </summary>
        public KnowWhoOutputDialog()
        {
            // Builds the controls defined in XAML, such as the buttons, grids, text blocks and
            // image, which AddMessage switches between.
            InitializeComponent();

            //失敗画像取得
            string resourceImageName = "pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/downloadFalse.png";
            // Loads the packaged download-failure image through a pack URI and converts it to a
            // System.Drawing bitmap so GDI+ can use it.
            BitmapImage bitmapFailse = new BitmapImage(new Uri(resourceImageName, UriKind.RelativeOrAbsolute));
            this._bitmapFailse = this.ConvertBitmapImageToBitmap(bitmapFailse);
            // Keeps only the last '/'-separated segment of the resource URI, which here is
            // downloadFalse.png.
            this._bitmapFailseFileName = this.GetFileName(resourceImageName);

            // Captures the cultures of the constructing thread. WriteHTML applies them to the
            // worker thread, so resource strings and formatting there match the UI.
            _curCulture = Thread.CurrentThread.CurrentCulture;
            _curUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// プログレスバー表示
        /// </summary>
        /// <param name="msg">表示メッセージ</param>
        /// <param name="checkBtnSelect">ボタン設定</param>
        /// <param name="errorFlag">true: 失敗画像表示, false: ブラウザ画像表示</param>
        public void AddMessage(string msg, int checkBtnSelect = 0, bool errorFlag = false)
        {
            // Each call replaces the whole message and sets which buttons and panels are visible.
            // Any failure while updating the controls is rethrown wrapped in KnowWhoException.
            try
            {
                //表示するメッセージ
                this._dialogMsg.Clear();
                // The builder was cleared just before, so this branch is the one taken and the
                // text is exactly msg.
                if (String.Empty.Equals(this._dialogMsg.ToString()))
                {
                    this._dialogMsg.Append(msg);
                }
                else
                {
                    this._dialogMsg.Append(Environment.NewLine);
                    this._dialogMsg.Append(msg);
                }

                // Values other than 0, 1 and 2 match no case: the message is stored, but no
                // control is changed.
                switch (checkBtnSelect)
                {
                    // Progress state used while the worker runs. Only Cancel can be clicked, and
                    // the text goes into the progress message block.
                    case KnowWhoOutputDialog.BTN_SET_CANCEL:
                        buttonCancel.Visibility = Visibility.Visible;
                        progressGrid.Visibility = Visibility.Visible;
                        buttonYes.Visibility = Visibility.Hidden;
                        buttonNo.Visibility = Visibility.Hidden;
                        buttonClose.Visibility = Visibility.Hidden;
                        messageGrid.Visibility = Visibility.Collapsed;

                        progressmessage.Text = _dialogMsg.ToString();
                        break;
                    // Result or error prompt. Yes and No are offered and the text goes to the
                    // message block; errorFlag picks the alert icon instead of the browser icon.
                    // CallbackMethod uses this layout for both the success prompt and the error
                    // prompt.
                    case KnowWhoOutputDialog.BTN_SET_SELECT:
                        buttonYes.Visibility = Visibility.Visible;
                        buttonNo.Visibility = Visibility.Visible;
                        messageGrid.Visibility = Visibility.Visible;
                        buttonCancel.Visibility = Visibility.Hidden;
                        buttonClose.Visibility = Visibility.Hidden;
                        progressmessage.Visibility = Visibility.Collapsed;

                        dialogmessage.Text = _dialogMsg.ToString();

                        if (errorFlag)
                        {
                            image.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/alert.png", UriKind.Relative));
                        }
                        else
                        {
                            image.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/browser.png", UriKind.Relative));
                        }
                        break;
                    // Final error detail. Only Close remains, and the alert icon is always shown,
                    // whatever errorFlag says.
                    case KnowWhoOutputDialog.BTN_SET_CLOSE:
                        messageGrid.Visibility = Visibility.Visible;
                        buttonClose.Visibility = Visibility.Visible;
                        buttonYes.Visibility = Visibility.Hidden;
                        buttonNo.Visibility = Visibility.Hidden;
                        buttonCancel.Visibility = Visibility.Hidden;
                        progressGrid.Visibility = Visibility.Collapsed;

                        dialogmessage.Text = _dialogMsg.ToString();
                        image.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/alert.png", UriKind.Relative));
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new KnowWhoException(ex);
            }
        }

        /// <summary>
        /// Callback that the worker runs through this window's Dispatcher when it ends.
        /// OutputThread assigns CallbackMethod to it just before starting the thread.
        /// </summary>
        private delegate void DelegateEndOutputEvent();
        private DelegateEndOutputEvent endOutputEvent;

        /// <summary>
        /// 出力スレッドの開始
        /// </summary>
        /// <param name="main">検索結果DataGridの選択行のレコード</param>
        /// <param name="detail">検索結果詳細データ</param>
        /// <param name="search">検査条件</param>
        /// <param name="server">サーバ</param>
        /// <param name="strDayFormat">日付書式(Parameter)</param>
        public bool OutputThread(KnowWhoData main, KnowWhoDtlData detail, KnowWhoSearchInfo search, FMUnit server,
            KnowWhoDataSetting mainSetting, KnowWhoDtlDataSetting dtlSetting, KnowWhoSearchSetting searchSetting, string strDayFormat, ref bool sfdInitSetFlag)
        {
            // Returns true only when the worker has been started. It returns false when the user
            // dismisses the save dialog, when the drive is too full, or when any exception is
            // thrown; in the last two cases CallbackMethod is called here to show the error.
            try
            {
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "OutputThread() ： 出力スレッド構築");
                // Paths and flags are reset so that nothing from an earlier run on this instance
                // carries into the new one. _sfd_FileOk fills the paths again during ShowDialog.
                this._mainFolderPath = "";
                this._outputFilePath = "";

                this._outputCancelFlag = false;
                this._outputFailureFlag = false;
                this._getImageFlag = true;
                // Marks the export as running before the dialog is shown. CallbackMethod clears
                // the flag.
                this._outputFlag = true;

                this._strDayFormat = strDayFormat;

                // One timestamp serves both as the suggested file name and as the worker's start
                // argument.
                DateTime dtNow = System.DateTime.Now;

                {
                    // Bundles the caller's data into holders that WriteLine and WriteHTML read
                    // later on the worker thread.
                    this._resultItem = new KnowWhoResult();
                    this._resultItem.KnowWhoMainData = main;
                    this._resultItem.KnowWhoDtlData = detail;

                    this._title = new KnowWhoTitle();
                    this._title.KnowWhoMainTitle = mainSetting;
                    this._title.KnowWhoDtlTitle = dtlSetting;
                    this._title.KnowWhoSearchTitle = searchSetting;

                    this._search = new KnowWhoSearch();
                    this._search.KnowWhoSearchData = search;
                    this._search.Server = server;
                }

                // A new dialog is built on each run. The caller's ref flag makes the Desktop the
                // starting folder only the first time and is then set, so later dialogs leave
                // InitialDirectory unset.
                this._sfd = new System.Windows.Forms.SaveFileDialog();
                if (!sfdInitSetFlag) { 
                    this._sfd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                    sfdInitSetFlag = true;
                }
                // The suggested name carries a 14-digit timestamp: PeopleSearch_, then year,
                // month, day, hour, minute and second with no separators, then .html.
                this._sfd.FileName = "PeopleSearch_" + dtNow.ToString("yyyyMMddHHmmss") + ".html";
                this._sfd.Filter = "(*.htm;*.html)|*.htm;*.html";
                // The built-in overwrite prompt would check the chosen path, but the file is
                // written one folder deeper. _sfd_FileOk therefore runs the overwrite check on the
                // real target.
                this._sfd.OverwritePrompt = false;

                // FileOKイベント
                this._sfd.FileOk += new CancelEventHandler(this._sfd_FileOk);

                // ShowDialog raises FileOk before it returns OK, so at this point _mainFolderPath
                // and _outputFilePath already hold the subfolder paths derived from the chosen
                // name.
                if (this._sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = Path.GetFileName(this._sfd.FileName);

                    // DriveInfo is built from the output file path. A path starting with two
                    // backslashes is treated as a network path and skips the space check.
                    DriveInfo drive = this._outputFilePath.StartsWith(@"\\") ? null : new DriveInfo(this._outputFilePath);
                    // This converts bytes to megabytes. For example, 52,428,800 bytes gives 50.0,
                    // which is still refused because the test is "less than or equal". A network
                    // path has no drive and is not checked.
                    float freeSpace = drive != null ? drive.AvailableFreeSpace / 1024f / 1024f : float.MaxValue;

                    if (freeSpace <= 50.0f)
                    {
                        // Low space is reported like a write error through CallbackMethod, before
                        // any folder has been created.
                        this._errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                        this._outputFailureFlag = true;
                        this.CallbackMethod();

                        return false;
                    }

                    // The image folder sits beside the HTML file. Replacing the file name in the
                    // output path with Image turns D:\out\Report\Report.html into
                    // D:\out\Report\Image.
                    string imagePath = this._outputFilePath.Replace(fileName, "Image");
                    this._outputImageFolderPath = imagePath;
                    // CreateDirectory also creates the missing main folder above it, so this one
                    // call makes the whole output tree. It does nothing when the folders already
                    // exist.
                    Directory.CreateDirectory(this._outputImageFolderPath);
                    // Fixed image names inside the image folder. WriteHTML saves JPEGs to them,
                    // and WriteLine writes them into the HTML as paths relative to the main
                    // folder.
                    this._resultItem.FacePath = this._outputImageFolderPath + "\\ResultFaceImage.jpg";
                    this._search.Face1Path = this._outputImageFolderPath + "\\FaceImage1.jpg";
                    this._search.Face2Path = this._outputImageFolderPath + "\\FaceImage2.jpg";

                    // 出力スレッド
                    this._outputThread = new Thread(this.WriteHTML);
                    // The end callback must be set before Start, because the worker's finally
                    // block invokes it even when the worker fails at once.
                    this.endOutputEvent = new DelegateEndOutputEvent(this.CallbackMethod);
                    // The timestamp is passed as the thread's object argument, and WriteHTML
                    // unboxes it.
                    this._outputThread.Start(dtNow);
                    return true;
                }
                else
                {
                    // When the dialog is dismissed, nothing is created on disk and no callback
                    // runs.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception here becomes a generic error whose code is KNOWWHO001 plus a
                // five-digit type code, for example KNOWWHO00100001 for ArgumentException.
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                string errCode = this.GetErrorCode(ex.GetType().ToString());
                this._errorMessage = Properties.Resources.STR_OTHER_ERROR + "(KNOWWHO001" + errCode + ")";
                this._outputFailureFlag = true;
                this.CallbackMethod();

                return false;
            }
        }

        /// <summary>
        /// HTML行の作成及び指定された文字列から切り替え後の文字列に変換する
        /// </summary>
        /// <param name="line">HTMLの１行分の文字列</param>
        /// <returns>変換後のHTML行</returns>
        private string WriteLine(string line)
        {
            // Runs over the entire template text at once, not over a single line. Every token is
            // replaced with String.Replace, so a token used twice, such as the report title, is
            // filled in both places. The order matters: FLAG tokens are handled before the value
            // tokens whose names they begin with, and longer titles such as RESULT_GENDER_TITLE
            // come before shorter ones they contain, such as GENDER_TITLE. In the other order the
            // shorter replacement would corrupt the longer token.
            string retWriteLine = line;

            this.WordChange("KNOWWHO_REPORT_TITLE", Properties.Resources.STR_KNOWWHO_HTML_TITLE, ref retWriteLine);

            this.WordChange("KNOWWHO_IMAGE_TITLE", Properties.Resources.STR_KNOWWHO_HTML_IMAGE_TITLE, ref retWriteLine);
            this.WordChange("KNOWWHO_INFO_TITLE", Properties.Resources.STR_KNOWWHO_HTML_INFO_TITLE, ref retWriteLine);

            this.WordChange("KNOWWHO_OTHER_TITLE", Properties.Resources.STR_KNOWWHO_HTML_DETAIL_TITLE, ref retWriteLine);
            this.WordChange("OUTPUTDATE_TITLE", Properties.Resources.STR_KNOWWHO_HTML_TIMESTAMP_TITLE, ref retWriteLine);

            // Column titles come from the main result settings. Without them, English defaults are
            // written.
            if (this._title.KnowWhoMainTitle != null)
            {
                this.WordChange("RESULT_SIMILARITY_TITLE", this._title.KnowWhoMainTitle.SimSetting.DispText, ref retWriteLine);
                this.WordChange("RESULT_NAME_TITLE", this._title.KnowWhoMainTitle.NameSetting.DispText, ref retWriteLine);
                this.WordChange("RESULT_GENDER_TITLE", this._title.KnowWhoMainTitle.GenderSetting.DispText, ref retWriteLine);
                this.WordChange("RESULT_GROUP_TITLE", this._title.KnowWhoMainTitle.GroupSetting.DispText, ref retWriteLine);
                this.WordChange("RESULT_IDNO_TITLE", this._title.KnowWhoMainTitle.IDSetting.DispText, ref retWriteLine);
            }
            else
            {
                this.WordChange("RESULT_SIMILARITY_TITLE", "Similarity", ref retWriteLine);
                this.WordChange("RESULT_NAME_TITLE", "Name", ref retWriteLine);
                this.WordChange("RESULT_GENDER_TITLE", "Gender", ref retWriteLine);
                this.WordChange("RESULT_GROUP_TITLE", "Group", ref retWriteLine);
                this.WordChange("RESULT_IDNO_TITLE", "ID No", ref retWriteLine);
            }

            // The thirteen detail row titles come from the detail settings, or are left blank when
            // there are none.
            if (this._title.KnowWhoDtlTitle != null)
            {
                this.WordChange("H_RESULT_OTHER_NAME_01", this._title.KnowWhoDtlTitle.D1Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_02", this._title.KnowWhoDtlTitle.D2Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_03", this._title.KnowWhoDtlTitle.D3Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_04", this._title.KnowWhoDtlTitle.D4Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_05", this._title.KnowWhoDtlTitle.D5Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_06", this._title.KnowWhoDtlTitle.D6Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_07", this._title.KnowWhoDtlTitle.D7Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_08", this._title.KnowWhoDtlTitle.D8Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_09", this._title.KnowWhoDtlTitle.D9Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_10", this._title.KnowWhoDtlTitle.D10Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_11", this._title.KnowWhoDtlTitle.D11Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_12", this._title.KnowWhoDtlTitle.D12Setting.DispText, ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_13", this._title.KnowWhoDtlTitle.D13Setting.DispText, ref retWriteLine);
            }
            else
            {
                this.WordChange("H_RESULT_OTHER_NAME_01", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_02", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_03", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_04", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_05", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_06", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_07", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_08", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_09", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_10", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_11", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_12", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_NAME_13", "", ref retWriteLine);
            }
            {
                // The report timestamp is taken afresh here rather than from the value passed to
                // the worker. DateTimeUtil formats it with the culture, format type and offset
                // type from BaseSetting, and summer is 1 when local time is in daylight saving.
                DateTime dtNow = System.DateTime.Now;
                int culIndex = BaseSetting[0];
                int dateFormatType = BaseSetting[1];
                int culOffsetType = BaseSetting[2];

                int summer = dtNow.IsDaylightSavingTime() == true ? 1 : 0;
                string culName = DateTimeUtil.GetCultureNameStr(culIndex);
                string datetimeStr = DateTimeUtil.GetFormatedDate(dtNow, summer, dateFormatType, culOffsetType, culName);
                this.WordChange("H_OUTPUTDATE", datetimeStr, ref retWriteLine);
            }

            // 表示状態によって出力を判定
            this.WordChange("H_RESULT_SIMILARITY_FLAG", "", ref retWriteLine,
                (!this._title.KnowWhoMainTitle.SimSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));

            // NameVisibilityConverter decides the name row from the main name state and the three
            // search name states. The row is kept only when the converter returns Visible.
            var nameVisibilityConverter = new NameVisibilityConverter();
            var nameVisibilityArg1 = this._title.KnowWhoMainTitle.NameSetting.DispState;
            var nameVisibilityArg2 = this._title.KnowWhoSearchTitle.Name1Setting.DispState;
            var nameVisibilityArg3 = this._title.KnowWhoSearchTitle.Name2Setting.DispState;
            var nameVisibilityArg4 = this._title.KnowWhoSearchTitle.Name3Setting.DispState;
            var name_Visibility = nameVisibilityConverter.Convert
                (
                new System.Object[4]
                {
                    nameVisibilityArg1,
                    nameVisibilityArg2,
                    nameVisibilityArg3,
                    nameVisibilityArg4,
                }, null, null, null);
            // The converter result is cast to Visibility, so the converter must return a
            // Visibility value.
            this.WordChange("H_RESULT_NAME_FLAG", "", ref retWriteLine, (System.Windows.Visibility)name_Visibility == System.Windows.Visibility.Visible);

            this.WordChange("H_RESULT_GENDER_FLAG", "", ref retWriteLine, (!this._title.KnowWhoMainTitle.GenderSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_GROUP_FLAG", "", ref retWriteLine, (!this._title.KnowWhoMainTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_IDNO_FLAG", "", ref retWriteLine, (!this._title.KnowWhoMainTitle.IDSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));

            this.WordChange("H_RESULT_OTHER_FLAG_01", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D1Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_02", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D2Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_03", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D3Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_04", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D4Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_05", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D5Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_06", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D6Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_07", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D7Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_08", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D8Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_09", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D9Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_10", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D10Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_11", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D11Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_12", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D12Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
            this.WordChange("H_RESULT_OTHER_FLAG_13", "", ref retWriteLine, (!this._title.KnowWhoDtlTitle.D13Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));

            // Without a main record, every result value token is blanked.
            if (this._resultItem.KnowWhoMainData != null)
            {
                // Replacing the main folder prefix with .\ makes the image path relative to the
                // folder that holds the HTML, so the report finds its image even if the whole
                // folder is moved.
                this.WordChange("H_RESULT_SEARCHFACEIMAGE", this._resultItem.FacePath.Replace(this._mainFolderPath, ".\\"), ref retWriteLine);
                // Similarity and ID are written as given; WordChange only HTML-encodes them.
                this.WordChange("H_RESULT_SIMILARITY", this._resultItem.KnowWhoMainData.Similarity, ref retWriteLine);
                // NameTextConverter builds the shown name from the three name parts and the four
                // display states, the same states that decide the row's visibility.
                var nameArg1 = this._resultItem.KnowWhoMainData.Name1;
                var nameArg2 = this._resultItem.KnowWhoMainData.Name2;
                var nameArg3 = this._resultItem.KnowWhoMainData.Name3;
                var nameArg4 = this._title.KnowWhoMainTitle.NameSetting.DispState;
                var nameArg5 = this._title.KnowWhoSearchTitle.Name1Setting.DispState;
                var nameArg6 = this._title.KnowWhoSearchTitle.Name2Setting.DispState;
                var nameArg7 = this._title.KnowWhoSearchTitle.Name3Setting.DispState;
                var nameTextConverter = new NameTextConverter();
                var name_Text = (string)nameTextConverter.Convert
                (
                    new System.Object[7]
                    {
                        nameArg1,
                        nameArg2,
                        nameArg3,
                        nameArg4,
                        nameArg5,
                        nameArg6,
                        nameArg7,
                    }, null, null, null);
                this.WordChange("H_RESULT_NAME", name_Text, ref retWriteLine);

                // Gender and group are stored values that DispValueConverter maps to display text,
                // using the matching display-value list from the search settings.
                DispValueConverter dispValueConverter = new DispValueConverter();
                {
                    var param1 = this._resultItem.KnowWhoMainData.Gender;
                    var param2 = this._title.KnowWhoSearchTitle.GenderDispValues;

                    this.WordChange("H_RESULT_GENDER", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._resultItem.KnowWhoMainData.Group;
                    var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                    this.WordChange("H_RESULT_GROUP", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                }
                this.WordChange("H_RESULT_IDNO", this._resultItem.KnowWhoMainData.ID, ref retWriteLine);
            }
            else
            {
                this.WordChange("H_RESULT_SEARCHFACEIMAGE", "", ref retWriteLine);
                this.WordChange("H_RESULT_SIMILARITY", "", ref retWriteLine);
                this.WordChange("H_RESULT_NAME", "", ref retWriteLine);
                this.WordChange("H_RESULT_GENDER", "", ref retWriteLine);
                this.WordChange("H_RESULT_GROUP", "", ref retWriteLine);
                this.WordChange("H_RESULT_IDNO", "", ref retWriteLine);
            }

            // 詳細
            if (this._resultItem.KnowWhoDtlData != null)
            {
                // ValueToDispTypeConverter formats each detail value from its column's DispType,
                // the raw value and BaseSetting. The converters are called directly, with no
                // target type, parameter or culture.
                ValueToDispTypeConverter valueToDispTypeConverter = new ValueToDispTypeConverter();

                {
                    var param1 = this._title.KnowWhoDtlTitle.D1Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D1;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_01", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D2Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D2;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_02", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D3Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D3;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_03", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D4Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D4;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_04", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D5Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D5;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_05", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D6Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D6;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_06", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D7Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D7;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_07", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D8Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D8;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_08", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D9Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D9;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_09", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D10Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D10;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_10", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D11Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D11;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_11", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D12Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D12;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_12", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }

                {
                    var param1 = this._title.KnowWhoDtlTitle.D13Setting.DispType;
                    var param2 = this._resultItem.KnowWhoDtlData.D13;
                    var param3 = this.BaseSetting;

                    this.WordChange("H_RESULT_OTHER_VALUE_13", (string)valueToDispTypeConverter.Convert(new object[]{
                    param1,
                    param2,
                    param3
                }, null, null, null), ref retWriteLine);
                }
            }
            else
            {
                // Without detail data every detail value token is blanked, while each row's
                // visibility still follows the flags set above.
                this.WordChange("H_RESULT_OTHER_VALUE_01", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_02", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_03", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_04", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_05", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_06", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_07", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_08", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_09", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_10", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_11", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_12", "", ref retWriteLine);
                this.WordChange("H_RESULT_OTHER_VALUE_13", "", ref retWriteLine);
            }

            // 条件ありHTMLの場合
            if (this.WithSearchCondition())
            {
                // Section headings come from resources. Per-field titles come from the search
                // settings, or are blank when those settings are absent.
                this.WordChange("KNOWWHO_SEARCH_TITLE", Properties.Resources.STR_KNOWWHO_HTML_SEARCH_TITLE, ref retWriteLine);
                this.WordChange("FACESERVER_TITLE", Properties.Resources.STR_KNOWWHO_HTML_SERVERNAME_TITLE, ref retWriteLine);

                if (this._title.KnowWhoSearchTitle != null)
                {
                    this.WordChange("TARGETFACEIMAGE_TITLE", this._title.KnowWhoSearchTitle.FaceSetting.DispText, ref retWriteLine);
                    this.WordChange("KNOWWHOSERVER_TITLE", Properties.Resources.STR_FACESERVERNAME_TITLE, ref retWriteLine);
                    this.WordChange("FIRSTNAME_TITLE", this._title.KnowWhoSearchTitle.Name1Setting.DispText, ref retWriteLine);
                    this.WordChange("MIDDLENAME_TITLE", this._title.KnowWhoSearchTitle.Name2Setting.DispText, ref retWriteLine);
                    this.WordChange("LASTNAME_TITLE", this._title.KnowWhoSearchTitle.Name3Setting.DispText, ref retWriteLine);
                    this.WordChange("GENDER_TITLE", this._title.KnowWhoSearchTitle.GenderSetting.DispText, ref retWriteLine);
                    this.WordChange("GROUP_TITLE", this._title.KnowWhoSearchTitle.GroupSetting.DispText, ref retWriteLine);
                    this.WordChange("IDNO_TITLE", this._title.KnowWhoSearchTitle.IDSetting.DispText, ref retWriteLine);
                }
                else
                {
                    this.WordChange("TARGETFACEIMAGE_TITLE", "", ref retWriteLine);
                    this.WordChange("KNOWWHOSERVER_TITLE", "", ref retWriteLine);
                    this.WordChange("FIRSTNAME_TITLE", "", ref retWriteLine);
                    this.WordChange("MIDDLENAME_TITLE", "", ref retWriteLine);
                    this.WordChange("LASTNAME_TITLE", "", ref retWriteLine);
                    this.WordChange("GENDER_TITLE", "", ref retWriteLine);
                    this.WordChange("GROUP_TITLE", "", ref retWriteLine);
                    this.WordChange("IDNO_TITLE", "", ref retWriteLine);
                }

                // The two target image flags and the server flag use the default vis of true, so
                // they are stripped whenever the template says TRUE.
                this.WordChange("H_TARGETFACEIMAGE_FLAG_01", "", ref retWriteLine);

                this.WordChange("H_TARGETFACEIMAGE_FLAG_02", "", ref retWriteLine);

                this.WordChange("H_KNOWWHOSERVER_FLAG", "", ref retWriteLine);
                // The name, gender, group and ID rows follow the search settings' display states.
                // All ten group rows share the single group state.
                this.WordChange("H_FIRSTNAME_FLAG", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.Name1Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_MIDDLENAME_FLAG", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.Name2Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_LASTNAME_FLAG", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.Name3Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));

                this.WordChange("H_GENDER_FLAG", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GenderSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));

                this.WordChange("H_GROUP_FLAG_01", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_02", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_03", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_04", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_05", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_06", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_07", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_08", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_09", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));
                this.WordChange("H_GROUP_FLAG_10", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));

                this.WordChange("H_IDNO_FLAG", "", ref retWriteLine,
                    (!this._title.KnowWhoSearchTitle.IDSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE)));

                if (this._search.KnowWhoSearchData != null)
                {

                    // Both target image slots get a path relative to the main folder, built from
                    // the fixed names set in OutputThread.
                    this.WordChange("H_TARGETFACEIMAGE_01", this._search.Face1Path.Replace(this._mainFolderPath, ".\\"), ref retWriteLine);
                    this.WordChange("H_TARGETFACEIMAGE_02", this._search.Face2Path.Replace(this._mainFolderPath, ".\\"), ref retWriteLine);
                    // The same server name fills both the header line and the server row.
                    this.WordChange("H_FACESERVER", this._search.Server.Name, ref retWriteLine);
                    this.WordChange("H_KNOWWHOSERVER", this._search.Server.Name, ref retWriteLine);
                    this.WordChange("H_FIRSTNAME", this._search.KnowWhoSearchData.Name1, ref retWriteLine);
                    this.WordChange("H_MIDDLENAME", this._search.KnowWhoSearchData.Name2, ref retWriteLine);
                    this.WordChange("H_LASTNAME", this._search.KnowWhoSearchData.Name3, ref retWriteLine);
                    // Gender uses the selected gender's display text directly, without a
                    // converter.
                    this.WordChange("H_GENDER", this._search.KnowWhoSearchData.SelectedGender.DispText, ref retWriteLine);

                    // グループ分10列追加
                    for (int i = this._search.KnowWhoSearchData.CheckedGroup.Count; i < 10; i++)
                    {
                        this._search.KnowWhoSearchData.CheckedGroup.Add("");
                    }

                    // Each group slot is mapped to display text in the same way as the result's
                    // group.
                    DispValueConverter dispValueConverter = new DispValueConverter();
                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[0];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_01", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[1];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_02", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[2];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_03", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[3];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_04", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[4];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_05", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[5];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_06", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[6];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_07", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[7];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_08", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[8];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_09", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    {
                        var param1 = this._search.KnowWhoSearchData.CheckedGroup[9];
                        var param2 = this._title.KnowWhoSearchTitle.GroupDispValues;

                        this.WordChange("H_GROUP_10", (string)dispValueConverter.Convert(new object[]{
                    param1,
                    param2
                }, null, null, null), ref retWriteLine);
                    }

                    this.WordChange("H_IDNO", this._search.KnowWhoSearchData.ID, ref retWriteLine);
                }
                else
                {
                    // Without search data, all search values are blanked. The titles and flags
                    // above are still processed.
                    this.WordChange("H_TARGETFACEIMAGE_01", "", ref retWriteLine);
                    this.WordChange("H_TARGETFACEIMAGE_02", "", ref retWriteLine);
                    this.WordChange("H_FACESERVER", "", ref retWriteLine);
                    this.WordChange("H_KNOWWHOSERVER", "", ref retWriteLine);
                    this.WordChange("H_FIRSTNAME", "", ref retWriteLine);
                    this.WordChange("H_MIDDLENAME", "", ref retWriteLine);
                    this.WordChange("H_LASTNAME", "", ref retWriteLine);
                    this.WordChange("H_GENDER", "", ref retWriteLine);
                    this.WordChange("H_GROUP_01", "", ref retWriteLine);
                    this.WordChange("H_GROUP_02", "", ref retWriteLine);
                    this.WordChange("H_GROUP_03", "", ref retWriteLine);
                    this.WordChange("H_GROUP_04", "", ref retWriteLine);
                    this.WordChange("H_GROUP_05", "", ref retWriteLine);
                    this.WordChange("H_GROUP_06", "", ref retWriteLine);
                    this.WordChange("H_GROUP_07", "", ref retWriteLine);
                    this.WordChange("H_GROUP_08", "", ref retWriteLine);
                    this.WordChange("H_GROUP_09", "", ref retWriteLine);
                    this.WordChange("H_GROUP_10", "", ref retWriteLine);
                    this.WordChange("H_IDNO", "", ref retWriteLine);
                }
            }

            return retWriteLine;
        }

        /// <summary>
        /// サマータイム用の表示文字列を作成する。
        /// </summary>
        /// <param name="dateTime">作成する出力日時</param>
        /// <returns>作成した日時の表示文字列</returns>
        private string SummerTimeString(string dateTime)
        {
            // Splits on single spaces and rejoins the parts, putting an asterisk after the first
            // one: A B C becomes A *B C. A string with no spaces gets a trailing space and
            // asterisk, and empty parts from doubled spaces are kept as single spaces.
            string[] dateTimeArray = dateTime.Split(' ');
            string retStr = "";
            for (int i = 0; i < dateTimeArray.Length; i++)
            {
                retStr += dateTimeArray[i];
                if (i == 0)
                {
                    retStr += " *";
                }
                else
                {
                    if (i != dateTimeArray.Length - 1)
                    {
                        retStr += " ";
                    }
                }
            }
            return retStr;
        }
        /// <summary>
        /// 原文の文字列を置換する。
        /// </summary>
        /// <param name="original">原文の文字列</param>
        /// <param name="replace">置換する文字列</param>
        /// <param name="line">原文のHTMLの行の文字列</param>
        /// <param name="vis">表示対象のデータありの場合表示させるかどうか</param>
        private void WordChange(string original, string replace, ref string line, bool vis = true)
        {
            // Edits line in place through ref and does nothing when the token is absent. A token
            // containing FLAG is treated as an attribute. Otherwise replace is HTML-encoded and
            // written over every occurrence, and a null replace removes the token, or the whole
            // IMG tag when the token is its src.
            const string FLAG = "FLAG";
            if (line.Contains(original))
            {
                if (original.Contains(FLAG))
                {
                    // Finds the first occurrence and its attribute value. For
                    // H_RESULT_NAME_FLAG="TRUE", the search for the closing quote starts two
                    // characters past the token, just after the opening quote, and end lands one
                    // past the closing quote, so flagtxt is the whole attribute.
                    int sta = line.IndexOf(original);
                    int end = line.IndexOf("\"", sta + original.Length + 2) + 1;
                    string flagtxt = line.Substring(sta, end - sta);

                    // 表示対象のデータがなしの場合
                    if (flagtxt != (original + "=\"TRUE\"") || (vis == false))
                    {
                        line = line.Replace(flagtxt, "style=\"visibility:collapse;\"");
                    }
                    else
                    {
                        line = line.Replace(flagtxt, "");
                    }
                }
                else if (replace != null)
                {
                    // HtmlEncode turns characters such as <, > and & in the data into entities, so
                    // a name like A&B appears as A&amp;B and does not alter the markup.
                    line = line.Replace(original, WebUtility.HtmlEncode(replace));
                }
                else
                {
                    // For a null value in an IMG src, the whole tag is cut out. The text before
                    // the token is kept up to one character before the last <, and the text after
                    // the token is kept from just past the first >. With the line "  <IMG src="X"
                    // width="200" />" and token X, one leading space remains.
                    if (line.Contains("IMG src=\"" + original))
                    {
                        string[] splitIMG = line.Split(new string[] { original }, StringSplitOptions.None);
                        int end = splitIMG[0].LastIndexOf("<");
                        int count = splitIMG[1].IndexOf(">");
                        line = splitIMG[0].Remove(end - 1) + splitIMG[1].Remove(0, count + 1);
                    }
                    else
                    {
                        // Outside an IMG src, a null value just removes the token.
                        line = line.Replace(original, "");
                    }
                }
            }
        }

        /// <summary>
        /// BitmapImageをBitmapに変換する処理
        /// </summary>
        /// <param name="bitmapImage">変換するファイルパス</param>
        /// <returns>変換後</returns>
        private Bitmap ConvertBitmapImageToBitmap(BitmapImage bitmapImage)
        {
            // Returns null for null input. Otherwise the WPF image is frozen when possible,
            // encoded as BMP into memory, loaded by GDI+, and copied into a second Bitmap. The
            // copy no longer needs the stream, which a GDI+ bitmap read from a stream requires to
            // stay open.
            Bitmap converted = null;
            if (bitmapImage != null)
            {
                if (bitmapImage.CanFreeze)
                {
                    CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "ConvertBitmapImageToBitmap() Frozen");
                    // A frozen image is read-only and can be read from any thread from then on.
                    bitmapImage.Freeze();
                }
                MemoryStream stream = new MemoryStream();
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(stream);
                // The bitmap read from the stream is disposed at the end of the using block. The
                // copy made inside the block does not depend on the stream.
                using (System.Drawing.Bitmap streamBitmap = new System.Drawing.Bitmap(stream))
                {
                    converted = new System.Drawing.Bitmap(streamBitmap);
                }
                stream.Close();
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
            }
            return converted;
        }

        /// <summary>
        /// ファイルパスからファイル名のみを取得
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>ファイル名</returns>
        private string GetFileName(string filePath)
        {
            // Splits on forward slashes only, which suits URIs; a path that uses backslashes comes
            // back whole.
            string[] arFileName = filePath.Split('/');
            return arFileName[arFileName.Length - 1];
        }

        private bool HTMLFormatCheck(string checktxt)
        {
            // Returns true only when the text contains every token that WriteLine fills, plus the
            // search-condition tokens when that setting is on. The && chain stops testing after
            // the first missing token. A false result makes WriteHTML stop with a format error
            // before any image or HTML is written.
            bool ret = false;

            ret = checktxt.Contains("KNOWWHO_REPORT_TITLE");
            ret = ret && checktxt.Contains("KNOWWHO_IMAGE_TITLE");
            ret = ret && checktxt.Contains("KNOWWHO_INFO_TITLE");
            ret = ret && checktxt.Contains("KNOWWHO_OTHER_TITLE");
            ret = ret && checktxt.Contains("OUTPUTDATE_TITLE");
            ret = ret && checktxt.Contains("RESULT_SIMILARITY_TITLE");
            ret = ret && checktxt.Contains("RESULT_NAME_TITLE");
            ret = ret && checktxt.Contains("RESULT_GENDER_TITLE");
            ret = ret && checktxt.Contains("RESULT_GROUP_TITLE");
            ret = ret && checktxt.Contains("RESULT_IDNO_TITLE");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_01");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_02");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_03");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_04");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_05");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_06");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_07");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_08");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_09");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_10");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_11");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_12");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_NAME_13");

            ret = ret && checktxt.Contains("H_OUTPUTDATE");
            ret = ret && checktxt.Contains("H_RESULT_SEARCHFACEIMAGE");
            ret = ret && checktxt.Contains("H_RESULT_SIMILARITY");
            ret = ret && checktxt.Contains("H_RESULT_NAME");
            ret = ret && checktxt.Contains("H_RESULT_GENDER");
            ret = ret && checktxt.Contains("H_RESULT_GROUP");
            ret = ret && checktxt.Contains("H_RESULT_IDNO");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_01");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_02");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_03");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_04");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_05");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_06");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_07");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_08");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_09");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_10");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_11");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_12");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_VALUE_13");

            ret = ret && checktxt.Contains("H_RESULT_SIMILARITY_FLAG");
            ret = ret && checktxt.Contains("H_RESULT_NAME_FLAG");
            ret = ret && checktxt.Contains("H_RESULT_GENDER_FLAG");
            ret = ret && checktxt.Contains("H_RESULT_GROUP_FLAG");
            ret = ret && checktxt.Contains("H_RESULT_IDNO_FLAG");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_01"); // detail
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_02");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_03");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_04");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_05");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_06");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_07");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_08");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_09");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_10");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_11");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_12");
            ret = ret && checktxt.Contains("H_RESULT_OTHER_FLAG_13");

            // 条件ありHTMLの場合
            if (this.WithSearchCondition())
            {
                // These tokens appear only in the with-condition template, which WriteHTML selects
                // under the same setting.
                ret = ret && checktxt.Contains("KNOWWHO_SEARCH_TITLE");
                ret = ret && checktxt.Contains("FACESERVER_TITLE");
                ret = ret && checktxt.Contains("TARGETFACEIMAGE_TITLE");
                ret = ret && checktxt.Contains("KNOWWHOSERVER_TITLE");
                ret = ret && checktxt.Contains("FIRSTNAME_TITLE");
                ret = ret && checktxt.Contains("MIDDLENAME_TITLE");
                ret = ret && checktxt.Contains("LASTNAME_TITLE");
                ret = ret && checktxt.Contains("GENDER_TITLE");
                ret = ret && checktxt.Contains("GROUP_TITLE");
                ret = ret && checktxt.Contains("IDNO_TITLE");
                ret = ret && checktxt.Contains("H_TARGETFACEIMAGE_01");

                ret = ret && checktxt.Contains("H_TARGETFACEIMAGE_02");

                ret = ret && checktxt.Contains("H_FACESERVER");
                ret = ret && checktxt.Contains("H_KNOWWHOSERVER");
                ret = ret && checktxt.Contains("H_FIRSTNAME");
                ret = ret && checktxt.Contains("H_MIDDLENAME");
                ret = ret && checktxt.Contains("H_LASTNAME");
                ret = ret && checktxt.Contains("H_GENDER");
                ret = ret && checktxt.Contains("H_GROUP_01");
                ret = ret && checktxt.Contains("H_GROUP_02");
                ret = ret && checktxt.Contains("H_GROUP_03");
                ret = ret && checktxt.Contains("H_GROUP_04");
                ret = ret && checktxt.Contains("H_GROUP_05");
                ret = ret && checktxt.Contains("H_GROUP_06");
                ret = ret && checktxt.Contains("H_GROUP_07");
                ret = ret && checktxt.Contains("H_GROUP_08");
                ret = ret && checktxt.Contains("H_GROUP_09");
                ret = ret && checktxt.Contains("H_GROUP_10");
                ret = ret && checktxt.Contains("H_IDNO");

                ret = ret && checktxt.Contains("H_TARGETFACEIMAGE_FLAG_01");

                ret = ret && checktxt.Contains("H_TARGETFACEIMAGE_FLAG_02");

                ret = ret && checktxt.Contains("H_KNOWWHOSERVER_FLAG");
                ret = ret && checktxt.Contains("H_FIRSTNAME_FLAG");
                ret = ret && checktxt.Contains("H_MIDDLENAME_FLAG");
                ret = ret && checktxt.Contains("H_LASTNAME_FLAG");
                ret = ret && checktxt.Contains("H_GENDER_FLAG");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_01");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_02");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_03");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_04");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_05");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_06");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_07");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_08");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_09");
                ret = ret && checktxt.Contains("H_GROUP_FLAG_10");
                ret = ret && checktxt.Contains("H_IDNO_FLAG");
            }

            return ret;
        }

        /// <summary>
        /// HTML出力(スレッド)
        /// </summary>
        private void WriteHTML(Object dtNow)
        {
            // Runs on the worker thread. Every exit, including early returns and caught failures,
            // passes through the finally block, which closes the streams and hands control back to
            // CallbackMethod on the UI thread.
            CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "HTML出力開始");

            try
            {
                // Only CurrentCulture is compared. When it differs, both cultures are set to the
                // ones captured in the constructor, so resource strings and formatting on this
                // thread follow the UI thread.
                if (_curCulture != Thread.CurrentThread.CurrentCulture)
                {
                    Thread.CurrentThread.CurrentCulture = _curCulture;
                    Thread.CurrentThread.CurrentUICulture = _curUICulture;
                }

                DateTime now = (DateTime)dtNow;

                // HTML書式読込
                string readHTMLFile = "";
                // With the search-condition setting on, the with-condition template file is used.
                // When a template file is missing, the matching built-in constant is used, so
                // output still works without an html folder.
                if (WithSearchCondition())
                {
                    _defaultHTMLFilePath = System.Windows.Forms.Application.StartupPath + "\\html\\PeopleSearchWithCondition.html";
                    if (!File.Exists(this._defaultHTMLFilePath))
                    {
                        readHTMLFile = HTML_DEFAULT_SETTING;
                    }
                    else
                    {
                        this._readHTMLFile = new StreamReader(this._defaultHTMLFilePath);
                        readHTMLFile = this._readHTMLFile.ReadToEnd();
                    }
                }
                else
                {
                    _defaultHTMLFilePath = System.Windows.Forms.Application.StartupPath + "\\html\\PeopleSearch.html";
                    if (!File.Exists(this._defaultHTMLFilePath))
                    {
                        readHTMLFile = HTML_DEFAULT;
                    }
                    else
                    {
                        this._readHTMLFile = new StreamReader(this._defaultHTMLFilePath);
                        readHTMLFile = this._readHTMLFile.ReadToEnd();
                    }
                }
                // The reader is closed as soon as the text is in memory, so the template file is
                // not held open while images are saved.
                if (this._readHTMLFile != null)
                {
                    this._readHTMLFile.Close();
                    this._readHTMLFile.Dispose();
                    this._readHTMLFile = null;
                }

                // When a token is missing, the run stops with the format error, and the finally
                // block still reports it.
                if (this.HTMLFormatCheck(readHTMLFile) == false)
                {
                    this._outputFailureFlag = true;
                    this._errorMessage = Properties.Resources.STR_HTMLFILE_FORMAT_ERROR;
                    return;
                }

                // 画像出力
                Bitmap image = null;
                Bitmap bmp = null;

                // The result face is converted inside a delegate that runs on the dispatcher held
                // by the result data. Exceptions are caught inside the delegate and stored in
                // BetweenThreadVariable instead of leaving the dispatcher call.
                System.Action action = () =>
                {
                    try
                    {
                        BetweenThreadVariable.Initialize();
                        // When there is no thumbnail, no result image is saved.
                        if (this._resultItem.KnowWhoMainData.FaceThumb != null)
                        {
                            image = this.ConvertBitmapImageToBitmap(this._resultItem.KnowWhoMainData.FaceThumb);
                            bmp = new System.Drawing.Bitmap(image);
                            bmp.Save(this._resultItem.FacePath, ImageFormat.Jpeg);
                        }
                    }
                    catch (Exception ex)
                    {
                        BetweenThreadVariable.IsException = true;
                        BetweenThreadVariable.Exception = new FaceMatchingException(ex);
                    }
                };

                // Invoke blocks the worker until the delegate finishes, and CheckException then
                // runs back on the worker. This step dereferences KnowWhoMainData, so a run needs
                // a main record.
                this._resultItem.KnowWhoMainData.UIDispatcher.Invoke(action);
                BetweenThreadVariable.CheckException();

                // 条件ありHTMLの場合
                if (this.WithSearchCondition())
                {
                    // The search faces are converted on the worker thread itself. Each slot is
                    // saved only when its SendFace value is set.
                    if (this._search.KnowWhoSearchData.SendFace1 != null)
                    {
                        image = this.ConvertBitmapImageToBitmap(this._search.KnowWhoSearchData.Face1);
                        bmp = new System.Drawing.Bitmap(image);
                        bmp.Save(this._search.Face1Path, ImageFormat.Jpeg);
                    }
                    if (this._search.KnowWhoSearchData.SendFace2 != null)
                    {
                        image = this.ConvertBitmapImageToBitmap(this._search.KnowWhoSearchData.Face2);
                        bmp = new System.Drawing.Bitmap(image);
                        bmp.Save(this._search.Face2Path, ImageFormat.Jpeg);
                    }
                }

                // HTML書式置換
                string writeHTMLFile = this.WriteLine(readHTMLFile);

                // WriteLine returns the filled template. A null result ends the run without
                // writing, and the finally block still reports.
                if (writeHTMLFile == null)
                {
                    return;
                }

                // HTMLファイル出力
                this._writeHTMLFile = new StreamWriter(this._outputFilePath, false, Encoding.GetEncoding("UTF-8"));
                this._writeHTMLFile.WriteLine(writeHTMLFile);
                this._writeHTMLFile.Close();
                this._writeHTMLFile.Dispose();
                this._writeHTMLFile = null;
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "HTML出力終了");
            }
            catch (UnauthorizedAccessException ex1)
            {
                // Access, security and missing-folder errors share the plain file-write message,
                // without an error code.
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex1.Message + ", StackTrace = " + ex1.StackTrace);
                this._errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                this._outputFailureFlag = true;
                return;
            }
            catch (SecurityException ex2)
            {
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex2.Message + ", StackTrace = " + ex2.StackTrace);
                this._errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                this._outputFailureFlag = true;
                return;
            }
            catch (DirectoryNotFoundException ex3)
            {
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex3.Message + ", StackTrace = " + ex3.StackTrace);
                this._errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                this._outputFailureFlag = true;
                return;
            }
            catch (Exception ex)
            {
                // Unexpected exceptions get KNOWWHO002 plus the type code, for example
                // KNOWWHO00200008 for IOException.
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                string errCode = this.GetErrorCode(ex.GetType().ToString());
                this._errorMessage = Properties.Resources.STR_OTHER_ERROR + "(KNOWWHO002" + errCode + ")";
                this._outputFailureFlag = true;
                return;
            }
            finally
            {
                // The streams are closed again here because an exception may have left them open.
                if (this._writeHTMLFile != null)
                {
                    this._writeHTMLFile.Close();
                    this._writeHTMLFile.Dispose();
                    this._writeHTMLFile = null;
                }
                if (this._readHTMLFile != null)
                {
                    this._readHTMLFile.Close();
                    this._readHTMLFile.Dispose();
                    this._readHTMLFile = null;
                }
                GC.Collect();
                // Dispatcher.Invoke runs CallbackMethod synchronously on this window's UI thread,
                // so the worker ends only after the result has been shown or the output removed.
                this.Dispatcher.Invoke(this.endOutputEvent);
            }
        }

        /// <summary>
        /// アプリケーションへのコールバックメソッド
        /// </summary>
        private void CallbackMethod()
        {
            // Runs on the UI thread after the worker, or directly from OutputThread on an early
            // failure. On success with no cancel it offers to open the report. A failure deletes
            // the partial output and shows an error prompt whose Yes leads to the detail. A cancel
            // deletes the output, closes the window and takes precedence over a failure.
            this._outputFlag = false;
            if (this._outputFailureFlag == false
                && this._outputCancelFlag == false)
            {
                // Button set 1 with errorFlag false shows Yes and No beside the browser icon.
                this.AddMessage(Properties.Resources.STR_HTML_RESULT_TITLE, 1, this._outputFailureFlag);
            }
            else
            {
                // Failure and cancel both remove what this run wrote before anything is shown.
                this.FileCloseAndDelete();

                if (this._outputCancelFlag == false)
                {
                    this.AddMessage(Properties.Resources.STR_OUTPUT_ERROR_TITLE, 1, this._outputFailureFlag);
                    // If no worker was ever created on this instance, the window is opened modally
                    // here to show the error. Once a worker exists, only the message is updated.
                    if (this._outputThread == null)
                    {
                        this.ShowDialog();
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// ファイルストリームのクローズと出力ファイルの削除
        /// </summary>
        private void FileCloseAndDelete()
        {
            // Closes any open streams, then removes this run's output without touching files it
            // did not create. It acts only when the main folder exists and picks one of three
            // cleanups from what the folders hold.
            if (this._writeHTMLFile != null)
            {
                this._writeHTMLFile.Close();
                this._writeHTMLFile.Dispose();
                this._writeHTMLFile = null;
            }

            if (this._readHTMLFile != null)
            {
                this._readHTMLFile.Close();
                this._readHTMLFile.Dispose();
                this._readHTMLFile = null;
            }

            // 0 means undecided; 1 keeps both folders and deletes only this run's files; 2 deletes
            // the HTML and the image folder but keeps the main folder; 3 deletes the whole main
            // folder.
            int delFolderFlag = 0;

            // An empty path, as after a reset with no file chosen, counts as absent, so nothing is
            // deleted.
            if (Directory.Exists(this._mainFolderPath))
            {
                if (Directory.Exists(this._outputImageFolderPath))
                {
                    string[] directories = Directory.GetDirectories(this._outputImageFolderPath);
                    // A subfolder in the image folder, or any file there other than this run's
                    // three image paths, means it holds content this run did not create, so only
                    // the known files are deleted.
                    if (directories.Length != 0)
                    {
                        delFolderFlag = 1;
                    }
                    else
                    {
                        string[] files = Directory.GetFiles(this._outputImageFolderPath);
                        foreach (string file in files)
                        {
                            // Contains works on full paths: a file counts as known when its full
                            // path appears in one of the three image paths.
                            if (this._resultItem.FacePath.Contains(file) == false
                                && this._search.Face1Path.Contains(file) == false
                                && this._search.Face2Path.Contains(file) == false)
                            {
                                delFolderFlag = 1;
                                break;
                            }
                        }
                    }
                }

                // When the image folder is clean or absent, the main folder is checked. Any other
                // subfolder, or any file other than the HTML, leads to case 2; otherwise the whole
                // main folder can be removed.
                if (delFolderFlag == 0)
                {
                    string[] directories = Directory.GetDirectories(this._mainFolderPath);
                    foreach (string directory in directories)
                    {
                        if (directory.Equals(this._outputImageFolderPath) == false)
                        {
                            delFolderFlag = 2;
                            break;
                        }
                    }

                    string[] files = Directory.GetFiles(this._mainFolderPath);
                    foreach (string file in files)
                    {
                        if (file.Equals(this._outputFilePath) == false)
                        {
                            delFolderFlag = 2;
                            break;
                        }
                    }

                    if (delFolderFlag == 0)
                    {
                        delFolderFlag = 3;
                    }
                }

                switch (delFolderFlag)
                {
                    // Deletes the HTML and the three image files by their exact paths, leaving
                    // both folders in place.
                    case 1:
                        if (File.Exists(this._outputFilePath))
                        {
                            File.Delete(this._outputFilePath);
                        }
                        if (File.Exists(this._resultItem.FacePath))
                        {
                            File.Delete(this._resultItem.FacePath);
                        }
                        if (File.Exists(this._search.Face1Path))
                        {
                            File.Delete(this._search.Face1Path);
                        }
                        if (File.Exists(this._search.Face2Path))
                        {
                            File.Delete(this._search.Face2Path);
                        }
                        break;
                    // Deletes the HTML and the image folder with everything in it, leaving the
                    // main folder and its other content.
                    case 2:
                        if (File.Exists(this._outputFilePath))
                        {
                            File.Delete(this._outputFilePath);
                        }
                        if (Directory.Exists(this._outputImageFolderPath))
                        {
                            Directory.Delete(this._outputImageFolderPath, true);
                        }
                        break;
                    case 3:
                        {
                            // Recursive delete of the main folder, which at this point holds only
                            // the HTML and the image folder.
                            try
                            {
                                // One retry is made on IOException. A second failure is ignored.
                                Directory.Delete(this._mainFolderPath, true);
                            }
                            catch (IOException)
                            {
                                //概念図HTML出力ボタンが非活性になるタイミングと、処理の終了タイミングが合っていない為、掃除が終わっていないタイミングがある為、リトライするようにしている。
                                try
                                {
                                    Directory.Delete(this._mainFolderPath, true);
                                }
                                catch (IOException)
                                {
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// HTML出力ファイルの表示
        /// </summary>
        private void FileOpen()
        {
            try
            {
                // Opens the HTML with its associated program through Process.Start, then closes
                // the dialog. If starting fails, the dialog stays open with the open-error message
                // and only the Close button.
                Process.Start(this._outputFilePath);
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtil.Log("KnowWho", CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                this.AddMessage(Properties.Resources.STR_HTMLFILE_OPEN_ERROR, 2);
            }
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        public void Dispose()
        {
            // Releases the streams, the save dialog and the downloadFalse.png bitmap, and drops
            // the per-run data so the window no longer refers to it.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this._writeHTMLFile != null)
            {
                this._writeHTMLFile.Close();
                this._writeHTMLFile.Dispose();
                this._writeHTMLFile = null;
            }

            if (this._readHTMLFile != null)
            {
                this._readHTMLFile.Close();
                this._readHTMLFile.Dispose();
                this._readHTMLFile = null;
            }

            // The save dialog is disposed here as well. OutputThread creates a new one on each
            // run.
            if (this._sfd != null)
            {
                this._sfd.Dispose();
                this._sfd = null;
            }


            if (this._bitmapFailse != null)
            {
                this._bitmapFailse.Dispose();
                this._bitmapFailse = null;
            }

            // The per-run holders are emptied and dropped; OutputThread builds new ones on each
            // run.
            if (this._resultItem != null)
            {
                this._resultItem.KnowWhoDtlData = null;
                this._resultItem.KnowWhoMainData = null;
                this._resultItem = null;
            }

            if (this._search != null)
            {
                this._search.KnowWhoSearchData = null;
                this._search.Server = null;
                this._search = null;
            }

            if (this._title != null)
            {
                this._title.KnowWhoMainTitle = null;
                this._title.KnowWhoDtlTitle = null;
                this._title.KnowWhoSearchTitle = null;
                this._title = null;
            }

            if (this._dialogMsg != null)
            {
                this._dialogMsg.Clear();
                this._dialogMsg = null;
            }

            if (this._lockobj != null)
            {
                this._lockobj = null;
            }

            if (this._outputThread != null)
            {
                this._outputThread = null;
            }
        }

        /// <summary>
        /// エラーコード取得処理
        /// 表示に出力するコードを取得する
        /// </summary>
        /// <param name="ex">例外メッセージ</param>
        /// <returns>文字列(エラーコード)</returns>
        private string GetErrorCode(string ex)
        {
            // Maps an exception's full type name to a five-digit code by exact string match, so a
            // subclass gets its own code only if it is listed: ArgumentNullException gives 00006,
            // not 00001. Any unlisted type, including custom exceptions, gives 00018.
            string ret = "";

            switch (ex)
            {
                case "System.ArgumentException":
                    ret = "00001";
                    break;
                case "System.PlatformNotSupportedException":
                    ret = "00002";
                    break;
                case "System.FormatException":
                    ret = "00003";
                    break;
                case "System.ComponentModel.InvalidEnumArgumentException":
                    ret = "00004";
                    break;
                case "System.InvalidOperationException":
                    ret = "00005";
                    break;
                case "System.ArgumentNullException":
                    ret = "00006";
                    break;
                // 例外：フォルダ作成時（_WriteHTMLFileのクラス参照）
                case "System.UnauthorizedAccessException":
                    ret = "00007";
                    break;
                case "System.IO.IOException":
                    ret = "00008";
                    break;
                case "System.IO.PathTooLongException":
                    ret = "00009";
                    break;
                // 例外：フォルダ作成時（_WriteHTMLFileのクラス参照）
                case "System.IO.DirectoryNotFoundException":
                    ret = "00010";
                    break;
                case "System.NotSupportedException":
                    ret = "00011";
                    break;
                case "System.Threading.ThreadStateException":
                    ret = "00012";
                    break;
                case "System.OutOfMemoryException":
                    ret = "00013";
                    break;
                case "System.IO.FileNotFoundException":
                    ret = "00014";
                    break;
                case "System.ArgumentOutOfRangeException":
                    ret = "00015";
                    break;
                case "System.Runtime.InteropServices.ExternalException":
                    ret = "00016";
                    break;
                case "System.ObjectDisposedException":
                    ret = "00017";
                    break;
                default:
                    ret = "00018";
                    break;
            }

            return ret;
        }

        private void _sfd_FileOk(object sender, CancelEventArgs e)
        {
            // Runs inside ShowDialog when the user confirms a name. It sends the output into a
            // subfolder named after the file, so D:\out\Report.html becomes
            // D:\out\Report\Report.html. If that file exists, the user is asked to confirm
            // overwriting; Cancel sets e.Cancel, which keeps the save dialog open for another
            // choice.
            string fileName = Path.GetFileName(this._sfd.FileName);
            string parentPath = Path.GetDirectoryName(this._sfd.FileName);
            string shortPath = Path.GetFileNameWithoutExtension(this._sfd.FileName);

            this._mainFolderPath = parentPath + @"\" + shortPath;
            this._outputFilePath = this._mainFolderPath + @"\" + fileName;
            if (File.Exists(this._outputFilePath))
            {
                if (System.Windows.Forms.MessageBox.Show(string.Format(Properties.Resources.STR_OVERWRITE_SAVE_STRING, fileName)
                    , Properties.Resources.STR_OVERWRITE_SAVE_TITLE
                    , MessageBoxButtons.OKCancel
                    , MessageBoxIcon.Exclamation
                    , MessageBoxDefaultButton.Button1
                    , 0) == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        //  ProgressBar画面のキャンセルボタンの処理
        /// </summary>
        public void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // The worker does not read the flag while it runs, so a cancel pressed during an
            // export lets the writing finish, and the deletion follows afterwards.
            lock (_lockobj)
            {
                this._outputCancelFlag = true;
                // Deletion runs here only when no worker is running. Otherwise the worker's own
                // callback takes the cancel path and deletes on the UI thread.
                if (this._outputThread == null || !this._outputThread.IsAlive)
                {
                    this.FileCloseAndDelete();
                }
            }
        }

        /// <summary>
        /// エラーが起こったときのYesボタン処理
        /// </summary>
        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            // On success, Yes opens the report. After a failure, Yes shows the stored detail
            // message with the Close layout and the alert icon.
            if (this._outputFailureFlag == false)
            {
                this.FileOpen();
            }
            else
            {
                this.AddMessage(this._errorMessage, 2, this._outputFailureFlag);
            }
        }

        /// <summary>
        /// エラーが起こったときのNoボタン処理
        /// </summary>
        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            // On the success prompt, No leaves the written report in place. On the error prompt,
            // CallbackMethod has already removed the output.
            this.Close();
        }

        /// <summary>
        //  ProgressBar画面の×処理。キャンセルボタンを押したときと同じ処理
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing the window counts as a cancel. A worker still running takes the cancel path
            // in CallbackMethod when it finishes and deletes its output.
            this._outputCancelFlag = true;
        }

        // 行追加で使用:スレッド間でカルチャ受け渡し用
        private CultureInfo _curCulture;
        private CultureInfo _curUICulture;

        #region 条件ありHTML出力

        /// <summary>
        /// 条件ありのHTMLを出力可能かどうか
        /// </summary>
        /// <returns>true: 出力可能, false: 出力不可</returns>
        private bool WithSearchCondition()
        {
            // Reads the KnowWhoHtmlWithCond setting on every call, so each caller sees the current
            // value. Only 1 turns the search-condition report on; any other value leaves it off.
            int withSearchCond = CommonUtil.GetAsInt("KnowWhoHtmlWithCond");
            return withSearchCond == 1; // 1: on, 0: off
        }

        #region 検索結果格納クラス

        /// <summary>
        /// Per-run holder for the selected result row, its detail data and the path where its face
        /// image is saved.
        /// </summary>
        private class KnowWhoResult
        {
            public KnowWhoData KnowWhoMainData;
            public string FacePath = "";
            public KnowWhoDtlData KnowWhoDtlData;
        }

        #endregion

        #region 検索条件格納クラス

        /// <summary>
        /// Per-run holder for the search conditions, the server they were run on and the two paths
        /// for the search face images.
        /// </summary>
        private class KnowWhoSearch
        {
            public KnowWhoSearchInfo KnowWhoSearchData;
            public string Face1Path = "";
            public string Face2Path = "";
            public FMUnit Server;
        }

        #endregion

        #region タイトル格納クラス

        /// <summary>
        /// Per-run holder for the three setting objects whose display texts, states and types drive
        /// the titles and row visibility in WriteLine.
        /// </summary>
        private class KnowWhoTitle
        {
            public KnowWhoDataSetting KnowWhoMainTitle; // Main
            public KnowWhoDtlDataSetting KnowWhoDtlTitle; // Dtl
            public KnowWhoSearchSetting KnowWhoSearchTitle; // Search
        }

        #endregion

        #region HTML定義(検索条件無)

        /// <summary>
        /// Built-in template for the report without search conditions, used when
        /// html\PeopleSearch.html is missing. Each row carries a token_FLAG="TRUE" attribute that
        /// WordChange removes or turns into a collapse style, plus plain tokens that WriteLine
        /// fills. HTMLFormatCheck requires all of them.
        /// </summary>
        private const string HTML_DEFAULT = @"
<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01//EN""
 ""http://www.w3.org/TR/html4/strict.dtd"">
  <HEAD>
    <meta http-equiv=""content-type""
        content=""text/html; charset=UTF_8"" />
    <title>KNOWWHO_REPORT_TITLE</title>
  </HEAD>

  <BODY>

    <P name=""Title"">
      <FONT size=""4""><B>
        KNOWWHO_REPORT_TITLE<BR>
        OUTPUTDATE_TITLE H_OUTPUTDATE<BR>
      </B></FONT>
    </P>

    <P>
      <TABLE width=""600"" border=""0"">
        <TR>

          <TD width=""200"" align=""left"" valign=""top"">
            <DIV name=""Image"" align=""left"">
              <DIV style=""padding-bottom:5px;""><FONT size=""3""><B>KNOWWHO_IMAGE_TITLE</B></FONT></DIV>
              <IMG src=""H_RESULT_SEARCHFACEIMAGE"" width=""200"" height=""200"" />
            </DIV>
          </TD>

          <TD width=""20""></TD>

          <TD width=""360"" align=""left"" valign=""top"">
            <DIV name=""Info"">
              <DIV style=""padding-bottom:5px;""><FONT size=""3""><B>KNOWWHO_INFO_TITLE</B></FONT></DIV>
              <TABLE border=""1"" cellspaceing=""5"" padding=""10"">
                <TR align=""left"" H_RESULT_SIMILARITY_FLAG=""TRUE"">
                  <TD style=""width: 180px;word-break: break-all;"">RESULT_SIMILARITY_TITLE</TD>
                  <TD style=""width: 180px;word-break: break-all;"">H_RESULT_SIMILARITY</TD>
                </TR>
                <TR align=""left"" H_RESULT_NAME_FLAG=""TRUE"">
                  <TD style=""width: 180px;word-break: break-all;"">RESULT_NAME_TITLE</TD>
                  <TD style=""width: 180px;word-break: break-all;"">H_RESULT_NAME</TD>
                </TR>
                <TR align=""left"" H_RESULT_GENDER_FLAG=""TRUE"">
                  <TD style=""width: 180px;word-break: break-all;"">RESULT_GENDER_TITLE</TD>
                  <TD style=""width: 180px;word-break: break-all;"">H_RESULT_GENDER</TD>
                </TR>
                <TR align=""left"" H_RESULT_GROUP_FLAG=""TRUE"">
                  <TD style=""width: 180px;word-break: break-all;"">RESULT_GROUP_TITLE</TD>
                  <TD style=""width: 180px;word-break: break-all;"">H_RESULT_GROUP</TD>
                </TR>
                <TR align=""left"" H_RESULT_IDNO_FLAG=""TRUE"">
                  <TD style=""width: 180px;word-break: break-all;"">RESULT_IDNO_TITLE</TD>
                  <TD style=""width: 180px;word-break: break-all;"">H_RESULT_IDNO</TD>
                </TR>
              </TABLE>
            </DIV>
          </TD>

        </TR>
      </TABLE>

    </P>

    <P name=""Detail"">
      <DIV style=""padding-bottom:5px;""><FONT size=""3""><B>KNOWWHO_OTHER_TITLE</B></FONT></DIV>
      <TABLE border=""1"" padding=""10"">
        <TR align=""left"" H_RESULT_OTHER_FLAG_01=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_01</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_01</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_02=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_02</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_02</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_03=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_03</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_03</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_04=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_04</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_04</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_05=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_05</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_05</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_06=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_06</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_06</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_07=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_07</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_07</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_08=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_08</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_08</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_09=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_09</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_09</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_10=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_10</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_10</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_11=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_11</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_11</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_12=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_12</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_12</TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_13=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;"">H_RESULT_OTHER_NAME_13</TD>
          <TD style=""width: 420px;word-break: break-all;"">H_RESULT_OTHER_VALUE_13</TD>
        </TR>
      </TABLE>
    </P>

  </BODY>
</HTML>";

        #endregion

        #region HTML定義(検索条件有)

        /// <summary>
        /// Built-in template used when html\PeopleSearchWithCondition.html is missing. It adds the
        /// server line, a search panel with two target face images and ten group rows, and every
        /// token that HTMLFormatCheck demands when the search-condition setting is on.
        /// </summary>
        private const string HTML_DEFAULT_SETTING = @"
<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01//EN""
 ""http://www.w3.org/TR/html4/strict.dtd"">
  <HEAD>
    <meta http-equiv=""content-type""
        content=""text/html; charset=UTF_8"" />
    <title>KNOWWHO_REPORT_TITLE</title>
  </HEAD>

  <BODY>

    <P name=""Title"">
      <FONT size=""4""><B>
        KNOWWHO_REPORT_TITLE<BR>
        OUTPUTDATE_TITLE H_OUTPUTDATE<BR>
        FACESERVER_TITLE H_FACESERVER<BR>
      </B></FONT>
    </P>

    <P>
      <TABLE width=""600"" border=""0"" cellspacing=""0"">
        <TR>

          <TD width=""205"" align=""left"" valign=""top"">
            <DIV name=""Image"" align=""left"">
              <DIV style=""padding-bottom:5px;""><FONT size=""3""><B>KNOWWHO_IMAGE_TITLE</B></FONT></DIV>
              <IMG src=""H_RESULT_SEARCHFACEIMAGE"" width=""200"" height=""200"" />
            </DIV>
            <BR>
            <DIV name=""Info"">
              <DIV style=""padding-bottom:5px;""><FONT size=""3""><B>KNOWWHO_INFO_TITLE</B></FONT></DIV>
              <TABLE border=""1"" cellspaceing=""5"" padding=""10"">
                <TR align=""left"" H_RESULT_SIMILARITY_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">RESULT_SIMILARITY_TITLE</FONT></TD>
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">H_RESULT_SIMILARITY</FONT></TD>
                </TR>
                <TR align=""left"" H_RESULT_NAME_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">RESULT_NAME_TITLE</FONT></TD>
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">H_RESULT_NAME</FONT></TD>
                </TR>
                <TR align=""left"" H_RESULT_GENDER_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">RESULT_GENDER_TITLE</FONT></TD>
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">H_RESULT_GENDER</FONT></TD>
                </TR>
                <TR align=""left"" H_RESULT_GROUP_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">RESULT_GROUP_TITLE</FONT></TD>
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">H_RESULT_GROUP</FONT></TD>
                </TR>
                <TR align=""left"" H_RESULT_IDNO_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">RESULT_IDNO_TITLE</FONT></TD>
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">H_RESULT_IDNO</FONT></TD>
                </TR>
              </TABLE>
            </DIV>
          </TD>

          <TD width=""5""></TD>

          <TD width=""360"" align=""left"" valign=""top"">
            <DIV name=""Search"" style=""padding:5px; border:1px solid black;"">
              <DIV style=""padding-bottom:5px;""><FONT size=""3""><B>KNOWWHO_SEARCH_TITLE</B></FONT></DIV>
              <TABLE border=""1"" padding=""10"">
                <TR align=""left"">
                  <TD width=""100""><FONT size=""1"">TARGETFACEIMAGE_TITLE</FONT></TD>
                  <TD>
                    <TABLE width=""260"" height=""130"" border=""0"" cellspacing=""0"" cellpadding=""0"">
                      <TR align=""center"" valign=""middle"">
                        <TD width=""130""><IMG H_TARGETFACEIMAGE_FLAG_01=""TRUE"" src=""H_TARGETFACEIMAGE_01"" width=""120"" height=""120"" /></TD>
                        <TD width=""130""><IMG H_TARGETFACEIMAGE_FLAG_02=""TRUE"" src=""H_TARGETFACEIMAGE_02"" width=""120"" height=""120"" /></TD>
                      </TR>
                    </TABLE>
                  </TD>
                </TR>
                <TR align=""left"" H_KNOWWHOSERVER_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">KNOWWHOSERVER_TITLE</FONT></TD>
                  <TD style=""width: 260px;word-break: break-all;""><FONT size=""1"">H_KNOWWHOSERVER</FONT></TD>
                </TR>
                <TR align=""left"" H_FIRSTNAME_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">FIRSTNAME_TITLE</FONT></TD>
                  <TD style=""width: 260px;word-break: break-all;""><FONT size=""1"">H_FIRSTNAME</FONT></TD>
                </TR>
                <TR align=""left"" H_MIDDLENAME_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">MIDDLENAME_TITLE</FONT></TD>
                  <TD style=""width: 260px;word-break: break-all;""><FONT size=""1"">H_MIDDLENAME</FONT></TD>
                </TR>
                <TR align=""left"" H_LASTNAME_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">LASTNAME_TITLE</FONT></TD>
                  <TD style=""width: 260px;word-break: break-all;""><FONT size=""1"">H_LASTNAME</FONT></TD>
                </TR>
                <TR align=""left"" H_GENDER_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">GENDER_TITLE</FONT></TD>
                  <TD style=""width: 260px;word-break: break-all;""><FONT size=""1"">H_GENDER</FONT></TD>
                </TR>
                <TR align=""left"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">GROUP_TITLE</FONT></TD>
                  <TD>
                    <TABLE width=""260"" border=""0"" cellspacing=""0"" cellpadding=""0"">
                      <TR align=""left"" H_GROUP_FLAG_01=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_01</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_02=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_02</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_03=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_03</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_04=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_04</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_05=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_05</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_06=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_06</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_07=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_07</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_08=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_08</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_09=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_09</FONT></TD>
                      </TR>
                      <TR align=""left"" H_GROUP_FLAG_10=""TRUE"">
                        <TD style=""word-break: break-all;""><FONT size=""1"">H_GROUP_10</FONT></TD>
                      </TR>
                    </TABLE>
                  </TD>
                <TR align=""left"" H_IDNO_FLAG=""TRUE"">
                  <TD style=""width: 100px;word-break: break-all;""><FONT size=""1"">IDNO_TITLE</FONT></TD>
                  <TD style=""width: 260px;word-break: break-all;""><FONT size=""1"">H_IDNO</FONT></TD>
                </TR>
              </TABLE>
            </DIV>
          </TD>

        </TR>
      </TABLE>

    </P>

    <P name=""Detail"">
      <DIV style=""padding-bottom:5px;""><FONT size=""3""><B>KNOWWHO_OTHER_TITLE</B></FONT></DIV>
      <TABLE border=""1"" padding=""10"">
        <TR align=""left"" H_RESULT_OTHER_FLAG_01=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_01</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_01</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_02=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_02</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_02</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_03=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_03</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_03</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_04=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_04</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_04</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_05=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_05</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_05</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_06=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_06</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_06</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_07=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_07</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_07</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_08=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_08</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_08</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_09=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_09</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_09</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_10=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_10</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_10</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_11=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_11</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_11</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_12=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_12</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_12</FONT></TD>
        </TR>
        <TR align=""left"" H_RESULT_OTHER_FLAG_13=""TRUE"">
          <TD style=""width: 180px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_NAME_13</FONT></TD>
          <TD style=""width: 420px;word-break: break-all;""><FONT size=""1"">H_RESULT_OTHER_VALUE_13</FONT></TD>
        </TR>
      </TABLE>
    </P>

  </BODY>
</HTML>";

        #endregion

        #endregion
    }
}
