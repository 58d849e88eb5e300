/*
 * Holds the state of the person-list detail window: the detail record, display sizes, a
 * four-element setting array and the full-size image the view binds to. Its two commands do no
 * work themselves; executing one raises OutPutHtmlEvent or CloseEvent, and the owning window
 * handles these by building HTML output or closing itself. The selected item and the search and
 * display settings come from the inherited KnowWhoResultBase. Each setter in this class raises
 * PropertyChanged so that WPF bindings refresh.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

    /// <summary>
    /// 人物リストデータ詳細画面のViewModel
    /// </summary>
    public class KnowWhoDetailsViewModel : KnowWhoResultBase
    {
        /// <summary>概要書きHTML作成イベント変数</summary>
        public event EventHandler<EventArgs> OutPutHtmlEvent;
        /// <summary>決定イベント変数</summary>
        public event EventHandler<EventArgs> CloseEvent;

        /// <summary>
        /// 人物リストデータ
        /// </summary>
        private KnowWhoDtlData _objDtlData;
        /// <summary>
        /// 人物リストデータ
        /// </summary>
        public KnowWhoDtlData DtlData
        {
            get
            {
                return _objDtlData;
            }
            set
            {
                _objDtlData = value;
                this.RaisePropertyChanged("DtlData");
            }
        }
        /// <summary>
        /// フォントサイズ(表示されているテキストのみ)
        /// </summary>
        private int _intFontSize = 15;
        /// <summary>
        /// フォントサイズ(表示されているテキストのみ)
        /// </summary>
        public int DtlFontSize
        {
            get
            {
                // Starts at 15 from the field initializer until a caller assigns another value.
                return _intFontSize;
            }
            set
            {
                _intFontSize = value;
                this.RaisePropertyChanged("DtlFontSize");
            }
        }
        /// <summary>
        /// 画像サイズ
        /// </summary>
        private int _intImageSize = 300;
        /// <summary>
        /// 画像サイズ
        /// </summary>
        public int ImageSize
        {
            get
            {
                // Starts at 300 from the field initializer until a caller assigns another value.
                return _intImageSize;
            }
            set
            {
                _intImageSize = value;
                this.RaisePropertyChanged("ImageSize");
            }
        }

        /// <summary>
        /// 言語種類
        /// </summary>
        public int LangType
        {
            get
            {
                // LangType, DayType, TimeType and Summer read and write indexes 0 to 3 of
                // BaseSetting, so BaseSetting must hold at least four elements; assigning a
                // shorter array makes these accessors throw IndexOutOfRangeException.
                return BaseSetting[0];
            }
            set
            {
                BaseSetting[0] = value;
                // The value is written into the array in place, and the notification names
                // BaseSetting rather than LangType; the setters of DayType, TimeType and Summer
                // below do the same.
                this.RaisePropertyChanged("BaseSetting");
            }
        }
        /// <summary>
        /// 日付種類
        /// </summary>
        public int DayType
        {
            get
            {
                return BaseSetting[1];
            }
            set
            {
                BaseSetting[1] = value;
                this.RaisePropertyChanged("BaseSetting");
            }
        }
        /// <summary>
        /// 時刻種類
        /// </summary>
        public int TimeType
        {
            get
            {
                return BaseSetting[2];
            }
            set
            {
                BaseSetting[2] = value;
                this.RaisePropertyChanged("BaseSetting");
            }
        }
        /// <summary>
        /// サマータイム判定Flag
        /// </summary>
        public int Summer
        {
            get
            {
                return BaseSetting[3];
            }
            set
            {
                BaseSetting[3] = value;
                this.RaisePropertyChanged("BaseSetting");
            }
        }
        /// <summary>
        /// 通信用設定値
        /// </summary>
        private int[] _intBaseSetting = new int[4];
        /// <summary>
        /// 通信用設定値
        /// </summary>
        public int[] BaseSetting
        {
            get
            {
                return _intBaseSetting;
            }
            set
            {
                // Replacing the array swaps the storage behind all four indexed properties at
                // once; before any assignment the array holds four zeros.
                _intBaseSetting = value;
                this.RaisePropertyChanged("BaseSetting");
            }
        }

        /// <summary>
        /// 概要書きHTML作成コマンド変数
        /// </summary>
        private ICommand _cmdOutPutHtml;
        /// <summary>
        /// 概要書きHTML作成コマンド
        /// </summary>
        public ICommand OutPutHtmlCommand
        {
            get
            {
                // The command is created on the first read and then cached, so every binding
                // receives the same instance.
                if (this._cmdOutPutHtml == null)
                {
                    this._cmdOutPutHtml = new DelegateCommand()
                    { ExecuteHandler = OutPutHtmlExecute, CanExecuteHandler = OutPutHtmlCanExecute };
                }
                return this._cmdOutPutHtml;
            }
        }

        /// <summary>
        /// 決定コマンド変数
        /// </summary>
        private ICommand _cmdClose;
        /// <summary>
        /// 決定コマンド
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (this._cmdClose == null)
                {
                    this._cmdClose = new DelegateCommand()
                    { ExecuteHandler = CloseExecute, CanExecuteHandler = CloseCanExecute };
                }
                return this._cmdClose;
            }
        }

        /// <summary>
        /// 原寸画像
        /// </summary>
        private BitmapImage _imgOriginal;
        /// <summary>
        /// 原寸画像
        /// </summary>
        public BitmapImage OriginalSizeImage
        {
            get
            {
                return _imgOriginal;
            }
            set
            {
                // The detail window assigns either the full-size image or the thumbnail here
                // before it sets its DataContext.
                _imgOriginal = value;
                this.RaisePropertyChanged("OriginalSizeImage");
            }
        }

        /// <summary>
        /// HTMLファイル出力
        /// </summary>
        private Visibility _visHtmlOut;
        /// <summary>
        /// HTMLファイル出力
        /// </summary>
        public Visibility HtmlOutVisibility
        {
            get
            {
                // Until it is set, the value is default(Visibility), which is Visible.
                return _visHtmlOut;
            }
            set
            {
                _visHtmlOut = value;
                this.RaisePropertyChanged("HtmlOutVisibility");
            }
        }

        #region 概要書きHTML作成コマンド

        /// <summary>
        /// 概要書きHTML作成コマンドメソッド
        /// </summary>
        /// <param name="parameter">CommandParameter</param>
        private void OutPutHtmlExecute(object parameter)
        {
            try
            {
                // The null check skips raising when nothing has subscribed. An exception thrown by
                // a subscriber, such as the window's HTML builder, lands in the catch below and
                // goes to ExceptionAfterProc.AfterProc.
                if (OutPutHtmlEvent != null)
                {
                    OutPutHtmlEvent(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 概要書きHTML作成可能メソッド
        /// </summary>
        /// <param name="parameter">CommandParameter</param>
        /// <returns>実行可能：true/実行不可：false</returns>
        private bool OutPutHtmlCanExecute(object parameter)
        {
            try
            {
                // Always enabled; the try/catch cannot change the result.
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region 決定コマンド

        /// <summary>
        /// 決定コマンドメソッド
        /// </summary>
        /// <param name="parameter">CommandParameter</param>
        private void CloseExecute(object parameter)
        {
            try
            {
                // Follows the same pattern as the HTML command: the window's handler closes the
                // window, and failures are passed to ExceptionAfterProc.AfterProc.
                if (CloseEvent != null)
                {
                    CloseEvent(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// 決定可能メソッド
        /// </summary>
        /// <param name="parameter">CommandParameter</param>
        /// <returns>実行可能：true/実行不可：false</returns>
        private bool CloseCanExecute(object parameter)
        {
            // Always enabled, so this command never disables the control bound to it.
            return true;
        }
        #endregion
    }
}
