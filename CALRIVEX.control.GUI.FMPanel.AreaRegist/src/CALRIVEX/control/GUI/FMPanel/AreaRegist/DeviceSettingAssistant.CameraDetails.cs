/*
 * Fills the advanced camera settings view model for one camera, as part of the static
 * DeviceSettingAssistant class. CreateCameraInfo first sorts the model into groups by substring
 * tests on the display catalog name and by helper checks. It then fetches the model's CamInfo,
 * using an empty fallback when none is found, and lets GetAdvancedCameraSetting seed the view
 * model. Next it overwrites fields from the device's key/value dictionary: OSD, compression, up to
 * four stream resolutions and rates, exposure, image and VMD values. Last, it applies recorder
 * values chosen by modelID and recVersion, rebuilds the stream resolution lists, and settles smart
 * coding and four-stream mode. Later steps read fields written by earlier ones, such as
 * Stream1Resolution and the *Default copies, so the order of these stages matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Account;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.DocumentAccess;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.FW.ProcessCommand;
using Lorvolin.Bus.Asx.FW.RegistryRemoteObjectManager;
using Lorvolin.Bus.Asx.FW.VMDLineMask;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DeviceSettingDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.LanguageDataModel;
using CALRIVEX.control.GUI.FMPanel.Genetec;
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    public static partial class DeviceSettingAssistant
    {
        #region Function
        #region カメラ関連

        /// <summary>
        /// カメラ詳細設定データを作成する
        /// </summary>
        private static void CreateCameraInfo(ref AdvancedSettingViewModel viewModel, Dictionary<string, string> dic, string catalogName, string dispCatalogName, string version, string recVersion, 
            int modelID, int recResolution, int smartCoding)
        {
            // Logs the start of the call with the display catalog name. Every group test below
            // calls Contains on this same name, so a null dispCatalogName throws at the first
            // test, even though the log line itself accepts null.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "Start : " + dispCatalogName);

            //全天球カメラかどうか
            bool ist180VRCamera = false;
            // These flags are passed to GetAdvancedCameraSetting. isFisheyeCamera and
            // isFilterPanelCamera also choose between the two image-mode branches in the
            // dictionary section, and isFisheyeCamera decides whether the stream 3 and 4 lists and
            // the model-name four-stream tags are handled near the end.
            bool isFisheyeCamera = false;
            bool isFilterPanelCamera = false;
            bool isPanTiltFlipCamera = false;
            // string.Contains is an ordinal, case-sensitive substring test, so any catalog name
            // that includes one of these codes anywhere is counted, including longer names that
            // carry extra suffixes after the code.
            if (dispCatalogName.Contains("SW374") || dispCatalogName.Contains("SC364") || dispCatalogName.Contains("SC384") ||
                dispCatalogName.Contains("SC382") || dispCatalogName.Contains("SC385"))
            {
                APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "isPanTiltFlip");
                // This flag is only handed to GetAdvancedCameraSetting. The PanTiltFlip dictionary
                // value further down is read for any camera that reports the key, whether or not
                // this flag is set.
                isPanTiltFlipCamera = true;
            }

            //ピンマイクカメラかどうか
            bool isMicCamera = false;
            // Mic cameras still read every dictionary field below, but the whole recorder step
            // near the end, which sets the recorder resolution and rebuilds the stream 2 to 4
            // lists, is skipped for them.
            if (dispCatalogName.Contains("SMR10"))
            {
                APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "isMic");
                isMicCamera = true;
            }

            // This flag has two uses in this method: it is passed to GetAdvancedCameraSetting, and
            // it is the only gate for reading the image rotation value into ImageRotation and
            // ImageRotationItem further down.
            bool isQuoridorCamera = false;
            // The list mixes literal model codes with the fixed 5M and compact dome helper checks.
            // Similar lists appear for the bit-rate flag and the dark correction rule below; each
            // is kept on its own, so a model added here is not added to the others.
            if (dispCatalogName.Contains("S1110") || dispCatalogName.Contains("S1111") || dispCatalogName.Contains("S1112") ||
                    dispCatalogName.Contains("S1112(R48)") || dispCatalogName.Contains("S1130") || dispCatalogName.Contains("S1131") ||
                    dispCatalogName.Contains("S1132") || dispCatalogName.Contains("S1132(R48)") || dispCatalogName.Contains("S1412") ||
                    dispCatalogName.Contains("S1412(R48)") || dispCatalogName.Contains("S1432") || dispCatalogName.Contains("S1432(R48)") ||
                    dispCatalogName.Contains("S1510") ||
                    dispCatalogName.Contains("S1511") || dispCatalogName.Contains("S1531") ||
                    dispCatalogName.Contains("S2110") || dispCatalogName.Contains("S2111") || dispCatalogName.Contains("S2112") ||
                    dispCatalogName.Contains("S2112(R48)") || dispCatalogName.Contains("S2130") || dispCatalogName.Contains("S2131") ||
                    dispCatalogName.Contains("S2132") || dispCatalogName.Contains("S2132(R48)") ||
                    dispCatalogName.Contains("S2211") ||
                    dispCatalogName.Contains("S2231") ||
                    dispCatalogName.Contains("S2511") ||
                    dispCatalogName.Contains("S2512") || dispCatalogName.Contains("S2512(R48)") || dispCatalogName.Contains("S2531") ||
                    dispCatalogName.Contains("S2532") || dispCatalogName.Contains("S2532(R48)") || dispCatalogName.Contains("V1330LK") ||
                    dispCatalogName.Contains("V1330L1") || dispCatalogName.Contains("V2530LK") || dispCatalogName.Contains("V2530L1") ||
                    dispCatalogName.Contains("V1170") || dispCatalogName.Contains("V6430L") || Fixed5MCameraCommon.isFixed5MCamera(dispCatalogName) ||
                    CompactDomeCameraCommon.IsCompactDomeCamera(dispCatalogName))
            {
                APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "isQuoridor");
                isQuoridorCamera = true;
            }

            //補間画像使用かカメラかどうか
            bool isInterpolationCamera = false;
            // This flag is read only once: when the device reports no upside-down value, cameras
            // in this group get InstallationMethodItem set to null, while all other cameras keep
            // the item list they already had.
            if (dispCatalogName.Contains("X6511") || dispCatalogName.Contains("X6531"))
            {
                APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "isX");
                isInterpolationCamera = true;
            }

            //XGプロファイル対象カメラかどうか
            bool isNonAdvancedVariableBitRateCamera = false;
            // This list is wider than the one above: it adds the L, LN and LTN suffixed codes, the
            // codes starting with S6 and S4, the two X65 codes, and the 9m X fisheye and
            // multi-sensor helper checks. In this method its only use is as an argument to
            // GetAdvancedCameraSetting.
            if (dispCatalogName.Contains("S1130") || dispCatalogName.Contains("S1110V") || dispCatalogName.Contains("S1130V") ||
                    dispCatalogName.Contains("S1111") || dispCatalogName.Contains("S1131") || dispCatalogName.Contains("S1112") ||
                    dispCatalogName.Contains("S1132") || dispCatalogName.Contains("S1112(R48)") || dispCatalogName.Contains("S1132(R48)") ||
                    dispCatalogName.Contains("S1412") || dispCatalogName.Contains("S1432") || dispCatalogName.Contains("S1412L") ||
                    dispCatalogName.Contains("S1432L") || dispCatalogName.Contains("S1412(R48)") || dispCatalogName.Contains("S1432(R48)") ||
                    dispCatalogName.Contains("S1511") || dispCatalogName.Contains("S1531") || dispCatalogName.Contains("S1511L") ||
                    dispCatalogName.Contains("S1531L") || dispCatalogName.Contains("S1511LN") || dispCatalogName.Contains("S1531LN") ||
                    dispCatalogName.Contains("S2110") || dispCatalogName.Contains("S1531LTN") ||
                    dispCatalogName.Contains("S2111") || dispCatalogName.Contains("S2130") || dispCatalogName.Contains("S2111L") ||
                    dispCatalogName.Contains("S2131") || dispCatalogName.Contains("S2112") || dispCatalogName.Contains("S2131L") ||
                    dispCatalogName.Contains("S2112(R48)") || dispCatalogName.Contains("S2132") || dispCatalogName.Contains("S2211") ||
                    dispCatalogName.Contains("S2132(R48)") || dispCatalogName.Contains("S2211L") || dispCatalogName.Contains("S2231") ||
                    dispCatalogName.Contains("S2511") || dispCatalogName.Contains("S2231L") || dispCatalogName.Contains("S2511L") ||
                    dispCatalogName.Contains("S2531") || dispCatalogName.Contains("S2511LN") || dispCatalogName.Contains("S2531L") ||
                    dispCatalogName.Contains("S2512") || dispCatalogName.Contains("S2531LN") || dispCatalogName.Contains("S2512L") ||
                    dispCatalogName.Contains("S2531LTN") || dispCatalogName.Contains("S2512(R48)") || dispCatalogName.Contains("S2532") ||
                    dispCatalogName.Contains("S1510") ||
                    dispCatalogName.Contains("S2532L") || dispCatalogName.Contains("S2510") || dispCatalogName.Contains("S2532(R48)") ||
                    dispCatalogName.Contains("X6531") || dispCatalogName.Contains("S1110") || dispCatalogName.Contains("X6511") ||
                    dispCatalogName.Contains("S6110") || dispCatalogName.Contains("S6111") || dispCatalogName.Contains("S6130") ||
                    dispCatalogName.Contains("S6131") || dispCatalogName.Contains("S6530") ||

                    dispCatalogName.Contains("S4150") || dispCatalogName.Contains("S4550") || dispCatalogName.Contains("S4550L") ||
                    dispCatalogName.Contains("S4550LM") ||

                    FishEyeCameraManager.Instance.Is9mXSeriesFisheyeCamera(dispCatalogName) || Fixed5MCameraCommon.isFixed5MCamera(dispCatalogName) ||
                    MultiSensorCameraCommon.IsMultiSensorCamera(dispCatalogName) || CompactDomeCameraCommon.IsCompactDomeCamera(dispCatalogName))
            {
                APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "isNonAdvancedVariableBitRate");
                isNonAdvancedVariableBitRateCamera = true;
            }

            // The model's camera info is looked up with the view model's compression and smart
            // coding values as they stand before the dictionary is read. A compression change made
            // by the dictionary below does not refresh this info, yet stream 1 resolution matching
            // still reads its resolution list.
            CameraSettingManager.CamInfo info = CameraSettingManager.Instance.GetCamInfo(viewModel.SearchModelName, viewModel.CompressionTechnology, 0, 0, viewModel.SmartCoding, null);
            // A missing entry is logged as an error and replaced by a CamInfo whose nested objects
            // and lists are all created empty. Later reads such as info.resolution.resolutionlist
            // and defresolution.id then find objects rather than null, and every stream 1 match
            // falls back to that default's id.
            if (info == null)
            {
                APLog.PrintEx("CYRETIX300", APLog.LogLevel.ERROR, "Device data was invalid. model = " + viewModel.SearchModelName + ", Comp" + viewModel.CompressionTechnology);
                info = new CameraSettingManager.CamInfo()
                {
                    bitrate = new bitratelistitem(),
                    camconfig = new CameraSettingManager.ConfigInfo()
                    {
                        camconf = new configration(),
                        category = new category()
                    },
                    isecording = false,
                    quality = new CameraSettingManager.QualityInfo()
                    {
                        defquality = new quality(),
                        qualitylist = new List<quality>()
                    },
                    rate = new CameraSettingManager.RateInfo()
                    {
                        defrate = new rate(),
                        ratelist = new List<rate>()
                    },
                    resolution = new CameraSettingManager.ResolutionInfo()
                    {
                        defresolution = new resolution(),
                        resolutionlist = new List<resolution>()
                    }
                };
            }

            // This value is filled by GetAdvancedCameraSetting through its out parameter. It is
            // read only in the recorder step near the end, where a null list means the recorder's
            // resolution is not applied.
            resolutionlist recResolutionList = null;
            // This call runs before any dictionary value is read. Each dictionary step below only
            // writes a field when its key is present, so any setting the device does not report
            // keeps the value the view model has after this call.
            GetAdvancedCameraSetting(ref viewModel, out recResolutionList, modelID, info, ist180VRCamera, isFisheyeCamera, isFilterPanelCamera, isPanTiltFlipCamera,
                isMicCamera, isQuoridorCamera, isNonAdvancedVariableBitRateCamera, false);

            // With a null or empty dictionary, every device-reported value is skipped and
            // execution goes straight to the property log and the recorder step.
            if (dic != null && dic.Count > 0)
            {
                // The whole dictionary is passed to OutputSetData before any single value is
                // parsed.
                OutputSetData(dic);

                // This is the aspect ratio that GetHeight uses for every stream resolution below.
                // It stays 4:3 when the key is missing or holds a value other than the four
                // recognised ratio constants, since the default case leaves it alone.
                RatioType rtImageRatio = RatioType.RATIO_4_3;
                if (dic.ContainsKey(CameraFixedParma.PARA_IMAGERATIO))
                {
                    switch (dic[CameraFixedParma.PARA_IMAGERATIO])
                    {
                        case CameraFixedParma.RATIO_1_1:
                            rtImageRatio = RatioType.RATIO_1_1;
                            break;

                        case CameraFixedParma.RATIO_16_9:
                            rtImageRatio = RatioType.RATIO_16_9;
                            break;

                        case CameraFixedParma.RATIO_4_3:
                            rtImageRatio = RatioType.RATIO_4_3;
                            break;

                        case CameraFixedParma.RATIO_9_16:
                            rtImageRatio = RatioType.RATIO_9_16;
                            break;

                        default:
                            break;
                    }
                }

                //---------- 「カメラ取付まとめ設定」の設定値 ----------

                //カメラタイトル
                if (dic.ContainsKey(CameraFixedParma.PARA_CAMTITLE))
                {
                    // The camera title is copied exactly as the device sent it; unlike OsdName it
                    // is not trimmed.
                    viewModel.CameraTitle = dic[CameraFixedParma.PARA_CAMTITLE];
                }

                if (dic.ContainsKey(CameraFixedParma.PARA_OSDNAMEDISP))
                {
                    // int.Parse throws a FormatException on non-numeric text, and this method does
                    // not catch it. Only 1 shows the name; 0 and any other number both hide it.
                    var buf = int.Parse(dic[CameraFixedParma.PARA_OSDNAMEDISP]);
                    switch (buf)
                    {
                        case 1: // 表示
                            viewModel.OsdNameDisp = CameraFixedParma.NAMEDISP_DISPLAY;
                            break;
                        case 0: // 非表示
                            viewModel.OsdNameDisp = CameraFixedParma.NAMEDISP_NONDISPLAY;
                            break;
                        default:
                            viewModel.OsdNameDisp = CameraFixedParma.NAMEDISP_NONDISPLAY;
                            break;
                    }
                }

                //OSD名称
                if (dic.ContainsKey(CameraFixedParma.PARA_OSDNAME))
                {
                    // TrimEnd removes trailing whitespace only, so leading spaces in the device's
                    // OSD name are kept.
                    viewModel.OsdName = dic[CameraFixedParma.PARA_OSDNAME].TrimEnd();
                }

                // camIdPosi holds the raw position code, and hasCamIdPosi records whether either
                // key supplied one. When neither key is used, OsdNameDispPos keeps its earlier
                // value.
                string camIdPosi = null;
                bool hasCamIdPosi = false;
                // The newer position key is used only when it is present, not empty, and
                // CheckLessThanV110 returns false for this catalog name, device version and
                // offline state. Otherwise the older OSD position key is tried. Example: a present
                // but empty CAMIDPOSI value falls through to OSDPOSI.
                if (dic.ContainsKey(CameraFixedParma.PARA_CAMIDPOSI) && !string.IsNullOrEmpty(dic[CameraFixedParma.PARA_CAMIDPOSI]) &&
                    !Fixed5MCameraCommon.CheckLessThanV110(dispCatalogName, viewModel.DeviceInfo.VersionNo, viewModel.IsOffline))
                {
                    camIdPosi = dic[CameraFixedParma.PARA_CAMIDPOSI];
                    hasCamIdPosi = true;
                }
                else if (dic.ContainsKey(CameraFixedParma.PARA_OSDPOSI)) //SisiebenC互換用
                {
                    camIdPosi = dic[CameraFixedParma.PARA_OSDPOSI];
                    hasCamIdPosi = true;
                }

                if (hasCamIdPosi)
                {
                    // Six position codes map to the six title positions. Any other code falls back
                    // to the left-top position, the same as the DISPUL code.
                    switch (camIdPosi)
                    {
                        case CameraFixedParma.DISPUL:
                            viewModel.OsdNameDispPos = CameraFixedParma.TITLEPOS_LEFTTOP;
                            break;

                        case CameraFixedParma.DISPBL:
                            viewModel.OsdNameDispPos = CameraFixedParma.TITLEPOS_LEFTBOTTOM;
                            break;

                        case CameraFixedParma.DISPUR:
                            viewModel.OsdNameDispPos = CameraFixedParma.TITLEPOS_RIGHTTOP;
                            break;

                        case CameraFixedParma.DISPBR:
                            viewModel.OsdNameDispPos = CameraFixedParma.TITLEPOS_RIGHTBOTTOM;
                            break;

                        case CameraFixedParma.DISPUC:
                            viewModel.OsdNameDispPos = CameraFixedParma.TITLEPOS_CENTERTOP;
                            break;

                        case CameraFixedParma.DISPBC:
                            viewModel.OsdNameDispPos = CameraFixedParma.TITLEPOS_CENTERBOTTOM;
                            break;

                        default:
                            viewModel.OsdNameDispPos = CameraFixedParma.TITLEPOS_LEFTTOP;
                            break;
                    }
                }

                //日時表示
                if (dic.ContainsKey(CameraFixedParma.PARA_TIMEDISP))
                {
                    // An unrecognised time code is treated like the disabled code and hides the
                    // time display.
                    switch (dic[CameraFixedParma.PARA_TIMEDISP])
                    {
                        case CameraFixedParma.TIMEINVALID:
                            viewModel.TimeDisp = CameraFixedParma.TIMEDISP_NOTDISPLAY;
                            break;

                        case CameraFixedParma.TIMEH12:
                            viewModel.TimeDisp = CameraFixedParma.TIMEDISP_12TIME;
                            break;

                        case CameraFixedParma.TIMEH24:
                            viewModel.TimeDisp = CameraFixedParma.TIMEDISP_24TIME;
                            break;

                        default:
                            viewModel.TimeDisp = CameraFixedParma.TIMEDISP_NOTDISPLAY;
                            break;
                    }
                }

                //4ストリームモード
                if (dic.ContainsKey(CameraFixedParma.PARA_FISHEYE_IMAGEMODE) && isFisheyeCamera) //魚眼カメラ
                {
                    // Each image-mode string maps to a fixed number, and several spellings share
                    // one number: QuadPTZ and ptz_4 both give 6, and every panorama variant gives
                    // 8. Matching is exact and case-sensitive. The three fisheye names and any
                    // string not listed fall to the default of 1.
                    switch (dic[CameraFixedParma.PARA_FISHEYE_IMAGEMODE])
                    {
                        case "4stream":
                            viewModel.FourStreamMode = 9;
                            break;
                        case "QuadPTZ":
                        case "ptz_4":
                            viewModel.FourStreamMode = 6;
                            break;
                        case "SinglePTZ":
                        case "ptz_1":
                            viewModel.FourStreamMode = 5;
                            break;
                        case "panorama":
                        case "1m_panorama":
                        case "panorama_QuadPTZ":
                        case "panorama_SinglePTZ":
                        case "panorama_1.3m_fisheye":
                        case "1m_panorama_1.3m_fisheye":
                            viewModel.FourStreamMode = 8;
                            break;
                        case "wpanorama":
                        case "1m_wpanorama":
                        case "wpanorama_QuadPTZ":
                        case "wpanorama_SinglePTZ":
                        case "wpanorama_1.3m_fisheye":
                        case "1m_wpanorama_1.3m_fisheye":
                            viewModel.FourStreamMode = 7;
                            break;
                        case "double_1_f":
                            viewModel.FourStreamMode = 4;
                            break;
                        case "double_2_f":
                            viewModel.FourStreamMode = 3;
                            break;
                        case "1.3m_fisheye_QuadPTZ":
                        case "double_f_4":
                            viewModel.FourStreamMode = 2;
                            break;
                        case "3m_fisheye":
                        case "1.3m_fisheye":
                        case "fisheye":
                        default:
                            viewModel.FourStreamMode = 1;
                            break;
                    }
                    // Storing the default copy lets the stream list step compare FourStreamMode
                    // with FourStreamModeDefault, and so tell whether the mode still equals what
                    // the device reported.
                    viewModel.FourStreamModeDefault = viewModel.FourStreamMode;
                }
                else if (dic.ContainsKey(CameraFixedParma.PARA_IMAGESELECT) && isFilterPanelCamera)
                {
                    //レンズによる変更系カメラ
                    string imageMode = dic[CameraFixedParma.PARA_IMAGESELECT];
                    // The image-select value is read only when the fisheye branch above did not
                    // run and the filter-panel flag is set. Matching is exact and case-sensitive:
                    // only "crop" gives 9, and every other value gives 1.
                    if (imageMode == "crop")
                    {
                        viewModel.FourStreamMode = 9;
                    }
                    else
                    {
                        viewModel.FourStreamMode = 1;
                    }
                    viewModel.FourStreamModeDefault = viewModel.FourStreamMode;
                }

                //---------- 「低遅延表示設定」の設定値 ----------

                if (dic.ContainsKey(CameraFixedParma.PARA_STREAMENCMODE) || !dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE))
                {
                    //圧縮方式
                    if (viewModel.ParentDeviceInfo.EquipmentType != EquipmentSettingType.INVALID)
                    {
                        // This path runs when the device sends the encode-mode key, or sends no
                        // stream-mode key at all, and reads each stream from its own codec
                        // switches. Compression changes only when the parent device type is not
                        // INVALID, and a DMH264 compress type takes precedence over any dictionary
                        // value.
                        if (viewModel.DeviceInfo.CompressType == (int)DeviceCompressionType.DMH264)
                        {
                            viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_DMH264;
                        }
                        else if (dic.ContainsKey(CameraFixedParma.PARA_STREAMENCMODE))
                        {
                            // Encode-mode values: the RA mode constant selects H.264 with IPAC,
                            // the H.265 constant selects H.265, and any other number selects plain
                            // H.264. Without the encode-mode key, the compression keeps its
                            // earlier value.
                            var buf = int.Parse(dic[CameraFixedParma.PARA_STREAMENCMODE]);
                            if (buf == CameraFixedParma.RAMODE_ON)
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H264IPAC;
                            }
                            else if (buf == CameraFixedParma.H265_ON)
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H265;
                            }
                            else
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H264;
                            }
                        }
                    }

                    //H.264
                    if (dic.ContainsKey(CameraFixedParma.PARA_H264) && int.Parse(dic[CameraFixedParma.PARA_H264]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム1解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE))
                        {
                            // Stream 1 is read from the H.264 keys when its H.264 switch is on;
                            // otherwise it is read from the MPEG keys when the MPEG switch is on.
                            // If neither switch is on, stream 1 keeps its earlier settings. The
                            // size key holds only a width, so GetHeight derives the height from it
                            // and the aspect ratio chosen above.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                // For a 90 or 270 degree rotation, width and height are swapped so
                                // the lookup matches the portrait entry. Example: width 1920, with
                                // height h from GetHeight, becomes width h and height 1920. Any
                                // other rotation value keeps the pair as it is.
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }

                            // This takes the id of the first list entry with exactly that width
                            // and height. DefaultIfEmpty makes First return the default id instead
                            // of throwing when nothing matches. Example: with entries 1920x1080
                            // (id 3) and 1280x720 (id 7), a lookup of 1280x720 gives 7 and 640x480
                            // gives the default id.
                            viewModel.Stream1Resolution = info.resolution.resolutionlist
                                                        .Where(data => (data.width == Width && data.height == Height))
                                                        .Select(data => data.id).DefaultIfEmpty(info.resolution.defresolution.id).First();

                            // The device value is recorded as the default. The stream list step
                            // later compares Stream1Resolution with this default to build the
                            // stream 2 to 4 lists, and the recorder step may replace both.
                            viewModel.Stream1ResolutionDefault = viewModel.Stream1Resolution;
                        }

                        //ストリーム1固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC))
                        {
                            // The bit rate, control period, client bit rate and frame-priority
                            // values are stored as parsed integers with no range check here. Text
                            // that does not parse throws.
                            viewModel.Stream1MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC]);
                        }

                        //ストリーム1制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC))
                        {
                            // The control period goes into Stream1ControlPeriod as the raw device
                            // number.
                            viewModel.Stream1ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC))
                        {
                            // The per-client bit rate limit is kept in its own field, separate
                            // from the fixed-quality bit rate above.
                            viewModel.Stream1ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY))
                        {
                            // The H.264 frame-priority value becomes StreamingMode1 without any
                            // mapping.
                            viewModel.StreamingMode1 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY]);
                        }
                    }
                    //MPEG
                    else if (dic.ContainsKey(CameraFixedParma.PARA_MPEG) && int.Parse(dic[CameraFixedParma.PARA_MPEG]) == CameraFixedParma.MPEG_ON) //MPEG
                    {
                        //ストリーム1解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE))
                        {
                            // These steps match the H.264 branch but read the MPEG size and rate
                            // keys. This branch is reached only when the H.264 switch key is
                            // missing or not on.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                // The rotation swap reads the same shared rotation key as every
                                // stream, not a key specific to MPEG.
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }

                            // Stream 1 is matched against the model's own list in info, unlike
                            // streams 2 to 4, which are looked up through CameraSettingManager.
                            viewModel.Stream1Resolution = info.resolution.resolutionlist
                                                        .Where(data => (data.width == Width && data.height == Height))
                                                        .Select(data => data.id).DefaultIfEmpty(info.resolution.defresolution.id).First();

                            // Whichever codec branch ran, its resolution becomes the stream 1
                            // default.
                            viewModel.Stream1ResolutionDefault = viewModel.Stream1Resolution;
                        }

                        //ストリーム1固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC))
                        {
                            // The MPEG rate keys fill the same stream 1 fields as the H.264 keys,
                            // so the codec branch taken decides where those fields come from.
                            viewModel.Stream1MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC]);
                        }

                        //ストリーム1制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC))
                        {
                            viewModel.Stream1ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC))
                        {
                            viewModel.Stream1ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY))
                        {
                            // The MPEG frame-priority key has no H264 prefix, unlike its H.264
                            // counterpart.
                            viewModel.StreamingMode1 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY]);
                        }
                    }

                    //H.264(ストリーム2)
                    if (dic.ContainsKey(CameraFixedParma.PARA_H264_2) && int.Parse(dic[CameraFixedParma.PARA_H264_2]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム2解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE_2))
                        {
                            // Streams 2 to 4 follow the stream 1 pattern, each with its own _2, _3
                            // or _4 keys. Each stream's H.264 and MPEG switches are tested on
                            // their own, so streams can end up on different codec branches.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE_2]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                // The swap uses the single shared rotation key, so all streams
                                // rotate together.
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // Streams 2 to 4 get their ids from CameraSettingManager by width and
                            // height, not from the model list in info. The default-id fallback
                            // used for stream 1 therefore does not apply here.
                            viewModel.Stream2Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            // This default is later passed to GetResolutionTableImagePattern when
                            // the stream 2 list is rebuilt.
                            viewModel.Stream2ResolutionDefault = viewModel.Stream2Resolution;
                        }

                        //ストリーム2固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC_2))
                        {
                            // The stream 2 fixed-quality bit rate is read from the _2 key only.
                            viewModel.Stream2MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC_2]);
                        }

                        //ストリーム2制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC_2))
                        {
                            // The stream 2 control period comes from its own _2 key.
                            viewModel.Stream2ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC_2]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC_2))
                        {
                            // The client bit-rate limit for stream 2 is stored unchanged.
                            viewModel.Stream2ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC_2]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY_2))
                        {
                            // The frame-priority value for stream 2 becomes StreamingMode2 without
                            // any mapping.
                            viewModel.StreamingMode2 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY_2]);
                        }
                    }
                    //MPEG(ストリーム2)
                    else if (dic.ContainsKey(CameraFixedParma.PARA_MPEG_2) && int.Parse(dic[CameraFixedParma.PARA_MPEG_2]) == CameraFixedParma.MPEG_ON) //MPEG
                    {
                        //ストリーム2解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE_2))
                        {
                            // The MPEG branch for stream 2 runs only when the stream 2 H.264
                            // switch is missing or not on.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE_2]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // This uses the same manager lookup as the H.264 branch for stream 2.
                            viewModel.Stream2Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            // The stream 2 default follows whichever codec branch supplied the
                            // size.
                            viewModel.Stream2ResolutionDefault = viewModel.Stream2Resolution;
                        }

                        //ストリーム2固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC_2))
                        {
                            // The MPEG rate keys for stream 2 fill the same fields as the H.264
                            // keys.
                            viewModel.Stream2MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC_2]);
                        }

                        //ストリーム2制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC_2))
                        {
                            // The MPEG control period for stream 2 is stored as the raw number.
                            viewModel.Stream2ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC_2]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC_2))
                        {
                            // The MPEG client bit-rate limit for stream 2 is stored unchanged.
                            viewModel.Stream2ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC_2]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY_2))
                        {
                            // The MPEG frame-priority value for stream 2 becomes StreamingMode2
                            // without any mapping.
                            viewModel.StreamingMode2 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY_2]);
                        }
                    }

                    //H.264(ストリーム3)
                    if (dic.ContainsKey(CameraFixedParma.PARA_H264_3) && int.Parse(dic[CameraFixedParma.PARA_H264_3]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム3解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE_3))
                        {
                            // Stream 3 repeats the pattern with the _3 keys. Its resolution is
                            // stored here for any camera, but its choice list is rebuilt later
                            // only for fisheye cameras.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE_3]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                // Rotation again comes from the shared key; a 90 or 270 degree
                                // value swaps the pair.
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // Stream 3 is looked up by width and height through
                            // CameraSettingManager.
                            viewModel.Stream3Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            // This default becomes the preselected reference when the fisheye
                            // stream 3 list is built.
                            viewModel.Stream3ResolutionDefault = viewModel.Stream3Resolution;
                        }

                        //ストリーム3固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC_3))
                        {
                            // The stream 3 fixed-quality bit rate is stored as the parsed value.
                            viewModel.Stream3MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC_3]);
                        }

                        //ストリーム3制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC_3))
                        {
                            // The stream 3 control period is stored as the parsed value.
                            viewModel.Stream3ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC_3]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC_3))
                        {
                            // The stream 3 client bit-rate limit is stored as the parsed value.
                            viewModel.Stream3ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC_3]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY_3))
                        {
                            // The stream 3 frame-priority value becomes StreamingMode3 without any
                            // mapping.
                            viewModel.StreamingMode3 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY_3]);
                        }
                    }
                    //MPEG(ストリーム3)
                    else if (dic.ContainsKey(CameraFixedParma.PARA_MPEG_3) && int.Parse(dic[CameraFixedParma.PARA_MPEG_3]) == CameraFixedParma.MPEG_ON) //MPEG
                    {
                        //ストリーム3解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE_3))
                        {
                            // The MPEG branch for stream 3 is used only when its H.264 switch is
                            // missing or not on.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE_3]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // The MPEG size for stream 3 goes through the same manager lookup.
                            viewModel.Stream3Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            // The stream 3 default follows the codec branch that ran.
                            viewModel.Stream3ResolutionDefault = viewModel.Stream3Resolution;
                        }

                        //ストリーム3固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC_3))
                        {
                            // The MPEG bit rate for stream 3 shares its field with the H.264
                            // branch.
                            viewModel.Stream3MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC_3]);
                        }

                        //ストリーム3制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC_3))
                        {
                            // The MPEG control period for stream 3 is stored unchanged.
                            viewModel.Stream3ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC_3]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC_3))
                        {
                            // The MPEG client bit-rate limit for stream 3 is stored unchanged.
                            viewModel.Stream3ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC_3]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY_3))
                        {
                            // The MPEG frame-priority value for stream 3 becomes StreamingMode3
                            // without any mapping.
                            viewModel.StreamingMode3 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY_3]);
                        }
                    }

                    //H.264(ストリーム4)
                    if (dic.ContainsKey(CameraFixedParma.PARA_H264_4) && int.Parse(dic[CameraFixedParma.PARA_H264_4]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム4解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE_4))
                        {
                            // Stream 4 repeats the pattern with the _4 keys. Like stream 3, its
                            // choice list is rebuilt only for fisheye cameras.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE_4]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // Stream 4 is looked up by width and height through
                            // CameraSettingManager.
                            viewModel.Stream4Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            // This default is used when the fisheye stream 4 list is built.
                            viewModel.Stream4ResolutionDefault = viewModel.Stream4Resolution;
                        }

                        //ストリーム4固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC_4))
                        {
                            // The stream 4 fixed-quality bit rate is stored as the parsed value.
                            viewModel.Stream4MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC_4]);
                        }

                        //ストリーム4制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC_4))
                        {
                            // The stream 4 control period is stored as the parsed value.
                            viewModel.Stream4ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC_4]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC_4))
                        {
                            // The stream 4 client bit-rate limit is stored as the parsed value.
                            viewModel.Stream4ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC_4]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY_4))
                        {
                            // The stream 4 frame-priority value becomes StreamingMode4 without any
                            // mapping.
                            viewModel.StreamingMode4 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY_4]);
                        }
                    }
                    //MPEG(ストリーム4)
                    else if (dic.ContainsKey(CameraFixedParma.PARA_MPEG_4) && int.Parse(dic[CameraFixedParma.PARA_MPEG_4]) == CameraFixedParma.MPEG_ON) //MPEG
                    {
                        //ストリーム4解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE_4))
                        {
                            // The MPEG branch for stream 4 runs only when the stream 4 H.264
                            // switch is missing or not on.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE_4]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // The MPEG size for stream 4 goes through the same manager lookup as
                            // the H.264 size.
                            viewModel.Stream4Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            // The stream 4 default follows the codec branch that ran.
                            viewModel.Stream4ResolutionDefault = viewModel.Stream4Resolution;
                        }

                        //ストリーム4固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC_4))
                        {
                            // The MPEG bit rate for stream 4 shares its field with the H.264
                            // branch.
                            viewModel.Stream4MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC_4]);
                        }

                        //ストリーム4制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC_4))
                        {
                            // The MPEG control period for stream 4 is stored unchanged.
                            viewModel.Stream4ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC_4]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC_4))
                        {
                            // The MPEG client bit-rate limit for stream 4 is stored unchanged.
                            viewModel.Stream4ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC_4]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY_4))
                        {
                            // The MPEG frame-priority value for stream 4 becomes StreamingMode4
                            // without any mapping.
                            viewModel.StreamingMode4 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY_4]);
                        }
                    }
                }
                else
                {
                    //圧縮方式
                    if (viewModel.ParentDeviceInfo.EquipmentType != EquipmentSettingType.INVALID)
                    {
                        // This path is for devices that send the stream-mode key without the
                        // encode-mode key. As in the other path, compression changes only for a
                        // valid parent device type, and DMH264 takes precedence.
                        if (viewModel.DeviceInfo.CompressType == (int)DeviceCompressionType.DMH264)
                        {
                            viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_DMH264;
                        }
                        else if (dic.ContainsKey(CameraFixedParma.PARA_STREAMENCMODE))
                        {
                            var buf = int.Parse(dic[CameraFixedParma.PARA_STREAMENCMODE]);
                            if (buf == CameraFixedParma.RAMODE_ON)
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H264IPAC;
                            }
                            else if (buf == CameraFixedParma.H265_ON)
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H265;
                            }
                            else
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H264;
                            }
                        }
                        else if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE))
                        {
                            // With only the stream-mode key present, compression comes from it:
                            // the H.264 mode selects H.264 with IPAC, the MPEG mode selects MPEG,
                            // and any other number selects plain H.264.
                            var buf = int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]);
                            if (buf == CameraFixedParma.STREAMMODE_H264)
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H264IPAC;
                            }
                            else if (buf == CameraFixedParma.STREAMMODE_MPEG)
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_MPEG;
                            }
                            else
                            {
                                viewModel.CompressionTechnology = (int)CameraFixedParma.COMP_H264;
                            }
                        }
                    }

                    //H.264
                    if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_H264 &&
                        dic.ContainsKey(CameraFixedParma.PARA_H264) && int.Parse(dic[CameraFixedParma.PARA_H264]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム1解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE))
                        {
                            // On this path, each stream is read only when the stream mode names
                            // its codec and that codec's switch for the stream is on. Example:
                            // stream mode H.264 with the MPEG switch on and the H.264 switch off
                            // reads nothing for stream 1.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                // The rotation swap works exactly as on the other path, so
                                // resolution lookups match portrait entries.
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }

                            // This is the same first-match-or-default lookup against the model
                            // list in info.
                            viewModel.Stream1Resolution = info.resolution.resolutionlist
                                                        .Where(data => (data.width == Width && data.height == Height))
                                                        .Select(data => data.id).DefaultIfEmpty(info.resolution.defresolution.id).First();

                            // The stream-mode path also sets the stream 1 default that the
                            // recorder step may later replace.
                            viewModel.Stream1ResolutionDefault = viewModel.Stream1Resolution;
                        }

                        //ストリーム1固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC))
                        {
                            // Stream 1 rate fields are read only after the stream mode and switch
                            // checks pass.
                            viewModel.Stream1MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC]);
                        }

                        //ストリーム1制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC))
                        {
                            viewModel.Stream1ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC))
                        {
                            viewModel.Stream1ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY))
                        {
                            // The H.264 frame-priority value becomes StreamingMode1 without any
                            // mapping.
                            viewModel.StreamingMode1 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY]);
                        }
                    }
                    //MPEG
                    else if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_MPEG && //MPEG
                        dic.ContainsKey(CameraFixedParma.PARA_MPEG) && int.Parse(dic[CameraFixedParma.PARA_MPEG]) == CameraFixedParma.MPEG_ON)
                    {
                        //ストリーム1解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE))
                        {
                            // The MPEG branch needs the stream mode to equal the MPEG constant as
                            // well as the MPEG switch to be on.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // Stream 1 is still matched against info's list on this path.
                            viewModel.Stream1Resolution = info.resolution.resolutionlist
                                                        .Where(data => (data.width == Width && data.height == Height))
                                                        .Select(data => data.id).DefaultIfEmpty(info.resolution.defresolution.id).First();

                            viewModel.Stream1ResolutionDefault = viewModel.Stream1Resolution;
                        }

                        //ストリーム1固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC))
                        {
                            // The MPEG bit rate fills the same stream 1 field.
                            viewModel.Stream1MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC]);
                        }

                        //ストリーム1制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC))
                        {
                            viewModel.Stream1ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC))
                        {
                            viewModel.Stream1ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY))
                        {
                            // The MPEG frame-priority value becomes StreamingMode1 without any
                            // mapping.
                            viewModel.StreamingMode1 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY]);
                        }
                    }

                    //H.264(ストリーム2)
                    if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_H264 &&
                        dic.ContainsKey(CameraFixedParma.PARA_H264_2) && int.Parse(dic[CameraFixedParma.PARA_H264_2]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム2解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE_2))
                        {
                            // Stream 2 on this path requires the H.264 stream mode and the stream
                            // 2 H.264 switch to both be on.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE_2]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // Stream 2 uses the manager lookup by width and height, as on the
                            // other path.
                            viewModel.Stream2Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            // The stream 2 default is stored for the later list rebuild.
                            viewModel.Stream2ResolutionDefault = viewModel.Stream2Resolution;
                        }

                        //ストリーム2固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC_2))
                        {
                            // The stream 2 rate, period, client limit and mode follow as on the
                            // other path.
                            viewModel.Stream2MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC_2]);
                        }

                        //ストリーム2制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC_2))
                        {
                            viewModel.Stream2ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC_2]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC_2))
                        {
                            viewModel.Stream2ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC_2]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY_2))
                        {
                            viewModel.StreamingMode2 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY_2]);
                        }
                    }
                    //MPEG(ストリーム2)
                    else if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_MPEG && //MPEG
                        dic.ContainsKey(CameraFixedParma.PARA_MPEG_2) && int.Parse(dic[CameraFixedParma.PARA_MPEG_2]) == CameraFixedParma.MPEG_ON)
                    {
                        //ストリーム2解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE_2))
                        {
                            // The MPEG branch for stream 2 needs the MPEG stream mode and the
                            // stream 2 MPEG switch.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE_2]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // The MPEG size for stream 2 uses the same manager lookup.
                            viewModel.Stream2Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            viewModel.Stream2ResolutionDefault = viewModel.Stream2Resolution;
                        }

                        //ストリーム2固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC_2))
                        {
                            viewModel.Stream2MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC_2]);
                        }

                        //ストリーム2制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC_2))
                        {
                            viewModel.Stream2ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC_2]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC_2))
                        {
                            viewModel.Stream2ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC_2]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY_2))
                        {
                            viewModel.StreamingMode2 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY_2]);
                        }
                    }

                    //H.264(ストリーム3)
                    if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_H264 &&
                        dic.ContainsKey(CameraFixedParma.PARA_H264_3) && int.Parse(dic[CameraFixedParma.PARA_H264_3]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム3解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE_3))
                        {
                            // Stream 3 on this path requires the H.264 stream mode and the stream
                            // 3 H.264 switch.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE_3]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // Stream 3 uses the manager lookup, and the result is saved as its
                            // default just below.
                            viewModel.Stream3Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            viewModel.Stream3ResolutionDefault = viewModel.Stream3Resolution;
                        }

                        //ストリーム3固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC_3))
                        {
                            viewModel.Stream3MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC_3]);
                        }

                        //ストリーム3制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC_3))
                        {
                            viewModel.Stream3ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC_3]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC_3))
                        {
                            viewModel.Stream3ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC_3]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY_3))
                        {
                            viewModel.StreamingMode3 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY_3]);
                        }
                    }
                    //MPEG(ストリーム3)
                    else if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_MPEG && //MPEG
                        dic.ContainsKey(CameraFixedParma.PARA_MPEG_3) && int.Parse(dic[CameraFixedParma.PARA_MPEG_3]) == CameraFixedParma.MPEG_ON)
                    {
                        //ストリーム3解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE_3))
                        {
                            // The MPEG branch for stream 3 needs the MPEG stream mode and the
                            // stream 3 MPEG switch.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE_3]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // The MPEG size for stream 3 uses the same manager lookup.
                            viewModel.Stream3Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            viewModel.Stream3ResolutionDefault = viewModel.Stream3Resolution;
                        }

                        //ストリーム3固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC_3))
                        {
                            viewModel.Stream3MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC_3]);
                        }

                        //ストリーム3制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC_3))
                        {
                            viewModel.Stream3ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC_3]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC_3))
                        {
                            viewModel.Stream3ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC_3]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY_3))
                        {
                            viewModel.StreamingMode3 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY_3]);
                        }
                    }

                    //H.264(ストリーム4)
                    if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_H264 &&
                        dic.ContainsKey(CameraFixedParma.PARA_H264_4) && int.Parse(dic[CameraFixedParma.PARA_H264_4]) == CameraFixedParma.H264_ON)
                    {
                        //ストリーム4解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264SIZE_4))
                        {
                            // Stream 4 on this path requires the H.264 stream mode and the stream
                            // 4 H.264 switch.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_H264SIZE_4]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // Stream 4 uses the manager lookup, and the result is saved as its
                            // default just below.
                            viewModel.Stream4Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            viewModel.Stream4ResolutionDefault = viewModel.Stream4Resolution;
                        }

                        //ストリーム4固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRBWC_4))
                        {
                            viewModel.Stream4MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264AVBRBWC_4]);
                        }

                        //ストリーム4制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264AVBRCYC_4))
                        {
                            viewModel.Stream4ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_H264AVBRCYC_4]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264BWC_4))
                        {
                            viewModel.Stream4ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_H264BWC_4]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_H264FPRIORITY_4))
                        {
                            viewModel.StreamingMode4 = int.Parse(dic[CameraFixedParma.PARA_H264FPRIORITY_4]);
                        }
                    }
                    //MPEG(ストリーム4)
                    else if (dic.ContainsKey(CameraFixedParma.PARA_STREAMMODE) && int.Parse(dic[CameraFixedParma.PARA_STREAMMODE]) == CameraFixedParma.STREAMMODE_MPEG && //MPEG
                        dic.ContainsKey(CameraFixedParma.PARA_MPEG_4) && int.Parse(dic[CameraFixedParma.PARA_MPEG_4]) == CameraFixedParma.MPEG_ON)
                    {
                        //ストリーム4解像度
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGSIZE_4))
                        {
                            // The MPEG branch for stream 4 needs the MPEG stream mode and the
                            // stream 4 MPEG switch.
                            int Width = int.Parse(dic[CameraFixedParma.PARA_MPEGSIZE_4]);
                            int Height = GetHeight(Width, rtImageRatio);
                            if (dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                            {
                                var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                                if (rotate == (int)ImageRotate.Angle_90 || rotate == (int)ImageRotate.Angle_270)
                                {
                                    var tmp = Width;
                                    Width = Height;
                                    Height = tmp;
                                }
                            }
                            // The MPEG size for stream 4 uses the same manager lookup.
                            viewModel.Stream4Resolution = CameraSettingManager.Instance.GetRecParamByWidthAndHeight(Width, Height);

                            viewModel.Stream4ResolutionDefault = viewModel.Stream4Resolution;
                        }

                        //ストリーム4固定画質時のビットレート
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRBWC_4))
                        {
                            viewModel.Stream4MaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRBWC_4]);
                        }

                        //ストリーム4制御周期
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGAVBRCYC_4))
                        {
                            viewModel.Stream4ControlPeriod = int.Parse(dic[CameraFixedParma.PARA_MPEGAVBRCYC_4]);
                        }

                        //配線レートコントロール(パケット)
                        if (dic.ContainsKey(CameraFixedParma.PARA_MPEGBWC_4))
                        {
                            viewModel.Stream4ClientMaxBitRate = int.Parse(dic[CameraFixedParma.PARA_MPEGBWC_4]);
                        }

                        //配線レートコントロール(フレーム)
                        if (dic.ContainsKey(CameraFixedParma.PARA_FPRIORITY_4))
                        {
                            viewModel.StreamingMode4 = int.Parse(dic[CameraFixedParma.PARA_FPRIORITY_4]);
                        }
                    }
                }

                //更新間隔
                if (dic.ContainsKey(CameraFixedParma.PARA_H264RINT))
                {
                    // The refresh interval is read on both paths and for either codec. Invariant
                    // culture makes the decimal point parse the same under any system number
                    // format. The parsed double must equal one of the five constants exactly; any
                    // other value leaves RefreshInterval unchanged.
                    double param = double.Parse(dic[CameraFixedParma.PARA_H264RINT], NumberStyles.Any, CultureInfo.InvariantCulture);
                    if (param == CameraFixedParma.INTERVAL_02)
                    {
                        viewModel.RefreshInterval = CameraFixedParma.REFRESHINTERVAL_02;
                    }
                    else if (param == CameraFixedParma.INTERVAL_05)
                    {
                        viewModel.RefreshInterval = CameraFixedParma.REFRESHINTERVAL_05;
                    }
                    else if (param == CameraFixedParma.INTERVAL_10)
                    {
                        viewModel.RefreshInterval = CameraFixedParma.REFRESHINTERVAL_10;
                    }
                    else if (param == CameraFixedParma.INTERVAL_20)
                    {
                        viewModel.RefreshInterval = CameraFixedParma.REFRESHINTERVAL_20;
                    }
                    else if (param == CameraFixedParma.INTERVAL_30)
                    {
                        viewModel.RefreshInterval = CameraFixedParma.REFRESHINTERVAL_30;
                    }
                }

                //---------- 「カメラ取付状態設定」の設定値 ----------

                //取付方向
                if (dic.ContainsKey(CameraFixedParma.PARA_UPSIDEDOWN))
                {
                    // The upside-down value is stored directly as the installation method number.
                    viewModel.InstallationMethod = int.Parse(dic[CameraFixedParma.PARA_UPSIDEDOWN]);
                }
                else if (isInterpolationCamera)
                {
                    // When the key is missing, cameras in the interpolation group have their
                    // installation choice list set to null; all other cameras keep theirs.
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "UPSIDEDOWN nothing");
                    viewModel.InstallationMethodItem = null;
                }

                //画像回転
                if (isQuoridorCamera && dic.ContainsKey(CameraFixedParma.PARA_IMAGE_ROTATION))
                {
                    // CreateImageRotationItems builds the rotation choices for the current
                    // Stream1Resolution and may change rotate through ref; the adjusted value is
                    // what gets stored. Stream1Resolution must already hold the value set by the
                    // stream branches above.
                    var rotate = int.Parse(dic[CameraFixedParma.PARA_IMAGE_ROTATION]);
                    viewModel.ImageRotationItem = CreateImageRotationItems(viewModel.Stream1Resolution, ref rotate);
                    viewModel.ImageRotation = rotate;
                }

                //PanTiltFlip
                if (dic.ContainsKey(CameraFixedParma.PARA_PTZENDLESS))
                {
                    // PanTiltFlip is read for any camera that reports the key, and its item list
                    // is created alongside it. Cameras without the key keep whatever
                    // PanTiltFlipItem they had.
                    viewModel.PanTiltFlip = int.Parse(dic[CameraFixedParma.PARA_PTZENDLESS]);
                    viewModel.PanTiltFlipItem = CreatePanTiltFlipItems();
                }

                //スーパーダイナミック/ワイドダイナミック
                if (dic.ContainsKey(CameraFixedParma.PARA_MEGASD))
                {
                    // The WDR key is read after MEGASD, so when both are present the WDR value is
                    // the one kept.
                    viewModel.SuperDynamic_WideDynamic = int.Parse(dic[CameraFixedParma.PARA_MEGASD]);
                }
                //ワイドダイナミック
                if (dic.ContainsKey(CameraFixedParma.PARA_WDR))
                {
                    viewModel.SuperDynamic_WideDynamic = int.Parse(dic[CameraFixedParma.PARA_WDR]);
                }

                //暗部補正
                if (dic.ContainsKey(CameraFixedParma.PARA_DARKCOMP))
                {
                    viewModel.DarkCorrection = int.Parse(dic[CameraFixedParma.PARA_DARKCOMP]);
                }

                //MOS以外では暗部補正を有効にしない
                if (dispCatalogName.Contains("S1110") || dispCatalogName.Contains("S1111") || dispCatalogName.Contains("S1112") ||
                    dispCatalogName.Contains("S1130") || dispCatalogName.Contains("S1131") || dispCatalogName.Contains("S1132") ||
                    dispCatalogName.Contains("S1432") ||
                    dispCatalogName.Contains("S1510") ||
                    dispCatalogName.Contains("S1511") || dispCatalogName.Contains("S1531") ||
                    dispCatalogName.Contains("S2110") || dispCatalogName.Contains("S2111") || dispCatalogName.Contains("S2130") ||
                    dispCatalogName.Contains("S2131") || dispCatalogName.Contains("S2132") ||
                    dispCatalogName.Contains("S2211") ||
                    dispCatalogName.Contains("S2231") ||
                    dispCatalogName.Contains("S2511") ||
                    dispCatalogName.Contains("S2531") || dispCatalogName.Contains("S2532") ||
                    dispCatalogName.Contains("X6511") || dispCatalogName.Contains("X6531") || Fixed5MCameraCommon.isFixed5MCamera(dispCatalogName) || MultiSensorCameraCommon.IsMultiSensorCamera(dispCatalogName) || CompactDomeCameraCommon.IsCompactDomeCamera(dispCatalogName))
                {
                    // Only the choice list is set to null; the DarkCorrection value read just
                    // above stays in the view model.
                    viewModel.DarkCorrectionItem = null;
                }

                //ライト照光表示
                if (dic.ContainsKey(CameraFixedParma.PARA_LED))
                {
                    // The LED value is stored as the parsed integer.
                    viewModel.LumpDisp = int.Parse(dic[CameraFixedParma.PARA_LED]);
                }

                //逆光補正
                if (dic.ContainsKey(CameraFixedParma.PARA_BLC))
                {
                    // Backlight compensation that is off while HLC is on is turned into the spot
                    // correction constant. Example: BLC off with HLC on gives
                    // BACKLIGHTCORRECTIONSPOT; BLC off with HLC off or missing stays off. An HLC
                    // value that is not numeric throws.
                    var blc = int.Parse(dic[CameraFixedParma.PARA_BLC]);
                    if (blc == CameraFixedParma.BLC_OFF && dic.ContainsKey(CameraFixedParma.PARA_HLC) && int.Parse(dic[CameraFixedParma.PARA_HLC]) == CameraFixedParma.VID_HLC_ON)
                    {
                        blc = (int)CameraFixedParma.BACKLIGHTCORRECTIONSPOT;
                    }

                    viewModel.BackLightCorrection = blc;
                }

                //露光制御方式
                if (dic.ContainsKey(CameraFixedParma.PARA_ALCELC))
                {
                    // Three codes map to named constants; the ELC code and any unrecognised code
                    // both store the literal 99.
                    switch (dic[CameraFixedParma.PARA_ALCELC])
                    {
                        case CameraFixedParma.ALCELC_FLI60:
                            viewModel.AmountOfLightControl = (int)CameraFixedParma.ELECTRICSHUTTEROF60HZ; // 60HzフリッカーOFF
                            break;

                        case CameraFixedParma.ALCELC_FLI:
                            viewModel.AmountOfLightControl = (int)CameraFixedParma.FLICKERLESS;
                            break;

                        case CameraFixedParma.ALCELC_SIY:
                            viewModel.AmountOfLightControl = (int)CameraFixedParma.AUTOIRIS;
                            break;

                        case CameraFixedParma.ALCELC_ELC:
                            viewModel.AmountOfLightControl = 99;
                            break;

                        default:
                            viewModel.AmountOfLightControl = 99;
                            break;
                    }
                }

                //自動スローシャッター
                if (dic.ContainsKey(CameraFixedParma.PARA_SENSITIVITY))
                {
                    // Each target value is shared by two sensitivity codes; for example, both the
                    // 120 and 230 codes give AUTOSLOWSHUTTERR120. Unknown codes store 99.
                    switch (dic[CameraFixedParma.PARA_SENSITIVITY])
                    {
                        case CameraFixedParma.SENSITIVITY_120:
                        case CameraFixedParma.SENSITIVITY_230:
                            viewModel.AutoSlowShutter = (int)CameraFixedParma.AUTOSLOWSHUTTERR120;
                            break;

                        case CameraFixedParma.SENSITIVITY_130:
                        case CameraFixedParma.SENSITIVITY_430:
                            viewModel.AutoSlowShutter = (int)CameraFixedParma.AUTOSLOWSHUTTERR130;
                            break;

                        case CameraFixedParma.SENSITIVITY_150:
                        case CameraFixedParma.SENSITIVITY_630:
                            viewModel.AutoSlowShutter = (int)CameraFixedParma.AUTOSLOWSHUTTERR150;
                            break;

                        case CameraFixedParma.SENSITIVITY_160:
                        case CameraFixedParma.SENSITIVITY_1030:
                            viewModel.AutoSlowShutter = (int)CameraFixedParma.AUTOSLOWSHUTTERR160;
                            break;

                        case CameraFixedParma.SENSITIVITY_180:
                        case CameraFixedParma.SENSITIVITY_1630:
                            viewModel.AutoSlowShutter = (int)CameraFixedParma.AUTOSLOWSHUTTERR180;
                            break;

                        case CameraFixedParma.SENSITIVITY_OFF:
                        case CameraFixedParma.SENSITIVITY_130_2:
                            viewModel.AutoSlowShutter = (int)CameraFixedParma.AUTOSLOWSHUTTERROFF;
                            break;

                        default:
                            viewModel.AutoSlowShutter = 99;
                            break;
                    }
                }

                //モノクロ切換え
                if (dic.ContainsKey(CameraFixedParma.PARA_BW))
                {
                    // Off maps to SWITCHACSOFTONLY, on to 4, both auto and auto 1 to 1, auto 2 and
                    // auto 3 to the two link constants, and anything else to 99.
                    switch (dic[CameraFixedParma.PARA_BW])
                    {
                        case CameraFixedParma.BW_OFF:
                            viewModel.SwitchingBlackAndWhite = (int)CameraFixedParma.SWITCHACSOFTONLY;
                            break;

                        case CameraFixedParma.BW_ON:
                            viewModel.SwitchingBlackAndWhite = 4;
                            break;

                        case CameraFixedParma.BW_AUTO:
                        case CameraFixedParma.BW_AUTO1:
                            viewModel.SwitchingBlackAndWhite = 1;
                            break;

                        case CameraFixedParma.BW_AUTO2:
                            viewModel.SwitchingBlackAndWhite = (int)CameraFixedParma.CHELONLINK;
                            break;

                        case CameraFixedParma.BW_AUTO3:
                            viewModel.SwitchingBlackAndWhite = (int)CameraFixedParma.CHELONLINKANDACS;
                            break;

                        default:
                            viewModel.SwitchingBlackAndWhite = 99;
                            break;
                    }
                }
                //VMD
                if (dic.ContainsKey(CameraFixedParma.PARA_VMDSTATUS1))
                {
                    // Only the two known status codes change VmdAlarm; any other value leaves it
                    // as it was.
                    switch (dic[CameraFixedParma.PARA_VMDSTATUS1])
                    {
                        case CameraFixedParma.IVP_DISABLE:
                            viewModel.VmdAlarm = CameraFixedParma.VMDDISABLEJUDGE;
                            break;

                        case CameraFixedParma.IVP_ENABLE:
                            viewModel.VmdAlarm = CameraFixedParma.VMDENABLEJUDGE;
                            break;

                        default:
                            break;
                    }
                }

                #region VMD判定領域
                // The corners start at -1 so a missing or non-numeric coordinate can be told apart
                // from a reported zero. TryParse means bad text never throws here, unlike the
                // int.Parse calls elsewhere in this method.
                int ulx = -1;
                int uly = -1;
                int brx = -1;
                int bry = -1;
                if (dic.ContainsKey(CameraFixedParma.PARA_VMDULX1) && int.TryParse(dic[CameraFixedParma.PARA_VMDULX1], out int buf_pos))
                {
                    ulx = buf_pos;
                }
                if (dic.ContainsKey(CameraFixedParma.PARA_VMDULY1) && int.TryParse(dic[CameraFixedParma.PARA_VMDULY1], out buf_pos))
                {
                    uly = buf_pos;
                }
                if (dic.ContainsKey(CameraFixedParma.PARA_VMDBRX1) && int.TryParse(dic[CameraFixedParma.PARA_VMDBRX1], out buf_pos))
                {
                    brx = buf_pos;
                }
                if (dic.ContainsKey(CameraFixedParma.PARA_VMDBRY1) && int.TryParse(dic[CameraFixedParma.PARA_VMDBRY1], out buf_pos))
                {
                    bry = buf_pos;
                }
                // The area counts as absent only when all four corners parsed as exactly 0.
                // Example: 0,0,0,0 gives false, while three zeros and a missing fourth key leave
                // -1 and give true.
                if (ulx == 0 && uly == 0 && brx == 0 && bry == 0)
                {
                    viewModel.IsVMDArea = false;
                }
                else
                {
                    viewModel.IsVMDArea = true;
                }
                // This always appends eight entries, one for each PARA_ORGADD key with a suffix
                // from 1 to 8. A missing key adds string.Empty, so each position stays aligned
                // with its key number. Existing entries in OrgAddrs are not cleared here.
                for (int i = 0; i < 8; i++)
                {
                    // The int is appended as text, so i = 0 gives the base key followed by "1".
                    string para = CameraFixedParma.PARA_ORGADD + (i + 1);
                    string value = string.Empty;
                    if (dic.ContainsKey(para))
                    {
                        value = dic[para];
                    }
                    viewModel.OrgAddrs.Add(value);
                }
                #endregion 

                //VMD感度
                if (dic.ContainsKey(CameraFixedParma.PARA_VMDSENSE))
                {
                    // A numeric value is stored directly. Other text is matched against six named
                    // levels, and an unknown name leaves VmdSensitivity unchanged.
                    if (int.TryParse(dic[CameraFixedParma.PARA_VMDSENSE], out int val))
                    {
                        viewModel.VmdSensitivity = val;
                    }
                    else
                    {
                        switch (dic[CameraFixedParma.PARA_VMDSENSE])
                        {
                            case CameraFixedParma.VMDSENSE_HIGH3:
                                viewModel.VmdSensitivity = CameraFixedParma.SENSITIVITY_VERYHIGH3;
                                break;

                            case CameraFixedParma.VMDSENSE_HIGH2:
                                viewModel.VmdSensitivity = CameraFixedParma.SENSITIVITY_VERYHIGH2;
                                break;

                            case CameraFixedParma.VMDSENSE_HIGH1:
                                viewModel.VmdSensitivity = CameraFixedParma.SENSITIVITY_VERYHIGH1;
                                break;

                            case CameraFixedParma.VMDSENSE_HIGH:
                                viewModel.VmdSensitivity = CameraFixedParma.SENSITIVITY_HIGH;
                                break;

                            case CameraFixedParma.VMDSENSE_MID:
                                viewModel.VmdSensitivity = CameraFixedParma.SENSITIVITY_MID;
                                break;

                            case CameraFixedParma.VMDSENSE_LOW:
                                viewModel.VmdSensitivity = CameraFixedParma.SENSITIVITY_LOW;
                                break;

                            default:
                                break;
                        }
                    }
                }

                //ピンマイク感度
                if (dic.ContainsKey(CameraFixedParma.PARA_MIC_SENS))
                {
                    // The mic sensitivity is stored as the parsed integer, with no range check.
                    viewModel.MicSensitivity = int.Parse(dic[CameraFixedParma.PARA_MIC_SENS]);
                }

                if (dic.ContainsKey(CameraFixedParma.PARA_SMARTCODING))
                {
                    // Any value other than the on constant gives 0. For some model IDs the
                    // smartCoding argument later overwrites this device value.
                    if (int.Parse(dic[CameraFixedParma.PARA_SMARTCODING]) == CameraFixedParma.SMARTCODING_ON)
                    {
                        viewModel.SmartCoding = 1;
                    }
                    else
                    {
                        viewModel.SmartCoding = 0;
                    }
                }
            }

            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "★★★Camera setdata★★★");
            // Logs every view model property once the device values are applied, before the
            // recorder step changes any of them.
            viewModel.OutputProperties();

            if (!(isMicCamera))
            {
                //レコーダ側で設定された情報を反映
                if (modelID != 20000)
                {
                    // The recorder parameter is looked up by modelID, recorder resolution and
                    // recorder version. A null result, or a null list from
                    // GetAdvancedCameraSetting, leaves the device's stream 1 resolution in place.
                    recparameter param = CameraSettingManager.Instance.GetRecParamRecId(modelID, recResolution, recVersion);
                    //ストリーム1解像度
                    if (param != null && recResolutionList != null)
                    {
                        APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, "Recorder ");

                        int selectedResolution = param.resolutionid;
                        // The recorder's resolution id is kept only if the recorder list contains
                        // it; otherwise the list's defaultid is used. Example: recorder id 4
                        // present gives 4, and id 4 absent gives defaultid.
                        viewModel.Stream1Resolution = recResolutionList.resolution.Where(data => (data.id == selectedResolution))
                                                              .Select(data => data.id).DefaultIfEmpty(recResolutionList.defaultid).First();

                        // The recorder value replaces the device value as the default, so the
                        // later default comparison is made against it.
                        viewModel.Stream1ResolutionDefault = viewModel.Stream1Resolution;
                        if (viewModel.ImageRotationItem != null)
                        {
                            // Rotation choices depend on the stream 1 resolution, so they are
                            // rebuilt for the new value. The current rotation is kept in rotate,
                            // the property is set to Invalid while the list is replaced, and the
                            // value returned through ref is written back. This is skipped when no
                            // rotation list exists.
                            var rotate = viewModel.ImageRotation;
                            viewModel.ImageRotation = (int)ImageRotate.Invalid;
                            viewModel.ImageRotationItem = CreateImageRotationItems(viewModel.Stream1Resolution, ref rotate);
                            viewModel.ImageRotation = rotate;
                        }
                    }
                }

                //---------- 「低遅延表示設定」の基本ストリーム解像度等のコンボボックスを作成 ----------
                int iExplanationNumber = 0;
                // Returns the resolution list for the model, compression and final stream 1
                // resolution, and sets iExplanationNumber through ref; every stream table below
                // uses both.
                CameraSettingManager.ResolutionInfo infoResolution = GetMpegH264ResolutionListImagePattern(viewModel.SearchModelName,
                    (CompressType)viewModel.CompressionTechnology, 0, 0, viewModel, modelID, viewModel.Stream1Resolution, ref iExplanationNumber);
                //ストリーム2解像度
                int selectedid = viewModel.Stream2Resolution;
                // The flag is true only while the stream 1 resolution and four-stream mode both
                // still equal their defaults. selectedid goes in as the current stream 2 id and
                // comes back as the id the table chose, which is then stored.
                viewModel.Stream2ResolutionItem = GetResolutionTableImagePattern(infoResolution.resolutionlist,
                    viewModel.Stream1Resolution == viewModel.Stream1ResolutionDefault && viewModel.FourStreamMode == viewModel.FourStreamModeDefault,
                    viewModel.Stream2ResolutionDefault, iExplanationNumber, ref selectedid);
                viewModel.Stream2Resolution = selectedid;

                // The stream 3 and 4 lists are built only for fisheye cameras; for other cameras
                // those lists are left as they were.
                if (isFisheyeCamera)
                {
                    //ストリーム3解像度
                    selectedid = viewModel.Stream3Resolution;
                    // This is the same call as for stream 2, using the stream 3 default and
                    // current id.
                    viewModel.Stream3ResolutionItem = GetResolutionTableImagePattern(infoResolution.resolutionlist,
                        viewModel.Stream1Resolution == viewModel.Stream1ResolutionDefault && viewModel.FourStreamMode == viewModel.FourStreamModeDefault,
                        viewModel.Stream3ResolutionDefault, iExplanationNumber, ref selectedid);
                    viewModel.Stream3Resolution = selectedid;

                    //ストリーム4解像度
                    selectedid = viewModel.Stream4Resolution;
                    // This is the same call again, using the stream 4 default and current id.
                    viewModel.Stream4ResolutionItem = GetResolutionTableImagePattern(infoResolution.resolutionlist,
                        viewModel.Stream1Resolution == viewModel.Stream1ResolutionDefault && viewModel.FourStreamMode == viewModel.FourStreamModeDefault,
                        viewModel.Stream4ResolutionDefault, iExplanationNumber, ref selectedid);
                    viewModel.Stream4Resolution = selectedid;
                }
            }

            //スマートコーディングの判定
            if (modelID == 20012 || modelID == 20013 || modelID == 20014) // S1430,S1530,S2120
            {
                // For these three model IDs, the smartCoding argument replaces whatever the
                // dictionary supplied.
                viewModel.SmartCoding = smartCoding;
            }
            else if (modelID == 20011) // S1110
            {
                // For model 20011, the argument is applied only when recVersion parses as a number
                // at least equal to the VER_200 value. A parse failure or a lower version keeps
                // the earlier SmartCoding value.
                double rec = 0;
                if (double.TryParse(recVersion, NumberStyles.Any, CultureInfo.InvariantCulture, out rec))
                {
                    if (rec >= DeviceEditorDefine.RecVersionToDouble(DeviceEditorDefine.RecVersion.VER_200))
                    {
                        viewModel.SmartCoding = smartCoding;
                    }
                }
            }

            //魚眼の4ストリームモードを名称定義情報から取得
            if (modelID != 0)
            {
                if (isFisheyeCamera)
                {
                    // For fisheye cameras with a non-zero modelID, tags in the search model name
                    // override the mode from the dictionary. The first tag that matches wins.
                    // Example: a name containing "(FE+P)" does not contain "(FE)" because of the
                    // closing parenthesis, so it reaches the "(FE+P)" test and gets 4.
                    if (viewModel.SearchModelName.Contains("(FE)"))
                    {
                        viewModel.FourStreamMode = 1;
                    }
                    else if (viewModel.SearchModelName.Contains("(1PTZ)"))
                    {
                        viewModel.FourStreamMode = 5;
                    }
                    else if (viewModel.SearchModelName.Contains("(4PTZ)"))
                    {
                        viewModel.FourStreamMode = 6;
                    }
                    else if (viewModel.SearchModelName.Contains("(FE+P)"))
                    {
                        viewModel.FourStreamMode = 4;
                    }
                    else if (viewModel.SearchModelName.Contains("(FE+DP)"))
                    {
                        viewModel.FourStreamMode = 3;
                    }
                    else if (viewModel.SearchModelName.Contains("(FE+4PTZ)"))
                    {
                        viewModel.FourStreamMode = 2;
                    }
                    else if (viewModel.SearchModelName.Contains("(P)"))
                    {
                        viewModel.FourStreamMode = 8;
                    }
                    else if (viewModel.SearchModelName.Contains("(DP)"))
                    {
                        viewModel.FourStreamMode = 7;
                    }
                    else if (viewModel.SearchModelName.Contains("-1") || viewModel.SearchModelName.Contains("-2") ||
                        viewModel.SearchModelName.Contains("-3") || viewModel.SearchModelName.Contains("-4"))
                    {
                        // Checked last, this test matches any name that contains -1, -2, -3 or -4
                        // anywhere; a name with none of the tags keeps its current mode.
                        viewModel.FourStreamMode = 9;
                    }
                    // The default is reset even when no tag matched, so in that case it equals the
                    // current mode.
                    viewModel.FourStreamModeDefault = viewModel.FourStreamMode;
                }
            }

            if (MultiSensorCameraCommon.IsMultiSensorCamera(dispCatalogName))
            {
                // Multi-sensor cameras always end with mode 9 and a matching default, overriding
                // every earlier setting, including the model-name tags.
                viewModel.FourStreamMode = 9;
                viewModel.FourStreamModeDefault = viewModel.FourStreamMode;
            }

            // This second log shows the view model after the recorder, smart coding and
            // four-stream changes, so it can be compared with the first.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INFO, string.Format("★★★Recorder setbin(Recorder:{0}, Resolution Id:{1})★★★", modelID, recResolution));
            viewModel.OutputProperties();


        }
        #endregion
        #endregion
    }
}
