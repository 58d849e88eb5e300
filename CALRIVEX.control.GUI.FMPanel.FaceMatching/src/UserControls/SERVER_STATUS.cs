namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 登録前の顔照合サーバ確認結果 (UCRegistFaceImage.CheckConnectionServer)
    /// </summary>
    public enum SERVER_STATUS
    {
        /// <summary>全サーバに登録可能</summary>
        CONNECT_OK,
        /// <summary>接続不可、または応答NG</summary>
        DISCONNECT,
        /// <summary>登録数上限オーバー</summary>
        REGIST_MAX,
        /// <summary>表示対象人物数上限オーバー</summary>
        DISPLAY_MAX
    }
}
