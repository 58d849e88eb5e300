namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties {
    /// <summary>
    ///   強く型付けされたリソース クラスです。このクラスは、文字列の検索などのリソースを
    ///   プロパティで検索するために使用します。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static global::System.Drawing.Bitmap alert {
            get {
                object obj = ResourceManager.GetObject("alert", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_ff {
            get {
                object obj = ResourceManager.GetObject("calrivex_ff", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_ff2 {
            get {
                object obj = ResourceManager.GetObject("calrivex_ff2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_nextimage {
            get {
                object obj = ResourceManager.GetObject("calrivex_nextimage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_pause {
            get {
                object obj = ResourceManager.GetObject("calrivex_pause", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_play2 {
            get {
                object obj = ResourceManager.GetObject("calrivex_play2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_previmage {
            get {
                object obj = ResourceManager.GetObject("calrivex_previmage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_rew {
            get {
                object obj = ResourceManager.GetObject("calrivex_rew", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_rew2 {
            get {
                object obj = ResourceManager.GetObject("calrivex_rew2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calrivex_stop {
            get {
                object obj = ResourceManager.GetObject("calrivex_stop", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap boxcam_00_03 {
            get {
                object obj = ResourceManager.GetObject("boxcam_00_03", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap boxcam_01_03 {
            get {
                object obj = ResourceManager.GetObject("boxcam_01_03", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap btn_n {
            get {
                object obj = ResourceManager.GetObject("btn_n", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap calender {
            get {
                object obj = ResourceManager.GetObject("calender", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap camera {
            get {
                object obj = ResourceManager.GetObject("camera", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap Column {
            get {
                object obj = ResourceManager.GetObject("Column", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string COM_MSG_CAPTION_INPUTERR {
            get {
                return ResourceManager.GetString("COM_MSG_CAPTION_INPUTERR", resourceCulture);
            }
        }
        
        public static string COM_MSG_TEXT_FACESERVER_COLLISION {
            get {
                return ResourceManager.GetString("COM_MSG_TEXT_FACESERVER_COLLISION", resourceCulture);
            }
        }
        
        public static string COM_MSG_TEXT_FACESERVER_COLLISION_AMODE {
            get {
                return ResourceManager.GetString("COM_MSG_TEXT_FACESERVER_COLLISION_AMODE", resourceCulture);
            }
        }
        
        public static string COM_MSG_TEXT_FACESERVER_COLLISION_BMODE {
            get {
                return ResourceManager.GetString("COM_MSG_TEXT_FACESERVER_COLLISION_BMODE", resourceCulture);
            }
        }
        
        public static string DISPLAY_NUM_OVER_MSG {
            get {
                return ResourceManager.GetString("DISPLAY_NUM_OVER_MSG", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap face2 {
            get {
                object obj = ResourceManager.GetObject("face2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap fd_on {
            get {
                object obj = ResourceManager.GetObject("fd_on", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap gender_man {
            get {
                object obj = ResourceManager.GetObject("gender_man", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap gender_woman {
            get {
                object obj = ResourceManager.GetObject("gender_woman", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap h_001s {
            get {
                object obj = ResourceManager.GetObject("h_001s", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string H_DELETEDALARM_FALSE {
            get {
                return ResourceManager.GetString("H_DELETEDALARM_FALSE", resourceCulture);
            }
        }
        
        public static string H_DELETEDALARM_TRUE {
            get {
                return ResourceManager.GetString("H_DELETEDALARM_TRUE", resourceCulture);
            }
        }
        
        public static string H_INCLUDE_BLACKLIST_ALARM_FALSE {
            get {
                return ResourceManager.GetString("H_INCLUDE_BLACKLIST_ALARM_FALSE", resourceCulture);
            }
        }
        
        public static string H_INCLUDE_BLACKLIST_ALARM_TRUE {
            get {
                return ResourceManager.GetString("H_INCLUDE_BLACKLIST_ALARM_TRUE", resourceCulture);
            }
        }
        
        public static string H_INCLUDE_UNREGIST_ALARM_FALSE {
            get {
                return ResourceManager.GetString("H_INCLUDE_UNREGIST_ALARM_FALSE", resourceCulture);
            }
        }
        
        public static string H_INCLUDE_UNREGIST_ALARM_TRUE {
            get {
                return ResourceManager.GetString("H_INCLUDE_UNREGIST_ALARM_TRUE", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap hdr_record {
            get {
                object obj = ResourceManager.GetObject("hdr_record", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap hdr_search {
            get {
                object obj = ResourceManager.GetObject("hdr_search", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap hdr_vmd {
            get {
                object obj = ResourceManager.GetObject("hdr_vmd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap home {
            get {
                object obj = ResourceManager.GetObject("home", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap icon_Column {
            get {
                object obj = ResourceManager.GetObject("icon_Column", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string IDS_CUSTOM_EVENT_RTMATCHING {
            get {
                return ResourceManager.GetString("IDS_CUSTOM_EVENT_RTMATCHING", resourceCulture);
            }
        }
        
        public static string IDS_STATUS_EVENTS_ERROR_CREATE_CUSTOM {
            get {
                return ResourceManager.GetString("IDS_STATUS_EVENTS_ERROR_CREATE_CUSTOM", resourceCulture);
            }
        }
        
        public static string IDS_STATUS_STARTED {
            get {
                return ResourceManager.GetString("IDS_STATUS_STARTED", resourceCulture);
            }
        }
        
        public static string IDS_STATUS_STARTING {
            get {
                return ResourceManager.GetString("IDS_STATUS_STARTING", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap kame {
            get {
                object obj = ResourceManager.GetObject("kame", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap no_photo_02 {
            get {
                object obj = ResourceManager.GetObject("no_photo_02", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap onoff_switch_off {
            get {
                object obj = ResourceManager.GetObject("onoff_switch_off", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap onoff_switch_on {
            get {
                object obj = ResourceManager.GetObject("onoff_switch_on", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap pbｃ_date {
            get {
                object obj = ResourceManager.GetObject("pbｃ_date", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap pbc_gotodate {
            get {
                object obj = ResourceManager.GetObject("pbc_gotodate", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap pbc_gotolast {
            get {
                object obj = ResourceManager.GetObject("pbc_gotolast", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap pbｃ_time {
            get {
                object obj = ResourceManager.GetObject("pbｃ_time", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap pf_001s {
            get {
                object obj = ResourceManager.GetObject("pf_001s", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ResouceDictionary {
            get {
                return ResourceManager.GetString("ResouceDictionary", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap StackedColumn {
            get {
                object obj = ResourceManager.GetObject("StackedColumn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap StackedColumn100 {
            get {
                object obj = ResourceManager.GetObject("StackedColumn100", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string STR_01_001 {
            get {
                return ResourceManager.GetString("STR_01_001", resourceCulture);
            }
        }
        
        public static string STR_01_002 {
            get {
                return ResourceManager.GetString("STR_01_002", resourceCulture);
            }
        }
        
        public static string STR_01_003 {
            get {
                return ResourceManager.GetString("STR_01_003", resourceCulture);
            }
        }
        
        public static string STR_01_004 {
            get {
                return ResourceManager.GetString("STR_01_004", resourceCulture);
            }
        }
        
        public static string STR_01_005 {
            get {
                return ResourceManager.GetString("STR_01_005", resourceCulture);
            }
        }
        
        public static string STR_01_006 {
            get {
                return ResourceManager.GetString("STR_01_006", resourceCulture);
            }
        }
        
        public static string STR_01_007 {
            get {
                return ResourceManager.GetString("STR_01_007", resourceCulture);
            }
        }
        
        public static string STR_01_008 {
            get {
                return ResourceManager.GetString("STR_01_008", resourceCulture);
            }
        }
        
        public static string STR_01_009 {
            get {
                return ResourceManager.GetString("STR_01_009", resourceCulture);
            }
        }
        
        public static string STR_01_010 {
            get {
                return ResourceManager.GetString("STR_01_010", resourceCulture);
            }
        }
        
        public static string STR_01_011 {
            get {
                return ResourceManager.GetString("STR_01_011", resourceCulture);
            }
        }
        
        public static string STR_01_012 {
            get {
                return ResourceManager.GetString("STR_01_012", resourceCulture);
            }
        }
        
        public static string STR_01_013 {
            get {
                return ResourceManager.GetString("STR_01_013", resourceCulture);
            }
        }
        
        public static string STR_01_014 {
            get {
                return ResourceManager.GetString("STR_01_014", resourceCulture);
            }
        }
        
        public static string STR_01_015 {
            get {
                return ResourceManager.GetString("STR_01_015", resourceCulture);
            }
        }
        
        public static string STR_01_016 {
            get {
                return ResourceManager.GetString("STR_01_016", resourceCulture);
            }
        }
        
        public static string STR_01_017 {
            get {
                return ResourceManager.GetString("STR_01_017", resourceCulture);
            }
        }
        
        public static string STR_01_018 {
            get {
                return ResourceManager.GetString("STR_01_018", resourceCulture);
            }
        }
        
        public static string STR_01_019 {
            get {
                return ResourceManager.GetString("STR_01_019", resourceCulture);
            }
        }
        
        public static string STR_01_020 {
            get {
                return ResourceManager.GetString("STR_01_020", resourceCulture);
            }
        }
        
        public static string STR_01_021 {
            get {
                return ResourceManager.GetString("STR_01_021", resourceCulture);
            }
        }
        
        public static string STR_01_022 {
            get {
                return ResourceManager.GetString("STR_01_022", resourceCulture);
            }
        }
        
        public static string STR_01_023 {
            get {
                return ResourceManager.GetString("STR_01_023", resourceCulture);
            }
        }
        
        public static string STR_01_024 {
            get {
                return ResourceManager.GetString("STR_01_024", resourceCulture);
            }
        }
        
        public static string STR_01_025 {
            get {
                return ResourceManager.GetString("STR_01_025", resourceCulture);
            }
        }
        
        public static string STR_01_026 {
            get {
                return ResourceManager.GetString("STR_01_026", resourceCulture);
            }
        }
        
        public static string STR_01_027 {
            get {
                return ResourceManager.GetString("STR_01_027", resourceCulture);
            }
        }
        
        public static string STR_01_028 {
            get {
                return ResourceManager.GetString("STR_01_028", resourceCulture);
            }
        }
        
        public static string STR_01_029 {
            get {
                return ResourceManager.GetString("STR_01_029", resourceCulture);
            }
        }
        
        public static string STR_01_030 {
            get {
                return ResourceManager.GetString("STR_01_030", resourceCulture);
            }
        }
        
        public static string STR_01_031 {
            get {
                return ResourceManager.GetString("STR_01_031", resourceCulture);
            }
        }
        
        public static string STR_01_032 {
            get {
                return ResourceManager.GetString("STR_01_032", resourceCulture);
            }
        }
        
        public static string STR_01_033 {
            get {
                return ResourceManager.GetString("STR_01_033", resourceCulture);
            }
        }
        
        public static string STR_01_034 {
            get {
                return ResourceManager.GetString("STR_01_034", resourceCulture);
            }
        }
        
        public static string STR_01_035 {
            get {
                return ResourceManager.GetString("STR_01_035", resourceCulture);
            }
        }
        
        public static string STR_01_036 {
            get {
                return ResourceManager.GetString("STR_01_036", resourceCulture);
            }
        }
        
        public static string STR_01_037 {
            get {
                return ResourceManager.GetString("STR_01_037", resourceCulture);
            }
        }
        
        public static string STR_01_038 {
            get {
                return ResourceManager.GetString("STR_01_038", resourceCulture);
            }
        }
        
        public static string STR_01_039 {
            get {
                return ResourceManager.GetString("STR_01_039", resourceCulture);
            }
        }
        
        public static string STR_01_040 {
            get {
                return ResourceManager.GetString("STR_01_040", resourceCulture);
            }
        }
        
        public static string STR_01_041 {
            get {
                return ResourceManager.GetString("STR_01_041", resourceCulture);
            }
        }
        
        public static string STR_01_042 {
            get {
                return ResourceManager.GetString("STR_01_042", resourceCulture);
            }
        }
        
        public static string STR_01_043 {
            get {
                return ResourceManager.GetString("STR_01_043", resourceCulture);
            }
        }
        
        public static string STR_01_044 {
            get {
                return ResourceManager.GetString("STR_01_044", resourceCulture);
            }
        }
        
        public static string STR_01_045 {
            get {
                return ResourceManager.GetString("STR_01_045", resourceCulture);
            }
        }
        
        public static string STR_01_046 {
            get {
                return ResourceManager.GetString("STR_01_046", resourceCulture);
            }
        }
        
        public static string STR_01_047 {
            get {
                return ResourceManager.GetString("STR_01_047", resourceCulture);
            }
        }
        
        public static string STR_01_048 {
            get {
                return ResourceManager.GetString("STR_01_048", resourceCulture);
            }
        }
        
        public static string STR_01_049 {
            get {
                return ResourceManager.GetString("STR_01_049", resourceCulture);
            }
        }
        
        public static string STR_01_050 {
            get {
                return ResourceManager.GetString("STR_01_050", resourceCulture);
            }
        }
        
        public static string STR_01_051 {
            get {
                return ResourceManager.GetString("STR_01_051", resourceCulture);
            }
        }
        
        public static string STR_01_052 {
            get {
                return ResourceManager.GetString("STR_01_052", resourceCulture);
            }
        }
        
        public static string STR_01_053 {
            get {
                return ResourceManager.GetString("STR_01_053", resourceCulture);
            }
        }
        
        public static string STR_01_054 {
            get {
                return ResourceManager.GetString("STR_01_054", resourceCulture);
            }
        }
        
        public static string STR_01_055 {
            get {
                return ResourceManager.GetString("STR_01_055", resourceCulture);
            }
        }
        
        public static string STR_01_056 {
            get {
                return ResourceManager.GetString("STR_01_056", resourceCulture);
            }
        }
        
        public static string STR_01_057 {
            get {
                return ResourceManager.GetString("STR_01_057", resourceCulture);
            }
        }
        
        public static string STR_01_058 {
            get {
                return ResourceManager.GetString("STR_01_058", resourceCulture);
            }
        }
        
        public static string STR_01_059 {
            get {
                return ResourceManager.GetString("STR_01_059", resourceCulture);
            }
        }
        
        public static string STR_01_060 {
            get {
                return ResourceManager.GetString("STR_01_060", resourceCulture);
            }
        }
        
        public static string STR_01_061 {
            get {
                return ResourceManager.GetString("STR_01_061", resourceCulture);
            }
        }
        
        public static string STR_01_062 {
            get {
                return ResourceManager.GetString("STR_01_062", resourceCulture);
            }
        }
        
        public static string STR_01_063 {
            get {
                return ResourceManager.GetString("STR_01_063", resourceCulture);
            }
        }
        
        public static string STR_01_064 {
            get {
                return ResourceManager.GetString("STR_01_064", resourceCulture);
            }
        }
        
        public static string STR_01_065 {
            get {
                return ResourceManager.GetString("STR_01_065", resourceCulture);
            }
        }
        
        public static string STR_01_066 {
            get {
                return ResourceManager.GetString("STR_01_066", resourceCulture);
            }
        }
        
        public static string STR_01_071 {
            get {
                return ResourceManager.GetString("STR_01_071", resourceCulture);
            }
        }
        
        public static string STR_01_072 {
            get {
                return ResourceManager.GetString("STR_01_072", resourceCulture);
            }
        }
        
        public static string STR_01_073 {
            get {
                return ResourceManager.GetString("STR_01_073", resourceCulture);
            }
        }
        
        public static string STR_01_074 {
            get {
                return ResourceManager.GetString("STR_01_074", resourceCulture);
            }
        }
        
        public static string STR_01_075 {
            get {
                return ResourceManager.GetString("STR_01_075", resourceCulture);
            }
        }
        
        public static string STR_01_077 {
            get {
                return ResourceManager.GetString("STR_01_077", resourceCulture);
            }
        }
        
        public static string STR_01_078 {
            get {
                return ResourceManager.GetString("STR_01_078", resourceCulture);
            }
        }
        
        public static string STR_01_079 {
            get {
                return ResourceManager.GetString("STR_01_079", resourceCulture);
            }
        }
        
        public static string STR_01_080 {
            get {
                return ResourceManager.GetString("STR_01_080", resourceCulture);
            }
        }
        
        public static string STR_01_081 {
            get {
                return ResourceManager.GetString("STR_01_081", resourceCulture);
            }
        }
        
        public static string STR_01_082 {
            get {
                return ResourceManager.GetString("STR_01_082", resourceCulture);
            }
        }
        
        public static string STR_01_083 {
            get {
                return ResourceManager.GetString("STR_01_083", resourceCulture);
            }
        }
        
        public static string STR_01_084 {
            get {
                return ResourceManager.GetString("STR_01_084", resourceCulture);
            }
        }
        
        public static string STR_01_085 {
            get {
                return ResourceManager.GetString("STR_01_085", resourceCulture);
            }
        }
        
        public static string STR_01_086 {
            get {
                return ResourceManager.GetString("STR_01_086", resourceCulture);
            }
        }
        
        public static string STR_01_087 {
            get {
                return ResourceManager.GetString("STR_01_087", resourceCulture);
            }
        }
        
        public static string STR_01_088 {
            get {
                return ResourceManager.GetString("STR_01_088", resourceCulture);
            }
        }
        
        public static string STR_01_089 {
            get {
                return ResourceManager.GetString("STR_01_089", resourceCulture);
            }
        }
        
        public static string STR_01_090 {
            get {
                return ResourceManager.GetString("STR_01_090", resourceCulture);
            }
        }
        
        public static string STR_01_091 {
            get {
                return ResourceManager.GetString("STR_01_091", resourceCulture);
            }
        }
        
        public static string STR_02_001 {
            get {
                return ResourceManager.GetString("STR_02_001", resourceCulture);
            }
        }
        
        public static string STR_02_002 {
            get {
                return ResourceManager.GetString("STR_02_002", resourceCulture);
            }
        }
        
        public static string STR_02_003 {
            get {
                return ResourceManager.GetString("STR_02_003", resourceCulture);
            }
        }
        
        public static string STR_02_004 {
            get {
                return ResourceManager.GetString("STR_02_004", resourceCulture);
            }
        }
        
        public static string STR_02_005 {
            get {
                return ResourceManager.GetString("STR_02_005", resourceCulture);
            }
        }
        
        public static string STR_02_006 {
            get {
                return ResourceManager.GetString("STR_02_006", resourceCulture);
            }
        }
        
        public static string STR_02_007 {
            get {
                return ResourceManager.GetString("STR_02_007", resourceCulture);
            }
        }
        
        public static string STR_02_008 {
            get {
                return ResourceManager.GetString("STR_02_008", resourceCulture);
            }
        }
        
        public static string STR_02_009 {
            get {
                return ResourceManager.GetString("STR_02_009", resourceCulture);
            }
        }
        
        public static string STR_02_010 {
            get {
                return ResourceManager.GetString("STR_02_010", resourceCulture);
            }
        }
        
        public static string STR_02_011 {
            get {
                return ResourceManager.GetString("STR_02_011", resourceCulture);
            }
        }
        
        public static string STR_03_001 {
            get {
                return ResourceManager.GetString("STR_03_001", resourceCulture);
            }
        }
        
        public static string STR_03_002 {
            get {
                return ResourceManager.GetString("STR_03_002", resourceCulture);
            }
        }
        
        public static string STR_03_003 {
            get {
                return ResourceManager.GetString("STR_03_003", resourceCulture);
            }
        }
        
        public static string STR_03_004 {
            get {
                return ResourceManager.GetString("STR_03_004", resourceCulture);
            }
        }
        
        public static string STR_03_005 {
            get {
                return ResourceManager.GetString("STR_03_005", resourceCulture);
            }
        }
        
        public static string STR_03_006 {
            get {
                return ResourceManager.GetString("STR_03_006", resourceCulture);
            }
        }
        
        public static string STR_03_007 {
            get {
                return ResourceManager.GetString("STR_03_007", resourceCulture);
            }
        }
        
        public static string STR_03_008 {
            get {
                return ResourceManager.GetString("STR_03_008", resourceCulture);
            }
        }
        
        public static string STR_03_009 {
            get {
                return ResourceManager.GetString("STR_03_009", resourceCulture);
            }
        }
        
        public static string STR_03_010 {
            get {
                return ResourceManager.GetString("STR_03_010", resourceCulture);
            }
        }
        
        public static string STR_03_011 {
            get {
                return ResourceManager.GetString("STR_03_011", resourceCulture);
            }
        }
        
        public static string STR_03_012 {
            get {
                return ResourceManager.GetString("STR_03_012", resourceCulture);
            }
        }
        
        public static string STR_03_013 {
            get {
                return ResourceManager.GetString("STR_03_013", resourceCulture);
            }
        }
        
        public static string STR_03_014 {
            get {
                return ResourceManager.GetString("STR_03_014", resourceCulture);
            }
        }
        
        public static string STR_03_015 {
            get {
                return ResourceManager.GetString("STR_03_015", resourceCulture);
            }
        }
        
        public static string STR_03_016 {
            get {
                return ResourceManager.GetString("STR_03_016", resourceCulture);
            }
        }
        
        public static string STR_03_017 {
            get {
                return ResourceManager.GetString("STR_03_017", resourceCulture);
            }
        }
        
        public static string STR_03_018 {
            get {
                return ResourceManager.GetString("STR_03_018", resourceCulture);
            }
        }
        
        public static string STR_03_019 {
            get {
                return ResourceManager.GetString("STR_03_019", resourceCulture);
            }
        }
        
        public static string STR_03_020 {
            get {
                return ResourceManager.GetString("STR_03_020", resourceCulture);
            }
        }
        
        public static string STR_03_021 {
            get {
                return ResourceManager.GetString("STR_03_021", resourceCulture);
            }
        }
        
        public static string STR_03_022 {
            get {
                return ResourceManager.GetString("STR_03_022", resourceCulture);
            }
        }
        
        public static string STR_03_023 {
            get {
                return ResourceManager.GetString("STR_03_023", resourceCulture);
            }
        }
        
        public static string STR_03_024 {
            get {
                return ResourceManager.GetString("STR_03_024", resourceCulture);
            }
        }
        
        public static string STR_03_025 {
            get {
                return ResourceManager.GetString("STR_03_025", resourceCulture);
            }
        }
        
        public static string STR_03_026 {
            get {
                return ResourceManager.GetString("STR_03_026", resourceCulture);
            }
        }
        
        public static string STR_03_027 {
            get {
                return ResourceManager.GetString("STR_03_027", resourceCulture);
            }
        }
        
        public static string STR_03_028 {
            get {
                return ResourceManager.GetString("STR_03_028", resourceCulture);
            }
        }
        
        public static string STR_03_029 {
            get {
                return ResourceManager.GetString("STR_03_029", resourceCulture);
            }
        }
        
        public static string STR_03_030 {
            get {
                return ResourceManager.GetString("STR_03_030", resourceCulture);
            }
        }
        
        public static string STR_03_031 {
            get {
                return ResourceManager.GetString("STR_03_031", resourceCulture);
            }
        }
        
        public static string STR_03_035 {
            get {
                return ResourceManager.GetString("STR_03_035", resourceCulture);
            }
        }
        
        public static string STR_03_036 {
            get {
                return ResourceManager.GetString("STR_03_036", resourceCulture);
            }
        }
        
        public static string STR_03_037 {
            get {
                return ResourceManager.GetString("STR_03_037", resourceCulture);
            }
        }
        
        public static string STR_03_038 {
            get {
                return ResourceManager.GetString("STR_03_038", resourceCulture);
            }
        }
        
        public static string STR_03_039 {
            get {
                return ResourceManager.GetString("STR_03_039", resourceCulture);
            }
        }
        
        public static string STR_03_040 {
            get {
                return ResourceManager.GetString("STR_03_040", resourceCulture);
            }
        }
        
        public static string STR_03_041 {
            get {
                return ResourceManager.GetString("STR_03_041", resourceCulture);
            }
        }
        
        public static string STR_03_042 {
            get {
                return ResourceManager.GetString("STR_03_042", resourceCulture);
            }
        }
        
        public static string STR_03_043 {
            get {
                return ResourceManager.GetString("STR_03_043", resourceCulture);
            }
        }
        
        public static string STR_03_044 {
            get {
                return ResourceManager.GetString("STR_03_044", resourceCulture);
            }
        }
        
        public static string STR_03_045 {
            get {
                return ResourceManager.GetString("STR_03_045", resourceCulture);
            }
        }
        
        public static string STR_04_001 {
            get {
                return ResourceManager.GetString("STR_04_001", resourceCulture);
            }
        }
        
        public static string STR_04_002 {
            get {
                return ResourceManager.GetString("STR_04_002", resourceCulture);
            }
        }
        
        public static string STR_04_003 {
            get {
                return ResourceManager.GetString("STR_04_003", resourceCulture);
            }
        }
        
        public static string STR_04_004 {
            get {
                return ResourceManager.GetString("STR_04_004", resourceCulture);
            }
        }
        
        public static string STR_04_005 {
            get {
                return ResourceManager.GetString("STR_04_005", resourceCulture);
            }
        }
        
        public static string STR_04_006 {
            get {
                return ResourceManager.GetString("STR_04_006", resourceCulture);
            }
        }
        
        public static string STR_04_007 {
            get {
                return ResourceManager.GetString("STR_04_007", resourceCulture);
            }
        }
        
        public static string STR_04_008 {
            get {
                return ResourceManager.GetString("STR_04_008", resourceCulture);
            }
        }
        
        public static string STR_04_009 {
            get {
                return ResourceManager.GetString("STR_04_009", resourceCulture);
            }
        }
        
        public static string STR_04_010 {
            get {
                return ResourceManager.GetString("STR_04_010", resourceCulture);
            }
        }
        
        public static string STR_04_011 {
            get {
                return ResourceManager.GetString("STR_04_011", resourceCulture);
            }
        }
        
        public static string STR_04_012 {
            get {
                return ResourceManager.GetString("STR_04_012", resourceCulture);
            }
        }
        
        public static string STR_04_013 {
            get {
                return ResourceManager.GetString("STR_04_013", resourceCulture);
            }
        }
        
        public static string STR_04_014 {
            get {
                return ResourceManager.GetString("STR_04_014", resourceCulture);
            }
        }
        
        public static string STR_04_015 {
            get {
                return ResourceManager.GetString("STR_04_015", resourceCulture);
            }
        }
        
        public static string STR_04_016 {
            get {
                return ResourceManager.GetString("STR_04_016", resourceCulture);
            }
        }
        
        public static string STR_04_017 {
            get {
                return ResourceManager.GetString("STR_04_017", resourceCulture);
            }
        }
        
        public static string STR_04_018 {
            get {
                return ResourceManager.GetString("STR_04_018", resourceCulture);
            }
        }
        
        public static string STR_04_019 {
            get {
                return ResourceManager.GetString("STR_04_019", resourceCulture);
            }
        }
        
        public static string STR_04_020 {
            get {
                return ResourceManager.GetString("STR_04_020", resourceCulture);
            }
        }
        
        public static string STR_04_021 {
            get {
                return ResourceManager.GetString("STR_04_021", resourceCulture);
            }
        }
        
        public static string STR_04_022 {
            get {
                return ResourceManager.GetString("STR_04_022", resourceCulture);
            }
        }
        
        public static string STR_04_023 {
            get {
                return ResourceManager.GetString("STR_04_023", resourceCulture);
            }
        }
        
        public static string STR_04_024 {
            get {
                return ResourceManager.GetString("STR_04_024", resourceCulture);
            }
        }
        
        public static string STR_04_025 {
            get {
                return ResourceManager.GetString("STR_04_025", resourceCulture);
            }
        }
        
        public static string STR_04_026 {
            get {
                return ResourceManager.GetString("STR_04_026", resourceCulture);
            }
        }
        
        public static string STR_04_027 {
            get {
                return ResourceManager.GetString("STR_04_027", resourceCulture);
            }
        }
        
        public static string STR_04_028 {
            get {
                return ResourceManager.GetString("STR_04_028", resourceCulture);
            }
        }
        
        public static string STR_04_029 {
            get {
                return ResourceManager.GetString("STR_04_029", resourceCulture);
            }
        }
        
        public static string STR_04_030 {
            get {
                return ResourceManager.GetString("STR_04_030", resourceCulture);
            }
        }
        
        public static string STR_05_001 {
            get {
                return ResourceManager.GetString("STR_05_001", resourceCulture);
            }
        }
        
        public static string STR_05_002 {
            get {
                return ResourceManager.GetString("STR_05_002", resourceCulture);
            }
        }
        
        public static string STR_05_003 {
            get {
                return ResourceManager.GetString("STR_05_003", resourceCulture);
            }
        }
        
        public static string STR_05_004 {
            get {
                return ResourceManager.GetString("STR_05_004", resourceCulture);
            }
        }
        
        public static string STR_05_005 {
            get {
                return ResourceManager.GetString("STR_05_005", resourceCulture);
            }
        }
        
        public static string STR_05_006 {
            get {
                return ResourceManager.GetString("STR_05_006", resourceCulture);
            }
        }
        
        public static string STR_05_007 {
            get {
                return ResourceManager.GetString("STR_05_007", resourceCulture);
            }
        }
        
        public static string STR_05_008 {
            get {
                return ResourceManager.GetString("STR_05_008", resourceCulture);
            }
        }
        
        public static string STR_05_009 {
            get {
                return ResourceManager.GetString("STR_05_009", resourceCulture);
            }
        }
        
        public static string STR_05_010 {
            get {
                return ResourceManager.GetString("STR_05_010", resourceCulture);
            }
        }
        
        public static string STR_05_011 {
            get {
                return ResourceManager.GetString("STR_05_011", resourceCulture);
            }
        }
        
        public static string STR_05_012 {
            get {
                return ResourceManager.GetString("STR_05_012", resourceCulture);
            }
        }
        
        public static string STR_05_013 {
            get {
                return ResourceManager.GetString("STR_05_013", resourceCulture);
            }
        }
        
        public static string STR_05_014 {
            get {
                return ResourceManager.GetString("STR_05_014", resourceCulture);
            }
        }
        
        public static string STR_05_015 {
            get {
                return ResourceManager.GetString("STR_05_015", resourceCulture);
            }
        }
        
        public static string STR_05_016 {
            get {
                return ResourceManager.GetString("STR_05_016", resourceCulture);
            }
        }
        
        public static string STR_05_017 {
            get {
                return ResourceManager.GetString("STR_05_017", resourceCulture);
            }
        }
        
        public static string STR_05_018 {
            get {
                return ResourceManager.GetString("STR_05_018", resourceCulture);
            }
        }
        
        public static string STR_05_019 {
            get {
                return ResourceManager.GetString("STR_05_019", resourceCulture);
            }
        }
        
        public static string STR_05_020 {
            get {
                return ResourceManager.GetString("STR_05_020", resourceCulture);
            }
        }
        
        public static string STR_05_021 {
            get {
                return ResourceManager.GetString("STR_05_021", resourceCulture);
            }
        }
        
        public static string STR_05_022 {
            get {
                return ResourceManager.GetString("STR_05_022", resourceCulture);
            }
        }
        
        public static string STR_05_023 {
            get {
                return ResourceManager.GetString("STR_05_023", resourceCulture);
            }
        }
        
        public static string STR_05_024 {
            get {
                return ResourceManager.GetString("STR_05_024", resourceCulture);
            }
        }
        
        public static string STR_05_025 {
            get {
                return ResourceManager.GetString("STR_05_025", resourceCulture);
            }
        }
        
        public static string STR_05_026 {
            get {
                return ResourceManager.GetString("STR_05_026", resourceCulture);
            }
        }
        
        public static string STR_05_027 {
            get {
                return ResourceManager.GetString("STR_05_027", resourceCulture);
            }
        }
        
        public static string STR_05_028 {
            get {
                return ResourceManager.GetString("STR_05_028", resourceCulture);
            }
        }
        
        public static string STR_05_029 {
            get {
                return ResourceManager.GetString("STR_05_029", resourceCulture);
            }
        }
        
        public static string STR_05_030 {
            get {
                return ResourceManager.GetString("STR_05_030", resourceCulture);
            }
        }
        
        public static string STR_05_031 {
            get {
                return ResourceManager.GetString("STR_05_031", resourceCulture);
            }
        }
        
        public static string STR_05_032 {
            get {
                return ResourceManager.GetString("STR_05_032", resourceCulture);
            }
        }
        
        public static string STR_05_033 {
            get {
                return ResourceManager.GetString("STR_05_033", resourceCulture);
            }
        }
        
        public static string STR_05_034 {
            get {
                return ResourceManager.GetString("STR_05_034", resourceCulture);
            }
        }
        
        public static string STR_05_035 {
            get {
                return ResourceManager.GetString("STR_05_035", resourceCulture);
            }
        }
        
        public static string STR_05_036 {
            get {
                return ResourceManager.GetString("STR_05_036", resourceCulture);
            }
        }
        
        public static string STR_05_037 {
            get {
                return ResourceManager.GetString("STR_05_037", resourceCulture);
            }
        }
        
        public static string STR_05_038 {
            get {
                return ResourceManager.GetString("STR_05_038", resourceCulture);
            }
        }
        
        public static string STR_05_039 {
            get {
                return ResourceManager.GetString("STR_05_039", resourceCulture);
            }
        }
        
        public static string STR_05_040 {
            get {
                return ResourceManager.GetString("STR_05_040", resourceCulture);
            }
        }
        
        public static string STR_05_041 {
            get {
                return ResourceManager.GetString("STR_05_041", resourceCulture);
            }
        }
        
        public static string STR_05_042 {
            get {
                return ResourceManager.GetString("STR_05_042", resourceCulture);
            }
        }
        
        public static string STR_05_043 {
            get {
                return ResourceManager.GetString("STR_05_043", resourceCulture);
            }
        }
        
        public static string STR_05_044 {
            get {
                return ResourceManager.GetString("STR_05_044", resourceCulture);
            }
        }
        
        public static string STR_05_045 {
            get {
                return ResourceManager.GetString("STR_05_045", resourceCulture);
            }
        }
        
        public static string STR_05_046 {
            get {
                return ResourceManager.GetString("STR_05_046", resourceCulture);
            }
        }
        
        public static string STR_05_047 {
            get {
                return ResourceManager.GetString("STR_05_047", resourceCulture);
            }
        }
        
        public static string STR_05_048 {
            get {
                return ResourceManager.GetString("STR_05_048", resourceCulture);
            }
        }
        
        public static string STR_05_049 {
            get {
                return ResourceManager.GetString("STR_05_049", resourceCulture);
            }
        }
        
        public static string STR_05_050 {
            get {
                return ResourceManager.GetString("STR_05_050", resourceCulture);
            }
        }
        
        public static string STR_05_051 {
            get {
                return ResourceManager.GetString("STR_05_051", resourceCulture);
            }
        }
        
        public static string STR_05_052 {
            get {
                return ResourceManager.GetString("STR_05_052", resourceCulture);
            }
        }
        
        public static string STR_05_053 {
            get {
                return ResourceManager.GetString("STR_05_053", resourceCulture);
            }
        }
        
        public static string STR_05_054 {
            get {
                return ResourceManager.GetString("STR_05_054", resourceCulture);
            }
        }
        
        public static string STR_05_055 {
            get {
                return ResourceManager.GetString("STR_05_055", resourceCulture);
            }
        }
        
        public static string STR_05_056 {
            get {
                return ResourceManager.GetString("STR_05_056", resourceCulture);
            }
        }
        
        public static string STR_05_057 {
            get {
                return ResourceManager.GetString("STR_05_057", resourceCulture);
            }
        }
        
        public static string STR_05_058 {
            get {
                return ResourceManager.GetString("STR_05_058", resourceCulture);
            }
        }
        
        public static string STR_05_059 {
            get {
                return ResourceManager.GetString("STR_05_059", resourceCulture);
            }
        }
        
        public static string STR_05_060 {
            get {
                return ResourceManager.GetString("STR_05_060", resourceCulture);
            }
        }
        
        public static string STR_05_061 {
            get {
                return ResourceManager.GetString("STR_05_061", resourceCulture);
            }
        }
        
        public static string STR_05_062 {
            get {
                return ResourceManager.GetString("STR_05_062", resourceCulture);
            }
        }
        
        public static string STR_05_063 {
            get {
                return ResourceManager.GetString("STR_05_063", resourceCulture);
            }
        }
        
        public static string STR_05_064 {
            get {
                return ResourceManager.GetString("STR_05_064", resourceCulture);
            }
        }
        
        public static string STR_05_065 {
            get {
                return ResourceManager.GetString("STR_05_065", resourceCulture);
            }
        }
        
        public static string STR_05_066 {
            get {
                return ResourceManager.GetString("STR_05_066", resourceCulture);
            }
        }
        
        public static string STR_05_067 {
            get {
                return ResourceManager.GetString("STR_05_067", resourceCulture);
            }
        }
        
        public static string STR_05_068 {
            get {
                return ResourceManager.GetString("STR_05_068", resourceCulture);
            }
        }
        
        public static string STR_05_069 {
            get {
                return ResourceManager.GetString("STR_05_069", resourceCulture);
            }
        }
        
        public static string STR_05_070 {
            get {
                return ResourceManager.GetString("STR_05_070", resourceCulture);
            }
        }
        
        public static string STR_05_071 {
            get {
                return ResourceManager.GetString("STR_05_071", resourceCulture);
            }
        }
        
        public static string STR_05_072 {
            get {
                return ResourceManager.GetString("STR_05_072", resourceCulture);
            }
        }
        
        public static string STR_05_073 {
            get {
                return ResourceManager.GetString("STR_05_073", resourceCulture);
            }
        }
        
        public static string STR_05_074 {
            get {
                return ResourceManager.GetString("STR_05_074", resourceCulture);
            }
        }
        
        public static string STR_05_075 {
            get {
                return ResourceManager.GetString("STR_05_075", resourceCulture);
            }
        }
        
        public static string STR_05_076 {
            get {
                return ResourceManager.GetString("STR_05_076", resourceCulture);
            }
        }
        
        public static string STR_05_077 {
            get {
                return ResourceManager.GetString("STR_05_077", resourceCulture);
            }
        }
        
        public static string STR_05_078 {
            get {
                return ResourceManager.GetString("STR_05_078", resourceCulture);
            }
        }
        
        public static string STR_05_079 {
            get {
                return ResourceManager.GetString("STR_05_079", resourceCulture);
            }
        }
        
        public static string STR_06_001 {
            get {
                return ResourceManager.GetString("STR_06_001", resourceCulture);
            }
        }
        
        public static string STR_06_002 {
            get {
                return ResourceManager.GetString("STR_06_002", resourceCulture);
            }
        }
        
        public static string STR_06_003 {
            get {
                return ResourceManager.GetString("STR_06_003", resourceCulture);
            }
        }
        
        public static string STR_06_004 {
            get {
                return ResourceManager.GetString("STR_06_004", resourceCulture);
            }
        }
        
        public static string STR_06_005 {
            get {
                return ResourceManager.GetString("STR_06_005", resourceCulture);
            }
        }
        
        public static string STR_06_006 {
            get {
                return ResourceManager.GetString("STR_06_006", resourceCulture);
            }
        }
        
        public static string STR_06_007 {
            get {
                return ResourceManager.GetString("STR_06_007", resourceCulture);
            }
        }
        
        public static string STR_06_008 {
            get {
                return ResourceManager.GetString("STR_06_008", resourceCulture);
            }
        }
        
        public static string STR_06_009 {
            get {
                return ResourceManager.GetString("STR_06_009", resourceCulture);
            }
        }
        
        public static string STR_06_010 {
            get {
                return ResourceManager.GetString("STR_06_010", resourceCulture);
            }
        }
        
        public static string STR_06_011 {
            get {
                return ResourceManager.GetString("STR_06_011", resourceCulture);
            }
        }
        
        public static string STR_06_013 {
            get {
                return ResourceManager.GetString("STR_06_013", resourceCulture);
            }
        }
        
        public static string STR_07_001 {
            get {
                return ResourceManager.GetString("STR_07_001", resourceCulture);
            }
        }
        
        public static string STR_07_002 {
            get {
                return ResourceManager.GetString("STR_07_002", resourceCulture);
            }
        }
        
        public static string STR_07_003 {
            get {
                return ResourceManager.GetString("STR_07_003", resourceCulture);
            }
        }
        
        public static string STR_07_004 {
            get {
                return ResourceManager.GetString("STR_07_004", resourceCulture);
            }
        }
        
        public static string STR_07_005 {
            get {
                return ResourceManager.GetString("STR_07_005", resourceCulture);
            }
        }
        
        public static string STR_07_006 {
            get {
                return ResourceManager.GetString("STR_07_006", resourceCulture);
            }
        }
        
        public static string STR_07_007 {
            get {
                return ResourceManager.GetString("STR_07_007", resourceCulture);
            }
        }
        
        public static string STR_07_008 {
            get {
                return ResourceManager.GetString("STR_07_008", resourceCulture);
            }
        }
        
        public static string STR_07_009 {
            get {
                return ResourceManager.GetString("STR_07_009", resourceCulture);
            }
        }
        
        public static string STR_07_010 {
            get {
                return ResourceManager.GetString("STR_07_010", resourceCulture);
            }
        }
        
        public static string STR_07_011 {
            get {
                return ResourceManager.GetString("STR_07_011", resourceCulture);
            }
        }
        
        public static string STR_07_012 {
            get {
                return ResourceManager.GetString("STR_07_012", resourceCulture);
            }
        }
        
        public static string STR_07_013 {
            get {
                return ResourceManager.GetString("STR_07_013", resourceCulture);
            }
        }
        
        public static string STR_07_014 {
            get {
                return ResourceManager.GetString("STR_07_014", resourceCulture);
            }
        }
        
        public static string STR_07_015 {
            get {
                return ResourceManager.GetString("STR_07_015", resourceCulture);
            }
        }
        
        public static string STR_07_016 {
            get {
                return ResourceManager.GetString("STR_07_016", resourceCulture);
            }
        }
        
        public static string STR_07_017 {
            get {
                return ResourceManager.GetString("STR_07_017", resourceCulture);
            }
        }
        
        public static string STR_07_018 {
            get {
                return ResourceManager.GetString("STR_07_018", resourceCulture);
            }
        }
        
        public static string STR_07_019 {
            get {
                return ResourceManager.GetString("STR_07_019", resourceCulture);
            }
        }
        
        public static string STR_07_020 {
            get {
                return ResourceManager.GetString("STR_07_020", resourceCulture);
            }
        }
        
        public static string STR_07_021 {
            get {
                return ResourceManager.GetString("STR_07_021", resourceCulture);
            }
        }
        
        public static string STR_07_022 {
            get {
                return ResourceManager.GetString("STR_07_022", resourceCulture);
            }
        }
        
        public static string STR_07_023 {
            get {
                return ResourceManager.GetString("STR_07_023", resourceCulture);
            }
        }
        
        public static string STR_07_024 {
            get {
                return ResourceManager.GetString("STR_07_024", resourceCulture);
            }
        }
        
        public static string STR_07_025 {
            get {
                return ResourceManager.GetString("STR_07_025", resourceCulture);
            }
        }
        
        public static string STR_07_026 {
            get {
                return ResourceManager.GetString("STR_07_026", resourceCulture);
            }
        }
        
        public static string STR_07_027 {
            get {
                return ResourceManager.GetString("STR_07_027", resourceCulture);
            }
        }
        
        public static string STR_07_028 {
            get {
                return ResourceManager.GetString("STR_07_028", resourceCulture);
            }
        }
        
        public static string STR_07_029 {
            get {
                return ResourceManager.GetString("STR_07_029", resourceCulture);
            }
        }
        
        public static string STR_07_030 {
            get {
                return ResourceManager.GetString("STR_07_030", resourceCulture);
            }
        }
        
        public static string STR_07_031 {
            get {
                return ResourceManager.GetString("STR_07_031", resourceCulture);
            }
        }
        
        public static string STR_07_032 {
            get {
                return ResourceManager.GetString("STR_07_032", resourceCulture);
            }
        }
        
        public static string STR_07_033 {
            get {
                return ResourceManager.GetString("STR_07_033", resourceCulture);
            }
        }
        
        public static string STR_07_034 {
            get {
                return ResourceManager.GetString("STR_07_034", resourceCulture);
            }
        }
        
        public static string STR_07_035 {
            get {
                return ResourceManager.GetString("STR_07_035", resourceCulture);
            }
        }
        
        public static string STR_07_036 {
            get {
                return ResourceManager.GetString("STR_07_036", resourceCulture);
            }
        }
        
        public static string STR_07_037 {
            get {
                return ResourceManager.GetString("STR_07_037", resourceCulture);
            }
        }
        
        public static string STR_07_038 {
            get {
                return ResourceManager.GetString("STR_07_038", resourceCulture);
            }
        }
        
        public static string STR_07_039 {
            get {
                return ResourceManager.GetString("STR_07_039", resourceCulture);
            }
        }
        
        public static string STR_07_040 {
            get {
                return ResourceManager.GetString("STR_07_040", resourceCulture);
            }
        }
        
        public static string STR_08_005 {
            get {
                return ResourceManager.GetString("STR_08_005", resourceCulture);
            }
        }
        
        public static string STR_08_006 {
            get {
                return ResourceManager.GetString("STR_08_006", resourceCulture);
            }
        }
        
        public static string STR_08_007 {
            get {
                return ResourceManager.GetString("STR_08_007", resourceCulture);
            }
        }
        
        public static string STR_08_008 {
            get {
                return ResourceManager.GetString("STR_08_008", resourceCulture);
            }
        }
        
        public static string STR_08_009 {
            get {
                return ResourceManager.GetString("STR_08_009", resourceCulture);
            }
        }
        
        public static string STR_08_050 {
            get {
                return ResourceManager.GetString("STR_08_050", resourceCulture);
            }
        }
        
        public static string STR_08_051 {
            get {
                return ResourceManager.GetString("STR_08_051", resourceCulture);
            }
        }
        
        public static string STR_08_052 {
            get {
                return ResourceManager.GetString("STR_08_052", resourceCulture);
            }
        }
        
        public static string STR_08_060 {
            get {
                return ResourceManager.GetString("STR_08_060", resourceCulture);
            }
        }
        
        public static string STR_08_061 {
            get {
                return ResourceManager.GetString("STR_08_061", resourceCulture);
            }
        }
        
        public static string STR_08_062 {
            get {
                return ResourceManager.GetString("STR_08_062", resourceCulture);
            }
        }
        
        public static string STR_08_063 {
            get {
                return ResourceManager.GetString("STR_08_063", resourceCulture);
            }
        }
        
        public static string STR_08_079 {
            get {
                return ResourceManager.GetString("STR_08_079", resourceCulture);
            }
        }
        
        public static string STR_08_081 {
            get {
                return ResourceManager.GetString("STR_08_081", resourceCulture);
            }
        }
        
        public static string STR_08_082 {
            get {
                return ResourceManager.GetString("STR_08_082", resourceCulture);
            }
        }
        
        public static string STR_09_001 {
            get {
                return ResourceManager.GetString("STR_09_001", resourceCulture);
            }
        }
        
        public static string STR_09_002 {
            get {
                return ResourceManager.GetString("STR_09_002", resourceCulture);
            }
        }
        
        public static string STR_09_003 {
            get {
                return ResourceManager.GetString("STR_09_003", resourceCulture);
            }
        }
        
        public static string STR_09_004 {
            get {
                return ResourceManager.GetString("STR_09_004", resourceCulture);
            }
        }
        
        public static string STR_09_005 {
            get {
                return ResourceManager.GetString("STR_09_005", resourceCulture);
            }
        }
        
        public static string STR_09_006 {
            get {
                return ResourceManager.GetString("STR_09_006", resourceCulture);
            }
        }
        
        public static string STR_09_007 {
            get {
                return ResourceManager.GetString("STR_09_007", resourceCulture);
            }
        }
        
        public static string STR_09_008 {
            get {
                return ResourceManager.GetString("STR_09_008", resourceCulture);
            }
        }
        
        public static string STR_09_009 {
            get {
                return ResourceManager.GetString("STR_09_009", resourceCulture);
            }
        }
        
        public static string STR_09_010 {
            get {
                return ResourceManager.GetString("STR_09_010", resourceCulture);
            }
        }
        
        public static string STR_09_011 {
            get {
                return ResourceManager.GetString("STR_09_011", resourceCulture);
            }
        }
        
        public static string STR_09_012 {
            get {
                return ResourceManager.GetString("STR_09_012", resourceCulture);
            }
        }
        
        public static string STR_09_013 {
            get {
                return ResourceManager.GetString("STR_09_013", resourceCulture);
            }
        }
        
        public static string STR_09_020 {
            get {
                return ResourceManager.GetString("STR_09_020", resourceCulture);
            }
        }
        
        public static string STR_09_021 {
            get {
                return ResourceManager.GetString("STR_09_021", resourceCulture);
            }
        }
        
        public static string STR_09_022 {
            get {
                return ResourceManager.GetString("STR_09_022", resourceCulture);
            }
        }
        
        public static string STR_09_023 {
            get {
                return ResourceManager.GetString("STR_09_023", resourceCulture);
            }
        }
        
        public static string STR_09_024 {
            get {
                return ResourceManager.GetString("STR_09_024", resourceCulture);
            }
        }
        
        public static string STR_09_025 {
            get {
                return ResourceManager.GetString("STR_09_025", resourceCulture);
            }
        }
        
        public static string STR_09_026 {
            get {
                return ResourceManager.GetString("STR_09_026", resourceCulture);
            }
        }
        
        public static string STR_09_027 {
            get {
                return ResourceManager.GetString("STR_09_027", resourceCulture);
            }
        }
        
        public static string STR_09_028 {
            get {
                return ResourceManager.GetString("STR_09_028", resourceCulture);
            }
        }
        
        public static string STR_09_029 {
            get {
                return ResourceManager.GetString("STR_09_029", resourceCulture);
            }
        }
        
        public static string STR_09_030 {
            get {
                return ResourceManager.GetString("STR_09_030", resourceCulture);
            }
        }
        
        public static string STR_09_0301 {
            get {
                return ResourceManager.GetString("STR_09_0301", resourceCulture);
            }
        }
        
        public static string STR_09_0302 {
            get {
                return ResourceManager.GetString("STR_09_0302", resourceCulture);
            }
        }
        
        public static string STR_09_0303 {
            get {
                return ResourceManager.GetString("STR_09_0303", resourceCulture);
            }
        }
        
        public static string STR_09_0304 {
            get {
                return ResourceManager.GetString("STR_09_0304", resourceCulture);
            }
        }
        
        public static string STR_09_0305 {
            get {
                return ResourceManager.GetString("STR_09_0305", resourceCulture);
            }
        }
        
        public static string STR_09_0306 {
            get {
                return ResourceManager.GetString("STR_09_0306", resourceCulture);
            }
        }
        
        public static string STR_09_0307 {
            get {
                return ResourceManager.GetString("STR_09_0307", resourceCulture);
            }
        }
        
        public static string STR_09_0308 {
            get {
                return ResourceManager.GetString("STR_09_0308", resourceCulture);
            }
        }
        
        public static string STR_09_0309 {
            get {
                return ResourceManager.GetString("STR_09_0309", resourceCulture);
            }
        }
        
        public static string STR_09_031 {
            get {
                return ResourceManager.GetString("STR_09_031", resourceCulture);
            }
        }
        
        public static string STR_09_0310 {
            get {
                return ResourceManager.GetString("STR_09_0310", resourceCulture);
            }
        }
        
        public static string STR_09_032 {
            get {
                return ResourceManager.GetString("STR_09_032", resourceCulture);
            }
        }
        
        public static string STR_09_033 {
            get {
                return ResourceManager.GetString("STR_09_033", resourceCulture);
            }
        }
        
        public static string STR_09_034 {
            get {
                return ResourceManager.GetString("STR_09_034", resourceCulture);
            }
        }
        
        public static string STR_09_035 {
            get {
                return ResourceManager.GetString("STR_09_035", resourceCulture);
            }
        }
        
        public static string STR_09_036 {
            get {
                return ResourceManager.GetString("STR_09_036", resourceCulture);
            }
        }
        
        public static string STR_09_037 {
            get {
                return ResourceManager.GetString("STR_09_037", resourceCulture);
            }
        }
        
        public static string STR_09_038 {
            get {
                return ResourceManager.GetString("STR_09_038", resourceCulture);
            }
        }
        
        public static string STR_09_039 {
            get {
                return ResourceManager.GetString("STR_09_039", resourceCulture);
            }
        }
        
        public static string STR_09_040 {
            get {
                return ResourceManager.GetString("STR_09_040", resourceCulture);
            }
        }
        
        public static string STR_09_041 {
            get {
                return ResourceManager.GetString("STR_09_041", resourceCulture);
            }
        }
        
        public static string STR_09_042 {
            get {
                return ResourceManager.GetString("STR_09_042", resourceCulture);
            }
        }
        
        public static string STR_09_101 {
            get {
                return ResourceManager.GetString("STR_09_101", resourceCulture);
            }
        }
        
        public static string STR_09_102 {
            get {
                return ResourceManager.GetString("STR_09_102", resourceCulture);
            }
        }
        
        public static string STR_09_103 {
            get {
                return ResourceManager.GetString("STR_09_103", resourceCulture);
            }
        }
        
        public static string STR_09_104 {
            get {
                return ResourceManager.GetString("STR_09_104", resourceCulture);
            }
        }
        
        public static string STR_09_105 {
            get {
                return ResourceManager.GetString("STR_09_105", resourceCulture);
            }
        }
        
        public static string STR_09_106 {
            get {
                return ResourceManager.GetString("STR_09_106", resourceCulture);
            }
        }
        
        public static string STR_09_107 {
            get {
                return ResourceManager.GetString("STR_09_107", resourceCulture);
            }
        }
        
        public static string STR_09_108 {
            get {
                return ResourceManager.GetString("STR_09_108", resourceCulture);
            }
        }
        
        public static string STR_09_109 {
            get {
                return ResourceManager.GetString("STR_09_109", resourceCulture);
            }
        }
        
        public static string STR_09_110 {
            get {
                return ResourceManager.GetString("STR_09_110", resourceCulture);
            }
        }
        
        public static string STR_09_111 {
            get {
                return ResourceManager.GetString("STR_09_111", resourceCulture);
            }
        }
        
        public static string STR_09_201 {
            get {
                return ResourceManager.GetString("STR_09_201", resourceCulture);
            }
        }
        
        public static string STR_09_202 {
            get {
                return ResourceManager.GetString("STR_09_202", resourceCulture);
            }
        }
        
        public static string STR_09_203 {
            get {
                return ResourceManager.GetString("STR_09_203", resourceCulture);
            }
        }
        
        public static string STR_09_204 {
            get {
                return ResourceManager.GetString("STR_09_204", resourceCulture);
            }
        }
        
        public static string STR_09_205 {
            get {
                return ResourceManager.GetString("STR_09_205", resourceCulture);
            }
        }
        
        public static string STR_09_206 {
            get {
                return ResourceManager.GetString("STR_09_206", resourceCulture);
            }
        }
        
        public static string STR_ADD_REGISTRATION {
            get {
                return ResourceManager.GetString("STR_ADD_REGISTRATION", resourceCulture);
            }
        }
        
        public static string STR_ALL_TAB_NAME {
            get {
                return ResourceManager.GetString("STR_ALL_TAB_NAME", resourceCulture);
            }
        }
        
        public static string STR_AREAREG_CONFIRM {
            get {
                return ResourceManager.GetString("STR_AREAREG_CONFIRM", resourceCulture);
            }
        }
        
        public static string STR_AREAREG_CONFIRM_OK {
            get {
                return ResourceManager.GetString("STR_AREAREG_CONFIRM_OK", resourceCulture);
            }
        }
        
        public static string STR_AREAREG_ERROR {
            get {
                return ResourceManager.GetString("STR_AREAREG_ERROR", resourceCulture);
            }
        }
        
        public static string STR_AREAREG_TITLE {
            get {
                return ResourceManager.GetString("STR_AREAREG_TITLE", resourceCulture);
            }
        }
        
        public static string STR_BTN_MAX {
            get {
                return ResourceManager.GetString("STR_BTN_MAX", resourceCulture);
            }
        }
        
        public static string STR_BTN_MIDDLE {
            get {
                return ResourceManager.GetString("STR_BTN_MIDDLE", resourceCulture);
            }
        }
        
        public static string STR_BTN_MIN {
            get {
                return ResourceManager.GetString("STR_BTN_MIN", resourceCulture);
            }
        }
        
        public static string STR_CAMERA_ALL_SELECT {
            get {
                return ResourceManager.GetString("STR_CAMERA_ALL_SELECT", resourceCulture);
            }
        }
        
        public static string STR_CANCEL_BUTTON {
            get {
                return ResourceManager.GetString("STR_CANCEL_BUTTON", resourceCulture);
            }
        }
        
        public static string STR_CLOSE_BUTTON {
            get {
                return ResourceManager.GetString("STR_CLOSE_BUTTON", resourceCulture);
            }
        }
        
        public static string STR_CONDITION_AGE_ERR {
            get {
                return ResourceManager.GetString("STR_CONDITION_AGE_ERR", resourceCulture);
            }
        }
        
        public static string STR_DELETED_TITLE {
            get {
                return ResourceManager.GetString("STR_DELETED_TITLE", resourceCulture);
            }
        }
        
        public static string STR_DELETEDALARM_TITLE {
            get {
                return ResourceManager.GetString("STR_DELETEDALARM_TITLE", resourceCulture);
            }
        }
        
        public static string STR_EVALUATION_GUIDE1 {
            get {
                return ResourceManager.GetString("STR_EVALUATION_GUIDE1", resourceCulture);
            }
        }
        
        public static string STR_EVALUATION_GUIDE2 {
            get {
                return ResourceManager.GetString("STR_EVALUATION_GUIDE2", resourceCulture);
            }
        }
        
        public static string STR_EVALUATION_MESSAGE1 {
            get {
                return ResourceManager.GetString("STR_EVALUATION_MESSAGE1", resourceCulture);
            }
        }
        
        public static string STR_EVALUATION_MESSAGE2 {
            get {
                return ResourceManager.GetString("STR_EVALUATION_MESSAGE2", resourceCulture);
            }
        }
        
        public static string STR_EVALUATION_TITLE {
            get {
                return ResourceManager.GetString("STR_EVALUATION_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FACE_DETECTING {
            get {
                return ResourceManager.GetString("STR_FACE_DETECTING", resourceCulture);
            }
        }
        
        public static string STR_FACE_HTML_TITLE {
            get {
                return ResourceManager.GetString("STR_FACE_HTML_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FACE_SEARCH_ERROR_001 {
            get {
                return ResourceManager.GetString("STR_FACE_SEARCH_ERROR_001", resourceCulture);
            }
        }
        
        public static string STR_FACE_SEARCH_ERROR_0011 {
            get {
                return ResourceManager.GetString("STR_FACE_SEARCH_ERROR_0011", resourceCulture);
            }
        }
        
        public static string STR_FACE_SEARCH_ERROR_002 {
            get {
                return ResourceManager.GetString("STR_FACE_SEARCH_ERROR_002", resourceCulture);
            }
        }
        
        public static string STR_FACE_SEARCH_ERROR_0021 {
            get {
                return ResourceManager.GetString("STR_FACE_SEARCH_ERROR_0021", resourceCulture);
            }
        }
        
        public static string STR_FACE_SEARCH_RESULT_UNTIL {
            get {
                return ResourceManager.GetString("STR_FACE_SEARCH_RESULT_UNTIL", resourceCulture);
            }
        }
        
        public static string STR_FACE_SEARCHFACEIMAGE_TITLE {
            get {
                return ResourceManager.GetString("STR_FACE_SEARCHFACEIMAGE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FACE_SEARCHSIMILARITY_TITLE {
            get {
                return ResourceManager.GetString("STR_FACE_SEARCHSIMILARITY_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FACE_TARGETFACEIMAGE_TITLE {
            get {
                return ResourceManager.GetString("STR_FACE_TARGETFACEIMAGE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FACEDETECT_TITLE {
            get {
                return ResourceManager.GetString("STR_FACEDETECT_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FACEIMAGELIST_TITLE {
            get {
                return ResourceManager.GetString("STR_FACEIMAGELIST_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FACESERVER_CONNECTION_ERROR {
            get {
                return ResourceManager.GetString("STR_FACESERVER_CONNECTION_ERROR", resourceCulture);
            }
        }
        
        public static string STR_FACESERVERNAME_TITLE {
            get {
                return ResourceManager.GetString("STR_FACESERVERNAME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_FAILED_FOR_RESULT_CERTIFICATE {
            get {
                return ResourceManager.GetString("STR_FAILED_FOR_RESULT_CERTIFICATE", resourceCulture);
            }
        }
        
        public static string STR_FAILED_FOR_RESULT_CERTIFICATE_EXPIRED_DATE {
            get {
                return ResourceManager.GetString("STR_FAILED_FOR_RESULT_CERTIFICATE_EXPIRED_DATE", resourceCulture);
            }
        }
        
        public static string STR_FAILED_FOR_RESULT_CERTIFICATE_EXPIRED_DATE_S {
            get {
                return ResourceManager.GetString("STR_FAILED_FOR_RESULT_CERTIFICATE_EXPIRED_DATE_S", resourceCulture);
            }
        }
        
        public static string STR_FAILED_FOR_RESULT_CERTIFICATE_NAME_MISMATCH {
            get {
                return ResourceManager.GetString("STR_FAILED_FOR_RESULT_CERTIFICATE_NAME_MISMATCH", resourceCulture);
            }
        }
        
        public static string STR_FAILED_FOR_RESULT_CERTIFICATE_NAME_MISMATCH_S {
            get {
                return ResourceManager.GetString("STR_FAILED_FOR_RESULT_CERTIFICATE_NAME_MISMATCH_S", resourceCulture);
            }
        }
        
        public static string STR_FAILED_FOR_RESULT_CERTIFICATE_S {
            get {
                return ResourceManager.GetString("STR_FAILED_FOR_RESULT_CERTIFICATE_S", resourceCulture);
            }
        }
        
        public static string STR_FILE_NOT_FOUND_ERROR {
            get {
                return ResourceManager.GetString("STR_FILE_NOT_FOUND_ERROR", resourceCulture);
            }
        }
        
        public static string STR_FILE_WRITE_ERROR {
            get {
                return ResourceManager.GetString("STR_FILE_WRITE_ERROR", resourceCulture);
            }
        }
        
        public static string STR_FMWINDOW_TITLE {
            get {
                return ResourceManager.GetString("STR_FMWINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string STR_HTML_RESULT_TITLE {
            get {
                return ResourceManager.GetString("STR_HTML_RESULT_TITLE", resourceCulture);
            }
        }
        
        public static string STR_HTML_TITLE {
            get {
                return ResourceManager.GetString("STR_HTML_TITLE", resourceCulture);
            }
        }
        
        public static string STR_HTMLFILE_FORMAT_ERROR {
            get {
                return ResourceManager.GetString("STR_HTMLFILE_FORMAT_ERROR", resourceCulture);
            }
        }
        
        public static string STR_HTMLFILE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("STR_HTMLFILE_OPEN_ERROR", resourceCulture);
            }
        }
        
        public static string STR_IMAGE_SIZE {
            get {
                return ResourceManager.GetString("STR_IMAGE_SIZE", resourceCulture);
            }
        }
        
        public static string STR_INCLUDE_BLACKLIST_ALARM_TITLE {
            get {
                return ResourceManager.GetString("STR_INCLUDE_BLACKLIST_ALARM_TITLE", resourceCulture);
            }
        }
        
        public static string STR_INCLUDE_UNREGIST_ALARM_TITLE {
            get {
                return ResourceManager.GetString("STR_INCLUDE_UNREGIST_ALARM_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_FILTER1 {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_FILTER1", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_FILTER2 {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_FILTER2", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_DETAIL_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_DETAIL_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_IMAGE_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_IMAGE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_INFO_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_INFO_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_LIST_IMAGE_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_LIST_IMAGE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_LIST_INFO_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_LIST_INFO_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_LIST_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_LIST_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_SEARCH_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_SEARCH_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_SERVERNAME_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_SERVERNAME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_TIMESTAMP_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_TIMESTAMP_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_HTML_TITLE {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_HTML_TITLE", resourceCulture);
            }
        }
        
        public static string STR_KNOWWHO_QUICK {
            get {
                return ResourceManager.GetString("STR_KNOWWHO_QUICK", resourceCulture);
            }
        }
        
        public static string STR_LOGO_DEMO_TEXT {
            get {
                return ResourceManager.GetString("STR_LOGO_DEMO_TEXT", resourceCulture);
            }
        }
        
        public static string STR_LOGO_EXPIRED {
            get {
                return ResourceManager.GetString("STR_LOGO_EXPIRED", resourceCulture);
            }
        }
        
        public static string STR_LOGO_EXPIRED_DATE {
            get {
                return ResourceManager.GetString("STR_LOGO_EXPIRED_DATE", resourceCulture);
            }
        }
        
        public static string STR_MAIL_CAMERA {
            get {
                return ResourceManager.GetString("STR_MAIL_CAMERA", resourceCulture);
            }
        }
        
        public static string STR_MAIL_DATE {
            get {
                return ResourceManager.GetString("STR_MAIL_DATE", resourceCulture);
            }
        }
        
        public static string STR_MAIL_DELIMITER1 {
            get {
                return ResourceManager.GetString("STR_MAIL_DELIMITER1", resourceCulture);
            }
        }
        
        public static string STR_MAIL_DELIMITER2 {
            get {
                return ResourceManager.GetString("STR_MAIL_DELIMITER2", resourceCulture);
            }
        }
        
        public static string STR_MAIL_MATTINGFACE {
            get {
                return ResourceManager.GetString("STR_MAIL_MATTINGFACE", resourceCulture);
            }
        }
        
        public static string STR_MAIL_NAME {
            get {
                return ResourceManager.GetString("STR_MAIL_NAME", resourceCulture);
            }
        }
        
        public static string STR_MAIL_REGISTEREDFACE {
            get {
                return ResourceManager.GetString("STR_MAIL_REGISTEREDFACE", resourceCulture);
            }
        }
        
        public static string STR_MAIL_REGISTERFACEFILE {
            get {
                return ResourceManager.GetString("STR_MAIL_REGISTERFACEFILE", resourceCulture);
            }
        }
        
        public static string STR_MAIL_REMARKS {
            get {
                return ResourceManager.GetString("STR_MAIL_REMARKS", resourceCulture);
            }
        }
        
        public static string STR_NEW_REGISTRATION {
            get {
                return ResourceManager.GetString("STR_NEW_REGISTRATION", resourceCulture);
            }
        }
        
        public static string STR_ON_OFF {
            get {
                return ResourceManager.GetString("STR_ON_OFF", resourceCulture);
            }
        }
        
        public static string STR_OTHER_ERROR {
            get {
                return ResourceManager.GetString("STR_OTHER_ERROR", resourceCulture);
            }
        }
        
        public static string STR_OUTPUT {
            get {
                return ResourceManager.GetString("STR_OUTPUT", resourceCulture);
            }
        }
        
        public static string STR_OUTPUT_ERROR_TITLE {
            get {
                return ResourceManager.GetString("STR_OUTPUT_ERROR_TITLE", resourceCulture);
            }
        }
        
        public static string STR_OUTPUT_TITLE {
            get {
                return ResourceManager.GetString("STR_OUTPUT_TITLE", resourceCulture);
            }
        }
        
        public static string STR_OUTPUTDATE_TITLE {
            get {
                return ResourceManager.GetString("STR_OUTPUTDATE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_OVERWRITE_SAVE_STRING {
            get {
                return ResourceManager.GetString("STR_OVERWRITE_SAVE_STRING", resourceCulture);
            }
        }
        
        public static string STR_OVERWRITE_SAVE_TITLE {
            get {
                return ResourceManager.GetString("STR_OVERWRITE_SAVE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_LASTPAGE {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_LASTPAGE", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_NEXT {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_NEXT", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_NEXT_LIST {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_NEXT_LIST", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_NEXTPAGE {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_NEXTPAGE", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_NEXTPAGE_2 {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_NEXTPAGE_2", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_NEXTPAGE_3 {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_NEXTPAGE_3", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_PREV {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_PREV", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_PREV_LIST {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_PREV_LIST", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_PREVPAGE {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_PREVPAGE", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_PREVPAGE_2 {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_PREVPAGE_2", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_PREVPAGE_3 {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_PREVPAGE_3", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_BTN_TOPPAGE {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_BTN_TOPPAGE", resourceCulture);
            }
        }
        
        public static string STR_PAGENAVI_PAGE {
            get {
                return ResourceManager.GetString("STR_PAGENAVI_PAGE", resourceCulture);
            }
        }
        
        public static string STR_PERSON_REGISTRATION_ERR_EXECUTED {
            get {
                return ResourceManager.GetString("STR_PERSON_REGISTRATION_ERR_EXECUTED", resourceCulture);
            }
        }
        
        public static string STR_REGISTER_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_REGISTER_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string STR_REGISTRATION_RASTER_DISPLAY {
            get {
                return ResourceManager.GetString("STR_REGISTRATION_RASTER_DISPLAY", resourceCulture);
            }
        }
        
        public static string STR_REGULAR_INDICATION {
            get {
                return ResourceManager.GetString("STR_REGULAR_INDICATION", resourceCulture);
            }
        }
        
        public static string STR_RTS_CATEGORY_ALL {
            get {
                return ResourceManager.GetString("STR_RTS_CATEGORY_ALL", resourceCulture);
            }
        }
        
        public static string STR_RTS_CATEGORY_NONE {
            get {
                return ResourceManager.GetString("STR_RTS_CATEGORY_NONE", resourceCulture);
            }
        }
        
        public static string STR_SEARCH_LONGTIME {
            get {
                return ResourceManager.GetString("STR_SEARCH_LONGTIME", resourceCulture);
            }
        }
        
        public static string STR_SEARCHCONDITION_MASKONLY {
            get {
                return ResourceManager.GetString("STR_SEARCHCONDITION_MASKONLY", resourceCulture);
            }
        }
        
        public static string STR_SEARCHCONDITION_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHCONDITION_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHENDDATE_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHENDDATE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHRESULT_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHRESULT_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHRESULTAREANAME_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHRESULTAREANAME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHRESULTCAMERANAME_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHRESULTCAMERANAME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHRESULTNAME_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHRESULTNAME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHRESULTREMARKS_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHRESULTREMARKS_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHRESULTTIME_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHRESULTTIME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SEARCHSTARTDATE_TITLE {
            get {
                return ResourceManager.GetString("STR_SEARCHSTARTDATE_TITLE", resourceCulture);
            }
        }
        
        public static string STR_SELECT_FACIALIMAGE {
            get {
                return ResourceManager.GetString("STR_SELECT_FACIALIMAGE", resourceCulture);
            }
        }
        
        public static string STR_SET_SEARCHCONDITION1 {
            get {
                return ResourceManager.GetString("STR_SET_SEARCHCONDITION1", resourceCulture);
            }
        }
        
        public static string STR_SET_SEARCHCONDITION2 {
            get {
                return ResourceManager.GetString("STR_SET_SEARCHCONDITION2", resourceCulture);
            }
        }
        
        public static string STR_SMREG_VISITOR_REG_BUTTON {
            get {
                return ResourceManager.GetString("STR_SMREG_VISITOR_REG_BUTTON", resourceCulture);
            }
        }
        
        public static string STR_SRV_PARAM_SAVED {
            get {
                return ResourceManager.GetString("STR_SRV_PARAM_SAVED", resourceCulture);
            }
        }
        
        public static string STR_SYNC_CATEGORY_ERROR {
            get {
                return ResourceManager.GetString("STR_SYNC_CATEGORY_ERROR", resourceCulture);
            }
        }
        
        public static string STR_TARGETAREANAME_TITLE {
            get {
                return ResourceManager.GetString("STR_TARGETAREANAME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_TARGETCAMERANAME_TITLE {
            get {
                return ResourceManager.GetString("STR_TARGETCAMERANAME_TITLE", resourceCulture);
            }
        }
        
        public static string STR_TARGETFACEIMAGE_TITLE {
            get {
                return ResourceManager.GetString("STR_TARGETFACEIMAGE_TITLE", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap watch {
            get {
                object obj = ResourceManager.GetObject("watch", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
