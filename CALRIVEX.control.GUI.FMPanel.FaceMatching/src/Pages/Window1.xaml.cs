/*
 * Loads the markup for a plain window and adds no behavior beyond InitializeComponent.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }
    }
}
