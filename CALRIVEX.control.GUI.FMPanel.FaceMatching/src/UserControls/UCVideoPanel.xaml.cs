/*
 * Shows video from an SDK engine in a player and keeps a thumbnail timeline in step with the
 * recorded frames being played. Initialize must run first: it gives the engine and the display
 * elements to uCVideoControler1 and subscribes to the player's frame and state events. Each
 * rendered frame updates the time label and, when the recorded playback time moves forward,
 * redraws the timeline. Live playback stops and clears the timeline. Context-menu clicks on
 * timeline icons are passed on through public events. Dropping a DropInfo on the player starts
 * live or recorded playback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Media;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCVideoPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class UCVideoPanel : UserControl
    {
        /// <summary>
        /// Stored by Initialize and passed to player.PreInitialize.
        /// </summary>
        private IEngine sdk;
        /// <summary>
        /// Time text of the last rendered frame. It starts empty, so the first recorded frame
        /// always counts as a change.
        /// </summary>
        private String befPlayTime = "";

        public UCVideoPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ユーザーコントロール事前設定
        /// </summary>
        /// <param name="sdk"></param>
        public void Initialize(IEngine sdk)
        {
            this.sdk = sdk;
            // The controller gets the player and the title, image, state and live-text elements.
            // Its IsLive, IsFf, IsRew and guid state is what the frame handler reads later.
            uCVideoControler1.Initialize(sdk,
                                         player,
                                         videoTitle,
                                         playImg,
                                         playState,
                                         playLiveText);
            // 録画再生時刻取得のためのイベント登録
            player.FrameRendered += new EventHandler<FrameRenderedEventArgs>(player_FrameRendered);
            player.PlayerStateChanged += new EventHandler<PlayerStateChangedEventArgs>(player_PlayerStateChanged);

            // Runs last, with the engine stored above.
            player.PreInitialize(this.sdk);
        }

        /// <summary>
        /// フレームレンダリングイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void player_FrameRendered(object sender, FrameRenderedEventArgs e)
        {
            try
            {
                // 現在の録画再生時刻取得
                playTime.Text = e.FrameTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);

                // The label has one-second resolution, so the timeline is redrawn at most once per
                // displayed second. For example, frames at 10:15:30.2 and 10:15:30.7 both give
                // "…10:15:30", so the second frame skips the redraw.
                if ((!uCVideoControler1.IsLive)
                    && (befPlayTime != playTime.Text))
                {                   
                    // Only the six speeds listed count as playing. Any other PlaySpeed value
                    // leaves this false, and no redraw happens.
                    Boolean isPlay = false;
                    // 正再生速度
                    switch (player.PlaySpeed)
                    {
                        // ノーマル（1.0倍）
                        case PlaySpeed.X1:
                        // 早送り（2.0倍）
                        case PlaySpeed.X2:
                        // スロー（0.5）
                        case PlaySpeed.XPoint5:
                        // スロー（0.25）
                        case PlaySpeed.X0Point25:
                        // スロー（0.125）
                        case PlaySpeed.X0Point125:
                        // スロー（0.0625）
                        case PlaySpeed.X0Point0625:
                            isPlay = true;
                            break;
                        default:
                            isPlay = false;
                            break;
                    }

                    // 再生中の場合
                    if (isPlay == true)
                    {
                        // The direction passed to DispThumbnail is 0 for normal play, 1 for
                        // fast-forward and -1 for rewind. IsFf is tested first, so if both flags
                        // are set the result is 1.
                        int prevOrNext = 0;
                        // 早送りの場合
                        if(uCVideoControler1.IsFf == true){
                            prevOrNext = 1;
                        // 巻戻しの場合
                        } else if (uCVideoControler1.IsRew == true) {
                            prevOrNext = -1;
                        }

                        // タイムラインの再描画
                        uCThumbnailTimelineScroll1.DispThumbnail(uCVideoControler1.guid, playTime.Text, prevOrNext);
                    }
                }

                // While live, every frame stops thumbnail fetching and clears the list, so the
                // timeline stays empty.
                if (uCVideoControler1.IsLive == true)
                {
                    // スクロール停止
                    uCThumbnailTimelineScroll1.StopGetThumbnail();

                    // 表示しているタイムラインを消去する
                    uCThumbnailTimelineScroll1.pictureList.ItemsSource = null;
                }

                // Updated on every frame, live or not. The next frame compares its text against
                // this value.
                befPlayTime = playTime.Text;

            }
            catch (System.Exception ex)
            {
                // Errors go to ExceptionAfterProc instead of leaving the player's event handler.
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// プレイヤーステータス変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void player_PlayerStateChanged(object sender, PlayerStateChangedEventArgs e)
        {
            try
            {
                // Handles the player being on a live stream while the controller still reports
                // recorded mode. In that case playback is paused and thumbnail fetching is
                // stopped.
                if ((player.IsPlayingLiveStream == true)
                    && (!uCVideoControler1.IsLive))
                {

                    uCVideoControler1.Pause();

                    // スクロール停止
                    uCThumbnailTimelineScroll1.StopGetThumbnail();
                }
            }
            catch (System.Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        #region 各タイムラインサムネイル操作
        /// <summary>
        /// タイムラインサムネイルクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);
        /// <summary>
        /// Raised by the four relay handlers below with the original sender and arguments. With no
        /// subscriber, a click does nothing.
        /// </summary>
        public event ContextMenuSelection ThisFaceClickEvent;
        public event ContextMenuSelection ThisFaceTo1ClickEvent;
        public event ContextMenuSelection ThisFaceTo2ClickEvent;
        public event ContextMenuSelection ThisTimePlayClickEvent;

        #region 各クリックイベント

        /// <summary>
        /// この顔で検索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThisFaceClick(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (ThisFaceClickEvent != null)
                {
                    // 呼出先へ処理委譲
                    ThisFaceClickEvent(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                // When a subscriber throws, the event is marked handled after the error is
                // reported.
                e.Handled = true;
            }
        }

        /// <summary>
        /// この顔を最近傍1件と比較
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThisFaceTo1Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                // Uses the same relay pattern as ThisFaceClick, for ThisFaceTo1ClickEvent.
                if (ThisFaceTo1ClickEvent != null)
                {
                    // 呼出先へ処理委譲
                    ThisFaceTo1ClickEvent(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// この顔を最近傍2件と比較
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThisFaceTo2Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                // Uses the same relay pattern, for ThisFaceTo2ClickEvent.
                if (ThisFaceTo2ClickEvent != null)
                {
                    // 呼出先へ処理委譲
                    ThisFaceTo2ClickEvent(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// この時間の映像を再生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThisTimePlayClick(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                // Uses the same relay pattern, for ThisTimePlayClickEvent.
                if (ThisTimePlayClickEvent != null)
                {
                    // 呼出先へ処理委譲
                    ThisTimePlayClickEvent(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// タイムラインサムネイルクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void thumbnailTimelineScroll_Click(object sender, MouseEventArgs e)
        {
            // A click on the timeline pauses playback and stops thumbnail fetching. This is the
            // same pair of calls the state handler makes.
            try
            {
                // 停止中に変更
                uCVideoControler1.Pause();

                //スクロールを停止
                uCThumbnailTimelineScroll1.StopGetThumbnail();
            }
            catch (System.Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Reads a DropInfo from the drag data. GetData gives null when the data holds no DropInfo,
        /// and that case is skipped. A playDateTime equal to the default DateTime
        /// (DateTime.MinValue) means no start time, so live video plays. Any other value plays
        /// recorded video.
        /// </summary>
        private void player_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // ドラッグ情報を格納する領域を取得
                DropInfo dropInf = (DropInfo)e.Data.GetData(typeof(DropInfo));
                // 情報を取得できた場合
                if (dropInf != null)
                {
                    // 再生開始時間が未指定の場合
                    if (dropInf.v_info.playDateTime == new System.DateTime())
                    {
                        // ライブを再生する
                        uCVideoControler1.PlayLive(dropInf.v_info);
                    }
                    else
                    {
                        // 保存映像を再生する
                        uCVideoControler1.PlayArchive(dropInf.v_info);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                // Marks the drop handled after the error is reported.
                e.Handled = true;
            }

        }
    }
}
