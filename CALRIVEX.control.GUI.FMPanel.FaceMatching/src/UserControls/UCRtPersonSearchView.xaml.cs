/*
 * Wraps a search control, uCRtSearchControl1, behind an on/off switch. In the on state the inner
 * control is enabled and the overlay frame and drop area are hidden. In the off state the inner
 * control is disabled, and images dropped on the visible drop area are passed on through
 * ImageDropEvent. The query methods read values from the inner control and store any failure in
 * BetweenThreadVariable instead of throwing, while Switch and SetImg rethrow wrapped in
 * FaceMatchingException. Culture, date format and the two face flags are pushed down to the inner
 * control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Drawing;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRtPersonSearchView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRtPersonSearchView : ucDateTimeContain
    {
        private System.Windows.Media.Brush NormalColor = new System.Windows.Media.SolidColorBrush(
            System.Windows.Media.Color.FromArgb(255, 58, 58, 58));
        private System.Windows.Media.Brush ErrorColor = new System.Windows.Media.SolidColorBrush(
            System.Windows.Media.Color.FromArgb(255, 150, 00, 00));
        public UCRtPersonSearchView()
        {
            try
            {
                InitializeComponent();
                // Starts in the on state. The image, the hidden frame and drop area, and the text
                // set below must match it, because Switch picks its branch from s_flag alone.
                this.s_flag = true;
                switchImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/onoff_switch_on.png", UriKind.Relative));
                enableFrame.Visibility = Visibility.Hidden;
                dropArea.Visibility = Visibility.Hidden;
                switchText.Text = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_003;
            }
            catch (Exception ex)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ex);
            }

        }
        public void SetCulture(int langType)
        {
            base.SetCulture(langType);
            this.uCRtSearchControl1.SetCulture(langType);
        }

        public void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            this.uCRtSearchControl1.SetDayFormat(dayType, timeType);
        }

        /// <summary>
        /// True means the switch is on: the inner control is enabled and the drop area is hidden.
        /// Switch inverts it, and IsInvalid treats false as invalid.
        /// </summary>
        private bool s_flag;
        public bool IsFaceReg
        {
            get
            {
                return this.m_IsFaceReg;
            }
            set
            {
                m_IsFaceReg = value;
                // If the inner control is null, only the field changes, and the value is not
                // pushed down by this setter.
                if (this.uCRtSearchControl1 != null)
                    this.uCRtSearchControl1.IsFaceReg = this.m_IsFaceReg;
            }
        }
        private bool m_IsFaceReg;

        public bool IsFaceSearch
        {
            get
            {
                return this.m_IsFaceSearch;
            }
            set
            {
                m_IsFaceSearch = value;
                if (this.uCRtSearchControl1 != null)
                    this.uCRtSearchControl1.IsFaceSearch = this.m_IsFaceSearch;
            }
        }
        private bool m_IsFaceSearch;

        public delegate void CheckAgeErrFlag(object sender, SelectionChangedEventArgs e);
        public delegate void CheckSwitchFlag(object sender, System.Windows.Input.MouseButtonEventArgs e);
        public event CheckSwitchFlag CheckSwitchFlagEvent;

        public bool IsInvalid()
        {
            // Invalid when the switch is off or the inner control's f_flg is false. For example,
            // with s_flag true and f_flg false this returns true.
            if (!s_flag || !this.uCRtSearchControl1.f_flg)
                return true;
            return false;
        }
        public string GetUserId()
        {
            try{
                // The user id is returned only in the valid state. When invalid, or on an
                // exception, the method returns null, and the exception is recorded rather than
                // rethrown.
                if (!(IsInvalid()))
                {
                    return uCRtSearchControl1.userId;
                }
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }
            return null;
        }
        public List<string> GetCategory()
        {
            List<string> ret = new List<string>();
            try
            {
                // If reading ComboItems throws, the empty list created above is returned.
                ret = uCRtSearchControl1.ComboItems;
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }
            return ret;
        }
        public string GetDetectStatus()
        {
            try
            {
                // Hidden checkboxes give null, meaning no filter. Only registered checked gives
                // "1", only unregistered checked gives "0", and both checked falls through to
                // null.
                if (this.uCRtSearchControl1.chkRegist.IsVisible)
                {
                    bool? isCheckedRegist = this.uCRtSearchControl1.chkRegist.IsChecked;
                    bool? isCheckedUnRegist = this.uCRtSearchControl1.chkUnRegist.IsChecked;
                    if (isCheckedRegist == true && isCheckedUnRegist != true)
                    {
                        return "1";
                    }
                    if (isCheckedRegist != true && isCheckedUnRegist == true)
                    {
                        return "0";
                    }
                    // Neither box checked is treated as both: both are ticked again and null is
                    // returned, so the user sees the state that matches no filter.
                    if (isCheckedRegist != true && isCheckedUnRegist != true)
                    {
                        this.uCRtSearchControl1.chkRegist.IsChecked = true;
                        this.uCRtSearchControl1.chkUnRegist.IsChecked = true;
                    }
                }
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }
            return null;
        }

        public void Switch()
        {
            try
            {
                // On to off: shows the off image, the overlay frame and the drop area, and
                // disables the inner control so that it cannot be edited.
                if (s_flag)
                {
                    switchImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/onoff_switch_off.png", UriKind.Relative));
                    enableFrame.Visibility = Visibility.Visible;
                    this.dropArea.Visibility = Visibility.Visible;
                    switchText.Text = switchText.Text = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_004;
                    this.uCRtSearchControl1.IsEnabled = false;
                    s_flag = false;

                }
                else
                {
                    switchImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/onoff_switch_on.png", UriKind.Relative));
                    enableFrame.Visibility = Visibility.Hidden;
                    this.dropArea.Visibility = Visibility.Hidden;
                    switchText.Text = switchText.Text = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_05_003;
                    this.uCRtSearchControl1.IsEnabled = true;
                    s_flag = true;
                }
            }
            catch (Exception e)
            {
                // Unlike the query methods, failures here reach the caller wrapped in
                // FaceMatchingException.
                throw new FaceMatchingException(e);
            }
        }

        private void switch_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Switch runs before the event is raised, so subscribers already see the new state
                // through IsInvalid.
                Switch();
                if (CheckSwitchFlagEvent != null)
                {
                    this.CheckSwitchFlagEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        public void SetImg(System.Windows.Media.Imaging.BitmapImage img, string imgUri, string userId, string ctg, string imagePath)
        {
            try
            {
                // Only img, userId, ctg and imagePath are forwarded. The inner call's four string
                // arguments after img get empty strings.
                this.uCRtSearchControl1.SetImg(img, "", "", "", "", userId, ctg, imagePath);
                // Forcing s_flag to false makes Switch always land in the on state, with the inner
                // control enabled and the drop area hidden, whatever the state was before.
                s_flag = false;
                Switch();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        public event System.Windows.DragEventHandler ImageDropEvent;

        private void dropArea_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                if (ImageDropEvent != null)
                {
                    // The drop data is not read here; subscribers get the original DragEventArgs.
                    ImageDropEvent(sender, e);
                }
            }        
            catch (Exception ex)
            {
                CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }

        private void dropArea_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // Offering Copy on every drag-over makes the area accept any dragged data. Marking the
            // event handled keeps the effect from being overridden further along the route.
            e.Effects = System.Windows.DragDropEffects.Copy;
            e.Handled = true;
        }
    }
}
