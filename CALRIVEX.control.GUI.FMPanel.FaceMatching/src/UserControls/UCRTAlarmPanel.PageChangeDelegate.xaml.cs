/*
 * Declares the handler signature that UCRTAlarmPanel uses for page-change clicks, following the
 * usual sender-plus-EventArgs pattern.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRTAlarmPanel.xaml 的互動邏輯
    /// </summary>    
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        #region Event Delegate

        /// <summary>
        /// Because it is nested, code outside the panel must refer to it as
        /// UCRTAlarmPanel.PageChangeClick.
        /// </summary>
        public delegate void PageChangeClick(object sender, EventArgs e);

        #endregion
    }
}
