/*
 * Validates HTTPS server certificates for requests made through ServicePointManager, according to
 * a bit mask built once from a CommonUtil setting. The private constructor runs once through the
 * static instance field; it reads the mask, limits the process to TLS 1.1 and 1.2, and installs
 * ValidateServerCertificate as the global callback, replacing any callback set before. Each
 * handshake then calls ValidateServerCertificate, which compares the platform's SslPolicyErrors
 * with the enabled bits, logs the first failure and stores its enum value in customSslPolicyError.
 * Returning false makes the request fail, and a caller can then read customSslPolicyError to see
 * which check refused.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    class CertValidation
    {
        #region 列挙型
        /// <summary>
        /// Bit flags combined into SslPlocyMode; each check in ValidateServerCertificate runs only
        /// when its bit is set, and a single one of these values is written to customSslPolicyError
        /// to name the failing check.
        /// </summary>
        public enum SslPolicyErrorsJsonCustom
        {
            None = 0,                               // リモート証明書の検証
            CertificateErrors = 1,                  // 証明書検証エラー
            ExpiredDate = 2,                        // 有効期限
            NameMismatch = 4,                       // 証明書名不一致
            /// <summary>
            /// Not a failure kind of its own but a modifier of NameMismatch: when set, name
            /// mismatches are ignored for hosts given as IPv4 literals.
            /// </summary>
            ExclusionIpAddressType = 8,             // ※証明書名にIPアドレスが含まれていた場合の対応
            HttpsConnectionRefused = 16             // https接続未対応
        }
        #endregion 列挙型

        #region フィールド
        /// <summary>
        /// 設定値
        /// </summary>
        private int SslPlocyMode;
        /// <summary>
        /// SSL/TLS検証処理の共通処理
        /// </summary>
        private static CertValidation instance = new CertValidation();
        #endregion フィールド

        #region プロパティ
        /// <summary>
        /// シングルトン
        /// </summary>
        public static CertValidation Instanse
        {
            get { return instance; }
        }
        /// <summary>
        /// 例外IDを保持
        /// </summary>
        public int customSslPolicyError { get; set; }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// ※デフォルトコンストラクタは使用しない
        /// </summary>
        private CertValidation()
        {
            // プロパティ初期化
            customSslPolicyError = 0;
            
            // 設定値取得
            SslPlocyMode = getSslPolicy();

            // TLSプロトコル設定
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            // 証明書検証処理追加
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
        }
        #endregion コンストラクタ

        #region メソッド
        /// <summary>
        /// SSL/TLSの検証処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        public bool ValidateServerCertificate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors
        )
        {
            // 証明書を検証
            // 証明書に問題が無い場合は、trueを戻してProcedureの NetWork処理を継続する
            // 証明書に問題がある場合は、 falseを戻して例外 WebException( 基礎となる接続が閉じられました: SSL/TLS の接続のネゴシエートに失敗しました）が発生する
            bool isValid = true;

            // Bit 1 gates both the chain check and the missing-certificate check below; with a
            // mask of 0 no branch in this method runs and every certificate is accepted, whatever
            // sslPolicyErrors holds.
            if ((SslPlocyMode & (int)SslPolicyErrorsJsonCustom.CertificateErrors) == (int)SslPolicyErrorsJsonCustom.CertificateErrors)
            {
                // リモート証明書チェーン処理エラーを取得
                if (isValid && (sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.RemoteCertificateChainErrors)
                {
                    // A chain error with no chain elements cannot be narrowed down to an expiry,
                    // so it goes straight to the CertificateErrors branch below.
                    if (chain.ChainElements.Count > 0)
                    {
                        // isTimeValid records that some status was NotTimeValid, and IsError that
                        // some status was anything else; a status array holding both counts as a
                        // general chain error.
                        bool isTimeValid = false;
                        bool IsError = false;
                        // 証明書チェーンの検証ステータスをループで処理
                        for (int i = 0; i < chain.ChainStatus.Length; i++)
                        {
                            // 取得値のログ出力
                            CommonUtil.Log(
                                "FaceMatching",
                                CommonUtil.Level.Debug,
                                "Status : " + chain.ChainStatus[i].Status );
                            CommonUtil.Log(
                                "FaceMatching",
                                CommonUtil.Level.Debug,
                                "StatusInformation : " + chain.ChainStatus[i].StatusInformation );

                            // 有効期限しかチェックしていないので、有効期限のステータスかをチェック
                            if (chain.ChainStatus[i].Status == X509ChainStatusFlags.NotTimeValid)
                            {
                                isTimeValid = true;
                            }
                            else
                            {
                                IsError = true;
                            }
                        }

                        // Example: statuses [NotTimeValid] with bit 2 set fail as ExpiredDate;
                        // [NotTimeValid, UntrustedRoot] fail as CertificateErrors; [NotTimeValid]
                        // with bit 2 clear, or an empty status array, pass this check.
                        if (IsError)
                        {
                            // 証明書チェーンの検証エラー
                            CommonUtil.Log(
                                "FaceMatching",
                                CommonUtil.Level.Error,
                                "CertValidation 証明書チェーン検証エラー。" );

                            // Only failures write customSslPolicyError; a later successful
                            // handshake leaves the value from an earlier failure in place.
                            customSslPolicyError = (int)SslPolicyErrorsJsonCustom.CertificateErrors;
                            isValid = false;
                        }
                        else if ((SslPlocyMode & (int)SslPolicyErrorsJsonCustom.ExpiredDate) == (int)SslPolicyErrorsJsonCustom.ExpiredDate && isTimeValid)
                        {
                            // 有効期限判定で、有効期限外エラーの場合
                            CommonUtil.Log(
                                "FaceMatching",
                                CommonUtil.Level.Error,
                                "CertValidation 有効期限外です。" );

                            customSslPolicyError = (int)SslPolicyErrorsJsonCustom.ExpiredDate;
                            isValid = false;
                        }
                    }
                    else
                    {
                        CommonUtil.Log(
                            "FaceMatching",
                            CommonUtil.Level.Error,
                            "CertValidation 証明書チェーン検証エラー。" );

                        customSslPolicyError = (int)SslPolicyErrorsJsonCustom.CertificateErrors;
                        isValid = false;
                    }

                }
                // 証明書無効エラー
                if (isValid && (sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) == SslPolicyErrors.RemoteCertificateNotAvailable)
                {
                    // Checked only when the chain check passed, so at most one failure is recorded
                    // per call and the first one found wins.
                    CommonUtil.Log(
                        "FaceMatching",
                        CommonUtil.Level.Error,
                        "CertValidation 証明書が無効です。");

                    customSslPolicyError = (int)SslPolicyErrorsJsonCustom.CertificateErrors;
                    isValid = false;
                }
            }
            // Runs only when no earlier check failed and bit 4 is set; a mismatch reported by the
            // platform then fails only when NameMiss is true.
            if (isValid && (SslPlocyMode & (int)SslPolicyErrorsJsonCustom.NameMismatch) == (int)SslPolicyErrorsJsonCustom.NameMismatch)
            {
                bool NameMiss = false;
                // With bit 8, the mismatch is ignored when the request's host is an IPv4 literal,
                // while DNS names and IPv6 literals are still checked; the host is read from
                // sender taken as an HttpWebRequest.
                if ((SslPlocyMode & (int)SslPolicyErrorsJsonCustom.ExclusionIpAddressType) == (int)SslPolicyErrorsJsonCustom.ExclusionIpAddressType)
                {
                    //証明書名のチェック除外設定ありの場合、証明書名にIPアドレスを指定されていた場合チェックしない。
                    NameMiss = Uri.CheckHostName((sender as HttpWebRequest).Address.Host) != UriHostNameType.IPv4;
                }
                else
                {
                    NameMiss = true ;
                }
                if (NameMiss)
                {
                    // 証明書名不一致エラー
                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.RemoteCertificateNameMismatch)
                    {
                        CommonUtil.Log(
                            "FaceMatching",
                            CommonUtil.Level.Error,
                            "証明書名が不一致です。" );

                        customSslPolicyError = (int)SslPolicyErrorsJsonCustom.NameMismatch;
                        isValid = false;
                    }
                }
            }
            return isValid;
        }
        /// <summary>
        /// BITを立てて全て有効にした値を戻す
        /// </summary>
        /// <returns></returns>
        private int getSslPolicy()
        {
            // Returns 0 when the setting is off and 15 (1|2|4|8) when it is on; no other mask
            // comes out of here, so expiry, name and IPv4-exclusion checks are enabled or disabled
            // together with CertificateErrors.
            int sum = (int)SslPolicyErrorsJsonCustom.None;
            int SslPolicy = (int)SslPolicyErrorsJsonCustom.CertificateErrors;
            if (CommonUtil.GetCertValidation())
            {
                SslPolicy |= (int)SslPolicyErrorsJsonCustom.ExpiredDate;
                SslPolicy |= (int)SslPolicyErrorsJsonCustom.NameMismatch;
                SslPolicy |= (int)SslPolicyErrorsJsonCustom.ExclusionIpAddressType;
                sum = SslPolicy;
            }
            return sum;
        }
        #endregion メソッド
    }
}
