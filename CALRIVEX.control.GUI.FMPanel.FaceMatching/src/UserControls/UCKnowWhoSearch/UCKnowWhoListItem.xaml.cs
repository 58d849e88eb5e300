/*
 * WPF list item control; its constructor builds the control's visual content from the paired XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// UCKnowWhoListItem.xaml 的互動邏輯
    /// </summary>
    public partial class UCKnowWhoListItem : UserControl
    {
        public UCKnowWhoListItem()
        {
            // Without this call, the elements declared in XAML are never created.
            InitializeComponent();

        }

    }
}
