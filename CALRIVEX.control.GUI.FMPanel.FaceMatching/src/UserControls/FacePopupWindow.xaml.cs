/*
 * Hosts the face-alarm popup cards in a topmost window anchored to the bottom-right corner of a
 * target screen rectangle, and plays a looping buzzer when alarms arrive. Update passes each alarm
 * to the embedded popup control, starts the buzzer according to the stored alarm sound settings,
 * then shows and repositions the window. Clicks inside the popups come back through the control's
 * events, and each handler stops the buzzer before it hides the window, shifts it or forwards the
 * event. A one-second dispatcher timer re-asserts Topmost while the window is visible but
 * inactive, and stops itself once the window is hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using System.Media;
using System.Diagnostics;
using System.Windows.Threading;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// FacePopupWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class FacePopupWindow : ucDateTimeContainWindow
    {
        #region private member

        /// <summary>
        /// Created once by setupPopupBuzzer in the constructor; clearPopupBuzzer disposes it and
        /// sets it to null.
        /// </summary>
        private SoundPlayer PopupBuzzer;    // pop up buzzer class
        /// <summary>
        /// Stops the buzzer after BuzzerTime seconds in mode 1. AutoReset keeps its default of
        /// true, so Elapsed repeats every interval, but BuzzerStop does nothing once the sound has
        /// stopped. Elapsed runs on a thread-pool thread because no SynchronizingObject is set.
        /// </summary>
        private System.Timers.Timer BuzzerTimer;
        /// <summary>
        /// Started in the constructor and again by every WindowShow; its tick stops it once the
        /// window is no longer visible.
        /// </summary>
        private DispatcherTimer m_tmrTopMost = null;

        private string m_Buzzer_path;
        /// <summary>
        /// True while PlayLooping is running; it keeps a new alarm from restarting the loop and
        /// makes BuzzerStop do nothing when no sound is playing.
        /// </summary>
        private bool blnPlaySound = false;

        private const string CACHE_SOUND_PATH = @"cache\Sound";
        private const string popupbuzzerfile = @"\buzzer_pop.wav";

        /// <summary>
        /// Null until UpdateAlarmSoundSetting runs, and null again after AllPopupClose; while it is
        /// null, Update shows popups without sound.
        /// </summary>
        private AlarmSettingData m_AlmSettingData = null;

        //"m_rctTarget" is the range that display de facepoptupwindow
        private System.Drawing.Rectangle m_rctTarget = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

        #endregion private member

        #region event

        public event CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.VideoControlEventHandler VideoControl;

        public event EventHandler<EventArgs> AlarmListButtonClick;

        #endregion event

        #region Public Property

        /// <summary>
        /// Screen rectangle whose bottom-right corner WindowShow anchors the window to; it defaults
        /// to the primary screen bounds, and a new value takes effect on the next WindowShow.
        /// </summary>
        public System.Drawing.Rectangle TargetScreen
        {
            get { return m_rctTarget; }
            set { m_rctTarget = value; }
        }

        #endregion

        #region main method

        public FacePopupWindow()
        {
            this.InitializeComponent();
            // Every popup action is routed through this window so the buzzer can be stopped before
            // the action is handled or forwarded.
            this.uc_FacePopupCtrl.VideoControl += new CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.VideoControlEventHandler(this.Popup_VideoControl);
            this.uc_FacePopupCtrl.CloseClick += new EventHandler<EventArgs>(this.Popup_CloseClick);
            this.uc_FacePopupCtrl.AlarmListButtonClick += new EventHandler<EventArgs>(Popup_AlarmListButtonClick);
            this.uc_FacePopupCtrl.RemovePopup += new EventHandler<EventArgs>(Popup_Remove);
            setupPopupBuzzer();
        
            this.Topmost = true;

            // The field always starts null, so this check always passes here; the timer ticks once
            // a second.
            if (m_tmrTopMost == null)
            {
                var Interval = new TimeSpan(0, 0, 0, 1);
                this.m_tmrTopMost = new System.Windows.Threading.DispatcherTimer();
                this.m_tmrTopMost.Interval = Interval;
                this.m_tmrTopMost.Tick += new EventHandler(m_tmrTopMost_Tick);
            }
            m_tmrTopMost.Start();
        }

        /// <summary>
        /// 言語設定change
        /// </summary>
        /// <param name="langType"></param>
        public void SetCulture(int langType)
        {
            base.SetCulture(langType);
            this.uc_FacePopupCtrl.SetCulture(langType);
        }

        /// <summary>
        /// 年月日・時分秒設定change
        /// </summary>
        /// <param name="dayType"></param>
        /// <param name="timeType"></param>
        public void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            this.uc_FacePopupCtrl.SetDayFormat(dayType, timeType);
        }

        /// <summary>
        /// アラーム音設定
        /// </summary>
        /// <param name="almSetData"></param>
        public void UpdateAlarmSoundSetting(AlarmSettingData almSetData)
        {
            // The values are copied field by field into an instance this window owns, created on
            // the first call; BuzzerStart reads only BuzzerMode and BuzzerTime from it.
            if (m_AlmSettingData == null) m_AlmSettingData = new AlarmSettingData();
            this.m_AlmSettingData.BuzzerMode = almSetData.BuzzerMode;
            this.m_AlmSettingData.BuzzerTime = almSetData.BuzzerTime;
            this.m_AlmSettingData.Map = almSetData.Map;
        }

        /// <summary>
        /// 険外発生時に呼ばれるメソッド
        /// </summary>
        /// <param name="e"></param>
        /// 
        public void Update(CALRIVEX.control.GUI.FMPanel.FaceMatching.UCFaceMatchingBase.AlarmNoticeEventArgs e)
        {
              // The popup control is updated first so that PopupCount already includes the new
              // card when WindowShow computes the position.
              this.uc_FacePopupCtrl.Update(e);
              // Only the constructor creates BuzzerTimer, and clearPopupBuzzer sets it to null, so
              // after AllPopupClose later alarms are shown without sound.
              if (m_AlmSettingData != null && BuzzerTimer != null)
              {
                  BuzzerStart();
              }
              WindowShow();                       
        }

        /// <summary>
        /// 全てのPOPUP画面をクローズ
        /// </summary>
        public void AllPopupClose()
        {
            this.uc_FacePopupCtrl.AllPopupClose();
            // Releases the sound player and the buzzer timer and clears the alarm settings after
            // the cards are removed.
            clearPopupBuzzer();
        }
        #endregion main method

        #region event handler

        private void Popup_CloseClick(object sender, EventArgs e)
        {
            try
            {
                BuzzerStop();

                // The control raises this when its last card is removed; hiding the window lets
                // the topmost timer stop on its next tick.
                this.Visibility = Visibility.Hidden;
            }
            catch { }
        }
        
        private void Popup_Remove(object sender, EventArgs e) {
            try
            {
                BuzzerStop();
                // Raised after each removed card. Because 283 equals the popup height, this gives
                // the same Top that WindowShow computes from the reduced PopupCount, so the bottom
                // edge of the stack stays in place.
                this.Top += 283;
            }
            catch { }
        }


        private void Popup_VideoControl(object sender, CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.clsVideoControlEventArgs e)
        {
            try
            {
                // Any video request from a card silences the buzzer before the request is passed
                // on with the original sender.
                BuzzerStop();

                if (VideoControl != null)
                {
                    VideoControl(sender, e);
                }
            }
            catch { }
        }

        private void Popup_AlarmListButtonClick(object sender, EventArgs e)
        {
            try
            {
                BuzzerStop();

                if (AlarmListButtonClick != null)
                {
                    AlarmListButtonClick(sender, e);
                }
            }
            catch { }
        }

        #endregion event handler

        #region private method

        /// <summary>
        /// 険外を意味表示
        /// </summary>
        private void WindowShow()
        {
            Trace.WriteLine("★★★★★WindowShow() method called");
            if (this.Visibility != Visibility.Visible)
            {
                Show();
            }

            // For a target at (0,0) sized 1920x1080 with two cards, Left = 1920 - 270 = 1650 and
            // Top = 1080 - 566 = 514, so the stack grows upward from the bottom-right corner. The
            // values 270 and 283 match the popup width and height constants.
            this.Left = (m_rctTarget.X + m_rctTarget.Width) - 270;
            this.Top = (m_rctTarget.Y + m_rctTarget.Height) - (283 * this.uc_FacePopupCtrl.PopupCount);
          
            try
            {
                // Switching Topmost off and back on puts the window above other topmost windows
                // again; the timer tick uses the same toggle.
                Topmost = false;
                Topmost = true;
            }
            catch { }
            if (m_tmrTopMost != null)
            {
                // Restarted here because the tick stops the timer whenever it finds the window
                // hidden.
                m_tmrTopMost.Start();
            }
        }//end of WindowShow()

        /// <summary>
        /// ブザー音
        /// </summary>
        private void BuzzerStart()
        {
            // Mode 0 means no sound. Mode 1 plays for BuzzerTime seconds, so a value of 5 gives a
            // 5000 ms timer. Mode 2 disables the timer, so the loop runs until a popup action or
            // AllPopupClose stops it. Any other value plays the sound without touching the timer.
            if (m_AlmSettingData.BuzzerMode != 0)
            {
                if (m_AlmSettingData.BuzzerMode == 1)
                {
                    if (BuzzerTimer.Enabled)
                    {
                        // Disabling the timer first restarts the countdown, so each new alarm gets
                        // the full BuzzerTime of sound.
                        BuzzerTimer.Enabled = false;
                    }
                    BuzzerTimer.Interval = m_AlmSettingData.BuzzerTime * 1000;
                    BuzzerTimer.Enabled = true;
                }
                else if(m_AlmSettingData.BuzzerMode == 2)
                {
                    if (BuzzerTimer.Enabled)
                    {
                        BuzzerTimer.Enabled = false;
                    }
                }

                // If a second alarm arrives while the loop is playing, the loop keeps running
                // instead of starting over.
                if ((PopupBuzzer != null) && (!blnPlaySound))
                {
                    PopupBuzzer.PlayLooping();
                    blnPlaySound = true;
                }
            }
        }

        /// <summary>
        /// ブザー音定義をする
        /// </summary>
        private void setupPopupBuzzer()
        {
            blnPlaySound = false;
            this.BuzzerTimer = new System.Timers.Timer();
            this.BuzzerTimer.Elapsed += new System.Timers.ElapsedEventHandler(BuzzerTimer_Elapsed);

            Stream streamBuff = null;
            // Network-deployed installs use the deployment data directory. Other installs use the
            // user application data path with the product-version folder and everything after it
            // removed, so ...\Product\<version> becomes ...\Product\, which leaves a trailing
            // separator before cache\Sound.
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                m_Buzzer_path = System.Deployment.Application.ApplicationDeployment.CurrentDeployment.DataDirectory;
                m_Buzzer_path += "\\";
            }
            else
            {
                m_Buzzer_path = System.Windows.Forms.Application.UserAppDataPath;
                m_Buzzer_path = m_Buzzer_path.Remove(m_Buzzer_path.IndexOf(System.Windows.Forms.Application.ProductVersion));
            }

            m_Buzzer_path += CACHE_SOUND_PATH;

            // When the folder or the wav file is missing, the player is built on a null stream, so
            // PopupBuzzer is not null after setup.
            if (!Directory.Exists(m_Buzzer_path) ||
                    !File.Exists(m_Buzzer_path + popupbuzzerfile))
            {
                this.PopupBuzzer = new System.Media.SoundPlayer(streamBuff);
                streamBuff = null;
            }
            else
            {
                this.PopupBuzzer = new System.Media.SoundPlayer(
                        m_Buzzer_path + popupbuzzerfile);
                streamBuff = null;
            }
        }

        private void BuzzerTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            BuzzerStop();
        }

        /// <summary>
        /// Public so that callers can silence the buzzer; the timer, every popup action and
        /// clearPopupBuzzer also call it.
        /// </summary>
        public void BuzzerStop()
        {
            if (PopupBuzzer != null && blnPlaySound)
            {
                this.PopupBuzzer.Stop();
                this.blnPlaySound = false;
            }
        }

        private void clearPopupBuzzer()
        {
            try 
            {
                BuzzerStop();
                // After this step BuzzerTimer and PopupBuzzer are null, and Update stops starting
                // the buzzer.
                this.BuzzerTimer.Elapsed -= new System.Timers.ElapsedEventHandler(BuzzerTimer_Elapsed);
                this.BuzzerTimer.Dispose();
                this.BuzzerTimer = null;
                if (this.PopupBuzzer != null)
                {
                    this.PopupBuzzer.Dispose();
                    this.PopupBuzzer = null;
                }

                if (m_AlmSettingData != null)
                {
                    m_AlmSettingData = null;
                }
            }
            catch { }
        }
        #endregion private method

        private void m_tmrTopMost_Tick(Object sender, EventArgs e)
        {
            try
            {
                // Hidden covers both a Popup_CloseClick and a window that was never shown;
                // WindowShow starts the timer again.
                if (this.Visibility != Visibility.Visible)
                {
                    m_tmrTopMost.Stop();
                }
                else if (!this.IsActive)
                {
                    // Only a visible, inactive window is pushed back on top, so the toggle does
                    // not run while the window has focus.
                    Topmost = false;
                    Topmost = true;
                }
            }
            catch (Exception Exp)
            {
                Trace.WriteLine("### m_tmrTopMost_Tick: Exception:" + Exp.Message);
            }
        }
        
    }
}
