/*
 * Code-behind for a thumbnail-size slider control: the constructor loads the XAML layout and then
 * sets the data context to the settings object from CommonUtil.
 */
#region +Usings
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
#endregion

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCThumbSizeSlider.xaml の相互作用ロジック
    /// </summary>
    public partial class UCThumbSizeSlider : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCThumbSizeSlider()
        {
            InitializeComponent();
            // The context is set after InitializeComponent, so bindings in the markup resolve
            // against CommonUtil.SettingNotifyItem instead of this control.
            this.DataContext = CommonUtil.SettingNotifyItem;
        }
    }
}
