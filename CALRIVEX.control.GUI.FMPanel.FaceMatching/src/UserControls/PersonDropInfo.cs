/*
 * Carries the face half of a drag-and-drop payload (DropInfo.p_info): the face image and its URI,
 * the face position, and the registered person's details. The unregist flag marks a face that is
 * not registered, and a search control refuses such a face.
 */
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// ドラッグ＆ドロップで渡す顔の情報
    /// </summary>
    public class PersonDropInfo
    {
        /// <summary>顔画像</summary>
        public BitmapImage faceImage { get; set; }
        /// <summary>顔画像のURI</summary>
        public string faceImageUri { get; set; }
        /// <summary>顔の位置</summary>
        public string face_x { get; set; }
        /// <summary>
        /// Together with face_x these give the face's position and size, all held as strings, so
        /// numeric use has to parse them.
        /// </summary>
        public string face_y { get; set; }
        public string face_w { get; set; }
        public string face_h { get; set; }
        /// <summary>名前</summary>
        public string name { get; set; }
        /// <summary>年齢</summary>
        public string age { get; set; }
        /// <summary>性別コード</summary>
        public string sex { get; set; }
        /// <summary>備考</summary>
        public string remarks { get; set; }
        /// <summary>登録者</summary>
        public string userId { get; set; }
        /// <summary>カテゴリー</summary>
        public string Category { get; set; }
        /// <summary>未登録の顔 (a search control refuses it)</summary>
        public bool unregist { get; set; }
    }
}
