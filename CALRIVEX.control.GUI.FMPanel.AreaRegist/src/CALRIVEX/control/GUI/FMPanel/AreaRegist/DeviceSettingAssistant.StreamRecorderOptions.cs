/*
 * Builds the option lists behind recording-related device settings. Each list is a DataTable with
 * a string "Text" column for display and a numeric "Value" column for the stored setting. The Get
 * methods use equipment type, live input type and compression to decide whether a list applies;
 * they return null when it does not, and adjust the caller's selection through a ref parameter.
 * SetRecorderSettingData calls the DeviceSettingCommon helpers in a fixed order, because the
 * resolution, rate, quality and rotation lists depend on the compression and stream-1 resolution
 * chosen before them. The Make methods return fixed lists.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.DataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    /// <summary>
    /// Common setting helper class
    /// </summary>
    public static partial class DeviceSettingAssistant
    {
        /// <summary>
        /// Get JPEG refresh
        /// </summary>
        /// <param name="catalogName">Camera box catalog name</param>
        /// <param name="dispCatalogName">Camera box display name</param>
        /// <param name="version">Firmware version</param>
        /// <param name="equipmentType">Camera type</param>
        /// <param name="compress">Compression type</param>
        /// <param name="liveType">Live input type</param>
        /// <param name="selectedValue">Selected value (Refresh rute)</param>
        /// <returns>Refresh rute list</returns>
        public static DataTable GetJpegRefresh(string catalogName, string dispCatalogName, string version, DeviceEditorDataModel.EquipmentSettingType equipmentType, CompressType compress, AdvancedSettingViewModel.LiveTargetType liveType, ref float selectedValue)
        {
            // Builds the refresh-rate list only for JPEG compression on a local camera, a recorder
            // or a generic device. Any other combination returns null and leaves selectedValue as
            // passed. The incoming selection is logged before any adjustment.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INF, "SelectedValue = " + selectedValue);
            DataTable dtReturnData = null;

            // Is Movie(JPEG) with local Camera ?
            if (compress == CompressType.JPEG)
            {
                if ((equipmentType == DeviceEditorDataModel.EquipmentSettingType.Camera &&
                     liveType == AdvancedSettingViewModel.LiveTargetType.Local) ||
                    equipmentType == DeviceEditorDataModel.EquipmentSettingType.Recorder ||
                    equipmentType == DeviceEditorDataModel.EquipmentSettingType.GenericDevice)
                {
                    dtReturnData = new DataTable();
                    dtReturnData.Columns.Add("Text", typeof (string));
                    // Value is a float so fractional rates fit, and the matching below uses exact
                    // float equality.
                    dtReturnData.Columns.Add("Value", typeof (float));

                    // Each entry in this collection becomes one row, in collection order.
                    Collection<float> fpsList = new Collection<float>();

                    // Copy of the incoming value used for comparison, so a reassignment of
                    // selectedValue inside the loop cannot change the matches that follow.
                    float saveValue = selectedValue;
                    // Set once any listed rate equals the incoming value; it decides below whether
                    // the selection has to be replaced.
                    bool compatibility = false;
                    foreach (var refreshrat in fpsList)
                    {
                        // Rates 0 and 30 get fixed resource labels instead of a number; every
                        // other rate is shown as its number followed by "ips".
                        if (refreshrat == 0)//0fps
                        {
                            dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0054, refreshrat);//Max
                        }
                        else if (refreshrat == 30)//30fps
                        {
                            dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0055, refreshrat);//Min
                        }
                        else
                        {
                            // Invariant culture keeps a decimal point whatever the user's locale,
                            // so 7.5 becomes "7.5ips" and not "7,5ips".
                            dtReturnData.Rows.Add((refreshrat.ToString(CultureInfo.InvariantCulture) + "ips"), refreshrat);
                        }

                        // Exact comparison: an incoming 15 matches a listed 15, but 14.99 matches
                        // nothing.
                        if (saveValue == refreshrat)
                        {
                            selectedValue = saveValue;
                            compatibility = true;
                        }
                    }
                    // With no match, the selection is replaced only when the list has exactly one
                    // entry, and that entry becomes the selection. With two or more entries and no
                    // match, selectedValue stays as the caller passed it.
                    if (fpsList.Count >= 1 && !compatibility)
                    {
                        if (fpsList.Count == 1)
                        {
                            //仕様上はありえない
                            selectedValue = fpsList[0];
                        }
                    }
                }
            }

            // Null means the refresh-rate setting does not apply to this device and compression.
            return dtReturnData;
        }

        /// <summary>
        /// Get stream type
        /// </summary>
        /// <param name="catalogName">Camera box catalog name</param>
        /// <param name="dispCatalogName">Camera box display name</param>
        /// <param name="version">Firmware version</param>
        /// <param name="equipmentType">Camera type</param>
        /// <param name="compress">Compression type</param>
        /// <param name="liveType">Live input type</param>
        /// <param name="selectedValue">Selected value(Stream mode)</param>
        /// <returns>Stream mode list</returns>
        public static DataTable GetStreamType(string catalogName, string dispCatalogName, string version, DeviceEditorDataModel.EquipmentSettingType equipmentType, CompressType compress, AdvancedSettingViewModel.LiveTargetType liveType, ref int selectedValue)
        {
            // Counterpart of GetJpegRefresh: this list applies only when compression is not JPEG,
            // for the same local camera, recorder and generic device cases, and yields null
            // otherwise.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INF,"SelectedValue = " + selectedValue);
            DataTable dtReturnData = null;

            //if Compress Type is not Jpeg with local Camera
            if (compress != CompressType.JPEG)
            {
                if ((equipmentType == DeviceEditorDataModel.EquipmentSettingType.Camera &&
                     liveType == AdvancedSettingViewModel.LiveTargetType.Local) ||
                    equipmentType == DeviceEditorDataModel.EquipmentSettingType.Recorder ||
                    equipmentType == DeviceEditorDataModel.EquipmentSettingType.GenericDevice)
                {
                    Collection<StreamType> streamTypes = new Collection<StreamType>();

                    int saveValue = selectedValue;
                    // The table is created only when there is at least one stream type, so an
                    // empty set of types returns null just as a non-applicable device does.
                    if (streamTypes.Count >= 1)
                    {
                        bool compatibility = false;
                        dtReturnData = new DataTable();
                        dtReturnData.Columns.Add("Text", typeof (string));
                        dtReturnData.Columns.Add("Value", typeof (int));

                        foreach (var streamType in streamTypes)
                        {
                            // Any type not named in the switch below keeps this default label.
                            string streamModeText = SettingMessageResource.EQP_CTL_STREAM_MODE_0; //Sequencial Mode
                            switch (streamType)
                            {
                                case StreamType.SYNCHRO:
                                    streamModeText = SettingMessageResource.EQP_CTL_STREAM_MODE_1; //Sync-Record Mode
                                    break;
                                case StreamType.IMPROVE:
                                    streamModeText = SettingMessageResource.EQP_CTL_STREAM_MODE_2; //High Definition Mode
                                    break;
                                case StreamType.DUAL:
                                    streamModeText = SettingMessageResource.EQP_CTL_STREAM_MODE_3; //Dual-Record Mode
                                    break;
                                case StreamType.QUICKREVIEW:
                                    streamModeText = SettingMessageResource.EQP_CTL_STREAM_MODE_4; //Quick-Review Mode
                                    break;
                                case StreamType.Synchro_VGA:
                                    streamModeText = SettingMessageResource.EQP_CTL_STREAM_MODE_5; //Optimized-Record Mode
                                    break;
                            }

                            // The stream type goes into the int Value column next to its label.
                            dtReturnData.Rows.Add(streamModeText, streamType);

                            // The ref value is compared with the enum's integer value; a match
                            // keeps the caller's selection.
                            if (saveValue == (int) streamType)
                            {
                                selectedValue = saveValue;
                                compatibility = true;
                            }
                        }
                        // if not find , get least one data
                        if (compatibility == false && streamTypes.Count == 1)
                        {
                            selectedValue = (int) streamTypes[0];
                        }
                    }
                }
            }
            return dtReturnData;
        }

        /// <summary>
        /// Get auto tracking
        /// </summary>
        /// <param name="catalogName">Camera box catalog name</param>
        /// <param name="dispCatalogName">Camera box display name</param>
        /// <param name="version">Firmware version</param>
        /// <param name="equipmentType">Camera type</param>
        /// <param name="liveType">Live input type</param>
        /// <param name="selectedValue">Selected value(on/off)</param>
        /// <returns>on/off list</returns>
        public static DataTable GetAutoTracking(string catalogName, string dispCatalogName, string version, DeviceEditorDataModel.EquipmentSettingType equipmentType, AdvancedSettingViewModel.LiveTargetType liveType, ref int selectedValue)
        {
            // Applies to a local camera or a recorder only; unlike the JPEG rate and stream type
            // lists, a generic device gets null here.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INF,"SelectedValue = " + selectedValue);
            DataTable dtReturnData = null;
            if ((equipmentType == DeviceEditorDataModel.EquipmentSettingType.Camera && liveType == AdvancedSettingViewModel.LiveTargetType.Local) || equipmentType == DeviceEditorDataModel.EquipmentSettingType.Recorder)
            {
                dtReturnData = new DataTable();
                dtReturnData.Columns.Add("Text", typeof (string));
                dtReturnData.Columns.Add("Value", typeof (int));
                // Value 2 is ON and 1 is OFF, and ON is the first row.
                dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 2);//ON
                dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 1);//OFF
                // Normalizes the selection to one of the two rows: only 1 stays OFF, and anything
                // else becomes ON, so 0 or 5 turns into 2.
                switch (selectedValue)
                {
                    case 1://off
                        selectedValue = 1;
                        break;
                    default://on
                        selectedValue = 2;
                        break;
                }
            }

            return dtReturnData;
        }

        /// <summary>
        /// Get Internet Mode item
        /// </summary>
        /// <param name="equipmentType">Camera type</param>
        /// <param name="compressType">Compression type</param>
        /// <param name="liveType">Live input type</param>
        /// <param name="selectedValue">Selected value(on/off)</param>
        /// <returns>on/off list</returns>
        public static DataTable GetInternetModeItem(DeviceEditorDataModel.EquipmentSettingType equipmentType, CompressType compressType, AdvancedSettingViewModel.LiveTargetType liveType, ref int selectedValue)
        {
            // Offered only for a local camera using H264, MPEG4 or MPEG4VGA. Recorders, generic
            // devices, remote cameras and other compressions get null and an unchanged
            // selectedValue.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INF,"Start");
            DataTable dtReturnData = null;
            if ((equipmentType == DeviceEditorDataModel.EquipmentSettingType.Camera && liveType == AdvancedSettingViewModel.LiveTargetType.Local))
            {
                switch (compressType)
                {
                    case CompressType.H264:
                    case CompressType.MPEG4:
                    case CompressType.MPEG4VGA:
                        dtReturnData = new DataTable();

                        dtReturnData.Columns.Add("Text", typeof(string));
                        dtReturnData.Columns.Add("Value", typeof(int));
                        dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 2);//ON
                        dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 1);//OFF

                        // Keeps 1 or 2 as they are and turns any other value, such as 0 or -1,
                        // into 2, so the selection falls on the ON row.
                        if (selectedValue != 1 && selectedValue != 2)
                        {
                            //if not find , get displayable data
                            selectedValue = 2;
                        }
                        break;
                    // ReSharper disable RedundantJumpStatement
                    default:
                        // OtherCompress
                        // Not Shown
                        break;
                    // ReSharper restore RedundantJumpStatement
                }
            }

            return dtReturnData;
        }

        /// <summary>
        /// Get Authentication item
        /// </summary>
        /// <param name="equipmentType">Camera type</param>
        /// <param name="modelName">Camera box model name</param>
        /// <param name="catalogName">Camera box catalog name</param>
        /// <param name="isRegistered">Is registered</param>
        /// <param name="offLineFlag">Is offline</param>
        /// <param name="authenticationIsEnabled">Authentication flag</param> 
        /// <param name="authentication">Selected value(on/off)</param> 
        /// <returns>on/off list</returns>
        public static DataTable GetAuthenticationItem(DeviceEditorDataModel.EquipmentSettingType equipmentType, string modelName, string catalogName, bool isRegistered, bool offLineFlag, ref int authenticationIsEnabled, ref int authentication)
        {
            // Returns the ON/OFF list and sets two ref values. authenticationIsEnabled tells
            // whether the setting can be edited, and authentication is the setting itself, which
            // some branches overwrite and others leave as passed.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.INF, "Start");

            // Other cameras have no authentication setting
            if (catalogName.Contains("other") || CameraSettingManager.Instance.IsOtherCamera(modelName, null))
            {
                // The check above uses a case-sensitive Contains, so catalogName must not be null
                // and only lower-case "other" matches. Such cameras, and any model
                // CameraSettingManager reports as other, get editing disabled and no list.
                authenticationIsEnabled = 0;
                return null;
            }

            // Make setting list for Authentication
            DataTable dtReturnData = null;
            // A camera that passed the check above gets no list and both ref values unchanged.
            // Every other type gets the same two-row list, with OFF as 0 and ON as 1; only the ref
            // values differ by type.
            if (equipmentType != DeviceEditorDataModel.EquipmentSettingType.Camera)
            {
                dtReturnData = new DataTable();
                dtReturnData.Columns.Add("Text", typeof(string));
                dtReturnData.Columns.Add("Value", typeof(int));
                dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0059, 0);//OFF
                dtReturnData.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0060, 1);//ON

                // Looked up once by model name; a model without digest support forces the setting
                // off for recorders and generic devices.
                bool isDigestNotSupportCamera = DigestNotSupportCameraManager.Instance.IsDigestNotSupportCamera(modelName);
                switch (equipmentType)
                {
                    // Recorder rules: registered with digest support enables editing but keeps the
                    // current authentication value; registered without digest support disables
                    // editing and forces 0. An unregistered recorder gets 1 and 1 with digest
                    // support, or 0 and 0 without it.
                    case DeviceEditorDataModel.EquipmentSettingType.Recorder:
                        if (isRegistered)
                        {
                            if (!isDigestNotSupportCamera)
                            {
                                if (!offLineFlag)
                                {
                                    authenticationIsEnabled = 1;
                                }
                                else
                                {
                                    authenticationIsEnabled = 1;
                                }
                            }
                            else
                            {
                                if (!offLineFlag)
                                {
                                    authenticationIsEnabled = 0;
                                    authentication = 0;
                                }
                                else
                                {
                                    authenticationIsEnabled = 0;
                                    authentication = 0;
                                }
                            }
                        }
                        else
                        {
                            if (!isDigestNotSupportCamera)
                            {
                                authenticationIsEnabled = 1;
                                authentication = 1;
                            }
                            else
                            {
                                authenticationIsEnabled = 0;
                                authentication = 0;
                            }
                        }
                        break;
                    // Generic devices follow the same rules as recorders.
                    case DeviceEditorDataModel.EquipmentSettingType.GenericDevice:
                        if (isRegistered)
                        {
                            if (!isDigestNotSupportCamera)
                            {
                                if (!offLineFlag)
                                {
                                    authenticationIsEnabled = 1;
                                }
                                else
                                {
                                    authenticationIsEnabled = 1;
                                }
                            }
                            else
                            {
                                if (!offLineFlag)
                                {
                                    authenticationIsEnabled = 0;
                                    authentication = 0;
                                }
                                else
                                {
                                    authenticationIsEnabled = 0;
                                    authentication = 0;
                                }
                            }
                        }
                        else
                        {
                            if (!isDigestNotSupportCamera)
                            {
                                authenticationIsEnabled = 1;
                                authentication = 1;
                            }
                            else
                            {
                                authenticationIsEnabled = 0;
                                authentication = 0;
                            }
                        }
                        break;
                    // Public vision devices with digest support get editing enabled; an
                    // unregistered one also gets authentication set to 1, while a registered one
                    // keeps its value. Without digest support, neither ref value is changed.
                    case DeviceEditorDataModel.EquipmentSettingType.PublicVision:
                        if (isRegistered)
                        {
                            if (!isDigestNotSupportCamera)
                            {
                                if (!offLineFlag)
                                {
                                    authenticationIsEnabled = 1;
                                }
                                else
                                {
                                    authenticationIsEnabled = 1;
                                }
                            }
                        }
                        else
                        {
                            if (!isDigestNotSupportCamera)
                            {
                                if (!offLineFlag)
                                {
                                    authenticationIsEnabled = 1;
                                    authentication = 1;
                                }
                                else
                                {
                                    authenticationIsEnabled = 1;
                                    authentication = 1;
                                }
                            }
                        }
                        break;
                    // Panoramic devices get editing enabled with no registration or digest check,
                    // and keep the incoming authentication value.
                    case DeviceEditorDataModel.EquipmentSettingType.Panoramic:
                        authenticationIsEnabled = 1;
                        break;
                    // Any other type still gets the list, but with editing disabled;
                    // authentication is left as passed.
                    default:
                        // other types not found
                        // disabled settings
                        authenticationIsEnabled = 0;
                        break;
                }
            }
            // Null for cameras, the ON/OFF table for every other type.
            return dtReturnData;
        }

        /// <summary>
        /// Get search model name
        /// </summary>
        /// <param name="currentSearchModelName">Now search model name</param>
        /// <param name="camModel">Camera info</param>
        /// <param name="imagePattern">Image pattern</param>
        /// <returns>Search model name</returns>
        public static string GetSearchModelName(string currentSearchModelName, CameraModel camModel, AdvancedSettingViewModel.ImagePatternType imagePattern)
        {
            // Starts from the current name. It is returned unchanged unless an image pattern is
            // set and the catalog name contains "FISHEYE_CAMERA"; camModel is only dereferenced
            // once a pattern is set.
            var searchModelName = currentSearchModelName;
            if (imagePattern != AdvancedSettingViewModel.ImagePatternType.None
                && camModel.CatalogName.Contains("FISHEYE_CAMERA"))
            {
                // The display catalog name goes through SplitCameraModelName and then gets a
                // suffix per pattern; a split name "ABC" with FishEyeDoublePtzImage becomes
                // "ABC(FE+DP)".
                var nameInfo = DeviceSettingCommon.SplitCameraModelName(camModel.DispCatalogName);
                switch (imagePattern)
                {
                    case AdvancedSettingViewModel.ImagePatternType.FishEyeOnlyImage:
                        nameInfo += "(FE)";

                        break;
                    case AdvancedSettingViewModel.ImagePatternType.DoublePtzImage:
                        nameInfo += "(DP)";
                        break;
                    case AdvancedSettingViewModel.ImagePatternType.RctPanomorphImage:
                        nameInfo += "(P)";
                        break;
                    case AdvancedSettingViewModel.ImagePatternType.QuadruplePtzImage:
                        nameInfo += "(4PTZ)";
                        break;
                    case AdvancedSettingViewModel.ImagePatternType.PtzOnlyImage:
                        nameInfo += "(1PTZ)";
                        break;
                    case AdvancedSettingViewModel.ImagePatternType.FishEyeRctPanomorphImage:
                        nameInfo += "(FE+P)";
                        break;
                    case AdvancedSettingViewModel.ImagePatternType.FishEyeDoublePtzImage:
                        nameInfo += "(FE+DP)";
                        break;
                    case AdvancedSettingViewModel.ImagePatternType.FishEyeQuadruplePtzImage:
                        nameInfo += "(FE+4PTZ)";
                        break;
                    case AdvancedSettingViewModel.ImagePatternType.SingleStream:
                        // A channel id of 0 is treated as 1, so "ABC" becomes "ABC-1" for channel
                        // 0 or 1 and "ABC-3" for channel 3.
                        var encChannelId = camModel.EncChannelId == 0 ? 1 : camModel.EncChannelId;
                        nameInfo += "-" + encChannelId;
                        break;
                }
                // A pattern with no case above still replaces the name with the split display
                // name, just without a suffix.
                searchModelName = nameInfo;
            }

            return searchModelName;
        }

        /// <summary>
        /// Set recorder setting datas
        /// </summary>
        /// <param name="vm">Operation view model</param>
        public static void SetRecorderSettingData(AdvancedSettingViewModel vm)
        {
            // A null view model leaves nothing to update.
            if (vm == null)
            {
                return;
            }

            // Is network microphone ?
            if (IsNetworkMic(vm.SearchModelName))
            {
                // Models recognized by IsNetworkMic leave every list on the view model untouched.
                return;
            }

            // Stays 0 when there is no parent recorder; 0 later keeps the audio recording list
            // from being built.
            int recId = 0;
            var recorderInfo = vm.ParentDeviceInfo?.RecorderInfo;
            if (recorderInfo != null)
            {
                recId = GetRecorderModelIDForSetBin(vm.ParentDeviceInfo.RecorderInfo.DispCatalogName);
            }

            // Stays 0x0 when the stream-1 resolution ID is not found. These dimensions come from
            // the resolution selected on entry and are reused for setBin and the rate list.
            var resolutionWidth = 0;
            var resolutionHeight = 0;
            var resolutionInfo = CameraSettingManager.Instance.GetResolutionByID(vm.Stream1Resolution);
            if (resolutionInfo != null)
            {
                resolutionWidth = resolutionInfo.width;
                resolutionHeight = resolutionInfo.height;
            }

            // Model-specific recording data looked up with the current compression, resolution and
            // smart coding. It may be null, so each use below goes through ?. and passes null to
            // the helpers.
            var setBin =
                CameraSettingManager.Instance
                    .GetCamInfo(vm.SearchModelName, vm.CompressionTechnology, resolutionWidth, resolutionHeight,
                        vm.SmartCoding);

            // Is Jpeg ?
            int selectCompressType;
            // A device already set to JPEG starts from JPEG; otherwise the view model's current
            // compression is the starting choice.
            if (vm.DeviceInfo.CompressType == (int)CompressType.JPEG)
            {
                selectCompressType = vm.DeviceInfo.CompressType;
            }
            else
            {
                selectCompressType = vm.CompressionTechnology;
            }

            // Get compress technology
            vm.CompressionTechnology = -1;
            // Each setting is rebuilt the same way: remember the current value, set the property
            // to -1, replace its item table, then write back the value the helper returned through
            // ref. The lookups below depend on the compression chosen here, so it must come first.
            // ParentDeviceInfo is read without a null check from here on and must be set.
            vm.CompressionTechnologyItem = DeviceSettingCommon.GetCompressType(vm.SearchModelName, recId, recorderInfo?.VersionNo, recorderInfo?.DispCatalogName, vm.ParentDeviceInfo.OffLineFlag, ref selectCompressType);
            vm.CompressionTechnology = selectCompressType;

            // Get movie resolution
            var resolutionSelect = vm.Stream1Resolution;
            vm.Stream1Resolution = -1;
            // The resolution list uses the compression just chosen; the int is narrowed to byte
            // before the enum cast.
            vm.Stream1ResolutionItem = DeviceSettingCommon.GetMpegH264Resolution(
                vm.SearchModelName,
                (CompressType)(byte)vm.CompressionTechnology,
                AdvancedSettingViewModel.SettingIndex.None,
                vm,
                vm.ParentDeviceInfo.Version,
                vm.ParentDeviceInfo.OffLineFlag,
                recId,
                ref resolutionSelect,
                setBin?.resolution);
            // Stream1Resolution now holds the settled value, which drives the stream 2-4 tables
            // and image rotation below.
            vm.Stream1Resolution = resolutionSelect;

            // Get compress refresh rate
            var rateSelect = vm.Rate;
            vm.Rate = -1;
            // The rate list receives the width and height of the resolution selected on entry, not
            // the one just settled.
            vm.RateItem = DeviceSettingCommon.GetRate(vm.SearchModelName, (CompressType)(byte)vm.CompressionTechnology, resolutionWidth, resolutionHeight, ref rateSelect, setBin?.rate);
            vm.Rate = rateSelect;

            var qualitySelect = vm.ImageQuality;
            vm.ImageQuality = -1;
            // Quality is rebuilt with no setting index and no extra context object, limited by
            // setBin's quality data when it is present.
            vm.ImageQualityItem = DeviceSettingCommon.GetQuality(vm.SearchModelName, (CompressType)(byte)vm.CompressionTechnology, AdvancedSettingViewModel.SettingIndex.None, null, recId, ref qualitySelect,setBin?.quality);
            vm.ImageQuality = qualitySelect;

            // Receives from the helper the index into the resolution list that serves as the base
            // selection for streams 2 to 4.
            var resolutionListSelect = 0;
            var resolution = DeviceSettingCommon.GetMpegH264ResolutionListImagePattern(
                vm.SearchModelName,
                (CompressType)(byte)vm.CompressionTechnology,
                AdvancedSettingViewModel.SettingIndex.None,
                null,
                vm,
                recId,
                vm.Stream1Resolution,
                ref resolutionListSelect
            );

            // Stream 2
            if (vm.Stream2ResolutionItem != null)
            {
                // Streams 2-4 are refreshed only if their list already exists. The second argument
                // is true only when both the stream-1 resolution and the four-stream mode are at
                // their defaults, and the stream's own default is passed with it.
                var resolutionSelect2 = vm.Stream2Resolution;
                vm.Stream2ResolutionItem = DeviceSettingCommon.GetResolutionTableImagePattern(
                    resolution.resolutionlist,
                    (vm.Stream1Resolution == vm.Stream1ResolutionDefault) && (vm.FourStreamMode == vm.FourStreamModeDefault),
                    vm.Stream2ResolutionDefault,
                    resolutionListSelect,
                    ref resolutionSelect2
                );
                vm.Stream2Resolution = resolutionSelect2;
            }

            // Stream 3
            if (vm.Stream3ResolutionItem != null)
            {
                // Same rule as stream 2, using stream 3's default.
                var resolutionSelect3 = vm.Stream3Resolution;
                vm.Stream3ResolutionItem = DeviceSettingCommon.GetResolutionTableImagePattern(
                    resolution.resolutionlist,
                    (vm.Stream1Resolution == vm.Stream1ResolutionDefault) && (vm.FourStreamMode == vm.FourStreamModeDefault),
                    vm.Stream3ResolutionDefault,
                    resolutionListSelect,
                    ref resolutionSelect3
                );
                vm.Stream3Resolution = resolutionSelect3;
            }

            // Stream 4
            if (vm.Stream4ResolutionItem != null)
            {
                // Same rule again, using stream 4's default.
                var resolutionSelect4 = vm.Stream4Resolution;
                vm.Stream4ResolutionItem = DeviceSettingCommon.GetResolutionTableImagePattern(
                    resolution.resolutionlist,
                    (vm.Stream1Resolution == vm.Stream1ResolutionDefault) && (vm.FourStreamMode == vm.FourStreamModeDefault),
                    vm.Stream4ResolutionDefault,
                    resolutionListSelect,
                    ref resolutionSelect4
                );
                vm.Stream4Resolution = resolutionSelect4;
            }

            // Image rotation
            if (vm.ImageRotationItem != null)
            {
                // The rotation choices depend on the stream-1 resolution, so this runs after that
                // value is settled, and only when a rotation list already exists.
                int imageRotationSelect = vm.ImageRotation;
                vm.ImageRotation = -1;
                vm.ImageRotationItem = DeviceSettingCommon.CreateImageRotationItems(vm.Stream1Resolution, ref imageRotationSelect);
                vm.ImageRotation = imageRotationSelect;
            }

            // Audio recording function
            if (setBin != null && setBin.isecording)
            {
                // An audio list is built only when setBin reports recording support and no list
                // exists yet; an existing list is left as it is.
                if (vm.AudioRecordingItem == null)
                {
                    // With no recorder model ID, the list stays null.
                    if (recId != 0)
                    {
                        #region Movie recorder mode

                        var audioRecordingSelected = vm.AudioRecording;
                        vm.AudioRecording = -1;
                        vm.AudioRecordingItem = new DataTable();
                        vm.AudioRecordingItem.Columns.Add("Text", typeof(string));
                        vm.AudioRecordingItem.Columns.Add("Value", typeof(int));
                        // Here the labels shown as ON and OFF elsewhere carry 0 and 1, not 2 and 1
                        // as in the auto tracking and internet mode lists.
                        vm.AudioRecordingItem.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0);
                        vm.AudioRecordingItem.Rows.Add(SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 1);

                        // The previous value is restored as is, with no check that it is 0 or 1.
                        vm.AudioRecording = audioRecordingSelected;

                        #endregion
                    }
                    else
                    {
                        vm.AudioRecordingItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// Make event rec time list
        /// </summary>
        /// <returns>Event rec time list</returns>
        public static DataTable MakeEventRecTimeList()
        {
            // event Rec Time
            DataTable tmpDt4 = new DataTable();
            // Value is a code, not a duration. It equals the seconds for 2, 5 and 10, but the
            // 20-second entry stores 12 and later entries continue upward from there, so callers
            // must compare against these codes.
            tmpDt4.Columns.Add("Text", typeof(string));
            tmpDt4.Columns.Add("Value", typeof(int));

            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_2SEC, 2);//2sec
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_5SEC, 5);//5sec
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_10SEC, 10);//10sec
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_20SEC, 12);//20sec
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_30SEC, 13);//30sec
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_1MIN, 14);//1min
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_2MIN, 15);//2min
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_3MIN, 16);//3min
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_5MIN, 18);//5min
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_10MIN, 23);//10min
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_15MIN, 24);//15min
            // The last two entries select a mode rather than a length of time.
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_MANUAL, 30);//Manual
            tmpDt4.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_EXT, 31);//External Instruction

            return tmpDt4;
        }

        /// <summary>
        /// Make preTime list - NV300
        /// </summary>
        /// <returns>PreTime list</returns>
        public static DataTable MakePreRecTimeList_NV300()
        {
            // Pre Rec Time
            DataTable dt3 = new DataTable();
            // A shorter set than the ND400 list. The 15-second entry stores 11, so Value is again
            // a code rather than seconds.
            dt3.Columns.Add("Text", typeof(string));
            dt3.Columns.Add("Value", typeof(int));

            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_0SEC, 0);//0 sec
            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_5SEC, 5);//5 sec
            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_10SEC, 10);//10 sec
            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_15SEC, 11);//15 sec

            return dt3;
        }

        /// <summary>
        /// Make preTime list - ND400
        /// </summary>
        /// <returns>PreTime list</returns>
        public static DataTable MakePreRecTimeList_ND400()
        {
            // Pre Rec Time
            DataTable dt3 = new DataTable();
            // Adds a 2-second step compared with the NV300 list and ends at 20 seconds, stored as
            // 12 as in the event list.
            dt3.Columns.Add("Text", typeof(string));
            dt3.Columns.Add("Value", typeof(int));

            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_0SEC, 0);//0 sec
            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_2SEC, 2);//2 sec
            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_5SEC, 5);//5 sec
            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_10SEC, 10);//10 sec
            dt3.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_REC_TIME_20SEC, 12);//20 sec

            return dt3;
        }

        /// <summary>
        /// Make Rec On/Off Table
        /// </summary>
        /// <returns>Rec On/Off Table</returns>
        public static DataTable MakeRecOnOffTable()
        {
            // Rec On/Off Mode
            DataTable dt7 = new DataTable();
            // Here OFF is 0 and ON is 1, and the OFF resource comes first even though its number
            // is higher.
            dt7.Columns.Add("Text", typeof(string));
            dt7.Columns.Add("Value", typeof(int));

            dt7.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0007, 0);//OFF
            dt7.Rows.Add(SettingMessageResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0006, 1);//ON

            return dt7;
        }
    }
}
