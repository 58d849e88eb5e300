namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// カメラツリーで選択されたカメラの情報
    /// </summary>
    public class TreeInfo
    {
        /// <summary>カメラのGUID</summary>
        public string guid { get; set; }
        /// <summary>表示名</summary>
        public string dispName { get; set; }
        /// <summary>表示順</summary>
        public int sortNum { get; set; }
        /// <summary>エリア名</summary>
        public string areaName { get; set; }
    }
}
