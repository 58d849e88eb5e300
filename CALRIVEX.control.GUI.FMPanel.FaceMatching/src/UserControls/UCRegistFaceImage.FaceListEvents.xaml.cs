/*
 * Event handlers and helpers for the face-registration window: the user picks a face image from a
 * candidate list, adds it to a row of registered-face slots, chooses a main face, deletes faces or
 * adjusts eye positions, and enters an age and an expiry date. Slots 0 to registFaces-1 hold
 * stored faces; while isNewFaceAdd is set, one more face sits in slot registFaces. mainFaceIndex
 * marks the slot with the blue border whose image is shown in the preview. CheckConnectionServer
 * queries every configured server and checks the registration total and the display count against
 * configured limits.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms.Integration;

using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRegistFaceImage.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRegistFaceImage : ucDateTimeContainWindow
    {
        /*********************************************************************
        * 定数定義
        *********************************************************************/
        public static readonly int MAX_FACE_REGIST = 10;      // 顔画像の登録可能最大数

        /// <summary>
        /// Folder holding the executing assembly; processName below is built from it, so the
        /// executable name is resolved next to this assembly rather than against the working
        /// directory.
        /// </summary>
        private static string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        public static string processName = Path.Combine(dir, "PersonRegist.exe");
        public static string processDetailOption = null;

        /// <summary>
        /// 画像選択リスト選択変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void pictureList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A selected Border with no Child is an empty slot, so selecting it changes
                // nothing.
                if (this.pictureList.SelectedItem != null && ((Border)this.pictureList.SelectedItem).Child == null) return;

                int picNum = this.pictureList.Items.Count;
                // 選択イベント
                int selectedIndex = this.pictureList.SelectedIndex;

                // Stored so that faceAddButton_Click knows which candidate to add after the list's
                // own selection has moved on.
                this.pictureListIndex = selectedIndex;

                // Assumes this.borders has at least as many entries as the list has items; index i
                // in borders matches item i.
                for (int i = 0; i < picNum; i++)
                {
                    Border border = this.borders[i];
                    if (i == selectedIndex)
                    {
                        border.BorderBrush = Brushes.Lime;
                    }
                    else
                    {
                        border.BorderBrush = Brushes.White;
                    }
                    // The handler is detached around RemoveAt/Insert so that replacing the item
                    // does not raise SelectionChanged and re-enter this method; selectedIndex was
                    // read beforehand and is not changed by the loop.
                    this.pictureList.SelectionChanged -= pictureList_SelectionChanged;
                    this.pictureList.Items.RemoveAt(i);
                    this.pictureList.Items.Insert(i, border);
                    this.pictureList.SelectionChanged += pictureList_SelectionChanged;
                }

                this.faceAddButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }


        /// <summary>
        /// Returns true for every input.
        /// </summary>
        private bool setRegistFaceImage(string fileName)
        {
            return true;
        }


        private void ageTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox TargetTextBox = sender as TextBox;
                // The caret is saved first because assigning Text resets it; ageCheck moves it
                // back one position for each character it rejects.
                int iCaretIndex = TargetTextBox.CaretIndex;
                if (!string.IsNullOrEmpty(TargetTextBox.Text))
                {
                    TargetTextBox.Text = ageCheck(TargetTextBox.Text, ref iCaretIndex);
                }
                TargetTextBox.CaretIndex = iCaretIndex;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the age from the leading digits, one at a time. A non-digit is dropped and Caret
        /// moves back by one. A digit that would give a value over 150, a fourth digit, or the text
        /// "00" makes the method return _ageTextBoxText, the text saved by ageTB_KeyDown before the
        /// key press. For example, "1a5" gives "15" with Caret reduced by one, and "151" returns
        /// the previous text.
        /// </summary>
        private string ageCheck(string input, ref int Caret)
        {
            Regex regex = new Regex(@"^[0-9]+$");//正規表現

            List<char> list = new List<char>();
            list.AddRange(input.ToCharArray());

            string str = string.Empty;
            foreach (char chr in list)
            {
                if (regex.IsMatch(chr.ToString()))
                {
                    // Once str holds three digits, any further digit takes the else branch, so at
                    // most four digits are ever parsed.
                    if (Int32.Parse(str + chr.ToString()) <= 150 && Int32.Parse(str + chr.ToString()) >= 0 && str.Length < 3)
                    {
                        str += chr.ToString();

                        if (str == "00")
                        {
                            Caret -= 1;
                            return _ageTextBoxText;
                        }
                    }
                    else
                    {
                        Caret -= 1;
                        return _ageTextBoxText;
                    }
                }
                else
                {
                    Caret -= 1;
                }
            }

            regex = null;

            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            else
            {
                return str;
            }
        }
        /// <summary>
        /// Saves the text before each key except Enter, so that ageCheck can restore it when the
        /// new text is rejected.
        /// </summary>
        private void ageTB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
            {
                _ageTextBoxText = ageTB.Text;
            }
        }
        /// <summary>
        /// Returns the physical address of the first interface that is neither loopback nor tunnel,
        /// in enumeration order. If no such interface exists, the preset string is returned.
        /// </summary>
        private String GetMacAddress()
        {
            string mac = "000000000000";
            NetworkInterface[] nic = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface ni in nic)
            {
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                {
                    mac = ni.GetPhysicalAddress().ToString();
                    break;
                }
            }

            return mac;
        }

        /// <summary>
        /// Stops at the first server that fails a check and returns that status; CONNECT_OK means
        /// every server passed. chk_Disp decides the display flag sent in the request, and it also
        /// decides whether the display-count check runs.
        /// </summary>
        private SERVER_STATUS CheckConnectionServer()
        {
            JsonUtil json = new JsonUtil();

            SERVER_STATUS serverStatus = SERVER_STATUS.CONNECT_OK;

            foreach (XmlConfig.ServerInfo serverInfo in XmlConfig.GetAllServer())
            {

                //********************************************
                //InterfaceHeader設定
                //********************************************
                string NotDisplayFlg = "2";

                if (chk_Disp.IsChecked == true)
                {
                    NotDisplayFlg = "1";
                }
                // The URL is built from each server's IpAddr and Port, so the same request goes to
                // every server in the configuration.
                string strServerUrl = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_REGISTERED_IMG2, serverInfo.IpAddr, serverInfo.Port);
                InterfaceHeader interfaceHeader = new InterfaceHeader();
                //******************************************
                //JSON生成
                //******************************************
                string paramData = json.CreateJsonForRegistFaceList(
                     NotDisplayFlg
                    ,0
                    );

                // PostJson fills interfaceHeader, which is read below for the status.
                string resStr = json.PostJson(strServerUrl, paramData, interfaceHeader, false);

                //新しい顔がある場合は1人分プラスして判定
                int checkRegistFaces = registFaces;
                if (isNewFaceAdd)
                {
                    checkRegistFaces++;
                }
                dynamic obj = json.JsonToDynamicData(resStr);
                if (FaceMatchingConst.RES_OK != interfaceHeader.XStatus[0])
                {
                    serverStatus = SERVER_STATUS.DISCONNECT;
                    break;
                }

                // The server's count already includes the faces this window started with
                // (orgRegistFaces), so those are replaced by the current count. Example:
                // data_count 100, orgRegistFaces 3, registFaces 4 plus a new face gives 100 - 3 +
                // 5 = 102.
                totalFaces = int.Parse(obj.data_count) - orgRegistFaces + checkRegistFaces;  // 全体登録数

                int registMax = int.Parse(CommonUtil.MaxRegist());
                if (totalFaces > registMax)
                {
                    serverStatus = SERVER_STATUS.REGIST_MAX;
                    break;
                }


                if (chk_Disp.IsChecked == true)
                {
                    int dispCount = 0;
                    // Counts the entries whose display_status is "0"; if this person was already
                    // displayed (_defaultDispFlg), one is subtracted so they are not counted
                    // against themselves.
                    foreach (var sectData in obj.sect_result)
                    {
                        if (sectData.display_status == "0")
                        {
                            dispCount++;
                        }
                    }
                    //元々後代登録されている場合にdispCountを1カウント減らす
                    if (_defaultDispFlg)
                    {
                        dispCount--;
                    }
                    if (dispCount >= CommonUtil.GetAsInt("DisplayFaceMaxNum"))
                    {
                        serverStatus = SERVER_STATUS.DISPLAY_MAX;
                        break;
                    }
                }
            }

            return serverStatus;
        }
        /// <summary>
        /// 新規登録顔を追加するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void faceAddButton_Click(object sender, RoutedEventArgs e)
        {
            // Uses the index saved by pictureList_SelectionChanged, because the list selection
            // itself cannot be relied on here.
            int selectedIndex = this.pictureListIndex;
            if (selectedIndex < 0) return;
            // registFaces is also the index of the next free slot, so reaching MAX_FACE_REGIST
            // means no slot is left and the array writes below would go out of range.
            if (registFaces >= MAX_FACE_REGIST)
            {
                UCDialog dialog = new UCDialog();
                dialog.AddMessage(Properties.Resources.STR_03_035, false);
                dialog.AddMessage(Properties.Resources.STR_03_036, false);
                dialog.SetBtnName(Properties.Resources.STR_03_037);
                dialog.Owner = this;
                dialog.ShowDialog();
                return;
            }
            if (this.images[selectedIndex] == null)
            {
                initializesStatus(1);
            }
            else
            {
                initializesStatus(0);
            }

            // registFaces is not incremented here, so pressing Add again overwrites the same
            // pending slot. The slot gets a blue border if it is the main face, and lime
            // otherwise.
            if (registFaces == mainFaceIndex)
            {
                this.previewImage.Source = images[selectedIndex];
                this.previewBorder.BorderBrush = Brushes.White;
                this.previewBorder.BorderThickness = new Thickness(2.0);
                registListBorders[registFaces].BorderBrush = Brushes.Blue;
            }
            else
            {
                registListBorders[registFaces].BorderBrush = Brushes.Lime;
            }
            registListImages[registFaces].Source = images[selectedIndex];
            // A new face has no stored matching id yet, and any id left in this slot is cleared.
            rtAlarmMatchingInfoId[registFaces] = null;

            if (registFaces != 0)
            {
                // Slot 0 gets no context menu when it is the pending slot.
                registListBorders[registFaces].ContextMenu = this.cmenuNewFace;
            }
            if (CommonUtil.GetAsInt("FaceImageEvaluation") == 1)
            {
                UCRegistFaceImageEvaluation dialog = new UCRegistFaceImageEvaluation();
                dialog.imgSrc = images[selectedIndex];
                dialog.initializeWindow();
                dialog.Owner = this;
                dialog.ShowDialog();
                // The eye positions chosen in the evaluation dialog are stored in the same slot as
                // the image, so they move with it in DelRegistFace.
                eye[registFaces].Copy(dialog.eye);
            }

            isNewFaceAdd = true;
            s_flg = true;
        }


        /// <summary>
        /// 画像選択リスト選択変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void registList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (registList.SelectedIndex >= 0)
            {
                // 選択イベント
                registListSelectedIndex = registList.SelectedIndex;
                // Resetting to -1 lets a click on the same slot raise the event again; the nested
                // call this causes is ignored by the >= 0 check.
                registList.SelectedIndex = -1;
            }
        }


        /// <summary>
        /// メイン顔画像登録メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetMainRegistFace(object sender, RoutedEventArgs e)
        {
            // Restores the old main slot's border: lime if it is the pending new-face slot, white
            // if it is a stored face.
            if (mainFaceIndex == registFaces)
            {
                registListBorders[mainFaceIndex].BorderBrush = Brushes.Lime;
            }
            else
            {
                registListBorders[mainFaceIndex].BorderBrush = Brushes.White;
            }
            // registListSelectedIndex is the slot last clicked, recorded by
            // registList_SelectionChanged.
            mainFaceIndex = registListSelectedIndex;
            registListBorders[mainFaceIndex].BorderBrush = Brushes.Blue;
            previewImage.Source = registListImages[mainFaceIndex].Source;
        }

        /// <summary>
        /// 登録顔画像削除メニュー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelRegistFace(object sender, RoutedEventArgs e)
        {
            // 未登録の場合はなにもしない
            if (registListSelectedIndex >= registFaces) return;
            // 顔画像数が１つの場合は削除しない
            if (registFaces == 1 && isNewFaceAdd == true)
            {
                return;
            }

            // regCount is the last occupied slot: registFaces - 1, or registFaces when a pending
            // face exists. Example: registFaces 3 with a pending face gives 3; deleting slot 1
            // shifts slots 2 and 3 down and clears slot 3.
            int regCount = registFaces - 1;

            //図録登録がされている場合、
            if(isNewFaceAdd)
            {
                regCount++;
            }

            // With a single stored face and no pending face, regCount is 0 and the last face is
            // kept.
            if(regCount<=0)
            {
                return;
            }
            // Image, border, menu, matching id and eye data are shifted together so that every
            // slot's values stay aligned.
            for (int i = registListSelectedIndex; i < regCount; i++)
            {
                registListImages[i].Source = registListImages[i + 1].Source;
                registListBorders[i].BorderBrush = registListBorders[i + 1].BorderBrush;
                registListBorders[i].ContextMenu = registListBorders[i + 1].ContextMenu;
                rtAlarmMatchingInfoId[i] = rtAlarmMatchingInfoId[i + 1];
                eye[i].Copy(eye[i + 1]);
            }
            registListImages[regCount].Source = null;
            registListBorders[regCount].BorderBrush = Brushes.White;
            registListBorders[regCount].ContextMenu = null;
            rtAlarmMatchingInfoId[regCount] = null;
            eye[regCount].Clear();
            // If the main face was deleted, slot 0 becomes the main face. If a slot before it was
            // deleted, the main index is moved down by one to follow the shift.
            if (registListSelectedIndex == mainFaceIndex)
            {
                mainFaceIndex = 0;
                registListBorders[mainFaceIndex].BorderBrush = Brushes.Blue;
                previewImage.Source = registListImages[mainFaceIndex].Source;
            }
            else if (registListSelectedIndex < mainFaceIndex)
            {
                mainFaceIndex--;
            }
            // The pending face, if any, moves down with the shift and ends in slot registFaces
            // again, matching isNewFaceAdd.
            registFaces--;

        }

        /// <summary>
        /// 眼球位置を調整する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EyePosionCheck(object sender, RoutedEventArgs e)
        {
            // Allows index registFaces, the pending new-face slot, as well as the stored slots.
            if (registListSelectedIndex > registFaces) return;
            UCRegistFaceImageEvaluation dialog = new UCRegistFaceImageEvaluation();
            dialog.Owner = this;
            dialog.imgSrc = registListImages[registListSelectedIndex].Source;
            // The dialog starts from the saved eye positions only if they were registered; the
            // result is always written back, even when the user made no change.
            if (eye[registListSelectedIndex].bRegistered)
            {
                dialog.eye.Copy(eye[registListSelectedIndex]);
            }
            dialog.initializeWindow();
            dialog.ShowDialog();
            eye[registListSelectedIndex].Copy(dialog.eye);

        }
        /// <summary>
        /// When evaluation is enabled, the dialog opens on load for the incoming image, from imgSrc
        /// or else from uri. Its eye positions go into slot registFaces, the slot that this image
        /// will fill.
        /// </summary>
        private void ucDateTimeContainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ComboCategory.SelectedIndex = categoryIndex;
            if (CommonUtil.GetAsInt("FaceImageEvaluation") == 1 && evaluation == true)
            {
                if (imgSrc != null)
                {
                    UCRegistFaceImageEvaluation dialog = new UCRegistFaceImageEvaluation();
                    dialog.imgSrc = imgSrc;
                    dialog.initializeWindow();
                    dialog.Owner = this;
                    dialog.ShowDialog();
                    eye[registFaces].Copy(dialog.eye);
                }
                else if (uri != "")
                {
                    UCRegistFaceImageEvaluation dialog = new UCRegistFaceImageEvaluation();
                    dialog.uri = uri;
                    dialog.initializeWindow();
                    dialog.Owner = this;
                    dialog.ShowDialog();
                    eye[registFaces].Copy(dialog.eye);
                }
            }

        }

        private void ucDateTimeContainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                this.dialogTB.Clear();
                // The WinForms image is disposed, and the host is detached and disposed on close,
                // to release resources not owned by WPF.
                if (picBox.Image != null) picBox.Image.Dispose();
                picBox.Image = null;
                imageWindowsFormsHost.Child = null;
                imageWindowsFormsHost.Dispose();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// システム一時フォルダにJPEGファイルを保存して、保存先のファイルパスを戻す
        /// </summary>
        /// <param name="bi"></param>
        /// <returns></returns>
        private string SaveAsTempJpeg(BitmapImage bi)
        {
            // Returned unchanged when no temp folder is configured or saving fails, so the caller
            // always gets a usable pack resource path.
            string tmpJpegUri = @"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png";
            try
            {
                string folder = CommonUtil.GetTempJpegFolder();
                if (!string.IsNullOrEmpty(folder))
                {
                    if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    Guid g = System.Guid.NewGuid();
                    // The folder is joined by plain concatenation, so it must end with a
                    // separator. The UTC timestamp plus a new GUID keeps names distinct between
                    // calls.
                    string jpgFile = folder + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + g.ToString() + ".jpg";
                    encoder.Frames.Add(BitmapFrame.Create(bi));
                    using (FileStream fs = new FileStream(jpgFile, FileMode.Create))
                    {
                        encoder.Save(fs);
                    }
                    // Returned as a file URI string, in the same form as the resource path above.
                    tmpJpegUri = new Uri(jpgFile).ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("### SaveAsTempJpeg(): Exception=" + ex.Message);
            }
            return tmpJpegUri;
        }




        /// <summary>
        /// 有効期限チェック時のイベントハンドラ
        /// </summary>
        /// <remarks>
        /// XAML内のCheckBoxの Checkedイベントに本メソッドを結合しています。
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkboxExpireDate_Checked(object sender, RoutedEventArgs e)
        {
            // The IsInitialized check skips the handler if Checked fires while the XAML is still
            // loading, before the named controls below are set.
            if (this.IsInitialized)
            {
                this.calendorExpireDate.IsEnabled = true;
                this.radioDeleteTypeDelete.IsEnabled = true;
                this.radioDeleteTypeDisable.IsEnabled = true;
            }
        }

        /// <summary>
        /// 有効期限チェック外れ時のイベントハンドラ
        /// </summary>
        /// <remarks>
        /// XAML内のCheckBoxの Uncheckedイベントに本メソッドを結合しています。
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkboxExpireDate_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsInitialized)
            {
                this.calendorExpireDate.IsEnabled = false;
                this.radioDeleteTypeDelete.IsEnabled = false;
                this.radioDeleteTypeDisable.IsEnabled = false;
            }
        }

        /// <summary>
        /// 有効期限カレンダーコントロール上で指定された有効期限を取得します。
        /// </summary>
        /// <returns>取得できない場合はDateTime.MinValue</returns>
        private DateTime getExpireDateTime()
        {
            // The date is taken from one hosted WinForms picker and the time from the other; if
            // either host does not hold a DateTimePicker, DateTime.MinValue is returned.
            System.Windows.Forms.DateTimePicker srh = calendorExpireDate.SrhDate.Child as System.Windows.Forms.DateTimePicker;
            System.Windows.Forms.DateTimePicker srhTime = calendorExpireDate.SrhTime.Child as System.Windows.Forms.DateTimePicker;
            if (srh != null && srhTime != null)
            {
                DateTime dt = srh.Value;
                DateTime time = srhTime.Value;
                // Seconds are kept and sub-second parts are dropped. For example, date 2/3 with
                // time 10:20:30 gives that date at 10:20:30.
                return new DateTime(dt.Year, dt.Month, dt.Day, time.Hour, time.Minute, time.Second);
            }
            return DateTime.MinValue;
        }


    }
}
