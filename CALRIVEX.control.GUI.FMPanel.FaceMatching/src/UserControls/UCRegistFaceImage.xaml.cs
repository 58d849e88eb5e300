/*
 * Launches an external person-registration process from a WPF window and passes it the
 * face-matching settings on its command line. It also lets the user pick the image to register
 * through a file dialog or by drag and drop. ShowDialog and Show share one flow: show an error
 * while the process in UCFaceMatchingBase.hPersonRegistProcess is still alive, join per-server
 * address, port and encrypted key lists, append the cached detail option string from
 * setRegistProcessDetailOption, add image, eye-point and face-rectangle options, then start the
 * process. Only ShowDialog may block until exit and, on exit code 1, refresh personData from the
 * result file. The process handle is static, so every instance shares the one-process limit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.ComponentModel;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRegistFaceImage.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRegistFaceImage :ucDateTimeContainWindow
    {
        /// <summary>
        /// Used as both the dialog Filter and its DefaultExt; the part after the bar limits the
        /// listing to .jpg, .png and .bmp files.
        /// </summary>
        private const string FileExt = "Images(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";

        /// <summary>
        /// Sets s_flg; choosing a file by dialog or by drop clears it again, so the flag holds only
        /// until the next image is picked.
        /// </summary>
        public void SetFlg(bool flg)
        {
            s_flg = flg;
        }

        public ImageSource reSource { get; set; }
        /// <summary>
        /// Selects the launch mode by value: 0 and 3 send the image (-t, -u or -f), 0 and 1 ask for
        /// a result file (-o), 2 and 3 pass an existing id on -i in ShowDialog, and only 1 and 2
        /// make ShowDialog wait for the process.
        /// </summary>
        public int screenClass { get; set; }
        public ImageSource imgSrc { get; set; }

        /// <summary>
        /// Exit code of the registration process, set by ShowDialog only after it has waited; a
        /// value of 1 makes it read the results.
        /// </summary>
        public int resOpe { get; set; }
        /// <summary>
        /// Replaced from the result file when screenClass is 1; for screenClass 2 or 3 ShowDialog
        /// reads its rt_alarm_matching_info_id for -i, so it must not be null in those modes.
        /// </summary>
        public PersonData personData { get; set; }
        public bool evaluation { get; set; }
        /// <summary>
        /// When set, it is sent on -u and its host is compared with each server's FMNodeList, so it
        /// must parse as an absolute Uri; when null, the image in imgSrc is written to a temporary
        /// bitmap instead.
        /// </summary>
        public string uri { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value does not change.
        /// </summary>
        public int ComboSelectIndex
        {
            get { return _comboSelectIndex; }
            set
            {
                _comboSelectIndex = value;
                OnPropertyChanged("ComboSelectIndex");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the event to a local first means a handler removed on another thread between the
        /// null check and the call cannot cause a null reference.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Eye and upper-lip coordinates as text; ShowDialog sends all six together on -e, but only
        /// when right_x is non-empty, and empty ones leave nothing between their commas.
        /// </summary>
        public string right_x { get; set; }
        public string right_y { get; set; }
        public string left_x { get; set; }
        public string left_y { get; set; }
        public string upper_lip_x { get; set; }
        public string upper_lip_y { get; set; }

        /// <summary>
        /// Face rectangle that both launch methods always send on -r; unset values go out as
        /// 0,0,0,0.
        /// </summary>
        public int facePos_x { get; set; }
        public int facePos_y { get; set; }
        public int facePos_w { get; set; }
        public int facePos_h { get; set; }
        private bool s_flg;

        private const Int32 MCT_MAX_DETECT_NUM = 256;

        private const int MinPictureNum = 5;

        private ImageSource[] images;  // 写真画像のソース
        private Border[] borders;       // 写真のボーダー
        private int dataCnt;               // データ個数
        private const int FACE_LIST_SIZE = 88;
        private const int FACE_REGIST_SIZE = 88;

        private Image[] registListImages;
        private Border[] registListBorders;
        private BitmapImage[] initRegImage;  // 登録対象の写真初期表示
        string[] rtAlarmMatchingInfoId;
        string[] orgRtAlarmMatchingInfoId;

        public int registFaces;                         // 表示登録対象写真数
        private int orgRegistFaces;                         // 表示登録対象写真数
        private Boolean isNewFaceAdd = false;
        int registListSelectedIndex = -1;
        int pictureListIndex = -1;
        private int mainFaceIndex;                  // 顔代表写真
        private int orgMainFaceIndex;                  // 顔代表写真
        private string matchingListId;
        private int categoryIndex;
        private RegEye[] eye;                      // 目の位置情報
        private RegEye[] orgEye;

        /// <summary>
        /// When false, ShowDialog returns right after starting the process, without waiting or
        /// reading results.
        /// </summary>
        public bool bRegistProcessExitWait = true;

        private ContextMenu cmenu = null;
        private MenuItem item1;
        private MenuItem item2;
        ContextMenu cmenuNewFace = null;
        MenuItem itemNewFace = null;
        MenuItem item3;
        MenuItem itemNew3;
        public int totalFaces;
        /// <summary>
        /// Static, so one timer is shared by every instance; proceeEndWait stops it and sets it to
        /// null.
        /// </summary>
        private static DispatcherTimer timerProcessEndWait;
        private List<String> ComboItems = new List<String>();
        
        private string _ageTextBoxText = string.Empty;

        /// <summary>
        /// The launch methods write the image under the system temp folder, but only this bare name
        /// is passed on -f and given to File.Delete in proceeEndWait.
        /// </summary>
        private const string imageFileName = "temp.bmp";
        /// <summary>
        /// Relative name passed on -o; ShowDialog reads and deletes it relative to the current
        /// working directory.
        /// </summary>
        private const string resultFileName = "result.txt";

        /// <summary>
        /// Adds the -t switch, but only in the modes that send the image (screenClass 0 or 3).
        /// </summary>
        public bool bFaceSelectList = false;

        private int _comboSelectIndex = 0;
        private int _rtFinalMatchingInfoId = 0;
        private bool _defaultDispFlg = false;

        /// <summary>
        /// Sets the launch defaults: no uri, no -t switch, and waiting enabled.
        /// </summary>
        public UCRegistFaceImage()
        {
            uri = null;
            bFaceSelectList = false;
            bRegistProcessExitWait = true;
        }

        /// <summary>
        /// Runs the registration process rather than opening a window here, and blocks the caller
        /// until it exits only for screenClass 1 or 2 when bRegistProcessExitWait is true.
        /// </summary>
        public void ShowDialog()
        {
            // Only one registration process may run at a time; while the shared one is alive the
            // user gets an error dialog, its window is brought to the front, and nothing is
            // started.
            if (UCFaceMatchingBase.hPersonRegistProcess != null
                    && UCFaceMatchingBase.hPersonRegistProcess.HasExited == false)
            {

                UCDialog dialog = new UCDialog();

                String message = Properties.Resources.STR_PERSON_REGISTRATION_ERR_EXECUTED;
                String buttonName = Properties.Resources.STR_01_045;

                dialog.AddMessage(message, false);
                dialog.SetBtnName(buttonName);
                dialog.Owner = Window.GetWindow(this);
                dialog.ExcIconVisibility(Visibility.Visible);
                dialog.Topmost = true;

                dialog.ShowDialog();

                if (UCFaceMatchingBase.hPersonRegistProcess != null)
                {
                    NativeMethods.SetForegroundWindow(UCFaceMatchingBase.hPersonRegistProcess.MainWindowHandle);
                }

                return;
            }

            string parameter1 = null;    // サーバ情報(DPFMサーバ)
            string parameter2 = null;    // ポート番号(DPFMサーバ)
            string parameter3 = null;    // 暗号鍵
            string parameter5 = null;    // リモートプロセスノード

            // Builds three parallel comma-separated lists, so the n-th address, port and key
            // belong to the n-th server; servers S1 on port 5000 and S2 on port 6000 give -a S1,S2
            // -p 5000,6000. The first pass adds no comma because parameter1 is still null, and
            // appending to null yields just the value.
            foreach (XmlConfig.ServerInfo server in XmlConfig.GetAllServer())
            {
                //パラメータリスト作る
                if (parameter1 != null)
                {
                    parameter1 += ",";
                    parameter2 += ",";
                    parameter3 += ",";
                }

                parameter1 += server.IpAddr;
                parameter2 += server.Port;
                string AkId = string.Empty;
                // AkId is filled by this call and used as the second argument of the AES
                // encryption of the server's key; it is fetched again for each server.
                A9EKM_SME_XT02.AE9K.selpc(1, ref AkId);
                parameter3 += CryptgraphyAES.Encrypt(server.EncryptionKey, AkId);


                //リモートプロセスノードのパラメータ作成
                if (server.FMNodeList != null && uri != null)
                {
                    Uri uriCheck = new Uri(uri);
                    foreach (string fmnode in server.FMNodeList)
                    {
                        if (fmnode == uriCheck.Host && server.IpAddr != fmnode)
                        {
                            //自分自身のFMサーバは除外
                            parameter5 = "{" + server.IpAddr + "," + fmnode + "}";
                            break;
                        }
                    }
                }
            }

            string parameter = "-a " + parameter1;
            parameter += " -p " + parameter2;

            // -k is left out when no key text was produced.
            if (!String.IsNullOrEmpty(parameter3))
            {
                parameter += " -k " + parameter3;
            }
            
            if (!String.IsNullOrEmpty(parameter5))
            {
                parameter += " -n " + parameter5;
            }

            // The detail option string is built only while still null and is then reused by later
            // launches from either method.
            if (processDetailOption == null)
            {
                setRegistProcessDetailOption();
            }
            parameter += " -d " + processDetailOption;

            // Passes the date and time display formats as one comma-joined pair.
            parameter += " -m " + CommonUtil.DayFormatType + "," + CommonUtil.TimeFormatType;

            if (screenClass == 0 || screenClass == 3)
            {
                if (bFaceSelectList == true)
                {
                    parameter += " -t";
                }
                if (uri != null)
                {
                    parameter += " -u " + QuoteArgument(uri);
                }
                else
                {
                    // With no uri, the face in imgSrc is encoded as BMP in memory, reloaded as a
                    // System.Drawing bitmap and saved to the temp folder; imgSrc must be a
                    // BitmapSource, because otherwise the as cast hands null to
                    // BitmapFrame.Create, which throws.
                    MemoryStream ms = new MemoryStream();
                    BmpBitmapEncoder enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(imgSrc as BitmapSource));
                    enc.Save(ms);

                    String tempPath = System.IO.Path.GetTempPath() + imageFileName;
                    System.Drawing.Bitmap bmpTemp = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(ms);
                    bmpTemp.Save(tempPath, ImageFormat.Bmp);
                    bmpTemp.Dispose();

                    parameter += " -f " + imageFileName;
                }
            }
            if (screenClass == 0 || screenClass == 1)
            {
                parameter += " -o " + resultFileName;
            }

            if (screenClass == 2 || screenClass == 3)
            {
                if (!String.IsNullOrEmpty(personData.rt_alarm_matching_info_id))
                {
                    parameter += " -i " + personData.rt_alarm_matching_info_id;
                }
            }

            if (!String.IsNullOrEmpty(right_x))
            {
                string point_param = "{0},{1},{2},{3},{4},{5}";
                parameter += " -e " + String.Format(point_param, right_x, right_y, left_x, left_y, upper_lip_x, upper_lip_y);
            }

            // -h forwards the operation log startup parameter only when one is set.
            if (!String.IsNullOrEmpty(CommonUtil.OpeLogStartUpParameter))
            {
                parameter += " -h " + CommonUtil.OpeLogStartUpParameter;
            }

            parameter += " -r " + facePos_x + "," + facePos_y + "," + facePos_w + "," + facePos_h;

            if (!String.IsNullOrEmpty(CommonUtil.OperationUserName))
            {
                // The user name is quoted so a name with spaces stays one argument.
                parameter += " -x " + QuoteArgument(CommonUtil.OperationUserName);
            }

            CommonUtil.SetCategoryFile();

            // EnableRaisingEvents must be set for Exited to fire, so proceeEnd is called when the
            // process ends. If a process is alive at this point, the method returns without
            // starting another.
            if (UCFaceMatchingBase.hPersonRegistProcess == null ||
                UCFaceMatchingBase.hPersonRegistProcess.HasExited)
            {
                // The -k value is replaced by *** so the encrypted key does not reach the trace
                // log.
                Trace.WriteLine("UCRegistFaceImage ShowDialog" + MaskKeyParameter(parameter, parameter3));

                UCFaceMatchingBase.hPersonRegistProcess = Process.Start(processName, parameter);
                UCFaceMatchingBase.hPersonRegistProcess.EnableRaisingEvents = true;
                UCFaceMatchingBase.hPersonRegistProcess.Exited += new EventHandler(UCFaceMatchingBase.proceeEnd);
            }
            else
            {
                return;
            }

            if (bRegistProcessExitWait == false)
            {
                return;
            }

            // WaitForExit blocks the calling thread with no timeout; every other mode returns
            // right after the start.
            if (screenClass == 1 || screenClass == 2)
            {
                UCFaceMatchingBase.hPersonRegistProcess.WaitForExit();
            }
            else
            {
                return;
            }

            resOpe = UCFaceMatchingBase.hPersonRegistProcess.ExitCode;

            // On exit code 1, screenClass 1 takes the result file's first line as the new person's
            // id. The connection check and detail initialization then run, and screenClass 1 also
            // saves the face image as a temporary JPEG and keeps its location in faceImageUri.
            if (resOpe == 1)
            {
                if (screenClass == 1)
                {
                    // Only the first line is read; an empty file gives ReadLine a null result, so
                    // the id stays null.
                    StreamReader sr = new StreamReader(resultFileName);
                    string s = sr.ReadLine();
                    personData = new PersonData();  // 初期化
                    personData.rt_alarm_matching_info_id = s;
                    sr.Close();
                    sr.Dispose();
                    File.Delete(resultFileName);
                }
                CheckConnectionServer();
                initializesPersonDetail();
                if (screenClass == 1)
                {
                    personData.faceImageUri = SaveAsTempJpeg(personData.faceImage);
                }
            }
        }

        /// <summary>
        /// Tick handler for timerProcessEndWait: it stops the timer and clears the shared field
        /// before blocking until the registration process exits, then deletes the file named by
        /// imageFileName.
        /// </summary>
        private static void proceeEndWait(object sender, EventArgs e)
        {
            timerProcessEndWait.Stop();
            timerProcessEndWait = null;

            UCFaceMatchingBase.hPersonRegistProcess.WaitForExit();
            File.Delete(imageFileName);
        }

        /// <summary>
        /// 本人特定画面 (modal) for one face: registration with evaluation of the eye and lip
        /// points the face search found (UCRTAlarmParts, UCTimeLineIcon).
        /// </summary>
        public static void ShowEvaluation(Window owner, ImageSource face, string uri, string right_x, string right_y,
                                          string left_x, string left_y, string upper_lip_x, string upper_lip_y)
        {
            // screenClass 0 makes the launch send the image and ask for the result file without
            // waiting, and the six point strings go out on -e; with a null uri the face is written
            // to the temporary bitmap.
            UCRegistFaceImage ucimage = new UCRegistFaceImage()
            {
                screenClass = 0,
                imgSrc = face
            };
            ucimage.initializeWindow();
            ucimage.evaluation = true;
            ucimage.uri = uri;
            ucimage.Owner = owner;
            ucimage.right_x = right_x;
            ucimage.right_y = right_y;
            ucimage.left_x = left_x;
            ucimage.left_y = left_y;
            ucimage.upper_lip_x = upper_lip_x;
            ucimage.upper_lip_y = upper_lip_y;
            ucimage.ShowDialog();
        }

        /// <summary>
        /// Builds processDetailOption as 22 comma-separated values in fixed order; optional
        /// settings missing from the XML get fixed defaults, so the count and positions stay the
        /// same either way.
        /// </summary>
        public static void setRegistProcessDetailOption()
        {
            processDetailOption = CommonUtil.GetAsInt("DisplayFaceMaxNum").ToString();
            processDetailOption += "," + CommonUtil.GetAsInt("FaceDetectMaxSize");
            processDetailOption += "," + CommonUtil.GetAsInt("FaceExcessRegion");
            processDetailOption += "," + CommonUtil.GetAsInt("FaceImageEvaluation");
            processDetailOption += "," + CommonUtil.GetAsInt("EyeMove");
            processDetailOption += "," + CommonUtil.GetAsInt("EyesDistance");
            processDetailOption += "," + CommonUtil.GetAsInt("JpegRegist");
            processDetailOption += "," + CommonUtil.GetAsInt("JpegQuality");
            processDetailOption += "," + CommonUtil.GetAsInt("FaceFileSaveLoad");
            // Sensitivity is scaled by 100, so a setting of 0.5 goes out as 50.
            processDetailOption += "," + (CommonUtil.GetAsFloat("AlarmSensitivity") * 100);
            processDetailOption += "," + CommonUtil.GetAsInt("MouseDisp");
            
            if (CommonUtil.CheckXMLInDataExist("FacePosDisp"))
            {
                processDetailOption += "," + CommonUtil.GetAsInt("FacePosDisp");
            }
            else
            {
                processDetailOption += ",0";
            }

            processDetailOption += "," + CommonUtil.GetAsInt("RegistFaceWidth");
            processDetailOption += "," + CommonUtil.GetAsInt("RegistFaceHeight");
            processDetailOption += "," + CommonUtil.GetAsInt("VaridityPeriodHours");

            if (CommonUtil.CheckXMLInDataExist("SimpleRegistSeach"))
            {
                processDetailOption += "," + CommonUtil.GetAsInt("SimpleRegistSeach");
            }
            else
            {
                processDetailOption += ",0";
            }

            // When SimpleRegistEvaluation is absent, the FaceImageEvaluation value is sent again
            // in its place.
            if (CommonUtil.CheckXMLInDataExist("SimpleRegistEvaluation"))
            {
                processDetailOption += "," + CommonUtil.GetAsInt("SimpleRegistEvaluation");
            }
            else
            {
                processDetailOption += "," + CommonUtil.GetAsInt("FaceImageEvaluation");
            }

            if (CommonUtil.CheckXMLInDataExist("ShowSimpleRegistCamSetup"))
            {
                processDetailOption += "," + CommonUtil.GetAsInt("ShowSimpleRegistCamSetup");
            }
            else
            {
                processDetailOption += ",1";
            }

            // The certificate validation result fills the last four positions with the same flag,
            // all 1 or all 0.
            if (CommonUtil.GetCertValidation() == true)
            {
                processDetailOption += ",1";
                processDetailOption += ",1";
                processDetailOption += ",1";
                processDetailOption += ",1";
            }
            else
            {
                processDetailOption += ",0";
                processDetailOption += ",0";
                processDetailOption += ",0";
                processDetailOption += ",0";
            }
        }

        /// <summary>
        /// Same launch as ShowDialog, but it never waits or reads results, always adds -v, and
        /// sends no -i, -e or -h options.
        /// </summary>
        public void Show()
        {
            // Same one-process guard as ShowDialog: an error dialog, the running window brought
            // forward, and no start.
            if (UCFaceMatchingBase.hPersonRegistProcess != null
                    && UCFaceMatchingBase.hPersonRegistProcess.HasExited == false)
            {

                UCDialog dialog = new UCDialog();

                String message = Properties.Resources.STR_PERSON_REGISTRATION_ERR_EXECUTED;
                String buttonName = Properties.Resources.STR_01_045;

                dialog.AddMessage(message, false);
                dialog.SetBtnName(buttonName);
                dialog.Owner = Window.GetWindow(this);
                dialog.ExcIconVisibility(Visibility.Visible);
                dialog.Topmost = true;

                dialog.ShowDialog();

                if (UCFaceMatchingBase.hPersonRegistProcess != null)
                {
                    NativeMethods.SetForegroundWindow(UCFaceMatchingBase.hPersonRegistProcess.MainWindowHandle);
                }

                return;
            }

            string parameter1 = null;    // サーバ情報(DPFMサーバ)
            string parameter2 = null;    // ポート番号(DPFMサーバ)
            string parameter3 = null;    // 暗号鍵
            string parameter5 = null;    // リモートプロセスノード

            // Same parallel address, port and key lists, and the same remote node search, as in
            // ShowDialog.
            foreach (XmlConfig.ServerInfo server in XmlConfig.GetAllServer())
            {
                //パラメータリスト作る
                if (parameter1 != null)
                {
                    parameter1 += ",";
                    parameter2 += ",";
                    parameter3 += ",";
                }

                parameter1 += server.IpAddr;
                parameter2 += server.Port;
                string AkId = string.Empty;
                A9EKM_SME_XT02.AE9K.selpc(1, ref AkId);
                parameter3 += CryptgraphyAES.Encrypt(server.EncryptionKey, AkId);


                //リモートプロセスノードのパラメータ作成
                if (server.FMNodeList != null && uri != null)
                {
                    Uri uriCheck = new Uri(uri);
                    foreach (string fmnode in server.FMNodeList)
                    {
                        if (fmnode == uriCheck.Host && server.IpAddr != fmnode)
                        {
                            //自分自身のFMサーバは除外
                            parameter5 = "{" + server.IpAddr + "," + fmnode + "}";
                            break;
                        }
                    }
                }
            }

            string parameter = "-a " + parameter1;
            parameter += " -p " + parameter2;

            if (!String.IsNullOrEmpty(parameter3))
            {
                parameter += " -k " + parameter3;
            }
            
            if (!String.IsNullOrEmpty(parameter5))
            {
                parameter += " -n " + parameter5;
            }

            if (processDetailOption == null)
            {
                setRegistProcessDetailOption();
            }
            parameter += " -d " + processDetailOption;

            parameter += " -m " + CommonUtil.DayFormatType + "," + CommonUtil.TimeFormatType;

            if (screenClass == 0 || screenClass == 3)
            {
                if (bFaceSelectList == true)
                {
                    parameter += " -t";
                }
                if (uri != null)
                {
                    parameter += " -u " + QuoteArgument(uri);
                }
                else
                {
                    MemoryStream ms = new MemoryStream();
                    BmpBitmapEncoder enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(imgSrc as BitmapSource));
                    enc.Save(ms);

                    String tempPath = System.IO.Path.GetTempPath() + imageFileName;
                    System.Drawing.Bitmap bmpTemp = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(ms);
                    bmpTemp.Save(tempPath, ImageFormat.Bmp);
                    bmpTemp.Dispose();

                    parameter += " -f " + imageFileName;
                }
            }
            if (screenClass == 0 || screenClass == 1)
            {
                parameter += " -o " + resultFileName;
            }

            parameter += " -v";
            parameter += " -r " + facePos_x + "," + facePos_y + "," + facePos_w + "," + facePos_h;

            if (!String.IsNullOrEmpty(CommonUtil.OperationUserName))
            {
                parameter += " -x " + QuoteArgument(CommonUtil.OperationUserName);
            }
            
            CommonUtil.SetCategoryFile();

            // If a process is alive at this point, nothing is started and no message is shown.
            if (UCFaceMatchingBase.hPersonRegistProcess == null ||
                UCFaceMatchingBase.hPersonRegistProcess.HasExited)
            {
                Trace.WriteLine("UCRegistFaceImage ShowDialog" + MaskKeyParameter(parameter, parameter3));

                UCFaceMatchingBase.hPersonRegistProcess = Process.Start(processName, parameter);
                UCFaceMatchingBase.hPersonRegistProcess.EnableRaisingEvents = true;
                UCFaceMatchingBase.hPersonRegistProcess.Exited += new EventHandler(UCFaceMatchingBase.proceeEnd);
            }
        }

        // コマンドライン引数として安全に渡せるようにする
        private static string QuoteArgument(string value)
        {
            // An empty or null value becomes a pair of quotes, so it still counts as one argument.
            if (String.IsNullOrEmpty(value))
            {
                return "\"\"";
            }
            // Without a space, tab or quote the value stays unquoted, and its backslashes need no
            // escaping.
            if (value.IndexOfAny(new char[] { ' ', '\t', '"' }) < 0)
            {
                return value;
            }

            // Follows the Windows command-line parsing rule that backslashes are literal unless
            // they come before a quote: a run of n backslashes before a quote becomes 2n+1 so the
            // quote is kept, and a run at the end is doubled so the closing quote still ends the
            // argument. The value say "hi" becomes "say \"hi\"", and a b\ becomes "a b\\".
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                sb.Append(ch);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        // ログ出力用に暗号鍵を伏せる
        private static string MaskKeyParameter(string parameter, string key)
        {
            // Nothing is masked when there is no key; otherwise each occurrence of -k followed by
            // that exact key text is replaced.
            if (String.IsNullOrEmpty(key))
            {
                return parameter;
            }
            return parameter.Replace(" -k " + key, " -k ***");
        }

        public void initializeWindow()
        {
        }

        /// <summary>
        /// Lets the user pick the image through a file dialog; pictureList_SelectionChanged is
        /// detached while the dialog is open and the chosen file is loaded, so list changes made
        /// then do not run it.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pictureList.SelectionChanged -= new SelectionChangedEventHandler( this.pictureList_SelectionChanged );

                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

                dialog.FileName = "";
                dialog.Filter = UCRegistFaceImage.FileExt;
                dialog.DefaultExt = UCRegistFaceImage.FileExt;

                //初回動作時に親フォルダを表示、２回目以降は前回指定したフォルダを表示
                if( dialogTB.Text != "" )
                {
                    dialog.InitialDirectory = dialogTB.Text;
                }

                bool? result = dialog.ShowDialog();
                // The result is true only when a file was confirmed; cancelling leaves the text
                // box and the image unchanged.
                if( result == true )
                {
                    //ファイルを登録対象ファイルに設定（ファイルパスをテキストボックスに表示）
                    dialogTB.Clear();
                    dialogTB.Text = dialog.FileName;
                    s_flg = false;
                    setRegistFaceImage(dialog.FileName);
                }

            }
            catch( Exception ex )
            {
                // Errors go to ExceptionAfterProc, and the event is marked handled so it goes no
                // further.
                ExceptionAfterProc.AfterProc( ex );
                e.Handled = true;
            }
            finally
            {
                // Removing before adding leaves the handler attached once, whether or not the try
                // block got as far as its own removal.
                pictureList.SelectionChanged -= new SelectionChangedEventHandler( this.pictureList_SelectionChanged );
                pictureList.SelectionChanged += new SelectionChangedEventHandler( this.pictureList_SelectionChanged );
            }
        }

        /// <summary>
        /// Shows the copy effect only when the drag carries files, so other data is refused;
        /// marking the event handled stops further processing of it.
        /// </summary>
        private void textBox1_PreviewDragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetData(DataFormats.FileDrop) != null)
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Takes only the first dropped file and accepts it only when its extension is exactly
        /// .jpg, .png or .bmp; the comparison is case-sensitive, so .JPG is ignored. An empty array
        /// makes path[0] throw, and the catch reports it.
        /// </summary>
        private void textBox1_Drop(object sender, DragEventArgs e)
        {
            try
            {
                String[] path = e.Data.GetData(DataFormats.FileDrop) as String[];
                if (path != null)
                {
                    if (System.IO.Path.GetExtension(path[0]) == ".jpg" || System.IO.Path.GetExtension(path[0]) == ".png" || System.IO.Path.GetExtension(path[0]) == ".bmp" )
                    {
                        dialogTB.Clear();
                        dialogTB.Text = path[0];
                        s_flg = false;
                        setRegistFaceImage(path[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
