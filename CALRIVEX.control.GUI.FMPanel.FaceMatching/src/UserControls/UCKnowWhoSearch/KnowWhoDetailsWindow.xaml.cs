/*
 * Shows a KnowWhoDetailsViewModel in a window and carries out the actions its commands request.
 * The constructor hooks the view model's events through DataContextChanged, picks the full-size
 * image or the thumbnail, and then assigns the DataContext, which triggers that hookup. The
 * handlers either close the window or build HTML output from the view model that raised the event.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

    /// <summary>
    /// KnowWhoDetailsWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class KnowWhoDetailsWindow : Window
    {
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="vm">ViewModel</param>
        public KnowWhoDetailsWindow(KnowWhoDetailsViewModel vm)
        {
            InitializeComponent();
            // This handler is subscribed before DataContext is assigned at the end of the
            // constructor; reversing that order would leave the command events with no handler.
            this.DataContextChanged += (o, e) =>
            {
                KnowWhoDetailsViewModel tmp = this.DataContext as KnowWhoDetailsViewModel;
                if (tmp != null)
                {
                    tmp.OutPutHtmlEvent += vm_OutPutHtmlEvent;
                    tmp.CloseEvent += vm_CloseEvent;
                }
            };
            vm.UIDispatcher = this.Dispatcher;
            System.Windows.Media.Imaging.BitmapImage imgOriginal;
            ErrResult err;
            // SelectedItem must be set before construction, because it is dereferenced here
            // without a check. A non-null err means the full-size image could not be obtained.
            vm.SelectedItem.GetOriginalSizeImage(out imgOriginal, out err);

            // 原寸画像がない場合はサムネイルを登録する
            vm.OriginalSizeImage = (err == null) ? imgOriginal : vm.SelectedItem.FaceThumb;
            this.DataContext = vm;
        }

        /// <summary>
        /// ウィンドウクローズイベント
        /// </summary>
        /// <param name="sender">Send Object</param>
        /// <param name="e">EventArgs</param>
        void vm_CloseEvent(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 概要書きHTML作成イベント
        /// </summary>
        /// <param name="sender">Send Object</param>
        /// <param name="e">EventArgs</param>
        void vm_OutPutHtmlEvent(object sender, EventArgs e)
        {
            // sender is the view model that raised the event; the as-cast yields null if an object
            // of another type raises it.
            try
            {
                //HTMLを作成
                KnowWhoHTMLCreate clsCreateHTML = new KnowWhoHTMLCreate(sender as KnowWhoDetailsViewModel);
                clsCreateHTML.HTMLOutput();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
    }
}
