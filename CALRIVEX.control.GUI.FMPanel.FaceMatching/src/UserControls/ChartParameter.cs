using System.Collections.Generic;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// Display settings of a statistics report: the report kind, the aggregation shown, the
    /// selected day and the state of the chart buttons. The report page view holds one as
    /// ParentChartParam; the report panel copies it into the one its camera tabs share.
    /// </summary>
    public class ChartParameter
    {
        /// <summary>Age/gender report</summary>
        public const string MODE_AGEANDGENDER = "age_gender";
        /// <summary>Waiting-time report</summary>
        public const string MODE_WAITINGTIME = "elapsed_time";

        public ChartParameter(string reportKind, int chartKind, string selectDate, bool stackButtonMode)
        {
            this.ReportKind = reportKind;
            this.ChartKind = chartKind;
            this.SelectDate = selectDate;
            this.StackButtonMode = stackButtonMode;
        }

        /// <summary>Report kind (MODE_*)</summary>
        public string ReportKind { get; set; }

        /// <summary>Aggregation, in the report combo's order: 0 15 min, 1 30 min, 2 1 hour, 3 1 day, 4 day of week, 5 1 month</summary>
        public int ChartKind { get; set; }

        /// <summary>Day shown (yyyy/MM/dd)</summary>
        public string SelectDate { get; set; }

        /// <summary>Stacked counts (true) or ratio (false)</summary>
        public bool StackButtonMode { get; set; }

        /// <summary>By gender (true) or summed (false); the buttons start on gender with every sex shown</summary>
        public bool GenderButtonMode { get; set; } = true;

        public bool ManButtonMode { get; set; } = true;

        public bool WomenButtonMode { get; set; } = true;

        public bool UnknownButtonMode { get; set; } = true;

        /// <summary>Pie labels: 0 item name, 1 count, 2 ratio</summary>
        public int RatioChartKind { get; set; }

        /// <summary>Shown or hidden, per series (key of ChartParts.ColumnChartSet)</summary>
        public Dictionary<int, bool> VisibleKind { get; set; }

        /// <summary>True when the selected X point comes from a click on the column chart</summary>
        public bool ColumnChartFlg { get; set; }

        /// <summary>Selected X point (-1: none)</summary>
        public int SelectedXValueIndex { get; set; }

        /// <summary>X values of the column chart ("HH:mm", "MM/dd" or "yyyy/MM", as GraphUtil keys them)</summary>
        public string[] TotalXValues { get; set; }

        /// <summary>
        /// Title of the right pie chart: the column chart's X value at the index.
        /// </summary>
        public string GetPieRightLabel(int index)
        {
            return this.TotalXValues[index];
        }
    }
}
