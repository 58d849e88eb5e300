using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// What the statistics report pages (AgeReportPageView, WaitingTimeReportPageView) share with
    /// their UCStatisticalReportPanel and its UCStatisticalReportMain tabs: the chart settings kept
    /// across searches, the report calendar with its Today button, and the days that hold data;
    /// and the statistics search itself, which differs between the views only in the camera tree's
    /// mode and the report kind.
    /// </summary>
    public class ReportPageViewBase : UserControl, ISearchProcess
    {
        /// <summary>
        /// A day picked on the report calendar (SelectDate: yyyy/MM/dd).
        /// </summary>
        public delegate void CalenderDateSelectEventHandler(Object sender, SelectionChangedEventArgs e, string SelectDate);

        public event CalenderDateSelectEventHandler CalenderDateSelect;

        public event RoutedEventHandler TodayButtonClick;

        private Button m_todayButton;

        // The view's controls the search reads and fills, and what kind of report the view shows.
        private UCCameraTreeView uCCameraTreeView1;
        private UCAgeSexCalControl uCAgeSexCalControl;
        private UCStatisticalReportPanel uCStatisticalReportPanel;
        private int m_treeMode;
        private string m_reportKind;

        protected ReportPageViewBase()
        {
            // The report buttons start on 15 minutes, stacked, by gender, every sex shown, names.
            this.ParentChartParam = new ChartParameter(null, 0, null, true);
        }

        /// <summary>
        /// Chart settings the user chose last; new report tabs start from them.
        /// </summary>
        public ChartParameter ParentChartParam { get; set; }

        /// <summary>
        /// Days with data (yyyy/MM/dd) of the reports shown.
        /// </summary>
        public ArrayList CalendarDate { get; set; }

        public System.Windows.Controls.Calendar reportCalendar { get; private set; }

        /// <summary>
        /// Puts today's date on the Today button.
        /// </summary>
        public void SetTodayDateforTodayButton()
        {
            this.m_todayButton.Content = DateTime.Today.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Joins the view's controls (called once after InitializeComponent): the calendar and Today
        /// button, the camera tree (opened in treeMode, a UCCameraTreeView.MODE_*), the date
        /// control and the report panel (showing reportKind, a ChartParameter.MODE_*).
        /// </summary>
        protected void SetReportControls(System.Windows.Controls.Calendar calendar, Button today, UCCameraTreeView treeView,
                                         UCAgeSexCalControl calControl, UCStatisticalReportPanel reportPanel, int treeMode, string reportKind)
        {
            this.reportCalendar = calendar;
            this.m_todayButton = today;
            calendar.SelectedDatesChanged += ReportCalendar_SelectedDatesChanged;
            today.Click += TodayButton_Click;
            this.uCCameraTreeView1 = treeView;
            this.uCAgeSexCalControl = calControl;
            this.uCStatisticalReportPanel = reportPanel;
            this.m_treeMode = treeMode;
            this.m_reportKind = reportKind;
            reportPanel.parentControl = this;
        }

        private void ReportCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (a day without data) is no date to show.
            if (this.reportCalendar.SelectedDate != null && this.CalenderDateSelect != null)
            {
                this.CalenderDateSelect(sender, e, this.reportCalendar.SelectedDate.Value.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
            }
        }

        private void TodayButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.TodayButtonClick != null)
            {
                this.TodayButtonClick(sender, e);
            }
        }

        /// <summary>
        /// SDKインタフェース取得プロパティ
        /// </summary>
        private CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.IEngine Sdk
        {
            get;
            set;
        }

        private Genetec.Sdk.Workspace.Workspace Workspace
        {
            get;
            set;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="workspace">ワークスペースインスタンス</param>
        public void Initialize(Genetec.Sdk.Workspace.Workspace workspace)
        {
            // Every failure, including a null workspace, is wrapped in FaceMatchingException.
            try
            {
                if (workspace == null)
                {
                    throw new ArgumentNullException("workspace");
                }
                Workspace = workspace;
                Sdk = workspace.Sdk;

                // ツリービュー初期化
                uCCameraTreeView1.Initialize(this.Sdk, m_treeMode);
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        delegate void VoidDelegate(object data, ArrayList cameraList, IEngine sdk);
        delegate ArrayList ArrayListDelegate();
        delegate object ObjectDelegate();
        delegate string StringDelegate();

        #region ISearchProcessメソッド
        /// <summary>
        /// 検索処理実行
        /// </summary>
        public object ExecProcess()
        {
            // Runs on a worker thread started by SearchDialogManager, so every control access goes
            // through the dispatcher, followed by a check for an exception stored by the UI
            // thread.
            object data;
            try
            {
                BetweenThreadVariable.Initialize();
                Dispatcher dispatcher = this.Dispatcher;
                // カメラ取得
                ArrayList cameraList = (ArrayList)(dispatcher.Invoke(new ArrayListDelegate(this.uCCameraTreeView1.GetSelectedCameraData)));
                BetweenThreadVariable.CheckException();
                // 検索対象顔認証
                FMUnit fmu = (FMUnit)(dispatcher.Invoke(new ObjectDelegate(this.uCCameraTreeView1.GetSelectedFMUnit)));
                BetweenThreadVariable.CheckException();
                ArrayList guidList = new ArrayList();
                foreach (TreeInfo tag in cameraList)
                {
                    guidList.Add(tag.guid);
                }
                // １日分データ取得
                string strDate = this.uCAgeSexCalControl.GetDate();
                // Keeps the first 10 characters of the date string, so GetDate must return at
                // least that many.
                string calcDate = strDate.Substring(
                                                        0,10);
                string month = Convert.ToString(this.uCAgeSexCalControl.GetMonth());
                JsonUtil ju = new JsonUtil();
                string json = ju.CreateJsonForWaitTime(calcDate, month, guidList);
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_TIME_STATISTICS, fmu.IPAddr, fmu.Port);
                InterfaceHeader ih = new InterfaceHeader();
                data = ju.JsonToDynamicData(ju.PostJson(url, json, ih, false));
                // 通信エラー
                if (FaceMatchingConst.RES_NG == ih.XStatus[0])
                {
                    return FaceMatchingConst.RES_NG;
                }

                object[] sdkData = { data, cameraList, Sdk };
                // These properties are set from the worker thread before DispPanel is called on
                // the UI thread.
                this.uCStatisticalReportPanel.ReportKind = m_reportKind;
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

        /// <summary>
        /// 検索結果表示処理
        /// </summary>
        /// <param name="data">検索結果</param>
        public void ResultDisp(object data)
        {
            
        }

        /// <summary>
        /// 検索プロセス完了時処理
        /// </summary>
        public void CompleteProcess()
        {
        }

        #endregion

        /// <summary>
        /// 検索ボタン押下時
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベントパラメータ</param>
        protected void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SearchDialogManager searchDialog = new SearchDialogManager();
                searchDialog.SetProcess(this);
                searchDialog.ShowDialog();
                BetweenThreadVariable.CheckException();
                // Only a string result equal to RES_NG counts as a communication error; any other
                // result is left to the report panel.
                if (searchDialog.GetData() != null &&
                    searchDialog.GetData().GetType() == typeof(String) &&
                    FaceMatchingConst.RES_NG == (String)searchDialog.GetData())
                {
                    // 通信異常ダイアログ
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
                // Marks the click handled after reporting, so the exception is not raised further.
                e.Handled = true;
            }
        }
    }
}
