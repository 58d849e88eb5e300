namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// FaceMatchingの定数
    /// </summary>
    public static class FaceMatchingConst
    {
        #region 性別
        /// <summary>男性</summary>
        public static readonly string MAN     = "0";
        /// <summary>女性</summary>
        public static readonly string WOMAN   = "1";
        /// <summary>不明</summary>
        public static readonly string UNKNOWN = "-1";
        #endregion 性別

        #region 推定年齢帯
        /// <summary>未成年</summary>
        public static readonly string CLASS_MIN = "1";
        /// <summary>二十代</summary>
        public static readonly string CLASS_2ND = "2";
        /// <summary>三十代</summary>
        public static readonly string CLASS_3RD = "3";
        /// <summary>四十代</summary>
        public static readonly string CLASS_4TH = "4";
        /// <summary>五十代</summary>
        public static readonly string CLASS_5TH = "5";
        /// <summary>高齢者</summary>
        public static readonly string CLASS_MAX = "6";
        /// <summary>推定不可</summary>
        public static readonly string CLASS_UNKNOWN = "-1";
        #endregion 推定年齢帯

        #region 戻り値
        /// <summary>異常なし</summary>
        public static readonly string RES_OK = "0";
        /// <summary>内部エラー</summary>
        public static readonly string RES_NG = "-1";
        /// <summary>自動更新中のエラー</summary>
        public static readonly string RES_LONG_SEARCH = "-4";
        /// <summary>自動更新の失敗</summary>
        public static readonly string RES_UPDATE_NG = "-5";
        /// <summary>サーバビジー状態（検索）</summary>
        public static readonly string RES_BUSY = "-9";
        #endregion 戻り値

        #region 登録上限値
        /// <summary>範囲内</summary>
        public static readonly string REG_MAX_CHK_INRANGE = "0";
        /// <summary>指定上限値を超える場合</summary>
        public static readonly string REG_MAX_CHK_OVER = "-1";
        /// <summary>検知対象プロセスが存在しない場合</summary>
        public static readonly string REG_MAX_CHK_ERROR = "-2";
        /// <summary>検知対象プロセスのパラメータ不正等の場合</summary>
        public static readonly string REG_FACE_PARAM_CHK_ERROR = "-3";
        #endregion 登録上限値

        /// <summary>接続確認ポート番号</summary>  
        public static readonly string INITIAL_PORT = "8080";


        #region 接続確認に追加した通信ステータス
        /// <summary>証明書検証エラー</summary>
        public static readonly string REG_FACE_CERTIFICATION_ERROS = "-11";
        /// <summary>有効期限切れ</summary>
        public static readonly string REG_FACE_EXPIRED_DATE = "-12";
        /// <summary>証明書不一致</summary>
        public static readonly string REG_FACE_NAME_MISMATCH = "-13";
        /// <summary>https接続未対応</summary>
        public static readonly string REG_FACE_HTTPS_CONNECTION_REFUSED = "-14";
        #endregion 接続確認に追加した通信ステータス
    }
}
