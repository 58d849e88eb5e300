/*
 * Adds two nested delegate types to the partial alarm panel class, so code outside it names them
 * through the class, as in UCRTAlarmPanel.ContextMenuSelection.
 */
using A9EKM_SME_XT02;
using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.ControlAnalyze;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Core;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.DataTransfer;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Defines;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.NetWork;
using CALRIVEX.control.GUI.FMPanel.Genetec;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using Milestone.Plugins.FaceMatching.Common.ViewModels;
using MSUtil;
using System.Deployment.Application;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRTAlarmPanel.xaml に対する相互作用ロジック
    /// </summary>
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        /// <summary>
        /// Follows the sender plus event-arguments shape, so a method receiving a timeline icon
        /// context menu selection can be bound to it; it returns nothing.
        /// </summary>
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);

        /// <summary>
        /// Takes no arguments and returns nothing, so any method bound to it must get its data from
        /// state it can already reach.
        /// </summary>
        public delegate void CautionFaceSearchDelegate();
    }
}
