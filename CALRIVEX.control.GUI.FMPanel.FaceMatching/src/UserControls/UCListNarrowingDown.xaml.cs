using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 登録顔一覧の絞込み条件 (name, age range, sex, category, remarks, area). The same
    /// conditions go to the face server (GetNarrowDownCond, servers 5.00 and later) or filter the
    /// list already loaded (NarrowingDown_RTPerson, older servers).
    /// </summary>
    public partial class UCListNarrowingDown : ucDateTimeContain
    {
        /// <summary>
        /// 絞込みボタン押下
        /// </summary>
        public event EventHandler SearchClick;

        /// <summary>
        /// 絞込み前の一覧 (null when the list is empty)
        /// </summary>
        public IEnumerable<RefferPersonData> OrgListRTPersonItems { get; set; }

        private const string ALL_ITEM = "全て";

        public UCListNarrowingDown()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the category and area choices; the area choice is shown only when the engine holds
        /// areas.
        /// </summary>
        public void Initialize(IEngine sdk)
        {
            try
            {
                List<KeyValuePair<int?, string>> categories = new List<KeyValuePair<int?, string>>();
                categories.Add(new KeyValuePair<int?, string>(null, ALL_ITEM));
                foreach (KeyValuePair<int, string> category in CommonUtil.CategoryList)
                {
                    categories.Add(new KeyValuePair<int?, string>(category.Key, category.Value));
                }
                cmb_Category.ItemsSource = categories;
                cmb_Category.SelectedIndex = 0;

                if (CommonUtil.IsEnableArea(sdk))
                {
                    List<KeyValuePair<int?, string>> areas = new List<KeyValuePair<int?, string>>();
                    areas.Add(new KeyValuePair<int?, string>(null, ALL_ITEM));
                    foreach (Entity area in sdk.GetEntity(EntityType.Area))
                    {
                        areas.Add(new KeyValuePair<int?, string>(area.LogicalId, area.Name));
                    }
                    cmb_Area.ItemsSource = areas;
                    cmb_Area.SelectedIndex = 0;
                    pnl_Area.Visibility = Visibility.Visible;
                }
                else
                {
                    pnl_Area.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 画面の絞込み条件 (an empty or non-numeric field, or "all", sets no condition)
        /// </summary>
        public RegisteredImgCond GetNarrowDownCond()
        {
            RegisteredImgCond cond = new RegisteredImgCond();
            cond.first_name = string.IsNullOrEmpty(txt_Name.Text) ? null : txt_Name.Text;
            cond.age_min = ParseAge(txt_AgeMin.Text);
            cond.age_max = ParseAge(txt_AgeMax.Text);
            switch (cmb_Sex.SelectedIndex)
            {
                case 1: cond.sex = int.Parse(FaceMatchingConst.MAN); break;
                case 2: cond.sex = int.Parse(FaceMatchingConst.WOMAN); break;
                case 3: cond.sex = int.Parse(FaceMatchingConst.UNKNOWN); break;
                default: cond.sex = null; break;
            }
            cond.category = SelectedKey(cmb_Category).Key;
            cond.remarks = string.IsNullOrEmpty(txt_Remarks.Text) ? null : txt_Remarks.Text;
            cond.area = pnl_Area.Visibility == Visibility.Visible ? SelectedKey(cmb_Area).Key : null;
            return cond;
        }

        /// <summary>
        /// 読込み済み一覧を画面の条件で絞り込む (null when nothing was loaded)
        /// </summary>
        public IEnumerable<RefferPersonData> NarrowingDown_RTPerson()
        {
            if (OrgListRTPersonItems == null)
            {
                return null;
            }
            RegisteredImgCond cond = GetNarrowDownCond();
            string categoryName = cond.category == null ? null : SelectedKey(cmb_Category).Value;
            string areaName = cond.area == null ? null : SelectedKey(cmb_Area).Value;
            return OrgListRTPersonItems.Where(p => ListNarrowingDownFilter.IsMatch(cond, categoryName, areaName,
                p.name, p._age, p._gender, p.remarks, p.category, p.area)).ToArray();
        }

        /// <summary>
        /// 読込み済み一覧の登録日時を現在の表示形式にする
        /// </summary>
        public void SetListDateTimeFormat_RTPerson()
        {
            if (OrgListRTPersonItems == null)
            {
                return;
            }
            foreach (RefferPersonData item in OrgListRTPersonItems)
            {
                item.registTime = GetFormatedDate(item.registDateTime, 0);
            }
        }

        private void btn_Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SearchClick != null)
                {
                    SearchClick(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private static int? ParseAge(string text)
        {
            int age;
            return int.TryParse(text, out age) && age >= 0 ? age : (int?)null;
        }

        private static KeyValuePair<int?, string> SelectedKey(System.Windows.Controls.ComboBox combo)
        {
            return combo.SelectedItem is KeyValuePair<int?, string> ? (KeyValuePair<int?, string>)combo.SelectedItem
                : new KeyValuePair<int?, string>(null, null);
        }
    }

    /// <summary>
    /// 絞込み条件の判定: the face server's rules for the registered-face list conditions
    /// (CreateJsonForRegistFaceList) applied to a loaded row. Apart from the control, it needs no
    /// WPF.
    /// </summary>
    public static class ListNarrowingDownFilter
    {
        /// <summary>
        /// True when the row meets every condition set in cond. The rows hold the category and
        /// area by name, so the names of cond.category and cond.area come along.
        /// </summary>
        /// <param name="name">表示名 ("first last"); first_name matches a part of it</param>
        /// <param name="age">年齢 (raw text); a row without a number fails an age range</param>
        /// <param name="sex">性別コード</param>
        /// <param name="area">エリア名 (comma-separated)</param>
        public static bool IsMatch(RegisteredImgCond cond, string categoryName, string areaName,
            string name, string age, string sex, string remarks, string category, string area)
        {
            if (cond == null)
            {
                return true;
            }
            if (cond.first_name != null && !Contains(name, cond.first_name))
            {
                return false;
            }
            if (cond.age_min != null || cond.age_max != null)
            {
                int value;
                if (!int.TryParse(age, out value)
                    || (cond.age_min != null && value < cond.age_min)
                    || (cond.age_max != null && value > cond.age_max))
                {
                    return false;
                }
            }
            if (cond.sex != null && cond.sex.ToString() != sex)
            {
                return false;
            }
            if (cond.category != null && categoryName != category)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(cond.remarks) && !Contains(remarks, cond.remarks))
            {
                return false;
            }
            if (cond.area != null && !(area ?? string.Empty).Split(',').Contains(areaName))
            {
                return false;
            }
            return true;
        }

        private static bool Contains(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
