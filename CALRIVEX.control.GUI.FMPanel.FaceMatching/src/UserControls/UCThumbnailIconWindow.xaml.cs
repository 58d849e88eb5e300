/*
 * A window showing one thumbnail with its similarity, gender, age, ethnicity and time, closed by
 * its close button. The detailed constructor builds the UI, then copies each value into its named
 * element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCThumbnailIconWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UCThumbnailIconWindow : Window
    {
        /// <summary>
        /// コンストラクタ：デフォルト
        /// </summary>
        public UCThumbnailIconWindow()
        {
            // Leaves the image and texts as the XAML defines them.
            InitializeComponent();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pThumbnail">サムネイル</param>
        /// <param name="pSimilarity">類似度</param>
        /// <param name="pGender">性別</param>
        /// <param name="pAge">年齢</param>
        /// <param name="pEthnicity">人種</param>
        /// <param name="pDateTime">時刻</param>
        public UCThumbnailIconWindow(BitmapImage pThumbnail
            , string pSimilarity, string pGender, string pAge, string pEthnicity, string pDateTime)
        {
            // Any failure while loading the XAML or setting fields is rethrown wrapped in
            // FaceMatchingException, so callers handle one exception type.
            try
            {
                InitializeComponent();
                // Values arrive as ready-made strings and are shown as given, without parsing or
                // checks; a null bitmap leaves the image empty.
                this.imgThumbnail.Source = pThumbnail;
                this.txtSimilarity.Text = pSimilarity;
                this.txtGender.Text = pGender;
                this.txtAge.Text = pAge;
                this.txtEthnicity.Text = pEthnicity;
                this.txtDateTime.Text = pDateTime;
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the window; no result is passed back to the caller.
            this.Close();
        }
    }
}
