/*
 * Real-time search condition panel that holds one selected face: its image, name, gender, age,
 * remarks, user ID and category. A face arrives in one of three ways: from the host through
 * SetImg, from a modal registered-face picker opened by button1 or its context menu (only while
 * IsFaceSearch is true), or by a drop, which is forwarded unchanged through ImageDropEvent. f_flg
 * records whether a face is selected, and every assignment to it raises AlarmCondImageUpdateEvent.
 * The delete and clear paths reset the image, the texts and the flag, and they unlock the category
 * combo that SetImg locks. The combo is bound to a list that starts with "-", followed by the
 * names from CommonUtil.CategoryList, and its SelectedIndex is set directly from a category
 * number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRtSearchControl.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRtSearchControl : ucDateTimeContain
    {
        ///<summary>
        /// Set when a face image has been selected
        ///</summary>
        bool _f_flg = false;

        /// <summary>
        /// Raises AlarmCondImageUpdateEvent on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool f_flg
        {
            get { return _f_flg; }
            set
            {
                _f_flg = value;
                OnAlarmCondImageUpdateEvent();
            }
        }

        ///<summary>
        /// Person ID during selection
        ///</summary>
        public String userId { set; get; }

        ///<summary>
        /// Face Image Path URI
        ///</summary>
        public string fUri { set; get; }

        ///<summary>
        ///Image path
        ///</summary>
        public string imagePath { get; set; }

        public string GetSelectCategory()
        {
            return null;
        }
        /// <summary>
        /// Context menu for button1, built in the constructor: menuSelRegList1 opens the picker,
        /// and menuDelete1 clears the face and is enabled only while a face is selected.
        /// </summary>
        private System.Windows.Controls.ContextMenu deleteMenu1 = new ContextMenu();
        public System.Windows.Controls.MenuItem menuDelete1 = new System.Windows.Controls.MenuItem();
        public System.Windows.Controls.MenuItem menuSelRegList1 = new System.Windows.Controls.MenuItem();
        public event EventHandler AlarmCondImageUpdateEvent;

        private bool m_IsFaceReg = false;
        public bool IsFaceReg
        {
            get { return m_IsFaceReg; }
            set { m_IsFaceReg = value; }
        }

        /// <summary>
        /// Gates the picker: when false, button1_Click returns immediately and the picker menu item
        /// is disabled each time the menu opens.
        /// </summary>
        private bool m_IsFaceSearch = false;
        public bool IsFaceSearch
        {
            get { return m_IsFaceSearch; }
            set { m_IsFaceSearch = value; }
        }

        /// <summary>
        /// RealTime search graphical user interface
        /// </summary>
        public UCRtSearchControl()
        {
            try
            {
                InitializeComponent();
                // Goes through the property, so AlarmCondImageUpdateEvent is raised here as well,
                // to whatever handlers exist at that point.
                f_flg = false;
                menuDelete1.Header = Properties.Resources.STR_01_073;
                menuSelRegList1.Header = Properties.Resources.STR_01_071;
                deleteMenu1.Items.Add(menuSelRegList1);
                deleteMenu1.Items.Add(menuDelete1);
                button1.ContextMenu = deleteMenu1;
                button1.ContextMenuOpening += new ContextMenuEventHandler(button_n_ContextMenuOpening);
                menuDelete1.Click += new RoutedEventHandler(Context1_Delete_Click);
                menuSelRegList1.Click += new RoutedEventHandler(Context1_SelRegList_Click);
                // No face is selected yet, so delete starts disabled.
                menuDelete1.IsEnabled = false;
                button1.ToolTip = Properties.Resources.STR_05_008;

                // Category Visible Control
                lblCategory.Visibility = Visibility.Collapsed;
                // Although collapsed, the combo's SelectedIndex is still set by the SetImg,
                // delete, clear and load paths.
                ComboCategory.Visibility = Visibility.Collapsed;

                _ComboItems = new List<String>();
                // Index 0 is the "-" placeholder, so index n is the n-th name in
                // CommonUtil.CategoryList's enumeration order; SetImg and button1_Click use a
                // category number directly as this index.
                _ComboItems.Add("-");

                foreach (KeyValuePair<int, string> ctg in CommonUtil.CategoryList)
                {
                    // ComboItems returns the same list as _ComboItems, so the names are appended
                    // after "-".
                    ComboItems.Add(ctg.Value);
                }

                // Wraps the list in myContextData so that bindings on this control can reach it as
                // Items.
                this.DataContext = new myContextData<List<string>>(_ComboItems);
                this.ComboCategory.SelectedIndex = 0;// Category Name("-")
            }
            catch (Exception ex)
            {
                // Constructor failures are handed to ExceptionAfterProc instead of being thrown.
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// Runs each time button1's menu opens, so the enabled state of its items follows the
        /// current IsFaceSearch value.
        /// </summary>
        private void button_n_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                Button _button = sender as Button;
                if (_button != null)
                {
                    System.Windows.Controls.ContextMenu context = _button.ContextMenu;
                    if (context != null)
                    {
                        foreach (object o in context.Items)
                        {
                            if (o is System.Windows.Controls.MenuItem)
                            {
                                System.Windows.Controls.MenuItem mItem = (System.Windows.Controls.MenuItem)o;
                                // Items are matched by comparing their header text with resource
                                // strings; if a header is not a string, the cast throws and the
                                // outer catch leaves the remaining items untouched.
                                if ((string)mItem.Header == Properties.Resources.STR_01_071)
                                {
                                    if (IsFaceSearch)
                                    {
                                        mItem.IsEnabled = true;
                                    }
                                    else
                                    {
                                        mItem.IsEnabled = false;
                                    }
                                }
                                else if ((string)mItem.Header == Properties.Resources.STR_01_072)
                                {
                                    if (IsFaceSearch)
                                    {
                                        mItem.IsEnabled = true;
                                    }
                                    else
                                    {
                                        mItem.IsEnabled = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // do nothing
            }
        }

        /// <summary>
        /// Engine stored for the picker window opened by button1_Click, which receives null if
        /// Initialize has not been called.
        /// </summary>
        IEngine _sdk;
        public void Initialize(IEngine sdk)
        {
            _sdk = sdk;

            // The registration filter checkboxes are made visible only when
            // CommonUtil.IsEnableArea returns true; otherwise they keep their initial visibility.
            if (CommonUtil.IsEnableArea(_sdk))
            {
                chkRegist.Visibility = Visibility.Visible;
                chkUnRegist.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Delete image
        /// </summary>
        public void DeleteImg()
        {
            try
            {
                // Does nothing when no face is selected, so the texts and the category stay as
                // they are.
                if (f_flg)
                {
                    _img1.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png", UriKind.Relative));
                    nameText.Text = null;
                    genderText.Text = null;
                    ageText.Text = null;
                    explain.Text = null;
                    nameText.ToolTip = null;
                    explain.ToolTip = null;
                    userId = null;
                    // Clearing the flag here raises AlarmCondImageUpdateEvent after the texts have
                    // been reset; imagePath is kept, but GetImgURI returns null from now on.
                    f_flg = false;
                    menuDelete1.IsEnabled = false;
                    ComboCategory.SelectedIndex = 0;	// Category Name("-")
                    ComboCategory.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are wrapped in FaceMatchingException and thrown to the caller; the menu
                // and key handlers that call this catch them and pass them to ExceptionAfterProc.
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// Set Image
        /// </summary>
        /// <param name="img">Image</param>
        /// <param name="name">Name</param>
        /// <param name="sex">Sex</param>
        /// <param name="age">Age</param>
        /// <param name="remarks">Remarks</param>
        /// <param name="userId">User ID</param>
        public void SetImg(BitmapImage img, string name, string sex, string age, string remarks, string userId, string ctg, string imgPath)
        {
            try
            {
                //If no image is obtained for some reason, return to the initial state and reset the selection state.
                if (img != null)
                {
                    _img1.Source = img;
                    // Blank or whitespace-only names are shown as "-".
                    nameText.Text = (string.IsNullOrEmpty(name.Trim()) ? "-" : name);
                    nameText.ToolTip = (string.IsNullOrEmpty(name.Trim()) ? "-" : name);
                    genderText.Text = (string.IsNullOrEmpty(sex) ? "-" : sex);
                    // The age counts as absent when it equals STR_05_012 formatted with an empty
                    // argument, and in that case "-" is shown.
                    ageText.Text = (string.Format(Properties.Resources.STR_05_012, "") == age ? "-" : age);
                    explain.Text = (string.IsNullOrEmpty(remarks) ? "-" : remarks);
                    explain.ToolTip = (string.IsNullOrEmpty(remarks) ? "-" : remarks);
                    this.userId = userId;
                    f_flg = true;
                    imagePath = imgPath;
                    menuDelete1.IsEnabled = true;

                    // A ctg that does not parse leaves intCtg at 0 and selects "-"; "2" selects
                    // list position 2.
                    int intCtg = 0;
                    int.TryParse(ctg, out intCtg);
                    ComboCategory.SelectedIndex = intCtg;
                    // The combo stays locked while a face is selected; DeleteImg and
                    // clearButton_Click unlock it.
                    ComboCategory.IsEnabled = false;

                    // Selecting a face checks the registered filter and unchecks the unregistered
                    // one.
                    chkRegist.IsChecked = true;
                    chkUnRegist.IsChecked = false;
                }
                else
                {
                    // A null image resets the display and the flag, but userId, imagePath and the
                    // category are left unchanged, and the tooltips take the name and remarks that
                    // were passed in.
                    _img1.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png", UriKind.Relative));
                    nameText.Text = null;
                    nameText.ToolTip = name;
                    genderText.Text = null;
                    ageText.Text = null;
                    explain.Text = null;
                    explain.ToolTip = remarks;
                    f_flg = false;
                    menuDelete1.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// Person information clear button
        /// However, if this is pressed during alarm monitoring...The face image is deleted!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike DeleteImg, the texts and category are reset even when no face is
                // selected, and both filter checkboxes end up checked.
                nameText.Text = null;
                genderText.Text = null;
                ageText.Text = null;
                explain.Text = null;
                userId = null;

                ComboCategory.SelectedIndex = 0;	// Category Name("-")
                ComboCategory.IsEnabled = true;

                // Only the image, flag and delete item depend on Source being set; the name and
                // remarks tooltips are not cleared here.
                if (_img1.Source != null)
                {
                    _img1.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png", UriKind.Relative));
                    f_flg = false;
                    menuDelete1.IsEnabled = false;
                }

                chkRegist.IsChecked = true;
                chkUnRegist.IsChecked = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns imagePath only while a face is selected, because imagePath itself is kept after
        /// a clear.
        /// </summary>
        public string GetImgURI()
        {
            if (f_flg)
            { 
                return imagePath;
            }
            return null;
        }

        private void Context1_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DeleteImg();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsFaceSearch == false)
                    return;
                //Select from registered face list
                UCRegisterFaceSelectWindow subw = new UCRegisterFaceSelectWindow(_sdk);
                subw.SetCulture(this.m_intLangtype);
                subw.SetDayFormat(this.m_intDayType, m_intTimeType);
                subw.ShowSelectFaceFromSnapBtn = false;
                subw.Owner = System.Windows.Window.GetWindow(this);
                subw.ShowDialog();
                if (subw.DialogResult.Value == true)
                {
                    // The picker's category is passed as a string and parsed back in SetImg; the
                    // next two lines then set the same index and lock state directly.
                    SetImg(subw.saveData.s_faceImage, subw.saveData.s_name, subw.saveData.s_gender, subw.saveData.s_age, subw.saveData.s_remarks, subw.saveData.s_user_id, subw.saveData.category.ToString(), subw.saveData.s_imagePath);
                    this.ComboCategory.SelectedIndex = subw.saveData.category;	// Category Name
                    this.ComboCategory.IsEnabled = false;
                }
                // Focus returns to button1, so Backspace (button1_KeyDown) can remove the face
                // that was just chosen.
                button1.Focus();
                subw.DataContext = null;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void button1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Backspace on the focused button clears the selected face through DeleteImg.
                if (e.Key == Key.Back)
                {
                    DeleteImg();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The control does not load the dropped data itself; the host receives the original sender
        /// and args through this event.
        /// </summary>
        public event DragEventHandler ImageDropEvent;
        private void button1_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                if (ImageDropEvent != null)
                {
                    ImageDropEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void button1_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // DropInfo data whose p_info.unregist is true is refused with no effect; anything
                // else, including other data types or a failed read, is accepted as Copy.
                DropInfo data = (DropInfo)e.Data.GetData(typeof(DropInfo));
                if ((data != null) && (data.p_info != null) && (data.p_info.unregist))
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }

            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        private void Context1_SelRegList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reuses button1_Click, so the picker opens only while IsFaceSearch is true.
                button1_Click(sender, e);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }


        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            // On load the combo takes CategoryIndex (default 0, the "-" entry) and is locked only
            // while a face is selected.
            this.ComboCategory.SelectedIndex = m_CategoryIndex;

            if (f_flg == false)
            {
                ComboCategory.IsEnabled = true;
            }
            else
            {
                ComboCategory.IsEnabled = false;
            }
        }

        private void clearImage_alarmCheckChange(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any change of the checkbox drops the image, the flag and the delete item, but
                // keeps the texts, userId and category.
                if (_img1.Source != null)
                {
                    _img1.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png", UriKind.Relative));
                    f_flg = false;
                    menuDelete1.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called from the f_flg setter; a handler exception is wrapped in FaceMatchingException
        /// and propagates through that assignment to whoever set f_flg.
        /// </summary>
        protected virtual void OnAlarmCondImageUpdateEvent()
        {
            try
            {
                if (AlarmCondImageUpdateEvent != null)
                {
                    AlarmCondImageUpdateEvent(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        #region category side

        private List<string> _ComboItems;
        public List<string> ComboItems
        {
            get { return _ComboItems; }
            set { _ComboItems = value; }
        }

        private int _comboSelectIndex;

        private int m_CategoryIndex = 0;
        /// <summary>
        /// Setting this locks the combo right away, but the index only reaches the combo in
        /// view_Loaded, where the lock is recomputed from f_flg.
        /// </summary>
        public int CategoryIndex
        {
            get { return m_CategoryIndex; }
            set { 
                this.ComboCategory.IsEnabled = false;
                m_CategoryIndex = value; }
        }
        #endregion
    }

    /// <summary>
    /// 画面のデータコンテキスト: the category combo's items (Items).
    /// </summary>
    public class myContextData<T>
    {
        public T Items { get; set; }

        public myContextData(T items)
        {
            Items = items;
        }
    }
}
