using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 人物検索条件 (two reference faces, gender, age range, similarity) of the face search page.
    /// UCPersonSerchView reads the fields and turns the combo texts into codes.
    /// </summary>
    public partial class UCSearchControl : ucDateTimeContain
    {
        /// <summary>顔画像なしの表示</summary>
        private const string NO_FACE_IMAGE = "/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png";
        /// <summary>条件なしのコンボ表示</summary>
        private const string NO_CONDITION = "-";

        #region 検索条件

        /// <summary>1枚目・2枚目の顔画像が設定されている</summary>
        public bool f1_flg = false;
        public bool f2_flg = false;

        /// <summary>顔画像のURI</summary>
        public string f1Uri;
        public string f2Uri;

        /// <summary>1枚目の顔画像の顔領域</summary>
        public string face1_x;
        public string face1_y;
        public string face1_w;
        public string face1_h;
        /// <summary>2枚目の顔画像の顔領域</summary>
        public string face2_x;
        public string face2_y;
        public string face2_w;
        public string face2_h;

        /// <summary>年齢の下限が上限を超えている</summary>
        public bool err_flag = false;

        public bool IsFaceReg { get; set; }
        public bool IsFaceSearch { get; set; }

        #endregion

        /// <summary>顔画像の削除メニュー</summary>
        public MenuItem menuDelete1 = new MenuItem();
        public MenuItem menuDelete2 = new MenuItem();

        /// <summary>
        /// 年齢の指定を確認した後 (err_flag is set by then)
        /// </summary>
        public event SelectionChangedEventHandler SearchControlAgeCheckEvent;

        public UCSearchControl()
        {
            try
            {
                InitializeComponent();

                menuDelete1.Header = Properties.Resources.STR_01_073;
                menuDelete2.Header = Properties.Resources.STR_01_073;
                menuDelete1.Click += new RoutedEventHandler(Context1_Delete_Click);
                menuDelete2.Click += new RoutedEventHandler(Context2_Delete_Click);
                face1.ContextMenu = new ContextMenu();
                face1.ContextMenu.Items.Add(menuDelete1);
                face2.ContextMenu = new ContextMenu();
                face2.ContextMenu.Items.Add(menuDelete2);

                // The texts are the ones UCPersonSerchView maps to codes; "-" maps to no condition.
                sex.Items.Add(NO_CONDITION);
                sex.Items.Add(Properties.Resources.STR_01_046);
                sex.Items.Add(Properties.Resources.STR_01_047);
                ageMin.Items.Add(NO_CONDITION);
                ageMax.Items.Add(NO_CONDITION);
                foreach (string key in new[] { ParameterInfo.KEY2_1, ParameterInfo.KEY2_2, ParameterInfo.KEY2_3,
                                               ParameterInfo.KEY2_4, ParameterInfo.KEY2_5, ParameterInfo.KEY2_6 })
                {
                    string age = ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGE_CODE, key);
                    ageMin.Items.Add(age);
                    ageMax.Items.Add(age);
                }

                ClearSearchCondition();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 検索条件をクリアする (both faces, gender, age range)
        /// </summary>
        public void ClearSearchCondition()
        {
            try
            {
                DeleteImg1();
                DeleteImg2();
                sex.SelectedIndex = 0;
                ageMin.SelectedIndex = 0;
                ageMax.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        private void DeleteImg1()
        {
            _img1.Source = new BitmapImage(new Uri(NO_FACE_IMAGE, UriKind.Relative));
            f1Uri = null;
            f1_flg = false;
            face1_x = face1_y = face1_w = face1_h = null;
            menuDelete1.IsEnabled = false;
        }

        private void DeleteImg2()
        {
            _img2.Source = new BitmapImage(new Uri(NO_FACE_IMAGE, UriKind.Relative));
            f2Uri = null;
            f2_flg = false;
            face2_x = face2_y = face2_w = face2_h = null;
            menuDelete2.IsEnabled = false;
        }

        private void Context1_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DeleteImg1();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void Context2_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DeleteImg2();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 年齢の下限・上限: the range is wrong when both are set and the lower one comes after the
        /// upper one in the list.
        /// </summary>
        private void Age_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                err_flag = ageMin.SelectedIndex > 0 && ageMax.SelectedIndex > 0 && ageMin.SelectedIndex > ageMax.SelectedIndex;
                if (SearchControlAgeCheckEvent != null)
                {
                    SearchControlAgeCheckEvent(sender, e);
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
