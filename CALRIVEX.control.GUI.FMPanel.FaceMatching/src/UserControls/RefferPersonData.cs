using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// One row of the registered-person list; registTime holds the formatted text of registDateTime
    /// for display.
    /// </summary>
    public sealed class RefferPersonData
    {
        /// <summary>
        /// 顔ユーザーID
        /// </summary>
        public string user_id { get; set; }

        /// <summary>
        /// 顔画像
        /// </summary>
        public BitmapImage faceImage { get; set; }

        /// <summary>
        /// 顔検出画像URI
        /// </summary>
        public string faceImageUri { get; set; }

        /// <summary>
        /// 登録時間
        /// </summary>
        public string registTime { get; set; }

        /// <summary>
        /// 登録時間
        /// </summary>
        public System.DateTime registDateTime { get; set; }

        /// <summary>
        /// 名前
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 年齢
        /// </summary>
        public string age { get; set; }

        /// <summary>
        /// 年齢
        /// </summary>
        public string _age { get; set; }

        /// <summary>
        /// 性別
        /// </summary>
        public string gender { get; set; }

        /// <summary>
        /// 性別
        /// </summary>
        public string _gender { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        public string remarks { get; set; }

        /// <summary>
        /// カテゴリ
        /// </summary>
        public string category { get; set; }

        /// <summary>
        /// エリア
        /// </summary>
        public string area { get; set; }

        /// <summary>
        /// エリアツールチップ
        /// </summary>
        public string areaToolTip { get; set; }

        /// <summary>
        /// 想起率
        /// </summary>
        public string Matching { get; set; }

        /// <summary>
        /// 感度
        /// </summary>
        public string sensitivity { get; set; }

        /// <summary>
        /// 検出位置X
        /// </summary>
        public string face_x { get; set; }

        /// <summary>
        /// 検出位置Y
        /// </summary>
        public string face_y { get; set; }

        /// <summary>
        /// 検出位置W
        /// </summary>
        public string face_w { get; set; }

        /// <summary>
        /// 検出位置H
        /// </summary>
        public string face_h { get; set; }

        /// <summary>
        /// ダミーコンストラクタ
        /// </summary>
        public RefferPersonData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="user_id">顔登録ID</param>
        /// <param name="faceImage">検出顔画像ビットマップ</param>
        /// <param name="faceImageUri">検出顔画像URI</param>
        /// <param name="registTime">登録時間</param>
        /// <param name="registDateTime">登録日時</param>
        /// <param name="name">登録氏名</param>
        /// <param name="age">登録年齢</param>
        /// <param name="_age">検索用登録年齢</param>
        /// <param name="gender">性別</param>
        /// <param name="_gender">検索用性別</param>
        /// <param name="rMarks">登録人物備考</param>
        /// <param name="category_num">登録人物カテゴリ</param>
        /// <param name="area">表示用追加エリア</param>
        /// <param name="sensitivity">登録人物感度</param>
        /// <param name="_face_x">検出顔位置X</param>
        /// <param name="_face_y">検出顔位置Y</param>
        /// <param name="_face_w">検出顔位置幅</param>
        /// <param name="_face_h">検出顔位置高さ</param>
        public RefferPersonData(
            string user_id,
            BitmapImage faceImage,
            string faceImageUri,
            string registTime,
            System.DateTime registDateTime,
            string name,
            string age,
            string _age,
            string gender,
            string _gender,
            string rMarks,
            string category_num,
            string area,
            string sensitivity,
            string _face_x,
            string _face_y,
            string _face_w,
            string _face_h)
        {
            // category_num is not stored; it becomes the display category name below.
            this.user_id = user_id;
            this.faceImage = faceImage;
            this.faceImageUri = faceImageUri;
            this.registTime = registTime;
            this.registDateTime = registDateTime;
            this.name = name;
            this.age = age;
            this._age = _age;
            this.gender = gender;
            this._gender = _gender;
            this.remarks = rMarks;
            this.sensitivity = sensitivity;
            this.face_x = _face_x;
            this.face_y = _face_y;
            this.face_w = _face_w;
            this.face_h = _face_h;

            // 表示用カテゴリの作成
            var bufCatId = 0;
            // An unparsable category_num leaves bufCatId at 0, which then matches only if the
            // category list has key 0.
            int.TryParse(category_num, out bufCatId);
            // Stays empty when no entry in the category list matches.
            this.category = "";
            foreach (var cat in CommonUtil.CategoryList)
            {
                if (cat.Key == bufCatId)
                {
                    // The first matching key wins; later entries with the same key are ignored.
                    this.category = cat.Value;
                    break;
                }
            }
            this.area = area;
            // The tooltip keeps at most the first 100 characters of area, e.g. a 250-character
            // area shows characters 0 to 99; a null area throws here.
            this.areaToolTip = area.Length > 100 ? area.Substring(0, 100) : area;
        }
    }
}
