using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// メールサーバー設定用パラメタークラス
    /// </summary>
    public class MailSetting
    {
        
        /// <summary>
        /// メールサーバアドレス
        /// </summary>
        private String _addr;

        /// <summary>
        /// メールサーバアドレス
        /// </summary>
        public String Addr
        {
            // Null until assigned; nothing here checks its format.
            get { return _addr; }
            set { _addr = value; }
        }


        /// <summary>
        /// メールサーバポート番号
        /// </summary>
        private int _port = 0;

        /// <summary>
        /// メールサーバポート番号
        /// </summary>
        public int Port
        {
            // Defaults to 0, which is not a usable port, so it must be set before any connection.
            get { return _port; }
            set { _port = value; }
        }


        /// <summary>
        /// 送信元名
        /// </summary>
        private String _fromuser;

        /// <summary>
        /// 送信元名
        /// </summary>
        public String FromUser
        {
            // FromUser and FromAddr start null; nothing here checks that they are set.
            get { return _fromuser; }
            set { _fromuser = value; }
        }


        /// <summary>
        /// 送信元メールアドレス
        /// </summary>
        private String _fromaddr;

        /// <summary>
        /// 送信元メールアドレス
        /// </summary>
        public String FromAddr
        {
            get { return _fromaddr; }
            set { _fromaddr = value; }
        }


        /// <summary>
        /// SMTP 認証の有無
        /// </summary>
        private bool _smtpauth = false;

        /// <summary>
        /// SMTP 認証の有無
        /// </summary>
        public bool SmtpAuth
        {
            // False by default; the two SMTP authentication members below are separate and keep
            // whatever was assigned whatever this flag is.
            get { return _smtpauth; }
            set { _smtpauth = value; }
        }


        /// <summary>
        /// SMTP 認証用ユーザ名
        /// </summary>
        private String _authuser;

        /// <summary>
        /// SMTP 認証用ユーザ名
        /// </summary>
        public String AuthUser
        {
            get { return _authuser; }
            set { _authuser = value; }
        }


        /// <summary>
        /// SMTP 認証用パスワード
        /// </summary>
        private String _authpass;

        /// <summary>
        /// SMTP 認証用パスワード
        /// </summary>
        public String AuthPass
        {
            // Held as a plain string for as long as this object lives.
            get { return _authpass; }
            set { _authpass = value; }
        }


        /// <summary>
        /// STARTTLS の有無
        /// </summary>
        private bool _starttls = false;

        /// <summary>
        /// STARTTLS の有無
        /// </summary>
        public bool StartTls
        {
            // False by default, so STARTTLS stays off unless set.
            get { return _starttls; }
            set { _starttls = value; }
        }

        /// <summary>
        /// 通知メール画像添付フラグ
        /// </summary>
        private bool _withimage = false;

        /// <summary>
        /// 通知メール画像添付フラグ
        /// </summary>
        public bool WithImage
        {
            // False by default, so no image is attached unless set.
            get { return _withimage; }
            set { _withimage = value; }
        }
    }
}
