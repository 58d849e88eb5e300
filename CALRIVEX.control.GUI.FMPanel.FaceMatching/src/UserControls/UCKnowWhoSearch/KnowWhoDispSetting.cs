/*
 * Holds the display settings read from dynamic configuration objects. Each setting has a
 * visibility state, where DISP_STATE_FALSE means hidden, and a label. One subclass adds a data
 * type and another adds a list of choices, and KnowWhoDispValue parses each choice into a sent
 * value and a display text. Property setters raise PropertyChanged so bound views update, but
 * constructors write the backing fields directly, so building an object raises no notification.
 * Each constructor wraps its reading in a catch-all, so bad input leaves the fields as they were
 * when the failure happened.
 */
using System.Windows;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// 画面表示設定
    /// </summary>
    public class KnowWhoDispSetting : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The converters compare against this field and treat any other DispState as shown.
        /// </summary>
        public static int DISP_STATE_FALSE = 0;
        /// <summary>
        /// 画面表示状態
        /// </summary>
        private int _intDispState;
        public int DispState
        {
            get
            {
                return _intDispState;
            }
            set
            {
                _intDispState = value;
                // The notification is raised on every assignment, even when the value does not
                // change.
                this.RaisePropertyChanged("DispState");
            }
        }

        /// <summary>
        /// 画面表示項目名
        /// </summary>
        private String _strDispText;
        public String DispText
        {
            get
            {
                return _strDispText;
            }
            set
            {
                _strDispText = value;
                this.RaisePropertyChanged("DispText");
            }
        }

        /// <summary>
        /// コンストラクタ（オブジェクト指定）
        /// </summary>
        public KnowWhoDispSetting(dynamic item)
        {
            try
            {
                // IsDefined is resolved at run time on whatever object is passed. A missing "text"
                // member leaves DispText null, not the empty string that the parameterless
                // constructor sets.
                if (item.IsDefined("text"))
                {
                    // The text is passed through StringRestriction with 20 before it is stored. If
                    // "text" is not a string, the cast throws, the catch swallows it and "visible"
                    // is never read, so DispState stays at its default of 0.
                    this._strDispText = StringRestriction((String)item.text, 20);
                }
                if (item.IsDefined("visible"))
                {
                    // The cast accepts any value with an explicit int conversion. A value of 1
                    // shows the item, while 0 equals DISP_STATE_FALSE and hides it.
                    this._intDispState = (int)item.visible;
                }
                else
                {
                    this._intDispState = DISP_STATE_FALSE;
                }
            }
            catch { }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KnowWhoDispSetting()
        {
            try
            {
                this._intDispState = DISP_STATE_FALSE;
                this._strDispText = "";
            }
            catch { }
        }
    }

    /// <summary>
    /// 画面表示設定+種別
    /// </summary>
    public class KnowWhoDispSetting_PlusType : KnowWhoDispSetting
    {
        /// <summary>
        /// 画面表示種別
        /// 
        /// 属性情報が取り得るデータ型をもとにしています。
        /// </summary>
        private String _strDispType;
        public String DispType
        {
            get
            {
                return _strDispType;
            }
            set
            {
                _strDispType = value;
                this.RaisePropertyChanged("DispType");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KnowWhoDispSetting_PlusType()
        {
            try
            {
                // Only the type is set here, because the implicit base() call has already set the
                // hidden state and the empty text.
                this._strDispType = "string";
            }
            catch { }
        }

        /// <summary>
        /// コンストラクタ（オブジェクト指定）: "type" gives the data type (e.g. "date"); without it
        /// the type stays "string".
        /// </summary>
        public KnowWhoDispSetting_PlusType(dynamic item) : base((object)item)
        {
            // By this point the base constructor has filled the text and state from the same item.
            // The cast to object in the base call is needed because a constructor initializer
            // cannot be dispatched dynamically. Setting the type before the try means a missing or
            // unreadable "type" still leaves "string".
            this._strDispType = "string";
            try
            {
                if (item.IsDefined("type"))
                {
                    this._strDispType = (String)item.type;
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// 画面表示設定+値
    /// </summary>
    public class KnowWhoDispSetting_PlusValue : KnowWhoDispSetting
    {
        /// <summary>
        /// 画面表示値
        /// </summary>
        private ObservableCollection<KnowWhoDispValue> _colDispValue;
        public ObservableCollection<KnowWhoDispValue> DispValue
        {
            get
            {
                return _colDispValue;
            }
            set
            {
                _colDispValue = value;
                this.RaisePropertyChanged("DispValue");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KnowWhoDispSetting_PlusValue()
        {
            try
            {
                // The list starts empty, so DispValue is not null after construction.
                this._colDispValue = new ObservableCollection<KnowWhoDispValue>();
            }
            catch { }
        }

        /// <summary>
        /// コンストラクタ（オブジェクト指定）: "value" lists the choices, each a one-member object
        /// such as {"1":"Male"} (send value : display text).
        /// </summary>
        public KnowWhoDispSetting_PlusValue(dynamic item) : base((object)item)
        {
            // The list is created before the try, so a missing "value" member gives an empty list
            // and a failure part way through keeps the entries already added.
            this._colDispValue = new ObservableCollection<KnowWhoDispValue>();
            try
            {
                if (item.IsDefined("value"))
                {
                    // Each element is turned back into text with ToString and parsed by
                    // KnowWhoDispValue. The choices keep their source order.
                    foreach (var value in item.value)
                    {
                        this._colDispValue.Add(new KnowWhoDispValue(value.ToString()));
                    }
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// リストの表示値
    /// </summary>
    public class KnowWhoDispValue : NotifyPropertyChangedBase
    {
        /// <summary>
        /// 画面表示項目
        /// 
        /// 画面に表示する値です。
        /// （日本語表記や略称など）
        /// </summary>
        private String _strDispText;
        public String DispText
        {
            get
            {
                return _strDispText;
            }
            set
            {
                _strDispText = value;
                this.RaisePropertyChanged("DispText");
            }
        }

        /// <summary>
        /// 送信用の項目の値
        /// 
        /// 送信用の値です。
        /// （データベースでの表現）
        /// </summary>
        private String _strSendValue;
        public String SendValue
        {
            get
            {
                return _strSendValue;
            }
            set
            {
                _strSendValue = value;
                this.RaisePropertyChanged("SendValue");
            }
        }

        /// <summary>
        /// 選択状態：チェック状態を取得、設定します
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KnowWhoDispValue(String value)
        {
            try
            {
                // Braces and double quotes are stripped, then the text is split on colons, so
                // {"1":"Male"} becomes 1:Male and then ["1","Male"]. A display text that itself
                // contains a colon keeps only the piece before that colon.
                String[] strValue = value.Replace("{", "").Replace("}", "").Replace("\"", "").Split(new[] { ':' });
                // Index 0 is stored first, so input without a colon still sets SendValue before
                // strValue[1] throws, and the catch leaves DispText null. A null value leaves both
                // fields null.
                this._strSendValue = strValue[0];
                this._strDispText = StringRestriction(strValue[1], 20);
            }
            catch { }
        }
    }


}
