namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 検索結果を表示するカメラの一覧の1件
    /// </summary>
    public class SimilarityCameraListObj
    {
        /// <summary>カメラのGUID</summary>
        public string GUID { get; set; }
        /// <summary>カメラ名</summary>
        public string CameraName { get; set; }
        /// <summary>表示順</summary>
        public int OrderNum { get; set; }
        /// <summary>エリア名</summary>
        public string AreaName { get; set; }
    }
}
