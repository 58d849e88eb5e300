/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public partial class UCKnowWhoResultPanel : UserControl
    {
        #region

        public UCKnowWhoResultPanel()
        {
            InitializeComponent();
        }

        #endregion
    }
}
