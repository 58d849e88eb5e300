/*
 * Equipment kinds stored as bytes and numbered 0 to 7, where 7 is Unknown.
 */
namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    public enum EquipmentSettingType : byte
    {
        Recorder = 0,
        Camera = 1,
        Encoder = 2,
        Decoder = 3,
        FMServer = 4,
        NetworkMic = 5,
        POS = 6,
        Unknown = 7,
    }
}
