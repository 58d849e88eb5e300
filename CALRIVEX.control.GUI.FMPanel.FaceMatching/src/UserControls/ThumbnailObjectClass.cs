/*
 * Holds one face-search result as string fields (image ID, node address, shot time, attributes,
 * similarity, eye and face coordinates, status) plus a few computed properties for binding. The
 * two image properties build a new JsonUtil and convert or fetch on every read, and keep nothing
 * between reads, so each binding refresh repeats the conversion or the node request. keyYMDHMS and
 * keyGUID expose the shot time and s_guid as string keys.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public class ThumbnailObjectClass
    {
        #region Public Members

        ///<summary>画像ID</summary>
        public string s_img_id;
        ///<summary>送信先FMノードアドレス</summary>
        public string s_fm_node_addr;
        ///<summary>検索種別</summary>
        public int i_search_kind;
        ///<summary>全件件数</summary>
        public string s_data_count { get; set; }
        ///<summary>機番</summary>
        public string s_guid { get; set; }
        ///<summary>抽出連番</summary>
        public string s_data_no { get; set; }
        ///<summary>撮影日時</summary>
        public string s_shot_date { get; set; }
        ///<summary>画像取り込み時の日時</summary>
        public DateTime d_shot_date { get; set; }
        ///<summary>年齢</summary>
        public string s_age { get; set; }
        ///<summary>性別</summary>
        public string s_sex { get; set; }
        ///<summary>人種</summary>
        public string s_ethnicity { get; set; }
        ///<summary>類似度</summary>
        public string s_degree_of_similarity { get; set; }
        ///<summary>サムネール画像バイナリ</summary>
        public string s_thumbnail_img_binary { get; set; }
        ///<summary>ドロップ画像バイナリ</summary>
        public string s_drop_img_binary { get; set; }
        ///<summary>登録者</summary>
        public string s_user_id { get; set; }
        ///<summary>ページ数</summary>
        public string PageNum { get; set; }
        ///<summary>リストカテゴリー</summary>
        public string Category { get; set; }
        ///<summary>イメージ</summary>
        public BitmapImage ThumbnailImage
        {
            get
            {
                // A fresh JsonUtil is made on each get, and no image is stored on the instance, so
                // repeated reads repeat the work below.
                JsonUtil jsonUtil = new JsonUtil();
                // When no thumbnail string was filled in, the image is requested from the FM node
                // by s_img_id, i_search_kind and s_fm_node_addr, so those three fields must be set
                // first; an empty but non-null string takes the other branch.
                if (null == s_thumbnail_img_binary)
                {
                    // 画像IDからFMNodeをとる
                    return jsonUtil.GetImageFromFMNodeById(s_img_id, i_search_kind, s_fm_node_addr) ;
                }
                else
                {
                    // Otherwise the stored string goes to ConvUriToImage and the node is not
                    // contacted.
                    return jsonUtil.ConvUriToImage(s_thumbnail_img_binary);
                }

            }
        }
        ///<summary>照合時の顔画像</summary>
        public BitmapImage DropImage
        {
            get
            {
                JsonUtil jsonUtil = new JsonUtil();
                // There is no null branch here, unlike ThumbnailImage: s_drop_img_binary is passed
                // to ConvUriToImage whatever its value.
                return jsonUtil.ConvUriToImage(s_drop_img_binary);
            }
        }
        ///<summary>YMD(H:m:s)</summary>
        public string keyYMDHMS
        {
            get
            {
                // Fixed 14-digit key: four-digit year, then two zero-padded digits each for month,
                // day, 24-hour hour, minute and second, so keys sort in time order as plain
                // strings; the invariant culture keeps digits and calendar the same on every
                // machine.
                return d_shot_date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
        }
        ///<summary>照合機番</summary>
        public string keyGUID
        {
            get
            {
                // Read-only alias that returns s_guid unchanged.
                return s_guid;
            }
        }
        ///<summary>サマータイム調整の有無</summary>
        public bool summertime { get; set; }
        ///<summary>右目X座標</summary>
        public string right_x { get; set; }
        ///<summary>右目Y座標</summary>
        public string right_y { get; set; }
        ///<summary>左目X座標</summary>
        public string left_x { get; set; }
        ///<summary>左目Y座標</summary>
        public string left_y { get; set; }
        ///<summary>唇中の座標</summary>
        public string upper_lip_x { get; set; }
        ///<summary>唇中の座標</summary>
        public string upper_lip_y { get; set; }
        ///<summary>顔領域x</summary>
        public string face_x { get; set; }
        ///<summary>顔領域y</summary>
        public string face_y { get; set; }
        ///<summary>顔領域w</summary>
        public string face_w { get; set; }
        ///<summary>顔領域h</summary>
        public string face_h { get; set; }
        ///<summary>対応状況</summary>
        public string notification_status { get; set; }
        ///<summary>顔検出情報</summary>
        public string detect_status { get; set; }

        #endregion
    }
}
