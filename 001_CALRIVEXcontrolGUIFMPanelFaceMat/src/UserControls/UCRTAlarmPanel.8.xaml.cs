using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.ObjectBuilder;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Controller;
using VideoOS.Platform;
using A9EKM_SME_XT02.Functionality.View_SME.Motion.Competing;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRTAlarmPanel.xaml 的互動邏輯
    /// </summary>    
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        #region Event Delegate

        /// <summary>
        /// Handler shape for a double-click on a captured face image; the MouseButtonEventArgs
        /// carry which button was pressed and the click count.
        /// </summary>
        public delegate void ImageDoubleClick(object sender, MouseButtonEventArgs e);
        /// <summary>
        /// Handler shape for a result page change, carrying only plain EventArgs.
        /// </summary>
        public delegate void PageChangeClick(object sender, EventArgs e);

        #endregion
    }
}
