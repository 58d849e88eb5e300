/*
 * Handles an exception after it has been caught elsewhere: it logs the whole exception chain at
 * Debug level and, when the exception or any inner exception is exactly a NoResponseException,
 * shows a UCDialog with two resource messages and one button. Any exception raised while doing so
 * is swallowed, so AfterProc never throws.
 */
using System;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using System.Reflection;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// 例外発生時の後処理
    /// </summary>
    public static class ExceptionAfterProc
    {
        #region パブリックメソッド
        /// <summary>
        /// 後処理
        /// </summary>
        /// <param name="ex">発生した例外情報</param>
        public static void AfterProc(Exception ex)
        {
            // WriteLog runs first, so a failure in it, such as a null TargetSite on an exception
            // that was never thrown, skips the dialog as well.
            try
            {
                // 発生した例外情報の格納処理
                WriteLog(ex);
                // リモート接続が正しく行われない場合の表示処理
                if (IsNoResponseException(ex))
                {
                    UCDialog dialog = new UCDialog();
                    dialog.AddMessage(Resources.STR_01_056, false);
                    dialog.AddMessage(Resources.STR_01_057, false);
                    dialog.SetBtnName(Resources.STR_01_045);
                    dialog.ShowDialog();
                }
            }
            catch (Exception)
            {
                // 戻り値がvoidのため何もしない
                return;
            }
        }
        #endregion パブリックメソッド

        #region プライベートメソッド
        /// <summary>
        /// 発生した例外情報の格納
        /// </summary>
        /// <param name="ex">発生した例外</param>
        private static void WriteLog(Exception ex)
        {
            string logMessage = "\n";
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            logMessage += string.Format("Version   ：{0:S}\r\n", version);
            // The "s" format gives a sortable yyyy-MM-ddTHH:mm:ss timestamp, logged once in UTC
            // and once in local time.
            logMessage += string.Format("Time(UTC) ：{0:S}\r\n", DateTime.UtcNow.ToString("s"));
            logMessage += string.Format("Time(LST) ：{0:S}\r\n", DateTime.Now.ToString("s"));
            logMessage += string.Format("Source    ：{0:S}\r\n", ex.Source);
            logMessage += string.Format("Message   ：{0:S}\r\n", ex.Message);
            logMessage += string.Format("StackTrace：{0:S}\r\n", ex.StackTrace);
            // 発生した例外は配下に階層を持つ場合があり、最下層が一番有用な情報故、再帰で全情報を出力する
            Exception inner = ex;
            // Each inner exception adds its message and stack trace, indented, beneath the outer
            // one, down to the innermost.
            while (inner.InnerException != null)
            {
                inner = inner.InnerException;
                logMessage += string.Format("            {0:S}\r\n", inner.Message);
                logMessage += string.Format("            {0:S}\r\n", inner.StackTrace);
            }
            // ログ出力
            CommonUtil.Log(
                ex.Source,
                CommonUtil.Level.Debug, ex.TargetSite.ToString() + logMessage
            );
        }
        /// <summary>
        /// NoResponseException判定
        /// </summary>
        /// <param name="ex">Exception情報</param>
        /// <returns>結果</returns>
        private static bool IsNoResponseException(Exception ex)
        {
            // Compares exact types, so an exception derived from NoResponseException does not
            // trigger the dialog; the loop checks every inner exception the same way.
            if (ex.GetType() == typeof(NoResponseException))
            {
                return true;
            }
            Exception inner = ex;
            while (inner.InnerException != null)
            {
                inner = inner.InnerException;
                if (inner.GetType() == typeof(NoResponseException))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion プライベートメソッド
    }
}
