/*
 * Builds the nested dictionary of CGI parameters to send to one camera, working from that camera's
 * advanced-setting view model. The outer key names a CGI through one of the Camera_Setting_..._Cgi
 * constants, and the inner dictionary maps each parameter name to its string value.
 * GetCameraCgiList returns early in three cases: an empty map for unsupported or multi-sensor
 * models, and stream-only entries for V-series models. Otherwise it fills, in a fixed sequence,
 * the basic display, stream, image-adjust, VMD, notice-address, setdata and language entries.
 * Helpers such as SetCgiEncodeType and the four-stream builders receive the same cgiList and add
 * to it, and two values, the date format and the culture, come from the application-wide
 * RegistryAssistant rather than from camData.
 */
using AcNetworkUtilityLib;
using AcSDK.AcDeviceSettingToolClass;
using Lorvolin.Bus.Asx.FW;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.CommonLib;
using Lorvolin.Bus.Asx.FW.DateLib;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.FW.ExceptionManageLib;
using Lorvolin.Bus.Asx.FW.UniConstants;
using Lorvolin.Bus.Asx.FW.Utility;
using Lorvolin.Bus.Asx.Logic;
using Lorvolin.Bus.Asx.Logic.DataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.ASX.DataType;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel.CameraServicePlanItem;
using Lorvolin.Bus.Asx.Logic.DataTypes;
using Lorvolin.Bus.Asx.Logic.DeviceEditor;
using Lorvolin.Bus.Asx.Logic.DeviceEditor.DeviceDataManager;
using Lorvolin.Bus.Asx.Logic.DeviceEditor.EssentialSettingData;
using Lorvolin.Bus.Asx.Logic.DeviceEditor.PublicSettingData.AdvanceSetting;
using Lorvolin.Bus.Asx.Logic.DeviceSettingTool.Common;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Event;
using Lorvolin.Bus.Asx.Logic.EventServerIF;
using Lorvolin.Bus.Asx.Logic.FMServerIF;
using Lorvolin.Bus.Asx.Logic.I18n;
using Lorvolin.Bus.Asx.Logic.Management;
using Lorvolin.Bus.Asx.Logic.PublicBusinessLogic;
using Lorvolin.Bus.Asx.Logic.PublicBusinessLogic.SettingsFileOperation.IO;
using Lorvolin.Bus.Asx.Logic.PublicUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    public static partial class DeviceSettingAssistant
    {
        /// <summary>
        /// カメラのCGI送信用データ取得。
        /// </summary>
        /// <param name="camData">カメラデータ</param>
        /// <param name="alarmDestinationIpAddr">VMD時通知先IPアドレス</param>
        /// <param name="camCh">カメラチャンネル</param>
        /// <returns>引数の内容で、カメラに反映させるCGI用パラメータ</returns>
        public static Dictionary<string, Dictionary<string, string>> GetCameraCgiList(AdvancedSettingViewModel camData, string alarmDestinationIpAddr, int camCh)
        {
            // The result maps each CGI key to its parameters. A key may map to an empty
            // dictionary, because several CGI keys are added unconditionally before any setting is
            // checked. Inner values are always strings, built with ToString or fixed literals.
            // Outer and inner entries are created with Dictionary.Add, which throws
            // ArgumentException on a repeated key. That is why some outer keys are guarded with
            // ContainsKey before being added.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.DBG, "Start");

            var cgiList = new Dictionary<string, Dictionary<string, string>>();

            // An unsupported camera gets no parameters at all. The method logs the model name and
            // hands the empty dictionary back to the caller, and nothing else on camData is read.
            if (camData.IsSupportedCamera == false)
            {
                APLog.PrintEx("CYRETIX300", APLog.LogLevel.DBG, camData.SearchModelName + " is not support.");
                return cgiList;
            }

            // V-series models take a short path. Each of the four streams whose StreamingModeNItem
            // is present gets only h264_transmit=1 plus whatever SetCgiEncodeType adds. For
            // example, a camera with stream 1 and stream 3 items present yields exactly two outer
            // keys and nothing else.
            if (VSeriesLiveImageSourceModeManager.Instance.ContainsVSeries(camData.SearchModelName) == true)
            {
                if (camData.StreamingMode1Item != null)
                {
                    // The inner dictionary is created before SetCgiEncodeType runs. That call
                    // receives the outer map by ref together with this stream's CGI key.
                    cgiList.Add(Camera_Setting_H264_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_Cgi].Add("h264_transmit", "1");

                    // 第1配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_Cgi, ref cgiList);
                }

                if (camData.StreamingMode2Item != null)
                {
                    cgiList.Add(Camera_Setting_H264_2_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_2_Cgi].Add("h264_transmit", "1");

                    // 第2配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_2_Cgi, ref cgiList);
                }

                if (camData.StreamingMode3Item != null)
                {
                    cgiList.Add(Camera_Setting_H264_3_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_3_Cgi].Add("h264_transmit", "1");

                    // 第3配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_3_Cgi, ref cgiList);
                }

                if (camData.StreamingMode4Item != null)
                {
                    cgiList.Add(Camera_Setting_H264_4_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_4_Cgi].Add("h264_transmit", "1");

                    // 第4配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_4_Cgi, ref cgiList);
                }
                // Returning here means none of the later blocks run for V-series cameras. A
                // changed resolution, rate, title or VMD setting on the view model is therefore
                // not turned into parameters by this method for them.
                return cgiList;
            }
            // Multi-sensor cameras get the still-empty map. This test comes after the V-series
            // test, so a model that satisfies both takes the V-series path.
            if (MultiSensorCameraCommon.IsMultiSensorCamera(camData.SearchModelName) == true)
            {
                return cgiList;
            }

            // The image-pattern CGI is produced in two cases. The first is a camera with no
            // four-stream item whose stream 1 resolution item exists and differs from its default.
            // The second is any model that IsSetImagePatternCamera accepts, whatever its
            // resolution. A four-stream camera with a changed stream 1 resolution therefore skips
            // this block unless the pattern check matches its model name.
            if ((camData.FourStreamModeItem == null && camData.Stream1ResolutionItem != null && camData.Stream1Resolution != camData.Stream1ResolutionDefault) ||
                (MultiSensorCameraCommon.IsSetImagePatternCamera(camData.SearchModelName)))
            {
                if (!cgiList.ContainsKey(Camera_Setting_ImagePattern_Cgi))
                {
                    cgiList.Add(Camera_Setting_ImagePattern_Cgi, new Dictionary<string, string>());
                }
                // modelID stays 0 unless both the parent device info and its recorder info are
                // present. Only then is the recorder's catalog name converted by
                // GetRecorderModelIDForSetBin.
                int modelID = 0;
                if ((camData.ParentDeviceInfo != null) && (camData.ParentDeviceInfo.RecorderInfo != null))
                {
                    modelID = GetRecorderModelIDForSetBin(camData.ParentDeviceInfo.RecorderInfo.DispCatalogName);
                }
                // The entry is replaced, not merged: the dictionary that GetImagePatternCgiParam
                // returns becomes the whole parameter set for this CGI. The stored
                // CompressionTechnology integer is cast to CompressType for that call.
                cgiList[Camera_Setting_ImagePattern_Cgi] = GetImagePatternCgiParam(
                            camData.SearchModelName, (CompressType)camData.CompressionTechnology, camData, modelID,
                            camData.Stream1Resolution);
            }

            // For cameras with a four-stream item, the setdata and image-mode sub-dictionaries are
            // created first, so both already exist when a four-stream helper receives cgiList.
            // Because setdata may be created here, the later setdata step checks ContainsKey
            // before adding it.
            if (camData.FourStreamModeItem != null)
            {
                if (!cgiList.ContainsKey(Camera_Setting_Setdata_Cgi))
                {
                    cgiList.Add(Camera_Setting_Setdata_Cgi, new Dictionary<string, string>());
                }
                if (!cgiList.ContainsKey(Camera_Setting_ImageMode_Cgi))
                {
                    cgiList.Add(Camera_Setting_ImageMode_Cgi, new Dictionary<string, string>());
                }

                // Catalog names are matched with substring tests in the order shown, and the first
                // matching group wins. Three of the four groups call their helper only when
                // FourStreamMode differs from FourStreamModeDefault. The SFV781/SPV781 group calls
                // its helper whenever it matches. A name that matches no group leaves both new
                // sub-dictionaries empty.
                if (camData.DeviceInfo.DispCatalogName.Contains("SFN480")
                    || camData.DeviceInfo.DispCatalogName.Contains("SFV481")
                    || FishEyeCameraManager.Instance.Is9mXSeriesFisheyeCamera(camData.DeviceInfo.DispCatalogName))
                {
                    if (camData.FourStreamMode != camData.FourStreamModeDefault)
                    {
                        // 4ストリームモード(SFN480/SFV481/SFV881/SFV781+SFV591両眼魚眼)
                        CreateCGIParameterFourStreamModeType1(cgiList, camData);
                    }
                }
                else if (camData.DeviceInfo.DispCatalogName.Contains("SF438")
                    || camData.DeviceInfo.DispCatalogName.Contains("SF448")
                    || camData.DeviceInfo.DispCatalogName.Contains("SW458"))
                {
                    if (camData.FourStreamMode != camData.FourStreamModeDefault)
                    {
                        // 4ストリームモード(SF438/SF448/SW458)
                        CreateCGIParameterFourStreamModeType2(cgiList, camData);
                    }
                }
                else if (camData.DeviceInfo.DispCatalogName.Contains("SFV781")
                          || camData.DeviceInfo.DispCatalogName.Contains("SPV781"))
                {
                    // 4ストリームモード(SFV781/SPV781)
                    CreateCGIParameterFourStreamModeType3(cgiList, camData);
                }
                else if (camData.DeviceInfo.DispCatalogName.Contains("S4150")
                         || camData.DeviceInfo.DispCatalogName.Contains("S4550")
                         || camData.DeviceInfo.DispCatalogName.Contains("S4550L")
                         || camData.DeviceInfo.DispCatalogName.Contains("S4550LM"))
                {
                    // Contains is a substring test, so any name holding S4550L or S4550LM already
                    // satisfies the S4550 test. The longer names add no further matches to this
                    // group.
                    if (camData.FourStreamMode != camData.FourStreamModeDefault)
                    {
                        // 4ストリームモード(S4150/S4550/S4550L/S4550LM)
                        CreateCGIParameterFourStreamModeType4(cgiList, camData);
                    }
                }
            }

            // The basic and camera-function CGI entries are present from here on for every camera
            // on this path, even if no setting below writes into them.
            cgiList.Add(Camera_Setting_Basic_Cgi, new Dictionary<string, string>());
            cgiList.Add(Camera_Setting_Camfunc_Cgi, new Dictionary<string, string>());

            // カメラ名称
            switch (camCh)
            {
                // Channels 2, 3 and 4 write the camera title under cam_title2, cam_title3 or
                // cam_title4. Every other channel value falls to the default and uses cam_title,
                // including 1, 0 and negative numbers.
                case 2:
                    {
                        cgiList[Camera_Setting_Basic_Cgi].Add("cam_title2", camData.CameraTitle);
                        break;
                    }
                case 3:
                    {
                        cgiList[Camera_Setting_Basic_Cgi].Add("cam_title3", camData.CameraTitle);
                        break;
                    }
                case 4:
                    {
                        cgiList[Camera_Setting_Basic_Cgi].Add("cam_title4", camData.CameraTitle);
                        break;
                    }
                default:
                    {
                        cgiList[Camera_Setting_Basic_Cgi].Add("cam_title", camData.CameraTitle);
                        break;
                    }
            }

            // 名称表示位置
            if (camData.OsdNameDispPosItem != null)
            {
                // The category comes from the model name and chooses between two parameter names.
                // Categories 2, 5 and 8 write camid_display_place, and all other categories write
                // display_place.
                var modelName = camData.Model;
                var category = CameraSettingManager.Instance.GetCategory(modelName, null);
                // These models, and any model for which CheckLessThanV110 returns true, are forced
                // to category 999. That value matters only in cases 4 and 5 of the switch below.
                // There it is the only way a category outside 2, 5 and 8 produces a display_place
                // entry.
                if (modelName.Contains("S4150")
                 || modelName.Contains("S4550")
                 || modelName.Contains("X4171")
                 || modelName.Contains("X4170")
                 || modelName.Contains("X4571")
                 || Fixed5MCameraCommon.CheckLessThanV110(camData.SearchModelName, camData.DeviceInfo.VersionNo, camData.IsOffline))
                {
                    // 王冠対象機はcategory値では判定しない
                    category = 999;
                }

                // 設定時はcamidと同期する
                switch (camData.OsdNameDispPos)
                {
                    // OsdNameDispPos maps as follows: 0 to ul, 1 to bl, 2 to ur, 3 to br, 4 to uc
                    // and 5 to bc, with any other value sending off. For example, position 4 adds
                    // nothing for category 3, adds display_place=uc for category 999, and adds
                    // camid_display_place=uc for category 5.
                    case 0:
                        {
                            if ((category == 2)
                            || (category == 5)
                            || (category == 8))
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("camid_display_place", "ul");
                            }
                            else
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("display_place", "ul");
                            }
                        }
                        break;
                    case 1:
                        {
                            if ((category == 2)
                            || (category == 5)
                            || (category == 8))
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("camid_display_place", "bl");
                            }
                            else
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("display_place", "bl");
                            }
                        }
                        break;
                    case 2:
                        {
                            if ((category == 2)
                            || (category == 5)
                            || (category == 8))
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("camid_display_place", "ur");
                            }
                            else
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("display_place", "ur");
                            }
                        }
                        break;
                    case 3:
                        {
                            if ((category == 2)
                            || (category == 5)
                            || (category == 8))
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("camid_display_place", "br");
                            }
                            else
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("display_place", "br");
                            }
                        }
                        break;
                    case 4:
                        {
                            if ((category == 2)
                            || (category == 5)
                            || (category == 8))
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("camid_display_place", "uc");
                            }
                            else
                            {
                                // For positions 4 and 5, categories outside 2, 5, 8 and 999 leave
                                // both keys out entirely, so the camera's current setting is not
                                // overwritten.
                                if (category == 999)
                                {
                                    cgiList[Camera_Setting_Basic_Cgi].Add("display_place", "uc");
                                }
                            }
                        }
                        break;
                    case 5:
                        {
                            if ((category == 2)
                            || (category == 5)
                            || (category == 8))
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("camid_display_place", "bc");
                            }
                            else
                            {
                                if (category == 999)
                                {
                                    cgiList[Camera_Setting_Basic_Cgi].Add("display_place", "bc");
                                }
                            }
                        }
                        break;
                    // Any position outside 0 to 5 sends off, under whichever of the two keys the
                    // category selects.
                    default:
                        {
                            if ((category == 2)
                            || (category == 5)
                            || (category == 8))
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("camid_display_place", "off");
                            }
                            else
                            {
                                cgiList[Camera_Setting_Basic_Cgi].Add("display_place", "off");
                            }
                        }
                        break;
                }
            }

            // 時刻表示
            if (camData.TimeDispItem != null)
            {
                // TimeDisp is compared as an int against the two label values. The 12-hour label
                // sends 12 and the 24-hour label sends 24. Every other value sends off, including
                // values not defined in the enum.
                switch ((int)camData.TimeDisp)
                {
                    case (int)CameraSettingFwCommonParam.TimeDisp.LABEL_12HOUR:
                        cgiList[Camera_Setting_Basic_Cgi].Add("time_display", "12");
                        break;
                    case (int)CameraSettingFwCommonParam.TimeDisp.LABEL_24HOUR:
                        cgiList[Camera_Setting_Basic_Cgi].Add("time_display", "24");
                        break;
                    default:
                        cgiList[Camera_Setting_Basic_Cgi].Add("time_display", "off");
                        break;
                }
            }

            // データ表示形式
            switch (RegistryAssistant.Instance.DateFormat)
            {
                // The date format is read from the application-wide RegistryAssistant setting, not
                // from camData. Every camera built in the same session therefore gets the same
                // display_format. Four known formats map to 1 through 4, and anything else becomes
                // 5.
                case AsDateFormat.YYYYMMDDxDATExTIME:
                    cgiList[Camera_Setting_Basic_Cgi].Add("display_format", "1");
                    break;
                case AsDateFormat.YYYYMMMDDxDATExTIME:
                    cgiList[Camera_Setting_Basic_Cgi].Add("display_format", "2");
                    break;
                case AsDateFormat.MMDDxYYYYxTIME:
                    cgiList[Camera_Setting_Basic_Cgi].Add("display_format", "3");
                    break;
                case AsDateFormat.DDMMMxYYYYxTIME:
                    cgiList[Camera_Setting_Basic_Cgi].Add("display_format", "4");
                    break;
                default:
                    cgiList[Camera_Setting_Basic_Cgi].Add("display_format", "5");
                    break;
            }

            // カメラID表示(NW484/NS202/NS202A/NS950/NW960)
            // カメラID(3値で省略。HAやSAと異なり、ストリームごとに共通設定(=NW484/NS202/NS202A/NS950/NW960では常に「省略する」))
            // カメラIDや名称表示位置が増えたらとても面倒なので、カメラ関連の種別ごとにcgiListの定義を増やした方がよい。
            if (camData.DeviceInfo.DispCatalogName.Contains("NW484")
                || camData.DeviceInfo.DispCatalogName.Contains("NS202")
                || camData.DeviceInfo.DispCatalogName.Contains("NS202A")
                || camData.DeviceInfo.DispCatalogName.Contains("NS950")
                || camData.DeviceInfo.DispCatalogName.Contains("NW960"))
            {
                // カメラID表示、カメラID、上下反転、電子PT反転は取説に従い、カメラ機能.cgiの方に変更
                // カメラID
                if (camData.OsdNameDispItem != null)
                {
                    // For these catalog names, camid_display and camid go to the camera-function
                    // CGI instead of the basic one. Because the match is a substring test, a name
                    // containing NS202A already passes the NS202 test. camid is written even when
                    // OsdNameDispItem is null; only camid_display depends on that item.
                    cgiList[Camera_Setting_Camfunc_Cgi].Add("camid_display", camData.OsdNameDisp.ToString());
                }
                cgiList[Camera_Setting_Camfunc_Cgi].Add("camid", camData.OsdName);
            }
            else
            {
                // カメラID
                if (camData.OsdNameDispItem != null)
                {
                    cgiList[Camera_Setting_Basic_Cgi].Add("camid_display", camData.OsdNameDisp.ToString());
                }
                // Every other catalog name sends the same two parameters to the basic CGI. The
                // same rule applies: camid is always written, and camid_display only when its item
                // exists.
                cgiList[Camera_Setting_Basic_Cgi].Add("camid", camData.OsdName);
            }

            // 上下反転(NW484/NS202A判定)
            if (camData.InstallationMethodItem != null)
            {
                // This choice reads camData.Model, while the camera-ID choice above reads
                // DeviceInfo.DispCatalogName. The two decisions can therefore differ when those
                // strings differ. For NW484 and NS202A, upsidedown goes to the camera-function
                // CGI; for all other models it goes to the basic CGI.
                var model = camData.Model;
                if (model.Contains("NW484")
                    || model.Contains("NS202A"))
                {
                    cgiList[Camera_Setting_Camfunc_Cgi].Add("upsidedown", camData.InstallationMethod.ToString());
                }
                else
                {
                    cgiList[Camera_Setting_Basic_Cgi].Add("upsidedown", camData.InstallationMethod.ToString());
                }
            }

            // 回転
            if (camData.ImageRotationItem != null)
            {
                // img_rotate sends the raw ImageRotation number. The same value later decides
                // whether each stream's resolution parameter carries the width or the height.
                cgiList[Camera_Setting_Basic_Cgi].Add("img_rotate", camData.ImageRotation.ToString());
            }

            // 電子PT反転
            if (camData.PanTiltFlipItem != null)
            {
                // endless always goes to the camera-function CGI. By contrast, the destination of
                // upsidedown and camid depends on the model.
                cgiList[Camera_Setting_Camfunc_Cgi].Add("endless", camData.PanTiltFlip.ToString());
            }

            // 点灯LED
            if (camData.LumpDispItem != null)
            {
                // led carries the LumpDisp number as text, written only when its item exists.
                cgiList[Camera_Setting_Basic_Cgi].Add("led", camData.LumpDisp.ToString());
            }

            // This entry is always added. A camera outside the list below, or one without a
            // compression item, therefore receives an empty change-mode CGI.
            cgiList.Add(Camera_Setting_Change_H264_Mpeg_Cgi, new Dictionary<string, string>()); // BSの場合には第1配信ストリームのみ
            if (camData.CompressionTechnologyItem != null)
            {
                if (camData.DeviceInfo.DispCatalogName.Contains("GXE500")
                    || camData.DeviceInfo.DispCatalogName.Contains("NP502")
                    || camData.DeviceInfo.DispCatalogName.Contains("NW502")
                    || camData.DeviceInfo.DispCatalogName.Contains("SC384")
                    || camData.DeviceInfo.DispCatalogName.Contains("SC385")
                    || camData.DeviceInfo.DispCatalogName.Contains("SF332")
                    || camData.DeviceInfo.DispCatalogName.Contains("SF334")
                    || camData.DeviceInfo.DispCatalogName.Contains("SF335")
                    || camData.DeviceInfo.DispCatalogName.Contains("SF336")
                    || camData.DeviceInfo.DispCatalogName.Contains("SF342")
                    || camData.DeviceInfo.DispCatalogName.Contains("SF346")
                    || camData.DeviceInfo.DispCatalogName.Contains("SP302")
                    || camData.DeviceInfo.DispCatalogName.Contains("SP304")
                    || camData.DeviceInfo.DispCatalogName.Contains("SP305")
                    || camData.DeviceInfo.DispCatalogName.Contains("SP306")
                    || camData.DeviceInfo.DispCatalogName.Contains("SW314")
                    || camData.DeviceInfo.DispCatalogName.Contains("SW316")
                    || camData.DeviceInfo.DispCatalogName.Contains("SW355")
                    || camData.DeviceInfo.DispCatalogName.Contains("SW352")
                    || camData.DeviceInfo.DispCatalogName.Contains("SW395")
                    || camData.DeviceInfo.DispCatalogName.Contains("SW396"))
                {
                    // streammode is written only for MPEG-4 (0) and H.264 (1). HEVC or any other
                    // value leaves the entry empty, even for a listed model.
                    if (camData.CompressionTechnology == (int)CompressTech.CT_MPEG4)
                    {
                        cgiList[Camera_Setting_Change_H264_Mpeg_Cgi].Add("streammode", "0");
                    }
                    else if (camData.CompressionTechnology == (int)CompressTech.CT_H264)
                    {
                        cgiList[Camera_Setting_Change_H264_Mpeg_Cgi].Add("streammode", "1");
                    }
                }
            }

            // In the stream 1 block, the compression technology chooses the CGI. H.264 and HEVC
            // both use the H.264 CGI with h264_ parameter names, and MPEG-4 uses the MPEG CGI with
            // mpeg_ names. Any other value adds nothing for this stream, even though the stream
            // item exists. Streams 2 to 4 repeat this shape with their own CGI keys and per-stream
            // values.
            if (camData.StreamingMode1Item != null)
            {
                if (camData.CompressionTechnology == (int)CompressTech.CT_H264
                    || camData.CompressionTechnology == (int)CompressTech.CT_HEVC)
                {
                    // This Add has no ContainsKey guard. The V-series branch, the other place that
                    // adds this key, has already returned by this point.
                    cgiList.Add(Camera_Setting_H264_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_Cgi].Add("h264_transmit", "1");

                    // 第1配信ストリームの符号化方式
                    if (camData.StreamingMode1Item != null)
                    {
                        // f_priority is the StreamingMode1 number as text. The frame-rate rule at
                        // the end of this block reads it back.
                        cgiList[Camera_Setting_H264_Cgi].Add("f_priority", camData.StreamingMode1.ToString());
                    }

                    // The resolution is looked up by ID before the gate. A null result only
                    // suppresses h264_resolution; it does not stop the rest of the block.
                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream1Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        // The resolution is sent only when stream 1's resolution or the
                        // four-stream mode differs from its default. The axis follows rotation:
                        // with no rotation or 180 degrees the width is sent, and otherwise the
                        // height. For example, a 1280x720 entry with any other rotation value
                        // sends 720.
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream1ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_Cgi].Add("h264_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream1ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_Cgi].Add("h264_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数
                    if (camData.RateItem != null)
                    {
                        // Rate is divided by 100 before sending, so a stored Rate of 3000 goes out
                        // as nr_framerate 30.
                        cgiList[Camera_Setting_H264_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream1ClientMaxBitRateItem != null)
                    {
                        // h264_bandwidth carries the client max bit rate, while avbr_bandwidth_max
                        // below carries the separate max bit rate. Each is written only when its
                        // own item exists.
                        cgiList[Camera_Setting_H264_Cgi].Add("h264_bandwidth", camData.Stream1ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        // RefreshInterval is not sent as stored. ConvertCGIParamIvop turns it into
                        // the string this parameter expects.
                        cgiList[Camera_Setting_H264_Cgi].Add("h264_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream1ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_H264_Cgi].Add("avbr_control_cycle", camData.Stream1ControlPeriod.ToString());
                    }
                    if (camData.Stream1MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_H264_Cgi].Add("avbr_bandwidth_max", camData.Stream1MaxBitRate.ToString());
                    }

                    // 第1配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_Cgi, ref cgiList);

                    // nr_framerate is dropped when f_priority is 0 or 2, so it is kept only for
                    // other priority values. For example, StreamingMode1 of 2 with a rate item
                    // yields no nr_framerate, while StreamingMode1 of 1 keeps it. The check runs
                    // after SetCgiEncodeType, so it sees the f_priority value present at that
                    // moment.
                    if ((cgiList[Camera_Setting_H264_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_H264_Cgi].ContainsKey("nr_framerate")))
                    {
                        string h264StreamPriority;
                        cgiList[Camera_Setting_H264_Cgi].TryGetValue("f_priority", out h264StreamPriority);
                        if ((h264StreamPriority == "0") || (h264StreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_H264_Cgi].Remove("nr_framerate");
                        }
                    }
                }
                else if (camData.CompressionTechnology == (int)CompressTech.CT_MPEG4)
                {
                    // The MPEG-4 path mirrors the H.264 one with mpeg_ parameter names, but
                    // SetCgiEncodeType is not called for it.
                    cgiList.Add(Camera_Setting_Mpeg_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_Mpeg_Cgi].Add("mpeg_transmit", "1");

                    // 第1配信ストリームの符号化方式
                    if (camData.StreamingMode1Item != null)
                    {
                        cgiList[Camera_Setting_Mpeg_Cgi].Add("f_priority", camData.StreamingMode1.ToString());
                    }

                    // The MPEG lookup and gate use the same stream 1 values and the same rotation
                    // test as the H.264 path; only the parameter name becomes mpeg_resolution.
                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream1Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream1ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_Cgi].Add("mpeg_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream1ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_Cgi].Add("mpeg_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数
                    if (camData.RateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream1ClientMaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_Cgi].Add("mpeg_bandwidth", camData.Stream1ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_Cgi].Add("mpeg_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream1ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_Cgi].Add("avbr_control_cycle", camData.Stream1ControlPeriod.ToString());
                    }
                    if (camData.Stream1MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_Cgi].Add("avbr_bandwidth_max", camData.Stream1MaxBitRate.ToString());
                    }

                    // mpeg_priorityとnr_framerate両方揃っていたら、mpeg_priorityが 0(フレーム) と 2(イメージ) の場合にnr_framerateはいらない
                    if ((cgiList[Camera_Setting_Mpeg_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_Mpeg_Cgi].ContainsKey("nr_framerate")))
                    {
                        string mpegStreamPriority;
                        cgiList[Camera_Setting_Mpeg_Cgi].TryGetValue("f_priority", out mpegStreamPriority);
                        if ((mpegStreamPriority == "0") || (mpegStreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_Mpeg_Cgi].Remove("nr_framerate");
                        }
                    }
                }

            }

            // Stream 2 fills the second H.264 or MPEG CGI from the Stream2 values. Its resolution
            // gate still compares the stream 1 resolution and the four-stream mode against their
            // defaults, exactly as stream 1 does.
            if (camData.StreamingMode2Item != null)
            {
                if (camData.CompressionTechnology == (int)CompressTech.CT_H264
                    || camData.CompressionTechnology == (int)CompressTech.CT_HEVC)
                {
                    cgiList.Add(Camera_Setting_H264_2_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_2_Cgi].Add("h264_transmit", "1");

                    // 第2配信ストリームの符号化方式
                    if (camData.StreamingMode2Item != null)
                    {
                        cgiList[Camera_Setting_H264_2_Cgi].Add("f_priority", camData.StreamingMode2.ToString());
                    }

                    // Only the resolution ID belongs to stream 2. Whether its width or height is
                    // sent depends on the shared gate and the shared ImageRotation.
                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream2Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream2ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_2_Cgi].Add("h264_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream2ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_2_Cgi].Add("h264_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数 BS対象は取説上、第一配信ストリームのみ
                    if (camData.RateItem != null)
                    {
                        // nr_framerate uses the same shared Rate as every other stream, so all
                        // streams that keep it carry the same number.
                        cgiList[Camera_Setting_H264_2_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream2ClientMaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_H264_2_Cgi].Add("h264_bandwidth", camData.Stream2ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        cgiList[Camera_Setting_H264_2_Cgi].Add("h264_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream2ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_H264_2_Cgi].Add("avbr_control_cycle", camData.Stream2ControlPeriod.ToString());
                    }
                    if (camData.Stream2MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_H264_2_Cgi].Add("avbr_bandwidth_max", camData.Stream2MaxBitRate.ToString());
                    }

                    // 第2配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_2_Cgi, ref cgiList);

                    // The same priority rule as stream 1 applies: an f_priority of 0 or 2 removes
                    // the frame rate added just above.
                    if ((cgiList[Camera_Setting_H264_2_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_H264_2_Cgi].ContainsKey("nr_framerate")))
                    {
                        string h264StreamPriority;
                        cgiList[Camera_Setting_H264_2_Cgi].TryGetValue("f_priority", out h264StreamPriority);
                        if ((h264StreamPriority == "0") || (h264StreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_H264_2_Cgi].Remove("nr_framerate");
                        }
                    }
                }
                else if (camData.CompressionTechnology == (int)CompressTech.CT_MPEG4)
                {
                    cgiList.Add(Camera_Setting_Mpeg_2_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_Mpeg_2_Cgi].Add("mpeg_transmit", "1");

                    // 第2配信ストリームの符号化方式
                    if (camData.StreamingMode2Item != null)
                    {
                        cgiList[Camera_Setting_Mpeg_2_Cgi].Add("f_priority", camData.StreamingMode2.ToString());
                    }

                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream2Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream2ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_2_Cgi].Add("mpeg_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream2ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_2_Cgi].Add("mpeg_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数 BS対象は取説上、第一配信ストリームのみ
                    if (camData.RateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_2_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream2ClientMaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_2_Cgi].Add("mpeg_bandwidth", camData.Stream2ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_2_Cgi].Add("mpeg_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream2ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_2_Cgi].Add("avbr_control_cycle", camData.Stream2ControlPeriod.ToString());
                    }
                    if (camData.Stream2MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_2_Cgi].Add("avbr_bandwidth_max", camData.Stream2MaxBitRate.ToString());
                    }

                    // mpeg_priorityとnr_framerate両方揃っていたら、mpeg_priorityが 0(フレーム) と 2(イメージ) の場合にnr_framerateはいらない
                    if ((cgiList[Camera_Setting_Mpeg_2_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_Mpeg_2_Cgi].ContainsKey("nr_framerate")))
                    {
                        string mpegStreamPriority;
                        cgiList[Camera_Setting_Mpeg_2_Cgi].TryGetValue("f_priority", out mpegStreamPriority);
                        if ((mpegStreamPriority == "0") || (mpegStreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_Mpeg_2_Cgi].Remove("nr_framerate");
                        }
                    }
                }
            }

            // Stream 3 follows the same pattern with the third CGI keys and the Stream3 values.
            // Its presence depends only on StreamingMode3Item and the compression technology.
            if (camData.StreamingMode3Item != null)
            {
                if (camData.CompressionTechnology == (int)CompressTech.CT_H264
                    || camData.CompressionTechnology == (int)CompressTech.CT_HEVC)
                {
                    cgiList.Add(Camera_Setting_H264_3_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_3_Cgi].Add("h264_transmit", "1");

                    // 第3配信ストリームのデータサイズ
                    if (camData.StreamingMode3Item != null)
                    {
                        cgiList[Camera_Setting_H264_3_Cgi].Add("f_priority", camData.StreamingMode3.ToString());
                    }
                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream3Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream3ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_3_Cgi].Add("h264_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream3ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_3_Cgi].Add("h264_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数
                    if (camData.RateItem != null)
                    {
                        cgiList[Camera_Setting_H264_3_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream3ClientMaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_H264_3_Cgi].Add("h264_bandwidth", camData.Stream3ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        cgiList[Camera_Setting_H264_3_Cgi].Add("h264_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream3ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_H264_3_Cgi].Add("avbr_control_cycle", camData.Stream3ControlPeriod.ToString());
                    }
                    if (camData.Stream3MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_H264_3_Cgi].Add("avbr_bandwidth_max", camData.Stream3MaxBitRate.ToString());
                    }

                    // 第3配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_3_Cgi, ref cgiList);
                    if ((cgiList[Camera_Setting_H264_3_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_H264_3_Cgi].ContainsKey("nr_framerate")))
                    {
                        string h264StreamPriority;
                        cgiList[Camera_Setting_H264_3_Cgi].TryGetValue("f_priority", out h264StreamPriority);
                        if ((h264StreamPriority == "0") || (h264StreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_H264_3_Cgi].Remove("nr_framerate");
                        }
                    }
                }
                else if (camData.CompressionTechnology == (int)CompressTech.CT_MPEG4)
                {
                    cgiList.Add(Camera_Setting_Mpeg_3_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_Mpeg_3_Cgi].Add("mpeg_transmit", "1");

                    // 第3配信ストリームのデータサイズ
                    if (camData.StreamingMode3Item != null)
                    {
                        cgiList[Camera_Setting_Mpeg_3_Cgi].Add("f_priority", camData.StreamingMode3.ToString());
                    }
                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream3Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream3ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_3_Cgi].Add("mpeg_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream3ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_3_Cgi].Add("mpeg_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数
                    if (camData.RateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_3_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream3ClientMaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_3_Cgi].Add("mpeg_bandwidth", camData.Stream3ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_3_Cgi].Add("mpeg_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream3ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_3_Cgi].Add("avbr_control_cycle", camData.Stream3ControlPeriod.ToString());
                    }
                    if (camData.Stream3MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_3_Cgi].Add("avbr_bandwidth_max", camData.Stream3MaxBitRate.ToString());
                    }

                    // mpeg_priorityとnr_framerate両方揃っていたら、mpeg_priorityが 0(フレーム) と 2(イメージ) の場合にnr_framerateはいらない
                    if ((cgiList[Camera_Setting_Mpeg_3_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_Mpeg_3_Cgi].ContainsKey("nr_framerate")))
                    {
                        string mpegStreamPriority;
                        cgiList[Camera_Setting_Mpeg_3_Cgi].TryGetValue("f_priority", out mpegStreamPriority);
                        if ((mpegStreamPriority == "0") || (mpegStreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_Mpeg_3_Cgi].Remove("nr_framerate");
                        }
                    }
                }
            }

            if (camData.StreamingMode4Item != null)
            {
                if (camData.CompressionTechnology == (int)CompressTech.CT_H264
                    || camData.CompressionTechnology == (int)CompressTech.CT_HEVC)
                {
                    cgiList.Add(Camera_Setting_H264_4_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_H264_4_Cgi].Add("h264_transmit", "1");

                    // 第4配信ストリームのデータサイズ
                    if (camData.StreamingMode4Item != null)
                    {
                        cgiList[Camera_Setting_H264_4_Cgi].Add("f_priority", camData.StreamingMode4.ToString());
                    }
                    // Stream 4 looks up its own resolution ID, and the width-or-height choice
                    // again follows ImageRotation under the shared gate.
                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream4Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream4ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_4_Cgi].Add("h264_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream4ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_H264_4_Cgi].Add("h264_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数
                    if (camData.RateItem != null)
                    {
                        cgiList[Camera_Setting_H264_4_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream4ClientMaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_H264_4_Cgi].Add("h264_bandwidth", camData.Stream4ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        cgiList[Camera_Setting_H264_4_Cgi].Add("h264_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream4ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_H264_4_Cgi].Add("avbr_control_cycle", camData.Stream4ControlPeriod.ToString());
                    }
                    if (camData.Stream4MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_H264_4_Cgi].Add("avbr_bandwidth_max", camData.Stream4MaxBitRate.ToString());
                    }

                    // 第4配信ストリームの符号化方式
                    SetCgiEncodeType(camData, Camera_Setting_H264_4_Cgi, ref cgiList);

                    if ((cgiList[Camera_Setting_H264_4_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_H264_4_Cgi].ContainsKey("nr_framerate")))
                    {
                        string h264StreamPriority;
                        cgiList[Camera_Setting_H264_4_Cgi].TryGetValue("f_priority", out h264StreamPriority);
                        if ((h264StreamPriority == "0") || (h264StreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_H264_4_Cgi].Remove("nr_framerate");
                        }
                    }

                }
                else if (camData.CompressionTechnology == (int)CompressTech.CT_MPEG4)
                {
                    // This is the last stream CGI the method creates. After this block, no stream
                    // entry is touched again.
                    cgiList.Add(Camera_Setting_Mpeg_4_Cgi, new Dictionary<string, string>());
                    cgiList[Camera_Setting_Mpeg_4_Cgi].Add("mpeg_transmit", "1");

                    // 第4配信ストリームのデータサイズ
                    if (camData.StreamingMode4Item != null)
                    {
                        cgiList[Camera_Setting_Mpeg_4_Cgi].Add("f_priority", camData.StreamingMode4.ToString());
                    }
                    resolution dispResolution = CameraSettingManager.Instance.GetResolutionByID(camData.Stream4Resolution);
                    //解像度
                    if ((camData.Stream1Resolution != camData.Stream1ResolutionDefault) || (camData.FourStreamMode != camData.FourStreamModeDefault))
                    {
                        if (camData.ImageRotation == (int)CameraImage.ImageRotation.NO_ROTATE ||
                            camData.ImageRotation == (int)CameraImage.ImageRotation.ROTATE_180)
                        {
                            if (camData.Stream4ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_4_Cgi].Add("mpeg_resolution", dispResolution.width.ToString());
                                }
                            }
                        }
                        else
                        {
                            if (camData.Stream4ResolutionItem != null)
                            {
                                if (dispResolution != null)
                                {
                                    cgiList[Camera_Setting_Mpeg_4_Cgi].Add("mpeg_resolution", dispResolution.height.ToString());
                                }
                            }
                        }
                    }
                    //フレーム数
                    if (camData.RateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_4_Cgi].Add("nr_framerate", (camData.Rate / 100).ToString());
                    }
                    //最大ビット転送量
                    if (camData.Stream4ClientMaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_4_Cgi].Add("mpeg_bandwidth", camData.Stream4ClientMaxBitRate.ToString());
                    }
                    if (camData.RefreshIntervalItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_4_Cgi].Add("mpeg_Ivop", ConvertCGIParamIvop(camData.RefreshInterval));
                    }
                    if (camData.Stream4ControlPeriodItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_4_Cgi].Add("avbr_control_cycle", camData.Stream4ControlPeriod.ToString());
                    }
                    if (camData.Stream4MaxBitRateItem != null)
                    {
                        cgiList[Camera_Setting_Mpeg_4_Cgi].Add("avbr_bandwidth_max", camData.Stream4MaxBitRate.ToString());
                    }

                    // mpeg_priorityとnr_framerate両方揃っていたら、mpeg_priorityが 0(フレーム) と 2(イメージ) の場合にnr_framerateはいらない
                    if ((cgiList[Camera_Setting_Mpeg_4_Cgi].ContainsKey("f_priority")) && (cgiList[Camera_Setting_Mpeg_4_Cgi].ContainsKey("nr_framerate")))
                    {
                        string mpegStreamPriority;
                        cgiList[Camera_Setting_Mpeg_4_Cgi].TryGetValue("f_priority", out mpegStreamPriority);
                        if ((mpegStreamPriority == "0") || (mpegStreamPriority == "2"))
                        {
                            cgiList[Camera_Setting_Mpeg_4_Cgi].Remove("nr_framerate");
                        }
                    }

                }
            }

            // The adjust CGI is always added. Later blocks write dark_revise, blc, hlc, alc_elc,
            // sAeSelect, slowshutter and sd into it when their items apply.
            cgiList.Add(Camera_Setting_Adjust_Cgi, new Dictionary<string, string>());
            // 低照度補正
            if (camData.DarkCorrectionItem != null)
            {
                // dark_revise carries the DarkCorrection number whenever its item exists. Unlike
                // blc below, it has no OFF check.
                cgiList[Camera_Setting_Adjust_Cgi].Add("dark_revise", camData.DarkCorrection.ToString());
            }

            // BLC
            if (camData.BackLightCorrectionItem != null)
            {
                // Back-light correction is sent only when it is not OFF. In that case blc carries
                // the value and hlc is set to 0 in the same step. When it is OFF, neither key is
                // written.
                if (camData.BackLightCorrection != (int)CameraSettingFwCommonParam.BackLightCorrection.OFF)
                {
                    cgiList[Camera_Setting_Adjust_Cgi].Add("blc", camData.BackLightCorrection.ToString());
                    cgiList[Camera_Setting_Adjust_Cgi].Add("hlc", "0");
                }
            }

            // 照度切り替え制御
            if (camData.AmountOfLightControlItem != null)
            {
                // The conversion depends on the catalog name. A null or empty result means nothing
                // is sent; otherwise the same value goes out under both alc_elc and sAeSelect.
                string value = ConvertCGIParamAmountOfLightControl(camData.DeviceInfo.DispCatalogName, camData.AmountOfLightControl);

                if (!String.IsNullOrEmpty(value))
                {
                    cgiList[Camera_Setting_Adjust_Cgi].Add("alc_elc", value);

                    // 現行機では31へ「sAeSelect」が無いとDBエラーとなってしまう。
                    // 分担設計書には記載がないため弊社都合の記載となる。
                    cgiList[Camera_Setting_Adjust_Cgi].Add("sAeSelect", value);
                }
            }

            if (camData.AutoSlowShutterItem != null)
            {
                string model = camData.Model;
                switch (camData.AutoSlowShutter)
                {
                    // AutoSlowShutter values 1 to 5 map to fixed shutter strings. Value 0 depends
                    // on the model, and any other value adds no slowshutter entry.
                    case 1:
                        cgiList[Camera_Setting_Adjust_Cgi].Add("slowshutter", "1_15");
                        break;
                    case 2:
                        cgiList[Camera_Setting_Adjust_Cgi].Add("slowshutter", "1_7.5");
                        break;
                    case 3:
                        cgiList[Camera_Setting_Adjust_Cgi].Add("slowshutter", "1_5");
                        break;
                    case 4:
                        cgiList[Camera_Setting_Adjust_Cgi].Add("slowshutter", "1_3");
                        break;
                    case 5:
                        cgiList[Camera_Setting_Adjust_Cgi].Add("slowshutter", "0.5333");
                        break;
                    case 0:
                        // For setting 0, a model whose name contains any listed substring sends
                        // off, and every other model sends 1_30. Because matching is by substring,
                        // short entries such as NS95, NW96 or NP24 cover every model name that
                        // contains them.
                        if (model.Contains("NP24") ||
                            model.Contains("NF28") ||
                            model.Contains("NW484") ||
                            model.Contains("NS202A") ||
                            model.Contains("NS95") ||
                            model.Contains("NF302") ||
                            model.Contains("SP304") ||
                            model.Contains("SF334") ||
                            model.Contains("SP105") ||
                            model.Contains("SP102") ||
                            model.Contains("SC385") ||
                            model.Contains("SC384") ||
                            model.Contains("SW355") ||
                            model.Contains("SW352") ||
                            model.Contains("NP304") ||
                            model.Contains("NW96") ||
                            model.Contains("GXE100") ||
                            model.Contains("GXE500") ||
                            model.Contains("NP502") ||
                            model.Contains("NW502") ||
                            model.Contains("SC364") ||
                            model.Contains("SC382") ||
                            model.Contains("SC386") ||
                            model.Contains("SC387") ||
                            model.Contains("SC588") ||
                            model.Contains("SF132") ||
                            model.Contains("SF135") ||
                            model.Contains("SF138") ||
                            model.Contains("SF332") ||
                            model.Contains("SF342") ||
                            model.Contains("SF335") ||
                            model.Contains("SF336") ||
                            model.Contains("SF337") ||
                            model.Contains("SF346") ||
                            model.Contains("SF438") ||
                            model.Contains("SF448") ||
                            model.Contains("SF538") ||
                            model.Contains("SF548") ||
                            model.Contains("SF549") ||
                            model.Contains("SP104") ||
                            model.Contains("SP302") ||
                            model.Contains("SP305") ||
                            model.Contains("SP306") ||
                            model.Contains("SP307") ||
                            model.Contains("SP508") ||
                            model.Contains("SP509") ||
                            model.Contains("ST162") ||
                            model.Contains("ST165") ||
                            model.Contains("SW115") ||
                            model.Contains("SW152") ||
                            model.Contains("SW155") ||
                            model.Contains("SW158") ||
                            model.Contains("SW172") ||
                            model.Contains("SW174") ||
                            model.Contains("SW175") ||
                            model.Contains("SW314") ||
                            model.Contains("SW316") ||
                            model.Contains("SW395") ||
                            model.Contains("SW396") ||
                            model.Contains("SW397") ||
                            model.Contains("SW458") ||
                            model.Contains("SW558") ||
                            model.Contains("SW559") ||
                            model.Contains("SW598")
                            )
                        {
                            cgiList[Camera_Setting_Adjust_Cgi].Add("slowshutter", "off");
                        }
                        else
                        {
                            cgiList[Camera_Setting_Adjust_Cgi].Add("slowshutter", "1_30");
                        }
                        break;
                    default:
                        break;
                }
            }

            // The camera-control CGI is added only if absent, so an entry created earlier keeps
            // its contents.
            if (!cgiList.ContainsKey(Camera_Setting_CamCtrl_Cgi))
            {
                cgiList.Add(Camera_Setting_CamCtrl_Cgi, new Dictionary<string, string>());
            }

            // 切り替え白黒
            if (camData.SwitchingBlackAndWhiteItem != null)
            {
                // As with the light control, black_white is written only when the catalog-specific
                // conversion returns a non-empty string.
                string value = ConvertCGIParamSwitchingBlackAndWhite(camData.DeviceInfo.DispCatalogName, camData.SwitchingBlackAndWhite);

                if (!String.IsNullOrEmpty(value))
                {
                    cgiList[Camera_Setting_CamCtrl_Cgi].Add("black_white", value);
                }
            }

            // 超ワイド
            if (camData.SuperDynamic_WideDynamicItem != null)
            {
                // sd goes to the adjust CGI, not to camera control, and only for values other than
                // STANDARD.
                if (camData.SuperDynamic_WideDynamic != (int)CameraSettingFwCommonParam.SuperDynamic_WideDynamic.STANDARD)
                {
                    cgiList[Camera_Setting_Adjust_Cgi].Add("sd", camData.SuperDynamic_WideDynamic.ToString());
                }
            }

            // The VMD area CGI is always added. area_sens can be written into it even when the VMD
            // alarm item is absent.
            cgiList.Add(Camera_Setting_Vmdarea_Cgi, new Dictionary<string, string>());

            // VMD設定
            if (camData.VmdAlarmItem != null)
            {
                var mdl = camData.Model;
                int ulx;
                int uly;
                int brx;
                int bry;

                // The four area values depend on the model group, checked in the order shown with
                // the first match winning. The first group uses 0, 0, 319, 239; the second uses 0,
                // 48, 639, 438; the third uses 0, 0, 639, 639; and every other model uses 0, 0,
                // 639, 479.
                if (mdl.Contains("NP244") ||
                     mdl.Contains("NF282") ||
                     mdl.Contains("NP1000"))
                {
                    ulx = 0;
                    uly = 0;
                    brx = 319;
                    bry = 239;
                }
                else if (mdl.Contains(EquipmentModel.NS202) || mdl.Contains(EquipmentModel.NW484) ||
                        mdl.Contains(EquipmentModel.NS202A) || mdl.Contains(EquipmentModel.NS950) ||
                        mdl.Contains(EquipmentModel.NS960) || mdl.Contains(EquipmentModel.NF302) || mdl.Contains(EquipmentModel.NF304))
                {
                    ulx = 0;
                    uly = 48;
                    brx = 639;
                    bry = 438;
                }
                else if (mdl.Contains(EquipmentModel.SFN480) || mdl.Contains(EquipmentModel.SFV481) || mdl.Contains(EquipmentModel.S4150) || mdl.Contains(EquipmentModel.S4550)
                    || mdl.Contains(EquipmentModel.S4550L) || mdl.Contains(EquipmentModel.S4550LM) || FishEyeCameraManager.Instance.Is9mXSeriesFisheyeCamera(mdl))
                {
                    ulx = 0;
                    uly = 0;
                    brx = 639;
                    bry = 639;
                }
                else
                {
                    ulx = 0;
                    uly = 0;
                    brx = 639;
                    bry = 479;
                }

                // 有効/無効
                cgiList[Camera_Setting_Vmdarea_Cgi].Add("area1_state", ((camData.VmdAlarm == (int)CameraSettingFwCommonParam.VmdAlarm.ENABLE)
                                                        ? "enable" : "disable"));


                // カメラ機能コマンドで取得した値が指定されていなかったら
                if ((camData.VmdAlarm == (int)CameraSettingFwCommonParam.VmdAlarm.ENABLE) && (camData.IsVMDArea == false))

                {
                    // The area values are sent only when VMD is enabled and IsVMDArea is false.
                    // area1_state, by contrast, is sent as enable or disable whenever the VMD
                    // alarm item exists.
                    cgiList[Camera_Setting_Vmdarea_Cgi].Add("area1_ulx", ulx.ToString());
                    cgiList[Camera_Setting_Vmdarea_Cgi].Add("area1_uly", uly.ToString());
                    cgiList[Camera_Setting_Vmdarea_Cgi].Add("area1_brx", brx.ToString());
                    cgiList[Camera_Setting_Vmdarea_Cgi].Add("area1_bry", bry.ToString());
                }

                // These models also get preno=0 whenever the VMD alarm item exists, whether VMD is
                // enabled or disabled.
                if ((mdl.Contains(EquipmentModel.NS202A)) ||
                    (mdl.Contains(EquipmentModel.NS95)) ||
                    (mdl.Contains(EquipmentModel.NW96)) ||
                    (mdl.Contains(EquipmentModel.SC384)) ||
                    (mdl.Contains(EquipmentModel.SC385)) ||
                    (mdl.Contains(EquipmentModel.SC386)) ||
                    (mdl.Contains(EquipmentModel.SC364)) ||
                    (mdl.Contains(EquipmentModel.SC382)) ||
                    (mdl.Contains(EquipmentModel.SC387)) ||
                    (mdl.Contains(EquipmentModel.SC588)) ||
                    (mdl.Contains(EquipmentModel.SW395)) ||
                    (mdl.Contains(EquipmentModel.SW396)) ||
                    (mdl.Contains(EquipmentModel.SW397)) ||
                    (mdl.Contains(EquipmentModel.X6511)) ||
                    (mdl.Contains(EquipmentModel.X6531)) ||
                    (mdl.Contains(EquipmentModel.SUD638)))
                {
                    cgiList[Camera_Setting_Vmdarea_Cgi].Add("preno", "0");

                }
            }

            // VMD感度
            if (camData.VmdSensitivityItem != null)
            {
                // area_sens depends only on its own item, so it is sent even when VMD is disabled
                // or has no alarm item.
                cgiList[Camera_Setting_Vmdarea_Cgi].Add("area_sens", camData.VmdSensitivity.ToString());
            }

            // VMD URL送信対象機器
            if ((camData.VmdAlarmItem != null) && (camData.VmdAlarm == (int)CameraSettingFwCommonParam.VmdAlarm.ENABLE))
            {
                // The notice-address CGI exists only when the VMD alarm item is present and
                // enabled. Otherwise no noticeN entry is produced.
                cgiList.Add(Camera_Setting_RegAddr_Cgi, new Dictionary<string, string>());
                // 通知IPアドレスとregist.cgiのnoticeX値は決まった関係性がないため
                // GET_VMD_INFO_URLの値をもとに通知IPアドレスが一致している番号を探す
                var index = 0;
                // Online cameras search the first eight OrgAddrs slots, so OrgAddrs must hold at
                // least eight entries here. A slot equal to the destination wins first; failing
                // that, the first null or empty slot is used. The index is the slot position plus
                // one, so a match in OrgAddrs[2] gives notice3.
                if (!camData.IsOffline)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        if (alarmDestinationIpAddr.Equals(camData.OrgAddrs[i]))
                        {
                            // break stops at the first matching slot, so a later duplicate of the
                            // same address is never chosen.
                            index = i + 1;
                            break;
                        }

                    }
                    // 一致する通知IPアドレスが存在しなかったら空いている場所を探す
                    if (index == 0)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            if (String.IsNullOrEmpty(camData.OrgAddrs[i]))
                            {
                                index = i + 1;
                                break;
                            }
                        }
                    }
                }
                // 空いている場所もない場合はnotice1を利用する
                if (index == 0)
                {
                    // Offline cameras skip both searches and always land here. So do online
                    // cameras whose eight slots are all occupied and none match.
                    index = 1;
                }
                // The prefix is notice plus the index, for example notice1_addr and notice1_onoff.
                // onoff carries the VmdAlarm number, which on this path is always the ENABLE
                // value.
                var noticeX = "notice" + index.ToString();
                cgiList[Camera_Setting_RegAddr_Cgi].Add(noticeX + "_addr", alarmDestinationIpAddr);
                cgiList[Camera_Setting_RegAddr_Cgi].Add(noticeX + "_onoff", camData.VmdAlarm.ToString());
            }

            // Setdata may already exist from the four-stream branch, and this guard keeps that
            // entry and its contents.
            if (!cgiList.ContainsKey(Camera_Setting_Setdata_Cgi))
            {
                cgiList.Add(Camera_Setting_Setdata_Cgi, new Dictionary<string, string>());
            }

            // スマートコーディング
            if (camData.SmartCodingItem != null)
            {
                // SMARTCODING sends 4 for ON and the raw number for every other value, so the
                // setting's own ON number is never sent as is.
                if (camData.SmartCoding == (int)CameraSetdata.SmartCoding.ON)
                {
                    cgiList[Camera_Setting_Setdata_Cgi].Add("SMARTCODING", "4");
                }
                else
                {
                    cgiList[Camera_Setting_Setdata_Cgi].Add("SMARTCODING", camData.SmartCoding.ToString());
                }
            }

            // マイク感度
            if (camData.MicSensitivityItem != null)
            {
                // MIC_DYNAMIC_SENSITIVITY joins SMARTCODING in the setdata CGI, written whenever
                // its item exists.
                cgiList[Camera_Setting_Setdata_Cgi].Add("MIC_DYNAMIC_SENSITIVITY", camData.MicSensitivity.ToString());
            }

            // 表示言語
            cgiList.Add(Camera_Setting_Change_Langtxt_Cgi, new Dictionary<string, string>());
            // Like the date format, the language comes from the application-wide RegistryAssistant
            // culture, not from camData. The string match is exact and case-sensitive, so a
            // culture such as zh-TW or en-US falls to the default and sends 0.
            switch (RegistryAssistant.Instance.Culture)
            {
                case "ja":
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "1");
                    break;
                case "it":
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "5");
                    break;
                case "fr":
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "7");
                    break;
                case "de":
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "9");
                    break;
                case "es":
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "11");
                    break;
                case "zh-CN":
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "12");
                    break;
                case "ru":
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "13");
                    break;
                case "en":
                case "th":
                default:
                    cgiList[Camera_Setting_Change_Langtxt_Cgi].Add("changelangtxt", "0");
                    break;
            }

            // On this path the returned map always holds the basic, camera-function, change-mode,
            // adjust, camera-control, VMD area, setdata and language keys, some possibly with
            // empty inner dictionaries. The stream and notice-address keys appear only when their
            // items apply.
            return cgiList;
        }
    }
}
