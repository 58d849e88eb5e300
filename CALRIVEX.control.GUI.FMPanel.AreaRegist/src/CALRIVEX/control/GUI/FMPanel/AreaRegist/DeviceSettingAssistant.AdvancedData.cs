/*
 * Fills and copies the camera advanced-settings view model used by the device editor, builds its
 * choice lists, and writes one camera's pan-tilt type back to the equipment records.
 * SetAdvancedDataFromDB fetches a stored settings record through ASDBRemoteObjectWrapper and
 * copies its values into the view model. It rebuilds the rotation and stream 2 to 4 resolution
 * lists only where a list is already present, then overwrites several fields with the offline
 * camera registration. GetMasterRow builds a fresh model whose choice lists are DataTables of
 * Text/Value rows, each with a default selection. AdvancedCopy moves values between two models,
 * including the defaults that the resolution rebuild compares against. ReturnCameraIcon changes
 * the pan-tilt type of every camera in one matching equipment record and saves it.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties;
using ASDBRemoteObjectWrapper = Lorvolin.Bus.Asx.Logic.ASDBRemoteObject.ASDBRemoteObjectWrapper;
using DeviceEditorDataModel = Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using AdvancedSettingViewModel = Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel.AdvancedSettingViewModel;
using AdvancedSettingDataModel = Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel.AdvancedSettingDataModel;
using CameraModel = Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel.CameraModel;
using ResolutionInfo = Lorvolin.Bus.Asx.FW.Common.CameraSettingManager.ResolutionInfo;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    /// <summary>
    /// メインカメラ設定
    /// </summary>
    public static partial class DeviceSettingAssistant
    {
        /// <summary>
        /// 詳細設定（引数：Advancedをコピー）
        /// </summary>
        /// <param name="target"></param>
        /// <param name="source"></param>
        public static void AdvancedCopy(ref AdvancedSettingViewModel target, AdvancedSettingViewModel source)
        {
            // Assigns each listed property of source to the same property of target in one pass,
            // with no checks, so a null source throws NullReferenceException on its first read.
            // Each choice table (the *Item properties) travels with its selected value. For the
            // streams and four-stream mode, the *Default value travels too.
            target.AmountOfLightControlItem = source.AmountOfLightControlItem;
            target.AmountOfLightControl = source.AmountOfLightControl;
            target.CyretixCameraTitle = source.CyretixCameraTitle;
            target.AudioRecordingItem = source.AudioRecordingItem;
            target.AudioRecording = source.AudioRecording;
            target.AutoSlowShutterItem = source.AutoSlowShutterItem;
            target.AutoSlowShutter = source.AutoSlowShutter;
            target.AutoTrackingItem = source.AutoTrackingItem;
            target.AutoTracking = source.AutoTracking;
            target.AVTimingCorrectionItem = source.AVTimingCorrectionItem;
            target.AVTimingCorrection = source.AVTimingCorrection;
            target.SmartCodingItem = source.SmartCodingItem;
            target.SmartCoding = source.SmartCoding;
            target.BackLightCorrectionItem = source.BackLightCorrectionItem;
            target.BackLightCorrection = source.BackLightCorrection;
            target.CameraModelName = source.CameraModelName;
            target.CameraTypeIcon = source.CameraTypeIcon;
            target.CameraTitle = source.CameraTitle;
            target.CameraTypeItem = source.CameraTypeItem;
            target.CameraType = source.CameraType;
            target.CameraTypeText = source.CameraTypeText;
            target.CipherItem = source.CipherItem;
            target.Cipher = source.Cipher;
            target.CompressionTechnologyItem = source.CompressionTechnologyItem;
            target.CompressionTechnology = source.CompressionTechnology;
            target.DarkCorrectionItem = source.DarkCorrectionItem;
            target.DarkCorrection = source.DarkCorrection;
            target.DeviceInfo = source.DeviceInfo;
            target.FourStreamModeItem = source.FourStreamModeItem;
            target.FourStreamMode = source.FourStreamMode;
            // The defaults must come along because SetAdvancedDataFromDB compares
            // Stream1Resolution and FourStreamMode against them to decide how the stream 2 to 4
            // resolution lists are built.
            target.FourStreamModeDefault = source.FourStreamModeDefault;
            target.GetJpegImageUpdateSpeedItem = source.GetJpegImageUpdateSpeedItem;
            target.GetJpegImageUpdateSpeed = source.GetJpegImageUpdateSpeed;
            target.ImageQualityItem = source.ImageQualityItem;
            target.ImageQuality = source.ImageQuality;
            target.InstallationMethodItem = source.InstallationMethodItem;
            target.InstallationMethod = source.InstallationMethod;
            target.ImageRotationItem = source.ImageRotationItem;
            target.ImageRotation = source.ImageRotation;
            target.InterNetModeItem = source.InterNetModeItem;
            target.InterNetMode = source.InterNetMode;
            target.IPAddress = source.IPAddress;
            target.IsChecked = source.IsChecked;
            target.IsMaster = source.IsMaster;
            target.IsOffline = source.IsOffline;
            target.JpegResolutionItem = source.JpegResolutionItem;
            target.JpegResolution = source.JpegResolution;
            target.LinkedCameraItem = source.LinkedCameraItem;
            target.LinkedCamera = source.LinkedCamera;
            target.LiveItem = source.LiveItem;
            target.LiveIsEnabled = source.LiveIsEnabled;
            target.Live = source.Live;
            target.LumpDispItem = source.LumpDispItem;
            target.LumpDisp = source.LumpDisp;
            target.MicSensitivityItem = source.MicSensitivityItem;
            target.MicSensitivity = source.MicSensitivity;
            target.MikamiItem = source.MikamiItem;
            target.Mikami = source.Mikami;
            target.Model = source.Model;
            target.MORItem = source.MORItem;
            target.MOR = source.MOR;
            target.MORInitItem = source.MORInitItem;
            target.MORInit = source.MORInit;
            target.MORNormalItem = source.MORNormalItem;
            target.MORNormal = source.MORNormal;
            target.OsdName = source.OsdName;
            target.OsdNameDispItem = source.OsdNameDispItem;
            target.OsdNameDisp = source.OsdNameDisp;
            target.OsdNameDispPosItem = source.OsdNameDispPosItem;
            target.OsdNameDispPos = source.OsdNameDispPos;
            target.PanTiltFlipItem = source.PanTiltFlipItem;
            target.PanTiltFlip = source.PanTiltFlip;
            // ParentDeviceInfo is carried over because SetAdvancedDataFromDB reads its
            // RecorderInfo.DispCatalogName to choose the recorder model id used for the resolution
            // lists.
            target.ParentDeviceInfo = source.ParentDeviceInfo;
            target.RateItem = source.RateItem;
            target.Rate = source.Rate;
            target.RecorderCameraTitle = source.RecorderCameraTitle;
            target.RefreshIntervalItem = source.RefreshIntervalItem;
            target.RefreshInterval = source.RefreshInterval;
            target.ScheduleData = source.ScheduleData;
            target.SSLItem = source.SSLItem;
            target.SSL = source.SSL;
            target.Stream1ClientMaxBitRateItem = source.Stream1ClientMaxBitRateItem;
            target.Stream1ClientMaxBitRate = source.Stream1ClientMaxBitRate;
            target.Stream1ControlPeriodItem = source.Stream1ControlPeriodItem;
            target.Stream1ControlPeriod = source.Stream1ControlPeriod;
            target.Stream1MaxBitRateItem = source.Stream1MaxBitRateItem;
            target.Stream1MaxBitRate = source.Stream1MaxBitRate;
            target.Stream1ResolutionItem = source.Stream1ResolutionItem;
            target.Stream1Resolution = source.Stream1Resolution;
            // These per-stream defaults are what GetResolutionTableImagePattern receives for each
            // stream when its list is rebuilt.
            target.Stream1ResolutionDefault = source.Stream1ResolutionDefault;
            target.Stream2ClientMaxBitRateItem = source.Stream2ClientMaxBitRateItem;
            target.Stream2ClientMaxBitRate = source.Stream2ClientMaxBitRate;
            target.Stream2ControlPeriodItem = source.Stream2ControlPeriodItem;
            target.Stream2ControlPeriod = source.Stream2ControlPeriod;
            target.Stream2MaxBitRateItem = source.Stream2MaxBitRateItem;
            target.Stream2MaxBitRate = source.Stream2MaxBitRate;
            target.Stream2ResolutionItem = source.Stream2ResolutionItem;
            target.Stream2Resolution = source.Stream2Resolution;
            target.Stream2ResolutionDefault = source.Stream2ResolutionDefault;
            target.Stream3ClientMaxBitRateItem = source.Stream3ClientMaxBitRateItem;
            target.Stream3ClientMaxBitRate = source.Stream3ClientMaxBitRate;
            target.Stream3ControlPeriodItem = source.Stream3ControlPeriodItem;
            target.Stream3ControlPeriod = source.Stream3ControlPeriod;
            target.Stream3MaxBitRateItem = source.Stream3MaxBitRateItem;
            target.Stream3MaxBitRate = source.Stream3MaxBitRate;
            target.Stream3ResolutionItem = source.Stream3ResolutionItem;
            target.Stream3Resolution = source.Stream3Resolution;
            target.Stream3ResolutionDefault = source.Stream3ResolutionDefault;
            target.Stream4ClientMaxBitRateItem = source.Stream4ClientMaxBitRateItem;
            target.Stream4ClientMaxBitRate = source.Stream4ClientMaxBitRate;
            target.Stream4ControlPeriodItem = source.Stream4ControlPeriodItem;
            target.Stream4ControlPeriod = source.Stream4ControlPeriod;
            target.Stream4MaxBitRateItem = source.Stream4MaxBitRateItem;
            target.Stream4MaxBitRate = source.Stream4MaxBitRate;
            target.Stream4ResolutionItem = source.Stream4ResolutionItem;
            target.Stream4Resolution = source.Stream4Resolution;
            target.Stream4ResolutionDefault = source.Stream4ResolutionDefault;
            target.StreamingMode1Item = source.StreamingMode1Item;
            target.StreamingMode1 = source.StreamingMode1;
            target.StreamingMode2Item = source.StreamingMode2Item;
            target.StreamingMode2 = source.StreamingMode2;
            target.StreamingMode3Item = source.StreamingMode3Item;
            target.StreamingMode3 = source.StreamingMode3;
            target.StreamingMode4Item = source.StreamingMode4Item;
            target.StreamingMode4 = source.StreamingMode4;
            target.StreamTypeItem = source.StreamTypeItem;
            target.StreamType = source.StreamType;
            target.SuperDynamic_WideDynamicItem = source.SuperDynamic_WideDynamicItem;
            target.SuperDynamic_WideDynamic = source.SuperDynamic_WideDynamic;
            target.IsSupportedCamera = source.IsSupportedCamera;
            target.SwitchingBlackAndWhiteItem = source.SwitchingBlackAndWhiteItem;
            target.SwitchingBlackAndWhite = source.SwitchingBlackAndWhite;
            target.Tag = source.Tag;
            target.TimeDispItem = source.TimeDispItem;
            target.TimeDisp = source.TimeDisp;
            target.VmdAlarmItem = source.VmdAlarmItem;
            target.VmdAlarm = source.VmdAlarm;
            target.VmdSensitivityItem = source.VmdSensitivityItem;
            target.VmdSensitivity = source.VmdSensitivity;
            target.PortNumber = source.PortNumber;
            target.IsVMDArea = source.IsVMDArea;
            target.Authentication = source.Authentication;
            target.AuthenticationItem = source.AuthenticationItem;
        }


        /// <summary>
        /// DBから詳細設定値取得用共通
        /// </summary>
        /// <param name="advanced"></param>
        /// <param name="offlineCameraID"></param>
        /// <param name="offlineCameraModel"></param>
        /// <returns></returns>
        public static bool SetAdvancedDataFromDB(ref AdvancedSettingViewModel advanced, int offlineCameraID, CameraModel offlineCameraModel)
        {
            // Starts as true and turns false either when the fetch throws or when no record comes
            // back.
            bool retFlg = true;
            AdvancedSettingDataModel dbData = null;

            // Only the fetch sits inside the try; an exception raised by the assignments below is
            // not caught here and reaches the caller.
            try
            {
                //カメラ詳細設定取得
                ASDBRemoteObjectWrapper.GetAdvancedSetting(offlineCameraID, ref dbData);
            }
            catch (Exception e)
            {
                // DB取得エラー
                Lorvolin.Bus.Asx.FW.APLogLib.APLog.PrintEx("CYRETIX300.Assistants", 
                                                            Lorvolin.Bus.Asx.FW.APLogLib.APLog.LogLevel.Information, 
                                                            "Error : " + e);
                // The error is logged at Information level and the method keeps going. If dbData
                // was still set despite the exception, the record is applied below, yet false is
                // returned.
                retFlg = false;
            }

            // A null record leaves advanced untouched. Only the selected values are copied from
            // the record; the choice tables are never taken from it.
            if (dbData != null)
            {
                // DBから取得したデータを詳細設定離散データに設定する
                advanced.AmountOfLightControl = dbData.AmountOfLightControl;
                advanced.CyretixCameraTitle = dbData.CyretixCameraTitle;
                advanced.AudioRecording = dbData.AudioRecording;
                advanced.AutoSlowShutter = dbData.AutoSlowShutter;
                advanced.AutoTracking = dbData.AutoTracking;
                advanced.AVTimingCorrection = dbData.AVTimingCorrection;
                advanced.SmartCoding = dbData.SmartCoding;
                advanced.BackLightCorrection = dbData.BackLightCorrection;
                // The record's CameraModel field lands in CameraModelName, not in Model. Model is
                // set later from the offline camera.
                advanced.CameraModelName = dbData.CameraModel;
                advanced.CameraTitle = dbData.CameraTitle;
                advanced.CameraType = dbData.CameraType;
                advanced.CameraTypeText = dbData.CameraTypeText;
                advanced.Cipher = dbData.Cipher;
                advanced.CompressionTechnology = dbData.CompressionTechnology;
                advanced.DarkCorrection = dbData.DarkCorrection;
                advanced.GetJpegImageUpdateSpeed = dbData.GetJpegImageUpdateSpeed;
                advanced.ImageQuality = dbData.ImageQuality;
                advanced.InstallationMethod = dbData.InstallationMethod;
                // The rotation list is rebuilt only when one already exists. It is built from the
                // record's stream 1 resolution, because advanced.Stream1Resolution has not been
                // updated yet at this point. defaultValue starts as the stored rotation, and comes
                // back as the entry CreateImageRotationItems settles on, which becomes the
                // selection.
                if (advanced.ImageRotationItem != null)
                {
                    int defaultValue = dbData.ImageRotation;
                    advanced.ImageRotationItem = CreateImageRotationItems(dbData.Stream1Resolution, ref defaultValue);
                    advanced.ImageRotation = defaultValue;
                }
                advanced.InterNetMode = dbData.InterNetMode;
                advanced.IsChecked = dbData.IsChecked;
                advanced.IsMaster = dbData.IsMaster;
                advanced.IsOffline = dbData.IsOffline;
                advanced.JpegResolution = dbData.JpegResolution;
                advanced.LinkedCamera = dbData.LinkedCamera;
                advanced.Live = dbData.Live;
                advanced.LumpDisp = dbData.LumpDisp;
                advanced.MicSensitivity = dbData.MicSensitivity;
                advanced.SmartCoding = dbData.SmartCoding;
                advanced.Model = dbData.Model;
                advanced.MOR = dbData.MOR;
                advanced.MORInit = dbData.MORInit;
                advanced.MORNormal = dbData.MORNormal;
                advanced.OsdName = dbData.OsdName;
                advanced.OsdNameDisp = dbData.OsdNameDisp;
                advanced.OsdNameDispPos = dbData.OsdNameDispPos;
                advanced.PanTiltFlip = dbData.PanTiltFlip;
                advanced.Rate = dbData.Rate;
                advanced.RecorderCameraTitle = dbData.RecorderCameraTitle;
                advanced.RefreshInterval = dbData.RefreshInterval;
                advanced.SSL = dbData.SSL;
                advanced.Stream1ClientMaxBitRate = dbData.Stream1ClientMaxBitRate;
                advanced.Stream1ControlPeriod = dbData.Stream1ControlPeriod;
                advanced.Stream1MaxBitRate = dbData.Stream1MaxBitRate;
                advanced.Stream1Resolution = dbData.Stream1Resolution;
                advanced.Stream2ClientMaxBitRate = dbData.Stream2ClientMaxBitRate;
                advanced.Stream2ControlPeriod = dbData.Stream2ControlPeriod;
                advanced.Stream2MaxBitRate = dbData.Stream2MaxBitRate;
                advanced.Stream2Resolution = dbData.Stream2Resolution;
                advanced.Stream3ClientMaxBitRate = dbData.Stream3ClientMaxBitRate;
                advanced.Stream3ControlPeriod = dbData.Stream3ControlPeriod;
                advanced.Stream3MaxBitRate = dbData.Stream3MaxBitRate;
                advanced.Stream3Resolution = dbData.Stream3Resolution;
                advanced.Stream4ClientMaxBitRate = dbData.Stream4ClientMaxBitRate;
                advanced.Stream4ControlPeriod = dbData.Stream4ControlPeriod;
                advanced.Stream4MaxBitRate = dbData.Stream4MaxBitRate;
                advanced.Stream4Resolution = dbData.Stream4Resolution;
                advanced.StreamingMode1 = dbData.StreamingMode1;
                advanced.StreamingMode2 = dbData.StreamingMode2;
                advanced.StreamingMode3 = dbData.StreamingMode3;
                advanced.StreamingMode4 = dbData.StreamingMode4;
                advanced.SuperDynamic_WideDynamic = dbData.SuperDynamic_WideDynamic;
                advanced.SwitchingBlackAndWhite = dbData.SwitchingBlackAndWhite;
                advanced.TimeDisp = dbData.TimeDisp;
                advanced.VmdAlarm = dbData.VmdAlarm;
                advanced.VmdSensitivity = dbData.VmdSensitivity;

                // Set ResolutionList - Stream2-4
                // 解像度テーブル以外のDBから取得した解像度(値)に合わせる
                // モデルの解像度を連番で取得
                int pt = 0;
                // pt stays 0 unless the parent device has recorder info. In that case it is the
                // model id found for the recorder's display catalog name.
                if (advanced.ParentDeviceInfo != null &&
                    advanced.ParentDeviceInfo.RecorderInfo != null)
                {
                    pt = GetRecorderModelIDForSetBin(advanced.ParentDeviceInfo.RecorderInfo.DispCatalogName);
                }
                int qualitydefaultValue = 0;
                // Builds the model's resolution list from SearchModelName, the compression code
                // (narrowed to byte and cast to CompressType), pt and stream 1 resolution. It also
                // returns a quality default through qualitydefaultValue, which every stream table
                // below receives. CompressionTechnology still holds the stored value here, because
                // the offline override comes later.
                ResolutionInfo resolutionCameraListInfo = GetMpegH264ResolutionListImagePattern(advanced.SearchModelName,
                                                                        (Lorvolin.Bus.Asx.Logic.Equipments.CompressType)(byte)advanced.CompressionTechnology,
                                                                                               0, 0, advanced, pt, advanced.Stream1Resolution, ref qualitydefaultValue);

                // The flag passed to GetResolutionTableImagePattern is true only when stream 1
                // resolution and four-stream mode both equal their defaults. For example,
                // resolution 5 against default 5 with a matching mode gives true, and any
                // difference gives false. FourStreamMode is not set from the record, so it is
                // still the value advanced held on entry.
                if (advanced.Stream2ResolutionItem != null)
                {
                    // Seeded with the stored stream 2 resolution; the helper may replace it with
                    // another entry, and whatever comes back becomes the selection.
                    int defaultValue = advanced.Stream2Resolution;
                    advanced.Stream2ResolutionItem
                        = GetResolutionTableImagePattern(resolutionCameraListInfo.resolutionlist,
                                                         advanced.Stream1Resolution == advanced.Stream1ResolutionDefault &&
                                                         advanced.FourStreamMode == advanced.FourStreamModeDefault,
                                                         advanced.Stream2ResolutionDefault, qualitydefaultValue, ref defaultValue);
                    // May differ from the stored value when the stored resolution was replaced by
                    // the helper.
                    advanced.Stream2Resolution = defaultValue;
                }

                if (advanced.Stream3ResolutionItem != null)
                {
                    int defaultValue = advanced.Stream3Resolution;
                    advanced.Stream3ResolutionItem
                        = GetResolutionTableImagePattern(resolutionCameraListInfo.resolutionlist,
                                                         advanced.Stream1Resolution == advanced.Stream1ResolutionDefault &&
                                                         advanced.FourStreamMode == advanced.FourStreamModeDefault,
                                                         advanced.Stream3ResolutionDefault, qualitydefaultValue, ref defaultValue);
                    advanced.Stream3Resolution = defaultValue;
                }

                // Stream 4 repeats the stream 2 steps. All three streams share
                // resolutionCameraListInfo and qualitydefaultValue, so rebuilding one stream on
                // its own needs both values computed first.
                if (advanced.Stream4ResolutionItem != null)
                {
                    int defaultValue = advanced.Stream4Resolution;
                    advanced.Stream4ResolutionItem
                        = GetResolutionTableImagePattern(resolutionCameraListInfo.resolutionlist,
                                                         advanced.Stream1Resolution == advanced.Stream1ResolutionDefault &&
                                                         advanced.FourStreamMode == advanced.FourStreamModeDefault,
                                                         advanced.Stream4ResolutionDefault, qualitydefaultValue, ref defaultValue);
                    advanced.Stream4Resolution = defaultValue;
                }

                // 以下は、オフラインカメラ情報で登録
                // DB値に左右されない
                advanced.CyretixCameraTitle = offlineCameraModel.CameraName;
                // offlineCameraModel is dereferenced from here on, so it must be non-null whenever
                // a record is returned. These assignments run after the stored values and replace
                // them; for example, the stored CameraType is replaced by the offline PanTiltType.
                advanced.CameraType = offlineCameraModel.PanTiltType;
                advanced.IPAddress = offlineCameraModel.IPAddress;
                // The offline GetTarget value becomes the Live selection, overriding the stored
                // Live.
                advanced.Live = offlineCameraModel.GetTarget;
                advanced.InterNetMode = offlineCameraModel.InternetModeType;
                advanced.FourStreamMode = offlineCameraModel.FourStreamMode;
                advanced.CompressionTechnology = offlineCameraModel.CompressType;
                advanced.JpegResolution = offlineCameraModel.ResolutionType;
                advanced.GetJpegImageUpdateSpeed = offlineCameraModel.FrameRate;
                // StreamType and Mikami come only from the offline camera; the stored record does
                // not set them in this method.
                advanced.StreamType = offlineCameraModel.StreamType;
                advanced.SSL = offlineCameraModel.Ssl;
                advanced.Cipher = offlineCameraModel.Cipher;
                advanced.AutoTracking = offlineCameraModel.AutoTracking;
                advanced.Mikami = offlineCameraModel.Mikami;
                // モデルはPanTiltTypeがvirtualeCameraの場合、仮想カメラとなるため独自に取得
                // dbData.ModelはMPEG値が残るため使用しない。
                advanced.Model = offlineCameraModel.DispCatalogName;
            }
            else
            {
                // No record was returned, so the method reports failure and advanced is left as it
                // was.
                retFlg = false;
            }

            // True only when the fetch raised no exception and returned a record.
            return retFlg;
        }


        /// <summary>
        /// 高さ取得
        /// </summary>
        /// <param name="width"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        private static int GetHeight(int width, Lorvolin.Bus.Asx.Logic.Equipments.RatioType ratio)
        {
            // Integer division runs before the multiplication, so the width is truncated first.
            // For example, 1280 at 16:9 gives 80*9 = 720, but 1000 gives 62*9 = 558 rather than
            // 562. Any ratio not listed returns 0.
            int resultHeight = 0;
            switch (ratio)
            {
                case Lorvolin.Bus.Asx.Logic.Equipments.RatioType.r1_1:
                    resultHeight = width;
                    break;
                case Lorvolin.Bus.Asx.Logic.Equipments.RatioType.r4_3:
                    // For example, a width of 640 gives 160*3 = 480.
                    resultHeight = width / 4 * 3;
                    break;
                case Lorvolin.Bus.Asx.Logic.Equipments.RatioType.r16_9:
                    resultHeight = width / 16 * 9;
                    break;
                case Lorvolin.Bus.Asx.Logic.Equipments.RatioType.r9_16:
                    // This portrait ratio yields a height larger than the width; for example, 720
                    // gives 80*16 = 1280.
                    resultHeight = width / 9 * 16;
                    break;
            }
            return resultHeight;
        }

        /// <summary>
        /// 各Comboboxのマスタを取得
        /// </summary>
        /// <returns></returns>
        public static AdvancedSettingViewModel GetMasterRow()
        {
            // Each call returns a new object flagged IsMaster. Every choice list below is a
            // DataTable whose Text column holds the label and whose Value column holds the int
            // code stored in the matching property, followed by the default selection.
            AdvancedSettingViewModel obj = new AdvancedSettingViewModel() { IsMaster = true };

            // 取得方法の初期値を追加
            obj.LiveItem = new DataTable();
            obj.LiveItem.Columns.Add("Text", typeof(string));
            obj.LiveItem.Columns.Add("Value", typeof(int));
            obj.LiveItem.Rows.Add(new object[] { SettingMessageResource.EQP_CTL_GETTARGET_1, 0x01 });
            obj.LiveItem.Rows.Add(new object[] { SettingMessageResource.EQP_CTL_GETTARGET_20, 0x02 });
            // The default is the first row's code.
            obj.Live = 0x01;

            obj.CompressionTechnologyItem = new DataTable();
            obj.CompressionTechnologyItem.Columns.Add("Text", typeof(string));
            obj.CompressionTechnologyItem.Columns.Add("Value", typeof(int));
            // Rows appear in the order they are added; the default code 0x01 is the last row.
            obj.CompressionTechnologyItem.Rows.Add(new object[] { "H.265", 0x05 });
            obj.CompressionTechnologyItem.Rows.Add(new object[] { "H.264", 0x03 });
            obj.CompressionTechnologyItem.Rows.Add(new object[] { "MPEG - 4", 0x02 });
            obj.CompressionTechnologyItem.Rows.Add(new object[] { "M - JPEG", 0x01 });
            obj.CompressionTechnology = 0x01;

            obj.Stream1ResolutionItem = new DataTable();
            obj.Stream1ResolutionItem.Columns.Add("Text", typeof(string));
            obj.Stream1ResolutionItem.Columns.Add("Value", typeof(int));

            // Resolution entries come from the CameraSettingManager singleton. A null result
            // leaves the table empty and Stream1Resolution at its initial value.
            Lorvolin.Bus.Asx.FW.Common.resolutionlist resolutionResultList = Lorvolin.Bus.Asx.FW.Common.CameraSettingManager.Instance.GetAllResorution();
            if (resolutionResultList != null)
            {
                foreach (Lorvolin.Bus.Asx.FW.Common.resolution itemResolution in resolutionResultList.resolution)
                {
                    // Every entry is added as a row, but the default is whichever entry's id
                    // equals defaultid. If none matches, Stream1Resolution is never set; if
                    // several match, the last one wins.
                    if (itemResolution.id == resolutionResultList.defaultid)
                    {
                        obj.Stream1Resolution = itemResolution.id;
                    }
                    obj.Stream1ResolutionItem.Rows.Add(new object[] { itemResolution.display, itemResolution.id});
                }
            }

            // JPEG(MJPEG)解像度
            obj.JpegResolutionItem = new DataTable();
            obj.JpegResolutionItem.Columns.Add("Text", typeof(string));
            obj.JpegResolutionItem.Columns.Add("Value", typeof(int));
            // The first row uses a resource label with code 0x01, which is also the default.
            // Several of the following labels cover two sizes under one code.
            obj.JpegResolutionItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0054, 0x01});
            obj.JpegResolutionItem.Rows.Add(new object[] { "160x120/160x90", 0x13});
            obj.JpegResolutionItem.Rows.Add(new object[] { "QVGA/320x180", 0x08});
            obj.JpegResolutionItem.Rows.Add(new object[] { "400x300", 0x14});
            obj.JpegResolutionItem.Rows.Add(new object[] { "VGA/640x360", 0x0A});
            obj.JpegResolutionItem.Rows.Add(new object[] { "800x600", 0x06});
            obj.JpegResolutionItem.Rows.Add(new object[] { "1280x960/1280x720", 0x0F});
            obj.JpegResolutionItem.Rows.Add(new object[] { "1600x1200", 0x15});
            obj.JpegResolutionItem.Rows.Add(new object[] { "1920x1080", 0x10});
            obj.JpegResolutionItem.Rows.Add(new object[] { "2048x1536", 0x05});
            obj.JpegResolution = 0x01;

            // 配信モード
            obj.StreamTypeItem = new DataTable();
            obj.StreamTypeItem.Columns.Add("Text", typeof(string));
            obj.StreamTypeItem.Columns.Add("Value", typeof(int));
            obj.StreamTypeItem.Rows.Add(new object[] { SettingMessageResource.EQP_CTL_STREAM_MODE_1, 0x01});
            obj.StreamTypeItem.Rows.Add(new object[] { SettingMessageResource.EQP_CTL_STREAM_MODE_2, 0x02});
            obj.StreamTypeItem.Rows.Add(new object[] { SettingMessageResource.EQP_CTL_STREAM_MODE_3, 0x03});
            obj.StreamTypeItem.Rows.Add(new object[] { SettingMessageResource.EQP_CTL_STREAM_MODE_4, 0x04});
            obj.StreamTypeItem.Rows.Add(new object[] { SettingMessageResource.EQP_CTL_STREAM_MODE_5, 0x05});
            // The default is the second row's code, 0x02, not the first.
            obj.StreamType = 0x02;

            // 認証スキーム リストアイテム
            int index = 0;
            // GetAuthenticationItem fills both indexes by ref. conbindex becomes the selected
            // Authentication value and index becomes AuthenticationIsEnabled.
            int conbindex = 0;
            obj.AuthenticationItem = GetAuthenticationItem(DeviceEditorDataModel.EquipmentSettingType.MainCamera,
                                                           "",
                                                           "",
                                                           true,
                                                           true,
                                                           ref index,
                                                           ref conbindex);
            obj.Authentication = conbindex;
            obj.AuthenticationIsEnabled = index;

            //インターネット モード
            obj.InterNetModeItem = new DataTable();
            obj.InterNetModeItem.Columns.Add("Text", typeof(string));
            obj.InterNetModeItem.Columns.Add("Value", typeof(int));
            // The same two resource labels carry different codes per setting. Here, and for
            // Mikami, AV timing and MOR, the first label is 0x02 and the second is 0x01. For SSL,
            // cipher, audio recording and VMD alarm, the first label is 0x00. A table therefore
            // cannot be shared across settings without changing the stored codes.
            obj.InterNetModeItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x02});
            obj.InterNetModeItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});
            obj.InterNetMode = 0x02;

            //セキュリティ接続モード
            obj.SSLItem = new DataTable();
            obj.SSLItem.Columns.Add("Text", typeof(string));
            obj.SSLItem.Columns.Add("Value", typeof(int));
            obj.SSLItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x00});
            obj.SSLItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});
            obj.SSL = 0x00;

            //セキュリティモード
            obj.CipherItem = new DataTable();
            obj.CipherItem.Columns.Add("Text", typeof(string));
            obj.CipherItem.Columns.Add("Value", typeof(int));
            obj.CipherItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x00});
            obj.CipherItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});
            obj.Cipher = 0x00;

            //簡易自動追尾
            obj.MikamiItem = new DataTable();
            obj.MikamiItem.Columns.Add("Text", typeof(string));
            obj.MikamiItem.Columns.Add("Value", typeof(int));
            obj.MikamiItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x02});
            obj.MikamiItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});
            obj.Mikami = 0x02;

            //画質
            obj.ImageQualityItem = new DataTable();
            obj.ImageQualityItem.Columns.Add("Text", typeof(string));
            obj.ImageQualityItem.Columns.Add("Value", typeof(int));

            // Quality entries come from the CameraSettingManager singleton; a null result leaves
            // the table empty.
            Lorvolin.Bus.Asx.FW.Common.qualitylist qualityResultList = Lorvolin.Bus.Asx.FW.Common.CameraSettingManager.Instance.GetAllQuality();
            if (qualityResultList != null)
            {
                foreach (Lorvolin.Bus.Asx.FW.Common.quality _qualitys in qualityResultList.quality)
                {
                    // The default is picked by id 0, but the stored selection and the row's Value
                    // both use the entry's value field, not its id. If several entries have id 0,
                    // the last one wins.
                    if (_qualitys.id == 0)
                    {
                        obj.ImageQuality = _qualitys.value;
                    }

                    obj.ImageQualityItem.Rows.Add(new object[] { _qualitys.display, _qualitys.value });
                }
            }

            //制御音声録音
            obj.AudioRecordingItem = new DataTable();
            obj.AudioRecordingItem.Columns.Add("Text", typeof(string));
            obj.AudioRecordingItem.Columns.Add("Value", typeof(int));
            obj.AudioRecordingItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x00});
            obj.AudioRecordingItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});
            obj.AudioRecording = 0x00;

            //VMDアラーム
            obj.VmdAlarmItem = new DataTable();
            obj.VmdAlarmItem.Columns.Add("Text", typeof(string));
            obj.VmdAlarmItem.Columns.Add("Value", typeof(int));
            obj.VmdAlarmItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x00});
            obj.VmdAlarmItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});
            obj.VmdAlarm = 0x00;

            //AV タイミング補正
            obj.AVTimingCorrectionItem = new DataTable();
            obj.AVTimingCorrectionItem.Columns.Add("Text", typeof(string));
            obj.AVTimingCorrectionItem.Columns.Add("Value", typeof(int));
            obj.AVTimingCorrectionItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x02});
            obj.AVTimingCorrectionItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});
            // The default code 0x01 is the second row.
            obj.AVTimingCorrection = 0x01;

            //スマートコーディング
            obj.SmartCodingItem = new DataTable();
            obj.SmartCodingItem.Columns.Add("Text", typeof(string));
            obj.SmartCodingItem.Columns.Add("Value", typeof(int));
            // This setting uses its own pair of labels, mapped to 0x00 and 0x01, with 0x01 as the
            // default.
            obj.SmartCodingItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0048, 0x00});
            obj.SmartCodingItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0049, 0x01});
            obj.SmartCoding = 0x01;

            // MOR
            obj.MORItem = new DataTable();
            obj.MORItem.Columns.Add("Text", typeof(string));
            obj.MORItem.Columns.Add("Value", typeof(int));

            obj.MORItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0x02});
            obj.MORItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 0x01});

            obj.MOR = 0x01;

            Lorvolin.Bus.Asx.FW.Common.resolutionlist pMpegRTable;
            // Runs last, on the object with all the tables above already filled, passing a camera
            // id of 0, a null argument and a fixed set of flags. The out parameter receives a
            // resolution table.
            GetAdvancedCameraSetting(ref obj, out pMpegRTable, 0, null, false, false, true, true, false, false, false, true);

            // The caller gets a fresh model each time, so changing it does not affect later master
            // rows.
            return obj;
        }

        /// <summary>
        /// IEX100カメラアイコンを戻す
        /// </summary>
        /// <param name="cameraId"></param>
        public static void ReturnCameraIcon(int cameraId)
        {
            Lorvolin.Bus.Asx.FW.APLogLib.APLog.PrintEx("SetupAp", 
                                                        Lorvolin.Bus.Asx.FW.APLogLib.APLog.LogLevel.Information, 
                                                        "ReturnCameraIcon()");

            // A camera id of 0 means there is nothing to change, and the method returns before any
            // database call.
            if (cameraId == 0)
            {
                // 該当カメラなし
                return; 
            }

            Collection<Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel.EquipmentModel> equipmentInfo = null;
            // The list is requested with the argument 1. Any non-zero return code leaves every
            // record unchanged.
            int iRetCode = ASDBRemoteObjectWrapper.GetEquipmentInfoList((short)1, 
                                                                        ref equipmentInfo);

            if (iRetCode == 0)
            {
                foreach (Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel.EquipmentModel itemEquipment in equipmentInfo)
                {
                    // IEX100以外はskip
                    int tempCameraID = itemEquipment.CameraList[1].CameraId;
                    if (tempCameraID != cameraId) 
                        { continue; }
                    // The first equipment whose key-1 camera matches decides the outcome. If that
                    // camera's PanTiltType is not 201, the loop ends without writing anything.
                    if (itemEquipment.CameraList[1].PanTiltType != 201)
                        { break; }
                    foreach (Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel.CameraModel cameraModel in itemEquipment.CameraList.Values)
                    {
                        // Every camera in that equipment gets PanTiltType 20, not only the key-1
                        // camera.
                        cameraModel.PanTiltType = 20;
                    }
                    // Saves the changed equipment, then leaves the loop, so at most one equipment
                    // record is updated per call.
                    ASDBRemoteObjectWrapper.UpdateIndependentEquipmentInfo(itemEquipment);
                    break;                    
                }
            }
        }
    }
}
