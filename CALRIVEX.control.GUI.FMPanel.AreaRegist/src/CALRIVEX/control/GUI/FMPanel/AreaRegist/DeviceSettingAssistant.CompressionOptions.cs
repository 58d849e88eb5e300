/*
 * Builds the option lists for the device setting screens: compression, resolution, rate, quality
 * and JPEG resolution choices, each as a two-column Text/Value DataTable or as raw info objects.
 * Most table builders check the caller's current choice, passed by ref, against the rows, and
 * usually fall back to a default when it is not offered. The compression and resolution paths
 * first work out a firmware version string and a model key. For that they use
 * RecorderSettingManager for the support check and last version, AdjustModelName for a normalized
 * camera name, and CameraSettingManager for the lists. The image pattern methods add a step that
 * maps a resolution to a pattern, which then narrows a list or gives CGI parameters. Two
 * standalone routines delete a stored offline equipment record and switch on a registry audio
 * playback setting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Resources;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Gui.CYRETIX300AP;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.DataUpdator;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.RegistryRemoteObject;

/// <summary>
/// DeviceSettingAssistant
/// </summary>
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
	/// <summary>
	/// DeviceSettingAssistant
	/// </summary>
	public static partial class DeviceSettingAssistant
	{
		/// <summary>
		/// オフライン機器情報削除
		/// </summary>
		/// <param name="targetData">Target data</param>
		public static void DeteleOffLineEquipmentFromBD(EquipmentSettingDataModel targetData)
		{
			// DB 更新
			var offlineEquipmetList = new Collection<EquipmentModel>();
			// Loads all stored offline equipment records into the collection through the ref
			// argument; the matching below runs over this snapshot.
			ASDBRemoteObjectWrapper.GetOffLineEquipmentInfoAllList(ref offlineEquipmetList);
			foreach (var item in offlineEquipmetList)
			{
				// A record with no MAC address can only be matched by equipment id, against the
				// target's OffLineEquipmentId; a record that has a MAC is matched on MAC alone,
				// and its id is ignored.
				if (string.IsNullOrEmpty(item.MacAddress))
				{
					if (item.EquipmentId == targetData.OffLineEquipmentId)
					{
						ASDBRemoteObjectWrapper.DeleteOffLineEquipmentInfo(item);
						// Only the first matching record is deleted; the break ends the scan, so a
						// second record with the same id or MAC stays stored.
						break;
					}
				}
				else
				{
					// Plain string equality, so a MAC written with different letter case or
					// separators does not match.
					if (item.MacAddress == targetData.MacAddress)
					{
						ASDBRemoteObjectWrapper.DeleteOffLineEquipmentInfo(item);
						break;
					}
				}
			}
		}

        /// <summary>
        /// 音声設定の変更
        /// </summary>
        /// <returns>Flag</returns>
        public static bool ChangeAudioSetting()
        {
	        APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "Start");
	        // Stays false unless the setting is actually changed, so the caller can tell whether
	        // anything was written.
	        var flag = false;
            // CYRETIX300 の音声同時再生が無効になっていた場合は有効に変更する
            if ((int)ConstantManager.Lineup == (int)ConstantManager.LineupType.PACKAGE &&
                RegistryRemoteObjectWrapper.GetIntRegistry(@"CYRETIX300_Setting", @"AudioLivePlay") == (int)RegistrySettingAudioSimultaneousPlay.Disable)
            {
                // 音声再生機能の設定
                RegistryRemoteObjectWrapper.SetIntRegistry(@"CYRETIX300_Setting", @"AudioLivePlay", (int)RegistrySettingAudioSimultaneousPlay.Enable);
                // The value is set and then the same section is saved. This block only runs for
                // the PACKAGE lineup while the stored value is Disable, so any other lineup or
                // value returns false with no registry write.
                RegistryRemoteObjectWrapper.SaveRegistry(@"CYRETIX300_Setting");
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// GetCompressType
        /// </summary>
        /// <param name="dispCatalogName">Disp catalog name</param>
        /// <param name="parentModelID">Parent model id</param>
        /// <param name="version">Version</param>
        /// <param name="parentCatalogName">Parent catalog name</param>
        /// <param name="offLineFlag">Off line flag</param>
        /// <param name="selectedValue">Selected value</param>
        /// <returns>Result</returns>
        public static DataTable GetCompressType(string dispCatalogName, int parentModelID, string version, string parentCatalogName, bool offLineFlag, ref int selectedValue)
        {
	        APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "SelectedValue = " + selectedValue);
            var data = new DataTable();
            // The display string goes in Text and the integer compression code in Value; every
            // table in these helpers uses this same two-column shape.
            data.Columns.Add(@"Text", typeof(string));
            data.Columns.Add(@"Value", typeof(int));

	        var strVersion = string.Empty;
	        // Offline parents use their last known version, formatted with two decimals under
	        // en-US so the separator is always a dot (2.5 becomes 2.50); online parents use the
	        // version string as given.
	        if (offLineFlag)
	        {
		        strVersion = RecorderSettingManager.Instance.GetRecorderLastVersion(parentCatalogName).ToString(@"0.00", CultureInfo.CreateSpecificCulture(@"en-US"));
	        }
	        else
	        {
		        strVersion = version;
	        }

	        var flag = true;
	        // A parent model ID of 0 skips the support check and counts as supported, so the full
	        // list path runs.
	        if (parentModelID != 0)
	        {
		        flag = RecorderSettingManager.Instance.IsSupportModel(parentCatalogName, strVersion, dispCatalogName);
	        }
	        if (flag)
	        {
		        CameraSettingManager.CompListInfo compList = null;
		        // These seven parent IDs get the recorder-specific list, keyed by ID, display
		        // catalog name and version; any other ID, including 0, gets the camera's own list
		        // by catalog name.
		        switch (parentModelID)
		        {
			        case 20000:
			        case 20011:
			        case 20002:
			        case 20001:
			        case 20012:
			        case 20013:
			        case 20014:
				        compList = CameraSettingManager.Instance.GetRecorderCompressList(parentModelID, dispCatalogName, strVersion);
				        break;
			        default:
				        compList = CameraSettingManager.Instance.GetCompList(dispCatalogName);
				        break;
		        }
		        if (compList == null)
		        {
			        // No list gives an empty two-column table, and selectedValue is left
			        // unchanged.
			        return data;
		        }
		        var selected = selectedValue;
		        var flag1 = false;
		        // Sorts the returned list in place so the rows come out in ascending code order.
		        compList.complist.Sort();
		        foreach (int item in compList.complist)
		        {
			        CompressType compressType;
			        // Enum.TryParse accepts any numeric string that fits the enum's underlying
			        // type, even one with no named member. So only codes outside that range are
			        // skipped; undefined codes still get a row, labelled M - JPEG by the default
			        // branch.
			        if (!Enum.TryParse(item.ToString(), out compressType))
			        {
				        continue;
			        }
			        var display = "M - JPEG";
			        // The cast through byte keeps only the low eight bits of the code for choosing
			        // the label, while the row stores the full int value.
			        switch ((CompressType)(byte)item)
			        {
				        case CompressType.H264:
					        display = "H.264";
					        break;
				        case CompressType.H265:
					        display = "H.265";
					        break;
				        case CompressType.Mpeg4:
					        display = "MPEG - 4";
					        break;
				        case CompressType.Jpeg:
				        default:
					        display = "M - JPEG";
					        break;
			        }
			        data.Rows.Add(display, item);
			        // Every code gets a row whether it matches or not; only the match flag depends
			        // on the current selection.
			        if (selected != item)
			        {
				        continue;
			        }
			        selectedValue = selected;
			        flag1 = true;
		        }
		        // Example: list [3, 1] is sorted to [1, 3]. With selectedValue 2 this gives rows 1
		        // and 3, no match, and selectedValue becomes defcomp, which is not checked against
		        // the rows.
		        if (!flag1)
		        {
			        selectedValue = compList.defcomp;
		        }
	        }
	        else
	        {
		        // When the parent does not support this camera, the table holds one row for the
		        // current value only, so the choice cannot change, and selectedValue is left as it
		        // is.
		        var display = "M - JPEG";
		        switch ((CompressType)(byte)selectedValue)
		        {
			        case CompressType.H264:
				        display = "H.264";
				        break;
			        case CompressType.H265:
				        display = "H.265";
				        break;
			        case CompressType.Mpeg4:
				        display = "MPEG - 4";
				        break;
			        case CompressType.Jpeg:
			        default:
				        display = "M - JPEG";
				        break;
		        }
		        data.Rows.Add(display, selectedValue);
	        }
	        return data;
        }

        /// <summary>
        /// モデル名を調整する
        /// </summary>
        /// <param name="modelID">モデルID</param>
        /// <param name="modelName">モデル名</param>
        /// <param name="fourStreamMode">画像同時配信モード</param>
        /// <returns>NRモード付加後の機器名</returns>
        private static string AdjustModelName(int modelID, string modelName, int fourStreamMode)
        {
	        APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, @"Model name = " + modelName);

	        // Each listed prefix is removed in turn. Replace drops every occurrence of that text,
	        // not just the leading one, and stacked prefixes are removed one after another.
	        var retModelName = modelName;
	        if (retModelName.StartsWith(@"DG-"))
	        {
		        retModelName = retModelName.Replace(@"DG-", @"");
	        }
	        if (retModelName.StartsWith(@"WV-"))
	        {
		        retModelName = retModelName.Replace(@"WV-", @"");
	        }
	        if (retModelName.StartsWith(@"WJ-"))
	        {
		        retModelName = retModelName.Replace(@"WJ-", @"");
	        }
	        if (retModelName.StartsWith(@"BB-"))
	        {
		        retModelName = retModelName.Replace(@"BB-", @"");
	        }
	        if (retModelName.StartsWith(@"RP-"))
	        {
		        retModelName = retModelName.Replace(@"RP-", @"");
	        }
	        if (retModelName.StartsWith(@"**-"))
	        {
		        retModelName = retModelName.Replace(@"**-", @"");
	        }
	        // Suffixing applies only for model ID WV_NR or UNKOWN, and only when the name contains
	        // one of the listed codes or FishEyeCameraManager recognizes it as a fisheye of its
	        // series. Otherwise the result is just the name without prefix.
	        if (modelID == (int)ConstantManager.RecorderModelIDForSetBin.WV_NR ||
	            modelID == (int)ConstantManager.RecorderModelIDForSetBin.UNKOWN)
	        {
		        if (retModelName.Contains(@"SFN480") || retModelName.Contains(@"SFV481") ||
		            retModelName.Contains(@"SF438") || retModelName.Contains(@"SF448") || retModelName.Contains(@"SW458") ||
		            retModelName.Contains(@"S4150") || retModelName.Contains(@"S4550") || retModelName.Contains(@"S4550L") || retModelName.Contains(@"S4550LM") || Lorvolin.Bus.Asx.FW.Equipments.FishEyeCameraManager.Instance.Is9mXSeriesFisheyeCamera(retModelName))
		        {
					// Everything from the first '(' on is cut off, so an earlier mode suffix is
					// replaced rather than stacked. Example: a name with (FE) in Quad mode ends up
					// as the bare name plus (4PTZ).
					var index = retModelName.IndexOf('(');
					if (index != -1)
					{
						retModelName = retModelName.Substring(0, index);
					}

			        // The stream mode picks exactly one suffix; a mode value not listed leaves the
			        // trimmed name with no suffix.
			        if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.FE)
			        {
				        if (!retModelName.Contains(@"(FE)"))
				        {
					        retModelName += @"(FE)";
				        }
			        }
			        else if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.FE_4PTZ)
			        {
				        if (!retModelName.Contains(@"(FE+4PTZ)"))
				        {
					        retModelName += @"(FE+4PTZ)";
				        }
			        }
			        else if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.FE_DP)
			        {
				        if (!retModelName.Contains(@"(FE+DP)"))
				        {
					        retModelName += @"(FE+DP)";
				        }
			        }
			        else if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.FE_P)
			        {
				        if (!retModelName.Contains(@"(FE+P)"))
				        {
					        retModelName += @"(FE+P)";
				        }
			        }
			        else if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.DoublePanorama)
			        {
				        if (!retModelName.Contains(@"(DP)"))
				        {
					        retModelName += @"(DP)";
				        }
			        }
			        else if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.Panorama)
			        {
				        if (!retModelName.Contains(@"(P)"))
				        {
					        retModelName += @"(P)";
				        }
			        }
			        else if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.Quad)
			        {
				        if (!retModelName.Contains(@"(4PTZ)"))
				        {
					        retModelName += @"(4PTZ)";
				        }
			        }
			        else if (fourStreamMode == (int)AdvancedSettingViewModel.FourStreamModeType.SinglePtz)
			        {
				        if (!retModelName.Contains(@"(1PTZ)"))
				        {
					        retModelName += @"(1PTZ)";
				        }
			        }
			        else if (fourStreamMode == (int) AdvancedSettingViewModel.FourStreamModeType.Simultaneous)
			        {

						// カメラ機器名 (=> 4画面 4Stream) 
						if (!retModelName.Contains(@"-1") && !retModelName.Contains(@"-2") && !retModelName.Contains(@"-3") && !retModelName.Contains(@"-4"))
				        {
					        //　NR-ID機器名に"-1" を追加
					        retModelName += @"-1";
				        }
			        }
		        }
	        }
	        // In Simultaneous mode the trimmed name gets -1 appended unless it already contains
	        // -1, -2, -3 or -4, so a name ending in -3 keeps that ending unchanged.
	        return retModelName;
        }

		/// <summary>
		/// GetMpegH264Resolution
		/// </summary>
		/// <param name="dispCatalogName">Disp catalog name</param>
		/// <param name="cType">C type</param>
		/// <param name="width">Width</param>
		/// <param name="height">Height</param>
		/// <param name="vm">Vm</param>
		/// <param name="recVersion">Rec version</param>
		/// <param name="offLineFlag">Off line flag</param>
		/// <param name="parentModelID">Parent model id</param>
		/// <param name="selectedValue">Selected value</param>
		/// <param name="resInfo">Resolution info</param>
		/// <returns>Result</returns>
		public static DataTable GetMpegH264Resolution(string dispCatalogName,
		                                              CompressType cType,
		                                              int width,
		                                              int height,
			                                          AdvancedSettingViewModel vm,
			                                          string recVersion,
			                                          bool offLineFlag,
		                                              int parentModelID,
		                                              ref int selectedValue,
		                                              CameraSettingManager.ResolutionInfo resInfo = null)
		{
			APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, @"SelectedValue = " + selectedValue);
			var resolutionList = new DataTable();
			resolutionList.Columns.Add(@"Text", typeof(string));
			resolutionList.Columns.Add(@"Value", typeof(int));

			// data starts as the caller's resInfo and may be replaced below; selectedValue is then
			// checked against whatever data ends up holding.
			var data = resInfo;
			var strVersion = string.Empty;
			if (offLineFlag)
			{
				// The offline version is the parent's last known version as two-decimal en-US
				// text; online it is recVersion as given.
				strVersion = RecorderSettingManager.Instance.GetRecorderLastVersion(vm.ParentDeviceInfo.ModelName).ToString(@"0.00", CultureInfo.CreateSpecificCulture(@"en-US"));
			}
			else
			{
				strVersion = recVersion;
			}
			// Cameras registered under a recorder take the recorder path; other equipment types
			// use resInfo when given and only look up a list when it is null.
			if (vm.ParentDeviceInfo.EquipmentType == EquipmentSettingType.REGISTYED_NRCAM)
			{
				var flag = true;
				// A parent ID of UNKOWN skips the support check and counts as supported.
				if (parentModelID != (int)ConstantManager.RecorderModelIDForSetBin.UNKOWN)
				{
					flag = RecorderSettingManager.Instance.IsSupportModel(vm.ParentDeviceInfo.ModelName, strVersion, dispCatalogName);
				}
				if (flag)
				{
					// The model ID is derived from the parent's model name rather than taken from
					// parentModelID, and the camera name is normalized by AdjustModelName before
					// the lookup.
					var modelId = GetRecorderModelIDForSetBin(vm.ParentDeviceInfo.ModelName);
					var modelName = AdjustModelName(
						modelId,
						vm.SearchModelName,
						vm.FourStreamMode);
					var resolutionInfo = CameraSettingManager.Instance.GetRecorderResolutionList(modelId, modelName, (int)cType, strVersion);
					if (data != null)
					{
						// This empties the list inside the caller's own resInfo object. If the
						// recorder lookup then returns null, data keeps that emptied object, so
						// the table is empty and selectedValue falls to its defresolution id.
						data.resolutionlist.Clear();
					}
					if (resolutionInfo != null)
					{
						data = resolutionInfo;
					}
				}
				else
				{
					// On this path data is dereferenced, so when resInfo is null the full
					// resolution list is used instead.
					data = data ?? new CameraSettingManager.ResolutionInfo { resolutionlist = CameraSettingManager.Instance.GetAllResorution()?.resolution ?? new List<resolution>() };
					var selected = selectedValue;
					// DefaultIfEmpty(null).First() gives the resolution whose id equals the
					// current selection, or null when none does.
					var rsl = data.resolutionlist.Where(res => res.id == selected).DefaultIfEmpty(null).First();
					// The unsupported case narrows the choice to the current resolution. The new
					// info uses it as default and, if it was found, as the only list entry. Either
					// way selectedValue ends unchanged: it matches the single row, or it falls
					// back to a default equal to itself.
					data = new CameraSettingManager.ResolutionInfo
						   {
							   defresolution = new resolution { id = selected },
							   resolutionlist = new List<resolution>()
						   };
					if (rsl != null)
					{
						// A new resolution object is built from the found entry's fields, so the
						// searched list and the new info share no entry.
						data.resolutionlist.Add(
							new resolution
							{
								display = rsl.display,
								id = rsl.id,
								height = rsl.height,
								name = rsl.name,
								ratio = rsl.ratio,
								width = rsl.width
							});
					}
				}
			}
			else
			{
				if (data == null)
				{
					// With no supplied info, a known parent model gets the recorder list for the
					// normalized name and version, and an UNKOWN parent gets the camera list by
					// catalog name, width and height.
					if (parentModelID != (int) ConstantManager.RecorderModelIDForSetBin.UNKOWN)
					{
						var modelName = AdjustModelName(
							parentModelID,
							vm.SearchModelName,
							vm.FourStreamMode);
						data = CameraSettingManager.Instance.GetRecorderResolutionList(parentModelID, modelName, (int) cType, strVersion);
					}
					else
					{
						data = CameraSettingManager.Instance.GetResolutionList(dispCatalogName, (int)cType, width, height);
					}
				}
			}
			if (data == null)
			{
				// No info gives an empty table and leaves selectedValue unchanged.
				return resolutionList;
			}
			var selected1 = selectedValue;
			var found = false;
			foreach (var item in data.resolutionlist)
			{
				resolutionList.Rows.Add(item.display, item.id);
				if (selected1 != item.id)
				{
					continue;
				}
				selectedValue = selected1;
				found = true;
			}
			if (!found)
			{
				// Example: rows for ids 1, 2 and 4 with selectedValue 3 give no match, so
				// selectedValue becomes the info's default id, which is not checked against the
				// rows.
				selectedValue = data.defresolution.id;
			}
			return resolutionList;
		}

        /// <summary>
        /// GetMpegH264ResolutionList
        /// </summary>
        /// <param name="dispCatalogName">Disp catalog name</param>
        /// <param name="cType">C type</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="vm">Vm</param>
        /// <param name="parentModelID">Parent model id</param>
        /// <returns>Result</returns>
        public static CameraSettingManager.ResolutionInfo GetMpegH264ResolutionList(string dispCatalogName,
                                                                                    CompressType cType,
                                                                                    int width,
                                                                                    int height,
                                                                                    AdvancedSettingViewModel vm,
                                                                                    int parentModelID)
        {
	        APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "Start");
			// Returns the raw resolution info instead of a table, with no support check and no
			// selection handling; it is null when the chosen lookup finds nothing.
			CameraSettingManager.ResolutionInfo resolutionList = null;
			var strVersion = string.Empty;
			// The offline flag, model name and version all come from vm.ParentDeviceInfo, not from
			// parameters.
			if (vm.ParentDeviceInfo.OffLineFlag)
			{
				strVersion = RecorderSettingManager.Instance.GetRecorderLastVersion(vm.ParentDeviceInfo.ModelName).ToString(@"0.00", CultureInfo.CreateSpecificCulture(@"en-US"));
			}
			else
			{
				strVersion = vm.ParentDeviceInfo.Version;
			}
			// Same source choice as GetMpegH264Resolution without resInfo. A registered recorder
			// camera uses a model ID derived from the parent name; a known parentModelID uses the
			// recorder list; UNKOWN uses the camera list by catalog name and size.
			if (vm.ParentDeviceInfo.EquipmentType == EquipmentSettingType.REGISTYED_NRCAM)
			{
				var modelId = GetRecorderModelIDForSetBin(vm.ParentDeviceInfo.ModelName);
				var modelName = AdjustModelName(
					modelId,
					vm.SearchModelName,
					vm.FourStreamMode);
				resolutionList = CameraSettingManager.Instance.GetRecorderResolutionList(modelId, modelName, (int)cType,
				                                                                       strVersion);
			}
			else
			{
				if (parentModelID != (int) ConstantManager.RecorderModelIDForSetBin.UNKOWN)
				{
					var modelName = AdjustModelName(
						parentModelID,
						vm.SearchModelName,
						vm.FourStreamMode);
					resolutionList = CameraSettingManager.Instance.GetRecorderResolutionList(parentModelID, modelName,
					                                                                       (int) cType, strVersion);
				}
				else
				{
					resolutionList = CameraSettingManager.Instance.GetResolutionList(dispCatalogName, (int)cType, width,
					                                                               height);
				}
			}
			return resolutionList;
        }

        /// <summary>
        /// GetMpegH264ResolutionListImagePattern
        /// </summary>
        /// <param name="dispCatalogName">Disp catalog name</param>
        /// <param name="cType">C type</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="vm">Vm</param>
        /// <param name="parentModelID">Parent model id</param>
        /// <param name="resolutionID">Resolution id</param>
        /// <param name="defResolutionID">Def resolution id</param>
        /// <returns>Result</returns>
        public static CameraSettingManager.ResolutionInfo GetMpegH264ResolutionListImagePattern(string dispCatalogName,
                                                                                    CompressType cType,
                                                                                    int width,
                                                                                    int height,
                                                                                    AdvancedSettingViewModel vm,
                                                                                    int parentModelID,
                                                                                    int resolutionID,
                                                                                    ref int defResolutionID)
        {
	        APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "Start");
			// Stays null when the recorder lookup on the registered camera path returns nothing,
			// so the caller must handle a null result.
			CameraSettingManager.ResolutionInfo resolutionList = null;

			var strVersion = string.Empty;
	        if (vm.ParentDeviceInfo.OffLineFlag)
	        {
		        strVersion = RecorderSettingManager.Instance.GetRecorderLastVersion(vm.ParentDeviceInfo.ModelName).ToString(@"0.00", CultureInfo.CreateSpecificCulture(@"en-US"));
	        }
	        else
	        {
		        strVersion = vm.ParentDeviceInfo.Version;
	        }
	        if (vm.ParentDeviceInfo.EquipmentType == EquipmentSettingType.REGISTYED_NRCAM)
	        {
		        var modelId = GetRecorderModelIDForSetBin(vm.ParentDeviceInfo.ModelName);
		        var modelName = AdjustModelName(
			        modelId,
			        vm.SearchModelName,
			        vm.FourStreamMode);
		        // The pattern must be found before the list, because the list lookup takes it.
		        // GetImagePattern maps resolutionID to a pattern and writes a default resolution
		        // back through defResolutionID.
		        var imagePattern = CameraSettingManager.Instance.GetImagePattern(modelId, modelName,
		                                                                         resolutionID, (int) cType, strVersion,
		                                                                         ref defResolutionID);
		        var resInfo = CameraSettingManager.Instance.GetRecorderResolutionList(modelId, modelName,(int)cType,imagePattern,strVersion);

		        if (resInfo != null)
		        {
			        resolutionList = resInfo;
		        }
	        }
	        else
	        {
		        if (parentModelID != (int) ConstantManager.RecorderModelIDForSetBin.UNKOWN)
		        {
			        var modelName = AdjustModelName(
				        parentModelID,
				        vm.SearchModelName,
				        vm.FourStreamMode);
			        // For a known parent model the same two steps run with parentModelID itself
			        // instead of an ID derived from the parent name.
			        var imagePattern = CameraSettingManager.Instance.GetImagePattern(parentModelID, modelName,
			                                                                         resolutionID, (int) cType, strVersion,
			                                                                         ref defResolutionID);
			        resolutionList = CameraSettingManager.Instance.GetRecorderResolutionList(parentModelID, modelName,
			                                                                                 (int) cType, imagePattern,
			                                                                                 strVersion);
		        }
		        else
		        {
			        // An UNKOWN parent uses the catalog-name overloads; only the list lookup takes
			        // width and height.
			        var imagePattern = CameraSettingManager.Instance.GetImagePattern(dispCatalogName, (int)cType, resolutionID, ref defResolutionID);
			        resolutionList = CameraSettingManager.Instance.GetResolutionList(dispCatalogName, (int)cType, width, height, imagePattern);
		        }
	        }
	        return resolutionList;
        }

		/// <summary>
		/// GetResolutionTableImagePattern
		/// </summary>
		/// <param name="resolutionList">Resolution list</param>
		/// <param name="isStream1ResolutionDefault">flag</param>
		/// <param name="defResolutionID">Default resolution id</param>
		/// <param name="defImagePatternResolutionID">Default image pattern resolution id</param>
		/// <param name="selectedResolutionID">Selected resolution id</param>
		/// <returns>Result</returns>
		public static DataTable GetResolutionTableImagePattern(List<resolution> resolutionList,
		                                                       bool isStream1ResolutionDefault,
		                                                       int defResolutionID,
		                                                       int defImagePatternResolutionID,
		                                                       ref int selectedResolutionID)
		{
			APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "Start");
			// When stream 1 is on its default, the passed list is ignored and replaced by the
			// single resolution for defResolutionID. The selection is forced to that id even when
			// the lookup finds nothing and the table comes out empty.
			if (isStream1ResolutionDefault)
			{
				APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "Stream1Resoltion was default. Used ResolutionID=" + defResolutionID);
				resolutionList = new List<resolution>();
				var tmpResolution = CameraSettingManager.Instance.GetResolutionByID(defResolutionID);
				if (tmpResolution != null)
				{
					resolutionList.Add(tmpResolution);
				}
				selectedResolutionID = defResolutionID;
			}
			else
			{
				// resolutionList is read here, so it must be non-null whenever
				// isStream1ResolutionDefault is false.
				var selected = selectedResolutionID;
				// The passed list is kept. A selection not in it falls back to
				// defImagePatternResolutionID, which is not checked against the list: ids 1 and 2
				// with selection 5 give defImagePatternResolutionID.
				if (resolutionList.Where(data => data.id == selected).Count() == 0)
				{
					APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "Used default ResolutionID=" + defImagePatternResolutionID);
					selectedResolutionID = defImagePatternResolutionID;
				}
			}

			var resolutionTable = new DataTable();
			resolutionTable.Columns.Add(@"Text", typeof(string));
			resolutionTable.Columns.Add(@"Value", typeof(int));
			// Rows follow the list's own order; no sorting or deduplication is done.
			foreach (var item in resolutionList)
			{
				resolutionTable.Rows.Add(item.display, item.id);
			}

			return resolutionTable;
		}

        /// <summary>
        /// GetImagePatternCgiParam
        /// </summary>
        /// <param name="dispCatalogName">Disp catalog name</param>
        /// <param name="cType">C type</param>
        /// <param name="vm">Vm</param>
        /// <param name="parentModelID">Parent model id</param>
        /// <param name="resolutionID">Resolution id</param>
        /// <returns>Result</returns>
        public static Dictionary<string, string> GetImagePatternCgiParam(string dispCatalogName,
                                                                         CompressType cType,
                                                                         AdvancedSettingViewModel vm,
																		 int parentModelID,
                                                                         int resolutionID)
        {
            APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug,
                          "ModelName = " + dispCatalogName + ", Compress = " + cType + ", ResolutionID = " +
                          resolutionID);
            var cgiParamDic = new Dictionary<string, string>();
            string cgiParam = null;
            var defResoulutionID = 0;
	        var strVersion = string.Empty;
	        if (vm.ParentDeviceInfo.OffLineFlag)
	        {
		        strVersion = RecorderSettingManager.Instance.GetRecorderLastVersion(vm.ParentDeviceInfo.ModelName).ToString(@"0.00", CultureInfo.CreateSpecificCulture(@"en-US"));
	        }
	        else
	        {
		        strVersion = vm.ParentDeviceInfo.Version;
	        }
	        // The pattern comes from the same three-way source choice as the resolution lookups,
	        // and the manager then turns it into a query-style parameter string.
	        if (vm.ParentDeviceInfo.EquipmentType == EquipmentSettingType.REGISTYED_NRCAM)
	        {
		        var modelId = GetRecorderModelIDForSetBin(vm.ParentDeviceInfo.ModelName);
		        var modelName = AdjustModelName(
			        modelId,
			        vm.SearchModelName,
			        vm.FourStreamMode);
		        var imagePattern = CameraSettingManager.Instance.GetImagePattern(modelId, modelName,
		                                                                         resolutionID, (int) cType, strVersion,
		                                                                         ref defResoulutionID);
		        cgiParam = CameraSettingManager.Instance.GetImagePatternCgiParam(imagePattern);
	        }
	        else
	        {
		        if (parentModelID != (int) ConstantManager.RecorderModelIDForSetBin.UNKOWN)
		        {
			        var modelName = AdjustModelName(
				        parentModelID,
				        vm.SearchModelName,
				        vm.FourStreamMode);

			        var imagePattern = CameraSettingManager.Instance.GetImagePattern(parentModelID, modelName,
			                                                                         resolutionID, (int) cType, strVersion,
			                                                                         ref defResoulutionID);
			        cgiParam = CameraSettingManager.Instance.GetImagePatternCgiParam(imagePattern);
		        }
		        else
		        {
			        var imagePattern = CameraSettingManager.Instance.GetImagePattern(dispCatalogName, (int)cType,
			                                                                       resolutionID, ref defResoulutionID);

			        cgiParam = CameraSettingManager.Instance.GetImagePatternCgiParam(imagePattern);
		        }
	        }
	        // A null parameter string gives an empty dictionary.
	        if (cgiParam != null)
            {
                // Split on '&' and then on '=': a=1&b=2 gives a→1 and b→2, and c= gives c with an
                // empty value. A piece with no '=' or more than one, such as x or y=1=2, is
                // skipped; a key that appears twice makes Dictionary.Add throw.
                var splitAND = cgiParam.Split('&');
                foreach (var item in splitAND)
                {
                    var splitEqual = item.Split('=');
                    if (splitEqual.Length == 2)
                    {
                        cgiParamDic.Add(splitEqual[0], splitEqual[1]);
                    }
                }
            }

            return cgiParamDic;
        }

        /// <summary>
        /// GetRate
        /// </summary>
        /// <param name="dispCatalogName">Disp catalog name</param>
        /// <param name="cType">C type</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="selectedValue">Selected value</param>
        /// <param name="rateInfo">Rate info</param>
        /// <param name="def">Def</param>
        /// <returns>Result</returns>
        public static DataTable GetRate(string dispCatalogName,
                                        CompressType cType,
                                        int width,
                                        int height,
                                        ref int selectedValue,
                                        CameraSettingManager.RateInfo rateInfo = null,
                                        bool def = false)
        {
	        APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "SelectedValue = " + selectedValue);
            var data = new DataTable();
            data.Columns.Add(@"Text", typeof(string));
            data.Columns.Add(@"Value", typeof(int));

            // A supplied rateInfo is used as is; only a null one triggers a lookup by catalog
            // name, compression and size.
            var rateInfoTmp = rateInfo ??
                              CameraSettingManager.Instance.GetRateList(dispCatalogName, (int) cType, width, height);
            if (rateInfoTmp == null)
            {
                return data;
            }

            var selected = selectedValue;
            var found = false;
            foreach (var item in rateInfoTmp.ratelist)
            {
                data.Rows.Add(item.display, item.value);
                if (selected != item.value)
                {
                    continue;
                }
                selectedValue = selected;
                found = true;
            }
            // The default is applied only when def is true. Example: rates 1, 5 and 30 with
            // selection 10 leave selectedValue at defrate.value with def, or at 10 without def
            // even though no row has 10.
            if (def && !found)
            {
                selectedValue = rateInfoTmp.defrate.value;
            }
            return data;
        }

        /// <summary>
        /// GetQuality
        /// </summary>
        /// <param name="dispCatalogName">Disp catalog name</param>
        /// <param name="cType">C type</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="modelID">Model id</param>
        /// <param name="selectedValue">Selected value</param>
        /// <param name="quaInfo">Qua info</param>
        /// <returns>Result</returns>
        public static DataTable GetQuality(string dispCatalogName,
                                          CompressType cType,
                                          int width,
                                          int height,
                                          int modelID,
                                          ref int selectedValue,
                                          CameraSettingManager.QualityInfo quaInfo = null)
        {
            APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug,
                          "SelectedValue = " + selectedValue);
            // Unlike the other table builders, this returns null rather than an empty table here;
            // when no quality list is found it returns an empty table, so callers must handle
            // both.
            if (modelID == 0)
            {
                return null; // 0 のとき無効値
            }

            var data = new DataTable();
            data.Columns.Add(@"Text", typeof(string));
            data.Columns.Add(@"Value", typeof(int));
            var quaInfoTmp = quaInfo ??
                             CameraSettingManager.Instance.GetQualityList(dispCatalogName, (int) cType, width, height);
            if (quaInfoTmp == null)
            {
                return data;
            }

            var selected = selectedValue;
            var found = false;
            foreach (var item in quaInfoTmp.qualitylist)
            {
                data.Rows.Add(item.display, item.value);
                if (selected != item.value)
                {
                    continue;
                }
                selectedValue = selected;
                found = true;
            }
            // Unlike GetRate, the fallback to defquality happens whenever no row matches.
            if (!found)
            {
                selectedValue = quaInfoTmp.defquality.value;
            }
            return data;
        }

        /// <summary>
        /// GetJpegResolution
        /// </summary>
        /// <param name="catalogName">Catalog name</param>
        /// <param name="dispCatalogName">Disp catalog name</param>
        /// <param name="version">Version</param>
        /// <param name="equipmentType">Equipment type</param>
        /// <param name="compress">Compress</param>
        /// <param name="liveType">Live type</param>
        /// <param name="selectedValue">Selected value</param>
        /// <returns>Result</returns>
        public static DataTable GetJpegResolution(string catalogName,
		                                          string dispCatalogName,
		                                          string version,
		                                          EquipmentSettingType equipmentType,
		                                          CompressType compress,
		                                          AdvancedSettingViewModel.LiveTargetType liveType,
		                                          ref int selectedValue)
		{
			APLog.PrintEx(APLog.ApplicationIdentification.CYRETIX300, APLog.LogLevel.Debug, "SelectedValue = " + selectedValue);
			DataTable data = null;

			// Any compression other than Jpeg gets null, not an empty table.
			if (compress != CompressType.Jpeg)
			{
				return data;
			}

			// A table is built for a registered recorder camera only when its live target is JPEG,
			// and always for online or offline equipment; any other combination returns null.
			if ((equipmentType == EquipmentSettingType.REGISTYED_NRCAM &&
			     liveType == AdvancedSettingViewModel.LiveTargetType.JPEG)
			    ||
			    (equipmentType == EquipmentSettingType.ONLINE ||
			     equipmentType == EquipmentSettingType.OFFLINE))
			{
				data = new DataTable();
				data.Columns.Add("Text", typeof (string));
				data.Columns.Add("Value", typeof (int));

				Collection<ResolutionType> resolutionTypeCollection = new Collection<ResolutionType>();

				var defaultResolutionType = selectedValue;
				// Display texts come from the SettingMessageResource resources in this assembly;
				// GetString without a culture uses the current UI culture.
				var sm = new ResourceManager("Lorvolin.Bus.Asx.Gui.CYRETIX300AP.Properties.SettingMessageResource",
											 typeof(DeviceSettingAssistant).Assembly);
				var found = false;
				foreach (var item in resolutionTypeCollection)
				{
					// Keys are formatted with the invariant culture from the type's integer value,
					// so a type with value 2 reads EQP_CTL_RESOLUTIONTYPE_2.
					var key = string.Format(CultureInfo.InvariantCulture, "EQP_CTL_RESOLUTIONTYPE_{0}", (int)item);
					data.Rows.Add(sm.GetString(key), (int)item);
					if (defaultResolutionType == (int)item)
					{
						selectedValue = defaultResolutionType;
						found = true;
					}
				}
				// When nothing matched and exactly one type is offered, that type becomes the
				// selection; with more than one type, an unmatched selectedValue is left as
				// passed.
				if (resolutionTypeCollection.Count >= 1 && !found && resolutionTypeCollection.Count == 1)
				{
					selectedValue = (int)resolutionTypeCollection[0];
				}
			}
			return data;
		}
	}
}
