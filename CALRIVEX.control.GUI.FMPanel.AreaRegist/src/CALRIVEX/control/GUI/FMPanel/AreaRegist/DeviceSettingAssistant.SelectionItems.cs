/*
 * Builds the option lists for the camera and device setting controls, each as a fresh two-column
 * DataTable whose Text column holds the label and whose Value column holds the integer stored for
 * that choice. Each method creates a new table on every call and shares no state with the others,
 * so callers can bind or edit the result without affecting anyone else. Most labels come from the
 * SettingMessageResource and SettingResource classes, while the client bit-rate lists use fixed
 * literal labels. Only the image-rotation builder reads outside state: it asks
 * CameraSettingManager for the current resolution and corrects the caller's selected value through
 * a ref parameter.
 */
using Lorvolin.Bus.Asx.FW.Common;
using System;
using System.Data;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist {
	public static partial class DeviceSettingAssistant {
		/// <summary>
		/// Streams 2, 3 and 4 each get an identical three-row max bit-rate list with values 0 to 2.
		/// The three methods are separate copies, so a change to one list must be repeated in the
		/// other two to keep the streams consistent.
		/// </summary>
		public static DataTable CreateStream2MaxBitRateItems() {
			var stream2MaxBitRate = new DataTable();
			// Column order matters because each Rows.Add call below is positional. It passes the
			// label first and the value second, matching Text then Value.
			stream2MaxBitRate.Columns.Add("Text", typeof(System.String));
			stream2MaxBitRate.Columns.Add("Value", typeof(int));
			stream2MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0001, 0);
			stream2MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0002, 1);
			stream2MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0003, 2);
			// The caller owns the returned table, and nothing here keeps a reference to it.
			return stream2MaxBitRate;
		}

		/// <summary>
		/// Rows are added in the order the control will list them, so the values appear as 1, 6,
		/// 24, 168, even though the resource key suffixes run 0017, 0018, 0016, 0019.
		/// </summary>
		public static DataTable CreateStream2ControlPeriodItems() {
			var stream2ControlPeriod = new DataTable();
			stream2ControlPeriod.Columns.Add("Text", typeof(System.String));
			stream2ControlPeriod.Columns.Add("Value", typeof(int));
			stream2ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0017, 1);
			stream2ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0018, 6);
			stream2ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0016, 24);
			stream2ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0019, 168);
			return stream2ControlPeriod;
		}

		/// <summary>
		/// These labels are literal strings rather than resource lookups, so they stay the same in
		/// every language. Each label is the value followed by a kbps suffix and an asterisk,
		/// giving 17 rows from 64 to 16384.
		/// </summary>
		public static DataTable CreateStream2ClientMaxBitRateItems() {
			var stream2ClientMaxBitRate = new DataTable();
			stream2ClientMaxBitRate.Columns.Add("Text", typeof(System.String));
			stream2ClientMaxBitRate.Columns.Add("Value", typeof(int));
			// Values double at first (64, 128, 256) with in-between steps such as 384 and 768. A
			// stored value that is not exactly one of these 17 numbers, for example 1000, matches
			// no row.
			stream2ClientMaxBitRate.Rows.Add("64kbps*", 64);
			stream2ClientMaxBitRate.Rows.Add("128kbps*", 128);
			stream2ClientMaxBitRate.Rows.Add("256kbps*", 256);
			stream2ClientMaxBitRate.Rows.Add("384kbps*", 384);
			stream2ClientMaxBitRate.Rows.Add("512kbps*", 512);
			stream2ClientMaxBitRate.Rows.Add("768kbps*", 768);
			stream2ClientMaxBitRate.Rows.Add("1024kbps*", 1024);
			stream2ClientMaxBitRate.Rows.Add("1536kbps*", 1536);
			stream2ClientMaxBitRate.Rows.Add("2048kbps*", 2048);
			stream2ClientMaxBitRate.Rows.Add("3072kbps*", 3072);
			stream2ClientMaxBitRate.Rows.Add("4096kbps*", 4096);
			stream2ClientMaxBitRate.Rows.Add("6144kbps*", 6144);
			stream2ClientMaxBitRate.Rows.Add("8192kbps*", 8192);
			stream2ClientMaxBitRate.Rows.Add("10240kbps*", 10240);
			stream2ClientMaxBitRate.Rows.Add("12288kbps*", 12288);
			stream2ClientMaxBitRate.Rows.Add("14336kbps*", 14336);
			stream2ClientMaxBitRate.Rows.Add("16384kbps*", 16384);
			return stream2ClientMaxBitRate;
		}

		/// <summary>
		/// The flag only decides whether the row with value 3 is offered. When it is true, the list
		/// holds values 0, 1, 2 and 4, so a stored value of 3 finds no matching row and a value
		/// must come from the remaining four.
		/// </summary>
		public static DataTable CreateStreamingMode3Items(bool isNonAdvancedVariableBitRate) {
			var streamingMode3 = new DataTable();
			streamingMode3.Columns.Add("Text", typeof(System.String));
			streamingMode3.Columns.Add("Value", typeof(int));
			streamingMode3.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0002, 0);
			streamingMode3.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0003, 1);
			streamingMode3.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0004, 2);
			// The optional row is inserted between 2 and 4, so the list stays in ascending value
			// order whichever way the flag is set.
			if(!isNonAdvancedVariableBitRate) {
				// This row uses the MODE_0001 label even though it comes fourth, so the resource
				// key numbers do not follow the row order here.
				streamingMode3.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0001, 3);
			}
			// Value 4 is added last in both cases, so it is the final row with or without the
			// optional one.
			streamingMode3.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0005, 4);
			return streamingMode3;
		}

		/// <summary>
		/// Same three labels and values 0 to 2 as the stream 2 max bit-rate list.
		/// </summary>
		public static DataTable CreateStream3MaxBitRateItems() {
			var stream3MaxBitRate = new DataTable();
			stream3MaxBitRate.Columns.Add("Text", typeof(System.String));
			stream3MaxBitRate.Columns.Add("Value", typeof(int));
			stream3MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0001, 0);
			stream3MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0002, 1);
			stream3MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0003, 2);
			return stream3MaxBitRate;
		}

		/// <summary>
		/// Copy of the stream 2 control-period list, with the same 1, 6, 24, 168 values in the same
		/// order.
		/// </summary>
		public static DataTable CreateStream3ControlPeriodItems() {
			var stream3ControlPeriod = new DataTable();
			stream3ControlPeriod.Columns.Add("Text", typeof(System.String));
			stream3ControlPeriod.Columns.Add("Value", typeof(int));
			stream3ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0017, 1);
			stream3ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0018, 6);
			stream3ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0016, 24);
			stream3ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0019, 168);
			return stream3ControlPeriod;
		}

		/// <summary>
		/// Copy of the stream 2 client list with the same 17 literal rows. Any edit has to be made
		/// in all three stream copies.
		/// </summary>
		public static DataTable CreateStream3ClientMaxBitRateItems() {
			var stream3ClientMaxBitRate = new DataTable();
			stream3ClientMaxBitRate.Columns.Add("Text", typeof(System.String));
			stream3ClientMaxBitRate.Columns.Add("Value", typeof(int));
			stream3ClientMaxBitRate.Rows.Add("64kbps*", 64);
			stream3ClientMaxBitRate.Rows.Add("128kbps*", 128);
			stream3ClientMaxBitRate.Rows.Add("256kbps*", 256);
			stream3ClientMaxBitRate.Rows.Add("384kbps*", 384);
			stream3ClientMaxBitRate.Rows.Add("512kbps*", 512);
			stream3ClientMaxBitRate.Rows.Add("768kbps*", 768);
			stream3ClientMaxBitRate.Rows.Add("1024kbps*", 1024);
			stream3ClientMaxBitRate.Rows.Add("1536kbps*", 1536);
			stream3ClientMaxBitRate.Rows.Add("2048kbps*", 2048);
			stream3ClientMaxBitRate.Rows.Add("3072kbps*", 3072);
			stream3ClientMaxBitRate.Rows.Add("4096kbps*", 4096);
			stream3ClientMaxBitRate.Rows.Add("6144kbps*", 6144);
			stream3ClientMaxBitRate.Rows.Add("8192kbps*", 8192);
			stream3ClientMaxBitRate.Rows.Add("10240kbps*", 10240);
			stream3ClientMaxBitRate.Rows.Add("12288kbps*", 12288);
			stream3ClientMaxBitRate.Rows.Add("14336kbps*", 14336);
			stream3ClientMaxBitRate.Rows.Add("16384kbps*", 16384);
			return stream3ClientMaxBitRate;
		}

		/// <summary>
		/// Mirrors the stream 3 mode list, including dropping value 3 when
		/// isNonAdvancedVariableBitRate is true, so for the same flag both lists hold the same
		/// rows.
		/// </summary>
		public static DataTable CreateStreamingMode4Items(bool isNonAdvancedVariableBitRate) {
			var streamingMode4 = new DataTable();
			streamingMode4.Columns.Add("Text", typeof(System.String));
			streamingMode4.Columns.Add("Value", typeof(int));
			streamingMode4.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0002, 0);
			streamingMode4.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0003, 1);
			streamingMode4.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0004, 2);
			if(!isNonAdvancedVariableBitRate) {
				streamingMode4.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0001, 3);
			}
			streamingMode4.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_MODE_0005, 4);
			return streamingMode4;
		}

		/// <summary>
		/// Same three rows as the stream 2 and stream 3 max bit-rate lists.
		/// </summary>
		public static DataTable CreateStream4MaxBitRateItems() {
			var stream4MaxBitRate = new DataTable();
			stream4MaxBitRate.Columns.Add("Text", typeof(System.String));
			stream4MaxBitRate.Columns.Add("Value", typeof(int));
			stream4MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0001, 0);
			stream4MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0002, 1);
			stream4MaxBitRate.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_BIT_RATE_0003, 2);
			return stream4MaxBitRate;
		}

		/// <summary>
		/// Same four rows and order as the stream 2 and stream 3 control-period lists.
		/// </summary>
		public static DataTable CreateStream4ControlPeriodItems() {
			var stream4ControlPeriod = new DataTable();
			stream4ControlPeriod.Columns.Add("Text", typeof(System.String));
			stream4ControlPeriod.Columns.Add("Value", typeof(int));
			stream4ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0017, 1);
			stream4ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0018, 6);
			stream4ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0016, 24);
			stream4ControlPeriod.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0019, 168);
			return stream4ControlPeriod;
		}

		/// <summary>
		/// Third copy of the 64 to 16384 client list, identical to the stream 2 and stream 3
		/// versions.
		/// </summary>
		public static DataTable CreateStream4ClientMaxBitRateItems() {
			var stream4ClientMaxBitRate = new DataTable();
			stream4ClientMaxBitRate.Columns.Add("Text", typeof(System.String));
			stream4ClientMaxBitRate.Columns.Add("Value", typeof(int));
			stream4ClientMaxBitRate.Rows.Add("64kbps*", 64);
			stream4ClientMaxBitRate.Rows.Add("128kbps*", 128);
			stream4ClientMaxBitRate.Rows.Add("256kbps*", 256);
			stream4ClientMaxBitRate.Rows.Add("384kbps*", 384);
			stream4ClientMaxBitRate.Rows.Add("512kbps*", 512);
			stream4ClientMaxBitRate.Rows.Add("768kbps*", 768);
			stream4ClientMaxBitRate.Rows.Add("1024kbps*", 1024);
			stream4ClientMaxBitRate.Rows.Add("1536kbps*", 1536);
			stream4ClientMaxBitRate.Rows.Add("2048kbps*", 2048);
			stream4ClientMaxBitRate.Rows.Add("3072kbps*", 3072);
			stream4ClientMaxBitRate.Rows.Add("4096kbps*", 4096);
			stream4ClientMaxBitRate.Rows.Add("6144kbps*", 6144);
			stream4ClientMaxBitRate.Rows.Add("8192kbps*", 8192);
			stream4ClientMaxBitRate.Rows.Add("10240kbps*", 10240);
			stream4ClientMaxBitRate.Rows.Add("12288kbps*", 12288);
			stream4ClientMaxBitRate.Rows.Add("14336kbps*", 14336);
			stream4ClientMaxBitRate.Rows.Add("16384kbps*", 16384);
			return stream4ClientMaxBitRate;
		}

		/// <summary>
		/// Five rows whose values 0 to 4 match the REFINTR key suffixes 0000 to 0004, so row index
		/// and value coincide in this list.
		/// </summary>
		public static DataTable CreateRefreshIntervalItems() {
			var refreshInterval = new DataTable();
			refreshInterval.Columns.Add("Text", typeof(System.String));
			refreshInterval.Columns.Add("Value", typeof(int));
			refreshInterval.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_REFINTR_0000, 0);
			refreshInterval.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_REFINTR_0001, 1);
			refreshInterval.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_REFINTR_0002, 2);
			refreshInterval.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_REFINTR_0003, 3);
			refreshInterval.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_REFINTR_0004, 4);
			return refreshInterval;
		}

		/// <summary>
		/// Three rows with values 0 to 2. Each value is one less than its INSTALLATION key suffix,
		/// so key 0002 stores 1.
		/// </summary>
		public static DataTable CreateInstallationMethodItems() {
			var installationMethod = new DataTable();
			installationMethod.Columns.Add("Text", typeof(System.String));
			installationMethod.Columns.Add("Value", typeof(int));
			installationMethod.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_INSTALLATION_0001, 0);
			installationMethod.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_INSTALLATION_0002, 1);
			installationMethod.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_INSTALLATION_0003, 2);
			return installationMethod;
		}

		/// <summary>
		/// Unlike the other builders, this one reads the current resolution and may rewrite
		/// selectedValue. The caller should bind the returned table and then select the updated
		/// selectedValue rather than the value it passed in.
		/// </summary>
		public static DataTable CreateImageRotationItems(int resolutionID, ref int selectedValue) {
			var imageRotation = new DataTable();
			imageRotation.Columns.Add("Text", typeof(System.String));
			imageRotation.Columns.Add("Value", typeof(int));
			// When GetResolutionByID returns null, no rows are added: the method returns a table
			// with columns but no rows and leaves selectedValue as it was.
			var currentResolution = CameraSettingManager.Instance.GetResolutionByID(resolutionID);
			if(currentResolution != null) {
				// A square resolution counts as the landscape case because the test uses >=. For
				// example, width 640 and height 640 offers 0 and 180.
				if(currentResolution.width >= currentResolution.height) {
					// 横の場合
					imageRotation.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_IMAGE_ROTATION_0001, 0);
					imageRotation.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_IMAGE_ROTATION_0003, 180);
					// A value outside the offered pair is replaced by the first option. For
					// example, 1920 wide by 1080 high with selectedValue 270 comes back as 0,
					// while 180 is kept.
					if(selectedValue != 0 && selectedValue != 180) {
						selectedValue = 0;
					}
				} else {
					// 縦の場合
					imageRotation.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_IMAGE_ROTATION_0002, 90);
					imageRotation.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_IMAGE_ROTATION_0004, 270);
					// For a resolution taller than wide, such as 1080 by 1920, a selectedValue of
					// 0 or 180 becomes 90, and 270 is kept.
					if(selectedValue != 90 && selectedValue != 270) {
						selectedValue = 90;
					}
				}
			}
			// Callers binding this table should handle the zero-row result from the null branch,
			// where no rotation can be chosen.
			return imageRotation;
		}

		/// <summary>
		/// Two rows, values 0 and 1, using the INNER_CAMERA_REGISTER_0013 and 0014 labels. The dark
		/// correction, back light correction and VMD alarm lists use the same pair, so editing
		/// those resource strings changes all four lists.
		/// </summary>
		public static DataTable CreatePanTiltFlipItems() {
			var panTiltFlip = new DataTable();
			panTiltFlip.Columns.Add("Text", typeof(System.String));
			panTiltFlip.Columns.Add("Value", typeof(int));
			panTiltFlip.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0013, 0);
			panTiltFlip.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0014, 1);
			return panTiltFlip;
		}

		/// <summary>
		/// Three rows with values 0 to 2. Each value is one less than its SUPER_DYNAMIC key suffix.
		/// </summary>
		public static DataTable CreateSuperDynamic_WideDynamicItems() {
			var superDynamicWideDynamic = new DataTable();
			superDynamicWideDynamic.Columns.Add("Text", typeof(System.String));
			superDynamicWideDynamic.Columns.Add("Value", typeof(int));
			superDynamicWideDynamic.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_SUPER_DYNAMIC_0001, 0);
			superDynamicWideDynamic.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_SUPER_DYNAMIC_0002, 1);
			superDynamicWideDynamic.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_SUPER_DYNAMIC_0003, 2);
			return superDynamicWideDynamic;
		}

		/// <summary>
		/// Same two labels and values as the pan/tilt flip list.
		/// </summary>
		public static DataTable CreateDarkCorrectionItems() {
			var darkCorrection = new DataTable();
			darkCorrection.Columns.Add("Text", typeof(System.String));
			darkCorrection.Columns.Add("Value", typeof(int));
			darkCorrection.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0013, 0);
			darkCorrection.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0014, 1);
			return darkCorrection;
		}

		/// <summary>
		/// Values 0 to 2 use the LAMP resource keys. The local variable name differs from the
		/// method name but has no effect on the table.
		/// </summary>
		public static DataTable CreateLumpDispItems() {
			var lump = new DataTable();
			lump.Columns.Add("Text", typeof(System.String));
			lump.Columns.Add("Value", typeof(int));
			lump.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_LAMP_0001, 0);
			lump.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_LAMP_0002, 1);
			lump.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_LAMP_0003, 2);
			return lump;
		}

		/// <summary>
		/// Same 0013 and 0014 label pair with values 0 and 1 as the pan/tilt flip list.
		/// </summary>
		public static DataTable CreateBackLightCorrectionItems() {
			var backLightCorrection = new DataTable();
			backLightCorrection.Columns.Add("Text", typeof(System.String));
			backLightCorrection.Columns.Add("Value", typeof(int));
			backLightCorrection.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0013, 0);
			backLightCorrection.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0014, 1);
			return backLightCorrection;
		}

		/// <summary>
		/// Three rows with values 0 to 2. Each value is one less than its LIGHT_QUANTITY_CONTROL
		/// key suffix.
		/// </summary>
		public static DataTable CreateAmountOfLightControlItems() {
			var amountOfLightControl = new DataTable();
			amountOfLightControl.Columns.Add("Text", typeof(System.String));
			amountOfLightControl.Columns.Add("Value", typeof(int));
			amountOfLightControl.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_LIGHT_QUANTITY_CONTROL_0001, 0);
			amountOfLightControl.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_LIGHT_QUANTITY_CONTROL_0002, 1);
			amountOfLightControl.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_LIGHT_QUANTITY_CONTROL_0003, 2);
			return amountOfLightControl;
		}

		/// <summary>
		/// Six rows with values 0 to 5. Each value is one less than its AUTO_SLOW_SHUTTER key
		/// suffix, so key 0003 maps to 2.
		/// </summary>
		public static DataTable CreateSlowShutterItems() {
			var slowShutter = new DataTable();
			slowShutter.Columns.Add("Text", typeof(System.String));
			slowShutter.Columns.Add("Value", typeof(int));
			slowShutter.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_AUTO_SLOW_SHUTTER_0001, 0);
			slowShutter.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_AUTO_SLOW_SHUTTER_0002, 1);
			slowShutter.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_AUTO_SLOW_SHUTTER_0003, 2);
			slowShutter.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_AUTO_SLOW_SHUTTER_0004, 3);
			slowShutter.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_AUTO_SLOW_SHUTTER_0005, 4);
			slowShutter.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_AUTO_SLOW_SHUTTER_0006, 5);
			return slowShutter;
		}

		/// <summary>
		/// Row order is not value order here: the list shows 0, 4, 1, 2, 3, so the second row holds
		/// value 4. Callers must select and read by the Value column rather than by row index.
		/// </summary>
		public static DataTable CreateSwitchingBlackAndWhiteItems() {
			var switchingBlackAndWhite = new DataTable();
			switchingBlackAndWhite.Columns.Add("Text", typeof(System.String));
			switchingBlackAndWhite.Columns.Add("Value", typeof(int));
			switchingBlackAndWhite.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0045, 0);
			switchingBlackAndWhite.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0046, 4);
			switchingBlackAndWhite.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0051, 1);
			switchingBlackAndWhite.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0052, 2);
			switchingBlackAndWhite.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_SETUP_RECORDING_0053, 3);
			return switchingBlackAndWhite;
		}

		/// <summary>
		/// Same 0013 and 0014 label pair with values 0 and 1 as the pan/tilt flip list.
		/// </summary>
		public static DataTable CreateVmdAlarmItems() {
			var vmdAlarm = new DataTable();
			vmdAlarm.Columns.Add("Text", typeof(System.String));
			vmdAlarm.Columns.Add("Value", typeof(int));
			vmdAlarm.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0013, 0);
			vmdAlarm.Rows.Add(FMPanel.AreaRegist.Properties.SettingResource.ADVANCED_SETTING_INNER_CAMERA_REGISTER_0014, 1);
			return vmdAlarm;
		}

		/// <summary>
		/// Fifteen rows with values 1 to 15 and no 0. Each value equals its DETECTION_SENSITIVITY
		/// key suffix, so a stored 0 matches no row.
		/// </summary>
		public static DataTable CreateVmdSensitivityItems() {
			var vmdSensitivity = new DataTable();
			vmdSensitivity.Columns.Add("Text", typeof(System.String));
			vmdSensitivity.Columns.Add("Value", typeof(int));
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0001, 1);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0002, 2);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0003, 3);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0004, 4);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0005, 5);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0006, 6);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0007, 7);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0008, 8);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0009, 9);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0010, 10);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0011, 11);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0012, 12);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0013, 13);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0014, 14);
			vmdSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.ADVANCED_SETTING_CAMERA_DETAIL_DETECTION_SENSITIVITY_0015, 15);
			return vmdSensitivity;
		}

		/// <summary>
		/// Six rows with values 0 to 5 matching the MICSENS key suffixes 0000 to 0005, so row index
		/// and value coincide.
		/// </summary>
		public static DataTable CreateMicSensitivityItems() {
			var micSensitivity = new DataTable();
			micSensitivity.Columns.Add("Text", typeof(System.String));
			micSensitivity.Columns.Add("Value", typeof(int));
			micSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_MICSENS_0000, 0);
			micSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_MICSENS_0001, 1);
			micSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_MICSENS_0002, 2);
			micSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_MICSENS_0003, 3);
			micSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_MICSENS_0004, 4);
			micSensitivity.Rows.Add(FMPanel.AreaRegist.Properties.SettingMessageResource.SYSTEM_SETTING_MICSENS_0005, 5);
			return micSensitivity;
		}
	}
}
