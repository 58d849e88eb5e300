namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk
{
    /// <summary>
    /// The type of client application.
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>Configuration tool</summary>
        ConfigTool,
        /// <summary>The administrator application (the configuration tool)</summary>
        Administrator = ConfigTool,
        /// <summary>The operator client application</summary>
        Client,
    }
}
