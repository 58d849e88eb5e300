namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    /// <summary>
    /// 表示名変更のイベントハンドラを定義するデリゲートです。
    /// </summary>
    /// <param name="sender">送信元のコントロール</param>
    /// <param name="e">イベント情報</param>
    public delegate void TitleEditEventHandler(object sender, TitleEditEventArgs e);
}
