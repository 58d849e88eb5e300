using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// 人物リスト一覧のHTML出力: every person of the shown result (and, when set, the search
    /// conditions) through KnowWhoListOutputDialog.
    /// </summary>
    public class KnowWhoListHTMLCreate
    {
        /// <summary>
        /// The desktop is offered as the save folder only on the first output of the session.
        /// </summary>
        private static bool _sfdInitSetFlag = false;

        private readonly KnowWhoSearchPageViewModel _objViewModel;

        public KnowWhoListHTMLCreate(KnowWhoSearchPageViewModel vm)
        {
            this._objViewModel = vm;
        }

        /// <summary>
        /// Asks for the file, then shows the progress until the output ends or is cancelled.
        /// </summary>
        public void HTMLOutput()
        {
            KnowWhoSearchPageViewModel vm = this._objViewModel;
            KnowWhoResultPanel result = vm.ResultPanel;
            KnowWhoListOutputDialog dialog = new KnowWhoListOutputDialog();
            try
            {
                // Language, date type, time type and summer time, in that order.
                dialog.BaseSetting = new int[] { vm.LangType, vm.DayType, vm.TimeType, vm.Summer };
                string dayFormat = DateTimeUtil.GetDateFormat(vm.DayType) + " " + DateTimeUtil.GetTimeFormat(vm.TimeType);
                if (dialog.OutputThread(result.KnowWhoDataList, result.SearchInfo, result.ServerInfo, result.DataSetting,
                    result.SearchSetting, dayFormat, ref _sfdInitSetFlag))
                {
                    CommonUtil.SetOpeLog(CommonUtil.OpeType.ExportList, string.Empty);
                    dialog.AddMessage(Properties.Resources.STR_OUTPUT_TITLE, 0, false);
                    dialog.ShowDialog();
                    // Closed while the output still runs: the output is cancelled.
                    if (dialog.OutputFlag)
                    {
                        dialog.buttonCancel_Click(null, null);
                    }
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }
    }
}
