using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// The person condition (two reference faces, gender, age range, similarity) of the face search page.
    /// UCPersonSerchView reads the fields and turns the combo texts into codes.
    /// </summary>
    public partial class UCSearchControl : ucDateTimeContain
    {
        /// <summary>Shown when no face is set</summary>
        private const string NO_FACE_IMAGE = "/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png";
        /// <summary>Combo text for no condition</summary>
        private const string NO_CONDITION = "-";

        #region Condition

        /// <summary>The first / second face is set</summary>
        public bool f1_flg = false;
        public bool f2_flg = false;

        /// <summary>URI of each face</summary>
        public string f1Uri;
        public string f2Uri;

        /// <summary>Face box of the first face</summary>
        public string face1_x;
        public string face1_y;
        public string face1_w;
        public string face1_h;
        /// <summary>Face box of the second face</summary>
        public string face2_x;
        public string face2_y;
        public string face2_w;
        public string face2_h;

        /// <summary>The lower age is above the upper one</summary>
        public bool err_flag = false;

        public bool IsFaceReg { get; set; }
        public bool IsFaceSearch { get; set; }

        #endregion

        /// <summary>Menus that clear a face</summary>
        public MenuItem menuDelete1 = new MenuItem();
        public MenuItem menuDelete2 = new MenuItem();

        /// <summary>
        /// Raised after an age change (err_flag is set by then)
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
        /// Clears the condition (both faces, gender, age range)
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
        /// Age range: wrong when both are set and the lower one comes after the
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
