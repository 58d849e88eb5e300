using System;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 登録内容クリアの確認ダイアログ
    /// </summary>
    public partial class UCRegistFaceImageDialog : Window
    {
        /// <summary>
        /// 押されたボタン: 0 OK (clear), 1 cancel or closed
        /// </summary>
        public int iBtnVal { get; private set; }

        public UCRegistFaceImageDialog()
        {
            InitializeComponent();
            iBtnVal = 1;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                iBtnVal = 0;
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                iBtnVal = 1;
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
