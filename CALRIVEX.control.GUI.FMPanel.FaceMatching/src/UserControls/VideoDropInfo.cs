using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// ドラッグ＆ドロップで渡す映像の情報
    /// </summary>
    public class VideoDropInfo
    {
        /// <summary>カメラのGUID</summary>
        public string guid { get; set; }
        /// <summary>再生開始日時(ローカル); the default value means live</summary>
        public DateTime playDateTime { get; set; }
    }
}
