/*
 * Holds paging state for a tab: a decimal maximum page, a decimal current page value and a data
 * count kept as a string.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 005-001-003 共通部分
    /// </summary>
    public class TabCommonInfo
    {
        public TabCommonInfo()
        {
        }
        public decimal MaxPage { get; set; }
        public decimal CurrentPageValue { get; set; }
        public string DataCount { get; set; }
    }
}
