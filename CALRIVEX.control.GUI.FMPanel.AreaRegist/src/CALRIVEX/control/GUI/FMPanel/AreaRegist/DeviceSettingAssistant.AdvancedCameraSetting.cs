/*
 * Builds the choice lists and starting values that an advanced camera-settings view model needs.
 * It also has two small helpers: one logs a key/value map at DEBUG, the other adds an encode_type
 * entry to a CGI parameter map. GetAdvancedCameraSetting is the entry point. From the camera's
 * capability flags it fills the view model's DataTable lists through the Create...Items builders,
 * works out the per-stream resolution tables and then assigns default selections. The tables built
 * here share one shape, a string Text label and a Value column (int everywhere except the
 * control-period table), so a default only has a matching choice if it appears as a Value row.
 * Order inside the entry point matters: resolution is settled before the rotation list, and
 * FourStreamModeDefault is copied only after the fisheye/cropping mode default is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Lorvolin.Bus.Asx.Logic.Communication.Protocol;
using CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties;
using CALRIVEX.control.GUI.FMPanel.ConnectionDevice;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.SharedData;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.Logic.DeviceDataAccess;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.WebMessage;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using CALRIVEX.control.GUI.FMPanel.Genetec.Setting.GeneratesMessage;
using CALRIVEX.control.GUI.FMPanel.Genetec.Setting;
using Lorvolin.Bus.Asx.FW.Communication.ClientServer.Message;
using System.Data.SqlClient;
using Lorvolin.Bus.Asx.Base;
using Lorvolin.Bus.Asx.FW.SharedCommon.ExceptionManager;
using Lorvolin.Bus.Asx.FW.SharedDto;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    public static partial class DeviceSettingAssistant
    {
        /// <summary>
        /// Writes the map to the application log at DEBUG: one line with the entry count, then one
        /// "key : value" line per entry. The level check skips all string building when DEBUG is
        /// not writable. Any exception is caught and logged instead of thrown, including the
        /// ArgumentNullException that Enumerable.Count raises for a null map, so a logging failure
        /// never interrupts the caller.
        /// </summary>
        private static void OutputSetData(Dictionary<string, string> setdata)
        {
            try
            {
                if (APLog.CheckWritableApLogLevel(APLog.LogLevel.DEBUG))
                {
                    // This count line uses the "CYRETIX300" tag, while the per-entry lines and the
                    // error line use "DataModel".
                    APLog.PrintEx("CYRETIX300", APLog.LogLevel.DEBUG, "SetData : Count = " + setdata.Count());

                    // Entries come out in the dictionary's enumeration order, which Dictionary
                    // does not promise to match insertion order.
                    foreach (KeyValuePair<string, string> kv in setdata)
                    {
                        APLog.PrintEx("DataModel", APLog.LogLevel.DEBUG, kv.Key + " : " + kv.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallowing the exception here keeps logging problems out of the settings flow
                // that called this method.
                APLog.PrintEx("DataModel", APLog.LogLevel.DEBUG, "Error:" + ex);
            }
        }

        /// <summary>
        /// Adds "encode_type" under cgikey only when the model supports the H.265 function;
        /// otherwise the map is left untouched. cgiList must already hold an inner dictionary for
        /// cgikey, or the indexer throws KeyNotFoundException. That inner dictionary must not yet
        /// contain "encode_type", because Dictionary.Add throws ArgumentException on a duplicate
        /// key, so call this at most once per key.
        /// </summary>
        private static void SetCgiEncodeType(AdvancedSettingViewModel camData, string cgikey, ref Dictionary<string, Dictionary<string, string>> cgiList) 
        {
            // ï¿½`ï¿½ï¿½ï¿½Reï¿½ï¿½ï¿½ï¿½HEVCï¿½Î‰ï¿½ï¿½ï¿½ï¿½Jï¿½ï¿½ï¿½ï¿½(78131)
            if (CameraSettingManager.Instance.CheckH265Function(camData.SearchModelName, null))
            {
                // Worked case: CompressionTechnology equal to (int)CompressType.HEVC gives
                // encode_type "2", and any other value gives "1".
                if (camData.CompressionTechnology == (int)CompressType.HEVC)
                {
                    cgiList[cgikey].Add("encode_type", "2");
                }
                else
                {
                    cgiList[cgikey].Add("encode_type", "1");
                }
            }
        }

        /// <summary>
        /// ï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½İ’ï¿½ï¿½ï¿½æ“¾ï¿½ï¿½ï¿½ï¿½
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="reslist"></param>
        /// <param name="modelID"></param>
        /// <param name="isFishEye"></param>
        /// <param name="isCropping"></param>
        /// <param name="isFourStream"></param>
        /// <param name="isPanTiltFlip"></param>
        /// <param name="isMic"></param>
        public static void GetAdvancedCameraSetting(ref AdvancedSettingViewModel viewModel, out resolutionlist reslist, int modelID, CameraSettingManager.CamInfo info, bool isFishEye, bool isCropping, bool isFourStream, bool isPanTiltFlip, bool isMic, bool isQuoridor, bool isNonAdvancedVariableBitRate, bool isMaster = false)
        {
            // reslist starts null and stays null on the microphone path, where no resolution
            // lookup is done. Otherwise it ends as the generic list from GetAllResorution or, when
            // info is given and a model-specific lookup succeeds, as a list rebuilt from that
            // lookup. The view model is filled in two phases: first the choice tables for the
            // device kind, then default selections that run on every path.
            reslist = null;

            // OSDï¿½\ï¿½ï¿½
            if (!isMic)
            {
                // Only the OSD lists are created here. Their defaults (NONE, RightDown, NONE) are
                // assigned after both branches, so a microphone device also receives them.
                viewModel.OsdNameDispItem = CreateOpeNameDispItems();
                viewModel.OsdNameDispPosItem = CreateOpeNamePosItems();
                viewModel.TimeDispItem = CreateTimeDispItems();

                // FishEye4ï¿½ï¿½ï¿½Ê‚ÌUIï¿½Éİ’ï¿½
                if ((isFishEye || isCropping) && (isMaster == false))
                {
                    // Only a non-master fisheye or cropping camera gets a mode list. Its rows
                    // depend on model substrings, and an unmatched model gets an empty table.
                    viewModel.FourStreamModeItem = CreateFourStreamItems(viewModel.Model);
                }

                // ï¿½ğ‘œ“xï¿½ï¿½ï¿½æ“¾
                reslist = CameraSettingManager.Instance.GetAllResorution();
                // When info is null, reslist keeps the generic list fetched just above. The
                // model-specific lookup reads compression from DeviceInfo.CompressType, unlike the
                // later per-stream lookup, which reads CompressionTechnology.
                if (info != null)
                {
                    // ContainModeï¿½æ“¾ï¿½ï¿½Mpeg4ï¿½^ï¿½Cï¿½vï¿½Jï¿½ï¿½ï¿½p
                    // H264ï¿½É‚ÍmaxResolution, minResolutionï¿½Í‚È‚ï¿½
                    //ï¿½}ï¿½ï¿½ï¿½`ï¿½Zï¿½ï¿½ï¿½Tï¿½Jï¿½ï¿½ï¿½p
                    CameraSettingManager.ResolutionInfo resolutioninfo = GetMpegH264ResolutionList(viewModel.SearchModelName,
                                                            (CompressType)viewModel.DeviceInfo.CompressType,
                                                            0, 0, viewModel, modelID);

                    // A null lookup result leaves reslist as the generic list and info unchanged.
                    if (resolutioninfo != null)
                    {
                        // The lookup's default and list are also written back into
                        // info.resolution, but only when that member exists. reslist is rebuilt
                        // either way.
                        if (info.resolution != null)
                        {
                            info.resolution.defresolution = resolutioninfo.defresolution;
                            info.resolution.resolutionlist = resolutioninfo.resolutionlist;
                        }

                        reslist = new resolutionlist();
                        // resolutioninfo.defresolution must be non-null here. Its id becomes the
                        // default used to pick Stream1Resolution below.
                        reslist.defaultid = resolutioninfo.defresolution.id;
                        reslist.resolution = resolutioninfo.resolutionlist;
                    }
                }

                // Resolution tables are rebuilt only when some list is available; otherwise the
                // stream resolution tables keep whatever the view model already held.
                if (reslist != null)
                {
                    // Streams 1 and 2 always get fresh Text/Value tables. Streams 3 and 4 get them
                    // only for four-stream cameras, so for other cameras those tables stay as they
                    // were on entry.
                    viewModel.Stream1ResolutionItem = new DataTable();
                    viewModel.Stream1ResolutionItem.Columns.Add("Text", typeof(string));
                    viewModel.Stream1ResolutionItem.Columns.Add("Value", typeof(int));
                    viewModel.Stream2ResolutionItem = new DataTable();
                    viewModel.Stream2ResolutionItem.Columns.Add("Text", typeof(string));
                    viewModel.Stream2ResolutionItem.Columns.Add("Value", typeof(int));

                    // 4ï¿½ï¿½ï¿½ï¿½ï¿½[ï¿½Jï¿½ï¿½ï¿½fï¿½ï¿½ï¿½Ììê‡
                    if (isFourStream == true)
                    {
                        viewModel.Stream3ResolutionItem = new DataTable();
                        viewModel.Stream3ResolutionItem.Columns.Add("Text", typeof(string));
                        viewModel.Stream3ResolutionItem.Columns.Add("Value", typeof(int));
                        viewModel.Stream4ResolutionItem = new DataTable();
                        viewModel.Stream4ResolutionItem.Columns.Add("Text", typeof(string));
                        viewModel.Stream4ResolutionItem.Columns.Add("Value", typeof(int));
                    }
                    // Every resolution becomes a Stream 1 row, but Stream1Resolution is set only
                    // when an id equals defaultid; if none matches, it keeps its earlier value.
                    // Example: ids 1, 2 and 3 with defaultid 2 give three rows and
                    // Stream1Resolution 2.
                    foreach (resolution res in reslist.resolution)
                    {
                        if (res.id == reslist.defaultid)
                        {
                            viewModel.Stream1Resolution = res.id;
                        }

                        viewModel.Stream1ResolutionItem.Rows.Add(new object[] { res.display, res.id});
                    } 
                    
                    // Master path: Streams 2 to 4 offer the same full list as Stream 1 and default
                    // to the same id. Streams 3 and 4 are filled only when isFourStream is true,
                    // because only then do their tables exist.
                    if (isMaster == true)
                    {
                        // ï¿½}ï¿½[ï¿½Jï¿½ï¿½ï¿½fï¿½ï¿½ï¿½Ìê‡
                        foreach (resolution res in reslist.resolution)
                        {
                            if (res.id == reslist.defaultid)
                            {
                                viewModel.Stream2Resolution = res.id;
                                if (isFourStream == true)
                                {
                                    viewModel.Stream3Resolution = res.id;
                                    viewModel.Stream4Resolution = res.id;
                                }
                            }

                            // Rows are added for every resolution, not just the default, so each
                            // stream's list mirrors Stream 1's exactly.
                            viewModel.Stream2ResolutionItem.Rows.Add(new object[] { res.display, res.id });
                            if (isFourStream == true)
                            {
                                viewModel.Stream3ResolutionItem.Rows.Add(new object[] { res.display, res.id });
                                viewModel.Stream4ResolutionItem.Rows.Add(new object[] { res.display, res.id });
                            }
                        }
                    }
                    else
                    {
                        /* ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½@ï¿½\ 4st P(2) for R1 ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½4ï¿½Íƒfï¿½tï¿½Hï¿½ï¿½ï¿½gï¿½ï¿½ï¿½[ï¿½hï¿½ï¿½ï¿½ï¿½Ìê‡ï¿½É‚ï¿½ï¿½ï¿½B */
                        /* ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½@ï¿½\ 4st P(2) for R1 ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½2ï¿½Æƒgï¿½ï¿½ï¿½gï¿½ï¿½ï¿½Ìƒï¿½ï¿½Wï¿½ï¿½ï¿½[ï¿½Xï¿½ÌˆÍ‚ï¿½ï¿½ï¿½ï¿½Oï¿½ï¿½ï¿½Ì‚Ìİ’ï¿½ï¿½Lï¿½ï¿½(BugNo.238951) */
                        /* ï¿½ğ‘œ“xï¿½İ’ï¿½ï¿½ï¿½Ü‚ï¿½Ü‚ÙŠÔˆá‚¦ï¿½Ä‚ï¿½ï¿½Ü‚ï¿½ï¿½ï¿½(BugNo.238951) */
                        viewModel.Stream1ResolutionDefault = -1;
                        // These -1 values serve as each stream's default in the calls below.
                        // Because Stream1ResolutionDefault is also -1, the Stream 1 comparison
                        // passed below is true only if Stream1Resolution is itself -1.
                        viewModel.Stream2ResolutionDefault = -1;
                        viewModel.Stream3ResolutionDefault = -1;
                        viewModel.Stream4ResolutionDefault = -1;

                        int defstreamId = 0;
                        // Non-master path: a second lookup keyed on CompressionTechnology and the
                        // Stream1Resolution chosen above supplies the list offered to the other
                        // streams and writes a default stream id into defstreamId. It must
                        // therefore stay after the Stream 1 loop.
                        CameraSettingManager.ResolutionInfo infoH264 = GetMpegH264ResolutionListImagePattern(viewModel.SearchModelName,
                                                                (CompressType)viewModel.CompressionTechnology,
                                                                0, 0, viewModel, modelID,
                                                                viewModel.Stream1Resolution, ref defstreamId);

                        // C# cannot pass a property by ref, so the current value travels through
                        // the local temp. Whatever the helper leaves in temp becomes the stream's
                        // selection.
                        int temp = viewModel.Stream2Resolution;
                        // The flag argument is true only when Stream1Resolution equals its -1
                        // default and FourStreamMode equals FourStreamModeDefault.
                        // FourStreamModeDefault is assigned later in this method, so here it still
                        // holds the value the view model had on entry. Example: Stream1Resolution
                        // 2 makes the flag false whatever the mode.
                        viewModel.Stream2ResolutionItem = GetResolutionTableImagePattern(infoH264.resolutionlist,
                                                            (viewModel.Stream1Resolution == viewModel.Stream1ResolutionDefault) &&
                                                            (viewModel.FourStreamMode == viewModel.FourStreamModeDefault),
                                                            viewModel.Stream2ResolutionDefault,
                                                            defstreamId,
                                                            ref temp);
                        viewModel.Stream2Resolution = temp;

                        // Streams 3 and 4 repeat the Stream 2 pattern with the same list and
                        // defstreamId, each keeping its own current value through temp.
                        if (isFourStream == true)
                        {
                            temp = viewModel.Stream3Resolution;
                            viewModel.Stream3ResolutionItem = GetResolutionTableImagePattern(infoH264.resolutionlist,
                                                                (viewModel.Stream1Resolution == viewModel.Stream1ResolutionDefault) &&
                                                                (viewModel.FourStreamMode == viewModel.FourStreamModeDefault),
                                                                viewModel.Stream3ResolutionDefault,
                                                                defstreamId,
                                                                ref temp);
                            viewModel.Stream3Resolution = temp;

                            temp = viewModel.Stream4Resolution;
                            viewModel.Stream4ResolutionItem = GetResolutionTableImagePattern(infoH264.resolutionlist,
                                                                (viewModel.Stream1Resolution == viewModel.Stream1ResolutionDefault) &&
                                                                (viewModel.FourStreamMode == viewModel.FourStreamModeDefault),
                                                                viewModel.Stream4ResolutionDefault,
                                                                defstreamId,
                                                                ref temp);
                            viewModel.Stream4Resolution = temp;
                        }
                    }

                }

                // Mode, bit-rate, control-period and client-rate lists for Streams 1 and 2 are
                // built for every non-microphone camera. isNonAdvancedVariableBitRate only removes
                // the AdvancedVariableBitRate row from the mode lists.
                viewModel.StreamingMode1Item = CreateStreamingMode1Items(isNonAdvancedVariableBitRate);
                viewModel.Stream1MaxBitRateItem = CreateStream1MaxBitRateItems();
                viewModel.Stream1ControlPeriodItem = CreateStream1ControlPeriodItems();
                viewModel.Stream1ClientMaxBitRateItem = CreateStream1ClientMaxBitRateItems();

                viewModel.StreamingMode2Item = CreateStreamingMode2Items(isNonAdvancedVariableBitRate);
                viewModel.Stream2MaxBitRateItem = CreateStream2MaxBitRateItems();
                viewModel.Stream2ControlPeriodItem = CreateStream2ControlPeriodItems();
                viewModel.Stream2ClientMaxBitRateItem = CreateStream2ClientMaxBitRateItems();

                // 4ï¿½ï¿½ï¿½ï¿½ï¿½[ï¿½Jï¿½ï¿½ï¿½fï¿½ï¿½ï¿½Ìê‡
                if (isFourStream == true)
                {
                    // Stream 3 and 4 lists exist only for four-stream cameras, yet the matching
                    // default values near the end are set for every camera.
                    viewModel.StreamingMode3Item = CreateStreamingMode3Items(isNonAdvancedVariableBitRate);
                    viewModel.Stream3MaxBitRateItem = CreateStream3MaxBitRateItems();
                    viewModel.Stream3ControlPeriodItem = CreateStream3ControlPeriodItems();
                    viewModel.Stream3ClientMaxBitRateItem = CreateStream3ClientMaxBitRateItems();

                    viewModel.StreamingMode4Item = CreateStreamingMode4Items(isNonAdvancedVariableBitRate);
                    viewModel.Stream4MaxBitRateItem = CreateStream4MaxBitRateItems();
                    viewModel.Stream4ControlPeriodItem = CreateStream4ControlPeriodItems();
                    viewModel.Stream4ClientMaxBitRateItem = CreateStream4ClientMaxBitRateItems();
                }

                if (isPanTiltFlip == true)
                {
                    // The flip list and its On default, set near the end, are both limited to
                    // isPanTiltFlip cameras. For other cameras PanTiltFlipItem and PanTiltFlip are
                    // left as they were.
                    viewModel.PanTiltFlipItem = CreatePanTiltFlipItems();
                }

                viewModel.RefreshIntervalItem = CreateRefreshIntervalItems();

                // ï¿½Aï¿½xï¿½ï¿½ï¿½[ï¿½Xï¿½Aï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½İ’ï¿½ï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½Aï¿½Aï¿½ï¿½ï¿½ï¿½Cï¿½^ï¿½ï¿½ï¿½Oï¿½tï¿½Hï¿½[ï¿½ï¿½ï¿½Rï¿½ï¿½ï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½iï¿½ğ‘œ“xï¿½İ’èï¿½ÊFï¿½Aï¿½xï¿½ï¿½ï¿½[ï¿½Xï¿½Aï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½Aï¿½Aï¿½Xï¿½yï¿½Nï¿½gï¿½Aï¿½Aï¿½ï¿½ï¿½ï¿½Cï¿½^ï¿½ï¿½ï¿½Oï¿½tï¿½Hï¿½[ï¿½ï¿½ï¿½Rï¿½ï¿½ï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½j
                if ((isQuoridor == false) && (isFishEye == false))
                {
                    // Installation-method choices are offered only when the camera is neither
                    // isQuoridor nor fisheye. InstallationMethod is still defaulted to Method_Wall
                    // for every camera at the end.
                    viewModel.InstallationMethodItem = CreateInstallationMethodItems();
                }

                // ï¿½Aï¿½xï¿½ï¿½ï¿½[ï¿½Xï¿½Aï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½İ’ï¿½ï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½Aï¿½Aï¿½ï¿½ï¿½ï¿½Cï¿½^ï¿½ï¿½ï¿½Oï¿½tï¿½Hï¿½[ï¿½ï¿½ï¿½Rï¿½ï¿½ï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½oï¿½[ï¿½Ì‰ï¿½ï¿½ï¿½ï¿½Ì’lï¿½lï¿½ï¿½ï¿½oï¿½ï¿½iï¿½ğ‘œ“xï¿½İ’èï¿½ÊFï¿½Aï¿½xï¿½ï¿½ï¿½[ï¿½Xï¿½Aï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½Aï¿½Aï¿½ï¿½ï¿½ï¿½Cï¿½^ï¿½ï¿½ï¿½Oï¿½tï¿½Hï¿½[ï¿½ï¿½ï¿½Rï¿½ï¿½ï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½oï¿½[ï¿½j
                if (isQuoridor == true)
                {
                    // The rotation list depends on Stream1Resolution, so this must stay after the
                    // resolution block. The builder reports its default through defimgRotation,
                    // which starts at 0 and is copied into ImageRotation.
                    int defimgRotation = 0;
                    viewModel.ImageRotationItem = CreateImageRotationItems(viewModel.Stream1Resolution, ref defimgRotation);
                    viewModel.ImageRotation = defimgRotation;
                }

                // Built for every non-microphone camera; its Level2 default is assigned after the
                // branches.
                viewModel.SuperDynamic_WideDynamicItem = CreateSuperDynamic_WideDynamicItems();

                // ï¿½Aï¿½xï¿½ï¿½ï¿½[ï¿½Xï¿½Aï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½İ’ï¿½ï¿½ï¿½ï¿½Iï¿½eï¿½ï¿½ï¿½Ê‚ÌJï¿½ï¿½ï¿½ï¿½
                if (viewModel.Model.Contains("S1110") ||
                    viewModel.Model.Contains("S1111") ||
                    viewModel.Model.Contains("S1112") ||
                    viewModel.Model.Contains("S1130") ||
                    viewModel.Model.Contains("S1131") ||
                    viewModel.Model.Contains("S1132") ||
                    viewModel.Model.Contains("S1432") ||
                    viewModel.Model.Contains("S1510") ||
                    viewModel.Model.Contains("S1511") ||
                    viewModel.Model.Contains("S1531") ||
                    viewModel.Model.Contains("S2110") ||
                    viewModel.Model.Contains("S2111") ||
                    viewModel.Model.Contains("S2130") ||
                    viewModel.Model.Contains("S2131") ||
                    viewModel.Model.Contains("S2132") ||
                    viewModel.Model.Contains("S2211") ||
                    viewModel.Model.Contains("S2231") ||
                    viewModel.Model.Contains("S2511") ||
                    viewModel.Model.Contains("S2531") ||
                    viewModel.Model.Contains("S2532") ||
                    viewModel.Model.Contains("X6511") ||
                    viewModel.Model.Contains("X6531") ||
                    viewModel.Model.Contains("S6110") ||
                    viewModel.Model.Contains("S6111") ||
                    viewModel.Model.Contains("S6130") ||
                    viewModel.Model.Contains("S6131") ||
                    viewModel.Model.Contains("S6530") ||
                    viewModel.Model.Contains("S4150") ||
                    viewModel.Model.Contains("S4550") ||
                    viewModel.Model.Contains("S4550L") ||
                    viewModel.Model.Contains("S4550LM") ||
                    FishEyeCameraManager.Instance.Is9mXSeriesFisheyeCamera(viewModel.Model) ||
                    Fixed5MCameraCommon.isFixed5MCamera(viewModel.Model) ||
                    MultiSensorCameraCommon.IsMultiSensorCamera(viewModel.Model) ||
                    CompactDomeCameraCommon.IsCompactDomeCamera(viewModel.Model))
                {
                    // Models matched by substring in the condition above get a null
                    // dark-correction list, although DarkCorrection is still defaulted to Off
                    // later. Contains matches anywhere in the name, and a null Model would throw
                    // NullReferenceException here.
                    viewModel.DarkCorrectionItem = null;
                }
                else
                {
                    viewModel.DarkCorrectionItem = CreateDarkCorrectionItems();
                }

                // These operation lists are built for every non-microphone camera, whatever the
                // model.
                viewModel.LumpDispItem = CreateLumpDispItems();
                viewModel.BackLightCorrectionItem = CreateBackLightCorrectionItems();
                viewModel.AmountOfLightControlItem = CreateAmountOfLightControlItems();
                viewModel.AutoSlowShutterItem = CreateSlowShutterItems();
                viewModel.SwitchingBlackAndWhiteItem = CreateSwitchingBlackAndWhiteItems();
                viewModel.VmdAlarmItem = CreateVmdAlarmItems();
                viewModel.VmdSensitivityItem = CreateVmdSensitivityItems();

                if (isMaster == true)
                {
                    // A master camera gets microphone sensitivity choices alongside its video
                    // lists; other video cameras do not.
                    viewModel.MicSensitivityItem = CreateMicSensitivityItems();
                }

                // Smart coding choices are built inline with the same Text/Value shape. Two rows,
                // with IOData (the first) as the selected value.
                viewModel.SmartCodingItem = new DataTable();
                viewModel.SmartCodingItem.Columns.Add("Text", typeof(string));
                viewModel.SmartCodingItem.Columns.Add("Value", typeof(int));
                viewModel.SmartCodingItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0048, (int)ADVANCED_SETTING_SETUP_RECORDING.IOData }); // "IO Data Low"
                viewModel.SmartCodingItem.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0049, (int)ADVANCED_SETTING_SETUP_RECORDING.IOControl }); // "IO Control Low"
                viewModel.SmartCoding = (int)ADVANCED_SETTING_SETUP_RECORDING.IOData;
            }
            else
            {
                // ï¿½}ï¿½Cï¿½Nï¿½Zï¿½ï¿½ï¿½Xï¿½Ìİ’ï¿½ï¿½\ï¿½ï¿½
                viewModel.MicSensitivityItem = CreateMicSensitivityItems();
            }

            // ï¿½fï¿½tï¿½Hï¿½ï¿½ï¿½gï¿½lï¿½ÌƒZï¿½bï¿½g
            viewModel.OsdNameDisp = (int)ADVANCED_SETTING_CAMERA_REGISTER.NONE; // "None"
            // From here to the end, assignments run on both paths, so a microphone device also
            // receives video defaults such as stream bit rates and OSD settings.
            viewModel.OsdName = string.Empty;
            viewModel.OsdNameDispPos = (int)ADVANCED_SETTING_CAMERA_REGISTER.RightDown; // "RightDown"
            viewModel.TimeDisp = (int)ADVANCED_SETTING_CAMERA_REGISTER.NONE; // "None"

            if (isFishEye || isCropping)
            {
                // Single is forced only for fisheye or cropping cameras, and every non-empty list
                // from CreateFourStreamItems contains a Single row. Other cameras keep their
                // incoming FourStreamMode, which is then captured as its default.
                viewModel.FourStreamMode = (int)ADVANCED_SETTING_DETAIL_MODE.Single; // "Single"
            }

            // ï¿½bï¿½gï¿½ï¿½ï¿½[ï¿½Pï¿½Oï¿½Ì’lï¿½ğ«‚ï¿½
            viewModel.FourStreamModeDefault = viewModel.FourStreamMode;

            // Each stream default matches a row in its list. VBR is present whether or not
            // AdvancedVariableBitRate is offered, BitRate4Mbps is one of three bit-rate rows,
            // ControlPeriod24 is a control-period row, and 1024 matches the "1024kbps*" row.
            viewModel.StreamingMode1 = (int)ADVANCED_SETTING_DETAIL_MODE.VBR;    // "VBR"
            viewModel.Stream1MaxBitRate = (int)ADVANCED_SETTING_DETAIL_BIT_RATE.BitRate4Mbps;     // "BitRate4Mbps"
            viewModel.Stream1ControlPeriod = (int)AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod24; // "ControlPeriod24"
            viewModel.Stream1ClientMaxBitRate = 1024;

            viewModel.StreamingMode2 = (int)ADVANCED_SETTING_DETAIL_MODE.VBR;    // "VBR"
            viewModel.Stream2MaxBitRate = (int)ADVANCED_SETTING_DETAIL_BIT_RATE.BitRate4Mbps;     // "BitRate4Mbps"
            viewModel.Stream2ControlPeriod = (int)AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod24; // "ControlPeriod24"
            viewModel.Stream2ClientMaxBitRate = 1024;

            // 4 ï¿½ï¿½ï¿½ï¿½ï¿½[ï¿½Jï¿½ï¿½ï¿½fï¿½ï¿½ï¿½Ìê‡
            viewModel.StreamingMode3 = (int)ADVANCED_SETTING_DETAIL_MODE.VBR;
            // Stream 3 and 4 values are assigned even for cameras without four streams, whose
            // tables were not built above.
            viewModel.Stream3MaxBitRate = (int)ADVANCED_SETTING_DETAIL_BIT_RATE.BitRate4Mbps;
            viewModel.Stream3ControlPeriod = (int)AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod24;
            viewModel.Stream3ClientMaxBitRate = 1024;

            viewModel.StreamingMode4 = (int)ADVANCED_SETTING_DETAIL_MODE.VBR;
            viewModel.Stream4MaxBitRate = (int)ADVANCED_SETTING_DETAIL_BIT_RATE.BitRate4Mbps;
            viewModel.Stream4ControlPeriod = (int)AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod24;
            viewModel.Stream4ClientMaxBitRate = 1024;

            viewModel.RefreshInterval = (int)ADVANCED_SETTING_DETAIL_REFRESH.RefreshInterval2;   // "RefreshInterval2"
            
            // ï¿½Aï¿½xï¿½ï¿½ï¿½[ï¿½Xï¿½Aï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½İ’ï¿½ï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½Aï¿½Aï¿½ï¿½ï¿½ï¿½Cï¿½^ï¿½ï¿½ï¿½Oï¿½İ’ï¿½ï¿½Lï¿½ï¿½ï¿½Aï¿½Aï¿½Xï¿½yï¿½Nï¿½gï¿½Aï¿½Aï¿½ï¿½ï¿½ï¿½Cï¿½^ï¿½ï¿½ï¿½Oï¿½Ìİ’ï¿½Ç‰ï¿½ RC0192(MT7329)ï¿½I
            viewModel.InstallationMethod = (int)ADVANCED_SETTING_DETAIL_INSTALLATIONMETHOD.Method_Wall;   // "Method_Wall"

            // ï¿½ï¿½ï¿½Eï¿½ï¿½ï¿½]ï¿½ï¿½ï¿½İŒï¿½ï¿½Ìåï¿½p/ï¿½ßï¿½_
            if (isPanTiltFlip == true)
            {
                // The On default is applied only together with the flip list built earlier.
                viewModel.PanTiltFlip = (int)ADVANCED_SETTING_DETAIL_PAN_TILT_FLIP.On;
            }

            // ï¿½Aï¿½xï¿½ï¿½ï¿½[ï¿½Xï¿½Aï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½İ’ï¿½ï¿½Iï¿½eï¿½ï¿½ï¿½Ê‚ÌJï¿½ï¿½ï¿½ï¿½
            viewModel.SuperDynamic_WideDynamic = (int)ADVANCED_SETTING_CAMERA_OPERATION.Level2;    // "Level2"
            // DarkCorrection is Off even for models whose DarkCorrectionItem was set to null.
            viewModel.DarkCorrection = (int)ADVANCED_SETTING_CAMERA_OPERATION.Off;    // "Off"
            viewModel.LumpDisp = (int)ADVANCED_SETTING_CAMERA_OPERATION.Off;    // "Off"
            viewModel.BackLightCorrection = (int)ADVANCED_SETTING_CAMERA_OPERATION.Off;    // "Off"
            viewModel.AmountOfLightControl = (int)ADVANCED_SETTING_CAMERA_OPERATION.Off;    // "Off"
            viewModel.AutoSlowShutter = (int)ADVANCED_SETTING_CAMERA_OPERATION.On;     // "On"
            viewModel.SwitchingBlackAndWhite = (int)ADVANCED_SETTING_CAMERA_OPERATION.Automatic;     // "Automatic"
            viewModel.VmdAlarm = 0;
            viewModel.VmdSensitivity = (int)VMD_Sensitivity.Normal; // "Normal"
            // MicSensitivity defaults to Off on every path, including video cameras that received
            // no microphone list.
            viewModel.MicSensitivity = (int)MICSENSITIVITY.Off;
        }

        /// <summary>
        /// OSDï¿½\ï¿½ï¿½ï¿½ï¿½ï¿½n
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateOpeNameDispItems()
        {
            // Two rows, NONE then CapName. NONE is the default assigned in
            // GetAdvancedCameraSetting.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0013, (int)ADVANCED_SETTING_CAMERA_REGISTER.NONE }); // "None"
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0014, (int)ADVANCED_SETTING_CAMERA_REGISTER.CapName }); // "CapName"
            return table;
        }

        /// <summary>
        /// OSDï¿½\ï¿½ï¿½ï¿½ï¿½ï¿½nï¿½iï¿½ï¿½ï¿½Ô‚Ö’Ç‰ï¿½ï¿½j
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateTimeDispItems()
        {
            // Three rows: NONE, Date and DateTime. The NONE label uses the same resource key as in
            // the name-display list.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0013, (int)ADVANCED_SETTING_CAMERA_REGISTER.NONE }); // "None"
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0015, (int)ADVANCED_SETTING_CAMERA_REGISTER.Date }); // "Date"
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0016, (int)ADVANCED_SETTING_CAMERA_REGISTER.DateTime }); // "DateTime"
            return table;
        }

        /// <summary>
        /// OSDï¿½\ï¿½ï¿½ï¿½Ê’uï¿½nï¿½iï¿½ï¿½ï¿½Ô‚Ö’Ç‰ï¿½ï¿½j
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateOpeNamePosItems()
        {
            // Six position rows whose labels come from SettingMessageResource rather than
            // SettingResource. RightDown is the first row and the default. Rows keep insertion
            // order, so this sequence, not the enum values, sets the order of the choices.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            table.Rows.Add(new object[] { SettingMessageResource.SYS_CTL_BASIC_TEXT_SET_POSITION_0, (int)ADVANCED_SETTING_CAMERA_REGISTER.RightDown }); // "ï¿½Eï¿½ï¿½"
            table.Rows.Add(new object[] { SettingMessageResource.SYS_CTL_BASIC_TEXT_SET_POSITION_3, (int)ADVANCED_SETTING_CAMERA_REGISTER.LeftUp }); // "ï¿½ï¿½ï¿½ï¿½"
            table.Rows.Add(new object[] { SettingMessageResource.SYS_CTL_BASIC_TEXT_SET_POSITION_1, (int)ADVANCED_SETTING_CAMERA_REGISTER.Low }); // "ï¿½ï¿½ï¿½ï¿½"
            table.Rows.Add(new object[] { SettingMessageResource.SYS_CTL_BASIC_TEXT_SET_POSITION_4, (int)ADVANCED_SETTING_CAMERA_REGISTER.Center }); // "ï¿½^ï¿½ñ’†‰ï¿½(2016/08/04ï¿½ï¿½ï¿½İ’lï¿½Cï¿½ï¿½)"
            table.Rows.Add(new object[] { SettingMessageResource.SYS_CTL_BASIC_TEXT_SET_POSITION_2, (int)ADVANCED_SETTING_CAMERA_REGISTER.LeftDowni }); // "ï¿½Eï¿½ï¿½"
            table.Rows.Add(new object[] { SettingMessageResource.SYS_CTL_BASIC_TEXT_SET_POSITION_5, (int)ADVANCED_SETTING_CAMERA_REGISTER.RightUp }); // "ï¿½ï¿½ï¿½ï¿½"
            return table;
        }

        /// <summary>
        /// ï¿½tï¿½Bï¿½bï¿½Vï¿½ï¿½ï¿½Cï¿½Aï¿½Nï¿½Xï¿½Aï¿½}ï¿½ï¿½ï¿½`ï¿½Zï¿½ï¿½ï¿½Tï¿½Jï¿½ï¿½ï¿½ï¿½ï¿½ï¿½4ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½İ’ï¿½Aï¿½Vï¿½ï¿½ï¿½ŞÛ‚ÉƒIï¿½ï¿½ï¿½Wï¿½iï¿½ï¿½ï¿½}ï¿½ï¿½ï¿½`ï¿½Zï¿½ï¿½ï¿½Tï¿½Jï¿½ï¿½ï¿½ÍAï¿½ï¿½ï¿½ï¿½ï¿½iï¿½ÉH264ï¿½iMulti Streaming H.264ï¿½jï¿½Ì‚Ì‚İ‘Î‰ï¿½
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateFourStreamItems(string modelName)
        {
            // Picks the mode rows by model substring, testing the branches in order so the first
            // match wins. A name that matches none gets an empty table that still has both
            // columns. modelName must not be null, since Contains would throw.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            // First group: nine rows from Single through PTOnly4.
            if (modelName.Contains("SFN480") || modelName.Contains("SFV481") || FishEyeCameraManager.Instance.Is9mXSeriesFisheyeCamera(modelName))
            {
                // 4st P(2) Rev.11 ï¿½tï¿½Bï¿½bï¿½Vï¿½ï¿½ï¿½Cï¿½Aï¿½Nï¿½Xï¿½Aï¿½}ï¿½ï¿½ï¿½`ï¿½Zï¿½ï¿½ï¿½Tï¿½Jï¿½ï¿½ï¿½Aï¿½Tï¿½[ï¿½oï¿½Jï¿½ï¿½ï¿½ï¿½tace4ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½ä—p
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0001, (int)ADVANCED_SETTING_DETAIL_MODE.Single }); // "Single"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0002, (int)ADVANCED_SETTING_DETAIL_MODE.PanormaTablet }); // "PanormaTablet"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0003, (int)ADVANCED_SETTING_DETAIL_MODE.Panorama });           // "Panoram"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0004, (int)ADVANCED_SETTING_DETAIL_MODE.Normal });            // "Normal"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0005, (int)ADVANCED_SETTING_DETAIL_MODE.PanelTile2 });       // "Panel(tile2)"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0006, (int)ADVANCED_SETTING_DETAIL_MODE.PanelTile3In1 });    // "Panel(tile3+1)"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0007, (int)ADVANCED_SETTING_DETAIL_MODE.POV4 });             // "4POV"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0008, (int)ADVANCED_SETTING_DETAIL_MODE.Handy4 });           // "Handy4"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0009, (int)ADVANCED_SETTING_DETAIL_MODE.PTOnly4 });          // "PTOnly4"
            }
            else if (modelName.Contains("SF438") || modelName.Contains("SF448") || modelName.Contains("SW458"))
            {
                // 4st P(2) Rev.11 ï¿½tï¿½Bï¿½bï¿½Vï¿½ï¿½ï¿½Cï¿½Aï¿½Nï¿½Xï¿½Aï¿½}ï¿½ï¿½ï¿½`ï¿½Zï¿½ï¿½ï¿½Tï¿½Jï¿½ï¿½ï¿½Aï¿½Tï¿½[ï¿½oï¿½Jï¿½ï¿½ï¿½ï¿½tace4ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½ä—p
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0001, (int)ADVANCED_SETTING_DETAIL_MODE.Single }); // "Single"
                // Second group: seven rows, the first group's list without Panorama and Normal.
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0002, (int)ADVANCED_SETTING_DETAIL_MODE.PanormaTablet }); // "PanormaTablet"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0005, (int)ADVANCED_SETTING_DETAIL_MODE.PanelTile2 });       // "Panel(tile2)"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0006, (int)ADVANCED_SETTING_DETAIL_MODE.PanelTile3In1 });    // "Panel(tile3+1)"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0007, (int)ADVANCED_SETTING_DETAIL_MODE.POV4 });             // "4POV"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0008, (int)ADVANCED_SETTING_DETAIL_MODE.Handy4 });           // "Handy4"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0009, (int)ADVANCED_SETTING_DETAIL_MODE.PTOnly4 });          // "PTOnly4"
            }
            else if (modelName.Contains("S4150") || modelName.Contains("S4550") || modelName.Contains("S4550L") || modelName.Contains("S4550LM"))
            {
                // ï¿½ï¿½Mï¿½fï¿½ï¿½ï¿½ï¿½ï¿½ï¿½UIï¿½\ï¿½ï¿½
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0001, (int)ADVANCED_SETTING_DETAIL_MODE.Single }); // "Single"
                // Third group: the same nine rows, in the same order, as the first group.
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0002, (int)ADVANCED_SETTING_DETAIL_MODE.PanormaTablet }); // "PanormaTablet"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0003, (int)ADVANCED_SETTING_DETAIL_MODE.Panorama });           // "Panoram"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0004, (int)ADVANCED_SETTING_DETAIL_MODE.Normal });            // "Normal"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0005, (int)ADVANCED_SETTING_DETAIL_MODE.PanelTile2 });       // "Panel(tile2)"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0006, (int)ADVANCED_SETTING_DETAIL_MODE.PanelTile3In1 });    // "Panel(tile3+1)"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0007, (int)ADVANCED_SETTING_DETAIL_MODE.POV4 });             // "4POV"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0008, (int)ADVANCED_SETTING_DETAIL_MODE.Handy4 });           // "Handy4"
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0009, (int)ADVANCED_SETTING_DETAIL_MODE.PTOnly4 });          // "PTOnly4"
            }
            else if (modelName.Contains("SFV781") || modelName.Contains("SPV781") || modelName.Contains("V1170"))
            {
                // 4st Rev.11 ï¿½tï¿½Bï¿½bï¿½Vï¿½ï¿½ï¿½Cï¿½Aï¿½Nï¿½Xï¿½}ï¿½ï¿½ï¿½`ï¿½Zï¿½ï¿½ï¿½Tï¿½Jï¿½ï¿½ï¿½Aï¿½Tï¿½[ï¿½oï¿½Jï¿½ï¿½ï¿½ï¿½tace4ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½ä—p
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0010, (int)ADVANCED_SETTING_DETAIL_MODE.PTOnly4 });
                // Last group: only two rows, PTOnly4 then Single, with label keys 0010 and 0011
                // instead of the keys the other groups pair with those values.
                table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_FISHEYE_CAMERA_0011, (int)ADVANCED_SETTING_DETAIL_MODE.Single });
            }

            return table;
        }

        /// <summary>
        /// ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½1ï¿½Ìƒï¿½ï¿½[ï¿½hï¿½nï¿½İ’ï¿½i3st C:ï¿½Fï¿½ï¿½Pï¿½ï¿½Ô‚Æ‚ß‚ï¿½j
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateStreamingMode1Items(bool isNonAdvancedVariableBitRate)
        {
            // Rows in order: CBR, VBR, SVBR, AdvancedVariableBitRate, MRPFS. When
            // isNonAdvancedVariableBitRate is true the fourth row is left out, giving 4 rows
            // instead of 5 with MRPFS fourth.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0002, (int)ADVANCED_SETTING_DETAIL_MODE.CBR }); // "CBR"
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0003, (int)ADVANCED_SETTING_DETAIL_MODE.VBR }); // "VBR"
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0004, (int)ADVANCED_SETTING_DETAIL_MODE.SVBR }); // "SVBR"
            if (!isNonAdvancedVariableBitRate)
            {
                table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0001, (int)ADVANCED_SETTING_DETAIL_MODE.AdvancedVariableBitRate }); // "AdvancedVariableBitRate"
            }
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0005, (int)ADVANCED_SETTING_DETAIL_MODE.MRPFS }); // "MRPFS"
            return table;
        }

        /// <summary>
        /// ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½1ï¿½Ìï¿½ï¿½ï¿½ï¿½ï¿½ì¬ï¿½sï¿½İ’ï¿½ï¿½i3st C:ï¿½Fï¿½ï¿½Pï¿½ï¿½Ô‚Æ‚ß‚ï¿½j
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateStream1MaxBitRateItems()
        {
            // Three fixed rows, 8, 4 and 2 Mbps, highest first. The BitRate4Mbps default is the
            // second.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0001, (int)ADVANCED_SETTING_DETAIL_BIT_RATE.BitRate8Mbps }); // "BitRate8Mbps"
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0002, (int)ADVANCED_SETTING_DETAIL_BIT_RATE.BitRate4Mbps }); // "BitRate4Mbps"
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0003, (int)ADVANCED_SETTING_DETAIL_BIT_RATE.BitRate2Mbps }); // "BitRate2Mbps"
            return table;
        }

        /// <summary>
        /// ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½1ï¿½ÌI/Fï¿½ï¿½ï¿½ï¿½ì¬ï¿½ï¿½
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateStream1ControlPeriodItems()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            // Unlike the other tables, Value is typed as StreamControlPeriodType and rows hold
            // enum values, so code reading Value gets an enum. GetAdvancedCameraSetting stores the
            // matching property as an int.
            table.Columns.Add("Value", typeof(AdvancedSettingViewModel.StreamControlPeriodType));
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0017, AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod1 }); // "1"
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0018, AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod6 }); // "6"
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0016, AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod24 }); // "24"
            table.Rows.Add(new object[] { SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0019, AdvancedSettingViewModel.StreamControlPeriodType.ControlPeriod168 }); // "168"
            return table;
        }

        /// <summary>
        /// ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½1ï¿½Ìï¿½ï¿½ï¿½ï¿½ï¿½ì¬ï¿½l
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateStream1ClientMaxBitRateItems()
        {
            // Seventeen fixed rows from 64 to 16384 kbps. Value is the rate in kbps and Text is
            // the same number followed by "kbps*"; for example, 1024 shows as "1024kbps*", the
            // default assigned in GetAdvancedCameraSetting.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));

            // getparam.cgiï¿½Åæ“¾ï¿½Å‚ï¿½ï¿½È‚ï¿½ï¿½lï¿½ÆÔ‚ï¿½ï¿½oï¿½ï¿½ï¿½ï¿½ï¿½Üï¿½
            table.Rows.Add(new object[] { "64kbps*", 64 });
            table.Rows.Add(new object[] { "128kbps*", 128 });
            table.Rows.Add(new object[] { "256kbps*", 256 });
            table.Rows.Add(new object[] { "384kbps*", 384 });
            table.Rows.Add(new object[] { "512kbps*", 512 });
            table.Rows.Add(new object[] { "768kbps*", 768 });
            table.Rows.Add(new object[] { "1024kbps*", 1024 });
            table.Rows.Add(new object[] { "1536kbps*", 1536 });
            table.Rows.Add(new object[] { "2048kbps*", 2048 });
            table.Rows.Add(new object[] { "3072kbps*", 3072 });
            table.Rows.Add(new object[] { "4096kbps*", 4096 });
            table.Rows.Add(new object[] { "6144kbps*", 6144 });
            table.Rows.Add(new object[] { "8192kbps*", 8192 });
            table.Rows.Add(new object[] { "10240kbps*", 10240 });
            table.Rows.Add(new object[] { "12288kbps*", 12288 });
            table.Rows.Add(new object[] { "14336kbps*", 14336 });
            table.Rows.Add(new object[] { "16384kbps*", 16384 });
            return table;
        }

        /// <summary>
        /// ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½ï¿½2ï¿½Ìƒï¿½ï¿½[ï¿½hï¿½nï¿½İ’ï¿½i3st C:ï¿½Fï¿½ï¿½Pï¿½ï¿½Ô‚Æ‚ß‚ï¿½j
        /// </summary>
        /// <returns></returns>
        public static DataTable CreateStreamingMode2Items(bool isNonAdvancedVariableBitRate)
        {
            // Same rows and same isNonAdvancedVariableBitRate rule as the Stream 1 mode list. Each
            // call builds a new DataTable, so the two streams never share a table instance.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(int));
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0002, (int)ADVANCED_SETTING_DETAIL_MODE.CBR }); // "CBR"
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0003, (int)ADVANCED_SETTING_DETAIL_MODE.VBR }); // "VBR"
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0004, (int)ADVANCED_SETTING_DETAIL_MODE.SVBR }); // "SVBR"
            if (!isNonAdvancedVariableBitRate)
            {
                table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0001, (int)ADVANCED_SETTING_DETAIL_MODE.AdvancedVariableBitRate }); // "AdvancedVariableBitRate"
            }
            table.Rows.Add(new object[] { SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0005, (int)ADVANCED_SETTING_DETAIL_MODE.MRPFS }); // "MRPFS"
            return table;
        }
    }
}
