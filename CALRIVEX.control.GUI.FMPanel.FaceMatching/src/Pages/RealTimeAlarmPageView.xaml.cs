using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using System.Windows.Threading;

using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Server;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Xml.Serialization;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// RealTimeAlarmPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class RealTimeAlarmPageView : ucDateTimeContain
    {
        #region field
        /// <summary>Seconds between two retries of an alarm whose face image was not there yet</summary>
        private const int GET_ALARM_RETRY_INTERVAL = 5;

        /// <summary>Work item of m_lstAalarm that asks for the whole alarm list again</summary>
        private static readonly object RELOAD_ALARM_LIST = new object();

        /// <summary>SDKインタフェース (null until Initialize)</summary>
        private IEngine Sdk { get; set; }

        /// <summary>
        /// Work waiting for the alarm thread, oldest first: received RTAlarm and RTAlarmDel
        /// messages and RELOAD_ALARM_LIST. Guarded by m_objSync.
        /// </summary>
        private List<object> m_lstAalarm = new List<object>();
        private readonly object m_objSync = new object();
        private Thread _thdAlarm = null;

        /// <summary>Received alarms whose matching face has not been seen in the list yet</summary>
        private List<ClsRTAlarmListner.RTAlarm> _lstRetryAlarms = new List<ClsRTAlarmListner.RTAlarm>();
        /// <summary>Retries of the head of _lstRetryAlarms</summary>
        private int _intGetAlarmRetryCount = 0;
        private DispatcherTimer _tmrGetAlarm = null;

        /// <summary>
        /// While true, the next list reload reports failed units in one dialog instead of one
        /// message per unit.
        /// </summary>
        private bool ReserveShowErrDisp = false;

        /// <summary>顔サーバのページ送り情報 (search_info_id / X-Mddb-Session-Id)</summary>
        private string search_info_id = null;
        private string x_Mddb_Session_id = null;

        /// <summary>登録人物一覧 (the caution faces of the alarms are marked in it)</summary>
        public clsRTACategoryPanelItem FaceImageList { get; private set; }

        /// <summary>受信したアラームの詳細 (raised on the UI thread, once per alarm row)</summary>
        public event EventHandler<UCFaceMatchingBase.AlarmNoticeEventArgs> NotifyAlarmDetailsEvent;
        #endregion

        public RealTimeAlarmPageView()
        {
            InitializeComponent();
            FaceImageList = new clsRTACategoryPanelItem();
            FaceImageList.UIDispatcher = this.Dispatcher;
            _tmrGetAlarm = new DispatcherTimer();
            _tmrGetAlarm.Interval = TimeSpan.FromSeconds(GET_ALARM_RETRY_INTERVAL);
            _tmrGetAlarm.Tick += _tmrGetAlarm_Tick;
        }

        /// <summary>
        /// 初期化: the host's engine, the display formats, the alarm list in real-time mode, and
        /// the alarms of the listener from now on. The current alarm list is loaded first.
        /// </summary>
        /// <param name="workspace">ワークスペースインスタンス</param>
        /// <param name="listener">リアルタイムアラーム受信</param>
        public void Initialize(Workspace workspace, ClsRTAlarmListner listener)
        {
            try
            {
                Sdk = SetHostFormat(workspace);

                // 言語・日時表示形式
                int langType = Sdk.LangType, dayType = Sdk.DayType, timeType = Sdk.TimeType;
                uCRTAlarmPanel1.SetCulture(langType);
                uCRTAlarmPanel1.Initialize(workspace, true);
                uCRTAlarmPanel1.SetDayFormat(dayType, timeType);
                // A face registered from the list reloads the registered faces.
                uCRTAlarmPanel1.CautionFaceSearch = FaceImageList.CautionFaceSearch;

                // The first load reports a failed unit in one dialog.
                ReserveShowErrDisp = true;
                ReloadAlarmList();

                listener.RTAlarmReceived += Listener_RTAlarmReceived;
                _thdAlarm = new Thread(AlarmThread);
                _thdAlarm.IsBackground = true;
                _thdAlarm.Start();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// アラーム受信 (listener thread): queued for the alarm thread. An alarm with the path of its
        /// face image also waits in the retry queue until that face shows in the list.
        /// </summary>
        private void Listener_RTAlarmReceived(object sender, RTAlarmEventArgs e)
        {
            lock (m_objSync)
            {
                if (e.Alarm is ClsRTAlarmListner.RTAlarm)
                {
                    ClsRTAlarmListner.RTAlarm alarm = (ClsRTAlarmListner.RTAlarm)e.Alarm;
                    if (!string.IsNullOrEmpty(alarm.fmPath))
                    {
                        AddRetryAlarm(alarm);
                    }
                }
                m_lstAalarm.Add(e.Alarm);
            }
        }

        /// <summary>
        /// リアルタイム警告表示用の一覧を再取得する (queued behind the work already waiting)
        /// </summary>
        private void ReloadAlarmList()
        {
            lock (m_objSync)
            {
                m_lstAalarm.Add(RELOAD_ALARM_LIST);
            }
        }

        /// <summary>
        /// アラーム処理スレッド: takes the work out of m_lstAalarm one item at a time, so that
        /// StartRetryAlarm sees only the work still waiting.
        /// </summary>
        private void AlarmThread()
        {
            while (true)
            {
                object work = null;
                lock (m_objSync)
                {
                    if (m_lstAalarm.Count > 0)
                    {
                        work = m_lstAalarm[0];
                        m_lstAalarm.RemoveAt(0);
                    }
                }
                if (work == null)
                {
                    Thread.Sleep(100);
                    continue;
                }
                try
                {
                    BetweenThreadVariable.Initialize();
                    if (work is ClsRTAlarmListner.RTAlarm)
                    {
                        ExecProcess_RTAlarmAdd((ClsRTAlarmListner.RTAlarm)work);
                    }
                    else if (work is ClsRTAlarmListner.RTAlarmDel)
                    {
                        ExecProcess_RTAlarmDelete((ClsRTAlarmListner.RTAlarmDel)work);
                    }
                    else
                    {
                        ExecProcess_RTAlarmListReload();
                    }
                }
                catch (Exception ex)
                {
                    // Reported on the UI thread, where its dialog can open.
                    Dispatcher.Invoke((Action)(() => ExceptionAfterProc.AfterProc(ex)));
                }
            }
        }

        /// <summary>
        /// リアルタイムアラーム通知処理
        /// </summary>
        /// <param name="alm">アラーム情報</param>
        private void ExecProcess_RTAlarmAdd(ClsRTAlarmListner.RTAlarm? alm)
        {
            // Every failure in this block, including a missing camera, a bad date, a failed POST
            // or a null alm, is rethrown wrapped in FaceMatchingException.
            try
            {
                // The camera GUID is left-padded with '0' to 36 characters so that a shortened
                // GUID string still parses in the Guid constructor.
                Camera cam = (Camera)Sdk.GetEntity(new System.Guid(alm.Value.guid.PadLeft(36, '0')));
                Hashtable hash = new Hashtable();
                hash.Add(alm.Value.guid, cam.Name);

                //カメラGUIDはLIST化する
                ArrayList cameraList = new ArrayList();
                // The request takes a list of camera GUIDs, so the single alarm camera is sent as
                // a one-element list.
                cameraList.Add(alm.Value.guid);

                //Jsonクリエイター
                JsonUtil jc = new JsonUtil();

                //検索情報項目
                x_Mddb_Session_id = null;
                // Session and search ids are cleared so that a new alarm never reuses a search
                // context from an earlier alarm.
                search_info_id = null;

                //照合局から取得する場合は以下でParamを作って呼び出すといいｓ
                string fromTime = string.Empty;
                if (alm.Value.date != null)
                {
                    try
                    {
                        // AlarmSubMinite is negated, so a setting of 5 turns an alarm at 12:00:00
                        // into a search starting at 11:55:00.
                        double subtime = -1.00d * CommonUtil.GetAsInt("AlarmSubMinite");

                        // The alarm date must match "yyyy/MM/dd HH:mm:ss" exactly; anything else
                        // throws and falls through to the raw date.
                        DateTime alarmTime = DateTime.ParseExact(alm.Value.date, "yyyy/MM/dd HH:mm:ss", null);
                        alarmTime = alarmTime.AddMinutes(subtime);
                        // InvariantCulture keeps the '/' separators literal whatever the PC's
                        // regional settings are.
                        fromTime = alarmTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        fromTime = string.Empty;
                    }
                }

                string param = string.Empty;
                if (!string.IsNullOrEmpty(fromTime))
                {
                    param = jc.CreateJsonForRTAlarm("1",
                           fromTime, null, null, search_info_id, null, cameraList);
                }
                else
                {
                    // If the date could not be shifted, the alarm's own date string, or null, is
                    // sent unchanged as the start time.
                    param = jc.CreateJsonForRTAlarm("1", alm.Value.date, null, null, search_info_id, null, cameraList);
                }

                // When no server is configured for the alarm's unit, nothing is fetched or
                // displayed and only the thread exception check runs.
                XmlConfig.ServerInfo? svrinfo = XmlConfig.GetServer(alm.Value.unit);
                if (svrinfo != null)
                {
                    //サーババージョンを取得する
                    int oldSettingFMUnitVersion = 0;
                    oldSettingFMUnitVersion = CommonUtil.SettingNotifyItem.FMUnitVersion;
                    // The shared FMUnitVersion is swapped to this server's version for the request
                    // and restored at the end of this block, even if anything in between throws.
                    CommonUtil.SettingNotifyItem.FMUnitVersion = CommonUtil.GetServerVersion(svrinfo.Value.IpAddr, svrinfo.Value.Port);
                    try
                    {

                    //照合局情報を取得するためのWEB API URL作成
                    string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_ALARM_CROSS_SEARCH, svrinfo.Value.IpAddr,
                                                            svrinfo.Value.Port);

                    // POST送信(JSON形式)
                    InterfaceHeader header = new InterfaceHeader();
                    string result_code = jc.PostJsonStandardWaitTime(url, param, header, x_Mddb_Session_id, false);

                    dynamic resultJson = jc.JsonToDynamicData(result_code);
                    // An NG status is only reported to the operator. Processing goes on and the
                    // response body is still read.
                    if (FaceMatchingConst.RES_NG == header.XStatus[0])
                    {
                        //エラー内容を担当者に通知する
                        int id = 0;
                        int.TryParse(svrinfo.Value.ServerId, out id);
                        CommonUtil.MsgDisplayToOpe(new ErrResult(id, header));
                    }

                    //結果が存在するかどうか確認する
                    dynamic dataCount = (resultJson.data_count is string) ? int.Parse(resultJson.data_count) : resultJson.data_count;
                    // data_count can arrive as a string or as a number, so it is normalised before
                    // this comparison.
                    if (0 < dataCount)
                    {
                        //暗号化キー取得
                        string EncKey = jc.createEncryptKey(svrinfo.Value.EncryptionKey);

                        //ヒットした情報を取得する
                        foreach (var row in resultJson.sect_result)
                        {
                            // With no usable key, the personal fields are displayed exactly as
                            // they were received.
                            if (!string.IsNullOrEmpty(EncKey))
                            {
                                if (row.IsDefined("last_name") && (row.last_name != null))
                                {
                                    // Each field is decrypted only when it is both present and
                                    // non-null, and the value is replaced in the row that is
                                    // displayed.
                                    row.last_name = Utilitys.CryptgraphyAES.Decrypt(row.last_name, EncKey);
                                }
                                if (row.IsDefined("first_name") && (row.first_name != null))
                                {
                                    row.first_name = Utilitys.CryptgraphyAES.Decrypt(row.first_name, EncKey);
                                }
                                if (row.IsDefined("age") && (row.age != null))
                                {
                                    row.age = Utilitys.CryptgraphyAES.Decrypt(row.age, EncKey);
                                }
                                if (row.IsDefined("sex") && (row.sex != null))
                                {
                                    row.sex = Utilitys.CryptgraphyAES.Decrypt(row.sex, EncKey);
                                }
                                if (row.IsDefined("remarks") && (row.remarks != null))
                                {
                                    row.remarks = Utilitys.CryptgraphyAES.Decrypt(row.remarks, EncKey);
                                }
                            }
                        }
                    }

                    Object[] objList = new Object[2] { resultJson, hash };
                    // The panels belong to the UI thread, so every display step is marshalled
                    // through Dispatcher.Invoke, in order and synchronously.
                    Dispatcher.Invoke(new VoidDelegate_Camera(uCRTAlarmPanel1.DispPanel), objList);

                    //顔画像サムネイル表示
                    objList = new Object[1] { uCRTAlarmPanel1.rtaData };
                    Dispatcher.Invoke(new VoidDelegate_CautionFace(FaceImageList.SelectCautionFace), objList);

                    //アラーム詳細表示
                    Dispatcher.Invoke(new VoidDelegate_CautionFace(RecvAlarmDetails), objList);

                    //リアルタイムアラーム開放通知
                    objList[0] = uCRTAlarmPanel1.ReleaseAlarm;
                    // objList is reused here with its first element replaced by the release state.
                    Dispatcher.Invoke(new VoidDelegate_CautionFace(FaceImageList.ReleaseCautionFace), objList);

                    //照合局接続失敗時にリアルタイムアラームを開放したときにリトライする
                    StartRetryAlarm(uCRTAlarmPanel1.rtaData,alm.Value);

                    //再取得用アラーム情報をクリアする
                    uCRTAlarmPanel1.rtaData = null;

                    }
                    finally
                    {
                        //元の値に戻す
                        CommonUtil.SettingNotifyItem.FMUnitVersion = oldSettingFMUnitVersion;
                    }

                }

                //リアルタイム画面でキャッチできなかった例外をスローする
                BetweenThreadVariable.CheckException();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }

        }

    }
}
