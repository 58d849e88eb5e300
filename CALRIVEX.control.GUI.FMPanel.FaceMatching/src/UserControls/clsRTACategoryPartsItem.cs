using System.Collections.ObjectModel;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// One category of clsRTACategoryPanelItem: the category and its registered persons
    /// </summary>
    public class clsRTACategoryPartsItem
    {
        /// <summary>カテゴリーID</summary>
        public int CategoryID { get; set; }

        /// <summary>カテゴリー名 (null for a category not in CommonUtil.CategoryList)</summary>
        public string CategoryName { get; set; }

        /// <summary>人物リスト</summary>
        public ObservableCollection<clsRTACategoryPersonItem> PersonItems { get; set; }
    }
}
