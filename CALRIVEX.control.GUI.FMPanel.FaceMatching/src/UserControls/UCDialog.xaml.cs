/*
 * Modal message window that collects lines of text and shows either a single close button or an OK
 * and Cancel pair. OK closes the window and then raises SearchCancelClick; Cancel raises
 * SearchCancelCancel and then closes; the single button just closes. UCSearchDialog uses the OK
 * and Cancel form as its cancel confirmation.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCDialog.xaml の相互作用ロジック
    /// 中止処理だけはDialogを２つ生成してその連携をｓる
    /// </summary>
    public partial class UCDialog : Window
    {

        public delegate void CancelOKClick();
        /// <summary>
        /// 中止クリック処理
        /// </summary>
        public event CancelOKClick SearchCancelClick;

        public delegate void CancelCancelClick();
        /// <summary>
        /// 中止クリック処理
        /// </summary>
        public event CancelCancelClick SearchCancelCancel;

        /// <summary>
        /// Messages accumulate over every AddMessage call on one instance; nothing clears them.
        /// </summary>
        private StringBuilder dialogMsg = new StringBuilder();

        public UCDialog()
        {
            InitializeComponent();
        }


        /// <summary>
        /// メッセージ追加
        /// </summary>
        /// <param name="msg"></param>
        public void AddMessage(String msg, bool IsOkCancel = false)
        {
            try
            {
                // The first message is added as it is and each later one is preceded by a newline,
                // e.g. "1行目" then "2行目" shows two lines; an empty first message leaves the buffer
                // empty, so the next one also gets no newline.
                if (string.Empty.Equals(dialogMsg.ToString()))
                {
                    dialogMsg.Append(msg);
                }
                else
                {
                    dialogMsg.Append(Environment.NewLine);
                    dialogMsg.Append(msg);
                }

                // The last call decides the buttons: true shows OK and Cancel and hides button1,
                // and false does the reverse.
                if (IsOkCancel)
                {
                    buttonOK.Visibility = System.Windows.Visibility.Visible;
                    buttonCancel.Visibility = System.Windows.Visibility.Visible;
                    button1.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    button1.Visibility = System.Windows.Visibility.Visible;
                    buttonOK.Visibility = System.Windows.Visibility.Collapsed;
                    buttonCancel.Visibility = System.Windows.Visibility.Collapsed;
                }

                textBlock1.Text = dialogMsg.ToString();
            }
            catch (Exception e)
            {
                // Any failure is rethrown wrapped in FaceMatchingException.
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        /// The caption is set as a black TextBlock on button1, which shows only when the last
        /// AddMessage did not request OK and Cancel.
        /// </summary>
        public void SetBtnName(String msg)
        {
            TextBlock text = new TextBlock();
            text.Text = msg;
            text.Foreground = new SolidColorBrush(Colors.Black);
            button1.Content = text;
        }


        /// <summary>
        /// Lets the caller show or hide the exclamation icon.
        /// </summary>
        public void ExcIconVisibility(System.Windows.Visibility v) 
        {
            this.imgExcIcon.Visibility = v;
        }


        /// <summary>
        /// Closes without raising either event.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ダイアログ表⽰示からのキャンセル時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel subscribers run before the window closes.
            if (this.SearchCancelCancel != null)
            {
                this.SearchCancelCancel();
            }
            this.Close();
        }

        /// <summary>
        /// ダイアログからのOK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // The window is closed first, and the OK subscribers run afterwards within the same
            // click.
            this.Close();
            if (SearchCancelClick != null)
                SearchCancelClick();
        }
    }
}
