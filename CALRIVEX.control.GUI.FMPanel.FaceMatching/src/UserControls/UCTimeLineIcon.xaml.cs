/*
 * Holds one found face and shows it as a tile. SetThumbnailData copies a ThumbnailObjectClass into
 * the properties, and the display setters refresh the labels and tooltip at once. When the context
 * menu opens, its items are shown or hidden from the alarm flag and the permissions, and the play
 * item is rebuilt for the VI servers of the camera. Each menu choice raises an event whose
 * TimelineIconContextMenuEventArgs carries this icon, so handlers read the face from it. A drag
 * packs guid, shot time, image and face area into a DropInfo. guid and shotDate must be set before
 * the menu or a drag is used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCTimeLineIcon.xaml の相互作用ロジック: one face of a search result (timeline or
    /// similarity list) with its context menu (search with this face, set it as search
    /// condition 1/2, filter alarms by it, register it, play the video at its time) and drag and
    /// drop into the search conditions.
    /// </summary>
    public partial class UCTimeLineIcon : UserControl
    {
        /// <summary>
        /// Press position in this control's coordinates; the drag threshold in
        /// UserControl_MouseMove is measured from it.
        /// </summary>
        private Point m_lastMouseDown;
        /// <summary>
        /// Set by SetFaceToAlamEnable and read only when the menu opens, so a change takes effect
        /// at the next opening.
        /// </summary>
        private bool m_alarmSearch;
        /// <summary>
        /// Backing fields of the display properties; the setters write them and then refresh the
        /// label or tooltip built from them.
        /// </summary>
        private string m_similarity;
        private string m_getDate;
        private string m_getTime;
        private string m_gender;
        private string m_age;
        private string m_ethnicity;

        public UCTimeLineIcon()
        {
            InitializeComponent();
        }

        #region イベント

        /// <summary>ContextMenu選択イベント (the sender is the menu item)</summary>
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);

        /// <summary>【この顔で探す】押下</summary>
        public event ContextMenuSelection ThisFaceClickEvent;

        /// <summary>【検索条件１に設定】押下</summary>
        public event ContextMenuSelection ThisFaceTo1ClickEvent;

        /// <summary>【検索条件２に設定】押下</summary>
        public event ContextMenuSelection ThisFaceTo2ClickEvent;

        /// <summary>【この顔でアラームを絞り込む】押下</summary>
        public event ContextMenuSelection ThisFaceToAlarmSearchEvent;

        /// <summary>【この時間を再生する】押下 (VIServerID: the server chosen, 0 with one)</summary>
        public event ContextMenuSelection ThisTimePlayClickEvent;

        /// <summary>本人特定画面クローズイベント定義</summary>
        public delegate void OnFaceRegistWindowClosedDelegate();

        /// <summary>本人特定画面クローズイベント</summary>
        public event OnFaceRegistWindowClosedDelegate OnFaceRegistWindowClosed;

        #endregion

        #region 顔情報

        /// <summary>カメラGUID</summary>
        public string guid { get; set; }
        /// <summary>撮影日時 (local, invariant "yyyy/MM/dd HH:mm:ss")</summary>
        public string shotDate { get; set; }
        /// <summary>撮影日時</summary>
        public DateTime d_shotDate { get; set; }
        /// <summary>撮影日時のキー (yyyyMMddHHmmss): the timeline's column</summary>
        public string keyYMDHMS
        {
            // Fourteen digits with second resolution, so two faces shot within the same second get
            // the same key.
            get { return d_shotDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture); }
        }
        /// <summary>サムネイル画像のURI</summary>
        public string thumbnailUri { get; set; }
        /// <summary>照合時の顔画像のURI</summary>
        public string dropUri { get; set; }
        /// <summary>サムネイル画像</summary>
        public BitmapImage Thumbnail
        {
            // Returns null when the image source is not a BitmapImage, for example before any
            // thumbnail is loaded.
            get { return ThumbnailImage.Source as BitmapImage; }
            set { ThumbnailImage.Source = value; }
        }
        /// <summary>照合時の顔画像 (registered face of an alarm)</summary>
        public BitmapImage DropThumbnail { get; set; }
        /// <summary>登録者ID</summary>
        public string userID { get; set; }
        /// <summary>カテゴリー</summary>
        public string Category { get; set; }
        /// <summary>人種コード</summary>
        public string EthnicityCode { get; set; }
        /// <summary>未登録人物</summary>
        public bool unregist { get; set; }
        /// <summary>再生するVIサーバーID (set from the play menu)</summary>
        public int VIServerID { get; set; }
        /// <summary>右目X座標</summary>
        public string right_x { get; set; }
        /// <summary>右目Y座標</summary>
        public string right_y { get; set; }
        /// <summary>左目X座標</summary>
        public string left_x { get; set; }
        /// <summary>左目Y座標</summary>
        public string left_y { get; set; }
        /// <summary>唇の上部のX座標</summary>
        public string upper_lip_x { get; set; }
        /// <summary>唇の上部のY座標</summary>
        public string upper_lip_y { get; set; }
        /// <summary>顔領域x</summary>
        public string face_x { get; set; }
        /// <summary>顔領域y</summary>
        public string face_y { get; set; }
        /// <summary>顔領域w</summary>
        public string face_w { get; set; }
        /// <summary>顔領域h</summary>
        public string face_h { get; set; }

        /// <summary>類似度 ("0.00", or "-")</summary>
        public string Similarity
        {
            get { return m_similarity; }
            set
            {
                m_similarity = value;
                // The label is updated in the setter, so the value shows as soon as it is
                // assigned.
                SimilarityLabel.Text = value;
            }
        }

        /// <summary>撮影日 (display)</summary>
        public string GetDate
        {
            get { return m_getDate; }
            set
            {
                m_getDate = value;
                // GetDate and GetTime each rebuild the whole label from both fields, so the order
                // in which they are set does not matter.
                SetTimeLabel();
            }
        }

        /// <summary>撮影時刻 (display)</summary>
        public string GetTime
        {
            get { return m_getTime; }
            set
            {
                m_getTime = value;
                SetTimeLabel();
            }
        }

        /// <summary>性別 (display)</summary>
        public string Gender
        {
            get { return m_gender; }
            set
            {
                m_gender = value;
                // Gender, Age and Ethnicity each rebuild the tooltip from all three fields; the
                // last setter called leaves the full text.
                SetToolTip();
            }
        }

        /// <summary>年齢 (display)</summary>
        public string Age
        {
            get { return m_age; }
            set
            {
                m_age = value;
                SetToolTip();
            }
        }

        /// <summary>人種 (display)</summary>
        public string Ethnicity
        {
            get { return m_ethnicity; }
            set
            {
                m_ethnicity = value;
                SetToolTip();
            }
        }

        #endregion

        #region 表示設定

        /// <summary>Main WindowのWindow (owner of the registration window)</summary>
        public Window Owner { get; set; }

        /// <summary>登録メニューを表示するか</summary>
        public bool IsFaceReg { get; set; }

        /// <summary>検索メニューを表示するか</summary>
        public bool IsFaceSearch { get; set; }

        /// <summary>
        /// アラーム検索か: shows the alarm filter item; the search and registration items then
        /// follow IsFaceSearch and IsFaceReg (as the alarm list's menu does), else they all show.
        /// </summary>
        public void SetFaceToAlamEnable(bool enable)
        {
            m_alarmSearch = enable;
            // Only the alarm item is switched here. The other items are recomputed from
            // m_alarmSearch in UserControl_ContextMenuOpening.
            mnu_ThisFaceToAlarm.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>削除済みアラーム表示 (notification_status "1": deleted)</summary>
        public void SetDeletedAlarmVisibility(string notificationStatus)
        {
            // Any other status, null included, hides the deleted label.
            lbl_Deleted.Visibility = "1".Equals(notificationStatus) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>サムネイル取得 (face search: the URI is the thumbnail)</summary>
        public void GetThumbnail()
        {
            // Unlike GetThumbnailAlarm, the URI is loaded as it is, without GetSmallImageUri.
            Thumbnail = new JsonUtil().ConvUriToImage(thumbnailUri);
        }

        /// <summary>サムネイル取得 (alarm search: the matching face, reduced)</summary>
        public void GetThumbnailAlarm()
        {
            JsonUtil ju = new JsonUtil();
            // The URI is first passed through GetSmallImageUri, and the image is loaded from the
            // result.
            Thumbnail = ju.ConvUriToImage(ju.GetSmallImageUri(thumbnailUri));
        }

        /// <summary>照合時の顔画像取得 (reduced)</summary>
        public void GetDropThumbnail()
        {
            JsonUtil ju = new JsonUtil();
            DropThumbnail = ju.ConvUriToImage(ju.GetSmallImageUri(dropUri));
        }

        /// <summary>
        /// Shows one found face (UCTimelinePanel, UCSimilarityPanel): the thumbnail (reduced for an
        /// alarm search), the drop image, the texts and the face points of o; dateFormat and
        /// timeFormat are the panel's display formats.
        /// </summary>
        public void SetThumbnailData(ThumbnailObjectClass o, bool useAlarmSearch, string dateFormat, string timeFormat)
        {
            // Assigned first because GetThumbnail and GetThumbnailAlarm read the field rather than
            // take a parameter.
            this.thumbnailUri = o.s_thumbnail_img_binary;

            if (!useAlarmSearch)
            {
                this.GetThumbnail();
            }
            else
            {
                this.GetThumbnailAlarm();
            }

            if (o.s_drop_img_binary == null)
            {
                // With no drop image, DropThumbnail refers to the same image as the thumbnail,
                // including the reduced one of an alarm search.
                this.DropThumbnail = this.Thumbnail;
            }
            else
            {
                this.dropUri = o.s_drop_img_binary;
                this.GetDropThumbnail();
            }

            //性別表示文言切替
            this.Gender = (o.s_sex == "0") ? Properties.Resources.STR_01_046 : ((o.s_sex == "1") ? Properties.Resources.STR_01_047 : Properties.Resources.STR_01_048);

            //年齢表示文言切替
            this.Age = string.Format(Properties.Resources.STR_01_049, o.s_age);

            //人種表示文言切替
            this.Ethnicity = (o.s_ethnicity == "0") ? Properties.Resources.STR_05_067 : ((o.s_ethnicity == "1") ? Properties.Resources.STR_05_068 : ((o.s_ethnicity == "2") ? Properties.Resources.STR_05_069 : Properties.Resources.STR_05_066));
            // Kept beside the display text for code that needs the raw value. Codes "0", "1" and
            // "2" each map to their own string; any other value maps to STR_05_066.
            this.EthnicityCode = o.s_ethnicity;
            
            // Shown as it comes, without formatting.
            this.Similarity = o.s_degree_of_similarity;
            // Invariant culture keeps separators exactly as the panel's format strings give them.
            this.GetDate = o.d_shot_date.ToString(dateFormat, CultureInfo.InvariantCulture);

            this.GetTime = o.d_shot_date.ToString(timeFormat, CultureInfo.InvariantCulture);
            // Used by keyYMDHMS.
            this.d_shotDate = o.d_shot_date;

            // サマータイムのフラグ対応
            if (o.summertime)
            {
                // Runs after GetTime is set, so the marker is prefixed to the formatted time:
                // "10:15:30" becomes "*10:15:30". The setter refreshes the label again.
                this.GetTime = "*" + this.GetTime;
            }

            // shotDate stays in the server's string form. UserControl_MouseMove parses it back
            // with the invariant culture.
            this.guid = o.s_guid;
            this.shotDate = o.s_shot_date;
            this.thumbnailUri = o.s_thumbnail_img_binary;

            // Same fallback as for DropThumbnail above: with no drop image, the drop URI is the
            // thumbnail URI.
            if (o.s_drop_img_binary == null)
            {
                this.dropUri = o.s_thumbnail_img_binary;
            }
            else
            {
                this.dropUri = o.s_drop_img_binary;
            }

            // userID and Category are copied into the drag data in UserControl_MouseMove.
            this.userID = o.s_user_id;
            this.Category = o.Category;
            // 右目X座標
            this.right_x = o.right_x;
            // 右目Y座標
            this.right_y = o.right_y;
            // 左目X座標
            this.left_x = o.left_x;
            // 左目Y座標
            this.left_y = o.left_y;
            // 唇の上部のX座標
            this.upper_lip_x = o.upper_lip_x;
            // 唇の上部のY座標
            this.upper_lip_y = o.upper_lip_y;
            // 顔位置X座標
            this.face_x = o.face_x;
            // 顔位置Y座標
            this.face_y = o.face_y;
            // 顔位置　横幅
            this.face_w = o.face_w;
            // 顔位置　縦幅
            this.face_h = o.face_h;
        }

        private void SetTimeLabel()
        {
            // Trim drops the joining space while only one of the two parts is set.
            TimeLabel.Text = (m_getDate + " " + m_getTime).Trim();
        }

        private void SetToolTip()
        {
            // string.Join writes a null part as empty, so an unset field leaves a double or
            // trailing space.
            ToolTip = string.Join(" ", new[] { m_gender, m_age, m_ethnicity });
        }

        #endregion

        #region コンテキストメニュー

        private void UserControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // Reads as (!m_alarmSearch) || IsFaceSearch: outside an alarm search the three
                // search items always show.
                Visibility search = !m_alarmSearch || IsFaceSearch ? Visibility.Visible : Visibility.Collapsed;
                mnu_ThisFace.Visibility = search;
                mnu_ThisFaceTo1.Visibility = search;
                mnu_ThisFaceTo2.Visibility = search;
                // an unregistered face has no registration to filter alarms by
                mnu_ThisFaceToAlarm.IsEnabled = !unregist;
                // Also needs the registration permission, whatever the alarm flag says.
                mnu_Regist.Visibility = (!m_alarmSearch || IsFaceReg) && CommonUtil.FaceRegistPermission() ? Visibility.Visible : Visibility.Collapsed;

                // A face camera on two or more VI servers gets a submenu item per server.
                mnu_ThisTimePlay.Items.Clear();
                // MenuItem.Click bubbles from a sub item to its parent. Removing the parent's
                // handler first keeps a sub item click from being handled twice, and it keeps
                // handlers from piling up over repeated openings. Removing a handler that is not
                // attached does nothing.
                mnu_ThisTimePlay.Click -= ThisTimePlay_Click;
                // new Guid throws on null or non-GUID text. The exception goes to
                // ExceptionAfterProc with the play item left empty and the mouse position not
                // stored.
                List<VIInfo.VIServer> servers = VIInfo.GetServersFromCameraAddr(VIInfo.GetFaceCameraIPAddrFromGuid(new Guid(guid)));
                // Each sub item stores its server ID in Tag, and ThisTimePlay_Click reads it back
                // from there.
                if (servers.Count >= 2)
                {
                    foreach (VIInfo.VIServer server in servers)
                    {
                        MenuItem item = new MenuItem() { Header = server.Name, Tag = server.ID };
                        item.Click += ThisTimePlay_Click;
                        mnu_ThisTimePlay.Items.Add(item);
                    }
                }
                else
                {
                    // With zero or one server the parent item handles the click itself. Unless its
                    // Tag holds an int, VIServerID then becomes 0.
                    mnu_ThisTimePlay.Click += ThisTimePlay_Click;
                }

                // popups opened from the menu appear by the mouse
                CommonUtil.SetMousePosition(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        private void ThisFace_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any sender that is not one of the three search items raises the alarm filter
                // event.
                ContextMenuSelection handler = sender == mnu_ThisFace ? ThisFaceClickEvent
                    : sender == mnu_ThisFaceTo1 ? ThisFaceTo1ClickEvent
                    : sender == mnu_ThisFaceTo2 ? ThisFaceTo2ClickEvent
                    : ThisFaceToAlarmSearchEvent;
                if (handler != null)
                {
                    // The arguments carry this icon, so handlers read guid, shot time and face
                    // data from it.
                    handler(sender, new TimelineIconContextMenuEventArgs(e.RoutedEvent, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void ThisTimePlay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem item = sender as MenuItem;
                // VIServerID is set before the event is raised, because handlers read it from the
                // icon passed in the arguments.
                VIServerID = (item != null && item.Tag is int) ? (int)item.Tag : 0;
                if (ThisTimePlayClickEvent != null)
                {
                    ThisTimePlayClickEvent(sender, new TimelineIconContextMenuEventArgs(e.RoutedEvent, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>本人を特定する: the registration window for this face.</summary>
        private void Regist_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any result other than REG_MAX_CHK_INRANGE is shown as an error through its code,
                // and the registration window is not opened.
                string chkRslt = CommonUtil.IsRegistMaxOver();
                if (!FaceMatchingConst.REG_MAX_CHK_INRANGE.Equals(chkRslt))
                {
                    // 最大登録数超過エラー
                    CommonUtil.ShowErrorDialog(new ErrResult(chkRslt), Owner);
                    return;
                }

                // The thumbnail, its URI and the eye and lip points are passed to the registration
                // window.
                UCRegistFaceImage.ShowEvaluation(Owner, Thumbnail, thumbnailUri, right_x, right_y, left_x, left_y, upper_lip_x, upper_lip_y);

                if (OnFaceRegistWindowClosed != null)
                {
                    // Raised once ShowEvaluation has returned, and only if no exception came
                    // before it.
                    OnFaceRegistWindowClosed();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        #endregion

        #region ドラッグ＆ドロップ

        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded in the same coordinate frame as e.GetPosition(this) in
            // UserControl_MouseMove, so the two positions can be compared directly.
            m_lastMouseDown = e.GetPosition(this);
        }

        /// <summary>
        /// Dragging the face hands the search conditions its image, face area and shot time.
        /// </summary>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }
                Point position = e.GetPosition(this);
                // A drag starts as soon as the movement passes the system threshold on either
                // axis. A move shorter than the threshold on both axes is treated as part of a
                // click.
                if (Math.Abs(position.X - m_lastMouseDown.X) < SystemParameters.MinimumHorizontalDragDistance
                    && Math.Abs(position.Y - m_lastMouseDown.Y) < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                // The DropInfo is built from the current properties at drag start, so it holds the
                // values set by SetThumbnailData.
                DropInfo info = new DropInfo();
                // DateTime.Parse throws on a null or unparsable shotDate. The drag then does not
                // start, and the exception goes to ExceptionAfterProc.
                info.v_info = new VideoDropInfo()
                {
                    guid = guid,
                    playDateTime = DateTime.Parse(shotDate, CultureInfo.InvariantCulture),
                };
                info.p_info = new PersonDropInfo()
                {
                    faceImage = Thumbnail,
                    faceImageUri = thumbnailUri,
                    face_x = face_x,
                    face_y = face_y,
                    face_w = face_w,
                    face_h = face_h,
                    userId = userID,
                    Category = Category,
                    unregist = unregist,
                };
                // DoDragDrop returns when the drop ends, so moves meanwhile start nothing
                DragDrop.DoDragDrop(this, info, DragDropEffects.Copy | DragDropEffects.Link);
                // Marked handled so the same move is not processed again once the drop has
                // finished.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        #endregion
    }
}
