/*
 * Code-behind for a user control whose only logic is the constructor call to InitializeComponent,
 * which builds the content defined in its XAML.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys; using System.Linq; using WF =
System.Windows; using WPF = System.Windows.Controls; using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    public partial class UCKnowWhoSearchInfoPanel : UserControl
    {
        public UCKnowWhoSearchInfoPanel()
        {
            InitializeComponent();
        }
    }
}
