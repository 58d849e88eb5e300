/*
 * Renders one face-alarm popup card and turns its buttons into events for the containing control.
 * Init fixes the display mode, which sets the frame and title colors, the title text and, later,
 * whether the list button shows. Update stores the alarm, ignores any alarm older than the one
 * already held, and passes the alarm time, camera name and face image URIs to the inner display
 * control. The Live and Play buttons build video-control arguments from the stored alarm's camera,
 * and Play also adds the alarm timestamp. Close and List raise plain events with this card as
 * sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;

using System.Diagnostics;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCFacePopup.xaml の相互作用ロジック
    /// </summary>
    public partial class UCFacePopup : ucDateTimeContain
    {
        #region define

        /// <summary>
        /// Each mode picks its own color, title and list-button visibility; only Alarm mode
        /// supplies a camera to the Live and Play buttons.
        /// </summary>
        public enum DispModeType { Alarm, Guard, AnyDate }

        #endregion

        #region event

        /// <summary>ビデオコントロール イベント</summary>
        public event VideoControlEventHandler VideoControl;
        
        /// <summary>CLOSE </summary>
        public event EventHandler<EventArgs> CloseClick;

        /// <summary>
        /// Raised by the List button in Alarm and Guard modes only.
        /// </summary>
        public event EventHandler<EventArgs> AlarmListButtonClick;
        #endregion

        #region private member

        /// <summary>
        /// Stays Guard until Init is called; Init also applies the matching color and title.
        /// </summary>
        private DispModeType m_intDispMode = DispModeType.Guard;
        
        //アラームデータ
        private UCFaceMatchingBase.AlarmNoticeEventArgs m_objAlarmInfo = null;

        #endregion

        #region main method

        /// <summary>
        ///構築
        /// </summary>
        public UCFacePopup()
        {
            this.InitializeComponent();
        }

        public void Init(DispModeType dispType)
        {
            // The mode is stored before the styling calls because both of them switch on it. A
            // failure while styling is swallowed and the mode stays set.
            this.m_intDispMode = dispType;
            try
            {
                SetDispColor();
                SetTitleMessage();
            }
            catch { }
        }

        /// <summary>
        /// 表示内容更新処理
        /// </summary>
        /// <param name="e">顔照合イベント情報</param>
        public void Update(UCFaceMatchingBase.AlarmNoticeEventArgs e)
        {
            // An alarm with an earlier timestamp than the stored one is dropped, and both
            // timestamps are traced. An equal or later timestamp replaces the stored alarm, so the
            // card keeps the newest alarm by timestamp.
            if (m_objAlarmInfo != null && e.AlarmData.timestampDatetime < m_objAlarmInfo.AlarmData.timestampDatetime)
            {
                Trace.WriteLine("★★★★★e.AlarmData.timestampDatetime " + e.AlarmData.timestampDatetime);
                Trace.WriteLine("★★★★★m_objAlarmInfo.AlarmData.timestampDatetime " + m_objAlarmInfo.AlarmData.timestampDatetime);
                return;
            }


            // Stored before the display update so that the Live and Play buttons use this alarm
            // even if the display update throws.
            this.m_objAlarmInfo = e;
            try
            {
                this.btn_Play.Visibility = System.Windows.Visibility.Visible;

                // The display control receives the alarm time, the camera name, and the registered
                // and matched face URIs; the same resource string is passed for both text
                // arguments.
                Trace.WriteLine("★★★★★UCFacePopup.Update 顔検出アラームの場合 ");
                // 顔検出アラームの場合
                this.uc_Disp.InitByUri(e.AlarmData.timestampDatetime, e.CameraData.Name, e.AlarmData.registeredFaceUri, e.AlarmData.matchingFaceUri, Properties.Resources.STR_08_062, Properties.Resources.STR_08_062);

                // The list button is first made visible, then SetListBtnVisiblity sets its final
                // state from the mode and collapses it in AnyDate mode.
                this.btn_List.Visibility = Visibility.Visible;
                SetListBtnVisiblity();
            }
            catch (Exception exp) { Trace.WriteLine("★★★★★UCFacePopup [Update method] " + exp.ToString()); }
        }

        /// <summary>
        /// 言語設定change
        /// </summary>
        /// <param name="langType"></param>
        public void SetCulture(int langType)
        {
            base.SetCulture(langType);
            this.uc_Disp.SetCulture(langType);   
        }

        /// <summary>
        /// 年月日・時分秒設定change
        /// </summary>
        /// <param name="dayType"></param>
        /// <param name="timeType"></param>
        public void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            this.uc_Disp.SetDayFormat(dayType, timeType);
        }

        /// <summary>
        /// 表示タイプ判定
        /// </summary>
        /// <returns></returns>
        public bool IsGuardType()
        {
            // True only in Guard mode, which includes the time before Init runs because the field
            // defaults to Guard.
            if (m_intDispMode == DispModeType.Guard)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region event act

        /// <summary>
        /// Close按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender is this card; the containing control casts it back to find which card
                // to remove.
                if (CloseClick != null) CloseClick(this, new EventArgs());
            }
            catch
            {
                // Exceptions from subscribers are swallowed and the click is marked handled.
                e.Handled = true;
            }
        }

        /// <summary>
        /// LIVE按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Live_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.Camera camera = null;

                // Only Alarm mode supplies a camera. In the other modes camera stays null,
                // building the arguments throws into the catch, and no event is raised.
                switch (this.m_intDispMode)
                {
                    case DispModeType.Alarm:
                        camera = m_objAlarmInfo.CameraData;
                        break;
                }

                if (this.VideoControl != null)
                {
                    // A Live request carries no timestamp, only the camera's logical id, server
                    // equipment id, GUID and item.
                    VideoControl(this, new clsVideoControlEventArgs(camera.LogicalId.ToString(), null, CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.clsVideoControlEventArgs.ControlTypes.Live, camera.ServerEquipmentId, camera.Guid.ToString(), camera.Item));
                }
            }
            catch
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// PLAY按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Play_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.Camera camera = null;
                DateTime dateTime = DateTime.MinValue;

                switch (this.m_intDispMode)
                {
                    case DispModeType.Alarm:
                        camera = m_objAlarmInfo.CameraData;
                        dateTime = m_objAlarmInfo.AlarmData.timestampDatetime;
                        break;
                }

                // Play needs both a camera and a timestamp, so outside Alarm mode, or when the
                // timestamp is MinValue, the click does nothing.
                if (camera != null && dateTime != DateTime.MinValue)
                {
                    if (this.VideoControl != null)
                    {
                        VideoControl(this, new clsVideoControlEventArgs(camera.LogicalId.ToString(), dateTime, clsVideoControlEventArgs.ControlTypes.Play, camera.ServerEquipmentId, camera.Guid.ToString(), camera.Item));
                        
                    }
                }                
            }
            catch
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// LIST按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_List_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // AnyDate mode raises nothing, which matches its collapsed list button.
                switch (this.m_intDispMode)
                {
                    case DispModeType.Alarm:
                    case DispModeType.Guard:
                        if (this.AlarmListButtonClick != null)
                        {
                            AlarmListButtonClick(this, new EventArgs());
                        }
                        break;
                }
            }
            catch { e.Handled = true; }
        }

        #endregion
        
        #region private method
        
        /// <summary>
        /// 表示バック色を変更
        /// </summary>
        private void SetDispColor()
        {
            System.Windows.Media.Brush coler = null;

            // One brush per mode is shared by the title background and the frame border, so the
            // two always match.
            switch (this.m_intDispMode)
            {
                case DispModeType.Guard:
                    coler = System.Windows.Media.Brushes.Yellow;
                    break;
                case DispModeType.Alarm:
                    coler = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 102, 102));
                    break;
                case DispModeType.AnyDate:
                    coler = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(153, 153, 255));
                    break;
            }

            this.tbk_Title.Background = coler;
            this.bdr_Frame.BorderBrush = coler;
        }

        /// <summary>
        /// Titleメッセージを変更
        /// </summary>
        private void SetTitleMessage()
        {
            string message = "";

            // The title string is looked up only when Init runs; SetCulture in this class does not
            // call this method again.
            switch (m_intDispMode)
            {
                case DispModeType.Guard:
                    message = Properties.Resources.STR_08_060;
                    break;
                case DispModeType.Alarm:
                    message = Properties.Resources.STR_08_061;
                    break;
                case DispModeType.AnyDate:
                    message = Properties.Resources.STR_08_063;
                    break;
            }
            this.lbl_WinTitle.Content = message;
        }

        /// <summary>
        /// 詳細ボタンの表示設定
        /// </summary>
        private void SetListBtnVisiblity()
        {
            System.Windows.Visibility visible = System.Windows.Visibility.Collapsed;

            // Alarm and Guard show the list button; AnyDate and any other value collapse it.
            switch (this.m_intDispMode)
            {
                case DispModeType.Alarm:
                case DispModeType.Guard:
                    visible = System.Windows.Visibility.Visible;
                    break;
            }

            this.btn_List.Visibility = visible;
        }
#endregion

#region #21754
        /// <summary>
        /// 引数として渡された文字列が、ポップアップ領域に収まるかチェック
        /// </summary>
        /// <param name="message">対象文字列</param>
        /// <returns>ポップアップメッセージ</returns>
        private string SetPopupMessage(string message)
        {
            // Returns the message unchanged when CheckMessegeOverflow returns true and a single
            // space for null or empty input. Otherwise it returns the first ten characters plus an
            // ellipsis, so "ABCDEFGHIJKLMN" becomes "ABCDEFGHIJ...".
            string str = message;
            if(!String.IsNullOrEmpty(message))
            {
                if (!this.uc_Disp.CheckMessegeOverflow(message))
                {
                    str = message.Substring(0, 10) + "...";
                }
            }
            else
            {
                str = " ";
            }

            return str;
        }
#endregion //#21754
    }
}
