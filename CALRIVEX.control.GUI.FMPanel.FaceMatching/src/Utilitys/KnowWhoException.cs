/*
 * Exception for KnowWho failures. Every constructor except the parameterless one also writes a
 * Debug-level entry under the KnowWho tag through CommonUtil.Log, so the error is logged when the
 * exception is created, even if it is caught later.
 */
using System;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// KnowWho関連の例外クラスです。
    /// </summary>
    public class KnowWhoException : Exception
    {
        #region Constractor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KnowWhoException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public KnowWhoException(string message)
            : base(message)
        {
            CommonUtil.Log("KnowWho", CommonUtil.Level.Debug,
                "KnowWhoException() : Message = " + message);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="innerException">
        ///     例外メッセージ：KnowWhoSystemException
        /// </param>
        public KnowWhoException(Exception innerException)
            : base("KnowWhoSystemException", innerException)
        {
            // The base message is the fixed text KnowWhoSystemException, so the inner exception's
            // message and stack trace are what get logged. innerException must be non-null because
            // its members are read here.
            CommonUtil.Log("KnowWho", CommonUtil.Level.Debug,
                "KnowWhoException() : Message = " + innerException.Message +
                ", StackTrace = " + innerException.StackTrace);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">例外に関連する内部例外</param>
        public KnowWhoException(String message, Exception innerException)
            : base(message, innerException)
        {
            // This logs the inner exception's details, not the message argument, which goes only
            // to the base class.
            CommonUtil.Log("KnowWho", CommonUtil.Level.Debug,
                "KnowWhoException() : Message = " + innerException.Message +
                ", StackTrace = " + innerException.StackTrace);
        }

        #endregion
    }
}
