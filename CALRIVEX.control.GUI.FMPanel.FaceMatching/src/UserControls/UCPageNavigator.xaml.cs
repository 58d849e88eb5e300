/*
 * A page navigator control that shows "current/total" with a localized suffix, enables or disables
 * its previous and next buttons, and lets the user type a page number. User actions (the two
 * buttons, and Enter or focus loss in the text box) change the page through the private
 * CurrentPage setter, which clamps the value, refreshes the display and raises CurrentPageChanged.
 * The host calls SetTotalPage or SetCurrentPage instead; these clamp the same way and refresh, but
 * raise no event. The page is kept at 0 when there are no pages, and otherwise within
 * 1..TotalPage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCPageNavigator.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPageNavigator : UserControl
    {
        /// <summary>
        /// Total page count, written only by SetTotalPage; 0 means there are no pages.
        /// </summary>
        int _TotalPage = 0;
        public int TotalPage
        {
            get { return _TotalPage; }
        }

        /// <summary>
        /// Current page, always written together with a clamp against _TotalPage.
        /// </summary>
        int _CurrentPage = 0;
        public int CurrentPage
        {
            get
            {
                return _CurrentPage;
            }

            private set
            {
                // Clamp example: with TotalPage 5, a value of 7 becomes 5 and 0 or -1 becomes 1;
                // with TotalPage 0 any value becomes 0. A click past either edge therefore settles
                // on the same page, and the comparison below then skips both the refresh and the
                // event.
                int newVal = value;

                if (this.TotalPage == 0)
                {
                    newVal = 0;
                }
                else if (newVal > this.TotalPage)
                {
                    newVal = this.TotalPage;
                }
                else if (newVal < 1)
                {
                    newVal = 1;
                }

                // check current page is change?
                if (_CurrentPage != newVal)
                {
                    _CurrentPage = newVal;

                    // Refresh runs before the event, so subscribers see the label and buttons
                    // already updated.
                    Refresh();

                    RaiseEventCurrentPageChagned();
                }
            }
        }

        /// <summary>
        /// Raised only for changes made through the CurrentPage setter (buttons and text box);
        /// SetTotalPage and SetCurrentPage never raise it.
        /// </summary>
        public event EventHandler<PageNavigatorChangePageEventArgs> CurrentPageChanged;

        public UCPageNavigator()
        {
            InitializeComponent();
        }

        // ページ番号を変更後にラベルや矢印ボタンの表示を更新する。
        private void Refresh()
        {
            if (CurrentPage > TotalPage)
                CurrentPage = TotalPage;

            // Shows, for example, "3/10 " followed by the localized page word; with no pages it
            // reads "0/0".
            labelCurrentTotalPage.Content = CurrentPage.ToString() + "/" + TotalPage.ToString() + " " + Properties.Resources.STR_PAGENAVI_PAGE;

            // Enable the next page button if there is a later page.
            if (this.CurrentPage < this.TotalPage)
            {
                // With 0/0 neither this condition nor the previous-page condition holds, so both
                // buttons end up disabled.
                buttonJumpNextPage.IsEnabled = true;
            }
            else
            {
                buttonJumpNextPage.IsEnabled = false;
            }

            // Enable the previous page button if there is an earlier page.
            if (this.CurrentPage > 1)
            {
                buttonJumpPrevPage.IsEnabled = true;
            }
            else
            {
                buttonJumpPrevPage.IsEnabled = false;
            }
        }

        // ページ総数とページ番号を指定しながら更新する。
        public void SetTotalPage(int total, int current)
        {
            // The display is refreshed only if the total or the current page has changed.
            bool needRefresh = false;

            // Clamped like the CurrentPage setter, but no event is raised.
            // The display is refreshed afterwards.
            if (this._TotalPage != total)
            {
                // The total is stored before clamping, so current is checked against the new
                // total: SetTotalPage(3, 5) shows page 3, and SetTotalPage(0, 5) shows page 0.
                this._TotalPage = total;
                needRefresh = true;
            }

            if (_TotalPage == 0)
            {
                current = 0;
            }
            else if (current < 1)
            {
                current = 1;
            }
            else if (current > total)
            {
                current = total;
            }

            if (this._CurrentPage != current)
            {
                this._CurrentPage = current;
                needRefresh = true;
            }

            // Only the display is refreshed here; CurrentPageChanged is not raised.
            if (needRefresh)
            {
                Refresh();
            }
        }


        // 新しいページ番号を指定して表示更新する。 SetTotalPageの、ページ数部分だけ更新する場合に使う。
        public void SetCurrentPage(int current)
        {
            // The display is refreshed only if the current page has changed.
            bool needRefresh = false;


            // Clamps against the existing total: with 4 pages, SetCurrentPage(9) shows page 4 and
            // raises no event.
            if (this.TotalPage == 0)
            {
                current = 0;
            }
            else if (current > this.TotalPage)
            {
                current = this.TotalPage;
            }
            else if (current < 1)
            {
                current = 1;
            }

            if (this._CurrentPage != current)
            {
                this._CurrentPage = current;
                needRefresh = true;
            }

            if (needRefresh)
            {
                Refresh();
            }
        }

        // 新しいページ番号（文字列）を引数に持つテキストボックスから、内部ページ番号とテキストボックスの表示を更新する
        private void SetCurrentPageFromTextBox(TextBox tb)
        {
            // If TryParse fails (empty text, or a number beyond int range), the page falls back to
            // 1 in the else branch.
            int tmpCurrent = 1;

            if (int.TryParse(tb.Text, out tmpCurrent))
            {
                // Goes through the clamping setter, so typing 99 with 5 pages lands on page 5 and
                // raises the event if the page changed.
                CurrentPage = tmpCurrent;
            }
            else
            {
                // If it cannot be converted, use page 1.
                CurrentPage = 1;
            }

            // Writes the clamped value back into the box, so "99" becomes "5" and unparsable text
            // becomes "1".
            tb.Text = CurrentPage.ToString();
        }

        private void RaiseEventCurrentPageChagned()
        {
            // The args carry the page value after clamping.
            if (CurrentPageChanged != null)
                CurrentPageChanged.Invoke(this, new PageNavigatorChangePageEventArgs(this.CurrentPage));
        }

        // * Event handling
        // Initial display.

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The label and buttons get their first state here; the constructor only loads the
            // component.
            Refresh();
        }

        // Only digits can be entered in the page input text box.
        private void textboxCurrentPage_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each typed chunk must parse as an int, so a lone "-" or "+" is rejected; setting
            // Handled stops the text from reaching the box.
            bool isAllow = false;
            if (null != e)
            {
                int tmp = 0;
                if (int.TryParse(e.Text, out tmp))
                {
                    isAllow = true;
                }
                if (false == isAllow)
                {
                    e.Handled = true;
                }
            }
        }

        // Focus out.
        private void textboxCurrentPage_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box commits whatever was typed.
            TextBox tb = sender as TextBox;
            if (null != tb)
            {
                SetCurrentPageFromTextBox(tb);
            }
        }

        // A page is determined by pressing the enter key.
        private void textboxCurrentPage_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;

            // Only Enter commits; other keys pass through unchanged.
            if ((null != tb) && (null != e) && (e.Key == Key.Return))
            {
                SetCurrentPageFromTextBox(tb);
            }
        }

        private void buttonPageJump_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            if (null != bt)
            {
                if (bt == buttonJumpNextPage)
                {
                    // Increment and decrement go through the clamping setter, so the page stays
                    // within 1..TotalPage.
                    CurrentPage++;
                }
                else if (bt == buttonJumpPrevPage)
                {
                    CurrentPage--;
                }
            }
        }
    }

    public class PageNavigatorChangePageEventArgs : System.EventArgs
    {
        public PageNavigatorChangePageEventArgs(int page)
        {
            // Holds the page number after clamping.
            NewCurrentPage = page;
        }
        public int NewCurrentPage { get; set; }
    }
}
