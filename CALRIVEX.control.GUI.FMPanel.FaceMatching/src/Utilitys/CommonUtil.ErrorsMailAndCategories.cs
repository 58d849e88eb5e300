/*
 * Builds the error texts for an ErrResult and shows them in a UCDialog or passes them to
 * onMsgDisplay subscribers. It also loads alarm mail settings from the settings file into objects
 * owned by AlarmMailSender, and pushes the category list to every face matching server in
 * parallel. The mail fields refer to AlarmMailSender.MailList and AlarmMailSender.Setting, so
 * setMailSetting and addAlarmMailList change the sender's own objects. ReadMailSetting runs once,
 * from the initializer of _mailSettingRead. ExecSyncCategory starts one RegistCategoryToFaceServer
 * task per server, waits for all of them and shows one dialog if any task failed.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public static partial class CommonUtil
    {
        private static SortedList<int, string> _CategoryList = new SortedList<int, string>();
        // Values are Brushes, held as object so that CommonUtil loads where WPF is absent.
        private static Dictionary<int, object> _CategoryColorList = new Dictionary<int, object>();
        private static String _MaxRegist = "1000";
        private static string _strLogParm = string.Empty;
        
        private static OpeType _intOpe = OpeType.MonDisp;
        
        private static bool _isFaceRegist = false;
        private static bool _isFaceAreaRegist = false;
        private static bool _isEnabledAlarm = false;
        private static bool _isEnabledAlarmSearchFaceSearch = false;
        private static bool _isFaceAlarmDelete = false;
        private static bool _isFaceAlarmFileOutput = false;
                
        private static Dictionary<string, int> _dicFaceSetting = new Dictionary<string, int>();

        private static clsSettingNotifyItem _objSettingNotifyItem = null;

        /// <summary>
        /// エラー画面表示
        /// </summary>
        /// <param name="eResult">エラー情報</param>
        /// <param name="ownr">オーナー</param>
        public static void ShowErrorDialog(ErrResult eResult, Window ownr = null)
        {
            // Any exception raised while building or showing the dialog is only written to Trace,
            // so the caller never learns that nothing was shown.
            try
            {
                string MsgOpe = String.Empty;
                string MsgAdm = String.Empty;
                String btnName = String.Empty;
                
                // Only ASF900 errors and other errors produce text; if neither flag is set, all
                // three strings stay empty and no dialog appears.
                if (eResult.IsASF900Error)
                {
                    // Statuses other than RES_NG and RES_BUSY leave the messages empty, so no
                    // dialog is shown for them.
                    if (eResult.XStatus == FaceMatchingConst.RES_NG)
                    {
                        // An NG status with an empty error code is treated as a request error.
                        if (String.IsNullOrEmpty(eResult.XErrorCode))
                        {
                            //リクエストエラー
                            MsgOpe = Properties.Resources.STR_01_056;
                            MsgAdm = Properties.Resources.STR_01_057;
                            btnName = Properties.Resources.STR_01_045;
                        }
                        else
                        {
                            ////全てNGのエラー
                            MsgOpe = Properties.Resources.STR_01_086;
                            // The template receives XStatus as argument 0 and XErrorCode as
                            // argument 1.
                            MsgOpe = String.Format(MsgOpe,eResult.XStatus,eResult.XErrorCode);
                            
                            MsgAdm = Properties.Resources.STR_01_057;
                            // For an auth error, the general administrator text is replaced rather
                            // than added to.
                            if (eResult.IsXErrAuth)
                            {
                                MsgAdm = Properties.Resources.STR_01_087;
                            }

                            // The certificate checks run after the auth override and win over it.
                            // Only the first true flag applies, in the order certificate, expired
                            // date, name mismatch. Each one clears MsgOpe, so the dialog shows
                            // only the administrator line.
                            if (eResult.IsCertificateError == true)
                            {
                                MsgOpe = string.Empty;
                                MsgAdm = Properties.Resources.STR_FAILED_FOR_RESULT_CERTIFICATE;
                            }
                            else if (eResult.IsExpiredDate == true)
                            {
                                MsgOpe = string.Empty;
                                MsgAdm = Properties.Resources.STR_FAILED_FOR_RESULT_CERTIFICATE_EXPIRED_DATE;
                            }
                            else if (eResult.IsNameMismatch == true)
                            {
                                MsgOpe = string.Empty;
                                MsgAdm = Properties.Resources.STR_FAILED_FOR_RESULT_CERTIFICATE_NAME_MISMATCH;
                            }

                            btnName = Properties.Resources.STR_01_045;
                        }
                    }
                    else if (eResult.XStatus == FaceMatchingConst.RES_BUSY)
                    {
                        //接続先が混み合っています。しばらく時間をおいて再度実行してください。
                        MsgOpe = Properties.Resources.STR_01_088;
                        MsgOpe = String.Format(MsgOpe, eResult.XStatus, eResult.XErrorCode);
                       
                        // A busy server gets its own administrator text unless the error is an
                        // auth error.
                        MsgAdm = Properties.Resources.STR_01_044;
                        if (eResult.IsXErrAuth)
                        {
                            MsgAdm = Properties.Resources.STR_01_087;
                        }
                        btnName = Properties.Resources.STR_01_045;
                    }
                }
                else if (eResult.IsOtherError)
                {
                    // A failure of the registration limit check reuses the request error texts.
                    if (eResult.OtherErrCode == FaceMatchingConst.REG_MAX_CHK_ERROR)
                    {
                        MsgOpe = Properties.Resources.STR_01_056;
                        MsgAdm = Properties.Resources.STR_01_057;
                        btnName = Properties.Resources.STR_01_045;
                    }
                    else if (eResult.OtherErrCode == FaceMatchingConst.REG_MAX_CHK_OVER)
                    {
                        //最大 {0} 件登録できます。
                        MsgOpe = String.Format(Properties.Resources.STR_04_014,MaxRegist());
                        MsgAdm = Properties.Resources.STR_04_015;
                        btnName = Properties.Resources.STR_01_045;
                    }
                    else if (eResult.OtherErrCode == FaceMatchingConst.REG_FACE_PARAM_CHK_ERROR)
                    {
                        //登録顔の投入に問題が出た旨、ORGの登録顔検索パラメータを確認してください。'抽出可能なスコア値:15' 
                        if (eResult.WarnKind == "1")
                        {
                            // WarnKind "1" puts WarnDescription into the text. MsgAdm stays empty
                            // in both sub-cases, so only the operator line is shown.
                            MsgOpe = String.Format(Properties.Resources.STR_FACE_SEARCH_ERROR_001,eResult.WarnDescription);
                        }
                        else
                        {
                            //登録顔の投入に問題が出た旨、ORGの登録顔検索パラメータを確認してください。
                            MsgOpe = Properties.Resources.STR_FACE_SEARCH_ERROR_002;
                        }
                        btnName = Properties.Resources.STR_01_045;
                    }
                }

                // A dialog is shown when at least one of the two messages is non-empty.
                if (!(String.IsNullOrEmpty(MsgOpe) && String.IsNullOrEmpty(MsgAdm)))
                {
                    // Every branch that fills a message also sets btnName, so in practice this
                    // check passes whenever the one above does.
                    if (!String.IsNullOrEmpty(btnName))
                    {
                        UCDialog ucDialog = new UCDialog();
                        //メッセージが空でなければメッセージを追加する
                        if (!String.IsNullOrEmpty(MsgOpe))
                        {
                            // Messages are added in a fixed order, operator text first and
                            // administrator text second.
                            ucDialog.AddMessage(MsgOpe, false);
                        }
                        if (!String.IsNullOrEmpty(MsgAdm))
                        {
                            ucDialog.AddMessage(MsgAdm, false);
                        }

                        ucDialog.SetBtnName(btnName);
                        if (ownr != null)
                        {
                            // The owner is set only when a window was passed in.
                            ucDialog.Owner = ownr;
                        }
                        ucDialog.ExcIconVisibility(Visibility.Visible);
                        ucDialog.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("CommonUtil.ShowErrorDialog():" + ex.Message);
            }
        }

        /// <summary>
        /// MsgDisplay raises this event with the message string as sender and null event args, so
        /// subscribers must read the text from sender.
        /// </summary>
        public static event EventHandler onMsgDisplay;

        /// <summary>
        /// TrackMonitor操作者への表示メッセージを表示
        /// </summary>
        /// <param name="eResult">通信結果格納クラス</param>
        public static void MsgDisplayToOpe(ErrResult eResult)
        {
            // Unlike ShowErrorDialog, this joins every part into a single line for the operator,
            // and the auth text is appended instead of replacing anything.
            String MsgOpe = String.Empty;

            try
            {
                if (eResult.IsASF900Error)
                {
                    if (eResult.XStatus == FaceMatchingConst.RES_NG)
                    {
                        // The failed-server count is prepared first and then placed after the
                        // error text. Example: a request error with FMUnitNumber 2 gives
                        // STR_01_056, a space, then STR_01_089 formatted with 2. With a count of 0
                        // the text ends in a space.
                        if (eResult.FMUnitNumber > 0)
                        {
                            //障害が発生したサーバ数＝{0}台
                            MsgOpe = Properties.Resources.STR_01_089;
                            MsgOpe = String.Format(MsgOpe, eResult.FMUnitNumber);
                        }

                        if (String.IsNullOrEmpty(eResult.XErrorCode))
                        {
                            //リクエストエラー
                            MsgOpe = Properties.Resources.STR_01_056 + " " + MsgOpe;
                        }
                        else
                        {
                            ////全てNGのエラー
                            String MsgOpe2 = Properties.Resources.STR_01_086;
                            MsgOpe2 = String.Format(MsgOpe2, eResult.XStatus, eResult.XErrorCode);
                            if (eResult.IsXErrAuth)
                            {
                                // Here the auth text is appended to the operator message, whereas
                                // ShowErrorDialog puts it in the administrator message.
                                MsgOpe2 += Properties.Resources.STR_01_087;
                            }
                            MsgOpe = MsgOpe2 + " " + MsgOpe;
                        }
                    }
                    else if (eResult.XStatus == FaceMatchingConst.RES_BUSY)
                    {
                        //接続先が混み合っています。しばらく時間をおいて再度実行してください。
                        String MsgOpe2 = Properties.Resources.STR_01_088;
                        // The busy branch does not use FMUnitNumber, so MsgOpe is still empty here
                        // and the joined result ends with a space.
                        MsgOpe2 = String.Format(MsgOpe2, eResult.XStatus, eResult.XErrorCode);
                        if (eResult.IsXErrAuth)
                        {
                            MsgOpe2 += Properties.Resources.STR_01_087;
                        }
                        MsgOpe = MsgOpe2 + " " + MsgOpe;
                    }
                }

                // Errors that are not ASF900 errors, and unhandled statuses, never raise the
                // event. Exceptions in this method are swallowed without any trace.
                if (!String.IsNullOrEmpty(MsgOpe))
                {
                    MsgDisplay(MsgOpe);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// TrackMonitorに通知するメッセージ
        /// </summary>
        /// <param name="strMes">表示メッセージ</param>
        private static void MsgDisplay(String strMes)
        {
            // With no subscribers the message is dropped.
            if (onMsgDisplay != null)
                onMsgDisplay.Invoke(strMes, null);
        }

        private static int _intMouseX = 0;
        private static int _intMouseY = 0;

        /// <summary>
        /// Mail送信のリスト
        /// </summary>
        public static List<AlarmSendMail> AlarmMailList { get { return _alarmMailList; } }

        /// <summary>
        /// アラームメールを送信リストに追加
        /// </summary>
        /// <param name="guid">GUIDリスト</param>
        /// <param name="mailto">送信先アドレスリスト</param>
        /// <param name="subject">件名</param>
        /// <param name="body">本文</param>
        public static void addAlarmMailList(List<string> guid, List<string> mailto, string subject, string body)
        {
            // The guid and mailto lists are stored as given, not copied. Entries are always
            // appended, with no check for duplicates.
            AlarmSendMail obj = new AlarmSendMail();
            obj.Guid = guid;
            obj.Mailto = mailto;
            obj.Subject = subject;
            obj.Body = body;
            if (obj!=null)
            {
                _alarmMailList.Add(obj);
            }
        }

        /// <summary>
        /// Mail自動送信のOn/Off
        /// </summary>
        public static bool IsAutoSendMail { get { return AlarmMailSender.IsAutoSend; } set { AlarmMailSender.IsAutoSend = value; } }

        /// <summary>
        /// メール設定登録
        /// </summary>
        public static MailSetting MailSettingInfo { get { return _mailSetting; } }

        /// <summary>
        /// メール設定登録
        /// </summary>
        /// <param name="addr">SMTPのアドレス</param>
        /// <param name="port">SMTPのポート番号</param>
        /// <param name="fromuser">送信表示名</param>
        /// <param name="fromaddr">送信アドレス</param>
        /// <param name="auth">SMTP認証</param>
        /// <param name="userid">ユーザーID</param>
        /// <param name="pass">パスワード</param>
        /// <param name="starttls">STARTTLSを使用する</param>
        /// <param name="withImage">アラームメール画像有無</param>
        public static void setMailSetting(string addr, int port, string fromuser, string fromaddr, bool auth, string userid, string pass, bool starttls, bool withImage)
        {
            // Writes into the shared MailSetting object, so AlarmMailSender sees the new values
            // without the object being replaced.
            _mailSetting.Addr = addr;
            _mailSetting.Port = port;
            _mailSetting.FromUser = fromuser;
            _mailSetting.FromAddr = fromaddr;
            _mailSetting.SmtpAuth = auth;
            _mailSetting.AuthUser = userid;
            _mailSetting.AuthPass = pass;
            _mailSetting.StartTls = starttls;
            _mailSetting.WithImage = withImage;
        }

        public static string OperationUserName { get; set; }

        private static ConcurrentDictionary<string, int> _dicIFVerByIPAddr = new ConcurrentDictionary<string, int>();

        // The mail settings live in AlarmMailSender, which sends the automatic alarm mails.
        private static List<AlarmSendMail> _alarmMailList = AlarmMailSender.MailList;
        private static MailSetting _mailSetting = AlarmMailSender.Setting;
        /// <summary>
        /// Static initializers in one file run in textual order. Because _alarmMailList and
        /// _mailSetting are declared above, they are already assigned when ReadMailSetting runs. If
        /// this line moved above them, setMailSetting would hit a null reference and
        /// ReadMailSetting would return false.
        /// </summary>
        private static readonly bool _mailSettingRead = ReadMailSetting();

        /// <summary>
        /// メール設定読込: fills the mail settings from the &lt;Mail&gt; element of the settings file
        /// (XmlConfig.SettingFilePath): AutoSend, Addr, Port, FromUser, FromAddr, SmtpAuth, AuthUser,
        /// AuthPass, StartTls, WithImage ("1": on), and per &lt;AlarmMail&gt; its Camera guids, To
        /// addresses, Subject and Body. Without the element automatic sending stays off.
        /// </summary>
        private static bool ReadMailSetting()
        {
            try
            {
                // A missing or unreadable settings file throws, is logged below, and leaves the
                // defaults of AlarmMailSender in place.
                XElement mail = XDocument.Load(XmlConfig.SettingFilePath).Root.Element("Mail");
                if (mail == null)
                {
                    return false;
                }
                // A missing child element reads as an empty string, so each "1" flag becomes false
                // and the port parse fails.
                Func<string, string> text = name => (string)mail.Element(name) ?? string.Empty;
                int port;
                // Port stays 0 when the text is missing or not a number.
                int.TryParse(text("Port"), out port);
                setMailSetting(text("Addr"), port, text("FromUser"), text("FromAddr"), text("SmtpAuth") == "1",
                    text("AuthUser"), text("AuthPass"), text("StartTls") == "1", text("WithImage") == "1");
                foreach (XElement alarmMail in mail.Elements("AlarmMail"))
                {
                    // Camera and To values are trimmed. A missing Subject or Body becomes null,
                    // because the explicit string cast of a null XElement yields null.
                    addAlarmMailList(alarmMail.Elements("Camera").Select(e => e.Value.Trim()).ToList(),
                        alarmMail.Elements("To").Select(e => e.Value.Trim()).ToList(),
                        (string)alarmMail.Element("Subject"), (string)alarmMail.Element("Body"));
                }
                // Auto sending is switched only after all other values and the alarm list are
                // loaded. If an exception occurs earlier, the flag keeps its previous value.
                IsAutoSendMail = text("AutoSend") == "1";
                return true;
            }
            catch (Exception ex)
            {
                // Values applied before a failure stay applied; nothing is rolled back.
                Trace.WriteLine("CommonUtil.ReadMailSetting(): " + ex.Message);
                return false;
            }
        }

        public static int _versionStringToInt(string ver)
        {
            // When the string cannot be parsed, the exception is swallowed and version 1.0 is
            // used, which gives 100.
            Version vers = new Version(1, 0);
            try
            {
                vers = new Version(ver);
            }
            catch
            {
            }

            // The major number fills the hundreds and the minor number is capped at 99. Build and
            // revision are ignored. Examples: "6.2" gives 602, "6.2.5" also gives 602, "3.150"
            // gives 399.
            int iver = vers.Major * 100;
            if (vers.Minor < 100)
            {
                iver += vers.Minor;
            }
            else
            {
                iver += 99;
            }
            return iver;
        }

        public static int DayFormatType { get; set; }   // 0:YYYY/MM/DD  1:MM/DD/YYYY  2:DD/MM/YYYY
        public static int TimeFormatType { get; set; }   // 0:24Hour  1:12Hour

        #region ----- Util関数
        /// <summary>
        /// 文字列をintに変換する
        /// </summary>
        /// <param name="intstr">変換する文字列</param>
        /// <param name="defaultval">既定値</param>
        /// <returns>変換結果</returns>
        public static int GetInt(string intstr, int defaultval = 0)
        {
            int ret = defaultval;
            try
            {
                // TryParse sets ret to 0 on failure, so the default has to be restored. Example:
                // GetInt("abc", 5) returns 5, and GetInt(null) returns 0.
                if (!Int32.TryParse(intstr, out ret))
                {
                    ret = defaultval;
                }
            }
            catch
            {
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// ハッシュ値のエンコード形式
        /// </summary>
        public static EHASHTYPE EncryptHashType { get; set; }

        public static bool GetCertValidation()
        {
            // Reads the flag from SettingNotifyItem on every call; nothing is cached.
            return SettingNotifyItem.IsCertValidation;
        }

        /// <summary>
        /// Category情報同期実行
        /// </summary>
        /// <param name="serverList">同期先顔照合サーバリスト</param>
        /// <param name="categoryList">カテゴリ情報リスト</param>
        /// <param name="max_categories">Category情報同期最大数</param>
        /// <returns>同期エラー有無</returns>
        public static bool ExecSyncCategory(SortedList<int, FaceMatchingConfigDetailV4> serverList, SortedList<int, FaceCategoryDetail> categoryList, int max_categories)
        {
            // A return of false means no sync error was reported. True means the error dialog was
            // shown.
            bool retVal = false;
            try
            {
                // The wait cursor is cleared in the finally block on every path, including the
                // early returns.
                Mouse.OverrideCursor = Cursors.Wait;

                // With no servers, nothing is sent and no dialog appears. The method returns true
                // if categories are still present and false if both lists are empty.
                if (serverList.Count <= 0)
                {
                    if (categoryList.Count > 0)
                    {
                        return true; //マスタ情報が残っている場合はFalseのままになるため、ここでこのメソッドからは抜けるように対応
                    }
                    return false;
                }

                // These run once on the calling thread, before any task is started.
                ParameterInfo.FixInitialize();
                XmlConfig.GetXmlConfigInfo(XmlConfig.SRV_PROTCOL);

                // The array is sized to the server count, and iAsyncCount fills it slot by slot.
                Task<bool>[] aryTask = new Task<bool>[serverList.Count];
                //非同期実行数カウント
                int iAsyncCount = 0;
                //Category登録非同期実行
                foreach (KeyValuePair<int, FaceMatchingConfigDetailV4> pair in serverList)
                {
                    // Each lambda captures its own svr. All tasks share the same categoryList and
                    // max_categories.
                    FaceMatchingConfigDetailV4 svr = pair.Value;
                    aryTask[iAsyncCount++] = Task.Factory.StartNew(() =>
                    {
                        return RegistCategoryToFaceServer(svr, categoryList, max_categories);
                    });
                }

                // Blocks the calling thread until every server has answered.
                // RegistCategoryToFaceServer catches its own exceptions, so its tasks end with
                // false rather than faulting.
                Task.WaitAll(aryTask);
                bool CategoryError = false;

                foreach (var item in aryTask)
                {
                    // One failed server marks the whole sync as failed. The dialog does not say
                    // which server failed.
                    if (!item.Result) { CategoryError = true; }
                }

                //Categoryエラーダイアログ
                if (CategoryError)
                {
                    // The cursor is reset before the modal dialog so that the wait cursor is not
                    // shown over it.
                    Mouse.OverrideCursor = null;

                    //'Cateory情報の同期に失敗しました。サーバポートおよびパスワードを確認してください。'
                    String strMsgOpe = Properties.Resources.STR_SYNC_CATEGORY_ERROR;
                    String strBtncolor = Properties.Resources.STR_01_045;
                    UCDialog ucDialog = new UCDialog();
                    ucDialog.AddMessage(strMsgOpe, false);
                    ucDialog.SetBtnName(strBtncolor);
                    ucDialog.ExcIconVisibility(Visibility.Visible);
                    ucDialog.ShowDialog();
                    retVal = true;
                }

            }
            catch (Exception ex)
            {
                // On an exception retVal keeps its current value, and the cursor is still reset by
                // the finally block.
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
            return retVal;

        }

        /// <summary>
        /// 顔照合サーバにカテゴリ情報を登録する
        /// </summary>
        /// <param name="svr">顔照合サーバ</param>
        /// <param name="categoryList">カテゴリ情報リスト</param>
        /// <param name="max_categories">Category情報同期最大数</param>
        /// <returns>登録結果</returns>
        private static bool RegistCategoryToFaceServer(FaceMatchingConfigDetailV4 svr, SortedList<int, FaceCategoryDetail> categoryList, int max_categories)
        {
            try
            {
                //(1)対象ASF900の顔照合エンジンバージョンを取得
                JsonUtil.SetCheckKey(svr.ServerIPAddress);
                int iFMVer = 0;

                // システム情報取得API
                JsonUtil jsonUtil = new JsonUtil();
                dynamic jsonObj = new Codeplex.Data.DynamicJson();
                jsonObj.node_type = "0";
                jsonObj.check_key = JsonUtil.GetCheckKey();
                String param = jsonObj.ToString();

                InterfaceHeader res = new InterfaceHeader();
                // PostJson fills res with the response header. An empty or missing XStatus throws,
                // and the catch block turns that into false.
                jsonUtil.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_SYSTEM_INFO, svr.ServerIPAddress, svr.ServerPort), param, res, false);
                if (FaceMatchingConst.RES_OK != res.XStatus[0])
                {
                    return false;
                }

                // A response without XIFVersion is treated as version 200.
                iFMVer = (res.XIFVersion != null) ? GetFMVerFromVerString(res.XIFVersion[0]) : 200;
                // Every task writes this shared value, so after a sync it holds the version of
                // whichever server wrote last.
                SettingNotifyItem.FMUnitVersion = iFMVer;

                // Below 602 no category request is sent, and the server counts as synced.
                if (iFMVer < 602)
                {
                    //カテゴリー番号1,2の固定カテゴリ情報しかない場合はTrue
                    return true;
                }

                //(2)As900の最大カテゴリ数分のstart_regist_category_infoを追加
                ArrayList tmpRegCategory = new ArrayList();
                List<Int32> lstTarget = new List<Int32>();

                foreach (KeyValuePair<int, FaceCategoryDetail> pair in categoryList)
                {
                    FaceCategoryDetail childItem = pair.Value;

                    // An empty color is sent as "00000000".
                    string strColor = "00000000";
                    if (!string.IsNullOrEmpty(childItem.CateColor))
                    {
                        //カテゴリ情報の色情報は文字列に変換して保持する
                        Int32 intColor = 0;
                        // The color is parsed as a signed decimal Int32 and split into A, R, G and
                        // B bytes. Example: "-16776961" is 0xFF0000FF and gives "FF0000FF". A
                        // value that fails to parse becomes 0, which gives "00000000".
                        Int32.TryParse(childItem.CateColor, out intColor);
                        Byte a = (Byte)((intColor & 0xFF000000L) >> 24 & 0xFFL);
                        Byte r = (Byte)((intColor & 0x00FF0000) >> 16 & 0xFF);
                        Byte g = (Byte)((intColor & 0x0000FF00) >> 8 & 0xFF);
                        Byte b = (Byte)(intColor & 0xFF);
                        strColor = a.ToString("X2") + r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
                    }
                    // Each existing category is sent with requestType "0" together with its id,
                    // name and ARGB hex color.
                    tmpRegCategory.Add(new { requestType = "0", category_id = childItem.CateID.ToString(), category_name = childItem.CateName, category_color = strColor });
                    // A non-numeric CateID becomes 0, so it does not protect any id from the
                    // delete requests below.
                    lstTarget.Add(CommonUtil.GetInt(childItem.CateID));
                }
                // Every id from 1 to max_categories that has no category gets a requestType "3"
                // entry carrying only its id. Example: with a maximum of 5 and categories 1 and 3,
                // ids 2, 4 and 5 are sent as "3". Categories with ids above the maximum are still
                // sent as "0".
                for (int i = 1; i <= max_categories; i++)
                {
                    if (!lstTarget.Contains(i))
                    {
                        tmpRegCategory.Add(new { requestType = "3", category_id = i.ToString() });
                    }
                }

                //(3)顔照合サーバにカテゴリ情報を登録する
                JsonUtil jsonUtil2 = new JsonUtil();
                InterfaceHeader res2 = new InterfaceHeader();
                dynamic jsonObj2 = new Codeplex.Data.DynamicJson();
                // The server receives the configured maximum, not the number of entries sent.
                jsonObj2.category_count = max_categories;
                jsonObj2.check_key = JsonUtil.GetCheckKey();
                jsonObj2.sect_regist = tmpRegCategory.ToArray();
                String param2 = jsonObj2.ToString();

                jsonUtil2.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_REGISTER_CATEGORY_INFO, svr.ServerIPAddress, svr.ServerPort), param2, res2, false);
                // Only RES_OK in the first status counts as success.
                if (FaceMatchingConst.RES_OK == res2.XStatus[0])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }
    }
}
