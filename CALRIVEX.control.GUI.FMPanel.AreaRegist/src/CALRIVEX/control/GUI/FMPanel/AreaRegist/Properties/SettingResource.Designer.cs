namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties {
    /// <summary>
    ///   A strongly typed resource class for looking up localized strings.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SettingResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal SettingResource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CALRIVEX.control.GUI.FMPanel.AreaRegist.Properties.SettingResource", typeof(SettingResource).Assembly);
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
        
        public static string EQUIPMENT_DIV_CAMERA {
            get {
                return ResourceManager.GetString("EQUIPMENT_DIV_CAMERA", resourceCulture);
            }
        }
        
        public static string EQUIPMENT_DIV_DECODER {
            get {
                return ResourceManager.GetString("EQUIPMENT_DIV_DECODER", resourceCulture);
            }
        }
        
        public static string EQUIPMENT_DIV_ENCODER {
            get {
                return ResourceManager.GetString("EQUIPMENT_DIV_ENCODER", resourceCulture);
            }
        }
        
        public static string EQUIPMENT_DIV_MIC {
            get {
                return ResourceManager.GetString("EQUIPMENT_DIV_MIC", resourceCulture);
            }
        }
        
        public static string EQUIPMENT_DIV_RECORDER {
            get {
                return ResourceManager.GetString("EQUIPMENT_DIV_RECORDER", resourceCulture);
            }
        }
    }
}
