namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Parts
{
    /// <summary>
    /// フィルターボタンの画像クリックイベントのイベントハンドラを定義するデリゲートです。
    /// </summary>
    /// <param name="sender">送信元のコントロール</param>
    /// <param name="e">イベント情報</param>
    public delegate void FilterButtonClickEventHandler(object sender, FilterButtonClickEventArgs e);
}
