/*
 * Builds the waiting-time report view and hands its calendar, today button, camera tree and report
 * controls to ReportPageViewBase, tagged with the waiting-time modes of the camera tree and the
 * chart.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Collections;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.ServiceModel;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    public partial class WaitingTimeReportPageView : ReportPageViewBase
    {
        public WaitingTimeReportPageView()
        {
            InitializeComponent();
            // SetReportControls runs after InitializeComponent because the controls it receives
            // are created there.
            SetReportControls(calendar, todayButton, uCCameraTreeView1, uCAgeSexCalControl, uCStatisticalReportPanel,
                              UCCameraTreeView.MODE_WAIT_TIME, UserControls.ChartParameter.MODE_WAITINGTIME);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// 検索条件エラーチェック
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベントパラメータ</param>
        private void SearchCondErrChk(object sender, EventArgs e)
        {
        }
    }
}
