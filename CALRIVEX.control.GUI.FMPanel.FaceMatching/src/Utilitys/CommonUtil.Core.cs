using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// Central part of CommonUtil: log, settings, web-API URLs, server information, categories,
    /// feature flags, operation log and small UI helpers.
    /// </summary>
    public static partial class CommonUtil
    {
        #region 定数
        /// <summary>Face server interface versions (100 times the release number)</summary>
        public const int FMVER_INT_VER2_02 = 202;
        public const int FMVER_INT_VER4_00 = 400;
        public const int FMVER_INT_VER5_00 = 500;
        public const int FMVER_INT_VER6_00 = 600;

        /// <summary>Release marks inside the X-FaceIF-Version header, e.g. "K-1.4.57(fm_03-00_1740)"</summary>
        public const string FMVER_STR_VER2_02 = "fm_02-02";
        public const string FMVER_STR_VER3_00 = "fm_03-00";
        public const string FMVER_STR_VER4_00 = "fm_04-00";
        public const string FMVER_STR_VER5_00 = "fm_05-00";
        public const string FMVER_STR_VER6_00 = "fm_06-00";
        public const string FMVER_STR_VER6_01 = "fm_06-01";
        public const string FMVER_STR_VER6_02 = "fm_06-02";

        /// <summary>Setting: image size of the real-time alarm list</summary>
        public const string STR_REG_FACE_RTALMLIST_IMGSIZE = "RTAlarmListImageSize";

        // Settings of the feature flags ("1": on)
        private const string SETTING_FACE_REGIST = "FaceRegistPermission";
        private const string SETTING_FACE_ALARM_DELETE = "FaceAlarmDelete";
        private const string SETTING_FACE_ALARM_SEND_MAIL = "FaceAlarmSendMail";
        private const string SETTING_FACE_ALARM_FILE_OUTPUT = "FaceAlarmFileOutput";

        /// <summary>Category list handed to the person registration program</summary>
        private const string CATEGORY_FILE_NAME = "category.txt";

        // Page types of the page descriptors
        private const string FACE_MATCHING_EVENT_SEARCH_GUID = "{7bc18f3b-a1b7-492a-95a5-5ebd29ee093d}";
        private const string WAITING_TIME_STATISTICAL_REPORT_GUID = "{47f8ebce-92aa-4f1e-bc37-1b9718e99098}";

        // Thumbnail size at slider value 1, and its growth per step
        private const double THUMB_BASE_WIDTH = 60;
        private const double THUMB_STEP_WIDTH = 20;
        #endregion

        private static readonly object _objLogLock = new object();
        private static bool _isFaceAlarmSendMail = false;
        private static string _strSessionId = null;

        static CommonUtil()
        {
            _isFaceRegist = IsSettingOn(SETTING_FACE_REGIST);
            _isFaceAlarmDelete = IsSettingOn(SETTING_FACE_ALARM_DELETE);
            _isFaceAlarmSendMail = IsSettingOn(SETTING_FACE_ALARM_SEND_MAIL);
            _isFaceAlarmFileOutput = IsSettingOn(SETTING_FACE_ALARM_FILE_OUTPUT);
        }

        #region ログ
        /// <summary>
        /// Folder of the log files: CALRIVEX\FMPanel\Log under the user's local application data.
        /// </summary>
        public static string LogFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CALRIVEX", "FMPanel", "Log"); }
        }

        /// <summary>
        /// Appends one entry (time, level, source, message) to the day's log file
        /// FaceMatching_yyyyMMdd.log. A failed write goes to the trace instead.
        /// </summary>
        public static void Log(string source, Level level, string message)
        {
            WriteLogLine("FaceMatching_", "[" + level + "] " + source + " : " + message);
        }

        private static void WriteLogLine(string filePrefix, string text)
        {
            DateTime now = DateTime.Now;
            string line = now.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + text;
            try
            {
                lock (_objLogLock)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, filePrefix + now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".log"),
                        line + Environment.NewLine, new UTF8Encoding(false));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(line + " (log not written: " + ex.Message + ")");
            }
        }
        #endregion

        #region 設定値
        /// <summary>
        /// Reads a setting as an integer. A missing or non-numeric setting throws.
        /// </summary>
        public static int GetAsInt(string key)
        {
            lock (_dicFaceSetting)
            {
                int value;
                if (!_dicFaceSetting.TryGetValue(key, out value))
                {
                    value = int.Parse(XmlConfig.GetXmlConfigInfo(key), CultureInfo.InvariantCulture);
                    _dicFaceSetting.Add(key, value);
                }
                return value;
            }
        }

        /// <summary>
        /// Reads a setting as a number with decimals. A missing or non-numeric setting throws.
        /// </summary>
        public static float GetAsFloat(string key)
        {
            return float.Parse(XmlConfig.GetXmlConfigInfo(key), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when the settings file holds the setting.
        /// </summary>
        public static bool CheckXMLInDataExist(string key)
        {
            return XmlConfig.GetXmlConfigInfo(key) != null;
        }

        private static bool IsSettingOn(string key)
        {
            return XmlConfig.GetXmlConfigInfo(key) == "1";
        }

        /// <summary>
        /// Values shared by several screens
        /// </summary>
        public static clsSettingNotifyItem SettingNotifyItem
        {
            get
            {
                if (_objSettingNotifyItem == null)
                {
                    _objSettingNotifyItem = new clsSettingNotifyItem();
                }
                return _objSettingNotifyItem;
            }
        }
        #endregion

        #region WEB API
        /// <summary>
        /// URL of a face server web API: protocol://ip:port followed by the key's path in the
        /// ParameterInfo table.
        /// </summary>
        public static string GetInterfaceUrl(string key, string ipAddr, string port)
        {
            string protocol = XmlConfig.GetXmlConfigInfo(XmlConfig.SRV_PROTCOL);
            if (string.IsNullOrEmpty(protocol))
            {
                protocol = "http";
            }
            return protocol + "://" + ipAddr + ":" + port + ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_INTERFACE, key);
        }

        /// <summary>
        /// Same as GetInterfaceUrl(key, ipAddr, port): the path table holds one path per key for
        /// every interface version.
        /// </summary>
        public static string GetInterfaceUrl(string key, string ipAddr, string port, int ifVer)
        {
            return GetInterfaceUrl(key, ipAddr, port);
        }

        /// <summary>
        /// Interface version of a face server (e.g. 601), kept per address after the first answer.
        /// 0 when the server does not answer with a version.
        /// </summary>
        public static int GetServerVersion(string svIp, string port)
        {
            int ver;
            if (svIp != null && _dicIFVerByIPAddr.TryGetValue(svIp, out ver))
            {
                return ver;
            }
            try
            {
                ver = CheckServerAuthAndGetVer(svIp, port);
            }
            catch (Exception ex)
            {
                Log("CommonUtil", Level.Error, "GetServerVersion() " + ex.Message);
                ver = 0;
            }
            // Negative values are error codes, not versions.
            if (ver <= 0)
            {
                return 0;
            }
            _dicIFVerByIPAddr[svIp] = ver;
            return ver;
        }

        /// <summary>
        /// Interface version and unregistered-person detection setting of a face server.
        /// </summary>
        public static void GetServerInfo(string svIp, string port, out int ifVersion, out bool unregistDetection)
        {
            ifVersion = GetServerVersion(svIp, port);
            unregistDetection = ifVersion > 0 && GetServerUnRegistered(svIp, port);
        }

        /// <summary>
        /// GetServerInfo of the engine's first face server; 0 and false when it has none.
        /// </summary>
        public static void GetServerInfo(IEngine sdk, out int ifVersion, out bool unregistDetection)
        {
            ifVersion = 0;
            unregistDetection = false;
            foreach (Entity entity in sdk.GetEntity(EntityType.FMUnit))
            {
                FMUnit unit = entity as FMUnit;
                if (unit != null)
                {
                    GetServerInfo(unit.IPAddr, unit.Port, out ifVersion, out unregistDetection);
                    return;
                }
            }
        }

        /// <summary>
        /// The search request in progress, aborted when the user cancels the search.
        /// </summary>
        public static HttpWebRequest SearchWebClient { get; set; }

        /// <summary>
        /// True while a search or output thread runs.
        /// </summary>
        public static bool IsSearchTheadStarting { get; set; }

        /// <summary>
        /// Session id (X-Mddb-Session-Id) sent with person-search thumbnail requests; null sends
        /// none.
        /// </summary>
        public static string GetSessionId()
        {
            return _strSessionId;
        }

        /// <summary>
        /// URL of a face image on a face server: the face image API with the image kind, the
        /// image id and the check key as query. Returns defaultUrl when there is no image id.
        /// </summary>
        public static string MakeFaceUrl(string ipAddr, string port, string imgKind, string imgId, string checkKey, string defaultUrl)
        {
            if (string.IsNullOrEmpty(imgId))
            {
                return defaultUrl;
            }
            return GetInterfaceUrl(ParameterInfo.KEY2_GET_FACE_IMAGE, ipAddr, port)
                + "?img_kind=" + Uri.EscapeDataString(imgKind ?? string.Empty)
                + "&img_matching_id=" + Uri.EscapeDataString(imgId)
                + "&check_key=" + Uri.EscapeDataString(checkKey ?? string.Empty);
        }
        #endregion

        #region カテゴリ・エリア
        /// <summary>
        /// Raised after the category list has been replaced.
        /// </summary>
        public static event EventHandler CategoryListChanged;

        /// <summary>
        /// Categories: id to name.
        /// </summary>
        public static SortedList<int, string> CategoryList
        {
            get { return _CategoryList; }
        }

        /// <summary>
        /// Replaces the categories (e.g. with the FDCategories of the role's configuration) and
        /// raises CategoryListChanged.
        /// </summary>
        public static void SetCategoryList(IEnumerable<FaceCategoryDetail> categories)
        {
            SortedList<int, string> list = new SortedList<int, string>();
            Dictionary<int, object> colors = new Dictionary<int, object>();
            foreach (FaceCategoryDetail category in categories)
            {
                int id;
                if (!int.TryParse(category.CateID, out id) || list.ContainsKey(id))
                {
                    continue;
                }
                list.Add(id, category.CateName);
                int argb;
                if (int.TryParse(category.CateColor, out argb))
                {
                    // CateColor is the colour's ARGB value as a signed integer.
                    SolidColorBrush brush = new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
                    brush.Freeze();
                    colors.Add(id, brush);
                }
            }
            _CategoryList = list;
            _CategoryColorList = colors;
            if (CategoryListChanged != null)
            {
                CategoryListChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Colour of a category, or null when it has none.
        /// </summary>
        public static Brush GetCategoryColor(int categoryId)
        {
            object brush;
            return _CategoryColorList.TryGetValue(categoryId, out brush) ? (Brush)brush : null;
        }

        /// <summary>
        /// Writes the categories ("id,name" per line) to category.txt in the temp folder, where
        /// the person registration program reads them.
        /// </summary>
        public static void SetCategoryFile()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<int, string> category in _CategoryList)
                {
                    sb.AppendLine(category.Key + "," + GetCSVEscapeString(category.Value));
                }
                File.WriteAllText(Path.Combine(Path.GetTempPath(), CATEGORY_FILE_NAME), sb.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Log("CommonUtil", Level.Error, "SetCategoryFile() " + ex.Message);
            }
        }

        /// <summary>
        /// True when the engine holds areas (the area columns and filters are then shown).
        /// </summary>
        public static bool IsEnableArea(IEngine sdk)
        {
            return sdk != null && sdk.GetEntity(EntityType.Area).Count > 0;
        }

        /// <summary>
        /// True when the face server can search by category (interface version 6.02 and later).
        /// </summary>
        public static bool IsEnableSearchCategory(FMUnit fmUnit)
        {
            return fmUnit != null && GetServerVersion(fmUnit.IPAddr, fmUnit.Port) >= 602;
        }
        #endregion

        #region 機能フラグ
        /// <summary>
        /// Face registration permitted (setting FaceRegistPermission).
        /// </summary>
        public static bool FaceRegistPermission()
        {
            return _isFaceRegist;
        }

        /// <summary>Alarm deletion permitted (setting FaceAlarmDelete)</summary>
        public static bool IsFaceAlarmDelete { get { return _isFaceAlarmDelete; } }

        /// <summary>Alarm mail permitted (setting FaceAlarmSendMail)</summary>
        public static bool IsFaceAlarmSendMail { get { return _isFaceAlarmSendMail; } }

        /// <summary>Alarm file output permitted (setting FaceAlarmFileOutput)</summary>
        public static bool IsFaceAlarmFileOutput { get { return _isFaceAlarmFileOutput; } }

        /// <summary>
        /// True when a person-search (know-who) server is available.
        /// </summary>
        public static bool IsKnowWhoServerEnabled { get; set; }

        /// <summary>
        /// Maximum number of registered persons.
        /// </summary>
        public static string MaxRegist()
        {
            return _MaxRegist;
        }

        /// <summary>
        /// Checks the registered persons of every face server against MaxRegist:
        /// REG_MAX_CHK_INRANGE when one more can be registered, REG_MAX_CHK_OVER when a server is
        /// full, REG_MAX_CHK_ERROR when a server does not answer.
        /// </summary>
        public static string IsRegistMaxOver()
        {
            try
            {
                int max = int.Parse(MaxRegist());
                JsonUtil json = new JsonUtil();
                foreach (XmlConfig.ServerInfo server in XmlConfig.GetAllServer())
                {
                    InterfaceHeader header = new InterfaceHeader();
                    string res = json.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_REGISTERED_IMG2, server.IpAddr, server.Port),
                        json.CreateJsonForRegistFaceList("2", 0), header, false);
                    if (FaceMatchingConst.RES_OK != header.XStatus[0])
                    {
                        return FaceMatchingConst.REG_MAX_CHK_ERROR;
                    }
                    dynamic data = json.JsonToDynamicData(res);
                    int count = data.data_count is string ? int.Parse(data.data_count) : (int)data.data_count;
                    if (count >= max)
                    {
                        return FaceMatchingConst.REG_MAX_CHK_OVER;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("CommonUtil", Level.Error, "IsRegistMaxOver() " + ex.Message);
                return FaceMatchingConst.REG_MAX_CHK_ERROR;
            }
            return FaceMatchingConst.REG_MAX_CHK_INRANGE;
        }
        #endregion

        #region 操作ログ
        /// <summary>
        /// Parameter handed to the person registration program with -h (none when empty).
        /// </summary>
        public static string OpeLogStartUpParameter { get; set; }

        /// <summary>
        /// Sets the operation and its parameter that the next OpLog records.
        /// </summary>
        public static void SetOpeLog(OpeType ope, string param)
        {
            _intOpe = ope;
            _strLogParm = param ?? string.Empty;
        }

        /// <summary>
        /// Appends one operation entry (user, operation, parameter, message id, screen) to the
        /// day's file Operation_yyyyMMdd.log in the log folder.
        /// </summary>
        public static void OpLog(string messageId, string formName)
        {
            WriteLogLine("Operation_", "user=" + OperationUserName + " ope=" + _intOpe + " param=" + _strLogParm
                + " message=" + messageId + " form=" + formName);
        }
        #endregion

        #region 画面
        /// <summary>
        /// The application's main window, owner of the search dialogs (null outside WPF).
        /// </summary>
        public static Window MyWindow
        {
            get { return Application.Current != null ? Application.Current.MainWindow : null; }
        }

        /// <summary>
        /// Keeps the mouse position (screen pixels) where the next popup opens.
        /// </summary>
        public static void SetMousePosition(int x, int y)
        {
            _intMouseX = x;
            _intMouseY = y;
        }

        /// <summary>
        /// Shows an alarm's matching face at full size near the kept mouse position.
        /// </summary>
        public static void ShowThumbPopUpWindow(Window owner, RTAlarmDataList data)
        {
            BitmapImage image = null;
            if (!string.IsNullOrEmpty(data.matchingFaceUri))
            {
                image = new JsonUtil().ConvUriToImage(data.matchingFaceUri);
            }
            UCThumbnailIconWindow window = new UCThumbnailIconWindow(image ?? data.matchingFace,
                data.similarity, data.gender, data.age, data.ethnicity, data.timestamp);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = _intMouseX;
            window.Top = _intMouseY;
            window.Show();
        }

        /// <summary>
        /// Thumbnail width for the slider value in SettingNotifyItem (1 to 5).
        /// </summary>
        public static double GetCurPicWidth()
        {
            double slide = Math.Max(1, Math.Min(5, SettingNotifyItem.ThumbSlideValue));
            return THUMB_BASE_WIDTH + THUMB_STEP_WIDTH * (slide - 1);
        }

        /// <summary>
        /// Thumbnail height: the picture (as high as wide) plus the text rows under it.
        /// </summary>
        public static double GetCurPicHeight(int textRowsHeight)
        {
            return GetCurPicWidth() + textRowsHeight;
        }
        #endregion

        #region その他
        /// <summary>
        /// Default period of the date pickers: start is today 00:00, end is now (local time).
        /// </summary>
        public static void GetStartTimeDate(ref DateTime start, ref DateTime end)
        {
            end = DateTime.Now;
            start = end.Date;
        }

        /// <summary>
        /// Similarity for display and filtering: two decimals with a point ("0.85"); "-" when the
        /// text is no number.
        /// </summary>
        public static string GetSimilarityString(string similarity)
        {
            double d;
            if (!double.TryParse(similarity, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                && !double.TryParse(similarity, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
            {
                return "-";
            }
            return d.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Folder (ending with a separator) for temporary JPEG files.
        /// </summary>
        public static string GetTempJpegFolder()
        {
            return Path.Combine(Path.GetTempPath(), "FMPanelJpeg") + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// True when summer time applies to a camera's shot. The camera holds only its offset
        /// (minutes), so summer time is known only for cameras in this PC's time zone: then the
        /// PC's rules decide for the UTC time s_shot_date.
        /// </summary>
        public static bool IsSummertime(DateTime localTime, Camera camera, string s_shot_date, int cameraTimeZone)
        {
            TimeZoneInfo zone = TimeZoneInfo.Local;
            if (zone.BaseUtcOffset.TotalMinutes != cameraTimeZone)
            {
                return false;
            }
            DateTime utc = DateTime.Parse(s_shot_date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            return zone.IsDaylightSavingTime(utc);
        }

        /// <summary>Page type of the face-matching event search page</summary>
        public static string GetFaceMatchingEventSearchGuid()
        {
            return FACE_MATCHING_EVENT_SEARCH_GUID;
        }

        /// <summary>Page type of the waiting-time report page</summary>
        public static string GetWaitingTimeStatisticalReportGuid()
        {
            return WAITING_TIME_STATISTICAL_REPORT_GUID;
        }
        #endregion
    }
}
