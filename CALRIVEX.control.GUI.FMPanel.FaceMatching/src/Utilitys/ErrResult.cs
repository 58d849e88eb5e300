/*
 * Carries one error from the face-matching flow in one of two forms. The InterfaceHeader
 * constructor marks an ASF900 error and keeps the first XStatus and XErrorCode values of the
 * header, while the string constructors mark an OTHER error with a code and, optionally, a warning
 * kind and description. The boolean properties classify the error from these fields, comparing
 * XErrorCode with FaceMatchingConst values or with its parsed integer form.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Linq;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// FaceMatchingのエラー情報
    /// </summary>
    public class ErrResult
    {
        #region 定数
        /// <summary>エラーの種類</summary>
        private enum ErrType
        {
            ASF900,         //ASF900のIF実行でのエラー
            OTHER           //その他のエラー
        }
        #endregion 定数

        #region 変数
        /// <summary>
        /// FaceMatchingユニットの識別番号を保持
        /// </summary>
        public int FMUnitNumber { get; set; }
        /// <summary>
        /// XStatus値
        /// </summary>
        public string XStatus
        {
            get
            {
                return _XStatus;
            }
        }
        /// <summary>
        /// XErrorCode値
        /// </summary>
        public string XErrorCode
        {
            get
            {
                return _XErrorCode;
            }
        }
        /// <summary>
        /// XErrorCode値
        /// </summary>
        public int XErrorCodeInt
        {
            get
            {
                // Returns 0 when _XErrorCode is empty or not a whole number, since TryParse leaves
                // errorCode at 0 on failure; for example "-11" gives -11 and "" gives 0.
                int errorCode = 0;
                try
                {
                    if(Int32.TryParse(_XErrorCode, out errorCode))
                    {
                        return errorCode;
                    }
                }
                catch
                {
                    ;
                }
                return errorCode;
            }
        }
        /// <summary>
        /// ErrorCode値（WARNINGの場合のErrorCodeはerr_codeとして取得対象のメンバ）
        /// </summary>
        public string OtherErrCode
        {
            get
            {
                return _otherErrCode;
            }
        }
        /// <summary>
        /// OtherErrCodeを使用したエラーであるか？
        /// </summary>
        public bool IsOtherError
        {
            get
            {
                if(_errType == ErrType.OTHER)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// ASF900 認証サーバでのエラーであるか？
        /// </summary>
        public bool IsASF900Error
        {
            get
            {
                if (_errType == ErrType.ASF900)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// XErrorCode=601、認証エラー
        /// </summary>
        public bool IsXErrAuth
        {
            get
            {
                // Because unparseable codes read as 0, only code text that parses to exactly 601
                // sets this.
                if (XErrorCodeInt == 601)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// XErrorCode=-11(証明書検証エラー)、または、 -6034(サーバ証明書認証エラー)
        /// </summary>
        public bool IsCertificateError
        {
            get
            {
                // The substring test also matches "-6034" or any longer code containing those four
                // digits; for an OTHER error XErrorCode stays empty and all three certificate
                // checks are false.
                return XErrorCode == FaceMatchingConst.REG_FACE_CERTIFICATION_ERROS || XErrorCode.Contains("6034");
            }
        }
        /// <summary>
        /// XErrorCode=-12(有効期限)
        /// </summary>
        public bool IsExpiredDate
        {
            get
            {
                return XErrorCode == FaceMatchingConst.REG_FACE_EXPIRED_DATE;
            }
        }
        /// <summary>
        /// XErrorCode=-13(証明書不一致)
        /// </summary>
        public bool IsNameMismatch
        {
            get
            {
                return XErrorCode == FaceMatchingConst.REG_FACE_NAME_MISMATCH;
            }
        }
        #region 既存エラー対応：ウォーニング仕様
        /// <summary>
        /// 共通ウォーニング種別
        /// </summary>
        public string WarnKind
        {
            get
            {
                return _warn_kind;
            }
        }
        /// <summary>
        /// 共通ウォーニング詳細情報
        /// </summary>
        public string WarnDescription
        {
            get
            {
                return _warn_description;
            }
        }
        #endregion 既存エラー対応：ウォーニング仕様
        #endregion 変数

        #region メンバー変数
        /// <summary>エラーの種類</summary>
        ErrType _errType;
        /// <summary>Xstatus値</summary>
        string _XStatus = string.Empty;
        /// <summary>Xerrorcode値</summary>
        string _XErrorCode = string.Empty;
        /// <summary>その他の、ErrorCode値</summary>
        string _otherErrCode = string.Empty;
        /// <summary>GetSubject()処理内で使用している共通ウォーニング種別</summary>
        string _warn_kind = string.Empty;
        /// <summary>GetSubject()処理内で使用している共通ウォーニング詳細情報</summary>
        string _warn_description = string.Empty;
        #endregion メンバー変数

        #region コンストラクタ
        /// <summary>
        /// ASF900での実行時のエラーで作成するコンストラクタ
        /// </summary>
        /// <param name="fmUnitNumber"></param>
        /// <param name="header"></param>
        public ErrResult(int fmUnitNumber, InterfaceHeader header)
        {
            // Any failure, such as a null header or an empty XStatus or XErrorCode array, is
            // swallowed: _errType and FMUnitNumber are already set and the code fields keep
            // string.Empty, so the object still reports an ASF900 error with code 0.
            try
            {
                _errType = ErrType.ASF900;
                FMUnitNumber = fmUnitNumber;
                // Only the first element of each header array is kept; later values are dropped.
                _XStatus = (header.XStatus != null) ? header.XStatus[0] : string.Empty;
                _XErrorCode = (header.XErrorCode != null) ? header.XErrorCode[0] : string.Empty;
            }
            catch
            {
                ;
            }
        }
        /// <summary>
        /// ASF900以外のエラー（検索対象ファイル生成エラー等）で作成するコンストラクタ
        /// </summary>
        /// <param name="otherErrCode"></param>
        public ErrResult(string otherErrCode)
        {
            // FMUnitNumber stays 0 for OTHER errors, and the warning fields stay empty in this
            // form.
            _errType = ErrType.OTHER;
            _otherErrCode = otherErrCode;
        }
        /// <summary>
        /// ASF900以外のエラー（検索対象ファイル生成エラー等）で作成するコンストラクタ
        /// </summary>
        /// <param name="otherErrCode"></param>
        /// <param name="warn_kind">既存エラー対応：ウォーニング仕様</param>
        /// <param name="warn_description">既存エラー対応：ウォーニング仕様</param>
        public ErrResult(string otherErrCode, string warn_kind, string warn_description)
        {
            _errType = ErrType.OTHER;
            _otherErrCode = otherErrCode;
            _warn_kind = warn_kind;
            _warn_description = warn_description;
        }
        #endregion コンストラクタ
    }
}
