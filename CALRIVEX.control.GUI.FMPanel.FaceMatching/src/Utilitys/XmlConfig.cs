using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// The plug-in's local settings file (Setting.xml beside the assembly): one element per
    /// setting under the root. The file is read once. The face servers are those of the
    /// face-matching role's configuration, taken by LoadRoleConfiguration.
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
        /// A face server of the role's configuration.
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

        private static List<ServerInfo> _servers = new List<ServerInfo>();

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
        /// 顔照合ロールの設定読込: reads the configuration of the face-matching role (the online role
        /// whose SubType is the plug-in's, as the Face Matching page's "Get Config" finds it) and
        /// takes its face servers and categories. Without such a role nothing changes.
        /// </summary>
        public static void LoadRoleConfiguration(IEngine sdk)
        {
            EntityConfigurationQuery eQuery = sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            eQuery.EntityTypes.Add(EntityType.Role);

            QueryCompletedEventArgs eArgs = eQuery.Query();
            if (eArgs.Success)
            {
                foreach (DataRow r in eArgs.Data.Rows)
                {
                    Role role = sdk.GetEntity((Guid)r[0]) as Role;
                    if (role != null && role.SubType == FaceMatchingPluginDescriptor.PluginIdentifier
                        && role.RunningState == State.Online)
                    {
                        ReadRoleConfiguration(role.SpecificConfiguration);
                        return;
                    }
                }
            }
            CommonUtil.Log("XmlConfig", CommonUtil.Level.Error, "LoadRoleConfiguration() no face-matching role");
        }

        private static void ReadRoleConfiguration(string specificConfiguration)
        {
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(FaceMatchingConfigV4Xml));
                using (TextReader r = new StringReader(specificConfiguration))
                {
                    FaceMatchingConfigV4Xml config = (FaceMatchingConfigV4Xml)s.Deserialize(r);

                    // The key is stored as the configuration page stores it: encrypted with the
                    // key library's key.
                    string privateKeyAes = string.Empty;
                    A9EKM_SME_XT02.AE9K.selpc(1, ref privateKeyAes);
                    List<ServerInfo> servers = new List<ServerInfo>();
                    foreach (FaceMatchingConfigDetailV4 server in config.FaceMatchingConfigXmls)
                    {
                        ServerInfo info = new ServerInfo();
                        info.ServerId = server.ServerID;
                        info.Name = server.ServerName;
                        info.IpAddr = server.ServerIPAddress;
                        info.Port = server.ServerPort;
                        info.EncryptionKey = string.IsNullOrEmpty(server.ServerEncryptionKey)
                            ? string.Empty : CryptgraphyAES.Decrypt(server.ServerEncryptionKey, privateKeyAes);
                        info.FMNodeList = new List<string>();
                        servers.Add(info);
                    }
                    _servers = servers;
                    CommonUtil.SetCategoryList(config.FaceCategoryXmls);
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("XmlConfig", CommonUtil.Level.Error, "LoadRoleConfiguration() " + ex.Message);
            }
        }

        /// <summary>
        /// Returns every face server of the role's configuration, in its order.
        /// </summary>
        public static List<ServerInfo> GetAllServer()
        {
            return new List<ServerInfo>(_servers);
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
        /// Returns the broker server (the first one), or an empty ServerInfo when no server is
        /// configured.
        /// </summary>
        public static ServerInfo GetBrokerNode()
        {
            List<ServerInfo> all = GetAllServer();
            return all.Count == 0 ? new ServerInfo() : all[0];
        }
    }
}
