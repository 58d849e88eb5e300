using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// The plug-in's local settings file (Setting.xml beside the assembly): one element per
    /// setting under the root, and the face servers under &lt;Servers&gt;. The file is read once.
    /// </summary>
    public static class XmlConfig
    {
        #region 設定キー
        /// <summary>Protocol of the face server's web API ("http" or "https")</summary>
        public const string SRV_PROTCOL = "ServerProtocol";
        /// <summary>Path of the camera information web API</summary>
        public const string IFURL_CAMERAINFO = "IfUrlCameraInfo";
        /// <summary>Similarity shown in the lists ("True"/"False")</summary>
        public const string SETTING_SIMILARITYVISIBLE = "SimilarityVisible";
        #endregion

        /// <summary>Name of the settings file</summary>
        public const string SETTING_FILE_NAME = "Setting.xml";

        /// <summary>
        /// A face server of the settings file.
        /// </summary>
        public struct ServerInfo
        {
            public string ServerId { get; set; }
            public string Name { get; set; }
            public string IpAddr { get; set; }
            public string Port { get; set; }
            public string EncryptionKey { get; set; }
            /// <summary>Addresses of the server's nodes (image and search nodes)</summary>
            public List<string> FMNodeList { get; set; }
        }

        private static readonly Lazy<XElement> _root = new Lazy<XElement>(Load);

        /// <summary>
        /// Full path of the settings file: beside the plug-in's assembly.
        /// </summary>
        public static string SettingFilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(XmlConfig).Assembly.Location), SETTING_FILE_NAME); }
        }

        private static XElement Load()
        {
            try
            {
                return XDocument.Load(SettingFilePath).Root;
            }
            catch (Exception ex)
            {
                // Without the file every setting reads as missing and no server is configured.
                CommonUtil.Log("XmlConfig", CommonUtil.Level.Error, "Setting file not read: " + ex.Message);
                return new XElement("Setting");
            }
        }

        /// <summary>
        /// Returns the value of a setting, or null when the file does not hold it.
        /// </summary>
        public static string GetXmlConfigInfo(string key)
        {
            XElement e = _root.Value.Element(key);
            return e == null ? null : e.Value.Trim();
        }

        /// <summary>
        /// Returns every face server of the file, in file order.
        /// </summary>
        public static List<ServerInfo> GetAllServer()
        {
            XElement servers = _root.Value.Element("Servers");
            if (servers == null)
            {
                return new List<ServerInfo>();
            }
            return servers.Elements("Server").Select(s => new ServerInfo
            {
                ServerId = (string)s.Attribute("id"),
                Name = (string)s.Attribute("name"),
                IpAddr = (string)s.Attribute("ipaddr"),
                Port = (string)s.Attribute("port") ?? FaceMatchingConst.INITIAL_PORT,
                EncryptionKey = (string)s.Attribute("encryptionKey") ?? string.Empty,
                FMNodeList = s.Elements("Node").Select(n => n.Value.Trim()).ToList(),
            }).ToList();
        }

        /// <summary>
        /// Returns the server whose id is the given unit, or null when none has it.
        /// </summary>
        public static ServerInfo? GetServer(string unit)
        {
            foreach (ServerInfo server in GetAllServer())
            {
                if (server.ServerId == unit)
                {
                    return server;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the broker server (the one marked broker="true", else the first one), or an
        /// empty ServerInfo when no server is configured.
        /// </summary>
        public static ServerInfo GetBrokerNode()
        {
            XElement servers = _root.Value.Element("Servers");
            List<ServerInfo> all = GetAllServer();
            if (all.Count == 0)
            {
                return new ServerInfo();
            }
            int index = servers.Elements("Server").ToList().FindIndex(s => (string)s.Attribute("broker") == "true");
            return all[index < 0 ? 0 : index];
        }
    }
}
