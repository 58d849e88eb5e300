/*
 * Searching window whose cancel button opens a UCDialog confirmation with OK and Cancel, tracks
 * whether that confirmation is open, and raises its own SearchCancelClick only when the user
 * confirms with OK. SearchDialogManager reads the public flag and the dialog field from the search
 * thread so that it can close the confirmation when the search ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCSearchDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class UCSearchDialog : Window
    {
        public UCDialog dialog;
        /// <summary>
        /// True while a confirmation is open; it is set before the confirmation is shown and
        /// cleared by either of its buttons.
        /// </summary>
        public Boolean IsSearchCanceldialogShown = false;

        public delegate void CancelOKClick();
        /// <summary>
        /// 中止クリック処理
        /// </summary>
        public event CancelOKClick SearchCancelClick;

        public UCSearchDialog()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {

            if (null != dialog)
            {
                dialog = null;
            }
            // A new confirmation is built on every click, with the OK and Cancel form.
            dialog = new UCDialog();
            dialog.AddMessage(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_066, true);
            dialog.SearchCancelClick += new CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCDialog.CancelOKClick(SearchCancelOK);
            dialog.SearchCancelCancel += new CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCDialog.CancelCancelClick(SearchCancelCancel);
            // Set before the modal ShowDialog, so the search thread sees it while the confirmation
            // blocks this thread.
            IsSearchCanceldialogShown = true;
            dialog.ShowDialog();
        }

        private void SearchCancelOK()
        {
            // The flag is cleared before the manager's cancel handler runs.
            IsSearchCanceldialogShown = false;
            if (SearchCancelClick != null)
            {
                SearchCancelClick();
            }
        }

        private void SearchCancelCancel()
        {
            IsSearchCanceldialogShown = false;
        }
    }
}
