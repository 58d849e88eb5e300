/*
 * Fills a category combo box with two fixed entries with localized names (ID -1 first, then ID 0),
 * followed by one entry per item of CommonUtil.CategoryList. The selection can be read back as an
 * int ID, as an ID string or as a name. Before InitFaceCategoryList has filled the combo, or when
 * the selected item is not a FaceCategory, the getters fall back to 0 or an empty string.
 * SetIsEnable disables the combo and resets it to the first entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// Interaction logic for UCRtSearchCategory.xaml
    /// </summary>
    public partial class UCRtSearchCategory : UserControl
    {
        /// <summary>
        /// Replaced with a fresh collection on every InitFaceCategoryList call rather than cleared.
        /// </summary>
        private ObservableCollection<FaceCategory> _categories = new ObservableCollection<FaceCategory>();  
        
        public UCRtSearchCategory()
        {
            this.InitializeComponent();                     
        }

        /// <summary>
        /// Init InitCategoryList
        /// </summary>
        public void InitFaceCategoryList()
        {
            this.ComboCategory.ItemsSource = null;

            _categories = new ObservableCollection<FaceCategory>();

            // If reading CategoryList throws, the exception is swallowed and the combo still
            // receives whatever entries were added before the failure.
            try
            {                
                _categories.Add(new FaceCategory { CategoryID = -1, CategoryName = Properties.Resources.STR_RTS_CATEGORY_ALL });                
                _categories.Add(new FaceCategory { CategoryID = 0, CategoryName = Properties.Resources.STR_RTS_CATEGORY_NONE });

                foreach (KeyValuePair<int, string> r in CommonUtil.CategoryList)
                {                    
                    _categories.Add(new FaceCategory { CategoryID = r.Key, CategoryName = r.Value });
                }                
            }
            catch
            {
            }

            this.ComboCategory.ItemsSource = _categories;
            // Defaults the selection to the first entry, which is ID -1 when the fixed entries
            // were added.
            if (_categories.Count > 0)
            {                
                this.ComboCategory.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Get Selected Category ID
        /// </summary>
        /// <returns></returns>
        public int GetSelCategoryID()
        {
            // 0 is returned when nothing is selected or the cast throws; this is the same value as
            // the ID 0 entry, so callers cannot tell the two apart.
            int retValue = 0;

            try
            {
                FaceCategory v = (FaceCategory)this.ComboCategory.SelectedItem;

                if (v != null)
                {
                    retValue = v.CategoryID;
                }
            }
            catch
            {
            }

            return retValue;
        }
        /// <summary>
        /// Get Selected Category ID as String
        /// </summary>
        /// <returns></returns>
        public string GetStrSelCategoryID()
        {
            string retValue = String.Empty;
            int v = GetSelCategoryID();

            // ID -1 maps to an empty string and other IDs map to their digits, e.g. -1 gives "", 0
            // gives "0" and 7 gives "7".
            if (v >= 0)
            {
                retValue = v.ToString();
            }

            return retValue;
        }
        /// <summary>
        /// Get Selected Category Name
        /// </summary>
        /// <returns></returns>
        public string GetSelCategoryName()
        {
            string retValue = String.Empty;

            try
            {
                FaceCategory v = (FaceCategory)this.ComboCategory.SelectedItem;

                if (v != null)
                {
                    retValue = v.CategoryName;
                    // A category with a positive ID and a blank name falls back to its ID, e.g. ID
                    // 5 with name "" yields "5"; IDs -1 and 0 keep their names as they are.
                    if (v.CategoryID > 0 && String.IsNullOrEmpty(retValue))
                    {
                        retValue = v.CategoryID.ToString();
                    }
                }
            }
            catch
            {
            }

            return retValue;
        }

        public void SetIsEnable(bool en)
        {
            this.IsEnabled = en;
            this.ComboCategory.IsEnabled = en;

            // Disabling also resets the selection to the first entry, so a disabled control reads
            // back as that entry's ID (-1 after InitFaceCategoryList).
            if (en == false)
            {
                if (this.ComboCategory.Items.Count > 0)
                {
                    this.ComboCategory.SelectedIndex = 0;
                }
            }
        }
    }

    /// <summary>
    /// Item type held by the combo; IDs -1 and 0 are used by the fixed entries, and the other IDs
    /// are the keys of CommonUtil.CategoryList.
    /// </summary>
    public class FaceCategory
    {
        public int CategoryID { get; set; }

        public string CategoryName {get; set;}
    }
}
