/*
 * Builds the display settings for the search panel from a dynamic collection of configuration
 * entries, one entry per field. The constructor walks the collection once and, by each entry's
 * key, replaces the matching KnowWhoDispSetting; the group and gender entries also supply value
 * lists. Gender values are split: the entry whose send value is "-1" goes to GenderAllDispValue,
 * and the rest go to GenderDispValues. Every setting starts as a default instance, so a field
 * whose key never appears still has a non-null setting.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections.ObjectModel;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public class KnowWhoSearchSetting:NotifyPropertyChangedBase
    {
        /// <summary>
        /// The default instance is kept when no "face" entry exists; the property setters notify
        /// bindings, unlike the constructor's direct field writes.
        /// </summary>
        private KnowWhoDispSetting _objFaceSetting = new KnowWhoDispSetting();

        public KnowWhoDispSetting FaceSetting
        {
            get { return _objFaceSetting; }
            set { _objFaceSetting = value; RaisePropertyChanged("FaceSetting"); }
        }


        private KnowWhoDispSetting _objNameSetting = new KnowWhoDispSetting();

        public KnowWhoDispSetting NameSetting
        {
            get { return _objNameSetting; }
            set { _objNameSetting = value; RaisePropertyChanged("NameSetting"); }
        }

        private KnowWhoDispSetting _objName1Setting = new KnowWhoDispSetting();

        public KnowWhoDispSetting Name1Setting
        {
            get { return _objName1Setting; }
            set { _objName1Setting = value; RaisePropertyChanged("Name1Setting"); }
        }

        private KnowWhoDispSetting _objName2Setting = new KnowWhoDispSetting();

        public KnowWhoDispSetting Name2Setting
        {
            get { return _objName2Setting; }
            set { _objName2Setting = value; RaisePropertyChanged("Name2Setting"); }
        }

        private KnowWhoDispSetting _objName3Setting = new KnowWhoDispSetting();

        public KnowWhoDispSetting Name3Setting
        {
            get { return _objName3Setting; }
            set { _objName3Setting = value; RaisePropertyChanged("Name3Setting"); }
        }

        private KnowWhoDispSetting _objGroupSetting = new KnowWhoDispSetting();

        public KnowWhoDispSetting GroupSetting
        {
            get { return _objGroupSetting; }
            set { _objGroupSetting = value; RaisePropertyChanged("GroupSetting"); }
        }

        private KnowWhoDispSetting _objIDSetting = new KnowWhoDispSetting();
        public KnowWhoDispSetting IDSetting
        {
            get { return _objIDSetting; }
            set { _objIDSetting = value; RaisePropertyChanged("IDSetting"); }
        }

        private KnowWhoDispSetting _objGenderSetting = new KnowWhoDispSetting();
        public KnowWhoDispSetting GenderSetting
        {
            get { return _objGenderSetting; }
            set { _objGenderSetting = value; RaisePropertyChanged("GenderSetting"); }
        }

        /// <summary>
        /// Replaced wholesale by the group entry's value list, not merged, so a later "group" entry
        /// discards the earlier entry's values.
        /// </summary>
        private ObservableCollection<KnowWhoDispValue> _colGroupDispValue = new ObservableCollection<KnowWhoDispValue>();
        public ObservableCollection<KnowWhoDispValue> GroupDispValues
        {
            get { return _colGroupDispValue; }
            set { _colGroupDispValue = value; RaisePropertyChanged("GroupDispValues"); }
        }

        /// <summary>
        /// Filled with Add in the constructor, so values from more than one "gender" entry would
        /// accumulate here.
        /// </summary>
        private ObservableCollection<KnowWhoDispValue> _colGenderDispValue = new ObservableCollection<KnowWhoDispValue>();
        public ObservableCollection<KnowWhoDispValue> GenderDispValues
        {
            get { return _colGenderDispValue; }
            set { _colGenderDispValue = value; RaisePropertyChanged("GenderDispValues"); }
        }

        /// <summary>
        /// Null until the constructor processes a gender entry; once one has been fully processed
        /// it holds a value.
        /// </summary>
        private KnowWhoDispValue _objGenderAllDispValue;

        public KnowWhoDispValue GenderAllDispValue
        {
            get { return _objGenderAllDispValue; }
            set { _objGenderAllDispValue = value; RaisePropertyChanged("GenderAllDispValue"); }
        }

        public KnowWhoSearchSetting(dynamic item)
        {
            // Any exception ends the walk early and is swallowed: settings assigned before it keep
            // their values and the rest stay at their defaults, so the constructor does not throw
            // from here.
            try
            {
                // Each entry is tested against every key with separate ifs; a string key matches
                // at most one branch, and entries without a key or with an unknown key are
                // skipped.
                foreach (var obj in item)
                {
                    if (obj.IsDefined("key") && obj.key == "face")
                        _objFaceSetting = new KnowWhoDispSetting(obj);
                    if (obj.IsDefined("key") && obj.key == "name")
                        _objNameSetting = new KnowWhoDispSetting(obj);
                    if (obj.IsDefined("key") && obj.key == "name1")
                        _objName1Setting = new KnowWhoDispSetting(obj);
                    if (obj.IsDefined("key") && obj.key == "name2")
                        _objName2Setting = new KnowWhoDispSetting(obj);
                    if (obj.IsDefined("key") && obj.key == "name3")
                        _objName3Setting = new KnowWhoDispSetting(obj);
                    if (obj.IsDefined("key") && obj.key == "group")
                    {
                        // The group entry is read twice: once as a _PlusValue setting to take its
                        // value list, and once as a plain setting for GroupSetting.
                        KnowWhoDispSetting_PlusValue objSetting = new KnowWhoDispSetting_PlusValue(obj);
                        _colGroupDispValue = objSetting.DispValue;
                        _objGroupSetting = new KnowWhoDispSetting(obj);
                    }
                    if (obj.IsDefined("key") && obj.key == "id_no")
                        _objIDSetting = new KnowWhoDispSetting(obj);
                    if (obj.IsDefined("key") && obj.key == "gender")
                    {
                        KnowWhoDispSetting_PlusValue objSetting = new KnowWhoDispSetting_PlusValue(obj);
                        foreach (var objGender in objSetting.DispValue)
                        {
                            // Example: values with send values "-1", "0" and "1" yield
                            // GenderAllDispValue for "-1" and a two-item GenderDispValues list; a
                            // second "-1" would overwrite the first.
                            if (objGender.SendValue.Equals("-1"))
                            {
                                _objGenderAllDispValue = objGender;
                                continue;
                            }
                            _colGenderDispValue.Add(objGender);
                        }
                        // Ensures GenderAllDispValue is non-null after a gender entry even when
                        // its list has no "-1" value; the fallback is built from the text "-1: ".
                        if (_objGenderAllDispValue == null) _objGenderAllDispValue = new KnowWhoDispValue("-1: ");
                        _objGenderSetting = new KnowWhoDispSetting(obj);
                    }
                }

            }
            catch { }
        }
    }

}
