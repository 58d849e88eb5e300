namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 顔検索結果を取得する (the HTML export asks the search page for its results)
    /// </summary>
    public delegate ThumbnailObjectClass[] DelegateGetFaceSearchResultEvent();
}
