/*
 * Builds five display settings for similarity, name, group, ID number and gender from a dynamic
 * list of keyed entries, and exposes them as bindable properties. Each setting starts as a default
 * KnowWhoDispSetting. The constructor replaces a setting only when an entry carries the matching
 * key. Setters raise a change notification named after the property.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Windows;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public class KnowWhoDataSetting : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Every field starts with a default-constructed setting, so a key absent from the input
        /// still leaves a usable value.
        /// </summary>
        private KnowWhoDispSetting _objSimSetting = new KnowWhoDispSetting();
        public KnowWhoDispSetting SimSetting
        {
            get { return _objSimSetting; }
            set
            {
                _objSimSetting = value;
                // The constructor writes the fields directly, so no notification is raised while
                // parsing; only later assignment through a property raises one.
                RaisePropertyChanged("SimSetting");
            }
        }

        private KnowWhoDispSetting _objNameSetting = new KnowWhoDispSetting();
        public KnowWhoDispSetting NameSetting
        {
            get { return _objNameSetting; }
            set
            {
                _objNameSetting = value;
                RaisePropertyChanged("NameSetting");
            }
        }

        private KnowWhoDispSetting _objGroupSetting = new KnowWhoDispSetting();
        public KnowWhoDispSetting GroupSetting
        {
            get { return _objGroupSetting; }
            set
            {
                _objGroupSetting = value;
                RaisePropertyChanged("GroupSetting");
            }
        }

        private KnowWhoDispSetting _objIDSetting = new KnowWhoDispSetting();
        public KnowWhoDispSetting IDSetting
        {
            get { return _objIDSetting; }
            set
            {
                _objIDSetting = value;
                RaisePropertyChanged("IDSetting");
            }
        }

        private KnowWhoDispSetting _objGenderSetting = new KnowWhoDispSetting();
        public KnowWhoDispSetting GenderSetting
        {
            get { return _objGenderSetting; }
            set
            {
                _objGenderSetting = value;
                RaisePropertyChanged("GenderSetting");
            }
        }

        public KnowWhoDataSetting(dynamic item)
        {
            // An exception anywhere in the loop ends parsing and is swallowed. Settings parsed
            // before it stay, and the rest keep their defaults.
            try
            {
                // item must be enumerable; an empty list leaves all five defaults in place.
                foreach (var lstSetting in item)
                {
                    if (lstSetting.IsDefined("key"))
                    {
                        // Keys match exactly. A repeated key replaces the earlier setting, so the
                        // last entry wins, and unknown keys fall to default and are ignored.
                        switch (lstSetting.key)
                        {
                            case "sim":
                                _objSimSetting = new KnowWhoDispSetting(lstSetting);
                                break;
                            case "name":
                                _objNameSetting = new KnowWhoDispSetting(lstSetting);
                                break;
                            case "group":
                                _objGroupSetting = new KnowWhoDispSetting(lstSetting);
                                break;
                            case "id_no":
                                _objIDSetting = new KnowWhoDispSetting(lstSetting);
                                break;
                            case "gender":
                                _objGenderSetting = new KnowWhoDispSetting(lstSetting);
                                break;
                            default:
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
