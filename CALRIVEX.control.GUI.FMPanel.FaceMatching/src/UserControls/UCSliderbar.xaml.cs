/*
 * Maps a slider to a similarity threshold. The slider's Minimum comes from the search similarity
 * and its Maximum from SliderMaxValue. Every value change, whether dragged or made by the four
 * buttons, is formatted as "0.00" text and passed on through SimilarityChanged. Set SliderMaxValue
 * before SearchSimilarityValue, because the minimum is clamped against the maximum at the moment
 * it is set.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCSliderbar.xaml の相互作用ロジック: the similarity threshold of the result panels
    /// (0.00 to SliderMaxValue in steps of 0.01), shown as text.
    /// </summary>
    public partial class UCSliderbar : UserControl
    {
        /// <summary>ボタン1回の変化量</summary>
        private const double STEP = 0.01;

        /// <summary>
        /// Backing text of SliderSimilarity: the last value pushed through its setter, not a live
        /// read of the slider.
        /// </summary>
        private string m_sliderSimilarity = "0.00";

        public UCSliderbar()
        {
            InitializeComponent();
        }

        /// <summary>類似度変更イベント (the threshold moved)</summary>
        public event RoutedPropertyChangedEventHandler<object> SimilarityChanged;

        /// <summary>類似度 ("0.00" form), the threshold the panels filter with</summary>
        public string SliderSimilarity
        {
            get { return m_sliderSimilarity; }
            set
            {
                m_sliderSimilarity = value;
                SimularityText.Text = value;
            }
        }

        /// <summary>スライダー位置</summary>
        public double SliderCurrentValue
        {
            get { return SimilaritySlider.Value; }
            set { SimilaritySlider.Value = value; }
        }

        /// <summary>スライダー最大値</summary>
        public double SliderMaxValue
        {
            get { return SimilaritySlider.Maximum; }
            set { SimilaritySlider.Maximum = value; }
        }

        /// <summary>
        /// 検索時の類似度: results are at least this similar, so the slider starts there
        /// (null or no number: 0).
        /// </summary>
        public string SearchSimilarityValue
        {
            // Reads back the clamped minimum, so a set of null or "abc" later reads "0.00".
            get { return SimilaritySlider.Minimum.ToString("0.00", CultureInfo.InvariantCulture); }
            set
            {
                double min;
                if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out min))
                {
                    min = 0;
                }
                // Clamped to 0..Maximum: with Maximum 1, "-0.2" gives 0, "0.65" gives 0.65 and
                // "1.5" gives 1.
                SimilaritySlider.Minimum = Math.Min(Math.Max(0, min), SimilaritySlider.Maximum);
            }
        }

        private void SimilaritySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Invariant culture keeps the dot as the separator whatever the UI culture, so
                // this text has the same form that SearchSimilarityValue parses.
                SliderSimilarity = e.NewValue.ToString("0.00", CultureInfo.InvariantCulture);
                if (SimilarityChanged != null)
                {
                    SimilarityChanged(this, new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue));
                }
            }
            catch (Exception ex)
            {
                // The event is marked handled so that it goes no further once the failure has been
                // passed to ExceptionAfterProc.
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender == LowButton)
                {
                    SimilaritySlider.Value = SimilaritySlider.Minimum;
                }
                else if (sender == HighButton)
                {
                    SimilaritySlider.Value = SimilaritySlider.Maximum;
                }
                else
                {
                    // rounded to the step so the text and the filter agree
                    double value = Math.Round(SimilaritySlider.Value + (sender == UpButton ? STEP : -STEP), 2);
                    // Any sender other than UpButton steps down. Rounding removes the extra digits
                    // left by dragging: 0.734 plus 0.01 is 0.744, which rounds to 0.74. The clamp
                    // then keeps Up at a Maximum of 1.00 from reaching 1.01.
                    SimilaritySlider.Value = Math.Min(Math.Max(value, SimilaritySlider.Minimum), SimilaritySlider.Maximum);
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
