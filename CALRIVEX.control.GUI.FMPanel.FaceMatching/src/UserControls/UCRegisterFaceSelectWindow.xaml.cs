/*
 * A modal window where the user picks a face either from a list of registered persons or from a
 * snapshot image chosen in a separate dialog. Choosing a list row fills the preview and enables
 * OK. Choosing a snapshot fills the preview and sets m_blnSelectImageFromSnap, which OK and the
 * search handler read to know which source the preview holds. The narrowing-down control supplies
 * filter conditions. When CommonUtil.IsOverFMVer5_00 is true, the list is reloaded page by page
 * through LoadPerson and the page navigator. Otherwise the already loaded items are filtered in
 * memory. OK builds a SaveData from the selected row and closes the dialog through DialogResult.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls {
    /// <summary>
    /// UCRegisterFaceSelectWindow.xaml の相互作用ロジック
    /// </summary>        
    public partial class UCRegisterFaceSelectWindow : ucDateTimeContainWindow {
        /// <summary>
        /// Assigned only by the engine constructor; the other two constructors leave it null and
        /// never pass an engine to the child controls.
        /// </summary>
        CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.IEngine _sdk = null;
        /// <summary>
        /// True after a snapshot image is accepted and false after a list row is selected; it
        /// decides OK's result when no row is selected.
        /// </summary>
        private bool m_blnSelectImageFromSnap;

        public UCRegisterFaceSelectWindow()
        {
            // The wait cursor covers XAML loading and is reset to the default by assigning null.
            Mouse.OverrideCursor = Cursors.Wait;
            this.InitializeComponent();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one sets no wait cursor; passing false
        /// collapses the list control's context element.
        /// </summary>
        public UCRegisterFaceSelectWindow(bool visible) {
            this.InitializeComponent();
            if (!visible) {
                this.uCRegistFaceSelectList1.context.Visibility = Visibility.Collapsed;
            }
        }

        //! コンストラクタ
        // param1 エンジンのインスタンス
        public UCRegisterFaceSelectWindow(CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.IEngine sdk)
            : this()
        {
            // The parameterless constructor has already run InitializeComponent, so both child
            // controls exist before they are initialized with the engine.
            this._sdk = sdk;
            this.uc_ListNarrowingDown.Initialize(this._sdk);
            this.uCRegistFaceSelectList1.Initialize(this._sdk);
        }

        /// <summary>
        /// Assigned only when OK runs with a list row selected; the snapshot path does not assign
        /// it.
        /// </summary>
        public SaveData saveData { get; set; }
        //! キャンセルボタン押下時のイベントハンドラ
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            try {
                // On a window opened with ShowDialog, setting DialogResult already closes it; any
                // exception is passed to ExceptionAfterProc.
                this.DialogResult = false;
                this.Close();

            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        //! OKボタン押下時のイベントハンドラ
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try {
                //　一覧で選択しているアイテムは無いか？
                RefferPersonData item = (RefferPersonData)this.uCRegistFaceSelectList1.registerListview.SelectedItem;
                if (item != null) {
                    JsonUtil jsonUtil = new JsonUtil();
                    // The dialog result carries its own image, loaded again from the row's URI
                    // rather than taken from the preview.
                    BitmapImage bitmapImage = jsonUtil.ConvUriToImage(item.faceImageUri);

                    // 取得したデータをオブジェクトに格納し、セットする
                    SaveData saveData = new SaveData(item.user_id, bitmapImage, item.name, item.age, item.gender, item.remarks, item.category, item.area,item.faceImageUri,item.face_x,item.face_y,item.face_w,item.face_h);
                    // The local variable shadows the property, so the property must be written
                    // through this.
                    this.saveData = saveData;

                    // Note that SaveData receives item.age and item.gender, while the preview
                    // shows item._age and item._gender.
                    this.DialogResult = true;
                }
                //　スナップから顔画像を選択した場合
                else {
                    // With no row selected, for example on a double-click that cleared the
                    // selection, a previewed snapshot closes with true. Otherwise the dialog
                    // closes with false, as if cancelled.
                    if (this.m_blnSelectImageFromSnap) {
                        this.DialogResult = true;
                    }
                    else {
                        this.DialogResult = false;
                    }
                }
            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 画像一覧の選択行変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uCRegistFaceSelectList1_SelectionChangeEvent(object sender, SelectionChangedEventArgs e)
        {
            try {
                //　画像一覧の選択したデータを取得
                RefferPersonData item = (RefferPersonData)this.uCRegistFaceSelectList1.registerListview.SelectedItem;
                // Without a selected row there is nothing to show, so the preview keeps its
                // current contents.
                if (item == null)
                {
                    return;
                }

                this.selectBorder.Visibility = Visibility.Visible;
                this.selectBorder.BorderBrush = System.Windows.Media.Brushes.Lime;
                JsonUtil jsonUtil = new JsonUtil();
                // item is null when the selection is cleared, for example after reloading the
                // list; that case returns above before the panel is touched.
                BitmapImage bitmapImage = jsonUtil.ConvUriToImage(item.faceImageUri);

                // Freezing makes the image immutable, so it can be shared across threads; it is
                // skipped when the image cannot be frozen.
                if (bitmapImage != null && bitmapImage.CanFreeze) {
                    bitmapImage.Freeze();
                }

                //　取得したデータを画面表示項目にセットする

                this.selectImage.Source = bitmapImage;
                this.textBox1.Text = item.name;
                this.textBox2.Text = item._age;
                this.textBox3.Text = item.remarks;

                // The gender value is compared with the three FaceMatchingConst values; any other
                // value, including null, leaves all three radio buttons unchecked.
                if (item._gender == FaceMatchingConst.MAN) {
                    this.manRaddioButton.IsChecked = true;
                    this.womanRaddioButton.IsChecked = false;
                    this.unknownRaddioButton.IsChecked = false;
                }
                else if (item._gender == FaceMatchingConst.WOMAN) {
                    this.manRaddioButton.IsChecked = false;
                    this.womanRaddioButton.IsChecked = true;
                    this.unknownRaddioButton.IsChecked = false;
                }
                else if (item._gender == FaceMatchingConst.UNKNOWN) {
                    this.manRaddioButton.IsChecked = false;
                    this.womanRaddioButton.IsChecked = false;
                    this.unknownRaddioButton.IsChecked = true;
                }
                else {
                    this.manRaddioButton.IsChecked = false;
                    this.womanRaddioButton.IsChecked = false;
                    this.unknownRaddioButton.IsChecked = false;
                }
                // A list row now owns the preview, so the snapshot flag is cleared; OK then
                // returns this row's data.
                this.okButton.IsEnabled = true;
                uCRegistFaceSelectList1.mnu_FaceToSearchTarget.IsEnabled = true;
                this.m_blnSelectImageFromSnap = false;
            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Because this method is declared with new, it hides the base method rather than
        /// overriding it. A call through a base-class reference runs only the base method and skips
        /// the child controls.
        /// </summary>
        public new void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            this.uc_ListNarrowingDown.SetDayFormat(dayType, timeType);
            // Reapplies the date format to the list the filter holds, so its items follow the new
            // day and time types.
            this.uc_ListNarrowingDown.SetListDateTimeFormat_RTPerson();
            this.uCRegistFaceSelectList1.SetDayFormat(dayType, timeType);
        }

        private void uCRegistFaceSelectList1_Unloaded(object sender, RoutedEventArgs e)
        {
            try {
                // Both data contexts are released once the list unloads.
                this.DataContext = null;
                this.uCRegistFaceSelectList1.DataContext = null;
            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs after person data has been downloaded. The freshly loaded items become the filter's
        /// original set, so later in-memory filtering starts from the full list.
        /// </summary>
        private void PersonDownLoaded(object sender, EventArgs e)
        {
            try {
                this.uc_ListNarrowingDown.OrgListRTPersonItems = this.uCRegistFaceSelectList1.ListItems;
                this.uc_ListNarrowingDown.SetListDateTimeFormat_RTPerson();

            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 顔画像一覧ロード時の動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uCRegistFaceSelectList1_Loaded(object sender, RoutedEventArgs e)
        {
            try {
                // Skips data work while the XAML designer renders the control.
                if (DesignerProperties.GetIsInDesignMode(this)) {
                    return;
                }
                // The page navigator is shown only on the paged path that the version check
                // selects.
                if(CommonUtil.IsOverFMVer5_00())
                {
                    ucPageNavigator1.Visibility = Visibility.Visible;
                }
                else
                {
                    ucPageNavigator1.Visibility = Visibility.Collapsed;
                }

                this.uc_ListNarrowingDown.OrgListRTPersonItems = this.uCRegistFaceSelectList1.ListItems;
                this.uc_ListNarrowingDown.SetListDateTimeFormat_RTPerson();

                // Paging is recomputed from the list's total count as soon as the list has loaded.
                UpdatePage();

            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 絞込みボタン押下時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_ListNarrowingDown_SearchClick(object sender, EventArgs e)
        {
            try {
                // A snapshot preview survives a new search, but a list-row preview is cleared
                // because its row may no longer be listed; OK is disabled until a new choice is
                // made.
                if (!m_blnSelectImageFromSnap) {
                    this.selectBorder.Visibility = Visibility.Hidden;
                    this.selectImage.Source = null;
                    this.textBox1.Text = string.Empty;
                    this.textBox2.Text = string.Empty;
                    this.textBox3.Text = string.Empty;
                    this.manRaddioButton.IsChecked = false;
                    this.womanRaddioButton.IsChecked = false;
                    this.unknownRaddioButton.IsChecked = false;
                    this.okButton.IsEnabled = false;
                    uCRegistFaceSelectList1.mnu_FaceToSearchTarget.IsEnabled = false;
                }

                //5.00対応してたら
                if(CommonUtil.IsOverFMVer5_00())
                {
                    // Resets the navigator and loads page index 0. If resetting raises
                    // CurrentPageChanged, that handler does nothing, since it needs NewCurrentPage
                    // above 0.
                    this.ucPageNavigator1.SetCurrentPage(0);

                    //初期処理
                    RegisteredImgCond todayImgCond = this.uc_ListNarrowingDown.GetNarrowDownCond();
                    this.uCRegistFaceSelectList1.LoadPerson(todayImgCond, 0);
                    UpdatePage();
                }
                else
                {
                    // Without paging, the new filtered list replaces the list's items directly.
                    this.uCRegistFaceSelectList1.ListItems = this.uc_ListNarrowingDown.NarrowingDown_RTPerson();    
                }

            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// スナップから画像選択ボタン表示・非表示
        /// </summary>
        public bool ShowSelectFaceFromSnapBtn
        {
            set
            {
                // Hidden keeps the button's layout space, whereas Collapsed would remove it.
                this.btn_FaceSelectFrmSnap.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }

            get
            {
                // Reports false for both Hidden and Collapsed.
                return this.btn_FaceSelectFrmSnap.Visibility == Visibility.Visible;
            }
        }

        /// <summary>
        /// スナップから画像選択ボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_FaceSelectFrmSnap_Click(object sender, RoutedEventArgs e)
        {
            try {
                // The snapshot picker is modal and takes the culture and date format from this
                // window.
                UCSelectFaceImage ucw = new UCSelectFaceImage();
                ucw.SetCulture(this.m_intLangtype);
                ucw.SetDayFormat(this.m_intDayType, this.m_intTimeType);
                ucw.Owner = this.Owner;
                ucw.ShowDialog();

                // Only a resOpe of 1 changes anything; any other value leaves the current preview
                // and flag untouched.
                if (ucw.resOpe == 1) {
                    this.selectBorder.Visibility = Visibility.Visible;
                    this.selectBorder.BorderBrush = System.Windows.Media.Brushes.Lime;
                    // The cast throws if reSource is not a BitmapImage, and the catch block
                    // handles it.
                    this.selectImage.Source = (BitmapImage)ucw.reSource;
                    this.textBox1.Text = string.Empty;
                    this.textBox2.Text = string.Empty;
                    this.textBox3.Text = string.Empty;
                    this.manRaddioButton.IsChecked = false;
                    this.womanRaddioButton.IsChecked = false;
                    this.unknownRaddioButton.IsChecked = false;
                    this.okButton.IsEnabled = true;
                    uCRegistFaceSelectList1.mnu_FaceToSearchTarget.IsEnabled = true;
                    // The text fields were cleared because a snapshot has no person data; OK will
                    // now close with true even with no row selected.
                    this.m_blnSelectImageFromSnap = true;
                }
            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 一覧ダブルクリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uCRegistFaceSelectList1_MouseDoubleClickOnListEvent(object sender, MouseButtonEventArgs e)
        {
            try {
                // Reuses OK's logic directly, so a double-click ends the dialog even while the OK
                // button is disabled.
                this.okButton_Click(sender, e);
            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 一覧で右クリックメニュー「人物特定対象に登録...」押下時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uCRegistFaceSelectList1_SelAsFilterMenuOnList(object sender, RoutedEventArgs e)
        {
            try {
                // The context menu entry takes the same path as OK.
                this.okButton_Click(sender, e);
            } catch (Exception ex) {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void ucPageNavigator1_CurrentPageChanged(object sender, PageNavigatorChangePageEventArgs e)
        {
            // The navigator's page numbers start at 1, while LoadPerson takes a 0-based index. For
            // example, page 3 loads index 2, and pages at or below 0 are ignored.
            UCPageNavigator targetContol = sender as UCPageNavigator;
            if(targetContol != null && targetContol.IsVisible && e.NewCurrentPage > 0)
            {
                RegisteredImgCond todayImgCond = this.uc_ListNarrowingDown.GetNarrowDownCond();
                this.uCRegistFaceSelectList1.LoadPerson(todayImgCond, e.NewCurrentPage - 1);
                UpdatePage();
            }
        }

        private void UpdatePage()
        {
            int totalCount = this.uCRegistFaceSelectList1.TotalItemCount;
            // Rounds up using integer division plus the remainder check. For example, 45 items at
            // 20 per page gives 45 / 20 = 2, remainder 5, so 3 pages; 0 items gives 0 pages.
            // ItemCountPerPage must not be zero.
            int totalPage = totalCount / this.uCRegistFaceSelectList1.ItemCountPerPage;

            //余りが存在したら+1
            if(totalCount % this.uCRegistFaceSelectList1.ItemCountPerPage > 0)
            {
                totalPage++;
            }

            // Passes the navigator's current page back in, so updating the total does not move the
            // user off the page being viewed.
            this.ucPageNavigator1.SetTotalPage(totalPage, this.ucPageNavigator1.CurrentPage);
        }
    }
}
