using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// Age/gender statistics report: the same statistics search as the waiting-time report
    /// (ReportPageViewBase), shown by age class and sex.
    /// </summary>
    public partial class AgeReportPageView : ReportPageViewBase
    {
        public AgeReportPageView()
        {
            InitializeComponent();
            SetReportControls(calendar, todayButton, uCCameraTreeView1, uCAgeSexCalControl, uCStatisticalReportPanel,
                              UCCameraTreeView.MODE_AGE_GENDER, ChartParameter.MODE_AGEANDGENDER);
        }
    }
}
