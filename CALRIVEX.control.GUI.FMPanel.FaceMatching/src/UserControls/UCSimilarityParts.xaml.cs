/*
 * Filters and orders timeline icons against a similarity threshold and an optional ethnicity code,
 * and highlights whichever icon the user clicks. SimilarityChange returns a new ordered array and
 * does not modify the items it is given. Thumbnail_MouseDown keeps the current selection in a
 * private property, so only one icon at a time has the lime border.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System.Windows;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCSimilarityParts.xaml の相互作用ロジック
    /// </summary>
    public partial class UCSimilarityParts : UserControl
    {
        public UCTimeLineIcon[] DisplayItems { get; set; }

        public TabCommonInfo tabRelatedInfo { get; set; }

        public string guid { get; set; }

        public int tabIdx { get; set; }

        public bool searchedFlg { get; set; }

        private UCTimeLineIcon selectedIcon { get; set; }

        public UCSimilarityParts()
        {
            InitializeComponent();
        }

        public UCTimeLineIcon[] SimilarityChange(UCTimeLineIcon[] items, string similarity, string ethnicity)
        {
            IEnumerable<UCTimeLineIcon> sliderItems;

            try
            {
                // An icon whose similarity is "-" always passes the threshold. Scores are parsed
                // with the invariant culture, so a threshold of "0.80" keeps "0.85" and "-" but
                // drops "0.79". When an ethnicity is given, codes are compared as integers, so
                // "01" matches "1". Sorting maps "-" to double.MinValue to put those icons last,
                // and breaks ties by newest shotDate first.
                sliderItems = items.Where(data =>
                                        (ethnicity != null) ? ((data.Similarity == "-") || double.Parse(data.Similarity, CultureInfo.InvariantCulture) >= double.Parse(similarity, CultureInfo.InvariantCulture)) && (int.Parse(data.EthnicityCode) == int.Parse(ethnicity)) :
                                                                      (data.Similarity == "-") || double.Parse(data.Similarity, CultureInfo.InvariantCulture) >= double.Parse(similarity, CultureInfo.InvariantCulture))
                          .OrderByDescending(data => (data.Similarity == "-") ? double.MinValue : double.Parse(data.Similarity, CultureInfo.InvariantCulture))
                          .ThenByDescending(data => data.shotDate);
            }
            catch (Exception e)
            {
                FaceMatchingException sampleException = new FaceMatchingException(e);
                throw sampleException;
            }
            // The filter and sort run only when ToArray builds the array here.
            return sliderItems.ToArray();
        }

        public void Thumbnail_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                var selectIcon = (UCTimeLineIcon)sender;
                // There is no previous icon on the first click, so no border is reset then.
                if (selectedIcon != null)
                {
                    selectedIcon.boder.BorderBrush = new BrushConverter().ConvertFromString("#ff686868") as SolidColorBrush;
                }

                selectIcon.boder.BorderBrush = Brushes.Lime;
                selectedIcon = selectIcon;
            }
            catch (Exception err)
            {
                // A sender that is not a UCTimeLineIcon fails the cast and ends up here, and the
                // event is marked handled.
                ExceptionAfterProc.AfterProc(err);
                e.Handled = true;
            }
        }
    }
}
