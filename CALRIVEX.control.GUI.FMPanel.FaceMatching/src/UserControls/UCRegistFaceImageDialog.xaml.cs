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

        /// <summary>
        /// OK and cancel (Esc) both close the dialog; iBtnVal tells which.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                iBtnVal = sender == okButton ? 0 : 1;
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
