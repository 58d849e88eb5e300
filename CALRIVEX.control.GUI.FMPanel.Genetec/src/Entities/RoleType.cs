namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities
{
    /// <summary>
    /// The role type.
    /// </summary>
    public enum RoleType
    {
        /// <summary>Plugin</summary>
        Plugin,
    }
}
