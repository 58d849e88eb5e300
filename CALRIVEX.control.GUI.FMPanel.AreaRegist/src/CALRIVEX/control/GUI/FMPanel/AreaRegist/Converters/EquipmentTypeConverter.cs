/*
 * Maps an EquipmentSettingType value to a localized label from SettingResource for display. Five
 * kinds have labels and the rest show as empty text. Reverse conversion returns null.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties;
    using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;

    [ValueConversion(typeof(string), typeof(EquipmentSettingType))]
    public class EquipmentTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast to the enum, so the binding source must be an
            // EquipmentSettingType. A null value throws.
            switch ((EquipmentSettingType)value)
            {
                case EquipmentSettingType.Camera:
                    return SettingResource.EQUIPMENT_DIV_CAMERA;
                case EquipmentSettingType.Decoder:
                    return SettingResource.EQUIPMENT_DIV_DECODER;
                case EquipmentSettingType.Encoder:
                    return SettingResource.EQUIPMENT_DIV_ENCODER;
                case EquipmentSettingType.NetworkMic:
                    return SettingResource.EQUIPMENT_DIV_MIC;
                case EquipmentSettingType.Recorder:
                    return SettingResource.EQUIPMENT_DIV_RECORDER;
                // FMServer, POS and Unknown land here and display nothing, as does any byte value
                // the enum does not declare.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
