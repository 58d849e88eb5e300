/*
 * Builds one row of KnowWho match results from a dynamic result item, copying its number,
 * similarity, identity fields, group, gender and face-position values into properties that views
 * can bind to. When the item has an ip_address, the constructor derives a thumbnail URL and starts
 * an asynchronous 120-pixel thumbnail request through JsonUtil. ju_CompGetImage decodes the
 * returned bytes on the UI dispatcher into a frozen BitmapImage held in the FaceThumb dependency
 * property. A failed request restarts through an 80 ms DispatcherTimer, up to three retries.
 * _objJu, _tmrFaceRetry and _intFaceRetryCount are the shared state: the request in flight, the
 * pending retry timer and the retries used so far.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.ComponentModel;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// KnowWho比對資料用のデータクラス
    /// </summary>
    public class KnowWhoData : NotifyPropertyChangedBasePlusDependencyObject
    {
        /// <summary>
        /// The asynchronous thumbnail request in flight; it is set when a request starts and
        /// cleared on completion or by CancelGetImage, so a non-null value means a request may
        /// still be running.
        /// </summary>
        private JsonUtil _objJu;

        /// <summary>
        /// Exposes the derived thumbnail URL, not a local file; setting it raises no change
        /// notification and does not restart a fetch.
        /// </summary>
        public string FaceThumbPath
        {
            get { return _strFaceFilePath; }
            set { this._strFaceFilePath = value; }
        }

        // フェイス画像を保持するプロパティ
        private static readonly DependencyProperty FaceThumbProperty =
            DependencyProperty.Register("FaceThumb",	// プロパティの名前
                                        typeof(BitmapImage),	// プロパティの値の型
                                        typeof(KnowWhoData), // プロパティの値を保持するクラスの型
                                        new PropertyMetadata()); // プロパティのメタデータ

        /// <summary>
        /// Backed by a dependency property, so it notifies bindings without RaisePropertyChanged;
        /// ju_CompGetImage assigns it only inside the UI dispatcher action.
        /// </summary>
        public BitmapImage FaceThumb
        {
            get { return (BitmapImage)this.GetValue(FaceThumbProperty); }
            set { this.SetValue(FaceThumbProperty, value); }
        }

        private string _strFaceFilePath;
        private string _strNo;
        private string _strSimilarity;
        private double _dblSimilarity;
        private string _strName1;
        private string _strName2;
        private string _strName3; 
        private string _strGroup;
        private string _strId;
        private string _strGender;

        /// <summary>
        /// Created lazily on the first failure and set back to null on each tick, so each failure
        /// gets a fresh one-shot timer.
        /// </summary>
        private DispatcherTimer _tmrFaceRetry;
        /// <summary>
        /// Reset to 0 only in the constructor, so retries are counted across the whole life of the
        /// object, not per request.
        /// </summary>
        private int _intFaceRetryCount;

        /// <summary>
        /// The setter raises no change notification, unlike the other string properties, so a bound
        /// view will not update if it changes after construction.
        /// </summary>
        public string No
        {
            get { return _strNo; }
            set { _strNo = value; }
        }
        public string Similarity 
        {
            get { return _strSimilarity; }
            set
            {
                _strSimilarity = value;
                RaisePropertyChanged("Similarity");
            }
        }

        /// <summary>
        /// Read-only and set only by the constructor; it stays 0 when similarity is missing or
        /// cannot be parsed.
        /// </summary>
        public double SimilarityTypeDouble
        {
            get
            {
                return _dblSimilarity;
            }
        }

        
        public string Name1
        {
            get { return _strName1; }
            set
            {
                _strName1 = value;
                RaisePropertyChanged("Name1");
            }
        }
        public string Name2
        {
            get { return _strName2; }
            set
            {
                _strName2 = value;
                RaisePropertyChanged("Name2");
            }
        }
        public string Name3
        {
            get { return _strName3; }
            set
            {
                _strName3 = value;
                RaisePropertyChanged("Name3");
            }
        }
        public string Group
        {
            get { return _strGroup; }
            set
            {
                _strGroup = value;
                RaisePropertyChanged("Group");
            }
        }
        public string ID
        {
            get { return _strId; }
            set
            {
                _strId = value;
                RaisePropertyChanged("ID");
            }
        }
        public string Gender
        {
            get { return _strGender; }
            set
            {
                _strGender = value;
                RaisePropertyChanged("Gender");
            }
        }

        /// <summary>
        /// Passed together with ID on every thumbnail request, whether asynchronous, full-size
        /// fetch or save.
        /// </summary>
        private string _strSrhInfoId;
        /// <summary>
        /// 検索情報ID
        /// </summary>
        public string SearchInfoId
        {
            get { return _strSrhInfoId; }
        }

        /// <summary>
        /// These ten face-geometry values are stored as the raw strings from the item, and only the
        /// constructors can set them.
        /// </summary>
        public string right_eye_x_position { get; private set; }
        public string right_eye_y_position { get; private set; }
        public string left_eye_x_position { get; private set; }
        public string left_eye_y_position { get; private set; }
        public string center_upper_lip_x_position { get; private set; }
        public string center_upper_lip_y_position { get; private set; }
        public string face_x { get; private set; }
        public string face_y { get; private set; }
        public string face_w { get; private set; }
        public string face_h { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="item"></param>
        public KnowWhoData(dynamic item, string srhInfoId, System.Windows.Threading.Dispatcher ui)
        {
            // Stored before the try block, so the dispatcher used by ju_CompGetImage is kept even
            // if parsing later fails.
            UIDispatcher = ui;

            // Any exception in this block is swallowed, so every field after the failing step
            // keeps its default (null or 0) and the object is still created.
            try
            {
                // 検索情報ID
                _strSrhInfoId = srhInfoId;

                // NO
                if (item.IsDefined("data_no"))
                {
                    int i = 0;
                    // Normalises numeric numbers, for example "007" becomes "7"; a value that is
                    // not an integer is kept as given.
                    if (int.TryParse(item.data_no.ToString(), out i))
                    {
                        _strNo = i.ToString();
                    }
                    else
                    {
                        _strNo = item.data_no.ToString();
                    }
                }

                // IP
                if (item.IsDefined("ip_address"))
                {
                    // Takes "host:port" form; "hostA:8080" gives host "hostA" and port "8080", and
                    // a value with no colon falls back to port "80".
                    string fileIpaddressAndTcpport = (string)item.ip_address;

                    string[] arrSplit = fileIpaddressAndTcpport.Split(':');
                    string fileIpaddress = arrSplit[0];
                    string tcpPort = arrSplit.Length > 1 ? arrSplit[1] : "80";
                    string strNoSplitUrlFaceFilePath = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_THUMBNAIL_PERSON_SEARCH,
                                                                                  fileIpaddress,
                                                                                  tcpPort);

                    _strFaceFilePath = strNoSplitUrlFaceFilePath;
                }

                // 類似度
                if (item.IsDefined("similarity"))
                {
                    double d = 0;
                    // "0" gives 0 and "-", "abc" also gives 0 and "-", and any other number is
                    // formatted by GetSimilarityString from the original text; if the key is
                    // absent both fields stay null and 0.
                    if (Double.TryParse(item.similarity.ToString(), out d))	// 文字列として取得できた場合
                    {
                        _dblSimilarity = d; // 数字に変換

                        _strSimilarity = d == 0 ? "-" : CommonUtil.GetSimilarityString(item.similarity.ToString());
                    }
                    else
                    {
                        _dblSimilarity = 0;
                        _strSimilarity = "-";
                    }
                }

                // 身分証No
                if (item.IsDefined("id_no"))
                {
                    // _strId must be set before the thumbnail request below, because the request
                    // sends it as the person identifier.
                    _strId = StringRestriction((string)item.id_no, 20);
                }

                // 氏名１（漢字）
                if (item.IsDefined("name1"))
                {
                    _strName1 = StringRestriction((string)item.name1, 20);
                }

                // 氏名２（フリカナ）
                if (item.IsDefined("name2"))
                {
                    _strName2 = StringRestriction((string)item.name2, 20);
                }

                // 氏名３（ローマ字）
                if (item.IsDefined("name3"))
                {
                    _strName3 = StringRestriction((string)item.name3, 20);
                }

                // グループ
                if (item.IsDefined("group"))
                {
                    // Assigning a dynamic member to a string field converts at run time; if the
                    // value has no implicit conversion to string, the binder throws and the outer
                    // catch skips every later field.
                    _strGroup = item.group;
                }

                // 性別
                if (item.IsDefined("gender"))
                {
                    _strGender = item.gender;
                }

                //顔画像の取得
                if (!(String.IsNullOrEmpty(_strFaceFilePath)))
                {
                    _intFaceRetryCount = 0;

                    _objJu = new JsonUtil();
                    _objJu.CompGetImage += new RunWorkerCompletedEventHandler(ju_CompGetImage);
                    // The 120 here matches DecodePixelWidth in ju_CompGetImage, so the image is
                    // fetched and decoded at the same width.
                    _objJu.GetThumbnailPersonSearchAsync(_strFaceFilePath, _strSrhInfoId, _strId, 120);
                }

                // 顔位置情報
                if (item.IsDefined("right_eye_x_position"))
                {
                    this.right_eye_x_position = item.right_eye_x_position;
                }
                if (item.IsDefined("right_eye_y_position"))
                {
                    this.right_eye_y_position = item.right_eye_y_position;
                }
                if (item.IsDefined("left_eye_x_position"))
                {
                    this.left_eye_x_position = item.left_eye_x_position;
                }
                if (item.IsDefined("left_eye_y_position"))
                {
                    this.left_eye_y_position = item.left_eye_y_position;
                }
                if (item.IsDefined("center_upper_lip_x_position"))
                {
                    this.center_upper_lip_x_position = item.center_upper_lip_x_position;
                }
                if (item.IsDefined("center_upper_lip_y_position"))
                {
                    this.center_upper_lip_y_position = item.center_upper_lip_y_position;
                }
                if (item.IsDefined("face_x"))
                {
                    this.face_x = item.face_x;
                }
                if (item.IsDefined("face_y"))
                {
                    this.face_y = item.face_y;
                }
                if (item.IsDefined("face_w"))
                {
                    this.face_w = item.face_w;
                }
                if (item.IsDefined("face_h"))
                {
                    this.face_h = item.face_h;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// コンストラクタ（デザイン設定用）
        /// </summary>
        /// <param name="face_x"></param>
        /// <param name="face_y"></param>
        /// <param name="face_w"></param>
        /// <param name="face_h"></param>
        public KnowWhoData(string face_x, string face_y, string face_w, string face_h)
        {
            // Sets only the face box, for design-time use; every other field stays null, no
            // dispatcher is stored and no image request is made.
            this.face_x = face_x;
            this.face_y = face_y;
            this.face_w = face_w;
            this.face_h = face_h;
        }

        /// <summary>
        /// 画像取得完了
        /// </summary>
        void ju_CompGetImage(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Cleared first, so CancelGetImage will not try to cancel a worker that has
                // already finished.
                _objJu = null;

                // 非同期戻り値
                byte[] by = (byte[])((object[])e.Result)[0];
                // The result is an object array with the image bytes at index 0 and an ErrResult
                // at index 1; missing bytes or any error count as failure.
                ErrResult err = (ErrResult)((object[])e.Result)[1];

                // 画像が取れなかったのでリトライ
                if (by == null || err != null)
                {
                    // リトライ処理
                    JsonUtil_ImageLoadError(null, null);
                    return;
                }


                // Decoding runs in this action so the BitmapImage is built and FaceThumb is set on
                // the UI dispatcher's thread.
                var act = new Action(() =>
                {
                    try
                    {
                        BitmapImage mainIcon = new BitmapImage();

                        using (MemoryStream ms = new MemoryStream(by))
                        {
                            // ストリームシークを最初に戻す
                            ms.Seek(0, SeekOrigin.Begin);
                            // Imagesrcとして前処理開始
                            mainIcon.BeginInit();
                            // キャッシュオプションはON_LOAD
                            mainIcon.CacheOption = BitmapCacheOption.OnLoad;
                            // 画像のデコードピクセルサイズの設定
                            mainIcon.DecodePixelWidth = 120;
                            // streamの設定
                            mainIcon.StreamSource = ms;

                            // 設定を適用
                            mainIcon.EndInit();
                            // With CacheOption OnLoad the whole stream is read during EndInit, so
                            // the stream can be disposed afterwards; Freeze lets the image be used
                            // from any thread.
                            mainIcon.Freeze();

                            // メモリクローズ
                            ms.Close();
                        }

                        // プロパティに設定
                        this.FaceThumb = mainIcon;

                        // 破棄
                        mainIcon = null;
                    }
                    catch (Exception jue)
                    {
                        Trace.WriteLine("Exception :KnowWhoData GetThumbnailPersonSearchAsyncAction " + jue.ToString());
                    }
                });

                // とりあえずTViewのUIにポストしとく・・
                this.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Loaded, act);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception :KnowWhoData GetThumbnailPersonSearchAsync " + ex.ToString());
            }
        }

        /// <summary>
        /// 画像取得をキャンセル
        /// </summary>
        public void CancelGetImage()
        {
            try
            {
                // Stops and releases the worker only while a request is in flight; calling this
                // after completion, or twice, does nothing.
                if (this._objJu != null)
                {
                    if (_objJu.GetImageBGWorker != null)
                    {
                        _objJu.GetImageBGWorker.CancelAsync();
                        _objJu.GetImageBGWorker.Dispose();
                        _objJu.GetImageBGWorker = null;
                    }

                    this._objJu = null;
                }
            }
            catch (Exception ex)
            {
                // Errors from cancelling go to ExceptionAfterProc instead of reaching the caller.
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// オリジナルイメージを取得する
        /// </summary>
        /// <param name="image">取得した画像を返す</param>
        /// <param name="err">取得時エラーを返す</param>
        public void GetOriginalSizeImage(out BitmapImage image, out ErrResult err)
        {
            // Both outputs start as null, so an exception inside the try leaves image null for the
            // caller.
            err = null;
            image = null;
            try
            {
                JsonUtil ju = new JsonUtil();
                // Synchronous and separate from the cached thumbnail; it uses the same URL, search
                // ID and ID, but with size 0 instead of 120.
                image = ju.GetThumbnailPersonSearch(this._strFaceFilePath, this._strSrhInfoId, this.ID, out err, 0);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// オリジナルイメージを保存する
        /// </summary>
        /// <param name="savePath">画像保存パス</param>
        /// <returns>戻り値無しならNull</returns>
        public ErrResult SaveOriginalSizeImage(string savePath)
        {
            // Null is returned when SaveThumbnailPersonSearch reports no error; exceptions are
            // passed to ExceptionAfterProc and are not turned into an ErrResult.
            ErrResult err = null;
            try
            {
                JsonUtil ju = new JsonUtil();
                err = ju.SaveThumbnailPersonSearch(this._strFaceFilePath, this._strSrhInfoId, this.ID, savePath, 0);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }

            return err;
        }


        /// <summary>
        /// 画像のロードエラー
        /// </summary>
        private void JsonUtil_ImageLoadError(object sender, EventArgs e)
        {
            // The sender and e parameters are ignored, since ju_CompGetImage calls this with nulls
            // just to schedule a retry.
            if (_tmrFaceRetry == null)
            {
                // 80 milliseconds between a failure and the next attempt.
                TimeSpan ts = new TimeSpan(0, 0, 0, 0, 80);
                _tmrFaceRetry = new DispatcherTimer();
                _tmrFaceRetry.Interval = ts;
                _tmrFaceRetry.Tick += new EventHandler(m_tmrMatchingFace_Tick);
            }

            _tmrFaceRetry.Start();
        }


        /// <summary>
        /// 顔情報リトライ タイマー
        /// </summary>
        private void m_tmrMatchingFace_Tick(object sender, EventArgs e)
        {
            //停止
            _tmrFaceRetry.Stop();
            // Dropping the timer lets the next failure create a new one through
            // JsonUtil_ImageLoadError.
            _tmrFaceRetry = null;

            //リトライ
            this._intFaceRetryCount++;
            // The count goes up before the check: failures 1 to 3 each start a retry, and the
            // fourth failure makes it 4 and stops, so at most four requests are made in total.
            if (this._intFaceRetryCount > 3)
            {
                //トレース
                Trace.WriteLine("##### KnowWhoData: Retry out." + this._strFaceFilePath);
                return;
            }

            Trace.WriteLine("##### KnowWhoData: Retry to face image. " + this._strFaceFilePath);
            _objJu = new JsonUtil();
            _objJu.CompGetImage += new RunWorkerCompletedEventHandler(ju_CompGetImage);
            // Sets up the request the same way as the constructor, so the next completion comes
            // back to ju_CompGetImage and can start this cycle again.
            _objJu.GetThumbnailPersonSearchAsync(_strFaceFilePath, _strSrhInfoId, _strId, 120);
        }
    }
}
