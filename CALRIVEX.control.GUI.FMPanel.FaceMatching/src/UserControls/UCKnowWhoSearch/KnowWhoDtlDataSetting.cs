/*
 * Holds the display settings for one face entry and thirteen numbered detail entries, each exposed
 * as a property that raises a change notification when its whole object is replaced. The
 * constructor fills these settings from a dynamic sequence of items, sending each item by its
 * "key" value to the matching setting object. Every field starts as a default-built setting, so
 * any key missing from the input keeps its default. Exceptions during parsing are swallowed, which
 * leaves whatever was filled before the failure.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// 表示 KnowWhoの詳細表示設定情報。
    /// </summary>
    public class KnowWhoDtlDataSetting : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Field initializers run before the constructor body, so each setting already exists even
        /// when the input has no matching key or parsing throws partway through.
        /// </summary>
        private KnowWhoDispSetting _objFaceSetting = new KnowWhoDispSetting();
        /// <summary>
        /// D1 to D13 correspond to keys "d1" to "d13" in the constructor; adding another entry
        /// needs a field, a property and a switch case kept in step.
        /// </summary>
        private KnowWhoDispSetting_PlusType _objD1Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD2Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD3Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD4Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD5Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD6Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD7Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD8Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD9Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD10Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD11Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD12Setting = new KnowWhoDispSetting_PlusType();
        private KnowWhoDispSetting_PlusType _objD13Setting = new KnowWhoDispSetting_PlusType();

        /// <summary>顔の表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting FaceSetting
        {
            get { return this._objFaceSetting; }
            set
            {
                this._objFaceSetting = value;
                // The property name is passed as a string literal, so renaming the property means
                // updating this argument as well. Changes made inside the existing setting object
                // do not pass through this setter.
                this.RaisePropertyChanged("FaceSetting");
            }
        }

        /// <summary>D1の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D1Setting
        {
            get { return this._objD1Setting; }
            set
            {
                this._objD1Setting = value;
                this.RaisePropertyChanged("D1Setting");
            }
        }

        /// <summary>D2の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D2Setting
        {
            get { return this._objD2Setting; }
            set
            {
                this._objD2Setting = value;
                this.RaisePropertyChanged("D2Setting");
            }
        }

        /// <summary>D3の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D3Setting
        {
            get { return this._objD3Setting; }
            set
            {
                this._objD3Setting = value;
                this.RaisePropertyChanged("D3Setting");
            }
        }

        /// <summary>D4の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D4Setting
        {
            get { return this._objD4Setting; }
            set
            {
                this._objD4Setting = value;
                this.RaisePropertyChanged("D4Setting");
            }
        }

        /// <summary>D5の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D5Setting
        {
            get { return this._objD5Setting; }
            set
            {
                this._objD5Setting = value;
                this.RaisePropertyChanged("D5Setting");
            }
        }

        /// <summary>D6の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D6Setting
        {
            get { return this._objD6Setting; }
            set
            {
                this._objD6Setting = value;
                this.RaisePropertyChanged("D6Setting");
            }
        }

        /// <summary>D7の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D7Setting
        {
            get { return this._objD7Setting; }
            set
            {
                this._objD7Setting = value;
                this.RaisePropertyChanged("D7Setting");
            }
        }

        /// <summary>D8の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D8Setting
        {
            get { return this._objD8Setting; }
            set
            {
                this._objD8Setting = value;
                this.RaisePropertyChanged("D8Setting");
            }
        }

        /// <summary>D9の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D9Setting
        {
            get { return this._objD9Setting; }
            set
            {
                this._objD9Setting = value;
                this.RaisePropertyChanged("D9Setting");
            }
        }

        /// <summary>D10の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D10Setting
        {
            get { return this._objD10Setting; }
            set
            {
                this._objD10Setting = value;
                this.RaisePropertyChanged("D10Setting");
            }
        }

        /// <summary>D11の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D11Setting
        {
            get { return this._objD11Setting; }
            set
            {
                this._objD11Setting = value;
                this.RaisePropertyChanged("D11Setting");
            }
        }

        /// <summary>D12の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D12Setting
        {
            get { return this._objD12Setting; }
            set
            {
                this._objD12Setting = value;
                this.RaisePropertyChanged("D12Setting");
            }
        }

        /// <summary>D13の詳細表示設定情報を取得・設定します。</summary>
        public KnowWhoDispSetting_PlusType D13Setting
        {
            get { return this._objD13Setting; }
            set
            {
                this._objD13Setting = value;
                this.RaisePropertyChanged("D13Setting");
            }
        }

        /// <summary>
        /// Builds the settings from a dynamic enumerable whose elements must offer IsDefined and a
        /// key member. For example, input with elements keyed "face" and "d3" replaces only
        /// FaceSetting and D3Setting, and the other twelve keep their defaults. The constructor
        /// writes the fields directly rather than through the properties, so no change
        /// notifications are raised while the object is being built.
        /// </summary>
        public KnowWhoDtlDataSetting(dynamic item)
        {
            // Any runtime failure stops the loop at the element that caused it: a null or
            // non-enumerable item, a missing member, a failed cast or a throwing setting
            // constructor. Settings assigned before that point stay, and later elements are never
            // read.
            try
            {
                foreach (var dataItem in item)
                {
                    // Elements without a key are skipped silently rather than treated as errors.
                    if (dataItem.IsDefined("key"))
                    {
                        // The key is cast to string and matched case-sensitively, so "D1" or " d1"
                        // matches no case and is ignored. A non-string key makes the cast throw,
                        // which ends parsing through the catch. If two elements share a key, the
                        // later one overwrites the earlier.
                        switch ((string)dataItem.key)
                        {
                            case "face":
                                // Only "face" builds the base KnowWhoDispSetting type; every
                                // numbered key builds the PlusType variant from the same element.
                                this._objFaceSetting = new KnowWhoDispSetting(dataItem);
                                break;
                            case "d1":
                                this._objD1Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d2":
                                this._objD2Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d3":
                                this._objD3Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d4":
                                this._objD4Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d5":
                                this._objD5Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d6":
                                this._objD6Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d7":
                                this._objD7Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d8":
                                this._objD8Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d9":
                                this._objD9Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d10":
                                this._objD10Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d11":
                                this._objD11Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d12":
                                this._objD12Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                            case "d13":
                                // There is no default branch, so keys such as "d14" or any unknown
                                // name fall through and leave all settings unchanged.
                                this._objD13Setting = new KnowWhoDispSetting_PlusType(dataItem);
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
