namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// アラーム通知設定 (the face-alarm popup's buzzer settings)
    /// </summary>
    public class AlarmSettingData
    {
        /// <summary>ブザー: 0 none, 1 for BuzzerTime seconds, 2 until stopped</summary>
        public int BuzzerMode { get; set; }

        /// <summary>ブザー鳴動時間 (seconds, mode 1)</summary>
        public int BuzzerTime { get; set; }

        /// <summary>マップ表示設定 (kept with the buzzer settings)</summary>
        public int Map { get; set; }
    }
}
