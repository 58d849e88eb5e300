/*
 * Shows the version of the assembly that holds this control: a click opens a message box owned by
 * the hosting window, and any failure goes to ExceptionAfterProc.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCGetVersionButton.xaml の相互作用ロジック: shows the plug-in's version.
    /// </summary>
    public partial class UCGetVersionButton : UserControl
    {
        public UCGetVersionButton()
        {
            InitializeComponent();
        }

        private void versionButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AssemblyName name = typeof(UCGetVersionButton).Assembly.GetName();
                // The assembly name is both the caption and the start of the text, which is
                // followed by its version.
                MessageBox.Show(Window.GetWindow(this), name.Name + " " + name.Version, name.Name);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
