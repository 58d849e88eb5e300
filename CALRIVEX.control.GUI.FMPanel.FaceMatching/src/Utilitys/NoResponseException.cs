using System;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// SocketTimeoutExceptionの例外クラスです。
    /// </summary>
    public class NoResponseException : FaceMatchingException
    {
        #region Constractor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NoResponseException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public NoResponseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="innerException">
        ///     例外メッセージ：NoResponseException
        /// </param>
        public NoResponseException(Exception innerException)
            : base("NoResponseException", innerException)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">例外に関連する内部例外</param>
        public NoResponseException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
