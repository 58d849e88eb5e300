using System;
using System.Collections;
using System.Windows;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// Age/gender statistics report: the same statistics request as the waiting-time report,
    /// shown by age class and sex.
    /// </summary>
    public partial class AgeReportPageView : ReportPageViewBase, ISearchProcess
    {
        public AgeReportPageView()
        {
            InitializeComponent();
            SetReportCalendar(calendar, todayButton);
            uCStatisticalReportPanel.parentControl = this;
        }

        private IEngine Sdk { get; set; }

        private Genetec.Sdk.Workspace.Workspace Workspace { get; set; }

        /// <summary>
        /// Initialization; every failure, a null workspace included, is wrapped in FaceMatchingException.
        /// </summary>
        public void Initialize(Genetec.Sdk.Workspace.Workspace workspace)
        {
            try
            {
                if (workspace == null)
                {
                    throw new ArgumentNullException("workspace");
                }
                Workspace = workspace;
                Sdk = workspace.Sdk;
                uCCameraTreeView1.Initialize(this.Sdk, UCCameraTreeView.MODE_AGE_GENDER);
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        delegate void VoidDelegate(object data, ArrayList cameraList, IEngine sdk);
        delegate ArrayList ArrayListDelegate();
        delegate object ObjectDelegate();

        #region ISearchProcess
        /// <summary>
        /// Search, on SearchDialogManager's worker thread: controls are reached through the
        /// dispatcher.
        /// </summary>
        public object ExecProcess()
        {
            object data;
            try
            {
                BetweenThreadVariable.Initialize();
                Dispatcher dispatcher = this.Dispatcher;
                ArrayList cameraList = (ArrayList)(dispatcher.Invoke(new ArrayListDelegate(this.uCCameraTreeView1.GetSelectedCameraData)));
                BetweenThreadVariable.CheckException();
                FMUnit fmu = (FMUnit)(dispatcher.Invoke(new ObjectDelegate(this.uCCameraTreeView1.GetSelectedFMUnit)));
                BetweenThreadVariable.CheckException();
                ArrayList guidList = new ArrayList();
                foreach (TreeInfo tag in cameraList)
                {
                    guidList.Add(tag.guid);
                }
                string strDate = this.uCAgeSexCalControl.GetDate();
                string month = Convert.ToString(this.uCAgeSexCalControl.GetMonth());
                JsonUtil ju = new JsonUtil();
                string json = ju.CreateJsonForWaitTime(strDate.Substring(0, 10), month, guidList);
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_TIME_STATISTICS, fmu.IPAddr, fmu.Port);
                InterfaceHeader ih = new InterfaceHeader();
                data = ju.JsonToDynamicData(ju.PostJson(url, json, ih, false));
                // Communication error
                if (FaceMatchingConst.RES_NG == ih.XStatus[0])
                {
                    return FaceMatchingConst.RES_NG;
                }

                object[] sdkData = { data, cameraList, Sdk };
                this.uCStatisticalReportPanel.ReportKind = ChartParameter.MODE_AGEANDGENDER;
                this.uCStatisticalReportPanel.SelectDate = strDate;
                this.uCStatisticalReportPanel.SelectMonth = month;
                dispatcher.Invoke(new VoidDelegate(this.uCStatisticalReportPanel.DispPanel), sdkData);
                BetweenThreadVariable.CheckException();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            return data;
        }

        public void ResultDisp(object data)
        {
        }

        public void CompleteProcess()
        {
        }
        #endregion

        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SearchDialogManager searchDialog = new SearchDialogManager();
                searchDialog.SetProcess(this);
                searchDialog.ShowDialog();
                BetweenThreadVariable.CheckException();
                if (searchDialog.GetData() != null &&
                    searchDialog.GetData().GetType() == typeof(String) &&
                    FaceMatchingConst.RES_NG == (String)searchDialog.GetData())
                {
                    // Communication error dialog
                    UCDialog dialog = new UCDialog();
                    dialog.AddMessage(FaceMatching.Properties.Resources.STR_01_056, false);
                    dialog.AddMessage(FaceMatching.Properties.Resources.STR_01_057, false);
                    dialog.SetBtnName(FaceMatching.Properties.Resources.STR_01_045);
                    dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
