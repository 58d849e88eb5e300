using System.Collections;
using System.Collections.Generic;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// Fixed parameter table: a first key (KEY1_*) names a group, a second key (KEY2_*) an entry.
    /// The group KEY1_INTERFACE is the face server's web-API path table read by
    /// CommonUtil.GetInterfaceUrl; the other groups hold the report charts' labels and colours
    /// ("R,G,B") and the age codes of the search conditions.
    /// </summary>
    public static class ParameterInfo
    {
        #region KEY1
        /// <summary>Web-API paths of the face server</summary>
        public const string KEY1_INTERFACE = "interface";
        /// <summary>Age labels of the search conditions</summary>
        public const string KEY1_AGE_CODE = "age_code";
        /// <summary>Class labels of the waiting-time report</summary>
        public const string KEY1_AGGREGATE_CLASS_NOTES = "aggregate_class_notes";
        /// <summary>Class colours of the waiting-time report</summary>
        public const string KEY1_AGGREGATE_GRAPH_COLOR = "aggregate_graph_color";
        /// <summary>Face cut-out parameters</summary>
        public const string KEY1_EXTRACT_IMAGE = "extract_image";
        #endregion

        #region KEY2 (web API)
        public const string KEY2_GET_SERVER_INFO = "get_server_info";
        public const string KEY2_GET_SERVER_INFO_5_0 = "get_server_info_5_0";
        public const string KEY2_GET_SERVER_INFO_6_0 = "get_server_info_6_0";
        public const string KEY2_GET_SYSTEM_INFO = "get_system_info";
        public const string KEY2_CHECK_ENCRYPT_VALUE_5_0 = "check_encrypt_value_5_0";
        public const string KEY2_GET_AREA_INFO = "get_area_info";
        public const string KEY2_REGISTER_CATEGORY_INFO = "register_category_info";
        public const string KEY2_GET_FACIAL_CROSS_SEARCH = "get_facial_cross_search";
        public const string KEY2_GET_FACIAL_PARAM_CHECK_6_1 = "get_facial_param_check_6_1";
        public const string KEY2_CANCEL_CROSS_SEARCH = "cancel_cross_search";
        public const string KEY2_GET_HISTORY_CROSS_SEARCH = "get_history_cross_search";
        public const string KEY2_GET_ALARM_CROSS_SEARCH = "get_alarm_cross_search";
        public const string KEY2_CANCEL = "cancel";
        public const string KEY2_GET_TIME_STATISTICS = "get_time_statistics";
        public const string KEY2_GET_REGISTERED_IMG2 = "get_registered_img2";
        public const string KEY2_GET_REGISTERED_DETAIL = "get_registered_detail";
        public const string KEY2_REGISTER_IMG2 = "register_img2";
        public const string KEY2_GET_FACE_IMAGE = "get_face_image";
        public const string KEY2_GET_THUMBNAIL_PERSON_SEARCH = "get_thumbnail_person_search";
        public const string KEY2_GET_PERSON_SEARCH = "get_person_search";
        public const string KEY2_DELETE_ALARM = "delete_alarm";
        #endregion

        #region KEY2 (parameters)
        public const string KEY2_1 = "1";
        public const string KEY2_2 = "2";
        public const string KEY2_3 = "3";
        public const string KEY2_4 = "4";
        public const string KEY2_5 = "5";
        public const string KEY2_6 = "6";
        public const string KEY2_MAN_TOTAL = "man_total";
        public const string KEY2_WOMEN_TOTAL = "women_total";
        public const string KEY2_LINE = "line";
        public const string KEY2_UNKNOWN = "unknown";
        public const string KEY2_EXCESS_REGION = "excess_region";
        #endregion

        /// <summary>Path prefix shared by every web API of the face server</summary>
        private const string IF_PATH_ROOT = "/fm/";

        private static readonly object _objLock = new object();
        private static Dictionary<string, Hashtable> _dicParameter = null;

        /// <summary>
        /// Builds the fixed table once; later calls keep it.
        /// </summary>
        public static void FixInitialize()
        {
            lock (_objLock)
            {
                if (_dicParameter != null)
                {
                    return;
                }
                Dictionary<string, Hashtable> dic = new Dictionary<string, Hashtable>();

                // One plain path per interface key: the root followed by the key.
                Hashtable ifTable = new Hashtable();
                foreach (string key in new string[] {
                    KEY2_GET_SERVER_INFO, KEY2_GET_SERVER_INFO_5_0, KEY2_GET_SERVER_INFO_6_0, KEY2_GET_SYSTEM_INFO,
                    KEY2_CHECK_ENCRYPT_VALUE_5_0, KEY2_GET_AREA_INFO, KEY2_REGISTER_CATEGORY_INFO,
                    KEY2_GET_FACIAL_CROSS_SEARCH, KEY2_GET_FACIAL_PARAM_CHECK_6_1, KEY2_CANCEL_CROSS_SEARCH,
                    KEY2_GET_HISTORY_CROSS_SEARCH, KEY2_GET_ALARM_CROSS_SEARCH, KEY2_CANCEL, KEY2_GET_TIME_STATISTICS,
                    KEY2_GET_REGISTERED_IMG2, KEY2_GET_REGISTERED_DETAIL, KEY2_REGISTER_IMG2, KEY2_GET_FACE_IMAGE,
                    KEY2_GET_THUMBNAIL_PERSON_SEARCH, KEY2_GET_PERSON_SEARCH, KEY2_DELETE_ALARM })
                {
                    ifTable.Add(key, IF_PATH_ROOT + key);
                }
                dic.Add(KEY1_INTERFACE, ifTable);

                dic.Add(KEY1_AGE_CODE, Table(KEY2_1, "-19", KEY2_2, "20-29", KEY2_3, "30-39",
                    KEY2_4, "40-49", KEY2_5, "50-59", KEY2_6, "60-"));
                dic.Add(KEY1_EXTRACT_IMAGE, Table(KEY2_EXCESS_REGION, "20"));

                // Age/gender report: "code:label" (the chart shows the text after the colon; the
                // words man, women and Unknown are replaced by the localized names).
                dic.Add("man_age_code_notes", Table("10", "10:man -19", "20", "20:man 20-29", "30", "30:man 30-39",
                    "40", "40:man 40-49", "50", "50:man 50-59", "60", "60:man 60-"));
                dic.Add("women_age_code_notes", Table("10", "10:women -19", "20", "20:women 20-29", "30", "30:women 30-39",
                    "40", "40:women 40-49", "50", "50:women 50-59", "60", "60:women 60-"));
                dic.Add("unknown_age_code_notes", Table("-1", "-1:Unknown"));
                dic.Add("man_graph_color", Table("10", "189,215,238", "20", "157,195,230", "30", "91,155,213",
                    "40", "46,117,182", "50", "31,78,121", "60", "20,50,80"));
                dic.Add("women_graph_color", Table("10", "248,203,173", "20", "244,177,131", "30", "237,125,49",
                    "40", "197,90,17", "50", "132,60,12", "60", "90,40,8"));
                dic.Add("unknown_graph_color", Table(KEY2_UNKNOWN, "165,165,165"));
                dic.Add("total_graph_color", Table(KEY2_MAN_TOTAL, "46,117,182", KEY2_WOMEN_TOTAL, "237,125,49",
                    KEY2_LINE, "112,173,71"));

                // Waiting-time report classes.
                dic.Add(KEY1_AGGREGATE_CLASS_NOTES, Table("1", "1:-5min", "2", "2:5-10min", "3", "3:10-20min",
                    "4", "4:20-30min", "5", "5:30min-"));
                dic.Add(KEY1_AGGREGATE_GRAPH_COLOR, Table("1", "112,173,71", "2", "91,155,213", "3", "255,192,0",
                    "4", "237,125,49", "5", "192,0,0"));

                _dicParameter = dic;
            }
        }

        /// <summary>
        /// Returns the value of an entry, or null when the group or the entry does not exist.
        /// </summary>
        public static string GetParameterSelectKey(string key1, string key2)
        {
            Hashtable table = GetParameterSelectKey(key1);
            return table == null ? null : table[key2] as string;
        }

        /// <summary>
        /// Returns a copy of a group (entry key to value), or null when the group does not exist.
        /// </summary>
        public static Hashtable GetParameterSelectKey(string key1)
        {
            FixInitialize();
            Hashtable table;
            if (key1 == null || !_dicParameter.TryGetValue(key1, out table))
            {
                return null;
            }
            return (Hashtable)table.Clone();
        }

        private static Hashtable Table(params string[] keyValues)
        {
            Hashtable table = new Hashtable();
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                table.Add(keyValues[i], keyValues[i + 1]);
            }
            return table;
        }
    }
}
