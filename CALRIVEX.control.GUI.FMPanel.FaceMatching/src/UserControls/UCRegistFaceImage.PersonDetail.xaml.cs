/*
 * Loads the detail of one registered person from the broker server and fills this control's person
 * fields and face arrays. initializesPersonDetail builds a request from
 * personData.rt_alarm_matching_info_id and posts it. When the reply status is not NG, it decrypts
 * the personal fields if an encryption key can be built and maps the sex and category codes to
 * display text. It then walks the returned face results to fill the image, ID and eye-position
 * arrays, keeping original and working copies of the IDs and positions. Any exception is rethrown
 * wrapped in FaceMatchingException.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using static CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.XmlConfig;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing;
using System.Windows.Controls.Primitives;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRegistFaceImage.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRegistFaceImage : ucDateTimeContainWindow
    {
        /// <summary>
        /// Needs personData.rt_alarm_matching_info_id to be set beforehand; results are written
        /// into personData and into arrays indexed by face position.
        /// </summary>
        private void initializesPersonDetail()
        {
            try
            {

                // Get person Detail
                JsonUtil jsonUtil = new JsonUtil();
                string jsonReq = jsonUtil.CreateJsonForRegistDetail(personData.rt_alarm_matching_info_id);

                //Call IF 検索登録情報詳細取得 @“DOTSERIKA03003”：で実行
                InterfaceHeader interfaceHeader = new InterfaceHeader();

                ServerInfo servSetting = XmlConfig.GetBrokerNode();
                // interfaceHeader goes into the call, and the status checked below is read from
                // its XStatus afterwards.
                string jsonResData = jsonUtil.PostJson(
                    CommonUtil.GetInterfaceUrl(Utilitys.ParameterInfo.KEY2_GET_REGISTERED_DETAIL,
                    servSetting.IpAddr, servSetting.Port), jsonReq, interfaceHeader, false);

                // On an NG status nothing is assigned and the method returns normally, so all
                // fields keep their earlier values.
                if (FaceMatchingConst.RES_NG != interfaceHeader.XStatus[0])
                {
                    // 受信したデータの整理
                    dynamic receiveData = jsonUtil.JsonToDynamicData(jsonResData);

                    // Limit the number of faces when the data count reaches the maximum
                    if (screenClass == 3 && receiveData.data_count >= MAX_FACE_REGIST)
                    {
                        // On screen class 3 with data_count already at MAX_FACE_REGIST, only the
                        // face counts are set; names, images and matchingListId are not loaded.
                        registFaces = MAX_FACE_REGIST;
                        orgRegistFaces = registFaces;
                        return;
                    }

					// Get matching_list_id
					matchingListId = receiveData.matching_list_id;

					string encKey = jsonUtil.createEncryptKey(servSetting.EncryptionKey);

                    // With an empty key the fields are used exactly as received, without
                    // decryption.
                    if (!String.IsNullOrEmpty(encKey))
                    {
                        //lastName
                        if (receiveData.IsDefined("last_name") && receiveData.last_name != null)
                        {
                            receiveData.last_name = CryptgraphyAES.Decrypt(receiveData.last_name, encKey);
                        }

                        //firstName
                        if (receiveData.IsDefined("first_name") && receiveData.first_name != null)
                        {
                            receiveData.first_name = CryptgraphyAES.Decrypt(receiveData.first_name, encKey);
                        }

                        //age
                        if (receiveData.IsDefined("age") && receiveData.age != null)
                        {
                            receiveData.age = CryptgraphyAES.Decrypt(receiveData.age, encKey);
                        }

                        //sex
                        if (receiveData.IsDefined("sex") && receiveData.sex != null)
                        {
                            receiveData.sex = CryptgraphyAES.Decrypt(receiveData.sex, encKey);
                        }

                        //remarks
                        if (receiveData.IsDefined("remarks") && receiveData.remarks != null)
                        {
                            receiveData.remarks = CryptgraphyAES.Decrypt(receiveData.remarks, encKey);
                        }
                    }

                    // Set personal information
                    personData.name = (string)receiveData.first_name + " " + (string)receiveData.last_name;
                    personData.age = receiveData.age;
                    personData.remarks = receiveData.remarks;
                    personData.sensitivity = receiveData.threshold;
                    personData.matchingStatus = receiveData.matching_status;

                    string sex = receiveData.sex;
                    // Any value other than MAN or WOMAN, including null, falls through to
                    // STR_03_015.
                    if (sex == FaceMatchingConst.MAN)
                    {
                        personData.sex = Properties.Resources.STR_03_013;
                    }
                    else if (sex == FaceMatchingConst.WOMAN)
                    {
                        personData.sex = Properties.Resources.STR_03_014;
                    }
                    else
                    {
                        personData.sex = Properties.Resources.STR_03_015;
                    }
                    
                    string key = receiveData.category;
                    SortedList<int, string> categories = CommonUtil.CategoryList;
                    int index;
                    // A failed parse, such as a null or non-numeric category, leaves index at 0,
                    // so key 0 is matched if CategoryList has it; otherwise category stays empty.
                    int.TryParse(key, out index);

                    personData.category = "";
                    foreach (System.Collections.Generic.KeyValuePair<int, string> pair in categories)
                    {
                        if (pair.Key == index)
                        {
                            personData.category = pair.Value;
                            break;
                        }
                    }

                    personData.display_status = receiveData.display_status;

                    // If reading either member throws, both fall back to an empty date and "0",
                    // even when expire_date itself was read.
                    try
                    {
                        personData.expireDate = receiveData.expire_date;
                        personData.deleteType = receiveData.delete_type_flg;
                    }
                    catch (Exception)
                    {
                        personData.expireDate = string.Empty;
                        personData.deleteType = "0";
                    }

                    // Set image
                    int index1 = 0;
                    // The face with the smallest img_id becomes the main face: ids 7, 3, 5 give
                    // min 3 and mainFaceIndex 1. If every id is 1000 or more, mainFaceIndex keeps
                    // its earlier value.
                    int min = 1000;
                    foreach (dynamic item in receiveData.sect_result)
                    {
                        // A non-numeric img_id throws here and ends the load through the outer
                        // catch.
                        int img_id = int.Parse(item.img_id);
                        if (min > img_id)
                        {
                            min = img_id;
                            mainFaceIndex = index1;
                        }

                        // Convert URI into an Image object
                        // Set image to the array "initRegImage"
                        // Image data will be shown when the button "Initial display" is clicked.
                        initRegImage[index1] = jsonUtil.ConvUriToImage(item.registered_img_binary);

						// Get rt_alarm_matching_info_id
						orgRtAlarmMatchingInfoId[index1] = item.rt_alarm_matching_info_id;
						// The working ID starts equal to the original, so later edits can be
						// compared with or reset from orgRtAlarmMatchingInfoId.
						rtAlarmMatchingInfoId[index1] = orgRtAlarmMatchingInfoId[index1];
						orgEye[index1].DynamicToPosion(item);
						// orgEye is filled from the item first and eye then takes its values
						// through Copy, so both start at the same position.
						eye[index1].Copy(orgEye[index1]);

                        // Increment of count of acquiring data
                        index1++;
                    }

                    // Set the number of acquired image data to Object in order to initial display the image when displaying resist image window
                    registFaces = index1;
                    // Both counts equal the number of faces read, which lets a later initial
                    // display restore the loaded set.
                    orgRegistFaces = registFaces;

                    // Keeps the starting main face so it can be restored together with the
                    // original images.
                    orgMainFaceIndex = mainFaceIndex;

                }
            }
            catch (Exception ex)
            {
                // Exception occurred
                throw new FaceMatchingException(ex);
            }
        }
    }
}
