/*
 * Shares one failure between threads through two static properties: a worker sets IsException and
 * Exception, and another thread calls CheckException to rethrow it; Initialize clears both before
 * a new run.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// スレッド間連絡用変数
    /// </summary>
    public static class BetweenThreadVariable
    {
        #region プロパティ
        /// <summary>例外発生有無〈true:発生、false：未発生〉</summary>
        public static bool IsException { get; set; }
        /// <summary>例外情報</summary>
        public static FaceMatchingException Exception { get; set; }
        #endregion プロパティ

        #region メソッド
        /// <summary>
        /// 初期化
        /// </summary>
        public static void Initialize()
        {
            IsException = false;
            Exception = null;
        }

        /// <summary>
        /// 例外チェック
        /// </summary>
        /// <exception cref="FaceMatchingException"></exception>
        public static void CheckException()
        {
            if (IsException)
            {
                // If IsException is true while Exception is still null, this throw raises a
                // NullReferenceException instead.
                throw Exception;
            }
        }
        #endregion メソッド
    }
}
