using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching
{
    /// <summary>
    /// Define the data of face detection server.
    /// The face detection server need for connect to face detection during register.
    /// </summary>
    [Serializable]
    public class FaceMatchingConfigDetail
    {
        /// <summary>
        /// Server id
        /// </summary>
        [XmlAttribute("SvrID")]
        public string ServerID { get; set; }

        /// <summary>
        /// Server ip address
        /// </summary>
        [XmlElement("SvrIP")]
        public string ServerIPAddress { get; set; }

        /// <summary>
        /// Server listening port to receive the call back of face detection.
        /// Because Face detection need to callback to face detection server.
        /// </summary>
        [XmlElement("SvrPort")]
        public string ServerPort { get; set; }

        /// <summary>
        /// Server name
        /// </summary>
        [XmlElement("SvrName")]
        public string ServerName { get; set; }
        /// <summary>
        /// Every string starts as empty rather than null, so a detail built in code and then
        /// serialized still writes each element instead of leaving it out.
        /// </summary>
        public FaceMatchingConfigDetail()
        {
            ServerID = string.Empty;
            ServerIPAddress = string.Empty;
            // The port starts at a shared constant instead of empty, so a new server entry already
            // holds a usable callback port before the user edits it.
            ServerPort = FaceMatchingConst.INITIAL_PORT;
            ServerName = string.Empty;
        }
    }
    /// <summary>
    /// XML base for Face detection server profile.
    /// This profile need for quick search during register with face detection.
    /// </summary>
    [XmlRoot("ASE231ConfigV2")]
    [Serializable]
    public class FaceMatchingConfigV2Xml
    {
        /// <summary>
        /// Define the collection of face matching server
        /// </summary>
        [XmlArray("FDConfigs")]
        [XmlArrayItem("FDConfig")]
        public List<FaceMatchingConfigDetail> FaceMatchingConfigXmls { get; set; }

        /// <summary>
        /// Person category profile
        /// </summary>
        [XmlArray("FDCategories")]
        [XmlArrayItem("FDCategory")]
        public List<FaceCategoryDetail> FaceCategoryXmls { get; set; }

        /// <summary>
        /// Both lists are created here so callers can add items without a null check; when the XML
        /// holds the arrays, the serializer fills these same lists.
        /// </summary>
        public FaceMatchingConfigV2Xml()
        {
            FaceMatchingConfigXmls = new List<FaceMatchingConfigDetail>();
            FaceCategoryXmls = new List<FaceCategoryDetail>();
        }
    }

    /// <summary>
    /// Define the data of person category.
    /// The person category need for categorize the registered person.
    /// </summary>
    [Serializable]
    public class FaceCategoryDetail
    {
        /// <summary>
        ///Category id
        /// </summary>
        [XmlAttribute("CateID")]
        public string CateID { get; set; }

        /// <summary>
        ///Category name.
        ///Form example: garbage collector, or suspicious people,
        /// </summary>
        [XmlElement("CateName")]
        public string CateName { get; set; }

        /// <summary>
        ///Category color will be used design purpose.
        /// </summary>
        [XmlElement("CateColor")]
        public string CateColor { get; set; }
        /// <summary>
        /// Empty strings here mean a category read from XML that lacks CateName or CateColor keeps
        /// an empty value instead of null.
        /// </summary>
        public FaceCategoryDetail()
        {
            CateID = string.Empty;
            CateName = string.Empty;
            CateColor = string.Empty;
        }
    }

    #region Version3
    /// <summary>
    /// Version 3 keeps the element and attribute names of version 2 and only adds PeopleSvrName and
    /// SvrEncryptionKey, so the two layouts share their common fields.
    /// </summary>
    [Serializable]
    public class FaceMatchingConfigDetailV3
    {
        /// <summary>
        /// Server id
        /// </summary>
        [XmlAttribute("SvrID")]
        public string ServerID { get; set; }

        /// <summary>
        /// Server ip address
        /// </summary>
        [XmlElement("SvrIP")]
        public string ServerIPAddress { get; set; }

        /// <summary>
        /// Server listening port to receive the call back of face detection.
        /// Because Face detection need to callback to face detection server.
        /// </summary>
        [XmlElement("SvrPort")]
        public string ServerPort { get; set; }

        /// <summary>
        /// Server name
        /// </summary>
        [XmlElement("SvrName")]
        public string ServerName { get; set; }

        /// <summary>
        /// Person Server name
        /// </summary>
        [XmlElement("PeopleSvrName")]
        public string KnowWhoServerName { get; set; }

        /// <summary>
        /// Server encryption key
        /// </summary>
        [XmlElement("SvrEncryptionKey")]
        public string ServerEncryptionKey { get; set; }

        /// <summary>
        /// The two fields new in version 3 also start empty, so a file lacking them still gives
        /// empty strings instead of null.
        /// </summary>
        public FaceMatchingConfigDetailV3()
        {
            ServerID = string.Empty;
            ServerIPAddress = string.Empty;
            ServerPort = FaceMatchingConst.INITIAL_PORT;
            ServerName = string.Empty;
            KnowWhoServerName = string.Empty;
            ServerEncryptionKey = string.Empty;
        }
    }
    /// <summary>
    /// XML base for Face detection server profile.
    /// This profile need for quick search during register with Face detection.
    /// </summary>
    [XmlRoot("ASE231ConfigV3")]
    [Serializable]
    public class FaceMatchingConfigV3Xml
    {
        /// <summary>
        /// Define the collection of Face matching server
        /// </summary>
        [XmlArray("FDConfigs")]
        [XmlArrayItem("FDConfig")]
        public List<FaceMatchingConfigDetailV3> FaceMatchingConfigXmls { get; set; }

        /// <summary>
        /// Person category profile
        /// </summary>
        [XmlArray("FDCategories")]
        [XmlArrayItem("FDCategory")]
        public List<FaceCategoryDetail> FaceCategoryXmls { get; set; }

        /// <summary>
        /// The root name differs per version (ASE231ConfigV2, V3, V4), so each class reads only a
        /// file written with its own root; a file with another root fails to deserialize.
        /// </summary>
        public FaceMatchingConfigV3Xml()
        {
            FaceMatchingConfigXmls = new List<FaceMatchingConfigDetailV3>();
            FaceCategoryXmls = new List<FaceCategoryDetail>();
        }
    }
    #endregion //Version3
    #region Version4
    /// <summary>
    /// Version 4 keeps every version 3 field under the same names and adds SvrModel, SvrVersion and
    /// OperationMode.
    /// </summary>
    [Serializable]
    public class FaceMatchingConfigDetailV4
    {
        /// <summary>
        /// Server id
        /// </summary>
        [XmlAttribute("SvrID")]
        public string ServerID { get; set; }

        /// <summary>
        /// Server ip address
        /// </summary>
        [XmlElement("SvrIP")]
        public string ServerIPAddress { get; set; }

        /// <summary>
        /// Server listening port to receive the call back of face detection.
        /// Because Face detection need to callback to face detection server.
        /// </summary>
        [XmlElement("SvrPort")]
        public string ServerPort { get; set; }

        /// <summary>
        /// Server name
        /// </summary>
        [XmlElement("SvrName")]
        public string ServerName { get; set; }

        /// <summary>
        /// Person Server name
        /// </summary>
        [XmlElement("PeopleSvrName")]
        public string KnowWhoServerName { get; set; }

        /// <summary>
        /// Server encryption key
        /// </summary>
        [XmlElement("SvrEncryptionKey")]
        public string ServerEncryptionKey { get; set; }

        /// <summary>
        /// Server model
        /// </summary>
        [XmlElement("SvrModel")]
        public string ServerModel { get; set; }

        /// <summary>
        /// Server version
        /// </summary>
        [XmlElement("SvrVersion")]
        public string ServerVersion { get; set; }

        /// <summary>
        /// Operation mode
        /// </summary>
        [XmlElement("OperationMode")]
        public string OperationMode { get; set; }

        /// <summary>
        /// All fields added in version 4 start empty, and the port again starts at the shared
        /// initial constant like the older versions.
        /// </summary>
        public FaceMatchingConfigDetailV4()
        {
            ServerID = string.Empty;
            ServerIPAddress = string.Empty;
            ServerPort = FaceMatchingConst.INITIAL_PORT;
            ServerName = string.Empty;
            KnowWhoServerName = string.Empty;
            ServerEncryptionKey = string.Empty;
            ServerModel = string.Empty;
            ServerVersion = string.Empty;
            OperationMode = string.Empty;
        }
    }
    /// <summary>
    /// XML base for Face detection server profile.
    /// This profile need for quick search during register with Face detection.
    /// </summary>
    [XmlRoot("ASE231ConfigV4")]
    [Serializable]
    public class FaceMatchingConfigV4Xml
    {
        /// <summary>
        /// Define the collection of Face matching server
        /// </summary>
        [XmlArray("FDConfigs")]
        [XmlArrayItem("FDConfig")]
        public List<FaceMatchingConfigDetailV4> FaceMatchingConfigXmls { get; set; }

        /// <summary>
        /// Person category profile
        /// </summary>
        [XmlArray("FDCategories")]
        [XmlArrayItem("FDCategory")]
        public List<FaceCategoryDetail> FaceCategoryXmls { get; set; }

        /// <summary>
        /// The category list keeps the same type and element names in all three versions, so
        /// categories read the same way whichever root is used.
        /// </summary>
        public FaceMatchingConfigV4Xml()
        {
            FaceMatchingConfigXmls = new List<FaceMatchingConfigDetailV4>();
            FaceCategoryXmls = new List<FaceCategoryDetail>();
        }
    }
    #endregion //Version4
}
