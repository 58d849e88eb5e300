namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// ドラッグ＆ドロップで渡す情報 (video part and face part)
    /// </summary>
    public class DropInfo
    {
        /// <summary>映像の情報</summary>
        public VideoDropInfo v_info { get; set; }
        /// <summary>顔の情報</summary>
        public PersonDropInfo p_info { get; set; }
    }
}
