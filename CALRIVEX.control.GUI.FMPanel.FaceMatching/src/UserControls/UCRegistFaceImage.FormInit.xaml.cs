/*
 * Handles the cancel and clear buttons of the face registration window, blocks clipboard commands
 * in its text boxes, and resets the form. Clear first asks for confirmation through a modal
 * dialog. When the answer is 0, initializesValues restores the field values for the current
 * screenClass and initializesStatus then sets which controls can be edited. The click and command
 * handlers report exceptions through ExceptionAfterProc.AfterProc and mark the event handled. The
 * two reset helpers instead wrap exceptions in FaceMatchingException, so the clear handler's catch
 * is where they get reported.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRegistFaceImage.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRegistFaceImage : ucDateTimeContainWindow
    {
        /// <summary>
        /// Closes the window; an exception while closing is reported and the routed event is marked
        /// handled so it stops there.
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// This runs in the preview phase, before the text box executes the command, so marking
        /// copy, cut and paste handled keeps them from reaching the box; every other command passes
        /// through unchanged.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                //Ctrl+C/X/Vの操作不可
                if (e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut || e.Command == ApplicationCommands.Paste)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void clearButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog is owned by this window and shown modally, so iBtnVal is read only
                // after the user has closed it; any value other than 0 leaves the form untouched.
                UCRegistFaceImageDialog d = new UCRegistFaceImageDialog();
                d.Owner = this;
                d.ShowDialog();

                if (d.iBtnVal == 0)
                {
                    //登録対象データ初期化
                    initializesValues();
                    // Screens 0 and 3 turn off the dialog button and dropping onto dialogTB; every
                    // other screen turns both back on and resets isNewFaceAdd to false.
                    if (screenClass == 0   //顔登録画面(一般就業者登録)
                    || screenClass == 3)  //顔詳細画面
                    {
                        dialogButton.IsEnabled = false;
                        dialogTB.AllowDrop = false;
                    }
                    else
                    {
                        dialogButton.IsEnabled = true;
                        dialogTB.AllowDrop = true;
                        isNewFaceAdd = false;
                    }
                    //画面状態初期化
                    initializesStatus(screenClass);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void initializesValues()
        {
            try
            {
                // Screen 1 puts the placeholder resource image back into the preview, removes the
                // preview frame and empties the first registered-face slot.
                if (screenClass == 1)  //検知顔登録画面
                {
                    previewImage.Source =    //プレビュー画像
                        new BitmapImage(new Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png", UriKind.Relative));
                    previewBorder.BorderBrush = null;  //プレビュー枠

                    registListImages[0].Source =          //登録顔画像リスト1
                        null;
                    registListBorders[0].BorderBrush =    //登録顔画像リスト1
                        Brushes.White;
                 }
                else if (screenClass == 2 || screenClass == 3)   //顔照会・詳細画面
                {
                    //登録顔データ
                    registFaces = orgRegistFaces;
                    // Screens 2 and 3 restore the face list from the org copies, and registFaces
                    // is the number of filled slots. For example, with registFaces 3 and
                    // mainFaceIndex 1, slots 0 to 2 get their initial images, white borders and
                    // saved ids; slot 1 then turns blue and its image becomes the preview.
                    mainFaceIndex = orgMainFaceIndex;
                    for (int i = 0; i < registFaces; i++)
                    {
                        registListImages[i].Source =
                            initRegImage[i];

                        registListBorders[i].ContextMenu = cmenu;
                        registListBorders[i].BorderBrush =
                            Brushes.White;
                        rtAlarmMatchingInfoId[i] = orgRtAlarmMatchingInfoId[i];
                    }
                    registListBorders[mainFaceIndex].BorderBrush =
                        Brushes.Blue;

                    previewImage.Source = registListImages[mainFaceIndex].Source;

                    // The slot just after the last registered face is touched only while
                    // registFaces is below MAX_FACE_REGIST. Screen 2 empties it for a new face,
                    // and screen 3 shows imgSrc there with a lime border.
                    if (screenClass == 2)  //顔照会画面
                    {
                        if (registFaces < MAX_FACE_REGIST)
                        {
                            registListImages[registFaces].Source =
                                null;
                            registListBorders[registFaces].ContextMenu = cmenu;
                            registListBorders[registFaces].BorderBrush =
                                Brushes.White;
                        }
                    }
                    else   //顔詳細画面
                    {
                        if (registFaces < MAX_FACE_REGIST)
                        {
                            registListImages[registFaces].Source = imgSrc;
                            registListBorders[registFaces].BorderBrush =
                                Brushes.Lime;
                        }
                    }
                }

                //照会対象者写真欄
                if (pictureListIndex >= 0)
                {
                    // A value of -1 means no picture-list entry is selected, so the old highlight
                    // is cleared first and the HOLD button is disabled.
                    borders[pictureListIndex].BorderBrush =
                        Brushes.White;
                }
                pictureListIndex = -1;
                //照会対象者写真HOLDボタン
                faceAddButton.IsEnabled =
                    false;

                //姓
                lastNameTB.Clear();
                //名
                firstNameTB.Clear();
                //年齢
                ageTB.Clear();
                //性別1～3
                genderRB1.IsChecked = false;
                genderRB2.IsChecked = false;
                // Gender falls back to the third radio button. Below, the category goes to the
                // first item, the threshold slider to 1, and the display check box is cleared.
                genderRB3.IsChecked = true;
                //備考
                remarksTB.Clear();
                //区分
                ComboCategory.SelectedIndex = 0;
                //一致度閾値
                uc_Sliderbar.SliderCurrentValue = 1;
                //顔登録対象を表示しない
                chk_Disp.IsChecked = false;
            }
            catch (Exception ex)
            {
                // The exception is wrapped so that the catch in the calling click handler reports
                // it.
                throw new FaceMatchingException(ex);
            }
        }

        private void initializesStatus(int status)
        {
            try
            {
                // Screens 0, 2 and 3 make the input fields, buttons, slider and check box
                // editable. Any other value, including screen 1, locks them all and also resets
                // every picture-list border to white.
                switch (status)
                {
                    case 0://顔登録
                    case 2://顔照会
                    case 3://顔詳細
                        lastNameTB.IsReadOnly = false;
                        firstNameTB.IsReadOnly = false;
                        ageTB.IsReadOnly = false;
                        genderRB1.IsEnabled = true;
                        genderRB2.IsEnabled = true;
                        genderRB3.IsEnabled = true;
                        remarksTB.IsEnabled = true;
                        ComboCategory.IsEnabled = true;
                        okButton.IsEnabled = true;
                        clearButton.IsEnabled = true;
                        uc_Sliderbar.IsEnabled = true;
                        chk_Disp.IsEnabled = true;
                        break;
                    default:
                        lastNameTB.IsReadOnly = true;
                        firstNameTB.IsReadOnly = true;
                        ageTB.IsReadOnly = true;
                        genderRB1.IsEnabled = false;
                        genderRB2.IsEnabled = false;
                        genderRB3.IsEnabled = false;
                        remarksTB.IsEnabled = false;
                        ComboCategory.IsEnabled = false;
                        okButton.IsEnabled = false;
                        clearButton.IsEnabled = false;
                        uc_Sliderbar.IsEnabled = false;
                        chk_Disp.IsEnabled = false;
                        // The foreach casts each item of pictureList.Items to Border, so an item
                        // of another type raises an exception that ends up wrapped by the catch
                        // below.
                        foreach (Border b in pictureList.Items)
                        {
                            b.BorderBrush =
                                Brushes.White;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }
    }
}
