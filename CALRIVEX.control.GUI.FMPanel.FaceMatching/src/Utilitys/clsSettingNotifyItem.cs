/*
 * One shared notifying object holds settings that several screens bind to: thumbnail size,
 * alarm-delete options, face-frame display, certificate validation, the FM unit version and an
 * alarm-delete error message. Each setter stores its value and raises PropertyChanged with the
 * property's name, so every bound view updates, and most raise only on a real change. The three
 * commands are built lazily and cached. They act only through the properties, so their changes are
 * announced the same way. ThumbLarge and ThumbSmall move the rounded thumbnail value one step
 * toward 5 or 1.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// SettingNotifyItem Class
    /// ・共通の動作を制御します。
    ///   ・複数画面での値を一元管理
    /// </summary>
    public class clsSettingNotifyItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 内部変数
        /// </summary>
        private const int THUMB_SLIDESIZE_MAXVALUE = 5;
        /// <summary>
        /// Together with the maximum above, these are the step bounds at which ThumbLargeExecute
        /// and ThumbSmallExecute stop.
        /// </summary>
        private const int THUMB_SLIDESIZE_MINVALUE = 1;
        /// <summary>
        /// Starts empty, so clearing a message that was never set raises no event.
        /// </summary>
        string _strFaceDeleteErrorMessage = string.Empty;       
        private double _dblThumbSlideValue;
        private ICommand _cmdThumbSmall;
        private ICommand _cmdThumbLarge;

// ADD 2016/12/12 Build1A No.7 STARTS
        private int _fmUnitVersion;
// update 2016/12/12 Build1A No.7 ENDS
        private bool _isAlarmDeleteCheckWindowNoDisp;
        private bool _isAlarmDeletePerfectry;
        private bool _isFaceAlmDeleteTheadRunning;
        private bool _isDispFaceFrameOnAlarm;
        private ICommand _cmdAlmDelErrMsgClear;
        private bool _isCertValidation;

        /// <summary>
        /// プロパティ変更検知用REVENT HANDLER
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// サムネイルバーの値
        /// </summary>
        public double ThumbSlideValue
        {
            get
            {
                return _dblThumbSlideValue; 
            }
            set
            {
                //Thumb バーのドラッグ後、すぐ右クリックを行っても値が再描画されていなかった。
                //           今回は値を四捨五入で丸め、同じ値になった場合は通知しない。再描画が走ってしまうため。
                double thumbslideValue = Math.Round(value);
                // Comparing after rounding drops sub-step drags: with the value at 2, a set of 2.4
                // rounds to 2 and raises nothing. Math.Round rounds halves to even, so 2.5 gives 2
                // and 3.5 gives 4.
                if (_dblThumbSlideValue != thumbslideValue)
                {
                    _dblThumbSlideValue = thumbslideValue;
                    this.RaisePropertyChanged("ThumbSlideValue");
                }
            }
        }

        /// <summary>
        /// サムネイルを大きくするコマンド
        /// </summary>
        public ICommand ThumbLarge
        {
            get
            {
                // Created on first read and then reused, so every binding shares one command
                // instance.
                if (_cmdThumbLarge == null)
                {
                    _cmdThumbLarge = new DelegateCommand()
                    {
                        ExecuteHandler = ThumbLargeExecute,
                        CanExecuteHandler = PushCommandCanExecute
                    };
                }
                return _cmdThumbLarge;
            }
        }
        /// <summary>
        /// サムネイルを小さくするコマンド
        /// </summary>
        public ICommand ThumbSmall
        {
            get
            {
                if (_cmdThumbSmall == null)
                {
                    _cmdThumbSmall = new DelegateCommand()
                    {
                        ExecuteHandler = ThumbSmallExecute,
                        CanExecuteHandler = PushCommandCanExecute
                    };
                }
                return _cmdThumbSmall;
            }
        }

        // ADD 2016/12/12 Build1A No.7 STARTS
        /// <summary>
        /// FMUnitVersion
        /// </summary>
        public int FMUnitVersion
        {
            get
            {
                return _fmUnitVersion;
            }
            set
            {
                _fmUnitVersion = value;
                // Unlike the other setters, this raises the event on every set, even when the
                // value is unchanged.
                this.RaisePropertyChanged("FMUnitVersion");
            }
        }
        // ADD 2016/12/12 Build1A No.7 ENDS

        /// <summary>
        /// アラーム検知削除画面表示抑止フラグ
        /// </summary>
        public bool IsAlarmDeleteCheckWindowNoDisp
        {
            get
            {
                return _isAlarmDeleteCheckWindowNoDisp;
            }
            set
            {
                // The guard keeps a repeated set from raising a second notification and redrawing
                // bound views.
                if (_isAlarmDeleteCheckWindowNoDisp != value)
                {
                    _isAlarmDeleteCheckWindowNoDisp = value;
                    this.RaisePropertyChanged("IsAlarmDeleteCheckWindowNoDisp");
                }
            }
        }
        /// <summary>
        /// アラーム検知削除後の完全削除フラグ
        /// </summary>
        public bool IsAlarmDeletePerfectry
        {
            get
            {
                return _isAlarmDeletePerfectry;
            }
            set
            {
                if (_isAlarmDeletePerfectry != value)
                {
                    _isAlarmDeletePerfectry = value;
                    this.RaisePropertyChanged("IsAlarmDeletePerfectry");
                }
            }
        }
        /// <summary>
        /// アラーム削除スレッド実行中フラグ
        /// </summary>
        public bool IsFaceAlmDeleteTheadRunning
        {
            get
            {
                return _isFaceAlmDeleteTheadRunning;
            }
            set
            {
                if (_isFaceAlmDeleteTheadRunning != value)
                {
                    _isFaceAlmDeleteTheadRunning = value;
                    this.RaisePropertyChanged("IsFaceAlmDeleteTheadRunning");
                }
            }
        }

        /// <summary>
        /// アラーム検知画面での顔枠表示
        /// </summary>
        public bool IsDispFaceFrameOnAlarm
        {
            get
            {
                return _isDispFaceFrameOnAlarm;
            }
            set
            {
                if (_isDispFaceFrameOnAlarm != value)
                {
                    _isDispFaceFrameOnAlarm = value;
                    this.RaisePropertyChanged("IsDispFaceFrameOnAlarm");
                }
            }
        }

        /// <summary>
        /// 証明書検証フラグ
        /// </summary>
        public bool IsCertValidation
        {
            get
            {
                return _isCertValidation;
            }
            set
            {
                if (_isCertValidation != value)
                {
                    _isCertValidation = value;
                    this.RaisePropertyChanged("IsCertValidation");
                }
            }
        }

        /// <summary>
        /// FaceMatchingTab削除アラームエラー文字列
        /// </summary>
		public string FaceAlarmDeleteErrorMessage
        {
            get
            {
                return _strFaceDeleteErrorMessage;
            }
            set
            {
				// Strings compare by value, so assigning equal text raises nothing.
				if (_strFaceDeleteErrorMessage != value)
				{
					_strFaceDeleteErrorMessage = value;
					this.RaisePropertyChanged("FaceAlarmDeleteErrorMessage");
				}
            }
        }
        /// <summary>
        /// ErrorMessageクリアコマンド
        /// </summary>
        public ICommand ErrorMessageClearCommand
        {
            get
            {
                if (_cmdAlmDelErrMsgClear == null)
                {
                    // Same lazy caching as the thumbnail commands; executing it empties
                    // FaceAlarmDeleteErrorMessage.
                    _cmdAlmDelErrMsgClear = new DelegateCommand()
                    {
                        ExecuteHandler = ErrorMessageClearExecute,
                        CanExecuteHandler = PushCommandCanExecute
                    };
                }
                return _cmdAlmDelErrMsgClear;
            }
        }

    ///////////////////////////////////////////////////////////////
    // Event Handler
    ///////////////////////////////////////////////////////////////

        /// <summary>
        /// INotifyPropertyChangedのメンバです。
        /// プロパティ値の変更を通知します。
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            // PropertyChanged is null while nothing is subscribed, so the check avoids invoking
            // it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private void ThumbLargeExecute(object parameter)
        {
            // Exact comparison of the double works because the setter stores only whole numbers.
            // From 4, one press gives 5, and a further press does nothing.
            if (this.ThumbSlideValue != THUMB_SLIDESIZE_MAXVALUE)
            {
                // The increment goes through the setter, so the new value is rounded and
                // announced.
                this.ThumbSlideValue++;
            }
        }
        private void ThumbSmallExecute(object parameter)
        {
            // Mirrors ThumbLargeExecute, with 1 as the stop value.
            if (this.ThumbSlideValue != THUMB_SLIDESIZE_MINVALUE)
            {
                this.ThumbSlideValue--;
            }
        }
        private bool PushCommandCanExecute(object parameter)
        {
            // Always true, so the three commands never disable their buttons.
            return true;
        }
        private void ErrorMessageClearExecute(object parameter)
        {
            try
            {
                // Goes through the setter, so the bound error text clears and the change is
                // announced.
                this.FaceAlarmDeleteErrorMessage = string.Empty;
            }
            catch (Exception e)
            {
                // An exception here, for example one thrown by a PropertyChanged handler, is only
                // traced.
                System.Diagnostics.Trace.WriteLine("ErrorMessageClearExecute:Error:" + e.Message);
            }
        }
    }
}
