/*
 * Shows a face image at its pixel size and lets the user click the two pupil positions,
 * alternating right then left. Clicks only change the working copy _work and move the two marks.
 * OK copies _work back into eye, and cancel closes without touching eye. The caller sets imgSrc or
 * uri and eye's fields before calling initializeWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 登録画像の評価: the user marks the pupils of the face to register, right eye first. The
    /// positions are the image's pixels; OK writes them to eye, cancel leaves eye as it was.
    /// </summary>
    public partial class UCRegistFaceImageEvaluation : Window
    {
        /// <summary>評価する画像 (taken before uri)</summary>
        public ImageSource imgSrc { get; set; }

        /// <summary>評価する画像のURI (when imgSrc is not set)</summary>
        public string uri { get; set; }

        /// <summary>瞳位置 (in: the positions shown first; out: the confirmed ones)</summary>
        public RegEye eye { get; private set; }

        /// <summary>
        /// Edited by clicks and copied into eye only on OK, which is why cancel can leave eye
        /// unchanged.
        /// </summary>
        private readonly RegEye _work = new RegEye();
        /// <summary>
        /// Flips on every click, so the third click replaces the right eye again rather than
        /// whichever mark is nearer.
        /// </summary>
        private bool _nextIsRight = true;
        private bool _rightSet;
        private bool _leftSet;

        public UCRegistFaceImageEvaluation()
        {
            InitializeComponent();
            eye = new RegEye();
        }

        /// <summary>
        /// Shows the image and the eye positions already held in eye.
        /// </summary>
        public void initializeWindow()
        {
            try
            {
                BitmapSource source = imgSrc as BitmapSource;
                if (source == null && !string.IsNullOrEmpty(uri))
                {
                    source = new JsonUtil().ConvUriToImage(uri);
                }
                if (source == null)
                {
                    return;
                }
                faceImage.Source = source;
                // Sizing the grid to the bitmap's pixel size lets a position taken on imageGrid be
                // stored as the pixel position.
                imageGrid.Width = source.PixelWidth;
                imageGrid.Height = source.PixelHeight;
                // The mark is a thirtieth of the image width, at least 6: a 600 px wide image
                // gives 20, and a 120 px image gives 4, raised to 6.
                double markSize = Math.Max(6, source.PixelWidth / 30.0);
                rightEyeMark.Width = rightEyeMark.Height = markSize;
                leftEyeMark.Width = leftEyeMark.Height = markSize;

                // Starting from eye means an eye that is not clicked again keeps its earlier
                // position when OK copies _work back.
                _work.Copy(eye);
                if (eye.bRegistered)
                {
                    _rightSet = _leftSet = true;
                    SetMark(rightEyeMark, eye.rightX, eye.rightY);
                    SetMark(leftEyeMark, eye.leftX, eye.leftY);
                    okButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        private void imageGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // No image was loaded, so clicks are ignored.
                if (faceImage.Source == null)
                {
                    return;
                }
                Point p = e.GetPosition(imageGrid);
                if (_nextIsRight)
                {
                    // The cast drops the fraction, so 120.7 is stored as 120.
                    _work.rightX = (int)p.X;
                    _work.rightY = (int)p.Y;
                    _rightSet = true;
                    SetMark(rightEyeMark, _work.rightX, _work.rightY);
                }
                else
                {
                    _work.leftX = (int)p.X;
                    _work.leftY = (int)p.Y;
                    _leftSet = true;
                    SetMark(leftEyeMark, _work.leftX, _work.leftY);
                }
                _nextIsRight = !_nextIsRight;
                // OK is enabled only once both eyes have a position, whether clicked now or
                // already registered in eye.
                okButton.IsEnabled = _rightSet && _leftSet;
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // These flags are set here so that eye reads as registered after the copy.
                _work.bEyeRegist = true;
                _work.bRegistered = true;
                eye.Copy(_work);
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private static void SetMark(Ellipse mark, int x, int y)
        {
            // Offsets by half the mark's size to centre it on the point: a 20-wide mark at x 100
            // gets Left 90.
            Canvas.SetLeft(mark, x - mark.Width / 2);
            Canvas.SetTop(mark, y - mark.Height / 2);
            mark.Visibility = Visibility.Visible;
        }
    }
}
