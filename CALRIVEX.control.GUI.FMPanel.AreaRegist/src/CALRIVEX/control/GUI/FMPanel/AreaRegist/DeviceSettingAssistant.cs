/*
 * Static helpers for the device registration screens. They check host names and add hyphens to MAC
 * addresses. They build display tables of recorder, camera, encoder and network-mic models from
 * the EquipmentManager catalog. They also turn setting values into CGI parameter strings, decide
 * whether a recorder allows MP4 download, and map display names to recorder model IDs. Every list
 * builder uses the same pattern: a two-column DataTable ("Text" is the display name, "Value" is a
 * placeholder EquipmentModel) filled from a SortedList keyed by display name, where the first
 * entry for a key wins. GetCameraList calls IsEncoder and IsNetworkMic, and those two rebuild the
 * encoder and network-mic tables on every call, so the camera list depends on those builders and
 * on the same catalog contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Lorvolin.Bus.Asx.BaseUIModel.DataModel;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.Equipments;
using Lorvolin.Bus.Asx.FW.Exceptions;
using Lorvolin.Bus.Asx.FW.NetConvert;
using Lorvolin.Bus.Asx.FW.NetConvert.ConvertParameter;
using Lorvolin.Bus.Asx.FW.NetConvert.DataModel;
using Lorvolin.Bus.Asx.Logic.ASDBRemoteObject;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    public static partial class DeviceSettingAssistant
    {
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:BasicSetting
        /// </summary>
        public const string Camera_Setting_Basic_Cgi = "Camera_Setting_Basic_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:CameraFunctionSetting
        /// </summary>
        public const string Camera_Setting_Camfunc_Cgi = "Camera_Setting_Camfunc_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:ChangeMode H264 Single, change mpeg4
        /// </summary>
        public const string Camera_Setting_Change_H264_Mpeg_Cgi = "Camera_Setting_Change_H264_Mpeg_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Single 4;Dual,Triple 1;Quad 1-4)
        /// </summary>
        public const string Camera_Setting_H264_Cgi = "Camera_Setting_H264_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Single 4;Dual,Triple 1;Quad 1-4)
        /// </summary>
        public const string Camera_Setting_Mpeg_Cgi = "Camera_Setting_Mpeg_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Dual 2;Triple 2;Quad 2)
        /// </summary>
        public const string Camera_Setting_H264_2_Cgi = "Camera_Setting_H264_2_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Dual 2;Triple 2;Quad 2)
        /// </summary>
        public const string Camera_Setting_Mpeg_2_Cgi = "Camera_Setting_Mpeg_2_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Triple 3;Quad 3)
        /// </summary>
        public const string Camera_Setting_H264_3_Cgi = "Camera_Setting_H264_3_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Triple 3;Quad 3)
        /// </summary>
        public const string Camera_Setting_Mpeg_3_Cgi = "Camera_Setting_Mpeg_3_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Quad 4)
        /// </summary>
        public const string Camera_Setting_H264_4_Cgi = "Camera_Setting_H264_4_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:StreamingSetting(Quad 4)
        /// </summary>
        public const string Camera_Setting_Mpeg_4_Cgi = "Camera_Setting_Mpeg_4_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:AdvancedSetting
        /// </summary>
        public const string Camera_Setting_Adjust_Cgi = "Camera_Setting_Adjust_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:MotionDetectionSetting
        /// </summary>
        public const string Camera_Setting_Vmdarea_Cgi = "Camera_Setting_Vmdarea_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting: MotionDetectionSetting (MMR)
        /// </summary>
        public const string Camera_Setting_Vmdarea_Encoder1_Cgi = "Camera_Setting_Vmdarea_Encoder1_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting: MotionDetectionSetting (MMR)
        /// </summary>
        public const string Camera_Setting_Vmdarea_Encoder2_Cgi = "Camera_Setting_Vmdarea_Encoder2_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting: MotionDetectionSetting (MMR)
        /// </summary>
        public const string Camera_Setting_Vmdarea_Encoder3_Cgi = "Camera_Setting_Vmdarea_Encoder3_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting: MotionDetectionSetting (MMR)
        /// </summary>
        public const string Camera_Setting_Vmdarea_Encoder4_Cgi = "Camera_Setting_Vmdarea_Encoder4_Cgi";
        /// <summary>
        /// Access URI for UploadCameraSetting for advanced setting :Register address setting
        /// </summary>
        public const string Camera_Setting_RegAddr_Cgi = "Camera_Setting_RegAddr_Cgi";
        /// <summary>
        /// Access URI for UploadCameraSetting for advanced setting :Data set
        /// </summary>
        public const string Camera_Setting_Setdata_Cgi = "Camera_Setting_Setdata_Cgi";
        /// <summary>
        /// Access URI for GetCameraSetting or UploadCameraSetting:CGI settings and Preview text file common part
        /// </summary>
        public const string Camera_Setting_Change_Langtxt_Cgi = "Camera_Setting_Change_Langtxt_Cgi";

        /// <summary>
        /// CGI:CameraSetting BasicSetting
        /// </summary>
        private const string Camera_Setting_CamCtrl_Cgi = "Camera_Setting_CamCtrl_Cgi";
        /// <summary>
        /// CGI:Camera setting 1ch to 4ch JPEG image quality and size setting
        /// </summary>
        private const string Camera_Setting_SetJpeg_Each_Channel = "Camera_Setting_SetJpeg_Each_Channel";
        /// <summary>
        /// CGI:Camera setting Slow shutter speed display
        /// </summary>
        private const string Camera_Setting_ImageMode_Cgi = "Camera_Setting_ImageMode_Cgi";
        /// <summary>
        /// CGI:Camera setting Slow shutter scene type setting
        /// </summary>
        private const string Camera_Setting_ImagePattern_Cgi = "Camera_Setting_ImagePattern_Cgi";


        /// <summary>
        ///  Properity editor process
        /// </summary>
        public static Process PropEditor { get; set; }

        

        #region Common function

        /// <summary>
        /// Check the host name.
        /// </summary>
        /// <param name="hostNameStr">The check object string</param>
        /// <returns>true:valid;false:invalid</returns>
        public static bool CheckHostName(string hostNameStr)
        {
            // The raw input is logged before any check. Nothing is trimmed, so a leading or
            // trailing space counts as a disallowed character and makes the result false.
            System.Diagnostics.Debug.WriteLine("Check name = " + hostNameStr);
            APLog.PrintEx(PG.Base, APLog.LogLevel.DEBUG, "Check string = " + hostNameStr);
            
            // The result starts false, so a null or empty string, a string over 255 characters, or
            // one with any character outside the allowed set all return false without another
            // branch.
            bool ret = false;
            if (!string.IsNullOrEmpty(hostNameStr))
            {
                // convert to char array
                char[] chrStrArray = hostNameStr.ToCharArray();

                // The host name And domain name combined length is within 255 and not empty
                if (chrStrArray.Length <= 255)
                {
                    // In the host name, characters included in the domain name only is 0-9、a-z(Not case sensitive)、-、.
                    var count = chrStrArray
                        .Where(data =>
                                ((data.CompareTo('0') >= 0 && data.CompareTo('9') <= 0) ||
                                  (data.CompareTo('a') >= 0 && data.CompareTo('z') <= 0) ||
                                  (data.CompareTo('A') >= 0 && data.CompareTo('Z') <= 0) ||
                                  data.CompareTo('-') == 0 || data.CompareTo('.') == 0)).Count();

                    // The string is valid only when the filter kept every character. For example,
                    // "cam-01.local" has 12 characters and all 12 pass, so the result is true.
                    // "cam_01" keeps 5 of 6 because of the underscore, so the result is false.
                    // char.CompareTo compares code values, so accented or non-Latin letters fail.
                    // Only the character set and total length are tested; the position of hyphens
                    // and dots and the length of each label are not examined.
                    if (chrStrArray.Length == count)
                    {
                        // Reached only when the string is non-empty, at most 255 characters, and
                        // made up entirely of ASCII letters, digits, '-' and '.'.
                        ret = true;
                    }
                }
            }

            // The method has a single exit, so every rejected case returns the initial false.
            return ret;
        }

        /// <summary>
        /// Mac address string "-" remove by hyphens.
        /// Conversion example "0000ABCDEF12" -> "00-00-AB-CD-EF-12"
        /// </summary>
        /// <param name="baseMac">Mac address string</param>
        /// <returns>Mac address string</returns>
        public static string ConvertMacAddr(string baseMac)
        {
            // The value is logged before conversion so the debug output shows the input and output
            // side by side. baseMac must not be null, because its Length is read directly below.
            System.Diagnostics.Debug.WriteLine("Before : " + baseMac);

            APLog.PrintEx(PG.Base, APLog.LogLevel.DEBUG, "Before : " + baseMac);

 
            // Strings are immutable, so each Insert below builds a new string and the caller's
            // value never changes.
            string retMac = baseMac;

            // Only input of exactly 12 characters is hyphenated. Any other length, such as an
            // already hyphenated 17-character address, is returned as it came in. The characters
            // are not checked to be hexadecimal.
            if (retMac.Length == "000000000000".Length)
            {
                //Convert no "-" to by hyphens
                retMac = retMac.Insert(10, "-");
                // The inserts go from the rightmost position to the left, so each index still
                // counts from the unhyphenated start of the string. Trace for "0000ABCDEF12":
                // after 10 it is "0000ABCDEF-12", after 8 "0000ABCD-EF-12", after 6
                // "0000AB-CD-EF-12", after 4 "0000-AB-CD-EF-12", and after 2 "00-00-AB-CD-EF-12".
                retMac = retMac.Insert(8, "-");
                retMac = retMac.Insert(6, "-");
                retMac = retMac.Insert(4, "-");
                retMac = retMac.Insert(2, "-");
            }

            // Logs the result, which is either the hyphenated form or the unchanged input.
            System.Diagnostics.Debug.WriteLine("After : " + retMac);

            APLog.PrintEx(PG.Base, APLog.LogLevel.DEBUG, "After : " + retMac);

            // A 12-character input always comes back 17 characters long, with five hyphens.
            return retMac;
        }


        /// <summary>
        /// Get the data table recorder list
        /// </summary>
        /// <returns>The data table list</returns>
        public static DataTable GetRecorderList()
        {
            // "Text" holds the display name shown in a list and "Value" holds the EquipmentModel
            // behind it. The camera, encoder and network-mic builders use the same column names,
            // so callers can bind to any of these tables the same way.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(EquipmentModel));

            //Get the recorder information,and add to sortedList
            SortedList<string, EquipmentModel> sortedList = new SortedList<string, EquipmentModel>();

            // Fetches every catalog equipment type of the "Recorder" category; each type can carry
            // several info entries.
            var recoderList = EquipmentManager.Instance.FindEquipmentTypeCollection("Recorder");

            // Each equipment type is filtered first, then its display names are turned into rows.
            foreach (var equipType in recoderList)
            {
                //When can't save ASR500, skip
                if (equipType.CatalogName == "ASR500")
                {
                    // ASR500 types are left out of the recorder list completely.
                    continue;
                }

                // Do not have encoder function, skip VI
                if ((!ConstantManager.OptionList.Contains(LicenceKeyManage.OptionFunction.EncoderFunction))
                    && (equipType.CatalogName == "VI"))
                {
                    // VI types appear only when the licensed option list contains EncoderFunction;
                    // with that option they are listed like any other recorder.
                    continue;
                }

                // Any info entry whose key contains "DispCatalogName" yields a display name, so
                // one type can add several rows.
                foreach (var item in equipType.Infos)
                {
                    if (item.Key.Contains("DispCatalogName"))
                    {
                        //Get the model name
                        string dispCatalogName = item.Value;
                        // The model name is the second hyphen-separated segment. For example,
                        // "AB-NX400-X" gives "NX400". A value with no hyphen is used whole.
                        string[] temp = item.Value.Split('-');
                        if (temp.Length > 1)
                        {
                            dispCatalogName = temp[1];
                        }
                        // The first type that produces a given name wins. Later duplicates from
                        // other types or versions are dropped, so the stored version depends on
                        // the order the catalog returns types in.
                        if (!sortedList.ContainsKey(dispCatalogName))
                        {

                            // This is a catalog entry, not a registered device: the "--" name and
                            // the empty MAC address mark it as a placeholder model for selection.
                            EquipmentModel equipment = new EquipmentModel();

                            //Add recorder data

                            equipment.CatalogName = equipType.CatalogName;

                            equipment.DispCatalogName = dispCatalogName;

                            equipment.VersionNo = equipType.Version;

                            equipment.EquipmentName = "--";

                            // EquipmentType stores the enum's integer value, as the other list
                            // builders also do.
                            equipment.EquipmentType = (int)EquipmentKind.RECORDER;

                            equipment.MacAddress = string.Empty;

                            //Added to the list
                            sortedList.Add(dispCatalogName, equipment);
                        }

                    }

                }

            }

            //Convert sortedlist to datatable in reverse order
            foreach (KeyValuePair<string, EquipmentModel> kv in sortedList.Reverse())
            {
                // The LINQ Reverse over the SortedList yields keys from last to first, so
                // recorders appear in descending name order, unlike the ascending camera, encoder
                // and network-mic tables.
                table.Rows.Add(new object[] { kv.Key, kv.Value });
            }

            // An empty catalog, or one where every type was skipped, returns a table with columns
            // but no rows.
            return table;
        }

        /// <summary>
        /// Get the camera model name list
        /// </summary>
        /// <returns>The camera model name list</returns>
        public static List<string> GetCameraModelNameList()
        {
            // Collects model names from two sources with no de-duplication, so a name present in
            // both can appear twice.
            List<string> cameraModelNameList = new List<string>();

            // Capability keys come first, in the order the dictionary enumerates them.
            foreach (string s in CapabilityInfoManager.Instance.GetCapability().Keys)
            {
                cameraModelNameList.Add(s);
            }

            // Catalog camera types are added after the capability names.
            var cameraList = EquipmentManager.Instance.FindEquipmentTypeCollection("Camera");
            foreach (var equipType in cameraList)
            {
                // Only types whose CatalogName starts with "IND_" contribute.
                if (equipType.CatalogName.StartsWith("IND_"))
                {
                    foreach (var item in equipType.Infos)
                    {
                        if (item.Key.Contains("DispCatalogName"))
                        {
                            // The raw info value is added without SplitCameraModelName, unlike
                            // GetCameraList, so names here can differ in form from that table's
                            // keys.
                            cameraModelNameList.Add(item.Value);
                        }
                    }
                }
            }

            // The caller gets a new list on each call.
            return cameraModelNameList;
        }

        /// <summary>
        /// Get the data table camera list
        /// </summary>
        /// <returns>The data table list</returns>
        public static DataTable GetCameraList()
        {
            // Same two-column shape as the recorder table, so list controls can bind it the same
            // way.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(EquipmentModel));

            //Get the camera information,and add to sortedList
            SortedList<string, EquipmentModel> sortedList = new SortedList<string, EquipmentModel>();

            // Catalog camera types supply the fully populated entries; models from other sources
            // are added later as bare entries.
            var cameraList = EquipmentManager.Instance.FindEquipmentTypeCollection("Camera");

            // Types without the "IND_" prefix are skipped here.
            foreach (var equipType in cameraList)
            {
                //Excluding the VOIP
                if (equipType.CatalogName.StartsWith("IND_"))
                {
                    // Each matching info entry can add one model, keyed by its split name.
                    foreach (var item in equipType.Infos)
                    {
                        if (item.Key.Contains("DispCatalogName"))
                        {
                            //Get the model name
                            string cameraModelName = DeviceSettingCommon.SplitCameraModelName(item.Value);

                            // SplitCameraModelName yields the key. The first type that produces a
                            // key is kept, and later ones with the same split name are ignored.
                            if (!sortedList.ContainsKey(cameraModelName))
                            {

                                EquipmentModel equipment = new EquipmentModel();

                                //Add camera1 data

                                equipment.CatalogName = equipType.CatalogName;

                                equipment.DispCatalogName = cameraModelName;

                                equipment.VersionNo = equipType.Version;

                                equipment.EquipmentName = "--";

                                equipment.EquipmentType = (int)EquipmentKind.CAMERA;

                                equipment.MacAddress = string.Empty;

                                // Each camera model gets exactly one channel entry, stored under
                                // key 1 in CameraList.
                                CameraModel cameraModel = new CameraModel();

                                //Add CameraModel 

                                cameraModel.CatalogName = equipType.CatalogName;

                                cameraModel.DispCatalogName = cameraModelName;

                                cameraModel.VersionNo = equipType.Version;

                                cameraModel.CameraName = "1";

                                // Standalone cameras always use channel 1 with the DEFAULT encoder
                                // channel; only encoders number their encoder channels.
                                cameraModel.ChannelId = 1;

                                cameraModel.EncChannelId = (int)EncChannelID.DEFAULT;

                                // The exact raw info value, before splitting, is compared against
                                // three fixed model names, which get the 180/360 pan-tilt type.
                                // Every other model reads "DefaultPanTiltType" from its equipment
                                // type through Convert.ToInt32, which throws for a value it cannot
                                // convert, unlike the TryParse checks in the encoder and
                                // network-mic lists.
                                if (new ArrayList(new string[] { "DG-NW960", "WV-NW960", "WV-NW964" }).Contains(item.Value))
                                {
                                    cameraModel.PanTiltType = (int)PanTiltType._180_360_Model;
                                }
                                else
                                {
                                    //Set the default value
                                    cameraModel.PanTiltType = Convert.ToInt32(EquipmentManager.Instance.GetEquipmentType(equipType.CatalogName, equipType.Version).GetInfo("DefaultPanTiltType"));
                                }

                                // The channel is keyed by its channel number, matching ChannelId.
                                equipment.CameraList.Add(1, cameraModel);

                                //Added to the list
                                sortedList.Add(cameraModelName, equipment);
                            }

                        }

                    }
                }

            }

            //Treatment for models excluded from the camera setting table.

            //Gets all camera model list
            List<string> allCameraModelList = CameraSettingManager.Instance.GetAllCameraModel().Select(data => data.name).ToList();
            // Builds the models listed in the camera setting table that are neither encoders nor
            // network mics, each with the version "1.00". The dictionary drops repeated split
            // names.
            Dictionary<string, string> addList = new Dictionary<string, string>();
            foreach (string dispCatalogName in allCameraModelList)
            {
                string capabilityName = DeviceSettingCommon.SplitCameraModelName(dispCatalogName);
                // IsEncoder and IsNetworkMic each rebuild their whole table from the catalog on
                // every call, so this loop repeats both catalog scans once per camera-setting
                // model.
                if (!IsEncoder(capabilityName) && !IsNetworkMic(capabilityName))
                {
                    // Logs each model that passed the encoder and network-mic filter.
                    System.Diagnostics.Debug.WriteLine("CameraSetting name = " + capabilityName);

                    APLog.PrintEx(PG.Base, APLog.LogLevel.DEBUG, "CameraSetting name = " + capabilityName);

                    // A name produced by more than one table row is added only once.
                    if (!addList.ContainsKey(capabilityName))
                    {
                        // "1.00" becomes the version of any model that is not already in the
                        // capability dictionary.
                        addList.Add(capabilityName, "1.00");
                    }
                }
            }

            //if there is a match from the equipment settings table, it is excluded
            Dictionary<string, string> capability = CapabilityInfoManager.Instance.GetCapability();
            // Existing capability entries win: a model already there keeps its own version, and
            // only missing names are added with "1.00".
            foreach (var item in addList)
            {
                // Any write here goes into the dictionary that GetCapability returned.
                if (!capability.ContainsKey(item.Key))
                {
                    capability.Add(item.Key, item.Value);
                }
            }

            //Add these models to the camera list to display the image quality settings.
            foreach (var item in capability)
            {
                // Capability keys are split the same way as catalog names, so both sources compare
                // on the same form of key.
                string catalogName = DeviceSettingCommon.SplitCameraModelName(item.Key);
                // Models already listed from the camera catalog keep their fuller entry. The rest
                // get a bare EquipmentModel with no CatalogName and no camera added, so code that
                // reads the Value must not expect a channel 1 entry for these rows.
                if (!sortedList.ContainsKey(catalogName))
                {

                    EquipmentModel equipment = new EquipmentModel();

                    equipment.DispCatalogName = catalogName;

                    // The version comes from the capability dictionary, so added models show
                    // "1.00".
                    equipment.VersionNo = item.Value;

                    equipment.EquipmentName = "--";

                    equipment.EquipmentType = (int)EquipmentKind.CAMERA;

                    equipment.MacAddress = string.Empty;

                    // Sorting by key mixes these bare entries with the catalog entries in name
                    // order.
                    sortedList.Add(catalogName, equipment);
                }
            }

            //Convert sortedlist to datatable
            foreach (KeyValuePair<string, EquipmentModel> kv in sortedList)
            {
                // Rows follow the SortedList's ascending key order.
                table.Rows.Add(new object[] { kv.Key, kv.Value });
            }

            // The table has at most one row per split model name.
            return table;
        }


        /// <summary>
        /// Judgment is I-PRO camera.
        /// </summary>
        /// <param name="dispCatalogName">Display catalog name</param>
        /// <returns>true:I-PRO;false:non I-PRO</returns>
        public static bool IsI_PRO(string dispCatalogName)
        {
            // Each marker is a case-sensitive substring test, so the marker can appear anywhere in
            // the name. For example, "WV-X (i-PRO3)" returns true. "i-PRO1" also matches a name
            // that contains "i-PRO10". A null name throws at the first Contains.
            bool ret = false;
            if ((dispCatalogName.Contains("i-PRO(Old)")) ||
                (dispCatalogName.Contains("i-PRO(St1Only)"))||
                (dispCatalogName.Contains("i-PRO(Unknown)"))||
                (dispCatalogName.Contains("i-PRO1"))||
                (dispCatalogName.Contains("i-PRO2_HD")) || 
                (dispCatalogName.Contains("i-PRO3")))
            {
                // Any one of the six markers is enough.
                ret = true;
            }
            // Names with none of the markers, including an empty string, return false.
            return ret;
        }
        

        /// <summary>
        /// Judgment is encoder.
        /// </summary>
        /// <param name="dispCatalogName">Display catalog name</param>
        /// <returns>true:encoder;false:non encoder</returns>
        public static bool IsEncoder(string dispCatalogName)
        {
            // The full encoder table is rebuilt on each call, and column 0 ("Text") holds the name
            // cut at its first underscore.
            foreach (DataRow model in GetEncoderList().Rows)
            {
                // The test is containment, not equality: the given name only needs to include an
                // encoder key. For example, a key "GXE100" matches "GXE100 (Ver2)".
                if (dispCatalogName.Contains(model[0].ToString()))
                {
                    // Returns at the first matching row; table order has no effect on the answer.
                    return true;
                }
            }

            // An empty encoder catalog makes every name a non-encoder.
            return false;
        }

        /// <summary>
        /// Get the data table encoder list
        /// </summary>
        /// <returns>The data table list</returns>
        public static DataTable GetEncoderList()
        {
            // Same two-column shape as the other list builders.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(EquipmentModel));

            //Get the encoder information,and add to sortedList
            SortedList<string, EquipmentModel> sortedList = new SortedList<string, EquipmentModel>();

            // Reads the "Encoder" category of the catalog.
            var encoderList = EquipmentManager.Instance.FindEquipmentTypeCollection("Encoder");

            // Only "IND_" types are listed; the others are skipped.
            foreach (var equipType in encoderList)
            {
                //Excluding the VOIP
                if (equipType.CatalogName.StartsWith("IND_"))
                {
                    // Every info entry whose key contains "DispCatalogName" is a possible row.
                    foreach (var item in equipType.Infos)
                    {
                        if (item.Key.Contains("DispCatalogName"))
                        {
                            //Get the model name
                            string dispCatalogName = DeviceSettingCommon.SplitCameraModelName(item.Value);

                            // Only the part before the first underscore is kept. For example,
                            // "GXE100_A" becomes "GXE100", and a name with no underscore stays
                            // whole. Names that differ only after the underscore collapse into one
                            // row, and the first one wins.
                            dispCatalogName = dispCatalogName.Split('_')[0];

                            // A repeated key is skipped, so the stored version and channel
                            // defaults come from the first type that produced it.
                            if (!sortedList.ContainsKey(dispCatalogName))
                            {

                                EquipmentModel equipment = new EquipmentModel();

                                //Add encoder data

                                equipment.CatalogName = equipType.CatalogName;

                                equipment.DispCatalogName = dispCatalogName;

                                equipment.VersionNo = equipType.Version;

                                equipment.EquipmentName = "--";

                                equipment.EquipmentType = (int)EquipmentKind.ENCODER;

                                equipment.MacAddress = string.Empty;

                                // Encoders get four channels, except IND_GXE100, which gets one,
                                // so CameraList keys run from 1 to channelMax.
                                int channelMax = 4;
                                if (equipType.CatalogName == "IND_GXE100")
                                {
                                    channelMax = 1;
                                }
                                for (int i = 1; i <= channelMax; i++)
                                {
                                    CameraModel cameraModel = new CameraModel();


                                    //Add CameraModel
                                    
                                    cameraModel.CatalogName = equipType.CatalogName;

                                    cameraModel.DispCatalogName = dispCatalogName;

                                    cameraModel.VersionNo = equipType.Version;

                                    // Each channel is named by its number: "1" through "4", or
                                    // just "1".
                                    cameraModel.CameraName = i.ToString();

                                    cameraModel.ChannelId = i;

                                    // The encoder channel equals the channel number here, whereas
                                    // cameras and network mics use EncChannelID.DEFAULT.
                                    cameraModel.EncChannelId = i;

                                    // ivalue is shared by all six lookups. Each property is
                                    // assigned only when its info key exists and parses as an
                                    // integer, so a missing or non-numeric default leaves that
                                    // property at whatever CameraModel starts with.
                                    int ivalue = 0;
                                    if (equipType.Infos.ContainsKey(EncoderEquipmentInfo.DefaultPanTiltType.ToString()) &&
                                        int.TryParse(equipType.Infos[EncoderEquipmentInfo.DefaultPanTiltType.ToString()], out ivalue))
                                    {
                                        cameraModel.PanTiltType = ivalue;
                                    }

                                    // Same guarded pattern: TryParse zeroes ivalue on failure, but
                                    // the zero is never assigned because the block is skipped.
                                    if (equipType.Infos.ContainsKey(EncoderEquipmentInfo.DefaultCompressType.ToString()) &&
                                        int.TryParse(equipType.Infos[EncoderEquipmentInfo.DefaultCompressType.ToString()], out ivalue))
                                    {
                                        cameraModel.CompressType = ivalue;
                                    }

                                    if (equipType.Infos.ContainsKey(EncoderEquipmentInfo.DefaultResolutionType.ToString()) &&
                                        int.TryParse(equipType.Infos[EncoderEquipmentInfo.DefaultResolutionType.ToString()], out ivalue))
                                    {
                                        cameraModel.ResolutionType = ivalue;
                                    }

                                    if (equipType.Infos.ContainsKey(EncoderEquipmentInfo.DefaultFrameRate.ToString()) &&
                                        int.TryParse(equipType.Infos[EncoderEquipmentInfo.DefaultFrameRate.ToString()], out ivalue))
                                    {
                                        cameraModel.FrameRate = ivalue;
                                    }

                                    if (equipType.Infos.ContainsKey(EncoderEquipmentInfo.DefaultStreamType.ToString()) &&
                                        int.TryParse(equipType.Infos[EncoderEquipmentInfo.DefaultStreamType.ToString()], out ivalue))
                                    {
                                        cameraModel.StreamType = ivalue;
                                    }

                                    if (equipType.Infos.ContainsKey(EncoderEquipmentInfo.DefaultInternetModeType.ToString()) &&
                                        int.TryParse(equipType.Infos[EncoderEquipmentInfo.DefaultInternetModeType.ToString()], out ivalue))
                                    {
                                        cameraModel.InternetModeType = ivalue;
                                    }

                                    // Each channel gets its own CameraModel instance with
                                    // identical defaults, so editing one channel does not change
                                    // the others.
                                    equipment.CameraList.Add(i, cameraModel);
                                }

                                //Added to the list
                                sortedList.Add(dispCatalogName, equipment);

                            }
                        }
                    }
                }
            }

            //Convert sortedlist to datatable
            foreach (KeyValuePair<string, EquipmentModel> kv in sortedList)
            {
                // Encoder rows are in ascending key order.
                table.Rows.Add(new object[] { kv.Key, kv.Value });
            }

            // An empty "Encoder" category gives an empty table, and IsEncoder then returns false
            // for every name.
            return table;
        }


        /// <summary>
        /// Judgment is Network Mic.
        /// </summary>
        /// <param name="dispCatalogName">Display catalog name</param>
        /// <returns>true:NetworkMic;false:non NetworkMic</returns>
        public static bool IsNetworkMic(string dispCatalogName)
        {
            // Rebuilds the network-mic table on each call. Its keys are split names without
            // underscore trimming, so they can be longer than the encoder keys.
            foreach (DataRow model in GetNetworkMicList().Rows)
            {
                // Containment, as in IsEncoder: the name only has to include a network-mic key.
                if (dispCatalogName.Contains(model[0].ToString()))
                {
                    return true;
                }
            }

            // No match, or an empty table, gives false.
            return false;
        }

        /// <summary>
        /// Get the data table network mic list
        /// </summary>
        /// <returns>The data table list</returns>
        public static DataTable GetNetworkMicList()
        {
            // Same two-column shape as the other builders.
            DataTable table = new DataTable();
            table.Columns.Add("Text", typeof(string));
            table.Columns.Add("Value", typeof(EquipmentModel));

            //Get the network Mic information,and add to sortedList
            SortedList<string, EquipmentModel> sortedList = new SortedList<string, EquipmentModel>();

            // Reads the "NetworkMic" category of the catalog.
            var networkMicList = EquipmentManager.Instance.FindEquipmentTypeCollection("NetworkMic");

            // Only "IND_" types are listed here.
            foreach (var equipType in networkMicList)
            {
                //Excluding the VOIP
                if (equipType.CatalogName.StartsWith("IND_"))
                {
                    // Every DispCatalogName info entry is a possible row.
                    foreach (var item in equipType.Infos)
                    {
                        if (item.Key.Contains("DispCatalogName"))
                        {
                            //Get the model name
                            string dispCatalogName = DeviceSettingCommon.SplitCameraModelName(item.Value);

                            // The key is the split name as it stands, with no underscore cut; the
                            // first occurrence wins.
                            if (!sortedList.ContainsKey(dispCatalogName))
                            {

                                EquipmentModel equipment = new EquipmentModel();

                                //Add networkMic data

                                equipment.CatalogName = equipType.CatalogName;

                                equipment.DispCatalogName = dispCatalogName;

                                equipment.VersionNo = equipType.Version;

                                equipment.EquipmentName = "--";

                                equipment.EquipmentType = (int)EquipmentKind.NETWORK_MIC;

                                equipment.MacAddress = string.Empty;
                                // A network mic gets a single channel model under key 1.
                                CameraModel cameraModel = new CameraModel();

                                //Add CameraModel 

                                cameraModel.CatalogName = equipType.CatalogName;

                                cameraModel.DispCatalogName = dispCatalogName;

                                cameraModel.VersionNo = equipType.Version;

                                cameraModel.CameraName = "1";

                                cameraModel.ChannelId = 1;

                                // Like cameras, the mic uses the DEFAULT encoder channel.
                                cameraModel.EncChannelId = (int)EncChannelID.DEFAULT;

                                // The defaults use the same TryParse guard as encoders, keyed by
                                // NetworkMicEquipmentInfo names. A missing or unparsable entry
                                // leaves the CameraModel property unchanged.
                                int ivalue = 0;
                                if (equipType.Infos.ContainsKey(NetworkMicEquipmentInfo.DefaultPanTiltType.ToString()) &&
                                    int.TryParse(equipType.Infos[NetworkMicEquipmentInfo.DefaultPanTiltType.ToString()], out ivalue))
                                {
                                    cameraModel.PanTiltType = ivalue;
                                }

                                if (equipType.Infos.ContainsKey(NetworkMicEquipmentInfo.DefaultCompressType.ToString()) &&
                                    int.TryParse(equipType.Infos[NetworkMicEquipmentInfo.DefaultCompressType.ToString()], out ivalue))
                                {
                                    cameraModel.CompressType = ivalue;
                                }

                                if (equipType.Infos.ContainsKey(NetworkMicEquipmentInfo.DefaultResolutionType.ToString()) &&
                                    int.TryParse(equipType.Infos[NetworkMicEquipmentInfo.DefaultResolutionType.ToString()], out ivalue))
                                {
                                    cameraModel.ResolutionType = ivalue;
                                }

                                if (equipType.Infos.ContainsKey(NetworkMicEquipmentInfo.DefaultFrameRate.ToString()) &&
                                    int.TryParse(equipType.Infos[NetworkMicEquipmentInfo.DefaultFrameRate.ToString()], out ivalue))
                                {
                                    cameraModel.FrameRate = ivalue;
                                }

                                if (equipType.Infos.ContainsKey(NetworkMicEquipmentInfo.DefaultStreamType.ToString()) &&
                                    int.TryParse(equipType.Infos[NetworkMicEquipmentInfo.DefaultStreamType.ToString()], out ivalue))
                                {
                                    cameraModel.StreamType = ivalue;
                                }

                                if (equipType.Infos.ContainsKey(NetworkMicEquipmentInfo.DefaultInternetModeType.ToString()) &&
                                    int.TryParse(equipType.Infos[NetworkMicEquipmentInfo.DefaultInternetModeType.ToString()], out ivalue))
                                {
                                    cameraModel.InternetModeType = ivalue;
                                }

                                // Key 1 matches ChannelId.
                                equipment.CameraList.Add(1, cameraModel);

                                //Added to the list
                                sortedList.Add(dispCatalogName, equipment);

                            }
                        }
                    }
                }
            }

            //Convert sortedlist to datatable
            foreach (KeyValuePair<string, EquipmentModel> kv in sortedList)
            {
                // Network-mic rows are in ascending key order.
                table.Rows.Add(new object[] { kv.Key, kv.Value });
            }

            // An empty category gives an empty table, so IsNetworkMic returns false for every
            // name.
            return table;
        }

        #endregion


        /// <summary>
        /// Judgment equipment is mp4 downloadable device
        /// </summary>
        /// <param name="equipmentID">equipment id</param>
        /// <returns>true:downloadable device；false:not downloadable device</returns>
        public static bool IsMp4DownloadableDevice(int equipmentID)
        {
            // The result stays false unless all three conditions hold: the device supports the
            // query command, its record loads, and its icon type and version qualify.
            bool ret = false;
            // The first gate is whether the device lists the Mp4Download request command; without
            // it no database lookup is made.
            if (EquipmentManager.Instance.IsQueryCommand(equipmentID, ConstantManager.DeviceRequestCommandType.Mp4Download.ToString()))
            {
                EquipmentModel equipmentModel = null;
                double doubleVersion = 0.0;
                // equipmentModel is filled through ref, and only a return value of 0 counts as
                // success. Any other value leaves the result false.
                if (ASDBRemoteObjectWrapper.GetEquipmentInfo(equipmentID, ref equipmentModel) == 0)
                {
                    // The decision depends on the device's "IconType" info, not on the catalog
                    // name.
                    switch (EquipmentManager.Instance.GetInfo(equipmentID, "IconType"))
                    {
                        case "NX200":
                            // NX200 qualifies only from the V11_0_0 version onward. The version
                            // string is parsed with the invariant culture and NumberStyles.Any, so
                            // "11.5" parses the same on any locale. An unparsable version gives
                            // false.
                            if ((double.TryParse(equipmentModel.VersionNo, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleVersion))
                                && (doubleVersion >= DeviceEditorDefine.RecVersionToDouble(DeviceEditorDefine.RecVersion.V11_0_0)))
                            {
                                ret = true;
                            }
                            break;
                        // NX300 and NX100 qualify at any version.
                        case "NX300":
                            ret = true;
                            break;
                        case "NX100":
                            ret = true;
                            break;
                        case "NX400":
                            // Resetting to zero does not affect the outcome, since TryParse
                            // overwrites doubleVersion in either case.
                            doubleVersion = 0.0;
                            // NX400 needs the V20_0_0 version or later, compared as a double
                            // produced by RecVersionToDouble.
                            if ((double.TryParse(equipmentModel.VersionNo, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleVersion))
                                && (doubleVersion >= DeviceEditorDefine.RecVersionToDouble(DeviceEditorDefine.RecVersion.V20_0_0)))
                            {
                                ret = true;
                            }
                            break;
                        // Any other icon type, or a missing one, leaves the result false.
                        default:
                            break;
                    }
                }
            }
            return ret;
        }


        
        /// <summary>
        /// Convert to cgi parameter(Ivop)
        /// </summary>
        /// <param name="ivopValue">IvopValue</param>
        /// <returns>cgi parameter</returns>
        private static string ConvertCGIParamIvop(int ivopValue)
        {

            // Maps the index to a CGI value string.
            string ret = string.Empty;

            // 0 gives "0.2", 1 gives "0.5", 3 gives "2" and 4 gives "3". Index 2 and every
            // unlisted value, including negatives, fall to "1".
            switch (ivopValue)
            {
                case 0:
                    ret = "0.2";
                    break;

                case 1:
                    ret = "0.5";
                    break;

                case 3:
                    ret = "2";
                    break;

                case 4:
                    ret = "3";
                    break;

                // The default makes "1" the fallback for any value outside the four explicit
                // cases.
                default:
                    ret = "1";
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Convert to cgi parameter(SwitchingBlackAndWhite)
        /// </summary>
        /// <param name="cameraModelName">cameraModelName</param>
        /// <param name="switchingBlackAndWhiteValue">switchingBlackAndWhiteValue</param>
        /// <returns>cgi parameter</returns>
        private static string ConvertCGIParamSwitchingBlackAndWhite(string cameraModelName, int switchingBlackAndWhiteValue)
        {
            // Stays empty when the value matches none of the five enum members, so the caller gets
            // "" rather than an exception.
            string ret = string.Empty;

            // The CGI value is the enum member's name as text, so renaming a member of
            // SwitchingBlackAndWhiteType changes what is sent.
            switch (switchingBlackAndWhiteValue)
            {
                case (int)AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Color:
                    ret = AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Color.ToString();
                    break;

                case (int)AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Auto2:
                    ret = AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Auto2.ToString();
                    break;

                case (int)AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Auto:
                    ret = AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Auto.ToString();
                    break;

                case (int)AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Synchro:
                    ret = AdvancedSettingViewModel.SwitchingBlackAndWhiteType.Synchro.ToString();
                    break;

                case (int)AdvancedSettingViewModel.SwitchingBlackAndWhiteType.BlackAndWhite:
                    ret = AdvancedSettingViewModel.SwitchingBlackAndWhiteType.BlackAndWhite.ToString();
                    break;
            }
       
            return ret;
        }

        /// <summary>
        /// Convert to cgi parameter(AmountOfLightControl)
        /// </summary>
        /// <param name="cameraModelName">cameraModelName</param>
        /// <param name="amountOfLightControlValue">amountOfLightControlValue</param>
        /// <returns>cgi parameter</returns>
        private static string ConvertCGIParamAmountOfLightControl(string cameraModelName, int amountOfLightControlValue)
        {
            // Stays empty when the value is none of the three cases.
            string ret = string.Empty;

            // Each of the three options maps to a fixed literal string that is sent as written.
            switch (amountOfLightControlValue)
            {
                case (int)AdvancedSettingViewModel.AmountOfLightControlType.Frequency:
                    ret = "flickeress";
                    break;

                case (int)AdvancedSettingViewModel.AmountOfLightControlType.Flickerless60Hz:
                    ret = "flickeress_60";
                    break;

                case (int)AdvancedSettingViewModel.AmountOfLightControlType.ShutterSpeed:
                    ret = "shutter";
                    break;

            }

            return ret;
        }

        /// <summary>
        /// Convert to cgi parameter(JpegResolution)
        /// </summary>
        /// <param name="JpegResolutionValue">JpegResolutionValue</param>
        /// <returns>cgi parameter</returns>
        private static string ConvertCGIParamJpegResolution(int JpegResolutionValue)
        {

            // The result is always filled, because the default branch covers every unlisted code.
            string ret = string.Empty;

            // 160(Image size Setting 160*144) : ChValue =19
            // 320(Image size Setting 320*240) : ChValue =8
            // 400(Image size Setting 400*300) : ChValue =20
            // 800(Image size Setting 800*600) : ChValue =6
            // 1280(Image size Setting 1280*960) : ChValue =15
            // 1600(Image size Setting 1600*1200) : ChValue =21
            // 1920(Image size Setting 1920*1080) : ChValue =16
            // 2048(Image size Setting 2048*1536) : ChValue =5
            switch (JpegResolutionValue)
            {
                case 19:
                    ret = "160";
                    break;

                case 8:
                    ret = "320";
                    break;

                case 20:
                    ret = "400";
                    break;

                case 6:
                    ret = "800";
                    break;

                case 15:
                    ret = "1280";
                    break;

                case 21:
                    ret = "1600";
                    break;

                case 16:
                    ret = "1920";
                    break;

                case 5:
                    ret = "2048";
                    break;

                // Any code not in the table above yields "640".
                default:
                    ret = "640";
                    break;
            }


            return ret;
        }

        /// <summary>
        /// Convert to cgi parameter(JpegImageUpdateSpeed)
        /// </summary>
        /// <param name="jpegImageUpdateSpeedValue">jpegImageUpdateSpeedValue</param>
        /// <returns>cgi parameter</returns>
        private static string ConvertCGIParamJpegImageUpdateSpeed(float jpegImageUpdateSpeedValue)
        {

            // The value is formatted without a culture argument in either branch.
            string ret = string.Empty;

            // Values below 1, including zero and negatives, use one fixed decimal, so 0.5f gives
            // "0.5". Values of 1 or more use the default float text, so 5f gives "5" and 1.5f
            // gives "1.5". Both branches use the current culture, so the decimal separator can be
            // a comma on some systems.
            if (jpegImageUpdateSpeedValue < 1)
            {
                ret = string.Format("{0:F1}", jpegImageUpdateSpeedValue);
            }
            else
            {
                ret = jpegImageUpdateSpeedValue.ToString();
            }

            return ret;
        }
     
        /// <summary>
        /// Get RecorderModeID for setbin
        /// </summary>
        /// <param name="dispCatalogName">DispCatalogName</param>
        /// <returns>RecorderModeID</returns>
        public static int GetRecorderModelIDForSetBin(string dispCatalogName)
        {
            // 0 is the result when no marker matches.
            int recorderModelID = 0;

            System.Diagnostics.Debug.WriteLine("Display catalog name = " + dispCatalogName);
        
            APLog.PrintEx(PG.Base, APLog.LogLevel.DEBUG, "Display catalog name = " + dispCatalogName);
           

            // Upper-casing makes the matching case-insensitive, so "nx400" matches "NX4". ToUpper
            // uses the current culture, and a null name throws here.
            string dispModelName = dispCatalogName.ToUpper();

            // The checks run in a fixed order and the first substring match wins. A name
            // containing both "NX4" and "NX2" gives NX400. The tests are substrings, so "NX1" also
            // matches "NX100" and "NX10".
            if(dispModelName.Contains("ND4"))
            {
                recorderModelID = (int)StationProtocol.EquipmentModel.ND40;
            }
            else if (dispModelName.Contains("NV25"))
            {
                recorderModelID = (int)StationProtocol.EquipmentModel.NV250;
            }
            else if (dispModelName.Contains("NV3"))
            {
                recorderModelID = (int)StationProtocol.EquipmentModel.NV300;
            }
            else if (dispModelName.Contains("NX4"))
            {
                recorderModelID = (int)StationProtocol.EquipmentModel.NX400;
            }
            else if (dispModelName.Contains("NX2"))
            {
                recorderModelID = (int)StationProtocol.EquipmentModel.NX200;
            }
            else if (dispModelName.Contains("NX3"))
            {
                recorderModelID = (int)StationProtocol.EquipmentModel.NX300;
            }
            else if (dispModelName.Contains("NX1"))
            {
                recorderModelID = (int)StationProtocol.EquipmentModel.NX100;
            }
            else
            {
                // An unrecognised name returns 0 rather than a StationProtocol model value, so
                // callers must handle 0 themselves.
                recorderModelID = 0;
            }

            // Logs the resolved ID, which is 0 when nothing matched.
            System.Diagnostics.Debug.WriteLine("Recorder Id = " + recorderModelID);
          
            APLog.PrintEx(PG.Base, APLog.LogLevel.DEBUG, "Recorder Id = " + recorderModelID);
      
            // The ID is the integer value of the StationProtocol.EquipmentModel member.
            return recorderModelID;
        }       
    }      
}
