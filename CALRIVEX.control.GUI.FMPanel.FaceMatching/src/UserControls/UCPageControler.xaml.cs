using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCPageControler.xaml の相互作用ロジック: the hit count and the page number / page count of
    /// a result panel whose server pages are numbered (before IF 6.1; UCPageControlerV61 is the
    /// section-paged one shown instead from 6.1 on).
    /// </summary>
    public partial class UCPageControler : UserControl
    {
        private decimal m_currentPageValue;
        private decimal m_maxPageValue;

        public UCPageControler()
        {
            InitializeComponent();
            IsEvent = true;
            Refresh();
        }

        /// <summary>ページ変更イベント (the page was changed by the user, or by code while IsEvent)</summary>
        public event EventHandler<EventArgs> CurrentPageValueChanged;

        /// <summary>
        /// False: the next change of CurrentPageValue is the program's own and raises no
        /// CurrentPageValueChanged; it is true again afterwards.
        /// </summary>
        public bool IsEvent { get; set; }

        /// <summary>現在ページ</summary>
        public decimal CurrentPageValue
        {
            get { return m_currentPageValue; }
            set
            {
                bool raise = IsEvent && value != m_currentPageValue;
                IsEvent = true;
                m_currentPageValue = value;
                Refresh();
                if (raise && CurrentPageValueChanged != null)
                {
                    CurrentPageValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>現在ページ (text)</summary>
        public string CurrentPage
        {
            get { return m_currentPageValue.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>最大ページ</summary>
        public decimal MaxPageValue
        {
            get { return m_maxPageValue; }
            set
            {
                m_maxPageValue = value;
                Refresh();
            }
        }

        /// <summary>表示クリア: no hits, no pages (no event).</summary>
        public void ClearPanel()
        {
            textDataCount.Content = "0";
            m_maxPageValue = 0;
            m_currentPageValue = 0;
            IsEvent = true;
            Refresh();
        }

        private void Refresh()
        {
            textCurrentPage.Text = CurrentPage;
            textMaxPage.Text = m_maxPageValue.ToString(CultureInfo.InvariantCulture);
            btnPrev.IsEnabled = m_currentPageValue > 1;
            btnNext.IsEnabled = m_currentPageValue < m_maxPageValue;
        }

        private void PageButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                decimal page = m_currentPageValue + (sender == btnNext ? 1 : -1);
                if (1 <= page && page <= m_maxPageValue)
                {
                    IsEvent = true;
                    CurrentPageValue = page;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
