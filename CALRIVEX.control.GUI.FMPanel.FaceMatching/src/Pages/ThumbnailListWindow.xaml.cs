/*
 * Shows detected face thumbnails in a list, lets the user mark at most one, and hands the marked
 * image with its face box to a callback field the caller supplies. The constructor decodes each
 * byte array into a frozen bitmap and wraps it in an ImageAndCheck item. It also stores the
 * matching face-box coordinates in parallel collections and pre-marks the highest-scoring face.
 * Marking an item calls back into the window to move the list selection, and list clicks clear all
 * marks before marking the selection. The mode passed in decides which button group is shown, and
 * each button handler closes the window and then invokes UCRegistFaceImageCall or
 * UCSetFaceImageCall with a fixed mode number.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// ThumbnailListWindow.xaml の相互作用ロジック
    /// </summary>
    /// 

    public delegate void SelectedIndexChangedDelegate(int myIndex);
    /// <summary>
    /// The chosen face (image and face box) goes to registration; mode 0 new, 1 additional.
    /// </summary>
    public delegate void UCRegistFaceImageCallDelegate(BitmapImage faceImage, int faceX, int faceY, int faceW, int faceH, int mode);
    /// <summary>
    /// The chosen face (image and face box) becomes a search image; mode 2/3 filter 1/2, 5/6
    /// search 1/2, 7 quick search.
    /// </summary>
    public delegate void UCSetFaceImageCallDelegate(BitmapImage faceImage, int faceX, int faceY, int faceW, int faceH, int mode);
    /// <summary>
    /// Binds one thumbnail to its mark state; Index is the item's position in the window's list and
    /// the value passed to SelectedIndexChangedCall when the item becomes marked.
    /// </summary>
    public class ImageAndCheck : INotifyPropertyChanged
    {
        int index;
        BitmapImage image;
        bool m_checked;
        /// <summary>
        /// The window assigns this right after creating each item and before any item is marked,
        /// because the IsChecked setter calls it without checking for null.
        /// </summary>
        public SelectedIndexChangedDelegate SelectedIndexChangedCall;

        public ImageAndCheck(int myIndex,  BitmapImage entryImage, bool entryChecked)
        {
            index = myIndex;
            image = entryImage;
            m_checked = entryChecked;
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public BitmapImage Images
        {
            get { return image; }
            set { image = value; }
        }

        // マーク状態の取得と設定
        public bool IsChecked
        {
            get { return m_checked; }
            set
            {
                // Returning on an unchanged value avoids a redundant change notification and a
                // repeated selection callback.
                if (m_checked == value)
                {
                    return;
                }
                m_checked = value;
                OnPropertyChanged("IsChecked");
                // Only marking calls back; unmarking leaves the list selection as it is.
                if (m_checked)
                {
                    SelectedIndexChangedCall(index);
                }
            }
        }

        // PropertyChanged実装 
        public event PropertyChangedEventHandler PropertyChanged;

        // PropertyChanged発火
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
    }
    public partial class ThumbnailListWindow : Window
    {
        const string CATEGORY_TYPE_FACEREGISTRATION = "faceRegistration";
        private const int scrollIndexOffset = 3;
        private System.Windows.Controls.ContextMenu cMenu;
        public UCRegistFaceImageCallDelegate UCRegistFaceImageCall;
        public UCSetFaceImageCallDelegate UCSetFaceImageCall;
        private int _Searchmode;
        /// <summary>
        /// Holds one item per thumbnail, at the same index as its face-box values, and is exposed
        /// to the markup through the window resources.
        /// </summary>
        ObservableCollection<ImageAndCheck> imageAndCheck = new ObservableCollection<ImageAndCheck>();
        /// <summary>
        /// facePos_x, facePos_y, facePos_w and facePos_h hold each thumbnail's face box in parallel
        /// with imageAndCheck, so index i in any of them refers to the same face.
        /// </summary>
        System.Collections.ObjectModel.Collection<int> facePos_x = new Collection<int>();
        System.Collections.ObjectModel.Collection<int> facePos_y = new Collection<int>();
        System.Collections.ObjectModel.Collection<int> facePos_w = new Collection<int>();
        System.Collections.ObjectModel.Collection<int> facePos_h = new Collection<int>();
        /// <summary>
        /// Looks up localized text by key for the warning shown when no face is marked.
        /// </summary>
        System.Resources.ResourceManager _fmRM =
            new System.Resources.ResourceManager("CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources",
            typeof(CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources).Assembly);
  
        /// <summary>
        /// fx, fy, fw and fh must have at least as many entries as the loop runs, since they are
        /// read by the same index i.
        /// </summary>
        public ThumbnailListWindow(Collection<byte[]> BytesImage, Collection<float> detectScore,
            Collection<int> fx, Collection<int> fy, Collection<int> fw, Collection<int> fh,int mode)
        {
            // maxscorethumbはdetectScoreArrayのインデックス値を入れる。
            var maxscorethumb = -1;
            // Starts at zero, so a face is picked only if its score is above zero; when every
            // score is zero or below, maxscorethumb stays -1 and nothing is pre-marked.
            var maxscoreidx = 0f;
            // Runs for the shorter of BytesImage and detectScore, and extra entries in the longer
            // one are ignored.
            for (int i = 0; i < BytesImage.Count && i < detectScore.Count; i++)
            {
                BitmapImage bimg = new BitmapImage();
                // The bytes are given to BitmapImage as a stream between BeginInit and EndInit,
                // which decodes them as an image file.
                MemoryStream ms = new MemoryStream(BytesImage[i]);
                bimg.BeginInit();
                bimg.StreamSource = ms;
                bimg.EndInit();
                // Freezing makes the bitmap read-only, so it can be read from other threads and
                // passed on through the callbacks unchanged.
                if (bimg.CanFreeze)
                {
                    bimg.Freeze();    
                }
                imageAndCheck.Add(new ImageAndCheck( i , bimg , false ));
                // Links each item back to OnSelectedIndexChanged so that marking it moves the list
                // selection.
                imageAndCheck[i].SelectedIndexChangedCall = new SelectedIndexChangedDelegate(this.OnSelectedIndexChanged);
                // The strict comparison keeps the first of equal scores; for example, scores 0.4,
                // 0.9, 0.9 select index 1.
                if(detectScore[i] > maxscoreidx)
                {
                    maxscoreidx = detectScore[i];
                    maxscorethumb = i;
                }
                
                facePos_x.Add(fx[i]);
                facePos_y.Add(fy[i]);
                facePos_w.Add(fw[i]);
                facePos_h.Add(fh[i]);
            }
            // Stored before InitializeComponent so the collection already exists under this key
            // when the markup is loaded.
            this.Resources["ImageAndCheck"] = imageAndCheck;
            InitializeComponent();
            _Searchmode = mode;
            var isFaceReg = true;
            // Without registration permission, the registration buttons are hidden in registration
            // modes, as handled in setSearchVisibility.
            if( FaceMatching.Utilitys.CommonUtil.FaceRegistPermission() == false )
            {
                isFaceReg = false;
            }

            setSearchVisibility(isFaceReg, mode);

            // カーソル位置をscore値が最も高い顔画像の位置に移動する。
            if ( maxscorethumb != -1 ) {
                // Marking happens after InitializeComponent because it triggers
                // OnSelectedIndexChanged, which needs m_ListView to exist.
                imageAndCheck[maxscorethumb].IsChecked = true;
            }

            this.m_ListView.Focus();

            // Scroll to Selected Item
            int scrollpos = maxscorethumb + scrollIndexOffset;
            // The scroll target lies three items past the best face and is clamped to the last
            // item; for example, 10 items with the best at 8 give 11, which is clamped to 9.
            if (scrollpos > imageAndCheck.Count - 1)
            {
                scrollpos = imageAndCheck.Count - 1;
            }
            // With no best face the target is 2, or the last item if there are fewer; an empty
            // list yields -1, and scrolling is skipped.
            if (scrollpos >= 0)
            {
                m_ListView.ScrollIntoView(m_ListView.Items[scrollpos]);
            }
        }


        /// <summary>
        /// Clears every mark during the preview stage of the release, before the clicked element
        /// handles it, so the click starts from no marked item.
        /// </summary>
        private void CheckBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked == true)
                {
                    imageAndCheck[i].IsChecked = false;
                }
            }

        }

        /// <summary>
        /// Keeps the list selection on the marked item; ImageAndCheck.IsChecked calls this whenever
        /// an item becomes marked.
        /// </summary>
        private void OnSelectedIndexChanged(int myIndex)
        {
             m_ListView.SelectedIndex = myIndex;
        }
        /// <summary>
        /// Rebuilds the marks from the list selection: all are cleared, then the selected item is
        /// marked, which leaves at most one mark. Marking it calls OnSelectedIndexChanged with the
        /// index that is already selected.
        /// </summary>
        private void ListView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked == true)
                {
                    imageAndCheck[i].IsChecked = false;
                }
            }
            // A click on empty space with no selection gives -1, and then nothing is marked.
            if (m_ListView.SelectedIndex >= 0)
            {
                imageAndCheck[m_ListView.SelectedIndex].IsChecked = true;
            }
        }
        private void ListView_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Registers the first marked face as new with mode 0; with nothing marked, it shows a
        /// warning and the window stays open.
        /// </summary>
        private void RegistButton_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            for (i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked)
                {
                    break;
                }
            }
            if (i == imageAndCheck.Count)
            {
                System.Windows.Forms.MessageBox.Show(
                    _fmRM.GetString("STR_SELECT_FACIALIMAGE"),
                    _fmRM.GetString("STR_FACEIMAGELIST_TITLE"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            // The window is closed before the callback runs, and the face data still comes from
            // this window's fields, which remain readable after Close.
            Close();
            UCRegistFaceImageCall(imageAndCheck[i].Images, facePos_x[i], facePos_y[i], facePos_w[i], facePos_h[i],
                0);
        }
        /// <summary>
        /// Follows the same flow as RegistButton_Click but passes mode 1 for an additional
        /// registration.
        /// </summary>
        private void RegistAddButton_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            for (i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked)
                {
                    break;
                }
            }
            if (i == imageAndCheck.Count)
            {
                System.Windows.Forms.MessageBox.Show(
                    _fmRM.GetString("STR_SELECT_FACIALIMAGE"),
                    _fmRM.GetString("STR_FACEIMAGELIST_TITLE"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            Close();
            UCRegistFaceImageCall(imageAndCheck[i].Images, facePos_x[i], facePos_y[i], facePos_w[i], facePos_h[i],
                1);
        }

        /// <summary>
        /// The filter and search handlers return without acting when nothing is marked.
        /// </summary>
        private void FaceFilter1Button_Click(object sender, RoutedEventArgs e)
        {
            // The search stops at the first marked item, so if several are marked only the lowest
            // index is used.
            int i = 0;
            for (i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked)
                {
                    break;
                }
            }
            if (i == imageAndCheck.Count)
            {
                return;
            }
            Close();
            UCSetFaceImageCall(imageAndCheck[i].Images, facePos_x[i], facePos_y[i], facePos_w[i], facePos_h[i],
                2);
        }

        /// <summary>
        /// Follows the same flow as FaceFilter1Button_Click and sends mode 3.
        /// </summary>
        private void FaceFilter2Button_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            for (i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked)
                {
                    break;
                }
            }
            if (i == imageAndCheck.Count)
            {
                return;
            }
            Close();
            UCSetFaceImageCall(imageAndCheck[i].Images, facePos_x[i], facePos_y[i], facePos_w[i], facePos_h[i],
                3);
        }

        /// <summary>
        /// Follows the same flow as FaceFilter1Button_Click and sends mode 7.
        /// </summary>
        private void KnowWhoQuickButton_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            for (i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked)
                {
                    break;
                }
            }
            if (i == imageAndCheck.Count)
            {
                return;
            }
            Close();
            UCSetFaceImageCall(imageAndCheck[i].Images, facePos_x[i], facePos_y[i], facePos_w[i], facePos_h[i],
                7);
        }

        /// <summary>
        /// Follows the same flow as FaceFilter1Button_Click and sends mode 5.
        /// </summary>
        private void KnowWhoFilter1Button_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            for (i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked)
                {
                    break;
                }
            }
            if (i == imageAndCheck.Count)
            {
                return;
            }
            Close();
            UCSetFaceImageCall(imageAndCheck[i].Images, facePos_x[i], facePos_y[i], facePos_w[i], facePos_h[i],
                5);
        }

        /// <summary>
        /// Follows the same flow as FaceFilter1Button_Click and sends mode 6.
        /// </summary>
        private void KnowWhoFilter2Button_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            for (i = 0; i < imageAndCheck.Count; i++)
            {
                if (imageAndCheck[i].IsChecked)
                {
                    break;
                }
            }
            if (i == imageAndCheck.Count)
            {
                return;
            }
            Close();
            UCSetFaceImageCall(imageAndCheck[i].Images, facePos_x[i], facePos_y[i], facePos_w[i], facePos_h[i],
                6);
        }

        /// <summary>
        /// Maps the mode to one button group: modes 1 and 4 enable the registration buttons, 2 and
        /// 3 the filter buttons, and 5, 6 and 7 the KnowWho buttons. Any other mode, such as 0,
        /// collapses and disables every group.
        /// </summary>
        private void setSearchVisibility(bool isFaceReg, int mode)
        {
            // 登録用画像選択
            bool isDispRegistButtons = (mode == 1 ||
                    mode == 4);

            // 顔認証画像選択
            bool isDispFilterButtons = (mode == 2 ||
                    mode == 3);

            // 顔画像照合画像選択
            bool isDispKnowWhoFilterButtons =
                                    (mode == 5 ||
                                    mode == 6 ||
                                    mode == 7);

            // Regist Button
            RegistButton.IsEnabled = isDispRegistButtons;
            RegistAddButton.IsEnabled = isDispRegistButtons;

            if (isDispRegistButtons)
            {
                if (isFaceReg == true)
                {
                    RegistButton.Visibility = Visibility.Visible;
                    RegistAddButton.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the buttons' layout space while Collapsed releases it, so a
                    // registration mode without permission keeps the same layout as one with
                    // permission.
                    RegistButton.Visibility = Visibility.Hidden;
                    RegistAddButton.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                RegistButton.Visibility = Visibility.Collapsed;
                RegistAddButton.Visibility = Visibility.Collapsed;
            }

            // Face Authentication button
            KnowWhoFilter1Button.IsEnabled = isDispKnowWhoFilterButtons;
            KnowWhoFilter2Button.IsEnabled = isDispKnowWhoFilterButtons;
            KnowWhoQuickButton.IsEnabled = isDispKnowWhoFilterButtons;

            if (isDispKnowWhoFilterButtons)
            {
                KnowWhoFilter1Button.Visibility = Visibility.Visible;
                KnowWhoFilter2Button.Visibility = Visibility.Visible;
                KnowWhoQuickButton.Visibility = Visibility.Visible;
            }
            else
            {
                KnowWhoFilter1Button.Visibility = Visibility.Collapsed;
                KnowWhoFilter2Button.Visibility = Visibility.Collapsed;
                KnowWhoQuickButton.Visibility = Visibility.Collapsed;
            }

            // Filter button
            FaceFilter1Button.IsEnabled = isDispFilterButtons;
            FaceFilter2Button.IsEnabled = isDispFilterButtons;
            if (isDispFilterButtons)
            {
                FaceFilter1Button.Visibility = Visibility.Visible;
                FaceFilter2Button.Visibility = Visibility.Visible;
            }
            else
            {
                FaceFilter1Button.Visibility = Visibility.Collapsed;
                FaceFilter2Button.Visibility = Visibility.Collapsed;
            }
        }
    }
}
