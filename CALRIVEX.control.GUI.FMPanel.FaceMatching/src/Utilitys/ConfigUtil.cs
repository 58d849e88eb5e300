using System;
using System.Configuration;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// Configuration of an assembly loaded into the host's process, which does not read the
    /// assembly's own .config file by itself.
    /// </summary>
    public static class ConfigUtil
    {
        /// <summary>
        /// Opens the configuration file of the assembly that holds the type ("&lt;assembly&gt;.dll.config"
        /// beside it); without that file the configuration is empty.
        /// </summary>
        public static Configuration GetConfig(Type type)
        {
            return ConfigurationManager.OpenExeConfiguration(type.Assembly.Location);
        }
    }
}
