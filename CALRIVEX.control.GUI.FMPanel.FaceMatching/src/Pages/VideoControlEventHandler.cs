namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// 映像再生の依頼を受けるハンドラ
    /// </summary>
    public delegate void VideoControlEventHandler(object sender, clsVideoControlEventArgs e);
}
