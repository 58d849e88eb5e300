using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// InterfaceHeaderクラス
    /// </summary>
    public class InterfaceHeader
    {
        /// <summary>
        /// ヘッダーキー
        /// </summary>
        public static string KEY_CONTENT_TYPE = "Content-Type";

        /// <summary>
        /// ヘッダーキー
        /// </summary>
        public static string KEY_CONNECTION = "Connection";

        /// <summary>
        /// ヘッダーキー
        /// </summary>
        public static string KEY_CONTENT_LENGTH = "Content-Length";

        /// <summary>
        /// ヘッダーキー
        /// </summary>
        public static string KEY_X_MDDB_SESSION_ID = "X-Mddb-Session-Id";

        /// <summary>
        /// ヘッダーキー
        /// </summary>
        public static string KEY_X_STATUS = "X-Status";

        /// <summary>
        /// ヘッダーキー
        /// </summary>
        public static string KEY_X_ERROR_CODE = "X-Error-code";

        /// <summary>
        /// ヘッダーキー
        /// </summary>
        public static string KEY_X_IFVERSION = "X-FaceIF-Version";

        #region メンバ
        /// <summary>
        /// HTTPリクエストヘッダのContentType
        /// </summary>
        private string[] contentType;

        /// <summary>
        /// HTTPリクエストヘッダのConnection
        /// </summary>
        private string[] connection;

        /// <summary>
        /// HTTPリクエストヘッダのContentLength
        /// </summary>
        private string[] contentLength;

        /// <summary>
        /// HTTPリクエストヘッダのMddbSessionId
        /// </summary>
        private string[] xMddbSessionId;

        /// <summary>
        /// HTTPレスポンスヘッダのstatus
        /// </summary>
        private string[] xStatus;

        /// <summary>
        /// HTTPレスポンスヘッダのerrorCode
        /// </summary>
        private string[] xErrorCode;

        /// <summary>
        /// HTTPレスポンスヘッダのIFVersion
        /// </summary>
        private string[] xIFVersion;
        #endregion

        /// <summary>
        /// HTTPリクエストヘッダのContentType
        /// </summary>
        public string[] ContentType
        {
            // Returns the stored array itself, not a copy, so a caller's changes to its elements
            // show up here. Each member is null until assigned.
            get { return contentType; }
            set { contentType = value; }
        }

        /// <summary>
        /// HTTPリクエストヘッダのConnection
        /// </summary>
        public string[] Connection
        {
            // Arrays let one header carry several values; an empty array differs from null.
            get { return connection; }
            set { connection = value; }
        }

        /// <summary>
        /// HTTPリクエストヘッダのContentLength
        /// </summary>
        public string[] ContentLength
        {
            // Values are kept as text; parse them before any numeric use.
            get { return contentLength; }
            set { contentLength = value; }
        }

        /// <summary>
        /// HTTPリクエストヘッダのMddbSessionId
        /// </summary>
        public string[] XMddbSessionId
        {
            // Holds values for the header named by KEY_X_MDDB_SESSION_ID, "X-Mddb-Session-Id".
            get { return xMddbSessionId; }
            set { xMddbSessionId = value; }
        }

        /// <summary>
        /// HTTPレスポンスヘッダのstatus
        /// </summary>
        public string[] XStatus
        {
            // Holds values for the header named by KEY_X_STATUS.
            get { return xStatus; }
            set { xStatus = value; }
        }

        /// <summary>
        /// HTTPレスポンスヘッダのerrorCode
        /// </summary>
        public string[] XErrorCode
        {
            // KEY_X_ERROR_CODE is spelled "X-Error-code"; HTTP header names compare
            // case-insensitively, so lookups by that key need the same.
            get { return xErrorCode; }
            set { xErrorCode = value; }
        }

        /// <summary>
        /// HTTPレスポンスヘッダのIFVersion
        /// </summary>
        public string[] XIFVersion
        {
            // Holds values for the header named by KEY_X_IFVERSION, "X-FaceIF-Version".
            get { return xIFVersion; }
            set { xIFVersion = value; }
        }
    }
}
