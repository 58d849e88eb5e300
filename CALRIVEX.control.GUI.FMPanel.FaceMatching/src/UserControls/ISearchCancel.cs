namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 検索中止処理 (run by SearchDialogManager when the user cancels)
    /// </summary>
    public interface ISearchCancel
    {
        /// <summary>
        /// 中止処理: true when the search was cancelled.
        /// </summary>
        bool ExecCancel();

        /// <summary>
        /// 中止後の処理 (after the progress dialog has closed)
        /// </summary>
        void CompleteCancel();
    }
}
