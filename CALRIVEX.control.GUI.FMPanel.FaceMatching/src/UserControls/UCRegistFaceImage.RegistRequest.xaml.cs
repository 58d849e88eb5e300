/*
 * Validates the face-registration form, builds one registration condition from its fields and the
 * listed face images, and posts it as JSON to every configured server. The request is built once
 * and sent only when the connection check reports CONNECT_OK. Registration counts as successful if
 * at least one server answers without the NG header status. On success the window's personData is
 * rebuilt from the condition (and, for new entries, from the server reply), the form is reset and
 * the window closes with resOpe 1. On failure a dialog explains the reason and the window stays
 * open.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Codeplex.Data;
using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Button = System.Windows.Controls.Button;
using Clipboard = System.Windows.Forms.Clipboard;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DataFormats = System.Windows.DataFormats;
using DataGrid = System.Windows.Controls.DataGrid;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using Keys = System.Windows.Input.Key;
using KeysConverter = System.Windows.Input.KeyConverter;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Panel = System.Windows.Controls.Panel;
using Point = System.Windows.Point;
using RadioButton = System.Windows.Controls.RadioButton;
using RectangleF = System.Drawing.RectangleF;
using Resources = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources;
using SizeF = System.Drawing.SizeF;
using UserControl = System.Windows.Controls.UserControl;
using Window = System.Windows.Window;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRegistFaceImage.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRegistFaceImage : ucDateTimeContainWindow
    {
        /// <summary>
        ///  OKボタン押下時イベント
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Age is optional; an empty box skips validation entirely and is later sent as an
                // empty string.
                if (!String.IsNullOrEmpty(ageTB.Text) && !String.IsNullOrEmpty(ageTB.Text))
                {
                    int affVal = -1;
                    // A non-numeric entry such as "abc" fails TryParse and is forced to -1, so it
                    // is rejected by the same range check as a negative number.
                    if (!Int32.TryParse(this.ageTB.Text, out affVal))
                    {
                        affVal = -1;
                    }

                    // Accepted ages are 0 to 150 inclusive; for example "151" or "-1" shows the
                    // error and returns without sending anything.
                    if (affVal < 0 || affVal > 150)
                    {
                        MessageBox.Show(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_03_024, CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_03_001, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }

                // The expiry check applies only when the expiry checkbox is both visible and
                // checked; an expiry earlier than the current local time aborts registration.
                if (checkboxExpireDate.IsVisible && checkboxExpireDate.IsChecked == true && this.getExpireDateTime() < DateTime.Now)
                {
                    MessageBox.Show(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_03_042, CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_03_001, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Registration proceeds only when s_flg is set and a preview image exists;
                // otherwise the window closes with resOpe 0 in the final else branch.
                if (s_flg && this.previewImage.Source != null)
                {
                    //ログ
                    CommonUtil.OpLog("OPE_LOG_FACEMATCHING_CLICK_REGIST", "OPE_LOG_FORMNAME_FACEWINDOW");
                    //フェイスマッチライブラリ登録要求
                    CommonUtil.Log("UCRegistFaceImage", CommonUtil.Level.Debug, "okButton_Click()");

                    RegImageCond condition = new RegImageCond();
                    ArrayList regImageCondList = new ArrayList();

                    string val;
                    // CategoryList maps numeric category keys to the display names shown in
                    // ComboCategory; it is used both to turn the selected name into a key here and
                    // to turn the key back into a name after success.
                    SortedList<int, string> categoryList = CommonUtil.CategoryList;

                    // Screen classes 2 and 3 reuse the ids of the existing person being edited;
                    // any other class receives new ids built from the MAC address plus a
                    // millisecond timestamp.
                    if (this.screenClass == 2 || this.screenClass == 3)
                    {
                        condition.rtAlearmMatchingInfoId = this.personData.rt_alarm_matching_info_id;
                        condition.matching_list_id = this.matchingListId;
                    }
                    else
                    {
                        condition.rtAlearmMatchingInfoId = GetMacAddress() + ":" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                        condition.matching_list_id = GetMacAddress() + ":" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                    }
                    // Empty text fields are sent as empty strings rather than null.
                    val = string.IsNullOrEmpty(lastNameTB.Text) ? "" : lastNameTB.Text;
                    condition.lastName = val;

                    val = string.IsNullOrEmpty(firstNameTB.Text) ? "" : firstNameTB.Text;
                    condition.firstName = val;

                    val = string.IsNullOrEmpty(ageTB.Text) ? "" : ageTB.Text;
                    condition.age = val;

                    // Sex is encoded as "0" or "1" for the two radio buttons and "-1" when neither
                    // is checked.
                    if (genderRB1.IsChecked == true)
                    {
                        condition.sex = "0";
                    }
                    else if (genderRB2.IsChecked == true)
                    {
                        condition.sex = "1";
                    }
                    else
                    {
                        condition.sex = "-1";
                    }

                    val = string.IsNullOrEmpty(remarksTB.Text) ? "" : remarksTB.Text;
                    condition.remarks = val;

                    // With no selection the category is "0"; a selected name missing from
                    // CategoryList also falls back to key 0.
                    if (ComboCategory.SelectedItem == null)
                    {
                        condition.category = "0";
                    }
                    else
                    {
                        string strCategory = ComboCategory.SelectedItem.ToString();
                        int categoryKey = 0;
                        foreach (KeyValuePair<int, string> tmp in categoryList)
                        {
                            if (tmp.Value == strCategory)
                            {
                                categoryKey = tmp.Key;
                                break;
                            }
                        }
                        condition.category = categoryKey.ToString();
                    }

                    // The display status is inverted relative to the checkbox: checked sends "0",
                    // unchecked sends "1".
                    if (chk_Disp.IsChecked == true)
                    {
                        condition.display_status = "0";
                    }
                    else
                    {
                        condition.display_status = "1";
                    }

                    // The slider value is parsed with en-US culture so a dot is always the decimal
                    // separator, then scaled by 1000 and truncated; for example "0.5" becomes
                    // "500".
                    condition.sensitivity = ((int)(double.Parse(this.uc_Sliderbar.SliderSimilarity, CultureInfo.GetCultureInfo("en-US")) * 1000)).ToString();

                    // When editing an existing person, the matching status is carried over and no
                    // registered image is attached; new registrations send status "0" and the
                    // preview bitmap.
                    if (this.screenClass == 2 || this.screenClass == 3)
                    {
                        condition.registrationStatus = "0";
                        condition.matchingStatus = this.personData.matchingStatus;
                        condition.registeredImgBinary = null;
                    }
                    else
                    {
                        condition.registrationStatus = "0";
                        condition.matchingStatus = "0";
                        condition.registeredImgBinary = (BitmapImage)previewImage.Source;
                    }

                    //顔画像リスト
                    int regFacesCount;
                    int id;
                    // When a new face has been added, the face list holds one more entry than
                    // registFaces, so the loop below covers it as well.
                    if (isNewFaceAdd)
                    {
                        regFacesCount = registFaces + 1;
                    }
                    else
                    {
                        regFacesCount = registFaces;
                    }

                    id = 1;
                    ArrayList listFaces = new ArrayList();
                    // The face at mainFaceIndex always gets imgId "0"; the others are numbered
                    // from 1 in list order, so with three faces and mainFaceIndex 1 the ids are
                    // "1", "0", "2".
                    for (int i = 0; i < regFacesCount; ++i)
                    {
                        RegFaces face = new RegFaces();
                        if (i == mainFaceIndex)
                        {
                            face.imgId = "0";
                        }
                        else
                        {
                            face.imgId = String.Format("{0}", id++);
                        }

                        // A face that already has an rtAlarmMatchingInfoId is sent without image
                        // data, so only faces with no id upload their bitmap.
                        if (rtAlarmMatchingInfoId[i] == null)
                        {
                            face.imgBinary = (BitmapImage)registListImages[i].Source;
                        }
                        else
                        {
                            face.imgBinary = null;
                        }

                        face.rtAlarmMatchingInfoId = rtAlarmMatchingInfoId[i];

                        // Eye data is copied into the RegFaces instance's own eye object instead
                        // of being assigned.
                        face.eye.Copy(eye[i]);

                        listFaces.Add(face);
                    }

                    condition.faces = listFaces;
                    //有効期限
                    if (checkboxExpireDate.IsVisible && checkboxExpireDate.IsChecked == true)
                    {
                        // The expiry is converted from local time to UTC before formatting to
                        // minute precision.
                        condition.expire_date = this.getExpireDateTime().ToUniversalTime().ToString("yyyy-MM-ddTHH:mm");

                        if (radioDeleteTypeDelete.IsChecked == true)
                        {
                            condition.delete_type_flg = "2";//物理削除
                        }
                        else
                        {
                            condition.delete_type_flg = "3";//論理削除
                        }
                    }
                    else
                    {
                        // Without an active expiry date the delete type is still set, always to
                        // the logical value, and expire_date is left unset.
                        condition.delete_type_flg = "3";//論理削除
                    }
                    regImageCondList.Add(condition);
                    JsonUtil wrapper = new JsonUtil();
                    bool IsServerMax = false;
                    String response = "";
                    String okResponse = "";

                    // The server state is checked first; any status other than CONNECT_OK skips
                    // all posts, leaves okResponse empty and routes to the failure dialog, which
                    // selects its messages by this status.
                    SERVER_STATUS status = CheckConnectionServer();
                    if (status == SERVER_STATUS.CONNECT_OK)
                    {
                        // A single request is built from the face count, the condition list and
                        // _rtFinalMatchingInfoId and reused for every server.
                        var request = wrapper.CreateJsonForRegistImg2(regFacesCount.ToString(), regImageCondList, this._rtFinalMatchingInfoId);
                        IsServerMax = false;
                        response = "";
                        okResponse = "";

                        // Every server from XmlConfig receives the same request; one NG header
                        // reply sets IsServerMax, but the loop continues with the remaining
                        // servers.
                        foreach (XmlConfig.ServerInfo srv in XmlConfig.GetAllServer())
                        {
                            var urlFaceMatch = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_REGISTER_IMG2, srv.IpAddr, srv.Port);
                            var headerData = new InterfaceHeader();
                            response = wrapper.PostJson(urlFaceMatch, request, headerData, false);

                            if (FaceMatchingConst.RES_NG == headerData.XStatus[0])
                            {
                                IsServerMax = true;
                            }
                            else
                            {
                                // Only the first accepted response is kept, and it alone is used
                                // to read the new registration id and date below.
                                if (okResponse == "")
                                {
                                    okResponse = response;
                                }
                            }
                        }
                    }

                    // A non-empty okResponse means at least one server accepted, so registration
                    // is treated as successful even if others rejected it.
                    if (okResponse != "")
                    {
                        // The picture box image is disposed before the form is reset.
                        if (this.picBox.Image != null)
                        {
                            this.picBox.Image.Dispose();
                        }

                        // Partial success, where some servers accepted and others returned NG,
                        // still completes but first shows a warning dialog owned by this window.
                        if (IsServerMax)
                        {
                            UCDialog ucDlg2 = new UCDialog();
                            ucDlg2.AddMessage(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_056, false);    //登録上限オーバーです
                            ucDlg2.AddMessage(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_057, false);    //該当データは登録できませんでした

                            ucDlg2.SetBtnName(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_045);

                            ucDlg2.Owner = this;
                            ucDlg2.ShowDialog();
                        }

                        // Screen class 2 copies the existing person and updates only the name and
                        // main face image; every other class builds a new PersonData from the
                        // first accepted server reply.
                        if (this.screenClass == 2)
                        {
                            personData = new PersonData(personData);
                            personData.name = condition.firstName + " " + condition.lastName;
                            personData.faceImage = (BitmapImage)registListImages[mainFaceIndex].Source;
                        }
                        else
                        {
                            // The reply is parsed dynamically and its first sect_result entry
                            // supplies the new id and registration date, converted from UTC to
                            // local time for both the formatted and raw date arguments.
                            dynamic obj = wrapper.JsonToDynamicData(okResponse);

                            personData = new PersonData(
                                obj.sect_result[0].rt_alarm_matching_info_id,
                                (BitmapImage)previewImage.Source,
                                null,
                                GetFormatedDate(DateTimeUtil.ConvUTCToLocalDateTime(obj.sect_result[0].registration_date), 0),
                                DateTimeUtil.ConvUTCToLocalDateTime(obj.sect_result[0].registration_date),
                                this.firstNameTB.Text + " " + this.lastNameTB.Text,
                                condition.category,
                                condition.display_status,
                                true,
                                false,
                                condition.sensitivity);
                        }
                        // The remaining display fields are copied from the condition for both
                        // branches, so they reflect what was sent, not what the server returned.
                        personData.age = condition.age;
                        // The sex code is mapped to a localized label by comparing with the
                        // FaceMatchingConst values; a code matching none of them leaves an empty
                        // label.
                        if (condition.sex == FaceMatchingConst.MAN)
                        {
                            personData.sex = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_03_013;
                        }
                        else if (condition.sex == FaceMatchingConst.WOMAN)
                        {
                            personData.sex = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_03_014;
                        }
                        else if(condition.sex == FaceMatchingConst.UNKNOWN)
                        {
                            personData.sex = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_03_015;
                        }
                        else
                        {
                            personData.sex = "";
                        }

                        personData.remarks = condition.remarks;

                        // The numeric category is mapped back to its display name; if no entry has
                        // that key the category stays empty.
                        int category = 0;
                        Int32.TryParse(condition.category, out category);
                        personData.category = "";
                        foreach (KeyValuePair<int, string> tmp in categoryList)
                        {
                            if (tmp.Key == category)
                            {
                                personData.category = tmp.Value;
                            }
                        }
                        personData.sensitivity = condition.sensitivity;
                        personData.expireDate = condition.expire_date;
                        personData.deleteType = condition.delete_type_flg;

                        // The input fields are reset before the dialog controls and status are
                        // reinitialized for the current screen class.
                        this.initializesValues();

                        // Screen class 0 disables the dialog button and drag-and-drop onto
                        // dialogTB; every other class enables both.
                        if (screenClass == 0)
                        {
                            dialogButton.IsEnabled = false;
                            dialogTB.AllowDrop = false;
                        }
                        else
                        {
                            dialogButton.IsEnabled = true;
                            dialogTB.AllowDrop = true;
                        }

                        this.initializesStatus(this.screenClass);

                        // resOpe is set before Close so the caller can read the outcome after the
                        // window closes.
                        this.resOpe = 1; // 正常終了
                        this.Close();
                    }
                    else
                    {
                        //メッセージ＆ダイアログ表示
                        UCDialog ucDlg = new UCDialog();
                        // A failure dialog reports the registration limit or the display limit
                        // when the connection check returned one of those statuses, and otherwise
                        // reuses the generic over-limit messages shown for partial success.
                        if (status == SERVER_STATUS.REGIST_MAX)
                        {
                            // The registration limit message is filled with the value from
                            // CommonUtil.MaxRegist.
                            ucDlg.AddMessage(string.Format(Properties.Resources.STR_04_014, CommonUtil.MaxRegist()), false);//取り込み可能な画像は最大數です
                            ucDlg.AddMessage(Properties.Resources.STR_04_015, false);//人物は登録できません
                        }
                        else if (status == SERVER_STATUS.DISPLAY_MAX)
                        {
                            // The display limit message is filled with the DisplayFaceMaxNum
                            // setting read as an integer.
                            ucDlg.AddMessage(string.Format(Properties.Resources.DISPLAY_NUM_OVER_MSG, CommonUtil.GetAsInt("DisplayFaceMaxNum")), false);//表示対象人物登録数の上限オーバーです
                        }
                        else
                        {
                            ucDlg.AddMessage(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_056, false);    //登録上限オーバーです
                            ucDlg.AddMessage(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_057, false);    //該当データは登録できませんでした
                        }
                        ucDlg.SetBtnName(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_045);

                        ucDlg.Owner = this;
                        ucDlg.ShowDialog();
                    }

                }
                else
                {
                    // Closing here sends nothing to any server and reports resOpe 0 to the caller.
                    this.resOpe = 0; //ダイアログ表示せず戻る場合
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                //予期せぬ例外
                ExceptionAfterProc.AfterProc(ex);
                // Marking the event handled stops the Click from routing further after
                // ExceptionAfterProc has processed the exception.
                e.Handled = true;
            }
        }
    }

}
