namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// 人物リスト検索条件パネルの定数
    /// </summary>
    public static class KnowWhoSearchInfoPanelTypes
    {
        /// <summary>
        /// 検索用画像の操作番号. The buttons pass the face number 1 or 2, to which 4 is added, so
        /// face 1 is 5 and face 2 is 6; 7 sets face 1 alone and starts the search at once.
        /// </summary>
        public enum OpeNo
        {
            SETIMAGE1 = 5,
            SETIMAGE2 = 6,
            ONE_DROP = 7
        }
    }
}
