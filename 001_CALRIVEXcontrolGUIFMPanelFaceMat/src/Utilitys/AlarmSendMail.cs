using System;
using System.Collections.Generic;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// アラーム検知通知メール用パラメタークラス
    /// </summary>
    public class AlarmSendMail
    {
        /// <summary>
        /// Feature ID
        /// </summary>
        private List<string> _guid = null;

        /// <summary>
        /// Feature ID
        /// </summary>
        public List<string> Guid
        {
            // All members start null; the caller must assign them before use. Inside this class
            // the name Guid means this property, not System.Guid.
            get { return _guid; }
            set { _guid = value; }
        }


        /// <summary>
        /// 送信先メールアドレス
        /// </summary>
        private List<string> _mailto = null;

        /// <summary>
        /// 送信先メールアドレス
        /// </summary>
        public List<string> Mailto
        {
            // Holds one address per entry; null until assigned.
            get { return _mailto; }
            set { _mailto = value; }
        }


        /// <summary>
        /// メール件名
        /// </summary>
        private string _subject = null;

        /// <summary>
        /// メール件名
        /// </summary>
        public string Subject
        {
            // Subject and body start null, not empty.
            get { return _subject; }
            set { _subject = value; }
        }


        /// <summary>
        /// メール本文
        /// </summary>
        private string _body = null;

        /// <summary>
        /// メール本文
        /// </summary>
        public string Body
        {
            get { return _body; }
            set { _body = value; }
        }
     }
}
