/*
 * Loads registered faces into category groups for a panel and tracks which of those people are
 * flagged as alarms. CautionFaceSearch starts one background load (GetPerson) that clears the
 * groups, asks the broker for registered faces, decrypts their fields and images, and adds each
 * person to a group through the UI dispatcher. SelectCautionFace, ReleaseCautionFace and
 * AllReleaseCautionFace queue person IDs in two lists. If no load is running they apply the flags
 * at once; otherwise GetPerson applies them after loading. UIDispatcher must be set before any of
 * these calls, because group and flag changes are made through it.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// Exposes PropertyChanged so that a bound view can follow PartsItems and ColumnCount.
    /// </summary>
    public class clsRTACategoryPanelItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Signature used to marshal PersonSet onto the UI thread through Dispatcher.Invoke with an
        /// object[] argument.
        /// </summary>
        private delegate void PersonSetDelegate(clsRTACategoryPersonItem person);

        /// <summary>
        /// Holds the worker started by CautionFaceSearch. A new thread is created for each load.
        /// </summary>
        Thread _thdSearch      = null;                           // リアルタイム監視スレッド
        /// <summary>
        /// Static, so it is shared by every instance. While one panel is loading, other instances
        /// also queue their alarm changes, and CautionFaceSearch on any instance does nothing.
        /// </summary>
        private static bool _isTheadRunning;                     // リアルタイム監視スレッド用フラグ

        /// <summary>
        /// When this is null, every Invoke below throws, and the failure is only logged by the
        /// surrounding catch.
        /// </summary>
        private Dispatcher _Dispatcher;                                     // UIスレッド適用
        private ObservableCollection<clsRTACategoryPartsItem> _colPartsItems;// 画像／パーツリスト

        /// <summary>
        /// Starts at 3. The setter raises a change only when the value actually differs.
        /// </summary>
        private int  _intColumnCount = 3;               // パネル内列数 

        /// <summary>
        /// IDs stay here across loads, so an ID whose person is not yet shown is flagged once a
        /// later load adds that person. An ID is removed only when its person's IsAlarm turns
        /// false.
        /// </summary>
        private ArrayList _AlarmPersons = new ArrayList();           // アラーム表示PersonID
        /// <summary>
        /// Emptied after every apply, so IDs that match no shown person are dropped rather than
        /// kept.
        /// </summary>
        private ArrayList _ReleaseAlarmPersons = new ArrayList();    // アラーム非表示PersonID

        /// <summary>
        /// Dispatcher
        /// </summary>
        public Dispatcher UIDispatcher
        {
            get
            {
                return _Dispatcher;
            }
            set
            {
                _Dispatcher = value;
            }
        }

        /// <summary>
        /// 画像・パーツリスト
        /// </summary>
        public ObservableCollection<clsRTACategoryPartsItem> PartsItems
        {
            get
            {
                return _colPartsItems;
            }
            set
            {
                if (_colPartsItems != value)
                {
                    _colPartsItems = value;
                    // Compares references, so assigning the same collection again raises nothing.
                    RaisePropertyChanged("PartsItems");
                }
            }
        }

        /// <summary>
        /// 列数
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return _intColumnCount;
            }
            set
            {
                if (_intColumnCount != value)
                {
                    _intColumnCount = value;
                    RaisePropertyChanged("ColumnCount");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        public clsRTACategoryPanelItem()
        {
            _colPartsItems = new ObservableCollection<clsRTACategoryPartsItem>();
        }

        /// <summary>
        /// 警告顔画像検索
        /// </summary>
        public void CautionFaceSearch()
        {
            CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "CautionFaceSearch()");
            // A call made while a load is running is ignored, and no second load is queued.
            if (_isTheadRunning == false)
            { 
                _isTheadRunning = true;

                // A background thread does not keep the process alive if the application exits
                // during a load.
                _thdSearch = new Thread(GetPerson);
                _thdSearch.IsBackground = true;
                _thdSearch.Start();
            }
        }

        /// <summary>
        /// 警告顔詳細
        /// </summary>
        /// <param name="cautionData"></param>
        public void SelectCautionFace(RTAlarmDataList[] cautionData)
        {
            CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "SelectCautionFace()");

            try
            {
                // A null array ends quietly. An empty array just queues nothing.
                if (cautionData == null)
                {
                    //警告顔情報が取得できない時、処理中断
                    return;
                }

                //アラーム表示PersonID保存
                foreach (RTAlarmDataList alarm in cautionData)
                {
                    // ステータスがアラーム
                    if (alarm.detect_status != "1")
                    {
                        // Only entries whose detect_status is not "1" are queued. Repeated IDs are
                        // stored once.
                        if (_AlarmPersons.Contains(alarm.userId) == false)
                        {
                            _AlarmPersons.Add(alarm.userId);
                        }
                    }
                }
                
                // During a load the panel is cleared and rebuilt, so flags set now would be lost.
                // The queued IDs are applied by GetPerson once the persons are added.
                if (_isTheadRunning == false)
                {
                    //アラーム表示ON
                    SetAlarmToPerson();
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "SelectCautionFace() Error Message = " + ex.Message + ""
                                                                                                                          + ", StackTrace = " + ex.StackTrace);
            }
        }

        /// <summary>
        /// アラーム解除
        /// </summary>
        /// <param name="cautionData"></param>
        public void ReleaseCautionFace(RTAlarmDataList[] cautionData)
        {
            CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "DeleteSelectCautionFace()");

            try
            {
                if (cautionData == null)
                {
                    //警告顔情報が取得できない時、処理中断
                    return;
                }

                //アラーム解除PersonID保存
                foreach (RTAlarmDataList alarm in cautionData)
                {
                    // Every entry is queued for release whatever its status. Repeated IDs are
                    // stored once.
                    if (_ReleaseAlarmPersons.Contains(alarm.userId) == false)
                    {
                        _ReleaseAlarmPersons.Add(alarm.userId);
                    }
                }

                if (_isTheadRunning == false)
                {
                    //アラーム解除ON
                    ReleaseAlarmToPerson();
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "DeleteSelectCautionFace() Error Message = " + ex.Message + ""
                                                                                                                           + ", StackTrace = " + ex.StackTrace);
            }
        }

        public void AllReleaseCautionFace(RTAlarmDataList[] cautionData)
        {
            CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "AllReleaseCautionFace()");

            try
            {
                // Copies every currently flagged ID into the release list. The argument is not
                // read.
                foreach (string item in _AlarmPersons)
                {
                    if (_ReleaseAlarmPersons.Contains(item) == false)
                    {
                        _ReleaseAlarmPersons.Add(item);
                    }
                }

                if (_isTheadRunning == false)
                {
                    //アラーム解除ON
                    ReleaseAlarmToPerson();
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "AllReleaseCautionFace() Error Message = " + ex.Message + ""
                                                                                                                          + ", StackTrace = " + ex.StackTrace);
            }
        }

        /// <summary>
        /// アラーム表示ON
        /// </summary>
        private void SetAlarmToPerson()
        {
            CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "SetAlarmToPerson()");

            try
            {
                Action SetAction = (() =>
                {
                    // For each queued ID the search covers every category group, and only the
                    // first matching person in each group is flagged.
                    foreach (string mPersonID in _AlarmPersons)
                    {
                        foreach (clsRTACategoryPartsItem partsItem in PartsItems)
                        {
                            var matchPersons = partsItem.PersonItems.Where(e => (e.PersonID.Equals(mPersonID))).ToArray<clsRTACategoryPersonItem>();

                            if (matchPersons != null && matchPersons.Length != 0)
                            {
                                matchPersons[0].IsAlarm = true;
                            }
                        }
                    }
                });

                // Invoke is synchronous, so the caller waits until the bound collections have been
                // updated on the UI thread.
                this._Dispatcher.Invoke(SetAction);
            }
            catch (Exception ex)
            {
                CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "SetAlarmToPerson() Error Message = " + ex.Message + ""
                                                                                                                        + ", StackTrace = " + ex.StackTrace);
            }
        }

        /// <summary>
        /// アラーム解除ON
        /// </summary>
        private void ReleaseAlarmToPerson()
        {
            CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "ReleaseAlarmToPerson()");

            try
            {
                Action SetAction = (() =>
                {
                    //アラーム解除しているPersonID取得
                    foreach (string mPersonID in _ReleaseAlarmPersons)
                    {
                        // Matching works as in SetAlarmToPerson. Each group's first person with
                        // the ID is unflagged.
                        foreach (clsRTACategoryPartsItem partsItem in PartsItems)
                        {
                            var matchPersons = partsItem.PersonItems.Where(e => (e.PersonID.Equals(mPersonID))).ToArray<clsRTACategoryPersonItem>();

                            if (matchPersons != null && matchPersons.Length != 0)
                            {
                                // If the item reports this IsAlarm change, PsnItem_PropertyChanged
                                // removes the ID from _AlarmPersons.
                                matchPersons[0].IsAlarm = false;
                            }
                        }
                    }
                    // Cleared inside the UI action, after all groups are scanned, so a release is
                    // applied only once.
                    _ReleaseAlarmPersons.Clear();
                });

                this._Dispatcher.Invoke(SetAction);
            }
            catch (Exception ex)
            {
                CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "ReleaseAlarmToPerson() Error Message = " + ex.Message + ""
                                                                                                                          + ", StackTrace = " + ex.StackTrace);
            }
        }

        private void GetPerson()
        {
            // The shared FMUnitVersion setting is saved here and restored in the finally block,
            // because it is overwritten below only to choose the request format.
            bool isErr = false;
            // 登録済み画像一括取得（FMのバージョン取得の結果保存用）
            int saveFMVersion = CommonUtil.SettingNotifyItem.FMUnitVersion;

            try
            {
                // Runs on the UI thread. Each group's person list is emptied before the groups
                // themselves are removed.
                Action ClearAction = (() =>
                {
                    foreach (clsRTACategoryPartsItem item in PartsItems)
                    {
                        item.PersonItems.Clear();
                    }

                    PartsItems.Clear();
                });
                _Dispatcher.Invoke(ClearAction);
                
                JsonUtil jsonUtil = new JsonUtil();

                XmlConfig.ServerInfo brokerInfo = XmlConfig.GetBrokerNode();
                
                // Replaces the shared setting with the version the broker reports. IsOverFMVer5_00
                // reads it on the next line.
                CommonUtil.SettingNotifyItem.FMUnitVersion = CommonUtil.GetServerVersion(brokerInfo.IpAddr, brokerInfo.Port);
                
                string jsonResponse = string.Empty;
                // PostJson fills this header. Its first XStatus entry decides whether the response
                // body is used.
                InterfaceHeader getApiHeader = new InterfaceHeader();
                // Only the request kind argument changes with the server version. Both requests
                // pass 0 as the second argument.
                if (CommonUtil.IsOverFMVer5_00())
                {
                    // FM5.0以降の場合
                    jsonResponse = jsonUtil.CreateJsonForRegistFaceList("4", 0);
                }
                else
                {
                    // FM5.0以前はこれまで通り
                    jsonResponse = jsonUtil.CreateJsonForRegistFaceList("1", 0);     
                }

                string responseData = jsonUtil.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_REGISTERED_IMG2, brokerInfo.IpAddr, brokerInfo.Port),
                                                        jsonResponse, getApiHeader, false);
                
                // On an NG status the error is shown to the operator. Because isErr is set, the
                // else branch below also shows the connection-failure dialog.
                if (FaceMatchingConst.RES_NG == getApiHeader.XStatus[0])
                {
                    ErrResult errResult = new ErrResult(0, getApiHeader);
                    CommonUtil.MsgDisplayToOpe(errResult);

                    isErr = true;
                }

                // On success, queued alarm IDs and then queued release IDs are applied after the
                // persons are added. An ID in both lists therefore ends up released.
                if (isErr == false)
                {
                    dynamic dynamicData = jsonUtil.JsonToDynamicData(responseData);

                    // data_count may arrive as a string or a number. The string form is parsed so
                    // that the zero test below compares numbers.
                    dynamic dataCount = dynamicData.data_count is string ? int.Parse(dynamicData.data_count) : dynamicData.data_count;

                    // A count of zero adds no persons, but the queued alarm and release IDs are
                    // still applied.
                    if (dynamicData != null && dataCount != 0)
                    {
                        // 表示上限
                        int DisplayRowCount = 0;
                        //表示上限数量取得
                        int iMaxRow = CommonUtil.GetAsInt("DisplayFaceMaxNum");

                        // Created once for the whole loop, with no proxy, so downloads go straight
                        // to the image address.
                        WebClient web = new WebClient();
                        web.Proxy = null;

                        // Derived from the broker's configured key. When the result is empty,
                        // neither the text fields nor the images are decrypted.
                        string cryptgraphyKey = jsonUtil.createEncryptKey(brokerInfo.EncryptionKey);

                        // データ数分ループ
                        foreach (dynamic dy in dynamicData.sect_result)
                        {
                            dynamic DynamicDR;

                            // Only entries with display_status "0" are shown, and only they count
                            // toward the display limit.
                            if (dy.display_status == "0")
                            {
                                //表示上限であれば、終了
                                if (DisplayRowCount >= iMaxRow)
                                {
                                    // For example, with a limit of 2, the third displayable entry
                                    // ends the loop. With a limit of 0 nothing is shown.
                                    break;
                                }

                                // Same object as dy, so decrypted values are written back over the
                                // encrypted ones.
                                DynamicDR = dy;

                                // 暗号化項目の復号
                                if (!string.IsNullOrEmpty(cryptgraphyKey))
                                {
                                    // Each field is decrypted only when it is present and not
                                    // null. Missing fields are left as they are.
                                    if (dy.IsDefined("last_name") && DynamicDR.last_name != null)
                                    {
                                        DynamicDR.last_name = CryptgraphyAES.Decrypt(dy.last_name, cryptgraphyKey);
                                    }

                                    if (dy.IsDefined("first_name") && DynamicDR.first_name != null)
                                    {
                                        DynamicDR.first_name = CryptgraphyAES.Decrypt(dy.first_name, cryptgraphyKey);
                                    }

                                    if (dy.IsDefined("age") && DynamicDR.age != null)
                                    {
                                        DynamicDR.age = CryptgraphyAES.Decrypt(dy.age, cryptgraphyKey);
                                    }

                                    if (dy.IsDefined("sex") && DynamicDR.sex != null)
                                    {
                                        DynamicDR.sex = CryptgraphyAES.Decrypt(dy.sex, cryptgraphyKey);
                                    }

                                    if (dy.IsDefined("remarks") && DynamicDR.remarks != null)
                                    {
                                        DynamicDR.remarks = CryptgraphyAES.Decrypt(dy.remarks, cryptgraphyKey);
                                    }
                                }
                                
                                clsRTACategoryPersonItem personItem = new clsRTACategoryPersonItem();
                                personItem.PropertyChanged += PsnItem_PropertyChanged;

                                // First name "A" and last name "B" give "A B". An empty last name
                                // gives "A " trimmed to "A". An empty first name keeps its leading
                                // space, giving " B", because only the end is trimmed.
                                string displayText = (string)DynamicDR.first_name + " " + DynamicDR.last_name;
                                displayText        = displayText.TrimEnd();

                                personItem.IsAlarm = false;

                                // This ID is what the alarm lists are compared against when flags
                                // are applied.
                                personItem.PersonID                = DynamicDR.rt_alarm_matching_info_id;
                                personItem.PersonName              = displayText;
                                
                                string toolTip                     = displayText + System.Environment.NewLine;
                                // With remarks the tooltip is the name, a line break, then the
                                // remarks; without remarks it is the name alone.
                                personItem.ToolTipText             = !string.IsNullOrEmpty(DynamicDR.remarks) ? toolTip + DynamicDR.remarks : displayText;

                                int categoryID = 0;

                                // Text that does not parse leaves 0. A non-zero ID missing from
                                // CategoryList becomes 99, so "7" with no entry maps to 99, while
                                // 0 stays 0 even when unlisted.
                                int.TryParse((string)DynamicDR.category, out categoryID);
                                if (!CommonUtil.CategoryList.ContainsKey(categoryID))
                                {
                                    if (categoryID != 0)
                                    {
                                        categoryID = 99;
                                    }
                                }
                                personItem.CategoryID              = categoryID;

                                //登録済み顔情報取得し、変換
                                MemoryStream resImgBinary = new MemoryStream();
                                BitmapImage bitmapImage = new BitmapImage();
                                MemoryStream memStream = new MemoryStream();

                                try
                                {
                                    // Downloads the image bytes from the address held in
                                    // registered_img_binary.
                                    resImgBinary = new MemoryStream(web.DownloadData(DynamicDR.registered_img_binary));
                                    resImgBinary.Seek(0, SeekOrigin.Begin);
                                    
                                    bitmapImage.BeginInit();
                                    // OnLoad makes EndInit read the whole stream, so the streams
                                    // can be closed right after.
                                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                    if (!string.IsNullOrEmpty(cryptgraphyKey))
                                    {
                                        memStream = CryptgraphyAES.Decrypt(resImgBinary, cryptgraphyKey);
                                        byte[] memBytes = memStream.ToArray();
                                        // The decrypted bytes are copied into a fresh stream that
                                        // becomes the bitmap source.
                                        bitmapImage.StreamSource = new MemoryStream(memBytes);
                                    }
                                    else
                                    {
                                        bitmapImage.StreamSource = resImgBinary;
                                    }

                                    bitmapImage.EndInit();
                                    
                                    // Freezing lets a bitmap created on this worker thread be used
                                    // by the UI thread.
                                    bitmapImage.Freeze();
                                    
                                    //ストリームを閉じる
                                    resImgBinary.Close();
                                    resImgBinary = null;

                                    memStream.Close();
                                    memStream = null;
                                }
                                catch (Exception ex)
                                {
                                    //取得エラーの場合、nullを設定
                                    bitmapImage = null;

                                    // On a download or decode failure the person is still added,
                                    // with a null image.
                                    CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "CautionFaceSearch() err:" + ex.InnerException);
                                }
                                finally
                                {
                                    // Runs after every person's download, not once after the loop.
                                    web.Dispose();
                                }

                                personItem.RegistedImage = bitmapImage;

                                //人物リストに登録済顔情報を追加
                                object[] pObj2 = { personItem };

                                // PersonSet runs synchronously on the UI thread. The shown count
                                // rises only after the person has been added.
                                _Dispatcher.Invoke(new PersonSetDelegate(PersonSet), pObj2);

                                DisplayRowCount++;
                            }
                        }
                    }

                    //アラーム表示ON
                    SetAlarmToPerson();

                    //アラーム解除ON
                    ReleaseAlarmToPerson();
                }
                else
                {
                    //お知らせダイアログ表示
                    //システムエラーが発生しました。サーバへの接続に失敗しました。
                    Action NetErrAction = (() =>
                    {
                        // Built and shown on the UI thread. Because Invoke is synchronous, the
                        // worker waits until the dialog is closed.
                        UCDialog dialog = new UCDialog();
                        //システムエラーが発生しました。
                        dialog.AddMessage(Properties.Resources.STR_01_056, false);
                        //サーバへの接続に失敗しました。
                        dialog.AddMessage(Properties.Resources.STR_01_057, false);
                        //閉じるボタン名を「OK」へ変更
                        dialog.SetBtnName(Properties.Resources.STR_01_045);
                        dialog.ShowDialog();
                    });
                    _Dispatcher.Invoke(NetErrAction);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the load is only logged. The flag below is still reset, so a
                // later CautionFaceSearch can start again.
                CommonUtil.Log("FaceMatchingMonitor", CommonUtil.Level.Debug, "CautionFaceSearch() Error Message = " + ex.Message + ""
                                                                                                                        + ", StackTrace = " + ex.StackTrace);
            }
            finally
            {
                //バージョン保存情報復元
                CommonUtil.SettingNotifyItem.FMUnitVersion = saveFMVersion;
            }

            // Reset only after the finally block, so alarm calls keep queuing until the saved
            // version has been restored.
            _isTheadRunning = false;

            // スレッドのDispatcher終了
            try
            {
                // CurrentDispatcher gets or creates this worker's dispatcher. Queuing a shutdown
                // and then running it makes Run return once the shutdown is processed, which
                // releases the dispatcher tied to this thread.
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.SystemIdle);
                Dispatcher.Run();
            }
            catch
            {

            }

        }
        
        /// <summary>
        /// プロパティ変更時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PsnItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsAlarm changes are handled. Other property changes are ignored.
            if (e.PropertyName.Equals("IsAlarm"))
            {
                var person = (clsRTACategoryPersonItem)sender;

                //非アラームの時、警告リストから削除
                if (person.IsAlarm == false)
                {
                    // Dropping the ID keeps a later SetAlarmToPerson from flagging this person
                    // again.
                    _AlarmPersons.Remove(person.PersonID);
                }
            }
        }

        /// <summary>
        /// 人物リストに登録済顔情報を追加
        /// </summary>
        /// <param name="person"></param>
        private void PersonSet(clsRTACategoryPersonItem person)
        {
            // Runs on the UI thread, since it changes bound collections.
            clsRTACategoryPartsItem partsItem = null;

            //カテゴリーが存在するかチェック
            clsRTACategoryPartsItem[] existCategory = PartsItems.Where(e => (e.CategoryID.Equals(person.CategoryID))).ToArray<clsRTACategoryPartsItem>();

            // The first group with the same CategoryID is reused. Otherwise a new group is
            // appended, so groups appear in the order their categories first occur.
            if (existCategory != null && existCategory.Length != 0)
            {
                //カテゴリーが存在する場合取得
                partsItem = existCategory[0];
            }
            else
            {
                partsItem = new clsRTACategoryPartsItem();
                //人物を格納するリスト作成
                partsItem.PersonItems = new ObservableCollection<clsRTACategoryPersonItem>();

                //カテゴリーIDをリストにセットする
                partsItem.CategoryID = person.CategoryID;
                // Category 0, or 99 when unlisted, gets no name from the lookup.
                if (CommonUtil.CategoryList.ContainsKey(person.CategoryID))
                {
                    partsItem.CategoryName = CommonUtil.CategoryList[person.CategoryID];
                }

                PartsItems.Add(partsItem);
            }

            //パーツリストに人物を格納する
            partsItem.PersonItems.Add(person);
        }

        /// <summary>
        /// プロパティ更新通知
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // Without subscribers the change is not reported.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
