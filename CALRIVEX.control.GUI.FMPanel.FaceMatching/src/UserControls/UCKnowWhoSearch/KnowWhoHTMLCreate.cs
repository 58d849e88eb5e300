using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// 人物リスト詳細のHTML出力: the selected person with its details (and, when set, the search
    /// conditions) through KnowWhoOutputDialog, as UCFaceHTMLCreate does for the face search.
    /// </summary>
    public class KnowWhoHTMLCreate
    {
        /// <summary>
        /// The desktop is offered as the save folder only on the first output of the session.
        /// </summary>
        private static bool _sfdInitSetFlag = false;

        private readonly KnowWhoDetailsViewModel _objViewModel;

        public KnowWhoHTMLCreate(KnowWhoDetailsViewModel vm)
        {
            this._objViewModel = vm;
        }

        /// <summary>
        /// Asks for the file, then shows the progress until the output ends or is cancelled.
        /// </summary>
        public void HTMLOutput()
        {
            KnowWhoDetailsViewModel vm = this._objViewModel;
            KnowWhoOutputDialog dialog = new KnowWhoOutputDialog();
            try
            {
                // Language, date type, time type and summer time, in that order.
                dialog.BaseSetting = vm.BaseSetting;
                string dayFormat = DateTimeUtil.GetDateFormat(vm.DayType) + " " + DateTimeUtil.GetTimeFormat(vm.TimeType);
                if (dialog.OutputThread(vm.SelectedItem, vm.DtlData, vm.SearchInfo, vm.ServerInfo, vm.DataSetting, vm.DtlSetting,
                    vm.SearchSetting, dayFormat, ref _sfdInitSetFlag))
                {
                    CommonUtil.SetOpeLog(CommonUtil.OpeType.ExportPeople, string.Empty);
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
