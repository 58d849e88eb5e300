/*
 * Manages a search-condition panel that wraps an inner search control, uCSearchControl1, behind an
 * on/off switch. The s_flag field holds the switch state. When it is true, the inner control is
 * enabled and the two drop areas are hidden. When it is false, a covering frame and the drop areas
 * are shown and the inner control is disabled. The image setters write an image, its URI and
 * face-rectangle strings into the inner control, then call Switch to turn the panel on. The public
 * getters return values only while the switch is on and the inner control reports no error;
 * otherwise they return null, and they record exceptions in BetweenThreadVariable instead of
 * throwing them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCPersonSerchView.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPersonSerchView : ucDateTimeContain
    {

        #region メンバ変数
        /// <summary>
        /// Switch state: true means on (inner control enabled, drop areas hidden), false means off.
        /// It is set to true in the constructor, flipped by Switch, and read by IsInvalid and
        /// IsSearch.
        /// </summary>
        private bool s_flag;
        private bool m_IsFaceReg;
        private bool m_IsFaceSearch;
        #endregion
        #region プロパティ

		public bool SearchCndErrFlg { get; set; } = false;

        /// <summary>
        /// The value is stored in the field and also forwarded to the inner control, but only at
        /// set time, so a value set while uCSearchControl1 is still null stays only in the field.
        /// </summary>
        public bool IsFaceReg
        {
            get { return m_IsFaceReg; }
            set {
                m_IsFaceReg = value;
                if (uCSearchControl1 != null)
                {
                    uCSearchControl1.IsFaceReg = m_IsFaceReg;
                }
            }
        }
        /// <summary>
        /// Same forwarding rule as IsFaceReg: it is pushed to the inner control only when that
        /// control already exists.
        /// </summary>
        public bool IsFaceSearch
        {
            get { return m_IsFaceSearch; }
            set
            {
                m_IsFaceSearch = value;
                if (uCSearchControl1 != null)
                {
                    uCSearchControl1.IsFaceSearch = m_IsFaceSearch;
                }
            }
        }


        #endregion

        /// <summary>
        /// Opaque dark grey used as the panel background when there is no error; Switch and the
        /// age-check handler both restore it.
        /// </summary>
        private System.Windows.Media.Brush NormalColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 58, 58, 58));
        /// <summary>
        /// Opaque dark red used as the panel background while the inner control reports an age
        /// error.
        /// </summary>
        private System.Windows.Media.Brush ErrorColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 150, 0, 0));

        /// <summary>
        /// Builds the panel in the on state by setting the same image, visibility and text that
        /// Switch's on branch sets, without calling Switch, so s_flag and the visuals start in
        /// agreement.
        /// </summary>
        public UCPersonSerchView()
        {
            try
            {
                InitializeComponent();

                // s_flag must be true here so that the first click (Switch) takes the off branch.
                s_flag = true;
                switchImg.Source = new BitmapImage(new Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/onoff_switch_on.png", UriKind.Relative));
                enableFrame.Visibility = Visibility.Hidden;
                dropArea1.Visibility = Visibility.Hidden;
                dropArea2.Visibility = Visibility.Hidden;
                switchText.Text = Properties.Resources.STR_01_003;

            }
            catch (Exception ex)
            {
                // A failure during construction is handed to the shared exception routine and is
                // not rethrown, so the control can exist with its named elements partly unset.
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        #region "外部公開メソッド"

        /// <summary>
        /// ユーザ入力値に異常があるかチェックする
        /// </summary>
        /// <returns></returns>
        public Boolean IsInvalid()
        {
            // True only when the switch is on and the inner control flags an error. While the
            // switch is off this returns false even if err_flag is set, because an inactive panel
            // should not block anything.
            if (uCSearchControl1.err_flag && s_flag)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// コンボボックス値に異常があるかチェックする
        /// </summary>
        /// <returns></returns>
        public Boolean IsSearch()
        {
            // True only when the switch is on and there is no error. Once this is true, IsInvalid
            // is necessarily false, so the getters' combined check reduces to "switch on and
            // err_flag clear".
            if (!uCSearchControl1.err_flag && s_flag)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// フィルター設定内容（１枚目の画像）を返す
        /// </summary>
        /// <returns></returns>
        public BitmapImage GetImage1()
        {
            try
            {
                // The same guard is used by every getter below; any failing part of it leads to
                // the null at the end of the method.
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f1_flg)
                    {
                        // The hard cast throws if the image source is not a BitmapImage. The catch
                        // below then records the exception and the method returns null.
                        return (BitmapImage)uCSearchControl1._img1.Source;
                    }
                }
            }
            catch (Exception e)
            {
                // Getter exceptions are not rethrown; they are recorded in BetweenThreadVariable
                // for another part of the program to pick up, and the caller just sees null.
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }

            // Null means one of three things: the switch is off, the inner control has an error,
            // or no first image has been set (f1_flg is false).
            return null;

        }

        public String GetImage1Uri()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f1_flg)
                    {
                        // Returns the URI string that was stored together with the first image by
                        // SetImgInstance or SetImg1.
                        return uCSearchControl1.f1Uri;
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

        /// <summary>
        /// フィルター設定内容（２枚目の画像）を返す
        /// </summary>
        /// <returns></returns>
        public BitmapImage GetImage2()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f2_flg)
                    {
                        // Same cast rule as GetImage1, applied to the second image slot guarded by
                        // f2_flg.
                        return (BitmapImage)uCSearchControl1._img2.Source;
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

        public String GetImage2Uri()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f2_flg)
                    {
                        // Returns the URI stored by SetImg2. SetImgInstance does not change it,
                        // although it clears f2_flg, so this returns null after that call.
                        return uCSearchControl1.f2Uri;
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

        public String GetGender()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    // The combo box text is mapped to a code by ConvComboboxData. A text that
                    // matches no mapping also gives null, the same result as when the guard fails.
                    return ConvComboboxData(uCSearchControl1.sex.Text);
                }
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }

            return null;
        }

        public String GetAgeMin()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    // Uses the same mapping as the other combo boxes, so a text equal to the
                    // KEY2_3 age entry returns "30".
                    return ConvComboboxData(uCSearchControl1.ageMin.Text);
                }
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }

            return null;
        }

        public String GetAgeMax()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    // Uses the same mapping as GetAgeMin. The min/max relation itself is checked
                    // through err_flag, not here.
                    return ConvComboboxData(uCSearchControl1.ageMax.Text);
                }
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }

            return null;
        }


        /// <summary>
        /// 顔抽出動作でサーチングタブに情報設定するために使用する
        /// </summary>
        /// <param name="img"></param>
        /// <param name="imgUri"></param>
        public void SetImgInstance(BitmapImage img, String imgUri)
        {
            try
            {
                // With a null image nothing is written and only Switch runs, which toggles
                // whatever state the panel is in.
                if (img != null)
                {
                    uCSearchControl1._img1.Source = img;
                    uCSearchControl1.f1Uri = imgUri;
                    //2枚目の画像はクリアしておく
                    uCSearchControl1._img2.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png".ToString(), UriKind.Relative));
                    // Resets all three combo boxes to their first entry, so any earlier gender and
                    // age filters are dropped along with the second image.
                    uCSearchControl1.sex.SelectedIndex = 0;
                    uCSearchControl1.ageMin.SelectedIndex = 0;
                    uCSearchControl1.ageMax.SelectedIndex = 0;
                    // Forcing s_flag to false makes the following Switch take its else branch, so
                    // the panel always ends up on and enabled after an image is set.
                    s_flag = false;
                    uCSearchControl1.f1_flg = true;
                    // Only slot one counts as filled from now on, so the second-image getters
                    // return null until SetImg2 is called.
                    uCSearchControl1.f2_flg = false;
                    uCSearchControl1.menuDelete1.IsEnabled = true;
                    uCSearchControl1.menuDelete2.IsEnabled = false;
                }
                // Called whether or not an image was given; see the null case above.
                Switch();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }


        #region ドラッガブルアイテム
        //顔1枚目の画像設定メソッド
        public void SetImg1(BitmapImage img, String imgUri, String face_x, String face_y, String face_w, String face_h)
        {
            try
            {
                if (img != null)
                {

                    // Unlike SetImgInstance, this leaves the second image, the combo boxes and
                    // f2_flg as they are, so a face already in slot two is kept.
                    uCSearchControl1._img1.Source = img;
                    uCSearchControl1.f1Uri = imgUri;
                    // Same reason as in SetImgInstance: false here makes Switch turn the panel on.
                    s_flag = false;
                    uCSearchControl1.f1_flg = true;
                    uCSearchControl1.menuDelete1.IsEnabled = true;

                    // The face rectangle is stored as the strings received and is returned
                    // unchanged by GetFace1_X through GetFace1_H; no parsing or range check is
                    // done.
                    uCSearchControl1.face1_x = face_x;
                    uCSearchControl1.face1_y = face_y;
                    uCSearchControl1.face1_w = face_w;
                    uCSearchControl1.face1_h = face_h;
                }
                // Because a null image skips the block above, the call then only toggles the
                // current switch state.
                Switch();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        //顔2枚目の画像設定メソッド
        public void SetImg2(BitmapImage img, String imgUri, String face_x, String face_y, String face_w, String face_h)
        {
            try
            {
                if (img != null)
                {
                    uCSearchControl1._img2.Source = img;
                    uCSearchControl1.f2Uri = imgUri;
                    // Sets the switch to off so that the Switch call below turns it on, as in
                    // SetImg1.
                    s_flag = false;
                    uCSearchControl1.f2_flg = true;
                    uCSearchControl1.menuDelete2.IsEnabled = true;

                    // These strings are returned unchanged by GetFace2_X through GetFace2_H.
                    uCSearchControl1.face2_x = face_x;
                    uCSearchControl1.face2_y = face_y;
                    uCSearchControl1.face2_w = face_w;
                    uCSearchControl1.face2_h = face_h;
                }
                // As in SetImg1, a null image leaves only this toggle.
                Switch();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }
        #endregion

        #endregion

        #region 独自メソッド


        /// <summary>
        /// Turns a combo box display string into the code sent as a filter. The two resource
        /// strings give "0" and "1", and the six configured age entries give "10" to "60". Any
        /// other text, including an empty selection, returns null.
        /// </summary>
        private String ConvComboboxData(String param)
        {
            String ret_value = null;
            try
            {
                // The tests run in order and the first match wins, so if a resource string equals
                // an age entry the resource code is returned.
                if (Properties.Resources.STR_01_046 == param)
                {
                    ret_value = "0";
                }
                else if (Properties.Resources.STR_01_047 == param)
                {
                    ret_value = "1";
                }
                else if (ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGE_CODE, ParameterInfo.KEY2_1) == param)
                {
                    ret_value = "10";
                }
                else if (ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGE_CODE, ParameterInfo.KEY2_2) == param)
                {
                    ret_value = "20";
                }
                else if (ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGE_CODE, ParameterInfo.KEY2_3) == param)
                {
                    ret_value = "30";
                }
                else if (ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGE_CODE, ParameterInfo.KEY2_4) == param)
                {
                    ret_value = "40";
                }
                else if (ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGE_CODE, ParameterInfo.KEY2_5) == param)
                {
                    ret_value = "50";
                }
                else if (ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGE_CODE, ParameterInfo.KEY2_6) == param)
                {
                    ret_value = "60";
                }
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
            // Stays null when no branch matched.
            return ret_value;
        }

        //スイッチ
        private void Switch()
        {
            try
            {
                // On → off: show the covering frame and the drop areas, disable the inner control,
                // and flip the flag.
                if (s_flag)
                {
                    switchImg.Source = new BitmapImage(new Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/onoff_switch_off.png", UriKind.Relative));
                    enableFrame.Visibility = Visibility.Visible;
                    switchText.Text = Properties.Resources.STR_01_004;
                    // Disabling the inner control blocks direct edits while off. Images can still
                    // arrive through the now-visible drop areas and their events.
                    uCSearchControl1.IsEnabled = false;
                    dropArea1.Visibility = Visibility.Visible;
                    dropArea2.Visibility = Visibility.Visible;

                    // Once this is false, IsInvalid and IsSearch both return false, so every
                    // getter returns null while the panel is off.
                    s_flag = false;
                    //異常表示エリアまわりをクリアしておかないと、OFF状態で表示された異常設定エリアを起因とした
                    //設定異常が発生し、非活性状態にしているのに、検知設定のスタートボタンが非活性のままになってしまう
                    searchView.Background = NormalColor;
                    // Both the outer panel and the inner view are reset to NormalColor and the
                    // alert icon is hidden. The next age-check event repaints them if err_flag is
                    // still set.
                    uCSearchControl1.view.Background = NormalColor;
                    alertImg.Visibility = Visibility.Hidden;


                }
                else
                {
                    // Off → on: the reverse of the branch above. The error display is not
                    // recalculated here; it only changes on the next age-check event.
                    switchImg.Source = new BitmapImage(new Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/onoff_switch_on.png", UriKind.Relative));
                    enableFrame.Visibility = Visibility.Hidden;
                    switchText.Text = Properties.Resources.STR_01_003;
                    uCSearchControl1.IsEnabled = true;
                    dropArea1.Visibility = Visibility.Hidden;
                    dropArea2.Visibility = Visibility.Hidden;

                    // Once this is true, the getters return values again, provided err_flag is
                    // clear.
                    s_flag = true;
                }


            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }


        #endregion


        #region "ユーザーイベントハンドラ"

        /// <summary>
        /// personsearchのスイッチに対しての処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void switch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each click flips the state once; the image setters use the same routine to force
                // the panel on.
                Switch();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }


        private void uCSearchControl1_SearchControlAgeCheckEvent(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Runs on each age selection change in the inner control. The error colour and
                // alert follow err_flag whatever the switch state is, so an error can show briefly
                // while off until Switch clears it.
                if (uCSearchControl1.err_flag)
                {
                    searchView.Background = ErrorColor;
                    alertImg.Visibility = Visibility.Visible;
                }
                else
                {
                    searchView.Background = NormalColor;
                    alertImg.Visibility = Visibility.Hidden;
                }
                //イベント付加しているところにもっていく
                if (CheckAgeErrFlagEvent != null)
                {
                    // The event is raised after the colours are updated, so subscribers see the
                    // panel already in its new error state.
                    CheckAgeErrFlagEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        #region WPFのドラッグ＆ドロップを起動させるために必要な内容

        /// <summary>
        /// Raised when something is dropped on the first or second drop area. Those areas are
        /// visible only while the switch is off, and the subscriber receives the original
        /// DragEventArgs.
        /// </summary>
        public event DragEventHandler Image1DropEvent;
        public event DragEventHandler Image2DropEvent;

        /// <summary>
        /// Only forwards the event. Reading the dropped data and calling SetImg1 is left to the
        /// subscriber.
        /// </summary>
        private void dropArea1_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (Image1DropEvent != null)
                {
                    Image1DropEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void dropArea1_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Declaring Copy and marking the event handled during the preview pass makes the area
            // accept the drag and stops other elements from changing the effect.
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        private void dropArea2_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (Image2DropEvent != null)
                {
                    Image2DropEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same acceptance rule as for the first drop area.
        /// </summary>
        private void dropArea2_PreviewDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }
        #endregion

        #endregion

        #region "デリゲート"
        /// <summary>
        /// Signature of CheckAgeErrFlagEvent, matching the inner control's selection-changed
        /// arguments so that the handler above can pass them through.
        /// </summary>
        public delegate void CheckAgeErrFlag(object sender, SelectionChangedEventArgs e);
        public delegate void CheckSwitchFlag(object sender, MouseButtonEventArgs e);
        public delegate void SearchCondErrChk(object sender, EventArgs e);
        #endregion

        #region "イベントハンドラ"

        /// <summary>
        /// Re-raises the inner control's age-check event to the owner of this panel after the error
        /// display has been updated.
        /// </summary>
        public event CheckAgeErrFlag CheckAgeErrFlagEvent;
        public event SearchCondErrChk SearchCondErrChkEvent;
        #endregion
        /// <summary>
        /// 時間形式設定
        /// </summary>
        /// <param name="dayType">0:YYYY年MMM月DD日、1:MMM DD,YYYY、2:DD MMM YYYY、3:DD.MM.YYYY</param>
        /// <param name="timeType">true:12h表示 false : 24h表示</param>
        public void SetDayFormat(int dayType, int timeType)
        {
            // Applies the format to the base class first and then to the inner control, so both
            // show dates and times the same way. The parameter meanings are given in the doc
            // comment above.
            base.SetDayFormat(dayType, timeType);
            uCSearchControl1.SetDayFormat(dayType, timeType);
        }

        #region 社産システムで使用する部分
        /// <summary>
        /// シミラリティを取得
        /// </summary>
        /// <returns></returns>
        public String GetSim()
        {
            try
            {
                // Needs one more condition than the other getters: the CommonUtil version check
                // must pass. Without it, this returns null even when the switch is on and there is
                // no error.
                if (CommonUtil.IsOverFMVer3_00() && !IsInvalid() && IsSearch())
                {
                    // A similarity value only makes sense with at least one face, so either image
                    // slot is enough.
                    if (uCSearchControl1.f1_flg || uCSearchControl1.f2_flg)
                    {
                        // Returned exactly as the slider exposes it, as a string.
                        return uCSearchControl1.sim.SliderSimilarity;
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
        /// <summary>
        /// FP①のX座標を取得
        /// </summary>
        /// <returns></returns>
        public String GetFace1_X()
        {
            try
            {
                // The same guard is used by all eight face-coordinate getters. Each one also
                // requires its own slot flag, f1_flg or f2_flg.
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f1_flg)
                    {
                        // This is the string passed to SetImg1. SetImgInstance does not update it,
                        // so it may still hold a value from an earlier SetImg1 call.
                        return uCSearchControl1.face1_x;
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

        /// <summary>
        /// FP①のY座標を取得
        /// </summary>
        /// <returns></returns>
        public String GetFace1_Y()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f1_flg)
                    {
                        return uCSearchControl1.face1_y;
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

        /// <summary>
        /// FP①の幅を取得
        /// </summary>
        /// <returns></returns>
        public String GetFace1_W()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f1_flg)
                    {
                        return uCSearchControl1.face1_w;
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

        /// <summary>
        /// FP①の高さを取得
        /// </summary>
        /// <returns></returns>
        public String GetFace1_H()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f1_flg)
                    {
                        return uCSearchControl1.face1_h;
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

        /// <summary>
        /// FP②のX座標を取得
        /// </summary>
        /// <returns></returns>
        public String GetFace2_X()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f2_flg)
                    {
                        // Same rule for slot two: the value comes from the last SetImg2 call and
                        // is returned only while f2_flg is true.
                        return uCSearchControl1.face2_x;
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

        /// <summary>
        /// FP②のY座標を取得
        /// </summary>
        /// <returns></returns>
        public String GetFace2_Y()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f2_flg)
                    {
                        return uCSearchControl1.face2_y;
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

        /// <summary>
        /// FP②の幅を取得
        /// </summary>
        /// <returns></returns>
        public String GetFace2_W()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f2_flg)
                    {
                        return uCSearchControl1.face2_w;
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

        /// <summary>
        /// FP②の高さを取得
        /// </summary>
        /// <returns></returns>
        public String GetFace2_H()
        {
            try
            {
                if (!IsInvalid() && IsSearch())
                {
                    if (uCSearchControl1.f2_flg)
                    {
                        return uCSearchControl1.face2_h;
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

        /// <summary>
        /// パラメータ'FaceSearchOnlyWearingMask'を取得する
        /// 指定がない場合、false扱いとする
        /// </summary>
        /// <returns></returns>
        public String GetMaskFace()
        {
            try
            {
                // This getter ignores the switch and error state and returns the parameter
                // whenever it can be read.
                int mask;
                try
                {
                    // Any exception from the lookup, such as a missing or non-numeric parameter,
                    // is caught by the inner handler below, which turns it into "0".
                    mask = CommonUtil.GetAsInt("FaceSearchOnlyWearingMask");
                    return mask.ToString();
                }
                catch (Exception)
                {
                    return "0"; // パラメータが設定されていない場合、指定なし扱いとする
                }
            }
            catch (Exception e)
            {
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(e);
            }

            // Reached only if the outer catch ran, because both paths of the inner try return a
            // value.
            return null;
        }

        #endregion

    }
}
