/*
 * Wraps an ethnicity combo box, turns the text of the picked item into a code string "0", "1" or
 * "2" held in the EthnicityCombo dependency property, and then raises EthnicityChanged. Selections
 * are acted on only while the drop-down is open, and listeners read the new code from
 * EthnicityCombo rather than from the event arguments.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 人種選択コントロール
    /// </summary>
    public partial class UCEthnicity : UserControl
    {
        #region dependencyProperty

        /// <summary>人種(表示値)</summary>
        public static readonly DependencyProperty EthnicityComboProperty =
            DependencyProperty.Register("EthnicityCombo", typeof(string), typeof(UCEthnicity),
            new UIPropertyMetadata("0"));

        public string EthnicityCombo
        {
            get
            {
                return (string)GetValue(EthnicityComboProperty);
            }
            set
            {
                SetValue(EthnicityComboProperty, value);
            }
        }

        #endregion dependencyProperty

        #region publicConst

        /// <summary>人種デフォルト値</summary>
        public const string ETHNICITYDEFAULT = null;

        #endregion  publicConst

        #region delegate

        public delegate void MySelectedEthnicityChangedHandler(object sender, RoutedPropertyChangedEventArgs<object> e);
        public event MySelectedEthnicityChangedHandler EthnicityChanged = null;

        #endregion delegate

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCEthnicity()
        {
            InitializeComponent();
            // Replaces the registered default "0" with null, so a new control reports no ethnicity
            // until the user picks one.
            this.EthnicityCombo = ETHNICITYDEFAULT;
        }

        /// <summary>
        /// デリゲートスロー
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected void EthnicityChangeThrow(RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (null != this.EthnicityChanged)
                {
                    this.EthnicityChanged(this, e);
                }

            }
            catch (Exception ex)
            {
                // A listener failure comes back as FaceMatchingException to the selection handler,
                // whose catch then deals with it.
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// 人種設定
        /// </summary>
        /// <param name="param">コンボボックス表示値</param>
        /// <returns>人種コード</returns>
        private string ConvComboboxData(string param)
        {
            string res = null;
            try
            {
                // Compares the displayed text against three resource strings in turn; text
                // matching none of them leaves res null, which then clears EthnicityCombo.
                if (Properties.Resources.STR_01_062 == param)
                {
                    res = "0";
                }
                else if (Properties.Resources.STR_01_063 == param)
                {
                    res = "1";
                }
                else if (Properties.Resources.STR_01_064 == param)
                {
                    res = "2";
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            return res;
        }

        /// <summary>
        /// 人種コンボボックス
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void EthnicityComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Changes made while the list is closed, such as setting SelectedItem from code,
                // neither update the property nor raise the event.
                if (EthnicityComboBox.IsDropDownOpen)
                {
                    // SelectedItem must be a ComboBoxItem with non-null Content, or the cast or
                    // ToString throws into the catch below.
                    this.EthnicityCombo = this.ConvComboboxData((((ComboBoxItem)EthnicityComboBox.SelectedItem).Content).ToString());
                    // Both old and new values are the sending combo box, not ethnicity codes.
                    this.EthnicityChangeThrow(new RoutedPropertyChangedEventArgs<object>(sender, sender));
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to ExceptionAfterProc and the event is marked handled instead
                // of being rethrown.
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
