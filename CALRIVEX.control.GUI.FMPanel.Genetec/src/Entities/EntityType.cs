namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities
{
    /// <summary>
    /// The supported entity types.
    /// </summary>
    public enum EntityType
    {
        /// <summary>Role</summary>
        Role,
        /// <summary>Camera</summary>
        Camera,
        /// <summary>Unit</summary>
        Unit,
        /// <summary>FmUnit</summary>
        FmUnit,
        /// <summary>Area</summary>
        Area,
        /// <summary>FMUnit (same as FmUnit)</summary>
        FMUnit = FmUnit,
        /// <summary>Folder (same as Area)</summary>
        Folder = Area,
    }
}
