/*
 * A WPF user control that shows a face thumbnail on a video timeline, passes context-menu choices
 * on to subscribers and starts drag-and-drop from that thumbnail. Four of the five menu handlers
 * only raise an event whose arguments carry this control. The fifth checks the registration limit,
 * opens a modal registration window with the thumbnail and then raises OnFaceRegistWindowClosed.
 * Dragging depends on PreviewMouseLeftButtonDown recording the press point before MouseMove
 * measures movement against the system drag thresholds. Every handler passes exceptions to
 * ExceptionAfterProc.AfterProc and marks the routed event handled.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCVideoTimeLineIcon.xaml の相互作用ロジック
    /// </summary>
    public partial class UCVideoTimeLineIcon : UserControl
    {
        /// <summary>
        /// Set just before DoDragDrop and cleared in its finally block, so MouseMove events that
        /// arrive while a drag is running do not start another one.
        /// </summary>
        private bool m_isDragging = false;
        /// <summary>
        /// Press point relative to the sender, recorded on the preview left-button-down event;
        /// MouseMove measures drag distance from it.
        /// </summary>
        private Point m_lastMouseDown;

        /// <summary>
        /// 顔ＧＵＩＤの取得／設定
        /// </summary>
        public string guid { get; set; }

        /// <summary>
        /// 撮影日時の取得／設定
        /// </summary>
        public string shotDate { get; set; }

        public UCVideoTimeLineIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 【この顔に一致するビデオを探す】押下
        /// </summary>
        public event ContextMenuSelection ThisFaceClickEvent;

        /// <summary>
        /// 【登録人物１】押下
        /// </summary>
        public event ContextMenuSelection ThisFaceTo1ClickEvent;

        /// <summary>
        /// 【登録人物２】押下
        /// </summary>
        public event ContextMenuSelection ThisFaceTo2ClickEvent;

        /// <summary>
        /// 【この時間を再生する】押下
        /// </summary>
        public event ContextMenuSelection ThisTimePlayClickEvent;

        /// <summary>
        /// Shared signature for the four menu events; subscribers receive the clicked menu item as
        /// sender and this icon inside the arguments.
        /// </summary>
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);


        /// <summary>
        /// 本人特定画面クローズイベント定義
        /// </summary>
        public delegate void OnFaceRegistWindowClosedDelegate();

        /// <summary>
        /// 本人特定画面クローズイベント
        /// </summary>
        public event OnFaceRegistWindowClosedDelegate OnFaceRegistWindowClosed;

        /// <summary>
        /// この顔にマッチするビデオを探す
        /// </summary>
        private void Menu1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no subscriber the click does nothing, and no arguments object is created.
                if (ThisFaceClickEvent != null)
                {
                    ThisFaceClickEvent(sender, new TimelineIconContextMenuEventArgs(e.RoutedEvent, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }

        /// <summary>
        /// この人物（１）にマッチするビデオを探す
        /// </summary>
        private void Menu2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ThisFaceTo1ClickEvent != null)
                {
                    ThisFaceTo1ClickEvent(sender, new TimelineIconContextMenuEventArgs(e.RoutedEvent, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// この人物（２）にマッチするビデオを探す
        /// </summary>
        private void Menu3_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ThisFaceTo2ClickEvent != null)
                {
                    ThisFaceTo2ClickEvent(sender, new TimelineIconContextMenuEventArgs(e.RoutedEvent, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 本人を特定する
        /// </summary>
        private void Menu4_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 人物登録数が超過している場合は、何もしない
                string chkRslt = CommonUtil.IsRegistMaxOver();
                // Any result other than REG_MAX_CHK_INRANGE is treated as an error code and handed
                // to the error dialog, so the registration window is never opened in that case.
                if (!FaceMatchingConst.REG_MAX_CHK_INRANGE.Equals(chkRslt))
                {
                    // 最大登録数超過エラー
                    CommonUtil.ShowErrorDialog(new ErrResult(chkRslt), null);
                    return;
                }

                // 本人特定画面表示
                var window = new UCRegistFaceImage()
                {
                    screenClass = 0,
                    imgSrc = this.ThumbnailImage.Source
                };
                // Called only after the object initializer has set screenClass and imgSrc.
                window.initializeWindow();
                // ShowDialog blocks until the window closes, so the closed event below fires only
                // afterwards, and it fires whatever the user did in the window.
                window.ShowDialog();

                // 本人特定画面閉じた後のイベント生起
                if (OnFaceRegistWindowClosed != null)
                {
                    OnFaceRegistWindowClosed();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// この時間を再生する
        /// </summary>
        private void Menu5_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ThisTimePlayClickEvent != null)
                {
                    ThisTimePlayClickEvent(sender, new TimelineIconContextMenuEventArgs(e.RoutedEvent, this));
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// マウス移動にてドラッグ＆ドロップを実行する
        /// </summary>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Runs only while the left button is held and no drag from this control is already
                // in progress.
                if (!m_isDragging && e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    Point position = e.GetPosition(sender as IInputElement);

                    // Either axis alone is enough. For example, with a horizontal threshold of 4,
                    // a press at X=10 and a move to X=14 starts a drag, while X=13 does not unless
                    // Y has moved past its own threshold.
                    if ((Math.Abs(position.X - m_lastMouseDown.X) >= SystemParameters.MinimumHorizontalDragDistance) ||
                        (Math.Abs(position.Y - m_lastMouseDown.Y) >= SystemParameters.MinimumVerticalDragDistance))
                    {
                        try
                        {
                            m_isDragging = true;

                            // ドラッグ＆ドロップで動画側に渡す情報を作成
                            DropInfo info = new DropInfo();
                            VideoDropInfo v_info = new VideoDropInfo();
                            v_info.guid = this.guid;
                            // A null or unparsable shotDate throws here; the outer catch reports
                            // it and the finally block still clears the flag.
                            v_info.playDateTime =
                                DateTime.Parse(this.shotDate, System.Globalization.CultureInfo.InvariantCulture);

                            PersonDropInfo p_info = new PersonDropInfo();
                            // The cast throws if the thumbnail source is any image type other than
                            // BitmapImage.
                            p_info.faceImage = (BitmapImage)this.ThumbnailImage.Source;

                            // The drop payload carries both the video part (face id and time) and
                            // the person part (face image), so a drop target can use either one.
                            info.v_info = v_info;
                            info.p_info = p_info;

                            // ドラッグ＆ドロップ開始
                            DragDrop.DoDragDrop(this, info, DragDropEffects.Copy | DragDropEffects.Link);
                        }
                        finally
                        {
                            // Resetting here keeps later drags possible even when building the
                            // payload or the drag itself throws.
                            m_isDragging = false;
                        }
                    }

                    // Marked handled whenever the button is held outside a drag, including moves
                    // still below the threshold.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// マウス押下にて初期化処理を行う
        /// </summary>
        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Stored on the tunnelling preview event, so the start point is recorded even if a
                // child element handles the bubbling button-down.
                m_lastMouseDown = e.GetPosition(sender as IInputElement);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
