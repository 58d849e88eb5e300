/*
 * Lets the user choose one face image and closes with it in reSource, with resOpe set to 1. A face
 * comes either from an image file, picked with a dialog or dropped on dialogTB, or from the
 * registered-face window. Loading a file sends its path to BridgeX86Server for detection, cuts a
 * square thumbnail around each detected face, draws face outlines onto the full image shown in
 * picBox, and rebuilds pictureList. The images, borders and detectFacePoses arrays share their
 * index with the list items. Picking a thumbnail shows it in previewImage, records its face
 * rectangle and sets s_flg, which OK checks before copying the preview out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCSelectFaceImage.xaml の相互作用ロジック
    /// </summary>
    public partial class UCSelectFaceImage : ucDateTimeContainWindow
    {
        /// <summary>
        /// Used both as the dialog filter and as DefaultExt.
        /// </summary>
        private const string FileExt = "Images(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";
        /// <summary>
        /// Minimum number of slots shown in the thumbnail strip; when fewer faces are detected, the
        /// remaining slots are filled as empty dark-gray borders.
        /// </summary>
        private const int MinPictureNum = 5;

        /// <summary>
        /// 保存データ選択後の画像を保持します。
        /// </summary>
        public ImageSource reSource { get; set; }

        /// <summary>
        /// 操作の可否を返す。
        /// 0:未選択のまま終了
        /// 1:選択後、終了
        /// </summary>
        public int resOpe { get; set; }

        // 選択顔画像の元画像から座標
        public int sel_face_x { get; set; }
        /// <summary>
        /// Like sel_face_x, these are filled in pictureList_SelectionChanged from detectFacePoses,
        /// so they hold the face rectangle in the cropped and resized thumbnail's pixels, not the
        /// source file's. faceSelButton_Click leaves them unchanged.
        /// </summary>
        public int sel_face_y { get; set; }
        public int sel_face_w { get; set; }
        public int sel_face_h { get; set; }

        // 保存検出数
        private int dataCnt;

        /// <summary>
        /// Set when a thumbnail is selected or a registered face is picked, and cleared at the
        /// start of every file load; okButton_Click only copies the preview while it is true.
        /// </summary>
        private bool s_flg; // 顔画像選択フラグ

        /// <summary> 画像検出数上限 </summary>
        private const int MCT_MAX_DETECT_NUM = 256;

        /// <summary> 顔画像リストバインド用配列 </summary>
        private ImageSource[] images;

        /// <summary> 選択顔表示用枠オブジェクト </summary>
        private Border[] borders;

        /// <summary>
        /// 検出顔位置(プレビュー用)
        /// リスト保持
        /// </summary>
        private Rect[] detectFacePoses;

        /// <summary>
        /// 顔画像リスト画像ファイルサイズ（縦／横）
        /// </summary>
        private const int FACE_LIST_SIZE = 88;

        /// <summary>
        /// UCSelectFaceImage コンストラクタ
        /// </summary>
        public UCSelectFaceImage()
        {
            try
            {
                // Must run first, since every named control used below is created here.
                this.InitializeComponent();
                this.resOpe = 0;

                // 顔画像リストの初期化
                for (int b = 0; b < MinPictureNum; b++)
                {
                    Border border = new Border();
                    border.Height = FACE_LIST_SIZE;
                    border.Width = FACE_LIST_SIZE;
                    border.BorderBrush = Brushes.White;
                    border.BorderThickness = new Thickness(1);
                    border.Padding = new Thickness(1);
                    this.pictureList.Items.Add(border);
                }

                //顔情報プロパティの設定
                this.previewImage.Stretch = System.Windows.Media.Stretch.Uniform;

                // Enables the file button and dropping on dialogTB, then runs initializesStatus,
                // which clears dialogTB, the pictureList items and picBox and disables OK.
                this.initializeWindow();
            }
            catch (Exception e)
            {
                // Errors during construction are reported through ExceptionAfterProc and not
                // rethrown, so the window object is still created.
                ExceptionAfterProc.AfterProc(e);
            }
        }

        #region 画面操作
        /// <summary>
        /// 画面初期化処理
        /// </summary>
        private void initializeWindow()
        {
            try
            {
                this.dialogButton.IsEnabled = true;
                this.dialogTB.AllowDrop = true;
                this.initializesStatus();
            }
            catch (Exception e)
            {
                // Wrapped so the caller's catch block reports it.
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        ///「顔画像を指定」ボタン押下イベント
        /// </summary>
        /// <param name="sender">呼び出し元のオブジェクト</param>
        /// <param name="e">ルーティング イベント データを格納しているオブジェクト</param>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Detached while the dialog is open and the list is rebuilt, so clearing and
                // refilling pictureList cannot run the selection handler against arrays that are
                // only half built.
                this.pictureList.SelectionChanged -= this.pictureList_SelectionChanged;
                // ファイル読み込み
                Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.FileName = "";
                fileDialog.Filter = FileExt;
                //2014/03/05 対応PJ内変更対応 該当の顔選択対象のファイルフォルダが開くように修正
                fileDialog.DefaultExt = FileExt;
                fileDialog.DefaultExt = FileExt;
                //end 2014/03/05 対応PJ内変更対応 該当の顔選択対象のファイルフォルダが開くように修正
                fileDialog.InitialDirectory = this.dialogTB.Text;

                // ShowDialog returns a nullable bool; cancelling leaves the current list and
                // preview untouched.
                if (fileDialog.ShowDialog() == true)
                {
                    this.dialogTB.Clear();
                    this.dialogTB.Text = fileDialog.FileName;
                    setRegistFaceImage(fileDialog.FileName);
                }

                this.pictureList.SelectionChanged += this.pictureList_SelectionChanged;
            }
            catch (Exception ex)
            {
                // Re-attached on the error path too, otherwise thumbnail clicks would stop working
                // after one failed load.
                this.pictureList.SelectionChanged += this.pictureList_SelectionChanged;
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// dialogTB_DragOver
        /// dialogTB に文字列ドラッグオーバーした時
        /// </summary>
        /// <param name="sender">呼び出し元のオブジェクト</param>
        /// <param name="e">ルーティング イベント データを格納しているオブジェクト</param>
        private void textBox1_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                // Only file-drop data gets the Copy effect; anything else shows the no-drop
                // cursor.
                if (e.Data.GetData(DataFormats.FileDrop) != null)
                {
                    e.Effects = System.Windows.DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = System.Windows.DragDropEffects.None;
                }
                // Marked handled so the TextBox's own text drag handling does not replace the
                // effect set here.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// イベントハンドラ
        /// dialogTB に文字列ドロップした時
        /// </summary>
        /// <param name="sender">呼び出し元のオブジェクト</param>
        /// <param name="e">ルーティング イベント データを格納しているオブジェクト</param>
        private void textBox1_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                string[] paths = e.Data.GetData(System.Windows.DataFormats.FileDrop) as string[];

                // Only the first dropped path is used. The extension test is case-sensitive, so a
                // name ending in ".JPG" is ignored without any message.
                if (paths != null)
                {
                    // JPG、PNG、BMPファイルのみ
                    if (Path.GetExtension(paths[0]) == ".jpg"
                        || Path.GetExtension(paths[0]) == ".png"
                        || Path.GetExtension(paths[0]) == ".bmp")
                    {
                        this.dialogTB.Clear();
                        this.dialogTB.Text = paths[0];
                        this.setRegistFaceImage(paths[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        ///「OK」ボタン押下イベント
        /// </summary>
        /// <param name="sender">呼び出し元のオブジェクト</param>
        /// <param name="e">ルーティング イベント データを格納しているオブジェクト</param>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both checks are needed: right after a file load the preview shows the
                // placeholder image while s_flg is false, so the placeholder is never returned.
                // When nothing is chosen resOpe stays 0.
                if (s_flg)
                {
                    if (this.previewImage.Source != null)
                    {
                        this.reSource = this.previewImage.Source;
                        this.resOpe = 1;
                    }
                }

                // Closing also triggers ucDateTimeContainWindow_Closing, which clears the rest of
                // the display; reSource keeps its own reference.
                this.dialogTB.Clear();
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// cancelButton_Click
        /// </summary>
        /// <param name="sender">呼び出し元のオブジェクト</param>
        /// <param name="e">ルーティング イベント データを格納しているオブジェクト</param>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // resOpe and reSource are left as they were, so resOpe stays 0 unless OK was taken
                // earlier.
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// 画面表示情報を初期化します。
        /// </summary>
        private void initializesStatus()
        {
            try
            {
                this.dialogTB.Clear();
                this.pictureList.Items.Clear();
                // The GDI+ bitmap built from the file keeps that file locked until it is disposed,
                // so it is released before the reference is dropped.
                if (picBox.Image != null)
                {
                    picBox.Image.Dispose();
                }

                picBox.Image = null;
                this.okButton.IsEnabled = false;
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        /// 候補画像リスト選択イベント
        /// </summary>
        /// <param name="sender">呼び出し元のオブジェクト</param>
        /// <param name="e">ルーティング イベント データを格納しているオブジェクト</param>
        private void pictureList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Empty slots are Borders with no Child, so clicking one does nothing and keeps
                // the current preview.
                if (this.pictureList.SelectedItem != null
                    && ((Border)this.pictureList.SelectedItem).Child == null)
                {
                    return;
                }

                int num = this.pictureList.Items.Count;
                int selNum = pictureList.SelectedIndex;
                // SelectedIndex is -1 when the selection was cleared, for example after the list
                // is rebuilt.
                if (selNum < 0)
                {
                    return;
                }

                // Reads borders[ii] for every list item, so borders must have as many entries as
                // the list; setRegistFaceImage fills both together.
                for (int ii = 0; ii < num; ii++)
                {
                    Border border = this.borders[ii];
                    if (ii == selNum)
                    {
                        border.BorderBrush = Brushes.Lime;
                    }
                    else
                    {
                        border.BorderBrush = Brushes.White;
                    }
                    // Each border is removed and inserted again so the list shows its new colour.
                    // The handler is detached around this, because removing an item can change the
                    // selection and would re-enter this method.
                    this.pictureList.SelectionChanged -= this.pictureList_SelectionChanged;
                    this.pictureList.Items.RemoveAt(ii);
                    this.pictureList.Items.Insert(ii, border);
                    this.pictureList.SelectionChanged += this.pictureList_SelectionChanged;
                }
                // images holds the thumbnail at the same index as the list item.
                this.previewImage.Source = this.images[selNum];
                this.previewBorder.BorderBrush = Brushes.Lime;
                this.previewBorder.BorderThickness = new Thickness(2);
                this.okButton.IsEnabled = true;

                // Coordinates are cast from double to int, dropping any fraction left by the
                // thumbnail scaling.
                this.sel_face_x = (int)this.detectFacePoses[selNum].X;
                this.sel_face_y = (int)this.detectFacePoses[selNum].Y;
                this.sel_face_w = (int)this.detectFacePoses[selNum].Width;
                this.sel_face_h = (int)this.detectFacePoses[selNum].Height;

                this.s_flg = true;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 画面貼り付け用顔画像選択
        /// </summary>
        /// <param name="fileName">画像パス</param>
        /// <returns>false：異常, ture：正常(終了)</returns>
        private bool setRegistFaceImage(String fileName)
        {
            try
            {
                // Every exit path below resets OverrideCursor, including the early return and the
                // catch block.
                Mouse.OverrideCursor = Cursors.Wait;
                // The placeholder preview, the cleared flag and the disabled OK button stop a
                // selection made on a previous file from being confirmed once a new file is
                // chosen.
                this.previewImage.Source = new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/gender_unknown_2.png", UriKind.Relative));
                this.previewBorder.BorderBrush = null;
                this.s_flg = false;
                this.okButton.IsEnabled = false;

                FaceDataList faceDataList = null;
                var bridge = BridgeX86Server.Instance;
                if (bridge != null)
                {
                    // The upper size limit comes from the "FaceDetectMaxSize" setting; the other
                    // arguments are passed as they stand.
                    int max_face_size = CommonUtil.GetAsInt("FaceDetectMaxSize");
                    try
                    {
                        faceDataList = new FaceDataList(bridge.FaceDetectExecDetect(fileName, max_face_size, 1, 640));
                    }
                    catch (System.ServiceModel.FaultException)
                    {
                        // A WCF fault aborts the bridge connection. faceDataList stays null, so
                        // the method returns false before the list is cleared and the old
                        // thumbnails remain; other exceptions reach the outer catch.
                        BridgeX86Server.Abort();
                    }
                    catch (System.ServiceModel.CommunicationObjectFaultedException)
                    {
                        BridgeX86Server.Abort();
                    }
                }

                if (faceDataList == null)
                {
                    Mouse.OverrideCursor = null;
                    return false;
                }

                // listCnt is raised below to the slot count, while al_cnt keeps the real number of
                // detected faces.
                int listCnt = faceDataList.Count;       // データ件数取得
                int al_cnt = faceDataList.Count;
                this.dataCnt = listCnt;
                // Shown in picBox with outlines drawn onto it, and disposed in initializesStatus.
                Bitmap oriImg = new Bitmap(fileName);

                this.picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                this.picBox.Image = oriImg;

                //データが5件になるまで最低枠を表示する
                if (listCnt < MinPictureNum)
                {
                    // Example: with 2 faces, listCnt becomes 5; slots 0 and 1 get thumbnails and
                    // slots 2 to 4 stay empty.
                    listCnt = MinPictureNum;
                }

                // 画像情報初期化
                BitmapFrame detectOriginalImage = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(fileName, UriKind.RelativeOrAbsolute));
                // All three arrays use the slot count, so empty slots hold a null image and a
                // default Rect.
                this.images = new ImageSource[listCnt];
                this.borders = new Border[listCnt];
                this.detectFacePoses = new Rect[listCnt];

                Graphics g = this.picBox.CreateGraphics();
                // Outlines are drawn onto oriImg itself, so they appear in picBox once it is
                // refreshed after the loop.
                g = Graphics.FromImage(oriImg);
                Point[] points = new Point[4];

                this.pictureList.Items.Clear();
                for (int cnt = 0; cnt < listCnt; cnt++)
                {
                    // 外枠設定
                    Border border = new Border();
                    border.Height = FACE_LIST_SIZE;
                    border.Width = FACE_LIST_SIZE;
                    border.BorderBrush = Brushes.White;
                    border.BorderThickness = new Thickness(1);
                    border.Padding = new Thickness(1);

                    // 内枠設定
                    Image image = new Image();
                    image.Height = FACE_LIST_SIZE;
                    image.Width = FACE_LIST_SIZE;
                    //顔情報プロパティの設定
                    image.Stretch = System.Windows.Media.Stretch.Uniform;

                    // Empty slots occur only when fewer than five faces were found; they get no
                    // Child, which makes the selection handler skip them.
                    if (al_cnt < MinPictureNum && cnt >= al_cnt)
                    {
                        border.Background = new SolidColorBrush(Color.FromArgb(255, 70, 70, 70));
                        image.Source = null;
                    }
                    else
                    {
                        //顔カット用の顔枠倍率を取得
                        string str_face_param = ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_EXTRACT_IMAGE, ParameterInfo.KEY2_EXCESS_REGION);
                        // The setting is a margin percentage added on each side of the face; when
                        // it is empty the margin is 0, and a value that is not a number makes
                        // int.Parse throw into the outer catch.
                        int param_val = 0;
                        if (!string.IsNullOrEmpty(str_face_param))
                        {
                            param_val = int.Parse(str_face_param);
                        }

                        CroppedBitmap croppedThumbnail = new CroppedBitmap();
                        croppedThumbnail.BeginInit();
                        croppedThumbnail.Source = detectOriginalImage;
                        double per = ((double)param_val / 100);

                        // Example: a margin of 20 and a face at X=50, Y=30, W=100, H=120 give
                        // rectAddW=20 and rectAddH=24, so the crop is x=30, y=6, w=140, h=168.
                        double rectAddW = Math.Ceiling(per * faceDataList[cnt].W);
                        double rectAddH = Math.Ceiling(per * faceDataList[cnt].H);
                        int cutFace_x = faceDataList[cnt].X - (int)rectAddW;
                        int cutFace_y = faceDataList[cnt].Y - (int)rectAddH;
                        int cutFace_w = faceDataList[cnt].W + ((int)rectAddW * 2);
                        int cutFace_h = faceDataList[cnt].H + ((int)rectAddH * 2);

                        // Clamping the origin to 0 does not enlarge the width or height, so a face
                        // near the edge gets less margin on that side.
                        if (cutFace_x < 0)
                        {
                            cutFace_x = 0;
                        }
                        if (cutFace_y < 0)
                        {
                            cutFace_y = 0;
                        }
                        // The right and bottom edges are pulled back to the image bounds so that
                        // CroppedBitmap stays inside the source.
                        if (detectOriginalImage.PixelWidth < (cutFace_w + cutFace_x))
                        {
                            cutFace_w = detectOriginalImage.PixelWidth - cutFace_x;
                        }
                        if (detectOriginalImage.PixelHeight < (cutFace_h + cutFace_y))
                        {
                            cutFace_h = detectOriginalImage.PixelHeight - cutFace_y;
                        }

                        //2015/03/18 Change. 切り抜き顔画像が正方形になるよう変更。
                        cutFace_w = Math.Min(cutFace_w, cutFace_h);
                        // Both sides take the smaller value while the top-left corner is kept, so
                        // the square is trimmed from the right or the bottom. In the example,
                        // 140x168 becomes 140x140.
                        cutFace_h = Math.Min(cutFace_w, cutFace_h);
                        croppedThumbnail.SourceRect = new System.Windows.Int32Rect(cutFace_x, cutFace_y, cutFace_w, cutFace_h);
                        //End 2015/02/04

                        croppedThumbnail.EndInit();

                        // The crop is encoded to PNG in memory so a BitmapImage can decode it
                        // again at a chosen pixel size.
                        MemoryStream tempImageForBinding = new MemoryStream();
                        PngBitmapEncoder bitmapEncoder = new PngBitmapEncoder();
                        bitmapEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(croppedThumbnail));
                        bitmapEncoder.Save(tempImageForBinding);
                        byte[] bitmapData = tempImageForBinding.ToArray();

                        BitmapImage thumbnailBitmap = new BitmapImage();

                        //2015/02/23 Change 画像リサイズ用変数の初期化
                        thumbnailBitmap.BeginInit();
                        double width_per = 1;
                        double height_per = 1;
                        // Crops larger than 480 are decoded at 480x480. A 600x600 crop gives
                        // width_per = height_per = 0.8, which later scales the face rectangle.
                        if (cutFace_w > 480 || cutFace_h > 480)
                        {
                            thumbnailBitmap.DecodePixelWidth = 480;
                            thumbnailBitmap.DecodePixelHeight = 480;

                            width_per = ((double)thumbnailBitmap.DecodePixelWidth / cutFace_w);
                            height_per = ((double)thumbnailBitmap.DecodePixelHeight / cutFace_h);
                        }
                        else
                        {
                            thumbnailBitmap.DecodePixelWidth = cutFace_w;
                            thumbnailBitmap.DecodePixelHeight = cutFace_h;
                        }
                        // From here cutFace_w and cutFace_h hold the decode size, not the crop
                        // size.
                        cutFace_w = thumbnailBitmap.DecodePixelWidth;
                        cutFace_h = thumbnailBitmap.DecodePixelHeight;

                        //リサイズ後の画像幅が4で割り切れなければ、4で割り切れる値にリサイズ
                        if (cutFace_w % 4 != 0)
                        {
                            // Example: a 142-pixel crop is decoded at 140 and width_per becomes
                            // 140/142. Since 480 is divisible by 4, this only happens on the
                            // branch that did not resize.
                            thumbnailBitmap.DecodePixelWidth = cutFace_w - (cutFace_w % 4);
                            width_per = ((double)thumbnailBitmap.DecodePixelWidth / cutFace_w);
                        }
                        //リサイズ後の画像高さが4で割り切れなければ、4で割り切れる値にリサイズ
                        if (cutFace_h % 4 != 0)
                        {
                            thumbnailBitmap.DecodePixelHeight = cutFace_h - (cutFace_h % 4);
                            height_per = ((double)thumbnailBitmap.DecodePixelHeight / cutFace_h);
                        }
                        //End 2015/02/23

                        thumbnailBitmap.StreamSource = new MemoryStream(Convert.FromBase64String(Convert.ToBase64String(bitmapData)));
                        thumbnailBitmap.EndInit();
                        if (thumbnailBitmap.CanFreeze)
                        {
                            // Frozen so the bitmap becomes read-only and cannot change after it is
                            // bound.
                            thumbnailBitmap.Freeze();
                        }

                        image.Source = thumbnailBitmap;
                        border.Child = image;

                        // The outline uses the detector's coordinates in the full image, drawn
                        // clockwise from the top-left corner.
                        points[0] = new Point(faceDataList[cnt].X, faceDataList[cnt].Y);
                        points[1] = new Point(faceDataList[cnt].X + faceDataList[cnt].W, faceDataList[cnt].Y);
                        points[2] = new Point(faceDataList[cnt].X + faceDataList[cnt].W, faceDataList[cnt].Y + faceDataList[cnt].H);
                        points[3] = new Point(faceDataList[cnt].X, faceDataList[cnt].Y + faceDataList[cnt].H);

                        System.Drawing.Pen selectPen = new System.Drawing.Pen(System.Drawing.Brushes.White, 1);
                        g.DrawPolygon(selectPen, points);

                        // Maps the face into thumbnail pixels by subtracting the crop origin and
                        // scaling. In the example, X=50 minus crop x=30 at a scale of 1 gives 20.
                        this.detectFacePoses[cnt].X = ((faceDataList[cnt].X - cutFace_x) * width_per);
                        this.detectFacePoses[cnt].Y = ((faceDataList[cnt].Y - cutFace_y) * height_per);
                        this.detectFacePoses[cnt].Width = (faceDataList[cnt].W * width_per);
                        this.detectFacePoses[cnt].Height = (faceDataList[cnt].H * height_per);
                    }

                    // The list item and both arrays are written at the same index cnt, which the
                    // selection handler relies on.
                    this.pictureList.Items.Add(border);
                    this.images[cnt] = image.Source;
                    this.borders[cnt] = border;
                }
                // Repaints picBox so the outlines drawn above become visible.
                picBox.Refresh();

                //2014/12/16 顔リスト更新時にスクロールバー有り無しを切り替える処理
                if (listCnt <= 5)
                {
                    // Listing the minimum five slots or fewer needs no horizontal scroll bar.
                    System.Windows.Controls.ScrollViewer.SetHorizontalScrollBarVisibility(this.pictureList, ScrollBarVisibility.Hidden);
                }
                else
                {
                    System.Windows.Controls.ScrollViewer.SetHorizontalScrollBarVisibility(this.pictureList, ScrollBarVisibility.Visible);
                }
                //End 2014/12/16 

                Mouse.OverrideCursor = null;
                if (listCnt <= 0)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Mouse.OverrideCursor = null;
                throw new FaceMatchingException(e);
            }
            return true;
        }

        /// <summary>
        /// 登録顔選択ボタン押下イベント
        /// </summary>
        /// <param name="sender">呼び出し元のオブジェクト</param>
        /// <param name="e">ルーティング イベント データを格納しているオブジェクト</param>
        private void faceSelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Opens the registered-face window modally, with this window's language and date
                // and time formats.
                UCRegisterFaceSelectWindow ucRfsw = new UCRegisterFaceSelectWindow();
                ucRfsw.SetCulture(m_intLangtype);
                ucRfsw.SetDayFormat(this.m_intDayType, this.m_intTimeType);
                ucRfsw.ShowDialog();

                // 顔画像登録ウィンドウにて顔画像が選択された場合
                if (ucRfsw.DialogResult == true)
                {
                    // The preview takes the other window's chosen image, and s_flg lets OK return
                    // it.
                    this.previewImage.Source = ucRfsw.selectImage.Source;
                    this.previewBorder.BorderBrush = Brushes.Lime;
                    this.previewBorder.BorderThickness = new Thickness(2);
                    this.s_flg = true;

                    // 顔画像リスト初期化
                    initializesStatus();
                    // 顔画像リストの初期化
                    for (int b = 0; b < MinPictureNum; b++)
                    {
                        Border border = new Border();
                        border.Height = FACE_LIST_SIZE;
                        border.Width = FACE_LIST_SIZE;
                        border.BorderBrush = Brushes.White;
                        border.BorderThickness = new Thickness(1);
                        border.Padding = new Thickness(1);
                        this.pictureList.Items.Add(border);
                    }
                    // The list now holds only the five empty slots, so the scroll bar is hidden as
                    // after a small detection.
                    System.Windows.Controls.ScrollViewer.SetHorizontalScrollBarVisibility(this.pictureList, ScrollBarVisibility.Hidden);
                    this.okButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs on every close, whether through OK, Cancel or the window frame, and releases the
        /// displayed images.
        /// </summary>
        private void ucDateTimeContainWindow_Closing(object sender, CancelEventArgs e)
        {
            //EvidenseDetectSearchクローズ時に画像をクリアする.(ぷれびゅ～、ボタン情報共に）
            //登録顔選択画面に遷移する前に削除していれば
            initializesStatus();

            //WindowsFormHostの破棄タイミングを移動してみる。
            this.imageWindowsFormsHost.Child = null;
            // The WinForms child is detached before the host is disposed.
            this.imageWindowsFormsHost.Dispose();
        }
    }
}
