namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 検索処理 (run by SearchDialogManager on its worker thread)
    /// </summary>
    public interface ISearchProcess
    {
        /// <summary>
        /// 検索処理: null counts as an error; an ErrResult ends the search without ResultDisp.
        /// </summary>
        object ExecProcess();

        /// <summary>
        /// 検索結果の表示 (called with ExecProcess's result)
        /// </summary>
        void ResultDisp(object data);

        /// <summary>
        /// 検索終了後の処理 (after the progress dialog has closed)
        /// </summary>
        void CompleteProcess();
    }
}
