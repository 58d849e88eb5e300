using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// 業務例外
    /// </summary>
    public class FaceMatchingException : Exception
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ(引数なし)
        /// </summary>
        public FaceMatchingException()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        public FaceMatchingException(String message)
            : base(message)
        {
            // 例外処理
            CommonUtil.Log(
                "FaceMatching",
                CommonUtil.Level.Debug,
                "FaceMatchingException() : " +
                "Message = " + message );
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="innerException">内部に発生した例外情報</param>
        public FaceMatchingException(Exception innerException)
            : base("FaceMatchingSystemException", innerException)
        {
            // 例外処理
            CommonUtil.Log(
                "FaceMatching",
                CommonUtil.Level.Debug,
                "FaceMatchingException() : " +
                "Message = " + innerException.Message + ", " +
                "StackTrace = " + innerException.StackTrace );
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">発生した例外に関する情報</param>
        /// <param name="innerException">内部に発生した例外情報</param>
        public FaceMatchingException(String message, Exception innerException)
            : base(message, innerException)
        {
            // 例外処理
            CommonUtil.Log(
                "FaceMatching",
                CommonUtil.Level.Debug,
                "FaceMatchingException() : " +
                "Message = " + innerException.Message + ", " +
                "StackTrace = " + innerException.StackTrace );
        }
        #endregion コンストラクタ
    }
}
