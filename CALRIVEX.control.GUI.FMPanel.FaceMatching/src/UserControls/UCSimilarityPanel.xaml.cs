using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// Result list of the similarity search: the found faces as icons, filtered by the similarity slider and the
    /// ethnicity, with the page controls and the HTML output of what is shown.
    /// </summary>
    public partial class UCSimilarityPanel : ucDateTimeContain
    {
        /// <summary>Text rows height (as UCTimelinePanel)</summary>
        private const int HTEXT_ROWS_HEIGHT = 27;

        /// <summary>The search result of each icon</summary>
        private Dictionary<UCTimeLineIcon, ThumbnailObjectClass> iconData = new Dictionary<UCTimeLineIcon, ThumbnailObjectClass>();

        /// <summary>Order by similarity (a search with a reference face); else newest first</summary>
        private bool sortBySimilarity;

        /// <summary>A search has been shown</summary>
        public bool searchedFlg { get; set; }

        /// <summary>The results shown (display order; null when none), used by the HTML output</summary>
        public ThumbnailObjectClass[] toData { get; private set; }

        /// <summary>V6.1 next / previous page (the buttons of uCPageControlerV61)</summary>
        public event RoutedEventHandler BtnPageNextClick;
        public event RoutedEventHandler BtnPagePrevClick;

        /// <summary>The icons' context menu</summary>
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);
        public event ContextMenuSelection ThisFaceClickEvent;
        public event ContextMenuSelection ThisFaceTo1ClickEvent;
        public event ContextMenuSelection ThisFaceTo2ClickEvent;
        public event ContextMenuSelection ThisTimePlayClickEvent;

        public UCSimilarityPanel()
        {
            InitializeComponent();
            this.searchedFlg = false;
            this.uCPageControlerV61.btnPageNext.Click += (s, e) => { if (BtnPageNextClick != null) BtnPageNextClick(s, e); };
            this.uCPageControlerV61.btnPagePrev.Click += (s, e) => { if (BtnPagePrevClick != null) BtnPagePrevClick(s, e); };
        }

        /// <summary>
        /// Date and time format (also the HTML output's)
        /// </summary>
        public override void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            this.uCFaceHTMLCreate1.SetDayFormat(dayType, timeType);
        }

        /// <summary>
        /// Shows a search result
        /// </summary>
        /// <param name="ItemDataList">the found faces (null: none)</param>
        /// <param name="CameraList">the cameras searched</param>
        /// <param name="sortBySimilarity">order by similarity</param>
        public void DispPanel(ThumbnailObjectClass[] ItemDataList, SimilarityCameraListObj[] CameraList, bool sortBySimilarity)
        {
            try
            {
                this.sortBySimilarity = sortBySimilarity;
                this.uCSimilarityParts1.ThumbnailList.ItemsSource = null;
                this.iconData.Clear();

                List<UCTimeLineIcon> icons = new List<UCTimeLineIcon>();
                if (ItemDataList != null)
                {
                    foreach (ThumbnailObjectClass o in ItemDataList)
                    {
                        UCTimeLineIcon icon = CreateIcon(o);
                        iconData.Add(icon, o);
                        icons.Add(icon);
                    }
                }
                this.uCSimilarityParts1.DisplayItems = icons.ToArray();
                ShowItems();

                // Page controls (as UCTimelinePanel: 256 items a page)
                string setDataCount = "0";
                string setPageNum = "0";
                if (ItemDataList != null && ItemDataList.Length > 0)
                {
                    setDataCount = ItemDataList[0].s_data_count;
                    setPageNum = ItemDataList[0].PageNum;
                }
                this.uCPageControler1.textDataCount.Content = setDataCount;
                this.uCPageControler1.MaxPageValue = Math.Ceiling(decimal.Parse(setDataCount) / PageControlManage.PAGE_DATA_NO);
                this.uCPageControler1.IsEvent = false;
                this.uCPageControler1.CurrentPageValue = decimal.Parse(setPageNum);

                this.searchedFlg = true;
            }
            catch (Exception ex)
            {
                // Stored for BetweenThreadVariable.CheckException, which the callers run after
                // this call.
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// Slider or ethnicity changed: shows the icons that pass the new filter.
        /// </summary>
        public void uCSliderbar1_SimilarityChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (this.uCSimilarityParts1.DisplayItems != null)
                {
                    ShowItems();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                if (e != null)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shows the icons that pass the similarity and ethnicity filter, and updates toData
        /// </summary>
        private void ShowItems()
        {
            UCTimeLineIcon[] shown = this.uCSimilarityParts1.SimilarityChange(this.uCSimilarityParts1.DisplayItems,
                this.uCSliderbar1.SliderSimilarity, this.uCEthnicity.EthnicityCombo);
            if (!this.sortBySimilarity)
            {
                shown = shown.OrderByDescending(data => data.shotDate).ToArray();
            }
            this.uCSimilarityParts1.ThumbnailList.ItemsSource = shown;
            this.toData = (shown.Length > 0) ? shown.Select(icon => iconData[icon]).ToArray() : null;
        }

        /// <summary>
        /// Makes the icon of one found face (its data set as UCTimelinePanel.CreateThumbnail does)
        /// </summary>
        private UCTimeLineIcon CreateIcon(ThumbnailObjectClass o)
        {
            UCTimeLineIcon icon = new UCTimeLineIcon();
            icon.Width = CommonUtil.GetCurPicWidth();
            icon.Height = CommonUtil.GetCurPicHeight(HTEXT_ROWS_HEIGHT);

            icon.SetThumbnailData(o, false, this.GetDateFormat(), this.GetTimeFormat());
            icon.SimilarityLabel.Visibility = Visibility.Visible;
            icon.lbl_SimDummy.Visibility = Visibility.Collapsed;
            icon.SetFaceToAlamEnable(false);

            icon.MouseDown += this.uCSimilarityParts1.Thumbnail_MouseDown;
            icon.ThisFaceClickEvent += (s, e) => { if (ThisFaceClickEvent != null) ThisFaceClickEvent(s, e); };
            icon.ThisFaceTo1ClickEvent += (s, e) => { if (ThisFaceTo1ClickEvent != null) ThisFaceTo1ClickEvent(s, e); };
            icon.ThisFaceTo2ClickEvent += (s, e) => { if (ThisFaceTo2ClickEvent != null) ThisFaceTo2ClickEvent(s, e); };
            icon.ThisTimePlayClickEvent += (s, e) => { if (ThisTimePlayClickEvent != null) ThisTimePlayClickEvent(s, e); };
            return icon;
        }
    }
}
