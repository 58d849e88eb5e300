namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk
{
    /// <summary>
    /// The type of client application.
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>Configuration tool</summary>
        ConfigTool,
    }
}
