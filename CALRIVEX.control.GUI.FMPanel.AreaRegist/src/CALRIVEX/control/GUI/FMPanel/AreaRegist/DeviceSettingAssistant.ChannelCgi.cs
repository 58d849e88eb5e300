/*
 * Builds the parameter sets for camera-setting CGI requests. The sets live in a dictionary keyed
 * by CGI name, and each value is a dictionary of parameter names to strings.
 * CreateCgiListForEachChannel walks the tree nodes and picks each node's channel number. It writes
 * channel-keyed title and JPEG entries and, for RtvDeviceSetting, one motion-area entry per
 * encoder cloned from a shared entry that is dropped at the end. The four
 * CreateCGIParameterFourStreamModeType methods turn FourStreamMode, and sometimes a resolution or
 * compression value, into image-mode parameters. They add into an inner dictionary the caller must
 * already have created, using Add, so running one twice on the same dictionary throws on the
 * repeated keys.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.FW.APLogLib;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    public static partial class DeviceSettingAssistant
    {
     //--------------------------------------------------------------------　ADD 2014/03/20 SPEC3項目対応 ▽
        public static void CreateCgiListForEachChannel(EquipmentSettingType equipmentSettingType, ObservableCollection<AdvancedSettingTreeNodeViewModel> nodes, Dictionary<string, Dictionary<string, string>> dicCGI)
        {
            // Nodes are handled in collection order. For titles a later node with the same channel
            // number overwrites an earlier one. The JPEG and encoder entries are added with Add,
            // so two nodes that map to the same channel (for example two nodes with EncChannelId 1
            // under RtvDeviceSetting) throw on the second.
            foreach (AdvancedSettingTreeNodeViewModel nodeViewModel in nodes)
            {
                // Multi-sensor cameras are skipped before any entry is touched. They contribute
                // nothing, not even the basic entry.
                if (Lorvolin.Bus.Asx.FW.Common.MultiSensorCameraCommon.IsMultiSensorCamera(nodeViewModel.ModelName))
                {
                    continue;
                }

                // The initial 0 is always overwritten by one of the two branches below. A channel
                // outside 1 to 4 matches no case, so such a node only ensures that the basic entry
                // exists.
                int channelId = 0;

                // RtvDeviceSetting numbers channels by the encoder channel. Every other setting
                // type uses the camera's own ChannelId.
                if (equipmentSettingType == EquipmentSettingType.RtvDeviceSetting)
                {
                    channelId = nodeViewModel.CamModel.EncChannelId;
                }
                else
                {
                    channelId = nodeViewModel.CamModel.ChannelId;
                }

                // The basic entry is created lazily inside the loop. After the loop it exists
                // whenever at least one non-multi-sensor node was visited, even if that node's
                // channel matched no case.
                if (!dicCGI.ContainsKey(Camera_Setting_Basic_Cgi))
                {
                    dicCGI.Add(Camera_Setting_Basic_Cgi, new Dictionary<string, string>());
                }

                // Kept in a local for the JPEG reads below. The title and VmdAlarm reads go
                // through nodeViewModel.AdvancedViewModel instead.
                AdvancedSettingViewModel advancedSettingViewModel = nodeViewModel.AdvancedViewModel;

                // Channel 1 uses unsuffixed keys (cam_title, jpeg_resolution, jpeg_interval).
                // Channels 2 to 4 append the number, so channel 3 yields cam_title3,
                // jpeg_resolution_ch3 and jpeg_interval_ch3, all in the same two shared entries.
                switch (channelId)
                {
                    case 1:
                        // Removing first makes the following Add a replace. An existing cam_title,
                        // whether from the caller or from an earlier node, is overwritten instead
                        // of raising a duplicate-key error.
                        dicCGI[Camera_Setting_Basic_Cgi].Remove("cam_title");
                        dicCGI[Camera_Setting_Basic_Cgi].Add("cam_title", nodeViewModel.AdvancedViewModel.CameraTitle);
                        // Encoder-specific motion-area entries are made only for RtvDeviceSetting,
                        // and only when the caller supplied the shared motion-area entry to copy
                        // from.
                        if (equipmentSettingType == EquipmentSettingType.RtvDeviceSetting &&
                            dicCGI.ContainsKey(Camera_Setting_Vmdarea_Cgi))
                        {
                            // The copy constructor gives encoder 1 its own dictionary, seeded with
                            // every shared motion-area parameter. Its ch and area1_state changes
                            // then leave the shared entry and the other encoders' copies
                            // untouched. This Add throws if an encoder 1 entry already exists.
                            dicCGI.Add(Camera_Setting_Vmdarea_Encoder1_Cgi, new Dictionary<string, string>(dicCGI[Camera_Setting_Vmdarea_Cgi]));
                            // The channel parameter is added with Add. The shared entry being
                            // copied must therefore not already contain a ch key, or this line
                            // throws.
                            dicCGI[Camera_Setting_Vmdarea_Encoder1_Cgi].Add("ch", "1");
                            // area1_state is replaced rather than added because the copied
                            // parameters may already carry it.
                            dicCGI[Camera_Setting_Vmdarea_Encoder1_Cgi].Remove("area1_state");
                            // The state is enable only when VmdAlarm equals TriBool_True. False
                            // and any other TriBool value both give disable.
                            dicCGI[Camera_Setting_Vmdarea_Encoder1_Cgi].Add("area1_state", (nodeViewModel.AdvancedViewModel.VmdAlarm == (int)DeviceParameterDecoder.TriBool.TriBool_True) ? "enable" : "disable");
                        }
                        // SPEC3項目 START
                        if (!dicCGI.ContainsKey(Camera_Setting_SetJpeg_Each_Channel))
                        {
                            // One JPEG entry collects the settings of all four channels. It is
                            // created only by the first channel that reaches this point.
                            dicCGI.Add(Camera_Setting_SetJpeg_Each_Channel, new Dictionary<string, string>());
                        }
                        // The resolution is written only when a resolution item is selected.
                        // Otherwise the key is left out and the channel's JPEG resolution is not
                        // sent. The stored value is passed through ConvertCGIParamJpegResolution.
                        if (advancedSettingViewModel.JpegResolutionItem != null)
                        {
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_resolution", ConvertCGIParamJpegResolution(advancedSettingViewModel.JpegResolution));
                        }
                        // The update interval follows the same rule: it is omitted when no speed
                        // item is selected, and converted by ConvertCGIParamJpegImageUpdateSpeed
                        // when present.
                        if (advancedSettingViewModel.GetJpegImageUpdateSpeedItem != null)
                        {
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_interval", ConvertCGIParamJpegImageUpdateSpeed(advancedSettingViewModel.GetJpegImageUpdateSpeed));
                        }
                        
                        // SPEC3項目 END
                        break;
                    // Channel 2 repeats the channel 1 steps with keys suffixed 2 or _ch2, and its
                    // motion-area copy is tagged ch=2.
                    case 2:
                        dicCGI[Camera_Setting_Basic_Cgi].Remove("cam_title2");
                        dicCGI[Camera_Setting_Basic_Cgi].Add("cam_title2", nodeViewModel.AdvancedViewModel.CameraTitle);

                        if (equipmentSettingType == EquipmentSettingType.RtvDeviceSetting &&
                            dicCGI.ContainsKey(Camera_Setting_Vmdarea_Cgi))
                        {
                            // Cloned from the shared motion-area entry, which is still present
                            // here because it is removed only after the loop.
                            dicCGI.Add(Camera_Setting_Vmdarea_Encoder2_Cgi, new Dictionary<string, string>(dicCGI[Camera_Setting_Vmdarea_Cgi]));
                            dicCGI[Camera_Setting_Vmdarea_Encoder2_Cgi].Add("ch", "2");
                            dicCGI[Camera_Setting_Vmdarea_Encoder2_Cgi].Remove("area1_state");
                            dicCGI[Camera_Setting_Vmdarea_Encoder2_Cgi].Add("area1_state", (nodeViewModel.AdvancedViewModel.VmdAlarm == (int)DeviceParameterDecoder.TriBool.TriBool_True) ? "enable" : "disable");
                        }
                        // SPEC3項目 START
                        if (!dicCGI.ContainsKey(Camera_Setting_SetJpeg_Each_Channel))
                        {
                            dicCGI.Add(Camera_Setting_SetJpeg_Each_Channel, new Dictionary<string, string>());
                        }
                        if (advancedSettingViewModel.JpegResolutionItem != null)
                        {
                            // Add throws if jpeg_resolution_ch2 is already in the JPEG entry, for
                            // example when a second node also resolves to channel 2.
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_resolution_ch2", ConvertCGIParamJpegResolution(advancedSettingViewModel.JpegResolution));
                        }
                        if (advancedSettingViewModel.GetJpegImageUpdateSpeedItem != null)
                        {
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_interval_ch2", ConvertCGIParamJpegImageUpdateSpeed(advancedSettingViewModel.GetJpegImageUpdateSpeed));
                        }

                        // SPEC3項目 END

                        break;
                    // Channel 3 repeats the same steps with the suffix 3 or _ch3, and its
                    // motion-area copy is tagged ch=3.
                    case 3:
                        dicCGI[Camera_Setting_Basic_Cgi].Remove("cam_title3");
                        dicCGI[Camera_Setting_Basic_Cgi].Add("cam_title3", nodeViewModel.AdvancedViewModel.CameraTitle);

                        if (equipmentSettingType == EquipmentSettingType.RtvDeviceSetting &&
                            dicCGI.ContainsKey(Camera_Setting_Vmdarea_Cgi))
                        {
                            // A separate copy for encoder 3. Its ch and area1_state values are set
                            // independently of the other encoders.
                            dicCGI.Add(Camera_Setting_Vmdarea_Encoder3_Cgi, new Dictionary<string, string>(dicCGI[Camera_Setting_Vmdarea_Cgi]));
                            dicCGI[Camera_Setting_Vmdarea_Encoder3_Cgi].Add("ch", "3");
                            dicCGI[Camera_Setting_Vmdarea_Encoder3_Cgi].Remove("area1_state");
                            dicCGI[Camera_Setting_Vmdarea_Encoder3_Cgi].Add("area1_state", (nodeViewModel.AdvancedViewModel.VmdAlarm == (int)DeviceParameterDecoder.TriBool.TriBool_True) ? "enable" : "disable");
                        }
                        // SPEC3項目 START
                        if (!dicCGI.ContainsKey(Camera_Setting_SetJpeg_Each_Channel))
                        {
                            dicCGI.Add(Camera_Setting_SetJpeg_Each_Channel, new Dictionary<string, string>());
                        }
                        if (advancedSettingViewModel.JpegResolutionItem != null)
                        {
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_resolution_ch3", ConvertCGIParamJpegResolution(advancedSettingViewModel.JpegResolution));
                        }
                        if (advancedSettingViewModel.GetJpegImageUpdateSpeedItem != null)
                        {
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_interval_ch3", ConvertCGIParamJpegImageUpdateSpeed(advancedSettingViewModel.GetJpegImageUpdateSpeed));
                        }

                        // SPEC3項目 END
                        break;
                    // Channel 4 is the highest channel handled. Any higher number falls through
                    // the switch and writes nothing beyond the basic entry.
                    case 4:
                        dicCGI[Camera_Setting_Basic_Cgi].Remove("cam_title4");
                        dicCGI[Camera_Setting_Basic_Cgi].Add("cam_title4", nodeViewModel.AdvancedViewModel.CameraTitle);

                        if (equipmentSettingType == EquipmentSettingType.RtvDeviceSetting &&
                            dicCGI.ContainsKey(Camera_Setting_Vmdarea_Cgi))
                        {
                            // A separate copy for encoder 4, made the same way as for channels 1
                            // to 3.
                            dicCGI.Add(Camera_Setting_Vmdarea_Encoder4_Cgi, new Dictionary<string, string>(dicCGI[Camera_Setting_Vmdarea_Cgi]));
                            dicCGI[Camera_Setting_Vmdarea_Encoder4_Cgi].Add("ch", "4");
                            dicCGI[Camera_Setting_Vmdarea_Encoder4_Cgi].Remove("area1_state");
                            dicCGI[Camera_Setting_Vmdarea_Encoder4_Cgi].Add("area1_state", (nodeViewModel.AdvancedViewModel.VmdAlarm == (int)DeviceParameterDecoder.TriBool.TriBool_True) ? "enable" : "disable");
                        }
                        // SPEC3項目 START
                        if (!dicCGI.ContainsKey(Camera_Setting_SetJpeg_Each_Channel))
                        {
                            dicCGI.Add(Camera_Setting_SetJpeg_Each_Channel, new Dictionary<string, string>());
                        }
                        if (advancedSettingViewModel.JpegResolutionItem != null)
                        {
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_resolution_ch4", ConvertCGIParamJpegResolution(advancedSettingViewModel.JpegResolution));
                        }
                        if (advancedSettingViewModel.GetJpegImageUpdateSpeedItem != null)
                        {
                            dicCGI[Camera_Setting_SetJpeg_Each_Channel].Add("jpeg_interval_ch4", ConvertCGIParamJpegImageUpdateSpeed(advancedSettingViewModel.GetJpegImageUpdateSpeed));
                        }
                        // SPEC3項目 END
                        break;
                }
            }

            // RTV詳細設定の場合、該当CGIは行わず、ENC分更新時に [area1_state] 属性を追加したものを生成する。
            if (equipmentSettingType == EquipmentSettingType.RtvDeviceSetting &&
                dicCGI.ContainsKey(Camera_Setting_Vmdarea_Cgi))
            {
                // The shared entry is removed only after every node has been cloned from it, so
                // only the encoder-specific copies remain. The removal also happens when no node
                // matched channel 1 to 4, which leaves no motion-area entry at all.
                dicCGI.Remove(Camera_Setting_Vmdarea_Cgi);
            }
        }
     //--------------------------------------------------------------------　ADD 2014/03/20 SPEC3項目対応 △
        #region FourStreamModeがTypeEにより、CGI生成方法が異なるため。
        //--------------------------------------------------------------------　ADD 2014/03/24 SPEC4項目対応 ▽
        /// <summary>
        /// FourStreamModeがTypeAの場合、CGIを生成
        /// </summary>
        /// <param name="dicCgiList">CGILIST</param>
        /// <param name="camData">CAM情報</param>
        public static void CreateCGIParameterFourStreamModeType1(Dictionary<string, Dictionary<string, string>> dicCgiList, AdvancedSettingViewModel camData)
        {
            // Writes IMG_MODE, IMG_PATTERN and LAYOUT into the Camera_Setting_Setdata_Cgi entry,
            // which must already exist. For modes 1 to 4, IMG_MODE comes from Stream1Resolution:
            // 202 gives 4m, while 201, 204 and any other value give 9m. Modes 5 to 9 do not read
            // Stream1Resolution.
            switch (camData.FourStreamMode)
            {
                // Mode 1 sends the fisheye pattern with a ceiling layout.
                case 1:
                    switch (camData.Stream1Resolution)
                    {
                        case 201: // FisheyeVR9mType
                        case 204: // FisheyeVR9mType4
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "fisheye");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        case 202: // FisheyeVR4mType
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "4m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "fisheye");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        default:
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "fisheye");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;

                    }
                    break;
                // Mode 2 keeps the ceiling layout with the double_f_4 pattern. IMG_MODE is chosen
                // from Stream1Resolution as in mode 1.
                case 2:
                    switch (camData.Stream1Resolution)
                    {
                        case 201: // FisheyeVR9mType
                        case 204: // FisheyeVR9mType4
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_f_4");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        case 202: // FisheyeVR4mType
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "4m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_f_4");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        // Any resolution other than 201, 202 or 204 is treated like 201, giving
                        // 9m.
                        default:
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_f_4");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                    }
                    break;
                // Mode 3 uses the double_2_f pattern, still on a ceiling layout.
                case 3:
                    switch (camData.Stream1Resolution)
                    {
                        case 201: // FisheyeVR9mType
                        case 204: // FisheyeVR9mType4
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_2_f");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        case 202: // FisheyeVR4mType
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "4m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_2_f");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        default:
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_2_f");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                            break;
                    }
                    break;
                // Mode 4 is the only one of modes 1 to 4 that sends a wall layout, with the
                // double_1_f pattern.
                case 4:
                    switch (camData.Stream1Resolution)
                    {
                        case 201: // FisheyeVR9mType
                        case 204: // FisheyeVR9mType4
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_1_f");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "wall");
                            break;
                        case 202: // FisheyeVR4mType
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "4m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_1_f");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "wall");
                            break;
                        default:
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_1_f");
                            dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "wall");
                            break;

                    }
                    break;
                // Modes 5 to 8 always send 9m, whatever the stream resolution.
                case 5:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "ptz_1");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 6:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "ptz_4");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                // Mode 7 pairs wpanorama with ceiling, while mode 8 below pairs panorama with
                // wall.
                case 7:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "wpanorama");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 8:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "panorama");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "wall");
                    break;
                // Mode 9 sends the 4stream pattern with 9m and ceiling.
                case 9:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "9m");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "4stream");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                default:
                    // Any mode outside 1 to 9, including 0, adds no keys and only writes an error
                    // log entry. The caller's entry then carries no image-mode parameters.
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.Error, string.Format("Bad parameter for [FourStreamMode] property.", camData.FourStreamMode));
                    break;
            }
        }
        //--------------------------------------------------------------------　ADD 2014/03/24 SPEC4項目対応 △



        /// <summary>
        /// FourStreamModeがTypeBの場合、CGIを生成
        /// </summary>
        /// <param name="dicCgiList">CGILIST</param>
        /// <param name="camData">CAM情報</param>
        public static void CreateCGIParameterFourStreamModeType2(Dictionary<string, Dictionary<string, string>> dicCgiList, AdvancedSettingViewModel camData)
        {
            // Writes only IMG_PATTERN and LAYOUT, with no IMG_MODE, into the
            // Camera_Setting_ImageMode_Cgi entry, which must already exist. The casts below read
            // the WV_S1670A enums from DeviceParameterDecoder.
            switch (camData.FourStreamMode)
            {
                case 1:
                    // For mode 1, any compression other than H264 gives 1.3m_fisheye, and
                    // JpegResolution is not looked at. Only H264 reaches the resolution switch
                    // below.
                    if (camData.CompressionTechnology != (int)DeviceParameterDecoder.WV_S1670A.CompressionTechnology.CompressionTechnology_H264)
                    {
                        dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "1.3m_fisheye");
                        dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                    }
                    else
                    {
                        // The integer is cast to the enum without a range check. Any value that is
                        // not the 3MP member, including undefined ones, takes the default branch.
                        switch ((DeviceParameterDecoder.WV_S1670A.JpegResolution_)camData.JpegResolution)
                        {
                            #region 高画質3MPの場合
                            case DeviceParameterDecoder.WV_S1670A.JpegResolution_.JpegResolution_3MP:
                                dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "3m_fisheye");
                                dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                                break;
                            #endregion
                            #region 高画質1.3MPの場合
                            default:
                                // With H264 and any non-3MP JPEG resolution, mode 1 gives the same
                                // pattern as the non-H264 case.
                                dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "1.3m_fisheye");
                                dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                                break;
                                #endregion
                        }
                    }
                    break;
                // Modes 2 to 6 depend only on FourStreamMode. Only mode 4 uses a wall layout.
                case 2:
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "double_f_4");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 3:
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "double_2_f");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 4:
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "double_1_f");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "wall");
                    break;
                case 5:
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "ptz_1");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 6:
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "ptz_4");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 7:
                    // For mode 7, the 0.3M 4:3 MJPEG resolution selects 1m_wpanorama. The three
                    // listed 1M resolutions and any other value select wpanorama. The layout is
                    // ceiling either way.
                    switch ((DeviceParameterDecoder.WV_S1670A.Stream1Resolution)camData.Stream1Resolution)
                    {
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_1M_16_9_H264:
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_1M_16_9_MJPEG:
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_1M_4_3_MJPEG:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "wpanorama");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        // This is the only resolution that changes the mode 7 pattern.
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_0_3M_4_3_MJPEG:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "1m_wpanorama");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                            break;
                        default:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "wpanorama");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                            break;

                    }
                    break;
                case 8:
                    // Mode 8 mirrors mode 7 with panorama and 1m_panorama patterns, and it always
                    // uses a wall layout.
                    switch ((DeviceParameterDecoder.WV_S1670A.Stream1Resolution)camData.Stream1Resolution)
                    {
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_1M_16_9_H264:
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_1M_16_9_MJPEG:
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_1M_4_3_MJPEG:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "panorama");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "wall");
                            break;
                        // The 0.3M 4:3 MJPEG resolution is again the only value that selects the
                        // 1m_ variant.
                        case DeviceParameterDecoder.WV_S1670A.Stream1Resolution.Stream1Resolution_0_3M_4_3_MJPEG:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "1m_panorama");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "wall");
                            break;
                        default:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "panorama");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "wall");
                            break;

                    }
                    break;
                // Mode 9 gives 4stream with a ceiling layout.
                case 9:
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("IMG_PATTERN", "4stream");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("LAYOUT", "ceiling");
                    break;
                default:
                    // Unhandled modes add nothing and are only logged at error level.
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.Error, string.Format("Bad parameter for [FourStreamMode] property.", camData.FourStreamMode));
                    break;
            }
        }


        /// <summary>
        /// FourStreamModeがTypeCの場合、CGIを生成
        /// </summary>
        /// <param name="dicCgiList">CGILIST</param>
        /// <param name="camData">CAM情報</param>
        public static void CreateCGIParameterFourStreamModeType3(Dictionary<string, Dictionary<string, string>> dicCgiList, AdvancedSettingViewModel camData)
        {
            // Only modes 1 and 9 are handled. Modes 2 to 8 reach the default and are only logged.
            // Unlike the other three methods, this one writes the lowercase keys img_mode,
            // imgratio and img_fps into the Camera_Setting_ImageMode_Cgi entry.
            switch (camData.FourStreamMode)
            {
                case 1:
                    // In mode 1, Stream1Resolution chooses all three values. For example, 7 gives
                    // 12m, 4_3 and 15 fps; 104 gives 4m, 16_9 and 30 fps.
                    switch (camData.Stream1Resolution)
                    {
                        // 7 is the only case here that sends 15 fps; every other branch of this
                        // method sends 30.
                        case 7:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_mode", "12m");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("imgratio", "4_3");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_fps", "15");
                            break;
                        case 106:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_mode", "8m_15");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("imgratio", "16_9");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_fps", "30");
                            break;
                        // Resolutions 3 to 6 share the 5m, 4:3, 30 fps setting.
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_mode", "5m");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("imgratio", "4_3");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_fps", "30");
                            break;
                        // Resolutions 103 to 105 share the 4m, 16:9, 30 fps setting.
                        case 103:
                        case 104:
                        case 105:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_mode", "4m");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("imgratio", "16_9");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_fps", "30");
                            break;
                        // Any unlisted resolution is sent exactly as 106 is: 8m_15, 16_9, 30 fps.
                        default:
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_mode", "8m_15");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("imgratio", "16_9");
                            dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_fps", "30");
                            break;
                    }
                    break;
                // Mode 9 ignores the resolution and always sends crop, 16_9 and 30 fps.
                case 9:
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_mode", "crop");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("imgratio", "16_9");
                    dicCgiList[Camera_Setting_ImageMode_Cgi].Add("img_fps", "30");
                    break;
                default:
                    // The log call is the only effect here; no parameters are added.
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.Error, string.Format("Bad parameter for [FourStreamMode] property.", camData.FourStreamMode));
                    break;
            }
        }


        /// <summary>
        /// FourStreamModeがTypeDの場合、CGIを生成
        /// </summary>
        /// <param name="dicCgiList">CGILIST</param>
        /// <param name="camData">CAM情報</param>
        public static void CreateCGIParameterFourStreamModeType4(Dictionary<string, Dictionary<string, string>> dicCgiList, AdvancedSettingViewModel camData)
        {
            // Writes into the Camera_Setting_Setdata_Cgi entry with the same IMG_PATTERN and
            // LAYOUT table as CreateCGIParameterFourStreamModeType1. IMG_MODE is always 5m for
            // modes 1 to 9, and Stream1Resolution is never read.
            switch (camData.FourStreamMode)
            {
                case 1:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "fisheye");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 2:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_f_4");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 3:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_2_f");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                // As in the other tables, mode 4 uses a wall layout with double_1_f.
                case 4:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "double_1_f");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "wall");
                    break;
                // Modes 5 to 8 also send 5m, so every handled mode of this method sends the same
                // IMG_MODE.
                case 5:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "ptz_1");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 6:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "ptz_4");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                case 7:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "wpanorama");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                // Mode 8 is the other wall-layout case, with the panorama pattern.
                case 8:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");//既存の値から使えるよう残している。実際は、ASMで設定していない
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "panorama");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "wall");
                    break;
                // Mode 9 gives 4stream with a ceiling layout.
                case 9:
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_MODE", "5m");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("IMG_PATTERN", "4stream");
                    dicCgiList[Camera_Setting_Setdata_Cgi].Add("LAYOUT", "ceiling");
                    break;
                default:
                    // Any mode outside 1 to 9 adds no keys; it only writes an error log entry.
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.Error, string.Format("Bad parameter for [FourStreamMode] property.", camData.FourStreamMode));
                    break;
            }
        }
        //--------------------------------------------------------------------　ADD 2014/03/24 SPEC4項目対応 △
        #endregion

    }
}
