/*
 * Stacks face popup cards vertically and relays their events to the hosting window. Update
 * refreshes the alarm card and inserts it at the top of the stack if it is not already there, so
 * PopupCount always equals the number of stacked cards that the window uses to place itself.
 * Removing a card raises CloseClick when the stack becomes empty and then raises RemovePopup.
 * Culture and date-format changes are pushed to all three card instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCFacePopupControl.xaml の相互作用ロジック
    /// </summary>
    public partial class UCFacePopupControl : ucDateTimeContain
    {
        #region define

        ///<summary></summary>
        public const int POPUP_HEIGHT = 283;

        ///<summary></summary>
        public const int POPUP_WIDTH = 270;

        #endregion define

        #region event
        
        /// <summary>FACE POPUP WINDOW REMOVE </summary>
        public EventHandler<EventArgs> RemovePopup;
        
        /// <summary>VIDEO CONTROL</summary>
        public event VideoControlEventHandler VideoControl;

        /// <summary>
        /// Relayed unchanged from a card's List button, with the card kept as sender.
        /// </summary>
        public event EventHandler<EventArgs> AlarmListButtonClick;

        /// <summary>CLOSE BUTTON</summary>
        public event EventHandler<EventArgs> CloseClick;

        #endregion event

        #region Public Property

        /// <summary>
        /// Counts the cards currently in the stack; the hosting window multiplies this by the popup
        /// height to place itself.
        /// </summary>
        public int PopupCount
        {
            get { return this.stk_Main.Children.Count; }
        }
        #endregion

        #region private member

        /// <summary>
        /// Each card instance is created once and reused, so a new alarm refreshes the same card
        /// instead of adding a duplicate.
        /// </summary>
        private UCFacePopup m_ucGuardPopup = new UCFacePopup();
        private UCFacePopup m_ucAnyPopup = new UCFacePopup();
        private UCFacePopup m_ucAlarmPopup = new UCFacePopup();

        #endregion private member

        public UCFacePopupControl()
        {
            this.InitializeComponent();

            // Init runs before the handlers are attached; the alarm card's Close, video and list
            // events all come back through this control.
            m_ucAlarmPopup.Init(UCFacePopup.DispModeType.Alarm);
            m_ucAlarmPopup.VideoControl += new VideoControlEventHandler(Popup_VideoControl);
            m_ucAlarmPopup.CloseClick += new EventHandler<EventArgs>(Popup_CloseClick);
            m_ucAlarmPopup.AlarmListButtonClick += new EventHandler<EventArgs>(Popup_AlarmListButtonClick);
        }

        /// <summary>
        /// 言語設定change
        /// </summary>
        /// <param name="langType"></param>
        public void SetCulture(int langType)
        {
            base.SetCulture(langType);
            this.m_ucGuardPopup.SetCulture(langType);
            this.m_ucAnyPopup.SetCulture(langType);
            this.m_ucAlarmPopup.SetCulture(langType);
        }

        /// <summary>
        /// 年月日・時分秒設定change
        /// </summary>
        /// <param name="dayType"></param>
        /// <param name="timeType"></param>
        public void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            this.m_ucGuardPopup.SetDayFormat(dayType, timeType);
            this.m_ucAnyPopup.SetDayFormat(dayType, timeType);
            this.m_ucAlarmPopup.SetDayFormat(dayType, timeType);
        }
        
        /// <summary>
        /// 険外発生時に呼ばれるメソッド
        /// </summary>
        /// <param name="e"></param>
        public void Update(CALRIVEX.control.GUI.FMPanel.FaceMatching.UCFaceMatchingBase.AlarmNoticeEventArgs e)
        {
            // Update and insert use the same instance, so repeated alarms refresh one card, and
            // AddFacePopup skips the insert when that card is already stacked.
            m_ucAlarmPopup.Update(e);
            AddFacePopup(m_ucAlarmPopup);
        }

        /// <summary>
        /// 全てのPOPUP画面をクローズ
        /// </summary>
        public void AllPopupClose()
        {
            // Removing a card that is not stacked does nothing, so this raises CloseClick at most
            // once, when the last stacked card goes.
            RemoveFacePopup(m_ucGuardPopup);
            RemoveFacePopup(m_ucAnyPopup);
            RemoveFacePopup(m_ucAlarmPopup);
        }

        #region event handler

        private void Popup_CloseClick(object sender, EventArgs e)
        {
            try
            {
                // The sender must be the card itself, so a card's Close removes only that card.
                RemoveFacePopup((UCFacePopup)sender);
            }
            catch { }
        }

        private void Popup_VideoControl(object sender, clsVideoControlEventArgs e)
        {
            try
            {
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
                if (AlarmListButtonClick != null)
                {
                    AlarmListButtonClick(sender, e);
                }
            }
            catch { }
        }

        #endregion event handler

        #region private method

        private void AddFacePopup(UCFacePopup popup)
        {
            try
            {
                if (!this.stk_Main.Children.Contains(popup))
                {
                    // Index 0 puts the newest card at the top of the stack.
                    this.stk_Main.Children.Insert(0, popup);
                }
            }
            catch { }
        }

        private void RemoveFacePopup(UCFacePopup popup)
        {
            try
            {
                if (this.stk_Main.Children.Contains(popup))
                {
                    // CloseClick is raised before RemovePopup, so the window hides first and then
                    // moves down by one popup height; RemovePopup carries the removed card as
                    // sender.
                    this.stk_Main.Children.Remove(popup);

                    //子要素0個ならCLOSEを飛ばす
                    if (stk_Main.Children.Count == 0)
                    {
                        if (this.CloseClick != null)
                        {
                            CloseClick(this, new EventArgs());
                        }
                    }

                    if (this.RemovePopup != null)
                    {
                        this.RemovePopup(popup, new EventArgs());
                    }
                }
            }
            catch { }
        }

        #endregion
    }
}
