/*
 * Lays out face-match thumbnails as a timeline grid, with one row per camera and one column group
 * per timestamp key. CreateThumbnail turns ThumbnailObjectClass records into UCTimeLineIcon
 * controls and keeps them in saveDataList. DispPanel filters those icons with
 * GetSimilarityChangeData, builds the camera title column, the padded per-camera rows and a single
 * header strip of time labels, and binds them to uCTimelineParts1. DispPanel reads saveDataList,
 * so CreateThumbnail must run first, or DispPanel must be called with flg true. Later calls
 * restyle the existing controls in place: SetDayFormat rewrites dates, SimilarityVisibleSetting
 * toggles similarity labels and SetPicSize resizes cells. Context-menu, paging and registration
 * events from child controls are raised again as this panel's own events or delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using System.ComponentModel;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCTimelinePanel.xaml の相互作用ロジック
    /// </summary>
    public partial class UCTimelinePanel : ucDateTimeContain
    {
        /// <summary>
        /// HTEXT高さ
        /// </summary>
        private const int HTEXT_ROWS_HEIGHT = 27;

        /// <summary>
        /// BackGroundColor White
        /// </summary>
        private readonly SolidColorBrush brushWhite = new SolidColorBrush(Colors.White);

        /// <summary>
        /// 間隔0
        /// </summary>
        private readonly Thickness thickness0 = new Thickness(0);

        /// <summary>
        /// 間隔1
        /// </summary>
        private readonly Thickness thickness1 = new Thickness(1);

        /// <summary>
        /// Border Color Gray
        /// </summary>
        private readonly SolidColorBrush brushBorder = new BrushConverter().ConvertFromString("#FF646264") as SolidColorBrush;

        /// <summary>
        /// Border Color Gray
        /// </summary>
        private readonly SolidColorBrush brushThumbBorder = new BrushConverter().ConvertFromString("#ff686868") as SolidColorBrush;

        /// <summary>
        /// バック色(選択)
        /// </summary>
        private readonly SolidColorBrush lblBackBrushTrue = new BrushConverter().ConvertFromString("#FF333133") as SolidColorBrush;

        /// <summary>
        /// バック色(非選択)
        /// </summary>
        private readonly SolidColorBrush lblBackBrushFalse = new BrushConverter().ConvertFromString("#FF202020") as SolidColorBrush;

        /// <summary>
        /// Thubmnailオリジナルデータ
        /// </summary>
        private ThumbnailObjectClass[] orgItemDataList;

        /// <summary>
        /// カメラオリジナルデータ
        /// </summary>
        private SimilarityCameraListObj[] orgCameraList;

        /// <summary>
        /// 表示データ
        /// </summary>
        private UCTimeLineIcon[] nowDispItemDataList;

        /// <summary>
        /// AlarmSearch利用フラグ
        /// </summary>
        private bool m_useAlarmSearch;

        /// <summary>
        /// UCTimeLineIcon退避用ArrayList
        /// </summary>
        private ArrayList saveDataList = null;

        /// <summary>
        /// カメラ選択、ズーム、枚数コンボボックス変更後の顔検索デリゲート
        /// </summary>
        public CautionFaceSearchDelegate CautionFaceSearch;

        /// <summary>
        /// Delegate for face search after Camera selection, zoom or picNum comboChanged
        /// </summary>
        public delegate void CautionFaceSearchDelegate();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCTimelinePanel()
        {
            // Creates the named child controls from XAML, so it must run before any of them are
            // wired below.
            this.InitializeComponent();

            // Page number changes on the page controller are raised again as PageChangeClickEvent.
            this.uCPageControler1.CurrentPageValueChanged += uCPageControler1_CurrentPageValueChanged;
            // The lambdas look up BtnPageNextClick and BtnPagePrevClick at click time, so handlers
            // attached after construction still receive the clicks.
            this.uCPageControlerV61.btnPageNext.Click += (s, e) => { if (BtnPageNextClick != null) BtnPageNextClick(s, e); };
            this.uCPageControlerV61.btnPagePrev.Click += (s, e) => { if (BtnPagePrevClick != null) BtnPagePrevClick(s, e); };
            this.searchedFlg = false;

            // Listens to the shared settings object so that a thumbnail size change
            // (ThumbSlideValue) resizes this grid through SetPicSize.
            CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.CommonUtil.SettingNotifyItem.PropertyChanged
                += new PropertyChangedEventHandler(SettingNotifyItem_PropertyChanged);
        }

        /// <summary>
        /// マウスダウンしたアイコン
        /// </summary>
        private UCTimeLineIcon selectedIcon{ get; set; }

        /// <summary>
        /// FaceRegistボタンを表示するか
        /// </summary>
        public bool IsFaceReg{ get; set; }

        /// <summary>
        /// FaceSearchボタンを表示するか
        /// </summary>
        public bool IsFaceSearch { get; set; }

        /// <summary>
        /// 検索実行フラグ
        /// </summary>
        public bool searchedFlg { get; set; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="fUseAlarmSearch">AlarmSearch利用フラグ</param>
        public void Initialize(bool fUseAlarmSearch)
        {
            try
            {
                // Stored for later calls: CreateThumbnail, SimilarityVisibleSetting and each
                // icon's SetThumbnailData branch on it.
                m_useAlarmSearch = fUseAlarmSearch;

                if (m_useAlarmSearch)
                {
                    // In alarm-search mode the slider is hidden and its threshold is forced to
                    // "0.00", so GetSimilarityChangeData lets through every icon whose similarity
                    // parses to at least zero.
                    this.uCSliderbar1.Visibility = System.Windows.Visibility.Hidden;
                    this.uCSliderbar1.SliderSimilarity = "0.00";
                    this.uCSliderbar1.SimilaritySlider.Value = 0;
                }
            }
            catch (Exception fe)
            {
                // Any failure is wrapped in FaceMatchingException for the caller.
                throw new FaceMatchingException(fe);
            }
        }

        /// <summary>
        /// 日付・時間表示形式設定
        /// </summary>
        /// <param name="dayType">日付表示方法</param>
        /// <param name="timeType">時刻表示方法</param>
        public new void SetDayFormat(int dayType, int timeType)
        {
            // Declared with new, so a call made through a ucDateTimeContain reference runs only
            // the base method and skips the refresh below.
            base.SetDayFormat(dayType, timeType);
            // Re-renders header labels and icons that already exist, using the formats just set.
            this.SetListDateTimeFormat();
        }


        /// <summary>
        /// UCTimeLineIconのDate、Timeを更新する
        /// </summary>
        private void SetListDateTimeFormat()
        {
            // Headerのみ
            try
            {
                // The header exists only after DispPanel has run; before that, only the icons are
                // updated.
                if (this.uCTimelineParts1.HeaderList.ItemsSource != null)
                {
                    var headerList = (ArrayList)this.uCTimelineParts1.HeaderList.ItemsSource;

                    // DispPanel puts at most one StackPanel in the header list, holding header
                    // labels and blank filler labels.
                    foreach (StackPanel list in headerList)
                    {
                        for (int cnt = 0; cnt < list.Children.Count; cnt++)
                        {
                            if (list.Children[cnt] is Label)
                            {
                                Label obj = (Label)list.Children[cnt];
                                // Only labels made by CreateHeadLabel carry this name and a Tag;
                                // the blank labels from CreateDummyLabel are unnamed and skipped.
                                if (obj.Name == "lbl_Header")
                                {
                                    // The Tag holds {DateTime, dateFlg}, so the text is rebuilt
                                    // from the stored time instead of parsing the displayed
                                    // content.
                                    object[] tmpArry = (object[])obj.Tag;
                                    DateTime OrgSetDate = (DateTime)(tmpArry[0]);
                                    string tmpDate;
                                    // dateFlg is false when the column shares its yyyyMMdd prefix
                                    // with the column before it, so the date line stays blank and
                                    // only the time changes format.
                                    if ((bool)tmpArry[1])
                                    {
                                        tmpDate = OrgSetDate.ToString(GetDateFormat(), CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        tmpDate = "";
                                    }

                                    var tmpTime = OrgSetDate.ToString(GetTimeFormat(), CultureInfo.InvariantCulture);

                                    // Same two-line layout as CreateHeadLabel: date line, newline,
                                    // time line.
                                    obj.Content = tmpDate + "\n" + tmpTime;
                                }
                            }
                        }
                    }
                    this.uCTimelineParts1.HeaderList.ItemsSource = headerList;
                }

                // All built icons are reformatted, including those currently filtered out, so they
                // show the current format if a later slider change brings them back.
                if (this.saveDataList != null)
                {
                    try
                    {
                        // A failure on one icon silently ends the loop, and the icons after it
                        // keep their old text.
                        foreach (var uctle in this.saveDataList)
                        {
                            var ucTimeLine = (UCTimeLineIcon) uctle;

                            // Each icon keeps its shot time in d_shotDate, so its date and time
                            // strings can be rebuilt in any format.
                            ucTimeLine.GetDate =
                                ucTimeLine.d_shotDate.ToString(GetDateFormat(), CultureInfo.InvariantCulture);

                            ucTimeLine.GetTime =
                                ucTimeLine.d_shotDate.ToString(GetTimeFormat(), CultureInfo.InvariantCulture);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception fe)
            {
                throw new FaceMatchingException(fe);
            }
        }


        /// <summary>
        /// SimilarityVisibleSetting-設定に基づきサムネイル上類似度表示を制御
        /// </summary>
        public void SimilarityVisibleSetting()
        {
            // Outside alarm-search mode this method changes nothing; similarity labels stay as
            // CreateThumbnail set them.
            if (m_useAlarmSearch)
            {
                // 類似度表示切替えフラグを取得する。
                var xcResult = CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.XmlConfig
                    .GetXmlConfigInfo(CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.XmlConfig.SETTING_SIMILARITYVISIBLE);

                // The setting is compared with the exact string "False" (bool.ToString output), so
                // any other value, including a differently cased one, takes the show branch.
                if (xcResult == false.ToString())
                {
                    // 類似度表示切替えフラグがFalseの場合、
                    // スライダーを非表示にし、サムネイル上の類似度を非表示にする。
                    this.uCSliderbar1.Visibility = System.Windows.Visibility.Hidden;
                    // Both branches keep the slider hidden with a zero threshold; they differ only
                    // in which of the two similarity labels each icon shows.
                    this.uCSliderbar1.SliderSimilarity = "0.00";
                    this.uCSliderbar1.SimilaritySlider.Value = 0;

                    if (this.saveDataList != null)
                    {
                        try
                        {
                            foreach (var uctle in this.saveDataList)
                            {
                                var ucTimeLine = (UCTimeLineIcon)uctle;

                                // SimilarityLabel and lbl_SimDummy are always set opposite each
                                // other, so exactly one of them is visible on each icon.
                                ucTimeLine.SimilarityLabel.Visibility = System.Windows.Visibility.Collapsed;
                                ucTimeLine.lbl_SimDummy.Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // 類似度表示切替えフラグがTrueの場合、
                    // スライダーを非表示にし、サムネイル上の類似度を表示する。
                    this.uCSliderbar1.Visibility = System.Windows.Visibility.Hidden;
                    this.uCSliderbar1.SliderSimilarity = "0.00";
                    this.uCSliderbar1.SimilaritySlider.Value = 0;

                    if (this.saveDataList != null)
                    {
                        try
                        {
                            foreach (var uctle in this.saveDataList)
                            {
                                var ucTimeLine = (UCTimeLineIcon)uctle;

                                ucTimeLine.SimilarityLabel.Visibility = System.Windows.Visibility.Visible;
                                ucTimeLine.lbl_SimDummy.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }


        /// <summary>
        /// サムネイルの作成
        /// </summary>
        /// <param name="ItemDataList">アイテム配列</param>
        /// <param name="CameraList">カメラリスト</param>
        public void CreateThumbnail(ThumbnailObjectClass[] ItemDataList,SimilarityCameraListObj[] CameraList)
        {
            try
            {
                // Stored before the null check, so a null ItemDataList also clears
                // orgItemDataList, which makes the slider handler skip redraws, while saveDataList
                // keeps its previous icons.
                orgItemDataList = ItemDataList;
                orgCameraList = CameraList;

                if (ItemDataList == null)
                    return;

                // A local list that hides the field; the field is replaced only after every icon
                // is built, so an exception part-way through leaves the previous icons in place.
                ArrayList saveDataList = new ArrayList();

                //日付でソート
                var sList = ItemDataList.OrderBy(data => data.keyYMDHMS).ToArray();


                // Size is read once and applied to every new icon; later size changes go through
                // SetPicSize.
                var nowPicHeight = CommonUtil.GetCurPicHeight(HTEXT_ROWS_HEIGHT);
                var nowPicWidth = CommonUtil.GetCurPicWidth();

                // Icons are created in the keyYMDHMS order from the sort above, so saveDataList
                // and every filtered result taken from it stay in time order.
                foreach (ThumbnailObjectClass o in sList)
                {
                    UCTimeLineIcon UCtmpControl = new UCTimeLineIcon();

                    UCtmpControl.Width = nowPicWidth;
                    UCtmpControl.Height = nowPicHeight;

                    // Gives the icon its record together with the alarm-search flag and the
                    // panel's current date and time formats.
                    UCtmpControl.SetThumbnailData(o, m_useAlarmSearch, this.GetDateFormat(), this.GetTimeFormat());
                    // Clicking an icon moves the selection outline (see Thumbnail_MouseDown).
                    UCtmpControl.MouseDown += Thumbnail_MouseDown;

                    // Each icon's context-menu commands are routed to the forwarding handlers
                    // below, which raise this panel's events of the same kind.
                    UCtmpControl.ThisFaceClickEvent += ThisFaceClick;
                    UCtmpControl.ThisFaceTo1ClickEvent += ThisFaceTo1Click;
                    UCtmpControl.ThisFaceTo2ClickEvent += ThisFaceTo2Click;
                    UCtmpControl.ThisTimePlayClickEvent += ThisTimePlayClick;
                    UCtmpControl.ThisFaceToAlarmSearchEvent += parts_ThisFaceToAlarmSearchEvent;

                    // Closing an icon's registration window triggers CautionFaceSearch through
                    // OnFaceRegistWindowClosed.
                    UCtmpControl.OnFaceRegistWindowClosed += new UCTimeLineIcon.OnFaceRegistWindowClosedDelegate(OnFaceRegistWindowClosed);

                    // Owner, IsFaceReg and IsFaceSearch are copied when each icon is created;
                    // changing them on the panel later leaves existing icons unchanged.
                    UCtmpControl.Owner = this.Owner;
                    UCtmpControl.SetFaceToAlamEnable(m_useAlarmSearch);

                    UCtmpControl.IsFaceReg = this.IsFaceReg;
                    UCtmpControl.IsFaceSearch = this.IsFaceSearch;

                    // Same visibility rule as SimilarityVisibleSetting, applied as each icon is
                    // built; the setting is read once per icon.
                    if (m_useAlarmSearch)
                    {
                        // 類似度表示切替えフラグを取得する。
                        var xcResult = CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.XmlConfig
                            .GetXmlConfigInfo(CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.XmlConfig.SETTING_SIMILARITYVISIBLE);

                        // Only the exact string "False" hides the similarity value.
                        if (xcResult == false.ToString())
                        {
                            // 類似度表示切替えフラグがFalseの場合、
                            // 類似度を非表示にする。
                            UCtmpControl.SimilarityLabel.Visibility = System.Windows.Visibility.Collapsed;
                            UCtmpControl.lbl_SimDummy.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            // 類似度表示切替えフラグがTrueの場合、
                            // 類似度を表示する。
                            UCtmpControl.SimilarityLabel.Visibility = System.Windows.Visibility.Visible;
                            UCtmpControl.lbl_SimDummy.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // 類似度を表示する。
                        UCtmpControl.SimilarityLabel.Visibility = System.Windows.Visibility.Visible;
                        UCtmpControl.lbl_SimDummy.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    
                    // The icon decides from notification_status whether to show its deleted-alarm
                    // indicator.
                    UCtmpControl.SetDeletedAlarmVisibility(o.notification_status);

                    // 未登録人物検知対応　未登録人物のサムネイルに未登録ラベルを設定する
                    UCtmpControl.unregist = (!string.IsNullOrEmpty(o.detect_status) && o.detect_status == "1");

                    // 作成したUCTimeLineIconリストに
                    saveDataList.Add(UCtmpControl);
                }

                // Publishes the finished list of icons for GetSimilarityChangeData and the
                // formatting methods.
                this.saveDataList = saveDataList;
            }
            catch (Exception fe)
            {
                throw new FaceMatchingException(fe);
            }
        }

        /// <summary>
        /// パネルの表示
        /// </summary>
        /// <param name="ItemDataList">サムネイル配列</param>
        /// <param name="CameraList">カメラ配列</param>
        /// <param name="flg">画面更新時のFlg</param>
        public void DispPanel(ThumbnailObjectClass[] ItemDataList, SimilarityCameraListObj[] CameraList, bool flg)
        {
            // With flg true the icons are rebuilt from the given data first; with flg false (as
            // from the slider handler) the existing icons are only filtered again and laid out,
            // and the arguments are not read.
            try
            {
                //更新モード時はサムネイル一覧をRead
                if (flg) CreateThumbnail(ItemDataList,CameraList);

                //まず類似度によるSliderでの変更
                UCTimeLineIcon[] SimilarityList = GetSimilarityChangeData();

                // Recorded before the null check; null means no icons have been built, and in that
                // case the previous grid stays on screen unchanged.
                nowDispItemDataList = SimilarityList;

                if (SimilarityList == null)
                    return;

                var nowPicHeight = CommonUtil.GetCurPicHeight(HTEXT_ROWS_HEIGHT);
                var nowPicWidth = CommonUtil.GetCurPicWidth();

                //Header
                ArrayList listCamera = new ArrayList();
                // Builds the title column: one read-only text box for each camera that has at
                // least one filtered icon. The row loop below applies the same test, so titles and
                // rows line up.
                foreach (SimilarityCameraListObj o in orgCameraList)
                {
                    string strGuid = o.GUID;

                    // Icons belong to a camera through their guid matching the camera's GUID.
                    UCTimeLineIcon[] CardData = SimilarityList.Where(data => data.guid == strGuid).ToArray();

                    if (CardData.Count() != 0)
                    {
                        TextBox txtName = new TextBox();
                        txtName.Background = lblBackBrushTrue;
                        // The extra 5 matches the row border height, so title cells and rows share
                        // a pitch.
                        txtName.Height = nowPicHeight + 5;
                        txtName.Width = 99;
                        txtName.Foreground = brushWhite;
                        txtName.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                        txtName.TextWrapping = TextWrapping.Wrap;
                        txtName.BorderThickness = thickness0;
                        txtName.Padding = thickness0;
                        txtName.IsReadOnly = true;
                        // An empty AreaName shows only the camera name; otherwise the text is the
                        // area name, a newline, then the camera name.
                        txtName.Text = (o.AreaName == "" ? "" : o.AreaName + Environment.NewLine) + o.CameraName;

                        Border bdr = new Border();
                        bdr.BorderBrush = brushBorder;
                        bdr.BorderThickness = thickness1;
                        bdr.Height = nowPicHeight + 5;
                        bdr.Child = txtName;

                        listCamera.Add(bdr);
                    }
                }

                this.uCTimelineParts1.Title.ItemsSource = listCamera;

                //2015-2-9 動的作り直し対応 先にコントロールを削除
                if (this.uCTimelineParts1.List.ItemsSource != null)
                {
                    // Each old row is emptied first because a WPF element can have only one visual
                    // parent, and the same icon objects are about to be added to new rows.
                    foreach (var sp in (ArrayList)this.uCTimelineParts1.List.ItemsSource)
                    {
                        ((StackPanel)((Border)sp).Child).Children.Clear();

                    }
                    this.uCTimelineParts1.List.ItemsSource = null;
                    this.uCTimelineParts1.List.Items.Clear();

                }

                //次に時刻の作成
                var DupliTime = SimilarityList.Select(d => new { keyYMDHMS = d.keyYMDHMS, guid = d.guid }).GroupBy(g => new { g.keyYMDHMS, g.guid }).Select(g => new { guid = g.Key.guid, keyYMDHMS = g.Key.keyYMDHMS, Num = g.Count() }).GroupBy(h => h.keyYMDHMS).Select(i => new { Key = i.Key, Num = i.Max(jj => jj.Num) }).OrderBy(k => k.Key).ToDictionary(l => l.Key, l => l.Num);

                //データ作成
                bool headFlg = false;
                // DupliTime, built above, maps each distinct keyYMDHMS to the largest icon count
                // any single camera has at that key, sorted by key; that count is the column's
                // width in cells. Example: camera A has 2 icons at key K and camera B has 1, so
                // DupliTime[K] = 2 and B's row gets one blank cell there. previmesHeadDay holds
                // the yyyyMMdd prefix of the previous header column.
                string previmesHeadDay = "";
                // Ends up with exactly one header StackPanel; coutentsList gets one bordered row
                // for each camera that has icons.
                ArrayList headerList = new ArrayList();
                ArrayList coutentsList = new ArrayList();


                // The single header strip. It is filled while the first non-empty camera row is
                // built, since that pass visits every key in DupliTime.
                StackPanel headD = new StackPanel();
                headD.Orientation = Orientation.Horizontal;

                foreach (SimilarityCameraListObj o in orgCameraList)
                {
                    string strGuid = o.GUID;

                    // Each camera's icons are selected and re-sorted by key, so icons at the same
                    // key keep their relative order.
                    var CardData = SimilarityList.Where(data => data.guid == strGuid).OrderBy(data => data.keyYMDHMS).ToArray();

                    if (CardData.Count() != 0)
                    {
                        StackPanel contentsD = new StackPanel();
                        contentsD.Orientation = Orientation.Horizontal;

                        // Flipped once per key. Every row and the header walk the same keys in the
                        // same order, so each column has the same background down the whole grid.
                        bool ABC = true;
                        //表示のHXTと同じ数
                        foreach (string skey in DupliTime.Keys)
                        {
                            //varキー一致を取得
                            var data = CardData.Where(item => item.keyYMDHMS == skey).ToArray();

                            //dataが0個時はブランク
                            foreach (UCTimeLineIcon ob in data)
                            {
                                // Each icon is flanked by 2-pixel gutter labels, so a cell is 2 +
                                // thumbnail width + 2 wide; SetPicSize later tells gutters apart
                                // by their width of 2.
                                contentsD.Children.Add(CreateDummyLabel(nowPicHeight, 2, ABC));
                                contentsD.Children.Add(ob);
                                contentsD.Children.Add(CreateDummyLabel(nowPicHeight, 2, ABC));
                            }

                            //不足分を捲る
                            //データ数
                            int count1 = data.Length;
                            // The camera's icon count at this key is padded up to the column
                            // width. Example: DupliTime[K] = 3 and this camera has 1 icon, so
                            // diffCount = 2 and two blank cells follow.
                            int count2 = DupliTime[skey];
                            int diffCount = count2 - count1;
                            for (int i = 0; i < diffCount; i++)
                            {
                                contentsD.Children.Add(CreateDummyLabel(nowPicHeight, 2, ABC));
                                contentsD.Children.Add(CreateDummyLabel(nowPicHeight, nowPicWidth, ABC));
                                contentsD.Children.Add(CreateDummyLabel(nowPicHeight, 2, ABC));
                            }

                            //ヘッダの時間
                            if (!headFlg)
                            {
                                // The header cells are 40 high and use the same 2 + width + 2
                                // pattern as the rows, so they stay aligned with the cells below.
                                headD.Children.Add(CreateDummyLabel(40, 2, ABC));
                                bool dateFlg = true;
                                // The first eight characters of the key are its yyyyMMdd part;
                                // when two columns share them, the later header omits the date and
                                // shows only the time.
                                if (previmesHeadDay == skey.Substring(0, 8))
                                {
                                    dateFlg = false;
                                }
                                headD.Children.Add(CreateHeadLabel(40, nowPicWidth, ABC, skey, dateFlg));
                                headD.Children.Add(CreateDummyLabel(40, 2, ABC));

                                //不足分を捲る
                                diffCount = count2 - 1;
                                // The header label fills the first cell of the column; the
                                // remaining DupliTime[key] - 1 cells get blank fillers. Example: a
                                // width of 3 gives one label and two blanks.
                                for (int i = 0; i < diffCount; i++)
                                {
                                    headD.Children.Add(CreateDummyLabel(40, 2, ABC));
                                    headD.Children.Add(CreateDummyLabel(40, nowPicWidth, ABC));
                                    headD.Children.Add(CreateDummyLabel(40, 2, ABC));
                                }


                                previmesHeadDay = skey.Substring(0, 8);
                            }

                            
                            // Switches the background colour for the next time column.
                            ABC = (ABC) ? false : true;
                        }

                        Border bdr = new Border();
                        bdr.BorderBrush = brushBorder;
                        bdr.BorderThickness = thickness1;
                        // The row border is 5 taller than the cells, matching the title boxes.
                        bdr.Height = nowPicHeight + 5;
                        bdr.Child = contentsD;

                        coutentsList.Add(bdr);

                        // The header strip is added after the first non-empty camera row; headFlg
                        // then stops later cameras from adding header cells again.
                        if (!headFlg)
                        {
                            headerList.Add(headD);
                            headFlg = true;
                        }
                    }
                }

                //後ろのダミー追加
                headD.Children.Add(CreateDummyLabel(40, 50, false));
                // If no camera had icons, the header strip, holding only the trailing 50-wide
                // filler appended above, is added here. Otherwise the filler lands on the strip
                // already in the list, because it is the same object.
                if (!headFlg)
                {
                    headerList.Add(headD);
                }


                this.uCTimelineParts1.List.ItemsSource = coutentsList;

                this.uCTimelineParts1.HeaderList.ItemsSource = headerList;

                //Page周り
                var setDataCount = "0";

                var setPageNum = "0";

                // Paging totals come from the first unfiltered record; with no records both stay
                // "0".
                if (this.orgItemDataList != null && orgItemDataList.Length > 0)
                {
                    setDataCount = orgItemDataList[0].s_data_count;
                    setPageNum = orgItemDataList[0].PageNum;
                }

                // The page count is the total record count divided by
                // PageControlManage.PAGE_DATA_NO and rounded up; with a page size of 100, for
                // instance, a count of "250" gives 3 pages. A non-numeric count throws and ends up
                // in the catch below.
                decimal maxPageNum = Math.Ceiling(decimal.Parse(setDataCount) / PageControlManage.PAGE_DATA_NO);
                decimal presentPageNum = decimal.Parse(setPageNum);


                this.uCPageControler1.textDataCount.Content = setDataCount;
                this.uCPageControler1.MaxPageValue = maxPageNum;


                this.uCPageControler1.IsEvent = false;
                this.uCPageControler1.CurrentPageValue = presentPageNum;


                this.uCTimelineParts1.SetScrollEvent();


                // Set only when the whole layout succeeded.
                this.searchedFlg = true;
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown here. They are stored in BetweenThreadVariable, so
                // callers must call Initialize before DispPanel and CheckException after it, as
                // the slider handler does.
                BetweenThreadVariable.IsException = true;
                BetweenThreadVariable.Exception = new FaceMatchingException(ex);
            }

        }




        /// <summary>
        /// パネル表示クリア
        /// </summary>
        public void ClearPanel()
        {
            //2015-2-9 動的作り直し対応 先にコントロールを削除
            if (this.uCTimelineParts1.List.ItemsSource != null)
            {
                // Rows are emptied first, as in DispPanel, so their icons can be placed in new
                // rows later.
                foreach (var sp in (ArrayList)this.uCTimelineParts1.List.ItemsSource)
                {
                    ((StackPanel)((Border)sp).Child).Children.Clear();

                }
                this.uCTimelineParts1.List.ItemsSource = null;
                this.uCTimelineParts1.List.Items.Clear();
            }

            this.uCTimelineParts1.HeaderList.ItemsSource = null;

            this.uCTimelineParts1.Title.ItemsSource = null;

            //Page以外リセット
            this.uCPageControler1.ClearPanel();
        }

        /// <summary>
        /// 空白用ラベルの作成
        /// </summary>
        /// <param name="height">高さ</param>
        /// <param name="width">幅</param>
        /// <param name="color">バック色(true:選択色、false:非選択色)</param>
        /// <returns>作成したラベル</returns>
        private Label CreateDummyLabel(double height, double width, bool color)
        {
            // Used for 2-pixel gutters, blank cells and header fillers. These labels have no name,
            // which SetListDateTimeFormat relies on to skip them.
            Label lbl = new Label();
            try
            {
                lbl.Height = height;
                lbl.Width = width;
                if (color)
                {
                    lbl.Background = lblBackBrushTrue;
                }
                else
                {
                    lbl.Background = lblBackBrushFalse;
                }
            }
            catch (Exception fe)
            {
                throw new FaceMatchingException(fe);
            }
            return lbl;
        }

        /// <summary>
        /// ヘッダ(日時)用ラベルの作成
        /// </summary>
        /// <param name="height">高さ</param>
        /// <param name="width">幅</param>
        /// <param name="color">バック色(true:選択色、false:非選択色)</param>
        /// <param name="datetime">日時キー(yyyyMMddHHmmss)</param>
        /// <param name="dateFlg">日付表示フラグ</param>
        /// <returns>作成したラベル</returns>
        private Label CreateHeadLabel(double height, double width, bool color, string datetime, bool dateFlg)
        {
            Label lbl = new Label();
            try
            {
                // This name is how SetListDateTimeFormat finds header labels to reformat.
                lbl.Name = "lbl_Header";
                lbl.Height = height;
                lbl.Width = width;
                if (color)
                {
                    lbl.Background = lblBackBrushTrue;
                }
                else
                {
                    lbl.Background = lblBackBrushFalse;
                }
                lbl.Foreground = Brushes.White;
                lbl.FontSize = 10;

                // The key must start with 14 digits in yyyyMMddHHmmss order; a shorter or
                // non-numeric key, or an invalid date, throws and is wrapped below.
                DateTime setDate = new DateTime(
                    int.Parse(datetime.Substring(0, 4)),
                    int.Parse(datetime.Substring(4, 2)),
                    int.Parse(datetime.Substring(6, 2)),
                    int.Parse(datetime.Substring(8, 2)),
                    int.Parse(datetime.Substring(10, 2)),
                    int.Parse(datetime.Substring(12, 2)));

                string tmpDate;
                if (dateFlg)
                {
                    tmpDate = setDate.ToString(GetDateFormat(), CultureInfo.InvariantCulture);
                }
                else
                {
                    tmpDate = "";
                }

                string tmpTime = setDate.ToString(GetTimeFormat(), CultureInfo.InvariantCulture);

                lbl.Content = tmpDate + "\n" + tmpTime;
                // Keeps the parsed time and the date flag so a later format change can rebuild the
                // text without parsing it again.
                lbl.Tag = new object[] { setDate, dateFlg };
            }
            catch (Exception fe)
            {
                throw new FaceMatchingException(fe);
            }
            return lbl;
        }


        /// <summary>
        /// UCTimelinePanel ページ変更イベントクラス
        /// </summary>
        public delegate void PageChangeClick(object sender, EventArgs e);

        /// <summary>
        /// UCTimelinePanel ページ変更イベント
        /// </summary>
        public event PageChangeClick PageChangeClickEvent;

        /// <summary>
        /// V6.1 next / previous page (the buttons of uCPageControlerV61)
        /// </summary>
        public event RoutedEventHandler BtnPageNextClick;
        /// <summary>
        /// Raised from the click lambdas wired in the constructor, only when at least one handler
        /// is attached.
        /// </summary>
        public event RoutedEventHandler BtnPagePrevClick;

        /// <summary>
        /// UCのPageコントローラーValue変更イベント
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void uCPageControler1_CurrentPageValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Forwards the page change; an exception from a subscriber goes to
                // ExceptionAfterProc instead of propagating.
                if (this.PageChangeClickEvent != null)
                    PageChangeClickEvent(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }



        #region Slider非表示時（CameraList選択用）のコンボボックスのイベント

        /// <summary>
        /// カメラリスト選択用スライダのイベント
        /// スライダーを設定した類似度に移動したら、ちびサムネイルに反映させる。
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedPropertyChangedEventArgs{T}"/> instance containing the event data.</param>
        public void uCSliderbar1_SimilarityChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Redraws only when data has been loaded and the new filter result differs, element by
            // element, from the icons on display. DispPanel is called with flg false so the icons
            // are reused, and its stored error is checked after it returns, since DispPanel does
            // not throw.
            try
            {
                //Viewとデータにｄ差異がある場合のみ更新
                if (orgItemDataList != null && !nowDispItemDataList.SequenceEqual(GetSimilarityChangeData()))
                {
                    //別Threadでの例外情報を初期化
                    BetweenThreadVariable.Initialize();

                    //パネル表示
                    DispPanel(orgItemDataList, orgCameraList,false);

                    //別Threadでのエラーチェック
                    BetweenThreadVariable.CheckException();
                }
            }
            catch (Exception ex)
            {
                // Reports the error and marks the event handled so it does not route further.
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        #endregion

        /// <summary>
        /// 類似度スライダやEthnicityComboによるデータの絞込み
        /// </summary>
        private UCTimeLineIcon[] GetSimilarityChangeData()
        {
            IEnumerable<UCTimeLineIcon> result;
            try
            {
                //スライダー値
                var strSimilarity = uCSliderbar1.SliderSimilarity;
                //国籍
                string strEthnicity = uCEthnicity.EthnicityCombo;

                // No icons built yet: null tells DispPanel and the slider handler there is nothing
                // to lay out.
                if (this.saveDataList == null) return null;

                //検索した類似度値以上のアイテムを検索し、配列で返す
                result = ((UCTimeLineIcon[])(this.saveDataList.ToArray(typeof(UCTimeLineIcon)))).Where(
                    data => (strEthnicity != null)
                        ? (data.Similarity == "-" ||
                           double.Parse(data.Similarity, CultureInfo.InvariantCulture) >= double.Parse(strSimilarity, CultureInfo.InvariantCulture))
                          && (int.Parse(data.EthnicityCode) == int.Parse(strEthnicity))
                        : (data.Similarity == "-" ||
                           double.Parse(data.Similarity, CultureInfo.InvariantCulture) >= double.Parse(strSimilarity, CultureInfo.InvariantCulture)));
            }
            catch (Exception fe)
            {
                throw new FaceMatchingException(fe);
            }

            return result.ToArray();
        }

        

        /// <summary>
        /// クリックしたサムネイルに枠を付ける
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void Thumbnail_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Only UCTimeLineIcon instances are wired to this handler, so the cast matches the
                // sender.
                UCTimeLineIcon uCTimeLine = (UCTimeLineIcon)sender;
                //前回選択したサムネイルの枠をグレーにして
                //今回選択したサムネイルの枠に黄緑色をつける
                if (this.selectedIcon != null)
                {
                    // The previous selection gets the gray thumbnail border back; selectedIcon
                    // persists across redraws, since the icons themselves are reused.
                    this.selectedIcon.boder.BorderBrush = this.brushThumbBorder;
                }
                uCTimeLine.boder.BorderBrush = Brushes.Lime;

                // Remembered so the next click can restore this icon's border.
                this.selectedIcon = uCTimeLine;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }



        /// <summary>
        /// DoubleClick
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void Thumbnail_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        #region ContextMenuイベント作成
        /// <summary>
        /// ContextMenu選択イベント
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TimelineIconContextMenuEventArgs" /> instance containing the event data.</param>
        public delegate void ContextMenuSelection(object sender, TimelineIconContextMenuEventArgs e);

        /// <summary>
        /// ContextMenu This Face Click Event
        /// </summary>
        public event ContextMenuSelection ThisFaceClickEvent;

        /// <summary>
        /// ContextMenu This Face To 1 Click Event
        /// </summary>
        public event ContextMenuSelection ThisFaceTo1ClickEvent;

        /// <summary>
        /// ContextMenu This Face To 2 Click Event
        /// </summary>
        public event ContextMenuSelection ThisFaceTo2ClickEvent;

        /// <summary>
        /// ContextMenu This Time Play Click Event
        /// </summary>
        public event ContextMenuSelection ThisTimePlayClickEvent;

        /// <summary>
        ///  ContextMenu This Face To Alarm Search Event
        /// </summary>
        public event ContextMenuSelection ThisFaceToAlarmSearchEvent;

        /// <summary>
        /// Main WindowのWindow
        /// </summary> 
        public Window Owner { get; set; }

        /// <summary>
        /// This Faceクリック時
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TimelineIconContextMenuEventArgs" /> instance containing the event data.</param>
        private void ThisFaceClick(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                // Forwards the icon's context-menu event to this panel's subscribers; the four
                // handlers below follow the same pattern.
                if (ThisFaceClickEvent != null)
                    ThisFaceClickEvent(sender, e);
            }
            catch (Exception ex)
            {
                // A subscriber's exception is reported and the event marked handled instead of
                // propagating into the icon.
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }

        /// <summary>
        /// This Faceクリック時
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TimelineIconContextMenuEventArgs" /> instance containing the event data.</param>
        private void ThisFaceTo1Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (ThisFaceTo1ClickEvent != null)
                    ThisFaceTo1ClickEvent(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }

        /// <summary>
        /// This Faceクリック時
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TimelineIconContextMenuEventArgs" /> instance containing the event data.</param>
        private void ThisFaceTo2Click(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (ThisFaceTo2ClickEvent != null)
                    ThisFaceTo2ClickEvent(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }

        /// <summary>
        /// This Faceクリック時
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TimelineIconContextMenuEventArgs" /> instance containing the event data.</param>
        private void ThisTimePlayClick(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (ThisTimePlayClickEvent != null)
                    ThisTimePlayClickEvent(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }

        /// <summary>
        /// This Faceクリック時
        ///  ContextMenu This Face To Alarm Search Event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TimelineIconContextMenuEventArgs" /> instance containing the event data.</param>
        void parts_ThisFaceToAlarmSearchEvent(object sender, TimelineIconContextMenuEventArgs e)
        {
            try
            {
                if (ThisFaceToAlarmSearchEvent != null)
                    ThisFaceToAlarmSearchEvent(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }

        }

        #endregion ContextMenuイベント作成


        /// <summary>
        /// 顔登録ウィンドウが閉じられた時に発生するイベント
        /// </summary>
        private void OnFaceRegistWindowClosed()
        {
            if (this.CautionFaceSearch != null)
            {
                // Lets the owner rerun its face search after a registration may have changed the
                // results.
                this.CautionFaceSearch();
            }
        }


        #region SettingNotifyItemイベント
        /// <summary>
        /// SettingNotifyItemの状態が変化した時に発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingNotifyItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ThumbSlideValue matters here; other settings changes are ignored.
            if (e.PropertyName.Equals("ThumbSlideValue"))
            {
                SetPicSize();
            }
        }
        #endregion
        #region サムネイル表示サイズ変更
        /// <summary>
        /// サムネイル表示サイズ変更
        /// </summary>
        public void SetPicSize()
        {
            try
            {
                // Resizes the existing grid in place instead of rebuilding it, so the filter and
                // selection state are kept.
                double nowPicHeight = CommonUtil.GetCurPicHeight(HTEXT_ROWS_HEIGHT);
                double nowPicWidth = CommonUtil.GetCurPicWidth();

                if (uCTimelineParts1.List.ItemsSource != null)
                {
                    foreach (Border childBorder in (ArrayList)this.uCTimelineParts1.List.ItemsSource)
                    {
                        StackPanel childStackPanel = (StackPanel)childBorder.Child;

                        for (var cnt = 0; cnt < childStackPanel.Children.Count; cnt++)
                        {
                            // Icons take the full new thumbnail size.
                            if (childStackPanel.Children[cnt] is UCTimeLineIcon)
                            {
                                UCTimeLineIcon obj = (UCTimeLineIcon)childStackPanel.Children[cnt];
                                obj.Width = nowPicWidth;
                                obj.Height = nowPicHeight;
                            }
                            else if (childStackPanel.Children[cnt] is Label)
                            {
                                Label obj = (Label)childStackPanel.Children[cnt];
                                obj.Height = nowPicHeight;

                                // Labels exactly 2 wide are gutters and keep their width; every
                                // other label is treated as a cell and gets the thumbnail width.
                                // Example: with a new width of 120, a cell goes from 2 + old + 2
                                // to 2 + 120 + 2.
                                if (obj.Width != 2)
                                {
                                    obj.Width = nowPicWidth;
                                }
                            }
                        }

                        // The row border stays 5 taller than its cells, as in DispPanel.
                        childBorder.Height = nowPicHeight + 5;
                    }

                    // Refresh makes the ItemsControl re-render, since the ArrayList raises no
                    // change notifications of its own.
                    uCTimelineParts1.List.Items.Refresh();
                }

                if (uCTimelineParts1.HeaderList.ItemsSource != null)
                {
                    // Header labels are 40 high and keep that height; only their widths follow the
                    // new thumbnail width, so the columns stay aligned.
                    foreach (StackPanel headStackPanel in (ArrayList)this.uCTimelineParts1.HeaderList.ItemsSource)
                    {
                        for (var cnt = 0; cnt < headStackPanel.Children.Count; cnt++)
                        {
                            if (headStackPanel.Children[cnt] is Label)
                            {
                                Label obj = (Label)headStackPanel.Children[cnt];

                                if (obj.Width != 2)
                                {
                                    obj.Width = nowPicWidth;
                                }
                            }
                        }
                    }

                    uCTimelineParts1.HeaderList.Items.Refresh();
                }

                if (uCTimelineParts1.Title.ItemsSource != null)
                {
                    foreach (Border childBorder in uCTimelineParts1.Title.ItemsSource)
                    {
                        if (childBorder.Child != null)
                        {
                            // Only text-box titles are resized; both the box and its border stay 5
                            // taller than the cells.
                            if (childBorder.Child is TextBox)
                            {
                                TextBox childTextBox = (TextBox)childBorder.Child; 
                                childTextBox.Height = nowPicHeight + 5;
                            }
                        }
                        childBorder.Height = nowPicHeight + 5;
                    }

                    uCTimelineParts1.Title.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, so a failure part-way leaves the grid partly resized.
                Trace.WriteLine("UCTimelinePanel::SetPicSize Exception=" + ex.ToString());
            }
        }
        #endregion
    }
}
