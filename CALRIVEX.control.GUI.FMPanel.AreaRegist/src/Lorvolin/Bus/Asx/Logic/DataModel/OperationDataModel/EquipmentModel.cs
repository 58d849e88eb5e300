namespace Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel
{
    using System;

    /// <summary>
    /// Equipment information model: the equipment information that EquipmentSettingDataModel holds as
    /// EquipmentInfo and RecorderInfo; nothing in the project reads a member of it yet.
    /// </summary>
    [Serializable]
    public sealed class EquipmentModel
    {
    }
}
