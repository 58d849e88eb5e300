/*
 * Holds one real-time alarm row for WPF display: the matched face, the registered person's
 * details, place, category, area, and flags that show or hide parts of the row. The constructor
 * copies the caller's values, loads either face image from its URI when no image object is passed,
 * freezes what it has, and resolves the category through CommonUtil. When a load raises
 * ImageLoadError, a one-shot DispatcherTimer retries that image, up to ten times per image.
 * CheckAndDispFaceFrame scales the stored face rectangle to the list image size and decides
 * whether the frame shows; it needs RtAlarmListImageSize and the original image size to be set
 * first. ToAlarmMail turns a row into mail data, and the nested Compare class defines row equality
 * by matching-face URI.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Threading;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// Deriving from DependencyObject lets the image and visibility members be dependency
    /// properties, so bound views see their changes; the plain auto-properties raise no change
    /// notification. A DependencyObject is tied to the thread that created it, so GetValue and
    /// SetValue must run on that thread.
    /// </summary>
    public class RTAlarmDataList : DependencyObject
    {
        /// <summary>
        /// Sort key names; each value equals the name of one of the properties below: timestamp,
        /// similarity, name, remarks, userId or place.
        /// </summary>
        public const string SortNameTimestamp = "timestamp";
        public const string SortNameSimilarity = "similarity";
        public const string SortNameName = "name";
        public const string SortNameRemarks = "remarks";
        public const string SortNameUserId = "userId";
        public const string SortNamePlace = "place";
        /// <summary>
        /// Sort direction codes are strings, so callers compare them as text, not as numbers.
        /// </summary>
        public const string SortTypeAsc = "1";
        public const string SortTypeDesc = "2";

        // プロパティ定義
        // 照合対象画像関連
        public string guid { get ; set; }
        /// <summary>
        /// timestampDatetime comes in as its own argument; nothing here derives it from the string
        /// timestamp or checks that the two agree.
        /// </summary>
        public string pageNo { get; set; }
        public string timestamp { get ; set; }
        public DateTime timestampDatetime { get ; set; }
        /// <summary>
        /// Similarity is kept as the received text and is never parsed here.
        /// </summary>
        public string similarity { get; set; }
        /// <summary>
        /// When the constructor gets no image object, it loads the faces from these URIs, and the
        /// retry handlers reload from them.
        /// </summary>
        public string matchingFaceUri { get ; set; }
        public string registeredFaceUri { get ; set; }
        /// <summary>
        /// The registered name matches the wrapper property below. The default is null, which the
        /// property also returns until an image is passed in or loaded.
        /// </summary>
        private static readonly DependencyProperty matchingFaceProperty = DependencyProperty.Register(
                "matchingFace", typeof(BitmapImage), typeof(RTAlarmDataList), new PropertyMetadata(null));

        public BitmapImage matchingFace
        {
            get { return (BitmapImage)GetValue(matchingFaceProperty); }
            set { SetValue(matchingFaceProperty, value); }
        }
        private static readonly DependencyProperty registeredFaceProperty = DependencyProperty.Register(
                "registeredFace", typeof(BitmapImage), typeof(RTAlarmDataList), new PropertyMetadata(null));

        public BitmapImage registeredFace
        {
            get { return (BitmapImage)GetValue(registeredFaceProperty); }
            set { SetValue(registeredFaceProperty, value); }
        }
		
        // 登録対象関連
        public string name { get ; set; }
        /// <summary>
        /// The person fields are copied unchanged from the constructor arguments; nothing here
        /// checks or converts them.
        /// </summary>
        public string age { get ; set; }
        public string gender { get ; set; }
        public string ethnicity { get ; set; }
        public string remarks { get ; set; }
        public string userId { get ; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string orgAge { get; set; }      // 整数値での年齢
        public string genderCode { get; set; }
        public string ethnicityCode { get; set; }

        public string place { get ; set; }

        /*
         *  LIMIT履歴一覧上表示用
         */
        public int categoryFontSize { get; set; }
        /// <summary>
        /// No font size is set by the constructor, so each stays 0 until a caller assigns it.
        /// </summary>
        public int timestampFontSize { get; set; }
        public int placeFontSize { get; set; }
        public int nameFontSize { get; set; }
        public int remarksFontSize { get; set; }
        public int similarityFontSize { get; set; }
        public int areaFontSize { get; set; }

        /// <summary>
        /// Both stay null unless the constructor's category argument parses to a key of
        /// CommonUtil.CategoryList.
        /// </summary>
        public string category { get; set; }    // カテゴリ(定数)
        public string categoryText { get; set; }    // カテゴリ名(文字列)

        public string area { get ; set; }       // 検知エリア

        public string detect_status { get; set; }   // for KMS

        // 顔位置埋め込み時の幅・高さ (for Dialog) 
        private static readonly DependencyProperty LupeVisibilityProperty = DependencyProperty.Register(
                "LupeVisibility", typeof(Visibility), typeof(RTAlarmDataList), new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// The face rectangle in the original matching image is kept as received text;
        /// CheckAndDispFaceFrame parses each part with CommonUtil.GetInt, passing 0 as the
        /// fallback.
        /// </summary>
        public string matching_face_x { get; set; }
        public string matching_face_y { get; set; }
        public string matching_face_w { get; set; }
        public string matching_face_h { get; set; }
        /// <summary>
        /// Pixel size of the matching image, read back only when it is loaded from its URI. Both
        /// stay 0 when an image object is passed in, and a 0 here keeps the face frame hidden.
        /// </summary>
        public int    matching_face_org_size_w { get; set; }
        public int    matching_face_org_size_h { get; set; }
        /// <summary>
        /// The rectangle here is scaled to RtAlarmListImageSize and clipped to it. Only
        /// CheckAndDispFaceFrame writes these values, and they are meaningful only while
        /// FaceRectVisibility is Visible.
        /// </summary>
        public int    m_face_x { get; set; }  // カドで表示するために属性に代入
        public int    m_face_y { get; set; }  // カドで表示するために属性に代入
        public int    m_face_w { get; set; }  // カドで表示するために属性に代入
        public int    m_face_h { get; set; }  // カドで表示するために属性に代入
        /// <summary>
        /// Defaults to Hidden; nothing in this class changes it.
        /// </summary>
        public Visibility LupeVisibility
        {
            get { return (Visibility)GetValue(LupeVisibilityProperty); }
            set { SetValue(LupeVisibilityProperty, value); }
        }

        // 横顔判定用
        public string right_x { get; set; }
        /// <summary>
        /// The constructor does not set these points; they stay null until a caller assigns them.
        /// </summary>
        public string right_y { get; set; }
        public string left_x { get; set; }
        public string left_y { get; set; }
        public string upper_lip_x { get; set; }
        public string upper_lip_y { get; set; }

        // 拡張対応追加 
        public System.Windows.Media.Brush CategoryColor { get ; set ; }

        //10.1.0 ALMの削除対応 追加 start-------------------
        private static readonly DependencyProperty AlmDelVisibilityProperty =
            DependencyProperty.Register("AlmDelVisibility", typeof(Visibility), typeof(RTAlarmDataList),
            new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// Defaults to Hidden; nothing in this class sets it.
        /// </summary>
        public Visibility AlmDelVisibility
        {
            get { return (Visibility)GetValue(AlmDelVisibilityProperty); }
            set { SetValue(AlmDelVisibilityProperty, value); }
        }
        //10.1.0 ALMの削除対応 追加 end---------------------
        
        
        private static readonly DependencyProperty SendMailVisibilityProperty =
            DependencyProperty.Register("SendMailVisibility", typeof(Visibility), typeof(RTAlarmDataList),
            new PropertyMetadata(Visibility.Hidden));

        public Visibility SendMailVisibility
        {
            get { return (Visibility)GetValue(SendMailVisibilityProperty); }
            set { SetValue(SendMailVisibilityProperty, value); }
        }

        private static readonly DependencyProperty FaceRectVisibilityProperty =
            DependencyProperty.Register("FaceRectVisibility", typeof(Visibility), typeof(RTAlarmDataList),
            new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// Only CheckAndDispFaceFrame writes this. Every path there that cannot draw a usable
        /// rectangle, including an exception, leaves it Hidden.
        /// </summary>
        public Visibility FaceRectVisibility
        {
            get { return (Visibility)GetValue(FaceRectVisibilityProperty); }
            set { SetValue(FaceRectVisibilityProperty, value); }
        }


        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public string img_matching_id { get; set; } // 対象顔画像Id - 検知したアラートからの顔画像表示機能で使用する

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public string server_id { get; set; }   // スナップショット画像をロードするのに使用する

        private static readonly DependencyProperty DeletedAlarmVisibilityProperty =
            DependencyProperty.Register("DeletedAlarmVisibility", typeof(Visibility), typeof(RTAlarmDataList),
            new PropertyMetadata(Visibility.Hidden));

        public Visibility DeletedAlarmVisibility
        {
            get { return (Visibility)GetValue(DeletedAlarmVisibilityProperty); }
            set { SetValue(DeletedAlarmVisibilityProperty, value); }
        }

        /// <summary>
        /// Exactly "1" shows the deleted marker and any other text hides it. A null value throws
        /// inside the try and is handed to ExceptionAfterProc.AfterProc, which leaves the
        /// visibility unchanged.
        /// </summary>
        public void SetDeletedAlarmVisibility(string value)
        {
            try
            {
                DeletedAlarmVisibility = value.Equals("1") ? Visibility.Visible : Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
        
        /// <summary>
        /// One side length of the list image, used as the target for both width and height scaling.
        /// Its default of 0 hides the face frame.
        /// </summary>
        public double RtAlarmListImageSize { get; set; }


		/// <summary>
		/// Order matters here: the face coordinates are stored before the matching image is loaded,
		/// because the load calls CheckAndDispFaceFrame, which reads them.
		/// </summary>
		public RTAlarmDataList(string guid,string pageNo, string timestamp, DateTime timestampDateTime, string similarity ,string matchingFaceUri
                               ,string registeredFaceUri ,BitmapImage matchingFace ,BitmapImage registeredFace
                               ,string name, string age ,string gender ,string ethnicity ,string remarks
                               ,string userId, string firstName, string lastName, string orgAge, string genderCode, string ethnicityCode
                               ,string place, string category, string area
                               ,string detect_status
                               ,string face_x ,string face_y,string face_w ,string face_h
             )
		{
            // 照合対象画像関連
            this.guid        = guid;
            this.pageNo      = pageNo;
            this.timestamp   = timestamp;
            this.timestampDatetime = timestampDateTime;
            this.similarity  = similarity;
            this.matchingFaceUri = matchingFaceUri;
            this.registeredFaceUri   = registeredFaceUri;

            this.detect_status = detect_status;

            // 顔位置の埋め込み (for 照合対象画像へのルーペ表示)
            this.matching_face_x = face_x;
            this.matching_face_y = face_y;
            this.matching_face_w = face_w;
            this.matching_face_h = face_h;
            this.matching_face_org_size_w = 0;   // matchingFace が渡されて来ていなくて、URLからロードする場合はDispOneFaceListData() でロードする
            this.matching_face_org_size_h = 0;   // matchingFace が渡されて来ていなくて、URLからロードする場合はDispOneFaceListData() でロードする

            // A passed image takes precedence over its URI. With neither one, matchingFace stays
            // null.
            if (!string.IsNullOrEmpty(matchingFaceUri) && matchingFace == null)
            {
                // START TKT 2416 
                // 顔画像が表示されないケースの再発対策  
                _retryCount_M = 0;  // リトライカウントをクリア
                JsonUtil u = new JsonUtil();
                // The handler is attached only for the duration of the call, so an ImageLoadError
                // raised during ConvUriToImage schedules a retry. The out sizes feed the frame
                // scaling.
                u.ImageLoadError += MatchingFace_ImageLoadError;
                int width =0;
                int height =0;
                this.matchingFace = u.ConvUriToImage(matchingFaceUri, out width, out height);
                matching_face_org_size_w = width;
                matching_face_org_size_h = height;

                // RtAlarmListImageSize is still 0 here, so while IsDispFaceFrameOnAlarm is on this
                // call hides the frame. Only a later call, made after the size is assigned, can
                // show it.
                CheckAndDispFaceFrame();

                u.ImageLoadError -= MatchingFace_ImageLoadError;
                // END TKT 2416 
            }
            else if (matchingFace != null)
            {
                this.matchingFace = matchingFace;
            }

            // Freeze makes the bitmap immutable and usable from other threads. CanFreeze is
            // checked first because Freeze throws on a bitmap that cannot be frozen. Images set
            // later by the retry handlers pass through no such step.
            if (this.matchingFace != null && this.matchingFace.CanFreeze)
            {
                this.matchingFace.Freeze();
            }

            if (!string.IsNullOrEmpty(registeredFaceUri) && registeredFace == null)
            {
                // START TKT 2416 
                // 顔画像が表示されないケースの再発対策  
                _retryCount_R = 0;  // リトライカウントをクリア
                JsonUtil uR = new JsonUtil();
                uR.ImageLoadError += RegisteredFace_ImageLoadError;
                // The registered face is loaded from the URI that GetSmallImageUri returns. Unlike
                // the matching face, no original size is read back.
                this.registeredFace = uR.ConvUriToImage(uR.GetSmallImageUri(registeredFaceUri));
                uR.ImageLoadError -= RegisteredFace_ImageLoadError;
                // END TKT 2416  
            }
            else if (registeredFace != null)
            {
                this.registeredFace = registeredFace;
            }

            if (this.registeredFace != null && this.registeredFace.CanFreeze)
            {
                this.registeredFace.Freeze();
            }

            // 登録対象未登録の場合は空葉が設定される
            this.name       = name;
            this.age        = age;
            this.gender     = gender;
            this.ethnicity  = ethnicity;
            this.remarks    = remarks;
            this.userId     = userId;
            this.firstName  = firstName;
            this.lastName   = lastName;
            this.orgAge     = orgAge;
            this.genderCode     = genderCode;
            this.ethnicityCode = ethnicityCode;

            this.place = place;

            // 拡張対応修正 KMS用にカテゴリ、エリアを追加
            int nCategory;
            // TryParse accepts surrounding spaces and leading zeros, so " 03" becomes 3 and
            // category is stored as "3". Text that does not parse, or a key missing from the list,
            // leaves category, categoryText and CategoryColor null.
            if (int.TryParse(category, out nCategory) && CommonUtil.CategoryList.ContainsKey(nCategory))
            {
                this.categoryText = CommonUtil.CategoryList[nCategory];
                this.category = nCategory.ToString();
                this.CategoryColor = CommonUtil.GetCategoryColor(nCategory);
            }
            this.area       = area;
            this.detect_status = detect_status;
        }

        // START TKT 2416 
        private void RegisteredFace_ImageLoadError(object sender, EventArgs e)
        {
            // The timer is created lazily. A second error before the tick calls Start on the same
            // timer instead of adding another one.
            if (m_tmrRegisteredFace == null)
            {
                TimeSpan myTime = new TimeSpan(0, 0, 0, 0, 50);
                m_tmrRegisteredFace = new DispatcherTimer();
                m_tmrRegisteredFace.Interval = myTime;
                m_tmrRegisteredFace.Tick += new EventHandler(m_tmrRegisteredFace_Tick);
            }
            m_tmrRegisteredFace.Start();
        }

        private DispatcherTimer m_tmrRegisteredFace;
        private int _retryCount_R;

        private void m_tmrRegisteredFace_Tick(object sender, EventArgs e)
        {
            // Stopping and dropping the timer makes each tick fire once; the next ImageLoadError
            // builds a fresh timer.
            m_tmrRegisteredFace.Stop();
            m_tmrRegisteredFace = null;

            // The count is incremented before the check, so ticks 1 through 10 reload and the
            // eleventh gives up. The constructor resets it before the first load.
            if (++_retryCount_R > 10)
            {   // 10回までリトライする
                Trace.WriteLine("##### UCRTAlarmParts: Retry out. (registered face) " + registeredFaceUri);
                return;
            }

            Trace.WriteLine("##### UCRTAlarmParts: Retry to get registered face. " + registeredFaceUri);
            JsonUtil u = new JsonUtil();
            u.ImageLoadError += RegisteredFace_ImageLoadError;
            // A failure here raises ImageLoadError again, which chains the next retry. The
            // reloaded image is assigned without being frozen.
            this.registeredFace = u.ConvUriToImage(u.GetSmallImageUri(registeredFaceUri));
            u.ImageLoadError -= RegisteredFace_ImageLoadError;
        }


        private void MatchingFace_ImageLoadError(object sender, EventArgs e)
        {
            if (m_tmrMatchingFace == null)
            {
                // Same scheme as the registered face, with an 80 ms delay instead of 50 ms.
                TimeSpan myTime = new TimeSpan(0, 0, 0, 0, 80);
                m_tmrMatchingFace = new DispatcherTimer();
                m_tmrMatchingFace.Interval = myTime;
                m_tmrMatchingFace.Tick += new EventHandler(m_tmrMatchingFace_Tick);
            }
            m_tmrMatchingFace.Start();
        }

        private DispatcherTimer m_tmrMatchingFace;
        private int _retryCount_M;

        private void m_tmrMatchingFace_Tick(object sender, EventArgs e)
        {
            m_tmrMatchingFace.Stop();
            m_tmrMatchingFace = null;

            if (++_retryCount_M > 10)
            {   // 10回までリトライする
                Trace.WriteLine("##### UCRTAlarmParts: Retry out. (matching face) " + matchingFaceUri);
                return;
            }

            Trace.WriteLine("##### UCRTAlarmParts: Retry to get matching face. " + matchingFaceUri);
            JsonUtil u = new JsonUtil();
            u.ImageLoadError += MatchingFace_ImageLoadError;
            int width = 0;
            int height = 0;
            // Reloading also refreshes the original size and reruns the frame check, so the frame
            // can appear once the image arrives, provided RtAlarmListImageSize is set.
            matchingFace = u.ConvUriToImage(matchingFaceUri, out width, out height);
            matching_face_org_size_w = width;
            matching_face_org_size_h = height;

            CheckAndDispFaceFrame();

            u.ImageLoadError -= MatchingFace_ImageLoadError;
        }

        // END TKT 2416 

        // START TKT 2441
        public void CheckAndDispFaceFrame()
        {
            // The frame is hidden when the setting is off, when any coordinate text is empty, when
            // there is no image, or when a size is not positive; otherwise the rectangle is scaled
            // and clipped. Example: list size 100, original 400x300, face 200,150,240,90 gives
            // scales 0.25 and 0.333 and a rectangle of 50,50,60,30, whose width is then clipped to
            // 50.
            try
            {
                if (CommonUtil.SettingNotifyItem.IsDispFaceFrameOnAlarm)
                {
                    if (string.IsNullOrEmpty(matching_face_x)
                        || string.IsNullOrEmpty(matching_face_y)
                        || string.IsNullOrEmpty(matching_face_w)
                        || string.IsNullOrEmpty(matching_face_h)
                        || matchingFace == null
                        || this.RtAlarmListImageSize <=0
                        || this.matching_face_org_size_w <= 0
                        || this.matching_face_org_size_h <= 0
                        )
                    {
                        FaceRectVisibility = Visibility.Hidden;
                    }
                    else
                    {
                        // The scales are computed separately per axis, so a non-square original is
                        // stretched onto the square list image. For instance, 100/400 gives 0.25
                        // for the width.
                        double scaleW = this.RtAlarmListImageSize / this.matching_face_org_size_w;
                        double scaleH = this.RtAlarmListImageSize / this.matching_face_org_size_h;

                        // The casts to int truncate, so the scaled rectangle can shrink by up to
                        // one unit on each value.
                        m_face_x = (int)(CommonUtil.GetInt(matching_face_x,0) * scaleW);
                        m_face_y = (int)(CommonUtil.GetInt(matching_face_y,0) * scaleH);
                        m_face_w = (int)(CommonUtil.GetInt(matching_face_w,0) * scaleW);
                        m_face_h = (int)(CommonUtil.GetInt(matching_face_h,0) * scaleH);

                        // A rectangle that truncates to zero width or height, or whose width or
                        // height text GetInt turns into 0, is hidden.
                        if (m_face_w <=0 || m_face_h <=0)
                        {
                            FaceRectVisibility = Visibility.Hidden;
                        }
                        else
                        {
                            // 画像からはみ出た場合は顔矩形を画像内に押し込める
                            if (m_face_x + m_face_w > this.RtAlarmListImageSize)
                            {
                                // Only the right and bottom edges are pulled back inside the
                                // image. For x 50 and width 60 in a 100 image, 50 + 60 = 110
                                // exceeds 100, so the width becomes 100 - 50 = 50.
                                m_face_w = (int)this.RtAlarmListImageSize - m_face_x;
                            }
                            if (m_face_y + m_face_h > this.RtAlarmListImageSize)
                            {
                                m_face_h = (int)this.RtAlarmListImageSize - m_face_y;
                            }

                            FaceRectVisibility = Visibility.Visible;
                        }
                    }
                }
                else
                {
                    FaceRectVisibility = Visibility.Hidden;
                }
            }
            catch
            {
                // Any exception hides the frame instead of propagating to the caller.
                FaceRectVisibility = Visibility.Hidden;
            }
        }
        // END TKT 2441

        /// <summary>
        /// 自動メール用データ: this alarm as the mail thread sends it; the faces as JPEG data only
        /// when withImage (read here, on the thread that owns the images).
        /// </summary>
        public AlarmMail ToAlarmMail(bool withImage)
        {
            // Each image is encoded with ConvImageToBase64 and decoded straight back to bytes. If
            // withImage is false or an image is null, that field is null; the text fields are
            // copied as they are.
            JsonUtil u = new JsonUtil();
            return new AlarmMail
            {
                Guid = guid,
                Timestamp = timestamp,
                Place = place,
                Name = name,
                Remarks = remarks,
                MatchingFaceImage = withImage && matchingFace != null ? Convert.FromBase64String(u.ConvImageToBase64(matchingFace)) : null,
                RegisteredFaceImage = withImage && registeredFace != null ? Convert.FromBase64String(u.ConvImageToBase64(registeredFace)) : null,
            };
        }

		/// <summary>
		/// 比較クラス.
		/// </summary>
		public class Compare : IEqualityComparer<RTAlarmDataList>
		{
			/// <summary>
			/// 照合対象画像URIを比較する.
			/// </summary>
			/// <param name="x">比較1になるオブジェクト.</param>
			/// <param name="y">比較2になるオブジェクト.</param>
			/// <returns>比較結果.</returns>
            public bool Equals(RTAlarmDataList x, RTAlarmDataList y)
            {
                // Rows are equal when their matching-face URIs are equal as strings, so two rows
                // that both have a null URI count as equal. Other fields are ignored, which lets a
                // HashSet or Distinct drop repeated rows for the same image.
                return (x.matchingFaceUri == y.matchingFaceUri);
            }
            /// <summary>
            /// 照合対象画像URIのHash値を取得する.
            /// </summary>
            /// <param name="obj">対象オブジェクト.</param>
            /// <returns>Hash値.</returns>
            public int GetHashCode(RTAlarmDataList obj)
            {
                // Null maps to 0, and equal URIs share a string hash, so hashing agrees with
                // Equals.
                return (obj.matchingFaceUri == null ? 0 : obj.matchingFaceUri.GetHashCode());
            }
		}
    }
}
