using System;
using System.Windows;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 出力中ダイアログ: the progress window OutputDialogManager shows while an output runs; its
    /// Cancel asks for confirmation first.
    /// </summary>
    public partial class UCOutputDialog : Window
    {
        /// <summary>
        /// The confirmation dialog currently open, closed by OutputDialogManager when the output ends.
        /// </summary>
        public UCDialog dialog;
        /// <summary>
        /// True while the confirmation is open.
        /// </summary>
        public Boolean IsOutputCanceldialogShown = false;

        public delegate void CancelOKClick();
        /// <summary>
        /// 中止クリック処理 (the confirmation was answered OK)
        /// </summary>
        public event CancelOKClick OutputCancelClick;

        public UCOutputDialog()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            dialog = new UCDialog();
            dialog.AddMessage(Properties.Resources.STR_01_066, true);
            dialog.SearchCancelClick += new UCDialog.CancelOKClick(OutputCancelOK);
            dialog.SearchCancelCancel += new UCDialog.CancelCancelClick(OutputCancelCancel);
            IsOutputCanceldialogShown = true;
            dialog.ShowDialog();
        }

        private void OutputCancelOK()
        {
            IsOutputCanceldialogShown = false;
            if (OutputCancelClick != null)
            {
                OutputCancelClick();
            }
        }

        private void OutputCancelCancel()
        {
            IsOutputCanceldialogShown = false;
        }
    }
}
