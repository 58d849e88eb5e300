/*
 * Code-behind for a page-control user control that adds no logic of its own: the constructor only
 * loads the content defined in its XAML.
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
    /// UCPageControlerV61.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPageControlerV61 : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCPageControlerV61()
        {
            // InitializeComponent builds the controls declared in the XAML, so it must run before
            // any code touches them.
            InitializeComponent();
        }
    }
}
