/*
 * Carries the face data that a timeline icon, a video timeline icon, an alarm entry or the
 * registration panel hands to a routed context-menu event: thumbnail and reference images with
 * their URIs, play time, GUID, face rectangle strings, the alarm record and a server ID. Each
 * constructor fills only the subset its source offers and leaves the rest at their defaults (null,
 * DateTime.MinValue, 0), so handlers must check which fields are set. Most constructors wrap any
 * failure in FaceMatchingException.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// FMタイムラインコンテキストメニュークリックイベント引数
    /// </summary>
    public class TimelineIconContextMenuEventArgs : RoutedEventArgs
    {
        #region Public Members

        /// <summary>サムネイル画像</summary>
        public BitmapImage ThumbnailImg { get; private set; }
        /// <summary>リモートURI</summary>
        public string ThumbnailUri { get; private set; }
        /// <summary>選択しているサムネイルに対応する比照顔画像</summary>
        public BitmapImage RegisteredThumbnailImg { get; private set; }
        /// <summary>リモートURI</summary>
        public string RegisteredThumbnailUri { get; private set; }
        /// <summary>再生日時</summary>
        public DateTime PlayDateTime { get; private set; }
        /// <summary>対象GUID</summary>
        public string PlayGuid { get; private set; }
        /// <summary>顔領域x</summary>
        public string face_x { get; set; }
        /// <summary>顔領域y</summary>
        public string face_y { get; set; }
        /// <summary>顔領域w</summary>
        public string face_w { get; set; }
        /// <summary>顔領域h</summary>
        public string face_h { get; set; }
        /// <summary>
        /// RTアラーム情報インスタンス
        /// </summary>
        public RTAlarmDataList AlarmInfo { get; private set; }
        /// <summary>VIサーバーID</summary>
        public int VIServerID { get; set; }

        #endregion

        /// <summary>
        /// イベント引数コンストラクタ
        /// </summary>
        /// <param name="e">ルーティングイベント</param>
        /// <param name="thumbnail">サムネイル画像</param>
        /// <param name="thumbnailUri">サムネイルURI</param>
        /// <param name="playDateTime">再生日時</param>
        /// <param name="playGuid">対象GUID</param>
        /// <param name="face_x">顔領域x</param>
        /// <param name="face_y">顔領域y</param>
        /// <param name="face_w">顔領域w</param>
        /// <param name="face_h">顔領域h</param>
        /// <param name="viserverID">VIサーバーID</param>
        public TimelineIconContextMenuEventArgs(RoutedEvent e, BitmapImage thumbnail, string thumbnailUri, DateTime playDateTime,string playGuid,
            string face_x , string face_y ,string face_w,string face_h, int viserverID ) :
            base(e)
        {
            // This overload passes the routed event to base(e), which attaches it
            // to these arguments. RegisteredThumbnailImg and AlarmInfo stay null.
            try
            {
                this.ThumbnailImg = thumbnail;
                this.ThumbnailUri = thumbnailUri;
                this.PlayDateTime = playDateTime;
                this.PlayGuid = playGuid;
                this.face_x = face_x;
                this.face_y = face_y;
                this.face_w = face_w;
                this.face_h = face_h;
                this.VIServerID = viserverID;
            }
            catch (Exception ex)
            {
                // Any exception from the assignments is rethrown as FaceMatchingException wrapping
                // the original.
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// イベント引数コンストラクタ (a face set as search condition: image, URI and shot time)
        /// </summary>
        /// <param name="e">ルーティングイベント</param>
        /// <param name="thumbnail">サムネイル画像</param>
        /// <param name="thumbnailUri">サムネイルURI</param>
        /// <param name="playDateTime">再生日時</param>
        public TimelineIconContextMenuEventArgs(RoutedEvent e, BitmapImage thumbnail, string thumbnailUri, DateTime playDateTime) :
            base(e)
        {
            // No try block here; RegisteredThumbnailImg, the URIs of the reference image,
            // PlayGuid, the face fields, AlarmInfo and VIServerID keep their defaults (null, or 0
            // for VIServerID).
            this.ThumbnailImg = thumbnail;
            this.ThumbnailUri = thumbnailUri;
            this.PlayDateTime = playDateTime;
        }

        /// <summary>
        /// イベント引数コンストラクタ
        /// </summary>
        /// <param name="e">ルーティングイベント</param>
        /// <param name="icon">対象アイコン</param>
        public TimelineIconContextMenuEventArgs(RoutedEvent e, UCTimeLineIcon icon) :
            base(e)
        {
            try
            {
                // A null icon throws on this first read and surfaces as FaceMatchingException from
                // the catch below.
                this.ThumbnailImg = icon.Thumbnail;
                this.ThumbnailUri = icon.thumbnailUri;
                this.RegisteredThumbnailImg = icon.DropThumbnail;
                this.RegisteredThumbnailUri = icon.dropUri;
                // shotDate is parsed with the invariant culture, so its text must be in a
                // culture-neutral layout; a null or unparsable string throws here and the whole
                // construction fails.
                this.PlayDateTime = DateTime.Parse(icon.shotDate, System.Globalization.CultureInfo.InvariantCulture);
                this.PlayGuid = icon.guid;
                this.face_x = icon.face_x;
                this.face_y = icon.face_y;
                this.face_w = icon.face_w;
                this.face_h = icon.face_h;
                this.VIServerID = icon.VIServerID;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }
        public TimelineIconContextMenuEventArgs(RoutedEvent e, UCVideoTimeLineIcon icon) :
            base(e)
        {
            try
            {
                // Source is cast to BitmapImage: a null Source gives a null thumbnail, but any
                // other ImageSource type throws InvalidCastException, which is wrapped below.
                this.ThumbnailImg = (BitmapImage)icon.ThumbnailImage.Source;
                // URIs are set to empty strings rather than left null, while the face rectangle
                // and VIServerID stay unset for this source.
                this.ThumbnailUri = "";
                this.RegisteredThumbnailImg = null;
                this.RegisteredThumbnailUri = "";
                this.PlayDateTime = DateTime.Parse(icon.shotDate, System.Globalization.CultureInfo.InvariantCulture);
                this.PlayGuid = icon.guid;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// イベント引数コンストラクタ
        /// </summary>
        /// <param name="e">ルーティングイベント</param>
        /// <param name="mitem">RTアラーム情報</param>
        public TimelineIconContextMenuEventArgs(RoutedEvent e, RTAlarmDataList mitem) :
            base(e)
        {
            try
            {
                // Images, URIs, timestamp and GUID are copied out of the alarm entry, and the
                // entry itself is kept as AlarmInfo so handlers can reach its other fields.
                this.ThumbnailImg = mitem.matchingFace;
                this.ThumbnailUri = mitem.matchingFaceUri;
                this.RegisteredThumbnailImg = mitem.registeredFace;
                this.RegisteredThumbnailUri = mitem.registeredFaceUri;
                this.PlayDateTime = mitem.timestampDatetime;
                this.PlayGuid = mitem.guid;
                this.AlarmInfo = mitem;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 登録パネルから迷探者スタンバイイベント
        /// </summary>
        /// <param name="e">ルーティングイベント</param>
        /// <param name="thumbnail">サムネイル画像</param>
        /// <param name="user">登録者</param>
        /// <param name="category">対象カテゴリ</param>
        /// <param name="drpUri">ドロップ画像URI</param>
        public TimelineIconContextMenuEventArgs(RoutedEvent e, BitmapImage thumbnail, string user, string category, string drpUri) :
            base(e)
        {
            try
            {
                // Only AlarmInfo is filled: a new RTAlarmDataList built from the current local
                // time, the drop URI, the thumbnail, the user and the category, with empty strings
                // and one null elsewhere; ThumbnailImg, both URIs and PlayDateTime of these
                // arguments stay at their defaults.
                AlarmInfo = new RTAlarmDataList("","","",DateTime.Now,"","",drpUri,null,thumbnail,"","","","","",user,"","","","","","",category,"","","","","","");
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }
    }
}
